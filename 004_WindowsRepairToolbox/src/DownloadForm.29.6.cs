/*
 * Downloads a file into a folder under the startup path with a WebClient, shows progress, checks
 * the downloaded size, and then either launches an installer or moves on by clicking Button46.
 * StartDownload6 first looks for an existing copy. When online, it compares that copy with a
 * version parsed from remote text, and then reuses the copy, asks the user, or deletes it and
 * starts an asynchronous download. ReportDownloadProgress2 updates the labels and stores
 * totalBytes, which HandleDownloadCompleted2 compares with the file length on disk. When isBusy2
 * is set, no dialogs are shown: failures are appended to logText and Button46 is clicked instead.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Returns early with a warning if IsDownloading reports a download already in progress, before
	/// the button is disabled.
	/// </summary>
	private void StartDownload6(object sender, EventArgs e)
	{
		bool updateAvailable = false;
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithOptions(Module.bw<string>(62828679u), Module.bv<string>(694737714u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// Every early return below re-enables actionButton; once a download has started,
			// HandleDownloadCompleted2 re-enables it.
			SetControlEnabled(actionButton, false);
			LoadConfig(Module.bz<string>(1537163973u));
			if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder)))
			{
				// When offline, updateAvailable stays false, so an existing copy is reused without
				// a version check.
				updateAvailable = false;
				if (IsInternetAvailable())
				{
					WebClient client = CreateWebClient();
					webClient = client;
					try
					{
						string content = string.Empty;
						content = DownloadText(webClient, Module.bv<string>(4278117589u));
						// The first regex match in the downloaded text is taken as the remote
						// version; with no match, updateAvailable stays false.
						Match match = MatchRegex(CreateRegex(Module.bz<string>(4258658127u)), content);
						if (IsMatchSuccess(match))
						{
							string remoteVersion = ConvertToText(match);
							updateAvailable = CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder), remoteVersion);
						}
					}
					finally
					{
						if (client != null)
						{
							DisposeResource(client);
						}
					}
					webClient = null;
				}
				// No newer version: without isBusy2 the existing copy is launched, otherwise
				// Button46 is clicked to continue.
				if (!updateAvailable)
				{
					SetControlEnabled(actionButton, true);
					if (!isBusy2)
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(227718009u)), targetFolder);
						return;
					}
					ClickButton(Button46);
					return;
				}
				if (!isBusy2)
				{
					// Yes deletes the old copy and falls through to the download, No launches the
					// old copy, and any other answer only re-enables the button. With isBusy2 set
					// there is no prompt, and the download proceeds without deleting.
					DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bz<string>(2024905291u), GetNewLine(), GetNewLine(), Module.bw<string>(2461043327u)), Module.bv<string>(3119600460u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetControlEnabled(actionButton, true);
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(1460903660u)), targetFolder);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(actionButton, true);
						return;
					}
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1529621858u), targetFolder));
				}
			}
			// TryFetchContent on sourceUrl2 must succeed before any download starts; on failure
			// the user sees an error or, with isBusy2, the failure is logged.
			if (!TryFetchContent(sourceUrl2))
			{
				if (!isBusy2)
				{
					ShowMessageFull(JoinFourStrings(Module.bz<string>(228449863u), GetNewLine(), GetNewLine(), Module.bx<string>(1198347407u)), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bu<string>(1259411126u));
					SetControlEnabled(actionButton, true);
				}
				else
				{
					SetControlEnabled(actionButton, true);
					logText = JoinThreeStrings(logText, Module.bv<string>(4090210967u), GetNewLine());
					ClickButton(Button46);
				}
				return;
			}
			if (!DirectoryExists(tempFilePath))
			{
				EnsureDirectory(tempFilePath);
			}
			WebClient downloader = CreateWebClient();
			webClient = downloader;
			try
			{
				// Handlers are attached before the asynchronous start so that progress and
				// completion events reach this form.
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadCompleted2));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(ReportDownloadProgress2));
				// The stopwatch started here drives the speed shown in ReportDownloadProgress2 and
				// is reset on completion.
				StartStopwatch(stopwatch);
				StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bv<string>(1529621858u), targetFolder));
			}
			finally
			{
				if (downloader != null)
				{
					DisposeResource(downloader);
				}
			}
		}
		catch (Exception ex)
		{
			// Clears the stored client and reports the exception in the same two ways as the other
			// failure paths.
			webClient = null;
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex));
				SetControlEnabled(actionButton, true);
			}
			else
			{
				SetControlEnabled(actionButton, true);
				logText = JoinThreeStrings(logText, Module.bv<string>(4090210967u), GetNewLine());
				ClickButton(Button46);
			}
		}
	}

	private void ReportDownloadProgress2(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received / 1024 / elapsed seconds, in KB per second. For example,
		// 2,097,152 bytes after 4 seconds gives 512.
		speedLabel.Text = string.Format(Module.bz<string>(3494427815u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(3786379531u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bw<string>(2071517950u);
		// Sizes are shown in megabytes by dividing by 1024 twice.
		bytesLabel.Text = string.Format(Module.bz<string>(1994887336u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bz<string>(2016324614u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bu<string>(613955961u)));
		// Kept for the size check in HandleDownloadCompleted2.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Before any branching, the client reference, stopwatch, progress bar and button are reset.
	/// </summary>
	private void HandleDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			SetControlEnabled(actionButton, true);
			// On cancellation, the message shown depends on whether the internet is reachable, and
			// any partial file is deleted.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bw<string>(1682463347u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder));
				}
				if (isBusy2)
				{
					ResetDisplay();
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bx<string>(335480823u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1529621858u), targetFolder)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder));
				}
				if (isBusy2)
				{
					ResetDisplay();
				}
			}
			SetControlText(bytesLabel, Module.bv<string>(2727453637u));
			SetControlText(speedLabel, Module.bx<string>(3407628578u));
			SetControlText(percentLabel, Module.bz<string>(2327165145u));
			if (isBusy2)
			{
				SetControlText(statusGroup, Module.bz<string>(3497605929u));
			}
			else
			{
				SetControlText(statusGroup, Module.bw<string>(3460655282u));
			}
			// A cancelled download stops here after the labels are reset, without the size check.
			if (IsCancelled(e))
			{
				return;
			}
			// Compares the file length on disk with TotalBytesToReceive from the last progress
			// event.
			if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder))) != totalBytes)
			{
				// counter44 values 0 and 1 trigger a retry, so there are at most three attempts
				// before the failure is reported.
				if (counter44 < 2)
				{
					counter44++;
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1529621858u), targetFolder));
					}
					SetControlText(statusGroup, Module.bu<string>(2025519185u));
					SetControlEnabled(actionButton, true);
					// Clicking actionButton re-enters StartDownload6; afterwards the button stays
					// enabled only if no client remains in webClient.
					ClickButton(actionButton);
					SetControlEnabled(actionButton, webClient == null);
					return;
				}
				if (!isBusy2)
				{
					ShowMessageWithOptions(Module.bz<string>(2219978755u), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetControlEnabled(actionButton, true);
					SetControlText(statusGroup, Module.bu<string>(2177644840u));
					logText = JoinThreeStrings(logText, Module.bw<string>(770410138u), GetNewLine());
					ClickButton(Button46);
				}
				// Resetting counter44 gives the next user-started download a fresh set of retries.
				counter44 = 0;
				SetProgressValue(progressBar, 0);
				SetControlEnabled(actionButton, true);
				SetControlText(bytesLabel, Module.bw<string>(3906266664u));
				SetControlText(speedLabel, Module.bx<string>(3407628578u));
				SetControlText(percentLabel, Module.bw<string>(3635302000u));
				if (!isBusy2)
				{
					SetControlText(statusGroup, Module.bw<string>(3460655282u));
				}
				else
				{
					SetControlText(statusGroup, Module.bu<string>(2177644840u));
				}
				return;
			}
			// Size matched: the counter is reset, and the installer is launched or Button46 is
			// clicked.
			counter44 = 0;
			if (!isBusy2)
			{
				LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(1460903660u)), targetFolder);
			}
			else
			{
				ClickButton(Button46);
			}
		}
		catch (Exception ex)
		{
			// Errors while handling completion are reported like those in StartDownload6, but with
			// a different log entry.
			webClient = null;
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex));
				SetControlEnabled(actionButton, true);
			}
			else
			{
				SetControlEnabled(actionButton, true);
				logText = JoinThreeStrings(logText, Module.bz<string>(2961673979u), GetNewLine());
				ClickButton(Button46);
			}
		}
	}
}
