/*
 * Downloads a zipped tool into a WindowsUpdate folder under the startup path, or runs the copy
 * already there, and hands the finished zip to a background extraction step. RunDownload checks a
 * version scraped from the page at sourceUrl against the local targetPath file, then starts an
 * asynchronous download. OnDownloadProgress2 updates the progress controls and stores the expected
 * size in totalBytes. OnDownloadCompleted13 then checks the zip's size against that value, retries
 * at most twice, or starts extraction. They share webClient, stopwatch, totalBytes and retryCount.
 * When isBusy is set, dialogs are replaced by logText entries and a click on cancelButton11.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Refuses to start when HasWebClient reports a client, because webClient is the field every
    /// path below sets during a download and clears afterwards.
    /// </summary>
    private void RunDownload()
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBox("A download is already running", "Update Repair", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // The start button stays disabled on the successful async path and is re-enabled by
            // the completion handler; each early return and error path below re-enables it itself.
            SetControlEnabled(startButton7, false);
            LoadConfig("Update Repair");

            if (!DirectoryExists(JoinPaths(GetStartupPath(), @"\WindowsUpdate\")))
            {
                EnsureDirectory(JoinPaths(GetStartupPath(), @"\WindowsUpdate\"));
            }

            // With an existing tool file, the online version is compared only when the internet is
            // reachable; otherwise needsUpdate stays false and the local copy is used.
            if (FileExists(JoinThreeStrings(GetStartupPath(), @"\WindowsUpdate\", targetPath)))
            {
                bool needsUpdate = false;
                if (IsInternetAvailable())
                {
                    using (webClient = CreateWebClient())
                    {
                        string versionText = string.Empty;
                        versionText = DownloadText(webClient, sourceUrl);
                        // If VERSION_PATTERN does not match the downloaded text, needsUpdate stays
                        // false and the existing copy is treated as current.
                        Match versionMatch = MatchText(CreateRegex("VERSION_PATTERN"), versionText);
                        if (IsSuccess(versionMatch))
                        {
                            string latestVersion = ObjectToText(versionMatch);
                            needsUpdate = NeedsUpdate(JoinThreeStrings(GetStartupPath(), @"\WindowsUpdate\", targetPath), latestVersion);
                        }
                    }
                    webClient = null;
                }

                if (!needsUpdate)
                {
                    // In busy mode an up-to-date copy is not launched; the button is re-enabled
                    // and cancelButton11 is clicked instead.
                    if (isBusy)
                    {
                        SetControlEnabled(startButton7, true);
                        ClickButton(cancelButton11);
                    }
                    else
                    {
                        SetControlEnabled(startButton7, true);
                        RunProcess(JoinPaths(GetStartupPath(), @"\WindowsUpdate\"), targetPath);
                    }
                    return;
                }

                // Busy mode skips the prompt and wipes the folder so that the download below
                // starts from an empty directory.
                if (isBusy)
                {
                    DeleteDirectory(JoinPaths(GetStartupPath(), @"\WindowsUpdate\"), true);
                    EnsureDirectory(JoinPaths(GetStartupPath(), @"\WindowsUpdate\"));
                }
                else
                {
                    // No runs the existing copy, Cancel or closing the dialog just re-enables the
                    // button, and only Yes wipes the folder and falls through to the download.
                    DialogResult answer = ShowMessageBox(JoinFourStrings("A newer version is available.", GetNewLine(), GetNewLine(), "Download it now?"), "Update Repair", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(startButton7, true);
                        RunProcess(JoinPaths(GetStartupPath(), @"\WindowsUpdate\"), targetPath);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton7, true);
                        return;
                    }
                    DeleteDirectory(JoinPaths(GetStartupPath(), @"\WindowsUpdate\"), true);
                    EnsureDirectory(JoinPaths(GetStartupPath(), @"\WindowsUpdate\"));
                }
            }
            else
            {
                // The tool file is missing, so the folder is recreated empty before downloading.
                DeleteDirectory(JoinPaths(GetStartupPath(), @"\WindowsUpdate\"), true);
                EnsureDirectory(JoinPaths(GetStartupPath(), @"\WindowsUpdate\"));
            }

            // When DownloadFile reports false, control skips to the error reporting after this
            // block. When it reports true, the page is fetched again here to find the real
            // download link.
            if (DownloadFile(sourceUrl))
            {
                string pageText = string.Empty;
                using (webClient = CreateWebClient())
                {
                    pageText = DownloadText(webClient, sourceUrl);
                    Match linkMatch = MatchText(CreateRegex("DOWNLOAD_LINK_PATTERN"), pageText);
                    if (IsSuccess(linkMatch))
                    {
                        string downloadLink = ObjectToText(linkMatch);
                        // Both handlers are attached and the stopwatch started before the download
                        // begins, so the speed in the progress handler is measured from this
                        // point. The zip lands beside the WindowsUpdate folder, not inside it.
                        AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted13));
                        AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress2));
                        StartStopwatch(stopwatch);
                        DownloadFileAsyncTo(webClient, CreateUri(downloadLink), JoinPaths(GetStartupPath(), @"\WindowsUpdate.zip"));
                    }
                    else
                    {
                        // No download link was found, so the client field is cleared and the
                        // outcome reported the same way as an unreachable server.
                        webClient = null;
                        SetControlEnabled(startButton7, true);
                        if (isBusy)
                        {
                            logText = JoinThreeStrings(logText, "---> Update Repair Download Not Available", GetNewLine());
                            ClickButton(cancelButton11);
                        }
                        else
                        {
                            ShowMessageWithOptions(JoinFourStrings("The download server can't be reached.", GetNewLine(), GetNewLine(), "Please check the internet connection and try again."), "Update Repair", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "https://help.example/");
                        }
                    }
                }
                return;
            }

            if (isBusy)
            {
                SetControlEnabled(startButton7, true);
                logText = JoinThreeStrings(logText, "---> Update Repair Download Not Available", GetNewLine());
                ClickButton(cancelButton11);
            }
            else
            {
                ShowMessageWithOptions(JoinFourStrings("The download server can't be reached.", GetNewLine(), GetNewLine(), "Please check the internet connection and try again."), "Update Repair", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "https://help.example/");
                SetControlEnabled(startButton7, true);
            }
        }
        catch (System.Exception ex)
        {
            // Clears the shared client field before reporting, so the running check at the top
            // does not see a client left by the failed attempt.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                SetControlEnabled(startButton7, true);
            }
            else
            {
                SetControlEnabled(startButton7, true);
                logText = JoinThreeStrings(logText, "---> Update Repair Error", GetNewLine());
                ClickButton(cancelButton11);
            }
        }
    }

    /// <summary>
    /// Speed is bytes received / 1024 / elapsed seconds, e.g. 2,048,000 bytes after 4 s shows
    /// 500.00 KB/S; sizes divide by 1024 twice, so 5,242,880 bytes shows 5.00 MB.
    /// TotalBytesToReceive is kept in totalBytes for the size check when the download completes.
    /// </summary>
    private void OnDownloadProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format("Transfer Speed:  {0} KB/S", ((e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds)).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage + " %";
        sizeLabel.Text = String.Format("Bytes:  {0} MB/{1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        totalBytes = e.TotalBytesToReceive;

    }

    /// <summary>
    /// Runs once the asynchronous download ends, whether it finished or was cancelled.
    /// </summary>
    private void OnDownloadCompleted13(object sender, AsyncCompletedEventArgs e)
    {

        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            // A cancelled download is split by connectivity only to choose the message; both
            // branches delete the partial zip and reset the progress controls and button.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox("Can't Download System File Repair PLease Check Internet Connetion & Try Again", "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinPaths(GetStartupPath(), @"\WindowsUpdate.zip")))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), @"\WindowsUpdate.zip"));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, "Bytes:");
                SetControlText(speedLabel2, "Transfer Speed:");
                SetControlText(percentLabel2, "Progress:");
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(startButton7, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox("Update Repair Cancelled ", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinPaths(GetStartupPath(), @"\WindowsUpdate.zip")))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), @"\WindowsUpdate.zip"));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, "Bytes:");
                SetControlText(speedLabel2, "Transfer Speed:");
                SetControlText(percentLabel2, "Progress:");
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(startButton7, true);
            }

            // Cancelled downloads skip this block entirely. Otherwise the zip on disk must be
            // exactly totalBytes long, the size reported by the last progress event.
            if (!IsCancelled(e))
            {
                if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), @"\WindowsUpdate.zip"))) != totalBytes)
                {
                    // retryCount goes 0→1→2, so a size mismatch is retried at most twice and
                    // reported the third time. Deleting the WindowsUpdate folder makes the re-run
                    // take the missing-file branch and download again. Clicking the start button
                    // needs it enabled, so it is enabled for the click and disabled right after.
                    if (retryCount < 2)
                    {
                        retryCount++;
                        if (DirectoryExists(JoinPaths(GetStartupPath(), @"\WindowsUpdate\")))
                        {
                            DeleteDirectory(JoinPaths(GetStartupPath(), @"\WindowsUpdate\"), true);
                        }
                        SetControlText(messageLabel, "Retrying Download");
                        SetControlEnabled(startButton7, true);
                        ClickButton(startButton7);
                        SetControlEnabled(startButton7, false);
                    }
                    else if (!isBusy)
                    {
                        ShowMessageBox("Download Incomplete, Please Try Again", "Update Repair", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        // This branch sets retryCount back to 0 before clearing the progress
                        // display for a manual retry.
                        retryCount = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(sizeLabel, "Bytes:");
                        SetControlText(speedLabel2, "Transfer Speed:");
                        SetControlText(percentLabel2, "Progress:");
                        SetControlText(messageLabel, "");
                        SetControlEnabled(startButton7, true);
                    }
                    else
                    {
                        // In busy mode the incomplete download is written to logText instead of a
                        // dialog, and cancelButton11 is clicked.
                        SetControlEnabled(startButton7, true);
                        SetControlText(messageLabel, "");
                        logText = JoinThreeStrings(logText, "---> Update Repair Download Incomplete", GetNewLine());
                        ClickButton(cancelButton11);
                    }
                }
                else
                {
                    // Sizes match, so extraction runs on a BackgroundWorker. The work handler is
                    // created once and cached in HandlerCache.WorkHandler13, and OnCheckCompleted
                    // receives the result. The "Extracting" status is shown only outside busy
                    // mode.
                    if (!isBusy)
                    {
                        SetControlText(statusLabel, "Extracting");
                    }
                    BackgroundWorker worker = CreateWorker();
                    AddDoWorkHandler(worker, HandlerCache.WorkHandler13 ?? (HandlerCache.WorkHandler13 = new DoWorkEventHandler(HandlerCache.Instance.ExtractEntriesAlternate)));
                    AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCheckCompleted));
                    StartWorker(worker);
                }
            }

        }
        catch (System.Exception ex)
        {
            // Any exception in the completion handling clears the client field, then is shown in a
            // dialog or, in busy mode, logged before cancelButton11 is clicked.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                SetControlEnabled(startButton7, true);
            }
            else
            {
                SetControlEnabled(startButton7, true);
                logText = JoinThreeStrings(logText, "---> Update Repair Error", GetNewLine());
                ClickButton(cancelButton11);
            }
        }

    }
}
