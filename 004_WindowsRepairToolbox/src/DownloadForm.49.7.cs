/*
 * Handles the background steps of fetching and installing a tool: a worker extracts a downloaded
 * archive, and handlers react when the download, install and update workers finish. Paths come
 * from the startup folder, the shared fileName field and a subfolder that depends on OS bitness,
 * so the 64-bit and 32-bit branches use different config files, archives and output folders. On
 * both success and failure, the download and install handlers reset the shared progress bar and
 * the byte, speed and percent labels and re-enable their button. When isBusy is set, download
 * errors go to logText instead of a message box, and the handler then clicks
 * PrintSettingsToolButton to continue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{

	/// <summary>
	/// Runs on the worker thread. It extracts only the archive entries that resolve inside the
	/// destination folder, choosing the archive and folder by OS bitness. The two branches differ
	/// only in the config and path strings they use.
	/// </summary>
	private void ExtractWorker_DoWork(object sender, DoWorkEventArgs e)
	{
		if (this.Is64BitOperatingSystem())
		{
			// The config is loaded before the archive and folder paths are built, and the 32-bit
			// branch below keeps the same order.
			this.LoadConfigXml(Module.bt<string>(1275322121u));
			string text = this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(954506013u), this.fileName);
			string text2 = this.ConcatText(this.GetStartupPath(), Module.bw<string>(2878814365u));
			using (ZipFile zipFile = this.OpenZipFile(text))
			{
				using (IEnumerator<ZipEntry> enumerator = this.GetZipEntries(zipFile))
				{
					while (this.MoveToNextItem(enumerator))
					{
						// Entries whose names resolve outside text2, for example through ".."
						// segments, are skipped silently and the rest of the archive is still
						// extracted.
						if (IsEntryInsideFolder(text2, enumerator.Current.FileName))
						{
							this.ExtractZipEntry(enumerator.Current, text2);
						}
					}
				}
			}
			return;
		}
		this.LoadConfigXml(Module.bw<string>(3481889307u));
		string text3 = this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(3767688038u), this.fileName);
		string text4 = this.ConcatText(this.GetStartupPath(), Module.bv<string>(2567773412u));
		using (ZipFile zipFile2 = this.OpenZipFile(text3))
		{
			using (IEnumerator<ZipEntry> enumerator2 = this.GetZipEntries(zipFile2))
			{
				while (this.MoveToNextItem(enumerator2))
				{
					if (IsEntryInsideFolder(text4, enumerator2.Current.FileName))
					{
						this.ExtractZipEntry(enumerator2.Current, text4);
					}
				}
			}
		}
	}

	/// <summary>
	/// Resolves the folder and the combined entry path to absolute form, then checks that the
	/// second begins with the first. Example: folder C:\app\tools with entry ..\x.exe gives base
	/// C:\app\tools\ and target C:\app\x.exe, which lacks that prefix, so the result is false.
	/// </summary>
	private static bool IsEntryInsideFolder(string folder, string entryName)
	{
		string basePath = Path.GetFullPath(folder);
		// Without the trailing separator, a sibling path such as C:\app\tools2\x would match the
		// prefix C:\app\tools.
		if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
		{
			basePath += Path.DirectorySeparatorChar;
		}
		string target = Path.GetFullPath(Path.Combine(basePath, entryName));
		// The prefix test ignores case, so a difference in letter case alone does not reject an
		// entry.
		return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
	}

	private void DownloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// On success the downloaded archive is deleted, and then either the busy sequence
		// continues or the downloaded program is launched. Any exception in this block is reported
		// the same way as a worker error.
		if (this.GetAsyncError(e) == null)
		{
			try
			{
				this.SetControlEnabled(this.FilterDownButton, true);
				this.SetControlText(this.FilterDownButton, Module.bv<string>(3611911772u));
				// The archive is deleted only if it exists.
				if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(2775561201u), this.fileName)))
				{
					this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bu<string>(1325483919u), this.fileName));
				}
				if (this.isBusy)
				{
					this.isBusy = false;
					this.SetSelectedTab(this.tabs, this.AboutTab);
					DateTime now = DateTime.Now;
					// Pumps window messages for about one second so the UI stays responsive before
					// the next click. Seconds is the whole-seconds part of the elapsed TimeSpan,
					// so it stays below 1 until a full second has passed.
					while (DateTime.Now.Subtract(now).Seconds < 1)
					{
						this.ProcessPendingEvents();
						this.SleepThread(1);
					}
					// isBusy is cleared during the wait and set again just before the click, so
					// the clicked handler sees the flag on.
					this.isBusy = true;
					this.PrintSettingsToolButton.PerformClick();
				}
				else
				{
					// Outside a busy run, the program at the startup-relative path is started with
					// targetPath passed along, and ComponentOption27 is checked.
					this.LaunchProcess(this.ConcatText(this.GetStartupPath(), Module.bs<string>(3013376757u)), this.targetPath);
					this.ComponentOption27.Checked = true;
				}
				this.progressBar2.Value = 0;
				this.bytesLabel2.Text = Module.bt<string>(1955965242u);
				this.speedLabel2.Text = Module.bw<string>(933747176u);
				this.percentLabel2.Text = Module.bs<string>(4265007045u);
			}
			catch (Exception ex)
			{
				// Same wait-and-continue sequence as the success path, but a line is first
				// appended to logText.
				if (this.isBusy)
				{
					this.FilterDownButton.Enabled = true;
					this.logText = this.logText + Module.bu<string>(965151764u) + Environment.NewLine;
					this.isBusy = false;
					this.tabs.SelectedTab = this.AboutTab;
					DateTime dateTime = DateTime.Now;
					while (DateTime.Now.Subtract(dateTime).Seconds < 1)
					{
						Application.DoEvents();
						Thread.Sleep(1);
					}
					this.isBusy = true;
					this.PrintSettingsToolButton.PerformClick();
				}
				else
				{
					MessageBox.Show(ex.Message);
				}
				this.progressBar2.Value = 0;
				this.bytesLabel2.Text = Module.bs<string>(2743228669u);
				this.speedLabel2.Text = Module.bs<string>(3939600832u);
				this.percentLabel2.Text = Module.bw<string>(4170348049u);
				this.FilterDownButton.Enabled = true;
				this.FilterDownButton.Text = Module.bv<string>(3611911772u);
				this.ComponentOption27.Checked = true;
			}
			return;
		}
		// The worker itself failed. Busy runs log the failure and continue, and other runs show
		// the error message.
		if (this.isBusy)
		{
			this.FilterDownButton.Enabled = true;
			this.logText = this.logText + Module.bv<string>(4076075626u) + Environment.NewLine;
			this.isBusy = false;
			this.tabs.SelectedTab = this.AboutTab;
			DateTime dateTime = DateTime.Now;
			while (DateTime.Now.Subtract(dateTime).Seconds < 1)
			{
				Application.DoEvents();
				Thread.Sleep(1);
			}
			this.isBusy = true;
			this.PrintSettingsToolButton.PerformClick();
		}
		else
		{
			MessageBox.Show(e.Error.Message);
		}
		this.progressBar2.Value = 0;
		this.bytesLabel2.Text = Module.bt<string>(1955965242u);
		this.speedLabel2.Text = Module.bt<string>(2046252179u);
		this.percentLabel2.Text = Module.bv<string>(3087092840u);
		this.FilterDownButton.Enabled = true;
		this.FilterDownButton.Text = Module.bs<string>(730709193u);
	}

	/// <summary>
	/// On success, loads the config for the current bitness, deletes the archive, launches the
	/// installed program and resets the progress display. Errors from the worker or from this block
	/// are shown to the user, and the install button is re-enabled.
	/// </summary>
	private void InstallWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (this.GetAsyncError(e) == null)
		{
			try
			{
				if (this.Is64BitOperatingSystem())
				{
					this.LoadConfigXml(Module.bs<string>(4258209394u));
					this.SetControlEnabled(this.ServiceInstallButton, true);
					if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(954506013u), this.fileName)))
					{
						this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(954506013u), this.fileName));
					}
					this.LaunchProcess(this.ConcatText(this.GetStartupPath(), Module.bu<string>(3078519426u)), this.targetPath);
					this.SetControlText(this.ServiceInstallButton, Module.bv<string>(3671345515u));
					this.SetCheckBoxChecked(this.ComponentOption29, true);
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.bytesLabel2, Module.bt<string>(1955965242u));
					this.SetControlText(this.speedLabel2, Module.bu<string>(3038667837u));
					this.SetControlText(this.percentLabel2, Module.bs<string>(4265007045u));
					// Returning here keeps the 32-bit steps below from also running.
					return;
				}
				this.LoadConfigXml(Module.bu<string>(3264102016u));
				this.SetControlEnabled(this.ServiceInstallButton, true);
				if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(3767688038u), this.fileName)))
				{
					this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(3767688038u), this.fileName));
				}
				this.LaunchProcess(this.ConcatText(this.GetStartupPath(), Module.bs<string>(3442281825u)), this.targetPath);
				this.SetControlText(this.ServiceInstallButton, Module.bw<string>(3787334856u));
				this.SetCheckBoxChecked(this.ComponentOption29, true);
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bs<string>(2743228669u));
				this.SetControlText(this.speedLabel2, Module.bu<string>(3038667837u));
				this.SetControlText(this.percentLabel2, Module.bw<string>(4170348049u));
				return;
			}
			catch (Exception ex)
			{
				this.ShowMessage(this.GetExceptionMessage(ex));
				this.SetControlText(this.ServiceInstallButton, Module.bt<string>(2800102067u));
				this.SetControlEnabled(this.ServiceInstallButton, true);
				this.SetControlText(this.bytesLabel2, Module.bv<string>(2914444656u));
				this.SetControlText(this.speedLabel2, Module.bt<string>(2046252179u));
				this.SetControlText(this.percentLabel2, Module.bu<string>(2562652918u));
				this.SetCheckBoxChecked(this.ComponentOption29, true);
				this.SetProgressValue(this.progressBar2, 0);
			}
			return;
		}
		// Worker error: the message is shown first, then the progress display and button are
		// reset.
		this.ShowMessage(this.GetExceptionMessage(this.GetAsyncError(e)));
		this.SetProgressValue(this.progressBar2, 0);
		this.SetControlText(this.bytesLabel2, Module.bu<string>(542910478u));
		this.SetControlText(this.speedLabel2, Module.bt<string>(2046252179u));
		this.SetControlText(this.percentLabel2, Module.bv<string>(3087092840u));
		this.SetControlEnabled(this.ServiceInstallButton, true);
		this.SetControlText(this.ServiceInstallButton, Module.bs<string>(386006688u));
	}

	/// <summary>
	/// On error, shows a composed message that includes the exception text. On success, refreshes
	/// the list. Both paths re-enable ResetOptionsButton and set IsUpdating.
	/// </summary>
	private void UpdateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (this.GetAsyncError(e) != null)
		{
			this.ShowMessageWithDefaultButton(this.ConcatStrings(new string[]
			{
				Module.bw<string>(70662249u),
				this.GetNewLine(),
				this.GetNewLine(),
				Module.bv<string>(2031187767u),
				this.GetNewLine(),
				Module.bs<string>(3494249967u),
				this.GetExceptionMessage(this.GetAsyncError(e)),
				this.GetNewLine(),
				this.GetNewLine(),
				Module.bw<string>(58721151u)
			}), Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.SetControlText(this.ResetOptionsButton, Module.bs<string>(666022666u));
			this.SetControlEnabled(this.ResetOptionsButton, true);
			this.IsUpdating = true;
			if (this.isBusy)
			{
				// During a busy run, a failed update also calls ResetRecordingState.
				this.ResetRecordingState();
			}
			return;
		}
		try
		{
			// If RefreshList fails, the error is shown, but the button is still re-enabled below.
			this.RefreshList();
		}
		catch (Exception ex)
		{
			this.ShowMessage(this.GetExceptionMessage(ex));
		}
		if (!this.isBusy)
		{
			// The completion notice appears only outside a busy run, so busy runs finish without a
			// blocking dialog.
			this.ShowMessageWithDefaultButton(Module.bt<string>(311893207u), Module.bs<string>(2122237598u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
		}
		this.SetControlText(this.ResetOptionsButton, Module.bs<string>(666022666u));
		this.SetControlEnabled(this.ResetOptionsButton, true);
		this.IsUpdating = true;
	}
}
