/*
 * Runs a file download on a form and checks the result before further work. The button handler
 * prepares a folder under the startup path, decides whether an existing file can be reused, and
 * starts the transfer. The progress handler updates the labels and records the expected byte count
 * in totalBytes. The completion handler compares the file on disk with that count, retries up to
 * twice, and on a match starts a background worker. When isBusy2 is set, failures are appended to
 * logText and the flow moves on by clicking buttons instead of showing message boxes.
 */
using gZGpaxfFTDMJreSGVDzLMDXzfyju;
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Called when the transfer ends, whether it finished, was cancelled or failed. It reads the
	/// totalBytes value left by the last progress event.
	/// </summary>
	private void OnDownloadCompleted19(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Resets the stopwatch that the progress handler divides by, and drops the client
			// reference on every path, including the catch block.
			ResetStopwatch(stopwatch);
			webClient = null;
			// For a cancelled transfer, the message and label texts depend on reachability. The
			// second branch calls CanReachInternet again rather than reusing the first result.
			if (IsAsyncCancelled(e))
			{
				if (!CanReachInternet())
				{
					ShowMessage(Module.bw<string>(1226010531u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bv<string>(3670432064u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bt<string>(3640163464u)));
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bv<string>(1842166688u));
					SetControlText(speedLabel, Module.bt<string>(2239868836u));
					SetControlText(percentLabel, Module.bw<string>(251061805u));
					SetControlText(messageLabel, "");
					if (isBusy2)
					{
						ResetInterface();
					}
					SetControlEnabled(cancelButton11, true);
				}
				else if (CanReachInternet())
				{
					ShowMessage(Module.bw<string>(502010187u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(1236077606u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bv<string>(3670432064u)));
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bw<string>(3136968198u));
					SetControlText(speedLabel, Module.bv<string>(2992627556u));
					SetControlText(percentLabel, Module.bw<string>(251061805u));
					SetControlText(messageLabel, "");
					if (isBusy2)
					{
						ResetInterface();
					}
					SetControlEnabled(cancelButton11, true);
				}
				return;
			}
			// A size that differs from the last reported total is treated as an incomplete
			// download.
			if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bw<string>(1236077606u)))) != totalBytes)
			{
				// The counter allows two retries. On the first mismatch it goes 0 to 1, on the
				// second 1 to 2, and the third mismatch falls through to the failure path, so
				// there are three attempts in all.
				if (retryCount22 < 2)
				{
					retryCount22++;
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(1114338777u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(202603035u)), true);
					}
					SetControlText(messageLabel, Module.bs<string>(1958051928u));
					SetControlEnabled(cancelButton11, true);
					// cancelButton11 is enabled only for this programmatic click and is disabled
					// again right after it.
					ClickButton(cancelButton11);
					SetControlEnabled(cancelButton11, false);
					return;
				}
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(1114338777u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(550609828u)), true);
				}
				// When isBusy2 is set, the failure goes into logText and control passes on through
				// cancelButton20 instead of waiting on the user. Otherwise a message box is shown
				// below.
				if (isBusy2)
				{
					SetControlEnabled(cancelButton11, true);
					SetControlText(messageLabel, "");
					logText = ConcatThreeStrings(logText, Module.bv<string>(1694673087u), GetNewLine());
					ClickButton(cancelButton20);
				}
				else
				{
					ShowMessage(Module.bs<string>(676826605u), Module.bv<string>(1558773767u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				// Clearing the counter gives the next download its full two retries.
				retryCount22 = 0;
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bt<string>(2800523112u));
				SetControlText(speedLabel, Module.bv<string>(2992627556u));
				SetControlText(percentLabel, Module.bu<string>(4042727670u));
				SetControlText(messageLabel, "");
				SetControlEnabled(cancelButton11, true);
				return;
			}
			// The size matched, so the follow-up work runs off the UI thread. CopyEntriesExcluding
			// does the work and HandleSecondWorkCompleted receives the result.
			if (!isBusy2)
			{
				SetControlText(statusLabel2, Module.bw<string>(1380329524u));
			}
			BackgroundWorker worker = CreateWorker();
			// The delegate is built on first use and cached in HandlerCache.WorkHandler14, so
			// later downloads reuse the same instance.
			AddDoWorkHandler(worker, HandlerCache.WorkHandler14 ?? (HandlerCache.WorkHandler14 = new DoWorkEventHandler(HandlerCache.Instance.CopyEntriesExcluding)));
			AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleSecondWorkCompleted));
			StartWorker(worker);
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(cancelButton11, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(2278558120u), GetNewLine());
				ClickButton(cancelButton20);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount22 = 0;
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bv<string>(1842166688u));
				SetControlText(speedLabel, Module.bw<string>(3638864962u));
				SetControlText(percentLabel, Module.bv<string>(3663837993u));
				SetControlText(messageLabel, "");
				SetControlEnabled(cancelButton11, true);
			}
		}
	}

	/// <summary>
	/// Decides whether to download at all, and leaves startButton2 to continue once a usable file
	/// exists.
	/// </summary>
	private void OnDownloadButtonClick(object sender, EventArgs e)
	{
		try
		{
			// Refuses to start while a client is still active.
			if (IsClientActive())
			{
				ShowMessage(Module.bw<string>(2470657458u), Module.bw<string>(1495708732u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			ajd();
			// A pending install in busy mode only resets the interface and clears the flag. If
			// ResetInterface throws, the error is shown and the handler carries on to the steps
			// below.
			if (isBusy2 && isInstallPending)
			{
				try
				{
					ResetInterface();
					isInstallPending = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadGlobalSetting(Module.bu<string>(2762406866u));
			if (isBusy2 && StringsEqual(installPath, Module.bu<string>(751854042u)))
			{
				ClickButton(startButton2);
				return;
			}
			// cancelButton20 stays disabled while the folder is prepared and the download runs.
			// Every exit after this point, including the catch block, re-enables it.
			SetControlEnabled(cancelButton20, false);
			LoadSettingsFromXml(Module.bw<string>(501996233u));
			// There are four cases. If the folder is missing, it is created. If the folder exists
			// but the file is missing, the folder is recreated. If the file exists and the remote
			// copy is not larger, the file is reused. Otherwise the user is asked, unless the form
			// is busy or paused.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(3385022332u))))
			{
				CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bw<string>(3385022332u)));
			}
			else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(2290138856u), fileName)))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(3385022332u)), true);
				CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bw<string>(3385022332u)));
			}
			else if (!IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(2290138856u), fileName), downloadUrl))
			{
				SetControlEnabled(cancelButton20, true);
				if (isBusy2)
				{
					ClickButton(startButton2);
				}
				else
				{
					SearchForm searchForm = new SearchForm();
					SetFormStartPosition(searchForm, FormStartPosition.CenterParent);
					ShowFormDialog(searchForm);
				}
				return;
			}
			else if (isBusy2 || isPaused)
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(1756095553u)), true);
				CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(1586154526u)));
			}
			else
			{
				// Yes recreates the folder and downloads. No keeps the existing file and opens
				// SearchForm. Cancel, or any other result, aborts.
				DialogResult dialogResult = ShowMessage(ConcatFourStrings(Module.bw<string>(2548537028u), GetNewLine(), GetNewLine(), Module.bu<string>(1303076289u)), Module.bw<string>(164527399u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dialogResult == DialogResult.No)
				{
					SetControlEnabled(cancelButton20, true);
					SearchForm searchForm = new SearchForm();
					SetFormStartPosition(searchForm, FormStartPosition.CenterParent);
					ShowFormDialog(searchForm);
					return;
				}
				if (dialogResult != DialogResult.Yes)
				{
					SetControlEnabled(cancelButton20, true);
					return;
				}
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(1756095553u)), true);
				CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bw<string>(3385022332u)));
			}
			// A failed download in busy mode is only logged, and startButton2 is still clicked so
			// the sequence continues.
			if (TryDownloadFile(downloadUrl))
			{
				SetControlEnabled(cancelButton20, true);
				ClickButton(startButton2);
			}
			else if (isBusy2)
			{
				SetControlEnabled(cancelButton20, true);
				logText = ConcatThreeStrings(logText, Module.bt<string>(3690266807u), GetNewLine());
				ClickButton(startButton2);
			}
			else
			{
				ShowMessageWithOptions(ConcatFourStrings(Module.bu<string>(660156151u), GetNewLine(), GetNewLine(), Module.bw<string>(1573588302u)), Module.bt<string>(3191832353u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(2017767554u));
				SetControlEnabled(cancelButton20, true);
			}
		}
		catch (Exception ex2)
		{
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(cancelButton20, true);
				logText = ConcatThreeStrings(logText, Module.bu<string>(2574378670u), GetNewLine());
				ClickButton(startButton2);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(cancelButton20, true);
		}
	}

	/// <summary>
	/// Runs for each progress report and keeps totalBytes current for the completion check.
	/// </summary>
	private void OnDownloadProgressChanged16(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received / 1024 / elapsed seconds. For example, 2,097,152 bytes after 4 s
		// gives 2048 / 4 = 512. With zero elapsed time the double division yields NaN or infinity
		// rather than throwing.
		speedLabel.Text = string.Format(Module.bv<string>(3050085641u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(592865034u)));
		progressBar.Value = e.ProgressPercentage;
		// Both figures are converted to mebibytes. For example, 5,242,880 bytes / 1024 / 1024
		// gives 5.
		statusLabel.Text = string.Format(Module.bu<string>(296025761u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bs<string>(1831264018u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bs<string>(1831264018u)));
		percentLabel.Text = e.ProgressPercentage + Module.bu<string>(3859381169u);
		totalBytes = e.TotalBytesToReceive;
	}
}
