/*
 * Downloads files for a Windows form and reacts when each download finishes. A click on
 * StartButton picks a configuration by system bitness and prepares a folder under the startup
 * path. If a usable file is already there it runs that file; otherwise it asks the user whether to
 * download again, checks the source is reachable and starts an asynchronous WebClient download.
 * The progress handler updates the labels and stores totalBytes. The SleepButton completion
 * handler compares totalBytes with the length of the file on disk to choose between running the
 * file, retrying and giving up. While isBusy is set, most failures are written to logText and
 * control passes to StartButton or TrayButton instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{

    /// <summary>
    /// Runs when the SleepButton download ends, whether it finished, was cancelled or failed. The
    /// form is put back in its idle look first, so every later branch starts from a cleared
    /// progress bar and an enabled button.
    /// </summary>
    private void OnSleepButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Drops the reference to the finished client.
            webClient = null;
            ResetStopwatch(downloadTimer);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(SleepButton, true);

            // A cancelled download is reported with an error icon when there is also no internet
            // connection, and with an information icon otherwise. Both cases remove leftover
            // output from the startup folder and return the form to idle if a run was in progress.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bp<string>(2930243915u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1605571050u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(2386076613u)));
                }
                if (isBusy)
                {
                    ShowIdleState();
                }
            }
            else if (IsCancelled(e))
            {
                ShowMessageBox(Module.bp<string>(3008729859u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(956284599u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(2385522220u)));
                }
                if (isBusy)
                {
                    ShowIdleState();
                }
            }

            // These labels are reset for both cancelled and uncancelled downloads, before the
            // early return below.
            SetControlText(statusLabel, Module.bq<string>(124780922u));
            SetControlText(speedLabel2, Module.bp<string>(3118066190u));
            SetControlText(percentLabel2, Module.bo<string>(4093824365u));
            SetControlText(messageLabel, "");
            if (IsCancelled(e))
            {
                return;
            }

            // totalBytes holds the last TotalBytesToReceive reported during the download. If
            // 5,242,880 bytes were expected and the file has 5,242,880 bytes, the download counts
            // as complete; a truncated 4,000,000-byte file goes to the retry branch. WebClient
            // reports -1 when the size is unknown, so such a download never matches here.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(1605571050u)))) == totalBytes)
            {
                SleepButtonRetries = 0;
                SetControlEnabled(SleepButton, true);
                if (isBusy)
                {
                    // During a run, StartButton is clicked next so the run goes on; otherwise the
                    // downloaded file is launched.
                    ClickButton(StartButton);
                }
                else
                {
                    LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(1705319198u)), Module.bp<string>(3314954975u));
                }
            }
            else if (SleepButtonRetries < 2)
            {
                SleepButtonRetries++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(3870726789u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3071037727u)), true);
                }
                // The button is enabled before the simulated click and disabled again only if the
                // click actually started a new download.
                SetControlText(messageLabel, Module.br<string>(3723766026u));
                SetControlEnabled(SleepButton, true);
                ClickButton(SleepButton);
                if (IsDownloading())
                {
                    SetControlEnabled(SleepButton, false);
                }
            }
            else
            {
                // This is the final failure after the retries are used up. The target folder is
                // removed, and the outcome is either logged and passed to StartButton during a run
                // or shown to the user.
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(1705319198u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2234255238u)), true);
                }
                if (isBusy)
                {
                    SetControlEnabled(SleepButton, true);
                    SetControlText(messageLabel, "");
                    logText = ConcatThreeStrings(logText, Module.bn<string>(1655166600u), GetNewLine());
                    ClickButton(StartButton);
                }
                else
                {
                    ShowMessageBox(Module.bq<string>(368737618u), Module.br<string>(4177446361u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                SleepButtonRetries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bo<string>(278914302u));
                SetControlText(speedLabel2, Module.bo<string>(2502149522u));
                SetControlText(percentLabel2, Module.bq<string>(2505309687u));
                SetControlText(messageLabel, "");
                SetControlEnabled(SleepButton, true);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(SleepButton, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(62100323u), GetNewLine());
                ClickButton(StartButton);
                return;
            }
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SleepButtonRetries = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(statusLabel, Module.bo<string>(278914302u));
            SetControlText(speedLabel2, Module.bn<string>(67114927u));
            SetControlText(percentLabel2, Module.bn<string>(2861317474u));
            SetControlText(messageLabel, "");
            SetControlEnabled(SleepButton, true);
        }
    }

    private void OnStartButtonClick(object sender, EventArgs e)
    {
        DialogResult answer = default;

        try
        {
            // Only one download may run at a time; a second request is refused with a warning.
            if (IsDownloading())
            {
                ShowMessageBox(Module.br<string>(30616152u), Module.bp<string>(915461051u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            PauseDuringRunAll();

            // A stop requested during a run ends it here: the form shows the idle state and the
            // flag is cleared so the next run starts fresh.
            if (isBusy && runAllStopRequested)
            {
                try
                {
                    ShowIdleState();
                    runAllStopRequested = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadGlobalSetting(Module.bq<string>(3017575558u));
            // During a run, a matching global setting skips this step entirely and passes control
            // to TrayButton.
            if (isBusy && StringEquals(settingValue, Module.br<string>(1203480874u)))
            {
                ClickButton(TrayButton);
                return;
            }
            // Disabling the button blocks a second click while the folder is prepared and the
            // download starts.
            SetControlEnabled(StartButton, false);

            if (Is64BitSystem())
            {
                // The 64-bit configuration is loaded before fileName2 and downloadUrl2 are read
                // below.
                LoadConfig(Module.bo<string>(845163844u));
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(299436899u))))
                {
                    // An existing file for which IsDownloadNeeded returns false is launched at
                    // once, with no prompt and no download.
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1518844773u), fileName2)) &&
                        !IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1411442388u), fileName2), downloadUrl2))
                    {
                        SetControlEnabled(StartButton, true);
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(1968636492u)), fileName2);
                        return;
                    }
                    answer = ShowMessageBox(ConcatFourStrings(Module.bq<string>(3343766244u), GetNewLine(), GetNewLine(), Module.br<string>(294802362u)), Module.bq<string>(1551306061u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No keeps and launches the existing copy, Cancel or any other answer aborts,
                    // and only Yes falls through to delete the folder and download again.
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(StartButton, true);
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(1968636492u)), fileName2);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(StartButton, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(299436899u)), true);
                }
                // In this branch the folder is created both after a Yes deletion and when it did
                // not exist.
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(299436899u)));
            }
            else
            {
                // The 32-bit case follows the same prompt and launch logic with its own
                // configuration and folder.
                LoadConfig(Module.bq<string>(249504544u));
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(957962884u))))
                {
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2899128306u), fileName2)) &&
                        !IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1476724221u), fileName2), downloadUrl2))
                    {
                        SetControlEnabled(StartButton, true);
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(957962884u)), fileName2);
                        return;
                    }
                    answer = ShowMessageBox(ConcatFourStrings(Module.bq<string>(3343766244u), GetNewLine(), GetNewLine(), Module.br<string>(294802362u)), Module.br<string>(3624866450u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(StartButton, true);
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(957962884u)), fileName2);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(StartButton, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1777599929u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(957962884u)));
                }
                else
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(299436899u)));
                }
            }

            // A failed reachability check on downloadUrl2 stops here before any client is created.
            // Outside a run the user gets a dialog; during a run the failure is logged and control
            // moves to TrayButton.
            if (!TryFetchContent(downloadUrl2))
            {
                if (!isBusy)
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(3030942162u), GetNewLine(), GetNewLine(), Module.bq<string>(3121632706u)), Module.br<string>(4177446361u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bq<string>(4200359954u));
                }
                SetControlEnabled(StartButton, true);
                if (isBusy)
                {
                    logText = ConcatThreeStrings(logText, Module.bn<string>(2168772686u), GetNewLine());
                    ClickButton(TrayButton);
                }
                return;
            }

            // The client is kept in webClient as well as in the local variable.
            WebClient client = webClient = CreateWebClient();
            using (client)
            {
                // Both handlers are attached and the stopwatch is started before the download
                // begins, so the first progress event already has a running timer for the speed
                // figure.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnStartButtonDownloadCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnStartButtonDownloadProgress));
                StartStopwatch(downloadTimer);
                StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.br<string>(1458539528u)));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                logText = ConcatThreeStrings(logText, Module.bn<string>(2168772686u), GetNewLine());
                SetControlEnabled(StartButton, true);
                ClickButton(TrayButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(StartButton, true);
            }
        }
    }

    /// <summary>
    /// Updates the speed, percent and size labels on each progress event and records the expected
    /// total size for the completion check.
    /// </summary>
    private void OnStartButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes divided by 1024 and by the elapsed seconds: 2,097,152 bytes after 4
        // seconds gives 2048 / 4 = 512.
        speedLabel2.Text = string.Format(Module.br<string>(3960286532u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bq<string>(2813363220u)));
        totalBytes = e.TotalBytesToReceive;
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.br<string>(2897801590u);
        // Sizes are shown in megabytes by dividing by 1024 twice, so 5,242,880 bytes is shown as
        // 5.
        statusLabel.Text = string.Format(Module.bp<string>(3695598232u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bp<string>(1571479037u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(2427289781u)));
    }
}
