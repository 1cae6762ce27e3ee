using AForge.Video.DirectShow;
using BPCYsaDuFyvvDPkrNygirHvxQdrR.vdkbMzaKSmunkexZyDLyXxDEsIZFc;
using System;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml;

public partial class XmlSettingsForm : Form
{
    /// <summary>
    /// Applies the saved preferences file to the nine checklists. Each recognised entry sets its
    /// item both ways, ticked or unticked, so the file overrides whatever state the form started
    /// with. An item with no matching entry in the file keeps its current state. The reader only
    /// moves forward, so each element is handled once, in file order. If two elements carry the
    /// same key, the later one wins because it rewrites the same item.
    /// </summary>
    private void LoadOptionsFromXml()
    {
        // The reader is created outside the try block. A missing or unreadable file therefore
        // throws straight to the caller, with nothing opened and nothing to dispose. The path is
        // plain string concatenation, so the appended part and GetStartupPath together must form a
        // valid separator between folder and file name.
        XmlReader XMLRead = XmlReader.Create(GetStartupPath() + Module.bn<string>(3777508582u));
        // Everything from here on may throw: XmlException for a malformed file, or
        // ArgumentOutOfRangeException from SetItemChecked. In that case the finally block still
        // releases the file. Items already set before the failure stay as set, so the form can be
        // left partly updated.
        try
        {
            // Read walks every node in document order, including nested ones. A matching element
            // is picked up wherever it sits, not only directly under the root.
            while (XMLRead.Read())
            {
                // IsStartElement first skips whitespace, comments and processing instructions. It
                // is true for both <x> and self-closing <x/>, so either form of an entry is
                // accepted. End tags and text nodes fall through to the next Read.
                if (!XMLRead.IsStartElement())
                {
                    continue;
                }
                // Only elements with this exact name are looked at. The name comparison is ordinal
                // and case-sensitive, so a differently cased element is silently ignored, along
                // with the root and any other elements.
                if (XMLRead.Name != Module.bn<string>(226774517u))
                {
                    continue;
                }
                // The key is read once per element and then tested against every known key below.
                // The tests are separate ifs rather than an else-if chain, so all of them run for
                // every element. If two expected keys compared equal, one element would set both
                // items. GetAttribute returns null when the attribute is absent. Such an element
                // then matches no key whose expected value is non-null.
                string attribute = XMLRead.GetAttribute(Module.bo<string>(1474117861u));
                // Each branch ties one stored key to a fixed list and index. Reordering, inserting
                // or removing items in a checklist on the designer shifts these indices and makes
                // the file tick the wrong tool. The mapping here must change together with the
                // list contents.
                if (attribute == Module.bn<string>(2430195859u))
                {
                    // The value is compared with string ==, which is ordinal and case-sensitive.
                    // Any value other than the exact expected string, including a missing
                    // attribute, lands in the else branch and unticks the item. Several different
                    // attribute names are read for the value across the branches. An entry written
                    // to the file must use the one its own branch reads, or it will always load as
                    // unticked.
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bn<string>(3962364873u))
                    {
                        // SetItemChecked raises the list's ItemCheck event, so any handler
                        // attached to these lists runs during loading too. It throws
                        // ArgumentOutOfRangeException when the index is not below the list's item
                        // count. Indices used here require at least 11 items in TopLeftList (0 to
                        // 10).
                        TopLeftList.SetItemChecked(0, true);
                    }
                    else
                    {
                        TopLeftList.SetItemChecked(0, false);
                    }
                }
                if (attribute == Module.bq<string>(1507174878u))
                {
                    if (XMLRead.GetAttribute(Module.bn<string>(2804716508u)) == Module.bp<string>(2107797903u))
                    {
                        TopLeftList.SetItemChecked(1, true);
                    }
                    else
                    {
                        TopLeftList.SetItemChecked(1, false);
                    }
                }
                if (attribute == Module.bm<string>(3858419783u))
                {
                    if (XMLRead.GetAttribute(Module.bn<string>(2804716508u)) == Module.bq<string>(3214235376u))
                    {
                        TopLeftList.SetItemChecked(2, true);
                    }
                    else
                    {
                        TopLeftList.SetItemChecked(2, false);
                    }
                }
                if (attribute == Module.bo<string>(2091732835u))
                {
                    if (XMLRead.GetAttribute(Module.bn<string>(2804716508u)) == Module.bo<string>(2285670552u))
                    {
                        TopLeftList.SetItemChecked(3, true);
                    }
                    else
                    {
                        TopLeftList.SetItemChecked(3, false);
                    }
                }
                if (attribute == Module.bn<string>(1282163628u))
                {
                    if (XMLRead.GetAttribute(Module.bn<string>(2804716508u)) == Module.bp<string>(2107797903u))
                    {
                        TopLeftList.SetItemChecked(4, true);
                    }
                    else
                    {
                        TopLeftList.SetItemChecked(4, false);
                    }
                }
                if (attribute == Module.bn<string>(2439811993u))
                {
                    if (XMLRead.GetAttribute(Module.bn<string>(2804716508u)) == Module.bn<string>(3962364873u))
                    {
                        // This one stored option drives two lists at once, so TopLeftList item 5
                        // and BottomCenterList item 1 always load with the same state. No other
                        // entry here touches BottomCenterList item 1. Splitting them apart needs a
                        // new key in the file.
                        TopLeftList.SetItemChecked(5, true);
                        BottomCenterList.SetItemChecked(1, true);
                    }
                    else
                    {
                        TopLeftList.SetItemChecked(5, false);
                        BottomCenterList.SetItemChecked(1, false);
                    }
                }
                if (attribute == Module.bp<string>(2818409411u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bp<string>(2107797903u))
                    {
                        TopLeftList.SetItemChecked(6, true);
                    }
                    else
                    {
                        TopLeftList.SetItemChecked(6, false);
                    }
                }
                if (attribute == Module.bn<string>(2663562769u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bq<string>(3214235376u))
                    {
                        TopLeftList.SetItemChecked(7, true);
                    }
                    else
                    {
                        TopLeftList.SetItemChecked(7, false);
                    }
                }
                if (attribute == Module.bm<string>(3103025505u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bp<string>(2107797903u))
                    {
                        TopLeftList.SetItemChecked(8, true);
                    }
                    else
                    {
                        TopLeftList.SetItemChecked(8, false);
                    }
                }
                if (attribute == Module.bq<string>(175806426u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bo<string>(2285670552u))
                    {
                        TopLeftList.SetItemChecked(9, true);
                    }
                    else
                    {
                        TopLeftList.SetItemChecked(9, false);
                    }
                }
                if (attribute == Module.bn<string>(4083856395u))
                {
                    if (XMLRead.GetAttribute(Module.bn<string>(2804716508u)) == Module.bq<string>(3214235376u))
                    {
                        TopLeftList.SetItemChecked(10, true);
                    }
                    else
                    {
                        TopLeftList.SetItemChecked(10, false);
                    }
                }
                // MiddleLeftList is addressed at indices 0 to 5, so it needs at least 6 items.
                if (attribute == Module.bo<string>(2300599154u))
                {
                    if (XMLRead.GetAttribute(Module.bp<string>(2530645826u)) == Module.bm<string>(1025385576u))
                    {
                        MiddleLeftList.SetItemChecked(0, true);
                    }
                    else
                    {
                        MiddleLeftList.SetItemChecked(0, false);
                    }
                }
                if (attribute == Module.bq<string>(1910182975u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bo<string>(2285670552u))
                    {
                        MiddleLeftList.SetItemChecked(1, true);
                    }
                    else
                    {
                        MiddleLeftList.SetItemChecked(1, false);
                    }
                }
                if (attribute == Module.bn<string>(2177166732u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bn<string>(3962364873u))
                    {
                        MiddleLeftList.SetItemChecked(2, true);
                    }
                    else
                    {
                        MiddleLeftList.SetItemChecked(2, false);
                    }
                }
                if (attribute == Module.bo<string>(1912723720u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bq<string>(3214235376u))
                    {
                        MiddleLeftList.SetItemChecked(3, true);
                    }
                    else
                    {
                        MiddleLeftList.SetItemChecked(3, false);
                    }
                }
                if (attribute == Module.bo<string>(2609406641u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bq<string>(3214235376u))
                    {
                        MiddleLeftList.SetItemChecked(4, true);
                    }
                    else
                    {
                        MiddleLeftList.SetItemChecked(4, false);
                    }
                }
                if (attribute == Module.bm<string>(3466353389u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bn<string>(3962364873u))
                    {
                        MiddleLeftList.SetItemChecked(5, true);
                    }
                    else
                    {
                        MiddleLeftList.SetItemChecked(5, false);
                    }
                }
                // TopMiddleList is addressed at indices 0 to 10, so it needs at least 11 items.
                if (attribute == Module.bq<string>(4224929263u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bo<string>(2285670552u))
                    {
                        TopMiddleList.SetItemChecked(0, true);
                    }
                    else
                    {
                        TopMiddleList.SetItemChecked(0, false);
                    }
                }
                if (attribute == Module.bp<string>(3730593323u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bm<string>(1025385576u))
                    {
                        TopMiddleList.SetItemChecked(1, true);
                    }
                    else
                    {
                        TopMiddleList.SetItemChecked(1, false);
                    }
                }
                if (attribute == Module.bq<string>(2545184816u))
                {
                    if (XMLRead.GetAttribute(Module.bn<string>(2804716508u)) == Module.bp<string>(2107797903u))
                    {
                        TopMiddleList.SetItemChecked(2, true);
                    }
                    else
                    {
                        TopMiddleList.SetItemChecked(2, false);
                    }
                }
                if (attribute == Module.bo<string>(131482444u))
                {
                    if (XMLRead.GetAttribute(Module.bp<string>(2530645826u)) == Module.bp<string>(2107797903u))
                    {
                        TopMiddleList.SetItemChecked(3, true);
                    }
                    else
                    {
                        TopMiddleList.SetItemChecked(3, false);
                    }
                }
                if (attribute == Module.bm<string>(3557185360u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bo<string>(2285670552u))
                    {
                        TopMiddleList.SetItemChecked(4, true);
                    }
                    else
                    {
                        TopMiddleList.SetItemChecked(4, false);
                    }
                }
                if (attribute == Module.bq<string>(1445810108u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bp<string>(2107797903u))
                    {
                        TopMiddleList.SetItemChecked(5, true);
                    }
                    else
                    {
                        TopMiddleList.SetItemChecked(5, false);
                    }
                }
                if (attribute == Module.bq<string>(564963808u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bo<string>(2285670552u))
                    {
                        TopMiddleList.SetItemChecked(6, true);
                    }
                    else
                    {
                        TopMiddleList.SetItemChecked(6, false);
                    }
                }
                if (attribute == Module.bm<string>(2467201708u))
                {
                    if (XMLRead.GetAttribute(Module.bp<string>(2530645826u)) == Module.bq<string>(3214235376u))
                    {
                        TopMiddleList.SetItemChecked(7, true);
                    }
                    else
                    {
                        TopMiddleList.SetItemChecked(7, false);
                    }
                }
                if (attribute == Module.bp<string>(236645128u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bq<string>(3214235376u))
                    {
                        TopMiddleList.SetItemChecked(8, true);
                    }
                    else
                    {
                        TopMiddleList.SetItemChecked(8, false);
                    }
                }
                if (attribute == Module.bo<string>(3341891385u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bm<string>(1025385576u))
                    {
                        TopMiddleList.SetItemChecked(9, true);
                    }
                    else
                    {
                        TopMiddleList.SetItemChecked(9, false);
                    }
                }
                if (attribute == Module.bp<string>(1193505785u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bq<string>(3214235376u))
                    {
                        TopMiddleList.SetItemChecked(10, true);
                    }
                    else
                    {
                        TopMiddleList.SetItemChecked(10, false);
                    }
                }
                // TopRightList is addressed at indices 0 to 9, so it needs at least 10 items.
                if (attribute == Module.bm<string>(4110798739u))
                {
                    if (XMLRead.GetAttribute(Module.bp<string>(2530645826u)) == Module.bo<string>(2285670552u))
                    {
                        TopRightList.SetItemChecked(0, true);
                    }
                    else
                    {
                        TopRightList.SetItemChecked(0, false);
                    }
                }
                if (attribute == Module.bo<string>(2954015951u))
                {
                    if (XMLRead.GetAttribute(Module.bn<string>(2804716508u)) == Module.bm<string>(1025385576u))
                    {
                        // One stored option sets both TopRightList item 1 and BottomLeftList item
                        // 0, keeping them in step. BottomLeftList item 0 has no separate entry of
                        // its own.
                        TopRightList.SetItemChecked(1, true);
                        BottomLeftList.SetItemChecked(0, true);
                    }
                    else
                    {
                        TopRightList.SetItemChecked(1, false);
                        BottomLeftList.SetItemChecked(0, false);
                    }
                }
                if (attribute == Module.bq<string>(701544063u))
                {
                    if (XMLRead.GetAttribute(Module.bp<string>(2530645826u)) == Module.bq<string>(3214235376u))
                    {
                        TopRightList.SetItemChecked(2, true);
                    }
                    else
                    {
                        TopRightList.SetItemChecked(2, false);
                    }
                }
                if (attribute == Module.bq<string>(2135444051u))
                {
                    if (XMLRead.GetAttribute(Module.bo<string>(583497223u)) == Module.bq<string>(3214235376u))
                    {
                        TopRightList.SetItemChecked(3, true);
                    }
                    else
                    {
                        TopRightList.SetItemChecked(3, false);
                    }
                }
                if (attribute == Module.bo<string>(1366712392u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bo<string>(2285670552u))
                    {
                        TopRightList.SetItemChecked(4, true);
                    }
                    else
                    {
                        TopRightList.SetItemChecked(4, false);
                    }
                }
                if (attribute == Module.bo<string>(1869457596u))
                {
                    if (XMLRead.GetAttribute(Module.bp<string>(2530645826u)) == Module.bm<string>(1025385576u))
                    {
                        TopRightList.SetItemChecked(5, true);
                    }
                    else
                    {
                        TopRightList.SetItemChecked(5, false);
                    }
                }
                if (attribute == Module.bp<string>(458974750u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bm<string>(1025385576u))
                    {
                        TopRightList.SetItemChecked(6, true);
                    }
                    else
                    {
                        TopRightList.SetItemChecked(6, false);
                    }
                }
                if (attribute == Module.bm<string>(179159327u))
                {
                    if (XMLRead.GetAttribute(Module.bo<string>(583497223u)) == Module.bq<string>(3214235376u))
                    {
                        TopRightList.SetItemChecked(7, true);
                    }
                    else
                    {
                        TopRightList.SetItemChecked(7, false);
                    }
                }
                if (attribute == Module.bp<string>(3218391910u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bm<string>(1025385576u))
                    {
                        TopRightList.SetItemChecked(8, true);
                    }
                    else
                    {
                        TopRightList.SetItemChecked(8, false);
                    }
                }
                if (attribute == Module.bq<string>(3125554555u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bn<string>(3962364873u))
                    {
                        // TopRightList item 9 and BottomLeftList item 3 share a single stored
                        // option in the same way. BottomLeftList item 3 is only ever set from this
                        // branch.
                        TopRightList.SetItemChecked(9, true);
                        BottomLeftList.SetItemChecked(3, true);
                    }
                    else
                    {
                        TopRightList.SetItemChecked(9, false);
                        BottomLeftList.SetItemChecked(3, false);
                    }
                }
                // MiddleCenterList is addressed at indices 0 to 5, so it needs at least 6 items.
                if (attribute == Module.bp<string>(4175252567u))
                {
                    if (XMLRead.GetAttribute(Module.bp<string>(2530645826u)) == Module.bq<string>(3214235376u))
                    {
                        MiddleCenterList.SetItemChecked(0, true);
                    }
                    else
                    {
                        MiddleCenterList.SetItemChecked(0, false);
                    }
                }
                if (attribute == Module.bn<string>(2697649187u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bm<string>(1025385576u))
                    {
                        MiddleCenterList.SetItemChecked(1, true);
                    }
                    else
                    {
                        MiddleCenterList.SetItemChecked(1, false);
                    }
                }
                if (attribute == Module.bn<string>(839470143u))
                {
                    if (XMLRead.GetAttribute(Module.bo<string>(583497223u)) == Module.bm<string>(1025385576u))
                    {
                        MiddleCenterList.SetItemChecked(2, true);
                    }
                    else
                    {
                        MiddleCenterList.SetItemChecked(2, false);
                    }
                }
                if (attribute == Module.bo<string>(3277752040u))
                {
                    if (XMLRead.GetAttribute(Module.bo<string>(583497223u)) == Module.bq<string>(3214235376u))
                    {
                        MiddleCenterList.SetItemChecked(3, true);
                    }
                    else
                    {
                        MiddleCenterList.SetItemChecked(3, false);
                    }
                }
                if (attribute == Module.bn<string>(3266642261u))
                {
                    if (XMLRead.GetAttribute(Module.bn<string>(2804716508u)) == Module.bn<string>(3962364873u))
                    {
                        MiddleCenterList.SetItemChecked(4, true);
                    }
                    else
                    {
                        MiddleCenterList.SetItemChecked(4, false);
                    }
                }
                if (attribute == Module.bp<string>(2997116391u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bm<string>(1025385576u))
                    {
                        MiddleCenterList.SetItemChecked(5, true);
                    }
                    else
                    {
                        MiddleCenterList.SetItemChecked(5, false);
                    }
                }
                // MiddleRightList is addressed at indices 0 to 11, so it needs at least 12 items.
                // That is the largest count required of any list here.
                if (attribute == Module.bq<string>(5177452u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bq<string>(3214235376u))
                    {
                        MiddleRightList.SetItemChecked(0, true);
                    }
                    else
                    {
                        MiddleRightList.SetItemChecked(0, false);
                    }
                }
                if (attribute == Module.bm<string>(184907029u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bq<string>(3214235376u))
                    {
                        MiddleRightList.SetItemChecked(1, true);
                    }
                    else
                    {
                        MiddleRightList.SetItemChecked(1, false);
                    }
                }
                if (attribute == Module.bm<string>(1098974441u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bq<string>(3214235376u))
                    {
                        MiddleRightList.SetItemChecked(2, true);
                    }
                    else
                    {
                        MiddleRightList.SetItemChecked(2, false);
                    }
                }
                if (attribute == Module.bp<string>(3953977048u))
                {
                    if (XMLRead.GetAttribute(Module.bo<string>(583497223u)) == Module.bp<string>(2107797903u))
                    {
                        MiddleRightList.SetItemChecked(3, true);
                    }
                    else
                    {
                        MiddleRightList.SetItemChecked(3, false);
                    }
                }
                if (attribute == Module.bp<string>(3531129125u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bm<string>(1025385576u))
                    {
                        MiddleRightList.SetItemChecked(4, true);
                    }
                    else
                    {
                        MiddleRightList.SetItemChecked(4, false);
                    }
                }
                if (attribute == Module.bq<string>(612863242u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bm<string>(1025385576u))
                    {
                        MiddleRightList.SetItemChecked(5, true);
                    }
                    else
                    {
                        MiddleRightList.SetItemChecked(5, false);
                    }
                }
                if (attribute == Module.bq<string>(4026984238u))
                {
                    if (XMLRead.GetAttribute(Module.bo<string>(583497223u)) == Module.bp<string>(2107797903u))
                    {
                        MiddleRightList.SetItemChecked(6, true);
                    }
                    else
                    {
                        MiddleRightList.SetItemChecked(6, false);
                    }
                }
                if (attribute == Module.bo<string>(1108635330u))
                {
                    if (XMLRead.GetAttribute(Module.bp<string>(2530645826u)) == Module.bp<string>(2107797903u))
                    {
                        MiddleRightList.SetItemChecked(7, true);
                    }
                    else
                    {
                        MiddleRightList.SetItemChecked(7, false);
                    }
                }
                if (attribute == Module.bq<string>(1493709542u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bp<string>(2107797903u))
                    {
                        MiddleRightList.SetItemChecked(8, true);
                    }
                    else
                    {
                        MiddleRightList.SetItemChecked(8, false);
                    }
                }
                if (attribute == Module.bm<string>(3838302826u))
                {
                    if (XMLRead.GetAttribute(Module.bq<string>(3241551427u)) == Module.bp<string>(2107797903u))
                    {
                        MiddleRightList.SetItemChecked(9, true);
                    }
                    else
                    {
                        MiddleRightList.SetItemChecked(9, false);
                    }
                }
                if (attribute == Module.bp<string>(1416889510u))
                {
                    if (XMLRead.GetAttribute(Module.bm<string>(2030284959u)) == Module.bm<string>(1025385576u))
                    {
                        MiddleRightList.SetItemChecked(10, true);
                    }
                    else
                    {
                        MiddleRightList.SetItemChecked(10, false);
                    }
                }
                if (attribute == Module.bq<string>(2456503995u))
                {
                    if (XMLRead.GetAttribute(Module.bo<string>(583497223u)) == Module.bp<string>(2107797903u))
                    {
                        MiddleRightList.SetItemChecked(11, true);
                    }
                    else
                    {
                        MiddleRightList.SetItemChecked(11, false);
                    }
                }
                // BottomLeftList gets indices 1 and 2 from their own entries, and 0 and 3 from the
                // shared TopRightList entries above. It therefore needs at least 4 items.
                if (attribute == Module.bq<string>(2429187944u))
                {
                    if (XMLRead.GetAttribute(Module.bo<string>(583497223u)) == Module.bm<string>(1025385576u))
                    {
                        BottomLeftList.SetItemChecked(1, true);
                    }
                    else
                    {
                        BottomLeftList.SetItemChecked(1, false);
                    }
                }
                if (attribute == Module.bq<string>(4163564493u))
                {
                    if (XMLRead.GetAttribute(Module.bp<string>(2530645826u)) == Module.bo<string>(2285670552u))
                    {
                        BottomLeftList.SetItemChecked(2, true);
                    }
                    else
                    {
                        BottomLeftList.SetItemChecked(2, false);
                    }
                }
                // BottomRightList is addressed at indices 0 to 2, so it needs at least 3 items.
                if (attribute == Module.bn<string>(1583703374u))
                {
                    if (XMLRead.GetAttribute(Module.bn<string>(2804716508u)) == Module.bn<string>(3962364873u))
                    {
                        BottomRightList.SetItemChecked(0, true);
                    }
                    else
                    {
                        BottomRightList.SetItemChecked(0, false);
                    }
                }
                if (attribute == Module.bm<string>(281486702u))
                {
                    if (XMLRead.GetAttribute(Module.bn<string>(2804716508u)) == Module.bp<string>(2107797903u))
                    {
                        BottomRightList.SetItemChecked(1, true);
                    }
                    else
                    {
                        BottomRightList.SetItemChecked(1, false);
                    }
                }
                if (attribute == Module.bm<string>(3114520909u))
                {
                    if (XMLRead.GetAttribute(Module.bn<string>(2804716508u)) == Module.bo<string>(2285670552u))
                    {
                        BottomRightList.SetItemChecked(2, true);
                    }
                    else
                    {
                        BottomRightList.SetItemChecked(2, false);
                    }
                }
                // BottomCenterList item 0 has its own entry, while item 1 follows the shared
                // TopLeftList entry above. The list needs at least 2 items.
                if (attribute == Module.bq<string>(1384445338u))
                {
                    if (XMLRead.GetAttribute(Module.bp<string>(2530645826u)) == Module.bn<string>(3962364873u))
                    {
                        BottomCenterList.SetItemChecked(0, true);
                    }
                    else
                    {
                        BottomCenterList.SetItemChecked(0, false);
                    }
                }
            }
        }
        finally
        {
            // Disposing the reader closes the underlying file stream. Without this, the settings
            // file would stay open and locked until finalisation, and a later save to the same
            // path from this process could fail.
            if (XMLRead != null)
            {
                ((IDisposable)XMLRead).Dispose();
            }
        }
    }
}
