/*
 * Downloads a package into a Download folder beside the executable, shows live progress, checks
 * the result and passes it on for extraction. StartDownload7 works out whether the file already on
 * disk can be run as it is, must be replaced after asking the user, or needs the folder rebuilt.
 * It then starts an asynchronous WebClient download to Download.zip. OnDownloadProgressChanged40
 * updates the labels and stores the expected size in totalBytes, which OnDownloadCompleted41
 * compares with the file on disk before extracting on a BackgroundWorker. The shared isBusy flag
 * turns most failure paths from message boxes into a logText entry and a cancelButton click.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    #region Download_Start
    private void StartDownload7(object sender, EventArgs e)
    {
        DialogResult answer;
        try
        {
            // [Exit Condition] Only one download at a time
            if (IsDownloading())
            {
                MessageBox.Show("A download is already running.", "Download", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            UpdateElapsedTimer();

            // When isBusy and resumePending are both set, this call only resets state and ends.
            // The flag is cleared only if ResetState succeeds; if it throws, the error is shown
            // and the start sequence carries on.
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

            ReadVersionInfo("Settings.xml");

            // With isBusy set and the source URL equal to this fixed address, nothing is
            // downloaded and control goes to cancelButton instead.
            if (isBusy && sourceUrl == "https://download.example/")
            {
                cancelButton.PerformClick();
                return;
            }

            // [WinForm] Temporarily disable the start button so that only one download is started
            cancelButton17.Enabled = false;
            // Settings.xml is read a second time here, after the start button is already disabled,
            // so every return below must re-enable cancelButton17.
            LoadConfig("Settings.xml");

            // [Crash Check] Make sure the download directory exists and holds a usable file
            if (!Directory.Exists(Application.StartupPath + "\\Download"))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\Download");
            }
            else if (!File.Exists(Application.StartupPath + "\\Download\\" + fileName))
            {
                // The folder exists but the expected file is missing, so the whole folder is wiped
                // and recreated before a fresh download.
                Directory.Delete(Application.StartupPath + "\\Download", true);
                Directory.CreateDirectory(Application.StartupPath + "\\Download");
            }
            else if (IsDownloadNeeded(Application.StartupPath + "\\Download\\" + fileName, downloadUrl2))
            {
                // When isBusy or isPaused is set, the user is not asked. The stale folder is
                // simply replaced.
                if (isBusy || isPaused)
                {
                    Directory.Delete(Application.StartupPath + "\\Download", true);
                    Directory.CreateDirectory(Application.StartupPath + "\\Download");
                }
                else
                {
                    answer = MessageBox.Show("A newer version is available." + Environment.NewLine + Environment.NewLine + "Yes downloads it again, No runs the existing version.", "Update", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                    // No skips the download and runs the file already on disk.
                    if (answer == DialogResult.No)
                    {
                        cancelButton17.Enabled = true;
                        RunInstaller(Application.StartupPath + "\\Download\\", fileName);
                        return;
                    }

                    // Cancel, or closing the dialog, re-enables the button and stops without
                    // touching the folder.
                    if (answer != DialogResult.Yes)
                    {
                        cancelButton17.Enabled = true;
                        return;
                    }

                    // Only Yes reaches this point, so the old copy is removed and the download
                    // falls through below.
                    Directory.Delete(Application.StartupPath + "\\Download", true);
                    Directory.CreateDirectory(Application.StartupPath + "\\Download");
                }
            }
            else
            {
                // The existing file needs no update. It is run directly, or in busy mode the run
                // is passed to cancelButton instead.
                cancelButton17.Enabled = true;
                if (isBusy)
                {
                    cancelButton.PerformClick();
                    return;
                }

                RunInstaller(Application.StartupPath + "\\Download\\", fileName);
                return;
            }

            if (!TryDownloadData(downloadUrl2))
            {
                if (isBusy)
                {
                    cancelButton17.Enabled = true;
                    logText += "Download failed." + Environment.NewLine;
                    cancelButton.PerformClick();
                    return;
                }

                // The last two arguments add a Help button that points to the support address.
                MessageBox.Show("The download data could not be retrieved." + Environment.NewLine + Environment.NewLine + "Please check your internet connection.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "https://support.example/");
                cancelButton17.Enabled = true;
                return;
            }

            // [Webclient] Start the asynchronous download
            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted41);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged40);
                stopwatch.Start();
                // The file is always saved as Download.zip, whatever fileName holds. The
                // completion handler checks and deletes that same path.
                webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + "\\Download\\Download.zip");
            }
        }
        catch (Exception ex)
        {
            // Any exception while preparing or starting clears the client reference and re-enables
            // the start button. In busy mode it also logs the failure.
            webClient = null;
            if (isBusy)
            {
                cancelButton17.Enabled = true;
                logText += "Download could not be started." + Environment.NewLine;
                cancelButton.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            cancelButton17.Enabled = true;
        }
    }
    #endregion

    #region Download_Progress
    /// <summary>
    /// Each call recomputes the values from the running totals. For example, 2,097,152 bytes after
    /// 4 seconds shows 512.00 KB/s and 2.00 MB.
    /// </summary>
    private void OnDownloadProgressChanged40(object sender, DownloadProgressChangedEventArgs e) // does the event handler for the progress bar downloading file (does the % work + the download size in MB)
    {
        speedLabel3.Text = string.Format("{0} KB/s", (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        bytesLabel.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // This stores the server-reported size so the completion handler can detect a truncated
        // file.
        totalBytes = e.TotalBytesToReceive;
    }
    #endregion

    #region Download_Complete
    private void OnDownloadCompleted41(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // [Calc] Stop Stopwatch
            stopwatch.Stop();
            webClient = null;

            // A cancelled download is split by connectivity. The two branches differ only in their
            // message; both delete the partial zip and reset the progress labels.
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show("The download was interrupted because there is no internet connection.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + "\\Download\\Download.zip"))
                {
                    File.Delete(Application.StartupPath + "\\Download\\Download.zip");
                }

                // [WinForm] Reset label and values
                progressBar2.Value = 0;
                bytesLabel.Text = "0.00 MB / 0.00 MB";
                speedLabel3.Text = "0.00 KB/s";
                percentLabel2.Text = "0%";
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetState();
                }

                cancelButton17.Enabled = true;
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                MessageBox.Show("The download was canceled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + "\\Download\\Download.zip"))
                {
                    File.Delete(Application.StartupPath + "\\Download\\Download.zip");
                }

                // [WinForm] Reset label and values
                progressBar2.Value = 0;
                bytesLabel.Text = "0.00 MB / 0.00 MB";
                speedLabel3.Text = "0.00 KB/s";
                percentLabel2.Text = "0%";
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetState();
                }

                cancelButton17.Enabled = true;
            }
            else if (!e.Cancelled)
            {
                // A size mismatch means the download is incomplete. For example, if 10 MB was
                // expected and 9.5 MB arrived, it is retried or reported as failed.
                if (new FileInfo(Application.StartupPath + "\\Download\\Download.zip").Length != totalBytes)
                {
                    // fontSize is incremented on each retry, so 0 and 1 allow two retries. A third
                    // mismatch, at 2, falls through to failure.
                    if (fontSize < 2)
                    {
                        // [Webclient] Download from server again
                        fontSize++;
                        if (Directory.Exists(Application.StartupPath + "\\Download"))
                        {
                            Directory.Delete(Application.StartupPath + "\\Download", true);
                        }

                        messageLabel.Text = "Retrying download...";
                        // PerformClick only raises Click on a button that can be selected, so the
                        // button is enabled just long enough to click it, then disabled again.
                        cancelButton17.Enabled = true;
                        cancelButton17.PerformClick();
                        cancelButton17.Enabled = false;
                        return;
                    }

                    // Once the retries are used up, the folder is removed so no partial file
                    // remains for a later run.
                    if (Directory.Exists(Application.StartupPath + "\\Download"))
                    {
                        Directory.Delete(Application.StartupPath + "\\Download", true);
                    }

                    if (isBusy)
                    {
                        cancelButton17.Enabled = true;
                        messageLabel.Text = "";
                        logText += "Download failed." + Environment.NewLine;
                        cancelButton.PerformClick();
                        return;
                    }

                    MessageBox.Show("The download failed. Please try again later.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    // Resetting the counter gives a later manual attempt its two retries again.
                    fontSize = 0;

                    // [WinForm] Reset label and values
                    progressBar2.Value = 0;
                    bytesLabel.Text = "0.00 MB / 0.00 MB";
                    speedLabel3.Text = "0.00 KB/s";
                    percentLabel2.Text = "0%";
                    messageLabel.Text = "";
                    cancelButton17.Enabled = true;
                    return;
                }

                // In busy mode the status label is left unchanged during extraction.
                if (!isBusy)
                {
                    statusLabel2.Text = "Extracting...";
                }

                // Extraction runs off the UI thread. ExtractPackage does the work and azx handles
                // completion.
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += DelegateCache.FileFilters.ExtractPackage;
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(azx);
                worker.RunWorkerAsync();
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the size check or from setting up the worker end up here. Outside
            // busy mode, the labels and retry counter are reset.
            webClient = null;
            if (isBusy)
            {
                cancelButton17.Enabled = true;
                logText += "Download could not be completed." + Environment.NewLine;
                cancelButton.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                fontSize = 0;

                // [WinForm] Reset label and values
                progressBar2.Value = 0;
                bytesLabel.Text = "0.00 MB / 0.00 MB";
                speedLabel3.Text = "0.00 KB/s";
                percentLabel2.Text = "0%";
                messageLabel.Text = "";
                cancelButton17.Enabled = true;
            }
        }
    }
    #endregion
}
