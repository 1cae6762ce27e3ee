/*
 * Implements the toolbar actions of a rich text editor over outputBox: toggling bold, italic or
 * underline on the selection, setting paragraph alignment, toggling bullets, changing indent,
 * inserting a picture from a file, and appending the current date and time. Each button handler
 * picks its action by testing whether the sender button's name contains a looked-up string. The
 * tests run in order, so the first match wins, and a name that matches none does nothing.
 * Exceptions are caught and shown in a message box instead of being thrown to the caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using Microsoft.Win32;
using AForge.Controls;
using AForge.Video;
using AForge.Video.DirectShow;
using System.Security.Cryptography;
using System.Management;
using Ionic.Zip;
using RichTextBoxPrintCtrl;
using BCrypt.Net;


public partial class DownloadForm : Form
{
	private void ApplyFontStyle(object sender, EventArgs e)
	{
		FontStyle fontStyle;
		try
		{
			// A selection that mixes fonts gives a null SelectionFont, so there is no single style
			// to toggle and the handler leaves the text unchanged.
			if (GetSelectionFont(outputBox) == null)
			{
				return;
			}
			Font selectionFont = GetSelectionFont(outputBox);
			fontStyle = GetFontStyle(GetSelectionFont(outputBox));
			string buttonName = GetItemName(sender as ToolStripButton);
			if (IndexOfText(buttonName, Module.bv<string>(2400064234u)) >= 0)
			{
				// XOR flips only the chosen flag, for example Bold|Italic ^ Bold gives Italic, so
				// pressing the same button twice restores the original style.
				fontStyle = GetFontStyle(GetSelectionFont(outputBox)) ^ FontStyle.Bold;
			}
			else if (IndexOfText(buttonName, Module.bw<string>(2434546967u)) >= 0)
			{
				fontStyle = GetFontStyle(GetSelectionFont(outputBox)) ^ FontStyle.Italic;
			}
			else if (IndexOfText(buttonName, Module.bu<string>(3476507560u)) >= 0)
			{
				fontStyle = GetFontStyle(GetSelectionFont(outputBox)) ^ FontStyle.Underline;
			}
			// If no name matched, fontStyle still holds the current style, so the same font is
			// applied again.
			SetSelectionFont(outputBox, CreateFont(GetFontFamily(selectionFont), GetFontSize(selectionFont), fontStyle));
		}
		catch (Exception ex)
		{
			ShowMessage(ConvertToText(GetExceptionMessage(ex)), Module.bu<string>(1772816903u));
		}
	}

	private void SetAlignment(object sender, EventArgs e)
	{
		try
		{
			string buttonName = GetItemName(sender as ToolStripButton);
			if (IndexOfText(buttonName, Module.bv<string>(2470167833u)) >= 0)
			{
				// The three alignment buttons are set together so that only the button for the
				// applied alignment shows as checked.
				SetSelectionAlignment(outputBox, HorizontalAlignment.Left);
				SetButtonChecked(ToolStripButton9, true);
				SetButtonChecked(ToolStripButton10, false);
				SetButtonChecked(ToolStripButton11, false);
			}
			else if (IndexOfText(buttonName, Module.bu<string>(2715151902u)) >= 0)
			{
				SetSelectionAlignment(outputBox, HorizontalAlignment.Center);
				SetButtonChecked(ToolStripButton9, false);
				SetButtonChecked(ToolStripButton10, true);
				SetButtonChecked(ToolStripButton11, false);
			}
			else if (IndexOfText(buttonName, Module.bv<string>(3029406864u)) >= 0)
			{
				SetSelectionAlignment(outputBox, HorizontalAlignment.Right);
				SetButtonChecked(ToolStripButton9, false);
				SetButtonChecked(ToolStripButton10, false);
				SetButtonChecked(ToolStripButton11, true);
			}
		}
		catch (Exception ex)
		{
			ShowMessage(ConvertToText(GetExceptionMessage(ex)), Module.bu<string>(1772816903u));
		}
	}

	private void AdjustZoom(object sender, EventArgs e)
	{
		try
		{
			string buttonName = GetItemName(sender as ToolStripButton);
			if (IndexOfText(buttonName, Module.bx<string>(3836127465u)) >= 0)
			{
				// The bullet state copies ToolStripButton14's checked state rather than flipping
				// the selection's current state.
				SetSelectionBullet(outputBox, IsButtonChecked(ToolStripButton14));
			}
			else if (IndexOfText(buttonName, Module.bv<string>(1535115558u)) >= 0)
			{
				// SelectionIndent is in pixels, so an indent of 20 becomes 30 here, and the next
				// branch takes it back to 20.
				SetSelectionIndent(outputBox, GetSelectionIndent(outputBox) + 10);
			}
			else if (IndexOfText(buttonName, Module.bw<string>(3381384962u)) >= 0)
			{
				SetSelectionIndent(outputBox, GetSelectionIndent(outputBox) - 10);
			}
		}
		catch (Exception ex)
		{
			ShowMessage(ConvertToText(GetExceptionMessage(ex)), Module.bw<string>(1741390623u));
		}
	}

	private void OpenDocument2(object sender, EventArgs e)
	{
		DataFormats.Format format;
		OpenFileDialog dialog = CreateOpenFileDialog();
		try
		{
			SetDialogTitle(dialog, Module.bv<string>(2033212660u));
			SetDefaultExt(dialog, Module.bx<string>(753913775u));
			SetFilter(dialog, Module.bw<string>(4116420956u));
			SetFilterIndex(dialog, 1);
			if (ShowDialogBox(dialog) == DialogResult.OK)
			{
				try
				{
					using (var image = LoadImage(GetFileName(dialog)))
					{
						// Passing true keeps the image on the clipboard after the using block
						// disposes it, and it replaces whatever the clipboard held before.
						Clipboard.SetDataObject(image, true);
						format = GetDataFormat(DataFormats.Bitmap);
						// The image is pasted only if the box accepts the bitmap format; otherwise
						// nothing is inserted and no message is shown.
						if (CanPasteFormat(outputBox, format))
						{
							PasteFormat(outputBox, format);
						}
					}
				}
				catch
				{
					ShowMessageWithButtons(Module.bu<string>(632577462u), Module.bv<string>(3632729828u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}
		finally
		{
			if (dialog != null)
			{
				DisposeResource(dialog);
			}
		}
	}

	private void UpdateTitle(object sender, EventArgs e)
	{
		RichTextBoxPrintCtrl.RichTextBoxPrintCtrl textBox = outputBox;
		// Replaces the whole Text with the old text, two line breaks, the local date and time, and
		// a looked-up suffix.
		textBox.Text = GetControlText(textBox) + GetNewLine() + GetNewLine() + DateTime.Now.ToString() + Module.bx<string>(2552912314u);
	}
}
