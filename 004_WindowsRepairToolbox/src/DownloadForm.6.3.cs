/*
 * Downloads one package into a folder next to the executable, shows its progress and decides what
 * to do when the download ends. StartDownload picks a configuration by operating-system bitness
 * and checks any local copy. It then reuses the copy, clears it or asks the user, and starts an
 * asynchronous WebClient download. UpdateProgress refreshes the labels and stores the expected
 * size in totalBytes. The completion handler compares that size with the file on disk to choose
 * between extraction on a BackgroundWorker and a retry. The isBusy flag switches between showing
 * dialogs and appending to logText while clicking other buttons to carry on.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// When true, failures are appended to logText and the flow continues by clicking buttons; when
    /// false, most failures are shown in message boxes instead.
    /// </summary>
    private bool isBusy;
    private bool isPaused;
    /// <summary>
    /// Last TotalBytesToReceive seen by UpdateProgress; the completion handler compares the
    /// downloaded file's length with it to judge whether the download finished intact.
    /// </summary>
    private long totalBytes;
    private WebClient webClient;
    public static string sourceUrl;
    /// <summary>
    /// Used here only as a retry counter for size mismatches: incremented on each retry, and reset
    /// to 0 after giving up or when a non-busy exception is shown.
    /// </summary>
    private int cpuTempReading;
    /// <summary>
    /// When set while isBusy is true, the next StartDownload call only resets state and clears this
    /// flag, without downloading.
    /// </summary>
    private bool resumePending;
    private Button cancelButton18;
    private Label bytesLabel;
    private Label speedLabel3;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private Label statusLabel2;
    private Button installButton2;
    private Label messageLabel;
    private Button installButton;
    /// <summary>
    /// Restarted just before the download begins and stopped on completion; its elapsed seconds are
    /// the divisor for the speed shown by UpdateProgress.
    /// </summary>
    private Stopwatch stopwatch;
    private string downloadUrl2;
    private string fileName;
    /// <summary>
    /// Accumulates one line per failure in busy mode, each ending with Environment.NewLine.
    /// </summary>
    private string logText;

    /// <summary>
    /// Decides the outcome of a finished download: cancellation resets the UI, a full-size file
    /// goes to extraction, and a short file is retried until the counter limit is reached.
    /// </summary>
    private void OnDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            stopwatch.Stop();
            webClient = null;

            // Both cancelled branches delete the partial file, zero the progress display, reset
            // state when busy and re-enable installButton2; they differ only in the message and
            // its icon, chosen by current connectivity.
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show(Module.br<string>(3510216349u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Path.Combine(Application.StartupPath, Module.bn<string>(4220498877u))))
                {
                    File.Delete(Path.Combine(Application.StartupPath, Module.br<string>(185925027u)));
                }

                progressBar2.Value = 0;
                bytesLabel.Text = Module.bo<string>(502520193u);
                speedLabel3.Text = Module.bn<string>(2438510788u);
                percentLabel2.Text = Module.bp<string>(1589297073u);
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetState();
                }

                installButton2.Enabled = true;
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                MessageBox.Show(Module.bo<string>(338378706u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Path.Combine(Application.StartupPath, Module.br<string>(185925027u))))
                {
                    File.Delete(Path.Combine(Application.StartupPath, Module.br<string>(185925027u)));
                }

                progressBar2.Value = 0;
                bytesLabel.Text = Module.bo<string>(502520193u);
                speedLabel3.Text = Module.bn<string>(2438510788u);
                percentLabel2.Text = Module.bo<string>(1928096644u);
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetState();
                }

                installButton2.Enabled = true;
            }
            else if (!e.Cancelled)
            {
                // The file is complete only when its length equals totalBytes exactly: with
                // totalBytes 10,485,760, a file of 10,485,760 bytes is extracted, while 9,000,000
                // bytes falls into the retry or give-up branches.
                if (new FileInfo(Path.Combine(Application.StartupPath, Module.bq<string>(1716916850u))).Length == totalBytes)
                {
                    if (!isBusy)
                    {
                        statusLabel2.Text = Module.bq<string>(1099267945u);
                    }

                    // Extraction runs on a BackgroundWorker so the form stays responsive;
                    // OnUpdateCompleted receives control when ExtractUpdate returns.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += ExtractUpdate;
                    worker.RunWorkerCompleted += OnUpdateCompleted;
                    worker.RunWorkerAsync();
                }
                else if (cpuTempReading >= 2)
                {
                    if (Directory.Exists(Path.Combine(Application.StartupPath, Module.br<string>(3432065574u))))
                    {
                        Directory.Delete(Path.Combine(Application.StartupPath, Module.br<string>(3432065574u)), true);
                    }

                    if (isBusy)
                    {
                        installButton2.Enabled = true;
                        messageLabel.Text = "";
                        logText = string.Concat(logText, Module.br<string>(293777913u), Environment.NewLine);
                        // In busy mode the failure is recorded in logText and the cancel button is
                        // clicked to continue the busy sequence instead of showing a dialog.
                        cancelButton18.PerformClick();
                    }
                    else
                    {
                        MessageBox.Show(Module.bq<string>(1158807567u), Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    // Resetting the counter lets a later download start again with its full number
                    // of retries.
                    cpuTempReading = 0;
                    progressBar2.Value = 0;
                    bytesLabel.Text = Module.bn<string>(106565336u);
                    speedLabel3.Text = Module.bp<string>(4051408322u);
                    percentLabel2.Text = Module.bq<string>(205874922u);
                    messageLabel.Text = "";
                    installButton2.Enabled = true;
                }
                else
                {
                    cpuTempReading++;
                    // The partly extracted folder is removed before the retry so the new attempt
                    // starts from an empty location.
                    if (Directory.Exists(Path.Combine(Application.StartupPath, Module.bp<string>(290033996u))))
                    {
                        Directory.Delete(Path.Combine(Application.StartupPath, Module.bo<string>(2748804079u)), true);
                    }

                    messageLabel.Text = Module.bp<string>(3741723972u);
                    installButton2.Enabled = true;
                    // PerformClick has no effect on a disabled button, so the button is enabled
                    // just long enough to trigger the retry and then disabled again while the new
                    // download runs.
                    installButton2.PerformClick();
                    installButton2.Enabled = false;
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure while checking or deleting files lands here; the UI is reset the same
            // way as after a cancel, and busy mode logs the error and clicks the cancel button.
            webClient = null;
            if (!isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                cpuTempReading = 0;
            }

            progressBar2.Value = 0;
            bytesLabel.Text = Module.bo<string>(502520193u);
            speedLabel3.Text = Module.br<string>(3851750488u);
            percentLabel2.Text = Module.br<string>(3761873083u);
            messageLabel.Text = "";
            installButton2.Enabled = true;
            if (isBusy)
            {
                logText = string.Concat(logText, Module.bo<string>(2829846430u), Environment.NewLine);
                cancelButton18.PerformClick();
            }
        }
    }

    /// <summary>
    /// Prepares the target folder and starts the download, or skips it when a usable local copy
    /// exists. In busy mode every decision is made without asking the user.
    /// </summary>
    private void StartDownload(object sender, EventArgs e)
    {
        try
        {
            // Only one download may run at a time; a second request just warns and returns.
            if (IsDownloading())
            {
                MessageBox.Show(Module.bo<string>(256650760u), Module.br<string>(1803718317u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            UpdateElapsedTimer();
            // A pending resume in busy mode is consumed here: state is reset, the flag cleared and
            // nothing is downloaded.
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

            ReadVersionInfo(Module.br<string>(2357054703u));
            // In busy mode a specific sourceUrl value bypasses the download entirely and moves
            // straight on through installButton.
            if (isBusy && string.Equals(sourceUrl, Module.bn<string>(137145550u)))
            {
                installButton.PerformClick();
                return;
            }

            // The cancel button stays disabled during preparation and is re-enabled on most exit
            // paths, including reuse, declining the dialog, a failed pre-check and exceptions.
            cancelButton18.Enabled = false;
            if (!Environment.Is64BitOperatingSystem)
            {
                LoadConfig(Module.br<string>(2737270666u));
                if (Directory.Exists(Path.Combine(Application.StartupPath, Module.bp<string>(80282262u))))
                {
                    if (File.Exists(string.Concat(Application.StartupPath, Module.bo<string>(2756894658u), fileName)))
                    {
                        // When IsDownloadNeeded reports the local file is current, it is reused:
                        // busy mode moves on via installButton, otherwise the installer runs from
                        // the existing folder.
                        if (!IsDownloadNeeded(string.Concat(Application.StartupPath, Module.br<string>(2791197109u), fileName), downloadUrl2))
                        {
                            cancelButton18.Enabled = true;
                            if (isBusy)
                            {
                                installButton.PerformClick();
                            }
                            else
                            {
                                RunInstaller(Path.Combine(Application.StartupPath, Module.bn<string>(2280276080u)), fileName);
                            }

                            return;
                        }

                        // Busy mode replaces an outdated copy without asking by deleting and
                        // recreating its folder.
                        if (isBusy)
                        {
                            Directory.Delete(Path.Combine(Application.StartupPath, Module.bo<string>(3386446489u)), true);
                            Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bo<string>(3386446489u)));
                        }
                        else
                        {
                            // While paused, an outdated copy is left alone and the method returns
                            // without re-enabling the cancel button.
                            if (isPaused)
                            {
                                return;
                            }

                            // Yes deletes and recreates the folder for a fresh download, No runs
                            // the existing installer, and Cancel or closing the dialog simply
                            // returns.
                            DialogResult answer = MessageBox.Show(string.Concat(Module.bp<string>(3202514884u), Environment.NewLine, Environment.NewLine, Module.bn<string>(4227354975u)), Module.bq<string>(1776456472u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (answer == DialogResult.No)
                            {
                                cancelButton18.Enabled = true;
                                RunInstaller(Path.Combine(Application.StartupPath, Module.bn<string>(2280276080u)), fileName);
                                return;
                            }

                            if (answer != DialogResult.Yes)
                            {
                                cancelButton18.Enabled = true;
                                return;
                            }

                            Directory.Delete(Path.Combine(Application.StartupPath, Module.bo<string>(3386446489u)), true);
                            Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bo<string>(3386446489u)));
                        }
                    }
                    else
                    {
                        // A folder without the expected file is treated as stale: it is deleted
                        // and recreated empty.
                        Directory.Delete(Path.Combine(Application.StartupPath, Module.bn<string>(2280276080u)), true);
                        Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bo<string>(3386446489u)));
                    }
                }
                else
                {
                    Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bo<string>(3386446489u)));
                }
            }
            else
            {
                // The 64-bit path repeats the same reuse, prompt and clear logic with its own
                // configuration, but creates the folder first when it is missing.
                LoadConfig(Module.bn<string>(3538425514u));
                if (!Directory.Exists(Path.Combine(Application.StartupPath, Module.bn<string>(2280276080u))))
                {
                    Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.br<string>(3396114612u)));
                }

                if (File.Exists(string.Concat(Application.StartupPath, Module.bq<string>(1977626716u), fileName)))
                {
                    if (!IsDownloadNeeded(string.Concat(Application.StartupPath, Module.bn<string>(2737948347u), fileName), downloadUrl2))
                    {
                        cancelButton18.Enabled = true;
                        if (isBusy)
                        {
                            installButton.PerformClick();
                        }
                        else
                        {
                            RunInstaller(Path.Combine(Application.StartupPath, Module.br<string>(3396114612u)), fileName);
                        }

                        return;
                    }

                    if (isBusy)
                    {
                        Directory.Delete(Path.Combine(Application.StartupPath, Module.bq<string>(3600529455u)), true);
                        Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bn<string>(2280276080u)));
                    }
                    else
                    {
                        if (isPaused)
                        {
                            return;
                        }

                        DialogResult answer = MessageBox.Show(string.Concat(Module.bo<string>(3617780471u), Environment.NewLine, Environment.NewLine, Module.bq<string>(2438909440u)), Module.bq<string>(1776456472u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            cancelButton18.Enabled = true;
                            RunInstaller(Path.Combine(Application.StartupPath, Module.bq<string>(3600529455u)), fileName);
                            return;
                        }

                        if (answer != DialogResult.Yes)
                        {
                            cancelButton18.Enabled = true;
                            return;
                        }

                        Directory.Delete(Path.Combine(Application.StartupPath, Module.bq<string>(3600529455u)), true);
                        Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bq<string>(3600529455u)));
                    }
                }
                else
                {
                    Directory.Delete(Path.Combine(Application.StartupPath, Module.br<string>(3396114612u)), true);
                    Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bn<string>(2280276080u)));
                }
            }

            // A failed pre-check stops here before any file is written; busy mode logs it and
            // continues via installButton, otherwise an error dialog is shown.
            if (!TryDownloadData(downloadUrl2))
            {
                cancelButton18.Enabled = true;
                if (isBusy)
                {
                    logText = string.Concat(logText, Module.bq<string>(3912963124u), Environment.NewLine);
                    installButton.PerformClick();
                    return;
                }

                MessageBox.Show(string.Concat(Module.bn<string>(716377443u), Environment.NewLine, Environment.NewLine, Module.bp<string>(2892830534u)), Module.br<string>(2268349961u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(2173529218u));
                return;
            }

            using (webClient = new WebClient())
            {
                // Progress and completion are delivered through these handlers, which update the
                // labels and totalBytes and then judge the finished file.
                webClient.DownloadFileCompleted += OnDownloadCompleted3;
                webClient.DownloadProgressChanged += UpdateProgress;
                // Restarting the stopwatch immediately before DownloadFileAsync makes the speed
                // reflect only this download's time.
                stopwatch.Restart();
                webClient.DownloadFileAsync(new Uri(downloadUrl2), Path.Combine(Application.StartupPath, Module.bo<string>(224562961u)));
            }
        }
        catch (Exception ex)
        {
            // Clearing webClient marks no download as active; busy mode logs and continues,
            // otherwise the exception message is shown.
            webClient = null;
            if (isBusy)
            {
                cancelButton18.Enabled = true;
                logText = string.Concat(logText, Module.br<string>(2647393261u), Environment.NewLine);
                installButton.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                cancelButton18.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Speed is kilobytes received divided by elapsed seconds: 5,242,880 bytes after 4 seconds
    /// gives 5120 / 4 = 1280 KB/s. Sizes are shown in megabytes, so the same byte count is 5 MB.
    /// </summary>
    private void UpdateProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel3.Text = string.Format(Module.bo<string>(315752676u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bq<string>(3340416975u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4166454557u);
        bytesLabel.Text = string.Format(Module.br<string>(3671995678u), (e.BytesReceived / 1024d / 1024d).ToString(Module.br<string>(3618069235u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(2989800290u)));
        // Stored on every progress event so the completion handler can compare the final file
        // length against the size the server reported.
        totalBytes = e.TotalBytesToReceive;
    }
}
