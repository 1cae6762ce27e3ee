/*
 * Downloads zip packages into the Saves\Bits folder under the startup path, shows their progress,
 * checks that each finished file is the expected size, extracts it into PubVar.AIOfolder, and then
 * moves on to the next step. StartUpdateDownload and StartBitsDownload start the downloads, the
 * progress handlers record the expected total in totalBytes, and the completion handlers compare
 * the saved file against that total. The update handler either chains into a Bits download when
 * Verbose is checked or calls RunPrimaryWorkflow, while a successful Bits download always calls
 * RunPrimaryWorkflow. A size mismatch is retried up to twice, with lastIndex and failedAttempts
 * counting the attempts.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.IO;
using Ionic.Zip;

public partial class AppConfig : System.Windows.Forms.Form
{
    private void UpdateProgressDisplay(object sender, DownloadProgressChangedEventArgs e)
    {
        // Average speed since the shared stopwatch started. For example, 2,097,152 bytes received
        // after 4 seconds shows "512.00 KB/s".
        this.speedLabel.Text = string.Format("{0} KB/s", (e.BytesReceived / 1024.0 / this.downloadStopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + "%";
        this.bytesLabel.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
        // The last reported total is kept so the completion handler can compare the saved file's
        // length against it.
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void ExtractDownloadedUpdate(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.downloadStopwatch.Reset();
            this.progressBar.Value = 0;
            // Both cancelled branches delete the partial file and differ only in their message
            // text and icon, chosen by whether IsInternetAvailable returns true.
            if (e.Cancelled && !this.IsInternetAvailable())
            {
                MessageBox.Show("Cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                if (File.Exists(Application.StartupPath + @"\Saves\Bits\" + this.fileName))
                {
                    File.Delete(Application.StartupPath + @"\Saves\Bits\" + this.fileName);
                }
            }
            else if (e.Cancelled && this.IsInternetAvailable())
            {
                MessageBox.Show("Download cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                if (File.Exists(Application.StartupPath + @"\Saves\Bits\" + this.fileName))
                {
                    File.Delete(Application.StartupPath + @"\Saves\Bits\" + this.fileName);
                }
            }
            // The labels and status are reset on every completion, including cancellation, before
            // the code decides whether to go on.
            this.bytesLabel.Text = "-/-";
            this.speedLabel.Text = "-/-";
            this.percentLabel.Text = "-/-";
            this.statusGroup.Text = "Not Installed";
            // Any completion that was not cancelled goes on to the size check below.
            if (e.Cancelled)
            {
                return;
            }
            // The file passes only if its length on disk equals the TotalBytesToReceive value last
            // seen by the progress handler.
            if (new FileInfo(Application.StartupPath + @"\Saves\Bits\" + this.fileName).Length != this.totalBytes)
            {
                // lastIndex counts retries. Failures with lastIndex at 0 and then 1 each delete
                // the file and download again, so a third mismatch ends the attempts and resets
                // the counter to 0.
                if (this.lastIndex < 2)
                {
                    this.lastIndex++;
                    if (File.Exists(Application.StartupPath + @"\Saves\Bits\" + this.fileName))
                    {
                        File.Delete(Application.StartupPath + @"\Saves\Bits\" + this.fileName);
                    }
                    this.statusGroup.Text = "Not Installed";
                    // The status is set back to "Not Installed" before restarting the download.
                    this.StartUpdateDownload();
                }
                else
                {
                    if (File.Exists(Application.StartupPath + @"\Saves\Bits\" + this.fileName))
                    {
                        File.Delete(Application.StartupPath + @"\Saves\Bits\" + this.fileName);
                    }
                    MessageBox.Show("\"" + this.fileName + "\" failed integrity check.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.lastIndex = 0;
                    this.progressBar.Value = 0;
                    this.bytesLabel.Text = "-/-";
                    this.speedLabel.Text = "-/-";
                    this.percentLabel.Text = "-/-";
                    this.statusGroup.Text = "Not Installed";
                    this.ResetControlStates();
                }
                return;
            }

            // Each entry overwrites any existing file of the same name in PubVar.AIOfolder without
            // prompting.
            using (ZipFile zip = new ZipFile(Application.StartupPath + @"\Saves\Bits\" + this.fileName))
            {
                foreach (ZipEntry entry in zip)
                {
                    entry.Extract(PubVar.AIOfolder, ExtractExistingFileAction.OverwriteSilently);
                }
            }
            // Passing true appends to WRT.log instead of replacing it.
            using (StreamWriter log = new StreamWriter(Application.StartupPath + @"\WRT.log", true))
            {
                log.WriteLine("File Downloaded at: {0}", DateTime.Now.ToShortTimeString());
                log.WriteLine("");
                log.Close();
            }
            // When Verbose is checked, a Bits download runs next, and its completion handler calls
            // RunPrimaryWorkflow. Otherwise the workflow starts here directly.
            if (this.Verbose.Checked)
            {
                this.StartBitsDownload();
            }
            else
            {
                this.RunPrimaryWorkflow();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            this.ResetControlStates();
        }
    }

    private void StartBitsDownload()
    {
        try
        {
            // ReadConfig("Bits") runs before downloadUrl and fileName are used for the request
            // below.
            this.ReadConfig("Bits");
            // The completion handlers set the status to "Not Installed" before they call this
            // method, so on retries and chained downloads the status keeps that text.
            if (this.statusGroup.Text != "Not Installed")
            {
                this.statusGroup.Text = "Downloading";
            }
            using (StreamWriter logWriter = new StreamWriter(Application.StartupPath + @"\WRT.log", true))
            {
                logWriter.WriteLine("Download Bits item started at: {0}", DateTime.Now.ToShortTimeString());
                logWriter.Close();
            }
            // DownloadFileAsync returns at once. The result arrives through the two handlers
            // attached here, which keep updating the same shared labels and counters.
            using (this.webClient = new WebClient())
            {
                this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnBitsDownloadCompleted);
                this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnBitsDownloadProgress);
                // The stopwatch measures from the start of this download, because the completion
                // handler resets it afterwards.
                this.downloadStopwatch.Start();
                this.webClient.DownloadFileAsync(new Uri(this.downloadUrl), Application.StartupPath + @"\Saves\Bits\" + this.fileName);
            }
        }
        catch (Exception ex)
        {
            // If setup or the request throws, the client reference is cleared, and the controls
            // are reset so the user can try again.
            this.webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            this.ResetControlStates();
        }
    }

    private void OnBitsDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Same speed calculation as UpdateProgressDisplay, based on the stopwatch started in
        // StartBitsDownload.
        this.speedLabel.Text = string.Format("{0} KB/s", (e.BytesReceived / 1024.0 / this.downloadStopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + "%";
        this.bytesLabel.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
        // Stored for the size check in OnBitsDownloadCompleted.
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnBitsDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.downloadStopwatch.Reset();
            this.progressBar.Value = 0;
            // Both cancelled branches remove the partial file from the Saves\Bits folder.
            if (e.Cancelled && !this.IsInternetAvailable())
            {
                MessageBox.Show("Cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                if (File.Exists(Application.StartupPath + @"\Saves\Bits\" + this.fileName))
                {
                    File.Delete(Application.StartupPath + @"\Saves\Bits\" + this.fileName);
                }
            }
            else if (e.Cancelled && this.IsInternetAvailable())
            {
                MessageBox.Show("Download cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                if (File.Exists(Application.StartupPath + @"\Saves\Bits\" + this.fileName))
                {
                    File.Delete(Application.StartupPath + @"\Saves\Bits\" + this.fileName);
                }
            }
            this.bytesLabel.Text = "-/-";
            this.speedLabel.Text = "-/-";
            this.percentLabel.Text = "-/-";
            this.statusGroup.Text = "Not Installed";
            if (e.Cancelled)
            {
                return;
            }

            // A size mismatch is handled like the update download, but failedAttempts is counted
            // here instead of lastIndex.
            if (new FileInfo(Application.StartupPath + @"\Saves\Bits\" + this.fileName).Length != this.totalBytes)
            {
                // Up to two retries are made. After the third mismatch, the file is deleted, an
                // error is shown, and the counter returns to 0 so the next request starts fresh.
                if (this.failedAttempts < 2)
                {
                    this.failedAttempts++;
                    if (File.Exists(Application.StartupPath + @"\Saves\Bits\" + this.fileName))
                    {
                        File.Delete(Application.StartupPath + @"\Saves\Bits\" + this.fileName);
                    }
                    this.statusGroup.Text = "Not Installed";
                    // The retry calls StartBitsDownload again, and that call handles its own
                    // errors and logging.
                    this.StartBitsDownload();
                }
                else
                {
                    if (File.Exists(Application.StartupPath + @"\Saves\Bits\" + this.fileName))
                    {
                        File.Delete(Application.StartupPath + @"\Saves\Bits\" + this.fileName);
                    }
                    MessageBox.Show("\"" + this.fileName + "\" failed integrity check.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.failedAttempts = 0;
                    this.progressBar.Value = 0;
                    this.bytesLabel.Text = "-/-";
                    this.speedLabel.Text = "-/-";
                    this.percentLabel.Text = "-/-";
                    this.statusGroup.Text = "Not Installed";
                    this.ResetControlStates();
                }
                return;
            }

            // Extraction overwrites existing files in PubVar.AIOfolder silently.
            using (ZipFile zip = new ZipFile(Application.StartupPath + @"\Saves\Bits\" + this.fileName))
            {
                foreach (ZipEntry entry in zip)
                {
                    entry.Extract(PubVar.AIOfolder, ExtractExistingFileAction.OverwriteSilently);
                }
            }
            using (StreamWriter log = new StreamWriter(Application.StartupPath + @"\WRT.log", true))
            {
                log.WriteLine("File Downloaded at: {0}", DateTime.Now.ToShortTimeString());
                log.WriteLine("");
                // Both timestamps are taken right after extraction finishes, so they show the same
                // time.
                log.WriteLine("File Extracted at: {0}", DateTime.Now.ToShortTimeString());
                log.WriteLine("");
                log.Close();
            }
            // Unlike the update handler, this path always continues to RunPrimaryWorkflow after a
            // successful extraction.
            this.RunPrimaryWorkflow();
        }
        catch (Exception ex)
        {
            // Any failure during the check, extraction or logging is reported, and the controls
            // are reset.
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            this.ResetControlStates();
        }
    }
}
