/*
 * Runs a camera preview and two download workflows from one form. The preview starts the chosen
 * capture device. Each frame is copied on the capture side and handed to the UI thread for the
 * picture box, and Stop clears it. Each download click first refuses to run while another download
 * is active. It then reads configuration through ReadPrimaryConfig, prepares a folder under the
 * startup path and checks the URL with CanOpenUrl. Finally it starts an asynchronous WebClient
 * download whose progress and completion handlers share the stopwatch and the same progress bar
 * and labels. On success the completion handler hands extraction to a BackgroundWorker.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using AForge.Video;
using AForge.Video.DirectShow;

public partial class DownloadForm : Form
{
    #region 'Camera Test' Methods

    /// <summary>
    /// Disables buttonChartPrevious for as long as the preview runs; it is re-enabled on failure
    /// here or when the preview is stopped. If the combo box selection cannot be resolved to a
    /// device, the exception lands in the catch, which shows a warning and restores the button.
    /// </summary>
    private void StartCameraClick(object sender, EventArgs e)
    {
        try
        {
            this.buttonChartPrevious.Enabled = false;
            string videoDeviceMoniker = this.videoDevices[this.cameraComboBox.SelectedIndex].MonikerString;  // Getting the moniker string for the selected video device
            this.videoCaptureDevice = new VideoCaptureDevice(videoDeviceMoniker);  // Creating the video capture device instance for the chosen camera
            // The handler is attached before Start so the first frames the device delivers are not
            // missed.
            this.videoCaptureDevice.NewFrame += this.ShowNewFrame;  // Subscribing to the new frame event handler
            this.videoCaptureDevice.Start();  // Starting the video capture
        }
        catch (Exception)
        {
            MessageBox.Show(Module.ResolveFormat<string>(3289212827u), Module.ResolvePath<string>(4185178996u),
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            this.buttonChartPrevious.Enabled = true;
        }
    }

    /// <summary>
    /// AForge raises NewFrame on its own capture thread, so nothing here may touch controls
    /// directly.
    /// </summary>
    private void ShowNewFrame(object sender, NewFrameEventArgs eventargs)
    {
        try
        {
            // The frame passed in is only valid during the event, so a private copy is made to
            // outlive it.
            Bitmap videoFrame = (Bitmap)eventargs.Frame.Clone();  // Cloning the frame to ensure it's unique
            // BeginInvoke queues the swap on the UI thread without blocking the capture thread
            // while the form repaints.
            this.BeginInvoke((Action)(() =>
            {
                // The new frame is assigned before the old one is disposed, so the picture box
                // never holds a disposed image; without the Dispose, every frame would keep its
                // bitmap alive.
                Image previousFrame = this.pictureBoxChart.Image;
                this.pictureBoxChart.Image = videoFrame;  // Displaying the frame in the PictureBox control
                if (previousFrame != null)
                {
                    previousFrame.Dispose();
                }
            }));
        }
        catch (Exception ex)
        {
            // Only failures in the clone or the BeginInvoke call reach this catch; an exception
            // inside the queued lambda is raised later on the UI thread.
            MessageBox.Show(ex.Message);
            this.buttonChartPrevious.Enabled = true;
        }
    }

    /// <summary>
    /// Does nothing if no device was ever started. It stops capture and blanks the picture only
    /// when the device is running, but restores the button whenever a device object exists.
    /// </summary>
    private void StopCameraClick(object sender, EventArgs e)
    {
        try
        {
            if (this.videoCaptureDevice != null)
            {
                if (this.videoCaptureDevice.IsRunning)
                {
                    this.videoCaptureDevice.Stop();
                    this.pictureBoxChart.Image = null;
                }
                this.buttonChartPrevious.Enabled = true;
            }
        }
        catch (Exception)
        {
            this.buttonChartPrevious.Enabled = true;
        }
    }

    #endregion

    #region 'Update' Methods

    /// <summary>
    /// Downloads into a folder under the startup path, with progress in the shared labels. On
    /// success, HandleDownloadCompleted5 starts ExtractBackupWork in the background.
    /// </summary>
    private void UpdateButtonClick2(object sender, EventArgs e)
    {
        try
        {
            // Prevents a second concurrent download from replacing webClient and the running
            // stopwatch.
            if (IsDownloading())
            {
                MessageBox.Show(Module.ResolveText<string>(1665979251u), Module.ResolveFormat<string>(3292591618u),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // The button stays disabled from here on, and every early return below re-enables it
            // before leaving.
            this.updateButton.Enabled = false;
            ReadPrimaryConfig(Module.ResolvePath<string>(471344422u));
            // A missing folder is simply created. If the folder exists and already holds fileName,
            // the user chooses what happens.
            if (!Directory.Exists(Application.StartupPath + Module.ResolveStatus<string>(2571556844u)))
            {
                Directory.CreateDirectory(Application.StartupPath + Module.ResolveText<string>(1528972748u));
            }
            else if (File.Exists(Application.StartupPath + Module.ResolveFormat<string>(148684264u) + this.fileName))
            {
                // No opens the existing file and stops. Cancel, or closing the dialog, just stops.
                // Yes wipes the folder and continues to the download.
                DialogResult dialogResult = MessageBox.Show(Module.ResolveText<string>(3839182780u), Module.ResolvePath<string>(1372969452u),
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dialogResult == DialogResult.No)
                {
                    this.updateButton.Enabled = true;
                    Process.Start(Application.StartupPath + Module.ResolveStatus<string>(369047393u) + this.fileName);
                    return;
                }
                if (dialogResult != DialogResult.Yes)
                {
                    this.updateButton.Enabled = true;
                    return;
                }
                // The recursive delete removes everything in the folder, not just the old file,
                // and the folder is then recreated empty.
                Directory.Delete(Application.StartupPath + Module.ResolveCaption<string>(1036329201u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.ResolveCaption<string>(1036329201u));
            }
            // The URL is checked before any network transfer starts, so an unreachable source ends
            // with an error dialog and a restored button.
            if (!CanOpenUrl(this.sourceUrl))
            {
                MessageBox.Show(Module.ResolvePath<string>(1525175787u) + Environment.NewLine + Environment.NewLine + Module.ResolveCaption<string>(4046330533u),
                    Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1,
                    default(MessageBoxOptions), Module.ResolveFormat<string>(248359125u));
                this.updateButton.Enabled = true;
                return;
            }
            this.updateButton.Text = Module.ResolveCaption<string>(4029266119u);
            // The handlers are attached before DownloadFileAsync, which returns at once; progress
            // and completion arrive later through the two handlers. The stopwatch starts here so
            // the speed shown is measured from the start of the transfer. The file is saved as
            // fileName2, while the existing-file check above looks for fileName.
            using (this.webClient = new WebClient())
            {
                this.webClient.DownloadFileCompleted += this.HandleDownloadCompleted5;
                this.webClient.DownloadProgressChanged += this.ReportDownloadProgress3;
                this.stopwatch.Start();
                this.webClient.DownloadFileAsync(new Uri(this.sourceUrl),
                    Application.StartupPath + Module.ResolveStatus<string>(369047393u) + this.fileName2);
            }
        }
        catch (Exception ex)
        {
            // Clears the client reference and restores the button caption so the user can retry.
            this.webClient = null;
            MessageBox.Show(ex.Message);
            this.updateButton.Enabled = true;
            this.updateButton.Text = Module.ResolveText<string>(4164115736u);
        }
    }

    /// <summary>
    /// Speed is the bytes received divided by 1024 and by the elapsed seconds, giving kilobytes per
    /// second. For example, 2,097,152 bytes after 4 s gives 2048 / 4 = 512. Sizes are divided by
    /// 1024 twice, so 2,097,152 bytes shows as 2 MB. All three values are formatted with configured
    /// format strings.
    /// </summary>
    private void ReportDownloadProgress3(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.ResolvePath<string>(3960477147u),
            (e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.ResolvePath<string>(3296266571u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolvePath<string>(2468855064u);
        this.sizeLabel2.Text = string.Format(Module.ResolvePath<string>(2407972530u),
            (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolvePath<string>(2712385200u)),
            (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveFormat<string>(2678186789u)));
    }

    /// <summary>
    /// Resets the stopwatch so the next download measures from zero and drops the client reference.
    /// It then picks one outcome in order: cancelled without a connection, cancelled with one,
    /// failed, or succeeded. Cancellation is tested before Error, so a cancelled transfer never
    /// shows the error text. Connectivity is queried again in the second branch rather than reused.
    /// </summary>
    private void HandleDownloadCompleted5(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.stopwatch.Reset();
            this.webClient = null;
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show(Module.ResolveCaption<string>(2039751345u));
                this.progressBar2.Value = 0;
                this.sizeLabel2.Text = Module.ResolvePath<string>(3108121671u);
                this.speedLabel2.Text = Module.ResolveText<string>(2778810096u);
                this.percentLabel2.Text = Module.ResolveFormat<string>(1523748056u);
                this.updateButton.Enabled = true;
                this.updateButton.Text = Module.ResolveText<string>(4164115736u);
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                MessageBox.Show(Module.ResolvePath<string>(944043065u));
                this.progressBar2.Value = 0;
                this.sizeLabel2.Text = Module.ResolveText<string>(3925255183u);
                this.speedLabel2.Text = Module.ResolvePath<string>(3016797870u);
                this.percentLabel2.Text = Module.ResolveText<string>(3343629079u);
                this.updateButton.Enabled = true;
                this.updateButton.Text = Module.ResolveText<string>(4164115736u);
            }
            else if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                this.progressBar2.Value = 0;
                this.updateButton.Enabled = true;
                this.updateButton.Text = Module.ResolveText<string>(4164115736u);
            }
            else if (!e.Cancelled)
            {
                // On success, extraction runs in ExtractBackupWork off the UI thread, and
                // HandleUnpackCompleted gets the result. This method leaves the update button
                // disabled on this path.
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += this.ExtractBackupWork;
                worker.RunWorkerCompleted += this.HandleUnpackCompleted;
                worker.RunWorkerAsync();
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            MessageBox.Show(ex.Message);
            this.updateButton.Enabled = true;
        }
    }

    /// <summary>
    /// Reads configuration, then passes sourceUrl to Process.Start. OptionFilterE is checked only
    /// if that call did not throw; any failure is reported in a message box.
    /// </summary>
    private void OpenDownloadedFile(object sender, EventArgs e)
    {
        try
        {
            ReadPrimaryConfig(Module.ResolveFormat<string>(3588237410u));
            Process.Start(this.sourceUrl);
            this.OptionFilterE.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    #endregion

    #region 'Download' Methods

    /// <summary>
    /// Follows the same pattern as the update flow, with the download folder, URL and captions
    /// chosen by operating system bitness. ReadPrimaryConfig is called three times with different
    /// keys: before the folder check, before the URL check and before the download. Each step
    /// therefore uses the fields as left by the most recent read.
    /// </summary>
    private void StartDownloadClick2(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                MessageBox.Show(Module.ResolveCaption<string>(2251121290u), Module.ResolvePath<string>(2715133849u),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Disabled for the whole attempt; each return path and the catch below re-enable it.
            this.buttonLinkAdd.Enabled = false;
            // On a 64-bit system, the folder is created if missing. If it exists and already holds
            // fileName, the user is asked what to do with the file.
            if (Environment.Is64BitOperatingSystem)
            {
                ReadPrimaryConfig(Module.ResolveFormat<string>(2426688312u));
                if (Directory.Exists(Application.StartupPath + Module.ResolveCaption<string>(946326373u)))
                {
                    if (File.Exists(Application.StartupPath + Module.ResolvePath<string>(2189180235u) + this.fileName))
                    {
                        DialogResult dialogResult = MessageBox.Show(Module.ResolveText<string>(3839182780u), Module.ResolveCaption<string>(4277423391u),
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        // No opens the existing file, Cancel or closing the dialog aborts, and Yes
                        // falls through to wipe the folder.
                        if (dialogResult == DialogResult.No)
                        {
                            this.buttonLinkAdd.Enabled = true;
                            Process.Start(Application.StartupPath + Module.ResolveCaption<string>(267135594u) + this.fileName);
                            return;
                        }
                        if (dialogResult != DialogResult.Yes)
                        {
                            this.buttonLinkAdd.Enabled = true;
                            return;
                        }
                        // The recursive delete clears the whole folder before it is recreated
                        // empty for the new download.
                        Directory.Delete(Application.StartupPath + Module.ResolveCaption<string>(946326373u), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.ResolveCaption<string>(946326373u));
                    }
                }
                else
                {
                    Directory.CreateDirectory(Application.StartupPath + Module.ResolvePath<string>(1976091366u));
                }
            }
            else
            {
                // Same decision for 32-bit systems, using its own set of configured paths and
                // prompt text.
                ReadPrimaryConfig(Module.ResolvePath<string>(2524034172u));
                if (Directory.Exists(Application.StartupPath + Module.ResolveFormat<string>(2327013451u)))
                {
                    if (File.Exists(Application.StartupPath + Module.ResolveStatus<string>(3983055781u) + this.fileName))
                    {
                        DialogResult dialogResult = MessageBox.Show(Module.ResolvePath<string>(3537048058u), Module.ResolvePath<string>(1372969452u),
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (dialogResult == DialogResult.No)
                        {
                            this.buttonLinkAdd.Enabled = true;
                            Process.Start(Application.StartupPath + Module.ResolveText<string>(4206389907u) + this.fileName);
                            return;
                        }
                        if (dialogResult != DialogResult.Yes)
                        {
                            this.buttonLinkAdd.Enabled = true;
                            return;
                        }
                        Directory.Delete(Application.StartupPath + Module.ResolveCaption<string>(946326373u), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.ResolveText<string>(2375439192u));
                    }
                }
                else
                {
                    Directory.CreateDirectory(Application.StartupPath + Module.ResolveStatus<string>(1440564880u));
                }
            }

            // Bitness is tested again so the reachability check uses the URL from a fresh
            // configuration read for the matching platform.
            if (!Environment.Is64BitOperatingSystem)
            {
                ReadPrimaryConfig(Module.ResolveFormat<string>(250197033u));
                if (!CanOpenUrl(this.sourceUrl))
                {
                    MessageBox.Show(Module.ResolveStatus<string>(3943749253u) + Environment.NewLine + Environment.NewLine + Module.ResolveStatus<string>(951225296u),
                        Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1,
                        default(MessageBoxOptions), Module.ResolveFormat<string>(2109470158u));
                    this.buttonLinkAdd.Enabled = true;
                    return;
                }
            }
            else
            {
                ReadPrimaryConfig(Module.ResolveStatus<string>(2853059825u));
                if (!CanOpenUrl(this.sourceUrl))
                {
                    MessageBox.Show(Module.ResolveText<string>(2453364403u) + Environment.NewLine + Environment.NewLine + Module.ResolveCaption<string>(4046330533u),
                        Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1,
                        default(MessageBoxOptions), Module.ResolveFormat<string>(2109470158u));
                    this.buttonLinkAdd.Enabled = true;
                    return;
                }
            }

            // Both branches attach the same progress and completion handlers. They differ only in
            // the configuration key, the button caption and the target folder.
            if (!Environment.Is64BitOperatingSystem)
            {
                ReadPrimaryConfig(Module.ResolveStatus<string>(1780546330u));
                this.buttonLinkAdd.Text = Module.ResolveStatus<string>(4276377410u);
                // DownloadFileAsync returns immediately; the stopwatch is started just before it
                // so the speed label counts from the start of this transfer.
                using (this.webClient = new WebClient())
                {
                    this.webClient.DownloadFileCompleted += this.HandleUpdateCompleted;
                    this.webClient.DownloadProgressChanged += this.UpdateDownloadProgress3;
                    this.stopwatch.Start();
                    this.webClient.DownloadFileAsync(new Uri(this.sourceUrl),
                        Application.StartupPath + Module.ResolveText<string>(4206389907u) + this.fileName2);
                }
            }
            else
            {
                ReadPrimaryConfig(Module.ResolveCaption<string>(3885729670u));
                this.buttonLinkAdd.Text = Module.ResolveCaption<string>(4029266119u);
                using (this.webClient = new WebClient())
                {
                    this.webClient.DownloadFileCompleted += this.HandleUpdateCompleted;
                    this.webClient.DownloadProgressChanged += this.UpdateDownloadProgress3;
                    this.stopwatch.Start();
                    this.webClient.DownloadFileAsync(new Uri(this.sourceUrl),
                        Application.StartupPath + Module.ResolveFormat<string>(3365421660u) + this.fileName2);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception before the download is queued clears the client and restores the
            // button and its caption.
            this.webClient = null;
            MessageBox.Show(ex.Message);
            this.buttonLinkAdd.Enabled = true;
            this.buttonLinkAdd.Text = Module.ResolveStatus<string>(3236779796u);
        }
    }

    /// <summary>
    /// Uses the same arithmetic as ReportDownloadProgress3 but its own format strings. For example,
    /// 5,242,880 bytes after 10 s shows 5120 / 10 = 512 KB/s and 5 MB received. Both flows write to
    /// the same progress bar and labels.
    /// </summary>
    private void UpdateDownloadProgress3(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.ResolveFormat<string>(842379692u),
            (e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.ResolveStatus<string>(1204244389u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveFormat<string>(800720093u);
        this.sizeLabel2.Text = string.Format(Module.ResolveFormat<string>(3417570415u),
            (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolveText<string>(485919922u)),
            (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveCaption<string>(4074506123u)));
    }

    /// <summary>
    /// Mirrors HandleDownloadCompleted5. It resets the stopwatch, drops the client and checks the
    /// same outcomes in the same order: cancelled without a connection, cancelled with one, failed,
    /// then succeeded.
    /// </summary>
    private void HandleUpdateCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.stopwatch.Reset();
            this.webClient = null;
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show(Module.ResolveCaption<string>(2039751345u));
                this.progressBar2.Value = 0;
                this.sizeLabel2.Text = Module.ResolveCaption<string>(1811476046u);
                this.speedLabel2.Text = Module.ResolvePath<string>(3016797870u);
                this.percentLabel2.Text = Module.ResolvePath<string>(1004925599u);
                this.buttonLinkAdd.Enabled = true;
                this.buttonLinkAdd.Text = Module.ResolvePath<string>(4002531394u);
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                MessageBox.Show(Module.ResolveText<string>(2026057585u));
                this.progressBar2.Value = 0;
                this.sizeLabel2.Text = Module.ResolvePath<string>(3108121671u);
                this.speedLabel2.Text = Module.ResolveCaption<string>(3167040045u);
                this.percentLabel2.Text = Module.ResolvePath<string>(1004925599u);
                this.buttonLinkAdd.Enabled = true;
                this.buttonLinkAdd.Text = Module.ResolveStatus<string>(3236779796u);
            }
            else if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                this.progressBar2.Value = 0;
                this.buttonLinkAdd.Enabled = true;
                this.buttonLinkAdd.Text = Module.ResolveStatus<string>(3236779796u);
            }
            else if (!e.Cancelled)
            {
                // A successful download is unpacked by UnpackArchive on a worker thread, and
                // HandleInstallCompleted handles the result.
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += this.UnpackArchive;
                worker.RunWorkerCompleted += this.HandleInstallCompleted;
                worker.RunWorkerAsync();
            }
        }
        catch (Exception ex)
        {
            // If handling the completion throws, the whole progress display is reset to its idle
            // state and the button is restored, so the form can start another download.
            this.webClient = null;
            MessageBox.Show(ex.Message);
            this.buttonLinkAdd.Enabled = true;
            this.sizeLabel2.Text = Module.ResolveStatus<string>(2803926665u);
            this.speedLabel2.Text = Module.ResolvePath<string>(3016797870u);
            this.buttonLinkAdd.Text = Module.ResolveStatus<string>(3236779796u);
            this.progressBar2.Value = 0;
            this.percentLabel2.Text = Module.ResolveCaption<string>(2262391526u);
        }
    }

    /// <summary>
    /// Reads configuration and passes sourceUrl to Process.Start, as OpenDownloadedFile does, but
    /// without touching any checkbox.
    /// </summary>
    private void OpenLinkClick(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            ReadPrimaryConfig(Module.ResolveCaption<string>(388131571u));
            Process.Start(this.sourceUrl);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    #endregion
}
