using System.ComponentModel;
using System.Windows.Forms;

public partial class CheckListForm : Form
{
    private IContainer components;
    private GroupBox groupBox1;
    private GroupBox groupBox2;
    private GroupBox groupBox3;
    private GroupBox groupBox4;
    private GroupBox groupBox5;
    private GroupBox groupBox6;
    private GroupBox groupBox7;
    private GroupBox groupBox8;
    private GroupBox groupBox9;
    private CheckedListBox FirstList;
    private CheckedListBox SecondList;
    private CheckedListBox ThirdList;
    private CheckedListBox FourthList;
    private CheckedListBox FifthList;
    private CheckedListBox SixthList;
    private CheckedListBox SeventhList;
    private CheckedListBox EighthList;
    private CheckedListBox NinthList;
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
    /// <summary>
    /// InitializeComponent creates the group boxes, lists and links, so the control fields stay
    /// null until it has run and neither bulk method may be called before it.
    /// </summary>
    public CheckListForm()
    {
        InitializeComponent();
    }
    /// <summary>
    /// Ticks every item in all nine lists. An empty list is skipped because its loop runs zero
    /// times, and items that are already ticked stay ticked.
    /// </summary>
    private void CheckAllItems()
    {
        // Each loop goes by index from 0 to Items.Count - 1, so a list with 5 items takes indexes
        // 0 through 4. The loops only change check state and never add or remove items, so the
        // count stays fixed.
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
    /// Mirror of CheckAllItems that clears every item instead. When a list is added or removed,
    /// change both methods so that ticking and clearing keep covering the same lists.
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
