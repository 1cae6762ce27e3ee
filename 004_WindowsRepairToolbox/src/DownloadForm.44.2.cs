/*
 * Runs a file download for the form and reacts to how it ends. StartDownload9 refuses to start if
 * a client is already held, compares any local copy with the remote one and may ask before
 * replacing it. It then starts an asynchronous download with request headers and progress and
 * completion handlers attached. The progress handler fills in the labels and records the expected
 * size in totalBytes. OnDownloadCompleted42 checks the saved file's length against totalBytes to
 * launch it, retry or give up. The isBusy flag switches every branch from message boxes to
 * unattended handling, which appends to logText and clicks a button to move on.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Clears the client and progress before branching, so a new start is not blocked by a stale
    /// client whatever the outcome. A cancelled run always returns after the labels are reset. A
    /// finished run ends in one of three ways: launch, retry, or give up after retryCount51 reaches
    /// 2.
    /// </summary>
    private void OnDownloadCompleted42(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(startButton5, true);
            // Cancellation is split by connectivity so the user gets a different message when the
            // connection is gone. Either way the partial file in the startup folder is removed
            // and, in unattended mode, the UI is reset.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(1449536266u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName));
                }
                if (isBusy)
                {
                    ResetUi();
                }
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2528148532u), fileName));
                }
                if (isBusy)
                {
                    ResetUi();
                }
            }
            SetControlText(bytesLabel, Module.bn<string>(3327349861u));
            SetControlText(speedLabel, Module.bp<string>(3926238014u));
            SetControlText(percentLabel, Module.bn<string>(2462748266u));
            // The status text depends on mode, so unattended runs show their own wording.
            if (!isBusy)
            {
                SetControlText(statusGroup, Module.bq<string>(681522029u));
            }
            else
            {
                SetControlText(statusGroup, Module.bo<string>(2028345725u));
            }
            // Only a download that was not cancelled reaches the size check below.
            if (IsDownloadCancelled(e))
            {
                return;
            }
            // Completion is judged by comparing the file's length on disk with the total reported
            // by the last progress event. It is not judged by the event arguments.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName))) == totalBytes)
            {
                if (!isBusy)
                {
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3966924407u)), fileName);
                }
                else
                {
                    // Unattended mode does not launch anything; it moves the sequence on by
                    // raising the cancel button's click.
                    ClickButton(cancelButton3);
                }
            }
            else if (retryCount51 >= 2)
            {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
                }
                if (!isBusy)
                {
                    ShowMessageBox(Module.br<string>(1916564329u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(startButton5, true);
                    SetControlText(statusGroup, Module.bp<string>(941706192u));
                    logText = ConcatThreeStrings(logText, Module.br<string>(1672583064u), GetNewLine());
                    ClickButton(cancelButton3);
                }
                // Resetting the counter lets the next manual or scripted start get its full set of
                // retries.
                retryCount51 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(startButton5, true);
                SetControlText(bytesLabel, Module.br<string>(2422875169u));
                SetControlText(speedLabel, Module.bq<string>(2276774881u));
                SetControlText(percentLabel, Module.bq<string>(1855218488u));
                if (!isBusy)
                {
                    SetControlText(statusGroup, Module.bn<string>(2625631269u));
                }
                else
                {
                    SetControlText(statusGroup, Module.br<string>(2352264587u));
                }
            }
            else
            {
                // The counter is raised before the retry, so the next completion sees the updated
                // count. The incomplete file is deleted so the new download does not meet the old
                // one.
                retryCount51++;
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
                }
                SetControlText(statusGroup, Module.bn<string>(2232360146u));
                SetControlEnabled(startButton5, true);
                // The start button is enabled only around the programmatic click and disabled
                // again, leaving it locked while the retried download runs.
                ClickButton(startButton5);
                SetControlEnabled(startButton5, false);
            }
        }
        catch (Exception ex)
        {
            // Any failure while handling completion also drops the client reference, so a later
            // start is not refused. Interactive mode resets the whole display; unattended mode
            // logs and moves on.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount51 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(startButton5, true);
                SetControlText(bytesLabel, Module.bp<string>(356957266u));
                SetControlText(speedLabel, Module.bp<string>(3926238014u));
                SetControlText(percentLabel, Module.br<string>(4018017296u));
                SetControlText(statusGroup, Module.bp<string>(1776605074u));
            }
            else
            {
                SetControlEnabled(startButton5, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(2594579792u), GetNewLine());
                ClickButton(cancelButton3);
            }
        }
    }

    private void StartDownload9(object sender, EventArgs e)
    {
        try
        {
            // A client still being tracked means a download is in progress, so a second one is
            // refused with a warning.
            if (HasWebClient())
            {
                ShowMessageBox(Module.bn<string>(2725134902u), Module.bn<string>(2119579768u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            afb();
            // With a cleanup pending in unattended mode, this call only resets the UI and clears
            // the flag without downloading. If the reset throws, the error is shown and the method
            // continues into the download.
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
            LoadServerSetting(Module.bn<string>(3338689665u));
            // In unattended mode a matching install directory skips this download entirely by
            // clicking the next step's button.
            if (isBusy && StringEquals(installDirectory2, Module.br<string>(1006203439u)))
            {
                ClickButton(startButton9);
                return;
            }
            // The cancel button stays disabled while checking and downloading. Every early exit
            // below re-enables it, so only a download that was actually started leaves it
            // disabled.
            SetControlEnabled(cancelButton3, false);
            LoadConfigFields(Module.bn<string>(3338689665u));
            if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(3680976047u))))
            {
                // If the remote copy is not newer than the local file, nothing is downloaded. The
                // local file is launched, or unattended mode moves on to the next step.
                if (!IsRemoteFileNewer(ConcatStrings(GetStartupPath(), Module.bq<string>(3029366979u)), downloadUrl))
                {
                    SetControlEnabled(cancelButton3, true);
                    if (isBusy)
                    {
                        ClickButton(startButton9);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(2408521347u)), Module.br<string>(612905430u));
                    }
                    return;
                }
                // Unattended or paused runs replace the outdated local file without asking.
                if (isBusy || isPaused)
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(3680976047u)));
                }
                else
                {
                    // Yes deletes the local copy and downloads, No launches the existing copy, and
                    // any other result (Cancel or closing the box) aborts without changes.
                    DialogResult result = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bn<string>(4279413668u)), Module.bn<string>(2406666908u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.No)
                    {
                        SetControlEnabled(cancelButton3, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(4209939432u)), Module.bo<string>(435527554u));
                        return;
                    }
                    if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(cancelButton3, true);
                        return;
                    }
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(760321801u)));
                }
            }
            // A false result from DownloadFile stops here before any client is created. The error
            // is shown or logged according to mode.
            if (!DownloadFile(downloadUrl))
            {
                if (!isBusy)
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bq<string>(3985913145u), GetNewLine(), GetNewLine(), Module.bp<string>(3625190506u)), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(4111071884u));
                    SetControlEnabled(cancelButton3, true);
                }
                else
                {
                    SetControlEnabled(cancelButton3, true);
                    logText = ConcatThreeStrings(logText, Module.bp<string>(1317768336u), GetNewLine());
                    ClickButton(startButton9);
                }
                return;
            }
            // The target folder is created if missing, so later steps that use installDirectory
            // find it in place.
            if (!DirectoryExists(installDirectory))
            {
                CreateDirectory(installDirectory);
            }
            WebClient client = CreateWebClient();
            // The client is kept in the shared field that the start guard checks and the
            // completion path clears.
            webClient = client;
            try
            {
                AddNameValue(GetWebHeaders(webClient), Module.bq<string>(931075465u), Module.bn<string>(238131762u));
                AddNameValue(GetWebHeaders(webClient), Module.bn<string>(2688392977u), userAgent);
                AddNameValue(GetWebHeaders(webClient), Module.br<string>(1762094569u), Module.bn<string>(2413964920u));
                // The handlers are attached before the transfer begins, so no progress or
                // completion event is missed.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted43));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged38));
                // The stopwatch starts just before the transfer, so the speed shown is measured
                // from the moment the download begins.
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bq<string>(3029366979u)));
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
            // The client reference is cleared so the failed start does not block the next attempt.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(cancelButton3, true);
                return;
            }
            SetControlEnabled(cancelButton3, true);
            logText = ConcatThreeStrings(logText, Module.bp<string>(1317768336u), GetNewLine());
            ClickButton(startButton9);
            SetControlEnabled(cancelButton3, true);
        }
    }

    private void OnDownloadProgressChanged38(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by elapsed seconds. For example, 2,097,152
        // bytes after 4 seconds gives 2048 KB / 4 = 512 KB/s.
        speedLabel.Text = string.Format(Module.bn<string>(3960945674u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bq<string>(3859283540u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3338598073u);
        // Byte counts are shown in megabytes by dividing twice by 1024, so 5,242,880 bytes shows
        // as 5.
        bytesLabel.Text = string.Format(Module.br<string>(1329443479u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(3564130736u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.br<string>(4006765944u)));
        // The total is saved on every progress event because the completion check compares the
        // file size against this value.
        totalBytes = e.TotalBytesToReceive;
    }
}
