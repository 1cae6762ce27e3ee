/*
 * Restores the checked state of the form's checklists from Customise.xml in the application's
 * startup directory. LoadSettings walks the file node by node and picks out each Item element. Its
 * Name attribute selects one fixed row in one of the form's checked lists. A Status of Hide checks
 * that row, and any other Status unchecks it. A few names drive two lists at once so those rows
 * stay in step, and rows that no Item names keep the state they had before the call. The reader is
 * disposed in a finally block once the try has been entered.
 */
using System.Windows.Forms;
using System.Xml;

public partial class CheckListForm : Form
{
    #region Check Customise File
    /// <summary>
    /// The mapping is by position: each Name string is tied to a hard-coded row index in a specific
    /// list. If the designer reorders, inserts or removes rows in a checklist, the matching numbers
    /// here must change too, or a saved setting lands on a different row. Each index assumes its
    /// list has at least that many rows. Nothing is returned; the only effect is on the checked
    /// states of the lists.
    /// </summary>
    private void LoadSettings()
    {
        // The path is the startup directory joined with a literal that begins with a backslash, so
        // a startup path of C:\Tools gives C:\Tools\Customise.xml. The reader is created before
        // the try. If CreateXmlReader throws, the exception leaves this method before the finally
        // block is reached.
        XmlReader reader = CreateXmlReader(ConcatStrings(GetStartupPath(), "\\Customise.xml"));
        // Rows are updated as each element is read, not collected first. If an exception is raised
        // partway through the file, rows set by earlier Items stay set and the exception goes to
        // the caller after the finally block runs.
        try
        {
            // Each pass of the loop handles one node, and the loop ends when ReadNextNode returns
            // false. Items are applied in document order, so if the same Name appears twice, the
            // later Status is the one that remains.
            while (ReadNextNode(reader))
            {
                // Attributes are read only from start elements, so every other kind of node is
                // skipped before any name test.
                if (!IsAtStartElement(reader))
                    continue;
                // Only elements named Item are acted on. The test looks at the element name alone,
                // not at where the element sits in the file.
                if (!AreStringsEqual(GetReaderNodeName(reader), "Item"))
                    continue;

                // The blocks below are separate if statements rather than an else-if chain, so
                // each Item's name is compared against every key. All keys are distinct, so at
                // most one block runs for a given Item. A name that matches no key changes
                // nothing.
                string name = GetReaderAttribute(reader, "Name");

                // Explorer
                if (AreStringsEqual(name, "ExplorerMyComputer"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstCheckList, 0, true);
                    else
                        SetListItemChecked(firstCheckList, 0, false);
                }
                // Row 1 of firstCheckList follows the same Hide-means-checked rule as row 0 above.
                if (AreStringsEqual(name, "ExplorerSearchBox"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstCheckList, 1, true);
                    else
                        SetListItemChecked(firstCheckList, 1, false);
                }
                // The Explorer names fill firstCheckList in order, one row each, so the index
                // rises by one per block.
                if (AreStringsEqual(name, "ExplorerQuickAccess"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstCheckList, 2, true);
                    else
                        SetListItemChecked(firstCheckList, 2, false);
                }
                // Row 3 of firstCheckList is set only by this name; no other key writes to it.
                if (AreStringsEqual(name, "ExplorerGallery"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstCheckList, 3, true);
                    else
                        SetListItemChecked(firstCheckList, 3, false);
                }
                // Row 4 of firstCheckList follows the same Hide-means-checked rule.
                if (AreStringsEqual(name, "ExplorerMenuSearch"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstCheckList, 4, true);
                    else
                        SetListItemChecked(firstCheckList, 4, false);
                }
                // ExplorerTopRibbon feeds two lists. Row 5 of firstCheckList and row 1 of
                // eighthCheckList always receive the same value, so both show one saved setting.
                // No other key in this method writes row 1 of eighthCheckList.
                if (AreStringsEqual(name, "ExplorerTopRibbon"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                    {
                        SetListItemChecked(firstCheckList, 5, true);
                        // Both writes happen in the same branch, so the two rows cannot end up
                        // with different values from a single Item.
                        SetListItemChecked(eighthCheckList, 1, true);
                    }
                    else
                    {
                        // The unchecked branch clears both rows together as well, which keeps the
                        // pair in step when Status is not Hide.
                        SetListItemChecked(firstCheckList, 5, false);
                        SetListItemChecked(eighthCheckList, 1, false);
                    }
                }
                // Rows 6 to 10 of firstCheckList continue the one-name-per-row pattern that runs
                // from row 0.
                if (AreStringsEqual(name, "ExplorerStandardButtons"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstCheckList, 6, true);
                    else
                        SetListItemChecked(firstCheckList, 6, false);
                }
                if (AreStringsEqual(name, "ExplorerViewTab"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstCheckList, 7, true);
                    else
                        SetListItemChecked(firstCheckList, 7, false);
                }
                if (AreStringsEqual(name, "ExplorerFormatToolbar"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstCheckList, 8, true);
                    else
                        SetListItemChecked(firstCheckList, 8, false);
                }
                // Row 9 of firstCheckList is set only by ExplorerDetailsPane.
                if (AreStringsEqual(name, "ExplorerDetailsPane"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstCheckList, 9, true);
                    else
                        SetListItemChecked(firstCheckList, 9, false);
                }
                // This is the last Explorer key, so the eleven Explorer names cover rows 0 through
                // 10 of firstCheckList with no gaps.
                if (AreStringsEqual(name, "ExplorerCommandRibbonButton"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstCheckList, 10, true);
                    else
                        SetListItemChecked(firstCheckList, 10, false);
                }

                // From here on, each key ends in the row index it sets. For example, AuxFlagsOne3
                // maps to row 3 of auxFlagsOne, and the six AuxFlagsOne keys cover rows 0 through
                // 5.
                if (AreStringsEqual(name, "AuxFlagsOne0"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(auxFlagsOne, 0, true);
                    else
                        SetListItemChecked(auxFlagsOne, 0, false);
                }
                if (AreStringsEqual(name, "AuxFlagsOne1"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(auxFlagsOne, 1, true);
                    else
                        SetListItemChecked(auxFlagsOne, 1, false);
                }
                if (AreStringsEqual(name, "AuxFlagsOne2"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(auxFlagsOne, 2, true);
                    else
                        SetListItemChecked(auxFlagsOne, 2, false);
                }
                if (AreStringsEqual(name, "AuxFlagsOne3"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(auxFlagsOne, 3, true);
                    else
                        SetListItemChecked(auxFlagsOne, 3, false);
                }
                if (AreStringsEqual(name, "AuxFlagsOne4"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(auxFlagsOne, 4, true);
                    else
                        SetListItemChecked(auxFlagsOne, 4, false);
                }
                if (AreStringsEqual(name, "AuxFlagsOne5"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(auxFlagsOne, 5, true);
                    else
                        SetListItemChecked(auxFlagsOne, 5, false);
                }

                // OptionListTwo0 through OptionListTwo10 set rows 0 through 10 of optionList2 by
                // their suffix. Each key is compared as a whole string, so OptionListTwo1 and
                // OptionListTwo10 are separate keys and neither matches the other.
                if (AreStringsEqual(name, "OptionListTwo0"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList2, 0, true);
                    else
                        SetListItemChecked(optionList2, 0, false);
                }
                if (AreStringsEqual(name, "OptionListTwo1"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList2, 1, true);
                    else
                        SetListItemChecked(optionList2, 1, false);
                }
                if (AreStringsEqual(name, "OptionListTwo2"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList2, 2, true);
                    else
                        SetListItemChecked(optionList2, 2, false);
                }
                if (AreStringsEqual(name, "OptionListTwo3"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList2, 3, true);
                    else
                        SetListItemChecked(optionList2, 3, false);
                }
                if (AreStringsEqual(name, "OptionListTwo4"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList2, 4, true);
                    else
                        SetListItemChecked(optionList2, 4, false);
                }
                if (AreStringsEqual(name, "OptionListTwo5"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList2, 5, true);
                    else
                        SetListItemChecked(optionList2, 5, false);
                }
                if (AreStringsEqual(name, "OptionListTwo6"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList2, 6, true);
                    else
                        SetListItemChecked(optionList2, 6, false);
                }
                if (AreStringsEqual(name, "OptionListTwo7"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList2, 7, true);
                    else
                        SetListItemChecked(optionList2, 7, false);
                }
                if (AreStringsEqual(name, "OptionListTwo8"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList2, 8, true);
                    else
                        SetListItemChecked(optionList2, 8, false);
                }
                if (AreStringsEqual(name, "OptionListTwo9"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList2, 9, true);
                    else
                        SetListItemChecked(optionList2, 9, false);
                }
                // This is the last optionList2 key and the only two-digit suffix in this list.
                if (AreStringsEqual(name, "OptionListTwo10"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList2, 10, true);
                    else
                        SetListItemChecked(optionList2, 10, false);
                }

                // OptionListThree0 through OptionListThree9 set rows 0 through 9 of optionList3.
                // Two of these keys, the ones with suffix 1 and 9, also drive extraFlagsTwo.
                if (AreStringsEqual(name, "OptionListThree0"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList3, 0, true);
                    else
                        SetListItemChecked(optionList3, 0, false);
                }
                // OptionListThree1 writes row 1 of optionList3 and row 2 of extraFlagsTwo with one
                // value. There is no ExtraFlagsTwo2 key, so this Item is the only source for that
                // row of extraFlagsTwo.
                if (AreStringsEqual(name, "OptionListThree1"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                    {
                        SetListItemChecked(optionList3, 1, true);
                        SetListItemChecked(extraFlagsTwo, 2, true);
                    }
                    else
                    {
                        SetListItemChecked(optionList3, 1, false);
                        SetListItemChecked(extraFlagsTwo, 2, false);
                    }
                }
                // Rows 2 through 8 of optionList3 each have a single key and affect no other list.
                if (AreStringsEqual(name, "OptionListThree2"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList3, 2, true);
                    else
                        SetListItemChecked(optionList3, 2, false);
                }
                if (AreStringsEqual(name, "OptionListThree3"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList3, 3, true);
                    else
                        SetListItemChecked(optionList3, 3, false);
                }
                if (AreStringsEqual(name, "OptionListThree4"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList3, 4, true);
                    else
                        SetListItemChecked(optionList3, 4, false);
                }
                if (AreStringsEqual(name, "OptionListThree5"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList3, 5, true);
                    else
                        SetListItemChecked(optionList3, 5, false);
                }
                if (AreStringsEqual(name, "OptionListThree6"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList3, 6, true);
                    else
                        SetListItemChecked(optionList3, 6, false);
                }
                if (AreStringsEqual(name, "OptionListThree7"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList3, 7, true);
                    else
                        SetListItemChecked(optionList3, 7, false);
                }
                if (AreStringsEqual(name, "OptionListThree8"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(optionList3, 8, true);
                    else
                        SetListItemChecked(optionList3, 8, false);
                }
                // This key is paired the same way as OptionListThree1. Row 9 of optionList3 and
                // row 3 of extraFlagsTwo get the same value, and there is no ExtraFlagsTwo3 key,
                // so this Item is the only source for that row.
                if (AreStringsEqual(name, "OptionListThree9"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                    {
                        SetListItemChecked(optionList3, 9, true);
                        SetListItemChecked(extraFlagsTwo, 3, true);
                    }
                    else
                    {
                        SetListItemChecked(optionList3, 9, false);
                        SetListItemChecked(extraFlagsTwo, 3, false);
                    }
                }

                // The six FifthCheckList keys set rows 0 through 5 of fifthCheckList by their
                // suffix.
                if (AreStringsEqual(name, "FifthCheckList0"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(fifthCheckList, 0, true);
                    else
                        SetListItemChecked(fifthCheckList, 0, false);
                }
                if (AreStringsEqual(name, "FifthCheckList1"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(fifthCheckList, 1, true);
                    else
                        SetListItemChecked(fifthCheckList, 1, false);
                }
                if (AreStringsEqual(name, "FifthCheckList2"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(fifthCheckList, 2, true);
                    else
                        SetListItemChecked(fifthCheckList, 2, false);
                }
                if (AreStringsEqual(name, "FifthCheckList3"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(fifthCheckList, 3, true);
                    else
                        SetListItemChecked(fifthCheckList, 3, false);
                }
                if (AreStringsEqual(name, "FifthCheckList4"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(fifthCheckList, 4, true);
                    else
                        SetListItemChecked(fifthCheckList, 4, false);
                }
                if (AreStringsEqual(name, "FifthCheckList5"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(fifthCheckList, 5, true);
                    else
                        SetListItemChecked(fifthCheckList, 5, false);
                }

                // The twelve FirstList keys set rows 0 through 11 of firstList. This list is
                // separate from firstCheckList, which the Explorer keys fill.
                if (AreStringsEqual(name, "FirstList0"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstList, 0, true);
                    else
                        SetListItemChecked(firstList, 0, false);
                }
                if (AreStringsEqual(name, "FirstList1"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstList, 1, true);
                    else
                        SetListItemChecked(firstList, 1, false);
                }
                if (AreStringsEqual(name, "FirstList2"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstList, 2, true);
                    else
                        SetListItemChecked(firstList, 2, false);
                }
                if (AreStringsEqual(name, "FirstList3"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstList, 3, true);
                    else
                        SetListItemChecked(firstList, 3, false);
                }
                if (AreStringsEqual(name, "FirstList4"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstList, 4, true);
                    else
                        SetListItemChecked(firstList, 4, false);
                }
                if (AreStringsEqual(name, "FirstList5"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstList, 5, true);
                    else
                        SetListItemChecked(firstList, 5, false);
                }
                if (AreStringsEqual(name, "FirstList6"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstList, 6, true);
                    else
                        SetListItemChecked(firstList, 6, false);
                }
                if (AreStringsEqual(name, "FirstList7"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstList, 7, true);
                    else
                        SetListItemChecked(firstList, 7, false);
                }
                if (AreStringsEqual(name, "FirstList8"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstList, 8, true);
                    else
                        SetListItemChecked(firstList, 8, false);
                }
                if (AreStringsEqual(name, "FirstList9"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstList, 9, true);
                    else
                        SetListItemChecked(firstList, 9, false);
                }
                // FirstList10 and FirstList11 are full-string keys, so they do not collide with
                // FirstList1.
                if (AreStringsEqual(name, "FirstList10"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstList, 10, true);
                    else
                        SetListItemChecked(firstList, 10, false);
                }
                if (AreStringsEqual(name, "FirstList11"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(firstList, 11, true);
                    else
                        SetListItemChecked(firstList, 11, false);
                }

                // ExtraFlagsTwo keys exist only for rows 0, 1, 4 and 5. Rows 2 and 3 of
                // extraFlagsTwo are set only by OptionListThree1 and OptionListThree9 above.
                if (AreStringsEqual(name, "ExtraFlagsTwo0"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(extraFlagsTwo, 0, true);
                    else
                        SetListItemChecked(extraFlagsTwo, 0, false);
                }
                if (AreStringsEqual(name, "ExtraFlagsTwo1"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(extraFlagsTwo, 1, true);
                    else
                        SetListItemChecked(extraFlagsTwo, 1, false);
                }
                // The suffix jumps from 1 to 4 because rows 2 and 3 of this list are written by
                // the paired optionList3 keys.
                if (AreStringsEqual(name, "ExtraFlagsTwo4"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(extraFlagsTwo, 4, true);
                    else
                        SetListItemChecked(extraFlagsTwo, 4, false);
                }
                if (AreStringsEqual(name, "ExtraFlagsTwo5"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(extraFlagsTwo, 5, true);
                    else
                        SetListItemChecked(extraFlagsTwo, 5, false);
                }

                // The three AuxFlagsTwo keys set rows 0 through 2 of auxFlagsTwo.
                if (AreStringsEqual(name, "AuxFlagsTwo0"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(auxFlagsTwo, 0, true);
                    else
                        SetListItemChecked(auxFlagsTwo, 0, false);
                }
                if (AreStringsEqual(name, "AuxFlagsTwo1"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(auxFlagsTwo, 1, true);
                    else
                        SetListItemChecked(auxFlagsTwo, 1, false);
                }
                if (AreStringsEqual(name, "AuxFlagsTwo2"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(auxFlagsTwo, 2, true);
                    else
                        SetListItemChecked(auxFlagsTwo, 2, false);
                }

                // Only row 0 of eighthCheckList has a key of its own. Row 1 of that list follows
                // ExplorerTopRibbon.
                if (AreStringsEqual(name, "EighthCheckList0"))
                {
                    if (AreStringsEqual(GetReaderAttribute(reader, "Status"), "Hide"))
                        SetListItemChecked(eighthCheckList, 0, true);
                    else
                        SetListItemChecked(eighthCheckList, 0, false);
                }
            }
        }
        finally
        {
            // The finally block runs after normal completion and after any exception inside the
            // try. The reader is released either way, and an exception still reaches the caller
            // afterwards.
            if (reader != null)
            {
                // Disposal happens after the last node is read, so nothing in the loop can use the
                // reader once it has been released.
                DisposeResource(reader);
            }
        }
    }
    #endregion
}
