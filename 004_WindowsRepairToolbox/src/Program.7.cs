/*
 * Downloads a tool archive into the application folder, checks it and hands it to extraction,
 * showing progress on the form. StartButton_Click compares the version on the download page with
 * an installed executable and clears the Tool folder. It then finds the first .zip link on that
 * page and starts an asynchronous download to Tool.zip, with Client_DownloadProgressChanged
 * reporting progress. Client_DownloadProgressChanged also records the expected size in totalBytes,
 * which Client_DownloadFileCompleted compares with the file on disk to choose between extracting,
 * retrying up to twice and giving up. When isBusy is set, failures go to logText and are passed on
 * by clicking a cancel button instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs after an asynchronous download ends and decides from the result what to do with
    /// Tool.zip. It stops the timer and clears webClient before anything else, so every path below
    /// leaves no client stored in the field.
    /// </summary>
    private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(downloadTimer);
            webClient = null;
            // A cancelled download is told apart from a lost connection by checking the internet
            // afterwards. In both cases the partial Tool.zip is removed and the progress controls
            // are reset to zero.
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBox("The download was interrupted. Please check the internet connection.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), @"\Tool.zip")))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), @"\Tool.zip"));
                    }
                }
                else
                {
                    ShowMessageBox("The download was cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), @"\Tool.zip")))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), @"\Tool.zip"));
                    }
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, "0 MB / 0 MB");
                SetControlText(speedLabel2, "0 kb/s");
                SetControlText(percentLabel2, "0%");
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ShowIdleState();
                }
                SetControlEnabled(NotifyMuteButton, true);
                return;
            }

            // The file on disk must match totalBytes exactly, which is the size last reported by
            // Client_DownloadProgressChanged. For example, a 5,242,880 byte file against a
            // totalBytes of 5,242,880 goes on to extraction, while 5,000,000 bytes does not.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), @"\Tool.zip"))) == totalBytes)
            {
                if (!isBusy)
                {
                    SetControlText(statusLabel2, "Extracting...");
                }
                // Extraction runs on a BackgroundWorker so the form stays responsive, and
                // OnValidateCompleted takes over when it finishes.
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, HandlerCache.Instance.ExtractOverwriteEntries);
                AddRunWorkerCompletedHandler(worker, OnValidateCompleted);
                StartWorker(worker);
                return;
            }

            // A size mismatch is retried at most twice: retryCount6 goes from 0 to 1 to 2, and the
            // third mismatch falls through to the failure handling below. Each retry removes the
            // Tool folder and restarts by clicking NotifyMuteButton, which is enabled only around
            // the click and then left disabled.
            if (retryCount6 < 2)
            {
                retryCount6++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), @"\Tool")))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), @"\Tool"), true);
                }
                SetControlText(messageLabel, "Retrying download...");
                SetControlEnabled(NotifyMuteButton, true);
                ClickButton(NotifyMuteButton);
                SetControlEnabled(NotifyMuteButton, false);
                return;
            }

            if (DirectoryExists(ConcatStrings(GetStartupPath(), @"\Tool")))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), @"\Tool"), true);
            }
            // In busy mode the failure is logged and passed on through cancelButton13 with no
            // dialog.
            if (isBusy)
            {
                SetControlEnabled(NotifyMuteButton, true);
                SetControlText(messageLabel, "");
                logText = JoinThree(logText, "Download failed.", GetNewLine());
                ClickButton(cancelButton13);
                return;
            }
            // Interactive mode reports the incomplete file, then resets the retry counter and
            // progress display ready for a fresh attempt.
            ShowMessageBox("The downloaded file is incomplete.", "Download error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            retryCount6 = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(statusLabel, "0 MB / 0 MB");
            SetControlText(speedLabel2, "0 kb/s");
            SetControlText(percentLabel2, "0%");
            SetControlText(messageLabel, "");
            SetControlEnabled(NotifyMuteButton, true);
        }
        catch (Exception ex)
        {
            // Any exception resets the same state as a final failure. In busy mode it is also
            // logged and passed on through cancelButton13.
            webClient = null;
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            retryCount6 = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(statusLabel, "0 MB / 0 MB");
            SetControlText(speedLabel2, "0 kb/s");
            SetControlText(percentLabel2, "0%");
            SetControlText(messageLabel, "");
            SetControlEnabled(NotifyMuteButton, true);
            if (isBusy)
            {
                logText = JoinThree(logText, "Download failed.", GetNewLine());
                ClickButton(cancelButton13);
            }
        }
    }

    /// <summary>
    /// Starts or updates the tool. A non-empty messageLabel is taken as a sign that other work is
    /// in progress, and only an interactive user is asked whether to go on. Choosing Cancel
    /// re-enables cancelButton13.
    /// </summary>
    private void StartButton_Click(object sender, EventArgs e)
    {
        if (StringNotEquals(GetControlText(messageLabel), "") && !isBusy)
        {
            if (ShowMessageBox("Another operation is still running. Do you want to continue?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
            {
                SetControlEnabled(cancelButton13, true);
                return;
            }
        }
        try
        {
            if (HasWebClient())
            {
                ShowMessageBox("A download is already in progress.", "Please wait", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            PollSensorsIfDue();
            // In busy mode a pending retry only returns the form to its idle state and clears the
            // flag, so this click downloads nothing.
            if (isBusy && isRetryPending)
            {
                try
                {
                    ShowIdleState();
                    isRetryPending = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            ReadServerConfig("Download");
            // In busy mode, an empty installPath after reading the server configuration ends the
            // step through cancelButton4.
            if (isBusy && StringEquals(installPath, ""))
            {
                ClickButton(cancelButton4);
                return;
            }
            // cancelButton13 stays disabled while this method works. Every early return after this
            // point, and the catch block, re-enable it, while a successfully started download
            // leaves it disabled.
            SetControlEnabled(cancelButton13, false);
            LoadConfiguration("Settings");
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), @"\Tool")))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), @"\Tool"));
            }

            // updateNeeded stays false when the executable exists but the version cannot be
            // checked, either offline or with no version on the page. In that case the installed
            // copy is launched as it is.
            bool updateNeeded = false;
            if (FileExists(JoinThree(GetStartupPath(), @"\Tool\", fileName2)))
            {
                if (IsInternetAvailable())
                {
                    using (WebClient versionClient = webClient = CreateWebClient())
                    {
                        string versionPage = string.Empty;
                        versionPage = DownloadText(webClient, downloadUrl2);
                        // The pattern needs at least one dot and takes the first match on the
                        // page. So "Version 2.4.1 released" yields "2.4.1", while a bare "24" is
                        // ignored.
                        Match versionMatch = MatchRegex(CreateRegex(@"\d+(\.\d+)+"), versionPage);
                        if (IsGroupSuccess(versionMatch))
                        {
                            string remoteVersion = ObjectToText(versionMatch);
                            updateNeeded = IsDownloadNeeded(JoinThree(GetStartupPath(), @"\Tool\", fileName2), remoteVersion);
                        }
                    }
                    webClient = null;
                }

                // When the tool is up to date, busy mode moves on through cancelButton4; otherwise
                // the installed executable is launched from the Tool folder.
                if (!updateNeeded)
                {
                    SetControlEnabled(cancelButton13, true);
                    if (isBusy)
                    {
                        ClickButton(cancelButton4);
                        return;
                    }
                    LaunchProcess(ConcatStrings(GetStartupPath(), @"\Tool"), fileName2);
                    return;
                }

                // Busy or paused runs update without asking. Otherwise Yes clears the folder and
                // downloads, No launches the old copy, and Cancel or closing the dialog does
                // nothing more.
                if (isBusy || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), @"\Tool"), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), @"\Tool"));
                }
                else
                {
                    DialogResult answer = ShowMessageBox(ConcatFour("A new version of this tool is available.", GetNewLine(), GetNewLine(), "Do you want to download it now?"), "Update", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(cancelButton13, true);
                        LaunchProcess(ConcatStrings(GetStartupPath(), @"\Tool"), fileName2);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(cancelButton13, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), @"\Tool"), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), @"\Tool"));
                }
            }
            else
            {
                // With no executable yet, the Tool folder is recreated empty before the first
                // download.
                DeleteDirectory(ConcatStrings(GetStartupPath(), @"\Tool"), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), @"\Tool"));
            }

            // TryDownloadFile is called with the page URL before the page is read. A false result
            // ends here, with a log entry in busy mode or an error dialog otherwise.
            if (!TryDownloadFile(downloadUrl2))
            {
                if (isBusy)
                {
                    SetControlEnabled(cancelButton13, true);
                    logText = JoinThree(logText, "Download failed.", GetNewLine());
                    ClickButton(cancelButton4);
                    return;
                }
                ShowMessageBoxFull(ConcatFour("The download server could not be reached.", GetNewLine(), GetNewLine(), "Please try again later."), "Download error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "https://download.example/");
                SetControlEnabled(cancelButton13, true);
                return;
            }

            string downloadPage = string.Empty;
            using (WebClient downloadClient = webClient = CreateWebClient())
            {
                downloadPage = DownloadText(webClient, downloadUrl2);
                // The archive link is the first http or https address on the page that ends in
                // .zip and contains no whitespace or quote. Finding none is treated as an error
                // and handled by the catch below.
                Match linkMatch = MatchRegex(CreateRegex(@"https?://[^\s""]+\.zip"), downloadPage);
                if (IsGroupSuccess(linkMatch))
                {
                    string link = ObjectToText(linkMatch);
                    AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted15);
                    AddDownloadProgressHandler(webClient, Client_DownloadProgressChanged);
                    StartStopwatch(downloadTimer);
                    // The download runs asynchronously to Tool.zip in the startup folder. The
                    // stopwatch starts just before it, so speed readings measure from the start of
                    // the transfer. The webClient field keeps this client after the method
                    // returns.
                    StartFileDownload(webClient, CreateUri(link), ConcatStrings(GetStartupPath(), @"\Tool.zip"));
                }
                else
                {
                    throw new InvalidOperationException("No download link was found.");
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(cancelButton13, true);
                logText = JoinThree(logText, "Download failed.", GetNewLine());
                ClickButton(cancelButton4);
                return;
            }
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(cancelButton13, true);
        }
    }

    /// <summary>
    /// Updates the progress controls on each report. Speed is total bytes received divided by the
    /// stopwatch's elapsed seconds, so 2,097,152 bytes after 4 s gives 2048 / 4 = 512.00 kb/s.
    /// Sizes are shown in MB, so 5,242,880 bytes shows as 5.00 MB.
    /// </summary>
    private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format("{0} kb/s", (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        statusLabel.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // Storing the expected size here is what lets Client_DownloadFileCompleted check the
        // finished file length against it.
        totalBytes = e.TotalBytesToReceive;
    }
}
