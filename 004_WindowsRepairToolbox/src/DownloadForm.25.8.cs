/*
 * Toolbar handlers for a rich-text log box: toggling bold, italic and underline on the selection,
 * setting alignment and syncing three alignment buttons, shifting indent or setting bullets,
 * inserting a picture from a file, and appending a timestamp. Most handlers find out which button
 * was clicked by comparing the sender's Text with a resolved string, so a button whose text
 * matches none of them changes nothing. Failures are shown in a message box instead of being
 * thrown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void ToggleFontStyle(object sender, EventArgs e)
    {
        try
        {
            // SelectionFont is null when the selection mixes several fonts, and then the handler
            // does nothing.
            if (this.logBox.SelectionFont != null)
            {
                string buttonText = (sender as ToolStripButton).Text;
                Font font = this.logBox.SelectionFont;
                FontStyle style = this.logBox.SelectionFont.Style;
                if (buttonText == Module.ResolvePath<string>(1804850616u))
                {
                    // XOR flips only the chosen bit, so Bold|Italic ^ Bold gives Italic and a
                    // second click turns Bold back on.
                    style = this.logBox.SelectionFont.Style ^ FontStyle.Bold;
                }
                else if (buttonText == Module.ResolveCaption<string>(3944686329u))
                {
                    style = this.logBox.SelectionFont.Style ^ FontStyle.Italic;
                }
                else if (buttonText == Module.ResolveStatus<string>(2124959773u))
                {
                    style = this.logBox.SelectionFont.Style ^ FontStyle.Underline;
                }
                // A new Font is built with the old family and size, so only the style changes;
                // with no matching text the same style is simply applied again.
                this.logBox.SelectionFont = new Font(font.FontFamily, font.Size, style);
            }
        }
        catch (Exception ex)
        {
            // This also catches the NullReferenceException raised when the sender is not a
            // ToolStripButton, because the cast then yields null.
            MessageBox.Show(this.ObjectToText(this.GetExceptionMessage(ex)), Module.ResolvePath<string>(3473416875u));
        }
    }

    private void SetAlignment(object sender, EventArgs e)
    {
        try
        {
            string buttonText = (sender as ToolStripButton).Text;
            if (buttonText == Module.ResolveText<string>(3082862335u))
            {
                // Each branch sets all three alignment buttons, so after a match exactly one of
                // them is checked.
                this.logBox.SelectionAlignment = HorizontalAlignment.Left;
                this.alignLeftButton.Checked = true;
                this.alignCenterButton.Checked = false;
                this.alignRightButton.Checked = false;
            }
            else if (buttonText == Module.ResolvePath<string>(1896174417u))
            {
                this.logBox.SelectionAlignment = HorizontalAlignment.Center;
                this.alignLeftButton.Checked = false;
                this.alignCenterButton.Checked = true;
                this.alignRightButton.Checked = false;
            }
            else if (buttonText == Module.ResolveFormat<string>(1808607667u))
            {
                this.logBox.SelectionAlignment = HorizontalAlignment.Right;
                this.alignLeftButton.Checked = false;
                this.alignCenterButton.Checked = false;
                this.alignRightButton.Checked = true;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(this.ObjectToText(this.GetExceptionMessage(ex)), Module.ResolvePath<string>(3473416875u));
        }
    }

    private void ChangeZoom(object sender, EventArgs e)
    {
        try
        {
            string buttonText = (sender as ToolStripButton).Text;
            if (buttonText == Module.ResolveText<string>(2056103893u))
            {
                // Indent moves in steps of 10 pixels, for example 20 becomes 10 here and 30 in the
                // next branch.
                this.logBox.SelectionIndent = this.logBox.SelectionIndent - 10;
            }
            else if (buttonText == Module.ResolveFormat<string>(2149291849u))
            {
                this.logBox.SelectionIndent = this.logBox.SelectionIndent + 10;
            }
            else if (buttonText == Module.ResolveFormat<string>(570849736u))
            {
                // Bullets follow the checked state of that button rather than being toggled.
                this.logBox.SelectionBullet = this.toolStripButtonAlignRight.Checked;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(this.ObjectToText(this.GetExceptionMessage(ex)), Module.ResolveFormat<string>(302345788u));
        }
    }

    private void InsertImage(object sender, EventArgs e)
    {
        OpenFileDialog dialog = new OpenFileDialog();
        try
        {
            dialog.Title = Module.ResolveCaption<string>(1002465473u);
            dialog.DefaultExt = Module.ResolveFormat<string>(628864998u);
            dialog.Filter = Module.ResolveText<string>(156906295u);
            dialog.FilterIndex = 1;
            if (this.ShowCommonDialog(dialog) == DialogResult.OK)
            {
                try
                {
                    // The using block releases the image, and with it the file, once it has been
                    // put on the clipboard.
                    using (Image image = Image.FromFile(this.GetDialogFileName(dialog)))
                    {
                        // Setting the image replaces whatever the clipboard held before.
                        Clipboard.SetImage(image);
                    }
                    DataFormats.Format format = DataFormats.GetFormat(DataFormats.Bitmap);
                    // If the box cannot accept the Bitmap format, nothing is inserted and no
                    // message is shown.
                    if (this.logBox.CanPaste(format))
                    {
                        this.logBox.Paste(format);
                    }
                }
                catch
                {
                    // Any failure to load, copy or paste the image ends up here.
                    this.ShowMessageWithButtons(Module.ResolveFormat<string>(230165554u), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
        finally
        {
            // The finally block disposes the dialog even if showing it throws.
            if (dialog != null)
            {
                this.DisposeResource(dialog);
            }
        }
    }

    private void UpdateTitleWithTime(object sender, EventArgs e)
    {
        RichTextBoxPrintCtrl.RichTextBoxPrintCtrl box = this.logBox;
        // Reassigning Text rebuilds the whole content: the old text, two line breaks, the local
        // time in the current culture's format, and a resolved suffix.
        box.Text = this.GetControlText(box) + this.GetNewLine() + this.GetNewLine() + DateTime.Now.ToString() + Module.ResolveCaption<string>(2806127393u);
    }
}
