/*
 * Adds to a checklist form nine group boxes and nine short aliases for its nine checked lists,
 * plus two bulk actions that tick or untick every item in all nine lists. The aliases let both
 * actions address the lists by ordinal name, and each action walks the lists one after another
 * with an index loop.
 */
using System.Windows.Forms;
using Ionic.Zip;

    public partial class CheckListForm : Form
    {
        private GroupBox group1;
        private GroupBox group2;
        private GroupBox group3;
        private GroupBox group4;
        private GroupBox group5;
        private GroupBox group6;
        private GroupBox group7;
        private GroupBox group8;
        private GroupBox group9;
        /// <summary>
        /// Each alias is an expression-bodied property, so it reads FirstList (and so on) on every
        /// access instead of storing a copy of the reference.
        /// </summary>
        private CheckedListBox firstCheckList => FirstList;
        private CheckedListBox secondCheckList => SecondList;
        private CheckedListBox thirdCheckList => ThirdList;
        private CheckedListBox fourthCheckList => FourthList;
        private CheckedListBox fifthCheckList => FifthList;
        private CheckedListBox sixthCheckList => SixthList;
        private CheckedListBox seventhCheckList => SeventhList;
        private CheckedListBox eighthCheckList => EighthList;
        private CheckedListBox ninthCheckList => NinthList;

        /// <summary>
        /// Ticks every item in all nine lists; the lists are visited in a fixed mixed order, which
        /// sets the order in which ItemCheck events fire for items whose state changes.
        /// </summary>
        private void SelectAllOptions()
        {
            // One counter serves every loop, because each for header resets it to zero.
            int i = default;
            // The bound Count - 1 with <= covers every index; with three items i runs 0, 1, 2, and
            // with an empty list the bound is -1, so the body never runs.
            for (i = 0; i <= fourthCheckList.Items.Count - 1; i++)
                fourthCheckList.SetItemChecked(i, true);
            for (i = 0; i <= secondCheckList.Items.Count - 1; i++)
                secondCheckList.SetItemChecked(i, true);
            for (i = 0; i <= seventhCheckList.Items.Count - 1; i++)
                seventhCheckList.SetItemChecked(i, true);
            for (i = 0; i <= sixthCheckList.Items.Count - 1; i++)
                sixthCheckList.SetItemChecked(i, true);
            for (i = 0; i <= thirdCheckList.Items.Count - 1; i++)
                thirdCheckList.SetItemChecked(i, true);
            for (i = 0; i <= fifthCheckList.Items.Count - 1; i++)
                fifthCheckList.SetItemChecked(i, true);
            for (i = 0; i <= firstCheckList.Items.Count - 1; i++)
                firstCheckList.SetItemChecked(i, true);
            for (i = 0; i <= ninthCheckList.Items.Count - 1; i++)
                ninthCheckList.SetItemChecked(i, true);
            for (i = 0; i <= eighthCheckList.Items.Count - 1; i++)
                eighthCheckList.SetItemChecked(i, true);
        }

        /// <summary>
        /// Mirror of SelectAllOptions that unticks every item, visiting the lists in a different
        /// order, which only changes the order of any ItemCheck events.
        /// </summary>
        private void ClearAllOptions()
        {
            int i = default;
            for (i = 0; i <= firstCheckList.Items.Count - 1; i++)
                firstCheckList.SetItemChecked(i, false);
            for (i = 0; i <= thirdCheckList.Items.Count - 1; i++)
                thirdCheckList.SetItemChecked(i, false);
            for (i = 0; i <= fourthCheckList.Items.Count - 1; i++)
                fourthCheckList.SetItemChecked(i, false);
            for (i = 0; i <= fifthCheckList.Items.Count - 1; i++)
                fifthCheckList.SetItemChecked(i, false);
            for (i = 0; i <= sixthCheckList.Items.Count - 1; i++)
                sixthCheckList.SetItemChecked(i, false);
            for (i = 0; i <= seventhCheckList.Items.Count - 1; i++)
                seventhCheckList.SetItemChecked(i, false);
            for (i = 0; i <= eighthCheckList.Items.Count - 1; i++)
                eighthCheckList.SetItemChecked(i, false);
            for (i = 0; i <= ninthCheckList.Items.Count - 1; i++)
                ninthCheckList.SetItemChecked(i, false);
            for (i = 0; i <= secondCheckList.Items.Count - 1; i++)
                secondCheckList.SetItemChecked(i, false);
        }
    }
