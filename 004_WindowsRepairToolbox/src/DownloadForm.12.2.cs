/*
 * Downloads a file into a folder under the application's startup path, shows its progress, and
 * decides what happens once the download ends. OnStartButtonClick refuses to start while webClient
 * is set, prepares the folder, and asks the user what to do when a file is already there. It then
 * adds request headers, attaches OnProgressChangedDetailed and OnDownloadCompleted10, and starts
 * the download. The progress handlers fill the labels and store the expected size in totalBytes.
 * OnDownloadCompleted9 compares the file on disk with totalBytes and then extracts it, retries up
 * to twice, or gives up; isBusy chooses between message boxes and logging plus button clicks.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received / 1024 / elapsed seconds. For example, 2,048,000 bytes after 4 s
		// gives 500. If the elapsed time is zero, the double division gives Infinity instead of
		// throwing.
		speedLabel2.Text = string.Format(Module.bo<string>(3516039784u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bn<string>(899768254u)));
		// ProgressBar.Value throws ArgumentOutOfRangeException if the percentage falls outside the
		// bar's Minimum to Maximum range.
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + Module.bq<string>(963252592u);
		// Bytes are shown as megabytes by dividing by 1024 twice, so 5,242,880 becomes 5.
		// TotalBytesToReceive is -1 when the server sends no length, which shows a tiny negative
		// total.
		bytesLabel2.Text = string.Format(Module.bp<string>(1415911092u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(2088198914u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u)));
		// OnDownloadCompleted9 compares the downloaded file's length against this last reported
		// total.
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted9(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Resetting the stopwatch makes the next download's speed count from zero.
			ResetStopwatch(stopwatch);
			// Clearing webClient lets OnStartButtonClick's HasWebClient check allow a new
			// download.
			webClient = null;
			if (IsDownloadCancelled(e))
			{
				// A cancelled download with no connection shows an error, deletes the partial
				// file, and resets the labels. The UI is also reset when isBusy is set.
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(2935836958u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3934841936u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(233408630u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.br<string>(2422875169u));
					SetControlText(speedLabel2, Module.br<string>(269765845u));
					SetControlText(percentLabel2, Module.br<string>(4018017296u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ResetUi();
					}
					SetControlEnabled(cancelButton9, true);
					return;
				}
				// The connection is checked again here, and if it is now down the handler returns
				// without resetting anything.
				if (!IsInternetAvailable())
				{
					return;
				}
				ShowMessageBox(Module.bn<string>(3442852752u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2446448610u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3934841936u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
				SetControlText(speedLabel2, Module.bp<string>(3926238014u));
				SetControlText(percentLabel2, Module.bn<string>(2462748266u));
				SetControlText(messageLabel, "");
				SetControlEnabled(cancelButton9, true);
			}
			else if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(3810330563u)))) == totalBytes)
			{
				// This branch is reached only when the file on disk has exactly the last reported
				// total size, for example 10,485,760 bytes for both.
				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bq<string>(3301381075u));
				}
				// Extraction runs on a BackgroundWorker whose completion goes to
				// OnInstallCompleted. Returning skips the shared reset below, so the labels keep
				// their final values.
				BackgroundWorker worker = CreateWorker();
				AddDoWorkHandler(worker, HandlerCache.Instance.ExtractArchiveAndPackSubfolders);
				AddRunWorkerCompletedHandler(worker, OnInstallCompleted);
				RunWorkerAsync(worker);
				return;
			}
			else if (retryCount13 < 2)
			{
				// Retries are allowed while the counter is 0 or 1, so there are at most two
				// retries. The counter goes back to 0 only after a give-up, a cancellation, or an
				// error when not busy.
				retryCount13++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3926848171u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3622926329u)), true);
				}
				// The cancel button is enabled just long enough to trigger it, then disabled
				// again.
				SetControlText(messageLabel, Module.bn<string>(445054702u));
				SetControlEnabled(cancelButton9, true);
				ClickButton(cancelButton9);
				SetControlEnabled(cancelButton9, false);
				return;
			}
			else
			{
				// Retries are used up: the folder is removed, then the user is told, or in busy
				// mode the failure is logged and ToggleButton55 is clicked.
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3622926329u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(379096422u)), true);
				}
				if (!isBusy)
				{
					ShowMessageBox(Module.bp<string>(3506886522u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetControlEnabled(cancelButton9, true);
					SetControlText(messageLabel, "");
					logText = ConcatThreeStrings(logText, Module.bq<string>(3773869481u), GetNewLine());
					ClickButton(ToggleButton55);
				}
			}
			// The shared reset is reached from the cancelled-with-connection branch and from the
			// give-up branch.
			retryCount13 = 0;
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
			SetControlText(speedLabel2, Module.bp<string>(3926238014u));
			SetControlText(percentLabel2, Module.br<string>(4018017296u));
			SetControlText(messageLabel, "");
			SetControlEnabled(cancelButton9, true);
		}
		catch (Exception ex)
		{
			// An exception also clears webClient. Busy mode logs and clicks ToggleButton55, while
			// otherwise the message is shown and the UI is reset.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(cancelButton9, true);
				logText = ConcatThreeStrings(logText, Module.bq<string>(3773869481u), GetNewLine());
				ClickButton(ToggleButton55);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount13 = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
				SetControlText(speedLabel2, Module.bn<string>(992591537u));
				SetControlText(percentLabel2, Module.br<string>(4018017296u));
				SetControlText(messageLabel, "");
				SetControlEnabled(cancelButton9, true);
			}
		}
	}

	private void OnStartButtonClick(object sender, EventArgs e)
	{
		try
		{
			// A non-null webClient blocks a second download from starting.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bq<string>(1696411756u), Module.bo<string>(233827514u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			PrepareDownload();
			// In busy mode with needsCleanup set, a click only resets the UI and clears the flag,
			// so the next click proceeds normally.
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
			LoadServerSetting(Module.bn<string>(4035047186u));
			// In busy mode, a matching installDirectory2 closes the form through closeButton4
			// instead of downloading.
			if (isBusy && StringEquals(installDirectory2, Module.bq<string>(1759139139u)))
			{
				ClickButton(closeButton4);
				return;
			}
			SetControlEnabled(ToggleButton55, false);
			LoadConfigFields(Module.br<string>(3604766440u));
			// A missing folder is created. A folder that lacks fileName is recreated empty. If
			// SubmitData returns true for an existing file, the code either redownloads it or asks
			// the user; otherwise the existing file is launched, or closeButton4 is clicked in
			// busy mode.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2163736796u))))
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1757689499u)));
			}
			else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(704101163u), fileName)))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2757126867u)), true);
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1757689499u)));
			}
			else if (SubmitData(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(704101163u), fileName), downloadUrl, Module.bq<string>(3660436101u)))
			{
				// Busy or paused runs replace the existing file without asking.
				if (isBusy || isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2757126867u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1757689499u)));
				}
				else
				{
					// Yes clears the folder and downloads again, No launches the existing file,
					// and Cancel or closing the box just re-enables ToggleButton55.
					DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bn<string>(3183806291u), GetNewLine(), GetNewLine(), Module.bp<string>(3428980871u)), Module.br<string>(883989802u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetControlEnabled(ToggleButton55, true);
						LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(1757689499u)), fileName);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(ToggleButton55, true);
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2163736796u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1757689499u)));
				}
			}
			else
			{
				SetControlEnabled(ToggleButton55, true);
				if (!isBusy)
				{
					LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(4063522015u)), fileName);
				}
				else
				{
					ClickButton(closeButton4);
				}
				return;
			}
			// When DownloadWithHeaders returns false, the download is abandoned. The user sees a
			// message, or in busy mode the failure is logged and the form is closed.
			if (!DownloadWithHeaders(downloadUrl, Module.bn<string>(3644414621u)))
			{
				if (!isBusy)
				{
					ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(2502291622u), GetNewLine(), GetNewLine(), Module.bo<string>(1232373503u)), Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(1905365327u));
					SetControlEnabled(ToggleButton55, true);
					return;
				}
				SetControlEnabled(ToggleButton55, true);
				logText = ConcatThreeStrings(logText, Module.bo<string>(1285942361u), GetNewLine());
				ClickButton(closeButton4);
				SetControlEnabled(ToggleButton55, true);
				return;
			}
			WebClient client;
			webClient = client = CreateWebClient();
			try
			{
				// Headers and handlers are set before the download starts, so the request and its
				// first events use them.
				AddNameValue(GetWebHeaders(webClient), Module.bo<string>(1773076827u), Module.bo<string>(4264977728u));
				AddNameValue(GetWebHeaders(webClient), Module.bo<string>(3220157379u), userAgent);
				AddNameValue(GetWebHeaders(webClient), Module.bp<string>(1056206074u), Module.bn<string>(3644414621u));
				AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted10);
				AddDownloadProgressHandler(webClient, OnProgressChangedDetailed);
				// The stopwatch starts right before the download, so the speed shown covers only
				// this transfer.
				StartStopwatch(stopwatch);
				StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.br<string>(2786966223u), fileName));
			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}
		catch (Exception ex2)
		{
			// Busy mode logs the failure and closes through closeButton4, otherwise the error is
			// shown; ToggleButton55 is re-enabled either way.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(ToggleButton55, true);
				logText = ConcatThreeStrings(logText, Module.bq<string>(2817323315u), GetNewLine());
				ClickButton(closeButton4);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(ToggleButton55, true);
		}
	}

	/// <summary>
	/// This handler works like OnProgressChanged but uses its own format strings.
	/// OnStartButtonClick attaches it as the progress handler for its download.
	/// </summary>
	private void OnProgressChangedDetailed(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.bp<string>(1219701457u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bn<string>(899768254u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + Module.bo<string>(4159853616u);
		bytesLabel2.Text = string.Format(Module.bo<string>(381578737u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
