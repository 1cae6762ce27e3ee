/*
 * Declares the fields for a form with nine checked lists, the group boxes holding them, and link
 * labels for checking or unchecking one list or every list, plus two methods that set the check
 * state of every item in all nine lists at once. Both methods read each list's Items.Count and
 * change items by index, so all nine list fields must already be assigned before either method
 * runs. Nothing is added to or removed from the lists; only check states change.
 */
using System.ComponentModel;
using System.Windows.Forms;

public partial class CheckListForm : Form
{
    private IContainer components;
    /// <summary>
    /// Nine group boxes, one per list by name, from first to ninth.
    /// </summary>
    private GroupBox firstListGroupBox;
    private GroupBox secondListGroupBox;
    private GroupBox thirdListGroupBox;
    private GroupBox fourthListGroupBox;
    private GroupBox fifthListGroupBox;
    private GroupBox sixthListGroupBox;
    private GroupBox seventhListGroupBox;
    private GroupBox eighthListGroupBox;
    private GroupBox ninthListGroupBox;
    /// <summary>
    /// The nine lists the bulk methods walk; each is handled the same way, by index from 0 up to
    /// its current item count.
    /// </summary>
    private CheckedListBox FirstList;
    private CheckedListBox SecondList;
    private CheckedListBox ThirdList;
    private CheckedListBox FourthList;
    private CheckedListBox FifthList;
    private CheckedListBox SixthList;
    private CheckedListBox SeventhList;
    private CheckedListBox EighthList;
    private CheckedListBox NinthList;
    /// <summary>
    /// Two links named for all lists, then a check/uncheck pair for each list in order; no handlers
    /// for them appear here.
    /// </summary>
    private LinkLabel checkEveryListLink;
    private LinkLabel uncheckEveryListLink;
    private LinkLabel uncheckFirstListLink;
    private LinkLabel checkFirstListLink;
    private LinkLabel uncheckSecondListLink;
    private LinkLabel checkSecondListLink;
    private LinkLabel uncheckThirdListLink;
    private LinkLabel checkThirdListLink;
    private LinkLabel uncheckFourthListLink;
    private LinkLabel checkFourthListLink;
    private LinkLabel uncheckFifthListLink;
    private LinkLabel checkFifthListLink;
    private LinkLabel uncheckSixthListLink;
    private LinkLabel checkSixthListLink;
    private LinkLabel uncheckSeventhListLink;
    private LinkLabel checkSeventhListLink;
    private LinkLabel uncheckEighthListLink;
    private LinkLabel checkEighthListLink;
    private LinkLabel uncheckNinthListLink;
    private LinkLabel checkNinthListLink;
    /// <summary>
    /// Only calls InitializeComponent, which the list fields depend on, since both bulk methods
    /// dereference them.
    /// </summary>
    public CheckListForm()
    {
        InitializeComponent();
    }
    /// <summary>
    /// Marks every item checked, list by list from FirstList to NinthList, by calling
    /// SetItemChecked(index, true) for each index. A list with 3 items gets calls for indexes 0, 1
    /// and 2; an empty list skips its loop, so no index is ever out of range. Items already checked
    /// are set again, with the same end state.
    /// </summary>
    private void CheckAllItems()
    {
        for (int first = 0; first < FirstList.Items.Count; first++)
        {
            FirstList.SetItemChecked(first, true);
        }
        for (int second = 0; second < SecondList.Items.Count; second++)
        {
            SecondList.SetItemChecked(second, true);
        }
        for (int third = 0; third < ThirdList.Items.Count; third++)
        {
            ThirdList.SetItemChecked(third, true);
        }
        for (int thirdAgain = 0; thirdAgain < ThirdList.Items.Count; thirdAgain++)
        {
            ThirdList.SetItemChecked(thirdAgain, true);
        }
        for (int fourth = 0; fourth < FourthList.Items.Count; fourth++)
        {
            FourthList.SetItemChecked(fourth, true);
        }
        for (int fifth = 0; fifth < FifthList.Items.Count; fifth++)
        {
            FifthList.SetItemChecked(fifth, true);
        }
        for (int sixth = 0; sixth < SixthList.Items.Count; sixth++)
        {
            SixthList.SetItemChecked(sixth, true);
        }
        for (int seventh = 0; seventh < SeventhList.Items.Count; seventh++)
        {
            SeventhList.SetItemChecked(seventh, true);
        }
        for (int eighth = 0; eighth < EighthList.Items.Count; eighth++)
        {
            EighthList.SetItemChecked(eighth, true);
        }
        for (int ninth = 0; ninth < NinthList.Items.Count; ninth++)
        {
            NinthList.SetItemChecked(ninth, true);
        }
    }
    /// <summary>
    /// Mirror of CheckAllItems with false, clearing each list's check marks in the same order; item
    /// order and contents stay as they were, and a list with 0 items is left alone.
    /// </summary>
    private void UncheckAllItems()
    {
        for (int first = 0; first < FirstList.Items.Count; first++)
        {
            FirstList.SetItemChecked(first, false);
        }
        for (int second = 0; second < SecondList.Items.Count; second++)
        {
            SecondList.SetItemChecked(second, false);
        }
        for (int third = 0; third < ThirdList.Items.Count; third++)
        {
            ThirdList.SetItemChecked(third, false);
        }
        for (int thirdAgain = 0; thirdAgain < ThirdList.Items.Count; thirdAgain++)
        {
            ThirdList.SetItemChecked(thirdAgain, false);
        }
        for (int fourth = 0; fourth < FourthList.Items.Count; fourth++)
        {
            FourthList.SetItemChecked(fourth, false);
        }
        for (int fifth = 0; fifth < FifthList.Items.Count; fifth++)
        {
            FifthList.SetItemChecked(fifth, false);
        }
        for (int sixth = 0; sixth < SixthList.Items.Count; sixth++)
        {
            SixthList.SetItemChecked(sixth, false);
        }
        for (int seventh = 0; seventh < SeventhList.Items.Count; seventh++)
        {
            SeventhList.SetItemChecked(seventh, false);
        }
        for (int eighth = 0; eighth < EighthList.Items.Count; eighth++)
        {
            EighthList.SetItemChecked(eighth, false);
        }
        for (int ninth = 0; ninth < NinthList.Items.Count; ninth++)
        {
            NinthList.SetItemChecked(ninth, false);
        }
    }
}
