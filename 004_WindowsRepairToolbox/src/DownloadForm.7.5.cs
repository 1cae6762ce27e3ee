/*
 * Downloads a zip into the program's startup folder and shows its progress on the form.
 * HandleUpdateClick decides whether the cached copy under Tools can be used or must be replaced,
 * then starts an asynchronous WebClient download. That download's progress events update the
 * labels and bar and record totalBytes. OnDownloadCompleted6 checks the finished file against
 * totalBytes: on a match it starts a background worker, and on a mismatch it restarts the download
 * through the start button up to twice. When isBusy is set, dialogs are replaced by logText
 * entries and programmatic button clicks.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void HandleDownloadProgress3(object sender, DownloadProgressChangedEventArgs e)
	{
		// Average speed since the stopwatch started, in KB per second; for example 2,097,152 bytes
		// after 4 seconds gives 2048 / 4 = "512.00kb/s".
		speedLabel2.Text = ((double)e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString("0.00") + "kb/s";
		// Kept so the completion handler can compare the file on disk against the size the server
		// reported.
		totalBytes = e.TotalBytesToReceive;
		// Bytes are divided by 1024 twice, so 5,242,880 bytes shows as "5.00 MB".
		sizeLabel.Text = string.Format("{0} MB / {1} MB", ((double)e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + "%";
	}

	/// <summary>
	/// Handles the end of a download. A cancelled download is split into a connection failure or a
	/// user cancel, and both paths delete the partial zip and reset the UI; a finished download is
	/// size-checked.
	/// </summary>
	private void OnDownloadCompleted6(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch is reset so the next download's speed is measured from zero.
			ResetStopwatch(stopwatch);
			webClient = null;
			// IsInternetAvailable decides the message only; both cancelled branches otherwise do
			// the same cleanup.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox("Download Failed, please ensure you have an internet connection and try again.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinPaths(GetStartupPath(), "Sg6bm86sfbnt.zip")))
				{
					DeleteFile(JoinPaths(GetStartupPath(), "Sg6bm86sfbnt.zip"));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, "...");
				SetControlText(speedLabel2, "...");
				SetControlText(percentLabel2, "...");
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetStatusLabels();
				}
				SetControlEnabled(startButton5, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox("Operation Cancelled", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinPaths(GetStartupPath(), "Sg6bm86sfbnt.zip")))
				{
					DeleteFile(JoinPaths(GetStartupPath(), "Sg6bm86sfbnt.zip"));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, "...");
				SetControlText(speedLabel2, "...");
				SetControlText(percentLabel2, "...");
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetStatusLabels();
				}
				SetControlEnabled(startButton5, true);
			}
			// The size check runs only for downloads that were not cancelled.
			if (!IsCancelled(e))
			{
				// A match against the last reported TotalBytesToReceive counts as a complete
				// download.
				if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), "Sg6bm86sfbnt.zip"))) == totalBytes)
				{
					if (!isBusy)
					{
						SetControlText(statusLabel, "Extracting...");
					}
					BackgroundWorker backgroundWorker = CreateWorker();
					// The DoWork delegate is created once and stored in HandlerCache, then reused
					// on later completions.
					AddDoWorkHandler(backgroundWorker, HandlerCache.WorkHandler06 ?? (HandlerCache.WorkHandler06 = new DoWorkEventHandler(HandlerCache.Instance.AddFoldersToArchive)));
					AddCompletedHandler(backgroundWorker, HandleVerifyCompleted);
					StartWorker(backgroundWorker);
				}
				else if (Counter10 < 2)
				{
					// Counter10 goes 0→1→2 across retries, so at most two restarts happen before
					// the failure branch below resets it.
					Counter10++;
					if (DirectoryExists(JoinPaths(GetStartupPath(), "Sg6bm86sfbnt")))
					{
						// Clears the extracted folder so a retry does not mix old and new content.
						DeleteDirectory(JoinPaths(GetStartupPath(), "Sg6bm86sfbnt"), true);
					}
					SetControlText(messageLabel, "Retrying...");
					SetControlEnabled(startButton5, true);
					// The start button is enabled just for this programmatic click and disabled
					// again right after.
					ClickButton(startButton5);
					SetControlEnabled(startButton5, false);
				}
				else
				{
					// With isBusy set, the failure is appended to logText and the cancel button is
					// clicked instead of showing a dialog.
					if (isBusy)
					{
						SetControlEnabled(startButton5, true);
						SetControlText(messageLabel, "");
						logText = JoinThreeStrings(logText, "Download failed: the file did not match the expected size.", GetNewLine());
						ClickButton(CancelButton);
					}
					else
					{
						ShowMessageBox("The downloaded file did not match the expected size.", "Download Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					Counter10 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel, "...");
					SetControlText(speedLabel2, "...");
					SetControlText(percentLabel2, "...");
					SetControlText(messageLabel, "");
					SetControlEnabled(startButton5, true);
				}
			}
		}
		catch (Exception ex)
		{
			// webClient is cleared here as on normal completion, so the form no longer holds the
			// failed client.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(startButton5, true);
				logText = JoinThreeStrings(logText, "Download failed.", GetNewLine());
				ClickButton(CancelButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(startButton5, true);
		}
	}

	/// <summary>
	/// Uses the cached tool under Tools when it is present and NeedsUpdate reports no update;
	/// otherwise it clears the folder and starts a fresh download.
	/// </summary>
	private void HandleUpdateClick(object sender, EventArgs e)
	{
		try
		{
			// A non-null webClient means a download is still running, so a second one is refused.
			if (HasWebClient())
			{
				ShowMessageBox("A download is already in progress.", "Please wait", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// CancelButton stays disabled while this method works and is re-enabled on every early
			// return and in the catch.
			SetControlEnabled(CancelButton, false);
			// targetPath and sourceUrl are read after this call.
			LoadConfig("https://files.updates.example/osCleaner/MBSCv1.zip");
			if (DirectoryExists(JoinPaths(GetStartupPath(), "Tools")))
			{
				// A Tools folder without the expected file is wiped and recreated before
				// downloading.
				if (!FileExists(JoinThreeStrings(GetStartupPath(), "\\Tools\\", targetPath)))
				{
					DeleteDirectory(JoinPaths(GetStartupPath(), "Tools"), true);
					EnsureDirectory(JoinPaths(GetStartupPath(), "Tools"));
				}
				else if (!NeedsUpdate(JoinThreeStrings(GetStartupPath(), "\\Tools\\", targetPath), sourceUrl))
				{
					// The cached file is current, so it is used directly: when isBusy is set the
					// next step is triggered through startButton6, otherwise the tool is launched.
					SetControlEnabled(CancelButton, true);
					if (isBusy)
					{
						ClickButton(startButton6);
					}
					else
					{
						RunProcess(JoinPaths(GetStartupPath(), "Tools"), targetPath);
					}
					return;
				}
				else if (isBusy)
				{
					// When isBusy is set, an outdated cache is replaced without asking.
					DeleteDirectory(JoinPaths(GetStartupPath(), "Tools"), true);
					EnsureDirectory(JoinPaths(GetStartupPath(), "Tools"));
				}
				else
				{
					// Yes replaces the cache, No runs the cached file anyway, and Cancel stops.
					DialogResult result = ShowMessageBox(JoinFourStrings("The file in the cache did not match the expected FILE SIZE!", GetNewLine(), GetNewLine(), "Would you like to delete it and download a fresh one?"), "Listen...", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (result == DialogResult.No)
					{
						SetControlEnabled(CancelButton, true);
						RunProcess(JoinPaths(GetStartupPath(), "Tools"), targetPath);
						return;
					}
					if (result != DialogResult.Yes)
					{
						SetControlEnabled(CancelButton, true);
						return;
					}
					DeleteDirectory(JoinPaths(GetStartupPath(), "Tools"), true);
					EnsureDirectory(JoinPaths(GetStartupPath(), "Tools"));
				}
			}
			else
			{
				EnsureDirectory(JoinPaths(GetStartupPath(), "Tools"));
			}
			// A false result aborts before any WebClient is created.
			if (!DownloadFile(sourceUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(CancelButton, true);
					logText = JoinThreeStrings(logText, "Update failed.", GetNewLine());
					ClickButton(startButton6);
					return;
				}
				ShowMessageWithOptions(JoinFourStrings("Download Failed, please ensure you have an internet connection and try again.", GetNewLine(), GetNewLine(), "If the problem persists, press OK to open the download page. Then you can download the malwarebytes zip from there."), "Download Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "https://downloads.malwarebytes.com/file/cc_win");
				SetControlEnabled(CancelButton, true);
				return;
			}
			// Assigning webClient marks the download as running for the check at the top.
			webClient = CreateWebClient();
			{
				// Completion is routed to OnDownloadCompleted7, not to OnDownloadCompleted6 above.
				AddDownloadCompletedHandler(webClient, OnDownloadCompleted7);
				AddDownloadProgressHandler(webClient, ReportDownloadProgress);
				// The stopwatch starts just before the download so the speed shown in
				// ReportDownloadProgress covers only this transfer.
				StartStopwatch(stopwatch);
				DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), "Sg6bm86sfbnt.zip"));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(CancelButton, true);
				logText = JoinThreeStrings(logText, "Update failed.", GetNewLine());
				ClickButton(startButton6);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(CancelButton, true);
		}
	}

	/// <summary>
	/// Updates the same labels, bar and totalBytes, in the same way as HandleDownloadProgress3.
	/// </summary>
	private void ReportDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = ((double)e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString("0.00") + "kb/s";
		totalBytes = e.TotalBytesToReceive;
		sizeLabel.Text = string.Format("{0} MB / {1} MB", ((double)e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + "%";
	}
}
