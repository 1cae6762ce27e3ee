/*
 * Downloads one file with a WebClient into a folder under the startup path and then passes the
 * result to LaunchInstaller. OnStartClick9 picks one of two branches based on Is64BitSystem. If a
 * file is already there, it either reuses it or asks whether to download it again. It then checks
 * the source with TryFetchContent and starts an asynchronous download wired to the two handlers
 * below. OnDownloadProgressChanged32 updates the labels and records totalBytes.
 * OnDownloadCompleted39 compares totalBytes with the length of the file on disk to decide whether
 * the download succeeded or should be retried. When isBusy2 is set, the code shows no dialogs; it
 * appends to logText and clicks Button9 instead.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// When true, errors and finished runs append to logText and click Button9 instead of showing
	/// message boxes or asking the user.
	/// </summary>
	private bool isBusy2;

	/// <summary>
	/// Last TotalBytesToReceive reported by a progress event; the completion handler requires the
	/// downloaded file's length to equal it.
	/// </summary>
	private long totalBytes;

	/// <summary>
	/// Assigned when a download starts and set back to null on completion or on any caught
	/// exception.
	/// </summary>
	private WebClient webClient;

	/// <summary>
	/// Retry count for incomplete downloads; it allows two retries (values 0 and 1 pass the test, 2
	/// stops them) and is reset to 0 when retries run out.
	/// </summary>
	private int counter51;

	private Button Button9;

	private ProgressBar progressBar;

	private GroupBox statusGroup;

	private Label percentLabel;

	private Label bytesLabel;

	private Label speedLabel;

	private Button Button54;

	/// <summary>
	/// Started just before the download begins and reset on completion; the progress handler
	/// divides by its elapsed seconds to get a speed.
	/// </summary>
	private Stopwatch stopwatch;

	private string sourceUrl2;

	private string targetFolder;

	private string logText;

	/// <summary>
	/// Shared by all instances; the directory is created before a download if it does not exist.
	/// </summary>
	private static string tempFilePath;

	private void OnStartClick9(object sender, EventArgs e)
	{
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithOptions(Module.bz<string>(3160012044u), Module.bu<string>(443548085u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// Button54 stays disabled while a start is under way; every early return below
			// re-enables it.
			SetControlEnabled(Button54, false);
			if (Is64BitSystem())
			{
				LoadConfig(Module.bu<string>(3826149554u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder)))
				{
					// When CheckRemoteFile returns false for the existing file, nothing is
					// downloaded: the existing copy goes to LaunchInstaller, or in busy mode
					// Button9 is clicked.
					if (!CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder), sourceUrl2))
					{
						SetControlEnabled(Button54, true);
						if (isBusy2)
						{
							ClickButton(Button9);
							return;
						}
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(227718009u)), targetFolder);
						return;
					}
					if (isBusy2)
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder));
					}
					else
					{
						// Yes deletes the existing file and falls through to a fresh download, No
						// launches the existing file, and Cancel or closing the box just
						// re-enables the button.
						DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bu<string>(1240740802u), GetNewLine(), GetNewLine(), Module.bx<string>(612102474u)), Module.bu<string>(3833811487u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(Button54, true);
							LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(1460903660u)), targetFolder);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(Button54, true);
							return;
						}
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder));
					}
				}
			}
			else
			{
				LoadConfig(Module.bw<string>(857733497u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder)))
				{
					if (!CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder), sourceUrl2))
					{
						SetControlEnabled(Button54, true);
						if (isBusy2)
						{
							ClickButton(Button9);
							return;
						}
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(2682989365u)), targetFolder);
						return;
					}
					if (isBusy2)
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder));
					}
					else
					{
						DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bu<string>(1240740802u), GetNewLine(), GetNewLine(), Module.bv<string>(817021572u)), Module.bv<string>(3119600460u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(Button54, true);
							LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(2682989365u)), targetFolder);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(Button54, true);
							return;
						}
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder));
					}
				}
			}
			if (!DirectoryExists(tempFilePath))
			{
				EnsureDirectory(tempFilePath);
			}
			// If this check fails, no download is attempted: busy mode logs and clicks Button9,
			// otherwise an error is shown and the existing path goes to LaunchInstaller.
			if (!TryFetchContent(sourceUrl2))
			{
				if (isBusy2)
				{
					SetControlEnabled(Button54, true);
					logText = JoinThreeStrings(logText, Module.bv<string>(871804457u), GetNewLine());
					ClickButton(Button9);
					return;
				}
				ShowMessageFull(JoinFourStrings(Module.bz<string>(228449863u), GetNewLine(), GetNewLine(), Module.bw<string>(1280631338u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bw<string>(1592769491u));
				LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(227718009u)), targetFolder);
				return;
			}
			WebClient client;
			if (Is64BitSystem())
			{
				LoadConfig(Module.bx<string>(3660043199u));
				webClient = client = CreateWebClient();
				try
				{
					// Both handlers are attached before StartDownloadFile so that no progress or
					// completion event can be raised without them.
					AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted39);
					AddDownloadProgressHandler(webClient, OnDownloadProgressChanged32);
					StartStopwatch(stopwatch);
					StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder));
				}
				finally
				{
					if (client != null)
					{
						DisposeResource(client);
					}
				}
			}
			else
			{
				LoadConfig(Module.bu<string>(2339275297u));
				webClient = client = CreateWebClient();
				try
				{
					AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted39);
					AddDownloadProgressHandler(webClient, OnDownloadProgressChanged32);
					StartStopwatch(stopwatch);
					StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder));
				}
				finally
				{
					if (client != null)
					{
						DisposeResource(client);
					}
				}
			}
		}
		catch (Exception ex)
		{
			// Any failure while preparing or starting clears webClient, so the form no longer
			// tracks a client, and re-enables Button54.
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(Button54, true);
				logText = JoinThreeStrings(logText, Module.bv<string>(871804457u), GetNewLine());
				ClickButton(Button9);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			SetControlEnabled(Button54, true);
		}
	}

	private void OnDownloadProgressChanged32(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes divided by 1024 divided by elapsed seconds, so 2,097,152 bytes after 4
		// seconds shows 512.0.
		speedLabel.Text = string.Format(Module.bx<string>(2841515515u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bu<string>(2211639030u);
		// Sizes are divided by 1024 twice; 5,242,880 bytes received of 10,485,760 shows 5 and 10.
		bytesLabel.Text = string.Format(Module.bz<string>(1994887336u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bz<string>(2016324614u)));
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted39(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			SetControlEnabled(Button54, true);
			// A cancelled download removes any partial file and sets the status text according to
			// whether IsInternetAvailable reports a connection.
			if (IsCancelled(e))
			{
				ResetDisplay();
				SetControlText(speedLabel, Module.bx<string>(3407628578u));
				SetControlText(bytesLabel, Module.bx<string>(2184809037u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1529621858u), targetFolder));
				}
				if (!IsInternetAvailable())
				{
					SetControlText(statusGroup, Module.bw<string>(3206015456u));
					ShowMessage(Module.bw<string>(346335362u));
				}
				else
				{
					SetControlText(statusGroup, Module.bw<string>(3460655282u));
					ShowMessage(Module.bz<string>(591814608u));
				}
				if (isBusy2)
				{
					logText = JoinThreeStrings(logText, Module.bv<string>(871804457u), GetNewLine());
					ClickButton(Button9);
				}
				return;
			}
			SetControlText(bytesLabel, Module.bz<string>(2412914257u));
			SetControlText(speedLabel, Module.bu<string>(4017749183u));
			SetControlText(percentLabel, Module.bx<string>(4014005381u));
			if (!isBusy2)
			{
				SetControlText(statusGroup, Module.bu<string>(2382046906u));
			}
			else
			{
				SetControlText(statusGroup, Module.bz<string>(3497605929u));
			}
			bool complete;
			if (Is64BitSystem())
			{
				LoadConfig(Module.bz<string>(3772014619u));
				// The download counts as complete only if there is no error, the file exists and
				// its length matches totalBytes; for example, 10,485,760 bytes against a recorded
				// 10,485,760.
				complete = e.Error == null && FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder)) && GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder))) == totalBytes;
			}
			else
			{
				LoadConfig(Module.bw<string>(857733497u));
				complete = FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder)) && GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder))) == totalBytes;
			}
			if (!complete)
			{
				// An incomplete file is deleted and Button54 is clicked again, but only while
				// fewer than two retries have run and IsInternetAvailable returns true.
				if (counter51 < 2 && IsInternetAvailable())
				{
					counter51++;
					if (Is64BitSystem())
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder));
					}
					else
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder));
					}
					ClickButton(Button54);
					SetControlEnabled(Button54, false);
					return;
				}
				// With retries used up, the counter is cleared so that a later manual start gets
				// two retries again.
				counter51 = 0;
				SetProgressValue(progressBar, 0);
				SetControlText(statusGroup, Module.bv<string>(434849284u));
				SetControlEnabled(Button54, true);
				if (isBusy2)
				{
					logText = JoinThreeStrings(logText, Module.bv<string>(871804457u), GetNewLine());
					ClickButton(Button9);
					return;
				}
				ShowMessageWithOptions(Module.bv<string>(857349087u), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return;
			}
			// On success the downloaded path is passed to LaunchInstaller, and busy mode then
			// continues by clicking Button9.
			ResetDisplay();
			SetControlText(statusGroup, Module.bx<string>(2196024341u));
			if (Is64BitSystem())
			{
				LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(4215092772u)), targetFolder);
			}
			else
			{
				LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(3033917649u)), targetFolder);
			}
			if (isBusy2)
			{
				ClickButton(Button9);
			}
		}
		catch (Exception ex)
		{
			// Exceptions inside the completion handler are caught here so that they do not escape
			// the event callback; the form is then reset to allow another start.
			webClient = null;
			SetControlEnabled(Button54, true);
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			else
			{
				logText = JoinThreeStrings(logText, Module.bx<string>(3639911329u), GetNewLine());
				ClickButton(Button9);
			}
		}
	}
}
