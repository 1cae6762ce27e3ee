#pragma warning disable
using System;
using System.Windows.Forms;

public partial class CheckedListForm : Form
{
    private void CheckAllGroupThree(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                for (int index = 0; index < this.GetListCount(this.GetListItems(this.NinthOptionBox)); index++)
                {
                    this.SetListItemChecked(this.NinthOptionBox, index, true);
                }
            }
            catch (Exception ex)
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

    private void UncheckAllGroupThree(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                for (int index = 0; index < this.GetListCount(this.GetListItems(this.NinthOptionBox)); index++)
                {
                    this.SetListItemChecked(this.NinthOptionBox, index, false);
                }
            }
            catch (Exception ex)
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

    private void CheckAllGroupTwo(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                for (int index = 0; index < this.GetListCount(this.GetListItems(this.EighthOptionBox)); index++)
                {
                    this.SetListItemChecked(this.EighthOptionBox, index, true);
                }
            }
            catch (Exception ex)
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

    private void UncheckAllGroupTwo(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                for (int index = 0; index < this.GetListCount(this.GetListItems(this.EighthOptionBox)); index++)
                {
                    this.SetListItemChecked(this.EighthOptionBox, index, false);
                }
            }
            catch (Exception ex)
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

    private void CheckAllGroupOne(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                for (int index = 0; index < this.GetListCount(this.GetListItems(this.SeptenaryList)); index++)
                {
                    this.SetListItemChecked(this.SeptenaryList, index, true);
                }
            }
            catch (Exception ex)
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

    private void UncheckAllGroupOne(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                for (int index = 0; index < this.GetListCount(this.GetListItems(this.SeptenaryList)); index++)
                {
                    this.SetListItemChecked(this.SeptenaryList, index, false);
                }
            }
            catch (Exception ex)
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

    private void OnFirstLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                this.CheckAll();
            }
            catch (Exception ex)
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

    private void OnSecondLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                this.UncheckAll();
            }
            catch (Exception ex)
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

    private void OnFormLoad(object sender, EventArgs e)
        {
            try
            {
                this.LoadSettings();
            }
            catch (Exception ex)
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this.PatchConfigFile();
            }
            catch (Exception ex)
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

    protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.DisposeObject(this.components);
            }
            base.Dispose(disposing);
        }
}
