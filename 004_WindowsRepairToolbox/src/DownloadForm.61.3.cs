/*
 * Rich-text editing handlers for the form's logBox control, each wired as a standard event
 * handler. OpenDocument loads an RTF file into logBox and records its path in documentPath. The
 * font, colour, style, alignment, indent and bullet handlers act only on the current selection of
 * logBox. InsertImage and InsertTimestamp add content at the caret or the end. Most handlers catch
 * exceptions and report them in a message box, so a bad input leaves the text unchanged rather
 * than closing the form.
 */
using AForge.Video;
using AForge.Video.DirectShow;
using BCrypt.Net;
using Ionic.Zip;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using OpenHardwareMonitor.Hardware;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Xml.Serialization;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Shows a file dialog and loads the chosen file as rich text into logBox. documentPath is
	/// assigned only after LoadFile returns, so a failed load keeps the previous path. I/O and
	/// argument errors are reported in a message box, and the dialog is disposed in every case.
	/// </summary>
	private void OpenDocument(object sender, EventArgs e)
	{
		OpenFileDialog openFileDialog = new OpenFileDialog();
		try
		{
			openFileDialog.Title = Module.br<string>(2269924215u);
			openFileDialog.FilterIndex = 0;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					this.logBox.LoadFile(openFileDialog.FileName, RichTextBoxStreamType.RichText);
					this.documentPath = openFileDialog.FileName.ToString();
				}
				catch (IOException ex)
				{
					MessageBox.Show(string.Format(Module.br<string>(1658757861u), ex.Message), Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				catch (ArgumentException ex)
				{
					MessageBox.Show(string.Format(Module.br<string>(1658757861u), ex.Message), Module.bn<string>(4292215679u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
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

	/// <summary>
	/// Resizes the selected text to the number typed in fontSizeBox, keeping the selection's family
	/// and style; for example, "12" becomes 12f.
	/// </summary>
	private void ApplyFontSize(object sender, EventArgs e)
	{
		try
		{
			// SelectionFont is null when the selection mixes fonts, so a mixed selection is left
			// unchanged.
			if (this.logBox.SelectionFont != null)
			{
				Font selectionFont = this.logBox.SelectionFont;
				float size = (float)Convert.ToDouble(this.fontSizeBox.Text.ToString());
				this.logBox.SelectionFont = new Font(selectionFont.FontFamily, size, selectionFont.Style);
			}
		}
		catch (Exception ex)
		{
			Interaction.MsgBox(ex.Message.ToString(), MsgBoxStyle.DefaultButton1, Module.br<string>(2268349961u));
		}
	}

	/// <summary>
	/// Performs the same resize as ApplyFontSize and differs only in the message box caption.
	/// </summary>
	private void FontSizeChanged(object sender, EventArgs e)
	{
		try
		{
			if (this.logBox.SelectionFont != null)
			{
				Font selectionFont = this.logBox.SelectionFont;
				float size = (float)Convert.ToDouble(this.fontSizeBox.Text);
				this.logBox.SelectionFont = new Font(selectionFont.FontFamily, size, selectionFont.Style);
			}
		}
		catch (Exception ex)
		{
			Interaction.MsgBox(ex.Message.ToString(), MsgBoxStyle.DefaultButton1, Module.bn<string>(4292215679u));
		}
	}

	/// <summary>
	/// Seeds the font dialog with the selection's font when it has a single font, then applies
	/// whatever the user picks. Exceptions are not caught here.
	/// </summary>
	private void ChooseFont(object sender, EventArgs e)
	{
		FontDialog fontDialog = new FontDialog();
		try
		{
			if (this.logBox.SelectionFont != null)
			{
				fontDialog.Font = this.logBox.SelectionFont;
			}
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				this.logBox.SelectionFont = fontDialog.Font;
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

	/// <summary>
	/// Opens a colour dialog preset to the selection's colour and applies the choice. Errors are
	/// shown in a message box.
	/// </summary>
	private void ChooseColor(object sender, EventArgs e)
	{
		try
		{
			ColorDialog colorDialog = new ColorDialog();
			try
			{
				colorDialog.Color = this.logBox.SelectionColor;
				if (colorDialog.ShowDialog() == DialogResult.OK)
				{
					this.logBox.SelectionColor = colorDialog.Color;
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
			Interaction.MsgBox(ex.Message.ToString(), MsgBoxStyle.DefaultButton1, Module.bq<string>(3771929888u));
		}
	}

	/// <summary>
	/// Flips one style flag on the selection, chosen by which text the clicked button's caption
	/// contains. The tests run in order and the first match wins.
	/// </summary>
	private void ToggleFontStyle(object sender, EventArgs e)
	{
		try
		{
			if (this.logBox.SelectionFont != null)
			{
				Font selectionFont = this.logBox.SelectionFont;
				FontStyle fontStyle = this.logBox.SelectionFont.Style;
				string text = (sender as ToolStripButton).Text;
				if (text.IndexOf(Module.bo<string>(2377051313u)) >= 0)
				{
					// XOR flips only this flag: Bold|Italic becomes Italic, and Italic becomes
					// Bold|Italic.
					fontStyle = (this.logBox.SelectionFont.Style ^ FontStyle.Bold);
				}
				else if (text.IndexOf(Module.br<string>(1532929494u)) >= 0)
				{
					fontStyle = (this.logBox.SelectionFont.Style ^ FontStyle.Italic);
				}
				else if (text.IndexOf(Module.bp<string>(455040811u)) >= 0)
				{
					fontStyle = (this.logBox.SelectionFont.Style ^ FontStyle.Underline);
				}
				// When no caption matches, the font is rebuilt with its style unchanged.
				this.logBox.SelectionFont = new Font(selectionFont.FontFamily, selectionFont.Size, fontStyle);
			}
		}
		catch (Exception ex)
		{
			Interaction.MsgBox(ex.Message.ToString(), MsgBoxStyle.DefaultButton1, Module.bn<string>(4292215679u));
		}
	}

	/// <summary>
	/// Sets the selection's paragraph alignment from the clicked button's caption. Each branch
	/// checks exactly one of the three alignment buttons and clears the other two.
	/// </summary>
	private void SetAlignment(object sender, EventArgs e)
	{
		try
		{
			// A sender that is not a ToolStripButton gives null here, and the resulting exception
			// is shown by the catch.
			string text = (sender as ToolStripButton).Text;
			string text2 = text;
			if (text2.IndexOf(Module.bo<string>(2226759682u)) >= 0)
			{
				this.logBox.SelectionAlignment = HorizontalAlignment.Left;
				this.alignCenterButton.Checked = true;
				this.alignLeftButton.Checked = false;
				this.alignCenterButton2.Checked = false;
			}
			else if (text2.IndexOf(Module.bp<string>(245289077u)) >= 0)
			{
				this.logBox.SelectionAlignment = HorizontalAlignment.Center;
				this.alignCenterButton.Checked = false;
				this.alignLeftButton.Checked = true;
				this.alignCenterButton2.Checked = false;
			}
			else if (text2.IndexOf(Module.bo<string>(3820865707u)) >= 0)
			{
				this.logBox.SelectionAlignment = HorizontalAlignment.Right;
				this.alignCenterButton.Checked = false;
				this.alignLeftButton.Checked = false;
				this.alignCenterButton2.Checked = true;
			}
		}
		catch (Exception ex)
		{
			Interaction.MsgBox(ex.Message.ToString(), MsgBoxStyle.DefaultButton1, Module.bp<string>(2662099131u));
		}
	}

	/// <summary>
	/// Handles bullets and indentation for the selection, chosen by the button's caption.
	/// </summary>
	private void AdjustIndent(object sender, EventArgs e)
	{
		try
		{
			ToolStripButton toolStripButton = sender as ToolStripButton;
			string text = toolStripButton.Text;
			string text2 = text;
			if (text2.IndexOf(Module.bq<string>(1318509172u)) >= 0)
			{
				// The bullet state copies bulletButton.Checked instead of flipping the current
				// SelectionBullet.
				this.logBox.SelectionBullet = this.bulletButton.Checked;
			}
			else if (text2.IndexOf(Module.bn<string>(1641025604u)) >= 0)
			{
				RichTextBoxPrintCtrl.RichTextBoxPrintCtrl richTextBoxPrintCtrl = this.logBox;
				// SelectionIndent is measured in pixels, so each click moves 10 pixels, for
				// example 0 to 10 to 20.
				richTextBoxPrintCtrl.SelectionIndent += 10;
			}
			else if (text2.IndexOf(Module.br<string>(1766610747u)) >= 0)
			{
				RichTextBoxPrintCtrl.RichTextBoxPrintCtrl richTextBoxPrintCtrl = this.logBox;
				richTextBoxPrintCtrl.SelectionIndent -= 10;
			}
		}
		catch (Exception ex)
		{
			Interaction.MsgBox(ex.Message.ToString(), MsgBoxStyle.DefaultButton1, Module.bp<string>(2662099131u));
		}
	}

	/// <summary>
	/// Inserts a picture file by placing it on the clipboard and pasting it as a bitmap at the
	/// caret. This replaces whatever was on the clipboard.
	/// </summary>
	private void InsertImage(object sender, EventArgs e)
	{
		OpenFileDialog openFileDialog = new OpenFileDialog();
		try
		{
			openFileDialog.DefaultExt = Module.bp<string>(2817219444u);
			openFileDialog.Filter = Module.br<string>(1047591507u);
			openFileDialog.Title = Module.bq<string>(97648228u);
			openFileDialog.FilterIndex = 1;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					using (Image image = Image.FromFile(openFileDialog.FileName))
					{
						Clipboard.SetImage(image);
					}
					DataFormats.Format format = DataFormats.GetFormat(DataFormats.Bitmap);
					// The paste runs only if logBox accepts the bitmap format. Otherwise the image
					// is dropped without a message.
					if (this.logBox.CanPaste(format))
					{
						this.logBox.Paste(format);
					}
					return;
				}
				catch
				{
					MessageBox.Show(Module.bn<string>(840548437u), Module.bn<string>(4292215679u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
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

	private void InsertTimestamp(object sender, EventArgs e)
	{
		RichTextBoxPrintCtrl.RichTextBoxPrintCtrl richTextBoxPrintCtrl = this.logBox;
		// The timestamp is appended, so fonts, colours, bullets, indents and images set earlier
		// are kept. Two
		// line breaks come before the current local time in the culture's default format.
		richTextBoxPrintCtrl.AppendText(string.Concat(new string[]
		{
			Environment.NewLine,
			Environment.NewLine,
			DateTime.Now.ToString(),
			Module.br<string>(454400634u)
		}));
	}
}
