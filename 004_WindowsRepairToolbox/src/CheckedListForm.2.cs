/*
 * Restores the checked state of items in several checked-list controls on the form from an XML
 * settings file in the startup folder. LoadSettings reads the file node by node and keeps only
 * start elements with one particular element name. From each of those it reads a name attribute,
 * which picks the list item the element controls. A second attribute on the same element is
 * compared with an expected string: a match checks the item and anything else clears it. Three
 * settings drive two items at once, so those pairs of items in different lists stay in step. The
 * reader is disposed in a finally block whether the loop ends normally or by an exception.
 */
using System.Windows.Forms;

public partial class CheckedListForm : Form
{
    /// <summary>
    /// Items are addressed purely by index, so this must run after the list controls have been
    /// created and filled. No index is compared with a list's item count before SetListItemChecked
    /// is called. Items that no element names are left as they were. The method therefore lays the
    /// file over the current state rather than resetting the lists first. There is no catch clause,
    /// so a failing read reaches the caller once the reader has been disposed.
    /// </summary>
    private void LoadSettings()
    {
        // The reader is opened before the try block. If building the path or opening the file
        // throws, nothing is left to dispose and the exception goes straight to the caller. The
        // file name is a fixed constant appended to the startup path and is not passed in by the
        // caller.
        var reader = CreateXmlReader(ConcatStrings(GetStartupPath(), Module.bs<string>(461945573u)));
        // Everything that uses the open reader sits inside this try, so the finally block releases
        // it even when parsing throws partway. In that case the items handled before the failure
        // keep their new states and the rest keep their old ones.
        try
        {
            // Each pass advances the reader by one node, and the loop ends when ReadXmlNode
            // returns false. The body then narrows the nodes down to the elements that carry
            // settings.
            while (ReadXmlNode(reader))
            {
                // End tags, text and other node kinds are skipped here, so attributes are read
                // only while the reader is on an opening tag.
                if (!IsXmlStartElement(reader))
                    continue;
                // Start elements with any other name are passed over. Depth is not checked, so a
                // matching element counts wherever it is nested.
                if (!AreStringsEqual(GetXmlNodeName(reader), Module.bs<string>(1056635232u)))
                    continue;

                // The name attribute is read once per element and compared against every setting
                // name below. The blocks are separate ifs, not an else-if chain, so each element
                // goes through all of them. If two elements carry the same setting name, the later
                // one decides. For example, a first element with the expected value followed by a
                // second with any other value leaves the item unchecked. An element whose name
                // matches no block changes nothing.
                string settingName = GetXmlAttributeValue(reader, Module.bt<string>(458957236u));
                // AppearanceOptions is set by the first nine blocks, items 0 to 8. Each block
                // fixes its index, so the order of elements in the file does not change which item
                // a setting reaches.
                if (AreStringsEqual(settingName, Module.bs<string>(2248290714u)))
                {
                    // Every block below repeats this step: fetch the value attribute, compare it
                    // with the expected string, then check the item on a match and clear it
                    // otherwise. An element named for this block whose value equals the expected
                    // string leaves AppearanceOptions item 0 checked; any other value leaves it
                    // unchecked.
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bt<string>(3542555754u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(AppearanceOptions, 0, true);
                    else
                        SetListItemChecked(AppearanceOptions, 0, false);
                }

                // The attribute key and the expected value come from different calls in different
                // blocks. When adding or editing a setting, copy the pair that belongs to that
                // setting rather than a neighbouring block's pair.
                if (AreStringsEqual(settingName, Module.bw<string>(2451893685u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bs<string>(2924245003u)), Module.bu<string>(386540908u)))
                        SetListItemChecked(AppearanceOptions, 1, true);
                    else
                        SetListItemChecked(AppearanceOptions, 1, false);
                }

                // Item 2 follows the same check-or-clear rule. If the file has no element for it,
                // the item keeps its current state.
                if (AreStringsEqual(settingName, Module.bt<string>(2421247202u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bw<string>(1573574348u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(AppearanceOptions, 2, true);
                    else
                        SetListItemChecked(AppearanceOptions, 2, false);
                }

                // This setting controls two items, AppearanceOptions item 3 and EighthOptionBox
                // item 1, and no other block writes to either.
                if (AreStringsEqual(settingName, Module.bt<string>(1910696269u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bs<string>(3600199292u)))
                    {
                        // Both items are written in the same branch, so after loading they always
                        // agree. Changing only one of these two calls would let the lists drift
                        // apart.
                        SetListItemChecked(AppearanceOptions, 3, true);
                        SetListItemChecked(EighthOptionBox, 1, true);
                    }
                    else
                    {
                        SetListItemChecked(AppearanceOptions, 3, false);
                        // The clearing branch mirrors the checking branch item for item, so a
                        // mismatched value clears both.
                        SetListItemChecked(EighthOptionBox, 1, false);
                    }
                }

                // This block uses the same key and expected-value calls as the item 3 block but
                // sets a single item.
                if (AreStringsEqual(settingName, Module.bu<string>(2853858352u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(AppearanceOptions, 4, true);
                    else
                        SetListItemChecked(AppearanceOptions, 4, false);
                }

                // Whether case or culture matters in these comparisons is decided inside
                // AreStringsEqual, not in this method.
                if (AreStringsEqual(settingName, Module.bu<string>(1665876092u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bw<string>(2200945303u)))
                        SetListItemChecked(AppearanceOptions, 5, true);
                    else
                        SetListItemChecked(AppearanceOptions, 5, false);
                }

                // Item 6 uses the key call also used for item 1, paired with a different expected
                // value.
                if (AreStringsEqual(settingName, Module.bu<string>(295138703u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bs<string>(2924245003u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(AppearanceOptions, 6, true);
                    else
                        SetListItemChecked(AppearanceOptions, 6, false);
                }

                // Items 5 and 7 use identical key and expected-value calls, but each block has its
                // own setting name.
                if (AreStringsEqual(settingName, Module.bu<string>(2579701018u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bw<string>(2200945303u)))
                        SetListItemChecked(AppearanceOptions, 7, true);
                    else
                        SetListItemChecked(AppearanceOptions, 7, false);
                }

                // This is the last block for AppearanceOptions. Any item past index 8 in that list
                // is never touched by this method.
                if (AreStringsEqual(settingName, Module.bu<string>(1026257781u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(AppearanceOptions, 8, true);
                    else
                        SetListItemChecked(AppearanceOptions, 8, false);
                }

                // SenaryList items 0 to 5 follow. Each block in the method writes a different
                // item, so reordering the blocks would not change the outcome for any element.
                if (AreStringsEqual(settingName, Module.bv<string>(659030158u)))
                {
                    // A match on the value checks SenaryList item 0 and anything else clears it,
                    // the same rule as above.
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bs<string>(2924245003u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(SenaryList, 0, true);
                    else
                        SetListItemChecked(SenaryList, 0, false);
                }

                // Item 1 pairs one key call with the expected-value call used for
                // AppearanceOptions item 1.
                if (AreStringsEqual(settingName, Module.bw<string>(2480738487u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bu<string>(386540908u)))
                        SetListItemChecked(SenaryList, 1, true);
                    else
                        SetListItemChecked(SenaryList, 1, false);
                }

                // Item 2 uses the same key and expected-value calls as item 0, under its own
                // setting name.
                if (AreStringsEqual(settingName, Module.bt<string>(2471350545u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bs<string>(2924245003u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(SenaryList, 2, true);
                    else
                        SetListItemChecked(SenaryList, 2, false);
                }

                // Item 3 reads its value through the first key call used in this method.
                if (AreStringsEqual(settingName, Module.bs<string>(2845256537u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bt<string>(3542555754u)), Module.bw<string>(2200945303u)))
                        SetListItemChecked(SenaryList, 3, true);
                    else
                        SetListItemChecked(SenaryList, 3, false);
                }

                // Item 4 compares against an expected-value call not used by any earlier block.
                if (AreStringsEqual(settingName, Module.bs<string>(3521210826u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bs<string>(2924245003u)), Module.bv<string>(102735891u)))
                        SetListItemChecked(SenaryList, 4, true);
                    else
                        SetListItemChecked(SenaryList, 4, false);
                }

                // Item 5 is the last one this method sets in SenaryList.
                if (AreStringsEqual(settingName, Module.bs<string>(3202980798u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(SenaryList, 5, true);
                    else
                        SetListItemChecked(SenaryList, 5, false);
                }

                // SecondOptionBox covers items 0 to 10, the longest run of blocks after
                // ExportOptions.
                if (AreStringsEqual(settingName, Module.bu<string>(3402173020u)))
                {
                    // The value for item 0 is read with the first key call used in this method.
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bt<string>(3542555754u)), Module.bv<string>(102735891u)))
                        SetListItemChecked(SecondOptionBox, 0, true);
                    else
                        SetListItemChecked(SecondOptionBox, 0, false);
                }

                // Item 1 follows the same check-or-clear rule as every other block.
                if (AreStringsEqual(settingName, Module.bw<string>(598625622u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bw<string>(1573574348u)), Module.bu<string>(386540908u)))
                        SetListItemChecked(SecondOptionBox, 1, true);
                    else
                        SetListItemChecked(SecondOptionBox, 1, false);
                }

                // Items 2 to 5 all read the value through the same key call but differ in the
                // expected value or setting name.
                if (AreStringsEqual(settingName, Module.bt<string>(839491060u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(SecondOptionBox, 2, true);
                    else
                        SetListItemChecked(SecondOptionBox, 2, false);
                }

                // Item 3 expects the same value as AppearanceOptions items 5 and 7.
                if (AreStringsEqual(settingName, Module.bw<string>(1882212334u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bw<string>(2200945303u)))
                        SetListItemChecked(SecondOptionBox, 3, true);
                    else
                        SetListItemChecked(SecondOptionBox, 3, false);
                }

                // Items 4 and 5 share both the key and expected-value calls. Only their setting
                // names tell them apart.
                if (AreStringsEqual(settingName, Module.bs<string>(139163217u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bu<string>(386540908u)))
                        SetListItemChecked(SecondOptionBox, 4, true);
                    else
                        SetListItemChecked(SecondOptionBox, 4, false);
                }

                // Item 5 is handled as a separate element even though its comparison matches item
                // 4's.
                if (AreStringsEqual(settingName, Module.bw<string>(2886005862u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bu<string>(386540908u)))
                        SetListItemChecked(SecondOptionBox, 5, true);
                    else
                        SetListItemChecked(SecondOptionBox, 5, false);
                }

                // Item 6 uses the same key and expected-value calls as item 9.
                if (AreStringsEqual(settingName, Module.bs<string>(3797670457u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bw<string>(1573574348u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(SecondOptionBox, 6, true);
                    else
                        SetListItemChecked(SecondOptionBox, 6, false);
                }

                // Item 7 clears whenever the value differs, including when the attribute is
                // absent, as far as GetXmlAttributeValue and AreStringsEqual treat it so.
                if (AreStringsEqual(settingName, Module.bt<string>(2711720800u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bs<string>(2924245003u)), Module.bv<string>(102735891u)))
                        SetListItemChecked(SecondOptionBox, 7, true);
                    else
                        SetListItemChecked(SecondOptionBox, 7, false);
                }

                // Item 8 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bw<string>(501996233u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(SecondOptionBox, 8, true);
                    else
                        SetListItemChecked(SecondOptionBox, 8, false);
                }

                // Item 9 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bu<string>(1574424606u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bw<string>(1573574348u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(SecondOptionBox, 9, true);
                    else
                        SetListItemChecked(SecondOptionBox, 9, false);
                }

                // Item 10 is the last one this method sets in SecondOptionBox.
                if (AreStringsEqual(settingName, Module.bt<string>(749430834u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bs<string>(2924245003u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(SecondOptionBox, 10, true);
                    else
                        SetListItemChecked(SecondOptionBox, 10, false);
                }

                // This setting controls FilterOptions item 0 and NinthOptionBox item 1 together.
                if (AreStringsEqual(settingName, Module.bw<string>(2036531327u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bw<string>(2200945303u)))
                    {
                        // These two calls must stay paired with the two in the else branch, or one
                        // list could end up checked while the other is cleared.
                        SetListItemChecked(FilterOptions, 0, true);
                        SetListItemChecked(NinthOptionBox, 1, true);
                    }
                    else
                    {
                        // A mismatched value clears both items, just as a match checks both.
                        SetListItemChecked(FilterOptions, 0, false);
                        SetListItemChecked(NinthOptionBox, 1, false);
                    }
                }

                // FilterOptions items 1 to 5 each depend on a single setting.
                if (AreStringsEqual(settingName, Module.bv<string>(2940366143u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bt<string>(3542555754u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(FilterOptions, 1, true);
                    else
                        SetListItemChecked(FilterOptions, 1, false);
                }

                // FilterOptions item 2 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bs<string>(1054359068u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bw<string>(2200945303u)))
                        SetListItemChecked(FilterOptions, 2, true);
                    else
                        SetListItemChecked(FilterOptions, 2, false);
                }

                // FilterOptions item 3 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bt<string>(3833029352u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bt<string>(3542555754u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(FilterOptions, 3, true);
                    else
                        SetListItemChecked(FilterOptions, 3, false);
                }

                // FilterOptions item 4 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bu<string>(3402123739u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bv<string>(102735891u)))
                        SetListItemChecked(FilterOptions, 4, true);
                    else
                        SetListItemChecked(FilterOptions, 4, false);
                }

                // FilterOptions item 5 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bv<string>(3247242319u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bt<string>(3542555754u)), Module.bu<string>(386540908u)))
                        SetListItemChecked(FilterOptions, 5, true);
                    else
                        SetListItemChecked(FilterOptions, 5, false);
                }

                // The second linked setting: FilterOptions item 6 and NinthOptionBox item 2 move
                // together.
                if (AreStringsEqual(settingName, Module.bs<string>(4076406252u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bu<string>(386540908u)))
                    {
                        // NinthOptionBox item 2 has no block of its own, so its state comes only
                        // from here.
                        SetListItemChecked(FilterOptions, 6, true);
                        SetListItemChecked(NinthOptionBox, 2, true);
                    }
                    else
                    {
                        SetListItemChecked(FilterOptions, 6, false);
                        SetListItemChecked(NinthOptionBox, 2, false);
                    }
                }

                // ColumnOptions items 0 to 5 follow, each tied to one setting name.
                if (AreStringsEqual(settingName, Module.bw<string>(1158211990u)))
                {
                    // A match checks ColumnOptions item 0 and any other value clears it.
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bs<string>(2924245003u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(ColumnOptions, 0, true);
                    else
                        SetListItemChecked(ColumnOptions, 0, false);
                }

                // ColumnOptions item 1 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bw<string>(1409160372u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(ColumnOptions, 1, true);
                    else
                        SetListItemChecked(ColumnOptions, 1, false);
                }

                // ColumnOptions item 2 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bu<string>(934707733u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bw<string>(1573574348u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(ColumnOptions, 2, true);
                    else
                        SetListItemChecked(ColumnOptions, 2, false);
                }

                // ColumnOptions item 3 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bv<string>(2922079560u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bs<string>(2924245003u)), Module.bv<string>(102735891u)))
                        SetListItemChecked(ColumnOptions, 3, true);
                    else
                        SetListItemChecked(ColumnOptions, 3, false);
                }

                // ColumnOptions item 4 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bt<string>(288983244u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bu<string>(386540908u)))
                        SetListItemChecked(ColumnOptions, 4, true);
                    else
                        SetListItemChecked(ColumnOptions, 4, false);
                }

                // Item 5 is the last one this method sets in ColumnOptions.
                if (AreStringsEqual(settingName, Module.bt<string>(4023296264u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bv<string>(102735891u)))
                        SetListItemChecked(ColumnOptions, 5, true);
                    else
                        SetListItemChecked(ColumnOptions, 5, false);
                }

                // ExportOptions has the most settings here, items 0 to 11.
                if (AreStringsEqual(settingName, Module.bu<string>(2488200251u)))
                {
                    // A match checks ExportOptions item 0 and any other value clears it.
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bt<string>(3542555754u)), Module.bw<string>(2200945303u)))
                        SetListItemChecked(ExportOptions, 0, true);
                    else
                        SetListItemChecked(ExportOptions, 0, false);
                }

                // ExportOptions item 1 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bw<string>(2616307661u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bw<string>(2200945303u)))
                        SetListItemChecked(ExportOptions, 1, true);
                    else
                        SetListItemChecked(ExportOptions, 1, false);
                }

                // ExportOptions item 2 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bs<string>(3358681566u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bw<string>(1573574348u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(ExportOptions, 2, true);
                    else
                        SetListItemChecked(ExportOptions, 2, false);
                }

                // ExportOptions item 3 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bs<string>(3040451538u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(ExportOptions, 3, true);
                    else
                        SetListItemChecked(ExportOptions, 3, false);
                }

                // ExportOptions item 4 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bv<string>(506241654u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bu<string>(386540908u)))
                        SetListItemChecked(ExportOptions, 4, true);
                    else
                        SetListItemChecked(ExportOptions, 4, false);
                }

                // ExportOptions item 5 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bw<string>(232298032u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bt<string>(3542555754u)), Module.bw<string>(2200945303u)))
                        SetListItemChecked(ExportOptions, 5, true);
                    else
                        SetListItemChecked(ExportOptions, 5, false);
                }

                // ExportOptions item 6 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bu<string>(1757179735u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bv<string>(102735891u)))
                        SetListItemChecked(ExportOptions, 6, true);
                    else
                        SetListItemChecked(ExportOptions, 6, false);
                }

                // ExportOptions item 7 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bv<string>(391325484u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(ExportOptions, 7, true);
                    else
                        SetListItemChecked(ExportOptions, 7, false);
                }

                // ExportOptions item 8 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bv<string>(1234910176u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bt<string>(3542555754u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(ExportOptions, 8, true);
                    else
                        SetListItemChecked(ExportOptions, 8, false);
                }

                // Items 9 and 10 use identical key and expected-value calls and differ only in
                // setting name.
                if (AreStringsEqual(settingName, Module.bv<string>(2385371044u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bt<string>(3542555754u)), Module.bw<string>(2200945303u)))
                        SetListItemChecked(ExportOptions, 9, true);
                    else
                        SetListItemChecked(ExportOptions, 9, false);
                }

                // Item 10 is handled as its own element despite matching item 9's comparison.
                if (AreStringsEqual(settingName, Module.bv<string>(3056581481u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bt<string>(3542555754u)), Module.bw<string>(2200945303u)))
                        SetListItemChecked(ExportOptions, 10, true);
                    else
                        SetListItemChecked(ExportOptions, 10, false);
                }

                // Item 11 is the last one this method sets in ExportOptions.
                if (AreStringsEqual(settingName, Module.bu<string>(1483022401u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bw<string>(1573574348u)), Module.bv<string>(102735891u)))
                        SetListItemChecked(ExportOptions, 11, true);
                    else
                        SetListItemChecked(ExportOptions, 11, false);
                }

                // NinthOptionBox has blocks of its own only for items 0, 3 and 4. Items 1 and 2
                // were written by the linked FilterOptions blocks above and are not touched here.
                if (AreStringsEqual(settingName, Module.bs<string>(3279693100u)))
                {
                    // A match checks NinthOptionBox item 0 and any other value clears it.
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(NinthOptionBox, 0, true);
                    else
                        SetListItemChecked(NinthOptionBox, 0, false);
                }

                // Item 3 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bw<string>(3774420182u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bw<string>(2200945303u)))
                        SetListItemChecked(NinthOptionBox, 3, true);
                    else
                        SetListItemChecked(NinthOptionBox, 3, false);
                }

                // Item 4 is the highest NinthOptionBox index this method sets.
                if (AreStringsEqual(settingName, Module.bv<string>(1906120613u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bw<string>(1573574348u)), Module.bw<string>(2200945303u)))
                        SetListItemChecked(NinthOptionBox, 4, true);
                    else
                        SetListItemChecked(NinthOptionBox, 4, false);
                }

                // SeptenaryList items 0 to 2 are the last list set as a group.
                if (AreStringsEqual(settingName, Module.bv<string>(908448249u)))
                {
                    // A match checks SeptenaryList item 0 and any other value clears it.
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bs<string>(2924245003u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(SeptenaryList, 0, true);
                    else
                        SetListItemChecked(SeptenaryList, 0, false);
                }

                // Item 1 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bw<string>(1013987980u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bs<string>(2924245003u)), Module.bs<string>(3600199292u)))
                        SetListItemChecked(SeptenaryList, 1, true);
                    else
                        SetListItemChecked(SeptenaryList, 1, false);
                }

                // Item 2 follows the same check-or-clear rule.
                if (AreStringsEqual(settingName, Module.bv<string>(2902493809u)))
                {
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bv<string>(45277806u)), Module.bv<string>(102735891u)))
                        SetListItemChecked(SeptenaryList, 2, true);
                    else
                        SetListItemChecked(SeptenaryList, 2, false);
                }

                // EighthOptionBox item 0 has its own setting, while its item 1 follows
                // AppearanceOptions item 3 from the linked block near the top.
                if (AreStringsEqual(settingName, Module.bu<string>(3036416357u)))
                {
                    // This is the final comparison for each element. The loop then moves to the
                    // next node.
                    if (AreStringsEqual(GetXmlAttributeValue(reader, Module.bu<string>(1117610705u)), Module.bt<string>(2841737909u)))
                        SetListItemChecked(EighthOptionBox, 0, true);
                    else
                        SetListItemChecked(EighthOptionBox, 0, false);
                }
            }
        }
        finally
        {
            // Disposal runs on normal exit and on exceptions. The null test means DisposeObject is
            // not called when no reader was created.
            if (reader != null)
                DisposeObject(reader);
        }
    }
}
