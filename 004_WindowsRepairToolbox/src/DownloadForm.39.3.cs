/*
 * Downloads an update package and a portable release zip, checks each finished file's size against
 * the size last reported during the download, and decides between retrying, cleaning up and
 * continuing. The package completion handler compares the package file in the startup folder with
 * totalBytes. It retries through actionButton10 up to twice, deletes the work folder, or starts a
 * BackgroundWorker when the extract folder exists. The click handler picks StartDownload4 on a
 * 32-bit system; that method scrapes the zip name from a page and downloads it asynchronously.
 * Progress events feed totalBytes, which the zip completion handler uses to retry through
 * browseButton or hand the file to RunInstaller.
 */
using Ionic.Zip;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Management;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Folder and file names below are resolved against Application.StartupPath.
    /// </summary>
    private const string PackageFileName = "UpdatePackage";

    private const string WorkFolderName = "UpdateWork";

    private const string BackupFolderName = "UpdateBackup";

    private const string ExtractFolderName = "UpdateExtract";

    /// <summary>
    /// Handles the end of the package download; each outcome ends in a return, so at most one
    /// follow-up action runs.
    /// </summary>
    private void OnDownloadCompleted34(object sender, AsyncCompletedEventArgs by)
    {
        try
        {
            // Progress events have stopped by now, so stopping the watch here freezes the elapsed
            // time used for the speed figure.
            this.stopwatch.Stop();
            this.webClient = null;
            if (by.Cancelled)
            {
                this.logText = this.logText + "" + Environment.NewLine;
                this.startButton7.PerformClick();
                this.actionButton10.Enabled = true;
                return;
            }
            // totalBytes is the last TotalBytesToReceive seen by the progress handler, so a
            // shorter file counts as a failed transfer.
            if (new FileInfo(Path.Combine(Application.StartupPath, PackageFileName)).Length == this.totalBytes)
            {
                // When the sizes match and isBusy is set, the work folder is removed and no
                // extraction check follows; with isBusy clear, control falls through to the
                // extract-folder test.
                if (this.isBusy)
                {
                    Directory.Delete(Path.Combine(Application.StartupPath, WorkFolderName), true);
                    return;
                }
            }
            else if (this.attemptCount < 2)
            {
                this.attemptCount++;
                // Enabled is set first because PerformClick raises no Click on a disabled button.
                this.actionButton10.Enabled = true;
                this.actionButton10.PerformClick();
                return;
            }
            else
            {
                if (Directory.Exists(Path.Combine(Application.StartupPath, WorkFolderName)))
                {
                    Directory.Delete(Path.Combine(Application.StartupPath, WorkFolderName), true);
                }
                // With isBusy clear the failure is reported and all counters and labels reset;
                // with it set the log grows and startButton7 is clicked instead.
                if (!this.isBusy)
                {
                    MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.attemptCount = 0;
                    this.progressBar2.Value = 0;
                    this.bytesLabel.Text = "";
                    this.speedLabel3.Text = "";
                    this.percentLabel2.Text = "";
                    this.messageLabel.Text = "";
                    this.actionButton10.Enabled = true;
                    return;
                }
                this.actionButton10.Enabled = true;
                this.messageLabel.Text = "";
                this.logText = this.logText + "" + Environment.NewLine;
                this.startButton7.PerformClick();
                this.actionButton10.Enabled = true;
                return;
            }
            // Extraction work runs off the UI thread; HandleRunCompleted resumes on the form once
            // ScanEntriesWork finishes.
            if (Directory.Exists(Path.Combine(Application.StartupPath, ExtractFolderName)))
            {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += DelegateCache.FileFilters.ScanEntriesWork;
                backgroundWorker.RunWorkerCompleted += this.HandleRunCompleted;
                backgroundWorker.RunWorkerAsync();
                return;
            }
            this.speedLabel3.Text = "";
            this.percentLabel2.Text = "";
            this.messageLabel.Text = "";
            // When isBusy is set, ResetState runs and progress and labels are cleared before the
            // button is re-enabled.
            if (this.isBusy)
            {
                this.ResetState();
                this.attemptCount = 0;
                this.progressBar2.Value = 0;
                this.bytesLabel.Text = "";
                this.speedLabel3.Text = "";
                this.percentLabel2.Text = "";
                this.messageLabel.Text = "";
                this.actionButton10.Enabled = true;
                return;
            }
            this.actionButton10.Enabled = true;
        }
        catch (Exception ex)
        {
            // Any exception from file access or deletion above lands here and is handled like a
            // failed download, split on isBusy as in the retry-exhausted path.
            this.webClient = null;
            if (!this.isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.attemptCount = 0;
                this.progressBar2.Value = 0;
                this.bytesLabel.Text = "";
                this.speedLabel3.Text = "";
                this.percentLabel2.Text = "";
                this.messageLabel.Text = "";
                this.actionButton10.Enabled = true;
            }
            else
            {
                this.actionButton10.Enabled = true;
                this.logText = this.logText + "" + Environment.NewLine;
                this.startButton7.PerformClick();
            }
        }
    }

    /// <summary>
    /// Shows a warning and does nothing more while IsDownloading reports an active transfer.
    /// </summary>
    private void OnDownloadClick(object @as, EventArgs by)
    {
        try
        {
            if (this.IsDownloading())
            {
                MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // A 32-bit OS takes StartDownload4; a 64-bit one takes StartDownload5.
            if (!Environment.Is64BitOperatingSystem)
            {
                this.StartDownload4();
            }
            else
            {
                this.StartDownload5();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Gets a target folder, checks the page at downloadUrl2 is reachable, then scrapes the zip
    /// name and starts an asynchronous download.
    /// </summary>
    private void StartDownload4()
    {
        DialogResult result = default(DialogResult);
        string text;
        try
        {
            // browseButton stays disabled until a completion handler, a cancel or an error turns
            // it back on.
            this.browseButton.Enabled = false;
            // An empty savePath means no folder chosen yet; once set, later calls reuse it without
            // showing the dialog.
            if (this.savePath == "")
            {
                result = this.folderBrowser.ShowDialog();
                // A dialog result other than OK or Cancel leaves savePath empty and continues.
                if (result == DialogResult.OK)
                {
                    this.savePath = this.folderBrowser.SelectedPath;
                }
                else if (result == DialogResult.Cancel)
                {
                    this.browseButton.Enabled = true;
                    this.bytesLabel.Text = "";
                    this.speedLabel3.Text = "";
                    this.percentLabel2.Text = "";
                    this.messageLabel.Text = "";
                    return;
                }
            }
            this.LoadConfig("");
            // If TryDownloadData fails, savePath is cleared so the next attempt asks for a folder
            // again.
            if (!this.TryDownloadData(this.downloadUrl2))
            {
                MessageBox.Show("" + Environment.NewLine + Environment.NewLine + "", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "");
                this.browseButton.Enabled = true;
                this.savePath = "";
                return;
            }
            text = string.Empty;
            using (this.webClient = new WebClient())
            {
                text = this.webClient.DownloadString(this.downloadUrl2);
                // The lazy group stops at the first "_portable.zip", so in text containing
                // "Windows_Repair_Toolbox_vA_portable.zip" the match value is exactly that file
                // name.
                Match match = new Regex("Windows_Repair_Toolbox_v(.*?)_portable\\.zip").Match(text);
                if (match.Success)
                {
                    // When no match is found no download starts and browseButton stays disabled.
                    string address = match.Value;
                    this.webClient.DownloadFileCompleted += this.OnFileDownloadCompleted;
                    this.webClient.DownloadProgressChanged += this.OnDownloadProgressChanged35;
                    this.stopwatch.Start();
                    // The file name is resolved relative to downloadUrl2: a base ending in "/"
                    // gets the name appended, otherwise its last path segment is replaced.
                    this.webClient.DownloadFileAsync(new Uri(new Uri(this.downloadUrl2), address), this.savePath + "" + this.fileName);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.browseButton.Enabled = true;
            this.savePath = "";
        }
    }

    /// <summary>
    /// Updates the labels on each progress event and records the expected total size for the
    /// completion handlers.
    /// </summary>
    private void OnDownloadProgressChanged35(object amr, DownloadProgressChangedEventArgs amq)
    {
        // Speed is KiB per second since the stopwatch started; 2,048,000 bytes after 4 seconds
        // gives 2000 / 4 = 500.
        this.speedLabel3.Text = string.Format("", (amq.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(""));
        this.progressBar2.Value = amq.ProgressPercentage;
        this.percentLabel2.Text = amq.ProgressPercentage.ToString() + "";
        this.bytesLabel.Text = string.Format("", (amq.BytesReceived / 1024.0 / 1024.0).ToString(""), (amq.TotalBytesToReceive / 1024.0 / 1024.0).ToString(""));
        // Both completion handlers compare against this value, so the size check depends on at
        // least one progress event having arrived.
        this.totalBytes = amq.TotalBytesToReceive;
    }

    /// <summary>
    /// Handles the end of the zip download; a cancel deletes the partial file, while a finished
    /// transfer is checked by size.
    /// </summary>
    private void OnFileDownloadCompleted(object amr, AsyncCompletedEventArgs amq)
    {
        try
        {
            this.webClient = null;
            this.stopwatch.Stop();
            this.progressBar2.Value = 0;
            this.browseButton.Enabled = true;
            // Both cancel branches delete the partial file and clear savePath; only the message
            // icon depends on HasInternetConnection.
            if (amq.Cancelled && !this.HasInternetConnection())
            {
                MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(this.savePath + "" + this.fileName))
                {
                    File.Delete(this.savePath + "" + this.fileName);
                }
                this.savePath = "";
            }
            else if (amq.Cancelled && this.HasInternetConnection())
            {
                MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(this.savePath + "" + this.fileName))
                {
                    File.Delete(this.savePath + "" + this.fileName);
                }
                this.savePath = "";
            }
            this.bytesLabel.Text = "";
            this.speedLabel3.Text = "";
            this.percentLabel2.Text = "";
            this.messageLabel.Text = "";
            if (!amq.Cancelled)
            {
                // The finished file must be exactly totalBytes long; any difference is treated as
                // a failed transfer.
                if (new FileInfo(this.savePath + "" + this.fileName).Length != this.totalBytes)
                {
                    // Mirrors the package retry: retryCount8 values 0 and 1 delete the file and
                    // click browseButton again, so there are at most three attempts in total.
                    if (this.retryCount8 < 2)
                    {
                        this.retryCount8++;
                        if (File.Exists(this.savePath + "" + this.fileName))
                        {
                            File.Delete(this.savePath + "" + this.fileName);
                        }
                        this.messageLabel.Text = "";
                        // browseButton is enabled before PerformClick so the click actually fires;
                        // savePath is kept for the retry.
                        this.browseButton.Enabled = true;
                        this.browseButton.PerformClick();
                    }
                    else
                    {
                        if (File.Exists(this.savePath + "" + this.fileName))
                        {
                            File.Delete(this.savePath + "" + this.fileName);
                        }
                        MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        this.retryCount8 = 0;
                        this.progressBar2.Value = 0;
                        this.browseButton.Enabled = true;
                        this.savePath = "";
                        this.bytesLabel.Text = "";
                        this.speedLabel3.Text = "";
                        this.percentLabel2.Text = "";
                        this.messageLabel.Text = "";
                    }
                }
                else
                {
                    // Only a size-verified file reaches RunInstaller, and savePath is cleared
                    // afterwards so the next download asks for a folder again.
                    this.downloadFinished = true;
                    this.browseButton.Enabled = true;
                    this.RunInstaller(this.savePath, this.fileName);
                    this.savePath = "";
                }
            }
        }
        catch (Exception ex)
        {
            // On any exception the retry counter, progress, folder choice and labels all reset, as
            // when retries run out.
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.retryCount8 = 0;
            this.progressBar2.Value = 0;
            this.browseButton.Enabled = true;
            this.savePath = "";
            this.bytesLabel.Text = "";
            this.speedLabel3.Text = "";
            this.percentLabel2.Text = "";
            this.messageLabel.Text = "";
        }
    }
}
