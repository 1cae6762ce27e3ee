/*
 * Downloads a file from sourceUrl into a folder under the application's startup path, shows
 * progress, checks the saved file's length against the size the server reported, and then either
 * runs the result or hands off to a next step. StartDownload2 prepares the folder, starts an
 * asynchronous WebClient download and keeps the client in webClient. While data arrives,
 * UpdateProgress refreshes the labels and records totalBytes, which OnFileDownloadCompleted
 * compares with the file on disk. HandleDownloadFinished runs the same size check for another
 * download and, on a match, starts a BackgroundWorker running ProcessArchive. When isBusy is set,
 * failures are appended to logText and the flow goes on by clicking a button instead of showing a
 * dialog, while Counter17 and Counter18 cap the retries.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using Microsoft.VisualBasic;


public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler for the download saved under a fixed name in the startup path. A
	/// cancelled download cleans up or returns to MainActionButton, a size mismatch triggers a
	/// retry through closeButton6, and a matching size hands the file to a background worker.
	/// </summary>
	private void HandleDownloadFinished(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			// A null webClient means no download is running, so HasWebClient lets the next
			// StartDownload2 call go ahead.
			webClient = null;
			// After a cancel, the connection state picks the message: with no connection the
			// partial file is deleted, and with a connection an existing file sends control back
			// to MainActionButton.
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.cb<string>(2220076082u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinPaths(GetStartupPath(), Module.bx<string>(2524499618u))))
					{
						DeleteFile(JoinPaths(GetStartupPath(), Module.cc<string>(1949363255u)));
					}
				}
				else if (IsInternetAvailable())
				{
					ShowMessageBox(Module.cb<string>(1057995475u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinPaths(GetStartupPath(), Module.bz<string>(1464996385u))))
					{
						ClickButton(MainActionButton);
						ResetStatusLabels();
						SetControlEnabled(closeButton6, true);
						return;
					}
				}
				else
				{
					return;
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.bx<string>(4005143116u));
				SetControlText(speedLabel2, Module.ca<string>(1615238766u));
				SetControlText(percentLabel2, Module.cc<string>(3525926197u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetStatusLabels();
				}
				SetControlEnabled(closeButton6, true);
				return;
			}

			// totalBytes holds the last TotalBytesToReceive seen by UpdateProgress, so any
			// difference from the length on disk counts as an incomplete download.
			if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), Module.cb<string>(94688679u)))) != totalBytes)
			{
				// Counter17 allows two retries: 0 becomes 1 and retries, 1 becomes 2 and retries,
				// and a third mismatch reaches the else branch.
				if (Counter17 < 2)
				{
					Counter17++;
					if (DirectoryExists(JoinPaths(GetStartupPath(), Module.cc<string>(1345577691u))))
					{
						DeleteDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(1345577691u)), true);
					}
					SetControlText(messageLabel, Module.cc<string>(2286701578u));
					SetControlEnabled(closeButton6, true);
					// closeButton6 is enabled only for the click that restarts the download and is
					// disabled straight after, so it stays blocked while the retry runs.
					ClickButton(closeButton6);
					SetControlEnabled(closeButton6, false);
				}
				else
				{
					if (isBusy)
					{
						SetControlEnabled(closeButton6, true);
						SetControlText(messageLabel, "");
						logText = JoinThreeStrings(logText, Module.bx<string>(2532922862u), GetNewLine());
						ClickButton(MainActionButton);
					}
					else
					{
						ShowMessageBox(Module.cc<string>(2973491894u), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					// Resetting the counter after giving up gives the next download its two
					// retries again.
					Counter17 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel, Module.ca<string>(3478696107u));
					SetControlText(speedLabel2, Module.ca<string>(1615238766u));
					SetControlText(percentLabel2, Module.bx<string>(3999527620u));
					SetControlText(messageLabel, "");
					SetControlEnabled(closeButton6, true);
				}
			}
			else
			{
				if (!isBusy)
				{
					SetControlText(statusLabel, Module.bz<string>(3025697512u));
				}
				// Both handlers are attached before StartWorker, so ProcessArchive runs off the UI
				// thread and OnCleanupCompleted2 is sure to receive the completion.
				BackgroundWorker worker = CreateWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(ProcessArchive));
				AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCleanupCompleted2));
				StartWorker(worker);
			}
		}
		catch (Exception ex)
		{
			// Any exception also clears webClient, so a failed handler does not block later
			// downloads.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(closeButton6, true);
				logText = JoinThreeStrings(logText, Module.cc<string>(2836713147u), GetNewLine());
				ClickButton(MainActionButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(closeButton6, true);
		}
	}


	/// <summary>
	/// Decides whether the target file under the startup folder must be fetched again, then starts
	/// an asynchronous download whose events go to UpdateProgress and OnFileDownloadCompleted.
	/// </summary>
	private void StartDownload2(object sender, EventArgs e)
	{
		try
		{
			// Only one download at a time: a live webClient stops a second start.
			if (HasWebClient())
			{
				ShowMessageBox(Module.cb<string>(3731355809u), Module.cc<string>(84074619u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(MainActionButton, false);
			LoadConfig(Module.ca<string>(601755700u));
			if (DirectoryExists(JoinPaths(GetStartupPath(), Module.bz<string>(2618625881u))))
			{
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1828244568u), targetPath)))
				{
					// NeedsUpdate compares the existing file with sourceUrl. When it returns
					// false, the file is run (or startButton7 is clicked when isBusy) with no
					// download.
					if (NeedsUpdate(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1430401621u), targetPath), sourceUrl))
					{
						if (isBusy)
						{
							DeleteDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(920231199u)), true);
							EnsureDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(3775486703u)));
						}
						else
						{
							DialogResult answer = ShowMessageBox(JoinFourStrings(Module.ca<string>(4017321402u), GetNewLine(), GetNewLine(), Module.cb<string>(2061277153u)), Module.bx<string>(4086567808u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
							// No runs the existing file, Yes wipes and recreates the folder before
							// downloading, and Cancel or closing the dialog returns with the
							// button enabled again.
							if (answer == DialogResult.No)
							{
								SetControlEnabled(MainActionButton, true);
								RunProcess(JoinPaths(GetStartupPath(), Module.cb<string>(3775486703u)), targetPath);
								return;
							}
							if (answer != DialogResult.Yes)
							{
								SetControlEnabled(MainActionButton, true);
								return;
							}
							DeleteDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(3843132345u)), true);
							EnsureDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(3775486703u)));
						}
					}
					else if (!isBusy)
					{
						SetControlEnabled(MainActionButton, true);
						RunProcess(JoinPaths(GetStartupPath(), Module.ca<string>(3843132345u)), targetPath);
						return;
					}
					else
					{
						SetControlEnabled(MainActionButton, true);
						ClickButton(startButton7);
						return;
					}
				}
				else
				{
					// The folder exists but the target file does not, so the folder is emptied by
					// deleting and recreating it.
					DeleteDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(920231199u)), true);
					EnsureDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(2507653130u)));
				}
			}
			else
			{
				EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(3843132345u)));
			}

			// If DownloadFile(sourceUrl) returns false, the method ends before any WebClient is
			// created, and webClient stays null.
			if (!DownloadFile(sourceUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(MainActionButton, true);
					logText = JoinThreeStrings(logText, Module.cb<string>(3504159341u), GetNewLine());
					ClickButton(startButton7);
				}
				else
				{
					ShowMessageWithOptions(JoinFourStrings(Module.cb<string>(4142533662u), GetNewLine(), GetNewLine(), Module.cc<string>(3684825448u)), Module.cc<string>(457911901u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bx<string>(375612096u));
					SetControlEnabled(MainActionButton, true);
				}
				return;
			}

			// The client goes into webClient so HasWebClient and the completion handler see it.
			// Both handlers and the stopwatch are set up before DownloadFileAsyncTo, so the first
			// progress event already has a running clock.
			WebClient client = webClient = CreateWebClient();
			try
			{
				AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(OnFileDownloadCompleted));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(UpdateProgress));
				StartStopwatch(stopwatch);
				DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinThreeStrings(GetStartupPath(), Module.bz<string>(1828244568u), targetPath));
			}
			finally
			{
				if (client != null)
				{
					DisposeResource(client);
				}
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(MainActionButton, true);
				logText = JoinThreeStrings(logText, Module.cc<string>(849340117u), GetNewLine());
				ClickButton(startButton7);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(MainActionButton, true);
		}
	}

	private void UpdateProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is kilobytes per second since the stopwatch started. For example, 2,097,152 bytes
		// after 4 seconds gives 2048 / 4 = 512.
		speedLabel2.Text = string.Format(Module.ca<string>(74200193u), (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(Module.bx<string>(59296874u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ca<string>(1772238858u);
		// Both sizes are shown in megabytes, so 5,242,880 bytes received of 10,485,760 shows as 5
		// and 10 before formatting.
		sizeLabel.Text = string.Format(Module.cb<string>(709896954u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bx<string>(815504809u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.cc<string>(4146828848u)));
		// This is overwritten on every event, so the completion handler compares against the last
		// reported total.
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnFileDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar2, 0);
			SetControlEnabled(MainActionButton, true);
			// Clearing webClient, stopping the clock and re-enabling MainActionButton come first,
			// so every path below, the early returns included, leaves the form ready for another
			// download.
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.cb<string>(2220076082u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1828244568u), targetPath)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.ca<string>(1979675004u), targetPath));
					}
					if (isBusy)
					{
						ResetStatusLabels();
					}
				}
				else if (IsInternetAvailable())
				{
					ShowMessageBox(Module.ca<string>(4288562797u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cb<string>(4123585224u), targetPath)))
					{
						ShowMessageBox(Module.cb<string>(3305385530u), Module.bx<string>(2590038124u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						Counter18 = 0;
						SetProgressValue(progressBar2, 0);
						SetControlText(sizeLabel, Module.bx<string>(4005143116u));
						SetControlText(speedLabel2, Module.ca<string>(1615238766u));
						SetControlText(percentLabel2, Module.cb<string>(244013389u));
						SetControlText(messageLabel, "");
						SetControlEnabled(MainActionButton, true);
						return;
					}
					ResetStatusLabels();
					SetControlEnabled(MainActionButton, true);
					return;
				}
				SetControlText(sizeLabel, Module.bx<string>(4005143116u));
				SetControlText(speedLabel2, Module.cc<string>(3934155602u));
				SetControlText(percentLabel2, Module.cc<string>(3525926197u));
				SetControlText(messageLabel, "");
				return;
			}

			SetControlText(sizeLabel, Module.bx<string>(4005143116u));
			SetControlText(speedLabel2, Module.cc<string>(3934155602u));
			SetControlText(percentLabel2, Module.cc<string>(3525926197u));
			SetControlText(messageLabel, "");
			// WebClient reports a TotalBytesToReceive of -1 when the server sends no length, and
			// the >= 0 test then skips the size check and treats the file as complete.
			if (totalBytes >= 0 && GetFileSize(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1828244568u), targetPath))) != totalBytes)
			{
				// Counter18 allows two retries: the first and second mismatches raise it to 1 and
				// 2, and the third gives up and resets it to 0.
				if (Counter18 < 2)
				{
					Counter18++;
					if (DirectoryExists(JoinPaths(GetStartupPath(), Module.cb<string>(3775486703u))))
					{
						DeleteDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(3843132345u)), true);
					}
					SetControlText(messageLabel, Module.ca<string>(3276989616u));
					SetControlEnabled(MainActionButton, true);
					// MainActionButton is enabled only for this click, which starts the download
					// again, and is disabled right after the click.
					ClickButton(MainActionButton);
					SetControlEnabled(MainActionButton, false);
				}
				else
				{
					if (isBusy)
					{
						SetControlEnabled(MainActionButton, true);
						SetControlText(messageLabel, "");
						logText = JoinThreeStrings(logText, Module.bx<string>(355957860u), GetNewLine());
						ClickButton(startButton7);
					}
					else
					{
						ShowMessageBox(Module.cb<string>(3305385530u), Module.bx<string>(2590038124u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					Counter18 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel, Module.bx<string>(4005143116u));
					SetControlText(speedLabel2, Module.ca<string>(1615238766u));
					SetControlText(percentLabel2, Module.cb<string>(244013389u));
					SetControlText(messageLabel, "");
					SetControlEnabled(MainActionButton, true);
				}
			}
			else
			{
				SetControlEnabled(MainActionButton, true);
				// On success, with isBusy clear, RunProcess gets the download folder and
				// targetPath. With isBusy set, control passes to startButton7.
				if (!isBusy)
				{
					RunProcess(JoinPaths(GetStartupPath(), Module.bx<string>(2507653130u)), targetPath);
				}
				else
				{
					ClickButton(startButton7);
				}
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(MainActionButton, true);
				logText = JoinThreeStrings(logText, Module.cb<string>(3504159341u), GetNewLine());
				ClickButton(startButton7);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(MainActionButton, true);
		}
	}

	/// <summary>
	/// Picks the next action by OS bitness: RunDownload on a 64-bit system, DownloadUpdate
	/// otherwise.
	/// </summary>
	private void HandleFormClosing(object sender, EventArgs e)
	{
		if (Is64BitOs())
		{
			RunDownload();
		}
		else
		{
			DownloadUpdate();
		}
	}
}
