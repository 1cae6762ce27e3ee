/*
 * Downloads one file into a folder under the startup path and tracks its progress, then decides
 * whether to process it, retry it or give up. The Start click handler checks the existing folder
 * and file and may recreate the folder, ask the user, launch the existing file or skip the
 * download. Otherwise it starts an asynchronous WebClient download with progress and completion
 * handlers attached. The progress handler records the expected size in totalBytes, and the
 * completion handler compares the file on disk with it to choose between a BackgroundWorker, up to
 * two retries, or failure. When isBusy2 is set, errors are appended to logText and actionButton3
 * is clicked instead of showing message boxes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
    /// <summary>
    /// When true, failures take the path without dialogs: a line goes to logText and actionButton3
    /// is clicked. Together with isInstallPending, it makes the next Start click only reset the
    /// interface.
    /// </summary>
    private bool isBusy2;

    private bool isPaused;

    /// <summary>
    /// Set from TotalBytesToReceive on every progress event and compared with the finished file's
    /// length. If no progress event fires, the previous value is kept.
    /// </summary>
    private long totalBytes;

    private WebClient webClient;

    public static string installPath;

    /// <summary>
    /// Counts retries after a size mismatch. Retrying is allowed while it is below 2, so it goes 0
    /// to 1 to 2 and gives at most two retries. It is reset to 0 when the download finally fails.
    /// </summary>
    private int retryCount33;

    /// <summary>
    /// Cleared only after ResetInterface succeeds in the start handler. If the reset throws, it
    /// stays true.
    /// </summary>
    private bool isInstallPending;

    private Label statusLabel;

    private Label speedLabel;

    private Label percentLabel;

    private ProgressBar progressBar;

    private Label statusLabel2;

    private Button actionButton3;

    private Label messageLabel;

    private Button browseButton2;

    /// <summary>
    /// Started just before the download begins and reset when it completes. Its elapsed seconds are
    /// the divisor for the speed shown.
    /// </summary>
    private Stopwatch stopwatch;

    private string downloadUrl;

    private string fileName;

    /// <summary>
    /// Collects one line per failure, each ending in a newline, while isBusy2 is set.
    /// </summary>
    private string logText;

    private void OnStartClick3(object sender, EventArgs e)
    {
        DialogResult answer = default(DialogResult);
        WebClient client = null;
        WebClient disposable;
        try
        {
            // Returns before any folder or control is touched.
            if (IsClientActive())
            {
                ShowMessage(Module.bt<string>(3531151380u), Module.bv<string>(1573162846u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }
            ajd();
            // On this path the click only resets the interface. If ResetInterface throws, the
            // error is shown and the handler goes on to a normal download.
            if (isBusy2 && isInstallPending)
            {
                try
                {
                    ResetInterface();
                    isInstallPending = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessage(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
            LoadGlobalSetting(Module.bw<string>(1158211990u));
            // Disabled while preparing. Each exit below that does not start a download enables it
            // again. When a download starts, it stays disabled here.
            SetControlEnabled(browseButton2, false);
            LoadSettingsFromXml(Module.bw<string>(1158211990u));
            // The branches cover four cases: the folder is missing (create it), the file is
            // missing (recreate the folder empty), the remote file is larger (replace or ask), or
            // the file is present and not larger. In that last case, busy mode skips the download
            // and clicks actionButton3, and otherwise the file is downloaded again.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(2345488492u))))
            {
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(1847399196u)));
            }
            else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1480854037u), fileName)))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bs<string>(2345488492u)), true);
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(416107907u)));
            }
            else if (IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(824099991u), fileName), downloadUrl))
            {
                // When busy or paused, the folder is replaced without asking.
                if (isBusy2 || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(277012359u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(1847399196u)));
                }
                else
                {
                    // No launches the file already on disk. Cancel, or any answer other than Yes,
                    // only re-enables the button. Yes clears the folder and continues to the
                    // download.
                    answer = ShowMessage(ConcatFourStrings(Module.bw<string>(2548537028u), GetNewLine(), GetNewLine(), Module.bu<string>(1303076289u)), Module.bw<string>(164527399u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(browseButton2, true);
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(2617998182u)), fileName);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(browseButton2, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(416107907u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(416107907u)));
                }
            }
            else if (isBusy2)
            {
                SetControlEnabled(browseButton2, true);
                ClickButton(actionButton3);
                return;
            }
            // Every path in the body returns, so it runs at most once, when TryDownloadFile
            // reports false. Outside busy mode an error is shown. In busy mode the failure is
            // logged, the existing file is launched and the folder is recreated.
            while (!TryDownloadFile(downloadUrl))
            {
                if (!isBusy2)
                {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bw<string>(1867796910u), GetNewLine(), GetNewLine(), Module.bs<string>(1794045949u)), Module.bt<string>(3191832353u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, 0, Module.bw<string>(2767732406u));
                    SetControlEnabled(browseButton2, true);
                    return;
                }
                SetControlEnabled(browseButton2, true);
                logText = ConcatThreeStrings(logText, Module.bw<string>(2642258215u), GetNewLine());
                SetControlEnabled(browseButton2, true);
                LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(2617998182u)), fileName);
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(416107907u)));
                return;
            }
            // The client is stored in webClient so the completion handler and the catch block can
            // clear it. Both handlers are attached, and the stopwatch started, before
            // DownloadFileAsyncToPath is called, so the first progress event already has a running
            // clock.
            webClient = (client = CreateWebClient());
            disposable = client;
            try
            {
                AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted29);
                AddDownloadProgressChangedHandler(webClient, OnDownloadProgressChanged28);
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bt<string>(2664762242u)));
            }
            finally
            {
                if (disposable != null)
                {
                    DisposeObject(disposable);
                }
            }
        }
        catch (Exception ex2)
        {
            // Clears webClient, then either logs and hands off to actionButton3 in busy mode or
            // shows the exception text.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(browseButton2, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(3856769276u), GetNewLine());
                ClickButton(actionButton3);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex2), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(browseButton2, true);
        }
    }

    /// <summary>
    /// Speed is bytes received / 1024 / elapsed seconds. For example, 2,097,152 bytes after 4 s
    /// gives 2048 / 4 = 512. Sizes are shown in megabytes, so 5,242,880 bytes shows as 5. The
    /// percentage feeds progressBar directly.
    /// </summary>
    private void OnDownloadProgressChanged28(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.bs<string>(2467724074u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(592865034u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage + Module.bt<string>(2210687370u);
        statusLabel.Text = string.Format(Module.bt<string>(838233146u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bt<string>(417742439u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bt<string>(417742439u)));
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Arithmetic is checked, so the retryCount33 increment would throw on overflow. It only runs
    /// while the count is below 2.
    /// </summary>
    private void OnDownloadCompleted29(object sender, AsyncCompletedEventArgs e)
    {
        checked
        {
            try
            {
                ResetStopwatch(stopwatch);
                webClient = null;
                // A cancelled download splits on CanReachInternet. With no connection, the partial
                // file is deleted, the labels are reset, the interface is reset in busy mode, and
                // the handler returns. With a connection, the file is deleted and the labels
                // reset, then control falls through to the shared failure steps below.
                if (IsAsyncCancelled(e))
                {
                    if (!CanReachInternet())
                    {
                        ShowMessage(Module.bt<string>(3871728321u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        if (FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(2664762242u))))
                        {
                            DeleteFile(ConcatStrings(GetStartupPath(), Module.bs<string>(2415250131u)));
                        }
                        SetProgressBarValue(progressBar, 0);
                        SetControlText(statusLabel, Module.bv<string>(1842166688u));
                        SetControlText(speedLabel, Module.bt<string>(2239868836u));
                        SetControlText(percentLabel, Module.bu<string>(4042727670u));
                        SetControlText(messageLabel, "");
                        if (isBusy2)
                        {
                            ResetInterface();
                        }
                        SetControlEnabled(browseButton2, true);
                        return;
                    }
                    ShowMessage(Module.bv<string>(3242045647u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(1389501113u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bv<string>(3231750534u)));
                    }
                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, Module.bu<string>(2946147615u));
                    SetControlText(speedLabel, Module.bu<string>(478830171u));
                    SetControlText(percentLabel, Module.bw<string>(251061805u));
                    SetControlText(messageLabel, "");
                }
                else if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bu<string>(1389501113u)))) == totalBytes)
                {
                    if (!isBusy2)
                    {
                        SetControlText(statusLabel2, Module.bt<string>(4202158802u));
                    }
                    BackgroundWorker backgroundWorker = CreateWorker();
                    AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(HandlerCache.Instance.PackEntries));
                    AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnExtractCompleted5));
                    StartWorker(backgroundWorker);
                    return;
                }
                else if (retryCount33 < 2)
                {
                    retryCount33++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(2345488492u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bt<string>(3914829989u)), true);
                    }
                    SetControlText(messageLabel, Module.bs<string>(1460560047u));
                    SetControlEnabled(browseButton2, true);
                    ClickButton(browseButton2);
                    SetControlEnabled(browseButton2, false);
                    return;
                }
                else if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bt<string>(3914829989u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(277012359u)), true);
                }
                // Shared failure steps: busy mode logs and clicks actionButton3, otherwise an
                // error box is shown. Then the counter and labels are reset.
                if (isBusy2)
                {
                    SetControlEnabled(browseButton2, true);
                    SetControlText(messageLabel, "");
                    logText = ConcatThreeStrings(logText, Module.bw<string>(2642258215u), GetNewLine());
                    ClickButton(actionButton3);
                }
                else
                {
                    ShowMessage(Module.bw<string>(2643726270u), Module.bw<string>(3031670019u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
                // Resetting here gives the next download attempt two retries again.
                retryCount33 = 0;
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bu<string>(2946147615u));
                SetControlText(speedLabel, Module.bs<string>(42642713u));
                SetControlText(percentLabel, Module.bw<string>(251061805u));
                SetControlText(messageLabel, "");
                SetControlEnabled(browseButton2, true);
            }
            catch (Exception ex)
            {
                webClient = null;
                // In busy mode this returns after logging and clicking actionButton3. It leaves
                // retryCount33 and the progress labels unchanged.
                if (isBusy2)
                {
                    SetControlEnabled(browseButton2, true);
                    logText = ConcatThreeStrings(logText, Module.bt<string>(842635845u), GetNewLine());
                    ClickButton(actionButton3);
                    return;
                }
                ShowMessage(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                retryCount33 = 0;
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bv<string>(1842166688u));
                SetControlText(speedLabel, Module.bt<string>(2239868836u));
                SetControlText(percentLabel, Module.bw<string>(251061805u));
                SetControlText(messageLabel, "");
                SetControlEnabled(browseButton2, true);
            }
        }
    }
}
