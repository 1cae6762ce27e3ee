/*
 * Drives a WinForms download-and-install flow with a WebClient. The click handler fetches a page
 * at sourceUrl2 and matches a regex against it, optionally checking or removing an existing local
 * copy first. It then starts an asynchronous file download into the startup folder. Progress
 * events update the labels and record the expected size in totalBytes. The completion handler
 * compares the saved file's length with totalBytes, then launches the installer or retries by
 * clicking Button9 again. When isBusy2 is set, no dialogs are shown; failures go to logText and
 * control moves on by clicking Button105.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Diagnostics;
using System.Text.RegularExpressions;

public partial class DownloadForm : Form
{
	private bool isBusy2;

	private long totalBytes;

	private WebClient webClient;

	private Stopwatch stopwatch;

	/// <summary>
	/// Counts retries after a download that finished with the wrong length; only the completion
	/// handler changes it.
	/// </summary>
	private int counter52;

	private Button Button9;

	private ProgressBar progressBar;

	private GroupBox statusGroup;

	private Label percentLabel;

	private Label bytesLabel;

	private Label speedLabel;

	private Button Button105;

	private string sourceUrl2;

	private string targetFolder;

	private string logText;

	private static string tempFilePath;

	/// <summary>
	/// Runs both for a user click and for retries clicked from OnDownloadCompleted40. Button9 stays
	/// disabled while the flow runs and is re-enabled on every early exit.
	/// </summary>
	private void OnDownloadClick9(object @as, EventArgs by)
	{
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithOptions(Module.bv<string>(65395084u), Module.bu<string>(443548085u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(Button9, false);
			LoadConfig(Module.bw<string>(664626831u));
			if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder)))
			{
				// Set only when the page text matches and CheckRemoteFile returns true for the
				// existing file; otherwise the existing file is kept and installed.
				bool @if = false;
				if (IsInternetAvailable())
				{
					webClient = CreateWebClient();
					using (WebClient client = webClient)
					{
						string on = string.Empty;
						on = DownloadText(webClient, sourceUrl2);
						Match @or = MatchRegex(CreateRegex(Module.bx<string>(4178630413u)), on);
						string @add = ConvertToText(@or);
						if (IsMatchSuccess(@or))
						{
							@if = CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder), @add);
						}
					}
					webClient = null;
				}
				// The existing file is kept: in isBusy2 mode the flow moves on to Button105,
				// otherwise the installer runs on the local copy.
				if (!@if)
				{
					SetControlEnabled(Button9, true);
					if (isBusy2)
					{
						ClickButton(Button105);
						return;
					}
					LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(4215092772u)), targetFolder);
					return;
				}
				if (isBusy2)
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder));
				}
				else
				{
					DialogResult @do = ShowMessageWithOptions(JoinFourStrings(Module.bx<string>(2471496623u), GetNewLine(), GetNewLine(), Module.bx<string>(612102474u)), Module.bz<string>(525364812u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					// No installs the existing file and then also returns through the next check.
					// Cancel only re-enables the button and returns. Yes deletes the file and goes
					// on to download.
					if (@do == DialogResult.No)
					{
						SetControlEnabled(Button9, true);
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(227718009u)), targetFolder);
					}
					if (@do != DialogResult.Yes)
					{
						SetControlEnabled(Button9, true);
						return;
					}
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder));
				}
			}
			// Content must be fetchable before any download starts. In isBusy2 mode a failure is
			// logged instead of shown.
			if (!TryFetchContent(sourceUrl2))
			{
				if (isBusy2)
				{
					SetControlEnabled(Button9, true);
					logText = JoinThreeStrings(logText, Module.bz<string>(740777744u), GetNewLine());
					ClickButton(Button105);
					return;
				}
				ShowMessageFull(JoinFourStrings(Module.bw<string>(906724638u), GetNewLine(), GetNewLine(), Module.bz<string>(3342228907u)), Module.bv<string>(3632729828u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bz<string>(3589797756u));
				SetControlEnabled(Button9, true);
				return;
			}
			if (!DirectoryExists(tempFilePath))
			{
				EnsureDirectory(tempFilePath);
			}
			string @in = string.Empty;
			webClient = CreateWebClient();
			using (WebClient client = webClient)
			{
				@in = DownloadText(webClient, sourceUrl2);
				// The file URL is taken from the text the regex matches in the fetched page. With
				// no match, no download starts and the button stays disabled.
				Match cdu = MatchRegex(CreateRegex(Module.bv<string>(2249882501u)), @in);
				if (IsMatchSuccess(cdu))
				{
					string cdv = ConvertToText(cdu);
					// Both handlers are attached before StartStopwatch and StartDownloadFile, so
					// the elapsed time and the first events line up with the transfer.
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted40));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged33));
					StartStopwatch(stopwatch);
					StartDownloadFile(webClient, CreateUri(cdv), JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder));
				}
			}
		}
		catch (Exception @in)
		{
			// Cleared so the shared field no longer refers to the failed client.
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(Button9, true);
				logText = JoinThreeStrings(logText, Module.bu<string>(1434571403u), GetNewLine());
				ClickButton(Button105);
			}
			else
			{
				ShowMessage(GetExceptionMessage(@in));
			}
			SetControlEnabled(Button9, true);
		}
	}

	private void OnDownloadProgressChanged33(object @as, DownloadProgressChangedEventArgs by)
	{
		// Speed in KB per second is the bytes received / 1024 / elapsed seconds. For example,
		// 2,048,000 bytes after 4 s gives 500.
		speedLabel.Text = string.Format(Module.bw<string>(1585910014u), (GetBytesReceived(by) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
		progressBar.Value = by.ProgressPercentage;
		percentLabel.Text = by.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
		// Sizes are shown in MB; 5,242,880 bytes gives 5.
		bytesLabel.Text = string.Format(Module.bz<string>(1994887336u), (by.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)), (by.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bz<string>(2016324614u)));
		// Kept for the length check in OnDownloadCompleted40.
		totalBytes = by.TotalBytesToReceive;
	}

	private void OnDownloadCompleted40(object @as, AsyncCompletedEventArgs by)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			SetControlEnabled(Button9, true);
			// A cancelled transfer deletes the partial file. The two branches differ only in the
			// message shown, chosen by whether the internet is reachable.
			if (IsCancelled(by) && !IsInternetAvailable())
			{
				ShowMessage(Module.bv<string>(4151641344u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1529621858u), targetFolder));
				}
				if (isBusy2)
				{
					ResetDisplay();
				}
			}
			else if (IsCancelled(by) && IsInternetAvailable())
			{
				ShowMessage(Module.bu<string>(175133834u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder));
				}
				if (isBusy2)
				{
					ResetDisplay();
				}
			}
			SetControlText(bytesLabel, Module.bv<string>(2727453637u));
			SetControlText(speedLabel, Module.bx<string>(3407628578u));
			SetControlText(percentLabel, Module.bv<string>(735065229u));
			if (isBusy2)
			{
				SetControlText(statusGroup, Module.bx<string>(2196024341u));
			}
			else
			{
				SetControlText(statusGroup, Module.bz<string>(3077469875u));
			}
			// After a cancel, only the label and status resets above apply; no length check or
			// retry follows.
			if (IsCancelled(by))
			{
				return;
			}
			// The download counts as complete only when the file length equals the last
			// TotalBytesToReceive reported.
			if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder))) == totalBytes)
			{
				if (isBusy2)
				{
					ClickButton(Button105);
				}
				else
				{
					LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(1460903660u)), targetFolder);
				}
				return;
			}
			// The counter starts at 0 and rises once per short download. The third short result
			// (counter already 2) gives up, so the download is tried three times in all.
			if (counter52 >= 2)
			{
				if (isBusy2)
				{
					SetControlEnabled(Button9, true);
					SetControlText(statusGroup, Module.bx<string>(2196024341u));
					logText = JoinThreeStrings(logText, Module.bu<string>(1434571403u), GetNewLine());
					ClickButton(Button105);
					return;
				}
				ShowMessageWithOptions(Module.bz<string>(2219978755u), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				// The counter is reset only on this interactive give-up path, so the next manual
				// click gets fresh retries.
				counter52 = 0;
				SetProgressValue(progressBar, 0);
				SetControlEnabled(Button9, true);
				SetControlText(bytesLabel, Module.bu<string>(2042685920u));
				SetControlText(speedLabel, Module.bw<string>(984818023u));
				SetControlText(percentLabel, Module.bu<string>(3292230584u));
				if (isBusy2)
				{
					SetControlText(statusGroup, Module.bx<string>(2196024341u));
				}
				else
				{
					SetControlText(statusGroup, Module.bv<string>(499459183u));
				}
				return;
			}
			counter52++;
			if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1529621858u), targetFolder)))
			{
				DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1529621858u), targetFolder));
			}
			SetControlText(statusGroup, Module.bu<string>(3597597380u));
			// Button9 is enabled just around the click and disabled again afterwards, matching the
			// state OnDownloadClick9 sets for itself.
			SetControlEnabled(Button9, true);
			ClickButton(Button9);
			SetControlEnabled(Button9, false);
		}
		catch (Exception @do)
		{
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(Button9, true);
				logText = JoinThreeStrings(logText, Module.bv<string>(2051424448u), GetNewLine());
				ClickButton(Button105);
			}
			else
			{
				ShowMessage(GetExceptionMessage(@do));
			}
			SetControlEnabled(Button9, true);
		}
	}
}
