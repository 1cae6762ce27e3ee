/*
 * Toolbar handlers that format the current selection in the rich text log box. They cover font
 * size, font face, colour, bold/italic/underline toggles, alignment, bullets and indent, image
 * insertion and appending a timestamp. Font changes read the selection's current font, build a new
 * font that alters one property, and write it back. Errors are caught and shown in a message box.
 * Dialogs are disposed in finally blocks whether or not the user confirms.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RichTextBoxPrintCtrl;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Applies the size picked from the toolbar combo box and keeps the selection's font family and
	/// style.
	/// </summary>
	private void FontSizeComboBox_SelectedIndexChanged(object sender, EventArgs e)
	{
		try
		{
			// When the selection yields no single font, nothing is changed.
			if (GetSelectionFont(logBox) != null)
			{
				Font font = GetSelectionFont(logBox);
				// The selected item is turned to text and parsed, so an item "12" gives 12f. Text
				// that does not parse throws and lands in the catch.
				float size = ParseSingle(ObjectToText(GetComboSelectedItem(ToolbarComboBox)));
				SetSelectionFont(logBox, CreateFont(GetFontFamily(font), size, GetFontStyle(font)));
			}
		}
		catch (Exception ex)
		{
			ShowMessage(ObjectToText(GetExceptionMessage(ex)), "WR Toolbox");
		}
	}

	/// <summary>
	/// Handles typed input, so it runs on every keystroke. Empty or partial text such as "" fails
	/// to parse and shows the error message.
	/// </summary>
	private void FontSizeComboBox_TextChanged(object sender, EventArgs e)
	{
		try
		{
			if (GetSelectionFont(logBox) != null)
			{
				float size = ParseSingle(GetItemText(ToolbarComboBox));
				Font font = GetSelectionFont(logBox);
				SetSelectionFont(logBox, CreateFont(GetFontFamily(font), size, GetFontStyle(font)));
			}
		}
		catch (Exception ex)
		{
			ShowMessage(ObjectToText(GetExceptionMessage(ex)), "Error using font size combobox");
		}
	}

	private void FontButton_Click(object sender, EventArgs e)
	{
		// Created before the try so the finally block can always dispose it.
		FontDialog FontDialog1 = CreateFontDialog();
		try
		{
			if (GetSelectionFont(logBox) != null)
			{
				// Preloads the dialog with the selection's font so it opens on the current
				// settings.
				SetFontDialogFont(FontDialog1, GetSelectionFont(logBox));
			}
			if (RunDialog(FontDialog1) == DialogResult.OK)
			{
				SetSelectionFont(logBox, GetFontDialogFont(FontDialog1));
			}
		}
		finally
		{
			if (FontDialog1 != null)
			{
				DisposeResource(FontDialog1);
			}
		}
	}

	private void FontColorButton_Click(object sender, EventArgs e)
	{
		try
		{
			ColorDialog ColorDialog1 = CreateColorDialog();
			try
			{
				// Seeds the dialog with the selection's colour, so cancelling leaves it unchanged.
				SetDialogColor(ColorDialog1, GetSelectionColor(logBox));
				if (RunDialog(ColorDialog1) == DialogResult.OK)
				{
					SetSelectionColor(logBox, GetDialogColor(ColorDialog1));
				}
			}
			finally
			{
				if (ColorDialog1 != null)
				{
					DisposeResource(ColorDialog1);
				}
			}
		}
		catch (Exception ex)
		{
			ShowMessage(ObjectToText(GetExceptionMessage(ex)), "Error using font color button");
		}
	}

	/// <summary>
	/// Toggles one style flag with XOR and keeps the others. For example, Bold|Italic ^ Bold gives
	/// Italic. A sender name that matches none of the checks rebuilds the font with its style
	/// unchanged.
	/// </summary>
	private void FontStyleButton_Click(object sender, EventArgs e)
	{
		try
		{
			if (GetSelectionFont(logBox) != null)
			{
				Font Font1 = GetSelectionFont(logBox);
				FontStyle FontStyle1 = GetFontStyle(GetSelectionFont(logBox));
				// The button is identified by a substring of its name. A sender that is not a
				// ToolStripButton yields a null item here.
				string name = GetItemName(sender as ToolStripButton);
				if (IndexOfText(name, "boldbutton") >= 0)
				{
					FontStyle1 = GetFontStyle(GetSelectionFont(logBox)) ^ FontStyle.Bold;
				}
				else if (IndexOfText(name, "italicbutton") >= 0)
				{
					FontStyle1 = GetFontStyle(GetSelectionFont(logBox)) ^ FontStyle.Italic;
				}
				else if (IndexOfText(name, "underlinebutton") >= 0)
				{
					FontStyle1 = GetFontStyle(GetSelectionFont(logBox)) ^ FontStyle.Underline;
				}
				SetSelectionFont(logBox, CreateFont(GetFontFamily(Font1), GetFontSize(Font1), FontStyle1));
			}
		}
		catch (Exception ex)
		{
			ShowMessage(ObjectToText(GetExceptionMessage(ex)), "WR Toolbox");
		}
	}

	/// <summary>
	/// Sets the paragraph alignment and checks exactly one of the three alignment buttons, so they
	/// act like a radio group.
	/// </summary>
	private void AlignmentButton_Click(object sender, EventArgs e)
	{
		try
		{
			string Name = GetItemName(sender as ToolStripButton);
			if (IndexOfText(Name, "leftalignbutton") >= 0)
			{
				SetSelectionAlignment(logBox, HorizontalAlignment.Left);
				SetButtonChecked(ToolbarButton8, true);
				SetButtonChecked(ToolbarButton9, false);
				SetButtonChecked(ToolbarButton10, false);
			}
			else if (IndexOfText(Name, "centeralignbutton") >= 0)
			{
				SetSelectionAlignment(logBox, HorizontalAlignment.Center);
				SetButtonChecked(ToolbarButton8, false);
				SetButtonChecked(ToolbarButton9, true);
				SetButtonChecked(ToolbarButton10, false);
			}
			else if (IndexOfText(Name, "rightalignbutton") >= 0)
			{
				SetSelectionAlignment(logBox, HorizontalAlignment.Right);
				SetButtonChecked(ToolbarButton8, false);
				SetButtonChecked(ToolbarButton9, false);
				SetButtonChecked(ToolbarButton10, true);
			}
		}
		catch (Exception ex)
		{
			ShowMessage(ObjectToText(GetExceptionMessage(ex)), "Error using alignment buttons");
		}
	}

	private void ParagraphButton_Click(object sender, EventArgs e)
	{
		try
		{
			string Name = GetItemName(sender as ToolStripButton);
			if (IndexOfText(Name, "textsizedown") >= 0)
			{
				// Turns bullets on or off to match the checked state of ToolbarButton13.
				SetSelectionBullet(logBox, IsButtonChecked(ToolbarButton13));
			}
			else if (IndexOfText(Name, "textsizeup") >= 0)
			{
				RichTextBoxPrintCtrl.RichTextBoxPrintCtrl box = logBox;
				// Shifts the indent by 10 on each click. The next branch subtracts the same
				// amount.
				SetSelectionIndent(box, GetSelectionIndent(box) + 10);
			}
			else if (IndexOfText(Name, "resettextsize") >= 0)
			{
				RichTextBoxPrintCtrl.RichTextBoxPrintCtrl box = logBox;
				SetSelectionIndent(box, GetSelectionIndent(box) - 10);
			}
		}
		catch (Exception ex)
		{
			ShowMessage(ObjectToText(GetExceptionMessage(ex)), "WR Toolbox");
		}
	}

	private void InsertImageButton_Click(object sender, EventArgs e)
	{
		OpenFileDialog OpenFileDialog1 = CreateOpenFileDialog();
		try
		{
			SetDialogTitle(OpenFileDialog1, "Open Image File");
			SetDefaultExtension(OpenFileDialog1, "bmp");
			SetFilter(OpenFileDialog1, "Image files (*.bmp;*.jpg;*.jpeg;*.gif;*.png)|*.bmp;*.jpg;*.jpeg;*.gif;*.png");
			SetFilterIndex(OpenFileDialog1, 1);
			if (RunDialog(OpenFileDialog1) == DialogResult.OK)
			{
				try
				{
					// Loads the file and places the image on the clipboard, replacing its
					// contents. It is then pasted as a bitmap only if the box accepts that format.
					// Any failure in loading or pasting reaches the catch below.
					SetClipboardData(LoadImageFromFile(GetFileName(OpenFileDialog1)));
					DataFormats.Format Format = GetClipboardFormat(DataFormats.Bitmap);
					if (CanPaste(logBox, Format))
					{
						PasteFormat(logBox, Format);
					}
					return;
				}
				catch
				{
					ShowMessage("Bitmap not found", "Error using font size combobox", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
			}
		}
		finally
		{
			if (OpenFileDialog1 != null)
			{
				DisposeResource(OpenFileDialog1);
			}
		}
	}

	private void InsertDateButton_Click(object sender, EventArgs e)
	{
		RichTextBoxPrintCtrl.RichTextBoxPrintCtrl richTextBoxPrintCtrl = logBox;
		// Rebuilds the whole text as the old text, two newlines, and the current date and time
		// formatted for the current culture.
		richTextBoxPrintCtrl.Text = GetControlText(richTextBoxPrintCtrl) + GetNewLine() + GetNewLine() + DateTime.Now.ToString() + "\r\n";
	}
}
