/*
 * Runs a hotfix download for the form. OnActionClick checks the local folders, compares the local
 * file's size with the remote one and may ask a Yes/No/Cancel question, then reuses the existing
 * file, stops, or starts an asynchronous WebClient download into the startup folder.
 * OnProgressChanged updates the labels and progress bar and stores the expected size in
 * totalBytes. OnDownloadCompleted10 compares that size with the file on disk and treats the result
 * as a cancellation, a success, a retry (at most two) or a final failure. When isBusy2 is set,
 * failures append a rollback marker to logText and click a button instead of showing dialogs.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net;
using System.ComponentModel;

#pragma warning disable CS0414, CS1570, CS1573, CS1584, CS1591, CS1712

public partial class DownloadForm : Form
{
    /// <summary>
    /// When true, failures are reported without a dialog: a rollback marker is appended to logText
    /// and closeButton3 or cancelButton8 is clicked.
    /// </summary>
    bool isBusy2;
    bool isPaused;
    /// <summary>
    /// Last TotalBytesToReceive reported by OnProgressChanged; it stays at its earlier value if no
    /// progress event arrived.
    /// </summary>
    long totalBytes;
    WebClient webClient;
    public static string installPath;
    /// <summary>
    /// Number of automatic retries already made; OnDownloadCompleted10 allows two and resets it to
    /// 0 after a final failure.
    /// </summary>
    int retryCount13;
    bool isInstallPending;
    private Button cancelButton24;
    private Label statusLabel;
    private Label speedLabel;
    private Label percentLabel;
    private ProgressBar progressBar;
    private Label messageLabel;
    private Button closeButton3;
    private Button cancelButton8;
    /// <summary>
    /// Started just before the download begins and reset on completion; its elapsed time is the
    /// divisor for the speed label.
    /// </summary>
    Stopwatch stopwatch;
    string downloadUrl;
    string fileName;
    /// <summary>
    /// Accumulates a rollback marker plus a newline each time a failure is handled while isBusy2 is
    /// set.
    /// </summary>
    string logText;
    private void OnDownloadCompleted10(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;

            // Cleanup happens before the outcome is checked, so the stopwatch, progress bar and
            // button are reset on every path, including cancellation.
            ResetStopwatch(stopwatch);
            SetProgressBarValue(progressBar, 0);
            SetControlEnabled(cancelButton24, true);

            // Both cancellation branches delete the same two files and call ResetInterface when
            // busy; they differ only in the message shown.
            if (IsAsyncCancelled(e) && !CanReachInternet())
            {
                ShowMessage(@"You can fix the following error by running the hotfix again",
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);

                if (FileExists(ConcatStrings(GetStartupPath(), @"WHFBMA")))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), @"WHFBMA"));
                }
                if (FileExists(ConcatStrings(GetStartupPath(), @"RUN_HOTFIX")))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), @"RUN_HOTFIX"));
                }
                if (isBusy2)
                {
                    ResetInterface();
                }
            }
            else if (IsAsyncCancelled(e) && CanReachInternet())
            {
                ShowMessage(@"The download has been cancelled.",
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk,
                    MessageBoxDefaultButton.Button1);

                if (FileExists(ConcatStrings(GetStartupPath(), @"WHFBMA")))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), @"WHFBMA"));
                }
                if (FileExists(ConcatStrings(GetStartupPath(), @"RUN_HOTFIX")))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), @"RUN_HOTFIX"));
                }
                if (isBusy2)
                {
                    ResetInterface();
                }
            }

            SetControlText(statusLabel, @"0MB of 0MB");
            SetControlText(speedLabel, @"0MB/s");
            SetControlText(percentLabel, @"0%");
            SetControlText(messageLabel, "");

            // A cancelled download stops here, after the labels are cleared, so it never reaches
            // the size check or the retry logic.
            if (IsAsyncCancelled(e))
            {
                return;
            }

            // Success means the file on disk is exactly the size last reported by
            // OnProgressChanged; a truncated file, such as 3,000,000 bytes on disk against a
            // reported 5,000,000, falls through to the retry path.
            if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), @"WHFBMA"))) == totalBytes)
            {
                SetControlEnabled(cancelButton24, true);
                if (!isBusy2)
                {
                    LaunchExecutable(ConcatStrings(GetStartupPath(), @"DOWNLOAD_HOTFIX"), @"HOTFIX_VERSION_NUMBER");
                }
                else
                {
                    ClickButton(closeButton3);
                }
                return;
            }

            // With the counter starting at 0, it passes this check at 0 and at 1, so there are at
            // most two retries; on the third failure the counter is 2 and the final-failure path
            // runs.
            if (retryCount13 < 2)
            {
                retryCount13++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), @"DOWNLOAD_HOTFIX")))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), @"DOWNLOAD_HOTFIX"), true);
                }
                SetControlText(messageLabel, @"Internet connection is available.");
                SetControlEnabled(cancelButton24, true);
                // The retry is started by clicking cancelButton24, which is enabled just before
                // the click and disabled right after.
                ClickButton(cancelButton24);
                SetControlEnabled(cancelButton24, false);
                return;
            }

            // All retries are used up, so the partial download and the RUN_HOTFIX file are removed
            // before the failure is reported.
            if (FileExists(ConcatStrings(GetStartupPath(), @"WHFBMA")))
            {
                DeleteFile(ConcatStrings(GetStartupPath(), @"WHFBMA"));
            }
            if (FileExists(ConcatStrings(GetStartupPath(), @"RUN_HOTFIX")))
            {
                DeleteFile(ConcatStrings(GetStartupPath(), @"RUN_HOTFIX"));
            }

            if (isBusy2)
            {
                SetControlEnabled(cancelButton24, true);
                SetControlText(messageLabel, "");
                logText = ConcatThreeStrings(logText, @"WHFBMA_ROLLBACK", GetNewLine());
                ClickButton(closeButton3);
            }
            else
            {
                ShowMessage(@"The update could not be downloaded" + Environment.NewLine +
                        @"because of a problem with your internet connection." + Environment.NewLine + Environment.NewLine +
                        @"1. Check if your internet connection is working" + Environment.NewLine +
                        @"2. Retry the update",
                    @"Problem checking for update",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }

            // Resets the retry counter so the next user-started download gets two retries again.
            retryCount13 = 0;
            SetProgressBarValue(progressBar, 0);
            SetControlEnabled(cancelButton24, true);
            SetControlText(statusLabel, @"0MB of 0MB");
            SetControlText(speedLabel, @"0MB/s");
            SetControlText(percentLabel, @"0%");
            SetControlText(messageLabel, "");
        }
        catch (Exception ex)
        {
            // The catch block drops the client reference and, when busy, reports the error through
            // the rollback marker and closeButton3 instead of a dialog.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(cancelButton24, true);
                logText = ConcatThreeStrings(logText, @"WHFBMA_ROLLBACK", GetNewLine());
                ClickButton(closeButton3);
                return;
            }

            ShowMessage(GetExceptionMessage(ex),
                "",
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);

            SetProgressBarValue(progressBar, 0);
            retryCount13 = 0;
            SetControlEnabled(cancelButton24, true);

            SetControlText(statusLabel, @"0MB of 0MB");
            SetControlText(speedLabel, @"0MB/s");
            // The percent label shows the failure text here, where the other paths reset it to 0%.
            SetControlText(percentLabel, @"DOWNLOAD FAILED");
            SetControlText(messageLabel, "");
        }
    }
    private void OnActionClick(object sender, EventArgs e)
    {
        WebClient client = default;
        try
        {
            // When IsClientActive returns true, a no-network warning is shown and nothing else
            // runs.
            if (IsClientActive())
            {
                ShowMessage(@"There is currently no internet connection detected and download action cannot be performed.",
                    @"No network detected",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
                return;
            }
            PrepareDownload();

            // If an install is pending while busy, this click only resets the interface and clears
            // the flag. If that reset throws, the error is shown and the normal download flow
            // continues.
            if (isBusy2 && isInstallPending)
            {
                try
                {
                    ResetInterface();
                    isInstallPending = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessage(GetExceptionMessage(ex),
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1);
                }
            }

            LoadGlobalSetting(@"temps");

            // If busy and installPath matches this exact string, cancelButton8 is clicked instead
            // of downloading.
            if (isBusy2 && StringsEqual(installPath, @"WRT-Suite output rules set evaluated true - Build 10 (20.11.25)"))
            {
                ClickButton(cancelButton8);
                return;
            }

            // closeButton3 stays disabled during the checks below; every early return and error
            // path enables it again.
            SetControlEnabled(closeButton3, false);
            LoadSettingsFromXml(
                @"You are in the middle of a prerelease build of the repair toolbox.1Download newest release and continue?");

            // Picks one of these: create the folder if it is missing; recreate it if the expected
            // local file is absent; reuse the local file if the remote one is not larger; recreate
            // it without asking when busy or paused; otherwise ask the user.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), @"HOTFIX_VERSION_NUMBER")))
            {
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), @"HOTFIX_VERSION_NUMBER"));
            }
            else if (!FileExists(ConcatThreeStrings(GetStartupPath(), @"update_server_ip_0", fileName)))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), @"DOWNLOAD_HOTFIX"), true);
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), @"HOTFIX_VERSION_NUMBER"));
            }
            else if (!IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), @"update_server_ip_0", fileName), downloadUrl))
            {
                SetControlEnabled(closeButton3, true);
                if (isBusy2)
                {
                    ClickButton(cancelButton8);
                }
                else
                {
                    LaunchExecutable(ConcatStrings(GetStartupPath(), @"RUN_HOTFIX"), fileName);
                }
                return;
            }
            else if (isBusy2 || isPaused)
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), @"DOWNLOAD_HOTFIX"), true);
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), @"HOTFIX_VERSION_NUMBER"));
            }
            else
            {
                DialogResult result =
                    ShowMessage(ConcatFourStrings(@"An update is available.",
                                GetNewLine(),
                                GetNewLine(),
                                @"Would you like to update to version 1?"),
                        @"Update available",
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);

                // No runs the existing local file, and Cancel or a closed dialog only re-enables
                // closeButton3. Only Yes clears and recreates the folder and goes on to download.
                if (result == DialogResult.No)
                {
                    SetControlEnabled(closeButton3, true);
                    LaunchExecutable(ConcatStrings(GetStartupPath(), @"RUN_HOTFIX"), fileName);
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(closeButton3, true);
                    return;
                }

                DeleteDirectory(ConcatStrings(GetStartupPath(), @"DOWNLOAD_HOTFIX"), true);
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), @"HOTFIX_VERSION_NUMBER"));
            }

            // If TryDownloadFile fails, no WebClient is created. When busy, the rollback marker is
            // written and cancelButton8 is clicked; otherwise a message with HELP_FILE is shown.
            if (!TryDownloadFile(downloadUrl))
            {
                if (isBusy2)
                {
                    SetControlEnabled(closeButton3, true);
                    logText = ConcatThreeStrings(logText, @"WHFBMA_ROLLBACK", GetNewLine());
                    ClickButton(cancelButton8);
                }
                else
                {
                    ShowMessageWithOptions(ConcatFourStrings(@"There is a newer release of the repair toolbox available",
                                GetNewLine(),
                                GetNewLine(),
                                @"continue?"),
                        @"Problem checking for update",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1,
                        0,
                        @"HELP_FILE");
                    SetControlEnabled(closeButton3, true);
                }
                return;
            }

            // The client is stored in the field and in a local variable; the local copy is the one
            // the finally block checks.
            webClient = client = CreateWebClient();

            try
            {
                // The completion and progress handlers are attached before the download starts, so
                // the first progress event is received.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted11));
                AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(OnProgressChanged));

                // The stopwatch starts right before the asynchronous download begins, so the speed
                // shown covers only transfer time.
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), @"WHFBMA"));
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
            // Any error in the flow above clears the client reference and re-enables closeButton3,
            // whether or not a dialog was shown.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(closeButton3, true);
                logText = ConcatThreeStrings(logText, @"WHFBMA_ROLLBACK", GetNewLine());
                ClickButton(cancelButton8);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex),
                     "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(closeButton3, true);
        }
    }
    void OnProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        // Average speed is total bytes received divided by elapsed seconds: 5,242,880 bytes after
        // 2 seconds is 5 MB / 2, shown as 2.50MB.
        speedLabel.Text = string.Format(@"{0}MB", (GetBytesReceived(e) / 1024d / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(@"0.00"));
        progressBar.Value = e.ProgressPercentage;

        percentLabel.Text = e.ProgressPercentage + @"%";
        // Sizes are shown with one decimal place in MB: 1,572,864 bytes received of 10,485,760
        // shows "1.5MB of 10.0MB".
        statusLabel.Text = string.Format(@"{0}MB of {1}MB", (e.BytesReceived / 1024d / 1024d).ToString(@"0.0"),
                                (e.TotalBytesToReceive / 1024d / 1024d).ToString(@"0.0"));
        // Stores the expected size so that OnDownloadCompleted10 can compare the file on disk
        // against it.
        totalBytes = e.TotalBytesToReceive;
    }
}
