/*
 * Downloads an archive into the application folder and reacts to how the download ends. The update
 * button click checks for a running download, reads version info, checks that the server is
 * reachable and whether the file is current, then starts an asynchronous WebClient download to
 * download.zip. The progress handler shows speed, size and percent, and stores the expected size
 * in totalBytes. The completion handler compares the saved file's length with totalBytes and then
 * extracts, retries or reports an error. When isBusy is set, failures are appended to logText and
 * a cancel button is clicked instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for the asynchronous download; it stops the stopwatch and clears
    /// webClient first so that a retry or a later click starts from a stopped timer and no client.
    /// </summary>
    private void OnDownloadCompleted12(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            stopwatch.Stop();
            webClient = null;
            // On cancellation both branches delete any partial download.zip and reset the progress
            // UI; they differ only in the message and labels chosen by whether a connection is
            // present.
            if (e.Cancelled)
            {
                if (!HasInternetConnection())
                {
                    MessageBox.Show("No internet connection. The download was cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Path.Combine(Application.StartupPath, "download.zip")))
                    {
                        File.Delete(Path.Combine(Application.StartupPath, "download.zip"));
                    }
                    progressBar2.Value = 0;
                    bytesLabel.Text = "Download Cancelled";
                    speedLabel3.Text = "Download Error";
                    percentLabel2.Text = "Check your internet connection";
                    messageLabel.Text = "";
                    if (isBusy)
                    {
                        ResetState();
                    }
                    startButton6.Enabled = true;
                }
                else if (HasInternetConnection())
                {
                    MessageBox.Show("The download was cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Path.Combine(Application.StartupPath, "download.zip")))
                    {
                        File.Delete(Path.Combine(Application.StartupPath, "download.zip"));
                    }
                    progressBar2.Value = 0;
                    bytesLabel.Text = "Download Cancelled";
                    speedLabel3.Text = "Cancelled";
                    percentLabel2.Text = "Please report this problem";
                    messageLabel.Text = "";
                    if (isBusy)
                    {
                        ResetState();
                    }
                    startButton6.Enabled = true;
                }
                return;
            }

            // A complete download is detected only by the file length matching totalBytes, which
            // the progress handler sets from TotalBytesToReceive; extraction then runs on a
            // BackgroundWorker, and OnSetupCompleted continues when it finishes.
            if (new FileInfo(Path.Combine(Application.StartupPath, "download.zip")).Length == totalBytes)
            {
                if (!isBusy)
                {
                    statusLabel2.Text = "Extracting files...";
                }
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += DelegateCache.FileFilters.AddDirectoriesToArchive;
                worker.RunWorkerCompleted += OnSetupCompleted;
                worker.RunWorkerAsync();
                return;
            }

            // retryCount goes 0 to 1 and 1 to 2 on mismatches, so two retries are allowed; on the
            // third mismatch the code falls through to the error path and resets retryCount to 0
            // for the next attempt.
            if (retryCount < 2)
            {
                retryCount++;
                if (Directory.Exists(Path.Combine(Application.StartupPath, "download")))
                {
                    Directory.Delete(Path.Combine(Application.StartupPath, "download"), true);
                }
                messageLabel.Text = "Retrying download...";
                // PerformClick does nothing on a disabled button, so the start button is enabled
                // just long enough to trigger the click and then disabled again.
                startButton6.Enabled = true;
                startButton6.PerformClick();
                startButton6.Enabled = false;
                return;
            }

            // The partially extracted download folder is removed before the error is reported, so
            // stale files are not left behind.
            if (Directory.Exists(Path.Combine(Application.StartupPath, "download")))
            {
                Directory.Delete(Path.Combine(Application.StartupPath, "download"), true);
            }
            if (!isBusy)
            {
                MessageBox.Show("There was a problem downloading this file. You don't appear to have access to this file, or it has been removed from our servers.\r\n\r\nTry again at a different time. If problem persists ask for help in our Discord server.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                startButton6.Enabled = true;
                messageLabel.Text = "";
                logText = string.Concat(logText, "Download failed", Environment.NewLine);
                cancelButton9.PerformClick();
            }
            retryCount = 0;
            progressBar2.Value = 0;
            bytesLabel.Text = "Error";
            speedLabel3.Text = "Download Error";
            percentLabel2.Text = "Please report this problem";
            messageLabel.Text = "";
            startButton6.Enabled = true;
        }
        catch (Exception ex)
        {
            // Any exception clears the client and resets the retry count and labels; in busy mode
            // it logs the failure and clicks the cancel button instead of showing the message.
            webClient = null;
            if (!isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount = 0;
                progressBar2.Value = 0;
                bytesLabel.Text = "Error";
                speedLabel3.Text = "Error";
                percentLabel2.Text = "Please report this problem";
                messageLabel.Text = "";
                startButton6.Enabled = true;
            }
            else
            {
                startButton6.Enabled = true;
                messageLabel.Text = "";
                percentLabel2.Text = "Please report this problem";
                progressBar2.Value = 0;
                bytesLabel.Text = "Error";
                logText = string.Concat(logText, "Download failed", Environment.NewLine);
                cancelButton9.PerformClick();
            }
        }
    }

    /// <summary>
    /// Starts or skips a download, depending on whether another download is active, whether the
    /// server answers and whether the local file is already current.
    /// </summary>
    private void OnUpdateButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                MessageBox.Show("Please wait until current download is complete", "Download in progress", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            UpdateElapsedTimer();
            // When busy and a resume is pending, this click only resets state and clears the flag,
            // without starting a download.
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

            ReadVersionInfo("version.txt");
            // If the server is unreachable, busy mode logs the failure and clicks the other cancel
            // button instead of showing the connection dialog.
            if (!TryDownloadData(downloadUrl2))
            {
                if (isBusy)
                {
                    cancelButton9.Enabled = true;
                    logText = string.Concat(logText, "Could not reach the download server", Environment.NewLine);
                    cancelButton20.PerformClick();
                    return;
                }
                MessageBox.Show(string.Concat("The download server could not be reached.", Environment.NewLine, Environment.NewLine, "Check your internet connection and try again."), "Connection error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, "Connection error");
                return;
            }

            // This block runs only when no download is needed and the file already exists in the
            // download folder.
            if (!IsDownloadNeeded(string.Concat(Application.StartupPath, "\\", fileName), downloadUrl2)
                && File.Exists(string.Concat(Application.StartupPath, "\\download\\", fileName)))
            {
                // In busy mode no dialog is shown and result stays No, so the existing file is
                // reinstalled without asking; Cancel returns with nothing done.
                DialogResult result = DialogResult.No;
                if (!isBusy)
                {
                    result = MessageBox.Show(string.Concat("You already have the most current version of this file.", Environment.NewLine, Environment.NewLine, "Download it again?"), "File Update", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                }
                if (result != DialogResult.Yes)
                {
                    if (result != DialogResult.No)
                    {
                        return;
                    }

                    // The configuration decides the target folder: the value "setup" installs into
                    // a setup folder, and any other value recreates the download folder before the
                    // installer runs.
                    LoadConfig("config.ini");
                    if (sourceUrl == "setup")
                    {
                        if (Directory.Exists(Path.Combine(Application.StartupPath, "download")))
                        {
                            Directory.Delete(Path.Combine(Application.StartupPath, "download"), true);
                        }
                        Directory.CreateDirectory(Path.Combine(Application.StartupPath, "setup"));
                        cancelButton9.Enabled = true;
                        RunInstaller(Path.Combine(Application.StartupPath, "setup"), fileName);
                    }
                    else
                    {
                        if (Directory.Exists(Path.Combine(Application.StartupPath, "download")))
                        {
                            Directory.Delete(Path.Combine(Application.StartupPath, "download"), true);
                        }
                        Directory.CreateDirectory(Path.Combine(Application.StartupPath, "download"));
                        cancelButton9.Enabled = true;
                        RunInstaller(Path.Combine(Application.StartupPath, "download"), fileName);
                    }
                    if (isBusy)
                    {
                        cancelButton20.PerformClick();
                    }
                    return;
                }

                // Choosing Yes creates the tools folder and then deletes it recursively; creating
                // it first means the delete does not throw when the folder is missing, and the
                // flow then continues to a fresh download.
                Directory.CreateDirectory(Path.Combine(Application.StartupPath, "tools"));
                Directory.Delete(Path.Combine(Application.StartupPath, "tools"), true);
            }

            if (isPaused)
            {
                return;
            }

            // The cancel button is disabled while the download runs; the error paths below enable
            // it again.
            cancelButton9.Enabled = false;
            using (webClient = new WebClient())
            {
                // Completion is routed to OnDownloadCompleted13, and the stopwatch is restarted
                // just before the transfer so speed is measured from this start.
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted13);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged9);
                stopwatch.Restart();
                webClient.DownloadFileAsync(new Uri(downloadUrl2), Path.Combine(Application.StartupPath, "download.zip"));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                cancelButton9.Enabled = true;
                logText = string.Concat(logText, "Download failed", Environment.NewLine);
                cancelButton20.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            cancelButton9.Enabled = true;
        }
    }

    /// <summary>
    /// Computes speed as received kilobytes divided by elapsed seconds. For example, 2,097,152
    /// bytes after 4 seconds is 2048 KB / 4 = "512.00 kb/s" and "2.00 MB". It also copies the
    /// expected total into totalBytes for the completion check.
    /// </summary>
    private void OnDownloadProgressChanged9(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel3.Text = string.Format("{0} kb/s", (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        bytesLabel.Text = string.Format("Downloading... {0} MB out of {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        totalBytes = e.TotalBytesToReceive;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        progressBar2.Value = e.ProgressPercentage;
    }
}
