/*
 * Runs two similar download flows in a WinForms form. Each click handler first refuses to start
 * while a download is running. It then loads settings, prepares a folder under the startup path
 * and checks that the source URL is reachable before starting an asynchronous WebClient file
 * download. The progress handlers update the shared labels and progress bar and record totalBytes,
 * which the completion handler compares with the saved file's length to decide between retrying
 * and starting a BackgroundWorker. The isBusy2 flag switches every failure path between showing
 * dialogs and a chained mode that appends to logText and clicks another button to move on.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// When true, failures are logged to logText and control passes to another button by a
    /// programmatic click; when false, the user sees message boxes and prompts instead.
    /// </summary>
    private bool isBusy2;
    /// <summary>
    /// The last TotalBytesToReceive seen by a progress handler, overwritten on every event; the
    /// completion handler compares it with the length of the file on disk.
    /// </summary>
    private long totalBytes;
    /// <summary>
    /// Assigned when a download starts and set back to null on completion or on any exception.
    /// </summary>
    private WebClient webClient;
    /// <summary>
    /// Counts retries after a size mismatch; only values 0 and 1 allow another attempt, and it
    /// returns to 0 once the flow gives up.
    /// </summary>
    private int counter39;
    private Button startButton;
    private Label bytesLabel2;
    private Label speedLabel2;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private Label statusLabel;
    private Label messageLabel;
    private Button Button104;
    private Button Button109;
    /// <summary>
    /// Started just before each download and reset when it completes, so elapsed time, the divisor
    /// in the speed figure, covers only the current download.
    /// </summary>
    private Stopwatch stopwatch;
    private string sourceUrl2;
    private string targetFolder;
    private string fileName2;
    /// <summary>
    /// Accumulates one entry per failure in chained mode, each followed by a newline.
    /// </summary>
    private string logText;

    private void StartButton_Click(object sender, EventArgs e)
    {
        try
        {
            // A second download is refused while one is running; the warning is the only effect
            // and nothing is disabled.
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bz<string>(3160012044u), Module.bz<string>(2035623930u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Button109 stays disabled during preparation, and every early return below re-enables
            // it before leaving.
            SetControlEnabled(this.Button109, false);
            LoadConfig(Module.bv<string>(1170142193u));
            // There are three folder cases: a missing folder is created, a folder lacking the
            // expected file is deleted and recreated, and a folder holding the file is checked
            // against the source URL.
            if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(2281393227u))))
            {
                if (FileExists(CombinePaths(GetStartupPath(), Module.bz<string>(2060239322u))))
                {
                    // If CheckRemoteFile returns false, nothing is downloaded: chained mode hands
                    // off to Button104, and interactive mode launches the installer from the
                    // existing folder.
                    if (!CheckRemoteFile(CombinePaths(GetStartupPath(), Module.bw<string>(443359469u)), this.sourceUrl2))
                    {
                        if (this.isBusy2)
                        {
                            SetControlEnabled(this.Button109, true);
                            ClickButton(this.Button104);
                            return;
                        }
                        SetControlEnabled(this.Button109, true);
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(3190396779u)), Module.bw<string>(1913431457u));
                        return;
                    }
                    // Chained mode replaces the existing folder without asking; interactive mode
                    // asks Yes/No/Cancel first.
                    if (this.isBusy2)
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3581217079u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1389229542u)));
                    }
                    else
                    {
                        DialogResult result = ShowMessageWithOptions(JoinFourStrings(Module.bu<string>(1240740802u), GetNewLine(), GetNewLine(), Module.bv<string>(817021572u)), Module.bu<string>(3833811487u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        // No launches from the existing folder, and Cancel or any other result
                        // just re-enables the button and stops; only Yes falls through to wipe the
                        // folder and download again.
                        if (result == DialogResult.No)
                        {
                            SetControlEnabled(this.Button109, true);
                            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(592854760u)), Module.bx<string>(3463949028u));
                            return;
                        }
                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(this.Button109, true);
                            return;
                        }
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(672045091u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1197090798u)));
                    }
                }
                else
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1389229542u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1197090798u)));
                }
            }
            else
            {
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2281393227u)));
            }
            // The reachability check happens before any client is created, so an unreachable
            // source leaves the freshly prepared folder empty and, in chained mode, adds a log
            // line and hands off to Button104.
            if (!TryFetchContent(this.sourceUrl2))
            {
                if (this.isBusy2)
                {
                    SetControlEnabled(this.Button109, true);
                    this.logText = JoinThreeStrings(this.logText, Module.bv<string>(615383997u), GetNewLine());
                    ClickButton(this.Button104);
                    return;
                }
                ShowMessageFull(JoinFourStrings(Module.bu<string>(26305814u), GetNewLine(), GetNewLine(), Module.bz<string>(3342228907u)), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bz<string>(2959536017u));
                SetControlEnabled(this.Button109, true);
                return;
            }
            // Both handlers are attached and the stopwatch started before StartDownloadFile, so
            // the first progress event already has a running clock and the completion event has a
            // listener.
            using (this.webClient = CreateWebClient())
            {
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted32));
                AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.UpdateDownloadProgress));
                StartStopwatch(this.stopwatch);
                // The target path is plain concatenation of the startup path, a looked-up segment
                // and fileName2, unlike the CombinePaths calls used for the folder checks above.
                StartDownloadFile(this.webClient, CreateUri(this.sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bv<string>(4224347569u), this.fileName2));
            }
        }
        catch (Exception ex)
        {
            // Any exception clears webClient, then either logs and hands off to Button104 or shows
            // the exception text; Button109 is re-enabled on both paths.
            this.webClient = null;
            if (this.isBusy2)
            {
                SetControlEnabled(this.Button109, true);
                this.logText = JoinThreeStrings(this.logText, Module.bx<string>(1936730734u), GetNewLine());
                ClickButton(this.Button104);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(this.Button109, true);
        }
    }

    private void UpdateDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received / 1024 / elapsed seconds; for example, 2,097,152 bytes after 4
        // seconds gives 2048 / 4 = 512.
        this.speedLabel2.Text = string.Format(Module.bv<string>(791726323u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(2071517950u);
        // Received and total sizes are shown in megabytes: 5,242,880 bytes / 1024 / 1024 = 5.0.
        this.bytesLabel2.Text = string.Format(Module.bz<string>(1994887336u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bz<string>(2016324614u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)));
        // Saved on every event, so the completion handler sees the last value the server reported.
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted32(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and the client cleared before any branch runs, so each
            // outcome below starts with no download marked active.
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            // There are four outcomes: cancelled without internet, cancelled with internet,
            // finished with a size mismatch, and finished with a matching size. Both cancelled
            // cases delete the partial file and reset the display.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bx<string>(982121366u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(3099903572u), this.fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(24766893u), this.fileName2));
                }
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bw<string>(3906266664u));
                SetControlText(this.speedLabel2, Module.bv<string>(2976502188u));
                SetControlText(this.percentLabel2, Module.bu<string>(3292230584u));
                SetControlText(this.messageLabel, "");
                // After a cancel without internet, interactive mode only re-enables Button109,
                // while chained mode calls ResetDisplay.
                if (!this.isBusy2)
                {
                    SetControlEnabled(this.Button109, true);
                }
                else
                {
                    this.ResetDisplay();
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bv<string>(236968127u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(4224347569u), this.fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(24766893u), this.fileName2));
                }
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bw<string>(3906266664u));
                SetControlText(this.speedLabel2, Module.bx<string>(3407628578u));
                SetControlText(this.percentLabel2, Module.bw<string>(3635302000u));
                SetControlText(this.messageLabel, "");
                // The cancel-with-internet branch re-enables Button109 whatever isBusy2 is and
                // never calls ResetDisplay.
                SetControlEnabled(this.Button109, true);
            }
            else if (!IsCancelled(e))
            {
                // Success is judged only by comparing the saved file's length with totalBytes from
                // the last progress event.
                if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bu<string>(3099903572u), this.fileName2))) != this.totalBytes)
                {
                    // Trace: the first mismatch moves counter39 from 0 to 1 and retries, the
                    // second from 1 to 2 and retries, and the third finds 2 and gives up. That is
                    // three attempts in all.
                    if (this.counter39 < 2)
                    {
                        this.counter39++;
                        if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(2281393227u))))
                        {
                            // Deleting the folder sends the restarted StartButton_Click down its
                            // missing-folder branch, which recreates the folder empty.
                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1197090798u)), true);
                        }
                        SetControlText(this.messageLabel, Module.bu<string>(1017329132u));
                        SetControlEnabled(this.Button109, true);
                        // The button is re-enabled just before the programmatic click, so the
                        // retry enters StartButton_Click in the same state as a user click.
                        ClickButton(this.Button109);
                    }
                    else
                    {
                        if (!this.isBusy2)
                        {
                            ShowMessageWithOptions(Module.bv<string>(857349087u), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            SetControlEnabled(this.Button109, true);
                            SetControlText(this.messageLabel, "");
                            this.logText = JoinThreeStrings(this.logText, Module.bw<string>(1200167456u), GetNewLine());
                            ClickButton(this.Button104);
                        }
                        // The counter is cleared after giving up, so the next download started by
                        // the user gets its full two retries.
                        this.counter39 = 0;
                        SetProgressValue(this.progressBar2, 0);
                        SetControlText(this.bytesLabel2, Module.bv<string>(2727453637u));
                        SetControlText(this.speedLabel2, Module.bv<string>(2976502188u));
                        SetControlText(this.percentLabel2, Module.bv<string>(735065229u));
                        SetControlText(this.messageLabel, "");
                        if (!this.isBusy2)
                        {
                            SetControlEnabled(this.Button109, true);
                        }
                        else
                        {
                            this.ResetDisplay();
                        }
                    }
                }
                else
                {
                    // Button109 stays disabled while background work runs: CleanOldVersions runs
                    // on the worker, and HandleExtractCompleted runs when the worker finishes.
                    SetControlEnabled(this.Button109, false);
                    if (!this.isBusy2)
                    {
                        SetControlText(this.statusLabel, Module.bx<string>(2154611232u));
                    }
                    BackgroundWorker backgroundWorker = CreateBackgroundWorker();
                    AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(this.CleanOldVersions));
                    AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.HandleExtractCompleted));
                    StartWorkerAsync(backgroundWorker);
                }
            }
        }
        catch (Exception ex)
        {
            // Failures inside the completion logic are handled like start failures: the log entry
            // or message box, then Button109 re-enabled.
            this.webClient = null;
            if (this.isBusy2)
            {
                SetControlEnabled(this.Button109, true);
                this.logText = JoinThreeStrings(this.logText, Module.bv<string>(615383997u), GetNewLine());
                ClickButton(this.Button104);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(this.Button109, true);
        }
    }

    /// <summary>
    /// Mirrors StartButton_Click with the roles swapped. It disables Button104, hands off to
    /// startButton in chained mode, names the local file by targetFolder in its checks and finishes
    /// through OnCheckCompleted2 and UpdateDownloadProgressDetailed.
    /// </summary>
    private void CancelButton_Click(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bx<string>(692629954u), Module.bw<string>(371184013u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(this.Button104, false);
            LoadConfig(Module.bu<string>(1814521849u));
            if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(1280024256u))))
            {
                // The file check concatenates the startup path, a segment and targetFolder instead
                // of using CombinePaths.
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(303451507u), this.targetFolder)))
                {
                    if (!CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3171492271u), this.targetFolder), this.sourceUrl2))
                    {
                        if (this.isBusy2)
                        {
                            SetControlEnabled(this.Button104, true);
                            ClickButton(this.startButton);
                            return;
                        }
                        SetControlEnabled(this.Button104, true);
                        // The installer launched from the existing folder receives targetFolder as
                        // its second argument.
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(4170262941u)), this.targetFolder);
                        return;
                    }
                    if (this.isBusy2)
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(4170262941u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(2777319154u)));
                    }
                    else
                    {
                        // As in the other flow, No launches the existing copy, Cancel stops, and
                        // only Yes wipes and recreates the folder.
                        DialogResult result = ShowMessageWithOptions(JoinFourStrings(Module.bw<string>(196772682u), GetNewLine(), GetNewLine(), Module.bz<string>(1928437540u)), Module.bx<string>(2441298818u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.No)
                        {
                            SetControlEnabled(this.Button104, true);
                            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(2777319154u)), this.targetFolder);
                            return;
                        }
                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(this.Button104, true);
                            return;
                        }
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1838650117u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(2777319154u)));
                    }
                }
                else
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(2777319154u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(4170262941u)));
                }
            }
            else
            {
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(1280024256u)));
            }
            // In chained mode an unreachable source adds a log entry and moves on to startButton;
            // otherwise an error dialog is shown and Button104 re-enabled.
            if (!TryFetchContent(this.sourceUrl2))
            {
                if (this.isBusy2)
                {
                    SetControlEnabled(this.Button104, true);
                    this.logText = JoinThreeStrings(this.logText, Module.bu<string>(2862573979u), GetNewLine());
                    ClickButton(this.startButton);
                    return;
                }
                ShowMessageFull(JoinFourStrings(Module.bw<string>(906724638u), GetNewLine(), GetNewLine(), Module.bz<string>(3342228907u)), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bz<string>(3184627436u));
                SetControlEnabled(this.Button104, true);
                return;
            }
            using (this.webClient = CreateWebClient())
            {
                // Completion is routed to OnCheckCompleted2, so this download never reaches the
                // retry counter or the size check in OnDownloadCompleted32.
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnCheckCompleted2));
                AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.UpdateDownloadProgressDetailed));
                StartStopwatch(this.stopwatch);
                // The downloaded file is saved under fileName2, while the existence and remote
                // checks above use targetFolder.
                StartDownloadFile(this.webClient, CreateUri(this.sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bv<string>(3171492271u), this.fileName2));
            }
        }
        catch (Exception ex)
        {
            // On any exception webClient is cleared and Button104 is re-enabled whichever mode is
            // active.
            this.webClient = null;
            if (this.isBusy2)
            {
                SetControlEnabled(this.Button104, true);
                this.logText = JoinThreeStrings(this.logText, Module.bw<string>(2417970115u), GetNewLine());
                ClickButton(this.startButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(this.Button104, true);
        }
    }

    /// <summary>
    /// Same arithmetic as UpdateDownloadProgress with different format strings; it also overwrites
    /// totalBytes on every event.
    /// </summary>
    private void UpdateDownloadProgressDetailed(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.bw<string>(1585910014u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
        this.bytesLabel2.Text = string.Format(Module.bz<string>(1994887336u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bw<string>(676462689u)));
        this.totalBytes = e.TotalBytesToReceive;
    }
}
