/*
 * Download handlers for a Windows Forms form, coordinated through shared fields. The start-click
 * handler decides whether to reuse a local file, ask the user, or begin an asynchronous WebClient
 * download. While that download runs, the progress handler updates the labels and keeps totalBytes
 * current. The completion handler resets the display, handles cancellation, checks the file size
 * against totalBytes, and either retries, reports failure or hands off. When isBusy is set, no
 * message box is shown: failures are appended to logText and control passes on by clicking
 * ActionButton25 or ActionButton41.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void DownloadCompleted4(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Cleared first, before anything can throw or return, so the shared client field is
            // null on every exit from this handler.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(cancelButton6, true);
            // The two cancellation branches differ only in the message and its icon, which depend
            // on IsInternetAvailable. Both delete the partial file and reset the UI in busy mode,
            // then fall through to the label reset below.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bp<string>(402643147u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(929494521u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(929494521u)));
                }
                if (isBusy)
                {
                    ResetUi();
                }
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(929494521u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(929494521u)));
                }
                if (isBusy)
                {
                    ResetUi();
                }
            }
            // These labels are reset after every completion, including cancelled ones; the early
            // return for cancellation comes only after this reset.
            SetControlText(bytesLabel, Module.bp<string>(356957266u));
            SetControlText(speedLabel, Module.bq<string>(2276774881u));
            SetControlText(percentLabel, Module.br<string>(4018017296u));
            if (isBusy)
            {
                SetControlText(statusGroup, Module.bp<string>(941706192u));
            }
            else
            {
                SetControlText(statusGroup, Module.br<string>(738221537u));
            }
            // A cancelled download never reaches the size check or the retry logic.
            if (IsDownloadCancelled(e))
            {
                return;
            }
            // totalBytes is the TotalBytesToReceive value last recorded by
            // DownloadProgressChanged3, so any mismatch with the file's length on disk counts as
            // an incomplete download.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bo<string>(2132709919u)))) != totalBytes)
            {
                // If retryCount42 starts at 0, the first mismatch moves it to 1 and the second to
                // 2, and both trigger a retry. A third mismatch falls through to the failure path
                // below, which sets the counter back to 0.
                if (retryCount42 < 2)
                {
                    retryCount42++;
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2132709919u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(2132709919u)));
                    }
                    SetControlText(statusGroup, Module.br<string>(39086478u));
                    // The button is enabled only around the simulated click and disabled again
                    // afterwards. Its Click handler starts the retry, while the user cannot press
                    // it in the meantime.
                    SetControlEnabled(cancelButton6, true);
                    ClickButton(cancelButton6);
                    SetControlEnabled(cancelButton6, false);
                    return;
                }
                if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(929494521u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(561839946u)));
                }
                // Once the retries are used up, busy mode records the failure in logText and moves
                // on through ActionButton25 instead of showing a dialog.
                if (isBusy)
                {
                    SetControlEnabled(cancelButton6, true);
                    SetControlText(statusGroup, Module.bq<string>(3883371071u));
                    logText = ConcatThreeStrings(logText, Module.bo<string>(27986457u), GetNewLine());
                    ClickButton(ActionButton25);
                    return;
                }
                // This is the interactive failure path: show an error, reset the retry counter and
                // put the progress display back to its idle state.
                ShowMessageBox(Module.br<string>(1916564329u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount42 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(cancelButton6, true);
                SetControlText(bytesLabel, Module.bp<string>(356957266u));
                SetControlText(speedLabel, Module.bo<string>(2517493795u));
                SetControlText(percentLabel, Module.br<string>(4018017296u));
                if (isBusy)
                {
                    SetControlText(statusGroup, Module.br<string>(2352264587u));
                }
                else
                {
                    SetControlText(statusGroup, Module.bp<string>(1776605074u));
                }
                return;
            }
            // The size matched, so busy mode continues through ActionButton25, and interactive
            // mode launches the file.
            if (isBusy)
            {
                ClickButton(ActionButton25);
            }
            else
            {
                LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(2408521347u)), Module.bp<string>(1143203375u));
            }
        }
        catch (Exception ex)
        {
            // The error handling mirrors the failure path. Interactive mode shows the exception
            // and resets the display; busy mode logs and hands off through ActionButton25.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount42 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(cancelButton6, true);
                SetControlText(bytesLabel, "Check your internet connection or the file may have been moved.");
                SetControlText(speedLabel, Module.br<string>(269765845u));
                SetControlText(percentLabel, Module.bp<string>(3154865585u));
                SetControlText(statusGroup, Module.bq<string>(681522029u));
            }
            else
            {
                SetControlEnabled(cancelButton6, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(2693906239u), GetNewLine());
                ClickButton(ActionButton25);
            }
        }
    }

    private void OnStartClick7(object sender, EventArgs e)
    {
        try
        {
            // A second download is refused while HasWebClient reports true; ActionButton25 has not
            // been disabled yet, so nothing needs restoring.
            if (HasWebClient())
            {
                ShowMessageBox(Module.br<string>(1684886340u), Module.bp<string>(520947131u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            afb();
            // In busy mode with needsCleanup set, this click only resets the UI and clears the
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
            LoadServerSetting(Module.bo<string>(854504166u));
            // In busy mode, when installDirectory2 equals the configured value, the download is
            // skipped and control passes straight to ActionButton41.
            if (isBusy && StringEquals(installDirectory2, Module.bn<string>(1609486475u)))
            {
                ClickButton(ActionButton41);
                return;
            }
            // Disabled for the rest of the start. Each early return below re-enables it, and so
            // does the catch block; only the path that starts the download leaves it disabled.
            SetControlEnabled(ActionButton25, false);
            // The two branches follow the same steps and differ only in the config and path keys
            // they pass.
            if (Is64BitOperatingSystem())
            {
                LoadConfigFields(Module.bo<string>(3402747447u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName)))
                {
                    // When IsRemoteFileNewer returns false, the local copy is reused: busy mode
                    // continues through ActionButton41, and interactive mode launches the file.
                    if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName), downloadUrl))
                    {
                        SetControlEnabled(ActionButton25, true);
                        if (isBusy)
                        {
                            ClickButton(ActionButton41);
                        }
                        else
                        {
                            LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(3928744423u)), fileName);
                        }
                        return;
                    }
                    // The question is asked only in interactive mode when isPaused is false. No
                    // launches the existing file, Cancel or closing the dialog aborts, and Yes
                    // deletes the file so it can be downloaded again. Busy or paused runs skip
                    // both the prompt and the deletion.
                    if (!isBusy && !isPaused)
                    {
                        DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bp<string>(872968068u), GetNewLine(), GetNewLine(), Module.br<string>(850235746u)), Module.bq<string>(1911935178u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(ActionButton25, true);
                            LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(2408521347u)), fileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(ActionButton25, true);
                            return;
                        }
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2528148532u), fileName));
                    }
                }
            }
            else
            {
                LoadConfigFields(Module.br<string>(1487961029u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName)))
                {
                    if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName), downloadUrl))
                    {
                        SetControlEnabled(ActionButton25, true);
                        if (isBusy)
                        {
                            ClickButton(ActionButton41);
                        }
                        else
                        {
                            LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(4209939432u)), fileName);
                        }
                        return;
                    }
                    if (!isBusy && !isPaused)
                    {
                        DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.br<string>(1396951591u), GetNewLine(), GetNewLine(), Module.bp<string>(3428980871u)), Module.bp<string>(585386671u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(ActionButton25, true);
                            LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(2408521347u)), fileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(ActionButton25, true);
                            return;
                        }
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName));
                    }
                }
            }
            // A false result from DownloadFile stops the start before any client is created. Busy
            // mode logs and continues through ActionButton41, while interactive mode shows an
            // error and re-enables the button.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(ActionButton25, true);
                    logText = ConcatThreeStrings(logText, Module.bq<string>(3448392437u), GetNewLine());
                    ClickButton(ActionButton41);
                    return;
                }
                ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(115948521u), GetNewLine(), GetNewLine(), Module.br<string>(2479131929u)), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(3274577138u));
                SetControlEnabled(ActionButton25, true);
                return;
            }
            // Makes sure installDirectory exists before the download begins.
            if (!DirectoryExists(installDirectory))
            {
                CreateDirectory(installDirectory);
            }
            if (Is64BitOperatingSystem())
            {
                LoadConfigFields(Module.bq<string>(1739480189u));
                // The new client is stored in the shared field, which lets the completion handler
                // and the catch blocks clear it.
                using (webClient = CreateWebClient())
                {
                    // Two request headers are added, and the second carries userAgent.
                    AddNameValue(GetWebHeaders(webClient), Module.bq<string>(931075465u), Module.bo<string>(4264977728u));
                    AddNameValue(GetWebHeaders(webClient), Module.bq<string>(2639987713u), userAgent);
                    // Completion events go to OnDownloadCompleted34 and progress events to
                    // DownloadProgressChanged3.
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted34));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(DownloadProgressChanged3));
                    // The stopwatch starts just before the request, so the speed shown by the
                    // progress handler is measured from this point.
                    StartStopwatch(stopwatch);
                    StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName));
                }
            }
            else
            {
                LoadConfigFields(Module.bp<string>(1581308526u));
                using (webClient = CreateWebClient())
                {
                    AddNameValue(GetWebHeaders(webClient), Module.bo<string>(1773076827u), Module.bo<string>(4264977728u));
                    AddNameValue(GetWebHeaders(webClient), Module.br<string>(3915203893u), userAgent);
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted34));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(DownloadProgressChanged3));
                    StartStopwatch(stopwatch);
                    StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName));
                }
            }
        }
        catch (Exception ex)
        {
            // Clearing the client field keeps a failed start from leaving a client behind; busy
            // mode also logs the failure and continues through ActionButton41.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(ActionButton25, true);
            }
            else
            {
                SetControlEnabled(ActionButton25, true);
                logText = ConcatThreeStrings(logText, Module.bq<string>(3448392437u), GetNewLine());
                ClickButton(ActionButton41);
            }
        }
    }

    private void DownloadProgressChanged3(object sender, DownloadProgressChangedEventArgs e)
    {
        // The elapsed time is measured from StartStopwatch in the start handler.
        double elapsedSeconds = GetStopwatchElapsed(stopwatch).TotalSeconds;
        // With zero elapsed time the division would produce Infinity or NaN, so the speed label
        // keeps its previous text.
        if (elapsedSeconds > 0)
        {
            // Average speed since the start. For example, 5,242,880 bytes received after 10
            // seconds gives 5242880 / 1024 / 10 = 512.00 Kb/s.
            speedLabel.Text = string.Format("Speed: {0} Kb/s", (GetBytesReceived(e) / 1024d / elapsedSeconds).ToString("0.00"));
        }
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + " / 100";
        // For example, 5,242,880 of 10,485,760 bytes shows as "Downloaded 5.00 MB out of 10.0 MB".
        // The total uses one decimal place and the received amount uses two.
        bytesLabel.Text = string.Format("Downloaded {0} MB out of {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.0"));
        // Updated on every event so that the completion handler can compare the final file length
        // against it.
        totalBytes = e.TotalBytesToReceive;
    }
}
