/*
 * Runs one file download for the form. The start handler first checks the Downloads folder under
 * the startup path and decides whether to create it, wipe it, reuse a file already there or start
 * over. It then checks that the server can be reached and starts an asynchronous web client
 * download. Progress events update the speed, percent and size labels and record the expected
 * total size. The completion handler compares that size with the saved file's length: on a
 * mismatch it retries until counter37 reaches 2, and on a match it extracts on a background
 * worker. When isBusy2 is set, failures are appended to logText and Button68 is clicked instead of
 * showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnStartClick6(object sender, EventArgs e)
	{
		try
		{
			// Refuses a second start while a transfer is in progress.
			if (IsDownloading())
			{
				ShowMessageWithOptions("A download is already running.", "Download", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// The start button stays disabled for the whole run, and each early return below
			// re-enables it.
			SetControlEnabled(Button86, false);
			LoadConfig("Downloader");
			// The folder is missing, so create it. If the folder exists but targetFolder is not in
			// it, wipe and recreate it. If targetFolder exists and CheckRemoteFile returns true,
			// download again or ask the user. Otherwise reuse the existing file.
			if (!DirectoryExists(CombinePaths(GetStartupPath(), "Downloads")))
			{
				EnsureDirectory(CombinePaths(GetStartupPath(), "Downloads"));
			}
			else if (!FileExists(JoinThreeStrings(GetStartupPath(), "\\Downloads\\", targetFolder)))
			{
				DeleteDirectory(CombinePaths(GetStartupPath(), "Downloads"), true);
				EnsureDirectory(CombinePaths(GetStartupPath(), "Downloads"));
			}
			else if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), "\\Downloads\\", targetFolder), sourceUrl2))
			{
				// With isBusy2 set, there is no prompt and the folder is always cleared for a
				// fresh download.
				if (isBusy2)
				{
					DeleteDirectory(CombinePaths(GetStartupPath(), "Downloads"), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), "Downloads"));
				}
				else
				{
					DialogResult result = ShowMessageWithOptions(JoinFourStrings("This file has already been downloaded.", GetNewLine(), GetNewLine(), "Do you want to download it again?"), "Download", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					// No launches the file already downloaded. Cancel, or any result other than
					// Yes, just re-enables the button. Only Yes falls through to wipe the folder
					// and download again.
					if (result == DialogResult.No)
					{
						SetControlEnabled(Button86, true);
						LaunchInstaller(CombinePaths(GetStartupPath(), "Downloads"), targetFolder);
						return;
					}
					if (result != DialogResult.Yes)
					{
						SetControlEnabled(Button86, true);
						return;
					}
					DeleteDirectory(CombinePaths(GetStartupPath(), "Downloads"), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), "Downloads"));
				}
			}
			else
			{
				// Existing file kept: with isBusy2 set, control passes to Button68; otherwise the
				// installer is launched.
				SetControlEnabled(Button86, true);
				if (isBusy2)
				{
					ClickButton(Button68);
				}
				else
				{
					LaunchInstaller(CombinePaths(GetStartupPath(), "Downloads"), targetFolder);
				}
				return;
			}
			// Connectivity probe against the source URL before any WebClient is created.
			if (!TryFetchContent(sourceUrl2))
			{
				if (!isBusy2)
				{
					ShowMessageFull(JoinFourStrings("Unable to reach the download server.", GetNewLine(), GetNewLine(), "Please check your internet connection."), "Download", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "Download");
					SetControlEnabled(Button86, true);
				}
				else
				{
					SetControlEnabled(Button86, true);
					logText = JoinThreeStrings(logText, "Download server unreachable", GetNewLine());
					ClickButton(Button68);
				}
				return;
			}
			using (webClient = CreateWebClient())
			{
				// Handlers are attached before the download starts so no progress or completion
				// event is missed. The stopwatch started here drives the speed calculation.
				AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted30);
				AddDownloadProgressHandler(webClient, OnDownloadProgressChanged24);
				StartStopwatch(stopwatch);
				// The file is saved as fileName2 under Downloads, the same path the completion
				// handler measures and deletes.
				StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), "\\Downloads\\", fileName2));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex));
				SetControlEnabled(Button86, true);
			}
			else
			{
				SetControlEnabled(Button86, true);
				logText = JoinThreeStrings(logText, "Fox Error - ", GetNewLine());
				ClickButton(Button68);
			}
		}
	}

	private void OnDownloadProgressChanged24(object sender, DownloadProgressChangedEventArgs e)
	{
		// Average speed since start, not instantaneous. For example, 2,048,000 bytes after 4
		// seconds is 2000 KB divided by 4, which gives "500 KB/s".
		speedLabel2.Text = $"{GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds:0} KB/s";
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = $"{e.ProgressPercentage}%";
		// Sizes in MB with up to two decimals. For example, 5,242,880 of 10,485,760 bytes shows "5
		// / 10 MB".
		bytesLabel2.Text = $"{e.BytesReceived / 1024.0 / 1024.0:0.##} / {e.TotalBytesToReceive / 1024.0 / 1024.0:0.##} MB";
		// Kept for the size check in OnDownloadCompleted30.
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted30(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			webClient = null;
			// A cancelled download is split by connectivity. Both branches delete the partial file
			// and reset the labels, and differ only in the messages shown.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage("No internet connection detected");
				if (FileExists(JoinThreeStrings(GetStartupPath(), "\\Downloads\\", fileName2)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), "\\Downloads\\", fileName2));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, "Connection lost");
				SetControlText(speedLabel2, "Remaining = Calculating...");
				SetControlText(percentLabel2, "0%");
				SetControlText(messageLabel, "");
				if (isBusy2)
				{
					ResetDisplay();
				}
				SetControlEnabled(Button86, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage("Download cancelled");
				if (FileExists(JoinThreeStrings(GetStartupPath(), "\\Downloads\\", fileName2)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), "\\Downloads\\", fileName2));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, "Download cancelled");
				SetControlText(speedLabel2, "Remaining = Calculating...");
				SetControlText(percentLabel2, "0%");
				SetControlText(messageLabel, "");
				if (isBusy2)
				{
					ResetDisplay();
				}
				SetControlEnabled(Button86, true);
			}
			if (!IsCancelled(e))
			{
				// A finished download whose file length differs from the last reported total
				// counts as incomplete.
				if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), "\\Downloads\\", fileName2))) != totalBytes)
				{
					// Gives up once counter37 reaches 2 and resets the counter so a later run gets
					// fresh retries.
					if (counter37 >= 2)
					{
						if (!isBusy2)
						{
							ShowMessageWithOptions("The download could not be completed.", "Download", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
						else
						{
							SetControlEnabled(Button86, true);
							SetControlText(messageLabel, "");
							logText = JoinThreeStrings(logText, "Download failed", GetNewLine());
							ClickButton(Button68);
						}
						counter37 = 0;
						SetProgressValue(progressBar2, 0);
						SetControlText(bytesLabel2, "Giving Up!");
						SetControlText(speedLabel2, "Please restart the app & try again");
						SetControlText(percentLabel2, "");
						SetControlText(messageLabel, "");
						SetControlEnabled(Button86, true);
					}
					else
					{
						// Retry: clears the whole folder, then enables Button86 around a
						// programmatic click that re-enters OnStartClick6, and disables it again
						// while that run proceeds.
						counter37++;
						if (DirectoryExists(CombinePaths(GetStartupPath(), "Downloads")))
						{
							DeleteDirectory(CombinePaths(GetStartupPath(), "Downloads"), true);
						}
						SetControlText(messageLabel, "Invaild size! Retrying now. Please wait");
						SetControlEnabled(Button86, true);
						ClickButton(Button86);
						SetControlEnabled(Button86, false);
					}
				}
				else
				{
					// Sizes match. The status text is shown only when isBusy2 is not set.
					// ExtractArchive7 runs off the UI thread and OnExtractCompleted8 handles its
					// result.
					if (!isBusy2)
					{
						SetControlText(statusLabel, "Verifing download integrity. Please wait...");
					}
					BackgroundWorker worker = CreateBackgroundWorker();
					AddDoWorkHandler(worker, ExtractArchive7);
					AddWorkerCompletedHandler(worker, OnExtractCompleted8);
					StartWorkerAsync(worker);
				}
			}
		}
		catch (Exception ex)
		{
			// Any failure here clears the client reference and always ends with the start button
			// enabled.
			webClient = null;
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			else
			{
				SetControlEnabled(Button86, true);
				logText = JoinThreeStrings(logText, "Fox Error - ", GetNewLine());
				ClickButton(Button68);
			}
			SetControlEnabled(Button86, true);
		}
	}
}
