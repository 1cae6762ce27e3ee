/*
 * Downloads a tools archive into the application's startup folder, shows its progress, and after
 * the transfer checks the file size against the size the server reported. A size mismatch triggers
 * up to two automatic retries before the download is given up; a matching size hands off to a
 * background worker for the next step. StartDownload is the entry point, the progress handler
 * records totalBytes, and the completion handler reads it. The fields webClient, totalBytes,
 * retryCount10 and stopwatch are shared across these methods. When isBusy is set, failures are
 * appended to logText and launchButton is clicked instead of showing dialogs.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

#endregion

public partial class DownloadForm : Form
{
    /// <summary>
    /// Each path is appended to GetStartupPath() through ConcatStrings, which is why each begins
    /// with a backslash; the archive sits beside the Tools folder, while the version file and
    /// launcher sit inside it.
    /// </summary>
    private const string ToolsFolder = @"\Tools";
    private const string DownloadedFile = @"\Tools.zip";
    private const string VersionFile = @"\Tools\version.txt";
    private const string LauncherFile = @"\Tools\Launcher.exe";
    private const string LaunchArguments = "";
    /// <summary>
    /// Passed to LoadConfigFields at the start of StartDownload, before downloadUrl is read.
    /// </summary>
    private const string DownloadSettingsKey = "Tools";

    private const string VerifyingText = "Verifying Download !";
    private const string RetryingText = "Download incomplete, retrying...";
    private const string IncompleteText = "The download could not be completed.";
    private const string IncompleteCaption = "Download Failed";
    private const string IncompleteLogText = "Download incomplete.";
    private const string DownloadFailedLogText = "Download failed.";
    private const string NoInternetText = "No internet connection available.";
    private const string DownloadCancelledText = "Download cancelled.";
    private const string AlreadyRunningText = "A download is already in progress.";
    private const string AlreadyRunningCaption = "Download";
    private const string NewerVersionText = "A newer version is available.";
    private const string DownloadNewerText = "Do you want to download it?";
    private const string NewerVersionCaption = "Update";
    private const string UnavailableText = "The download server could not be reached.";
    private const string UnavailableHint = "Please try again later.";
    private const string UnavailableCaption = "Download Failed";
    private const string HelpPath = "https://downloads.example/help";

    /// <summary>
    /// Restored whenever a cancelled, failed or size-mismatched download resets the display.
    /// </summary>
    private const string BytesDefaultText = "0 MB / 0 MB";
    private const string SpeedDefaultText = "0 kb/s";
    private const string PercentDefaultText = "0%";
    /// <summary>
    /// Speed is shown in kilobytes per second and sizes in megabytes, both to two decimals; for
    /// example, 5,242,880 bytes shows as 5.00.
    /// </summary>
    private const string SpeedFormat = "{0} kb/s";
    private const string RateFormat = "0.00";
    private const string PercentSuffix = "%";
    private const string BytesFormat = "{0} MB / {1} MB";
    private const string SizeFormat = "0.00";

    /// <summary>
    /// When true, errors are logged to logText and launchButton is clicked instead of showing
    /// dialogs, and the newer-version prompt is skipped.
    /// </summary>
    private bool isBusy;
    private bool isPaused;
    /// <summary>
    /// Holds the last TotalBytesToReceive from the progress handler; the completion size check
    /// compares against it, and it keeps its previous value if no progress event fired.
    /// </summary>
    private long totalBytes;
    /// <summary>
    /// Non-null while a transfer is in flight, so StartDownload can reject a second start; the
    /// completion and catch paths set it back to null.
    /// </summary>
    private WebClient webClient;
    /// <summary>
    /// Counts retries after a size mismatch: a retry is taken while it is below 2, so 0→1→2 allows
    /// three attempts in total; it is reset to 0 when the download is given up.
    /// </summary>
    private int retryCount10;
    private Label bytesLabel2;
    private Label speedLabel2;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private Label statusLabel4;
    private Button startButton13;
    private Label messageLabel;
    private Button launchButton;
    /// <summary>
    /// Started just before the transfer, so its elapsed time is the divisor for the speed shown.
    /// </summary>
    private Stopwatch stopwatch;
    private string downloadUrl;
    private string logText;

    /// <summary>
    /// Completion handler that sorts the outcome into four cases: cancelled without internet,
    /// cancelled with internet, size mismatch, or success.
    /// </summary>
    private void OnWorkerCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clearing webClient first lets a later StartDownload through, whatever branch
            // follows.
            ResetStopwatch(stopwatch);
            webClient = null;

            // A cancellation while offline is reported as a lost connection; the partial archive
            // is removed and the display reset.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(NoInternetText, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), DownloadedFile)))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), DownloadedFile));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, BytesDefaultText);
                SetControlText(speedLabel2, SpeedDefaultText);
                SetControlText(percentLabel2, PercentDefaultText);
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetUi();
                }

                SetControlEnabled(startButton13, true);
                return;
            }

            // A cancellation while a connection is present is reported as a plain cancel and reset
            // in the same way.
            if (IsDownloadCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessageBox(DownloadCancelledText, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), DownloadedFile)))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), DownloadedFile));
                    }

                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, BytesDefaultText);
                    SetControlText(speedLabel2, SpeedDefaultText);
                    SetControlText(percentLabel2, PercentDefaultText);
                    SetControlText(messageLabel, "");
                    if (isBusy)
                    {
                        ResetUi();
                    }

                    SetControlEnabled(startButton13, true);
                }

                return;
            }

            // For example, if the server reported 50,000,000 bytes and 49,000,000 are on disk, the
            // download counts as incomplete.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), DownloadedFile))) != totalBytes)
            {
                if (retryCount10 < 2)
                {
                    retryCount10++;
                    // Removing the Tools folder sends the retried StartDownload down its
                    // folder-missing path, which creates the folder fresh without a version
                    // prompt.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), ToolsFolder)))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), ToolsFolder), true);
                    }

                    SetControlText(messageLabel, RetryingText);
                    // The start button is enabled only around the ClickButton call, then disabled
                    // again, leaving it unavailable while the retry runs.
                    SetControlEnabled(startButton13, true);
                    ClickButton(startButton13);
                    SetControlEnabled(startButton13, false);
                    return;
                }

                if (DirectoryExists(ConcatStrings(GetStartupPath(), ToolsFolder)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), ToolsFolder), true);
                }

                // Once retries are exhausted, interactive mode shows a dialog; busy mode logs the
                // failure and moves on through launchButton.
                if (!isBusy)
                {
                    ShowMessageBox(IncompleteText, IncompleteCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(startButton13, true);
                    SetControlText(messageLabel, "");
                    logText = ConcatThreeStrings(logText, IncompleteLogText, GetNewLine());
                    ClickButton(launchButton);
                }

                // Resetting the counter gives the next manual start a fresh set of retries.
                retryCount10 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, BytesDefaultText);
                SetControlText(speedLabel2, SpeedDefaultText);
                SetControlText(percentLabel2, PercentDefaultText);
                SetControlText(messageLabel, "");
                SetControlEnabled(startButton13, true);
                return;
            }

            if (!isBusy)
            {
                SetControlText(statusLabel4, VerifyingText);
            }

            // The size matched, so PackSubfoldersAfterExtract runs on a worker with
            // HandleUpdateCompleted as its completion; this handler returns right after starting
            // it.
            var _backgroundWorker = CreateWorker();
            AddDoWorkHandler(_backgroundWorker, HandlerCache.Instance.PackSubfoldersAfterExtract);
            AddRunWorkerCompletedHandler(_backgroundWorker, HandleUpdateCompleted);
            RunWorkerAsync(_backgroundWorker);
        }
        catch (Exception Exception)
        {
            // In busy mode an exception is logged and handed to launchButton without resetting the
            // display; otherwise it is shown and the display is reset.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton13, true);
                logText = ConcatThreeStrings(logText, IncompleteLogText, GetNewLine());
                ClickButton(launchButton);
                return;
            }

            ShowMessageBox(GetExceptionMessage(Exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            retryCount10 = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, BytesDefaultText);
            SetControlText(speedLabel2, SpeedDefaultText);
            SetControlText(percentLabel2, PercentDefaultText);
            SetControlText(messageLabel, "");
            SetControlEnabled(startButton13, true);
        }
    }

    /// <summary>
    /// Decides whether to download at all. An up-to-date Tools folder launches its launcher, a
    /// newer remote version clears the folder, and a missing folder or one without a version file
    /// is recreated empty. After that, the transfer starts.
    /// </summary>
    private void StartDownload()
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBox(AlreadyRunningText, AlreadyRunningCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // Disabled for the whole attempt; each exit path re-enables it.
            SetControlEnabled(startButton13, false);
            LoadConfigFields(DownloadSettingsKey);

            if (DirectoryExists(ConcatStrings(GetStartupPath(), ToolsFolder)))
            {
                if (FileExists(ConcatStrings(GetStartupPath(), VersionFile)))
                {
                    if (IsRemoteFileNewer(ConcatStrings(GetStartupPath(), VersionFile), downloadUrl))
                    {
                        if (!isBusy && !isPaused)
                        {
                            // Yes falls through to clearing the folder, No launches the existing
                            // tools, and Cancel or closing the dialog just re-enables the button.
                            DialogResult answer = ShowMessageBox(ConcatFourStrings(NewerVersionText, GetNewLine(), GetNewLine(), DownloadNewerText), NewerVersionCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (answer == DialogResult.No)
                            {
                                SetControlEnabled(startButton13, true);
                                LaunchFile(ConcatStrings(GetStartupPath(), LauncherFile), LaunchArguments);
                                return;
                            }

                            if (answer != DialogResult.Yes)
                            {
                                SetControlEnabled(startButton13, true);
                                return;
                            }

                            DeleteDirectory(ConcatStrings(GetStartupPath(), ToolsFolder), true);
                            CreateDirectory(ConcatStrings(GetStartupPath(), ToolsFolder));
                        }
                        else
                        {
                            // Busy or paused runs update without asking.
                            DeleteDirectory(ConcatStrings(GetStartupPath(), ToolsFolder), true);
                            CreateDirectory(ConcatStrings(GetStartupPath(), ToolsFolder));
                        }
                    }
                    else
                    {
                        // The local version is current, so the existing tools are used: through
                        // launchButton in busy mode, or by starting the launcher directly.
                        if (isBusy)
                        {
                            SetControlEnabled(startButton13, true);
                            ClickButton(launchButton);
                            return;
                        }

                        SetControlEnabled(startButton13, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), LauncherFile), LaunchArguments);
                        return;
                    }
                }
                else
                {
                    // A folder without a version file is treated as unusable and recreated empty.
                    DeleteDirectory(ConcatStrings(GetStartupPath(), ToolsFolder), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), ToolsFolder));
                }
            }
            else
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), ToolsFolder));
            }

            // A false result stops before any WebClient is created; interactive mode shows a
            // dialog carrying HelpPath, and busy mode logs the failure.
            if (!DownloadFile(downloadUrl))
            {
                if (!isBusy)
                {
                    ShowMessageBoxFull(ConcatFourStrings(UnavailableText, GetNewLine(), GetNewLine(), UnavailableHint), UnavailableCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, HelpPath);
                    SetControlEnabled(startButton13, true);
                    return;
                }

                SetControlEnabled(startButton13, true);
                logText = ConcatThreeStrings(logText, DownloadFailedLogText, GetNewLine());
                ClickButton(launchButton);
                return;
            }

            // Handlers are attached and the stopwatch started before StartFileDownload, so the
            // first progress event has a running clock to divide by.
            webClient = CreateWebClient();
            {
                AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted7);
                AddDownloadProgressHandler(webClient, OnDownloadProgressChanged6);
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), DownloadedFile));
            }
        }
        catch (Exception Exception)
        {
            // Clearing webClient keeps a later start from being rejected as already running.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(Exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(startButton13, true);
                logText = ConcatThreeStrings(logText, DownloadFailedLogText, GetNewLine());
                ClickButton(launchButton);
            }

            SetControlEnabled(startButton13, true);
        }
    }

    private void OnDownloadProgressChanged6(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received / 1024 / elapsed seconds; for example, 2,097,152 bytes after 4
        // seconds shows as 512.00 kb/s.
        speedLabel2.Text = string.Format(SpeedFormat, (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(RateFormat));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + PercentSuffix;
        bytesLabel2.Text = string.Format(BytesFormat, (e.BytesReceived / 1024d / 1024d).ToString(SizeFormat), (e.TotalBytesToReceive / 1024d / 1024d).ToString(SizeFormat));
        // Stored for the completion handler's size comparison.
        totalBytes = e.TotalBytesToReceive;
    }
}
