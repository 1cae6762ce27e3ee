/*
 * Event handlers for a rich-text editor built around logBox. File dialogs load and save its
 * content as RTF, while toolbar buttons and dialogs change the font, size, style, colour,
 * alignment, bullets and indent of the current selection; other handlers insert a picture or
 * append a timestamp. The handlers share currentFilePath, which Open and Save As set only after a
 * successful load or save, and which the quick-save handler reads to decide whether to write in
 * place or hand the request to PrintZoomToolButton. The style, alignment and indent handlers tell
 * their buttons apart by substrings of the sender's Name, so each button name must contain the
 * matching key constant.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    #region TextEditor
    //======================
    // Save As
    private void OnSaveClicked(object sender, EventArgs e)
    {
        // Show the dialog and get result.
        using (
            SaveFileDialog saveFileDialog1 = new SaveFileDialog() { Filter = Rtf })
        {
            saveFileDialog1.FilterIndex = 0;
            saveFileDialog1.OverwritePrompt = true;
            // Cancelling does nothing, and the using block disposes the dialog either way.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Then write the RichTextBox content to the file
                    logBox.SaveFile(saveFileDialog1.FileName, RichTextBoxStreamType.RichText);
                    // The path is recorded only after SaveFile returns, so a failed save keeps the
                    // previous path and later quick saves still target the old file.
                    currentFilePath = saveFileDialog1.FileName;
                    return;
                }
                catch (IOException ex)
                {
                    // An IOException, such as a locked target, is reported with its text, and the
                    // editor keeps its content unchanged.
                    MessageBox.Show(Error451 + ex.Message.ToString(), Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (ArgumentException ex)
                {
                    MessageBox.Show(Current_File_Null + ex.Message.ToString(), ErrorMalware, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

            }
        }
    }
    //======================
    // Save Rich Text 
    private void OnReloadClicked(object sender, EventArgs e)
    {
        // An empty path means nothing has been opened or saved yet, so the request is passed on by
        // raising PrintZoomToolButton's Click instead of writing anywhere.
        if (currentFilePath == "")
        {
            PrintZoomToolButton.PerformClick();
            return;
        }
        else if (!File.Exists(currentFilePath) || !new FileInfo(currentFilePath).IsReadOnly)
        {
            // If case file currently opened, save into respective file
            try
            {
                // The save goes ahead when the file is missing or is not read-only: a deleted file
                // is recreated at the same path, while an existing read-only file falls to the
                // error branch below.
                AutoSaveState state = new AutoSaveState();
                state.Host = this;
                // If SaveFile throws, the catch runs before BatteryLabel is shown or any timer is
                // made, so the label appears only after a successful write.
                logBox.SaveFile(currentFilePath, RichTextBoxStreamType.RichText);
                BatteryLabel.Visible = true;
                // A new Windows Forms timer is created on each save; with Interval 2000 its Tick,
                // routed to state.OnHideTimerTick, first fires about two seconds later on the UI
                // thread, and state carries this form in Host.
                state.HideTimer = new Timer();
                state.HideTimer.Interval = 2000;
                state.HideTimer.Tick += new EventHandler(state.OnHideTimerTick);
                state.HideTimer.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(Error451 + ex.Message.ToString());
            }

        }
        else
        {
            // Reached only when the file exists and is read-only; the message shows the path
            // rather than an exception.
            MessageBox.Show(Error451 + currentFilePath, Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    //======================
    // Open
    private void OnOpenClicked(object sender, EventArgs e)
    {
        // Show the dialog and get result.
        using (OpenFileDialog openDlg = new OpenFileDialog() { Filter = Rtf }) {
             openDlg.FilterIndex = 0;
            if (openDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // LoadFile replaces the whole content, and a file that is not valid RTF raises
                    // ArgumentException, which goes to the second catch.
                    logBox.LoadFile(openDlg.FileName, RichTextBoxStreamType.RichText);
                    // As with Save As, the path changes only after a successful load.
                    currentFilePath = openDlg.FileName;
                }
                catch (IOException exp)
                {
                    MessageBox.Show(ErrorFileOpen + exp.Message.ToString(), ErrorMalware, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (ArgumentException ex)
                {
                    MessageBox.Show(Current_File_Null + ex.Message.ToString(), Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
    //======================
    // Font Rich Text
    private void ApplyFontSizeFromText(object sender, EventArgs e)
    {
        // SelectionFont is null when the selection mixes several fonts, so in that case the size
        // change is skipped silently.
        if (logBox.SelectionFont != null)
        {
            try
            {
                Font NewFontSize = logBox.SelectionFont;
                // The selected item is turned into text and parsed with the current culture; for
                // an item "12", the selection gets the same family and style at 12 points. A null
                // item becomes an empty string, which fails to parse and is reported.
                float Newinput = float.Parse(Convert.ToString(fontSizeBox.SelectedItem));
                logBox.SelectionFont = new Font(NewFontSize.FontFamily, Newinput, NewFontSize.Style);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), task14);
                return;
            }
        }
    }
    //======================
    // Font Rich Text 1
    private void ApplyFontSizeFromSelection(object sender, EventArgs e)
    {

        if (logBox.SelectionFont != null)
        {
            try
            {
                // Get font of selection
                Font NewFontSize = logBox.SelectionFont;
                // This reads the typed text instead of the selected item, so non-numeric input, or
                // a size of zero or less, which the Font constructor rejects, throws and is
                // reported.
                float Newinput = float.Parse(fontSizeBox.Text);
                // Change font to new font with size
                logBox.SelectionFont = new Font(NewFontSize.FontFamily, Newinput, NewFontSize.Style);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), ErrorMalware);
                return;
            }
        }
    }
    //======================
    // Rich Text Popup
    private void OnChooseFontClicked(object sender, EventArgs e)
    {
        // The dialog starts on the selection's font when the selection has a single font;
        // otherwise it shows its default.
        using (FontDialog fontDlg = new FontDialog())
        {
            // Check whether a font has been selected
            if (logBox.SelectionFont != null)
            {
                // Set dialog to selected font
                fontDlg.Font = logBox.SelectionFont;
            }
            // Cancelling leaves the selection unchanged.
            if (fontDlg.ShowDialog() == DialogResult.OK)
            {
                // set the RichText to new selected font.
                logBox.SelectionFont = fontDlg.Font;
            }
        }
    }
    //======================
    // Rich Text Popup 1
    private void OnChooseColorClicked(object sender, EventArgs e)
    {
        try
        {
            using (ColorDialog colorDlg = new ColorDialog())
            {
                // Set color to current color
                colorDlg.Color = logBox.SelectionColor;
                if (colorDlg.ShowDialog() == DialogResult.OK)
                {
                    // Apply new color selected to RichText
                    logBox.SelectionColor = colorDlg.Color;
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message.ToString(), task11);
        }
    }
    //======================
    // Tool Bar Rich Text
    private void OnStyleButtonClicked(object sender, EventArgs e)
    {
        try
        {
            if (logBox.SelectionFont != null)
            {
                Font ExFont = logBox.SelectionFont;
                FontStyle FStyle = logBox.SelectionFont.Style;
                // A sender that is not a ToolStripButton makes this a null access, which the outer
                // catch reports.
                string FSB = (sender as ToolStripButton).Name;
                // Keys are checked in the order bold, italic, underline, and only the first match
                // is toggled. XOR flips one flag and keeps the rest: Bold|Italic ^ Bold gives
                // Italic, and Italic ^ Bold gives Bold|Italic. If no key matches, FStyle keeps the
                // current style.
                if (FSB.IndexOf(BoldKey) >= 0)
                {
                    // If bold button clicked bold is toggled on the selection font
                    FStyle = logBox.SelectionFont.Style ^ FontStyle.Bold;
                }
                else if (FSB.IndexOf(ItalicKey) >= 0)
                {
                    // If italics button clicked italics is toggled on the selection font
                    FStyle = logBox.SelectionFont.Style ^ FontStyle.Italic;
                }
                else if (FSB.IndexOf(UnderlineKey) >= 0)
                {
                    // If underline button clicked underline is toggled on the selection font
                    FStyle = logBox.SelectionFont.Style ^ FontStyle.Underline;
                }
                // A new Font is built because a Font's properties cannot be changed; family and
                // size carry over from the old one.
                logBox.SelectionFont = new Font(ExFont.FontFamily, ExFont.Size, FStyle);
            }
        }

        catch (Exception ex)
        {
            MessageBox.Show(ex.Message.ToString(), task14);
        }
    }
    //======================
    // Click Alignment for Rich Text
    private void OnAlignClicked(object sender, EventArgs e)
    {
        try
        {
            string text = (sender as ToolStripButton).Name;
            // PrintPasteToolButton, PrintCutToolButton and PrintUndoToolButton stand for left,
            // centre and right here, and each branch sets all three so they stay mutually
            // exclusive. A name with none of the keys changes nothing.
            if (text.IndexOf(LeftKey) >= 0)
            {
                // Left alignment button selected, only that button stays checked
                logBox.SelectionAlignment = HorizontalAlignment.Left;
                PrintPasteToolButton.Checked = true;
                PrintCutToolButton.Checked = false;
                PrintUndoToolButton.Checked = false;

            }
            else if (text.IndexOf(CenterKey) >= 0)
            {

                logBox.SelectionAlignment = HorizontalAlignment.Center;
                PrintPasteToolButton.Checked = false;
                PrintCutToolButton.Checked = true;
                PrintUndoToolButton.Checked = false;

            }
            else if (text.IndexOf(RightKey) >= 0)
            {
                logBox.SelectionAlignment = HorizontalAlignment.Right;
                PrintPasteToolButton.Checked = false;
                PrintCutToolButton.Checked = false;
                PrintUndoToolButton.Checked = true;

            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message.ToString(), task11);
        }


    }
    //======================
    // Click Bullet and Indentation for Rich Text
    private void OnZoomClicked(object sender, EventArgs e)
    {
        try
        {
            // Get the name of the clicked button.
            var sel = (sender as ToolStripButton).Name;
            // Because matching uses IndexOf, a name containing several keys takes the first branch
            // in the order bullet, increase, decrease. Indent steps are 10 pixels, so an indent of
            // 20 becomes 30 or 10.
            if (sel.IndexOf(BulletKey) >= 0)
            {
                // The bullet follows PrintNewToolButton's checked state rather than flipping the
                // selection's current bullet.
                logBox.SelectionBullet = PrintNewToolButton.Checked;
            }
            else if (sel.IndexOf(IncreaseKey) >= 0)
            {
                // Increase by 10
                logBox.SelectionIndent = logBox.SelectionIndent + 10;
            }
            else if (sel.IndexOf(DecreaseKey) >= 0)
            {
                // Decrease by 10
                logBox.SelectionIndent = logBox.SelectionIndent - 10;
            }

        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message.ToString(), task11);
        }

    }
    //======================
    // Click Attachment for Rich Text
    private void OnInsertPictureClicked(object sender, EventArgs e)
    {
        DataFormats.Format myFormat;
        using (
            OpenFileDialog OpenPng = new OpenFileDialog()
            )
        {
            OpenPng.Title = task18;
            OpenPng.DefaultExt = PictureExtension;
            OpenPng.Filter = Graphics;
            OpenPng.FilterIndex = 1;
            if (OpenPng.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Image.FromFile throws for a missing or undecodable file, and the bare catch
                    // turns any failure in this block into the task19 message.
                    using (Image DgImage = Image.FromFile(OpenPng.FileName))
                    {
                        // Put the image on the clipboard
                        Clipboard.SetDataObject(DgImage, true);
                        // Set myFormat to bitmap image
                        myFormat = DataFormats.GetFormat(DataFormats.Bitmap);
                        // The image reaches the box through the clipboard, so the user's previous
                        // clipboard contents are replaced; passing true keeps the data there after
                        // the image is disposed. If the box cannot paste bitmaps, nothing is
                        // inserted and no message appears.
                        if (logBox.CanPaste(myFormat))
                            logBox.Paste(myFormat);
                    }
                    return;
                }
                catch
                {
                    MessageBox.Show(task19, task11, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

        }

    }
    //======================
    // Append TimeDate
    private void UpdateWindowTitle(object sender, EventArgs e)
    {
        // The text goes at the end whatever the caret position: a blank line, then the local date
        // and time in the current culture's default format, followed by TimeDate.
        logBox.AppendText(Environment.NewLine + Environment.NewLine + DateTime.Now.ToString() + TimeDate);
    }

    #endregion
}
