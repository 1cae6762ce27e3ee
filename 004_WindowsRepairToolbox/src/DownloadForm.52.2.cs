using System;
using System.Drawing;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private RichTextBoxPrintCtrl.RichTextBoxPrintCtrl logBox;

    private ToolStripComboBox fontSizeBox;

    private ToolStripButton alignLeftButton;

    private ToolStripButton alignCenterButton;

    private ToolStripButton alignRightButton;

    private ToolStripButton bulletButton;

    private void ApplySelectedFontSize(object sender, EventArgs e)
    {
        try
        {
            // SelectionFont is null when the selection mixes fonts, so a size change is skipped
            // for mixed selections.
            if (GetSelectionFont(logBox) != null)
            {
                Font font = GetSelectionFont(logBox);
                // A non-numeric entry makes the conversion throw; the catch below reports it.
                float size = ToSingle(ObjectToString(GetComboSelectedItem(fontSizeBox)));
                SetSelectionFont(logBox, CreateFont(GetFontFamily(font), size, GetFontStyle(font)));
            }
        }
        catch (Exception ex)
        {
            ShowMessageBoxSimple(ObjectToString(GetExceptionMessage(ex)), Module.bn<string>(2271122967u));
        }
    }

    private void ApplyFontSizeText(object sender, EventArgs e)
    {
        try
        {
            if (GetSelectionFont(logBox) != null)
            {
                Font font = GetSelectionFont(logBox);
                // This path reads the typed text rather than a list item, so free-form sizes reach
                // the same conversion and the same catch.
                float size = ToSingle(GetToolStripItemText(fontSizeBox));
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
        FontDialog fontDialog = CreateFontDialog();
        try
        {
            // For a mixed selection the dialog opens with its default font instead.
            if (GetSelectionFont(logBox) != null)
            {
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
                // The dialog starts from the selection's colour, so Cancel leaves it unchanged.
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
                // The action comes from a substring of the button's name, and the first match
                // wins, so the names must not share these markers.
                string text = GetToolStripItemName(sender as ToolStripButton);
                FontStyle fontStyle;
                if (IndexOfString(text, Module.bq<string>(100210081u)) >= 0)
                {
                    // XOR flips only this flag and keeps the rest, so Bold|Italic becomes Italic
                    // and Italic becomes Bold|Italic; a second click undoes the first.
                    fontStyle = GetFontStyle(GetSelectionFont(logBox)) ^ FontStyle.Bold;
                }
                else if (IndexOfString(text, Module.bo<string>(527430165u)) >= 0)
                {
                    fontStyle = GetFontStyle(GetSelectionFont(logBox)) ^ FontStyle.Italic;
                }
                else if (IndexOfString(text, Module.bn<string>(4253477840u)) >= 0)
                {
                    fontStyle = GetFontStyle(GetSelectionFont(logBox)) ^ FontStyle.Underline;
                }
                else
                {
                    // An unmatched name keeps the style, but the font is still rebuilt and
                    // re-applied.
                    fontStyle = GetFontStyle(GetSelectionFont(logBox));
                }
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
            string text = GetToolStripItemName(sender as ToolStripButton);
            // Exactly one alignment button stays checked; a name with no match changes neither the
            // text nor the buttons.
            if (IndexOfString(text, Module.bp<string>(3346358031u)) >= 0)
            {
                SetSelectionAlignment(logBox, HorizontalAlignment.Left);
                SetToolStripButtonChecked(alignLeftButton, true);
                SetToolStripButtonChecked(alignCenterButton, false);
                SetToolStripButtonChecked(alignRightButton, false);
            }
            else if (IndexOfString(text, Module.bn<string>(3098448930u)) >= 0)
            {
                SetSelectionAlignment(logBox, HorizontalAlignment.Center);
                SetToolStripButtonChecked(alignLeftButton, false);
                SetToolStripButtonChecked(alignCenterButton, true);
                SetToolStripButtonChecked(alignRightButton, false);
            }
            else if (IndexOfString(text, Module.br<string>(475286047u)) >= 0)
            {
                SetSelectionAlignment(logBox, HorizontalAlignment.Right);
                SetToolStripButtonChecked(alignLeftButton, false);
                SetToolStripButtonChecked(alignCenterButton, false);
                SetToolStripButtonChecked(alignRightButton, true);
            }
        }
        catch (Exception ex)
        {
            ShowMessageBoxSimple(ObjectToString(GetExceptionMessage(ex)), Module.bq<string>(541696199u));
        }
    }

    private void AdjustZoom(object sender, EventArgs e)
    {
        try
        {
            string text = GetToolStripItemName(sender as ToolStripButton);
            if (IndexOfString(text, Module.bp<string>(2862566999u)) >= 0)
            {
                // Bullets follow the button's checked state, not the paragraph's current state.
                SetSelectionBullet(logBox, IsToolStripButtonChecked(bulletButton));
            }
            else if (IndexOfString(text, Module.bo<string>(2524522143u)) >= 0)
            {
                RichTextBoxPrintCtrl.RichTextBoxPrintCtrl box = logBox;
                // Each click shifts the indent by 10 pixels.
                SetSelectionIndent(box, GetSelectionIndent(box) + 10);
            }
            else if (IndexOfString(text, Module.br<string>(1044504596u)) >= 0)
            {
                RichTextBoxPrintCtrl.RichTextBoxPrintCtrl box = logBox;
                SetSelectionIndent(box, GetSelectionIndent(box) - 10);
            }
        }
        catch (Exception ex)
        {
            ShowMessageBoxSimple(ObjectToString(GetExceptionMessage(ex)), Module.bn<string>(2271122967u));
        }
    }

    private void InsertImage(object sender, EventArgs e)
    {
        OpenFileDialog openFileDialog = CreateOpenFileDialog();
        try
        {
            SetDialogTitle(openFileDialog, Module.br<string>(2650898075u));
            SetDialogDefaultExt(openFileDialog, Module.bp<string>(1803613173u));
            SetDialogFilter(openFileDialog, Module.bo<string>(2857370806u));
            // The filter index is one-based, so 1 selects the first filter.
            SetFilterIndex(openFileDialog, 1);
            if (ShowDialogOf(openFileDialog) == DialogResult.OK)
            {
                try
                {
                    // The picture reaches the box through the clipboard, so whatever the clipboard
                    // held before is replaced.
                    SetClipboardData(LoadImageFromFile(GetDialogFileName(openFileDialog)));
                    DataFormats.Format format = GetDataFormat(DataFormats.Bitmap);
                    // Nothing is pasted when the box rejects bitmaps, and the user is not told.
                    if (CanPasteFormat(logBox, format))
                    {
                        PasteFormat(logBox, format);
                    }
                }
                catch
                {
                    ShowMessageBox(Module.bq<string>(3905560956u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
        finally
        {
            if (openFileDialog != null)
            {
                DisposeObject(openFileDialog);
            }
        }
    }

    private void UpdateTitle(object sender, EventArgs e)
    {
        RichTextBoxPrintCtrl.RichTextBoxPrintCtrl box = logBox;
        // Text is replaced as a whole, so two new lines leave one blank line before the date.
        box.Text = GetControlText(box) + GetNewLine() + GetNewLine() + DateTime.Now.ToString() + Module.br<string>(542794159u);
    }
}
