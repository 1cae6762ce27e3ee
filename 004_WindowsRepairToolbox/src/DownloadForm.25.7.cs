/*
 * Downloads a file into a folder under the application's startup path and reacts to how the
 * download ends. StartDownload5 refuses to start while a WebClient is active, prepares the folder
 * and asks what to do with an existing target. It then starts an asynchronous download whose
 * progress handler updates the labels and records totalBytes. The completion handlers compare the
 * saved file's length with that totalBytes. A match starts a BackgroundWorker to extract the file,
 * and a mismatch retries by clicking a button again, at most twice per counter, before failing.
 * When isBusy is set, failures are appended to logText and another button is clicked instead of a
 * dialog being shown.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler with the same shape as OnFileDownloadCompleted, but it retries through
	/// cancelButton8, counts retries in VisibleCount and extracts with ExtractArchive.
	/// </summary>
	private void OnWorkerCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			// webClient is cleared before any branch runs, so every exit, including a retry click,
			// leaves no client recorded.
			webClient = null;
			// Both cancelled branches delete the partial file, zero the progress display and
			// re-enable the button. They differ only in the message shown, chosen by whether an
			// internet connection is available.
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessage(Module.bt<string>(1669582159u));
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2690821039u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2690821039u), fileName));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
					SetControlText(speedLabel2, Module.bs<string>(3939600832u));
					SetControlText(percentLabel2, Module.bv<string>(3087092840u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ResetRecordingState();
					}
					SetControlEnabled(cancelButton8, true);
					return;
				}
				ShowMessage(Module.bt<string>(346322648u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4244422451u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(167504430u), fileName));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
				SetControlText(speedLabel2, Module.bt<string>(2046252179u));
				SetControlText(percentLabel2, Module.bv<string>(3087092840u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetRecordingState();
				}
				SetControlEnabled(cancelButton8, true);
				return;
			}
			// totalBytes holds TotalBytesToReceive from the last progress event, and a file of
			// exactly that length counts as complete. Example: a total of 10,485,760 with a saved
			// file of 10,485,760 starts extraction, while a 9,000,000-byte file falls to the retry
			// path.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2690821039u), fileName))) == totalBytes)
			{
				SetControlText(statusLabel, Module.bt<string>(789996197u));
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchive));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCreateCompleted));
				RunWorkerAsync(worker);
				return;
			}
			// VisibleCount allows two automatic retries: the values 0 and 1 retry and raise it,
			// and at 2 the short file falls through to the failure path below.
			if (VisibleCount < 2)
			{
				VisibleCount++;
				if (DirectoryExists(ConcatText(GetStartupPath(), Module.bs<string>(3126304014u))))
				{
					DeleteDirectory(ConcatText(GetStartupPath(), Module.bw<string>(3358619742u)), true);
				}
				SetControlText(messageLabel, Module.bt<string>(2420585352u));
				// The button is enabled just for the programmatic click that restarts the
				// download, then disabled again while that attempt runs.
				SetControlEnabled(cancelButton8, true);
				ClickButton(cancelButton8);
				SetControlEnabled(cancelButton8, false);
				return;
			}
			if (isBusy)
			{
				SetControlEnabled(cancelButton8, true);
				// In isBusy mode the failure is logged to logText and ImportButton is clicked to
				// move on, instead of showing an error dialog.
				logText = ConcatThreeStrings(logText, Module.bu<string>(1226565529u), GetNewLine());
				ClickButton(ImportButton);
			}
			else
			{
				ShowMessageWithDefaultButton(Module.bu<string>(357327888u), Module.bv<string>(4036657852u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// The counter is reset after giving up so the next download again gets two retries.
			VisibleCount = 0;
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
			SetControlText(speedLabel2, Module.bw<string>(933747176u));
			SetControlText(percentLabel2, Module.bu<string>(2562652918u));
			SetControlText(messageLabel, "");
			SetControlEnabled(cancelButton8, true);
		}
		catch (Exception ex)
		{
			// On any exception the client reference is dropped, so a new download is not refused.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(cancelButton8, true);
				logText = ConcatThreeStrings(logText, Module.bv<string>(3539797063u), GetNewLine());
				ClickButton(ImportButton);
				SetControlEnabled(cancelButton8, true);
				return;
			}
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(cancelButton8, true);
		}
	}

	/// <summary>
	/// Runs for each progress event of the WebClient started in StartDownload5.
	/// </summary>
	private void OnDownloadProgressChanged17(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s is the bytes received divided by 1024 and then by the stopwatch's elapsed
		// seconds. Example: 2,097,152 bytes after 4 s gives 2048 / 4 = 512.
		speedLabel2.Text = string.Format(Module.bw<string>(2226178917u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bs<string>(1934975668u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bu<string>(1855272471u);
		// Shows received and total sizes in MB. Example: 5,242,880 bytes / 1024 / 1024 = 5.
		bytesLabel2.Text = string.Format(Module.bv<string>(1959226599u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bv<string>(4236196385u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bu<string>(3875014911u)));
		// The completion handler compares the saved file's length against this value.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Starts a download of sourceUrl. ImportButton is disabled for the duration and re-enabled on
	/// every early exit.
	/// </summary>
	private void StartDownload5(object sender, EventArgs e)
	{
		try
		{
			// Only one download may run at a time, so an existing client gets a warning and no new
			// download is started.
			if (HasWebClient())
			{
				ShowMessageWithDefaultButton(Module.bv<string>(2417737408u), Module.bu<string>(2540986868u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(ImportButton, false);
			LoadConfigXml(Module.bu<string>(2875142789u));
			if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bw<string>(2940049612u))))
			{
				CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(893468559u)));
			}
			else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2178595367u), targetPath)))
			{
				// Yes discards the existing folder and downloads again, No runs a process with
				// targetPath instead of downloading, and Cancel or a closed dialog aborts.
				DialogResult result = ShowMessageWithDefaultButton(Module.bs<string>(2386904440u), Module.bu<string>(2366237303u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (result == DialogResult.No)
				{
					SetControlEnabled(ImportButton, true);
					LaunchProcess(ConcatText(GetStartupPath(), Module.bw<string>(3986474937u)), targetPath);
					return;
				}
				if (result != DialogResult.Yes)
				{
					SetControlEnabled(ImportButton, true);
					return;
				}
				DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(893468559u)), true);
				CreateDirectory(ConcatText(GetStartupPath(), Module.bs<string>(513406164u)));
			}
			// When DownloadFile returns false no download starts. In isBusy mode the failure is
			// logged and OpenFileButton is clicked, otherwise an error dialog is shown.
			if (!DownloadFile(sourceUrl))
			{
				if (!isBusy)
				{
					ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(700010921u), GetNewLine(), GetNewLine(), Module.bu<string>(3318267141u)), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bt<string>(1945867259u));
					SetControlEnabled(ImportButton, true);
					return;
				}
				SetControlEnabled(ImportButton, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(3626473516u), GetNewLine());
				ClickButton(OpenFileButton);
				return;
			}
			// The client is stored in webClient so the single-download check above sees it. Both
			// handlers are attached and the stopwatch started before DownloadFileAsync, so
			// progress speed is measured from the start.
			WebClient client = webClient = CreateWebClient();
			try
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnFileDownloadCompleted));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged17));
				StartStopwatch(stopwatch);
				DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3284649042u), fileName));
			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(ImportButton, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(3626473516u), GetNewLine());
				ClickButton(OpenFileButton);
				SetControlEnabled(ImportButton, true);
				return;
			}
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(ImportButton, true);
		}
	}

	/// <summary>
	/// Completion handler registered in StartDownload5. It extracts with ExtractArchiveToPath when
	/// the file is complete, otherwise it retries through ImportButton, counting in HiddenCount.
	/// </summary>
	private void OnFileDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessage(Module.bv<string>(1441282047u));
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(717992376u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3284649042u), fileName));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bu<string>(542910478u));
					SetControlText(speedLabel2, Module.bs<string>(3939600832u));
					SetControlText(percentLabel2, Module.bu<string>(2562652918u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ResetRecordingState();
					}
					SetControlEnabled(ImportButton, true);
					return;
				}
				ShowMessage(Module.bt<string>(346322648u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1082162337u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3284649042u), fileName));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bu<string>(542910478u));
				SetControlText(speedLabel2, Module.bv<string>(4096091595u));
				SetControlText(percentLabel2, Module.bw<string>(4170348049u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetRecordingState();
				}
				SetControlEnabled(ImportButton, true);
				return;
			}
			// A length equal to totalBytes from the last progress event means the download
			// finished, and the file is handed to a background extraction worker.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1082162337u), fileName))) == totalBytes)
			{
				SetControlText(statusLabel, Module.bu<string>(3224250427u));
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchiveToPath));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCompressCompleted2));
				RunWorkerAsync(worker);
				return;
			}
			// HiddenCount permits two retries: values 0 and 1 trigger a restart, and the third
			// short result ends in failure and resets the count.
			if (HiddenCount < 2)
			{
				HiddenCount++;
				if (DirectoryExists(ConcatText(GetStartupPath(), Module.bv<string>(3712445247u))))
				{
					DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(513406164u)), true);
				}
				SetControlText(messageLabel, Module.bu<string>(2665443311u));
				// Enabling ImportButton lets the programmatic click re-enter StartDownload5. It is
				// disabled again while the new attempt runs.
				SetControlEnabled(ImportButton, true);
				ClickButton(ImportButton);
				SetControlEnabled(ImportButton, false);
				return;
			}
			// In isBusy mode the failure is logged and OpenFileButton is clicked, otherwise an
			// error dialog is shown.
			if (isBusy)
			{
				SetControlEnabled(ImportButton, true);
				logText = ConcatThreeStrings(logText, Module.bt<string>(155650791u), GetNewLine());
				ClickButton(OpenFileButton);
			}
			else
			{
				ShowMessageWithDefaultButton(Module.bw<string>(416954091u), Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			HiddenCount = 0;
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
			SetControlText(speedLabel2, Module.bu<string>(3038667837u));
			SetControlText(percentLabel2, Module.bv<string>(3087092840u));
			SetControlText(messageLabel, "");
			SetControlEnabled(ImportButton, true);
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(ImportButton, true);
				logText = ConcatThreeStrings(logText, Module.bt<string>(155650791u), GetNewLine());
				ClickButton(OpenFileButton);
				SetControlEnabled(ImportButton, true);
				return;
			}
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(ImportButton, true);
		}
	}
}
