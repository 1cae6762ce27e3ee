/*
 * Runs a chain of asynchronous WebClient downloads into the Resources folder and drives the form's
 * progress labels, bar and status text from them. ShowFinalStatus checks the finished file's
 * length against totalBytes, which the progress handlers keep up to date, logs the completion,
 * then calls DownloadHealthCheckFile. That method downloads downloadUrl2 when EnableSoundCheckBox
 * is ticked and otherwise hands off to StopProcessesAndDownloadPatch. A full-length result in
 * OnHealthCheckFileDownloadCompleted leads to BeginFileDownload, which logs a start time and
 * downloads the same URL again. On a length mismatch each completion handler deletes the file and
 * retries, giving up after two retries counted in attempts or healthCheckRetries.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler for a download. It decides whether to continue the chain, retry through
	/// CheckForUpdates, or stop and return the form to its idle state.
	/// </summary>
	private void ShowFinalStatus(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			SetProgressValue(progressBar, 0);
			// The two cancel branches differ only in their message, chosen by whether the
			// connection is down. Both delete the partial file so that a later length check never
			// sees a truncated copy.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox("No internet connection", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "C:\\Windows_Repair_Toolbox\\Resources\\", fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "C:\\Windows_Repair_Toolbox\\Resources\\", fileName2));
				}
			}
			else if (IsCancelled(e))
			{
				ShowMessageBox("Download canceled", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "C:\\Windows_Repair_Toolbox\\Resources\\", fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "C:\\Windows_Repair_Toolbox\\Resources\\", fileName2));
				}
			}
			// The labels are reset on every path, including cancellation, before the early return
			// below.
			SetControlText(sizeLabel, "...");
			SetControlText(speedLabel, "...");
			SetControlText(percentLabel, "...");
			SetControlText(statusGroup, "Downloading update");
			if (IsCancelled(e))
			{
				return;
			}
			// totalBytes is the TotalBytesToReceive from the last progress event, so a file whose
			// length equals it counts as complete.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "C:\\Windows_Repair_Toolbox\\Resources\\", fileName2))) == totalBytes)
			{
				attempts = 0;
				// The log file is opened in append mode, so each completion adds a line and a
				// blank line to the existing Log.txt.
				using (StreamWriter writer = CreateStreamWriter(ConcatStrings(GetStartupPath(), "\\Log.txt"), true))
				{
					writer.WriteLine("Download completed: {0}", DateTime.Now.ToShortTimeString());
					writer.WriteLine("");
					writer.Close();
				}
				DownloadHealthCheckFile();
			}
			else if (attempts >= 2)
			{
				// This branch is the third mismatch in a row. With attempts at 0 and then 1 it
				// retries, and once it reaches 2 it deletes the file, reports the error and resets
				// the counter.
				if (File.Exists(Application.StartupPath + "C:\\Windows_Repair_Toolbox\\Resources\\" + fileName2))
				{
					File.Delete(Application.StartupPath + "C:\\Windows_Repair_Toolbox\\Resources\\" + fileName2);
				}
				MessageBox.Show("Critical error while checking for app update, update canceled", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				attempts = 0;
				progressBar.Value = 0;
				sizeLabel.Text = "...";
				speedLabel.Text = "...";
				percentLabel.Text = "...";
				statusGroup.Text = "Downloading update";
				ShowIdleState();
			}
			else
			{
				// The counter is raised before the retry so that the next completion sees the new
				// value.
				attempts++;
				if (File.Exists(Application.StartupPath + "C:\\Windows_Repair_Toolbox\\Resources\\" + fileName2))
				{
					File.Delete(Application.StartupPath + "C:\\Windows_Repair_Toolbox\\Resources\\" + fileName2);
				}
				statusGroup.Text = "Downloading update";
				CheckForUpdates();
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ShowIdleState();
		}
	}

	/// <summary>
	/// Starts the download that OnHealthCheckFileDownloadCompleted finishes, and that handler can
	/// call this method again to retry.
	/// </summary>
	private void DownloadHealthCheckFile()
	{
		if (GetCheckBoxChecked(EnableSoundCheckBox))
		{
			try
			{
				LoadConfig("Download progress: 0");
				// The loop sets the status text and reads it back until the two match.
				while (StringNotEquals(GetControlText(statusGroup), "Checking server..."))
				{
					SetControlText(statusGroup, "Checking server...");
				}
				// The call starts the download and returns at once. Completion and progress arrive
				// later through the two handlers attached here, and downloadTimer is started first
				// so that the speed figure has an elapsed time.
				using (WebClient client = webClient = CreateWebClient())
				{
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnHealthCheckFileDownloadCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnHealthCheckFileDownloadProgress));
					StartStopwatch(downloadTimer);
					StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings("C:\\Windows_Repair_Toolbox\\Resources\\", fileName2));
				}
			}
			catch (Exception ex)
			{
				// Clearing webClient after a failed start leaves no half-set-up client in the
				// field.
				webClient = null;
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ShowIdleState();
			}
		}
		else
		{
			StopProcessesAndDownloadPatch();
		}
	}

	/// <summary>
	/// Updates the form on each progress event, and the completion handler depends on the
	/// totalBytes it stores.
	/// </summary>
	private void OnHealthCheckFileDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is the received bytes in MiB divided by elapsed seconds, for example 5,242,880
		// bytes after 2 s gives "2.50 MB/s".
		speedLabel.Text = string.Format("{0} MB/s", (GetBytesReceived(e) / 1024.0 / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString("0.00"));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage + "%";
		// Sizes are shown in MiB to two decimals, for example 1,572,864 of 3,145,728 bytes becomes
		// "1.50 MB/3.00 MB".
		sizeLabel.Text = string.Format("{0} MB/{1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Works like ShowFinalStatus, but a complete file leads on to BeginFileDownload. The download
	/// is retried in place rather than through CheckForUpdates.
	/// </summary>
	private void OnHealthCheckFileDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			SetProgressValue(progressBar, 0);
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox("No internet connection", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings("C:\\Windows_Repair_Toolbox\\Resources\\", fileName2)))
				{
					DeleteFile(ConcatStrings("C:\\Windows_Repair_Toolbox\\Resources\\", fileName2));
				}
			}
			else if (IsCancelled(e))
			{
				ShowMessageBox("Download canceled", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings("C:\\Windows_Repair_Toolbox\\Resources\\", fileName2)))
				{
					DeleteFile(ConcatStrings("C:\\Windows_Repair_Toolbox\\Resources\\", fileName2));
				}
			}
			SetControlText(sizeLabel, "...");
			SetControlText(speedLabel, "...");
			SetControlText(percentLabel, "...");
			SetControlText(statusGroup, "Downloading update");
			if (!IsCancelled(e))
			{
				// The path here is the bare Resources path, the same one DownloadHealthCheckFile
				// wrote to.
				if (GetFileLength(CreateFileInfo(ConcatStrings("C:\\Windows_Repair_Toolbox\\Resources\\", fileName2))) == totalBytes)
				{
					healthCheckRetries = 0;
					BeginFileDownload();
				}
				else if (healthCheckRetries < 2)
				{
					// healthCheckRetries moves from 0 to 1 to 2 across two retries, so a third
					// mismatch falls through to the error branch below.
					healthCheckRetries++;
					if (FileExists(ConcatStrings("C:\\Windows_Repair_Toolbox\\Resources\\", fileName2)))
					{
						DeleteFile(ConcatStrings("C:\\Windows_Repair_Toolbox\\Resources\\", fileName2));
					}
					SetControlText(statusGroup, "Downloading update");
					DownloadHealthCheckFile();
				}
				else
				{
					if (FileExists(ConcatStrings("C:\\Windows_Repair_Toolbox\\Resources\\", fileName2)))
					{
						DeleteFile(ConcatStrings("C:\\Windows_Repair_Toolbox\\Resources\\", fileName2));
					}
					ShowMessageBox("Critical error while checking for app update, update canceled", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					healthCheckRetries = 0;
					SetProgressValue(progressBar, 0);
					SetControlText(sizeLabel, "...");
					SetControlText(speedLabel, "...");
					SetControlText(percentLabel, "...");
					SetControlText(statusGroup, "Downloading update");
					ShowIdleState();
				}
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ShowIdleState();
		}
	}

	/// <summary>
	/// Downloads the same URL to the same file as DownloadHealthCheckFile, writing a start entry to
	/// Log.txt beforehand.
	/// </summary>
	private void BeginFileDownload()
	{
		if (GetCheckBoxChecked(EnableSoundCheckBox))
		{
			try
			{
				LoadConfig("Download progress: 0");
				while (StringNotEquals(GetControlText(statusGroup), "Getting server Ready..."))
				{
					SetControlText(statusGroup, "Getting server Ready...");
				}
				using (StreamWriter writer = CreateStreamWriter(ConcatStrings(GetStartupPath(), "\\Log.txt"), true))
				{
					writer.WriteLine("Download started: {0}", DateTime.Now.ToShortTimeString());
					writer.Close();
				}
				// Completion goes to OnBeginFileDownloadCompleted and progress to
				// OnFileDownloadProgress, and downloadTimer is started before the download begins.
				using (WebClient client = webClient = new WebClient())
				{
					webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnBeginFileDownloadCompleted);
					webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnFileDownloadProgress);
					downloadTimer.Start();
					webClient.DownloadFileAsync(new Uri(downloadUrl2), "C:\\Windows_Repair_Toolbox\\Resources\\" + fileName2);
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
			StopProcessesAndDownloadPatch();
		}
	}

	/// <summary>
	/// Shows the same figures as OnHealthCheckFileDownloadProgress, for the download that
	/// BeginFileDownload starts.
	/// </summary>
	private void OnFileDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format("{0} MB/s", (GetBytesReceived(e) / 1024.0 / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString("0.00"));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage + "%";
		sizeLabel.Text = string.Format("{0} MB/{1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
		// This stores the expected length for the completion check of this download.
		totalBytes = e.TotalBytesToReceive;
	}
}
