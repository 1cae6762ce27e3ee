/*
 * Rewrites the MinBuildNumber attribute of OS entries in a requirements XML file to match which
 * items are checked in the form's nine checked-item lists. ApplyXmlChanges loads config\config.xml
 * under the start-up folder and selects the /Requirements/OS nodes once. It then runs one scan of
 * that node list per entry label. Each scan finds the first node whose Architecture equals the
 * label, writes "7000" if the label is checked in its list (or in either of two lists for a few
 * labels) and "7600" otherwise, then stops. Nothing reaches disk until the last line saves the
 * whole document to config\tests.xml.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

public partial class XmlSettingsForm : Form
{
    /// <summary>
    /// Runs straight through with no early return, so every label pass executes before the save. If
    /// any helper throws partway, the save on the last line is skipped and tests.xml keeps its
    /// previous contents. config.xml is only read by this method, never written.
    /// </summary>
    private void ApplyXmlChanges()
    {
        // Shared by every finally block below. Each block reassigns it from its own enumerator
        // before testing it, so nothing carries over from one pass to the next.
        IDisposable disposable;
        // A new document is built on each call, so edits from an earlier call are not kept. Every
        // call starts again from the current contents of config.xml, not from the last tests.xml.
        var xmlDocument = this.CreateXmlDocument();
        // On an XmlDocument, a null XmlResolver stops external resources such as external DTDs or
        // entities from being resolved while loading. It is set before the load so that it governs
        // that load.
        xmlDocument.XmlResolver = null;
        // The literal begins with a backslash, so the start-up path is joined on the assumption
        // that it has no trailing separator. The result is a Windows-style path to config.xml
        // inside a config folder under that start-up path.
        this.LoadXmlDocument(xmlDocument, this.ConcatenateStrings(this.GetStartupPath(), "\\config\\config.xml"));
        // Selected once and reused by every pass below. The XPath is absolute, so it matches only
        // OS elements directly under a root element named Requirements. If none match, every pass
        // writes nothing and the unchanged document is still saved to tests.xml.
        XmlNodeList osNodes = this.SelectXmlNodes(xmlDocument, "/Requirements/OS");

        // First pass, for the label "64-bit", driven by TopLeftList. Every pass takes a fresh
        // enumerator from the same node list, so each scan starts again at the first OS node no
        // matter where the previous pass stopped.
        IEnumerator enumerator = this.EnumerateNodes(osNodes);
        try
        {
            // Ends when the enumerator reports no more nodes. A pass whose label matches no
            // Architecture attribute finishes here without writing anything.
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                // The label is compared exactly as written in the code, so the XML's Architecture
                // text must carry the same spelling for this pass to find its node.
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "64-bit"))
                {
                    // Worked case: with "64-bit" checked in TopLeftList the attribute becomes
                    // "7000"; unchecked, it becomes "7600". The value is rewritten on every run,
                    // so unchecking an item later puts "7600" back on the next save regardless of
                    // the earlier value.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopLeftList), "64-bit") ? "7000" : "7600");
                    // Only the first node with this Architecture is updated. If the file holds two
                    // OS nodes with the same label, the later one keeps whatever MinBuildNumber it
                    // already had.
                    break;
                }
            }
        }
        finally
        {
            // Mirrors what a foreach loop does on exit: the enumerator is disposed when it
            // implements IDisposable, whether the loop ended by break, by running out of nodes or
            // by an exception.
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Second pass, for "32-bit", also read from TopLeftList. The rescan from the top means
        // cost grows with the node count; with 5 OS nodes and the match in the fourth, four nodes
        // are read before the break.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "32-bit"))
                {
                    // Depends only on "32-bit" being checked. The two architecture passes write to
                    // different nodes independently, so both, either or neither of them can end up
                    // "7000".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopLeftList), "32-bit") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            // Same disposal step as the first pass; the shared variable now holds this pass's
            // enumerator, not the previous one.
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Passes for Entry03 through Entry11 follow the same pattern and all consult TopLeftList.
        // Entry06 is the exception, since it also counts BottomCenterList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry03"))
                {
                    // Only TopLeftList's checked items are consulted here. A checked Entry03 in
                    // any other list still yields "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopLeftList), "Entry03") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry04 pass. For different labels the order of passes does not change the outcome,
        // because each label matches a different node and so writes a different attribute.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry04"))
                {
                    // Worked case: if TopLeftList has Entry04 checked and Entry05 unchecked, this
                    // pass writes "7000" and the next pass writes "7600" on the Entry05 node.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopLeftList), "Entry04") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry05 pass, the last of the TopLeftList-only labels before the two-list Entry06 case.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry05"))
                {
                    // If no OS node carries Architecture "Entry05", the checked state of Entry05
                    // has no effect on the saved file.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopLeftList), "Entry05") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // First of two Entry06 passes. Both use the same two-list condition, and the second one
        // near the end of the method writes over this result.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry06"))
                {
                    // Either list is enough. Checked in TopLeftList only, BottomCenterList only,
                    // or both gives "7000"; "7600" needs Entry06 unchecked in both. The || stops
                    // after the first true test, so BottomCenterList is not read when TopLeftList
                    // already has it checked.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), (this.IsItemChecked(this.GetCheckedItems(this.TopLeftList), "Entry06") || this.IsItemChecked(this.GetCheckedItems(this.BottomCenterList), "Entry06")) ? "7000" : "7600");
                    // Breaking here means a second OS node labelled Entry06 is never reached by
                    // this pass.
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry07 pass, TopLeftList again. Each pass reads the checked items afresh through
        // GetCheckedItems rather than caching them at the start.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry07"))
                {
                    // Unchecked Entry07 gives "7600"; checked gives "7000". No other value is ever
                    // written by this method.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopLeftList), "Entry07") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry08 pass, same TopLeftList rule.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry08"))
                {
                    // Worked case: with Entry08 checked and the matching node first in the list,
                    // one node is read, "7000" is written and the loop breaks at once.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopLeftList), "Entry08") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry09 pass, still read from TopLeftList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry09"))
                {
                    // The attribute name "MinBuildNumber" must exist on the matched node for the
                    // write to land where the saved file expects it.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopLeftList), "Entry09") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry10 pass on TopLeftList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry10"))
                {
                    // The check and the write both use the label "Entry10", so renaming it in the
                    // XML or the list means changing both strings here.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopLeftList), "Entry10") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry11 pass, the last label read from TopLeftList alone.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry11"))
                {
                    // Same rule as the passes above: checked gives "7000", otherwise "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopLeftList), "Entry11") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            // Disposal still runs if ReadNodeValue or WriteNodeValue throws inside the loop,
            // before the exception leaves the method.
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry12 through Entry17 are decided by MiddleLeftList instead of TopLeftList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry12"))
                {
                    // Only MiddleLeftList is consulted. Entry12 checked elsewhere counts as
                    // unchecked and writes "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleLeftList), "Entry12") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry13 pass, MiddleLeftList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry13"))
                {
                    // Worked case: Entry13 checked in MiddleLeftList gives "7000"; an empty
                    // checked-item set in that list gives "7600" for every MiddleLeftList label.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleLeftList), "Entry13") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry14 pass, MiddleLeftList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry14"))
                {
                    // The written value replaces the attribute's text outright; whatever number
                    // was in config.xml is not read or compared.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleLeftList), "Entry14") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry15 pass, MiddleLeftList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry15"))
                {
                    // As in every pass, the choice is binary, so the saved file holds one of two
                    // strings for each matched label.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleLeftList), "Entry15") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry16 pass, MiddleLeftList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry16"))
                {
                    // A node labelled Entry16 that lacks a match in the checked items is still
                    // written, with "7600", so the saved file reflects unchecked items too.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleLeftList), "Entry16") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry17 pass, the last label read from MiddleLeftList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry17"))
                {
                    // Checked in MiddleLeftList gives "7000", otherwise "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleLeftList), "Entry17") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry18 through Entry28 are decided by TopMiddleList, the largest group of labels tied
        // to a single list.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry18"))
                {
                    // Only TopMiddleList is consulted for Entry18.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopMiddleList), "Entry18") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry19 pass, TopMiddleList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry19"))
                {
                    // Worked case: with 12 OS nodes and Entry19 in the last one, all 12 are read
                    // before this write and break.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopMiddleList), "Entry19") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry20 pass, TopMiddleList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry20"))
                {
                    // Checked in TopMiddleList gives "7000", otherwise "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopMiddleList), "Entry20") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry21 pass, TopMiddleList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry21"))
                {
                    // The pass writes only to the node whose Architecture is Entry21; other nodes
                    // are only read here.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopMiddleList), "Entry21") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry22 pass, TopMiddleList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry22"))
                {
                    // Same binary rule; nothing outside this pass reads the value it writes before
                    // the save.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopMiddleList), "Entry22") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry23 pass, TopMiddleList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry23"))
                {
                    // If Entry23 is checked in both TopMiddleList and another list, only
                    // TopMiddleList matters here.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopMiddleList), "Entry23") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry24 pass, TopMiddleList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry24"))
                {
                    // Checked gives "7000", unchecked "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopMiddleList), "Entry24") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry25 pass, TopMiddleList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry25"))
                {
                    // An OS node without an Entry25 Architecture is passed over; the loop moves on
                    // until it finds one or runs out.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopMiddleList), "Entry25") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry26 pass, TopMiddleList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry26"))
                {
                    // Same rule as the other TopMiddleList labels.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopMiddleList), "Entry26") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry27 pass, TopMiddleList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry27"))
                {
                    // Checked gives "7000", otherwise "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopMiddleList), "Entry27") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry28 pass, the last label read from TopMiddleList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry28"))
                {
                    // Worked case: Entry28 unchecked and its node present gives "7600" in the
                    // saved tests.xml.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopMiddleList), "Entry28") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry29 through Entry38 are decided by TopRightList, with Entry30 and Entry38 also
        // counting BottomLeftList in their two-list passes.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry29"))
                {
                    // Only TopRightList is consulted for Entry29.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopRightList), "Entry29") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // First of two Entry30 passes, both using TopRightList or BottomLeftList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry30"))
                {
                    // Worked case: unchecked in TopRightList but checked in BottomLeftList still
                    // gives "7000". The || reads BottomLeftList only when TopRightList does not
                    // have Entry30 checked.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), (this.IsItemChecked(this.GetCheckedItems(this.TopRightList), "Entry30") || this.IsItemChecked(this.GetCheckedItems(this.BottomLeftList), "Entry30")) ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry31 pass, TopRightList only.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry31"))
                {
                    // Checked gives "7000", otherwise "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopRightList), "Entry31") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry32 pass, TopRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry32"))
                {
                    // Same binary rule as the other TopRightList labels.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopRightList), "Entry32") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry33 pass, TopRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry33"))
                {
                    // Only the first node labelled Entry33 is written, because of the break below.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopRightList), "Entry33") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry34 pass, TopRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry34"))
                {
                    // Checked gives "7000", unchecked "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopRightList), "Entry34") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry35 pass, TopRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry35"))
                {
                    // The checked items are fetched again for this test instead of reusing the
                    // ones read by the Entry34 pass.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopRightList), "Entry35") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry36 pass, TopRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry36"))
                {
                    // Same rule as the other TopRightList labels.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopRightList), "Entry36") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry37 pass, TopRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry37"))
                {
                    // Checked gives "7000", otherwise "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopRightList), "Entry37") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // First Entry38 pass, reading TopRightList alone. A later pass writes the same attribute
        // again with BottomLeftList also counted, and because that pass runs after this one, its
        // value is the one saved.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry38"))
                {
                    // The value written here stays in the document only until the later Entry38
                    // pass overwrites it.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.TopRightList), "Entry38") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry39 through Entry44 are decided by MiddleCenterList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry39"))
                {
                    // Only MiddleCenterList is consulted for Entry39.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleCenterList), "Entry39") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry40 pass, MiddleCenterList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry40"))
                {
                    // Checked gives "7000", otherwise "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleCenterList), "Entry40") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry41 pass, MiddleCenterList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry41"))
                {
                    // Same binary rule as the other MiddleCenterList labels.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleCenterList), "Entry41") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry42 pass, MiddleCenterList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry42"))
                {
                    // Worked case: Entry42 checked and its node found gives "7000".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleCenterList), "Entry42") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry43 pass, MiddleCenterList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry43"))
                {
                    // Checked gives "7000", unchecked "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleCenterList), "Entry43") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry44 pass, the last label read from MiddleCenterList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry44"))
                {
                    // Same rule as the other MiddleCenterList labels.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleCenterList), "Entry44") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry45 through Entry56 are decided by MiddleRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry45"))
                {
                    // Only MiddleRightList is consulted for Entry45.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleRightList), "Entry45") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry46 pass, MiddleRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry46"))
                {
                    // Checked gives "7000", otherwise "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleRightList), "Entry46") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry47 pass, MiddleRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry47"))
                {
                    // Same binary rule as the other MiddleRightList labels.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleRightList), "Entry47") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry48 pass, MiddleRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry48"))
                {
                    // Worked case: Entry48 unchecked gives "7600" even if config.xml already held
                    // "7000" for it.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleRightList), "Entry48") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry49 pass, MiddleRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry49"))
                {
                    // Checked gives "7000", unchecked "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleRightList), "Entry49") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry50 pass, MiddleRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry50"))
                {
                    // Only the first node labelled Entry50 is changed.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleRightList), "Entry50") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry51 pass, MiddleRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry51"))
                {
                    // Same rule as the other MiddleRightList labels.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleRightList), "Entry51") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry52 pass, MiddleRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry52"))
                {
                    // Checked gives "7000", otherwise "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleRightList), "Entry52") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry53 pass, MiddleRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry53"))
                {
                    // Same binary rule.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleRightList), "Entry53") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry54 pass, MiddleRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry54"))
                {
                    // Checked gives "7000", unchecked "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleRightList), "Entry54") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry55 pass, MiddleRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry55"))
                {
                    // Same rule as the other MiddleRightList labels.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleRightList), "Entry55") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry56 pass, the last label read from MiddleRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry56"))
                {
                    // Checked gives "7000", otherwise "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.MiddleRightList), "Entry56") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Second Entry30 pass, with the same condition as the first. Given the same checked items
        // it writes the same value again onto the same first matching node.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry30"))
                {
                    // Uses TopRightList or BottomLeftList, exactly as the earlier Entry30 pass
                    // does.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), (this.IsItemChecked(this.GetCheckedItems(this.TopRightList), "Entry30") || this.IsItemChecked(this.GetCheckedItems(this.BottomLeftList), "Entry30")) ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry58 and Entry59 are decided by BottomLeftList alone.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry58"))
                {
                    // Only BottomLeftList is consulted for Entry58.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.BottomLeftList), "Entry58") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry59 pass, BottomLeftList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry59"))
                {
                    // Checked gives "7000", otherwise "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.BottomLeftList), "Entry59") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Second Entry38 pass. It runs after the TopRightList-only pass and overwrites that
        // result.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry38"))
                {
                    // Worked case: unchecked in TopRightList and checked in BottomLeftList gives
                    // "7600" in the earlier pass, then "7000" here, and "7000" is what gets saved.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), (this.IsItemChecked(this.GetCheckedItems(this.TopRightList), "Entry38") || this.IsItemChecked(this.GetCheckedItems(this.BottomLeftList), "Entry38")) ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry61 through Entry63 are decided by BottomRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry61"))
                {
                    // Only BottomRightList is consulted for Entry61.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.BottomRightList), "Entry61") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry62 pass, BottomRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry62"))
                {
                    // Checked gives "7000", otherwise "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.BottomRightList), "Entry62") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry63 pass, the last label read from BottomRightList.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry63"))
                {
                    // Same rule as the other BottomRightList labels.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.BottomRightList), "Entry63") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Entry64 pass, read from BottomCenterList alone.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry64"))
                {
                    // Checked gives "7000", unchecked "7600".
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), this.IsItemChecked(this.GetCheckedItems(this.BottomCenterList), "Entry64") ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Second Entry06 pass, repeating the TopLeftList or BottomCenterList condition. Since it
        // runs last, its result is the one saved for Entry06.
        enumerator = this.EnumerateNodes(osNodes);
        try
        {
            while (this.AdvanceEnumerator(enumerator))
            {
                XmlNode node = (XmlNode)this.GetCurrentItem(enumerator);
                if (this.AreStringsEqual(this.ReadNodeValue(this.FindAttribute(this.GetAttributes(node), "Architecture")), "Entry06"))
                {
                    // Worked case: checked only in BottomCenterList gives "7000" here as well as
                    // in the first Entry06 pass.
                    this.WriteNodeValue(this.FindAttribute(this.GetAttributes(node), "MinBuildNumber"), (this.IsItemChecked(this.GetCheckedItems(this.TopLeftList), "Entry06") || this.IsItemChecked(this.GetCheckedItems(this.BottomCenterList), "Entry06")) ? "7000" : "7600");
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                this.DisposeResource(disposable);
            }
        }

        // Writes every change from the passes above in one go, to tests.xml beside config.xml
        // rather than back into config.xml. This must stay last, because the passes change only
        // the in-memory document.
        this.SaveDocument(xmlDocument, this.ConcatenateStrings(this.GetStartupPath(), "\\config\\tests.xml"));
    }
}
