/*
 * Downloads a tool package and then opens or extracts it. Two paths run through the form, chosen
 * by the isBusy flag: a prompting path that shows message boxes, and a path that writes to logText
 * and clicks buttons instead. The start handler decides whether a fresh copy is needed, prepares
 * the target folder and starts an asynchronous download through the WebClient kept in the
 * webClient field. The progress handler updates the labels and stores the expected size in
 * totalBytes. The completion handler checks the file on disk against that size, then extracts the
 * file on a BackgroundWorker, retries, or resets the form; retryCount carries over between
 * completions.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs when the asynchronous download ends, whether it finished, failed or was cancelled.
    /// webClient is cleared first so the form no longer refers to the finished client.
    /// </summary>
    private void OnDownloadCompleted15(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            bool clearDownload = false;
            // A cancellation while offline is reported and sent to the cleanup block below. A
            // cancellation while online removes the partly written folder instead.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(1449536266u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                clearDownload = true;
            }
            else if (IsDownloadCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                    SetControlEnabled(cancelButton11, true);
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3199805549u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3199805549u)), true);
                    }
                    SetControlEnabled(cancelButton11, true);
                }
                else
                {
                    SetControlText(messageLabel, "");
                    clearDownload = true;
                }
            }
            // The cleanup puts the progress bar and labels back to their starting text. On the
            // isBusy path the whole UI is reset; otherwise only cancelButton11 is re-enabled.
            if (clearDownload)
            {
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2211429561u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(3361803539u)));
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
                else
                {
                    SetControlEnabled(cancelButton11, true);
                }
            }
            // Every cancellation ends here, so the size check below only runs for downloads that
            // were not cancelled.
            if (IsDownloadCancelled(e))
            {
                return;
            }

            // A download counts as complete when the file length equals totalBytes, the last
            // TotalBytesToReceive the progress handler saw. For example, if progress reported
            // 5,242,880 bytes and the file holds 5,242,880, extraction starts; a shorter file goes
            // on to the retry test.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(3484550047u)))) == totalBytes)
            {
                // Extraction runs on a worker thread so the form stays responsive, and
                // OnRestoreCompleted takes over when it is done.
                BackgroundWorker worker = CreateWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveWithEntryLog));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnRestoreCompleted));
                RunWorkerAsync(worker);
            }
            else if (retryCount < 2)
            {
                // The test admits a retry while retryCount is 0 or 1, so a mismatch with the
                // counter at 2 falls through to the failure branch. The retry is a programmatic
                // click on cancelButton11, which is enabled only for that click and then disabled
                // again.
                retryCount++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3199805549u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3199805549u)), true);
                }
                SetControlText(messageLabel, Module.bq<string>(3259713497u));
                SetControlEnabled(cancelButton11, true);
                ClickButton(cancelButton11);
                SetControlEnabled(cancelButton11, false);
            }
            else
            {
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3199805549u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(884489113u)), true);
                }
                // With retries used up, the isBusy path resets quietly. The other path reports the
                // failure and sets retryCount back to 0, so the next attempt gets fresh retries.
                if (isBusy)
                {
                    SetControlEnabled(cancelButton11, true);
                    ResetUi();
                }
                else
                {
                    ShowMessageBox(Module.bo<string>(1880214543u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    retryCount = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bp<string>(356957266u));
                    SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                    SetControlText(percentLabel2, Module.bq<string>(1855218488u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(cancelButton11, true);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception while handling completion also drops the client. The isBusy path logs
            // a line and clicks ToggleButton32 instead of showing a message.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bp<string>(356957266u));
                SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                SetControlText(messageLabel, "");
                SetControlEnabled(cancelButton11, true);
            }
            else
            {
                SetControlEnabled(cancelButton11, true);
                logText = ConcatThreeStrings(logText, Module.bn<string>(832964754u), GetNewLine());
                ClickButton(ToggleButton32);
            }
        }
    }

    /// <summary>
    /// Starts or reuses a download. While a download is active it only warns and returns. On the
    /// isBusy path with needsCleanup set, the click is spent on resetting the UI and clearing the
    /// flag.
    /// </summary>
    private void OnStartClick2(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBox(Module.bq<string>(1696411756u), Module.bn<string>(2119579768u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            afb();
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
            // The server setting is loaded before either branch.
            LoadServerSetting(Module.bq<string>(4141014103u));
            if (!isBusy)
            {
                SetControlEnabled(ToggleButton32, false);
                // The configuration fields loaded here depend on the bitness of the operating
                // system.
                if (Is64BitOperatingSystem())
                {
                    LoadConfigFields(Module.bq<string>(3817389946u));
                }
                else
                {
                    LoadConfigFields(Module.br<string>(3529555455u));
                }
                string toolDirectory = ConcatStrings(GetStartupPath(), Module.br<string>(2524636648u));
                // If the remote file is not newer than the local copy, nothing is downloaded and
                // the existing tool is launched.
                if (!IsRemoteFileNewer(ConcatStrings(GetStartupPath(), Module.bq<string>(4284319691u)), downloadUrl))
                {
                    SetControlEnabled(ToggleButton32, true);
                    LaunchFile(toolDirectory, Module.bq<string>(1698264643u));
                    return;
                }
                // Yes goes on to download again, No launches the existing copy, and any other
                // result just re-enables ToggleButton32.
                DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.br<string>(1396951591u), GetNewLine(), GetNewLine(), Module.bq<string>(2743704626u)), Module.bp<string>(585386671u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    SetControlEnabled(ToggleButton32, true);
                    LaunchFile(toolDirectory, Module.br<string>(1387697483u));
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    SetControlEnabled(ToggleButton32, true);
                    return;
                }
                // On this path the tool directory is deleted and recreated without checking first
                // that it exists; the isBusy branch checks before deleting.
                DeleteDirectory(toolDirectory, true);
                CreateDirectory(toolDirectory);
            }
            else
            {
                // The target folder depends on whether installDirectory2 equals one configured
                // value.
                string targetDirectory = StringEquals(installDirectory2, Module.br<string>(1006203439u))
                    ? ConcatStrings(GetStartupPath(), Module.bq<string>(1537831040u))
                    : ConcatStrings(GetStartupPath(), Module.bo<string>(722975584u));
                if (!IsRemoteFileNewer(ConcatStrings(GetStartupPath(), Module.bq<string>(1231334898u)), downloadUrl))
                {
                    SetControlEnabled(ToggleButton32, true);
                    LaunchFile(targetDirectory, Module.br<string>(1387697483u));
                    return;
                }
                // Same three-way choice as the prompting path, with its own texts.
                DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bp<string>(3428980871u)), Module.bn<string>(2406666908u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    SetControlEnabled(ToggleButton32, true);
                    LaunchFile(targetDirectory, Module.br<string>(1387697483u));
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    SetControlEnabled(ToggleButton32, true);
                    return;
                }
                if (DirectoryExists(targetDirectory))
                {
                    DeleteDirectory(targetDirectory, true);
                }
                CreateDirectory(targetDirectory);
                // The isBusy path also requires DownloadWithHeaders to succeed; on failure it
                // shows a message, logs a line and clicks closeButton2 rather than starting the
                // transfer.
                if (!DownloadWithHeaders(downloadUrl, Module.bq<string>(2985620498u)))
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(115948521u), GetNewLine(), GetNewLine(), Module.bq<string>(4053747157u)), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(2985620498u));
                    SetControlEnabled(ToggleButton32, true);
                    logText = ConcatThreeStrings(logText, Module.bp<string>(329530562u), GetNewLine());
                    ClickButton(closeButton2);
                    return;
                }
            }

            // Both branches meet here. Both handlers are attached before StartFileDownload so no
            // progress or completion event is raised without a listener. The stopwatch is started
            // for the speed calculation.
            using (WebClient client = CreateWebClient())
            {
                // Storing the client in webClient is what the active-download check and the
                // completion handler work with.
                webClient = client;
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted16));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged13));
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bp<string>(3898811310u)));
            }
        }
        catch (Exception ex)
        {
            // A failure to start is always shown in a message box. The isBusy path also logs a
            // line and clicks closeButton2, and ToggleButton32 is re-enabled in both cases.
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ToggleButton32, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(4116676305u), GetNewLine());
                ClickButton(closeButton2);
            }
            SetControlEnabled(ToggleButton32, true);
        }
    }

    /// <summary>
    /// Speed is kilobytes received divided by elapsed seconds. For example, 2,097,152 bytes after 4
    /// seconds gives 2048 / 4 = 512 before formatting.
    /// </summary>
    private void OnDownloadProgressChanged13(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bo<string>(3516039784u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bq<string>(3859283540u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(963252592u);
        // totalBytes is updated on every report, so the completion check compares against the last
        // value received.
        wcBytesText(e);
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Both counts are converted from bytes to megabytes by dividing by 1024 twice; 5,242,880 bytes
    /// becomes 5.
    /// </summary>
    private void wcBytesText(DownloadProgressChangedEventArgs e)
    {
        bytesLabel2.Text = string.Format(Module.bo<string>(381578737u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(3564130736u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(3564130736u)));
    }
}
