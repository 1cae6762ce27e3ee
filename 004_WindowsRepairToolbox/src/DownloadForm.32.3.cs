using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnWorkerCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            stopwatch.Stop();
            webClient = null;
            if (e.Cancelled)
            {
                if (HasInternetConnection())
                {
                    if (!HasInternetConnection())
                        return;
                    MessageBox.Show("Download cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Application.StartupPath + "\\files\\b.exe"))
                        File.Delete(Application.StartupPath + "\\files\\b.exe");
                    progressBar2.Value = 0;
                    bytesLabel.Text = "Download failed.";
                    speedLabel3.Text = "Resuming...";
                    percentLabel2.Text = "0%";
                    messageLabel.Text = "";
                }
                else
                {
                    MessageBox.Show("Download failed.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Application.StartupPath + "\\files\\b.exe"))
                        File.Delete(Application.StartupPath + "\\files\\b.exe");
                    progressBar2.Value = 0;
                    bytesLabel.Text = "Resuming...";
                    speedLabel3.Text = "Resuming...";
                    percentLabel2.Text = "0%";
                    messageLabel.Text = "";
                }
                if (isBusy)
                    ResetState();
                cancelButton4.Enabled = true;
                return;
            }

            if (new FileInfo(Application.StartupPath + "\\files\\b.exe").Length != totalBytes)
            {
                if (gridSpacing < 2)
                {
                    gridSpacing++;
                    if (Directory.Exists(Application.StartupPath + "\\files"))
                        Directory.Delete(Application.StartupPath + "\\files", true);
                    messageLabel.Text = "Failed to download new updates. Update file removed. Please try again.";
                    cancelButton4.Enabled = true;
                    cancelButton4.Focus();
                    cancelButton4.Enabled = false;
                    return;
                }

                if (Directory.Exists(Application.StartupPath + "\\files"))
                    Directory.Delete(Application.StartupPath + "\\files", true);
                if (isBusy)
                {
                    cancelButton4.Enabled = true;
                    messageLabel.Text = "";
                    logText = logText + "Maximum number of failed download deletions reached. Stopping." + Environment.NewLine;
                    cancelButton8.Focus();
                }
                else
                {
                    MessageBox.Show("Maximum number of failed download deletions reached. Stopping.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                gridSpacing = 0;
                progressBar2.Value = 0;
                bytesLabel.Text = "Resuming...";
                speedLabel3.Text = "Resuming...";
                percentLabel2.Text = "0%";
                messageLabel.Text = "";
                cancelButton4.Enabled = true;
                return;
            }

            if (!isBusy)
                statusLabel2.Text = "Resuming...";
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += DelegateCache.FileFilters.RemoveEntriesWork;
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackupCompleted);
            backgroundWorker.RunWorkerAsync();
        }
        catch (Exception exception)
        {
            webClient = null;
            if (isBusy)
            {
                cancelButton4.Enabled = true;
                logText = logText + "<<" + Environment.NewLine;
                cancelButton8.Focus();
            }
            else
            {
                MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                gridSpacing = 0;
                progressBar2.Value = 0;
                bytesLabel.Text = "Download failed.";
                speedLabel3.Text = "Download failed.";
                percentLabel2.Text = "0%";
                messageLabel.Text = "";
                cancelButton4.Enabled = true;
            }
        }
    }

    private void OnSettingsLoaded(object sender, EventArgs e)
    {
        try
        {
            Process.Start(Application.StartupPath + "\\files\\");
        }
        catch (Exception exception)
        {
            MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnStartClicked4(object sender, EventArgs e)
    {
        DialogResult dialogResult = DialogResult.None;
        try
        {
            if (IsDownloading())
            {
                MessageBox.Show("A download is already in progress.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            UpdateElapsedTimer();
            if (isBusy && resumePending)
            {
                try
                {
                    ResetState();
                    resumePending = false;
                    return;
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            ReadVersionInfo("version.txt");
            if (isBusy && sourceUrl == "")
            {
                actionButton11.Focus();
                return;
            }
            cancelButton8.Enabled = false;
            LoadConfig("config.txt");

            if (Directory.Exists(Application.StartupPath + "\\files"))
            {
                if (File.Exists(Application.StartupPath + "\\files\\" + fileName))
                {
                    if (IsDownloadNeeded(Application.StartupPath + "\\files\\" + fileName, downloadUrl2))
                    {
                        if (!isBusy && !isPaused)
                        {
                            dialogResult = MessageBox.Show("The update package is already downloaded." + Environment.NewLine + Environment.NewLine + "Download it again?", "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (dialogResult == DialogResult.No)
                            {
                                cancelButton8.Enabled = true;
                                RunInstaller(Application.StartupPath + "\\files", fileName);
                                return;
                            }
                            if (dialogResult != DialogResult.Yes)
                            {
                                cancelButton8.Enabled = true;
                                return;
                            }
                        }
                        Directory.Delete(Application.StartupPath + "\\files", true);
                        Directory.CreateDirectory(Application.StartupPath + "\\files");
                    }
                    else
                    {
                        if (isBusy)
                        {
                            cancelButton8.Enabled = true;
                            actionButton11.Focus();
                            return;
                        }
                        cancelButton8.Enabled = true;
                        RunInstaller(Application.StartupPath + "\\files", fileName);
                        return;
                    }
                }
                else
                {
                    Directory.Delete(Application.StartupPath + "\\files", true);
                    Directory.CreateDirectory(Application.StartupPath + "\\files");
                }
            }
            else
            {
                Directory.CreateDirectory(Application.StartupPath + "\\files");
            }

            if (!TryDownloadData(downloadUrl2))
            {
                if (isBusy)
                {
                    cancelButton8.Enabled = true;
                    logText = logText + "Failed to download new updates." + Environment.NewLine;
                    actionButton11.Focus();
                    return;
                }
                MessageBox.Show("Failed to download new updates." + Environment.NewLine + Environment.NewLine + "Please try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "help.chm");
                cancelButton8.Enabled = true;
                return;
            }

            using (WebClient client = webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted27);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged25);
                stopwatch.Start();
                webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + "\\files\\b.exe");
            }
        }
        catch (Exception exception)
        {
            webClient = null;
            if (isBusy)
            {
                cancelButton8.Enabled = true;
                logText = logText + "<<" + Environment.NewLine;
                actionButton11.Focus();
            }
            else
            {
                MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                cancelButton8.Enabled = true;
            }
        }
    }

    private void OnDownloadProgressChanged25(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel3.Text = "Calculating kB/s: " + (e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString("0.00");
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        bytesLabel.Text = "Downloaded " + (e.BytesReceived / 1024.0 / 1024.0).ToString("0.0") + "MB of " + (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.0") + "MB. Cancel and resume later just to make sure the file is fresh.";
        totalBytes = e.TotalBytesToReceive;
    }
}
