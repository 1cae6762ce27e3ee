/*
 * Runs one file download on this form and its follow-up steps. OnDownloadClick8 checks that no
 * download is running, prepares a folder under the startup path (wiping and recreating it when
 * NeedsUpdate asks for it) and starts an asynchronous WebClient download.
 * OnDownloadProgressChanged28 fills the labels and progress bar and records the expected size in
 * totalBytes. OnDownloadCompleted31 handles cancellation, compares the size of the file on disk
 * with totalBytes, re-clicks AboutActionButton14 after a size mismatch and, once the size matches,
 * starts a BackgroundWorker running ExtractArchives2. When isBusy is true, no message boxes
 * appear: text is appended to logText and buttons are clicked in code.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.ComponentModel;

public partial class DownloadForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Completion handler for an asynchronous download. It reads the totalBytes and Counter41
    /// fields and the stopwatch, which the click and progress handlers set up.
    /// </summary>
    private void OnDownloadCompleted31(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            // OnDownloadClick8 stores webClient when it starts and refuses to start while
            // HasWebClient is true. Clearing the field here, and in the catch, resets that state
            // on every exit.
            webClient = null;
            // The two cancellation branches do the same cleanup and label reset. Only the message
            // and its icon differ, depending on whether IsInternetAvailable returns true.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.cb<string>(2220076082u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                if (FileExists(JoinPaths(GetStartupPath(), Module.ca<string>(4186949370u))))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), Module.cc<string>(890368646u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.cc<string>(1005658685u));
                SetControlText(speedLabel2, Module.cb<string>(2527160718u));
                SetControlText(percentLabel2, Module.cb<string>(244013389u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(AboutActionButton14, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bx<string>(1870294334u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                if (FileExists(JoinPaths(GetStartupPath(), Module.bx<string>(573078179u))))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), Module.cc<string>(890368646u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.cc<string>(1005658685u));
                SetControlText(speedLabel2, Module.bx<string>(2927891607u));
                SetControlText(percentLabel2, Module.bz<string>(2692730507u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(AboutActionButton14, true);
            }
            // A cancelled download stops here after either branch above, so the size check and
            // extraction never run on a partial file.
            if (IsCancelled(e))
            {
                return;
            }
            // totalBytes holds the last TotalBytesToReceive seen by the progress handler. If no
            // progress event fired during this download, it still holds the value from an earlier
            // one.
            if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), Module.cc<string>(890368646u)))) != totalBytes)
            {
                // Counter41 values 0 and 1 pass, so a mismatch triggers at most two extra
                // attempts. On the third mismatch the else path runs and resets the counter to 0.
                if (this.Counter41 < 2)
                {
                    this.Counter41++;
                    // The directory is removed, including its contents, before the next attempt.
                    if (DirectoryExists(JoinPaths(GetStartupPath(), Module.cb<string>(3208750122u))))
                    {
                        DeleteDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(1247246790u)), true);
                    }
                    SetControlText(messageLabel, Module.cb<string>(3331791777u));
                    SetControlEnabled(AboutActionButton14, true);
                    // AboutActionButton14 is enabled only around the programmatic click, then
                    // disabled again while the new attempt runs.
                    ClickButton(AboutActionButton14);
                    SetControlEnabled(AboutActionButton14, false);
                    return;
                }
                // When isBusy is true, the failure goes into logText and closeButton is clicked.
                // Otherwise the user gets an error box.
                if (isBusy)
                {
                    SetControlEnabled(AboutActionButton14, true);
                    SetControlText(messageLabel, "");
                    logText = JoinThreeStrings(logText, Module.cc<string>(144800918u), GetNewLine());
                    ClickButton(closeButton);
                }
                else
                {
                    ShowMessageBox(Module.bz<string>(570481174u), Module.bx<string>(2590038124u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
                // Resetting the counter here gives the next manual attempt a fresh allowance of
                // two retries.
                Counter41 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.cb<string>(2179062197u));
                SetControlText(speedLabel2, Module.cc<string>(3934155602u));
                SetControlText(percentLabel2, Module.cb<string>(244013389u));
                SetControlText(messageLabel, "");
                SetControlEnabled(AboutActionButton14, true);
                return;
            }
            // The status label is updated only in the interactive mode.
            if (!this.isBusy)
            {
                SetControlText(statusLabel, Module.cb<string>(438569592u));
            }
            // BackgroundWorker runs ExtractArchives2 on a thread-pool thread, so the form stays
            // responsive. HandleWorkCompleted2 is raised when that work ends.
            BackgroundWorker worker = CreateWorker();
            AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchives2));
            AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleWorkCompleted2));
            StartWorker(worker);
        }
        catch (Exception ex)
        {
            webClient = null;
            if (this.isBusy)
            {
                SetControlEnabled(AboutActionButton14, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(1192339830u), GetNewLine());
                ClickButton(closeButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(AboutActionButton14, true);
        }
    }

    /// <summary>
    /// Click handler that decides whether a download is needed, prepares the target folder and
    /// starts the transfer. closeButton stays disabled from here until a path that ends early, or
    /// the catch, re-enables it.
    /// </summary>
    private void OnDownloadClick8(object sender, EventArgs e)
    {
        try
        {
            // Refuses to start a second transfer while one is still recorded.
            if (HasWebClient())
            {
                ShowMessageBox(Module.cb<string>(3731355809u), Module.bx<string>(691040174u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(closeButton, false);
            LoadConfig(Module.ca<string>(861148263u));
            // Three cases. If the folder and the file exist, NeedsUpdate decides. If only the
            // folder exists, it is wiped and recreated. If the folder is missing, it is created.
            if (DirectoryExists(JoinPaths(GetStartupPath(), Module.bx<string>(3771139730u))))
            {
                if (FileExists(JoinPaths(GetStartupPath(), Module.cb<string>(1473514128u))))
                {
                    if (NeedsUpdate(JoinPaths(GetStartupPath(), Module.ca<string>(2402186836u)), sourceUrl))
                    {
                        // When isBusy is true, the folder is replaced without asking.
                        if (isBusy)
                        {
                            DeleteDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(275676247u)), true);
                            EnsureDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(3771139730u)));
                        }
                        else
                        {
                            DialogResult result = ShowMessageBox(JoinFourStrings(Module.cb<string>(209356714u), GetNewLine(), GetNewLine(), Module.bz<string>(3587371671u)), Module.bx<string>(4086567808u), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            // No skips the download and runs a process instead. Cancel, or any
                            // result other than Yes, just re-enables closeButton. Yes wipes the
                            // folder and continues.
                            if (result == DialogResult.No)
                            {
                                SetControlEnabled(closeButton, true);
                                RunProcess(JoinPaths(GetStartupPath(), Module.ca<string>(214400842u)), Module.bz<string>(1202433556u));
                                return;
                            }
                            if (result != DialogResult.Yes)
                            {
                                SetControlEnabled(closeButton, true);
                                return;
                            }
                            DeleteDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(3048934257u)), true);
                            EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(3048934257u)));
                        }
                    }
                    else
                    {
                        // No update is needed, so nothing is downloaded. When isBusy is true,
                        // LinkActionButton7 is clicked; otherwise a process is run.
                        SetControlEnabled(closeButton, true);
                        if (isBusy)
                        {
                            ClickButton(LinkActionButton7);
                            return;
                        }
                        RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(3127071830u)), Module.cc<string>(3943530640u));
                        return;
                    }
                }
                else
                {
                    DeleteDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(422145969u)), true);
                    EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(3048934257u)));
                }
            }
            else
            {
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(3771139730u)));
            }
            // When DownloadFile returns false, the async transfer is never started. isBusy picks
            // between logging with a click on LinkActionButton7 and showing a message with
            // options.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(closeButton, true);
                    logText = JoinThreeStrings(logText, Module.cb<string>(2789137053u), GetNewLine());
                    ClickButton(LinkActionButton7);
                    return;
                }
                ShowMessageWithOptions(JoinFourStrings(Module.cb<string>(4142533662u), GetNewLine(), GetNewLine(), Module.cc<string>(3684825448u)), Module.bz<string>(3695206019u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, default(System.Windows.Forms.MessageBoxOptions), Module.bx<string>(1394824620u));
                SetControlEnabled(closeButton, true);
                return;
            }
            // The new client is kept both in the field, for the busy check and the completion
            // handler, and in a local used by the finally block.
            WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted32));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged28));
                // The stopwatch starts just before the transfer, so the progress handler's elapsed
                // time covers only this download.
                StartStopwatch(stopwatch);
                DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), Module.cc<string>(4136664065u)));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(closeButton, true);
                logText = JoinThreeStrings(logText, Module.cb<string>(1785855375u), GetNewLine());
                ClickButton(LinkActionButton7);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(closeButton, true);
        }
    }

    /// <summary>
    /// Progress handler that turns WebClient byte counts into display text and records the expected
    /// total size for the completion check.
    /// </summary>
    private void OnDownloadProgressChanged28(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        // Speed in KB/s is bytes received / 1024 / elapsed seconds. For example, 2,048,000 bytes
        // after 4 s gives 2000 / 4 = 500. This is double arithmetic, so zero elapsed time yields
        // infinity or NaN rather than an exception.
        this.speedLabel2.Text = string.Format(Module.bz<string>(3378851969u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.ca<string>(2760503897u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bz<string>(4236692726u);
        // Both sizes are shown in megabytes. For example, 5,242,880 bytes / 1024 / 1024 = 5.
        this.sizeLabel.Text = string.Format(Module.bz<string>(1683735766u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bz<string>(2807084084u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ca<string>(2747524224u)));
        // Saved on every event, so the completion handler compares the file on disk against the
        // latest reported total.
        totalBytes = e.TotalBytesToReceive;
    }
}
