/*
 * Handlers for the notes editor toolbar that change the font, colour, style, alignment, bullets
 * and indent of the current selection in logBox. Each handler reads the selection's current state
 * and writes a new value back. A size change keeps the family and style, and a style change keeps
 * the family and size. The style, alignment and bullet/indent handlers are each shared by several
 * buttons and tell them apart by searching the sender's name for fragments, with the first match
 * winning. Most handlers show any exception in a message box; the font dialog handler only
 * disposes its dialog and lets errors propagate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    // The editor toolbar of the notes (logBox), which series 4 lost but for its last two handlers
    // (DownloadForm.NotesImageAndTitle.cs OpenFileButtonClick and InsertTimestamp, where this file had InsertImage and
    // UpdateTitle): its font-size box and buttons are DownloadForm.FieldsAndSetup.cs's ZoomToolComboBox, AlignLeftToolButton,
    // AlignCenterToolButton, AlignRightToolButton and BulletToolButton.

    private void ApplySelectedFontSize(object sender, EventArgs e)
    {
        try
        {
            // With no single selection font there is no family or style to copy, so the size
            // change is skipped.
            if (GetSelectionFont(logBox) != null)
            {
                Font font = GetSelectionFont(logBox);
                // Reads the chosen list item, e.g. "12" becomes 12f and is applied with the old
                // family and style; text that does not convert throws and ends in the message box
                // below.
                float size = ToSingle(ObjectToString(GetComboSelectedItem(ZoomToolComboBox)));
                SetSelectionFont(logBox, CreateFont(GetFontFamily(font), size, GetFontStyle(font)));
            }
        }
        catch (Exception ex)
        {
            ShowMessageBoxSimple(ObjectToString(GetExceptionMessage(ex)), Module.bn<string>(2271122967u));
        }
    }

    /// <summary>
    /// Same as ApplySelectedFontSize, but takes the combo box's typed text, so a value not in the
    /// list, such as 14.5, can be applied.
    /// </summary>
    private void ApplyFontSizeText(object sender, EventArgs e)
    {
        try
        {
            if (GetSelectionFont(logBox) != null)
            {
                Font font = GetSelectionFont(logBox);
                float size = ToSingle(GetToolStripItemText(ZoomToolComboBox));
                SetSelectionFont(logBox, CreateFont(GetFontFamily(font), size, GetFontStyle(font)));
            }
        }
        catch (Exception ex)
        {
            ShowMessageBoxSimple(ObjectToString(GetExceptionMessage(ex)), Module.bp<string>(2809121160u));
        }
    }

    private void ShowFontDialog(object sender, EventArgs e)
    {
        // The dialog is created before the try so the finally can always dispose it; this handler
        // has no catch.
        FontDialog fontDialog = CreateFontDialog();
        try
        {
            if (GetSelectionFont(logBox) != null)
            {
                // The dialog opens on the selection's font only when there is one; otherwise it
                // keeps its default.
                SetFontDialogFont(fontDialog, GetSelectionFont(logBox));
            }
            if (ShowDialogOf(fontDialog) == DialogResult.OK)
            {
                SetSelectionFont(logBox, GetFontDialogFont(fontDialog));
            }
        }
        finally
        {
            if (fontDialog != null)
            {
                DisposeObject(fontDialog);
            }
        }
    }

    private void ShowColorDialog(object sender, EventArgs e)
    {
        try
        {
            ColorDialog colorDialog = CreateColorDialog();
            try
            {
                // The dialog is preloaded with the selection colour, so cancelling leaves the text
                // unchanged.
                SetColorDialogColor(colorDialog, GetSelectionColor(logBox));
                if (ShowDialogOf(colorDialog) == DialogResult.OK)
                {
                    SetSelectionColor(logBox, GetColorDialogColor(colorDialog));
                }
            }
            finally
            {
                if (colorDialog != null)
                {
                    DisposeObject(colorDialog);
                }
            }
        }
        catch (Exception ex)
        {
            ShowMessageBoxSimple(ObjectToString(GetExceptionMessage(ex)), Module.bo<string>(2356787221u));
        }
    }

    private void ToggleFontStyle(object sender, EventArgs e)
    {
        try
        {
            if (GetSelectionFont(logBox) != null)
            {
                Font font = GetSelectionFont(logBox);
                string buttonName = GetToolStripItemName(sender as ToolStripButton);
                FontStyle fontStyle;
                // XOR flips one style bit and keeps the others: Bold|Italic with the bold-matching
                // button gives Italic, and a second click restores Bold|Italic.
                if (IndexOfString(buttonName, Module.bq<string>(100210081u)) >= 0)
                {
                    fontStyle = GetFontStyle(GetSelectionFont(logBox)) ^ FontStyle.Bold;
                }
                else if (IndexOfString(buttonName, Module.bo<string>(527430165u)) >= 0)
                {
                    fontStyle = GetFontStyle(GetSelectionFont(logBox)) ^ FontStyle.Italic;
                }
                else if (IndexOfString(buttonName, Module.bn<string>(4253477840u)) >= 0)
                {
                    fontStyle = GetFontStyle(GetSelectionFont(logBox)) ^ FontStyle.Underline;
                }
                else
                {
                    // An unmatched button name rebuilds the same font, so the selection keeps its
                    // look.
                    fontStyle = GetFontStyle(GetSelectionFont(logBox));
                }
                // Family and size come from the font read at the start, so only the style changes.
                SetSelectionFont(logBox, CreateFont(GetFontFamily(font), GetFontSize(font), fontStyle));
            }
        }
        catch (Exception ex)
        {
            ShowMessageBoxSimple(ObjectToString(GetExceptionMessage(ex)), Module.br<string>(3418093859u));
        }
    }

    private void SetAlignment(object sender, EventArgs e)
    {
        try
        {
            string buttonName = GetToolStripItemName(sender as ToolStripButton);
            // Exactly one alignment button stays checked; a name with no match changes neither the
            // buttonName nor the buttons.
            if (IndexOfString(buttonName, Module.bp<string>(3346358031u)) >= 0)
            {
                SetSelectionAlignment(logBox, HorizontalAlignment.Left);
                SetToolStripButtonChecked(AlignLeftToolButton, true);
                SetToolStripButtonChecked(AlignCenterToolButton, false);
                SetToolStripButtonChecked(AlignRightToolButton, false);
            }
            else if (IndexOfString(buttonName, Module.bn<string>(3098448930u)) >= 0)
            {
                SetSelectionAlignment(logBox, HorizontalAlignment.Center);
                SetToolStripButtonChecked(AlignLeftToolButton, false);
                SetToolStripButtonChecked(AlignCenterToolButton, true);
                SetToolStripButtonChecked(AlignRightToolButton, false);
            }
            else if (IndexOfString(buttonName, Module.br<string>(475286047u)) >= 0)
            {
                SetSelectionAlignment(logBox, HorizontalAlignment.Right);
                SetToolStripButtonChecked(AlignLeftToolButton, false);
                SetToolStripButtonChecked(AlignCenterToolButton, false);
                SetToolStripButtonChecked(AlignRightToolButton, true);
            }
        }
        catch (Exception ex)
        {
            ShowMessageBoxSimple(ObjectToString(GetExceptionMessage(ex)), Module.bq<string>(541696199u));
        }
    }

    private void SetBulletOrIndent(object sender, EventArgs e)
    {
        try
        {
            string buttonName = GetToolStripItemName(sender as ToolStripButton);
            if (IndexOfString(buttonName, Module.bp<string>(2862566999u)) >= 0)
            {
                // The bullet follows the button's checked state read at click time, not the
                // selection's current bullet state.
                SetSelectionBullet(logBox, IsToolStripButtonChecked(BulletToolButton));
            }
            else if (IndexOfString(buttonName, Module.bo<string>(2524522143u)) >= 0)
            {
                RichTextBoxPrintCtrl.RichTextBoxPrintCtrl box = logBox;
                // Each click adds 10 to the current indent, e.g. 20 becomes 30.
                SetSelectionIndent(box, GetSelectionIndent(box) + 10);
            }
            else if (IndexOfString(buttonName, Module.br<string>(1044504596u)) >= 0)
            {
                RichTextBoxPrintCtrl.RichTextBoxPrintCtrl box = logBox;
                // Each click subtracts 10, e.g. 20 becomes 10.
                SetSelectionIndent(box, GetSelectionIndent(box) - 10);
            }
        }
        catch (Exception ex)
        {
            ShowMessageBoxSimple(ObjectToString(GetExceptionMessage(ex)), Module.bn<string>(2271122967u));
        }
    }
}
