/*
 * Handles the end of a download and the list, search and link controls around it. When a download
 * completes, OnDownloadCompleted48 resets the progress UI. It then either discards a cancelled
 * partial file, launches a file whose on-disk size matches totalBytes, or retries up to twice
 * through ActionButton46. When isBusy is set, it moves to resultTab, pumps messages for about a
 * second and clicks startButton10 to carry on. LoadFileEntries and the placeholder, search and key
 * handlers share entryNames and fileList, and filterPattern drives selection while typing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Every outcome first clears the client field and resets the stopwatch and progress bar. The
	/// catch block handles any exception in the steps below, for example from reading the file
	/// length, and does the same isBusy split as the give-up path.
	/// </summary>
	private void OnDownloadCompleted48(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.webClient = null;
			ResetStopwatch(this.stopwatch);
			SetProgressValue(this.progressBar, 0);
			SetControlEnabled(this.ActionButton46, true);
			// The connectivity check only picks which message and icon are shown. Both branches
			// delete the partial file when it exists and reset the UI only while isBusy is set.
			if (IsDownloadCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.bq<string>(1843875150u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4153183973u), this.fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(947148366u), this.fileName));
					}
					if (this.isBusy)
					{
						this.ResetUi();
					}
				}
				else if (IsInternetAvailable())
				{
					ShowMessageBox(Module.bp<string>(886434179u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4070423140u), this.fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4153183973u), this.fileName));
					}
					if (this.isBusy)
					{
						this.ResetUi();
					}
				}
			}
			SetControlText(this.bytesLabel, Module.bo<string>(2494356615u));
			SetControlText(this.speedLabel, Module.br<string>(269765845u));
			SetControlText(this.percentLabel, Module.bp<string>(3154865585u));
			if (!this.isBusy)
			{
				SetControlText(this.statusGroup, Module.bq<string>(681522029u));
			}
			else
			{
				SetControlText(this.statusGroup, Module.bo<string>(2028345725u));
			}
			// A cancelled download stops here after the labels are reset, so it never reaches the
			// length check or the retry counter.
			if (IsDownloadCancelled(e))
			{
				return;
			}
			// Success means the file on disk has exactly totalBytes bytes. Any other length counts
			// as a failed transfer and falls into the retry branch.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4153183973u), this.fileName))) == this.totalBytes)
			{
				SetControlEnabled(this.ActionButton46, true);
				if (!this.isBusy)
				{
					this.LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(4136408242u)), this.fileName);
				}
				else
				{
					// isBusy is cleared while the loop pumps messages and set again just before
					// startButton10 is clicked, so handlers that run during the pause see it
					// cleared.
					this.isBusy = false;
					SetSelectedTab(this.mainTabs, this.resultTab);
					DateTime waitStart = DateTime.Now;
					DateTime now = DateTime.Now;
					TimeSpan elapsed = now.Subtract(waitStart);
					// Loops until the Seconds component of the elapsed time reaches 1, roughly one
					// second, with DoEvents-style pumping so the tab switch is drawn before the
					// next step starts.
					while (elapsed.Seconds < 1)
					{
						ProcessPendingEvents();
						PauseThread(1);
						now = DateTime.Now;
						elapsed = now.Subtract(waitStart);
					}
					this.isBusy = true;
					this.startButton10.PerformClick();
				}
			}
			else if (this.retryCount58 < 2)
			{
				this.retryCount58++;
				if (Directory.Exists(Application.StartupPath + Module.bn<string>(4123828677u)))
				{
					Directory.Delete(Application.StartupPath + Module.br<string>(693216129u), true);
				}
				this.statusGroup.Text = Module.br<string>(1451603814u);
				// The button is enabled just for the click because PerformClick raises Click only
				// when the button can be selected. It is disabled again straight after.
				this.ActionButton46.Enabled = true;
				this.ActionButton46.PerformClick();
				this.ActionButton46.Enabled = false;
			}
			else
			{
				if (Directory.Exists(Application.StartupPath + Module.br<string>(693216129u)))
				{
					Directory.Delete(Application.StartupPath + Module.bp<string>(4136408242u), true);
				}
				if (!this.isBusy)
				{
					MessageBox.Show(Module.bq<string>(1603812165u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					this.ActionButton46.Enabled = true;
					this.statusGroup.Text = Module.bn<string>(1694927791u);
					// Records the failure in logText before moving to the next step, so the log
					// keeps a line for each item that ran out of retries.
					this.logText = this.logText + Module.br<string>(2043325067u) + Environment.NewLine;
					this.isBusy = false;
					this.mainTabs.SelectedTab = this.resultTab;
					DateTime waitStart = DateTime.Now;
					DateTime now = DateTime.Now;
					TimeSpan elapsed = now.Subtract(waitStart);
					while (elapsed.Seconds < 1)
					{
						Application.DoEvents();
						Thread.Sleep(1);
						now = DateTime.Now;
						elapsed = now.Subtract(waitStart);
					}
					this.isBusy = true;
					this.startButton10.PerformClick();
				}
				// Resets the counter so the next download starts with a fresh set of two retries.
				this.retryCount58 = 0;
				this.progressBar.Value = 0;
				this.ActionButton46.Enabled = true;
				this.bytesLabel.Text = Module.br<string>(2422875169u);
				this.speedLabel.Text = Module.bq<string>(2276774881u);
				this.percentLabel.Text = Module.bp<string>(3154865585u);
				if (this.isBusy)
				{
					this.statusGroup.Text = Module.bo<string>(2028345725u);
				}
				else
				{
					this.statusGroup.Text = Module.br<string>(738221537u);
				}
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (!this.isBusy)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.retryCount58 = 0;
				this.progressBar.Value = 0;
				this.ActionButton46.Enabled = true;
				this.bytesLabel.Text = Module.bp<string>(356957266u);
				this.speedLabel.Text = Module.bo<string>(2517493795u);
				this.percentLabel.Text = Module.bo<string>(714427400u);
				this.statusGroup.Text = Module.bq<string>(681522029u);
			}
			else
			{
				this.ActionButton46.Enabled = true;
				this.logText = this.logText + Module.bq<string>(231042251u) + Environment.NewLine;
				this.isBusy = false;
				this.mainTabs.SelectedTab = this.resultTab;
				DateTime waitStart = DateTime.Now;
				DateTime now = DateTime.Now;
				TimeSpan elapsed = now.Subtract(waitStart);
				while (elapsed.Seconds < 1)
				{
					Application.DoEvents();
					Thread.Sleep(1);
					now = DateTime.Now;
					elapsed = now.Subtract(waitStart);
				}
				this.isBusy = true;
				this.startButton10.PerformClick();
			}
		}
	}

	/// <summary>
	/// Clears the search box only when it still holds the exact placeholder text, so text the user
	/// typed is never erased.
	/// </summary>
	private void ClearPlaceholder(object sender, EventArgs e)
	{
		if (StringEquals(GetControlText(this.searchBox), Module.bq<string>(364812629u)))
		{
			SetControlText(this.searchBox, "");
			SetControlForeColor(this.searchBox, Color.Black);
		}
	}

	/// <summary>
	/// Puts the placeholder back in light gray when the box is empty, which is the state
	/// ClearPlaceholder later checks for.
	/// </summary>
	private void RestorePlaceholder(object sender, EventArgs e)
	{
		if (GetStringLength(GetControlText(this.searchBox)) == 0)
		{
			SetControlText(this.searchBox, Module.bp<string>(1053885418u));
			SetControlForeColor(this.searchBox, Color.LightGray);
		}
	}

	private void OnFileListKeyDown(object sender, KeyEventArgs e)
	{
		// Enter starts a download when the selected item's text contains a marker string, and
		// otherwise opens the entry. The key press is suppressed and marked handled so the control
		// does not process Enter as well.
		if (GetKeyCode(e) == Keys.Return)
		{
			if (StringContains(GetItemText(this.fileList, GetSelectedItem(this.fileList)), Module.bn<string>(379120729u)))
			{
				this.StartDownload8();
			}
			else
			{
				this.OpenSelectedEntry();
			}
			SetSuppressKeyPress(e, true);
			SetHandled(e, true);
		}
		else if (GetKeyCode(e) == Keys.Down)
		{
			FocusControl(this.fileList);
		}
	}

	private void OnSearchTextChanged(object sender, EventArgs e)
	{
		try
		{
			// The placeholder text is not treated as a filter, so filterPattern keeps its last
			// real value while the placeholder is shown. It is set before the query below runs.
			if (StringNotEquals(GetControlText(this.searchBox), Module.bp<string>(1053885418u)))
			{
				this.filterPattern = GetControlText(this.searchBox);
			}
			// Formats each list item to a string and takes the first one that passes
			// MatchesFilter. When nothing matches, the current selection is left as it is.
			string match = ((IEnumerable)GetListItems(this.fileList)).Cast<object>().Select<object, string>(HandlerCache.Instance.FormatValue).Where(new Func<string, bool>(this.MatchesFilter)).FirstOrDefault<string>();
			if (!IsNullOrEmptyString(match))
			{
				SetSelectedItem(this.fileList, match);
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnWebsiteLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			// Creates the folder on first use before starting the process. Later clicks only start
			// it.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2384482120u))))
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3665044693u)));
				StartProcessByName(ConcatStrings(GetStartupPath(), Module.bq<string>(1328092295u)));
			}
			else
			{
				StartProcessByName(ConcatStrings(GetStartupPath(), Module.bo<string>(3665044693u)));
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnRepairLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			// Prefers the file that already exists. Otherwise it copies another file over the
			// target with overwrite on, refreshes the list so it reflects the copy, and then
			// starts the process with the new path.
			if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1819561603u))))
			{
				StartProcessWithArgs(ConcatStrings(GetStartupPath(), Module.bo<string>(979611977u)), ConcatStrings(GetStartupPath(), Module.bp<string>(722938796u)));
			}
			else if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2047569506u))))
			{
				CopyFile(ConcatStrings(GetStartupPath(), Module.bo<string>(2047569506u)), ConcatStrings(GetStartupPath(), Module.bo<string>(1130516681u)), true);
				this.RefreshList();
				StartProcessWithArgs(ConcatStrings(GetStartupPath(), Module.br<string>(4207685743u)), ConcatStrings(GetStartupPath(), Module.bo<string>(1130516681u)));
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnRemoveLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		this.ConfirmAndRemove();
	}

	private void ConfirmAndRemove()
	{
		// The No button is the default, so pressing Enter in the dialog does not confirm the
		// overwrite.
		if (ShowMessageBox(Module.br<string>(2443773336u), Module.br<string>(4128926279u), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
		{
			try
			{
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1819561603u))))
				{
					// A locked file only produces a message. The copy with overwrite and the list
					// refresh run only when the file is free and the source exists.
					if (IsFileLocked(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(736170991u)))))
					{
						ShowMessageBox(Module.bn<string>(1040757221u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					else if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1519111926u))))
					{
						CopyFile(ConcatStrings(GetStartupPath(), Module.br<string>(1519111926u)), ConcatStrings(GetStartupPath(), Module.bn<string>(210091083u)), true);
						this.RefreshList();
					}
				}
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Reads the XML file named by a Module path next to the executable. Once a matching start
	/// element is found, ReadToFollowing walks every following element with the target name to the
	/// end of the document.
	/// </summary>
	private void LoadFileEntries()
	{
		XmlReader xmlReader = CreateXmlReader(ConcatStrings(GetStartupPath(), Module.bp<string>(722938796u)));
		try
		{
			while (ReadXmlNode(xmlReader))
			{
				if (IsStartElement(xmlReader) && StringEquals(GetXmlReaderName(xmlReader), Module.bn<string>(3755959675u)))
				{
					while (ReadToFollowing(xmlReader, Module.bq<string>(942418803u)))
					{
						string attribute = GetXmlAttributeValue(xmlReader, Module.bq<string>(1042655958u));
						this.entryName = ConcatStrings(Module.bo<string>(3115527035u), attribute);
						// Skips names already shown, so re-reading the file adds no duplicates.
						// For example, an attribute value that is already in the list once
						// prefixed is ignored.
						if (!ContainsItem(GetListItems(this.fileList), this.entryName))
						{
							this.entryNames.Add(this.entryName);
							// The data source is set to null and back because a List<string>
							// raises no change events, and rebinding makes the ListBox show the
							// added name.
							SetDataSource(this.fileList, null);
							SetDataSource(this.fileList, this.entryNames);
						}
					}
				}
			}
		}
		finally
		{
			// Disposes the reader even when reading throws, so the file handle is released.
			if (xmlReader != null)
			{
				DisposeObject(xmlReader);
			}
		}
	}

	private void OnRefreshClicked(object sender, EventArgs e)
	{
		this.RefreshList();
	}

	/// <summary>
	/// When set, completions go on to the next step by clicking startButton10 instead of launching
	/// the file or showing a dialog.
	/// </summary>
	private bool isBusy;

	/// <summary>
	/// The expected size in bytes, which the completed file's length must equal exactly to count as
	/// a success.
	/// </summary>
	private long totalBytes;

	private WebClient webClient;

	/// <summary>
	/// Counts retries of the current download. It is reset to 0 after giving up.
	/// </summary>
	private int retryCount58;

	private string filterPattern;

	private TabControl mainTabs;

	private ProgressBar progressBar;

	private TabPage resultTab;

	private Button startButton10;

	private GroupBox statusGroup;

	private Label percentLabel;

	private Label bytesLabel;

	private Label speedLabel;

	private ListBox fileList;

	private TextBox searchBox;

	private Button ActionButton46;

	/// <summary>
	/// The list bound to fileList as its data source. LoadFileEntries appends to it and rebinds.
	/// </summary>
	private List<string> entryNames;

	private Stopwatch stopwatch;

	private string fileName;

	private string entryName;

	/// <summary>
	/// Collects failure lines, each ending with a newline.
	/// </summary>
	private string logText;
}
