/*
 * Runs a download inside the form and reacts to its outcome. The start handler asks the user what
 * to do, prepares a folder under the startup path, checks whether the remote file is newer, then
 * starts an asynchronous WebClient download with progress and completion handlers. The progress
 * handler fills the labels and records the expected size in totalBytes. The completion handler
 * compares the file on disk with that size, then launches the file, retries or reports failure.
 * When isBusy is set, most failure paths append to logText and click ToggleButton44 or
 * startButton6 instead of showing a message box; webClient, stopwatch, totalBytes and retryCount29
 * are shared between the handlers.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Handles the end of a download, whether it completed, was cancelled or threw. The UI is reset
    /// first. Cancellation is then handled according to connectivity, and a download that was not
    /// cancelled is judged by comparing the file length on disk with totalBytes.
    /// </summary>
    private void OnDownloadCompleted22(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(ToggleButton39, true);
            // Both cancelled branches delete the partial file if it exists and call ResetUi only
            // when isBusy. With no internet the message uses the Hand icon; with internet it uses
            // the Asterisk icon.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bn<string>(3068303400u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(314180801u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(314180801u), fileName));
                }
                if (isBusy)
                {
                    ResetUi();
                }
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1441073643u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(678660484u), fileName));
                }
                if (isBusy)
                {
                    ResetUi();
                }
            }
            // These labels are reset on every path, including success, before the outcome is
            // checked.
            SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
            SetControlText(speedLabel2, Module.bn<string>(992591537u));
            SetControlText(percentLabel2, Module.bq<string>(1855218488u));
            SetControlText(messageLabel, "");
            if (!IsDownloadCancelled(e))
            {
                // The download counts as complete only when the file length equals totalBytes, the
                // TotalBytesToReceive from the last progress event. For example, 10485760 bytes
                // expected and 10485760 on disk launches the file, while any other length takes
                // the retry path.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1441073643u), fileName))) == totalBytes)
                {
                    SetControlEnabled(ToggleButton39, true);
                    if (!isBusy)
                    {
                        // When not busy the downloaded file is launched; when busy, ToggleButton44
                        // is clicked so the next step runs instead.
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(392562533u)), fileName);
                    }
                    else
                    {
                        ClickButton(ToggleButton44);
                    }
                }
                else if (retryCount29 < 2)
                {
                    retryCount29++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(259013804u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(259013804u)), true);
                    }
                    SetControlText(messageLabel, Module.bq<string>(3378705538u));
                    // ToggleButton39 is enabled only around the click and then disabled again
                    // while the retried download runs.
                    SetControlEnabled(ToggleButton39, true);
                    ClickButton(ToggleButton39);
                    SetControlEnabled(ToggleButton39, false);
                }
                else
                {
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(392562533u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(653564044u)), true);
                    }
                    // Retries are used up. A busy run logs the failure and continues through
                    // ToggleButton44. Otherwise an error is shown and the counter and labels are
                    // reset, so the next manual attempt starts again from zero retries.
                    if (isBusy)
                    {
                        SetControlEnabled(ToggleButton39, true);
                        SetControlText(messageLabel, "");
                        logText = ConcatThreeStrings(logText, Module.br<string>(2190644567u), GetNewLine());
                        ClickButton(ToggleButton44);
                    }
                    else
                    {
                        ShowMessageBox(Module.bq<string>(1603812165u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        retryCount29 = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                        SetControlText(speedLabel2, Module.br<string>(269765845u));
                        SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(ToggleButton39, true);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception also clears webClient. The handling splits on isBusy in the same way
            // as the exhausted-retry branch.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount29 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                SetControlText(speedLabel2, Module.bp<string>(3926238014u));
                SetControlText(percentLabel2, Module.bp<string>(3154865585u));
                SetControlText(messageLabel, "");
                SetControlEnabled(ToggleButton39, true);
            }
            else
            {
                SetControlEnabled(ToggleButton39, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(406729521u), GetNewLine());
                ClickButton(ToggleButton44);
            }
        }
    }

    /// <summary>
    /// Starts the download. The prompt appears only when messageLabel differs from a given value
    /// and isBusy is false. Yes starts an external process and returns, Cancel returns, and No
    /// falls through to the download.
    /// </summary>
    private void OnStartButtonClick5(object sender, EventArgs e)
    {
        if (StringNotEquals(GetControlText(messageLabel), Module.bp<string>(2901406009u)) && !isBusy)
        {
            DialogResult dialogResult = ShowMessageBox(ConcatStrings(new string[] { Module.bq<string>(187747802u), GetNewLine(), GetNewLine(), Module.bq<string>(3059239187u), GetNewLine(), GetNewLine(), Module.bp<string>(2234871453u), GetNewLine(), Module.bn<string>(953127099u) }), Module.br<string>(2111885103u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            if (dialogResult == DialogResult.Yes)
            {
                SetControlEnabled(ToggleButton44, true);
                try
                {
                    StartProcessWithArgs(Module.bq<string>(3115955877u), Module.bq<string>(3286105947u));
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                return;
            }
            if (dialogResult == DialogResult.Cancel)
            {
                SetControlEnabled(ToggleButton44, true);
                return;
            }
        }
        try
        {
            // A second download is refused while HasWebClient reports true.
            if (HasWebClient())
            {
                ShowMessageBox(Module.bn<string>(2725134902u), Module.bp<string>(520947131u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            afb();
            // When busy and needsCleanup is set, the UI is reset and the flag cleared without
            // downloading. If ResetUi throws, the error is shown and the method carries on to the
            // download steps.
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
            LoadServerSetting(Module.bq<string>(3776174400u));
            // In a busy run, when installDirectory2 equals the given value, the download is
            // skipped and the flow continues through startButton6.
            if (isBusy && StringEquals(installDirectory2, Module.bq<string>(1759139139u)))
            {
                ClickButton(startButton6);
                return;
            }
            // ToggleButton44 stays disabled while the steps below run. Every early return
            // re-enables it.
            SetControlEnabled(ToggleButton44, false);
            LoadConfigFields(Module.bn<string>(2736474706u));
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(251303841u))))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(830667684u)));
            }
            // If the local file exists but the remote one is not newer, nothing is downloaded. A
            // busy run continues through startButton6, and otherwise the existing file is
            // launched.
            if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1433693584u))))
            {
                if (!IsRemoteFileNewer(ConcatStrings(GetStartupPath(), Module.bp<string>(1815519961u)), downloadUrl))
                {
                    if (isBusy)
                    {
                        SetControlEnabled(ToggleButton44, true);
                        ClickButton(startButton6);
                        return;
                    }
                    SetControlEnabled(ToggleButton44, true);
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(4052270663u)), Module.bq<string>(3776174400u));
                    return;
                }
                // When the remote file is newer, a busy or paused run recreates the folder without
                // asking. Otherwise the user chooses: No launches the existing file, any answer
                // other than Yes stops, and Yes wipes and recreates the folder.
                if (isBusy || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(251303841u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(171071819u)));
                }
                else
                {
                    DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bo<string>(71867254u)), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(ToggleButton44, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(830667684u)), Module.bn<string>(1106691194u));
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(ToggleButton44, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(830667684u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(830667684u)));
                }
            }
            else
            {
                // With no local file, the folder is recreated empty before downloading.
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(84567667u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(171071819u)));
            }
            // A false result from DownloadFile stops here. It shows a message when interactive, or
            // logs and continues through startButton6 when busy.
            if (!DownloadFile(downloadUrl))
            {
                if (!isBusy)
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(2618590699u), GetNewLine(), GetNewLine(), Module.bq<string>(4053747157u)), Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bn<string>(1740287007u));
                    SetControlEnabled(ToggleButton44, true);
                    return;
                }
                SetControlEnabled(ToggleButton44, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(2163541460u), GetNewLine());
                ClickButton(startButton6);
                return;
            }
            WebClient client = CreateWebClient();
            webClient = client;
            try
            {
                // The handlers are attached before the download starts, and the stopwatch is
                // started just before it, so the speed calculation in OnDownloadProgressChanged19
                // measures from the start of the transfer.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted23));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged19));
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bn<string>(1481240546u)));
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
            // Errors from any step above land here. ToggleButton44 is re-enabled on both branches.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ToggleButton44, true);
                logText = ConcatThreeStrings(logText, Module.bp<string>(2541206509u), GetNewLine());
                ClickButton(startButton6);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(ToggleButton44, true);
        }
    }

    /// <summary>
    /// Updates the labels on each progress event. It also stores the expected total size, which the
    /// completion handler later compares against the file length.
    /// </summary>
    private void OnDownloadProgressChanged19(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in kilobytes per second is bytes received divided by 1024, then by elapsed
        // seconds. For example, 512000 bytes after 2 seconds gives 500 / 2 = 250.
        speedLabel2.Text = string.Format(Module.bp<string>(1219701457u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bn<string>(899768254u)));
        progressBar2.Value = e.ProgressPercentage;
        Label label = percentLabel2;
        int progressPercentage = e.ProgressPercentage;
        label.Text = progressPercentage.ToString() + Module.bq<string>(963252592u);
        // Sizes are shown in megabytes. For example, 5242880 bytes / 1024 / 1024 = 5.
        bytesLabel2.Text = string.Format(Module.bo<string>(381578737u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(3564130736u)));
        // totalBytes is overwritten on every event. If no progress event fires, it keeps whatever
        // value it held before.
        totalBytes = e.TotalBytesToReceive;
    }
}
