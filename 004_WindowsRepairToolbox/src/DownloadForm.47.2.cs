/*
 * Runs a file download with a progress display and a retry-or-give-up step once it ends.
 * OnStartClick10 checks the form's state, may ask the user to confirm, and compares any existing
 * local file with the remote one. It then creates the web client, attaches the progress handler,
 * starts the stopwatch and begins an asynchronous download into a path under the startup folder.
 * OnDownloadProgressChanged41 refreshes the speed, percent and size labels and stores the expected
 * total size. OnDownloadCompleted45 either cleans up after a cancel, or checks the size and then
 * extracts, retries or gives up. The isBusy flag picks unattended handling, which writes to
 * logText and clicks form buttons, over interactive message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Handles the end of a download for fileName2. It shares webClient, stopwatch, totalBytes and
	/// retryCount54 with the other handlers.
	/// </summary>
	private void OnDownloadCompleted45(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Clearing webClient lets the HasWebClient guard in OnStartClick10 allow a new
			// download, and resetting the stopwatch makes the next speed reading start from zero.
			ResetStopwatch(stopwatch);
			webClient = null;
			// Both cancel branches differ only in the message and icon shown. Each deletes the
			// partial file, resets the progress labels and re-enables the start button.
			if (IsDownloadCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.br<string>(2935836958u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1048940598u), fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(869974953u), fileName2));
				}
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bn<string>(3327349861u));
				SetControlText(speedLabel, Module.bq<string>(2276774881u));
				SetControlText(percentLabel, Module.br<string>(4018017296u));
				SetControlText(messageLabel, "");
				// ResetUi is called only in unattended mode.
				if (isBusy)
				{
					ResetUi();
				}
				SetControlEnabled(startButton9, true);
			}
			else if (IsDownloadCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2960098521u), fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2960098521u), fileName2));
				}
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bq<string>(4008373805u));
				SetControlText(speedLabel, Module.bp<string>(3926238014u));
				SetControlText(percentLabel, Module.bo<string>(714427400u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetUi();
				}
				SetControlEnabled(startButton9, true);
			}
			if (!IsDownloadCancelled(e))
			{
				// A download counts as complete only when the file on disk has the length last
				// reported by the progress handler. For example, 10,485,760 bytes on disk against
				// a totalBytes of 10,485,760 starts extraction.
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(869974953u), fileName2))) == totalBytes)
				{
					SetControlText(statusGroup, Module.bn<string>(1261658523u));
					// ExtractArchive5 runs on the worker's thread, and OnCheckCompleted runs after
					// it finishes.
					BackgroundWorker worker = CreateWorker();
					AddDoWorkHandler(worker, ExtractArchive5);
					AddRunWorkerCompletedHandler(worker, OnCheckCompleted);
					RunWorkerAsync(worker);
				}
				else if (retryCount54 < 2)
				{
					retryCount54++;
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(1142290288u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3446248285u)), true);
					}
					SetControlText(statusGroup, Module.bo<string>(227292934u));
					SetControlEnabled(startButton9, true);
					// The start button is enabled around the ClickButton call and disabled again
					// afterwards, so the retry goes through the normal start path while the user
					// cannot press the button.
					ClickButton(startButton9);
					SetControlEnabled(startButton9, false);
				}
				else
				{
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2394625487u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1142290288u)), true);
					}
					// In unattended mode the failure is written to logText and the cancel button
					// is clicked. Otherwise a message box reports it.
					if (isBusy)
					{
						SetControlEnabled(startButton9, true);
						SetControlText(statusGroup, Module.br<string>(2352264587u));
						logText = ConcatThreeStrings(logText, Module.bo<string>(3593125781u), GetNewLine());
						ClickButton(cancelButton8);
					}
					else
					{
						ShowMessageBox(Module.bp<string>(3506886522u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					// Resetting the counter gives the next manual start a fresh set of two
					// retries.
					retryCount54 = 0;
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.bo<string>(2494356615u));
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception clears webClient so that a later start is not blocked.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(startButton9, true);
				logText = ConcatThreeStrings(logText, Module.bp<string>(3075476488u), GetNewLine());
				ClickButton(cancelButton8);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount54 = 0;
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bq<string>(4008373805u));
				SetControlText(speedLabel, Module.bn<string>(992591537u));
				SetControlText(percentLabel, Module.bn<string>(2462748266u));
				SetControlText(statusGroup, Module.bo<string>(1333470407u));
			}
		}
	}

	/// <summary>
	/// Starts a download of downloadUrl into fileName under the startup path, or launches or closes
	/// instead when no download is needed.
	/// </summary>
	private void OnStartClick10(object sender, EventArgs e)
	{
		try
		{
			// Only one download may run at a time, so a click while a web client exists only shows
			// a warning.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bn<string>(2725134902u), Module.br<string>(2778318030u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			InitializeDownload();
			// In unattended mode with needsCleanup set, the click only resets the UI and clears
			// the flag. If that reset throws, the error is shown and the normal start continues.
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
			LoadServerSetting(Module.bo<string>(979118209u));
			if (isBusy && StringEquals(installDirectory2, Module.br<string>(1006203439u)))
			{
				ClickButton(closeButton3);
				return;
			}
			SetControlEnabled(cancelButton8, false);
			// In interactive mode, a pathLabel text that matches the compared value asks for
			// confirmation first, and Cancel aborts the start.
			if (!isBusy && StringEquals(GetControlText(pathLabel), Module.bp<string>(290121193u)))
			{
				if (ShowMessageBox(ConcatStrings(new string[]
				{
					Module.br<string>(2410571893u),
					GetNewLine(),
					GetNewLine(),
					Module.br<string>(3002293146u),
					GetNewLine(),
					GetNewLine(),
					Module.bp<string>(1218218011u),
					GetNewLine(),
					GetNewLine(),
					Module.br<string>(934594235u)
				}), Module.bo<string>(2553586326u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
				{
					SetControlEnabled(cancelButton8, true);
					return;
				}
			}
			LoadConfigFields(Module.bn<string>(632020547u));
			if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(777075307u), fileName)))
			{
				// If the remote file is not newer, nothing is downloaded: unattended mode clicks
				// close, and interactive mode launches the existing file.
				if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(2612917215u), fileName), downloadUrl))
				{
					SetControlEnabled(cancelButton8, true);
					if (isBusy)
					{
						ClickButton(closeButton3);
					}
					else
					{
						LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2443139630u)), fileName);
					}
					return;
				}
				// Interactively, No launches the existing file, Cancel aborts, and Yes deletes the
				// file so it can be downloaded again. When busy or paused, the file is deleted
				// without asking.
				if (!isBusy && !isPaused)
				{
					DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bo<string>(71867254u)), Module.bq<string>(1911935178u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						SetControlEnabled(cancelButton8, true);
						LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(1039971649u)), fileName);
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						SetControlEnabled(cancelButton8, true);
						return;
					}
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1300531357u), fileName));
				}
				else
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(2612917215u), fileName));
				}
			}
			// A false result from DownloadFile stops the start before any web client is created.
			if (!DownloadFile(downloadUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(cancelButton8, true);
					logText = ConcatThreeStrings(logText, Module.bo<string>(611696851u), GetNewLine());
					ClickButton(closeButton3);
				}
				else
				{
					ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(2502291622u), GetNewLine(), GetNewLine(), Module.bn<string>(3502274285u)), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(2391626066u));
					SetControlEnabled(cancelButton8, true);
				}
				return;
			}
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2443139630u))))
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(613462001u)));
			}
			// Handlers are attached and the stopwatch started before StartFileDownload, so the
			// first progress event and the speed timing both cover the whole transfer.
			webClient = CreateWebClient();
			WebClient client = webClient;
			try
			{
				AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted46);
				AddDownloadProgressHandler(webClient, OnDownloadProgressChanged41);
				StartStopwatch(stopwatch);
				StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.br<string>(777075307u), fileName));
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
			// On failure the cancel button is re-enabled in both modes, and unattended mode also
			// logs the failure and clicks close.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(cancelButton8, true);
				logText = ConcatThreeStrings(logText, Module.bo<string>(611696851u), GetNewLine());
				ClickButton(closeButton3);
				SetControlEnabled(cancelButton8, true);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetControlEnabled(cancelButton8, true);
			}
		}
	}

	private void OnDownloadProgressChanged41(object sender, DownloadProgressChangedEventArgs e)
	{
		// Average speed in KB/s since the start. For example, 512,000 bytes after 2 seconds gives
		// 512000 / 1024 / 2 = 250.
		speedLabel.Text = string.Format(Module.bp<string>(1219701457u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bn<string>(899768254u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bq<string>(963252592u);
		// Sizes are shown in megabytes. For example, 5,242,880 bytes gives 5242880 / 1024 / 1024 =
		// 5.
		bytesLabel.Text = string.Format(Module.bp<string>(1415911092u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(2088198914u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(2088198914u)));
		// The completion handler compares the file's length on disk with this stored total.
		totalBytes = e.TotalBytesToReceive;
	}
}
