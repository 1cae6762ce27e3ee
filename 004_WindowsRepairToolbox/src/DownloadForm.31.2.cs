/*
 * Runs two download flows on this form and shares webClient, stopwatch, totalBytes and two retry
 * counters between them. OnCheckCompleted handles a finished download saved under the startup
 * path. It clears the file on cancellation, retries when the file size differs from totalBytes,
 * and on a match runs ExtractEntriesSkipExisting on a BackgroundWorker. OnStartClick5 picks
 * StartDownload3 or StartDownload4 by OS bitness. StartDownload3 scrapes a link from a page and
 * downloads it into targetFolder. OnDownloadProgress4 records totalBytes, which
 * OnDownloadFileCompleted2 checks against the saved file before it launches the file or retries.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for the startup-path download. Cancellation, size check and extraction
    /// hand-off are decided in that order.
    /// </summary>
    private void OnCheckCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            // Cleared at the start so webClient is null on every exit path; the catch clears it
            // again for failures thrown before this point.
            webClient = null;

            // Both cancellation branches do the same cleanup. Connectivity only chooses the
            // message and icon: an error icon when offline, an information icon when online.
            // Because e is cancelled, the size check further down is skipped.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bq<string>(1843875150u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(25784580u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(2836513380u)));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                SetControlText(speedLabel2, Module.br<string>(269765845u));
                SetControlText(percentLabel2, Module.br<string>(4018017296u));
                SetControlText(messageLabel, "");
                // ResetUi runs only while isBusy is set; otherwise the labels reset above are the
                // whole cleanup.
                if (isBusy)
                {
                    ResetUi();
                }
                SetControlEnabled(CloseButton, true);
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.br<string>(2947088310u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2721093110u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(25784580u)));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
                SetControlText(speedLabel2, Module.br<string>(269765845u));
                SetControlText(percentLabel2, Module.bq<string>(1855218488u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetUi();
                }
                SetControlEnabled(CloseButton, true);
            }

            if (!IsDownloadCancelled(e))
            {
                // totalBytes is the last TotalBytesToReceive seen by OnDownloadProgress4. For
                // example, a reported 5,242,880 bytes against a 5,000,000-byte file on disk takes
                // the mismatch path.
                if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(2610933597u)))) != totalBytes)
                {
                    // retryCount34 allows three attempts in all. The first mismatch raises it from
                    // 0 to 1, the second from 1 to 2, and the third finds 2 and gives up,
                    // resetting it to 0.
                    if (retryCount34 >= 2)
                    {
                        // The directory is deleted recursively so a failed attempt leaves nothing
                        // behind.
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(3741833210u))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1639921082u)), true);
                        }

                        // With isBusy set, no modal box appears. A line is appended to logText and
                        // ToggleButton13 is clicked instead, so the calling sequence carries on.
                        if (!isBusy)
                        {
                            ShowMessageBox(Module.bn<string>(656103389u), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            SetControlEnabled(CloseButton, true);
                            SetControlText(messageLabel, "");
                            logText = ConcatThreeStrings(logText, Module.bn<string>(1163474169u), GetNewLine());
                            ClickButton(ToggleButton13);
                        }

                        retryCount34 = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
                        SetControlText(speedLabel2, Module.bn<string>(992591537u));
                        SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(CloseButton, true);
                    }
                    else
                    {
                        // Raised before the retry is triggered, so the next completion sees the
                        // new count.
                        retryCount34++;
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(3741833210u))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3741833210u)), true);
                        }

                        SetControlText(messageLabel, Module.br<string>(2156391200u));
                        // CloseButton is enabled just long enough to raise its click for the
                        // retry, then disabled again.
                        SetControlEnabled(CloseButton, true);
                        ClickButton(CloseButton);
                        SetControlEnabled(CloseButton, false);
                    }
                }
                else
                {
                    // The status label changes only when not busy. Extraction then runs off the UI
                    // thread, and HandleUpdateCompleted2 receives its result.
                    if (!isBusy)
                    {
                        SetControlText(statusLabel4, Module.bq<string>(3301381075u));
                    }

                    BackgroundWorker worker = CreateWorker();
                    AddDoWorkHandler(worker, HandlerCache.Instance.ExtractEntriesSkipExisting);
                    AddRunWorkerCompletedHandler(worker, HandleUpdateCompleted2);
                    RunWorkerAsync(worker);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception is reported the same way as a failed attempt: a message box when idle,
            // a log line plus a ToggleButton13 click when busy.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount34 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                SetControlText(speedLabel2, Module.bo<string>(2517493795u));
                SetControlText(percentLabel2, Module.bo<string>(714427400u));
                SetControlText(messageLabel, "");
                SetControlEnabled(CloseButton, true);
            }
            else
            {
                SetControlEnabled(CloseButton, true);
                logText = ConcatThreeStrings(logText, Module.bq<string>(4136630281u), GetNewLine());
                ClickButton(ToggleButton13);
            }
        }
    }

    /// <summary>
    /// Only one download can run at a time. A held web client blocks a new start, and the choice of
    /// routine depends on whether the OS is 64-bit.
    /// </summary>
    private void OnStartClick5(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBox(Module.bo<string>(2416016932u), Module.bo<string>(233827514u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // 32-bit systems use StartDownload3 and 64-bit systems use StartDownload4.
            if (!Is64BitOperatingSystem())
            {
                StartDownload3();
            }
            else
            {
                StartDownload4();
            }
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// downloadButton3 is disabled for the whole start. Every early exit and the catch enable it
    /// again and clear targetFolder, so the next start asks for a folder again.
    /// </summary>
    private void StartDownload3()
    {
        try
        {
            SetControlEnabled(downloadButton3, false);
            // An empty targetFolder shows the folder dialog. After OK, the chosen path is kept
            // until a completion or failure clears it, so automatic retries skip the dialog.
            if (StringEquals(targetFolder, ""))
            {
                DialogResult dialogResult = ShowDialogOf(folderDialog);
                if (dialogResult == DialogResult.OK)
                {
                    targetFolder = GetSelectedPath(folderDialog);
                }
                else if (dialogResult == DialogResult.Cancel)
                {
                    // Cancel backs out before any network work and restores the idle labels.
                    SetControlEnabled(downloadButton3, true);
                    SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
                    SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                    SetControlText(percentLabel2, Module.bq<string>(1855218488u));
                    SetControlText(messageLabel, "");
                    return;
                }
            }

            LoadConfigFields(Module.bp<string>(2323352200u));
            // When this check fails, the user sees a message, and the button and folder are reset
            // before any client is created.
            if (!DownloadFile(downloadUrl))
            {
                ShowMessageBoxFull(ConcatFourStrings(Module.bq<string>(3985913145u), GetNewLine(), GetNewLine(), Module.bp<string>(3625190506u)), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bn<string>(1740988624u));
                SetControlEnabled(downloadButton3, true);
                targetFolder = "";
                return;
            }

            string page = string.Empty;
            // client and webClient point to the same instance. The field lets other handlers see
            // that a download is active, and the local is what the finally block disposes.
            WebClient client = webClient = CreateWebClient();
            try
            {
                page = DownloadString(webClient, downloadUrl);
                // The page is downloaded as text, and the download link is the regex match taken
                // from it.
                Match match = MatchRegex(CreateRegex(Module.bp<string>(1218712493u)), page);
                if (IsGroupSuccess(match))
                {
                    string link = ObjectToString(match);
                    // Handlers are attached and the stopwatch started before the transfer begins,
                    // so the first progress event already has a running clock for the speed
                    // figure.
                    AddDownloadFileCompletedHandler(webClient, OnDownloadFileCompleted2);
                    AddDownloadProgressHandler(webClient, OnDownloadProgress4);
                    StartStopwatch(stopwatch);
                    // The destination is targetFolder joined to fileName with a separator.
                    StartFileDownload(webClient, CreateUri(link), ConcatThreeStrings(targetFolder, Module.br<string>(702416935u), fileName));
                }
                else
                {
                    // A page with no match is treated as a network failure, so the catch below
                    // handles it.
                    throw new WebException();
                }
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
            webClient = null;
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(downloadButton3, true);
            targetFolder = "";
        }
    }

    /// <summary>
    /// Runs for each progress event and overwrites totalBytes every time, so the completion handler
    /// compares against the last reported size.
    /// </summary>
    private void OnDownloadProgress4(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by elapsed seconds, giving KB/s. For
        // example, 2,097,152 bytes after 4 seconds gives 512.
        speedLabel2.Text = string.Format(Module.br<string>(3973011888u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bo<string>(1301405084u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.br<string>(3942307000u);
        // Sizes are shown in MB. For example, 3,145,728 bytes received shows as 3 before the
        // format string is applied.
        bytesLabel2.Text = string.Format(Module.bp<string>(1415911092u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bp<string>(2671074553u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(2671074553u)));
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the targetFolder download. The UI is reset first, then the handler
    /// branches on cancellation and on whether the file size matches totalBytes.
    /// </summary>
    private void OnDownloadFileCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(downloadButton3, true);

            // On cancellation, the partial file is deleted and targetFolder cleared. Connectivity
            // only chooses the message and icon.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bq<string>(1843875150u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(targetFolder, Module.bq<string>(2651331051u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(targetFolder, Module.bo<string>(2485048513u), fileName));
                }
                targetFolder = "";
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bp<string>(886434179u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(targetFolder, Module.bp<string>(3566532996u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(targetFolder, Module.bp<string>(3566532996u), fileName));
                }
                targetFolder = "";
            }

            SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
            SetControlText(speedLabel2, Module.br<string>(269765845u));
            SetControlText(percentLabel2, Module.bp<string>(3154865585u));
            SetControlText(messageLabel, "");

            // When the size matches, IsDownloadComplete is set and LaunchFile opens the file from
            // targetFolder. targetFolder is cleared only after the launch, which needs it.
            if (!IsDownloadCancelled(e))
            {
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(targetFolder, Module.bp<string>(3566532996u), fileName))) == totalBytes)
                {
                    IsDownloadComplete = true;
                    SetControlEnabled(downloadButton3, true);
                    LaunchFile(targetFolder, fileName);
                    targetFolder = "";
                }
                else if (failureCount >= 2)
                {
                    if (FileExists(ConcatThreeStrings(targetFolder, Module.bp<string>(3566532996u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(targetFolder, Module.bp<string>(3566532996u), fileName));
                    }

                    ShowMessageBox(Module.bp<string>(3506886522u), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    failureCount = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlEnabled(downloadButton3, true);
                    targetFolder = "";
                    SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                    SetControlText(speedLabel2, Module.bp<string>(3926238014u));
                    SetControlText(percentLabel2, Module.br<string>(4018017296u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    // A retry deletes the incomplete file but keeps targetFolder, then raises
                    // downloadButton3's click on the now-enabled button.
                    failureCount++;
                    if (FileExists(ConcatThreeStrings(targetFolder, Module.bn<string>(2082837843u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(targetFolder, Module.bq<string>(2651331051u), fileName));
                    }

                    SetControlText(messageLabel, Module.bp<string>(2473875954u));
                    SetControlEnabled(downloadButton3, true);
                    ClickButton(downloadButton3);
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions reset failureCount, the progress UI and targetFolder, so the next attempt
            // starts fresh.
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            failureCount = 0;
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(downloadButton3, true);
            targetFolder = "";
            SetControlText(bytesLabel2, Module.bp<string>(356957266u));
            SetControlText(speedLabel2, Module.bq<string>(2276774881u));
            SetControlText(percentLabel2, Module.bp<string>(3154865585u));
            SetControlText(messageLabel, "");
        }
    }
}
