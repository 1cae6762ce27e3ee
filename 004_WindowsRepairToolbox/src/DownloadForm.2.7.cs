/*
 * Downloads a tool into a Downloads folder under the startup path, reports progress, then checks
 * the result and either extracts it on a background worker or retries. The download click handler
 * works out the target for the OS architecture and asks before replacing an existing copy. It then
 * starts an asynchronous WebClient download whose progress and completion events feed the handlers
 * below. A size mismatch triggers up to two retries before giving up. When isBusy is set, failures
 * are appended to logText and startButton5 is clicked instead of showing dialogs. Switching tabs
 * moves a shared set of panels and labels into the selected page.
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
    /// When true, failures are logged to logText and handed on through startButton5 rather than
    /// shown in message boxes.
    /// </summary>
    private bool isBusy;
    /// <summary>
    /// Last TotalBytesToReceive from a progress event; WebClient reports -1 when the server gives
    /// no length.
    /// </summary>
    private long totalBytes;
    private WebClient webClient;
    /// <summary>
    /// Counts retries after an incomplete download; it is reset to 0 once the download gives up or
    /// is cancelled.
    /// </summary>
    private int ChartLeft;
    private TabControl tabs;
    private Label CpuTempLabel;
    private GroupBox MemoryGroup;
    private GroupBox statusGroup;
    private Label percentLabel;
    private Label bytesLabel;
    private Label speedLabel;
    private Button startButton5;
    private Label bytesLabel2;
    private Label speedLabel2;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private Label statusLabel;
    private Button ToolButtonNine;
    private Label messageLabel;
    private TableLayoutPanel MainLayoutPanel;
    private TableLayoutPanel SensorLayoutPanel;
    private TableLayoutPanel GraphLayoutPanel;
    private TableLayoutPanel StatusLayoutPanel;
    private TableLayoutPanel SettingsLayoutPanel;
    private TableLayoutPanel HelpLayoutPanel;
    private TableLayoutPanel AboutLayoutPanel;
    private TableLayoutPanel FooterLayoutPanel;
    private Label UptimeValueLabel;
    /// <summary>
    /// Started just before the async download and reset on completion, so speed is measured from
    /// the start of each attempt.
    /// </summary>
    private Stopwatch stopwatch;
    private string sourceUrl, targetPath, fileName, logText;

    void OnLinkLabelClicked2(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Process.Start with a URL hands it to the shell, which opens the default handler.
        Process.Start("http://www.neosmart.net/forums/");
    }

    /// <summary>
    /// A control can have only one parent, so adding these controls to the selected page's
    /// collection removes them from the page they were on. Indices above 3 leave everything where
    /// it is.
    /// </summary>
    void RefreshTabLayout(object sender, EventArgs e)
    {
        if (tabs.SelectedIndex == 0 || tabs.SelectedIndex == 1 || tabs.SelectedIndex == 2 || tabs.SelectedIndex == 3)
        {
            Control.ControlCollection controls = tabs.TabPages[tabs.SelectedIndex].Controls;
            controls.Add(CpuTempLabel);
            controls.Add(MainLayoutPanel);
            controls.Add(SensorLayoutPanel);
            controls.Add(GraphLayoutPanel);
            controls.Add(StatusLayoutPanel);
            controls.Add(SettingsLayoutPanel);
            controls.Add(HelpLayoutPanel);
            controls.Add(AboutLayoutPanel);
            controls.Add(UptimeValueLabel);
            controls.Add(FooterLayoutPanel);
            // Only tabs 1 and 2 also take the download group and its labels.
            if (tabs.SelectedIndex == 1 || tabs.SelectedIndex == 2)
            {
                controls.Add(MemoryGroup);
                controls.Add(statusGroup);
                controls.Add(bytesLabel);
                controls.Add(speedLabel);
                controls.Add(percentLabel);
            }
        }
    }

    void OnDownloadClicked4(object sender, EventArgs e)
    {
        try
        {
            // A second click while a client is active is refused here instead of starting a
            // parallel download.
            if (HasWebClient())
            {
                MessageBox.Show("A download is already in progress.", "Download", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            ToolButtonNine.Enabled = false;
            DialogResult result;
            if (Environment.Is64BitOperatingSystem)
            {
                // The architecture string is passed before targetPath, sourceUrl and fileName are
                // read below.
                LoadConfigXml("x64");
                if (Directory.Exists(GetStartupPath() + "\\Downloads"))
                {
                    if (File.Exists(GetStartupPath() + "\\Downloads\\" + targetPath))
                    {
                        // Yes replaces the copy, No runs the existing one, and Cancel or closing
                        // the dialog aborts. Each aborting path re-enables the button before
                        // returning.
                        result = MessageBox.Show("The tool has already been downloaded. Download it again?", "Download", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.No)
                        {
                            ToolButtonNine.Enabled = true;
                            LaunchProcess(GetStartupPath() + "\\Downloads", targetPath);
                            return;
                        }
                        if (result != DialogResult.Yes)
                        {
                            ToolButtonNine.Enabled = true;
                            return;
                        }
                        // The whole Downloads folder is wiped and recreated, not just the target
                        // file.
                        Directory.Delete(GetStartupPath() + "\\Downloads", true);
                        Directory.CreateDirectory(GetStartupPath() + "\\Downloads");
                    }
                }
                else
                {
                    Directory.CreateDirectory(GetStartupPath() + "\\Downloads");
                }
            }
            else
            {
                LoadConfigXml("x86");
                if (Directory.Exists(GetStartupPath() + "\\Downloads"))
                {
                    if (File.Exists(GetStartupPath() + "\\Downloads\\" + targetPath))
                    {
                        result = MessageBox.Show("The tool has already been downloaded. Download it again?", "Download", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.No)
                        {
                            ToolButtonNine.Enabled = true;
                            LaunchProcess(GetStartupPath() + "\\Downloads", targetPath);
                            return;
                        }
                        if (result != DialogResult.Yes)
                        {
                            ToolButtonNine.Enabled = true;
                            return;
                        }
                        Directory.Delete(GetStartupPath() + "\\Downloads", true);
                        Directory.CreateDirectory(GetStartupPath() + "\\Downloads");
                    }
                }
                else
                {
                    Directory.CreateDirectory(GetStartupPath() + "\\Downloads");
                }
            }
            // The download only starts when DownloadFile accepts the URL. Otherwise the code falls
            // through to the busy-log or message-box path.
            if (DownloadFile(sourceUrl))
            {
                using (webClient = new WebClient())
                {
                    webClient.DownloadFileCompleted += OnDownloadCompleted34;
                    webClient.DownloadProgressChanged += OnDownloadProgressChanged28;
                    // Progress events divide by this stopwatch's elapsed time, so it must run
                    // before the download begins.
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(sourceUrl), GetStartupPath() + "\\Downloads\\" + fileName);
                }
                return;
            }
            if (isBusy)
            {
                ToolButtonNine.Enabled = true;
                logText = logText + "The download could not be started." + GetNewLine();
                startButton5.PerformClick();
                return;
            }
            MessageBox.Show("The download could not be started." + GetNewLine() + GetNewLine() + "Please check your internet connection and try again.", "Download", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "https://downloads.example/");
            ToolButtonNine.Enabled = true;
        }
        catch (Exception ex)
        {
            // Clearing the client lets a later click pass the in-progress check.
            webClient = null;
            if (isBusy)
            {
                ToolButtonNine.Enabled = true;
                logText = logText + "The download failed." + GetNewLine();
                startButton5.PerformClick();
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            ToolButtonNine.Enabled = true;
        }
    }

    void OnDownloadProgressChanged28(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is kilobytes over elapsed seconds. For example, 2,097,152 bytes after 4 s gives
        // 2048 / 4 = 512.00 Kb/s.
        speedLabel2.Text = String.Format("{0} Kb/s", ((e.BytesReceived / 1024d) / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        for (; ; )
        {
            // Sizes are shown in MB with two decimals, so 1,572,864 bytes shows as 1.50. The
            // expected total is kept for the completeness check on completion.
            bytesLabel2.Text = String.Format("{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
            totalBytes = e.TotalBytesToReceive;
            break;
        }
    }

    void OnDownloadCompleted34(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Resetting here means the next attempt's speed is not measured against this attempt's
            // elapsed time.
            stopwatch.Reset();
            webClient = null;
            // A cancelled download never reaches the size check or a retry.
            if (e.Cancelled)
            {
                if (IsInternetAvailable())
                {
                    if (IsInternetAvailable())
                    {
                        ResetRecordingState();
                        ToolButtonNine.Enabled = true;
                    }
                    else
                    {
                        messageLabel.Text = "";
                        return;
                    }
                }
                else
                {
                    messageLabel.Text = "";
                }
                // Counters and labels return to idle values, so the next attempt starts with zero
                // retries and an empty progress bar.
                ChartLeft = 0;
                progressBar2.Value = 0;
                bytesLabel2.Text = "0.00 MB / 0.00 MB";
                speedLabel2.Text = "0.00 Kb/s";
                percentLabel2.Text = "0%";
                messageLabel.Text = "";
                ToolButtonNine.Enabled = true;
                return;
            }
            // The download counts as complete when the length was unknown (-1) and no error was
            // reported, or when the file on disk is exactly totalBytes long. For example,
            // 5,242,880 bytes on disk against a total of 5,242,880 starts extraction.
            if ((totalBytes < 0 && e.Error == null) || new FileInfo(GetStartupPath() + "\\Downloads\\" + fileName).Length == totalBytes)
            {
                statusLabel.Text = "Extracting...";
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += ExtractEntries_DoWork;
                worker.RunWorkerCompleted += ExtractEntries_RunWorkerCompleted;
                // Extraction runs off the UI thread, and its completion handler takes over from
                // here.
                worker.RunWorkerAsync();
                return;
            }
            // ChartLeft goes 0→1 on the first failure and 1→2 on the second. A third incomplete
            // result falls through to the failure report, so there are at most two retries.
            if (ChartLeft < 2)
            {
                ChartLeft++;
                // Removing the folder means a retried click finds no existing copy and takes the
                // create-directory branch without prompting.
                if (Directory.Exists(GetStartupPath() + "\\Downloads"))
                {
                    Directory.Delete(GetStartupPath() + "\\Downloads", true);
                }
                messageLabel.Text = "Retrying download...";
                // WinForms ignores PerformClick on a disabled button, so the button is enabled
                // just for the click and disabled again while the retry runs.
                ToolButtonNine.Enabled = true;
                ToolButtonNine.PerformClick();
                ToolButtonNine.Enabled = false;
                return;
            }
            if (isBusy)
            {
                ToolButtonNine.Enabled = true;
                logText = logText + "The downloaded file is incomplete." + GetNewLine();
                startButton5.PerformClick();
            }
            else
            {
                MessageBox.Show("The downloaded file is incomplete. Please try again later.", "Download", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            // After giving up, the retry counter and the progress display are cleared so that a
            // manual retry starts fresh.
            ChartLeft = 0;
            progressBar2.Value = 0;
            bytesLabel2.Text = "0.00 MB / 0.00 MB";
            speedLabel2.Text = "0.00 Kb/s";
            percentLabel2.Text = "0%";
            messageLabel.Text = "";
            ToolButtonNine.Enabled = true;
        }
        catch (Exception ex)
        {
            // A failure while checking or extracting also clears the client, so that a new
            // download can be started.
            webClient = null;
            if (isBusy)
            {
                ToolButtonNine.Enabled = true;
                logText = logText + "The download failed." + GetNewLine();
                startButton5.PerformClick();
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            ToolButtonNine.Enabled = true;
        }
    }
}
