/*
 * Downloads a package whose link is taken from a web page, saves it under the application's
 * startup path and extracts it in the background. It can instead reuse an already installed copy
 * when no update is found or the user declines one. StartDownload2 picks one outcome: launch the
 * existing copy, ask the user, or start an asynchronous file download on the shared webClient
 * field. The progress handler updates the labels and records totalBytes, and the completion
 * handler compares the saved file's length with that value to decide between extracting and
 * retrying. isBusy2 switches every failure path from message boxes to appending to logText and
 * clicking cancelButton7.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void StartDownload2()
	{
		try
		{
			// Refuses to start while another download is in progress, leaving the start button
			// untouched.
			if (IsDownloading())
			{
				ShowMessageWithOptions(Module.bu<string>(501692383u), Module.bv<string>(694737714u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// Early returns below re-enable the button; on the download path it stays disabled
			// until the completion handler runs.
			SetControlEnabled(startButton5, false);
			LoadConfig(Module.bu<string>(1892403134u));

			// Stays false when the folder is missing or lacks the target file, which forces a
			// connectivity check and a fresh fetch further down.
			bool installedCopyFound = false;
			if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(3034436621u))))
			{
				EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2530237776u)));
			}
			else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(74532759u), targetFolder)))
			{
				DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(1124510786u)), true);
				EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(1124510786u)));
			}
			else
			{
				installedCopyFound = true;
				bool updateAvailable = false;
				// Offline, updateAvailable stays false, so the existing copy is launched (or
				// cancelled in busy mode) without any version check.
				if (IsInternetAvailable())
				{
					WebClient checkClient;
					webClient = checkClient = CreateWebClient();
					try
					{
						string pageContent = string.Empty;
						pageContent = DownloadText(webClient, sourceUrl2);
						Match versionMatch = MatchRegex(CreateRegex(Module.bv<string>(3986427345u)), pageContent);
						if (IsMatchSuccess(versionMatch))
						{
							string remoteValue = ConvertToText(versionMatch);
							// A true result means the remote value differs from the local copy and
							// a new download is wanted.
							updateAvailable = CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(369691818u), targetFolder), remoteValue);
						}
					}
					finally
					{
						if (checkClient != null)
						{
							DisposeResource(checkClient);
						}
					}
					webClient = null;
				}

				// With no update, busy mode cancels instead of launching the installer, so no
				// interactive program opens.
				if (!updateAvailable)
				{
					if (isBusy2)
					{
						SetControlEnabled(startButton5, true);
						ClickButton(cancelButton7);
						return;
					}
					SetControlEnabled(startButton5, true);
					LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(2976292323u)), targetFolder);
					return;
				}

				// Busy mode wipes and recreates the folder without asking; interactive mode asks
				// first.
				if (isBusy2)
				{
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2530237776u)), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(2947122037u)));
				}
				else
				{
					// Yes re-downloads, No launches the existing copy, and Cancel or closing the
					// dialog only re-enables the button.
					DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bz<string>(2024905291u), GetNewLine(), GetNewLine(), Module.bu<string>(4250326375u)), Module.bz<string>(525364812u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetControlEnabled(startButton5, true);
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(2064142536u)), targetFolder);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(startButton5, true);
						return;
					}
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(2947122037u)), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3034436621u)));
				}
			}

			// The connectivity probe runs only for a fresh install; after the user accepts an
			// update, the code goes straight to the download.
			if (!installedCopyFound && !TryFetchContent(sourceUrl2))
			{
				if (isBusy2)
				{
					SetControlEnabled(startButton5, true);
					logText = JoinThreeStrings(logText, Module.bu<string>(4118325810u), GetNewLine());
					ClickButton(cancelButton7);
					return;
				}
				ShowMessageFull(JoinFourStrings(Module.bx<string>(1414956571u), GetNewLine(), GetNewLine(), Module.bw<string>(1280631338u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bx<string>(34269019u));
				SetControlEnabled(startButton5, true);
				return;
			}

			string downloadPage = string.Empty;
			WebClient downloadClient;
			webClient = downloadClient = CreateWebClient();
			try
			{
				downloadPage = DownloadText(webClient, sourceUrl2);
				// Uses the same pattern as the update check; if nothing matches, no download
				// starts and no handler is attached.
				Match linkMatch = MatchRegex(CreateRegex(Module.bv<string>(3986427345u)), downloadPage);
				if (IsMatchSuccess(linkMatch))
				{
					string downloadUrl = ConvertToText(linkMatch);
					// Handlers are attached before the transfer starts, so the progress and
					// completion callbacks below receive every event of this download.
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted14));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged12));
					// Starting the stopwatch here gives the progress handler an elapsed time for
					// its speed figure.
					StartStopwatch(stopwatch);
					StartDownloadFile(webClient, CreateUri(downloadUrl), JoinThreeStrings(GetStartupPath(), Module.bw<string>(159617399u), fileName2));
				}
			}
			finally
			{
				if (downloadClient != null)
				{
					DisposeResource(downloadClient);
				}
			}
		}
		catch (Exception ex)
		{
			// Clears the shared client reference so later checks do not treat a failed attempt as
			// an active download.
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(startButton5, true);
				logText = JoinThreeStrings(logText, Module.bv<string>(320802679u), GetNewLine());
				ClickButton(cancelButton7);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			SetControlEnabled(startButton5, true);
		}
	}

	/// <summary>
	/// Speed is bytes divided by 1024, then by elapsed seconds. For example, 2,048,000 bytes after
	/// 4 s gives 500 KB per second.
	/// </summary>
	private void OnDownloadProgressChanged12(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.bv<string>(791726323u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
		// Sizes are shown in megabytes: 5,242,880 bytes / 1024 / 1024 = 5.
		bytesLabel2.Text = string.Format(Module.bv<string>(1849062456u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(613955961u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bz<string>(2016324614u)));
		// Kept for OnDownloadCompleted14, which uses it to judge whether the saved file is
		// complete.
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted14(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Resetting the stopwatch makes the next download's speed start from zero elapsed
			// time.
			ResetStopwatch(stopwatch);
			webClient = null;

			// The two cancelled branches differ only in the message they show and the placeholder
			// texts they use. Both delete the partial file and reset the progress display.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bz<string>(591814608u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1453581007u), fileName2)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1378138812u), fileName2));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
				SetControlText(speedLabel2, Module.bz<string>(977685612u));
				SetControlText(percentLabel2, Module.bv<string>(735065229u));
				SetControlText(messageLabel, "");
				if (isBusy2)
				{
					ResetDisplay();
				}
				SetControlEnabled(startButton5, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bu<string>(175133834u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1378138812u), fileName2)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(2849142684u), fileName2));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
				SetControlText(speedLabel2, Module.bw<string>(984818023u));
				SetControlText(percentLabel2, Module.bz<string>(2327165145u));
				SetControlText(messageLabel, "");
				if (isBusy2)
				{
					ResetDisplay();
				}
				SetControlEnabled(startButton5, true);
			}

			if (!IsCancelled(e))
			{
				// A length equal to the last reported total counts as a complete download; any
				// other length leads to a retry or a failure.
				if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1236956690u), fileName2))) == totalBytes)
				{
					if (!isBusy2)
					{
						SetControlText(statusLabel, Module.bw<string>(3731855333u));
					}
					// Extraction runs on a background worker so the form stays responsive, and
					// OnBackupCompleted2 handles its outcome.
					BackgroundWorker extractWorker = CreateBackgroundWorker();
					AddDoWorkHandler(extractWorker, new DoWorkEventHandler(ExtractRemainingEntries));
					AddWorkerCompletedHandler(extractWorker, new RunWorkerCompletedEventHandler(OnBackupCompleted2));
					StartWorkerAsync(extractWorker);
				}
				else if (retryCount < 2)
				{
					retryCount++;
					if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(3034436621u))))
					{
						DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3034436621u)), true);
					}
					SetControlText(messageLabel, Module.bx<string>(610448017u));
					SetControlEnabled(startButton5, true);
					// The button is enabled just around the programmatic click that restarts
					// StartDownload2, then disabled again while the retry runs.
					ClickButton(startButton5);
					SetControlEnabled(startButton5, false);
				}
				else if (isBusy2)
				{
					SetControlEnabled(startButton5, true);
					SetControlText(messageLabel, "");
					logText = JoinThreeStrings(logText, Module.bx<string>(1267154495u), GetNewLine());
					ClickButton(cancelButton7);
				}
				else
				{
					ShowMessageWithOptions(Module.bz<string>(2219978755u), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					// Resetting the counter gives the next manual start its own two retries.
					retryCount = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
					SetControlText(speedLabel2, Module.bz<string>(977685612u));
					SetControlText(percentLabel2, Module.bw<string>(3635302000u));
					SetControlText(messageLabel, "");
					SetControlEnabled(startButton5, true);
				}
			}
		}
		catch (Exception ex)
		{
			// Any failure while handling completion ends the download state and reports it the
			// same way as StartDownload2 does.
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(startButton5, true);
				logText = JoinThreeStrings(logText, Module.bv<string>(320802679u), GetNewLine());
				ClickButton(cancelButton7);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
				SetControlEnabled(startButton5, true);
			}
		}
	}
}
