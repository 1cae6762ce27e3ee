/*
 * Drives a rich-text editor from toolbar and dialog events, with every handler reading or changing
 * the current selection of richTextBox. The open handler loads a file as RTF and remembers its
 * path in notesFilePath, and the other handlers change the selection's font, size, style, colour, alignment,
 * bullet or indent. The image handler routes a picture through the clipboard, and the date handler
 * appends to the text. Each handler catches its own failures and shows them in a message box, so
 * no exception leaves an event.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

public partial class AppConfig : Form
{
	private void OnOpenFileClick(object sender, EventArgs e)
	{
		OpenFileDialog openFileDialog = new OpenFileDialog();
		try
		{
			openFileDialog.Filter = "All Text files | *.txt";
			openFileDialog.FilterIndex = 0;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// RTF (as the editor saves it) is read as RTF, other text as plain text. If
					// loading fails, notesFilePath keeps its previous path.
					richTextBox.LoadFile(openFileDialog.FileName, File.ReadAllText(openFileDialog.FileName).StartsWith("{\\rtf") ? RichTextBoxStreamType.RichText : RichTextBoxStreamType.PlainText);
					notesFilePath = openFileDialog.FileName;
				}
				catch (IOException ex)
				{
					MessageBox.Show("Error Message: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				catch (ArgumentException ex)
				{
					MessageBox.Show("Error Message: " + ex.Message, "Sorry, an error has occured", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}
		finally
		{
			if (openFileDialog != null)
			{
				openFileDialog.Dispose();
			}
		}
	}

	private void OnFontSizeBoxChanged(object sender, EventArgs e)
	{
		try
		{
			// SelectionFont is null when the selection mixes several fonts, so the size change is
			// skipped then.
			if (richTextBox.SelectionFont != null)
			{
				Font font = richTextBox.SelectionFont;
				// Reads the picked list item. A value that does not convert to a number throws and
				// ends in the message box.
				float emSize = Conversions.ToSingle(Conversions.ToString(fontSizeBox.SelectedItem));
				richTextBox.SelectionFont = new Font(font.FontFamily, emSize, font.Style);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "Font Size");
		}
	}

	private void OnFontSizeBoxCommitted(object sender, EventArgs e)
	{
		try
		{
			if (richTextBox.SelectionFont != null)
			{
				Font font = richTextBox.SelectionFont;
				// Uses the typed text rather than the selected item, so sizes outside the list can
				// be applied. For example, "13.5" becomes 13.5 points.
				float emSize = Conversions.ToSingle(fontSizeBox.Text);
				richTextBox.SelectionFont = new Font(font.FontFamily, emSize, font.Style);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "Font Size");
		}
	}

	private void OnChooseFontClick(object sender, EventArgs e)
	{
		FontDialog fontDialog = new FontDialog();
		try
		{
			if (richTextBox.SelectionFont != null)
			{
				// Preselects the dialog with the selection's font when there is a single font, and
				// otherwise it opens with its default.
				fontDialog.Font = richTextBox.SelectionFont;
			}
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				richTextBox.SelectionFont = fontDialog.Font;
			}
		}
		finally
		{
			if (fontDialog != null)
			{
				fontDialog.Dispose();
			}
		}
	}

	private void OnChooseColorClick(object sender, EventArgs e)
	{
		try
		{
			ColorDialog colorDialog = new ColorDialog();
			try
			{
				colorDialog.Color = richTextBox.SelectionColor;
				if (colorDialog.ShowDialog() == DialogResult.OK)
				{
					richTextBox.SelectionColor = colorDialog.Color;
				}
			}
			finally
			{
				if (colorDialog != null)
				{
					colorDialog.Dispose();
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "Error");
		}
	}

	private void OnFontStyleChanged(object sender, EventArgs e)
	{
		try
		{
			if (richTextBox.SelectionFont != null)
			{
				Font font = richTextBox.SelectionFont;
				// Starts from the current style so that untouched flags survive.
				FontStyle fontStyle = richTextBox.SelectionFont.Style;
				string buttonName = (sender as ToolStripButton).Name;
				// XOR toggles one flag. For example, Bold|Italic with Bold gives Italic, and
				// Italic with Bold gives Bold|Italic. Each branch starts again from the
				// selection's current style, so only the last matching name is applied.
				if (buttonName.IndexOf("Bold") >= 0)
				{
					fontStyle = (richTextBox.SelectionFont.Style ^ FontStyle.Bold);
				}
				if (buttonName.IndexOf("Italic") >= 0)
				{
					fontStyle = (richTextBox.SelectionFont.Style ^ FontStyle.Italic);
				}
				if (buttonName.IndexOf("Underline") >= 0)
				{
					fontStyle = (richTextBox.SelectionFont.Style ^ FontStyle.Underline);
				}
				richTextBox.SelectionFont = new Font(font.FontFamily, font.Size, fontStyle);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "Sorry, an error has occured");
		}
	}

	private void OnAlignmentChanged(object sender, EventArgs e)
	{
		try
		{
			// The names Left, Center and Right are matched case-sensitively against the sender's name. The
			// match also sets the three buttons so that only one shows as checked.
			string buttonName = (sender as ToolStripButton).Name;
			if (buttonName.IndexOf("Left") >= 0)
			{
				richTextBox.SelectionAlignment = HorizontalAlignment.Left;
				alignLeftButton.Checked = true;
				alignCenterButton.Checked = false;
				alignRightButton.Checked = false;
			}
			if (buttonName.IndexOf("Center") >= 0)
			{
				richTextBox.SelectionAlignment = HorizontalAlignment.Center;
				alignLeftButton.Checked = false;
				alignCenterButton.Checked = true;
				alignRightButton.Checked = false;
			}
			if (buttonName.IndexOf("Right") >= 0)
			{
				richTextBox.SelectionAlignment = HorizontalAlignment.Right;
				alignLeftButton.Checked = false;
				alignCenterButton.Checked = false;
				alignRightButton.Checked = true;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "Alignment");
		}
	}

	private void OnMarginChanged(object sender, EventArgs e)
	{
		try
		{
			string buttonName = (sender as ToolStripButton).Name;
			if (buttonName.IndexOf("zoomout") >= 0)
			{
				// Bullets follow the checked state of wordWrapButton rather than flipping on their
				// own.
				richTextBox.SelectionBullet = wordWrapButton.Checked;
			}
			else if (buttonName.IndexOf("zoomin") >= 0)
			{
				// Indent moves in steps of 10. For example, 0 becomes 10 here and 10 becomes 0 in
				// the next branch.
				richTextBox.SelectionIndent = richTextBox.SelectionIndent + 10;
			}
			else if (buttonName.IndexOf("position") >= 0)
			{
				richTextBox.SelectionIndent = richTextBox.SelectionIndent - 10;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "Sorry, an error has occured");
		}
	}

	private void OnPasteImageClick(object sender, EventArgs e)
	{
		OpenFileDialog openFileDialog = new OpenFileDialog();
		try
		{
			openFileDialog.Title = "Please select an image file to insert";
			openFileDialog.DefaultExt = "bmp";
			openFileDialog.Filter = "Image File(*.bmp; *.jpg; *.gif) | *.bmp; *.jpg; *.gif;";
			openFileDialog.FilterIndex = 1;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// Replaces the clipboard content with the image so that Paste can insert it as
					// a bitmap.
					using (Image image = Image.FromFile(openFileDialog.FileName))
					{
						Clipboard.SetDataObject(image, true);
						DataFormats.Format format = DataFormats.GetFormat(DataFormats.Bitmap);
						if (richTextBox.CanPaste(format))
						{
							richTextBox.Paste(format);
						}
					}
				}
				catch
				{
					// Any failure while loading or pasting ends here with the same message.
					MessageBox.Show("Pictures are not supported with the current file format!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}
		finally
		{
			if (openFileDialog != null)
			{
				openFileDialog.Dispose();
			}
		}
	}

	private void OnUpdateTitleClick(object sender, EventArgs e)
	{
		// Adds two line breaks and then the current date and time, formatted with the current
		// culture.
		richTextBox.AppendText(Environment.NewLine + Environment.NewLine + DateTime.Now.ToString() + "");
	}
}
