/*
 * Drives one download-and-install cycle for a file fetched into a folder under the startup path.
 * The start handler decides whether a download is needed, asking the user when the remote file is
 * newer. It then starts an asynchronous WebClient download wired to the progress and completion
 * handlers. The progress handler updates the labels and stores the expected size in totalBytes.
 * The completion handler compares the saved file's length with totalBytes: on a match it runs
 * extraction on a BackgroundWorker, otherwise it retries through the start button or resets the
 * UI. When isBusy is set, failures are appended to logText and another button is clicked instead
 * of showing a message box.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs when the asynchronous download finishes; webClient is cleared first so a later start is
	/// not treated as a download in progress.
	/// </summary>
	private void OnDownloadCompleted31(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			webClient = null;
			// A cancelled download splits on connectivity: offline resets everything including the
			// retry counter, online only clears the partial file and progress.
			if (IsDownloadCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.GetString5<string>(2935836958u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					ShowMessageBox(Module.GetString4<string>(1603812165u), Module.GetString2<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					attemptCount = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.GetString4<string>(4008373805u));
					SetControlText(speedLabel2, Module.GetString1<string>(992591537u));
					SetControlText(percentLabel2, Module.GetString1<string>(2462748266u));
					SetControlText(messageLabel, "");
					SetControlEnabled(ToggleButton18, true);
					return;
				}
				if (IsInternetAvailable())
				{
					ShowMessageBox(Module.GetString5<string>(2947088310u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.GetString3<string>(1799162835u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.GetString1<string>(1891212544u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.GetString5<string>(2422875169u));
					SetControlText(speedLabel2, Module.GetString4<string>(2276774881u));
					SetControlText(percentLabel2, Module.GetString5<string>(4018017296u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ResetUi();
					}
					SetControlEnabled(ToggleButton18, true);
				}
				return;
			}
			// The size check relies on totalBytes having been set by the progress handler; if no
			// progress event fired, it still holds its earlier value.
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.GetString5<string>(2165592006u)))) == totalBytes)
			{
				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.GetString1<string>(1261658523u));
				}
				// Extraction runs off the UI thread, and OnFinalizeCompleted continues the flow
				// once ExtractArchive4 returns.
				BackgroundWorker worker = CreateWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchive4));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnFinalizeCompleted));
				RunWorkerAsync(worker);
				return;
			}
			// Size mismatch retries at most twice: attemptCount goes 0→1 and 1→2 with a retry each
			// time, and at 2 the branch is skipped, so three attempts in total.
			if (attemptCount < 2)
			{
				attemptCount++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.GetString1<string>(4292072751u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.GetString4<string>(375251903u)), true);
				}
				// The button is enabled around the programmatic click and disabled afterwards, so
				// the user can't start another download while the retry runs.
				SetControlText(messageLabel, Module.GetString3<string>(1511581438u));
				SetControlEnabled(ToggleButton18, true);
				ClickButton(ToggleButton18);
				SetControlEnabled(ToggleButton18, false);
				return;
			}
			// Retries are used up, so the partial folder is removed before the UI is reset.
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.GetString1<string>(4292072751u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.GetString4<string>(375251903u)), true);
			}
			if (isBusy)
			{
				SetControlEnabled(ToggleButton18, true);
				SetControlText(messageLabel, "");
				logText = ConcatThreeStrings(logText, Module.GetString4<string>(1845502021u), GetNewLine());
				ClickButton(ToggleButton38);
			}
			else
			{
				ShowMessageBox(Module.GetString4<string>(1603812165u), Module.GetString2<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// Resetting attemptCount here lets the next manual start get its own two retries.
			attemptCount = 0;
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.GetString4<string>(4008373805u));
			SetControlText(speedLabel2, Module.GetString1<string>(992591537u));
			SetControlText(percentLabel2, Module.GetString1<string>(2462748266u));
			SetControlText(messageLabel, "");
			SetControlEnabled(ToggleButton18, true);
		}
		catch (Exception ex)
		{
			// Any exception in the completion path also drops the client reference, so the start
			// handler can run again.
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				attemptCount = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.GetString2<string>(2494356615u));
				SetControlText(speedLabel2, Module.GetString5<string>(269765845u));
				SetControlText(percentLabel2, Module.GetString1<string>(2462748266u));
				SetControlText(messageLabel, "");
				SetControlEnabled(ToggleButton18, true);
			}
			else
			{
				SetControlEnabled(ToggleButton18, true);
				logText = ConcatThreeStrings(logText, Module.GetString1<string>(3648456413u), GetNewLine());
				ClickButton(ToggleButton38);
			}
		}
	}

	/// <summary>
	/// Prepares the target folder and starts the download, or skips it when the local copy is
	/// current. Several exits re-enable ToggleButton38, which is disabled at the start of this
	/// flow.
	/// </summary>
	private void OnStartClicked5(object sender, EventArgs e)
	{
		try
		{
			if (HasWebClient())
			{
				ShowMessageBox(Module.GetString5<string>(1684886340u), Module.GetString2<string>(233827514u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			RefreshState();
			// A pending cleanup in busy mode consumes this click: the UI is reset and nothing is
			// downloaded. If ResetUi throws, the error is shown and the normal flow continues.
			if (isBusy && needsCleanup)
			{
				try
				{
					ResetUi();
					needsCleanup = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadServerSetting(Module.GetString3<string>(1637150898u));
			// In busy mode a particular install-directory value short-circuits to the cancel
			// button without downloading.
			if (isBusy && StringEquals(installDirectory2, Module.GetString5<string>(1006203439u)))
			{
				ClickButton(cancelButton5);
				return;
			}
			SetControlEnabled(ToggleButton38, false);
			LoadConfigFields(Module.GetString4<string>(3524768077u));
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.GetString1<string>(3427471156u))))
			{
				if (FileExists(ConcatStrings(GetStartupPath(), Module.GetString1<string>(3935543553u))))
				{
					// When the remote file is not newer than the local one, no download happens:
					// busy mode clicks cancel, otherwise the existing file is launched.
					if (!IsRemoteFileNewer(ConcatStrings(GetStartupPath(), Module.GetString5<string>(3648220613u)), downloadUrl))
					{
						SetControlEnabled(ToggleButton38, true);
						if (isBusy)
						{
							ClickButton(cancelButton5);
						}
						else
						{
							LaunchFile(ConcatStrings(GetStartupPath(), Module.GetString4<string>(911642531u)), Module.GetString1<string>(2349883933u));
						}
						return;
					}
					// Busy or paused runs replace the folder without asking; interactive runs ask
					// first.
					if (isBusy || isPaused)
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.GetString2<string>(1249849830u)), true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.GetString3<string>(3693015543u)));
					}
					else
					{
						DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.GetString5<string>(1396951591u), GetNewLine(), GetNewLine(), Module.GetString3<string>(3428980871u)), Module.GetString2<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						// No launches the existing copy, Cancel or a closed dialog just re-enables
						// the button, and only Yes clears the folder and proceeds.
						if (answer == DialogResult.No)
						{
							SetControlEnabled(ToggleButton38, true);
							LaunchFile(ConcatStrings(GetStartupPath(), Module.GetString5<string>(446685007u)), Module.GetString4<string>(2631898117u));
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(ToggleButton38, true);
							return;
						}
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.GetString3<string>(3693015543u)), true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.GetString2<string>(1249849830u)));
					}
				}
				else
				{
					// The folder exists without the expected file, so it is recreated empty.
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.GetString1<string>(3427471156u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.GetString5<string>(3753084562u)));
				}
			}
			else
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.GetString1<string>(3427471156u)));
			}
			// A false result from DownloadFile stops here before any WebClient is created; busy
			// mode logs and cancels, otherwise a detailed error box is shown.
			if (!DownloadFile(downloadUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(ToggleButton38, true);
					logText = ConcatThreeStrings(logText, Module.GetString3<string>(1858314827u), GetNewLine());
					ClickButton(cancelButton5);
					return;
				}
				ShowMessageBoxFull(ConcatFourStrings(Module.GetString4<string>(3985913145u), GetNewLine(), GetNewLine(), Module.GetString2<string>(1232373503u)), Module.GetString5<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.GetString5<string>(2075581190u));
				SetControlEnabled(ToggleButton38, true);
				return;
			}
			// The field and the local share one instance; the completion handler sets the field
			// back to null.
			WebClient client = webClient = CreateWebClient();
			try
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted32));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged27));
				// The stopwatch starts just before the transfer so the progress handler's speed is
				// measured from the request.
				StartStopwatch(stopwatch);
				StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.GetString5<string>(2847324075u)));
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
			// Clearing webClient after a failure keeps the next click from being treated as a
			// download in progress.
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetControlEnabled(ToggleButton38, true);
				logText = ConcatThreeStrings(logText, Module.GetString4<string>(3690534325u), GetNewLine());
				ClickButton(cancelButton5);
			}
			SetControlEnabled(ToggleButton38, true);
		}
	}

	/// <summary>
	/// Raised repeatedly during the transfer. Speed in KB/s is bytes received / 1024 / elapsed
	/// seconds: 2,048,000 bytes after 4 s gives 2000 / 4 = 500.
	/// </summary>
	private void OnDownloadProgressChanged27(object sender, DownloadProgressChangedEventArgs e)
	{
		// If the elapsed time is still zero, the double division yields infinity or NaN rather
		// than throwing.
		speedLabel2.Text = string.Format(Module.GetString1<string>(3960945674u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.GetString3<string>(3671370869u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.GetString4<string>(963252592u);
		// Sizes are shown in megabytes: 5,242,880 bytes / 1024 / 1024 = 5.
		bytesLabel2.Text = string.Format(Module.GetString5<string>(1329443479u), (e.BytesReceived / 1024d / 1024d).ToString(Module.GetString2<string>(2161507952u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.GetString2<string>(2161507952u)));
		// The completion handler checks the saved file's length against this value.
		totalBytes = e.TotalBytesToReceive;
	}
}
