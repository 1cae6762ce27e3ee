/*
 * Handles the end of a file download, the launch and update buttons, and the choice between two
 * download routes on a WinForms form. OnUpdateClick refuses to run during a transfer, loads a
 * server setting, and then either clicks launchButton or calls BeginUpdate, which picks
 * StartDownload or DownloadFile by OS bitness. DownloadFile prepares a folder under the startup
 * path, checks whether the remote file is newer, and starts an asynchronous WebClient transfer
 * that OnDownloadProgress reports on. OnDownloadCompleted6 compares the saved file's length with
 * the totalBytes that OnDownloadProgress records, then launches the file, retries, or gives up.
 * The isBusy flag selects between chaining on by clicking other buttons and logging to logText,
 * and showing message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Clears webClient and resets the stopwatch, progress bar and download button before any
	/// branch, so every outcome leaves the form ready for another attempt.
	/// </summary>
	private void OnDownloadCompleted6(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar2, 0);
			SetControlEnabled(downloadButton, true);
			// A cancelled transfer gets an error-icon message when there is no internet and an
			// information-icon message otherwise. In both cases a partial file under the startup
			// path is deleted if present, and the UI is reset in isBusy mode.
			if (IsDownloadCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.br<string>(2935836958u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1610727279u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(1610727279u)));
				}
				if (isBusy)
				{
					ResetUi();
				}
			}
			else if (IsDownloadCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.bn<string>(3442852752u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2311205067u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(3936608003u)));
				}
				if (isBusy)
				{
					ResetUi();
				}
			}
			// Labels are reset for every outcome, cancelled ones included, before the early return
			// below.
			SetControlText(bytesLabel2, Module.br<string>(2422875169u));
			SetControlText(speedLabel2, Module.bn<string>(992591537u));
			SetControlText(percentLabel2, Module.bn<string>(2462748266u));
			SetControlText(messageLabel, "");
			if (IsDownloadCancelled(e))
			{
				return;
			}
			// Success means the file length equals totalBytes, the last TotalBytesToReceive seen
			// in OnDownloadProgress. For example, 5,242,880 reported and 5,242,880 on disk counts
			// as complete, while any other length takes a retry branch. WebClient reports -1 when
			// the length is unknown, and then this check never matches.
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bo<string>(785472585u)))) == totalBytes)
			{
				SetControlEnabled(downloadButton, true);
				if (!isBusy)
				{
					LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(2168980776u)), Module.br<string>(4130530816u));
				}
				else
				{
					ClickButton(startButton13);
				}
			}
			else if (retryCount9 >= 2)
			{
				// The retry counter is checked before it is incremented. The first and second
				// mismatches go to the else branch, taking it from 0 to 1 and then to 2. The third
				// mismatch lands here, so there are three attempts in all before the folder is
				// removed and the counter and labels are reset.
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(263499274u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2168980776u)), true);
				}
				if (isBusy)
				{
					SetControlEnabled(downloadButton, true);
					SetControlText(messageLabel, "");
					logText = ConcatThreeStrings(logText, Module.bo<string>(3092276046u), GetNewLine());
					ClickButton(startButton13);
				}
				else
				{
					ShowMessageBox(Module.br<string>(1916564329u), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				retryCount9 = 0;
				SetProgressValue(progressBar2, 0);
				SetControlEnabled(downloadButton, true);
				SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
				SetControlText(speedLabel2, Module.bq<string>(2276774881u));
				SetControlText(percentLabel2, Module.bq<string>(1855218488u));
				SetControlText(messageLabel, "");
			}
			else
			{
				// Each retry removes the folder and re-clicks downloadButton. The button is
				// enabled only around the ClickButton call and is disabled again afterwards.
				retryCount9++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(3321432094u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1904749646u)), true);
				}
				SetControlText(messageLabel, Module.bo<string>(1376477477u));
				SetControlEnabled(downloadButton, true);
				ClickButton(downloadButton);
				SetControlEnabled(downloadButton, false);
			}
		}
		catch (Exception ex)
		{
			// If the completion handling itself throws, isBusy mode logs the failure and hands on
			// to startButton13. Otherwise the exception text is shown and the retry count and
			// labels are reset.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(downloadButton, true);
				logText = ConcatThreeStrings(logText, Module.br<string>(951497914u), GetNewLine());
				ClickButton(startButton13);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount9 = 0;
				SetProgressValue(progressBar2, 0);
				SetControlEnabled(downloadButton, true);
				SetControlText(bytesLabel2, Module.bp<string>(356957266u));
				SetControlText(speedLabel2, Module.bq<string>(2276774881u));
				SetControlText(percentLabel2, Module.bo<string>(714427400u));
				SetControlText(messageLabel, "");
			}
		}
	}

	private void OnLaunchClick(object sender, EventArgs e)
	{
		try
		{
			// Any failure to start the process is shown to the user rather than propagated.
			StartProcessByName(Module.bp<string>(3681451483u));
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnUpdateClick(object sender, EventArgs e)
	{
		try
		{
			// Refuses to start while HasWebClient reports an existing client.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bn<string>(2725134902u), Module.bq<string>(4293810142u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			afb();
			// In isBusy mode with needsCleanup set, the UI is reset, the flag is cleared and the
			// method returns before any setting is loaded. If ResetUi throws, the message is shown
			// and execution falls through to LoadServerSetting.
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
			LoadServerSetting(Module.bo<string>(2153833495u));
			// In isBusy mode, when installDirectory2 matches a fixed value, the update is skipped
			// and control moves on through launchButton.
			if (isBusy && StringEquals(installDirectory2, Module.bn<string>(1609486475u)))
			{
				ClickButton(launchButton);
				return;
			}
			if (!IsWindowsXpOrLater())
			{
				BeginUpdate();
				return;
			}
			if (isBusy)
			{
				ClickButton(launchButton);
			}
			else
			{
				ShowMessageBox(Module.br<string>(940246562u), Module.bo<string>(1404895551u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex2)
		{
			ShowMessageBox(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void BeginUpdate()
	{
		try
		{
			// Bitness alone picks the route: StartDownload on 64-bit, DownloadFile otherwise.
			if (Is64BitOperatingSystem())
			{
				StartDownload();
			}
			else
			{
				DownloadFile();
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void DownloadFile()
	{
		try
		{
			if (HasWebClient())
			{
				ShowMessageBox(Module.bp<string>(1579900957u), Module.bp<string>(520947131u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// startButton13 stays disabled while the download is prepared and is re-enabled on the
			// early exits that launch, log or report.
			SetControlEnabled(startButton13, false);
			LoadConfigFields(Module.br<string>(461038829u));
			// Folder cases: a missing folder is created, and a folder without the file is
			// recreated empty. With the file present, a remote copy that is not newer means the
			// local file is launched and no download happens. A newer copy is replaced silently in
			// isBusy or isPaused mode; otherwise a Yes/No/Cancel prompt decides.
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1038950184u))))
			{
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3446991582u))))
				{
					if (!IsRemoteFileNewer(ConcatStrings(GetStartupPath(), Module.bq<string>(3446991582u)), downloadUrl))
					{
						SetControlEnabled(startButton13, true);
						if (isBusy)
						{
							ClickButton(launchButton);
						}
						else
						{
							LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(4268073864u)), Module.bo<string>(817537908u));
						}
						return;
					}
					if (isBusy || isPaused)
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1038950184u)), true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2422551512u)));
					}
					else
					{
						DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.bn<string>(3183806291u), GetNewLine(), GetNewLine(), Module.bo<string>(71867254u)), Module.bq<string>(1911935178u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						// No launches the existing copy, Cancel returns with nothing changed, and
						// Yes wipes and recreates the folder before downloading.
						if (dialogResult == DialogResult.No)
						{
							SetControlEnabled(startButton13, true);
							LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(3340885630u)), Module.bp<string>(2686937197u));
							return;
						}
						if (dialogResult != DialogResult.Yes)
						{
							return;
						}
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1038950184u)), true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(814326938u)));
					}
				}
				else
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2422551512u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1038950184u)));
				}
			}
			else
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(4080147265u)));
			}
			// This bool-returning overload gates the transfer. On false, the user gets a message,
			// or in isBusy mode the failure is logged and launchButton is clicked.
			if (!DownloadFile(downloadUrl))
			{
				if (!isBusy)
				{
					ShowMessageBoxFull(ConcatFourStrings(Module.br<string>(2733811933u), GetNewLine(), GetNewLine(), Module.bp<string>(3625190506u)), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(4050041383u));
					SetControlEnabled(startButton13, true);
					return;
				}
				SetControlEnabled(startButton13, true);
				logText = ConcatThreeStrings(logText, Module.br<string>(1745743503u), GetNewLine());
				ClickButton(launchButton);
				return;
			}
			WebClient client;
			// The client is kept in the webClient field so the completion handler and HasWebClient
			// checks see it. Handlers are attached and the stopwatch is started before
			// StartFileDownload, so the speed figures measure from the transfer's start.
			webClient = (client = CreateWebClient());
			try
			{
				AddDownloadFileCompletedHandler(webClient, OnWorkerCompleted2);
				AddDownloadProgressHandler(webClient, OnDownloadProgress);
				StartStopwatch(stopwatch);
				StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.br<string>(697317221u)));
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
			// Clears webClient so a failed start does not block later attempts through
			// HasWebClient.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(startButton13, true);
				logText = ConcatThreeStrings(logText, Module.bq<string>(609530211u), GetNewLine());
				ClickButton(launchButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(startButton13, true);
		}
	}

	private void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes divided by 1024 and by elapsed seconds. For example, 2,097,152 bytes
		// after 4 s gives 512. Because this is double division, an elapsed time of zero yields
		// Infinity or NaN instead of throwing.
		speedLabel2.Text = string.Format(Module.br<string>(3973011888u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bn<string>(899768254u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.br<string>(3942307000u);
		// Byte counts are shown in mebibytes, so 3,145,728 bytes gives 3.
		bytesLabel2.Text = string.Format(Module.bo<string>(381578737u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(2088198914u)));
		// Saved on every event, so the completion handler compares the file on disk with the last
		// reported total.
		totalBytes = e.TotalBytesToReceive;
	}
}
