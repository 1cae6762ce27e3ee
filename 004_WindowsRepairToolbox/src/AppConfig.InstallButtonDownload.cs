/*
 * Runs one tool download for the form. OnDownloadClicked decides whether the local copy can be
 * launched as it is or must be fetched again, then starts an asynchronous WebClient download whose
 * progress events fill the second progress bar and its labels. OnDownloadButtonDownloadCompleted
 * judges a finished download by cancellation and by comparing the archive's size on disk with
 * totalBytes, then retries, gives up or hands the archive to a background unzip. The fields
 * webClient, totalBytes, downloadButtonRetries, downloadStopwatch and isBusy carry state between
 * these handlers. When isBusy is set, failures are appended to logText and the next step is
 * started by clicking another button instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Handles the end of an archive download. Every path except a retry and a successful unzip
    /// start puts the progress bar and labels back to their idle texts and re-enables the download
    /// button.
    /// </summary>
    private void OnDownloadButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        checked
        {
            try
            {
                // The stopwatch restarts from zero for the next download, and webClient is cleared
                // before any retry below is started.
                this.downloadStopwatch.Reset();
                this.webClient = null;

                if (e.Cancelled)
                {
                    // A cancellation is reported as a lost connection when IsInternetAvailable
                    // fails and as a plain cancel otherwise. Both branches then do the same
                    // cleanup.
                    if (!IsInternetAvailable())
                    {
                        MessageBox.Show(Resources.No_Internet_Connection, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        // The partial archive is deleted so a later attempt does not start from a
                        // truncated file.
                        if (File.Exists(Application.StartupPath + Resources.Download_Archive_Path))
                            File.Delete(Application.StartupPath + Resources.Download_Archive_Path);
                        this.progressBar2.Value = 0;
                        this.bytesLabel2.Text = Resources.Ready_To_Download;
                        this.speedLabel2.Text = Resources.Clear_Zero;
                        this.percentLabel2.Text = Resources.Zero;
                        this.messageLabel.Text = "";
                        if (this.isBusy)
                            ResetInterface();
                        this.downloadButton.Enabled = true;
                    }
                    else
                    {
                        MessageBox.Show(Resources.Cancelled, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        if (File.Exists(Application.StartupPath + Resources.Download_Archive_Path))
                            File.Delete(Application.StartupPath + Resources.Download_Archive_Path);
                        this.progressBar2.Value = 0;
                        this.bytesLabel2.Text = Resources.Ready_To_Download;
                        this.speedLabel2.Text = Resources.Clear_Zero;
                        this.percentLabel2.Text = Resources.Zero;
                        this.messageLabel.Text = "";
                        if (this.isBusy)
                            ResetInterface();
                        this.downloadButton.Enabled = true;
                    }
                }
                else if (new FileInfo(Application.StartupPath + Resources.Download_Archive_Path).Length != this.totalBytes)
                {
                    // Reached when the archive on disk differs in length from totalBytes, which is
                    // the size recorded from the last progress event. The counter starts at 0, so
                    // the values 0 and 1 pass this test. That allows at most two automatic retries
                    // after the first attempt before the failure path runs.
                    if (this.downloadButtonRetries < 2)
                    {
                        ++this.downloadButtonRetries;
                        // The extract folder is removed so the retried archive unzips into an
                        // empty location.
                        if (Directory.Exists(Application.StartupPath + Resources.Extract_Folder_Path))
                            Directory.Delete(Application.StartupPath + Resources.Extract_Folder_Path, true);
                        this.messageLabel.Text = Resources.Retrying_Download;
                        // The button must be enabled for PerformClick to raise Click. If that
                        // click started a new client, the button is disabled again to block a
                        // second manual start.
                        this.downloadButton.Enabled = true;
                        this.downloadButton.PerformClick();
                        if (HasWebClient())
                            this.downloadButton.Enabled = false;
                        // Returning here skips the reset below, so the retry counter keeps its
                        // value across attempts.
                        return;
                    }

                    if (Directory.Exists(Application.StartupPath + Resources.Extract_Folder_Path))
                        Directory.Delete(Application.StartupPath + Resources.Extract_Folder_Path, true);

                    // In the busy sequence the failure is logged and installButton is clicked to
                    // move on. Interactively, an error dialog is shown instead.
                    if (this.isBusy)
                    {
                        this.downloadButton.Enabled = true;
                        this.messageLabel.Text = "";
                        this.logText = this.logText + Resources.Download_Failed_Log + Environment.NewLine;
                        this.installButton.PerformClick();
                    }
                    else
                    {
                        MessageBox.Show(Resources.Download_Failed, Resources.An_Error_Occurred, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    // The counter returns to 0 so the next manual download gets its two retries
                    // again.
                    this.downloadButtonRetries = 0;
                    this.progressBar2.Value = 0;
                    this.bytesLabel2.Text = Resources.Ready_To_Download;
                    this.speedLabel2.Text = Resources.Clear_Zero;
                    this.percentLabel2.Text = Resources.Zero;
                    this.messageLabel.Text = "";
                    this.downloadButton.Enabled = true;
                }
                else
                {
                    this.downloadButtonRetries = 0;
                    if (!this.isBusy)
                        this.statusLabel5.Text = Resources.Unzipping_Files;

                    // The unzip runs on a BackgroundWorker rather than on the UI thread.
                    // OnDownloadButtonUnzipCompleted continues once
                    // HandlerCache.Instance.UnzipDownloadButtonArchive returns.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += HandlerCache.Instance.UnzipDownloadButtonArchive;
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnDownloadButtonUnzipCompleted);
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Any exception ends here, including the one FileInfo.Length throws when the
                // archive file does not exist.
                this.webClient = null;
                if (this.isBusy)
                {
                    this.downloadButton.Enabled = true;
                    this.logText = this.logText + Resources.Download_Failed_Log + Environment.NewLine;
                    this.installButton.PerformClick();
                }
                else
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                this.downloadButtonRetries = 0;
                this.progressBar2.Value = 0;
                this.bytesLabel2.Text = Resources.Ready_To_Download;
                this.speedLabel2.Text = Resources.Clear_Zero;
                this.percentLabel2.Text = Resources.Zero;
                this.messageLabel.Text = "";
                this.downloadButton.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Decides between launching the installed tool and downloading it again, then starts the
    /// download.
    /// </summary>
    private void OnDownloadClicked(object sender, EventArgs e)
    {
        checked
        {
            try
            {
                // Only one download at a time is allowed: while a client is held, the click just
                // warns and returns.
                if (HasWebClient())
                {
                    MessageBox.Show(Resources.Download_In_Progress, Resources.Please_Wait, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }

                LoadSetting(Resources.Tool_Name);
                // In the busy sequence, a settingValue equal to Auto_Install_Target skips this
                // tool and advances to ActionButton142.
                if (this.isBusy && AppConfig.settingValue == Resources.Auto_Install_Target)
                {
                    this.ActionButton142.PerformClick();
                    return;
                }

                // installButton stays disabled until one of the paths below re-enables it or the
                // download finishes.
                this.installButton.Enabled = false;
                ReadConfig(Resources.Tool_Config);

                string toolFolder = Application.StartupPath + Resources.Tool_Folder;
                string toolFile = Application.StartupPath + Resources.Tool_File_Prefix + this.toolFileName;

                if (Directory.Exists(toolFolder))
                {
                    if (File.Exists(toolFile))
                    {
                        // When the remote copy is not newer, the existing file is kept. It is
                        // launched interactively, while busy mode skips the launch and advances.
                        if (!IsRemoteFileNewerWithReferer(toolFile, this.downloadUrl, Resources.Tool_Version_Key))
                        {
                            this.installButton.Enabled = true;
                            if (this.isBusy)
                                this.ActionButton142.PerformClick();
                            else
                                LaunchProcess(toolFolder, this.toolFileName);
                            return;
                        }

                        // Busy mode replaces an outdated copy without asking.
                        if (this.isBusy)
                        {
                            Directory.Delete(toolFolder, true);
                            Directory.CreateDirectory(toolFolder);
                        }
                        else
                        {
                            DialogResult dialogResult = MessageBox.Show(Resources.Newer_Version_Available + Environment.NewLine + Environment.NewLine + Resources.Download_It_Now, Resources.Update_Available, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            // Yes downloads and No launches the existing copy. Cancel or closing
                            // the dialog changes nothing apart from re-enabling the install
                            // button.
                            if (dialogResult == DialogResult.No)
                            {
                                this.installButton.Enabled = true;
                                LaunchProcess(toolFolder, this.toolFileName);
                                return;
                            }
                            if (dialogResult != DialogResult.Yes)
                            {
                                this.installButton.Enabled = true;
                                return;
                            }
                            Directory.Delete(toolFolder, true);
                            Directory.CreateDirectory(toolFolder);
                        }
                    }
                    else
                    {
                        // A folder without the tool file is wiped and recreated so the download
                        // lands in an empty folder.
                        Directory.Delete(toolFolder, true);
                        Directory.CreateDirectory(toolFolder);
                    }
                }
                else
                {
                    Directory.CreateDirectory(toolFolder);
                }

                // Reachability is checked before any transfer starts. On failure the emptied tool
                // folder is left in place.
                if (!CanOpenUrlWithHeader(this.downloadUrl, Resources.Tool_Check_Key))
                {
                    if (this.isBusy)
                    {
                        this.installButton.Enabled = true;
                        this.logText = this.logText + Resources.Download_Unavailable_Log + Environment.NewLine;
                        this.ActionButton142.PerformClick();
                    }
                    else
                    {
                        MessageBox.Show(Resources.Download_Unavailable + Environment.NewLine + Environment.NewLine + Resources.Try_Again_Later, Resources.Download_Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Resources.Help_Link);
                        this.installButton.Enabled = true;
                    }
                    return;
                }

                // The second header carries targetPath. Both handlers are attached before
                // DownloadFileAsync so no event is missed. The stopwatch starts just before the
                // request, so the speed figure measures only the transfer.
                using (this.webClient = new WebClient())
                {
                    this.webClient.Headers.Add(Resources.Request_Header_Name1, Resources.Request_Header_Value1);
                    this.webClient.Headers.Add(Resources.Request_Header_Name2, AppConfig.targetPath);
                    this.webClient.Headers.Add(Resources.Request_Header_Name3, Resources.Request_Header_Value3);
                    this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnInstallButtonDownloadCompleted);
                    this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnInstallButtonDownloadProgress);
                    this.downloadStopwatch.Start();
                    this.webClient.DownloadFileAsync(new Uri(this.downloadUrl), toolFile);
                }
            }
            catch (Exception ex)
            {
                // The client field is cleared so a later click is not refused as a download in
                // progress.
                this.webClient = null;
                if (this.isBusy)
                {
                    this.logText = this.logText + Resources.Download_Error_Log + Environment.NewLine;
                    this.installButton.Enabled = true;
                    this.ActionButton142.PerformClick();
                }
                else
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.installButton.Enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Updates the speed, size and percent displays for each progress event and records the
    /// expected total size.
    /// </summary>
    private void OnInstallButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is kilobytes per second of elapsed stopwatch time. For example, 2,097,152 bytes
        // after 4 seconds gives 2048 / 4 = 512.
        this.speedLabel2.Text = string.Format(Resources.Speed_Download_Unit_Per_Second, (e.BytesReceived / 1024.0 / this.downloadStopwatch.Elapsed.TotalSeconds).ToString(CultureInfo.InvariantCulture));
        // Sizes are shown in megabytes. For example, 5,242,880 received of 10,485,760 shows 5 of
        // 10.
        this.bytesLabel2.Text = string.Format(Resources.Downloaded_Of_MILA, (e.BytesReceived / 1024.0 / 1024.0).ToString(CultureInfo.InvariantCulture), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(CultureInfo.InvariantCulture));
        // The completion handler compares this value with the file's length on disk.
        this.totalBytes = e.TotalBytesToReceive;
        this.percentLabel2.Text = checked (e.ProgressPercentage.ToString() + Resources.Percent);
        this.progressBar2.Value = e.ProgressPercentage;
    }
}
