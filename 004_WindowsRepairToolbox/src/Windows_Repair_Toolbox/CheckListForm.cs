using System.Windows.Forms;
using Ionic.Zip;

namespace Windows_Repair_Toolbox
{
    public partial class CheckListForm : Form
    {
        private System.ComponentModel.IContainer components;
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
        /// These nine lists are the ones both SelectAllOptions and ClearAllOptions walk; a list
        /// added here must be added to both methods or those commands will skip it.
        /// </summary>
        private CheckedListBox firstCheckList;
        private CheckedListBox optionList2;
        private CheckedListBox optionList3;
        private CheckedListBox firstList;
        private CheckedListBox fifthCheckList;
        private CheckedListBox auxFlagsOne;
        private CheckedListBox auxFlagsTwo;
        private CheckedListBox eighthCheckList;
        private CheckedListBox extraFlagsTwo;
        private LinkLabel linkLabel1;
        private LinkLabel linkLabel2;
        private LinkLabel linkLabel3;
        private LinkLabel linkLabel4;
        private LinkLabel linkLabel5;
        private LinkLabel linkLabel6;
        private LinkLabel linkLabel7;
        private LinkLabel linkLabel8;
        private LinkLabel linkLabel9;
        private LinkLabel linkLabel10;
        private LinkLabel linkLabel11;
        private LinkLabel linkLabel12;
        private LinkLabel linkLabel13;
        private LinkLabel linkLabel14;
        private LinkLabel linkLabel15;
        private LinkLabel linkLabel16;
        private LinkLabel linkLabel17;
        private LinkLabel linkLabel18;
        private LinkLabel linkLabel19;
        private LinkLabel linkLabel20;

        public CheckListForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ticks every item in all nine lists. The group boxes and link labels are left unchanged.
        /// </summary>
        private void SelectAllOptions()
        {
            int i = default;
            // The bound is Count - 1 inclusive, so an empty list gives 0 <= -1 and the loop does
            // not run. A list with 4 items sets indexes 0 to 3.
            for (i = 0; i <= firstList.Items.Count - 1; i++)
                firstList.SetItemChecked(i, true);
            for (i = 0; i <= optionList2.Items.Count - 1; i++)
                optionList2.SetItemChecked(i, true);
            for (i = 0; i <= auxFlagsTwo.Items.Count - 1; i++)
                auxFlagsTwo.SetItemChecked(i, true);
            for (i = 0; i <= auxFlagsOne.Items.Count - 1; i++)
                auxFlagsOne.SetItemChecked(i, true);
            for (i = 0; i <= optionList3.Items.Count - 1; i++)
                optionList3.SetItemChecked(i, true);
            for (i = 0; i <= fifthCheckList.Items.Count - 1; i++)
                fifthCheckList.SetItemChecked(i, true);
            for (i = 0; i <= firstCheckList.Items.Count - 1; i++)
                firstCheckList.SetItemChecked(i, true);
            for (i = 0; i <= extraFlagsTwo.Items.Count - 1; i++)
                extraFlagsTwo.SetItemChecked(i, true);
            for (i = 0; i <= eighthCheckList.Items.Count - 1; i++)
                eighthCheckList.SetItemChecked(i, true);
        }

        /// <summary>
        /// Unticks every item in the same nine lists that SelectAllOptions ticks, visiting them in
        /// a different order.
        /// </summary>
        private void ClearAllOptions()
        {
            int i = default;
            for (i = 0; i <= firstCheckList.Items.Count - 1; i++)
                firstCheckList.SetItemChecked(i, false);
            for (i = 0; i <= optionList3.Items.Count - 1; i++)
                optionList3.SetItemChecked(i, false);
            for (i = 0; i <= firstList.Items.Count - 1; i++)
                firstList.SetItemChecked(i, false);
            for (i = 0; i <= fifthCheckList.Items.Count - 1; i++)
                fifthCheckList.SetItemChecked(i, false);
            for (i = 0; i <= auxFlagsOne.Items.Count - 1; i++)
                auxFlagsOne.SetItemChecked(i, false);
            for (i = 0; i <= auxFlagsTwo.Items.Count - 1; i++)
                auxFlagsTwo.SetItemChecked(i, false);
            for (i = 0; i <= eighthCheckList.Items.Count - 1; i++)
                eighthCheckList.SetItemChecked(i, false);
            for (i = 0; i <= extraFlagsTwo.Items.Count - 1; i++)
                extraFlagsTwo.SetItemChecked(i, false);
            for (i = 0; i <= optionList2.Items.Count - 1; i++)
                optionList2.SetItemChecked(i, false);
        }
    }
}
