/*
 * Runs the form's start action as an updater and launcher. Unless the client is reported active,
 * it ends WindowsRepairCLI processes, then runs the copy already in the startup path's
 * Windows_Repair_Toolbox folder or downloads a fresh one there. The isBusy2 flag switches from
 * dialogs to unattended handling, where outcomes go to logText and cancelButton12 is clicked in
 * code. cancelButton16 is disabled while work proceeds and re-enabled on the early returns and
 * failures after that point. Transfer progress is shown by OnDownloadProgressChanged12, which
 * reads the stopwatch started just before the download.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void HandleStartClick3(object sender, EventArgs e)
	{
		try
		{
			if (IsClientActive())
			{
				ShowMessage("The repair tool is currently running. Close it before updating.", "Windows_Repair_Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			RefreshControls();
			// With isBusy2 and a pending install set, the interface is reset and the flag cleared
			// instead of starting anything. If that reset throws, the error is shown and the
			// normal flow continues.
			if (this.isBusy2 && this.isInstallPending)
			{
				try
				{
					ResetInterface();
					this.isInstallPending = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadGlobalSetting("SHA256_Hash");
			// In unattended mode with installPath equal to the executable name, the work is handed
			// to cancelButton12 rather than updating.
			if (this.isBusy2 && StringsEqual(installPath, "Windows_Repair_Toolbox.exe"))
			{
				ClickButton(this.cancelButton12);
				return;
			}
			// Errors while listing or ending processes are swallowed so that one stubborn process
			// does not stop the update.
			try
			{
				if (Is64BitOs())
				{
					Process[] array = GetProcessesByName("WindowsRepairCLI");
					for (int num = 0; num < array.Length; num++)
					{
						KillProcess(array[num]);
					}
				}
				else
				{
					Process[] array = GetProcessesByName("WindowsRepairCLI");
					for (int num = 0; num < array.Length; num++)
					{
						KillProcess(array[num]);
					}
				}
			}
			catch (Exception)
			{
			}
			SetControlEnabled(this.cancelButton16, false);
			LoadSettingsFromXml(Is64BitOs() ? "Settings_x64" : "Settings_x86");
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), "\\Windows_Repair_Toolbox")))
			{
				CreateDirectoryPath(ConcatStrings(GetStartupPath(), "\\Windows_Repair_Toolbox"));
			}
			else if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Windows_Repair_Toolbox\\", this.fileName)))
			{
				// When the remote copy is not reported as larger, the existing file is kept. It is
				// run, or in unattended mode cancelButton12 is clicked instead.
				if (!IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), "\\Windows_Repair_Toolbox\\", this.fileName), this.downloadUrl))
				{
					SetControlEnabled(this.cancelButton16, true);
					if (this.isBusy2)
					{
						ClickButton(this.cancelButton12);
						return;
					}
					LaunchExecutable(ConcatStrings(GetStartupPath(), "\\Windows_Repair_Toolbox"), this.fileName);
					return;
				}
				// Busy or paused runs wipe and recreate the folder without asking.
				if (this.isBusy2 || this.isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), "\\Windows_Repair_Toolbox"), true);
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), "\\Windows_Repair_Toolbox"));
				}
				else
				{
					DialogResult dialogResult = ShowMessage(ConcatFourStrings("A newer version of Windows_Repair_Toolbox is available.", GetNewLine(), GetNewLine(), "Selecting 'Yes' will download it, 'No' will run the current version."), "Update Available", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					// No runs the existing copy. Yes falls through to wipe the folder and
					// download. Cancel, or any other result, only re-enables the button.
					if (dialogResult == DialogResult.No)
					{
						SetControlEnabled(this.cancelButton16, true);
						LaunchExecutable(ConcatStrings(GetStartupPath(), "\\Windows_Repair_Toolbox"), this.fileName);
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						SetControlEnabled(this.cancelButton16, true);
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), "\\Windows_Repair_Toolbox"), true);
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), "\\Windows_Repair_Toolbox"));
				}
			}
			LoadSettingsFromXml(Is64BitOs() ? "Download_x64" : "Download_x86");
			// A failed TryDownloadFile stops the update: the user gets an error dialog, or
			// unattended runs log "Download failed." and click cancelButton12.
			if (!TryDownloadFile(this.downloadUrl))
			{
				if (!this.isBusy2)
				{
					ShowMessageWithOptions(ConcatFourStrings("The update could not be downloaded.", GetNewLine(), GetNewLine(), "Please check the connection and try again."), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "Windows_Repair_Toolbox.chm");
					SetControlEnabled(this.cancelButton16, true);
					return;
				}
				SetControlEnabled(this.cancelButton16, true);
				this.logText = ConcatThreeStrings(this.logText, "Download failed.", GetNewLine());
				ClickButton(this.cancelButton12);
				return;
			}
			LoadSettingsFromXml(Is64BitOs() ? "Settings_x64" : "Settings_x86");
			WebClient client;
			this.webClient = client = CreateWebClient();
			try
			{
				// Both handlers are attached and the stopwatch started before the asynchronous
				// download begins, so progress events and speed refer to this transfer.
				AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(DownloadCompleted));
				AddDownloadProgressChangedHandler(this.webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged12));
				StartStopwatch(this.stopwatch);
				DownloadFileAsyncToPath(this.webClient, CreateUri(this.downloadUrl), ConcatThreeStrings(GetStartupPath(), "\\Windows_Repair_Toolbox\\", this.archiveFileName));
			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}
		catch (Exception ex2)
		{
			// On any exception webClient is cleared; interactive runs see the message, while
			// unattended ones log the failure and click cancelButton12.
			this.webClient = null;
			if (!this.isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetControlEnabled(this.cancelButton16, true);
				this.logText = ConcatThreeStrings(this.logText, "Download failed.", GetNewLine());
				ClickButton(this.cancelButton12);
			}
			SetControlEnabled(this.cancelButton16, true);
		}
	}

	private void OnDownloadProgressChanged12(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is an average since the stopwatch started, not an instantaneous rate: 2,048,000
		// bytes after 4 s gives 2000 / 4 = 500.00 KB/s.
		this.speedLabel.Text = string.Format("{0} KB/s", (GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString("0.00"));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + "%";
		// Sizes use the "00.00" format, so 5,242,880 bytes shows as 05.00 MB. The total is also
		// kept in totalBytes.
		this.statusLabel.Text = string.Format("Downloaded: {0} / {1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("00.00"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("00.00"));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
