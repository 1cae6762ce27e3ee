/*
 * Starts a file download for this form and reports its progress and outcome. A click first
 * optionally asks for confirmation, then checks any existing local copy against a regex match
 * taken from the page at sourceUrl2. It either hands that copy to LaunchInstaller or resets the
 * local folder. It then starts an asynchronous download of the file whose address a second regex
 * finds on the same page. The progress handler updates the labels and progress bar from the shared
 * stopwatch. The completion handler either cleans up after a cancel or starts a BackgroundWorker
 * that runs VerifyArchive.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnStartClick2(object sender, EventArgs e)
	{
		bool flag = false;
		// The confirmation prompt appears only when isBusy2 is false; choosing Cancel re-enables
		// cancelButton7 and stops. When isBusy2 is set, outcomes are written to logText and
		// Button96 is clicked instead of showing prompts.
		if (!isBusy2)
		{
			if (ShowMessageWithOptions(Module.bu<string>(481955396u), Module.bz<string>(3491192043u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
			{
				SetControlEnabled(cancelButton7, true);
				return;
			}
		}
		try
		{
			// Only one download may run at a time, so a second start is refused with a message.
			if (IsDownloading())
			{
				ShowMessageWithOptions(Module.bu<string>(501692383u), Module.bv<string>(694737714u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(cancelButton7, false);
			LoadConfig(Module.bu<string>(3563215087u));
			if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bv<string>(918779464u))))
			{
				EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3134075387u)));
			}
			// The existing copy's path is the startup path, a fixed segment and targetFolder,
			// built the same way here and at the CheckRemoteFile call.
			if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(3501593384u), targetFolder)))
			{
				if (IsInternetAvailable())
				{
					// The check client is disposed in finally even when DownloadText throws, and
					// the webClient field is cleared once the check ends.
					webClient = CreateWebClient();
					WebClient checkClient = webClient;
					try
					{
						string text = string.Empty;
						text = DownloadText(webClient, sourceUrl2);
						Match match = MatchRegex(CreateRegex(Module.bv<string>(1727067046u)), text);
						if (IsMatchSuccess(match))
						{
							string text2 = ConvertToText(match);
							flag = CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(3501593384u), targetFolder), text2);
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
				// flag stays false when there is no connection, the regex finds nothing, or
				// CheckRemoteFile returns false. In that case the existing copy is used and no new
				// download starts.
				if (!flag)
				{
					if (!isBusy2)
					{
						SetControlEnabled(cancelButton7, true);
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(3179299022u)), targetFolder);
					}
					else
					{
						SetControlEnabled(cancelButton7, true);
						ClickButton(Button96);
					}
					return;
				}
				if (!isBusy2)
				{
					// Yes deletes and recreates the folder and goes on to download, No launches
					// the existing copy, and any other result just re-enables cancelButton7.
					DialogResult dialogResult = ShowMessageWithOptions(JoinFourStrings(Module.bv<string>(2062264327u), GetNewLine(), GetNewLine(), Module.bw<string>(2461043327u)), Module.bx<string>(2441298818u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						SetControlEnabled(cancelButton7, true);
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(3179299022u)), targetFolder);
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						SetControlEnabled(cancelButton7, true);
						return;
					}
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(918779464u)), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1494170467u)));
				}
				else
				{
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(918779464u)), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3134075387u)));
				}
			}
			else
			{
				// With no existing copy, the folder is deleted and recreated before the download.
				DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1494170467u)), true);
				EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(3179299022u)));
			}
			// If TryFetchContent fails, nothing is downloaded; the user gets an error dialog, or
			// logText gets a line when isBusy2 is set.
			if (!TryFetchContent(sourceUrl2))
			{
				if (!isBusy2)
				{
					ShowMessageFull(JoinFourStrings(Module.bx<string>(1414956571u), GetNewLine(), GetNewLine(), Module.bv<string>(2682645287u)), Module.bv<string>(3632729828u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bv<string>(3780597383u));
					SetControlEnabled(cancelButton7, true);
				}
				else
				{
					SetControlEnabled(cancelButton7, true);
					logText = JoinThreeStrings(logText, Module.bx<string>(1309838938u), GetNewLine());
					ClickButton(Button96);
				}
				return;
			}
			string page = string.Empty;
			webClient = CreateWebClient();
			WebClient downloadClient = webClient;
			try
			{
				page = DownloadText(webClient, sourceUrl2);
				Match match2 = MatchRegex(CreateRegex(Module.bz<string>(3802032574u)), page);
				if (IsMatchSuccess(match2))
				{
					string url = ConvertToText(match2);
					// Both handlers are attached and the stopwatch started before
					// StartDownloadFile, so the first progress event already has an elapsed time
					// for the speed figure.
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted16));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged14));
					StartStopwatch(stopwatch);
					StartDownloadFile(webClient, CreateUri(url), JoinThreeStrings(GetStartupPath(), Module.bw<string>(3501593384u), fileName2));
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
			// Any failure while preparing the download lands here, and cancelButton7 is re-enabled
			// on both branches.
			webClient = null;
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			else
			{
				SetControlEnabled(cancelButton7, true);
				logText = JoinThreeStrings(logText, Module.bw<string>(309180079u), GetNewLine());
				ClickButton(Button96);
			}
			SetControlEnabled(cancelButton7, true);
		}
	}

	private void OnDownloadProgressChanged14(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is received bytes ÷ 1024 ÷ elapsed seconds; for example, 2,097,152 bytes after 4
		// seconds gives 2048 / 4 = 512.
		speedLabel2.Text = string.Format(Module.bv<string>(791726323u), (object)(GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bv<string>(3750532851u);
		// Both sizes are shown in megabytes: 5,242,880 bytes ÷ 1024 ÷ 1024 = 5.
		bytesLabel2.Text = string.Format(Module.bw<string>(1953428011u), (object)(e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)), (object)(e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bw<string>(676462689u)));
	}

	private void OnDownloadCompleted16(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Resetting the stopwatch makes the next download's speed start from zero elapsed
			// time.
			ResetStopwatch(stopwatch);
			webClient = null;
			// After a cancel, the connection check only decides which message is shown; both
			// branches remove the partial file, zero the progress bar and reset the labels.
			if (IsCancelled(e))
			{
				if (IsInternetAvailable())
				{
					ShowMessage(Module.bu<string>(175133834u));
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(3501593384u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1458333408u), fileName2));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
					SetControlText(speedLabel2, Module.bx<string>(3407628578u));
					SetControlText(percentLabel2, Module.bv<string>(735065229u));
					SetControlText(messageLabel, "");
					// ResetDisplay runs only when isBusy2 is set.
					if (isBusy2)
					{
						ResetDisplay();
					}
					SetControlEnabled(cancelButton7, true);
				}
				else
				{
					ShowMessage(Module.bz<string>(591814608u));
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(3501593384u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3968504005u), fileName2));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
					SetControlText(speedLabel2, Module.bz<string>(977685612u));
					SetControlText(percentLabel2, Module.bu<string>(3292230584u));
					SetControlText(messageLabel, "");
					if (isBusy2)
					{
						ResetDisplay();
					}
					SetControlEnabled(cancelButton7, true);
				}
			}
			else
			{
				if (e.Error != null)
				{
					// Rethrowing sends a failed download into the same catch block as other
					// errors.
					throw e.Error;
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel, Module.bx<string>(2154611232u));
				}
				// Verification runs on a BackgroundWorker so the form stays responsive, and
				// OnVerifyCompleted takes over once it finishes.
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(VerifyArchive));
				AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnVerifyCompleted));
				StartWorkerAsync(worker);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			// When isBusy2 is set, the failure is logged and Button96 is clicked; otherwise the
			// exception message is shown.
			if (isBusy2)
			{
				SetControlEnabled(cancelButton7, true);
				logText = JoinThreeStrings(logText, Module.bx<string>(1309838938u), GetNewLine());
				ClickButton(Button96);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			SetControlEnabled(cancelButton7, true);
		}
	}
}
