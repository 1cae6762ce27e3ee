/*
 * Downloads a file into a folder under the application's startup path and reacts to the outcome.
 * OnUpdateClick5 refuses to start while a download is running, prepares the folder, and either
 * launches a local copy or starts an asynchronous WebClient download with progress and completion
 * handlers attached. The progress handler fills the labels and stores the server's reported size
 * in totalBytes. A completion handler compares that size with the file on disk, retries up to two
 * times, and then gives up. When isBusy is set, it writes to logText and clicks startButton9
 * instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Clears webClient and resets the stopwatch, progress bar and cancel button before any
	/// branching, so every outcome below starts from an idle state.
	/// </summary>
	private void OnDownloadCompleted43(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			SetControlEnabled(cancelButton3, true);
			// Both cancelled branches show a message, delete the partial file and call ResetUi
			// when busy. They differ only in whether the internet is reachable.
			bool cancelled = IsDownloadCancelled(e);
			if (cancelled && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bp<string>(402643147u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2045432812u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(760321801u)));
				}
				if (isBusy)
				{
					ResetUi();
					SetControlEnabled(cancelButton3, true);
				}
			}
			else if (cancelled && IsInternetAvailable())
			{
				ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(760321801u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(3680976047u)));
				}
				if (isBusy)
				{
					ResetUi();
				}
			}
			// Labels are reset for cancelled and finished downloads alike, and only then does the
			// size check decide what happens next.
			SetControlText(bytesLabel, Module.bp<string>(356957266u));
			SetControlText(speedLabel, Module.bn<string>(992591537u));
			SetControlText(percentLabel, Module.bq<string>(1855218488u));
			if (isBusy)
			{
				SetControlText(statusGroup, Module.bp<string>(941706192u));
			}
			else
			{
				SetControlText(statusGroup, Module.br<string>(738221537u));
			}
			// A cancelled download ends here, so it is never size-checked or retried.
			if (cancelled)
			{
				return;
			}
			// Success means the file on disk has exactly totalBytes bytes, the last
			// TotalBytesToReceive that the progress handler saw. For example, 5,242,880 reported
			// and 5,242,880 on disk counts as complete, while any other length goes to the retry
			// logic.
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bq<string>(3029366979u)))) == totalBytes)
			{
				// In busy mode the next step is triggered by clicking startButton9; otherwise the
				// downloaded file is launched.
				if (isBusy)
				{
					ClickButton(startButton9);
				}
				else
				{
					LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(3012682677u)), Module.bp<string>(2906199075u));
				}
				return;
			}
			// retryCount52 allows two retries. The first mismatch raises it from 0 to 1 and the
			// second from 1 to 2, so a third mismatch falls through to the failure path.
			if (retryCount52 < 2)
			{
				retryCount52++;
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(760321801u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(760321801u)));
				}
				SetControlText(statusGroup, Module.bq<string>(1246157994u));
				SetControlEnabled(cancelButton3, true);
				// The retry is driven by a programmatic click on cancelButton3, which is enabled
				// just for that click and disabled again right after.
				ClickButton(cancelButton3);
				SetControlEnabled(cancelButton3, false);
				return;
			}
			// Retries are used up, so the partial file is removed and the failure is logged in
			// busy mode or shown in a dialog otherwise.
			if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(3680976047u))))
			{
				DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(3029366979u)));
			}
			if (isBusy)
			{
				SetControlEnabled(cancelButton3, true);
				SetControlText(statusGroup, Module.bn<string>(1694927791u));
				logText = ConcatThreeStrings(logText, Module.bn<string>(194709487u), GetNewLine());
				ClickButton(startButton9);
			}
			else
			{
				ShowMessageBox(Module.br<string>(1916564329u), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// Resetting the counter gives the next download its own two retries.
			retryCount52 = 0;
			SetProgressValue(progressBar, 0);
			SetControlEnabled(cancelButton3, true);
			SetControlText(bytesLabel, Module.br<string>(2422875169u));
			SetControlText(speedLabel, Module.br<string>(269765845u));
			SetControlText(percentLabel, Module.bn<string>(2462748266u));
			if (isBusy)
			{
				SetControlText(statusGroup, Module.bo<string>(2028345725u));
			}
			else
			{
				SetControlText(statusGroup, Module.bq<string>(681522029u));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			// On an exception, busy mode logs and moves on without resetting retryCount52.
			// Interactive mode shows the error and restores the idle UI.
			if (isBusy)
			{
				SetControlEnabled(cancelButton3, true);
				logText = ConcatThreeStrings(logText, Module.bn<string>(653380876u), GetNewLine());
				ClickButton(startButton9);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount52 = 0;
				SetProgressValue(progressBar, 0);
				SetControlEnabled(cancelButton3, true);
				SetControlText(bytesLabel, Module.bp<string>(356957266u));
				SetControlText(speedLabel, Module.br<string>(269765845u));
				SetControlText(percentLabel, Module.br<string>(4018017296u));
				SetControlText(statusGroup, Module.bo<string>(1333470407u));
			}
		}
	}

	/// <summary>
	/// LoadConfigFields runs before downloadUrl is handed to StartProcessByName. Any exception is
	/// shown in a message box.
	/// </summary>
	private void OnLinkClicked2(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			LoadConfigFields(Module.bp<string>(898416844u));
			StartProcessByName(downloadUrl);
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnUpdateClick5(object sender, EventArgs e)
	{
		try
		{
			// Only one download at a time: while HasWebClient reports a client, the click only
			// shows a warning.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bo<string>(2416016932u), Module.bp<string>(520947131u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			PrepareUpdate();
			// In busy mode with needsCleanup set, the click only resets the UI and clears the
			// flag. If that reset throws, the error is shown and the normal path continues.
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
			// Kills every process matching the name so the target file can be replaced. Failures
			// here are ignored on purpose.
			try
			{
				Process[] processes = GetProcessesByName(Module.br<string>(1954366175u));
				for (int i = 0; i < processes.Length; i++)
				{
					KillProcess(processes[i]);
				}
			}
			catch (Exception)
			{
			}
			// ActionButton35 stays disabled while the click is handled, and every early return
			// below enables it again.
			SetControlEnabled(ActionButton35, false);
			LoadConfigFields(Module.bp<string>(2914872120u));
			// If the folder is missing, it is created. If the file is missing, the folder is
			// recreated. If the remote file is not newer, the local copy is launched. Otherwise
			// the user chooses: No launches the local copy, Cancel or closing the dialog aborts,
			// and Yes wipes the folder and downloads.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2902889455u))))
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(581284874u)));
			}
			else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3175722707u), fileName)))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2902889455u)), true);
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2902889455u)));
			}
			else if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1988120231u), fileName), downloadUrl))
			{
				SetControlEnabled(ActionButton35, true);
				LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(4151685391u)), fileName);
				return;
			}
			else
			{
				DialogResult result = ShowMessageBox(ConcatFourStrings(Module.bp<string>(872968068u), GetNewLine(), GetNewLine(), Module.bp<string>(3428980871u)), Module.bq<string>(1911935178u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (result == DialogResult.No)
				{
					SetControlEnabled(ActionButton35, true);
					LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(1614022778u)), fileName);
					return;
				}
				if (result != DialogResult.Yes)
				{
					SetControlEnabled(ActionButton35, true);
					return;
				}
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3494303466u)), true);
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3494303466u)));
			}
			// A false result from DownloadFile stops the click with an error dialog before any
			// WebClient is created.
			if (!DownloadFile(downloadUrl))
			{
				ShowMessageBoxFull(ConcatFourStrings(Module.br<string>(2733811933u), GetNewLine(), GetNewLine(), Module.bq<string>(4053747157u)), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bq<string>(1690401063u));
				SetControlEnabled(ActionButton35, true);
				return;
			}
			// The webClient field and the local client are the same instance. Both handlers are
			// attached before the download starts, and the stopwatch starts right before it so
			// speed is measured from the start.
			using (WebClient client = webClient = CreateWebClient())
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted44));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged39));
				StartStopwatch(stopwatch);
				StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4210474986u), fileName2));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetControlEnabled(ActionButton35, true);
		}
	}

	private void OnDownloadProgressChanged39(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s is received bytes / 1024 / elapsed seconds. For example, 2,097,152 bytes
		// after 4 s gives 2048 / 4 = 512.
		speedLabel.Text = string.Format(Module.bo<string>(3516039784u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bp<string>(3671370869u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bo<string>(4159853616u);
		// Sizes are shown in megabytes (bytes / 1024 / 1024). For example, 5,242,880 bytes shows
		// as 5.
		bytesLabel.Text = string.Format(Module.br<string>(1329443479u), (e.BytesReceived / 1024d / 1024d).ToString(Module.br<string>(4006765944u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.br<string>(4006765944u)));
		// totalBytes is overwritten on every progress event, and the completion handler uses it as
		// the expected file length.
		totalBytes = e.TotalBytesToReceive;
	}
}
