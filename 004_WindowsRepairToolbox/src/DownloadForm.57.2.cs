using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void ValidatePath(object sender, EventArgs e)
	{
		// An emptied box gets its grey placeholder back instead of setting a blank window title.
		if (GetStringLength(GetControlText(pathBox)) == 0)
		{
			SetControlText(pathBox, Module.bo<string>(1858711008u));
			SetControlForeColor(pathBox, Color.LightGray);
			return;
		}
		try
		{
			// The value compared here is the same one OnFormLoad writes to the XML node. Matching
			// text is not saved.
			if (StringNotEquals(GetControlText(pathBox), Module.bn<string>(42548626u)))
			{
				SetControlText(this, GetControlText(pathBox));
				UpdateXmlNode(Module.bo<string>(493237429u), GetControlText(pathBox));
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetControlForeColor(pathBox, Color.LightGray);
			SetControlText(pathBox, Module.bo<string>(1858711008u));
			SetControlText(this, Module.bp<string>(3262594473u));
		}
	}

	private void ClearPlaceholder2(object sender, EventArgs e)
	{
		// Only placeholder text is cleared, so text the user typed stays when the box gets focus
		// again.
		if (StringEquals(GetControlText(pathBox), Module.bp<string>(3262594473u)))
		{
			SetControlText(pathBox, "");
			SetControlForeColor(pathBox, Color.Black);
		}
	}

	private void ShowPathAsTitle(object sender, EventArgs e)
	{
		SetControlText(this, GetControlText(pathBox));
	}

	private void HandlePathKeyDown(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Return)
		{
			FocusControl(inputBox);
			// Suppressing the key stops the single-line TextBox from beeping on Enter or Escape.
			SetSuppressKeyPress(e, true);
			SetHandled(e, true);
		}
		else if (GetKeyCode(e) == Keys.Escape)
		{
			FocusControl(editTab);
			SetSuppressKeyPress(e, true);
			SetHandled(e, true);
		}
	}

	private void HandleEditKeyDown(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Return || GetKeyCode(e) == Keys.Escape)
		{
			FocusControl(editTab);
			SetSuppressKeyPress(e, true);
			SetHandled(e, true);
		}
	}

	private void HandleInputKeyDown(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Return || GetKeyCode(e) == Keys.Escape)
		{
			FocusControl(editTab);
			SetSuppressKeyPress(e, true);
			SetHandled(e, true);
		}
	}

	/// <summary>
	/// Only an OK result continues. Any other dialog result leaves the logo and icon unchanged.
	/// </summary>
	private void OnBrowseClick(object sender, EventArgs e)
	{
		if (ShowDialogOf(imageDialog) != DialogResult.OK)
		{
			return;
		}
		try
		{
			string fileName = GetDialogFileName(imageDialog);
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(1553957699u))))
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1829052054u)));
			}
			if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2930982711u))))
			{
				// File.Move throws when its destination exists, so the move target is deleted
				// first.
				DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(1548999525u)));
			}
			// The file is copied into the folder first, then renamed to a fixed name, so the
			// original the user picked is never moved.
			CopyFile(fileName, ConcatThreeStrings(GetStartupPath(), Module.bq<string>(629415177u), GetSelectedFileName(imageDialog)), true);
			MoveFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1929601238u), GetSelectedFileName(imageDialog)), ConcatStrings(GetStartupPath(), Module.bo<string>(1548999525u)));
			Image image;
			// The clone is kept so the loaded bitmap can be disposed when this block ends.
			using (Bitmap bitmap = LoadBitmap(ConcatStrings(GetStartupPath(), Module.bo<string>(1548999525u))))
			{
				image = CloneBitmap(bitmap);
			}
			SetPictureBoxImage(logoPicture, image);
			SetFormIcon(this, LoadIconFromFile(ConcatStrings(GetStartupPath(), Module.bq<string>(2930982711u))));
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Every load resets the title, logo, icon and both options, and writes the default back to the
	/// XML node.
	/// </summary>
	private void OnFormLoad(object sender, EventArgs e)
	{
		try
		{
			SetControlText(this, Module.bo<string>(1858711008u));
			SetControlForeColor(pathBox, Color.LightGray);
			SetControlText(pathBox, Module.bp<string>(3262594473u));
			UpdateXmlNode(Module.bo<string>(493237429u), Module.bn<string>(42548626u));
			SetPictureBoxImage(logoPicture, ImageResources.Bitmap15);
			RefreshControl(logoPicture);
			SetFormIcon(this, LoadIconFromFile(ConcatStrings(GetStartupPath(), Module.bo<string>(289143826u))));
			if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1548999525u))))
			{
				DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(2930982711u)));
			}
			// CheckedChanged fires only when the value changes, so these lines run the handlers
			// only if a box started checked.
			SetCheckBoxChecked(OptionCheck13, false);
			SetCheckBoxChecked(OptionCheck14, false);
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnAutoLoadChanged(object sender, EventArgs e)
	{
		try
		{
			if (IsCheckBoxChecked(OptionCheck13))
			{
				RemoveTabPage(GetTabPages(mainTabs), previewTab);
				UpdateXmlNode(Module.bn<string>(654082493u), Module.bn<string>(1609486475u));
			}
			else
			{
				// TabPageCollection.Add appends, so the tab comes back as the last page.
				AddTabPage(GetTabPages(mainTabs), previewTab);
				UpdateXmlNode(Module.bn<string>(654082493u), Module.br<string>(848684511u));
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnExportCheckChanged(object sender, EventArgs e)
	{
		try
		{
			// Only the first line of the file is compared.
			if (IsCheckBoxChecked(OptionCheck14))
			{
				using (StreamReader streamReader = OpenStreamReader(ConcatStrings(GetStartupPath(), Module.bq<string>(1749648688u)), false))
				{
					if (StringEquals(ReadLineFrom(streamReader), Module.bo<string>(2326735502u)))
					{
						CloseReader(streamReader);
						using (PasswordForm passwordForm = new PasswordForm())
						{
							SetFormStartPosition(passwordForm, FormStartPosition.CenterParent);
							ShowFormDialog(passwordForm);
							if (StringEquals(GetControlText(passwordForm.passwordBox), ""))
							{
								// Unchecking raises this handler again, and that pass runs the
								// unchecked branch below.
								SetCheckBoxChecked(OptionCheck14, false);
							}
						}
					}
					else
					{
						CloseReader(streamReader);
					}
				}
				return;
			}
			// When the first line already matches, the file is left unchanged. Otherwise it is
			// rewritten and the user is told.
			using (StreamReader streamReader2 = OpenStreamReader(ConcatStrings(GetStartupPath(), Module.br<string>(3852296184u)), false))
			{
				if (StringEquals(ReadLineFrom(streamReader2), Module.bp<string>(1364937663u)))
				{
					CloseReader(streamReader2);
					return;
				}
				CloseReader(streamReader2);
				using (StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bq<string>(1749648688u)), false))
				{
					WriteLineText(streamWriter, Module.br<string>(2481681786u));
					CloseWriter(streamWriter);
					ShowMessageBox(Module.bq<string>(207858784u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void ShowFirstChildForm(object sender, EventArgs e)
	{
		ShowFormDialog(new FolderBackupForm());
	}

	private void ShowSecondChildForm(object sender, EventArgs e)
	{
		ShowFormDialog(new ExtractorForm());
	}

	private void OpenFirstLink(object sender, LinkLabelLinkClickedEventArgs e)
	{
		StartProcessByName(Module.bq<string>(2539524542u));
	}

	private void OpenSecondLink(object sender, LinkLabelLinkClickedEventArgs e)
	{
		StartProcessByName(Module.bo<string>(1006396406u));
	}

	private void ConfirmAndOpenLink(object sender, EventArgs e)
	{
		// The message joins four parts with blank lines between them. Only OK starts the process.
		if (ShowMessageBox(ConcatStrings(new string[10]
		{
			Module.bn<string>(771690235u),
			GetNewLine(),
			GetNewLine(),
			Module.bq<string>(4103956363u),
			GetNewLine(),
			GetNewLine(),
			Module.bp<string>(2322020508u),
			GetNewLine(),
			GetNewLine(),
			Module.bo<string>(3026625564u)
		}), Module.bn<string>(3680622839u), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) != DialogResult.OK)
		{
			return;
		}
		StartProcessByName(Module.bq<string>(4013209659u));
	}
}
