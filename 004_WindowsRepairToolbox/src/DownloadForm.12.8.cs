/*
 * Two download flows are driven from this form, each a click handler, a progress reporter and a
 * completion handler wired to one WebClient. The tool flow saves fileName2 under the startup
 * folder's Downloads directory, checks its length, and passes it to a background worker that runs
 * ExtractEntries. The update flow saves fileName under Update and, once it is complete, writes
 * UpdateWRT.cmd and starts Bootloader.exe. The flows share webClient, stopwatch and totalBytes,
 * which the progress handlers set and the completion handlers compare against the file on disk.
 * buttonIndex30 and buttonIndex31 count the retries used by each flow.
 */
using System;
using System.IO;
using System.Net;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Starts the tool download, or offers to run a copy that was already extracted, and leaves the
	/// actual transfer to HandleDownloadCompleted.
	/// </summary>
	private void InstallButtonClick(object sender, EventArgs e)
	{
		DialogResult result = DialogResult.None;
		
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithDefault("A download is already in progress. Please wait until it has finished.", "Please Wait", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				
				return;
			}
			
			// The button is disabled before any other work, so every early return after this point
			// must enable it again.
			SetControlEnabled(buttonToolbarTwo, false);
			
			// The architecture choice is passed to ReadPrimaryConfig, which runs before fileName,
			// fileName2 and sourceUrl are read below.
			if (Is64BitSystem())
			{
				ReadPrimaryConfig("x64");
			}
			else
			{
				ReadPrimaryConfig("x86");
			}
			
			// The path is Downloads, then a subfolder named after fileName2 without its extension,
			// then fileName. For example, fileName2 "Tool.zip" and fileName "tool.exe" give
			// Downloads\Tool\tool.exe.
			string toolPath = ConcatLines(new string[] { GetStartupPath(), "\\Downloads\\", GetFileNameWithoutExt(fileName2), "\\", fileName });
			
			// The existing copy is only checked when Downloads already exists, because a freshly
			// created folder cannot hold one.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), "\\Downloads")))
			{
				CreateDirectoryAt(ConcatStrings(GetStartupPath(), "\\Downloads"));
			}
			else if (FileExists(toolPath))
			{
				result = ShowMessageWithDefault("The program will attempt to download the updated version using the embedded web client. This may be faster in some cases depending on your connection speed.\n\nAlternatively, you can manually download WST from GitHub.\n\nPressing yes will allow the program to continue the download using the embedded web client. Pressing no will return you to the update menu and you can download the update from another source of your choice such as GitHub.", "Please choose a download method", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				
				// No runs the existing copy instead of downloading, and Cancel or closing the
				// dialog just returns; only Yes falls through to a fresh download.
				if (result == DialogResult.No)
				{
					SetControlEnabled(buttonToolbarTwo, true);
					LaunchProcess(toolPath);
					
					return;
				}
				else if (result != DialogResult.Yes)
				{
					SetControlEnabled(buttonToolbarTwo, true);
					
					return;
				}
				
				// The whole Downloads tree is removed and recreated, so the new archive never
				// mixes with older extracted files.
				DeleteDirectory(ConcatStrings(GetStartupPath(), "\\Downloads"), true);
				CreateDirectoryAt(ConcatStrings(GetStartupPath(), "\\Downloads"));
			}
			
			if (!CanOpenUrl(sourceUrl))
			{
				ShowMessageFull(ConcatFourStrings("The download server could not be reached.", GetNewLine(), GetNewLine(), "Please try again later."), "Download Failed!", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "https://help.example/download");
				SetControlEnabled(buttonToolbarTwo, true);
				
				return;
			}
			
			// The new client is also stored in webClient, which the completion handler clears when
			// the transfer ends.
			using (WebClient client = webClient = CreateWebClient())
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadCompleted));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(ReportDownloadProgress));
				StartStopwatch(stopwatch);
				
				// The archive is saved straight into Downloads under fileName2, not into the
				// extraction subfolder.
				DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName2));
			}
		}
		catch (Exception ex)
		{
			// Clearing webClient here keeps a failed start from being treated as a running
			// download.
			webClient = null;
			
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(buttonToolbarTwo, true);
		}
	}
	
	private void ReportDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is the bytes received divided by 1024 and by the elapsed seconds. For example,
		// 2,048,000 bytes after 4 s gives 2000 KB / 4 = 500 KB/s.
		speedLabel2.Text = string.Format("{0} KB/s", (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString("0"));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
		// Sizes are bytes divided by 1024 twice. For example, 5,242,880 bytes shows as 5.00MB.
		sizeLabel2.Text = string.Format("{0}MB / {1}MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
		// The last reported total is kept, so the completion handler can compare the saved file's
		// length against it.
		totalBytes = e.TotalBytesToReceive;
	}
	
	private void HandleDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch is reset first, so the next attempt's speed starts from zero elapsed
			// time.
			ResetStopwatch(stopwatch);
			
			webClient = null;
			
			// A cancelled transfer is split by connectivity: no connection gets an error message,
			// while a live connection is reported as a user cancel. Both branches reset the labels
			// and re-enable the button.
			if (IsCancelled(e) && !HasInternetConnection())
			{
				ShowMessage("There was an error while trying to download the file. Please check your internet connection.");
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel2, "No connection");
				SetControlText(speedLabel2, "• • •");
				SetControlText(percentLabel2, "0%");
				SetControlText(statusLabel, "");
				SetControlEnabled(buttonToolbarTwo, true);
			}
			else if (IsCancelled(e) && HasInternetConnection())
			{
				ShowMessage("The download was cancelled!");
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel2, "Cancelled");
				SetControlText(speedLabel2, "• • •");
				SetControlText(percentLabel2, "0%");
				SetControlText(statusLabel, "");
				SetControlEnabled(buttonToolbarTwo, true);
			}
			else if (!IsCancelled(e))
			{
				// A length that differs from the last reported total counts as an incomplete
				// download.
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName2))) != totalBytes)
				{
					// The counter starts below 2, so two automatic retries are allowed, giving
					// three attempts in all before the failure message.
					if (buttonIndex30 < 2)
					{
						buttonIndex30++;
						
						if (DirectoryExists(ConcatStrings(GetStartupPath(), "\\Downloads")))
						{
							DeleteDirectory(ConcatStrings(GetStartupPath(), "\\Downloads"), true);
						}
						
						SetControlText(statusLabel, "Retrying download...");
						SetControlEnabled(buttonToolbarTwo, true);
						// The simulated click re-enters InstallButtonClick. The button is enabled
						// just before the click and disabled again right after, so it stays off
						// while the retry runs.
						PerformButtonClick(buttonToolbarTwo);
						SetControlEnabled(buttonToolbarTwo, false);
					}
					else
					{
						// Once retries are used up, the counter goes back to 0, so the next manual
						// attempt gets the full retry budget again.
						ShowMessageWithDefault("The tool could not be downloaded at this time. Please try again later.", "Download Failed!", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						buttonIndex30 = 0;
						
						SetProgressValue(progressBar2, 0);
						SetControlText(sizeLabel2, "Failed");
						SetControlText(speedLabel2, "• • •");
						SetControlText(percentLabel2, "0%");
						SetControlText(statusLabel, "");
						SetControlEnabled(buttonToolbarTwo, true);
					}
				}
				else
				{
					// Extraction runs on a BackgroundWorker, so the UI thread stays responsive;
					// OnCompressCompleted2 handles the result.
					BackgroundWorker worker = CreateBackgroundWorker();
					
					AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractEntries));
					AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCompressCompleted2));
					RunWorkerAsyncNow(worker);
				}
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(buttonToolbarTwo, true);
		}
	}
	
	/// <summary>
	/// Downloads the update installer into Update, or reuses an installer that is already there,
	/// and hands control to HandleCheckCompleted.
	/// </summary>
	private void CheckForUpdateClick(object sender, EventArgs e)
	{
		DialogResult result = DialogResult.None;
		
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithDefault("A download is already in progress. Please wait until it has finished.", "Please Wait", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				
				return;
			}
			
			SetControlEnabled(buttonNotesCut, false);
			ReadPrimaryConfig("Update");
			
			// If Update exists but holds no installer, it is reused as is without asking the user.
			if (DirectoryExists(ConcatStrings(GetStartupPath(), "\\Update")))
			{
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Update\\", fileName)))
				{
					result = ShowMessageWithDefault("The program will attempt to download the updated version using the embedded web client. This may be faster in some cases depending on your connection speed.\n\nAlternatively, you can manually download WST from GitHub.\n\nPressing yes will allow the program to continue the download using the embedded web client. Pressing no will return you to the update menu and you can download the update from another source of your choice such as GitHub.", "Please choose a download method", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					
					// No writes a three-line script that changes into Update and runs the
					// installer with /update. It then starts Bootloader.exe and skips the
					// download.
					if (result == DialogResult.No)
					{
						SetControlEnabled(buttonNotesCut, true);
						
						StreamWriter writer = OpenTextWriter(ConcatStrings(GetStartupPath(), "\\UpdateWRT.cmd"), false);
						
						WriteTextLine(writer, ConcatThreeStrings("cd /d ", GetStartupPath(), "\\Update"));
						WriteTextLine(writer, ConcatStrings(fileName, " /update"));
						WriteTextLine(writer, "exit");
						
						CloseTextWriter(writer);
						
						ProcessStartInfo startInfo = CreateProcessStartInfo();
						
						SetWindowStyle(startInfo, ProcessWindowStyle.Normal);
						SetProcessFileName(startInfo, ConcatStrings(GetStartupPath(), "\\Bootloader.exe"));
						StartProcess(startInfo);
						
						return;
					}
					else if (result != DialogResult.Yes)
					{
						SetControlEnabled(buttonNotesCut, true);
						
						return;
					}
					
					// After Yes, Update is wiped and recreated, so the download replaces the old
					// installer.
					DeleteDirectory(ConcatStrings(GetStartupPath(), "\\Update"), true);
					CreateDirectoryAt(ConcatStrings(GetStartupPath(), "\\Update"));
				}
			}
			else
			{
				// This else pairs with the Update existence check, so a missing folder is created
				// before the download.
				CreateDirectoryAt(ConcatStrings(GetStartupPath(), "\\Update"));
			}
			
			// Unreachable sources end the flow here, and the update button is re-enabled.
			if (!CanOpenUrl(sourceUrl))
			{
				ShowMessageFull(ConcatFourStrings("The download server could not be reached.", GetNewLine(), GetNewLine(), "Please check for updates again later."), "Download Failed!", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "https://help.example/update");
				SetControlEnabled(buttonNotesCut, true);
				
				return;
			}
			
			// The completed and progress handlers are attached before the transfer starts, so the
			// first events are not missed.
			using (WebClient client = webClient = CreateWebClient())
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleCheckCompleted));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(ReportCheckProgress));
				StartStopwatch(stopwatch);
				
				DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), "\\Update\\", fileName));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(buttonNotesCut, true);
		}
	}
	
	private void ReportCheckProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format("{0} KB/s", (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString("0"));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
		sizeLabel2.Text = string.Format("{0}MB / {1}MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
		// totalBytes is shared with the tool flow; only one transfer runs at a time, behind the
		// IsDownloading check.
		totalBytes = e.TotalBytesToReceive;
	}
	
	/// <summary>
	/// Clears webClient and the progress bar and re-enables the button before branching, so every
	/// exit leaves the form ready.
	/// </summary>
	private void HandleCheckCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar2, 0);
			SetControlEnabled(buttonNotesCut, true);
			
			// The connection-lost case skips the label reset. Every other case, including a user
			// cancel, shows "Processing..." and 100%.
			if (IsCancelled(e) && !HasInternetConnection())
			{
				ShowMessage("There was an error while trying to download the update.");
			}
			else
			{
				if (IsCancelled(e) && HasInternetConnection())
				{
					ShowMessage("The update was cancelled!");
				}
				
				SetControlText(sizeLabel2, "Processing...");
				SetControlText(speedLabel2, "• • •");
				SetControlText(percentLabel2, "100%");
				SetControlText(statusLabel, "");
			}
			
			// Only an uncancelled transfer is checked for length and then installed or retried.
			if (!IsCancelled(e))
			{
				// A matching length launches the installer through the same script and bootloader
				// path used by the No choice in CheckForUpdateClick.
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "\\Update\\", fileName))) == totalBytes)
				{
					SetControlEnabled(buttonNotesCut, true);
					
					StreamWriter writer = OpenTextWriter(ConcatStrings(GetStartupPath(), "\\UpdateWRT.cmd"), false);
					
					WriteTextLine(writer, ConcatThreeStrings("cd /d ", GetStartupPath(), "\\Update"));
					WriteTextLine(writer, ConcatStrings(fileName, " /update"));
					WriteTextLine(writer, "exit");
					
					CloseTextWriter(writer);
					
					ProcessStartInfo startInfo = CreateProcessStartInfo();
					
					SetWindowStyle(startInfo, ProcessWindowStyle.Normal);
					SetProcessFileName(startInfo, ConcatStrings(GetStartupPath(), "\\Bootloader.exe"));
					StartProcess(startInfo);
				}
				else if (buttonIndex31 < 2)
				{
					// Retries work as in the tool flow: up to two, each triggered by a simulated
					// click on buttonNotesCut after Update is deleted.
					buttonIndex31++;
					
					if (DirectoryExists(ConcatStrings(GetStartupPath(), "\\Update")))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), "\\Update"), true);
					}
					
					SetControlText(statusLabel, "Retrying download...");
					SetControlEnabled(buttonNotesCut, true);
					PerformButtonClick(buttonNotesCut);
					SetControlEnabled(buttonNotesCut, false);
				}
				else
				{
					// After the final failure, buttonIndex31 returns to 0 and the labels are
					// reset.
					ShowMessageWithDefault("Windows Repair Toolbox could not be downloaded at this time. Please try again later.", "Download Failed!", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					buttonIndex31 = 0;
					
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel2, "Processing...");
					SetControlText(speedLabel2, "• • •");
					SetControlText(percentLabel2, "0%");
					SetControlText(statusLabel, "");
					SetControlEnabled(buttonNotesCut, true);
				}
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(buttonNotesCut, true);
		}
	}
}
