/*
 * Downloads a file into the Tools\Network folder under the startup path and shows its progress on
 * the form. The click handler refuses to start a second download while a client is held, offers to
 * run or re-fetch an existing copy, then starts an asynchronous download. The progress and
 * completion handlers then update the labels and progress bar. On completion the file's length is
 * compared with the total from the last progress event: a match hands extraction to a background
 * worker, and a mismatch deletes the folder and clicks closeButton2 again, at most twice. While
 * isBusy is set, failures are appended to logText and cancelButton6 is clicked instead of showing
 * a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

/// <summary>
/// The Form that allows users to download a program from the internet
/// </summary>
public partial class DownloadForm : Form
{
    /// <summary>
    /// Starts a download, unless one is in progress or the user chooses to run or keep the existing
    /// tool. closeButton2 is disabled while work is pending and re-enabled on every path that ends
    /// without starting a download.
    /// </summary>
    private void HandleDownloadClick2(object sender, EventArgs e)
    {
        DialogResult result;
        try
        {
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton("A download is already in progress.", "Download in progress", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(closeButton2, false);
            LoadConfigXml("DLM");

            // If the folder and targetPath both exist, the user is asked what to do. If the folder
            // is missing, it is created, and the download goes ahead without asking.
            if (DirectoryExists(ConcatText(GetStartupPath(), @"\Tools\Network")))
            {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), @"\Tools\Network\", targetPath)))
                {
                    result = ShowMessageWithDefaultButton("Do you want to fix corrupted tools?", "Fix corrupted tools?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                    // Run the tool that is already there
                    if (result == DialogResult.No)
                    {
                        SetControlEnabled(closeButton2, true);
                        LaunchProcess(ConcatText(GetStartupPath(), @"\Tools\Network\"), targetPath);
                        return;
                    }

                    // Cancel, or closing the dialog, lands here and leaves the existing files
                    // untouched.
                    if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(closeButton2, true);
                        return;
                    }

                    // Delete the old files to force the download again
                    DeleteDirectory(ConcatText(GetStartupPath(), @"\Tools\Network"), true);
                    CreateDirectory(ConcatText(GetStartupPath(), @"\Tools\Network"));
                }
            }
            else
            {
                CreateDirectory(ConcatText(GetStartupPath(), @"\Tools\Network"));
            }

            // The download starts only when DownloadFile(sourceUrl) returns true; otherwise the
            // code falls through to the no-connection handling below.
            if (DownloadFile(sourceUrl))
            {
                WebClient client = CreateWebClient();
                // The client is kept in webClient so that OnDownloadCompleted36 can clear it
                // later.
                webClient = client;
                using (client)
                {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted36));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged30));
                    // The stopwatch is started just before the download so that the speed in
                    // OnDownloadProgressChanged30 is measured from this moment.
                    StartStopwatch(stopwatch);
                    DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), @"\Tools\Network\", fileName));
                }
                return;
            }

            // In busy mode the failure is logged and cancelButton6 is clicked, so no dialog blocks
            // the run; otherwise the user sees an explanatory message.
            if (isBusy)
            {
                SetControlEnabled(closeButton2, true);
                logText = ConcatThreeStrings(logText, "No Internet Connection", GetNewLine());
                ClickButton(cancelButton6);
                return;
            }

            ShowMessageWithOptions(ConcatFourStrings("Must be connected to the internet to download some tools.", GetNewLine(), GetNewLine(), "If you are connected to the internet while using this message, it might be blocked."), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "");
            SetControlEnabled(closeButton2, true);
        }
        catch (Exception ex)
        {
            // The stored client reference is dropped so that the failed attempt doesn't count as a
            // running download.
            webClient = null;

            if (isBusy)
            {
                SetControlEnabled(closeButton2, true);
                logText = ConcatThreeStrings(logText, "No Internet Connection", GetNewLine());
                ClickButton(cancelButton6);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }

            SetControlEnabled(closeButton2, true);
        }
    }

    /// <summary>
    /// Average speed is total bytes received divided by elapsed seconds, for example 2,048,000
    /// bytes after 4 seconds gives 2000 KB / 4 = "500.00 KB/s". Sizes are shown in MB, so 5,242,880
    /// bytes reads as "5.00".
    /// </summary>
    private void OnDownloadProgressChanged30(object sender, DownloadProgressChangedEventArgs e)
    {
        // Calculate download speed and output it to speedLabel.
        speedLabel2.Text = string.Format("{0} KB/s", (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString("0.00"));

        // Update the progressbar percentage.
        progressBar2.Value = e.ProgressPercentage;

        // Show the percentage on our label.
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";

        // Update the label with how much data have been downloaded so far and the total size of the file we are currently downloading
        bytesLabel2.Text = string.Format("{0} MB/s of {1} MB/s",
            (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));

        // This total is kept so that OnDownloadCompleted36 can check that the saved file is
        // complete.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Handles the end of a download, whether it finished, was cancelled or failed, then clears the
    /// file and resets the progress display.
    /// </summary>
    private void OnDownloadCompleted36(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;

            if (!IsCancelled(e))
            {
                // The whole file arrived, so extract it
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), @"\Tools\Network\", fileName))) == totalBytes)
                {
                    SetControlText(statusLabel, "File Download Finished");
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractEntries));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractCompleted));
                    RunWorkerAsync(worker);
                    return;
                }

                // ProgressValue counts retries here: values 0 and 1 allow another attempt, so the
                // third mismatch is reported as a failure.
                if (ProgressValue < 2)
                {
                    ProgressValue++;

                    if (DirectoryExists(ConcatText(GetStartupPath(), @"\Tools\Network")))
                    {
                        DeleteDirectory(ConcatText(GetStartupPath(), @"\Tools\Network"), true);
                    }

                    SetControlText(messageLabel, "Retrying File Download");
                    // closeButton2 is enabled only for the ClickButton call and then disabled
                    // again, so the user can't click it while the retry runs.
                    SetControlEnabled(closeButton2, true);
                    ClickButton(closeButton2);
                    SetControlEnabled(closeButton2, false);
                    return;
                }

                if (isBusy)
                {
                    SetControlEnabled(closeButton2, true);
                    logText = ConcatThreeStrings(logText, "Download failed", GetNewLine());
                    ClickButton(cancelButton6);
                }
                else
                {
                    ShowMessageWithDefaultButton("It looks like your download has failed.", "Download failed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    // The retry counter is reset only in this non-busy branch.
                    ProgressValue = 0;
                }
            }
            else if (IsInternetAvailable())
            {
                ShowMessage("Download cancelled.");
            }
            else
            {
                ShowMessage("Download stopped: no internet connection.");
            }

            // Remove what was left of the download and reset the form
            if (FileExists(ConcatThreeStrings(GetStartupPath(), @"\Tools\Network\", fileName)))
            {
                DeleteFile(ConcatThreeStrings(GetStartupPath(), @"\Tools\Network\", fileName));
            }

            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, "0.00 MB/s of 0.00 MB/s");
            SetControlText(speedLabel2, "0.00 KB/s");
            SetControlText(percentLabel2, "0%");
            SetControlText(messageLabel, "");

            // ResetRecordingState runs only in busy mode, after the display has been reset.
            if (isBusy)
            {
                ResetRecordingState();
            }

            SetControlEnabled(closeButton2, true);
        }
        catch (Exception ex)
        {
            // This mirrors the click handler's catch block, but the log entry reads "Download
            // failed".
            webClient = null;

            if (isBusy)
            {
                SetControlEnabled(closeButton2, true);
                logText = ConcatThreeStrings(logText, "Download failed", GetNewLine());
                ClickButton(cancelButton6);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }

            SetControlEnabled(closeButton2, true);
        }
    }
}
