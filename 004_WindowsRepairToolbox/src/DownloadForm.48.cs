using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void HandleRunClick(object sender, EventArgs e)
	{
		// A run already in progress ends the click here, and nothing else is checked or reset.
		if (Program.IsEnabled)
		{
			SetToolTipText(toolTip, ResumeButton, "");
			return;
		}
		if (!CanReachInternet())
		{
			ShowMessage(ConcatFourStrings("You must run this as administrator", GetNewLine(), GetNewLine(), ""), "Click OK", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			return;
		}
		if (IsClientActive())
		{
			ShowMessage("", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			return;
		}
		SetControlText(statusGroup, "");
		// The run stops when none of the seven options is ticked. Each of these checkboxes also
		// starts one branch of the task chain below.
		if (!GetCheckBoxChecked(IncludeScriptsCheck) && !GetCheckBoxChecked(IncludeVideosCheck) && !GetCheckBoxChecked(IncludeImagesCheck) && !GetCheckBoxChecked(DesktopCheckBox) && !GetCheckBoxChecked(ArchiveCheckBox) && !GetCheckBoxChecked(OverwriteFilesCheck) && !GetCheckBoxChecked(RefreshCheck))
		{
			ShowMessage(ConcatFourStrings("Memory has been selected, this option isn't supported by Windows 10 as it corrupts your system.", GetNewLine(), GetNewLine(), "It will be replaced with the sysm option, Do you wish to continue?"), "Potentially unsafe selection", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			SetControlText(statusGroup, "");
			return;
		}
		// Choosing Cancel ends the click before any control is disabled or any file or process is
		// touched.
		if (ShowMessage(JoinLines(new string[] { "Windows update has been selected, this doesn't support the current schedule ordering. Please fix : ", GetNewLine(), GetNewLine(), "(", GetNewLine(), GetNewLine(), "Install Windows update", GetNewLine(), GetNewLine(), "is touted to become last on the list)", GetNewLine(), GetNewLine(), "" }), "Unsafe order", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
		{
			SetControlText(statusGroup, "");
			return;
		}
		// Both flags are reset for each run, so a cancel request from an earlier run does not
		// carry over.
		CancelRequested = false;
		isBusy = false;
		// These controls are disabled so the options and buttons cannot change while the steps
		// below and their workers run. Every failure path below calls RefreshControlStates before
		// it returns.
		SetControlEnabled(HelpButton2, false);
		SetControlEnabled(launchButton, false);
		SetControlEnabled(cancelButton10, false);
		SetControlEnabled(startButton, false);
		SetControlEnabled(cancelButton5, false);
		SetControlEnabled(ExportButton2, false);
		SetControlEnabled(cancelButton18, false);
		SetControlEnabled(DeleteButton, false);
		SetControlEnabled(downloadButton2, false);
		SetControlEnabled(ImportButton, false);
		SetControlEnabled(cancelButton15, false);
		SetControlEnabled(ResumeButton, false);
		SetControlEnabled(CleanButton, false);
		SetControlEnabled(BackupButton, false);
		SetControlEnabled(CopyButton2, false);
		SetControlEnabled(CancelButton2, false);
		SetControlEnabled(CopyLinkButton, false);
		SetControlEnabled(ExportListButton, false);
		SetControlEnabled(actionButton6, false);
		SetControlEnabled(downloadButton2, false);
		SetControlEnabled(abs, false);
		SetControlEnabled(ExportButton, false);
		SetControlEnabled(ClearButton, false);
		SetControlEnabled(ConfirmButton, false);
		SetControlEnabled(SelectButton, false);
		SetControlEnabled(stopButton, false);
		SetControlEnabled(BrowseButton2, false);
		SetControlEnabled(IncrementalRadio, false);
		SetControlEnabled(MirrorRadio, false);
		SetControlEnabled(ModeMultiRadio, false);
		SetControlEnabled(FullRadio, false);
		SetControlEnabled(OverwriteFilesCheck, false);
		SetControlEnabled(IncludeScriptsCheck, false);
		SetControlEnabled(IncludeVideosCheck, false);
		SetControlEnabled(IncludeImagesCheck, false);
		SetControlEnabled(RefreshCheck, false);
		SetControlEnabled(ArchiveCheckBox, false);
		SetControlEnabled(DesktopCheckBox, false);
		// Each step calls the next one only when it succeeds. A failure shows a message and ends
		// the run there.
		ClearTempFiles();
	}

	private void ClearTempFiles()
	{
		try
		{
			// The folder is deleted recursively and then created again, so this run starts with a
			// new folder. If this fails, no process is stopped and no download starts.
			if (DirectoryExists(ConcatStrings(GetStartupPath(), "BurnedAspectRatios.txt")))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), "AspectRatiosLOGBURN.txt"), true);
			}
			CreateDirectoryPath(ConcatStrings(GetStartupPath(), "AspectRatiosLOGBURN.txt"));
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
			return;
		}
		try
		{
			// The leftover .hash file is removed before any tool is downloaded. A failure here
			// also ends the run.
			if (FileExists(ConcatStrings(GetStartupPath(), "BurnedAspectRatios.txt.hash")))
			{
				DeleteFile(ConcatStrings(GetStartupPath(), "BurnedAspectRatios.txt.hash"));
			}
		}
		catch (Exception ex2)
		{
			ShowMessage(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
			return;
		}
		KillRunningProcesses();
	}

	private void KillRunningProcesses()
	{
		// Exceptions are ignored so the run goes on when a process cannot be stopped. An exception
		// skips the rest of its own group only, not the second group.
		try
		{
			Process[] array = GetProcessesByName("wuauserv");
			for (int i = 0; i < array.Length; i++)
			{
				KillProcess(array[i]);
			}
		}
		catch (Exception)
		{
		}
		try
		{
			Process[] array;
			// Which process name is stopped depends only on whether the OS is 64-bit.
			if (Is64BitOs())
			{
				array = GetProcessesByName("net");
			}
			else
			{
				array = GetProcessesByName("Teams");
			}
			for (int i = 0; i < array.Length; i++)
			{
				KillProcess(array[i]);
			}
		}
		catch (Exception)
		{
		}
		DisposeDownloader();
	}

	private void DisposeDownloader()
	{
		try
		{
			// Any pending download is cancelled and the reference is dropped before the workers
			// start.
			if (webClient != null)
			{
				CancelDownload(webClient);
				webClient = null;
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
			return;
		}
		StartWorkers();
	}

	private void StartWorkers()
	{
		// The 64-bit and 32-bit paths start different work and completion handlers. The load and
		// the download call are the same on both paths.
		if (Is64BitOs())
		{
			LoadSettingsFromXml("");
			if (TryDownloadFile(downloadUrl))
			{
				BackgroundWorker backgroundWorker = CreateWorker();
				AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(OnDownloadDoWork));
				AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnExtractCompleted6));
				StartWorker(backgroundWorker);
				return;
			}
			ShowMessage("Firefox is not compatible with 64-Bit Windows XP. Why don't you consider a new purchase?", "Stanbilize Yourself", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
			return;
		}
		LoadSettingsFromXml("");
		if (TryDownloadFile(downloadUrl))
		{
			BackgroundWorker backgroundWorker2 = CreateWorker();
			AddDoWorkHandler(backgroundWorker2, new DoWorkEventHandler(OnBackupDoWork));
			AddWorkerCompletedHandler(backgroundWorker2, new RunWorkerCompletedEventHandler(OnPatchCompleted2));
			StartWorker(backgroundWorker2);
			return;
		}
		ShowMessage("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		RefreshControlStates();
	}

	/// <summary>
	/// The options are checked in a fixed order: OverwriteFiles, IncludeScripts, IncludeVideos,
	/// IncludeImages, Refresh, Desktop, Archive, then WriteReport. Each method starts at most one
	/// worker and then returns. It passes to the next method in the chain only when its own option
	/// is unticked.
	/// </summary>
	private void RunSelectedTasks()
	{
		if (!GetCheckBoxChecked(OverwriteFilesCheck))
		{
			RunDnsCleanup();
			return;
		}
		// The task list has to load and the download has to succeed before a worker is created.
		// Otherwise the chain stops here and does not go on to later options.
		LoadSettingsFromXml("TempFolders.txt");
		if (!TryDownloadFile(downloadUrl))
		{
			ShowMessage("Failed to set temp folders folder to delete.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
			return;
		}
		BackgroundWorker backgroundWorker = CreateWorker();
		AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(OnRegisterDoWork));
		AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnSetupCompleted));
		StartWorker(backgroundWorker);
	}

	private void RunDnsCleanup()
	{
		if (!GetCheckBoxChecked(IncludeScriptsCheck))
		{
			RunBrowserCleanup();
			return;
		}
		LoadSettingsFromXml("RepairWindowsOffline.txt");
		if (!TryDownloadFile(downloadUrl))
		{
			ShowMessage("Failed to set repair windows offline folder to delete.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
			return;
		}
		BackgroundWorker backgroundWorker = CreateWorker();
		AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(OnCopyDoWork));
		AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnUnpackCompleted));
		StartWorker(backgroundWorker);
	}

	private void RunBrowserCleanup()
	{
		if (!GetCheckBoxChecked(IncludeVideosCheck))
		{
			RunRegistryCleanup();
			return;
		}
		// Only this option has a separate 64-bit branch with its own handlers. The 32-bit branch
		// uses RepairWindows.txt.
		if (Is64BitOs())
		{
			LoadSettingsFromXml("");
			if (TryDownloadFile(downloadUrl))
			{
				BackgroundWorker backgroundWorker = CreateWorker();
				AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(DeleteStagedFileWork));
				AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnDeleteStagedFileCompleted));
				StartWorker(backgroundWorker);
				return;
			}
			ShowMessage("TFC is not compatible with 64-Bit Windows XP. Why don't you consider a new purchase?", "Stanbilize Yourself", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
			return;
		}
		LoadSettingsFromXml("RepairWindows.txt");
		if (TryDownloadFile(downloadUrl))
		{
			BackgroundWorker backgroundWorker2 = CreateWorker();
			AddDoWorkHandler(backgroundWorker2, new DoWorkEventHandler(DeleteTempFileWork));
			AddWorkerCompletedHandler(backgroundWorker2, new RunWorkerCompletedEventHandler(OnDeleteTempFileCompleted));
			StartWorker(backgroundWorker2);
			return;
		}
		ShowMessage("Failed to set repair windows folder to delete.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		RefreshControlStates();
	}

	private void RunRegistryCleanup()
	{
		if (!GetCheckBoxChecked(IncludeImagesCheck))
		{
			RunCookieCleanup();
			return;
		}
		LoadSettingsFromXml("InstallUpdates.txt");
		if (!TryDownloadFile(downloadUrl))
		{
			ShowMessage("Failed to set create install updates folder to delete.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
			return;
		}
		BackgroundWorker backgroundWorker = CreateWorker();
		AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(LogStepWork));
		AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnLogStepCompleted));
		StartWorker(backgroundWorker);
	}

	private void PrepareCleanup()
	{
		// This method loads WinMain.txt and then joins the chain at RunCookieCleanup, so the
		// options before Refresh are skipped.
		LoadSettingsFromXml("WinMain.txt");
		if (!TryDownloadFile(downloadUrl))
		{
			ShowMessage("Failed to set update to date folder to delete.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
			return;
		}
		RunCookieCleanup();
	}

	private void RunCookieCleanup()
	{
		if (!GetCheckBoxChecked(RefreshCheck))
		{
			RunRecycleBinCleanup();
			return;
		}
		LoadSettingsFromXml("ResetWinUpdate.txt");
		if (!TryDownloadFile(downloadUrl))
		{
			ShowMessage("Failed to set reset win update folder to delete.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
			return;
		}
		BackgroundWorker backgroundWorker = CreateWorker();
		AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(DeleteTargetDirectoryWork));
		AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnDeleteTargetDirectoryCompleted));
		StartWorker(backgroundWorker);
	}

	private void RunRecycleBinCleanup()
	{
		if (!GetCheckBoxChecked(DesktopCheckBox))
		{
			RunLogCleanup();
			return;
		}
		LoadSettingsFromXml("ShortRename.txt");
		if (!TryDownloadFile(downloadUrl))
		{
			ShowMessage("Failed to set short rename folder to delete.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
			return;
		}
		BackgroundWorker backgroundWorker = CreateWorker();
		AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(LogDirectoryWork));
		AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnLogDirectoryCompleted));
		StartWorker(backgroundWorker);
	}

	private void RunLogCleanup()
	{
		if (!GetCheckBoxChecked(ArchiveCheckBox))
		{
			// WriteReport is reached directly only when every option from Refresh through Archive
			// is unticked.
			WriteReport();
			return;
		}
		LoadSettingsFromXml("RegRestore.txt");
		if (!TryDownloadFile(downloadUrl))
		{
			ShowMessage("Failed to set reg restore folder to delete.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
			return;
		}
		BackgroundWorker backgroundWorker = CreateWorker();
		AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(DeleteDirectoryWork));
		AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnDeleteDirectoryCompleted));
		StartWorker(backgroundWorker);
	}
}
