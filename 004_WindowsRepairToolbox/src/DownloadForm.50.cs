/*
 * Runs a chain of asynchronous file downloads for a WinForms form and reports their progress. When
 * IncludeImagesCheck is ticked, BeginUpdate starts the first download; its completion handler
 * checks that the file on disk matches the size reported during the transfer, retries a mismatch,
 * and on success hands on to StartFileDownload. StartFileDownload's completion runs the same check
 * and then starts RunUpdateWork2 on a BackgroundWorker. With the box unticked, ContinueUpdate runs
 * instead and picks its own path from RefreshCheck and ArchiveCheckBox. All steps share webClient,
 * stopwatch, totalBytes, downloadUrl and fileName, plus one retry counter for each of the two
 * checked downloads.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Size the server reported for the transfer in progress, copied from every progress event. The
    /// completion handlers compare the saved file's length against it. If no progress event fires,
    /// it keeps the value from the previous download.
    /// </summary>
    private long totalBytes;
    private WebClient webClient;
    /// <summary>
    /// Retry counter for the download started by BeginUpdate. A size mismatch raises it while it is
    /// below 2. At 2 it is reset to 0 and the handler gives up.
    /// </summary>
    private int SkipCount;
    /// <summary>
    /// Retry counter for the download started by StartFileDownload. It follows the same below-2
    /// rule as SkipCount and is reset to 0 when that download gives up.
    /// </summary>
    private int failCount;
    private System.Windows.Forms.CheckBox IncludeImagesCheck;
    private System.Windows.Forms.ProgressBar progressBar2;
    private System.Windows.Forms.GroupBox statusGroup;
    private System.Windows.Forms.Label percentLabel2;
    private System.Windows.Forms.Label sizeLabel;
    private System.Windows.Forms.Label speedLabel2;
    private System.Windows.Forms.CheckBox RefreshCheck;
    private System.Windows.Forms.CheckBox ArchiveCheckBox;
    private System.Windows.Forms.Button cancelButton18;
    /// <summary>
    /// Measures elapsed time for the speed readout. It is started before each download and reset
    /// (stopped and zeroed) in each completion handler, so each transfer's speed is timed from
    /// zero.
    /// </summary>
    private Stopwatch stopwatch;
    private string downloadUrl;
    private string fileName;

    /// <summary>
    /// Starts the first download when IncludeImagesCheck is ticked; otherwise it skips straight to
    /// ContinueUpdate. It also serves as the retry entry point, called again from
    /// OnDownloadCompleted52 after a size mismatch.
    /// </summary>
    private void BeginUpdate()
    {
        if (IncludeImagesCheck.Checked)
        {
            try
            {
                // Called before the WebClient is created, so its work is done before downloadUrl
                // and fileName are read for the request.
                LoadSettingsFromXml(Module.bv<string>(2717226105u));
                // Sets the status title only when it does not already equal the compared text.
                if (statusGroup.Text != Module.bt<string>(1714685596u))
                {
                    statusGroup.Text = Module.bv<string>(3285409346u);
                }
                WebClient client = (this.webClient = new WebClient());
                try
                {
                    // Handlers are attached before DownloadFileAsync starts the transfer, so the
                    // progress and completion events for this download reach the two handlers
                    // below.
                    webClient.DownloadFileCompleted += OnDownloadCompleted52;
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgress10);
                    stopwatch.Start();
                    // DownloadFileAsync returns at once, and the rest of the chain continues in
                    // OnDownloadCompleted52. A bad URL throws UriFormatException here, which the
                    // catch below turns into a message box.
                    webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bv<string>(1713156132u) + fileName);
                }
                finally
                {
                    if (client != null)
                    {
                        client.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Clears the shared client so no later step reuses a client that failed to start,
                // then resets the controls through RefreshControlStates.
                webClient = null;
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                RefreshControlStates();
            }
        }
        else
        {
            ContinueUpdate();
        }
    }

    /// <summary>
    /// Updates the speed, percentage and size labels for the first download.
    /// </summary>
    private void OnDownloadProgress10(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        // Speed in KB/s is bytes received / 1024 / elapsed seconds. For example, 2,097,152 bytes
        // after 4 s gives 2048 / 4 = 512.
        speedLabel2.Text = string.Format(Module.bs<string>(2467724074u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bw<string>(592865034u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(3909989356u);
        // Both sizes are shown in MB by dividing by 1024 twice. For example, 5,242,880 bytes gives
        // 5.
        sizeLabel.Text = string.Format(Module.bs<string>(3143678363u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(2946098334u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bv<string>(749163905u)));
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Decides what follows the first download. A cancellation shows a message that depends on
    /// whether CanReachInternet succeeds, deletes the partial file and stops. A complete file moves
    /// on to StartFileDownload, and a short one is retried or abandoned.
    /// </summary>
    private void OnDownloadCompleted52(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            stopwatch.Reset();
            progressBar2.Value = 0;
            // The connectivity check only chooses between two message texts and icons (Hand when
            // offline, Asterisk when online). Both branches delete the partial file.
            if (e.Cancelled && !CanReachInternet())
            {
                MessageBox.Show(Module.bv<string>(327371559u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bs<string>(2578456665u) + fileName))
                {
                    File.Delete(Application.StartupPath + Module.bs<string>(2578456665u) + fileName);
                }
            }
            else if (e.Cancelled && CanReachInternet())
            {
                MessageBox.Show(Module.bu<string>(2489235152u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bu<string>(2939642523u) + fileName))
                {
                    File.Delete(Application.StartupPath + Module.bt<string>(3658106852u) + fileName);
                }
            }
            // The labels are reset on every outcome, before the branches below.
            sizeLabel.Text = Module.bt<string>(2800523112u);
            speedLabel2.Text = Module.bu<string>(478830171u);
            percentLabel2.Text = Module.bu<string>(4042727670u);
            statusGroup.Text = Module.bv<string>(2545954556u);
            // Returns before the length check, because FileInfo.Length throws
            // FileNotFoundException for the partial file that was just deleted.
            if (e.Cancelled)
            {
                return;
            }
            // The file counts as complete only when its length equals the last TotalBytesToReceive
            // seen in a progress event.
            if (new FileInfo(Application.StartupPath + Module.bt<string>(3658106852u) + fileName).Length == totalBytes)
            {
                StartFileDownload();
            }
            else if (SkipCount < 2)
            {
                SkipCount++;
                if (File.Exists(Application.StartupPath + Module.bw<string>(3165771138u) + fileName))
                {
                    File.Delete(Application.StartupPath + Module.bt<string>(3658106852u) + fileName);
                }
                statusGroup.Text = Module.bu<string>(4130187395u);
                // Re-entering BeginUpdate starts a fresh WebClient with the same handlers; the
                // retry does not loop inside this method.
                BeginUpdate();
            }
            else
            {
                if (File.Exists(Application.StartupPath + Module.bu<string>(2939642523u) + fileName))
                {
                    File.Delete(Application.StartupPath + Module.bu<string>(2939642523u) + fileName);
                }
                MessageBox.Show(Module.bw<string>(2643726270u), Module.bt<string>(3191832353u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                // Resets the counter so a later run starts again with two retries.
                SkipCount = 0;
                progressBar2.Value = 0;
                sizeLabel.Text = Module.bu<string>(2946147615u);
                speedLabel2.Text = Module.bv<string>(2992627556u);
                percentLabel2.Text = Module.bu<string>(4042727670u);
                statusGroup.Text = Module.bs<string>(789280257u);
                RefreshControlStates();
            }
        }
        catch (Exception ex)
        {
            // Any exception in the checks above (for example an IO failure on delete or FileInfo)
            // is shown and the controls are reset; the chain stops here.
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            RefreshControlStates();
        }
    }

    /// <summary>
    /// Second step of the chain, with the same structure as BeginUpdate. It also appends a
    /// timestamped line to a log file before downloading, and it returns straight after starting
    /// the transfer so ContinueUpdate runs only when IncludeImagesCheck is unticked.
    /// </summary>
    private void StartFileDownload()
    {
        if (IncludeImagesCheck.Checked)
        {
            try
            {
                LoadSettingsFromXml(Module.bw<string>(657727465u));
                if (statusGroup.Text != Module.bu<string>(3305152781u))
                {
                    statusGroup.Text = Module.bt<string>(3988537333u);
                }
                // The true argument opens the file for appending and creates it if absent, so each
                // run adds a line instead of overwriting the file.
                StreamWriter writer = new StreamWriter(Application.StartupPath + Module.bs<string>(2990253759u), true);
                try
                {
                    // Writes a composite-format line with the current short time as the single
                    // argument.
                    writer.WriteLine(Module.bu<string>(2025719035u), DateTime.Now.ToShortTimeString());
                    writer.Close();
                }
                finally
                {
                    if (writer != null)
                    {
                        writer.Dispose();
                    }
                }
                WebClient client = (webClient = new WebClient());
                try
                {
                    // Attaches this step's own handlers. Its completion therefore goes to
                    // OnFileDownloadCompleted rather than back to OnDownloadCompleted52.
                    webClient.DownloadFileCompleted += OnFileDownloadCompleted;
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnFileDownloadProgress);
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bu<string>(2939642523u) + fileName);
                    return;
                }
                finally
                {
                    if (client != null)
                    {
                        client.Dispose();
                    }
                }
            } 
            catch (Exception ex)
            {
                // Same failure handling as BeginUpdate. The return keeps the exception path from
                // falling through to ContinueUpdate.
                webClient = null;
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                RefreshControlStates();
                return;
            }
        }
        // Reached only when IncludeImagesCheck is unticked, because both paths inside the if
        // return.
        ContinueUpdate();
    }

    /// <summary>
    /// Same label arithmetic as OnDownloadProgress10, applied to the second download. It also
    /// refreshes totalBytes for the length check in OnFileDownloadCompleted.
    /// </summary>
    private void OnFileDownloadProgress(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bu<string>(2306430742u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bu<string>(2399409939u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bs<string>(67003243u);
        sizeLabel.Text = string.Format(Module.bu<string>(296025761u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bs<string>(1831264018u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bt<string>(417742439u)));
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion of the second download. Unlike OnDownloadCompleted52, its cancel and give-up
    /// branches re-enable cancelButton18. On success it logs a line and hands the remaining work to
    /// a BackgroundWorker.
    /// </summary>
    private void OnFileDownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            stopwatch.Reset();
            // Each cancel branch resets its own labels inside the branch, so the shared reset used
            // by OnDownloadCompleted52 is absent here.
            if (e.Cancelled && !CanReachInternet())
            {
                MessageBox.Show(Module.bs<string>(3501402624u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bs<string>(2578456665u) + fileName))
                {
                    File.Delete(Application.StartupPath + Module.bv<string>(1713156132u) + fileName);
                }
                cancelButton18.Enabled = true;
                progressBar2.Value = 0;
                sizeLabel.Text = Module.bs<string>(360872741u);
                speedLabel2.Text = Module.bu<string>(478830171u);
                percentLabel2.Text = Module.bu<string>(4042727670u);
                statusGroup.Text = Module.bs<string>(789280257u);
            }
            else if (e.Cancelled && CanReachInternet())
            {
                MessageBox.Show(Module.bw<string>(502010187u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bt<string>(3658106852u) + fileName))
                {
                    File.Delete(Application.StartupPath + Module.bw<string>(3165771138u) + fileName);
                }
                cancelButton18.Enabled = true;
                progressBar2.Value = 0;
                sizeLabel.Text = Module.bv<string>(1842166688u);
                speedLabel2.Text = Module.bt<string>(2239868836u);
                percentLabel2.Text = Module.bt<string>(1729317903u);
                statusGroup.Text = Module.bw<string>(2138935258u);
            }
            // As in the first handler, this return keeps the length check below from reading a
            // file that was just deleted.
            if (e.Cancelled)
            {
                return;
            }
            if (new FileInfo(Application.StartupPath + Module.bs<string>(2578456665u) + fileName).Length == totalBytes)
            {
                // Forces the bar to 100, because the last progress event may have reported a lower
                // percentage.
                progressBar2.Value = 100;
                statusGroup.Text = Module.bu<string>(1206006769u);
                StreamWriter writer = new StreamWriter(Application.StartupPath + Module.bt<string>(807793766u), true);
                try
                {
                    writer.WriteLine(Module.bu<string>(1934316830u), DateTime.Now.ToShortTimeString());
                    writer.Close();
                }
                finally
                {
                    if (writer != null)
                    {
                        writer.Dispose();
                    }
                }
                // RunUpdateWork2 runs on a thread-pool thread. OnRunUpdateCompleted is raised when
                // it finishes, and on the UI thread when the worker is started from it, as it is
                // here inside a WebClient completion event.
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(RunUpdateWork2);
                backgroundWorker.RunWorkerCompleted += OnRunUpdateCompleted;
                backgroundWorker.RunWorkerAsync();
            }
            else if (failCount < 2)
            {
                failCount++;
                if (File.Exists(Application.StartupPath + Module.bv<string>(1713156132u) + fileName))
                {
                    File.Delete(Application.StartupPath + Module.bu<string>(2939642523u) + fileName);
                }
                statusGroup.Text = Module.bu<string>(3305152781u);
                StartFileDownload();
            }
            else
            {
                if (File.Exists(Application.StartupPath + Module.bs<string>(2578456665u) + fileName))
                {
                    File.Delete(Application.StartupPath + Module.bu<string>(2939642523u) + fileName);
                }
                MessageBox.Show(Module.bw<string>(2643726270u), Module.bv<string>(1558773767u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                failCount = 0;
                cancelButton18.Enabled = true;
                progressBar2.Value = 0;
                sizeLabel.Text = Module.bw<string>(3136968198u);
                speedLabel2.Text = Module.bw<string>(3638864962u);
                percentLabel2.Text = Module.bt<string>(1729317903u);
                statusGroup.Text = Module.bw<string>(2138935258u);
                RefreshControlStates();
            }
        } 
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            RefreshControlStates();
        }
    }

    /// <summary>
    /// Runs when IncludeImagesCheck is unticked. If RefreshCheck is ticked, it logs a line and
    /// starts a download that VerifyDownloadedFile finishes, then returns. Otherwise it calls
    /// PrepareAndDownload, preceded by CheckForUpdates only when ArchiveCheckBox is unticked.
    /// </summary>
    private void ContinueUpdate()
    {
        try
        {
            if (RefreshCheck.Checked)
            {
                if (statusGroup.Text != Module.bv<string>(1932398666u))
                {
                    statusGroup.Text = Module.bv<string>(428193343u);
                }
                // Uses the same append-mode log file as the success branch of
                // OnFileDownloadCompleted.
                StreamWriter writer = new StreamWriter(Application.StartupPath + Module.bt<string>(807793766u), true);
                try
                {
                    writer.WriteLine(Module.bw<string>(86605967u), DateTime.Now.ToShortTimeString());
                    writer.Close();
                }
                finally
                {
                    if (writer != null)
                    {
                        writer.Dispose();
                    }
                }
                // Unlike BeginUpdate and StartFileDownload, this step writes the log line before
                // LoadSettingsFromXml runs. The download still starts only after that call.
                LoadSettingsFromXml(Module.bs<string>(1885092509u));
                WebClient client = (webClient = new WebClient());
                try
                {
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(VerifyDownloadedFile);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ShowDownloadProgress2);
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bu<string>(1751512420u) + fileName);
                }
                finally
                {
                    if (client != null)
                    {
                        client.Dispose();
                    }
                }
                // Returns so the archive branch below does not also run while this download is in
                // progress.
                return;
            }
            if (ArchiveCheckBox.Checked)
            {
                PrepareAndDownload();
            }
            else
            {
                // CheckForUpdates completes its call before PrepareAndDownload starts; the archive
                // path skips it.
                CheckForUpdates();
                PrepareAndDownload();
            }
        } 
        catch (Exception ex)
        {
            // Exceptions from either branch, including those raised inside PrepareAndDownload or
            // CheckForUpdates, end up here and clear the shared client.
            webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            RefreshControlStates();
        }
    }
}
