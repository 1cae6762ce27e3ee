/*
 * Downloads a package with a WebClient into a folder under the startup path, shows its progress,
 * and when it finishes either starts the downloaded content or gives up after a bounded number of
 * retries. HandleStartClick checks for an existing package and decides whether to download at all.
 * OnActionButton162DownloadProgress updates the labels and records totalBytes.
 * OnCancelButton8DownloadCompleted compares the file on disk with that recorded size to judge
 * success. The handlers share webClient, downloadWatch, totalBytes, cancelButton8Retries and
 * logText. When isBusy is set, message boxes give way to log entries, and control passes on by
 * clicking ActionButton162 or ActionButton062.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Runs when a download ends, whether it finished, failed or was cancelled. It first puts the
    /// stopwatch, progress bar and button back to their idle state, and only then decides among the
    /// cancel, success, give-up and retry outcomes.
    /// </summary>
    private void OnCancelButton8DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Dropping the reference here lets the later HasWebClient check at the retry step tell
            // whether the re-click created a new client.
            webClient = null;
            ResetStopwatch(downloadWatch);
            SetProgressValue(progressBar2, 0);
            SetEnabled(cancelButton8, true);
            // The two cancel branches differ only in the message and icon, which depend on
            // IsInternetAvailable. Each deletes the partly written file and resets the interface
            // when isBusy is set.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Module.bp<string>(1761654234u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinStrings(GetStartupPath(), Module.bm<string>(1563498439u))))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bn<string>(3727708116u)));
                }
                if (isBusy)
                {
                    ResetInterface();
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Module.bo<string>(1049055031u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinStrings(GetStartupPath(), Module.bo<string>(862581615u))))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(862581615u)));
                }
                if (isBusy)
                {
                    ResetInterface();
                }
            }

            SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
            SetControlText(speedLabel2, Module.bp<string>(2562673335u));
            SetControlText(percentLabel2, Module.bo<string>(2442420873u));
            SetControlText(messageLabel, "");
            // For a cancelled download the labels are reset and the handler stops here, so the
            // size check below is never reached.
            if (IsCancelled(e))
            {
                return;
            }

            // totalBytes holds the last TotalBytesToReceive seen by the progress handler, so a
            // file of equal length counts as complete. If the server sent no length, WebClient
            // reports -1, no file matches it, and the retry path runs.
            if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bn<string>(3727708116u)))) == totalBytes)
            {
                // Clearing the counter lets the next download start with its full number of
                // retries.
                cancelButton8Retries = 0;
                SetEnabled(cancelButton8, true);
                if (isBusy)
                {
                    PerformButtonClick(ActionButton162);
                }
                else
                {
                    LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(1753202253u)), Module.bn<string>(4072950414u));
                }
            }
            else if (cancelButton8Retries >= 2)
            {
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bq<string>(174650289u))))
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1753202253u)), true);
                }
                if (!isBusy)
                {
                    ShowMessageBoxWithDefault(Module.bo<string>(4159522804u), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetEnabled(cancelButton8, true);
                    SetControlText(messageLabel, "");
                    // With isBusy set, the failure is recorded in logText instead of a dialog, and
                    // the run continues with ActionButton162.
                    logText = JoinThreeStrings(logText, Module.bo<string>(1962068572u), GetNewLine());
                    PerformButtonClick(ActionButton162);
                }
                cancelButton8Retries = 0;
                SetProgressValue(progressBar2, 0);
                SetEnabled(cancelButton8, true);
                SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                SetControlText(speedLabel2, Module.bm<string>(3354273200u));
                SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                SetControlText(messageLabel, "");
            }
            else
            {
                // The counter is raised before the re-click so that the check above sees the new
                // count on the next completion.
                cancelButton8Retries++;
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bp<string>(273943152u))))
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(273943152u)), true);
                }
                SetControlText(messageLabel, Module.bp<string>(4191793373u));
                SetEnabled(cancelButton8, true);
                // Clicking cancelButton8 again starts the next attempt. If a client exists
                // afterwards, the button stays disabled while that attempt runs.
                PerformButtonClick(cancelButton8);
                if (HasWebClient())
                {
                    SetEnabled(cancelButton8, false);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception also drops the client. With isBusy set, the error is logged and the
            // run moves on; otherwise it is shown and the controls are reset.
            webClient = null;
            if (isBusy)
            {
                SetEnabled(cancelButton8, true);
                logText = JoinThreeStrings(logText, Module.bp<string>(742521923u), GetNewLine());
                PerformButtonClick(ActionButton162);
            }
            else
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                cancelButton8Retries = 0;
                SetProgressValue(progressBar2, 0);
                SetEnabled(cancelButton8, true);
                SetControlText(bytesLabel2, Module.bq<string>(536491620u));
                SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                SetControlText(percentLabel2, Module.bm<string>(521238993u));
                SetControlText(messageLabel, "");
            }
        }
    }

    /// <summary>
    /// Starts the download flow. While a client exists, a warning is shown and nothing else
    /// happens.
    /// </summary>
    private void HandleStartClick(object sender, EventArgs e)
    {
        DialogResult answer;
        try
        {
            bool checkExisting = true;
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault(Module.bq<string>(3431607647u), Module.bq<string>(2386865041u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            else
            {
                LoadSetting(Module.bn<string>(3140342672u));
                // With isBusy set and the loaded settingValue matching, this step is skipped
                // entirely and control passes to ActionButton062.
                if (isBusy && StringEquals(settingValue, Module.bp<string>(1639219132u)))
                {
                    PerformButtonClick(ActionButton062);
                    return;
                }
                SetEnabled(ActionButton162, false);
                ReadConfig(Module.bo<string>(2091732835u));
                // A newly created folder cannot hold an earlier package, so checkExisting is
                // cleared and the checks below are bypassed.
                if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bq<string>(304497876u))))
                {
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(746010700u)));
                    checkExisting = false;
                }
            }

            // The folder already exists here. If packageFileName is missing, the folder is
            // recreated. If the file is present and IsFileOutdated says it is current, it is used
            // without downloading. If it is outdated, it is replaced silently when isBusy is set,
            // and otherwise the user is asked.
            if (checkExisting)
            {
                if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bp<string>(3880110261u), packageFileName)))
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(304497876u)), true);
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(304497876u)));
                }
                else if (!IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bm<string>(1203044406u), packageFileName), downloadUrl))
                {
                    SetEnabled(ActionButton162, true);
                    if (isBusy)
                    {
                        PerformButtonClick(ActionButton062);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(4147116628u)), packageFileName);
                    }
                    return;
                }
                else if (isBusy)
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1689062908u)), true);
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(3190255971u)));
                }
                else
                {
                    answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bo<string>(768585066u), GetNewLine(), GetNewLine(), Module.bo<string>(3476248803u)), Module.bn<string>(663370088u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No keeps and launches the existing package. Yes falls through to recreate
                    // the folder and download again.
                    if (answer == DialogResult.No)
                    {
                        SetEnabled(ActionButton162, true);
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(1932574025u)), packageFileName);
                        return;
                    }
                    // Cancel, or closing the dialog, leaves everything as it was and only
                    // re-enables the button.
                    if (answer != DialogResult.Yes)
                    {
                        SetEnabled(ActionButton162, true);
                        return;
                    }
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(746010700u)), true);
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(746010700u)));
                }
            }

            // When DownloadFile returns false no transfer starts. With isBusy set this is logged
            // and the flow goes on; otherwise an extended message box is shown.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    SetEnabled(ActionButton162, true);
                    logText = JoinThreeStrings(logText, Module.bm<string>(3675624580u), GetNewLine());
                    PerformButtonClick(ActionButton062);
                }
                else
                {
                    ShowMessageBoxExtended(JoinFourStrings(Module.bq<string>(1862668920u), GetNewLine(), GetNewLine(), Module.bq<string>(4278405228u)), Module.bp<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bn<string>(634091737u));
                    SetEnabled(ActionButton162, true);
                }
                return;
            }

            // The handlers are attached and the stopwatch is started before StartDownloadFile, so
            // the first progress event already has a running clock to divide by.
            using (webClient = CreateWebClient())
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(DownloadCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnActionButton162DownloadProgress));
                StartStopwatch(downloadWatch);
                StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.bo<string>(2615485369u)));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetEnabled(ActionButton162, true);
                logText = JoinThreeStrings(logText, Module.bp<string>(2878572859u), GetNewLine());
                PerformButtonClick(ActionButton062);
            }
            SetEnabled(ActionButton162, true);
        }
    }

    /// <summary>
    /// Turns each progress event into speed, percent and size text, and records the expected total
    /// for the completion check.
    /// </summary>
    private void OnActionButton162DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in KB/s is received bytes / 1024 / elapsed seconds. For example, 2,097,152 bytes
        // after 4 s gives 2048 / 4 = 512.
        speedLabel2.Text = string.Format(Module.bn<string>(3426168370u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadWatch).TotalSeconds).ToString(Module.bq<string>(564193050u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(859132360u);
        // Both sizes are shown in MB as bytes / 1024 / 1024. For example, 5,242,880 bytes becomes
        // 5.
        bytesLabel2.Text = string.Format(Module.bq<string>(2134287914u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bn<string>(249954954u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(3720916945u)));
        // This is overwritten on every event, so only the value from the last event reaches the
        // length comparison in the completion handler.
        totalBytes = e.TotalBytesToReceive;
    }
}
