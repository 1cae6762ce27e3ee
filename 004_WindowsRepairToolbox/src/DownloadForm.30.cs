/*
 * Downloads a file into the "tmp\" folder under the startup path with a WebClient and reports its
 * speed, percentage and size while it runs. The start handler first checks for an existing copy,
 * compares it with the remote one, and may reuse it, replace it silently or ask the user. On
 * completion, the downloaded size is checked against the total the progress handler recorded, with
 * up to two retries. A good file leads to writing keep.txt and update.cmd. isBusy2 picks between
 * an unattended path that clicks buttons and appends a letter to logText, and an interactive path
 * that shows message boxes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// When true, the code runs unattended: failures are logged to logText and the flow goes on by
	/// clicking buttons instead of showing dialogs.
	/// </summary>
	private bool isBusy2 = false;

	private bool isPaused = false;

	/// <summary>
	/// Expected length of the download, taken from the last progress event. If no progress event
	/// was raised it keeps its old value, starting at 0.
	/// </summary>
	private long totalBytes = 0L;

	private WebClient webClient;

	private static string installerPath;

	public static string installPath;

	/// <summary>
	/// Counts the retries after a size mismatch. It allows two (values 0 and 1 pass the check) and
	/// is reset only on the interactive failure paths.
	/// </summary>
	private int retryCount39 = 0;

	/// <summary>
	/// When set together with isBusy2, a start click only resets the interface, clears this flag
	/// and returns.
	/// </summary>
	private bool isInstallPending = false;

	private ProgressBar progressBar2;

	private GroupBox statusGroup;

	private Label percentLabel2;

	private Label sizeLabel;

	private Label speedLabel2;

	private Button startButton;

	private Button HelpButton2;

	private Button launchButton;

	private Stopwatch stopwatch;

	private string downloadUrl;

	private string fileName;

	private string logText;

	private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressBarValue(progressBar2, 0);
			SetControlEnabled(HelpButton2, true);
			// A cancelled transfer deletes the partial file in both branches. Only the message
			// depends on whether the internet can be reached.
			if (IsAsyncCancelled(e))
			{
				if (CanReachInternet())
				{
					ShowMessage("The download was cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName));
					}
					if (isBusy2)
					{
						ResetInterface();
					}
				}
				else
				{
					ShowMessage("Unable to reach the download server.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName));
					}
					if (isBusy2)
					{
						ResetInterface();
					}
				}
			}
			SetControlText(sizeLabel, "0MB/0MB");
			SetControlText(speedLabel2, "0KB/s");
			SetControlText(percentLabel2, "0%");
			if (isBusy2)
			{
				SetControlText(statusGroup, "Start Auto Repair");
			}
			else
			{
				SetControlText(statusGroup, "Start Windows Repair");
			}
			// The labels above are reset even for a cancelled transfer, and only then does the
			// handler stop.
			if (IsAsyncCancelled(e))
			{
				return;
			}
			// A length that differs from totalBytes counts as incomplete. Example: 10,485,760
			// expected but 8,000,000 on disk means a retry while retryCount39 is 0 or 1.
			if (GetFileSize(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName))) != totalBytes)
			{
				if (retryCount39 < 2)
				{
					retryCount39++;
					if (FileExists(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName));
					}
					SetControlText(statusGroup, "Retrying download");
					SetControlEnabled(HelpButton2, true);
					// HelpButton2 is enabled for the programmatic click and disabled again
					// afterwards.
					ClickButton(HelpButton2);
					SetControlEnabled(HelpButton2, false);
					return;
				}
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName));
				}
				if (isBusy2)
				{
					SetControlEnabled(HelpButton2, true);
					SetControlText(statusGroup, "Download failed");
					logText = ConcatThreeStrings(logText, ".", GetNewLine());
					ClickButton(launchButton);
					return;
				}
				ShowMessage("The downloaded file is incomplete.", "Download failed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount39 = 0;
				SetProgressBarValue(progressBar2, 0);
				SetControlEnabled(HelpButton2, true);
				SetControlText(sizeLabel, "0MB/0MB");
				SetControlText(speedLabel2, "0KB/s");
				SetControlText(percentLabel2, "0%");
				if (isBusy2)
				{
					SetControlText(statusGroup, "Install Auto Repair");
				}
				else
				{
					SetControlText(statusGroup, "Install Windows Repair");
				}
				return;
			}
			SetControlEnabled(HelpButton2, true);
			// keep.txt lists the running executable (the startup path plus the AppDomain friendly
			// name), settings.xml and update.cmd. All of these paths assume the startup path ends
			// with a separator.
			StreamWriter listWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), "keep.txt"), false);
			try
			{
				WriteTextLine(listWriter, ConcatThreeStrings(GetStartupPath(), "", GetAppDomainFriendlyName(GetCurrentAppDomain())));
				WriteTextLine(listWriter, ConcatStrings(GetStartupPath(), "settings.xml"));
				WriteTextLine(listWriter, ConcatStrings(GetStartupPath(), "update.cmd"));
				CloseTextWriter(listWriter);
			}
			finally
			{
				if (listWriter != null)
				{
					DisposeObject(listWriter);
				}
			}
			StreamWriter scriptWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), "update.cmd"), false);
			try
			{
				WriteTextLine(scriptWriter, ConcatThreeStrings("cd /d \"", GetStartupPath(), "\""));
				// With startup "C:\App\" and fileName "x.exe", this writes: x.exe "C:\App\tmp\"
				// "C:\App\". After the cd, the file is named without a folder.
				WriteTextLine(scriptWriter, JoinLines(new string[] { fileName, " \"", GetStartupPath(), "tmp\\\" \"", GetStartupPath(), "\"" }));
				CloseTextWriter(scriptWriter);
			}
			finally
			{
				if (scriptWriter != null)
				{
					DisposeObject(scriptWriter);
				}
			}
			// In unattended mode the script is not started here. Control passes to launchButton.
			if (isBusy2)
			{
				ClickButton(launchButton);
				return;
			}
			ProcessStartInfo startInfo = CreateProcessStartInfo();
			SetProcessWindowStyle(startInfo, ProcessWindowStyle.Normal);
			SetProcessFileName(startInfo, ConcatStrings(GetStartupPath(), "update.cmd"));
			StartProcess(startInfo);
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(HelpButton2, true);
				logText = ConcatThreeStrings(logText, "R", GetNewLine());
				ClickButton(launchButton);
				return;
			}
			ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			retryCount39 = 0;
			SetProgressBarValue(progressBar2, 0);
			SetControlEnabled(HelpButton2, true);
			SetControlText(sizeLabel, "0MB/0MB");
			SetControlText(speedLabel2, "0KB/s");
			SetControlText(percentLabel2, "0%");
			SetControlText(statusGroup, "Start Windows Repair");
		}
	}

	private void OnStartButtonClick2(object sender, EventArgs e)
	{
		try
		{
			if (IsClientActive())
			{
				ShowMessage("A download is already running.", "Please wait", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// If ResetInterface throws, the error is shown and execution falls through to the
			// normal start path.
			ajd();
			if (isBusy2 && isInstallPending)
			{
				try
				{
					ResetInterface();
					isInstallPending = false;
					return;
				}
				catch (Exception resetError)
				{
					ShowMessage(GetExceptionMessage(resetError), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadGlobalSetting("temp");
			// After clicking startButton and deleting the temporary file, control still falls
			// through to TryDownloadFile below.
			if (isBusy2 && StringsEqual(installPath, ""))
			{
				ClickButton(startButton);
				DeleteFile(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName));
			}
			else
			{
				SetControlEnabled(launchButton, false);
				LoadSettingsFromXml("app.zip");
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName)))
				{
					bool remoteLarger = false;
					// Offline, remoteLarger stays false, so an existing local file is used as is.
					if (CanReachInternet())
					{
						remoteLarger = IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName), downloadUrl);
					}
					if (!remoteLarger)
					{
						SetControlEnabled(launchButton, true);
						if (isBusy2)
						{
							ClickButton(startButton);
						}
						else
						{
							// The downloaded file name is passed as the argument to an executable
							// in the startup folder.
							LaunchExecutable(ConcatStrings(GetStartupPath(), "vsCleanup.exe"), fileName);
						}
						return;
					}
					if (isBusy2 || isPaused)
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName));
					}
					else
					{
						// Yes deletes the local copy and downloads again. No launches the existing
						// copy. Cancel, or closing the dialog, only re-enables launchButton.
						DialogResult answer = ShowMessage(ConcatFourStrings("A newer version is available.", GetNewLine(), GetNewLine(), "Download it now?"), "Update", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(launchButton, true);
							LaunchExecutable(ConcatStrings(GetStartupPath(), "vsCleanup.exe"), fileName);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(launchButton, true);
							return;
						}
						DeleteFile(ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName));
					}
				}
			}
			// If the download cannot be started, the unattended path logs "F" and clicks
			// startButton. The interactive path shows an error that refers to Help.chm.
			if (!TryDownloadFile(downloadUrl))
			{
				if (isBusy2)
				{
					SetControlEnabled(launchButton, true);
					logText = ConcatThreeStrings(logText, "F", GetNewLine());
					ClickButton(startButton);
				}
				else
				{
					ShowMessageWithOptions(ConcatFourStrings("The download could not be started.", GetNewLine(), GetNewLine(), "Please try again later."), "Download failed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "Help.chm");
					SetControlEnabled(launchButton, true);
				}
				return;
			}
			// The installerPath folder is created before the transfer. The download target itself
			// is the tmp path under the startup folder.
			if (!DirectoryExists(installerPath))
			{
				CreateDirectoryPath(installerPath);
			}
			using (WebClient client = CreateWebClient())
			{
				webClient = client;
				// The completion handler attached here is DownloadCompleted2. The progress handler
				// is OnDownloadProgressChanged35, which supplies totalBytes.
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(DownloadCompleted2));
				AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged35));
				StartStopwatch(stopwatch);
				DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), "tmp\\", fileName));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(launchButton, true);
				logText = ConcatThreeStrings(logText, "L", GetNewLine());
				ClickButton(startButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetControlEnabled(launchButton, true);
			}
		}
	}

	private void OnDownloadProgressChanged35(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received divided by 1024 and by elapsed seconds. Example: 2,048,000 bytes
		// after 4 s gives 2000 / 4 = "500KB/s".
		speedLabel2.Text = string.Format("{0}KB/s", (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString("0.##"));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
		// Sizes are converted to megabytes with up to two decimals. Example: 1,572,864 bytes shows
		// as "1.5MB".
		sizeLabel.Text = string.Format("{0}MB/{1}MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.##"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.##"));
		totalBytes = e.TotalBytesToReceive;
	}
}
