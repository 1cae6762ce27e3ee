/*
 * Runs one file download from a form, with a start handler, a progress handler and a completion
 * handler that share the webClient, stopwatch, totalBytes and retryCount32 fields. The start
 * handler prepares a folder under the startup path and decides whether an existing copy can be
 * reused. It then checks connectivity and the URL and starts an asynchronous WebClient download.
 * The progress handler updates speed, size and percentage labels and records the expected total
 * size. The completion handler compares the saved file's length with that total to decide whether
 * to start a background job, retry or give up. Throughout, isBusy switches between interactive
 * message boxes and an unattended mode that appends to logText and clicks other buttons to move
 * on.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Splits the outcome into three cases: cancelled while offline, cancelled while online, and
    /// not cancelled. The two cancelled cases differ only in the message and icon shown; both
    /// remove the partial file and return the progress display to its idle state.
    /// </summary>
    private void OnDownloadCompleted25(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset so the next download's speed figure starts from zero elapsed
            // time. webClient is cleared before any branch can throw, so no client stays recorded
            // after this handler.
            ResetStopwatch(stopwatch);
            webClient = null;
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(1449536266u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2906693557u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(2332311740u)));
                }
                // Clears the bar and the three labels so a stale percentage or speed is not left
                // showing after the cancel.
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                SetControlText(speedLabel2, Module.bo<string>(2517493795u));
                SetControlText(percentLabel2, Module.bp<string>(3154865585u));
                SetControlText(messageLabel, "");
                // ResetUi is only called in busy mode; an interactive user keeps the rest of the
                // form as it was.
                if (isBusy)
                {
                    ResetUi();
                }
                // Re-enables ToggleButton53 so a new download can be requested.
                SetControlEnabled(ToggleButton53, true);
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bn<string>(3442852752u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2906693557u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2906693557u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
                SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                SetControlText(percentLabel2, Module.bq<string>(1855218488u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetUi();
                }
                SetControlEnabled(ToggleButton53, true);
            }
            else if (!IsDownloadCancelled(e))
            {
                // Success test: the length of the saved file must equal totalBytes, the last
                // TotalBytesToReceive stored by ReportDownloadProgress2. For example, a reported
                // total of 5,242,880 and a file of 5,242,880 bytes starts the worker. A truncated
                // 4,000,000-byte file goes to the retry branch. If no progress event fired,
                // totalBytes still holds whatever it held before.
                if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bn<string>(1593403262u)))) == totalBytes)
                {
                    // Only in interactive mode does the status label change before the background
                    // work begins.
                    if (!isBusy)
                    {
                        SetControlText(statusLabel4, Module.br<string>(823132639u));
                    }
                    // The follow-up work runs on a BackgroundWorker so the UI thread stays
                    // responsive. The DoWork delegate is created once and cached in
                    // HandlerCache.BackgroundJobHandler21, so later completions reuse it.
                    // HandleRepairCompleted2 receives the worker's result.
                    BackgroundWorker worker = CreateWorker();
                    AddDoWorkHandler(worker, HandlerCache.BackgroundJobHandler21 ?? (HandlerCache.BackgroundJobHandler21 = new DoWorkEventHandler(HandlerCache.Instance.ArchiveDirectoryTree)));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleRepairCompleted2));
                    RunWorkerAsync(worker);
                }
                else if (retryCount32 < 2)
                {
                    // Size mismatch with retries left. retryCount32 goes 0→1, then 1→2, so two
                    // retries happen and the third mismatch falls to the give-up branch.
                    retryCount32++;
                    // Removes the folder recursively so the retried download starts from an empty
                    // location.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3478313608u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2423374480u)), true);
                    }
                    SetControlText(messageLabel, Module.bn<string>(2170917717u));
                    // The button is enabled just long enough for the programmatic click, then
                    // disabled again. This stops the user from starting a second download while
                    // the retry runs.
                    SetControlEnabled(ToggleButton53, true);
                    ClickButton(ToggleButton53);
                    SetControlEnabled(ToggleButton53, false);
                }
                else
                {
                    // Retries are exhausted. The folder is removed and the failure is reported: a
                    // dialog in interactive mode, or a log line plus a click on cancelButton10 in
                    // busy mode.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2160279530u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1602040113u)), true);
                    }
                    if (!isBusy)
                    {
                        ShowMessageBox(Module.bp<string>(3506886522u), Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        SetControlEnabled(ToggleButton53, true);
                        SetControlText(messageLabel, "");
                        logText = ConcatThreeStrings(logText, Module.bq<string>(2567769879u), GetNewLine());
                        ClickButton(cancelButton10);
                    }
                    // Resetting the counter gives the next download its full two retries.
                    retryCount32 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bp<string>(356957266u));
                    SetControlText(speedLabel2, Module.br<string>(269765845u));
                    SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(ToggleButton53, true);
                }
            }
        }
        catch (Exception exception)
        {
            // Error path. In interactive mode the message is shown and the display reset. In busy
            // mode only the button is re-enabled, the error is logged and cancelButton10 is
            // clicked, leaving the progress labels and retryCount32 unchanged.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount32 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
                SetControlText(speedLabel2, Module.bp<string>(3926238014u));
                SetControlText(percentLabel2, Module.bq<string>(1855218488u));
                SetControlText(messageLabel, "");
                SetControlEnabled(ToggleButton53, true);
            }
            else
            {
                SetControlEnabled(ToggleButton53, true);
                logText = ConcatThreeStrings(logText, Module.bn<string>(2314461287u), GetNewLine());
                ClickButton(cancelButton10);
            }
        }
    }

    /// <summary>
    /// Refuses to start while HasWebClient reports a client, since webClient is the single field
    /// holding the active client.
    /// </summary>
    private void OnStartButtonClick6(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBox(Module.bq<string>(1696411756u), Module.bn<string>(2119579768u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            afb();
            // In busy mode with needsCleanup set, this click only resets the UI, clears the flag
            // and returns. If ResetUi throws, the error is shown and a normal start continues with
            // needsCleanup still true.
            if (isBusy && needsCleanup)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception exception)
                {
                    ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadServerSetting(Module.bq<string>(3934981132u));
            // In busy mode, when installDirectory2 matches a fixed value, the download is skipped
            // and ToggleButton45 is clicked to move on.
            if (isBusy && StringEquals(installDirectory2, Module.bo<string>(3919553673u)))
            {
                ClickButton(ToggleButton45);
                return;
            }
            // cancelButton10 stays disabled while the start logic runs. The early exits below
            // re-enable it, but after a download is started it remains disabled.
            SetControlEnabled(cancelButton10, false);
            LoadConfigFields(Module.bq<string>(3934981132u));
            // Existing folder. If the file is missing, the folder is recreated. If the remote copy
            // is not newer, the local file is reused: busy mode clicks ToggleButton45, otherwise
            // it is launched. If the remote copy is newer, busy or paused mode recreates the
            // folder silently; otherwise the user is asked.
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(457002073u))))
            {
                if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3410068664u), fileName)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(457002073u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2637150168u)));
                }
                else if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3459497486u), fileName), downloadUrl))
                {
                    SetControlEnabled(cancelButton10, true);
                    if (isBusy)
                    {
                        ClickButton(ToggleButton45);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(457002073u)), fileName);
                    }
                    return;
                }
                else if (isBusy || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(457002073u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2637150168u)));
                }
                else
                {
                    DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.bo<string>(3275739841u), GetNewLine(), GetNewLine(), Module.bn<string>(4279413668u)), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No launches the existing copy. Any result other than Yes, including Cancel,
                    // leaves without downloading. Yes falls through to recreate the folder and
                    // download.
                    if (dialogResult == DialogResult.No)
                    {
                        SetControlEnabled(cancelButton10, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(2637150168u)), fileName);
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetControlEnabled(cancelButton10, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(445329424u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2637150168u)));
                }
            }
            else
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2637150168u)));
            }
            // Offline. Busy mode resets the UI first. The user may then choose to start a process
            // from the startup folder, and the handler leaves without downloading.
            if (!IsInternetAvailable())
            {
                if (isBusy)
                {
                    ResetUi();
                }
                if (ShowMessageBox(ConcatStrings(new string[]
                {
                    Module.br<string>(2912781641u),
                    GetNewLine(),
                    GetNewLine(),
                    Module.bn<string>(2139536863u),
                    GetNewLine(),
                    GetNewLine(),
                    Module.bo<string>(3624811145u),
                    GetNewLine(),
                    Module.br<string>(1947215915u),
                    GetNewLine(),
                    Module.bp<string>(2017017144u),
                    GetNewLine(),
                    Module.bq<string>(1699891514u),
                    GetNewLine(),
                    Module.br<string>(4145330647u),
                    GetNewLine(),
                    Module.bq<string>(1711234852u),
                    GetNewLine(),
                    Module.br<string>(408330548u),
                    GetNewLine(),
                    Module.br<string>(2003472675u),
                    GetNewLine(),
                    GetNewLine(),
                    Module.bq<string>(51853762u)
                }), Module.bq<string>(2896500665u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        StartProcessByName(ConcatStrings(GetStartupPath(), Module.bp<string>(2605646049u)));
                    }
                    catch (Exception exception)
                    {
                        ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
                SetControlEnabled(cancelButton10, true);
                return;
            }
            // DownloadFile must return true for downloadUrl before a transfer is attempted. On
            // failure, busy mode logs and clicks ToggleButton45 to continue. Interactive mode
            // shows an error and then offers the same process-start choice as the offline case.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(cancelButton10, true);
                    logText = ConcatThreeStrings(logText, Module.bp<string>(4057019145u), GetNewLine());
                    ClickButton(ToggleButton45);
                    return;
                }
                ShowMessageBoxFull(ConcatFourStrings(Module.bq<string>(3985913145u), GetNewLine(), GetNewLine(), Module.bp<string>(3625190506u)), Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(1074440451u));
                SetControlEnabled(cancelButton10, true);
                if (ShowMessageBox(ConcatStrings(new string[]
                {
                    Module.br<string>(831281521u),
                    GetNewLine(),
                    GetNewLine(),
                    Module.bp<string>(3403950700u),
                    GetNewLine(),
                    Module.bo<string>(3349178589u),
                    GetNewLine(),
                    Module.bp<string>(2017017144u),
                    GetNewLine(),
                    Module.bq<string>(1699891514u),
                    GetNewLine(),
                    Module.bq<string>(1289678459u),
                    GetNewLine(),
                    Module.bq<string>(1711234852u),
                    GetNewLine(),
                    Module.bo<string>(880414868u),
                    GetNewLine(),
                    Module.bq<string>(3021277383u),
                    GetNewLine(),
                    GetNewLine(),
                    Module.br<string>(1052760082u)
                }), Module.bq<string>(2896500665u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        StartProcessByName(ConcatStrings(GetStartupPath(), Module.bp<string>(2605646049u)));
                    }
                    catch (Exception exception)
                    {
                        ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
                SetControlEnabled(cancelButton10, true);
                return;
            }
            // The client is stored in webClient. Both handlers are attached before the download
            // begins so no progress or completion event is missed. The stopwatch starts
            // immediately before the request so elapsed time covers only the transfer.
            using (webClient = CreateWebClient())
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted26));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(ReportDownloadProgress2));
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bq<string>(482674590u), fileName));
            }
        }
        catch (Exception exception)
        {
            // Clearing webClient keeps a failed start from blocking the next click at the
            // HasWebClient check.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(cancelButton10, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(2415172296u), GetNewLine());
                ClickButton(ToggleButton45);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            // Runs on both the busy and interactive paths, so the button is always usable after a
            // failed start.
            SetControlEnabled(cancelButton10, true);
        }
    }

    /// <summary>
    /// Speed is BytesReceived divided by 1024 and by the elapsed seconds. For example, 2,097,152
    /// bytes after 4 seconds gives 512. Sizes are shown in units of 1024×1024 bytes, so 3,145,728
    /// bytes shows as 3. ProgressPercentage, expected to be 0 to 100, goes straight to the bar.
    /// </summary>
    private void ReportDownloadProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.br<string>(3973011888u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bo<string>(1301405084u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.br<string>(3942307000u);
        bytesLabel2.Text = string.Format(Module.bn<string>(3932904995u), (e.BytesReceived / 1024d / 1024d).ToString(Module.br<string>(4006765944u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(2161507952u)));
        // Stored on every event because the completion handler compares the saved file's length
        // against this value.
        totalBytes = e.TotalBytesToReceive;
    }
}
