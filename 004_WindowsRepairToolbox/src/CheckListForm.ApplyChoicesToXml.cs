/*
 * Applies the form's checklist choices to an XML file. The method builds a path from
 * GetStartupPath() and a fixed string, loads the document from it, and selects one node list. For
 * each entry in a long, fixed series, it finds the first node whose key attribute equals a given
 * string. It then overwrites one attribute of that node with a value chosen by whether a given
 * item is checked in one of the lists FirstList through NinthList. Every entry re-enumerates the
 * same node list from the start, stops at its first match, and disposes its enumerator in a
 * finally block. The edited document is saved only after the last entry, so any exception leaves
 * the file as it was loaded.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

public partial class CheckListForm : System.Windows.Forms.Form
{
    /// <summary>
    /// The method takes no arguments and returns nothing; its only effect is the saved file. Each
    /// entry reads the checked items at the moment it runs, so call this only once the nine lists
    /// hold their final checks. The entries do not read back anything an earlier entry wrote, so
    /// their order matters only when two of them write the same attribute of the same node; then
    /// the later write wins.
    /// </summary>
    private void ProcessXmlNodes()
    {
        // All entries share this variable. It is assigned before each use inside the loop, so no
        // node from an earlier entry is reused.
        System.Xml.XmlNode node;
        // The document is created fresh on every call. A later call starts from whatever the
        // previous call saved, not from edits held in memory.
        System.Xml.XmlDocument document = CreateXmlDocument();
        // Loading happens once. Every entry below edits this one in-memory document, and nothing
        // reaches disk until the save at the end. The save builds its path the same way, but from
        // a different Module call.
        LoadXmlDocument(document, ConcatStrings(GetStartupPath(), Module.bq<string>(2901833388u)));
        // The node list is selected once and reused by every entry. Only nodes in this list can
        // ever be changed; other nodes in the document are written back exactly as loaded.
        System.Xml.XmlNodeList nodeList = SelectXmlNodes(document, Module.bp<string>(2615426024u));
        // The first entry starts here. Its pattern repeats for all entries: fresh enumerator,
        // linear scan, compare one attribute, write one attribute, break.
        System.Collections.IEnumerator enumerator = GetNodeListEnumerator(nodeList);
        // One variable serves every finally block. It is reassigned each time before it is tested,
        // so a value from an earlier entry never reaches a later dispose.
        System.IDisposable disposable;
        try
        {
            // The scan stops at the end of the list or at the break below. If no node matches,
            // this entry changes nothing and the method moves on to the next entry with no error.
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key attribute's name comes from Module.bp(1678614721u). Later entries take
                // the key name from other calls as well: bo(3001968713u), bq(2875480136u),
                // bn(2369540854u) and br(1322565239u). Keep each entry's key call and match string
                // together when editing.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bp<string>(2465810790u)))
                {
                    // This entry depends only on FirstList. It asks whether the checked items
                    // contain the string from Module.bq(95627865u), which is a different call from
                    // the match string above, so the node and the item are paired only by this
                    // code.
                    if (ContainsCheckedItem(GetCheckedItems(FirstList), Module.bq<string>(95627865u)))
                    {
                        // The checked branch writes to the attribute named by bp(320906715u), and
                        // the unchecked branch writes to the one named by bq(3929478906u). Because
                        // the names come from different calls, whichever attribute is not written
                        // keeps the value it had in the loaded file.
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.br<string>(3637720132u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.br<string>(3432539185u));
                    }
                    // The break limits the change to the first matching node. Any later node with
                    // the same key value keeps its loaded attributes.
                    break;
                }
            }
        }
        finally
        {
            // An IEnumerator need not be IDisposable, so the "as" cast yields null when there is
            // nothing to dispose. This finally block runs after the break, after a normal end, and
            // when an exception leaves the loop.
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        // A new enumerator is needed because the previous one stopped partway and has been
        // disposed. Every entry rescans from the first node, so total work grows as the number of
        // entries times the number of nodes.
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key is read the same way as in the first entry, but the match string comes
                // from bn(3571352111u), so a different node is targeted.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bn<string>(3571352111u)))
                {
                    // The checked case writes bq(201026283u) to the attribute named by
                    // bp(320906715u). The unchecked case instead writes br(3432539185u), the same
                    // value the first entry uses when unchecked, to the attribute named by
                    // bn(708453764u).
                    if (ContainsCheckedItem(GetCheckedItems(FirstList), Module.bp<string>(3890587694u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This is the third FirstList entry. It matches on br(866404141u) and tests the
                // item from bq(2598822055u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.br<string>(866404141u)))
                {
                    // The two branches write different attributes: bn(708453764u) receives
                    // bq(201026283u) when checked, and bo(3012814859u) receives bo(531727903u)
                    // when not. Each branch therefore leaves the other's attribute as loaded.
                    if (ContainsCheckedItem(GetCheckedItems(FirstList), Module.bq<string>(2598822055u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This is the first entry whose key name comes from Module.bo(3001968713u) instead
                // of bp(1678614721u). The node is therefore found by comparing a possibly
                // different attribute with bo(2564767847u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bo<string>(2564767847u)))
                {
                    // When the FirstList item from bn(4186512576u) is checked, bp(1025556448u)
                    // goes into bp(320906715u). Otherwise br(3432539185u) goes into
                    // bq(3929478906u), the same attribute and value pair that the first entry uses
                    // on its unchecked path.
                    if (ContainsCheckedItem(GetCheckedItems(FirstList), Module.bn<string>(4186512576u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bp<string>(1025556448u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match string is bp(1766320203u), and the item tested in FirstList comes from
                // br(2066162757u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bp<string>(1766320203u)))
                {
                    // The checked case stores bp(1025556448u) under bo(3012814859u). The unchecked
                    // case stores bo(531727903u) under br(3961612821u), so checking or unchecking
                    // the item moves the write to a different attribute.
                    if (ContainsCheckedItem(GetCheckedItems(FirstList), Module.br<string>(2066162757u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bp<string>(1025556448u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This entry's match string, bp(2470969936u), is used again by the final entry of
                // the method with a different key call. If both resolve to the same node and
                // attribute name, the final entry's write replaces this one.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bp<string>(2470969936u)))
                {
                    // This is the first condition that reads two lists. The || short-circuits, so
                    // EighthList is consulted only when the FirstList item from br(2700391468u) is
                    // not checked. Either item being checked selects the first branch.
                    if (ContainsCheckedItem(GetCheckedItems(FirstList), Module.br<string>(2700391468u)) || ContainsCheckedItem(GetCheckedItems(EighthList), Module.bo<string>(4170893900u)))
                    {
                        // When either item is checked, bn(912680885u) goes into bq(3929478906u).
                        // When neither is checked, bo(531727903u) goes into br(3961612821u).
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This is the first entry keyed by the attribute named by Module.bq(2875480136u).
                // It looks for the value br(2342149376u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.br<string>(2342149376u)))
                {
                    // The FirstList item from bo(564825512u) selects between writing
                    // bn(912680885u) into bq(3929478906u) and writing br(3432539185u) into
                    // bo(3012814859u).
                    if (ContainsCheckedItem(GetCheckedItems(FirstList), Module.bo<string>(564825512u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name again comes from bq(2875480136u), this time with the match string
                // bo(870754284u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.bo<string>(870754284u)))
                {
                    // If the FirstList item from bp(1004919864u) is checked, br(3961612821u)
                    // receives bn(912680885u). Otherwise bn(708453764u) receives bn(3990962312u),
                    // a value that first appears in this entry.
                    if (ContainsCheckedItem(GetCheckedItems(FirstList), Module.bp<string>(1004919864u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bn<string>(3990962312u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // Here both branches write the attribute named by bo(3012814859u). A matching node
                // therefore always has that attribute set, to either br(3637720132u) or
                // bp(3325234903u), and no other attribute changes.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.bn<string>(1933816490u)))
                {
                    // The FirstList item tested is bp(3154983085u). Only the value written differs
                    // between the two outcomes.
                    if (ContainsCheckedItem(GetCheckedItems(FirstList), Module.bp<string>(3154983085u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.br<string>(3637720132u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bp<string>(3325234903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // Both branches target the attribute from bp(320906715u). The checked item
                // br(86350354u) selects bo(4269627556u), and its absence selects bn(3990962312u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bq<string>(2967723813u)))
                {
                    if (ContainsCheckedItem(GetCheckedItems(FirstList), Module.br<string>(86350354u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bn<string>(3990962312u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This is the last FirstList-only entry. Both branches write the attribute from
                // bn(708453764u): bn(912680885u) when the item from bo(2794214426u) is checked,
                // and bq(3059938310u) otherwise.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bn<string>(3160418767u)))
                {
                    if (ContainsCheckedItem(GetCheckedItems(FirstList), Module.bo<string>(2794214426u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This is the first entry keyed by the attribute named by bn(2369540854u), and the
                // first that reads SixthList. The match string is br(1286108970u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(2369540854u))), Module.br<string>(1286108970u)))
                {
                    // When the SixthList item from bp(2434855914u) is checked, bo(4269627556u) is
                    // written to bo(3012814859u). Otherwise bo(531727903u) is written to
                    // bn(708453764u).
                    if (ContainsCheckedItem(GetCheckedItems(SixthList), Module.bp<string>(2434855914u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The same call, bp(1735365327u), supplies both the match value here and the item
                // checked in SixthList below. Changing that one string moves the targeted node and
                // the consulted checkbox together.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bp<string>(1735365327u)))
                {
                    // Checked gives bn(912680885u) in bq(3929478906u). Unchecked gives
                    // bq(3059938310u) in bn(708453764u).
                    if (ContainsCheckedItem(GetCheckedItems(SixthList), Module.bp<string>(1735365327u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bq(2875480136u) and the match string from
                // bq(662142538u). Both branches write the attribute named by bo(3012814859u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.bq<string>(662142538u)))
                {
                    // The SixthList item from bo(794272091u) chooses bq(201026283u) when checked
                    // and bo(531727903u) when unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(SixthList), Module.bo<string>(794272091u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This is the first entry keyed by the attribute named by br(1322565239u). It
                // seeks the value br(1238202900u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(1322565239u))), Module.br<string>(1238202900u)))
                {
                    // The SixthList item from bq(1228657211u) chooses between bn(912680885u) under
                    // bp(320906715u) and bp(3325234903u) under bo(3012814859u).
                    if (ContainsCheckedItem(GetCheckedItems(SixthList), Module.bq<string>(1228657211u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bp<string>(3325234903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bo(3001968713u) and the match string from
                // br(4009518891u). Both outcomes write the attribute named by bq(3929478906u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.br<string>(4009518891u)))
                {
                    // If the SixthList item from bn(1162771393u) is checked, the written value is
                    // bo(4269627556u); otherwise it is br(3432539185u).
                    if (ContainsCheckedItem(GetCheckedItems(SixthList), Module.bn<string>(1162771393u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This is the last SixthList entry. It matches br(3961612821u)'s owner node via
                // key bp(1678614721u) and value bq(1584375048u), and both branches write the
                // attribute from br(3961612821u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bq<string>(1584375048u)))
                {
                    // The SixthList item from bn(911441334u) chooses bo(4269627556u) when checked
                    // and br(3432539185u) when unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(SixthList), Module.bn<string>(911441334u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // SecondList entries start here. As in an earlier SixthList entry, the match value
                // and the checked item both come from bn(507945296u), so the node and the checkbox
                // share one string.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bn<string>(507945296u)))
                {
                    // Checked writes bq(201026283u) to bn(708453764u). Unchecked writes
                    // bq(3059938310u) to bp(320906715u), leaving bn(708453764u) as loaded.
                    if (ContainsCheckedItem(GetCheckedItems(SecondList), Module.bn<string>(507945296u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The node is matched on bo(3395225824u), and the SecondList item tested comes
                // from bp(2522561396u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bo<string>(3395225824u)))
                {
                    // Checked stores bo(4269627556u) under br(3961612821u). Unchecked stores
                    // bq(3059938310u) under bp(320906715u), the same unchecked write as the
                    // previous entry but on a different node.
                    if (ContainsCheckedItem(GetCheckedItems(SecondList), Module.bp<string>(2522561396u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bo(3001968713u) and the value from bo(3985391076u). Both
                // branches write the attribute named by bo(3012814859u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bo<string>(3985391076u)))
                {
                    // The SecondList item from br(2629585796u) selects bn(912680885u) when checked
                    // and bn(3990962312u) when not.
                    if (ContainsCheckedItem(GetCheckedItems(SecondList), Module.br<string>(2629585796u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bn<string>(3990962312u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from br(1322565239u) and the match string from
                // bn(2756922729u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(1322565239u))), Module.bn<string>(2756922729u)))
                {
                    // The SecondList item from bp(2677335776u) chooses bo(4269627556u) in
                    // br(3961612821u) when checked, or bp(3325234903u) in bq(3929478906u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(SecondList), Module.bp<string>(2677335776u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.bp<string>(3325234903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bq(2875480136u) and the match string from
                // br(3829344412u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.br<string>(3829344412u)))
                {
                    // If the SecondList item from bo(1504304120u) is checked, br(3637720132u) goes
                    // into bo(3012814859u). Otherwise bq(3059938310u) goes into bq(3929478906u).
                    if (ContainsCheckedItem(GetCheckedItems(SecondList), Module.bo<string>(1504304120u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.br<string>(3637720132u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bo(3001968713u) and the match string from
                // bq(1808341215u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bq<string>(1808341215u)))
                {
                    // The SecondList item from bn(917639089u) selects bp(1025556448u) under
                    // bp(320906715u) when checked, or bo(531727903u) under bn(708453764u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(SecondList), Module.bn<string>(917639089u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bp<string>(1025556448u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bp(1678614721u) and the match string from
                // bn(1940014245u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bn<string>(1940014245u)))
                {
                    // Checking the SecondList item from bo(2094469372u) writes bp(1025556448u) to
                    // br(3961612821u). Leaving it unchecked writes bq(3059938310u) to
                    // bq(3929478906u).
                    if (ContainsCheckedItem(GetCheckedItems(SecondList), Module.bo<string>(2094469372u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bp<string>(1025556448u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bo(3001968713u) and the match string from
                // br(1334015040u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.br<string>(1334015040u)))
                {
                    // The SecondList item from bo(280589032u) chooses bn(912680885u) in
                    // br(3961612821u) when checked, or bp(3325234903u) in bn(708453764u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(SecondList), Module.bo<string>(280589032u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bp<string>(3325234903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bp(1678614721u) and the match string from
                // bo(2575613993u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bo<string>(2575613993u)))
                {
                    // The SecondList item from br(4105331031u) chooses br(3637720132u) under
                    // bq(3929478906u) when checked, or bq(3059938310u) under bn(708453764u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(SecondList), Module.br<string>(4105331031u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.br<string>(3637720132u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match string is br(3697076003u). Both branches update the same attribute,
                // named by bo(3012814859u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.br<string>(3697076003u)))
                {
                    // The SecondList item from bn(2755683178u) gives bn(912680885u) when checked
                    // and bq(3059938310u) when not.
                    if (ContainsCheckedItem(GetCheckedItems(SecondList), Module.bn<string>(2755683178u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This is the last SecondList entry. It is keyed by the attribute named by
                // br(1322565239u) and matches bp(2496765666u); both branches write the attribute
                // named by bp(320906715u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(1322565239u))), Module.bp<string>(2496765666u)))
                {
                    // The SecondList item from bn(2959910299u) picks bq(201026283u) when checked
                    // and bo(531727903u) when unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(SecondList), Module.bn<string>(2959910299u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // ThirdList entries start here. The match value and the ThirdList item both come
                // from bo(3176625391u), so the same string selects the node and the checkbox.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.bo<string>(3176625391u)))
                {
                    // Both outcomes write the attribute named by bp(320906715u): bp(1025556448u)
                    // when checked, br(3432539185u) when not.
                    if (ContainsCheckedItem(GetCheckedItems(ThirdList), Module.bo<string>(3176625391u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bp<string>(1025556448u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match string bq(240548866u) reappears later as the NinthList item in a
                // NinthList-and-ThirdList entry, so that string links a node here to a checkbox
                // there.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bq<string>(240548866u)))
                {
                    // The same item string, bn(3164137420u), is looked up in both ThirdList and
                    // NinthList; a check in either list selects the first branch. NinthList is
                    // read only when ThirdList does not contain the item.
                    if (ContainsCheckedItem(GetCheckedItems(ThirdList), Module.bn<string>(3164137420u)) || ContainsCheckedItem(GetCheckedItems(NinthList), Module.bn<string>(3164137420u)))
                    {
                        // When either list has the item checked, bn(912680885u) goes into
                        // bp(320906715u). When neither does, bo(531727903u) goes into
                        // bo(3012814859u).
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bq(2875480136u) and the match string from
                // bp(3222051983u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.bp<string>(3222051983u)))
                {
                    // The ThirdList item from bp(3418099531u) selects bo(4269627556u) under
                    // bo(3012814859u) when checked, or bn(3990962312u) under bp(320906715u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(ThirdList), Module.bp<string>(3418099531u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bn<string>(3990962312u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from br(1322565239u) and the match string from
                // bo(510035611u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(1322565239u))), Module.bo<string>(510035611u)))
                {
                    // Checked writes bo(4269627556u) into bq(3929478906u). Unchecked writes
                    // br(3432539185u) into br(3961612821u).
                    if (ContainsCheckedItem(GetCheckedItems(ThirdList), Module.bq<string>(846586122u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bn(2369540854u) and the match string from
                // bq(1413100795u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(2369540854u))), Module.bq<string>(1413100795u)))
                {
                    // The ThirdList item from br(3852244014u) chooses bn(912680885u) in
                    // bo(3012814859u) when checked, or bq(3059938310u) in bp(320906715u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(ThirdList), Module.br<string>(3852244014u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bq(2875480136u) and the match string from
                // br(829947872u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.br<string>(829947872u)))
                {
                    // If the ThirdList item from bp(2501924812u) is checked, br(3961612821u) gets
                    // bq(201026283u). Otherwise bp(320906715u) gets bo(531727903u).
                    if (ContainsCheckedItem(GetCheckedItems(ThirdList), Module.bp<string>(2501924812u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match value and the ThirdList item are both bq(3481531982u). Both branches
                // write the attribute named by br(3961612821u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(2369540854u))), Module.bq<string>(3481531982u)))
                {
                    // Checked gives bq(201026283u) and unchecked gives bo(531727903u), so only the
                    // value of that one attribute depends on the checkbox.
                    if (ContainsCheckedItem(GetCheckedItems(ThirdList), Module.bq<string>(3481531982u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bp(1678614721u) and the match string from
                // bo(2444341899u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bo<string>(2444341899u)))
                {
                    // The ThirdList item from bo(1722904553u) picks bq(201026283u) in
                    // br(3961612821u) when checked, or bo(531727903u) in bn(708453764u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(ThirdList), Module.bo<string>(1722904553u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match value and the ThirdList item are both bn(3374562296u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.bn<string>(3374562296u)))
                {
                    // Checked writes bn(912680885u) to br(3961612821u). Unchecked writes
                    // br(3432539185u) to bp(320906715u).
                    if (ContainsCheckedItem(GetCheckedItems(ThirdList), Module.bn<string>(3374562296u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This is the last ThirdList-led entry. Its match string br(3145102765u) is also
                // the match string of a later NinthList entry, but that entry takes its key name
                // from a different call.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(1322565239u))), Module.br<string>(3145102765u)))
                {
                    // The ThirdList item from bq(2664697890u) chooses bo(4269627556u) under
                    // bq(3929478906u) when checked, or bp(3325234903u) under bo(3012814859u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(ThirdList), Module.bq<string>(2664697890u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bp<string>(3325234903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // FifthList entries start here. The node is keyed by bo(3001968713u) and matched
                // on bn(717130621u), and both branches write the attribute named by
                // br(3961612821u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bn<string>(717130621u)))
                {
                    // The FifthList item from bq(1175950707u) picks bq(201026283u) when checked
                    // and bo(531727903u) when unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(FifthList), Module.bq<string>(1175950707u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bn(2369540854u) and the match string from
                // br(373786774u). Both branches write the attribute named by bp(320906715u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(2369540854u))), Module.br<string>(373786774u)))
                {
                    // The FifthList item from bn(3375801847u) gives bq(201026283u) when checked
                    // and bq(3059938310u) when unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(FifthList), Module.bn<string>(3375801847u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bo(3001968713u) and the match string from
                // br(973666082u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.br<string>(973666082u)))
                {
                    // Checking the FifthList item from bp(4024725490u) writes bo(4269627556u) to
                    // bp(320906715u). Leaving it unchecked writes bo(531727903u) to
                    // bq(3929478906u).
                    if (ContainsCheckedItem(GetCheckedItems(FifthList), Module.bp<string>(4024725490u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bq(2875480136u) and the match string from
                // bq(3837249819u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.bq<string>(3837249819u)))
                {
                    // The FifthList item from br(4020968692u) selects bo(4269627556u) under
                    // bp(320906715u) when checked, or br(3432539185u) under bn(708453764u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(FifthList), Module.br<string>(4020968692u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match value and the FifthList item are both bq(359116615u). Both branches
                // write the attribute named by bn(708453764u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bq<string>(359116615u)))
                {
                    // Checked yields bp(1025556448u) and unchecked yields bo(531727903u).
                    if (ContainsCheckedItem(GetCheckedItems(FifthList), Module.bq<string>(359116615u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bp<string>(1025556448u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This is the last FifthList entry. It matches bo(302281324u) on the key named by
                // bo(3001968713u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bo<string>(302281324u)))
                {
                    // The FifthList item from bn(751838049u) chooses br(3637720132u) in
                    // bo(3012814859u) when checked, or bo(531727903u) in bp(320906715u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(FifthList), Module.bn<string>(751838049u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.br<string>(3637720132u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // FourthList entries start here. The match string is bp(1118421076u) and the item
                // tested is bq(780710287u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bp<string>(1118421076u)))
                {
                    // Checked writes bp(1025556448u) to bo(3012814859u). Unchecked writes
                    // br(3432539185u) to bq(3929478906u).
                    if (ContainsCheckedItem(GetCheckedItems(FourthList), Module.bq<string>(780710287u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bp<string>(1025556448u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bo(3001968713u) and the match string from
                // bn(304957726u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bn<string>(304957726u)))
                {
                    // The FourthList item from bo(968928769u) picks bp(1025556448u) under
                    // bp(320906715u) when checked, or br(3432539185u) under bn(708453764u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(FourthList), Module.bo<string>(968928769u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bp<string>(1025556448u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match value and the FourthList item are both bq(2164059052u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bq<string>(2164059052u)))
                {
                    // Checked stores br(3637720132u) in bq(3929478906u). Unchecked stores
                    // bq(3059938310u) in br(3961612821u).
                    if (ContainsCheckedItem(GetCheckedItems(FourthList), Module.bq<string>(2164059052u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.br<string>(3637720132u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match value and the FourthList item are both bn(2349708038u), found on the
                // key named by bq(2875480136u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.bn<string>(2349708038u)))
                {
                    // Checked writes bo(4269627556u) to bp(320906715u). Unchecked writes
                    // bo(531727903u) to bq(3929478906u).
                    if (ContainsCheckedItem(GetCheckedItems(FourthList), Module.bn<string>(2349708038u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from br(1322565239u) and the match string from
                // bq(2308980053u). Both branches write the attribute named by br(3961612821u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(1322565239u))), Module.bq<string>(2308980053u)))
                {
                    // The FourthList item from bp(1133898514u) gives bo(4269627556u) when checked
                    // and bo(531727903u) when unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(FourthList), Module.bp<string>(1133898514u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match value and the FourthList item are both br(4164686902u), found on the
                // key named by br(1322565239u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(1322565239u))), Module.br<string>(4164686902u)))
                {
                    // Checked puts bp(1025556448u) in bo(3012814859u). Unchecked puts
                    // bn(3990962312u) in bp(320906715u).
                    if (ContainsCheckedItem(GetCheckedItems(FourthList), Module.br<string>(4164686902u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bp<string>(1025556448u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bn<string>(3990962312u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bo(3001968713u) and the match string from
                // bq(1597544379u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bq<string>(1597544379u)))
                {
                    // The FourthList item from bn(2350947589u) chooses bp(1025556448u) under
                    // bn(708453764u) when checked, or bn(3990962312u) under br(3961612821u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(FourthList), Module.bn<string>(2350947589u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bp<string>(1025556448u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bn<string>(3990962312u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bp(1678614721u) and the match string from
                // bq(2414378471u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bq<string>(2414378471u)))
                {
                    // If the FourthList item from bo(4149201608u) is checked, br(3637720132u) goes
                    // into bp(320906715u). Otherwise bo(531727903u) goes into bn(708453764u).
                    if (ContainsCheckedItem(GetCheckedItems(FourthList), Module.bo<string>(4149201608u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.br<string>(3637720132u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match value and the FourthList item are both bp(4060839512u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bp<string>(4060839512u)))
                {
                    // Checked writes bo(4269627556u) to br(3961612821u). Unchecked writes
                    // bo(531727903u) to bo(3012814859u).
                    if (ContainsCheckedItem(GetCheckedItems(FourthList), Module.bp<string>(4060839512u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match value and the FourthList item are both bp(1200967412u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bp<string>(1200967412u)))
                {
                    // Checked writes br(3637720132u) to br(3961612821u). Unchecked writes
                    // bo(531727903u) to bo(3012814859u), the same unchecked write as the previous
                    // entry.
                    if (ContainsCheckedItem(GetCheckedItems(FourthList), Module.bp<string>(1200967412u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.br<string>(3637720132u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bp(1678614721u) and the match string from
                // bq(2743743056u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1678614721u))), Module.bq<string>(2743743056u)))
                {
                    // The FourthList item from bo(826810529u) selects bp(1025556448u) in
                    // br(3961612821u) when checked, or bn(3990962312u) in bp(320906715u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(FourthList), Module.bo<string>(826810529u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bp<string>(1025556448u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bn<string>(3990962312u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This is the last FourthList entry. It matches bq(293240780u) on the key named by
                // bo(3001968713u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bq<string>(293240780u)))
                {
                    // Checked writes bp(1025556448u) to br(3961612821u). Unchecked writes
                    // bp(3325234903u) to bo(3012814859u).
                    if (ContainsCheckedItem(GetCheckedItems(FourthList), Module.bo<string>(2990563396u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bp<string>(1025556448u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bp<string>(3325234903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // NinthList-led entries start here. The match string bp(341543299u) is also the
                // ThirdList item tested below.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bp<string>(341543299u)))
                {
                    // The NinthList item bq(240548866u) is the same string that an earlier
                    // ThirdList-and-NinthList entry matched as a node value. ThirdList is read
                    // only when NinthList lacks it, and a check in either list picks the first
                    // branch.
                    if (ContainsCheckedItem(GetCheckedItems(NinthList), Module.bq<string>(240548866u)) || ContainsCheckedItem(GetCheckedItems(ThirdList), Module.bp<string>(341543299u)))
                    {
                        // When either item is checked, bo(4269627556u) goes into bo(3012814859u).
                        // When neither is checked, bo(531727903u) goes into br(3961612821u).
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bn(2369540854u) and the match string from
                // br(3060740426u). Both branches write the attribute named by bo(3012814859u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(2369540854u))), Module.br<string>(3060740426u)))
                {
                    // The NinthList item from bn(2764360035u) gives bo(4269627556u) when checked
                    // and bq(3059938310u) when unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(NinthList), Module.bn<string>(2764360035u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from br(1322565239u) and the match string from
                // bq(2638344638u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(1322565239u))), Module.bq<string>(2638344638u)))
                {
                    // The NinthList item from bq(4008494892u) chooses bn(912680885u) under
                    // bn(708453764u) when checked, or bq(3059938310u) under bp(320906715u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(NinthList), Module.bq<string>(4008494892u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match string br(3145102765u) was also matched by an earlier ThirdList entry
                // through the key named by br(1322565239u). If both keys resolve to the same node
                // and a branch writes the same attribute name, this later write replaces the
                // earlier one.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.br<string>(3145102765u)))
                {
                    // The condition is true if NinthList contains the item from bo(1406129635u),
                    // or, failing that, if ThirdList contains the item from bn(101970156u).
                    if (ContainsCheckedItem(GetCheckedItems(NinthList), Module.bo<string>(1406129635u)) || ContainsCheckedItem(GetCheckedItems(ThirdList), Module.bn<string>(101970156u)))
                    {
                        // When the condition is true, bq(201026283u) goes into bo(3012814859u).
                        // Otherwise bq(3059938310u) goes into bp(320906715u).
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bo(3001968713u) and the match string from
                // bn(3379520500u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3001968713u))), Module.bn<string>(3379520500u)))
                {
                    // The NinthList item from bp(1931412875u) picks bq(201026283u) in
                    // bq(3929478906u) when checked, or br(3432539185u) in br(3961612821u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(NinthList), Module.bp<string>(1931412875u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(3929478906u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This is the last NinthList entry. It matches bp(1921094583u) on the key named by
                // bq(2875480136u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.bp<string>(1921094583u)))
                {
                    // Checked writes bq(201026283u) to bo(3012814859u). Unchecked writes
                    // bo(531727903u) to br(3961612821u).
                    if (ContainsCheckedItem(GetCheckedItems(NinthList), Module.bo<string>(3657210841u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bq<string>(201026283u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // SeventhList is read only by this entry and the next two. This one matches
                // bo(3340435923u) on the key named by bq(2875480136u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.bo<string>(3340435923u)))
                {
                    // The SeventhList item from bp(3356189779u) chooses br(3637720132u) under
                    // bn(708453764u) when checked, or bo(531727903u) under bo(3012814859u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(SeventhList), Module.bp<string>(3356189779u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.br<string>(3637720132u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bo<string>(531727903u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bn(2369540854u) and the match string from
                // bp(1170012536u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(2369540854u))), Module.bp<string>(1170012536u)))
                {
                    // Checked writes br(3637720132u) to bn(708453764u). Unchecked writes
                    // br(3432539185u) to br(3961612821u).
                    if (ContainsCheckedItem(GetCheckedItems(SeventhList), Module.bn<string>(922597293u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.br<string>(3637720132u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The key name comes from bq(2875480136u) and the match string from
                // bq(2243104218u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.bq<string>(2243104218u)))
                {
                    // The SeventhList item from bp(1242240580u) selects bo(4269627556u) in
                    // bo(3012814859u) when checked, or br(3432539185u) in bn(708453764u) when
                    // unchecked.
                    if (ContainsCheckedItem(GetCheckedItems(SeventhList), Module.bp<string>(1242240580u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(3012814859u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.br<string>(3432539185u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // The match value and the EighthList item are both br(709129264u), found on the
                // key named by br(1322565239u).
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(1322565239u))), Module.br<string>(709129264u)))
                {
                    // Checked stores bo(4269627556u) under bp(320906715u). Unchecked stores
                    // bq(3059938310u) under br(3961612821u).
                    if (ContainsCheckedItem(GetCheckedItems(EighthList), Module.br<string>(709129264u)))
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(320906715u)), Module.bo<string>(4269627556u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3961612821u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        enumerator = GetNodeListEnumerator(nodeList);
        try
        {
            while (MoveEnumeratorNext(enumerator))
            {
                node = (System.Xml.XmlNode)GetEnumeratorCurrent(enumerator);
                // This entry reuses the match string bp(2470969936u) from the
                // FirstList-and-EighthList entry near the start, but takes its key name from
                // bq(2875480136u). Because it runs last, its write stands whenever the two entries
                // reach the same node and attribute.
                if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(2875480136u))), Module.bp<string>(2470969936u)))
                {
                    // EighthList is read first, for the item from bq(4048017475u). FirstList is
                    // consulted only if that item is absent, for the same br(2700391468u) item the
                    // earlier paired entry tested.
                    if (ContainsCheckedItem(GetCheckedItems(EighthList), Module.bq<string>(4048017475u)) || ContainsCheckedItem(GetCheckedItems(FirstList), Module.br<string>(2700391468u)))
                    {
                        // Both outcomes write the attribute named by bn(708453764u):
                        // bn(912680885u) when either item is checked, bq(3059938310u) when neither
                        // is.
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bn<string>(912680885u));
                    }
                    else
                    {
                        SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(708453764u)), Module.bq<string>(3059938310u));
                    }
                    break;
                }
            }
        }
        finally
        {
            disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                DisposeResource(disposable);
            }
        }
        // The save is the method's only write to disk and runs after every entry has finished. Its
        // file name comes from bp(1606386677u), a different call from the one used for loading. If
        // any earlier step throws, control never reaches this line and no file is written.
        SaveXmlDocument(document, ConcatStrings(GetStartupPath(), Module.bp<string>(1606386677u)));
    }
}
