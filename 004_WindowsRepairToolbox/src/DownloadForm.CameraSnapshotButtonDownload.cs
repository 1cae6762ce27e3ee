/*
 * Handles the dialog's start click. It first decides, separately for 64-bit and 32-bit systems,
 * whether the tool folder must be created, cleared or kept. A kept copy is either launched or the
 * user is asked about updating it. When a download is due, it runs a TryFetchContent check on
 * downloadUrl2 and then starts an asynchronous file download, with OnCameraSnapshotButtonDownloadProgress
 * updating the speed, percent and size labels. The isBusy flag turns every failure path from a
 * message box into a logText entry followed by a click on retryButton, so a busy run keeps going
 * without waiting on the user.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Every early return after CameraSnapshotButton is disabled re-enables it first, while a
	/// successfully started download leaves it disabled.
	/// </summary>
	private void OnStartClick(object sender, EventArgs e)
	{
		DialogResult answer;
		WebClient client;
		try
		{
			// When IsDownloading reports true, only a warning is shown and nothing else runs.
			if (IsDownloading())
			{
				ShowMessageBox(Module.br<string>(30616152u), Module.bq<string>(3859934073u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			PauseDuringRunAll();
			// With both flags set, one click only resets the form to idle and clears
			// runAllStopRequested, so the next click does the real work; if ShowIdleState throws, the
			// error is shown and the method carries on into the normal flow.
			if (isBusy && runAllStopRequested)
			{
				try
				{
					ShowIdleState();
					runAllStopRequested = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadGlobalSetting(Module.bq<string>(3289786691u));
			// A busy run whose settingValue matches this fixed value skips all folder work and goes
			// straight to retryButton.
			if (isBusy && StringEquals(settingValue, Module.br<string>(1203480874u)))
			{
				ClickButton(retryButton);
				return;
			}
			SetControlEnabled(CameraSnapshotButton, false);
			// The chain is checked in order: no folder creates it; a folder without the expected
			// file is deleted and recreated; a file for which IsDownloadNeeded returns false is
			// launched or retried; a busy or paused run recreates the folder without asking; only
			// the remaining case asks the user.
			if (Is64BitSystem())
			{
				LoadConfig(Module.br<string>(1936427354u));
				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(1861384435u))))
				{
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)));
				}
				else if (!FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(2298266057u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(29454720u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(176015201u)));
				}
				else if (!IsDownloadNeeded(ConcatStrings(GetStartupPath(), Module.br<string>(2298266057u)), downloadUrl2))
				{
					SetControlEnabled(CameraSnapshotButton, true);
					if (isBusy)
					{
						ClickButton(retryButton);
					}
					else
					{
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)), Module.bn<string>(4275036299u));
					}
					return;
				}
				else if (isBusy || isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(29454720u)));
				}
				else
				{
					answer = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.bq<string>(2361508181u)), Module.bo<string>(2326882239u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					// Yes falls through to clear the folder and download, No launches the existing
					// copy, and any other answer, such as Cancel, just re-enables the button and
					// stops.
					if (answer == DialogResult.No)
					{
						SetControlEnabled(CameraSnapshotButton, true);
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)), Module.bp<string>(3465580306u));
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(CameraSnapshotButton, true);
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)));
				}
			}
			else
			{
				// This 32-bit branch follows the same order as the 64-bit one, using its own
				// configuration and path constants.
				LoadConfig(Module.bp<string>(3902925630u));
				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(29454720u))))
				{
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)));
				}
				else if (!FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(813220647u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1861384435u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(29454720u)));
				}
				else if (!IsDownloadNeeded(ConcatStrings(GetStartupPath(), Module.bn<string>(187395954u)), downloadUrl2))
				{
					SetControlEnabled(CameraSnapshotButton, true);
					if (isBusy)
					{
						ClickButton(retryButton);
					}
					else
					{
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)), Module.bo<string>(3393385829u));
					}
					return;
				}
				else if (isBusy || isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(29454720u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1861384435u)));
				}
				else
				{
					answer = ShowMessageBox(ConcatFourStrings(Module.bo<string>(1492723116u), GetNewLine(), GetNewLine(), Module.br<string>(294802362u)), Module.br<string>(3624866450u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetControlEnabled(CameraSnapshotButton, true);
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)), Module.br<string>(2707201900u));
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(CameraSnapshotButton, true);
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1861384435u)));
				}
			}
			// Bitness is tested again here, so the configuration loaded for this step matches the
			// package that is about to be downloaded.
			if (Is64BitSystem())
			{
				LoadConfig(Module.br<string>(1936427354u));
				// A false result ends the click here: busy runs append to logText and retry, and
				// interactive runs get an error box.
				if (!TryFetchContent(downloadUrl2))
				{
					if (isBusy)
					{
						SetControlEnabled(CameraSnapshotButton, true);
						logText = ConcatThreeStrings(logText, Module.bq<string>(1745401115u), GetNewLine());
						ClickButton(retryButton);
						return;
					}
					ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(269881678u), GetNewLine(), GetNewLine(), Module.bn<string>(413447571u)), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(841596520u));
					SetControlEnabled(CameraSnapshotButton, true);
					return;
				}
			}
			else
			{
				LoadConfig(Module.br<string>(4180975333u));
				if (!TryFetchContent(downloadUrl2))
				{
					if (isBusy)
					{
						SetControlEnabled(CameraSnapshotButton, true);
						logText = ConcatThreeStrings(logText, Module.bq<string>(1745401115u), GetNewLine());
						ClickButton(retryButton);
						return;
					}
					ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(269881678u), GetNewLine(), GetNewLine(), Module.bq<string>(3121632706u)), Module.br<string>(4177446361u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(841596520u));
					SetControlEnabled(CameraSnapshotButton, true);
					return;
				}
			}
			if (Is64BitSystem())
			{
				LoadConfig(Module.bp<string>(3090842407u));
				// client and the webClient field hold the same instance, so the finally block can
				// dispose it even if registering a handler throws.
				client = webClient = CreateWebClient();
				try
				{
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCameraSnapshotButtonDownloadCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCameraSnapshotButtonDownloadProgress));
					// The stopwatch starts just before the transfer, so the elapsed time used for
					// the speed figure covers only the download.
					StartStopwatch(downloadTimer);
					StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.br<string>(777395484u)));
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
			}
			else
			{
				LoadConfig(Module.bp<string>(3902925630u));
				client = webClient = CreateWebClient();
				try
				{
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCameraSnapshotButtonDownloadCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCameraSnapshotButtonDownloadProgress));
					StartStopwatch(downloadTimer);
					StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.bp<string>(3840318205u)));
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
			}
		}
		catch (Exception ex)
		{
			// The field is cleared first, so no client created by a failed attempt stays
			// referenced by the form.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(CameraSnapshotButton, true);
				logText = ConcatThreeStrings(logText, Module.bp<string>(4277663529u), GetNewLine());
				ClickButton(retryButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// This runs in both branches, so the button is always usable again after an exception.
			SetControlEnabled(CameraSnapshotButton, true);
		}
	}

	private void OnCameraSnapshotButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received divided by 1024 and then by elapsed seconds: for example,
		// 2,097,152 bytes after 4 seconds gives 2048 / 4 = 512 KB per second.
		speedLabel2.Text = string.Format(Module.bq<string>(1451150871u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bn<string>(2767121769u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(889609371u);
		// Received and total sizes are divided by 1024 twice, so 5,242,880 bytes is shown as 5 in
		// megabytes, formatted with the same pattern for both values.
		statusLabel.Text = string.Format(Module.bp<string>(3695598232u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(640948751u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(640948751u)));
		// The latest total size reported by the download is kept in the form's totalBytes field.
		totalBytes = e.TotalBytesToReceive;
	}
}
