/*
 * Handles downloading, checking and launching a tool kept in a folder under the application's
 * startup path. OnOpenButtonClick decides whether the local copy is missing, outdated or usable,
 * then either launches it or starts an asynchronous WebClient download.
 * OnOpenButtonDownloadProgress updates the progress labels and records the expected size in
 * totalBytes. OnStartButton8DownloadCompleted verifies a finished download against that size,
 * retries or gives up, and unzips a good file on a BackgroundWorker. When isBusy is set, failures
 * go to logText and control passes on to the next button by PerformClick instead of showing
 * dialogs; webClient, stopwatch, totalBytes and startButton8Retries are shared across these
 * handlers.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Runs when the startButton8 transfer ends, whether it finished, was cancelled or failed.
    /// Outcomes are checked in order: cancellation, then size mismatch, then success.
    /// </summary>
    private void OnStartButton8DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and webClient cleared before any branch, so every path out of
            // this handler leaves no transfer recorded and the timer restarts at zero next time.
            stopwatch.Reset();
            webClient = null;
            // A cancelled transfer leaves a partial file, which is deleted; internet availability
            // only selects which message and icon the user sees.
            if (e.Cancelled)
            {
                if (!IsInternetAvailable())
                {
                    MessageBox.Show(Module.bo<string>(2327551103u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Application.StartupPath + Module.bo<string>(3708759489u)))
                    {
                        File.Delete(Application.StartupPath + Module.bq<string>(1948266709u));
                    }
                    progressBar2.Value = 0;
                    bytesLabel2.Text = Module.bq<string>(536491620u);
                    speedLabel2.Text = Module.bn<string>(3275398497u);
                    percentLabel2.Text = Module.bo<string>(2442420873u);
                    messageLabel.Text = "";
                    if (isBusy)
                    {
                        ResetInterface();
                    }
                    startButton8.Enabled = true;
                    return;
                }
                if (IsInternetAvailable())
                {
                    MessageBox.Show(Module.bm<string>(3169735407u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Application.StartupPath + Module.bo<string>(3708759489u)))
                    {
                        File.Delete(Application.StartupPath + Module.bq<string>(1948266709u));
                    }
                    progressBar2.Value = 0;
                    bytesLabel2.Text = Module.bp<string>(1182964755u);
                    speedLabel2.Text = Module.bq<string>(3950612616u);
                    percentLabel2.Text = Module.bq<string>(1390021869u);
                    messageLabel.Text = "";
                    if (isBusy)
                    {
                        ResetInterface();
                    }
                    startButton8.Enabled = true;
                }
                return;
            }

            // A finished transfer counts as good only if the file size equals totalBytes, the
            // total last reported during the download (OnOpenButtonDownloadProgress sets it).
            if (new FileInfo(Application.StartupPath + Module.bm<string>(4043568905u)).Length != totalBytes)
            {
                // Retries are capped. With startButton8Retries at 0, the first mismatch makes it 1
                // and retries, the second makes it 2 and retries, and the third sees 2 and gives
                // up, so there are three attempts in all.
                if (startButton8Retries >= 2)
                {
                    if (Directory.Exists(Application.StartupPath + Module.bp<string>(4184010233u)))
                    {
                        Directory.Delete(Application.StartupPath + Module.bq<string>(2139479066u), true);
                    }
                    if (!isBusy)
                    {
                        MessageBox.Show(Module.bo<string>(4159522804u), Module.bq<string>(3767289064u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        startButton8.Enabled = true;
                        messageLabel.Text = "";
                        // In busy mode the failure is logged and the open button's handler runs
                        // next, continuing the sequence instead of stopping at a dialog.
                        logText = logText + Module.bo<string>(2394461594u) + Environment.NewLine;
                        openButton.PerformClick();
                    }
                    // The counter is cleared after giving up so a later manual start gets its full
                    // set of attempts.
                    startButton8Retries = 0;
                    progressBar2.Value = 0;
                    bytesLabel2.Text = Module.bo<string>(1242992748u);
                    speedLabel2.Text = Module.bo<string>(1745737952u);
                    percentLabel2.Text = Module.bo<string>(2442420873u);
                    messageLabel.Text = "";
                    startButton8.Enabled = true;
                    return;
                }

                startButton8Retries++;
                if (Directory.Exists(Application.StartupPath + Module.bn<string>(52824207u)))
                {
                    Directory.Delete(Application.StartupPath + Module.bq<string>(2139479066u), true);
                }
                messageLabel.Text = Module.bq<string>(3949071100u);
                // PerformClick only raises Click on an enabled button, so the button is enabled
                // first to restart the download.
                startButton8.Enabled = true;
                startButton8.PerformClick();
                // If the restart created a new transfer, the button is disabled again so it can't
                // be clicked during that download.
                if (HasWebClient())
                {
                    startButton8.Enabled = false;
                }
                return;
            }

            startButton8Retries = 0;
            if (!isBusy)
            {
                statusLabel5.Text = Module.bn<string>(2302606423u);
            }
            // Extraction runs off the UI thread; OnStartButton8UnzipCompleted handles its result.
            BackgroundWorker extractWorker = new BackgroundWorker();
            extractWorker.DoWork += HandlerCache.Instance.UnzipStartButton8Archive;
            extractWorker.RunWorkerCompleted += OnStartButton8UnzipCompleted;
            extractWorker.RunWorkerAsync();
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                startButton8.Enabled = true;
                logText = logText + Module.bn<string>(1395328863u) + Environment.NewLine;
                openButton.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                startButton8Retries = 0;
                progressBar2.Value = 0;
                bytesLabel2.Text = Module.bq<string>(536491620u);
                speedLabel2.Text = Module.bn<string>(3275398497u);
                percentLabel2.Text = Module.bn<string>(26204178u);
                messageLabel.Text = "";
                startButton8.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Only one transfer may run at a time, so a click while a WebClient exists just shows a
    /// message.
    /// </summary>
    private void OnOpenButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                MessageBox.Show(Module.bq<string>(3431607647u), Module.bq<string>(2386865041u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // LoadSetting fills settingValue. In busy mode a matching value skips this tool and
            // passes control to startButton9.
            LoadSetting(Module.bq<string>(3098238504u));
            if (isBusy && string.Equals(settingValue, Module.bp<string>(1639219132u)))
            {
                startButton9.PerformClick();
                return;
            }

            // The button stays disabled while this tool is checked or fetched. Each early return
            // below enables it again, but the path that starts a download does not.
            openButton.Enabled = false;
            // ReadConfig runs before executableName and downloadUrl are used below.
            ReadConfig(Module.bo<string>(88216320u));
            // The folder is rebuilt empty when it is missing, lacks the executable, or holds an
            // outdated copy. Only a present, current copy skips the download.
            if (!Directory.Exists(Application.StartupPath + Module.bm<string>(1400820193u)))
            {
                Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(2269326653u));
            }
            else if (!File.Exists(Application.StartupPath + Module.bq<string>(2296642704u) + executableName))
            {
                Directory.Delete(Application.StartupPath + Module.bq<string>(2269326653u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(319341433u));
            }
            else if (IsFileOutdated(Application.StartupPath + Module.bq<string>(2296642704u) + executableName, downloadUrl))
            {
                if (isBusy)
                {
                    Directory.Delete(Application.StartupPath + Module.bn<string>(3010094914u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(319341433u));
                }
                else
                {
                    // Yes goes on to a fresh download, No launches the existing copy, and Cancel
                    // or closing the dialog aborts.
                    DialogResult result = MessageBox.Show(Module.bo<string>(768585066u) + Environment.NewLine + Environment.NewLine + Module.bm<string>(3070281883u), Module.bo<string>(2370817227u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.No)
                    {
                        openButton.Enabled = true;
                        LaunchProcess(Application.StartupPath + Module.bq<string>(1197267996u), executableName);
                        return;
                    }
                    if (result != DialogResult.Yes)
                    {
                        openButton.Enabled = true;
                        return;
                    }
                    Directory.Delete(Application.StartupPath + Module.bo<string>(319341433u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bm<string>(1400820193u));
                }
            }
            else
            {
                openButton.Enabled = true;
                if (isBusy)
                {
                    startButton9.PerformClick();
                }
                else
                {
                    LaunchProcess(Application.StartupPath + Module.bn<string>(2523698877u), executableName);
                }
                return;
            }

            // DownloadFile is checked before the transfer starts, and a false result ends the
            // attempt.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    openButton.Enabled = true;
                    logText = logText + Module.bm<string>(1764148077u) + Environment.NewLine;
                    startButton9.PerformClick();
                }
                else
                {
                    MessageBox.Show(Module.bo<string>(2991337456u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(1149766125u), Module.bq<string>(3767289064u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(3450533301u));
                    openButton.Enabled = true;
                }
                return;
            }

            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += OnOpenButtonDownloadCompleted;
                webClient.DownloadProgressChanged += OnOpenButtonDownloadProgress;
                // The stopwatch starts just before the transfer, so the speed shown by the
                // progress handler is measured from this point.
                stopwatch.Start();
                webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bo<string>(1863378868u));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                openButton.Enabled = true;
            }
            else
            {
                openButton.Enabled = true;
                logText = logText + Module.bp<string>(3873381224u) + Environment.NewLine;
                startButton9.PerformClick();
            }
        }
    }

    private void OnOpenButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Byte counts are divided by 1024 twice to get megabytes, so 5,242,880 bytes shows as
        // 5.00MB.
        bytesLabel2.Text =
                String.Format("Downloaded {0}MB / {1}MB",
                (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
                (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // Speed is kilobytes received divided by elapsed seconds. For example, 2,048,000 bytes
        // after 10 s gives 2000 / 10 = 200.00.
        speedLabel2.Text = String.Format("({0:0.00}Kb/s)", (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        // The completion handler compares the saved file's length with this value to detect a
        // truncated download.
        totalBytes = e.TotalBytesToReceive;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "% Download Complete";
        // The bar is set directly to the percentage (0 to 100) reported by WebClient.
        progressBar2.Value = e.ProgressPercentage;
    }
}
