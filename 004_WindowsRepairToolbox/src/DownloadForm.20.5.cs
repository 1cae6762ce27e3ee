/*
 * Handles one download-and-extract step for the form. OnDownloadClick5 checks the local folder and
 * target file, asks the user or acts alone depending on isBusy, then starts an asynchronous
 * WebClient download into the startup folder. OnDownloadProgressChanged21 updates the speed,
 * percent and size labels and stores the total size in totalBytes. OnDownloadCompleted21 compares
 * the downloaded file's length with that stored total and either retries, gives up, or hands the
 * file to a background extraction worker. When isBusy is set, failures are appended to logText and
 * the flow continues by clicking a button instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadCompleted21(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch is reset so the next download's speed is measured from zero, and the
			// webClient field is cleared so a new download can start.
			ResetStopwatch(stopwatch);
			webClient = null;
			// When the download was cancelled, the partial file is removed and the labels are
			// reset. The message shown depends on whether the internet check fails.
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.cb<string>(2220076082u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinPaths(GetStartupPath(), Module.ca<string>(30272838u))))
					{
						DeleteFile(JoinPaths(GetStartupPath(), Module.bz<string>(3402110106u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel, Module.bx<string>(4005143116u));
					SetControlText(speedLabel2, Module.cb<string>(2527160718u));
					SetControlText(percentLabel2, Module.bx<string>(3999527620u));
					SetControlText(messageLabel, "");
				}
				else
				{
					ShowMessageBox(Module.ca<string>(4288562797u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinPaths(GetStartupPath(), Module.ca<string>(30272838u))))
					{
						DeleteFile(JoinPaths(GetStartupPath(), Module.bz<string>(3402110106u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel, Module.cb<string>(2179062197u));
					SetControlText(speedLabel2, Module.bx<string>(2927891607u));
					SetControlText(percentLabel2, Module.bz<string>(2692730507u));
					SetControlText(messageLabel, "");
				}
				// In busy mode the status labels are also cleared. Either way the button is
				// re-enabled so the user or flow can try again.
				if (isBusy)
				{
					ResetStatusLabels();
				}
				SetControlEnabled(ViewActionButton8, true);
				return;
			}

			// The file on disk must match the TotalBytesToReceive value last recorded by the
			// progress handler. A shorter file counts as a failed download.
			if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), Module.ca<string>(30272838u)))) != totalBytes)
			{
				// Counter29 allows two automatic retries. The first mismatch raises it from 0 to 1
				// and the second from 1 to 2. A third mismatch reaches this branch, reports
				// failure and resets the counter to 0.
				if (Counter29 >= 2)
				{
					if (isBusy)
					{
						SetControlEnabled(ViewActionButton8, true);
						SetControlText(messageLabel, "");
						logText = JoinThreeStrings(logText, Module.cc<string>(2303186869u), GetNewLine());
						ClickButton(PageActionButton1);
					}
					else
					{
						ShowMessageBox(Module.bx<string>(3082317747u), Module.cb<string>(4173034325u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					Counter29 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel, Module.cb<string>(2179062197u));
					SetControlText(speedLabel2, Module.cc<string>(3934155602u));
					SetControlText(percentLabel2, Module.bz<string>(2692730507u));
					SetControlText(messageLabel, "");
					SetControlEnabled(ViewActionButton8, true);
				}
				else
				{
					// The retry clears the folder, then briefly enables ViewActionButton8 so
					// ClickButton can trigger its handler. It disables the button again while that
					// attempt runs.
					Counter29++;
					if (DirectoryExists(JoinPaths(GetStartupPath(), Module.cc<string>(440478916u))))
					{
						DeleteDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(440478916u)), true);
					}
					SetControlText(messageLabel, Module.cb<string>(3189801684u));
					SetControlEnabled(ViewActionButton8, true);
					ClickButton(ViewActionButton8);
					SetControlEnabled(ViewActionButton8, false);
				}
				return;
			}

			if (!isBusy)
			{
				SetControlText(statusLabel, Module.ca<string>(3883629452u));
			}
			// After a complete download, extraction runs on a BackgroundWorker so the UI thread
			// stays responsive. The DoWork delegate is created once and cached in
			// HandlerCache.WorkHandler19.
			BackgroundWorker worker = CreateWorker();
			AddDoWorkHandler(worker, HandlerCache.WorkHandler19 ?? (HandlerCache.WorkHandler19 = new DoWorkEventHandler(HandlerCache.Instance.ExtractFolderTree)));
			AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractCompleted4));
			StartWorker(worker);
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(ViewActionButton8, true);
				logText = JoinThreeStrings(logText, Module.cc<string>(2303186869u), GetNewLine());
				ClickButton(PageActionButton1);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(ViewActionButton8, true);
		}
	}

	private void OnDownloadClick5(object sender, EventArgs e)
	{
		try
		{
			// Only one download may run at a time, so a live webClient blocks a second start.
			if (HasWebClient())
			{
				ShowMessageBox(Module.ca<string>(1585811447u), Module.ca<string>(2153864061u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			// Every running process with the given name is killed before the files it may hold are
			// replaced.
			Process[] processes = GetProcessesNamed(Module.bz<string>(3506369957u));
			for (int i = 0; i < processes.Length; i++)
			{
				KillProcess(processes[i]);
			}
			SetControlEnabled(PageActionButton1, false);
			LoadConfig(Module.ca<string>(922654105u));

			// There are four cases. If the folder is missing, it is created. If the folder exists
			// but the target file does not, the folder is recreated. If the file is outdated, it
			// is replaced. Otherwise the existing file is used and no download happens.
			if (!DirectoryExists(JoinPaths(GetStartupPath(), Module.bx<string>(2796851174u))))
			{
				EnsureDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(2796851174u)));
			}
			else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(647963652u), targetPath)))
			{
				DeleteDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(2796851174u)), true);
				EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(842049413u)));
			}
			else if (NeedsUpdate(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1249579595u), targetPath), sourceUrl))
			{
				if (isBusy)
				{
					DeleteDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(842049413u)), true);
					EnsureDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(2830342221u)));
				}
				else
				{
					// With Yes the file is re-downloaded. With No the existing version is
					// launched. Cancel, or closing the dialog, just re-enables the button.
					DialogResult answer = ShowMessageBox(JoinFourStrings(Module.cc<string>(2941680454u), GetNewLine(), GetNewLine(), Module.bx<string>(4069721320u)), Module.cb<string>(3571456281u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetControlEnabled(PageActionButton1, true);
						RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(988067751u)), targetPath);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(PageActionButton1, true);
						return;
					}
					DeleteDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(842049413u)), true);
					EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(842049413u)));
				}
			}
			else
			{
				SetControlEnabled(PageActionButton1, true);
				if (isBusy)
				{
					ClickButton(closeButton2);
				}
				else
				{
					RunProcess(JoinPaths(GetStartupPath(), Module.bz<string>(1696900177u)), targetPath);
				}
				return;
			}

			if (!DownloadFile(sourceUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(PageActionButton1, true);
					logText = JoinThreeStrings(logText, Module.cb<string>(2805945889u), GetNewLine());
					ClickButton(closeButton2);
				}
				else
				{
					// `MessageBoxOptions.DefaultDesktopOnly & 0` evaluates to 0, so no message box
					// options are applied.
					ShowMessageWithOptions(JoinFourStrings(Module.bz<string>(3937329490u), GetNewLine(), GetNewLine(), Module.cb<string>(320784548u)), Module.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly & 0, Module.cb<string>(3154044410u));
					SetControlEnabled(PageActionButton1, true);
				}
				return;
			}

			WebClient client;
			// The client is stored in webClient before the download starts. This lets later clicks
			// detect that a download is in progress.
			webClient = client = CreateWebClient();
			using (client)
			{
				AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted22));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged21));
				StartStopwatch(stopwatch);
				// DownloadFileAsync returns at once. Progress and completion arrive through the
				// two handlers attached above.
				DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinThreeStrings(GetStartupPath(), Module.bx<string>(1683098941u), fileName));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(PageActionButton1, true);
				logText = JoinThreeStrings(logText, Module.ca<string>(757624951u), GetNewLine());
				ClickButton(closeButton2);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(PageActionButton1, true);
		}
	}

	private void OnDownloadProgressChanged21(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received / 1024 / elapsed seconds, giving kilobytes per second. For
		// example, 512000 bytes after 2 seconds gives 250.
		speedLabel2.Text = string.Format(Module.bx<string>(1873102082u), (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(Module.cc<string>(2156875135u)));
		progressBar2.Value = e.ProgressPercentage;
		int progressPercentage = e.ProgressPercentage;
		percentLabel2.Text = progressPercentage.ToString() + Module.ca<string>(1772238858u);
		// Sizes are shown in megabytes, so 5242880 bytes displays as 5.
		sizeLabel.Text = string.Format(Module.bz<string>(1683735766u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ca<string>(2747524224u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bz<string>(2807084084u)));
		// The expected size is kept here because the completion handler compares it with the
		// file's length on disk.
		totalBytes = e.TotalBytesToReceive;
	}
}
