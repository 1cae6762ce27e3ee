/*
 * Downloads a file into a folder under the application's startup path and reacts to how the
 * download ends. OnActionClicked checks state, rebuilds the folder, creates a WebClient and starts
 * an asynchronous download. OnDownloadProgressChanged17 updates the labels and records the
 * expected total size. OnDownloadCompleted20 then handles one of four cases: cancellation, a size
 * match that starts a background worker, a retry, or a final failure. The flag isBusy2 chooses
 * between message boxes and a mode that appends to logText and clicks another button in code;
 * webClient, stopwatch, totalBytes and retryCount23 are the state these handlers share.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler that picks a branch from the event's Cancelled flag and the file size on
    /// disk; every branch resets the progress labels or hands control to another button.
    /// </summary>
    private void OnDownloadCompleted20(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Reset here so the next download's speed figure is measured from zero.
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            // On cancellation, CanReachInternet only decides which message and icon are shown;
            // both branches remove the partial file and reset the labels.
            if (IsAsyncCancelled(e))
            {
                if (!CanReachInternet())
                {
                    ShowMessage(Module.bs<string>(3501402624u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    // Deleting the partial file keeps a later attempt from finding a stale file at
                    // that path.
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(563875127u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bu<string>(563875127u)));
                    }
                    SetProgressBarValue(this.progressBar, 0);
                    SetControlText(this.statusLabel, Module.bv<string>(1842166688u));
                    SetControlText(this.speedLabel, Module.bu<string>(478830171u));
                    SetControlText(this.percentLabel, Module.bt<string>(1729317903u));
                    SetControlText(this.messageLabel, "");
                    // ResetInterface runs only in the isBusy2 mode.
                    if (this.isBusy2)
                    {
                        ResetInterface();
                    }
                    SetControlEnabled(this.cancelButton20, true);
                }
                else
                {
                    ShowMessage(Module.bt<string>(888336489u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(4064903261u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bu<string>(563875127u)));
                    }
                    SetProgressBarValue(this.progressBar, 0);
                    SetControlText(this.statusLabel, Module.bw<string>(3136968198u));
                    SetControlText(this.speedLabel, Module.bw<string>(3638864962u));
                    SetControlText(this.percentLabel, Module.bw<string>(251061805u));
                    SetControlText(this.messageLabel, "");
                    if (this.isBusy2)
                    {
                        ResetInterface();
                    }
                    SetControlEnabled(this.cancelButton20, true);
                }
            }
            else if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bs<string>(4064903261u)))) == this.totalBytes)
            {
                // Reached when the file on disk is exactly totalBytes long, the last
                // TotalBytesToReceive stored by the progress handler. For example, a
                // 5,242,880-byte total and a 5,242,880-byte file lead here, but 5,000,000 bytes on
                // disk does not.
                if (!this.isBusy2)
                {
                    SetControlText(this.statusLabel2, Module.bu<string>(2671990281u));
                }
                // The worker runs HandlerCache.Instance.ExtractArchive off the UI thread, and
                // HandleDialogWorkCompleted takes over when it finishes.
                BackgroundWorker worker = CreateWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchive));
                AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.HandleDialogWorkCompleted));
                StartWorker(worker);
            }
            else if (this.retryCount23 < 2)
            {
                // retryCount23 values 0 and 1 allow a retry, so a size mismatch is retried at most
                // twice. A third mismatch, with the count at 2, falls through to the failure
                // branch.
                this.retryCount23++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bt<string>(4235114010u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(1756095553u)), true);
                }
                SetControlText(this.messageLabel, Module.bt<string>(2669164941u));
                SetControlEnabled(this.cancelButton20, true);
                // The button is enabled just for the programmatic click that starts the retry and
                // is disabled again afterwards.
                ClickButton(this.cancelButton20);
                SetControlEnabled(this.cancelButton20, false);
            }
            else
            {
                // Final failure: the working folder is removed so that no partial content remains.
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bu<string>(1756095553u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(1756095553u)), true);
                }
                if (!this.isBusy2)
                {
                    ShowMessage(Module.bv<string>(3223759064u), Module.bs<string>(3446774688u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(this.cancelButton20, true);
                    SetControlText(this.messageLabel, "");
                    // In isBusy2 mode the failure is logged to logText and startButton2 is
                    // clicked, so no dialog blocks the flow.
                    this.logText = ConcatThreeStrings(this.logText, Module.bs<string>(3470213602u), GetNewLine());
                    ClickButton(this.startButton2);
                }
                // Resetting the counter gives the next download its own two retries.
                this.retryCount23 = 0;
                SetProgressBarValue(this.progressBar, 0);
                SetControlText(this.statusLabel, Module.bu<string>(2946147615u));
                SetControlText(this.speedLabel, Module.bs<string>(42642713u));
                SetControlText(this.percentLabel, Module.bw<string>(251061805u));
                SetControlText(this.messageLabel, "");
                SetControlEnabled(this.cancelButton20, true);
            }
        }
        catch (Exception ex)
        {
            // Any exception while handling completion clears the client reference; the isBusy2
            // mode logs the error and moves on through startButton2.
            this.webClient = null;
            if (this.isBusy2)
            {
                SetControlEnabled(this.cancelButton20, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bt<string>(3690266807u), GetNewLine());
                ClickButton(this.startButton2);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.retryCount23 = 0;
                SetProgressBarValue(this.progressBar, 0);
                SetControlText(this.statusLabel, Module.bt<string>(2800523112u));
                SetControlText(this.speedLabel, Module.bv<string>(2992627556u));
                SetControlText(this.percentLabel, Module.bt<string>(1729317903u));
                SetControlText(this.messageLabel, "");
                SetControlEnabled(this.cancelButton20, true);
            }
        }
    }

    /// <summary>
    /// Click handler that prepares and starts a download, or leaves early when a client is active,
    /// an install is pending, or installPath matches a set value.
    /// </summary>
    private void OnActionClicked(object sender, EventArgs e)
    {
        WebClient client;
        try
        {
            // Only one download at a time: a second click while a client is active just shows a
            // warning.
            if (IsClientActive())
            {
                ShowMessage(Module.bv<string>(230741972u), Module.bv<string>(1573162846u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            ajd();
            // When both flags are set, the click only resets the interface and clears the pending
            // flag.
            if (this.isBusy2 && this.isInstallPending)
            {
                try
                {
                    ResetInterface();
                    this.isInstallPending = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadGlobalSetting(Module.bw<string>(1003892997u));
            // In isBusy2 mode a matching installPath hands control to cancelButton13 instead of
            // downloading.
            if (this.isBusy2 && StringsEqual(installPath, Module.bs<string>(1925508358u)))
            {
                ClickButton(this.cancelButton13);
                return;
            }
            // Disabled to stop a second start; each failure path below enables it again.
            SetControlEnabled(this.startButton2, false);
            LoadSettingsFromXml(Module.bu<string>(1574424606u));
            // The target folder is deleted and then created again, so every download starts in an
            // empty folder.
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(219322755u))))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(2852675608u)), true);
            }
            CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(2794073479u)));
            // When TryDownloadFile reports failure, no client is created and the download is not
            // started.
            if (!TryDownloadFile(this.downloadUrl))
            {
                if (this.isBusy2)
                {
                    SetControlEnabled(this.startButton2, true);
                    this.logText = ConcatThreeStrings(this.logText, Module.bs<string>(3983638631u), GetNewLine());
                    ClickButton(this.cancelButton13);
                }
                else
                {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(3332844317u), GetNewLine(), GetNewLine(), Module.bv<string>(1075625832u)), Module.bv<string>(1558773767u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(1651439964u));
                    SetControlEnabled(this.startButton2, true);
                }
                return;
            }
            // The client is kept in both the field and a local variable; the field is what
            // IsClientActive and the completion handler work with.
            this.webClient = client = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnWorkerCompleted));
                AddDownloadProgressChangedHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged17));
                // Started just before the download so the progress handler can divide bytes
                // received by elapsed time.
                StartStopwatch(this.stopwatch);
                DownloadFileAsyncToPath(this.webClient, CreateUri(this.downloadUrl), ConcatStrings(GetStartupPath(), Module.bu<string>(381070717u)));
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (this.isBusy2)
            {
                SetControlEnabled(this.startButton2, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bu<string>(3579408677u), GetNewLine());
                ClickButton(this.cancelButton13);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(this.startButton2, true);
        }
    }

    /// <summary>
    /// Progress handler: shows speed, percentage and size in MB, and stores the total size that the
    /// completion check compares against.
    /// </summary>
    private void OnDownloadProgressChanged17(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in KB/s is bytes / 1024 / elapsed seconds. For example, 2,097,152 bytes after 4 s
        // gives 2048 / 4 = 512.
        this.speedLabel.Text = string.Format(Module.bs<string>(2467724074u), (GetBytesReceived(e) / 1024d / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bu<string>(2399409939u)));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bs<string>(67003243u);
        // Both values divide by 1024 twice to get MB. For example, 3,145,728 bytes gives 3.
        this.statusLabel.Text = string.Format(Module.bt<string>(838233146u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bt<string>(417742439u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bv<string>(749163905u)));
        // Updated on every event, so totalBytes holds the value from the most recent progress
        // report.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
