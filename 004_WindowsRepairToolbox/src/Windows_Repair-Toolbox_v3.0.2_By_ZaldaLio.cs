/*
 * Downloads a file into a folder under the startup path through a WebClient, shows speed and
 * progress while it arrives, and then launches the file, retries the download, or passes control
 * on through ActionButton44. The click handler decides whether an existing copy is launched,
 * replaced or downloaded for the first time, and attaches the progress and completion handlers
 * before it starts the transfer. The three handlers share webClient, stopwatch, totalBytes,
 * retryCount45, fileName and downloadUrl. When isBusy is set, most failure paths add a line to
 * logText and click ActionButton44 instead of showing a dialog, so a batch run can continue.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadClick2(object sender, EventArgs e)
    {
        DialogResult result = default(DialogResult);
        try
        {
            // When HasWebClient reports a client, a warning is shown and nothing else runs;
            // webClient is set back to null by the completion handler and by both catch blocks, so
            // this check can pass again once a transfer ends or fails.
            if (HasWebClient())
            {
                ShowMessageBox(Module.br<string>(1684886340u), Module.bq<string>(4293810142u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            afb();
            // A pending cleanup in busy mode resets the UI, clears the flag and ends the click; if
            // the reset throws, the error is shown and the handler goes on with the normal
            // download path.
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
            LoadServerSetting(Module.bo<string>(452243963u));
            // In busy mode, an installDirectory2 equal to one fixed value skips this download
            // entirely and hands off to ActionButton44.
            if (isBusy && StringEquals(installDirectory2, Module.br<string>(1006203439u)))
            {
                ClickButton(ActionButton44);
                return;
            }
            // The close button stays disabled while work is in progress, and each exit path below
            // enables it again.
            SetControlEnabled(closeButton6, false);
            LoadConfigFields(Module.bq<string>(1043830797u));
            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2528148532u), fileName)))
            {
                // When the remote copy is newer and no batch or pause is active, the user chooses:
                // No launches the local copy, Yes deletes it and falls through to a fresh
                // download, and Cancel or closing the dialog only enables the button again. When
                // isBusy or isPaused is set, no prompt appears and the download goes ahead over
                // the existing file.
                if (IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName), downloadUrl))
                {
                    if (!isBusy && !isPaused)
                    {
                        result = ShowMessageBox(ConcatFourStrings(Module.bp<string>(872968068u), GetNewLine(), GetNewLine(), Module.bo<string>(71867254u)), Module.br<string>(883989802u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.No)
                        {
                            SetControlEnabled(closeButton6, true);
                            LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3966924407u)), fileName);
                            return;
                        }
                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(closeButton6, true);
                            return;
                        }
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName));
                    }
                }
                else if (!isBusy)
                {
                    SetControlEnabled(closeButton6, true);
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(3928744423u)), fileName);
                    return;
                }
                else
                {
                    SetControlEnabled(closeButton6, true);
                    ClickButton(ActionButton44);
                    return;
                }
            }
            // When DownloadFile returns false, nothing is fetched; outside busy mode an error
            // dialog is shown, and in busy mode the failure is logged and the batch continues.
            if (!DownloadFile(downloadUrl))
            {
                if (!isBusy)
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(2618590699u), GetNewLine(), GetNewLine(), Module.bp<string>(3625190506u)), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bp<string>(3836273821u));
                    SetControlEnabled(closeButton6, true);
                }
                else
                {
                    SetControlEnabled(closeButton6, true);
                    logText = ConcatThreeStrings(logText, Module.bn<string>(6424363u), GetNewLine());
                    ClickButton(ActionButton44);
                }
                return;
            }
            // The install directory is created before the transfer starts.
            if (!DirectoryExists(installDirectory))
            {
                CreateDirectory(installDirectory);
            }
            using (webClient = CreateWebClient())
            {
                // Both handlers are attached before StartFileDownload, so progress and completion
                // events from the start of the transfer reach this form.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted35));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged32));
                // The stopwatch starts just before the transfer, so its elapsed time is the
                // divisor for the speed shown in the progress handler.
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
            }
        }
        catch (Exception ex)
        {
            // Clearing webClient lets the guard at the top of the click handler pass on the next
            // click.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(closeButton6, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(3860210153u), GetNewLine());
                ClickButton(ActionButton44);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(closeButton6, true);
        }
    }
    private void OnDownloadProgressChanged32(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in KB per second is bytes received divided by 1024 and by the elapsed seconds; for
        // example, 2,048,000 bytes after 4 seconds gives 2000 KB over 4 s, which is 500.
        speedLabel.Text = string.Format(Module.bn<string>(3960945674u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.br<string>(1136619260u)));
        // totalBytes keeps the expected size so the completion handler can check that the saved
        // file is whole.
        totalBytes = e.TotalBytesToReceive;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2386625858u);
        // Both byte counts are shown in megabytes; for example, 5,242,880 bytes divided by 1024
        // twice gives 5.
        bytesLabel.Text = string.Format(Module.br<string>(1329443479u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bp<string>(2671074553u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(2671074553u)));
        progressBar.Value = e.ProgressPercentage;
    }
    private void OnDownloadCompleted35(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(closeButton6, true);
            // A cancelled transfer is handled in two ways depending on connectivity: each shows
            // its own message, deletes the partial file and resets the UI in busy mode.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(1449536266u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2528148532u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName));
                }
                if (isBusy)
                {
                    ResetUi();
                }
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bq<string>(134962902u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2528148532u), fileName));
                }
                if (isBusy)
                {
                    ResetUi();
                }
            }
            SetControlText(bytesLabel, Module.bp<string>(356957266u));
            SetControlText(speedLabel, Module.bq<string>(2276774881u));
            SetControlText(percentLabel, Module.bo<string>(714427400u));
            if (isBusy)
            {
                SetControlText(statusGroup, Module.bp<string>(941706192u));
            }
            else
            {
                SetControlText(statusGroup, Module.bo<string>(1333470407u));
            }
            // The labels have already been reset at this point, so a cancelled transfer ends here
            // without the completeness check.
            if (IsDownloadCancelled(e))
            {
                return;
            }
            // A file whose length equals the expected total counts as complete. It is launched
            // outside busy mode, and in busy mode control passes to ActionButton44.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName))) == totalBytes)
            {
                if (!isBusy)
                {
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(4209939432u)), fileName);
                }
                else
                {
                    ClickButton(ActionButton44);
                }
                return;
            }
            // An incomplete file raises retryCount45 by one, up to a limit of 2. Starting from 0,
            // the first two incomplete results retry and the third gives up, which allows three
            // attempts in all.
            if (retryCount45 >= 2)
            {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName));
                }
                if (isBusy)
                {
                    SetControlEnabled(closeButton6, true);
                    SetControlText(statusGroup, Module.bq<string>(3883371071u));
                    logText = ConcatThreeStrings(logText, Module.bo<string>(3860210153u), GetNewLine());
                    ClickButton(ActionButton44);
                }
                else
                {
                    ShowMessageBox(Module.bq<string>(1603812165u), Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                // The counter goes back to zero so the next download the user starts gets its full
                // number of retries.
                retryCount45 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(closeButton6, true);
                SetControlText(bytesLabel, Module.bq<string>(4008373805u));
                SetControlText(speedLabel, Module.bp<string>(3926238014u));
                SetControlText(percentLabel, Module.bo<string>(714427400u));
                if (!isBusy)
                {
                    SetControlText(statusGroup, Module.bp<string>(1776605074u));
                }
                else
                {
                    SetControlText(statusGroup, Module.bp<string>(941706192u));
                }
                return;
            }
            retryCount45++;
            // The partial file is deleted before the retry so the next attempt starts from an
            // empty target.
            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName)))
            {
                DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName));
            }
            SetControlText(statusGroup, Module.bo<string>(1035460589u));
            SetControlEnabled(closeButton6, true);
            // closeButton6 is enabled only long enough to be clicked for the retry and is then
            // disabled again while the new attempt runs.
            ClickButton(closeButton6);
            SetControlEnabled(closeButton6, false);
        }
        catch (Exception ex)
        {
            // An exception here also clears webClient. Outside busy mode it resets the counter and
            // every label; in busy mode it logs the failure and moves on through ActionButton44.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount45 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(closeButton6, true);
                SetControlText(bytesLabel, Module.bq<string>(4008373805u));
                SetControlText(speedLabel, Module.bo<string>(2517493795u));
                SetControlText(percentLabel, Module.bq<string>(1855218488u));
                SetControlText(statusGroup, Module.br<string>(738221537u));
            }
            else
            {
                SetControlEnabled(closeButton6, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(3860210153u), GetNewLine());
                ClickButton(ActionButton44);
            }
        }
    }
}
