/*
 * Handles the end of the pscp.exe download started by ActionButton38 and holds the toolbox's link
 * and fix handlers. When the download ends, the handler takes one of four paths: cancelled,
 * complete (the file goes to a background worker for unzipping), failed after the retry limit, or
 * retried by clicking ActionButton38 again. The isBusy flag is shared across these paths and
 * selects the reporting style. When set, errors go to logText and cancelButton15 is clicked;
 * otherwise a message box is shown and the labels are reset. ActionButton38Retries carries the
 * retry count from one completion to the next.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

public partial class AppConfig : Form
{
	private void OnActionButton38DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch and webClient are cleared before any branch, so the HasWebClient check
			// after the retry sees only a client created by that retry.
			ResetStopwatch(this.downloadStopwatch);
			this.webClient = null;
			// On cancellation the partial pscp.exe is deleted and the UI is reset. The two
			// sub-branches differ only in their message and label text, which depend on whether
			// the internet is reachable.
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBoxWithDefault("Update Failed... Whateva dawg never happen.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinStrings(GetStartupPath(), "pscp.exe")))
					{
						DeleteFile(JoinStrings(GetStartupPath(), "pscp.exe"));
					}
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.bytesLabel2, "Updating Registrations...");
					SetControlText(this.speedLabel2, "Error Please Close The Toolbox and Run Again.");
					SetControlText(this.percentLabel2, "");
					SetControlText(this.messageLabel, "");
					if (this.isBusy)
					{
						ResetInterface();
					}
					SetEnabled(this.ActionButton38, true);
				}
				else if (IsInternetAvailable())
				{
					ShowMessageBoxWithDefault("Download cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinStrings(GetStartupPath(), "pscp.exe")))
					{
						DeleteFile(JoinStrings(GetStartupPath(), "pscp.exe"));
					}
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.bytesLabel2, "Updating Registrations...");
					SetControlText(this.speedLabel2, "You can close this screen if you like, the download will continue in the background and alert you when finished.");
					SetControlText(this.percentLabel2, "HIT CTRL+C TO COPY TEXT");
					SetControlText(this.messageLabel, "");
					if (this.isBusy)
					{
						ResetInterface();
					}
					SetEnabled(this.ActionButton38, true);
				}
				return;
			}

			// A download counts as complete only when the saved file's length equals totalBytes. A
			// shorter or longer file falls through to the retry logic.
			if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), "pscp.exe"))) == this.totalBytes)
			{
				// The counter is reset on success so that a later download starts with its full
				// retry allowance.
				this.ActionButton38Retries = 0;
				if (!this.isBusy)
				{
					SetControlText(this.statusLabel5, "Update Complete.");
				}
				BackgroundWorker worker = CreateBackgroundWorker();
				// The DoWork handler is built once and stored in the cache field by the ??
				// assignment. Later completions reuse that same delegate instance.
				AddDoWorkHandler(worker, HandlerCache.CachedUnzipActionButton38Archive ?? (HandlerCache.CachedUnzipActionButton38Archive = new DoWorkEventHandler(HandlerCache.Instance.UnzipActionButton38Archive)));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnActionButton38UnzipCompleted));
				StartWorkerAsync(worker);
				return;
			}

			// Counting from zero, the first two mismatches each raise the count and retry. The
			// third mismatch sees a count of 2 and fails, so there are at most three attempts in
			// all.
			if (this.ActionButton38Retries >= 2)
			{
				if (FileExists(JoinStrings(GetStartupPath(), "pscp.exe")))
				{
					DeleteFile(JoinStrings(GetStartupPath(), "pscp.exe"));
				}
				// Outside a busy run the user is told directly. Inside one, the failure is
				// appended to logText and cancelButton15 is clicked to end that run.
				if (!this.isBusy)
				{
					ShowMessageBoxWithDefault("Update Failed... Whateva dawg never happen.", "Update Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					this.ActionButton38Retries = 0;
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.bytesLabel2, "Updating Registrations...");
					SetControlText(this.speedLabel2, "Error Please Close The Toolbox and Run Again.");
					SetControlText(this.percentLabel2, "");
					SetControlText(this.messageLabel, "");
					SetEnabled(this.ActionButton38, true);
				}
				else
				{
					SetEnabled(this.ActionButton38, true);
					SetControlText(this.messageLabel, "");
					this.logText = JoinThreeStrings(this.logText, "Update Failed... Whateva dawg never happen.", GetNewLine());
					PerformButtonClick(this.cancelButton15);
				}
				return;
			}

			// The count is raised before the re-click, so the next completion sees this attempt.
			this.ActionButton38Retries++;
			if (FileExists(JoinStrings(GetStartupPath(), "pscp.exe")))
			{
				DeleteFile(JoinStrings(GetStartupPath(), "pscp.exe"));
			}
			SetControlText(this.messageLabel, "Retrying...");
			// The button is enabled first, because WinForms ignores a simulated click on a
			// disabled button.
			SetEnabled(this.ActionButton38, true);
			PerformButtonClick(this.ActionButton38);
			// If the re-click created a new client, the button is disabled again so a second
			// download cannot be started on top of it.
			if (HasWebClient())
			{
				SetEnabled(this.ActionButton38, false);
			}
		}
		catch (Exception ex)
		{
			// Exceptions get the same busy versus not-busy split as the failure branch. The client
			// is cleared here too.
			this.webClient = null;
			if (!this.isBusy)
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.ActionButton38Retries = 0;
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.bytesLabel2, "Updating Registrations...");
				SetControlText(this.speedLabel2, "Error Please Close The Toolbox and Run Again.");
				SetControlText(this.percentLabel2, "Error Please Close The Toolbox and Run Again.");
				SetControlText(this.messageLabel, "");
				SetEnabled(this.ActionButton38, true);
			}
			else
			{
				SetEnabled(this.ActionButton38, true);
				this.logText = JoinThreeStrings(this.logText, "Error Please Close The Toolbox and Run Again.", GetNewLine());
				PerformButtonClick(this.cancelButton15);
			}
		}
	}

	private void OpenPsToolsPage(object sender, EventArgs e)
	{
		// Each link handler wraps its launch in try/catch, so a failure to open the target shows
		// an error box instead of escaping the event.
		try
		{
			LaunchProcess(JoinStrings(GetStartupPath(), "pstools.zip"), "http://203.0.113.10/pr/pstools.zip");
		}
		catch (Exception ex)
		{
			ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OpenWalkthroughs(object sender, EventArgs e)
	{
		try
		{
			LaunchProcess(JoinStrings(GetStartupPath(), "walkthroughs.rtf"), "http://bit.ly/twrx4b");
		}
		catch (Exception ex)
		{
			ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OpenWebsite(object sender, EventArgs e)
	{
		try
		{
			StartProcessByName("http://www.forum.example/forums/posts.php?do=WEBredirect&p=266");
		}
		catch (Exception ex)
		{
			ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OpenSupportPage(object sender, EventArgs e)
	{
		try
		{
			StartProcessByName("http://www.forum.example/forums/posts.php?do=WEBredirect&p=269");
		}
		catch (Exception ex)
		{
			ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OpenChangelog(object sender, EventArgs e)
	{
		try
		{
			// The changelog address is chosen by the result of HasHardwareVendorMatch.
			if (HasHardwareVendorMatch())
			{
				StartProcessByName("http://changelogs.forum.example");
			}
			else
			{
				StartProcessByName("http://toolbox.example/toolbox/changelog.txt");
			}
		}
		catch (Exception ex)
		{
			ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void RunElevatorFix(object sender, EventArgs e)
	{
		try
		{
			// When IsServicePackInstalled returns true, only the reboot prompt is shown and
			// nothing is launched.
			if (IsServicePackInstalled())
			{
				ShowMessageBoxWithDefault("Please reboot the PC for changes to apply.", "Windows Repair Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			StartProcessWithArguments("http://toolbox.example/toolbox/Fix-Elevator.exe", "Elevator_Fix.exe");
		}
		catch (Exception ex)
		{
			ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}
}
