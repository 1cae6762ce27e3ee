/*
 * Drives the download-and-tools panel of the form. It finishes an update download by handing
 * extraction to a background worker, keeps rich-text toolbar buttons and a placeholder search box
 * in step with the user, and opens or launches items under the startup folder. The file list is
 * rebuilt by reading an XML manifest and scanning a folder tree. Both feed the shared ItemList,
 * which is bound to fileList, with SettingsMap tracking entries by file name. Most handlers catch
 * exceptions and report them in a message box instead of letting them escape the event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Handles the end of the download. The two cancel branches are tested before e.Error, so a
	/// cancelled download that also carries an error shows the cancel message. Only a download that
	/// is neither cancelled nor failed moves on to extraction.
	/// </summary>
	private void DownloadCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch is reset and webClient cleared before any branch runs, so every
			// outcome leaves the field without the finished client.
			ResetStopwatch(stopwatch);
			webClient = null;
			// A cancel while offline shows a stop icon, and a cancel while online shows an
			// information icon. Both branches delete a leftover file under the startup folder if
			// it exists, zero the progress bar, reset the three labels, clear the message and
			// re-enable ToolbarButton19.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bz<string>(3711818974u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinPaths(GetStartupPath(), Module.bx<string>(1880528445u))))
				{
					DeleteFile(JoinPaths(GetStartupPath(), Module.ca<string>(1199197908u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.cb<string>(2179062197u));
				SetControlText(speedLabel2, Module.cb<string>(2527160718u));
				SetControlText(percentLabel2, Module.bz<string>(2692730507u));
				SetControlText(messageLabel, "");
				SetItemEnabled(ToolbarButton19, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.bx<string>(1870294334u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinPaths(GetStartupPath(), Module.bx<string>(1880528445u))))
				{
					DeleteFile(JoinPaths(GetStartupPath(), Module.ca<string>(1199197908u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.ca<string>(3478696107u));
				SetControlText(speedLabel2, Module.ca<string>(1615238766u));
				SetControlText(percentLabel2, Module.bz<string>(2692730507u));
				SetControlText(messageLabel, "");
				SetItemEnabled(ToolbarButton19, true);
			}
			else if (e.Error != null)
			{
				ShowMessageBox(GetExceptionMessage(e.Error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetItemEnabled(ToolbarButton19, true);
			}
			else if (!IsCancelled(e))
			{
				// Extraction runs on a BackgroundWorker so the UI thread stays free.
				// HandleWorkerCompleted2 takes over when it ends, and ToolbarButton19 is not
				// re-enabled on this path.
				BackgroundWorker backgroundWorker = CreateWorker();
				AddDoWorkHandler(backgroundWorker, ExtractUpdateArchive);
				AddCompletedHandler(backgroundWorker, HandleWorkerCompleted2);
				StartWorker(backgroundWorker);
			}
		}
		catch (Exception ex)
		{
			// Any exception in the branches above also clears webClient and re-enables
			// ToolbarButton19, so the user can retry.
			webClient = null;
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetItemEnabled(ToolbarButton19, true);
		}
	}

	/// <summary>
	/// Mirrors the formatting at the caret in logBox onto the toolbar. When the selection font is
	/// null, nothing is updated and the buttons keep their previous state.
	/// </summary>
	private void UpdateFormatButtons(object sender, EventArgs e)
	{
		if (GetSelectionFont(logBox) != null)
		{
			SetButtonChecked(ToolbarButton4, IsBold(GetSelectionFont(logBox)));
			SetButtonChecked(ToolbarButton5, IsItalic(GetSelectionFont(logBox)));
			SetButtonChecked(ToolbarButton6, IsUnderline(GetSelectionFont(logBox)));
			// The three alignment buttons act as a group: exactly one is checked for each of the
			// three alignment values.
			switch (GetSelectionAlignment(logBox))
			{
				case HorizontalAlignment.Left:
					SetButtonChecked(ToolbarButton8, true);
					SetButtonChecked(ToolbarButton9, false);
					SetButtonChecked(ToolbarButton10, false);
					break;
				case HorizontalAlignment.Center:
					SetButtonChecked(ToolbarButton8, false);
					SetButtonChecked(ToolbarButton9, true);
					SetButtonChecked(ToolbarButton10, false);
					break;
				case HorizontalAlignment.Right:
					SetButtonChecked(ToolbarButton8, false);
					SetButtonChecked(ToolbarButton9, false);
					SetButtonChecked(ToolbarButton10, true);
					break;
			}
			SetButtonChecked(ToolbarButton13, IsSelectionBullet(logBox));
			// The font size is turned into text (9.75 becomes "9.75") and used to pick the
			// matching entry in the size combo.
			ToolbarComboBox.SelectedItem = GetFontSize(GetSelectionFont(logBox)).ToString();
		}
	}

	private void SearchBoxEnter(object sender, EventArgs e)
	{
		// This is the placeholder pattern. On focus, the stored placeholder text is removed and
		// the text turns black, but only if the box still shows that text, so real input is kept.
		if (AreEqual(GetControlText(ExtraTextBox), Module.ca<string>(2258518214u)))
		{
			SetControlText(ExtraTextBox, "");
			SetForeColor(ExtraTextBox, Color.Black);
		}
	}

	private void SearchBoxLeave(object sender, EventArgs e)
	{
		// On leaving an empty box, the hint text is restored in light gray. A box with any text is
		// left as typed.
		if (GetLength(GetControlText(ExtraTextBox)) == 0)
		{
			SetControlText(ExtraTextBox, Module.bx<string>(4006953983u));
			SetForeColor(ExtraTextBox, Color.LightGray);
		}
	}

	private void SearchKeyDown(object sender, KeyEventArgs e)
	{
		// Enter acts on the item selected in fileList. Text containing a fixed marker starts a
		// download, and anything else is opened.
		if (GetKeyCode(e) == Keys.Return)
		{
			if (ContainsText(GetListItemText(fileList, GetListSelectedItem(fileList)), Module.cc<string>(2799266494u)))
			{
				StartDownload9();
			}
			else
			{
				OpenSelectedFile();
			}
			// Setting both SuppressKeyPress and Handled stops the Enter key from reaching the text
			// box after it has been acted on.
			bool handled;
			SetSuppressKeyPress(e, handled = true);
			SetKeyHandled(e, handled);
		}
		else if (GetKeyCode(e) == Keys.Down)
		{
			// The Down arrow moves focus from the search box into the list.
			FocusControl(fileList);
		}
	}

	private void ApplyFilter(object sender, EventArgs e)
	{
		string match = null;
		try
		{
			// The box's text is saved only when it differs from the placeholder, so the hint
			// itself is never stored as the search.
			if (AreDifferent(GetControlText(ExtraTextBox), Module.ca<string>(2258518214u)))
			{
				SavedText = GetControlText(ExtraTextBox);
			}
			// The non-generic item collection is cast to object and each item converted to text.
			// FirstOrDefault yields null when no item passes IsTargetPath.
			match = GetListItems(fileList).Cast<object>().Select(HandlerCache.Instance.ObjectToText2).Where(IsTargetPath).FirstOrDefault();
			// With no match, the current selection is left unchanged.
			if (!IsNullOrEmpty(match))
			{
				SetListSelectedItem(fileList, match);
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OpenSelectedFile(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			// When the folder check succeeds, the folder path is started directly. Otherwise the
			// folder is created first and then started.
			if (DirectoryExists(JoinPaths(GetStartupPath(), Module.cc<string>(3437760079u))))
			{
				StartProcessPath(JoinPaths(GetStartupPath(), Module.bz<string>(3029272009u)));
			}
			else
			{
				EnsureDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(3029272009u)));
				StartProcessPath(JoinPaths(GetStartupPath(), Module.bz<string>(3029272009u)));
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void RunLinkAction(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			// If the first file exists, a program is launched with a path as its argument.
			// Otherwise, if a fallback file exists, it is copied over the first (overwrite on),
			// the list is rebuilt, and the same launch follows. With neither file present, nothing
			// happens.
			if (FileExists(JoinPaths(GetStartupPath(), Module.bz<string>(3896954586u))))
			{
				StartProcessWithArgs(JoinPaths(GetStartupPath(), Module.ca<string>(1529256216u)), JoinPaths(GetStartupPath(), Module.ca<string>(1868122630u)));
			}
			else if (FileExists(JoinPaths(GetStartupPath(), Module.bx<string>(2940933466u))))
			{
				CopyFile(JoinPaths(GetStartupPath(), Module.bx<string>(2940933466u)), JoinPaths(GetStartupPath(), Module.bz<string>(3896954586u)), true);
				RefreshFiles();
				StartProcessWithArgs(JoinPaths(GetStartupPath(), Module.ca<string>(1529256216u)), JoinPaths(GetStartupPath(), Module.ca<string>(1868122630u)));
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void ConfirmResetLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		ConfirmReset();
	}

	private void ConfirmReset()
	{
		// The Yes/No prompt defaults to No (Button2), so pressing Enter does not confirm. Any
		// answer other than Yes returns before touching files.
		if (ShowMessageBox(Module.ca<string>(2663451559u), Module.bz<string>(465339652u), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
		{
			return;
		}
		try
		{
			if (FileExists(JoinPaths(GetStartupPath(), Module.cc<string>(2777777786u))))
			{
				// A locked file blocks the copy and shows a message. When it is not locked and the
				// source exists, the copy overwrites the target and the list is rebuilt.
				if (IsFileLocked(CreateFileInfo(JoinPaths(GetStartupPath(), Module.ca<string>(1868122630u)))))
				{
					ShowMessageBox(Module.ca<string>(1203017678u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else if (FileExists(JoinPaths(GetStartupPath(), Module.cc<string>(545446223u))))
				{
					CopyFile(JoinPaths(GetStartupPath(), Module.cb<string>(1554256511u)), JoinPaths(GetStartupPath(), Module.bx<string>(1159010367u)), true);
					RefreshFiles();
				}
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void LoadFileList()
	{
		// Streams the manifest under the startup folder. Each element of the expected name starts
		// an inner scan of following elements, and one attribute of each is joined to a fixed
		// prefix to form a list entry.
		XmlReader xmlReader = CreateXmlReader(JoinPaths(GetStartupPath(), Module.bz<string>(3896954586u)));
		try
		{
			while (ReadNext(xmlReader))
			{
				if (!IsAtStartElement(xmlReader) || !AreEqual(GetElementName(xmlReader), Module.ca<string>(979561133u)))
				{
					continue;
				}
				while (ReadToFollowingElement(xmlReader, Module.cb<string>(2017146259u)))
				{
					string path = GetXmlAttribute(xmlReader, Module.cb<string>(701523334u));
					ValueText23 = JoinPaths(Module.cb<string>(663503266u), path);
					// Entries already in the list are skipped. Binding null and then ItemList
					// again makes fileList re-read the list after each add.
					if (!ContainsItem(GetListItems(fileList), ValueText23))
					{
						ItemList.Add(ValueText23);
						SetDataSource(fileList, null);
						SetDataSource(fileList, ItemList);
					}
				}
			}
		}
		finally
		{
			// The reader is disposed in finally even when parsing throws. The exception itself
			// still reaches RefreshFiles' catch.
			if (xmlReader != null)
			{
				DisposeResource(xmlReader);
			}
		}
	}

	private void OnRefreshClicked2(object sender, EventArgs e)
	{
		RefreshFiles();
	}

	/// <summary>
	/// Rebuilds the list from scratch. Actions are disabled, both collections are cleared, and the
	/// manifest is loaded, or first copied from a fallback file. If neither file exists, a folder
	/// is created when missing. A recursive file scan then fills the list, and the actions are
	/// re-enabled at the end.
	/// </summary>
	private void RefreshFiles()
	{
		try
		{
			SetControlEnabled(LinkLabel2, false);
			SetControlEnabled(LinkLabel1, false);
			SetControlEnabled(LinkLabel3, false);
			SetControlEnabled(ListActionButton2, false);
			SetControlEnabled(LinkActionButton1, false);
			SetControlText(LinkActionButton1, Module.bz<string>(1141367388u));
			SettingsMap.Clear();
			ItemList.Clear();
			SetDataSource(fileList, null);
			SetDataSource(fileList, ItemList);
			if (FileExists(JoinPaths(GetStartupPath(), Module.cb<string>(2872142230u))))
			{
				LoadFileList();
			}
			else if (FileExists(JoinPaths(GetStartupPath(), Module.ca<string>(3473318249u))))
			{
				CopyFile(JoinPaths(GetStartupPath(), Module.cc<string>(545446223u)), JoinPaths(GetStartupPath(), Module.cb<string>(2872142230u)), true);
				LoadFileList();
			}
			else if (!DirectoryExists(JoinPaths(GetStartupPath(), Module.cb<string>(384964479u))))
			{
				EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(2656980585u)));
			}
			// The scan covers every subfolder, and the enumerator is disposed in finally even if
			// the loop throws.
			IEnumerator<string> enumerator = EnumerateFilePaths(JoinPaths(GetStartupPath(), Module.bx<string>(587153498u)), Module.ca<string>(1771070292u), SearchOption.AllDirectories).Where(HandlerCache.Instance.IsSkippedFile).GetEnumerator();
			try
			{
				while (MoveNext(enumerator))
				{
					string item = enumerator.Current;
					// Entries are de-duplicated by bare file name, so the first path found wins.
					// For example, two "a.exe" files in different subfolders give one entry that
					// maps to the first path. Pending UI events run between items.
					if (!SettingsMap.ContainsKey(GetFileNameFromPath(item)))
					{
						ProcessPendingEvents();
						SettingsMap.Add(GetFileNameFromPath(item), item);
						ItemList.Add(GetFileNameFromPath(item));
						SetDataSource(fileList, null);
						SetDataSource(fileList, ItemList);
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					DisposeResource(enumerator);
				}
			}
			SetControlEnabled(LinkLabel2, true);
			SetControlEnabled(LinkLabel1, true);
			SetControlEnabled(LinkActionButton1, true);
			SetControlText(LinkActionButton1, Module.bx<string>(3939568031u));
			SetControlEnabled(LinkLabel3, true);
			SetControlEnabled(ListActionButton2, true);
		}
		catch (Exception ex)
		{
			// On failure, the link labels and both buttons are re-enabled, and a two-part message
			// separated by a blank line is shown with the exception text. LinkLabel3 is re-enabled
			// only after the box is dismissed.
			SetControlEnabled(LinkLabel2, true);
			SetControlEnabled(LinkLabel1, true);
			SetControlEnabled(ListActionButton2, true);
			SetControlEnabled(LinkActionButton1, true);
			SetControlText(LinkActionButton1, Module.ca<string>(1041808294u));
			ShowMessageBox(ConcatStrings(new string[]
			{
				Module.bz<string>(3283804173u),
				GetNewLine(),
				GetNewLine(),
				Module.cc<string>(1054429263u),
				GetExceptionMessage(ex)
			}), Module.bz<string>(340892349u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetControlEnabled(LinkLabel3, true);
		}
	}

	private void HandleSelectionChanged(object sender, EventArgs e)
	{
		// Selection change applies the same marker test as the Enter key: marked items download,
		// and the rest open.
		if (ContainsText(GetListItemText(fileList, GetListSelectedItem(fileList)), Module.cc<string>(2799266494u)))
		{
			StartDownload9();
		}
		else
		{
			OpenSelectedFile();
		}
	}

	private void HandleMouseUp(object sender, MouseEventArgs e)
	{
		// Mouse-up uses its own marker string for the same download-or-open choice.
		if (ContainsText(GetListItemText(fileList, GetListSelectedItem(fileList)), Module.ca<string>(3717042210u)))
		{
			StartDownload9();
		}
		else
		{
			OpenSelectedFile();
		}
	}

	private void HandleListKeyDown(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Return)
		{
			if (ContainsText(GetListItemText(fileList, GetListSelectedItem(fileList)), Module.cc<string>(2799266494u)))
			{
				StartDownload9();
			}
			else
			{
				OpenSelectedFile();
			}
		}
		else if (GetKeyCode(e) == Keys.Escape)
		{
			// Escape sends focus back to the search box, matching the Down-arrow move from the box
			// into the list.
			FocusControl(ExtraTextBox);
		}
	}
}
