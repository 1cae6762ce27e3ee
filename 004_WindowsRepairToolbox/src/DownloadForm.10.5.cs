/*
 * Downloads a package for the repair toolbox, shows its progress, checks the result and either
 * retries or reports the failure. DownloadButtonClick2 decides whether a fresh download is needed,
 * then starts an asynchronous WebClient transfer with a stopwatch running.
 * OnDownloadProgressChanged9 updates the labels and records the expected size in totalBytes.
 * OnDownloadCompleted9 uses that size to accept, retry or give up. When isBusy is set, the
 * handlers skip dialogs, append to logText and carry on by clicking a button.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// When true, the handlers show no dialogs, write failures into logText and move on by
	/// programmatically clicking cancelButton5 or StatusActionButton1.
	/// </summary>
	private bool isBusy;

	/// <summary>
	/// Last TotalBytesToReceive seen by the progress handler; the completion handler compares it
	/// with the size of the file on disk.
	/// </summary>
	private long totalBytes;

	/// <summary>
	/// Counts retries after a size mismatch; it allows two retries and is reset to 0 once a third
	/// mismatch is reported as a failure.
	/// </summary>
	private int Counter14;

	private Button cancelButton5;

	private Label sizeLabel;

	private Label speedLabel2;

	private Label percentLabel2;

	private ProgressBar progressBar2;

	private Label statusLabel;

	private Button cancelButton8;

	private Label messageLabel;

	private Button StatusActionButton1;

	/// <summary>
	/// Started just before the async download and reset on completion; its elapsed time is the
	/// divisor for the speed shown.
	/// </summary>
	private Stopwatch stopwatch;

	/// <summary>
	/// Cleared to null on every completion and error path, so a later click does not see a transfer
	/// still running.
	/// </summary>
	private WebClient webClient;

	private string sourceUrl;

	private string targetPath;

	/// <summary>
	/// Accumulates one line per failure in busy mode, each ended by GetNewLine.
	/// </summary>
	private string logText;

	/// <summary>
	/// Handles the end of an asynchronous download. A cancelled transfer is reported differently
	/// depending on IsInternetAvailable, and both cases remove the partial file and reset the
	/// display. A finished transfer is accepted only if its size on disk equals totalBytes. On
	/// acceptance a BackgroundWorker runs AddFolderContentsToArchive, and OnCleanupCompleted runs
	/// when it ends.
	/// </summary>
	private void OnDownloadCompleted9(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Stop timing first so the stopwatch is ready for the next transfer.
			ResetStopwatch(stopwatch);
			webClient = null;
			// IsInternetAvailable is evaluated again in the next branch, so the connection state
			// could change between the two checks.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bz<string>(3711818974u), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinPaths(GetStartupPath(), Module.bz<string>(1555839919u))))
				{
					DeleteFile(JoinPaths(GetStartupPath(), Module.cb<string>(319745545u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.ca<string>(3478696107u));
				SetControlText(speedLabel2, Module.bx<string>(2927891607u));
				SetControlText(percentLabel2, Module.bz<string>(2692730507u));
				SetControlText(messageLabel, string.Empty);
				if (isBusy)
				{
					ResetStatusLabels();
				}
				SetControlEnabled(cancelButton8, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.bz<string>(2006609045u), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinPaths(GetStartupPath(), Module.cb<string>(319745545u))))
				{
					DeleteFile(JoinPaths(GetStartupPath(), Module.cb<string>(319745545u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.cc<string>(1005658685u));
				SetControlText(speedLabel2, Module.cb<string>(2527160718u));
				SetControlText(percentLabel2, Module.cb<string>(244013389u));
				SetControlText(messageLabel, string.Empty);
				if (isBusy)
				{
					ResetStatusLabels();
				}
				SetControlEnabled(cancelButton8, true);
			}
			else if (!IsCancelled(e))
			{
				// A size equal to totalBytes means every byte the progress events announced
				// reached the disk.
				if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), Module.ca<string>(511601583u)))) == totalBytes)
				{
					if (!isBusy)
					{
						SetControlText(statusLabel, Module.cb<string>(438569592u));
					}
					BackgroundWorker worker = CreateWorker();
					// The DoWork delegate is created once and cached in
					// HandlerCache.WorkHandler09, so later completions reuse the same instance.
					AddDoWorkHandler(worker, HandlerCache.WorkHandler09 ?? (HandlerCache.WorkHandler09 = new DoWorkEventHandler(HandlerCache.Instance.AddFolderContentsToArchive)));
					AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCleanupCompleted));
					StartWorker(worker);
				}
				else if (Counter14 < 2)
				{
					// Trace: the first mismatch takes Counter14 from 0 to 1 and the second from 1
					// to 2; the third mismatch fails the check and falls through to the failure
					// branch.
					Counter14++;
					if (DirectoryExists(JoinPaths(GetStartupPath(), Module.ca<string>(2296364117u))))
					{
						DeleteDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(2440387357u)), true);
					}
					SetControlText(messageLabel, Module.ca<string>(4077306881u));
					SetControlEnabled(cancelButton8, true);
					// Enables cancelButton8 just long enough to click it, because a disabled
					// button ignores clicks, then disables it again while the retry runs.
					ClickButton(cancelButton8);
					SetControlEnabled(cancelButton8, false);
				}
				else
				{
					// Outside busy mode the user gets a dialog; in busy mode the failure is logged
					// and processing continues through cancelButton5.
					if (!isBusy)
					{
						ShowMessageBox(Module.bx<string>(3082317747u), Module.cb<string>(4173034325u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					else
					{
						SetControlEnabled(cancelButton8, true);
						SetControlText(messageLabel, string.Empty);
						logText = JoinThreeStrings(logText, Module.cb<string>(2095995424u), GetNewLine());
						ClickButton(cancelButton5);
					}
					// Resetting to 0 gives the next download its own two retries.
					Counter14 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel, Module.ca<string>(3478696107u));
					SetControlText(speedLabel2, Module.bz<string>(2578376930u));
					SetControlText(percentLabel2, Module.ca<string>(561648115u));
					SetControlText(messageLabel, string.Empty);
					SetControlEnabled(cancelButton8, true);
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception still frees webClient and leaves cancelButton8 enabled, so the form
			// stays usable.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(cancelButton8, true);
				logText = JoinThreeStrings(logText, Module.cb<string>(2095995424u), GetNewLine());
				ClickButton(cancelButton5);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(cancelButton8, true);
		}
	}

	/// <summary>
	/// Chooses between launching an existing copy and downloading a new one, using one of two
	/// configuration keys picked by Is64BitOs. A missing folder is created. If the expected file is
	/// absent from the folder, the folder is deleted and recreated. If the file is present, a
	/// version read from a web page decides whether it is stale.
	/// </summary>
	private void DownloadButtonClick2(object sender, EventArgs e)
	{
		try
		{
			// While HasWebClient reports true, no second transfer is started.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bx<string>(2856774184u), Module.ca<string>(2153864061u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// Kept disabled while this method runs; each early return enables it again.
			SetControlEnabled(cancelButton5, false);
			if (Is64BitOs())
			{
				LoadConfig(Module.cb<string>(3918515799u));
				if (!DirectoryExists(JoinPaths(GetStartupPath(), Module.bx<string>(2667694766u))))
				{
					EnsureDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(2667694766u)));
				}
				else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.cc<string>(3159357117u), targetPath)))
				{
					DeleteDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(2457573501u)), true);
					EnsureDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(3800730755u)));
				}
				else
				{
					// Stays false without an internet connection or without a regex match, so an
					// existing copy is launched when no version can be checked.
					bool needsUpdate = false;
					if (IsInternetAvailable())
					{
						using (webClient = CreateWebClient())
						{
							string text = string.Empty;
							text = DownloadText(webClient, Module.cb<string>(898157543u));
							Match match = MatchText(CreateRegex(Module.bx<string>(1845024602u)), text);
							if (IsSuccess(match))
							{
								string version = ObjectToText(match);
								// ObjectToText turns the first match of the regex into the remote
								// version string, which NeedsUpdate compares against the local
								// file.
								needsUpdate = NeedsUpdate(JoinThreeStrings(GetStartupPath(), Module.bx<string>(518807244u), targetPath), version);
							}
						}
						webClient = null;
					}
					// No update needed: in busy mode the flow moves on through
					// StatusActionButton1, otherwise the existing program is started with
					// targetPath as its argument.
					if (!needsUpdate)
					{
						SetControlEnabled(cancelButton5, true);
						if (isBusy)
						{
							ClickButton(StatusActionButton1);
						}
						else
						{
							RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(568198523u)), targetPath);
						}
						return;
					}
					// Busy mode replaces the folder without asking; interactive mode asks
					// Yes/No/Cancel.
					if (isBusy)
					{
						DeleteDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(2457573501u)), true);
						EnsureDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(3355215973u)));
					}
					else
					{
						// No runs the current copy; Cancel and any other answer except Yes return;
						// Yes clears the folder and falls through to the download.
						DialogResult answer = ShowMessageBox(JoinFourStrings(Module.ca<string>(4017321402u), GetNewLine(), GetNewLine(), Module.bx<string>(4069721320u)), Module.bz<string>(1320487583u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(cancelButton5, true);
							RunProcess(JoinPaths(GetStartupPath(), Module.bz<string>(3355215973u)), targetPath);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(cancelButton5, true);
							return;
						}
						DeleteDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(568198523u)), true);
						EnsureDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(2667694766u)));
					}
				}
			}
			else
			{
				LoadConfig(Module.cb<string>(125189342u));
				if (!DirectoryExists(JoinPaths(GetStartupPath(), Module.ca<string>(2457573501u))))
				{
					EnsureDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(3800730755u)));
				}
				else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(518807244u), targetPath)))
				{
					DeleteDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(2457573501u)), true);
					EnsureDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(568198523u)));
				}
				else
				{
					bool needsUpdate = false;
					// Same version check as the 64-bit branch, using its own URL and pattern keys.
					if (IsInternetAvailable())
					{
						using (webClient = CreateWebClient())
						{
							string text = string.Empty;
							text = DownloadText(webClient, Module.bx<string>(2659271522u));
							Match match = MatchText(CreateRegex(Module.bz<string>(156764361u)), text);
							if (IsSuccess(match))
							{
								string version = ObjectToText(match);
								needsUpdate = NeedsUpdate(JoinThreeStrings(GetStartupPath(), Module.cc<string>(3159357117u), targetPath), version);
							}
						}
						webClient = null;
					}
					if (!needsUpdate)
					{
						SetControlEnabled(cancelButton5, true);
						if (!isBusy)
						{
							RunProcess(JoinPaths(GetStartupPath(), Module.ca<string>(2457573501u)), targetPath);
						}
						else
						{
							ClickButton(StatusActionButton1);
						}
						return;
					}
					if (isBusy)
					{
						DeleteDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(3800730755u)), true);
						EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(2457573501u)));
					}
					else
					{
						DialogResult answer = ShowMessageBox(JoinFourStrings(Module.cc<string>(2941680454u), GetNewLine(), GetNewLine(), Module.bx<string>(4069721320u)), Module.cc<string>(685437449u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(cancelButton5, true);
							RunProcess(JoinPaths(GetStartupPath(), Module.ca<string>(2457573501u)), targetPath);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(cancelButton5, true);
							return;
						}
						DeleteDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(3800730755u)), true);
						EnsureDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(568198523u)));
					}
				}
			}
			// When DownloadFile(sourceUrl) returns false, the download is abandoned before any
			// WebClient is created.
			if (!DownloadFile(sourceUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(cancelButton5, true);
					logText = JoinThreeStrings(logText, Module.cb<string>(3452632234u), GetNewLine());
					ClickButton(StatusActionButton1);
				}
				else
				{
					ShowMessageWithOptions(JoinFourStrings(Module.cb<string>(4142533662u), GetNewLine(), GetNewLine(), Module.ca<string>(2263896072u)), Module.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.cc<string>(423993625u));
					SetControlEnabled(cancelButton5, true);
				}
				return;
			}
			// Progress events go to OnDownloadProgressChanged9; completion goes to
			// OnDownloadCompleted10.
			using (webClient = CreateWebClient())
			{
				AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted10));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged9));
				StartStopwatch(stopwatch);
				DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), Module.cc<string>(1169561353u)));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(ex), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetControlEnabled(cancelButton5, true);
				logText = JoinThreeStrings(logText, Module.bz<string>(4145597286u), GetNewLine());
				ClickButton(StatusActionButton1);
			}
			SetControlEnabled(cancelButton5, true);
		}
	}

	/// <summary>
	/// Runs for each progress event from the WebClient, updating speed, percentage, size and the
	/// expected total.
	/// </summary>
	private void OnDownloadProgressChanged9(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes / 1024 / elapsed seconds. For example, 2,097,152 bytes after 4 s gives
		// 2048 / 4 = 512. If no time has elapsed, the double division yields infinity instead of
		// throwing.
		speedLabel2.Text = string.Format(Module.cc<string>(330982039u), (GetBytesReceived(e) / 1024.0 / GetElapsed(stopwatch).TotalSeconds).ToString(Module.cb<string>(4069980111u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1532440851u);
		// Sizes are converted to megabytes by dividing twice by 1024, so 5,242,880 bytes shows as
		// 5.
		sizeLabel.Text = string.Format(Module.cb<string>(709896954u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bz<string>(2807084084u)));
		// Overwritten on every event, so the completion check uses the final value reported.
		totalBytes = e.TotalBytesToReceive;
	}
}
