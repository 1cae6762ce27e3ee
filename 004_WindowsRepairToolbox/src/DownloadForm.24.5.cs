/*
 * Downloads a zip archive into Downloads\Temp under the startup folder, checks that it arrived
 * whole, and extracts it on a background worker. The start handler decides whether a download is
 * needed at all: it may reuse an existing target file or ask about an update. It then clears Temp
 * and starts an asynchronous WebClient download. The progress handler drives the labels and
 * records totalBytes, which the completion handler compares against the file on disk to choose
 * between cancel handling, a retry and extraction. When isBusy is set, errors are logged to
 * logText and a button is clicked instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Picks one of three outcomes in order: a cancelled download, a file whose size differs from
    /// the last reported total, or a complete file that goes on to extraction.
    /// </summary>
    private void OnDownloadCompleted30(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Resets the stopwatch so that the next download's speed figures start from zero
            // elapsed time.
            ResetStopwatch(stopwatch);
            webClient = null;

            if (IsCancelled(e))
            {
                // A cancellation with no connection is reported as a lost connection rather than a
                // user cancel.
                if (IsInternetAvailable())
                {
                    ShowMessageBox("Download has been canceled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    ShowMessageBox("No internet connection.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                // Removes the partial archive so that a later size check or extraction never sees
                // a truncated file.
                if (FileExists(JoinPaths(GetStartupPath(), "\\Downloads\\Temp\\download.zip")))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), "\\Downloads\\Temp\\download.zip"));
                }

                // Returns the progress display to its idle values.
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, "0.00 MB / 0.00 MB");
                SetControlText(speedLabel2, "0.00 KB/s");
                SetControlText(percentLabel2, "0%");
                SetControlText(messageLabel, "");

                if (isBusy)
                {
                    ResetStatusLabels();
                }

                SetControlEnabled(cancelButton9, true);
            }
            else if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), "\\Downloads\\Temp\\download.zip"))) != totalBytes)
            {
                // totalBytes holds the size from the last progress event, so a mismatch means the
                // file is truncated. Counter39 allows a retry at values 0 and 1: the first
                // mismatch leaves it at 1, the second at 2, and the third falls through to the
                // failure branch, which resets it.
                if (Counter39 < 2)
                {
                    Counter39++;

                    // Deletes the whole Temp folder recursively, including the partial archive.
                    if (DirectoryExists(JoinPaths(GetStartupPath(), "\\Downloads\\Temp")))
                    {
                        DeleteDirectory(JoinPaths(GetStartupPath(), "\\Downloads\\Temp"), true);
                    }

                    SetControlText(messageLabel, "Retrying download...");
                    // The button is enabled only so the click goes through, then disabled again
                    // while the retry runs.
                    SetControlEnabled(cancelButton9, true);
                    ClickButton(cancelButton9);
                    SetControlEnabled(cancelButton9, false);
                }
                else
                {
                    // In busy mode the failure is appended to logText and cancelButton12 is
                    // clicked, so no dialog interrupts the flow.
                    if (isBusy)
                    {
                        SetControlEnabled(cancelButton9, true);
                        SetControlText(messageLabel, "");
                        logText = JoinThreeStrings(logText, "Download incomplete.", GetNewLine());
                        ClickButton(cancelButton12);
                    }
                    else
                    {
                        ShowMessageBox("The downloaded file is incomplete.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    // Resets the retry count so the next download starts with a full set of
                    // retries.
                    Counter39 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel, "0.00 MB / 0.00 MB");
                    SetControlText(speedLabel2, "0.00 KB/s");
                    SetControlText(percentLabel2, "0%");
                    SetControlText(messageLabel, "");
                    SetControlEnabled(cancelButton9, true);
                }
            }
            else
            {
                if (!isBusy)
                {
                    SetControlText(statusLabel, "Extracting files...");
                }

                // Extraction runs off the UI thread, and OnVerifyCompleted2 handles its result.
                BackgroundWorker worker = CreateWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractEntriesRenamed));
                AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnVerifyCompleted2));
                StartWorker(worker);
            }
        }
        catch (Exception ex)
        {
            // Clears webClient on any exception so the download is no longer held as active.
            webClient = null;

            if (isBusy)
            {
                SetControlEnabled(cancelButton9, true);
                logText = JoinThreeStrings(logText, "Download failed.", GetNewLine());
                ClickButton(cancelButton12);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            SetControlEnabled(cancelButton9, true);
        }
    }

    /// <summary>
    /// Prepares and starts the download, or runs an existing copy when no download is needed.
    /// </summary>
    private void OnStartClicked5(object sender, EventArgs e)
    {
        DialogResult answer = default(DialogResult);

        try
        {
            // Refuses to start a second download while webClient is still set.
            if (HasWebClient())
            {
                ShowMessageBox("A download is already in progress.", "Download", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // cancelButton12 stays disabled while the start runs, and every exit path below
            // enables it again.
            SetControlEnabled(cancelButton12, false);
            LoadConfig("downloads.cfg");

            // On a first run both folders are created, and the existing-file checks are skipped.
            if (!DirectoryExists(JoinPaths(GetStartupPath(), "\\Downloads")))
            {
                EnsureDirectory(JoinPaths(GetStartupPath(), "\\Downloads"));
                EnsureDirectory(JoinPaths(GetStartupPath(), "\\Downloads\\Temp"));
            }
            else if (FileExists(JoinThreeStrings(GetStartupPath(), "\\Downloads\\", targetPath)))
            {
                // When the existing file is current, it is either launched directly or, in busy
                // mode, AboutActionButton14 is clicked instead.
                if (!NeedsUpdate(JoinThreeStrings(GetStartupPath(), "\\Downloads\\", targetPath), sourceUrl))
                {
                    SetControlEnabled(cancelButton12, true);

                    if (!isBusy)
                    {
                        RunProcess(JoinPaths(GetStartupPath(), "\\Downloads"), targetPath);
                    }
                    else
                    {
                        ClickButton(AboutActionButton14);
                    }
                    return;
                }

                if (!isBusy)
                {
                    // No runs the existing copy, while Cancel or any other answer except Yes
                    // aborts without downloading.
                    answer = ShowMessageBox(JoinFourStrings("A newer version is available.", GetNewLine(), GetNewLine(), "Do you want to download it?"), "Update", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(cancelButton12, true);
                        RunProcess(JoinPaths(GetStartupPath(), "\\Downloads"), targetPath);
                        return;
                    }

                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(cancelButton12, true);
                        return;
                    }
                }

                // Recreates an empty Temp folder so the new archive lands alone.
                DeleteDirectory(JoinPaths(GetStartupPath(), "\\Downloads\\Temp"), true);
                EnsureDirectory(JoinPaths(GetStartupPath(), "\\Downloads\\Temp"));
            }
            else
            {
                DeleteDirectory(JoinPaths(GetStartupPath(), "\\Downloads\\Temp"), true);
                EnsureDirectory(JoinPaths(GetStartupPath(), "\\Downloads\\Temp"));
            }

            // A false result aborts before any WebClient is created, so webClient stays unset.
            if (!DownloadFile(sourceUrl))
            {
                if (!isBusy)
                {
                    ShowMessageWithOptions(JoinFourStrings("The file could not be downloaded.", GetNewLine(), GetNewLine(), "Please check your internet connection."), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "help.chm");
                    SetControlEnabled(cancelButton12, true);
                    return;
                }

                SetControlEnabled(cancelButton12, true);
                logText = JoinThreeStrings(logText, "Download failed.", GetNewLine());
                ClickButton(AboutActionButton14);
                return;
            }

            // The stopwatch starts just before the request, so the speed shown by the progress
            // handler covers only this download.
            using (webClient = CreateWebClient())
            {
                AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(DownloadCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged27));
                StartStopwatch(stopwatch);
                DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), "\\Downloads\\Temp\\download.zip"));
            }
        }
        catch (Exception ex)
        {
            webClient = null;

            if (isBusy)
            {
                SetControlEnabled(cancelButton12, true);
                logText = JoinThreeStrings(logText, "Download failed.", GetNewLine());
                ClickButton(AboutActionButton14);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            SetControlEnabled(cancelButton12, true);
        }
    }

    /// <summary>
    /// Speed is total bytes received divided by seconds since the start, not an instantaneous rate.
    /// For example, 2,097,152 bytes after 4 seconds gives 2048 / 4 = 512.00 KB/s.
    /// </summary>
    private void OnDownloadProgressChanged27(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format("{0} KB/s", ((GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString("0.00")));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        // Sizes are shown in MB with two decimals, so 1,572,864 bytes appears as 1.50 MB.
        sizeLabel.Text = string.Format("{0} MB / {1} MB", ((e.BytesReceived / 1024d / 1024d).ToString("0.00")), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // The completion handler compares the file length on disk against this value.
        totalBytes = e.TotalBytesToReceive;
    }
}
