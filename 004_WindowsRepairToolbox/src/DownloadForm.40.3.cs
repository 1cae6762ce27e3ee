/*
 * Downloads a file whose link is scraped from a page's text, shows its progress, checks its size
 * and then runs the installer, retrying on failure. StartDownload5 picks a folder if none is set
 * and checks that the server answers. It then reads the page at downloadUrl2 and starts an
 * asynchronous download to savePath\fileName. The progress handler updates the labels and records
 * totalBytes. The completion handler compares the saved file's length with totalBytes. All three
 * share savePath, webClient, stopwatch, retryCount8 and totalBytes. A retry is started by clicking
 * browseButton from code, with savePath still set.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using File = System.IO.File;


//DOWNLOADER
public partial class DownloadForm : System.Windows.Forms.Form
{
    /// <summary>
    /// An empty savePath means no folder has been chosen yet. A retry keeps savePath set, so the
    /// folder dialog is skipped on later attempts.
    /// </summary>
    void StartDownload5()
    {
        try
        {

            browseButton.Enabled = false;

            if (savePath == "")
            {
                DialogResult result = folderBrowser.ShowDialog();
                if (result == DialogResult.OK)
                {
                    savePath = folderBrowser.SelectedPath;
                }
                else if (result == DialogResult.Cancel)
                {
                    // Cancelling the dialog restores the button and clears the labels, and no
                    // download starts.
                    browseButton.Enabled = true;
                    bytesLabel.Text = "";
                    speedLabel3.Text = "";
                    percentLabel2.Text = "";
                    messageLabel.Text = "";
                    return;
                }
            }

            LoadConfig("download");

            if (!TryDownloadData(downloadUrl2))
            {
                MessageBox.Show("The download server could not be reached." + Environment.NewLine + Environment.NewLine + "Please check your internet connection and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "https://downloads.example/help");
                browseButton.Enabled = true;
                // Resetting savePath makes the next attempt ask for a folder again.
                savePath = "";
                return;
            }

            string name = string.Empty;
            using (webClient = new WebClient())
            {
                name = webClient.DownloadString(downloadUrl2);
                // The lookbehind needs a '/' right before the name, and the lazy part stops at the
                // first dot followed by a listed extension. For example, text containing
                // "/files/tool.v2.zip" yields "tool.v2.zip". Only the first match in the page is
                // used.
                Match match = new Regex("(?<=/)[^/]+?[.](7z|zip|rar|exe|torrent|7Z|ZIP|RAR|EXE|TORRENT)").Match(name);


                if (match.Success)
                {
                    string fileUrl = match.Value;
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted35);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged36);
                    stopwatch.Reset();
                    stopwatch.Start();
                    // The matched name is resolved against downloadUrl2 and replaces its last path
                    // segment, so a page at /dl/page with a match of "tool.zip" gives
                    // /dl/tool.zip. The file is written under fileName, not under the matched
                    // name.
                    webClient.DownloadFileAsync(new Uri(new Uri(downloadUrl2), fileUrl), savePath + "\\" + fileName);
                }
                else
                {
                    MessageBox.Show("No download link was found. Please try again later.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    browseButton.Enabled = true;
                    savePath = "";
                }

            }
        }
        catch (Exception ex)
        {
            webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

            browseButton.Enabled = true;
            savePath = "";

        }

    }
    private void OnDownloadProgressChanged36(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is the average since the stopwatch started, not the current rate. For example,
        // 2,048,000 bytes after 4 seconds gives 2,048,000/1024/4 = 500.00 kB/s.
        speedLabel3.Text = string.Format("Download speed: ({0} kB/s)", (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        bytesLabel.Text = string.Format("{0}MB of {1}MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // The completion handler checks the file size against this value.
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted35(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            stopwatch.Stop();
            progressBar2.Value = 0;
            browseButton.Enabled = true;

            // A cancelled transfer with no connection shows a message and then goes straight to
            // the retry logic below. A cancel while still connected is treated as the user's
            // choice: the partial file is deleted and the method returns at the e.Cancelled check.
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show("The connection was lost during the download.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                if (e.Cancelled && HasInternetConnection())
                {
                    MessageBox.Show("The user cancelled the download.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (File.Exists(savePath + "\\" + fileName))
                    {
                        File.Delete(savePath + "\\" + fileName);
                    }
                    savePath = "";
                }

                bytesLabel.Text = "";
                speedLabel3.Text = "";
                percentLabel2.Text = "";
                messageLabel.Text = "";

                if (e.Cancelled)
                {
                    return;
                }

                // A file whose length matches the reported total counts as success and clears the
                // retry count. A mismatch falls through to the retry logic.
                if (new FileInfo(savePath + "\\" + fileName).Length == totalBytes)
                {
                    downloadFinished = true;
                    retryCount8 = 0;
                    browseButton.Enabled = true;
                    RunInstaller(savePath, fileName);
                    savePath = "";
                    return;
                }
            }

            // With a limit of 2 retries, there are at most three attempts before the final error
            // message.
            if (retryCount8 < 2)
            {
                retryCount8++;
                if (File.Exists(savePath + "\\" + fileName))
                {
                    // The UI thread blocks for 3 seconds before the partial file is deleted.
                    Thread.Sleep(3000);
                    File.Delete(savePath + "\\" + fileName);
                }
                messageLabel.Text = "Retrying download...";
                browseButton.Enabled = true;
                // PerformClick raises Click only on an enabled button, which is why the button is
                // enabled on the line before.
                browseButton.PerformClick();
            }
            else
            {
                if (File.Exists(savePath + "\\" + fileName))
                {
                    Thread.Sleep(3000);
                    File.Delete(savePath + "\\" + fileName);
                }
                MessageBox.Show("The download could not be completed. Please try again later.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount8 = 0;
                progressBar2.Value = 0;
                browseButton.Enabled = true;
                savePath = "";
                bytesLabel.Text = "";
                speedLabel3.Text = "";
                percentLabel2.Text = "";
                messageLabel.Text = "";
            }

        }
        catch (Exception ex)
        {
            // Any exception here resets the same state as a final failure, so the form is ready
            // for a fresh attempt.
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            retryCount8 = 0;
            progressBar2.Value = 0;
            browseButton.Enabled = true;
            savePath = "";
            bytesLabel.Text = "";
            speedLabel3.Text = "";
            percentLabel2.Text = "";
            messageLabel.Text = "";
        }

    }
}
