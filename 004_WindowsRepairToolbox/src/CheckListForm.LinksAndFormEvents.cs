/*
 * Event handlers for a checklist form. Link-label handlers set every item of one checked list box
 * (the fourth, seventh, eighth or ninth) to checked or unchecked, and two more pass the work to
 * CheckAllItems and UncheckAllItems. The load and closing handlers call LoadChecksAndPassKeys and
 * ProcessXmlNodes. Every event handler wraps its work in a try block and shows any exception's
 * message in an error box with an empty caption, rather than letting it escape the event.
 */
using System;
using System.Windows.Forms;

public partial class CheckListForm : Form
{
    private void UncheckAllFourthList(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // The bound is read again on each pass, so an empty list runs no iterations. The
            // checked increment would throw OverflowException at int.MaxValue, and the catch below
            // would then report it.
            for (int i = 0; i < FourthList.Items.Count; i = checked(i + 1))
            {
                FourthList.SetItemChecked(i, false);
            }
        }
        catch (Exception ex)
        {
            // MessageBoxIcon.Hand shows the stop icon, and the empty caption string leaves the
            // title bar blank.
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void CheckAllNinthList(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            for (int i = 0; i < NinthList.Items.Count; i = checked(i + 1))
            {
                NinthList.SetItemChecked(i, true);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void UncheckAllNinthList(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            for (int i = 0; i < NinthList.Items.Count; i = checked(i + 1))
            {
                NinthList.SetItemChecked(i, false);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void CheckAllEighthList(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            for (int i = 0; i < EighthList.Items.Count; i = checked(i + 1))
            {
                EighthList.SetItemChecked(i, true);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void UncheckAllEighthList(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            int index = 0;
            // This is the same walk as the for loops above. The exit test comes before each
            // SetItemChecked, so a list with zero items breaks out at once with nothing changed.
            while (true)
            {
                if (index >= EighthList.Items.Count)
                {
                    break;
                }
                EighthList.SetItemChecked(index, false);
                // A checked block makes an overflow on the index throw instead of wrapping to a
                // negative number.
                checked { index++; }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void CheckAllSeventhList(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            int index = 0;
            while (true)
            {
                if (index >= SeventhList.Items.Count)
                {
                    break;
                }
                SeventhList.SetItemChecked(index, true);
                checked { index++; }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void UncheckAllSeventhList(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            int index = 0;
            while (true)
            {
                if (index >= SeventhList.Items.Count)
                {
                    break;
                }
                SeventhList.SetItemChecked(index, false);
                checked { index++; }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void CheckEveryList(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // Any exception raised inside the helper is reported here, not thrown back into the
            // link-click event.
            CheckAllItems();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void UncheckEveryList(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            UncheckAllItems();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnFormLoaded(object sender, EventArgs e)
    {
        try
        {
            // This runs on the form's Load event, before the form is first shown. If loading
            // fails, the message appears and the form still opens.
            LoadChecksAndPassKeys();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
        try
        {
            // e.Cancel is never set, so the form goes on closing even if ProcessXmlNodes throws
            // and its message is shown.
            ProcessXmlNodes();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    protected override void Dispose(bool disposing)
    {
        // components stays null when the designer created no components. Managed resources are
        // released only on the disposing path, not from a finalizer.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        // The base call runs in every case, so the form's own handles are released whatever the
        // value of disposing.
        base.Dispose(disposing);
    }
}
