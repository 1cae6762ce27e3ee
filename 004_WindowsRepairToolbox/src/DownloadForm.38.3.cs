/*
 * Runs a download-and-install flow on a Windows Forms dialog. The start handler decides whether a
 * file already in the Downloads folder can be used, asks the user when a newer version exists, or
 * clears the folder and starts an asynchronous WebClient download. The progress handler updates
 * the labels and records the expected size in totalBytes. The completion handler compares the file
 * with that size and retries up to twice; after that it deletes Downloads and reports the failure.
 * When isBusy is set, failures are written to logText and a button click is simulated instead of
 * showing a message box.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler: resets the progress display, handles a cancelled download, then runs the
    /// installer on a complete file or starts a retry.
    /// </summary>
    private void OnDownloadCompleted33(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            bool restart;
            do
            {
                restart = false;
                stopwatch.Reset();
                progressBar2.Value = 0;
                cancelButton13.Enabled = true;
                // A cancellation also covers a dropped connection. HasInternetConnection chooses
                // which message is shown, and the partial file is deleted either way.
                if (e.Cancelled)
                {
                    string partialFile = Application.StartupPath + "\\Downloads\\" + fileName;
                    if (!HasInternetConnection())
                    {
                        MessageBox.Show("The internet connection was lost.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        MessageBox.Show("The download was cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                    if (File.Exists(partialFile))
                    {
                        File.Delete(partialFile);
                    }
                    // ResetState is only called in isBusy mode; in the other mode the user just
                    // sees the message.
                    if (isBusy)
                    {
                        ResetState();
                    }
                }
                bytesLabel.Text = "0.00 MB / 0.00 MB";
                speedLabel3.Text = "0 KB/s";
                percentLabel2.Text = "0%";
                messageLabel.Text = "";
                // The labels are cleared before this return, so a cancelled download leaves the
                // same zeroed display as a finished one.
                if (e.Cancelled)
                {
                    return;
                }
                string downloadedFile = Application.StartupPath + "\\Downloads\\" + fileName;
                // The file is complete only if its length equals the totalBytes recorded by the
                // progress handler, for example 10,485,760 on disk against 10,485,760 expected. A
                // missing file makes FileInfo.Length throw, and the outer catch handles it.
                if (new FileInfo(downloadedFile).Length == totalBytes)
                {
                    cancelButton13.Enabled = true;
                    if (isBusy)
                    {
                        actionButton10.PerformClick();
                    }
                    else
                    {
                        RunInstaller(Path.Combine(Application.StartupPath, "Downloads"), fileName);
                    }
                    return;
                }
                // Two retries are allowed: retryCount7 goes from 0 to 1, then from 1 to 2, and the
                // third incomplete result falls through to the failure path below.
                if (retryCount7 < 2)
                {
                    retryCount7++;
                    if (Directory.Exists(Path.Combine(Application.StartupPath, "Cache")))
                    {
                        // The Cache folder is removed recursively before retrying, so the next
                        // attempt starts without it.
                        Directory.Delete(Path.Combine(Application.StartupPath, "Cache"), true);
                    }
                    messageLabel.Text = "Retrying download...";
                    cancelButton13.Enabled = true;
                    // The button is enabled just for this click because PerformClick does nothing
                    // on a disabled button. It is disabled again afterwards, so the user cannot
                    // click it while the retry runs.
                    cancelButton13.PerformClick();
                    cancelButton13.Enabled = false;
                    return;
                }
            } while (restart);

            // After the last retry, the whole Downloads folder and any partial file in it are
            // deleted.
            string downloadFolder = Path.Combine(Application.StartupPath, "Downloads");
            if (Directory.Exists(downloadFolder))
            {
                Directory.Delete(downloadFolder, true);
            }
            if (!isBusy)
            {
                MessageBox.Show("The download failed. Please try again later.", "Download", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                cancelButton13.Enabled = true;
                messageLabel.Text = "";
                logText = logText + "Download failed." + Environment.NewLine;
                actionButton10.PerformClick();
            }
            // Resetting the counter gives the next download a fresh two retries.
            retryCount7 = 0;
            progressBar2.Value = 0;
            cancelButton13.Enabled = true;
            bytesLabel.Text = "0.00 MB / 0.00 MB";
            speedLabel3.Text = "0 KB/s";
            percentLabel2.Text = "0%";
            messageLabel.Text = "";
        }
        catch (Exception ex)
        {
            // Any exception during completion goes down the same failure path, with the exception
            // message shown in place of the fixed text.
            webClient = null;
            if (!isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                cancelButton13.Enabled = true;
                logText = logText + "Download failed." + Environment.NewLine;
                actionButton10.PerformClick();
            }
            retryCount7 = 0;
            progressBar2.Value = 0;
            cancelButton13.Enabled = true;
            bytesLabel.Text = "0.00 MB / 0.00 MB";
            speedLabel3.Text = "0 KB/s";
            percentLabel2.Text = "0%";
            messageLabel.Text = "";
        }
    }

    /// <summary>
    /// Start handler: refuses to start while a download is running, then checks the existing
    /// Downloads content before starting a new transfer.
    /// </summary>
    private void OnStartClick6(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                MessageBox.Show("A download is already in progress.", "Download", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            UpdateElapsedTimer();
            // In isBusy mode with resumePending set, this click only resets state and clears the
            // flag, so the next click does the download.
            if (isBusy && resumePending)
            {
                try
                {
                    ResetState();
                    resumePending = false;
                    return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            ReadVersionInfo("version.ini");
            // An "offline" source in isBusy mode skips downloading and moves straight on with
            // startButton7.
            if (isBusy && sourceUrl == "offline")
            {
                startButton7.PerformClick();
                return;
            }
            actionButton10.Enabled = false;
            LoadConfig("version.ini");

            string downloadFolder = Path.Combine(Application.StartupPath, "Downloads");
            string downloadedFile = Application.StartupPath + "\\Downloads\\" + fileName;
            if (Directory.Exists(downloadFolder))
            {
                if (File.Exists(downloadedFile))
                {
                    // If IsDownloadNeeded says the existing file is current, the installer runs
                    // from the x64 or x86 subfolder chosen by the OS bitness.
                    if (!IsDownloadNeeded(downloadedFile, downloadUrl2))
                    {
                        if (isBusy)
                        {
                            actionButton10.Enabled = true;
                            startButton7.PerformClick();
                            return;
                        }
                        if (Environment.Is64BitOperatingSystem)
                        {
                            actionButton10.Enabled = true;
                            RunInstaller(Path.Combine(Application.StartupPath, "Downloads\\x64"), fileName);
                            return;
                        }
                        actionButton10.Enabled = true;
                        RunInstaller(Path.Combine(Application.StartupPath, "Downloads\\x86"), fileName);
                        return;
                    }
                    // In isBusy or isPaused mode there is no prompt: the folder is wiped and
                    // recreated, and the download goes ahead.
                    if (isBusy || isPaused)
                    {
                        Directory.Delete(downloadFolder, true);
                        Directory.CreateDirectory(downloadFolder);
                    }
                    else
                    {
                        // Yes wipes the folder and downloads again, No runs the installer from the
                        // existing file, and Cancel or closing the dialog returns without doing
                        // anything.
                        DialogResult answer = MessageBox.Show("A newer version is available." + Environment.NewLine + Environment.NewLine + "Download it now? Choose No to use the existing file.", "Update", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            if (!Environment.Is64BitOperatingSystem)
                            {
                                actionButton10.Enabled = true;
                                RunInstaller(Path.Combine(Application.StartupPath, "Downloads\\x86"), fileName);
                                return;
                            }
                            actionButton10.Enabled = true;
                            RunInstaller(Path.Combine(Application.StartupPath, "Downloads\\x64"), fileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            actionButton10.Enabled = true;
                            return;
                        }
                        Directory.Delete(downloadFolder, true);
                        Directory.CreateDirectory(downloadFolder);
                    }
                }
                else
                {
                    // A Downloads folder without the expected file is recreated empty.
                    Directory.Delete(downloadFolder, true);
                    Directory.CreateDirectory(downloadFolder);
                }
            }
            else
            {
                Directory.CreateDirectory(downloadFolder);
            }

            // TryDownloadData checks that the server can be reached before any file transfer
            // starts; on failure the user is sent to a manual download, or isBusy mode logs a
            // skip.
            if (!TryDownloadData(downloadUrl2))
            {
                if (!isBusy)
                {
                    MessageBox.Show("The download server could not be reached." + Environment.NewLine + Environment.NewLine + "Please download the file manually.", "Download error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "https://download.example/");
                    actionButton10.Enabled = true;
                    return;
                }
                actionButton10.Enabled = true;
                logText = logText + "Download skipped." + Environment.NewLine;
                startButton7.PerformClick();
                return;
            }

            using (webClient = new WebClient())
            {
                // Both handlers are attached before DownloadFileAsync is called, so no progress or
                // completion event is missed.
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted34);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged34);
                // The stopwatch starts right before the transfer, and the speed shown by the
                // progress handler is measured from this moment.
                stopwatch.Start();
                // The file is written to download.tmp inside Downloads.
                webClient.DownloadFileAsync(new Uri(downloadUrl2), Path.Combine(Application.StartupPath, "Downloads\\download.tmp"));
            }
        }
        catch (Exception ex)
        {
            // In isBusy mode the error is logged and the flow moves on via startButton7; otherwise
            // the exception message is shown. Both paths re-enable actionButton10.
            webClient = null;
            if (isBusy)
            {
                actionButton10.Enabled = true;
                logText = logText + "Download failed." + Environment.NewLine;
                startButton7.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            actionButton10.Enabled = true;
        }
    }

    private void OnDownloadProgressChanged34(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is the average since the start, not the current rate: 2,048,000 bytes after 4
        // seconds gives 2048000 / 1024 / 4 = 500 KB/s.
        speedLabel3.Text = string.Format("{0} KB/s", (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString("0"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        // Sizes are shown in binary megabytes with two decimals, so 5,242,880 bytes displays as
        // 5.00 MB.
        bytesLabel.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // This value is kept for the completion handler's length check and is updated on every
        // progress event.
        totalBytes = e.TotalBytesToReceive;
    }
}
