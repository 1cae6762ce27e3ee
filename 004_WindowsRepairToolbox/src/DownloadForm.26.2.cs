/*
 * Runs one download into a folder under the application's startup path and reacts to its outcome.
 * OnStartClick4 checks for an existing client and existing files, then starts an asynchronous
 * WebClient download. OnDownloadProgressChanged18 updates the labels and stores the reported total
 * size in totalBytes. The completion handler compares the saved file against totalBytes and either
 * retries, hands the file to a BackgroundWorker for extraction, or resets the UI. When isBusy is
 * set, failures are appended to logText and another button's click is triggered instead of showing
 * a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm
    : Form
{
    /// <summary>
    /// Completion handler with three outcomes: cancelled while offline, cancelled while online, or
    /// finished. A finished download is checked against the size last reported by the progress
    /// handler.
    /// </summary>
    private void OnDownloadCompleted21(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            // Clears the client reference that the start handler tests through HasWebClient before
            // it allows a new download.
            webClient = null;
            // The two cancelled branches differ only in the message and its icon (Hand offline,
            // Asterisk online). Both remove the partial file and restore the progress labels.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bp<string>(402643147u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1340142218u), fileName2)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1340142218u), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                SetControlText(speedLabel2, Module.bp<string>(3926238014u));
                SetControlText(percentLabel2, Module.bo<string>(714427400u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetUi();
                }
                SetControlEnabled(ToggleButton04, true);
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bq<string>(134962902u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1544098590u), fileName2)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1476965135u), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                SetControlText(speedLabel2, Module.bp<string>(3926238014u));
                SetControlText(percentLabel2, Module.bo<string>(714427400u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetUi();
                }
                SetControlEnabled(ToggleButton04, true);
            }
            else if (!IsDownloadCancelled(e))
            {
                // totalBytes holds TotalBytesToReceive from the latest progress event, so a
                // shorter or longer file on disk counts as a failed transfer.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1544098590u), fileName2))) != totalBytes)
                {
                    // Allows two retries: a mismatch at count 0 or 1 raises it to 1 or 2 and
                    // retries. The third mismatch falls to the else branch, which resets the count
                    // to 0.
                    if (retryCount28 < 2)
                    {
                        retryCount28 = retryCount28 + 1;
                        // Deletes a folder under the startup path, including its contents, before
                        // retrying.
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2902889455u))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2902889455u)), true);
                        }
                        SetControlText(messageLabel, Module.bp<string>(4274873454u));
                        // The button is enabled only for the programmatic click and disabled
                        // again, so it stays unavailable while the retry runs.
                        SetControlEnabled(ToggleButton04, true);
                        ClickButton(ToggleButton04);
                        SetControlEnabled(ToggleButton04, false);
                    }
                    else
                    {
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(3494303466u))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(581284874u)), true);
                        }
                        if (isBusy)
                        {
                            SetControlEnabled(ToggleButton04, true);
                            SetControlText(messageLabel, "");
                            // In busy mode the failure goes into logText and ToggleButton39's
                            // click moves on, instead of stopping at a message box.
                            logText = ConcatThreeStrings(logText, Module.bo<string>(661238501u), GetNewLine());
                            ClickButton(ToggleButton39);
                        }
                        else
                        {
                            ShowMessageBox(Module.bp<string>(3506886522u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        retryCount28 = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                        SetControlText(speedLabel2, Module.bn<string>(992591537u));
                        SetControlText(percentLabel2, Module.bp<string>(3154865585u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(ToggleButton04, true);
                    }
                }
                else
                {
                    // The status label is updated only for an interactive run.
                    if (!isBusy)
                    {
                        SetControlText(statusLabel4, Module.bq<string>(3301381075u));
                    }
                    // Extraction runs on a worker thread in ExtractArchive3, and
                    // OnCompressCompleted runs when it ends.
                    BackgroundWorker backgroundWorker = CreateWorker();
                    AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(ExtractArchive3));
                    AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnCompressCompleted));
                    RunWorkerAsync(backgroundWorker);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ToggleButton04, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(4141229555u), GetNewLine());
                ClickButton(ToggleButton39);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount28 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                SetControlText(percentLabel2, Module.bo<string>(714427400u));
                SetControlText(messageLabel, "");
                SetControlEnabled(ToggleButton04, true);
            }
        }
    }

    /// <summary>
    /// Starts an external process with two fixed strings as file and arguments, and shows any
    /// failure in a message box.
    /// </summary>
    private void OnOpenSiteClick2(object sender, EventArgs e)
    {
        try
        {
            StartProcessWithArgs(Module.br<string>(2957787049u), Module.br<string>(849683133u));
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Starts or restarts the download. Each early return re-enables ToggleButton39, except the
    /// HasWebClient return, the needsCleanup return and the returns that click ToggleButton44.
    /// </summary>
    private void OnStartClick4(object sender, EventArgs e)
    {
        DialogResult dialogResult = default(DialogResult);
        // The confirmation prompt is skipped when messageLabel already shows one specific text, or
        // in busy mode. Choosing Cancel aborts.
        if (StringNotEquals(GetControlText(messageLabel), Module.bo<string>(189566758u)))
        {
            if (!isBusy)
            {
                if (ShowMessageBox(Module.bn<string>(2454664682u), Module.bp<string>(1550832u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                {
                    SetControlEnabled(ToggleButton39, true);
                    return;
                }
            }
        }
        try
        {
            // Only one download may be in flight; an existing client stops this call with a
            // warning.
            if (HasWebClient())
            {
                ShowMessageBox(Module.bp<string>(1579900957u), Module.bp<string>(520947131u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            PrepareDownload();
            // In busy mode with needsCleanup set, this call only resets the UI and clears the
            // flag. If ResetUi throws, the error is shown and the start continues.
            if (isBusy && needsCleanup)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadServerSetting(Module.br<string>(1372897652u));
            // In busy mode, one specific installDirectory2 value skips the download and passes
            // control to ToggleButton44.
            if (isBusy && StringEquals(installDirectory2, Module.bn<string>(1609486475u)))
            {
                ClickButton(ToggleButton44);
                return;
            }
            SetControlEnabled(ToggleButton39, false);
            LoadConfigFields(Module.bp<string>(1043234445u));
            // Three cases for the target folder: missing, so create it; present without fileName,
            // so recreate it empty; present with fileName, so consult SubmitData.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3745939150u))))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(653564044u)));
            }
            else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2168141863u), fileName)))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(259013804u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(4010452708u)));
            }
            else
            {
                // When SubmitData returns false, the file already on disk is used. It is launched
                // in interactive mode, or handed on through ToggleButton44 in busy mode.
                if (!SubmitData(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(314180801u), fileName), downloadUrl, Module.bo<string>(1382138330u)))
                {
                    SetControlEnabled(ToggleButton39, true);
                    if (!isBusy)
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(4010452708u)), fileName);
                    }
                    else
                    {
                        ClickButton(ToggleButton44);
                    }
                    return;
                }
                if (!isBusy && !isPaused)
                {
                    // Yes deletes and recreates the folder to download again. No launches the
                    // existing file. Cancel, or any other result, aborts.
                    dialogResult = ShowMessageBox(ConcatFourStrings(Module.bn<string>(3183806291u), GetNewLine(), GetNewLine(), Module.bq<string>(2743704626u)), Module.br<string>(883989802u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        SetControlEnabled(ToggleButton39, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(653564044u)), fileName);
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetControlEnabled(ToggleButton39, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(653564044u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(4010452708u)));
                }
                else
                {
                    // In busy or paused mode the existing folder is replaced without asking.
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(653564044u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(653564044u)));
                }
            }
            // A false result from DownloadWithHeaders ends the attempt before any WebClient is
            // created.
            if (!DownloadWithHeaders(downloadUrl, Module.bo<string>(1382138330u)))
            {
                if (!isBusy)
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(2618590699u), GetNewLine(), GetNewLine(), Module.bp<string>(3625190506u)), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bq<string>(1873973374u));
                    SetControlEnabled(ToggleButton39, true);
                }
                else
                {
                    SetControlEnabled(ToggleButton39, true);
                    logText = ConcatThreeStrings(logText, Module.bq<string>(2318216443u), GetNewLine());
                    ClickButton(ToggleButton44);
                }
                return;
            }
            WebClient createdClient = CreateWebClient();
            // Stored in the field so the HasWebClient check and the completion handler see the
            // client in use.
            webClient = createdClient;
            try
            {
                AddNameValue(GetWebHeaders(webClient), Module.bq<string>(931075465u), Module.bp<string>(526729161u));
                // One of the three request headers carries the userAgent field; the other two use
                // fixed strings.
                AddNameValue(GetWebHeaders(webClient), Module.bq<string>(2639987713u), userAgent);
                AddNameValue(GetWebHeaders(webClient), Module.br<string>(1762094569u), Module.bn<string>(4008943448u));
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted22));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged18));
                // The stopwatch must be running before the first progress event, because the speed
                // calculation divides by its elapsed seconds.
                StartStopwatch(stopwatch);
                // The download runs asynchronously; progress and completion arrive through the two
                // handlers registered just above.
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bp<string>(678660484u), fileName));
            }
            finally
            {
                if (createdClient != null)
                {
                    DisposeObject(createdClient);
                }
            }
        }
        catch (Exception ex2)
        {
            // A failed start drops the client reference so a later attempt is not blocked.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ToggleButton39, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(406729521u), GetNewLine());
                ClickButton(ToggleButton44);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(ToggleButton39, true);
        }
    }

    /// <summary>
    /// Reports speed, percentage and size for each progress event, and records the expected total
    /// for the completion check.
    /// </summary>
    private void OnDownloadProgressChanged18(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes / 1024 / elapsed seconds, e.g. 2,048,000 bytes after 4 s gives 2000 / 4 =
        // 500. Before any time has elapsed, the double division yields infinity or NaN rather than
        // throwing.
        speedLabel2.Text = string.Format(Module.bp<string>(1219701457u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.br<string>(1136619260u)));
        progressBar2.Value = e.ProgressPercentage;
        Label label = percentLabel2;
        int percent = e.ProgressPercentage;
        label.Text = percent.ToString() + Module.bq<string>(963252592u);
        // Sizes are bytes / 1024 / 1024, so 5,242,880 received gives 5 and 10,485,760 total gives
        // 10.
        bytesLabel2.Text = string.Format(Module.bn<string>(3932904995u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(2088198914u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(3564130736u)));
        // Overwritten on every event; the completion handler compares the saved file's length with
        // the last value stored here.
        totalBytes = e.TotalBytesToReceive;
    }
}
