/*
 * Downloads a program file into the Apps folder under the startup path and then launches it, or,
 * when isBusy is set, hands control on by clicking ActionButton142 or closeButton2 and appending
 * failures to logText. OnInstallClick checks the Download setting, prepares the Apps folder,
 * decides between reusing the existing file, asking the user and downloading, and then starts an
 * asynchronous WebClient download. The progress handler updates the labels and records totalBytes.
 * The completion handler compares the saved file's length with totalBytes and retries, reports
 * failure or launches the file. webClient, downloadStopwatch, fileName, downloadUrl, totalBytes
 * and installButtonRetries are shared by all three.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Clears the client and stopwatch first so that HasWebClient lets a new download start. A
    /// cancelled download removes the partial file, and the two cancelled branches differ only in
    /// the message, chosen by a fresh internet check.
    /// </summary>
    private void OnInstallButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            downloadStopwatch.Reset();
            progressBar2.Value = 0;
            installButton.Enabled = true;
            if (e.Cancelled && !IsInternetAvailable())
            {
                MessageBox.Show("No Internet Connection found!", "No Internet Connection", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + "\\Apps\\" + fileName))
                {
                    File.Delete(Application.StartupPath + "\\Apps\\" + fileName);
                }

                if (isBusy)
                {
                    ResetInterface();
                }
            }
            else if (e.Cancelled && IsInternetAvailable())
            {
                MessageBox.Show("The download was cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + "\\Apps\\" + fileName))
                {
                    File.Delete(Application.StartupPath + "\\Apps\\" + fileName);
                }

                if (isBusy)
                {
                    ResetInterface();
                }
            }

            // The labels are reset in every case, including cancellation, before the method
            // returns for a cancelled download.
            bytesLabel2.Text = "0";
            speedLabel2.Text = "0";
            percentLabel2.Text = "0";
            messageLabel.Text = "Ready to Go!";
            if (e.Cancelled)
            {
                return;
            }

            // totalBytes is the total from the last progress event. If the file is missing,
            // FileInfo.Length throws and the catch block handles it as a failed download.
            if (new FileInfo(Application.StartupPath + "\\Apps\\" + fileName).Length != totalBytes)
            {
                // With the counter at 0 and then 1 the download is retried, so a third size
                // mismatch reaches the failure path below.
                if (installButtonRetries < 2)
                {
                    installButtonRetries++;
                    // Removing the whole folder makes OnInstallClick take its missing-folder
                    // branch, so it recreates the folder and downloads again instead of reusing
                    // the partial file.
                    if (Directory.Exists(Application.StartupPath + "\\Apps"))
                    {
                        Directory.Delete(Application.StartupPath + "\\Apps", true);
                    }

                    messageLabel.Text = "Download incomplete, retrying...";
                    // PerformClick raises Click only on an enabled button, so the button is
                    // enabled again before the retry is triggered.
                    installButton.Enabled = true;
                    installButton.PerformClick();
                    return;
                }

                if (Directory.Exists(Application.StartupPath + "\\Apps"))
                {
                    Directory.Delete(Application.StartupPath + "\\Apps", true);
                }

                // In batch mode the failure is only logged and the sequence continues through
                // ActionButton142. A user who started the download alone sees a message box
                // instead.
                if (isBusy)
                {
                    installButton.Enabled = true;
                    messageLabel.Text = "Ready to Go!";
                    logText = logText + "Download failed." + Environment.NewLine;
                    ActionButton142.PerformClick();
                }
                else
                {
                    MessageBox.Show("The download could not be completed.", "Download failed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                installButtonRetries = 0;
                progressBar2.Value = 0;
                bytesLabel2.Text = "0";
                speedLabel2.Text = "0";
                percentLabel2.Text = "0";
                messageLabel.Text = "Ready to Go!";
                installButton.Enabled = true;
            }
            else
            {
                // The size matches, so the retry counter starts fresh for the next download.
                installButtonRetries = 0;
                installButton.Enabled = true;
                if (isBusy)
                {
                    ActionButton142.PerformClick();
                }
                else
                {
                    LaunchProcess(Application.StartupPath + "\\Apps", fileName);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception, such as a failed file access, is treated like a failed download: it
            // is logged in batch mode, otherwise shown, and the interface is reset.
            webClient = null;
            if (isBusy)
            {
                installButton.Enabled = true;
                logText = logText + "Download failed." + Environment.NewLine;
                ActionButton142.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            installButtonRetries = 0;
            progressBar2.Value = 0;
            bytesLabel2.Text = "0";
            speedLabel2.Text = "0";
            percentLabel2.Text = "0";
            messageLabel.Text = "Ready to Go!";
            installButton.Enabled = true;
        }
    }

    private void OnInstallClick(object sender, EventArgs e)
    {
        try
        {
            // Only one download at a time is allowed, because webClient and the progress labels
            // are shared.
            if (HasWebClient())
            {
                MessageBox.Show("A download is already in progress.", "Please wait...", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            LoadSetting("Download");
            // In batch mode a Download setting of "None" skips the download entirely and moves on
            // through closeButton2.
            if (isBusy && string.Equals(settingValue, "None"))
            {
                closeButton2.PerformClick();
                return;
            }

            // Blocks re-entry while the folder and file are prepared. The early exits below enable
            // the button again.
            ActionButton142.Enabled = false;
            ReadConfig("Download");
            // There are four cases. With no folder, the folder is created. With a folder but no
            // file, the folder is wiped and recreated. With a current file, it is run or skipped
            // without a download. With an outdated file, the folder is wiped in batch mode;
            // otherwise the user is asked first.
            if (!Directory.Exists(Application.StartupPath + "\\Apps"))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\Apps");
            }
            else if (!File.Exists(Application.StartupPath + "\\Apps\\" + fileName))
            {
                Directory.Delete(Application.StartupPath + "\\Apps", true);
                Directory.CreateDirectory(Application.StartupPath + "\\Apps");
            }
            else if (!IsFileOutdated(Application.StartupPath + "\\Apps\\" + fileName, downloadUrl))
            {
                ActionButton142.Enabled = true;
                if (isBusy)
                {
                    closeButton2.PerformClick();
                }
                else
                {
                    LaunchProcess(Application.StartupPath + "\\Apps", fileName);
                }

                return;
            }
            else if (isBusy)
            {
                Directory.Delete(Application.StartupPath + "\\Apps", true);
                Directory.CreateDirectory(Application.StartupPath + "\\Apps");
            }
            else
            {
                DialogResult dialogResult = MessageBox.Show("A newer version is available." + Environment.NewLine + Environment.NewLine + "Yes downloads it, No runs the present version.", "Update", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                // No runs the existing file. Cancel, or closing the dialog, returns without
                // changing anything. Only Yes reaches the wipe and the download.
                if (dialogResult == DialogResult.No)
                {
                    ActionButton142.Enabled = true;
                    LaunchProcess(Application.StartupPath + "\\Apps", fileName);
                    return;
                }

                if (dialogResult != DialogResult.Yes)
                {
                    ActionButton142.Enabled = true;
                    return;
                }

                Directory.Delete(Application.StartupPath + "\\Apps", true);
                Directory.CreateDirectory(Application.StartupPath + "\\Apps");
            }

            // The folder has already been emptied or created at this point, so the offer to open
            // it comes after a failed connection check.
            if (!IsInternetAvailable())
            {
                if (isBusy)
                {
                    ResetInterface();
                }

                if (MessageBox.Show("No Internet Connection found!" + Environment.NewLine + Environment.NewLine + "The program could not be downloaded." + Environment.NewLine + Environment.NewLine + "Open the program folder?", "No Internet Connection", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        Process.Start(Application.StartupPath + "\\Apps");
                        ActionButton142.Enabled = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        ActionButton142.Enabled = true;
                    }

                    return;
                }

                ActionButton142.Enabled = true;
                return;
            }

            // A false result from DownloadFile means the server did not respond, and the download
            // is never started.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    ActionButton142.Enabled = true;
                    logText = logText + "Download failed." + Environment.NewLine;
                    closeButton2.PerformClick();
                    return;
                }

                MessageBox.Show("The download could not be started." + Environment.NewLine + Environment.NewLine + "The server did not respond.", "Download failed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "https://help.example/");
                ActionButton142.Enabled = true;
                if (MessageBox.Show("The download could not be started." + Environment.NewLine + Environment.NewLine + "Open the program folder?", "Download failed", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        Process.Start(Application.StartupPath + "\\Apps");
                        ActionButton142.Enabled = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        ActionButton142.Enabled = true;
                    }

                    return;
                }

                ActionButton142.Enabled = true;
                return;
            }

            using (webClient = new WebClient())
            {
                // The completion and progress handlers are attached before the asynchronous call,
                // so no event is missed.
                webClient.DownloadFileCompleted += OnActionButton142DownloadCompleted;
                webClient.DownloadProgressChanged += OnActionButton142DownloadProgress;
                // The stopwatch is started just before the transfer because the progress handler
                // computes speed from its elapsed time.
                downloadStopwatch.Start();
                webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + "\\Apps\\" + fileName);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                logText = logText + "Download failed." + Environment.NewLine;
                closeButton2.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            ActionButton142.Enabled = true;
        }
    }

    private void OnActionButton142DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // The speed is the average since the start, not the current rate. For example, 2,097,152
        // bytes after 4 seconds gives 2048 / 4 = 512.00 KB/s. Because the division is done in
        // double, a zero elapsed time shows Infinity instead of throwing.
        speedLabel2.Text = string.Format("Speed: {0} KB/s", (e.BytesReceived / 1024d / downloadStopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        // For example, 2,097,152 of 10,485,760 bytes is shown as "2.00/10.00 MB".
        bytesLabel2.Text = string.Format("{0}/{1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // This total is saved for the completion handler's size check. WebClient reports -1 when
        // the server sends no length, and such a file then never matches.
        totalBytes = e.TotalBytesToReceive;
    }
}
