/*
 * Lets the user pick a .bmp file, puts the loaded image on the clipboard and pastes it into logBox
 * only if logBox accepts the bitmap format. The dialog is disposed on every path. A second handler
 * appends a timestamp prefix to logBox.
 */
using System;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OpenFileButtonClick(object sender, EventArgs e)
    {
        DataFormats.Format bitmapFormat = default(DataFormats.Format);
        OpenFileDialog openFileDialog = this.CreateOpenFileDialog();
        try
        {
            this.SetDialogTitle(openFileDialog, "Open image");
            this.SetDialogDefaultExt(openFileDialog, "bmp");
            this.SetDialogFilter(openFileDialog, "Bitmap files (*.bmp)|*.bmp");
            // FilterIndex is 1-based, so 1 selects the single bitmap filter.
            this.SetFilterIndex(openFileDialog, 1);
            if (this.ShowCommonDialog(openFileDialog) == DialogResult.OK)
            {
                try
                {
                    // The bare catch covers loading, the clipboard step and the paste, so any
                    // failure among them shows one error message.
                    this.SetClipboardData(this.LoadImageFile(this.GetDialogFileName(openFileDialog)));
                    bitmapFormat = this.GetDataFormat(DataFormats.Bitmap);
                    if (this.CanPasteFormat(this.logBox, bitmapFormat))
                        this.PasteFormat(this.logBox, bitmapFormat);
                    // Returning here still runs the outer finally, which disposes the dialog.
                    return;
                }
                catch
                {
                    this.ShowMessageBox("The image could not be loaded.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
        }
        finally
        {
            if (openFileDialog != null)
                this.DisposeObject(openFileDialog);
        }
    }

    private void UpdateWindowTitle(object sender, EventArgs e)
    {
        RichTextBoxPrintCtrl.RichTextBoxPrintCtrl richTextBoxPrintCtrl = this.logBox;
        // DateTime.ToString uses the current culture, so the timestamp format varies by machine.
        richTextBoxPrintCtrl.Text = this.GetControlText(richTextBoxPrintCtrl) + this.GetNewLine() + this.GetNewLine() + DateTime.Now.ToString() + ": ";
    }
}
