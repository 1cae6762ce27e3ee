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
        OpenFileDialog openFileDialog = CreateOpenFileDialog();
        try
        {
            SetDialogTitle(openFileDialog, "Open image");
            SetDialogDefaultExt(openFileDialog, "bmp");
            SetDialogFilter(openFileDialog, "Bitmap files (*.bmp)|*.bmp");
            // FilterIndex is 1-based, so 1 selects the single bitmap filter.
            SetFilterIndex(openFileDialog, 1);
            if (ShowCommonDialog(openFileDialog) == DialogResult.OK)
            {
                try
                {
                    // The bare catch covers loading, the clipboard step and the paste, so any
                    // failure among them shows one error message.
                    using (System.Drawing.Image image = LoadImageFromFile(GetDialogFileName(openFileDialog)))
                    {
                        Clipboard.SetDataObject(image, true);
                        bitmapFormat = GetDataFormat(DataFormats.Bitmap);
                        if (CanPasteFormat(this.logBox, bitmapFormat))
                            PasteFormat(this.logBox, bitmapFormat);
                    }
                    // Returning here still runs the outer finally, which disposes the dialog.
                    return;
                }
                catch
                {
                    ShowMessageBox("The image could not be loaded.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
        }
        finally
        {
            if (openFileDialog != null)
                DisposeObject(openFileDialog);
        }
    }

    private void InsertTimestamp(object sender, EventArgs e)
    {
        // DateTime.ToString uses the current culture, so the timestamp format varies by machine.
        this.logBox.AppendText(GetNewLine() + GetNewLine() + DateTime.Now.ToString() + ": ");
    }
}
