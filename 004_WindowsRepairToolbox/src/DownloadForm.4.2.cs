/*
 * Runs a download-then-extract flow for this form. The button handler checks the busy and cleanup
 * state, a running process and any existing web client, then loads settings and prepares a folder
 * under the startup path. After that it starts an asynchronous download with progress and
 * completion handlers attached. OnDownloadProgressChanged4 updates the speed, percent and size
 * displays and stores the expected size in totalBytes. OnWorkerCompleted checks the saved file's
 * length against totalBytes, retries through actionButton up to a limit, and on a match runs an
 * extraction BackgroundWorker.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	//Events
	private void OnDownloadButtonClick(object sender, EventArgs e)
	{
		DialogResult answer = default(DialogResult);
		WebClient client = default(WebClient);
		try
		{
			afb();
			// In busy mode with pending cleanup, the handler resets the UI and exits. needsCleanup
			// is cleared only after ResetUi succeeds, so a failed reset shows its error and falls
			// through to the normal checks.
			if (isBusy)
			{
				if (needsCleanup)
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
			}
			// When the named process is already running, interactive use shows a message and
			// stops, while busy mode clicks ToggleButton16 instead.
			if (IsProcessRunning(Module.br<string>(2897482499u)))
			{
				if (!isBusy)
				{
					ShowMessageBox(Module.br<string>(789378583u), Module.bn<string>(1174196311u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					return;
				}
				ClickButton(ToggleButton16);
				return;
			}
			// An existing web client makes the handler refuse to start a second download.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bn<string>(2725134902u), Module.bn<string>(2119579768u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadServerSetting(Module.br<string>(3526006976u));
			// In busy mode a matching installDirectory2 value clicks ToggleButton16 and shows the
			// same message as the web-client check.
			if (isBusy && StringEquals(installDirectory2, Module.bo<string>(3919553673u)))
			{
				ClickButton(ToggleButton16);
				ShowMessageBox(Module.bn<string>(2725134902u), Module.bn<string>(2119579768u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// ToggleButton41 stays disabled from here on. Every early return below re-enables it,
			// and only the path that starts the download leaves it disabled.
			SetControlEnabled(ToggleButton41, false);
			LoadConfigFields(Module.br<string>(3526006976u));
			// If the folder and file both exist, IsRemoteFileNewer decides whether to fetch again.
			// A missing file causes the folder to be recreated, and a missing folder is simply
			// created.
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1004920170u))))
			{
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(624722535u))))
				{
					if (IsRemoteFileNewer(ConcatStrings(GetStartupPath(), Module.bq<string>(874132759u)), downloadUrl))
					{
						// In busy or paused mode a newer remote copy replaces the local folder
						// without asking. Otherwise Yes clears the folder and continues, No
						// launches the existing file, and any other answer just re-enables the
						// button.
						if (isBusy || isPaused)
						{
							DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1641168286u)), true);
							CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1706969212u)));
						}
						else
						{
							answer = ShowMessageBox(ConcatFourStrings(Module.bp<string>(872968068u), GetNewLine(), GetNewLine(), Module.bo<string>(71867254u)), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
							if (answer == DialogResult.No)
							{
								SetControlEnabled(ToggleButton41, true);
								LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(1641168286u)), Module.bp<string>(544988338u));
								return;
							}
							if (answer != DialogResult.Yes)
							{
								SetControlEnabled(ToggleButton41, true);
								return;
							}
							DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(118447247u)), true);
							CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1706969212u)));
						}
					}
					else if (!isBusy)
					{
						// The local copy is current, so interactive use launches it and busy mode
						// clicks ToggleButton16.
						SetControlEnabled(ToggleButton41, true);
						LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(1134568714u)), Module.br<string>(2107837313u));
						return;
					}
					else
					{
						SetControlEnabled(ToggleButton41, true);
						ClickButton(ToggleButton16);
						return;
					}
				}
				else
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(118447247u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(118447247u)));
				}
			}
			else
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1706969212u)));
			}
			// A false result stops before any web client exists. Busy mode appends a log line and
			// clicks ToggleButton16, while interactive use shows a message.
			if (!DownloadFile(downloadUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(ToggleButton41, true);
					logText = ConcatThreeStrings(logText, Module.bq<string>(3893087538u), GetNewLine());
					ClickButton(ToggleButton16);
					return;
				}
				ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(2502291622u), GetNewLine(), GetNewLine(), Module.bo<string>(1232373503u)), Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bp<string>(1270674886u));
				SetControlEnabled(ToggleButton41, true);
				return;
			}
			// The webClient field and the local client refer to the same object. Both handlers are
			// attached before StartFileDownload begins the transfer.
			webClient = (client = CreateWebClient());
			try
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(DownloadCompleted));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged4));
				// OnDownloadProgressChanged4 reads this stopwatch to compute the average speed.
				StartStopwatch(stopwatch);
				StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bo<string>(3807894981u)));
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
			// Any failure clears webClient, and in busy mode also logs the failure and clicks
			// ToggleButton16 before the message is shown.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(ToggleButton41, true);
				logText = ConcatThreeStrings(logText, Module.bp<string>(832569735u), GetNewLine());
				ClickButton(ToggleButton16);
			}
			ShowMessageBox(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetControlEnabled(ToggleButton41, true);
		}
	}
	private void OnWorkerCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch and webClient are cleared before the outcome is examined, so every
			// branch below starts from a stopped timer.
			ResetStopwatch(stopwatch);
			webClient = null;
			// A cancelled result is handled in one of two branches depending on whether the
			// internet is available, and the two show different messages. Both delete the partial
			// file, zero the display, reset the UI in busy mode and re-enable actionButton.
			if (IsDownloadCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.br<string>(2935836958u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2598456450u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2598456450u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
				SetControlText(speedLabel2, Module.bn<string>(992591537u));
				SetControlText(percentLabel2, Module.br<string>(4018017296u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetUi();
				}
				SetControlEnabled(actionButton, true);
			}
			else if (IsDownloadCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.bn<string>(3442852752u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1815302161u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(1815302161u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bp<string>(356957266u));
				SetControlText(speedLabel2, Module.bo<string>(2517493795u));
				SetControlText(percentLabel2, Module.br<string>(4018017296u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetUi();
				}
				SetControlEnabled(actionButton, true);
			}
			// A cancelled result ends here, after either cleanup branch.
			if (IsDownloadCancelled(e))
			{
				return;
			}
			// The length on disk is compared with totalBytes, which is last set from
			// TotalBytesToReceive by the progress handler.
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(2598456450u)))) != totalBytes)
			{
				// retryCount2 allows two retries. The first mismatch moves it from 0 to 1 and
				// retries, the second from 1 to 2 and retries, and the third, at 2, gives up and
				// resets it to 0.
				if (retryCount2 >= 2)
				{
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(2887229769u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1447142703u)), true);
					}
					if (isBusy)
					{
						SetControlEnabled(actionButton, true);
						SetControlText(messageLabel, "");
						logText = ConcatThreeStrings(logText, Module.br<string>(2508285582u), GetNewLine());
						// Busy mode reports the failure through the log and ToggleButton41 instead
						// of a message box.
						ClickButton(ToggleButton41);
					}
					else
					{
						ShowMessageBox(Module.bq<string>(1603812165u), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					retryCount2 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
					SetControlText(speedLabel2, Module.bp<string>(3926238014u));
					SetControlText(percentLabel2, Module.br<string>(4018017296u));
					SetControlText(messageLabel, "");
					SetControlEnabled(actionButton, true);
				}
				else
				{
					retryCount2++;
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1447142703u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2190669018u)), true);
					}
					SetControlText(messageLabel, Module.bp<string>(2114665418u));
					SetControlEnabled(actionButton, true);
					// actionButton is enabled before ClickButton and disabled after it, so the
					// retry starts while the button remains unavailable to the user.
					ClickButton(actionButton);
					SetControlEnabled(actionButton, false);
				}
			}
			else
			{
				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.br<string>(823132639u));
				}
				// A length match runs ExtractSettingsArchive on a BackgroundWorker, and
				// HandleSetupCompleted is called when it finishes.
				BackgroundWorker worker = CreateWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractSettingsArchive));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleSetupCompleted));
				RunWorkerAsync(worker);
			}
		}
		catch (Exception ex)
		{
			// An exception clears webClient and zeroes the display. Busy mode then logs and clicks
			// ToggleButton41, the message is shown, and retryCount2 returns to 0 so the next
			// download starts with a fresh retry count.
			webClient = null;
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
			SetControlText(speedLabel2, Module.bo<string>(2517493795u));
			SetControlText(percentLabel2, Module.bp<string>(3154865585u));
			if (isBusy)
			{
				SetControlText(messageLabel, "");
				SetControlEnabled(actionButton, true);
				logText = ConcatThreeStrings(logText, Module.bq<string>(361829662u), GetNewLine());
				ClickButton(ToggleButton41);
			}
			else
			{
				SetControlEnabled(actionButton, true);
			}
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			retryCount2 = 0;
		}
	}
	private void OnDownloadProgressChanged4(object sender, DownloadProgressChangedEventArgs e)
	{
		// The speed is the average KB/s since the stopwatch started. For example, 2,048,000 bytes
		// received after 4 seconds gives 2000 / 4 = 500.
		speedLabel2.Text = string.Format(Module.bo<string>(3516039784u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bo<string>(1301405084u)));
		progressBar2.Value = e.ProgressPercentage;
		int progressPercentage = e.ProgressPercentage;
		percentLabel2.Text = progressPercentage.ToString() + Module.bp<string>(3338598073u);
		// Received and total sizes are shown in MB, so 5,242,880 bytes displays as 5.
		bytesLabel2.Text = string.Format(Module.br<string>(1329443479u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bp<string>(2671074553u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(2161507952u)));
		// totalBytes is refreshed on every progress event, and the completion check compares the
		// file length against it.
		totalBytes = e.TotalBytesToReceive;
	}
}
