/*
 * Pieces of the main window's other jobs (the live monitor, the notes, the extra-tools list, the
 * tool sections' "run all" start, the repair run) that series 4 calls or needs but that stand in
 * no file, written from their callers and from the versions of the same piece in the files beside
 * them.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	// -- The live monitor. The load (DownloadForm.FormLoad.cs OnFormLoad) runs each reading once through DownloadForm.FieldsAndSetup.cs's Ensure*
	// methods and then enables its timer unless the reading failed; DownloadForm.MonitorWorkers.cs's failure paths stop the
	// timer and clear the reading's check box. Each tick reads again through the same worker, and
	// each check box starts its timer, or stops it and clears the reading (as 64.2's
	// On*CheckChanged do for the other version of this window).

	private void OnCpuTimerTick(object sender, EventArgs e)
	{
		EnsureCpuWorker();
	}

	private void OnMemoryTimerTick(object sender, EventArgs e)
	{
		EnsureMemoryWorker();
	}

	private void OnLoadTimerTick(object sender, EventArgs e)
	{
		EnsureLoadWorker();
	}

	private void OnDiskTimerTick(object sender, EventArgs e)
	{
		EnsureDiskWorker();
	}

	private void OnTemperatureTimerTick(object sender, EventArgs e)
	{
		EnsureTemperatureWorker();
	}

	private void OnConnectionTimerTick(object sender, EventArgs e)
	{
		EnsureConnectionWorker();
	}

	private void OnCpuCheckChanged(object sender, EventArgs e)
	{
		try
		{
			if (ShowPointsCheckBox.Checked)
			{
				SensorPollTimer.Start();
			}
			else
			{
				SensorPollTimer.Stop();
				cpuGauge.Value = 0;
				MemoryLabel.Text = string.Empty;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnMemoryCheckChanged(object sender, EventArgs e)
	{
		try
		{
			if (ShowLegendCheckBox.Checked)
			{
				UiRefreshTimer.Start();
			}
			else
			{
				UiRefreshTimer.Stop();
				diskSeries.Value = 0;
				CpuLabel.Text = string.Empty;
				NetLoadLabel.Text = string.Empty;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnLoadCheckChanged(object sender, EventArgs e)
	{
		try
		{
			if (ShowGridCheckBox.Checked)
			{
				ClockTimer.Start();
			}
			else
			{
				ClockTimer.Stop();
				loadGauge.Value = 0;
				CounterValueLabel.Text = string.Empty;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnDiskCheckChanged(object sender, EventArgs e)
	{
		try
		{
			if (DiskEnabledCheckBox.Checked)
			{
				AlarmCheckTimer.Start();
			}
			else
			{
				AlarmCheckTimer.Stop();
				RamLoadLabel.Text = string.Empty;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnTemperatureCheckChanged(object sender, EventArgs e)
	{
		try
		{
			if (SmoothLinesCheckBox.Checked)
			{
				AlertTimer.Start();
			}
			else
			{
				AlertTimer.Stop();
				networkSeries.Value = 0;
				GraphPictureBox.Image = null;
				VoltageLabel.Text = string.Empty;
				ProxyPortLabel.Text = string.Empty;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	// -- The extra-tools list (DownloadForm.ExtraToolsList.cs): its search box and its refresh button have no handler in
	// series 4. Written as 49.2's OnSearchTextChanged and OnRefreshClicked (the same list in
	// another version of this window, whose loader DownloadForm.ExtraToolsList.cs uses as LoadEntries): typing selects the
	// first entry that starts with the text, which DownloadForm.FieldsAndSetup.cs keeps in searchTerm; the refresh button
	// (NetworkPingButton, whose text and state RefreshFileList sets) reloads the list.

	private void OnSearchTextChanged(object sender, EventArgs e)
	{
		try
		{
			searchTerm = GetControlText(searchBox);
			string match = GetListItems(EntryListBox).Cast<object>().Select(ObjectToText).Where(MatchesSearch).FirstOrDefault();
			if (!IsNullOrEmptyString(match))
			{
				SetSelectedItem(EntryListBox, match);
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>Only the entry is lower-cased; the search text is used as it stands (60.cs MatchesFilter).</summary>
	private bool MatchesSearch(string text)
	{
		return StringStartsWith(text.ToLower(), searchTerm);
	}

	private void OnRefreshClicked(object sender, EventArgs e)
	{
		RefreshFileList();
	}

	/// <summary>
	/// The start of the tool sections' "run all" mode, lost in series 4 (the other series hold
	/// theirs: 55.2's RunStartupCheck, 64.2's OnCheckTick): written from 55.2's with series 4's names,
	/// on the button that the run's reset (DownloadForm.OutputPageAndFileHelpers.cs ShowIdleState) gives back its text and state and that
	/// DownloadForm.FormLoad.cs gives the run's tooltip. 55.2's texts are hidden under another series' ids: here each has
	/// an id of its own. The run's first sections, retryButton2's and MinimizeButton's (DownloadForm.UsersBackupCompletions.cs's and
	/// DownloadForm.ShutdownScheduleButtonDownload.cs's completions name them), have no click: the start clicks the first that stands.
	/// </summary>
	private void OnRunAllClick(object sender, EventArgs e)
	{
		try
		{
			if (!IsInternetAvailable())
			{
				ShowMessageBox(Module.br<string>(2404145696u), Module.bo<string>(1146231516u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return;
			}
			if (IsDownloading())
			{
				ShowMessageBox(Module.bp<string>(4131329593u), Module.bp<string>(2048047307u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			if (!CheckPrerequisites())
			{
				ShowMessageBox(Module.bq<string>(862224441u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return;
			}
			logText = "";
			if (ShowMessageBox(Module.bq<string>(122076347u), Module.br<string>(722522321u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
			{
				SetControlEnabled(AdapterRestartButton, true);
				return;
			}
			SetControlEnabled(AdapterRestartButton, false);
			SetToolTipActive(toolTip, false);
			SetControlText(AdapterRestartButton, Module.br<string>(758376878u));
			SetSelectedTab(mainTabs, HelpTabPage);
			DateTime start = DateTime.Now;
			while (DateTime.Now.Subtract(start).Seconds < 1)
			{
				ProcessEvents();
				SleepThread(1);
			}
			isBusy = true;
			statusLabel2.Text = Module.bn<string>(354933983u);
			statusLabel2.Refresh();
			ShutdownScheduleButton.PerformClick();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ShowIdleState();
		}
	}

	// -- The repair run (DownloadForm.RepairRunUpdatePackage.cs to DownloadForm.RepairRunStagedRepair.cs): one chain of steps, each done when its check box is ticked
	// and passed over when it is not, each going on to the next only while stopRequested is clear:
	// the update package (DownloadForm.RepairRunUpdatePackage.cs, NotifyOnUpdateCheckBox), the components (DownloadForm.RepairRunEnableSoundDownloads.cs EnableSoundCheckBox,
	// DownloadForm.RepairRunAutoUpdateDownload.cs AutoUpdateCheckBox, DownloadForm.RepairRunCleanupDownloadAndSetup.cs cleanupCheckBox), the setup's second instance (DownloadForm.RepairRunCleanupDownloadAndSetup.cs
	// ApplyUpdate), the repair scripts (DownloadForm.RepairRunScripts.cs: RunTaskCheckBox, PrimaryCheckBox,
	// NotifyOnAlarmCheckBox) and the staged repair with its zipped report (DownloadForm.RepairRunStagedRepair.cs, cleanupCheckBox).
	// A failing step shows its message and ends the run in ShowIdleState, where the files named it
	// CloseForm, ResetControls, axj, ResetRunState and RestoreAfterError. Written here: the pieces
	// that stand in no file.

	/// <summary>The size check's retries of BeginFileDownload's file (OnBeginFileDownloadCompleted).</summary>
	private int beginFileDownloadRetries;

	/// <summary>
	/// The run's start, lost with the file before DownloadForm.RepairRunUpdatePackage.cs: written from what the steps and the
	/// closing read. The steps go on only while stopRequested is clear (DownloadForm.FieldsAndSetup.cs sets it, the closing
	/// sets it again), and the closing takes a run to be going while startButton4 and cancelButton6
	/// are disabled (DownloadForm.FormClosing.cs), which the other version of this window's run disables (38.5
	/// ResetControls); ShowIdleState, where the run ends, enables them again.
	/// </summary>
	private void OnRepairRunClick(object sender, EventArgs e)
	{
		stopRequested = false;
		SetControlEnabled(InstallUpdateButton, false);
		SetControlEnabled(startButton4, false);
		SetControlEnabled(cancelButton6, false);
		DownloadUpdatePackage();
	}

	/// <summary>
	/// The update package's download, whose completion is DownloadForm.RepairRunUpdatePackage.cs's OnUpdatePackageDownloadCompleted (which retries by
	/// calling this): written as DownloadForm.RepairRunAutoUpdateDownload.cs's StartAutoUpdateDownload, on the entry of the tools list that
	/// InstallPackage unpacks next and the box that CheckForUpdates, the step after it, reads.
	/// </summary>
	private void DownloadUpdatePackage()
	{
		if (GetCheckBoxChecked(NotifyOnUpdateCheckBox))
		{
			try
			{
				LoadConfig(Environment.Is64BitOperatingSystem ? Module.bn<string>(1461988586u) : Module.bo<string>(1564646129u));
				using (webClient = new WebClient())
				{
					webClient.DownloadFileCompleted += OnUpdatePackageDownloadCompleted;
					webClient.DownloadProgressChanged += OnDownloadProgress6;
					downloadTimer.Start();
					webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.bp<string>(983508382u) + archiveName);
				}
			}
			catch (Exception ex)
			{
				webClient = null;
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ShowIdleState();
			}
		}
		else
		{
			CheckForUpdates();
		}
	}

	/// <summary>
	/// The completion of DownloadForm.RepairRunEnableSoundDownloads.cs's BeginFileDownload, written as the completion of the download before
	/// it in the same file (OnHealthCheckFileDownloadCompleted): a cancelled download is deleted, a whole one
	/// is logged as ShowFinalStatus logs its own and the run goes on to the next component, a short
	/// one is fetched again twice and then reported.
	/// </summary>
	private void OnBeginFileDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		string file = ConcatStrings("C:\\Windows_Repair_Toolbox\\Resources\\", fileName2);
		try
		{
			ResetStopwatch(downloadTimer);
			SetProgressValue(progressBar, 0);
			if (IsCancelled(e))
			{
				ShowMessageBox(IsInternetAvailable() ? "Download canceled" : "No internet connection", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(file))
				{
					DeleteFile(file);
				}
				return;
			}
			if (GetFileLength(CreateFileInfo(file)) == totalBytes)
			{
				beginFileDownloadRetries = 0;
				using (StreamWriter writer = CreateStreamWriter(ConcatStrings(GetStartupPath(), "\\Log.txt"), true))
				{
					writer.WriteLine("Download completed: {0}", DateTime.Now.ToShortTimeString());
					writer.WriteLine("");
					writer.Close();
				}
				StopProcessesAndDownloadPatch();
			}
			else if (beginFileDownloadRetries < 2)
			{
				beginFileDownloadRetries++;
				if (FileExists(file))
				{
					DeleteFile(file);
				}
				SetControlText(statusGroup, "Downloading update");
				BeginFileDownload();
			}
			else
			{
				beginFileDownloadRetries = 0;
				if (FileExists(file))
				{
					DeleteFile(file);
				}
				ShowMessageBox("Critical error while checking for app update, update canceled", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ShowIdleState();
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ShowIdleState();
		}
	}

	/// <summary>
	/// The first download of DownloadForm.RepairRunAutoUpdateDownload.cs's component, whose completion is ApplyUpdate(sender, e) (which
	/// retries by calling this and goes on to StartAutoUpdateDownload, the component's second download):
	/// what DownloadForm.RepairRunEnableSoundDownloads.cs calls DownloadUpdate3. Written as StartAutoUpdateDownload, with its box and its entry of
	/// the tools list (DownloadForm.RepairRunEnableSoundDownloads.cs's component likewise fetches twice on one box and one entry); the
	/// entry's process, if it runs, is ended first.
	/// </summary>
	private void StopProcessesAndDownloadPatch()
	{
		if (GetCheckBoxChecked(AutoUpdateCheckBox))
		{
			try
			{
				LoadConfig(Module.bp<string>(3024142926u));
				foreach (System.Diagnostics.Process process in GetProcessesByName(processName))
				{
					KillProcess(process);
				}
				using (webClient = new WebClient())
				{
					webClient.DownloadFileCompleted += ApplyUpdate;
					webClient.DownloadProgressChanged += OnPatchDownloadProgress;
					downloadTimer.Start();
					webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.bp<string>(4126131547u) + archiveName);
				}
			}
			catch (Exception ex)
			{
				webClient = null;
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ShowIdleState();
			}
		}
		else
		{
			StartAutoUpdateDownload();
		}
	}

	// The steps between the check disk (DownloadForm.RepairRunScripts.cs RunCheckDiskStep, 30%) and the adware scan
	// (RunAdwareScanStep, 60%), and between the adware scan and the staged repair (DownloadForm.RepairRunStagedRepair.cs Execute,
	// 90%), are lost: the first of those (StartCleanup), FourthCheckBox's step
	// (ExecuteCleanupSequence) and the one after it (RunMaintenance) pass on to the next step that
	// stands.

	private void StartCleanup()
	{
		RunAdwareScanStep();
	}

	private void ExecuteCleanupSequence()
	{
		RunMaintenance();
	}

	private void RunMaintenance()
	{
		if (!stopRequested)
		{
			Execute();
		}
	}

	/// <summary>
	/// The zipped report's upload, which DownloadForm.RepairRunStagedRepair.cs calls when a server port is set and the connection
	/// is up: lost, with the address it sends to. The run ends here as it ends after the report is
	/// kept locally, with the work folder left in place.
	/// </summary>
	private void UploadReport()
	{
		ShowIdleState();
	}
}
