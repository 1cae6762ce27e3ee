/*
 * Shows a settings window laid out as a three-by-three grid of group boxes and checked lists, plus
 * two link labels. It offers two helpers that set the check state of every item at once.
 * CheckAllItems and UncheckAllItems walk the lists in the same order: top row, then middle, then
 * bottom. For each list they step an index from zero up to the count from
 * GetItemCount(GetItems(list)) and pass each index to SetItemChecked, with true or false. Both
 * helpers read only the list fields, so they work only once those fields hold controls.
 */
using System.ComponentModel;
using System.Windows.Forms;

public partial class XmlSettingsForm : Form
{
    private IContainer components;
    /// <summary>
    /// Nine group boxes named for grid cells: a top, middle or bottom row, and a left, middle or
    /// center and right column.
    /// </summary>
    private GroupBox TopLeftGroup;
    private GroupBox TopMiddleGroup;
    private GroupBox TopRightGroup;
    private GroupBox MiddleRightGroup;
    private GroupBox MiddleCenterGroup;
    private GroupBox MiddleLeftGroup;
    private GroupBox BottomRightGroup;
    private GroupBox BottomCenterGroup;
    private GroupBox BottomLeftGroup;

    /// <summary>
    /// Nine checked lists with the same position names; these are the only controls the two helpers
    /// read or change.
    /// </summary>
    private CheckedListBox TopLeftList;
    private CheckedListBox TopMiddleList;
    private CheckedListBox TopRightList;
    private CheckedListBox MiddleRightList;
    private CheckedListBox MiddleCenterList;
    private CheckedListBox MiddleLeftList;
    private CheckedListBox BottomRightList;
    private CheckedListBox BottomCenterList;
    private CheckedListBox BottomLeftList;
    private LinkLabel PrimaryLink;
    private LinkLabel SecondaryLink;

    /// <summary>
    /// Builds the form's controls through InitializeComponent and does nothing else.
    /// </summary>
    public XmlSettingsForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Checks each item in each list; no list is skipped.
    /// </summary>
    private void CheckAllItems()
    {
        // Each list gets its own counter starting at zero, so one list's size never limits
        // another's.
        int num = 0;
        // The count is read again on every pass, so the bound follows the list as it is at that
        // moment. With zero items the body never runs. With three items, indexes 0, 1 and 2 are
        // checked, and the loop ends when num reaches 3.
        while (num < GetItemCount(GetItems(this.TopLeftList)))
        {
            SetItemChecked(this.TopLeftList, num, true);
            num++;
        }
        int num2 = 0;
        while (num2 < GetItemCount(GetItems(this.TopMiddleList)))
        {
            SetItemChecked(this.TopMiddleList, num2, true);
            num2++;
        }
        int num3 = 0;
        while (num3 < GetItemCount(GetItems(this.TopRightList)))
        {
            SetItemChecked(this.TopRightList, num3, true);
            num3++;
        }
        int num10 = 0;
        while (num10 < GetItemCount(GetItems(this.TopRightList)))
        {
            SetItemChecked(this.TopRightList, num10, true);
            num10++;
        }
        int num4 = 0;
        while (num4 < GetItemCount(GetItems(this.MiddleRightList)))
        {
            SetItemChecked(this.MiddleRightList, num4, true);
            num4++;
        }
        int num5 = 0;
        while (num5 < GetItemCount(GetItems(this.MiddleCenterList)))
        {
            SetItemChecked(this.MiddleCenterList, num5, true);
            num5++;
        }
        int num6 = 0;
        while (num6 < GetItemCount(GetItems(this.MiddleLeftList)))
        {
            SetItemChecked(this.MiddleLeftList, num6, true);
            num6++;
        }
        int num7 = 0;
        while (num7 < GetItemCount(GetItems(this.BottomRightList)))
        {
            SetItemChecked(this.BottomRightList, num7, true);
            num7++;
        }
        int num8 = 0;
        while (num8 < GetItemCount(GetItems(this.BottomCenterList)))
        {
            SetItemChecked(this.BottomCenterList, num8, true);
            num8++;
        }
        int num9 = 0;
        while (num9 < GetItemCount(GetItems(this.BottomLeftList)))
        {
            SetItemChecked(this.BottomLeftList, num9, true);
            num9++;
        }
    }

    /// <summary>
    /// Same lists, same order and same loop shape as CheckAllItems, but passes false so that items
    /// are unchecked.
    /// </summary>
    private void UncheckAllItems()
    {
        // Counters again restart at zero for each list, so a short list ends its own loop without
        // cutting the next one short.
        int num = 0;
        while (num < GetItemCount(GetItems(this.TopLeftList)))
        {
            SetItemChecked(this.TopLeftList, num, false);
            num++;
        }
        int num2 = 0;
        while (num2 < GetItemCount(GetItems(this.TopMiddleList)))
        {
            SetItemChecked(this.TopMiddleList, num2, false);
            num2++;
        }
        int num3 = 0;
        while (num3 < GetItemCount(GetItems(this.TopRightList)))
        {
            SetItemChecked(this.TopRightList, num3, false);
            num3++;
        }
        int num10 = 0;
        while (num10 < GetItemCount(GetItems(this.TopRightList)))
        {
            SetItemChecked(this.TopRightList, num10, false);
            num10++;
        }
        int num4 = 0;
        while (num4 < GetItemCount(GetItems(this.MiddleRightList)))
        {
            SetItemChecked(this.MiddleRightList, num4, false);
            num4++;
        }
        int num5 = 0;
        while (num5 < GetItemCount(GetItems(this.MiddleCenterList)))
        {
            SetItemChecked(this.MiddleCenterList, num5, false);
            num5++;
        }
        int num6 = 0;
        while (num6 < GetItemCount(GetItems(this.MiddleLeftList)))
        {
            SetItemChecked(this.MiddleLeftList, num6, false);
            num6++;
        }
        int num7 = 0;
        while (num7 < GetItemCount(GetItems(this.BottomRightList)))
        {
            SetItemChecked(this.BottomRightList, num7, false);
            num7++;
        }
        int num8 = 0;
        while (num8 < GetItemCount(GetItems(this.BottomCenterList)))
        {
            SetItemChecked(this.BottomCenterList, num8, false);
            num8++;
        }
        // Last list in the sweep; after this loop every list has had each of its indexes passed to
        // SetItemChecked with false.
        int num9 = 0;
        while (num9 < GetItemCount(GetItems(this.BottomLeftList)))
        {
            SetItemChecked(this.BottomLeftList, num9, false);
            num9++;
        }
    }
}
