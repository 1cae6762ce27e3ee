/*
 * Checks, retries, unpacks and starts a package download for the form. A completion handler
 * compares the downloaded file with the expected size, then retries, gives up, or unpacks it on a
 * background worker. A click handler decides whether a folder under the startup path must be
 * rebuilt, then starts an asynchronous WebClient download. The progress handler stores totalBytes,
 * which the completion handler later checks against the file on disk. When isBusy is set, the
 * methods append failures to logText and click the next button in code instead of showing a
 * dialog, so an unattended run keeps going.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Handles the end of a download in one of three ways: a cancelled download is cleaned up and
    /// the UI reset, a size mismatch is retried, or a complete file is handed to a background
    /// unpacker.
    /// </summary>
    private void OnCancelButton5DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clears webClient before anything else, because the retry path later reads webClient
            // == null to tell whether the re-click started a new download.
            ResetStopwatch(downloadTimer);
            webClient = null;
            // Both cancelled branches do the same cleanup; the connectivity check only picks which
            // message and icon the user sees.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(1467175315u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1722205320u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(4221156047u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bp<string>(2680720866u));
                SetControlText(speedLabel2, Module.bp<string>(3118066190u));
                SetControlText(percentLabel2, Module.bp<string>(1649964981u));
                SetControlText(messageLabel, "");
                // ShowIdleState is only called in busy mode, so an interactive cancel leaves the
                // rest of the form as it was.
                if (isBusy)
                {
                    ShowIdleState();
                }
                SetControlEnabled(cancelButton5, true);
            }
            else if (IsCancelled(e))
            {
                ShowMessageBox(Module.bq<string>(2971399921u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3330264197u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(3780170168u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bp<string>(2680720866u));
                SetControlText(speedLabel2, Module.bo<string>(2502149522u));
                SetControlText(percentLabel2, Module.bq<string>(2505309687u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ShowIdleState();
                }
                SetControlEnabled(cancelButton5, true);
            }

            // A cancelled download never reaches the size check or the unpack step.
            if (!IsCancelled(e))
            {
                // totalBytes is the last TotalBytesToReceive seen by the progress handler, so any
                // difference from the length on disk counts as an incomplete download.
                if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bo<string>(3780170168u)))) != totalBytes)
                {
                    // cancelButton5Retries goes 0→1→2 on successive mismatches, giving two
                    // automatic retries; the third mismatch falls through to the give-up branch.
                    if (cancelButton5Retries < 2)
                    {
                        cancelButton5Retries++;
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(2182146175u))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2182146175u)), true);
                        }
                        SetControlText(messageLabel, Module.br<string>(1694025228u));
                        SetControlEnabled(cancelButton5, true);
                        // Clicking cancelButton5 in code starts the download again. If that sets a
                        // new webClient, the button is disabled again on the next line so it can't
                        // be pressed during the transfer.
                        ClickButton(cancelButton5);
                        SetControlEnabled(cancelButton5, webClient == null);
                    }
                    else
                    {
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(518498076u))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(48407560u)), true);
                        }
                        // Interactive mode reports the failure; busy mode logs it and clicks
                        // installButton to move on to the next step.
                        if (!isBusy)
                        {
                            ShowMessageBox(Module.br<string>(2398058921u), Module.bq<string>(2494976450u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            SetControlEnabled(cancelButton5, true);
                            SetControlText(messageLabel, "");
                            logText = ConcatThreeStrings(logText, Module.bo<string>(2643004757u), GetNewLine());
                            ClickButton(installButton);
                        }
                        // The counter is reset here so the next download gets its own two retries.
                        cancelButton5Retries = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(statusLabel, Module.bo<string>(278914302u));
                        SetControlText(speedLabel2, Module.bp<string>(3118066190u));
                        SetControlText(percentLabel2, Module.bp<string>(1649964981u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(cancelButton5, true);
                    }
                }
                else
                {
                    // Size matched, so the retry count is cleared before unpacking.
                    cancelButton5Retries = 0;
                    if (!isBusy)
                    {
                        SetControlText(statusLabel2, Module.bq<string>(4075636332u));
                    }
                    // The archive is unpacked off the UI thread, and OnCancelButton5Unpacked
                    // handles the result when the worker finishes.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.UnpackNotifyDismissButtonArchive));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCancelButton5Unpacked));
                    RunWorkerAsync(worker);
                }
            }
        }
        catch (Exception ex)
        {
            // On any exception the client reference is dropped so later checks treat no download
            // as running. Busy mode logs the error and continues with installButton instead of
            // stopping.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(cancelButton5, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(1447059324u), GetNewLine());
                ClickButton(installButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                cancelButton5Retries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bq<string>(124780922u));
                SetControlText(speedLabel2, Module.bn<string>(67114927u));
                SetControlText(percentLabel2, Module.bp<string>(1649964981u));
                SetControlText(messageLabel, "");
                SetControlEnabled(cancelButton5, true);
            }
        }
    }

    /// <summary>
    /// Decides whether to skip, reuse or refresh the local package, then starts the download. Every
    /// early return re-enables installButton, or hands control to startButton2 in busy mode.
    /// </summary>
    private void OnInstallButtonClick(object sender, EventArgs e)
    {
        try
        {
            // Only one download may run at a time; a second click just warns.
            if (IsDownloading())
            {
                ShowMessageBox(Module.br<string>(30616152u), Module.br<string>(2177511638u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            PauseDuringRunAll();
            // A stop request during an unattended run is honoured here: the form returns to idle
            // and the flag is cleared so the next run starts fresh.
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

            LoadGlobalSetting(Module.bq<string>(48978211u));
            // In busy mode this setting value makes the run skip this download and go straight on
            // to startButton2.
            if (isBusy && StringEquals(settingValue, Module.bo<string>(3348794279u)))
            {
                ClickButton(startButton2);
                return;
            }

            // Disabled for the rest of the method so repeated clicks can't start overlapping
            // downloads.
            SetControlEnabled(installButton, false);
            LoadConfig(Module.bp<string>(469049217u));
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(434686039u))))
            {
                // The folder exists but the expected file is missing, so the folder is recreated
                // empty and the download goes ahead.
                if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3938573207u), fileName2)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2580009846u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1990298542u)));
                }
                else if (IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1077935485u), fileName2), downloadUrl2))
                {
                    // Only an attended, unpaused session is asked. In busy or paused mode the
                    // folder is refreshed without a prompt.
                    if (!isBusy && !isPaused)
                    {
                        DialogResult result = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.br<string>(294802362u)), Module.bn<string>(1084904516u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        // No keeps the existing files and opens MainForm4 with them.
                        if (result == DialogResult.No)
                        {
                            SetControlEnabled(installButton, true);
                            MainForm4 dialog = new MainForm4();
                            SetStartPosition(dialog, FormStartPosition.CenterParent);
                            ShowDialogForm(dialog);
                            DisposeObject(dialog);
                            return;
                        }
                        // Cancel, or any other answer except Yes, aborts without touching the
                        // folder.
                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(installButton, true);
                            return;
                        }
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1990298542u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(434686039u)));
                    }
                    else
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(976017165u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1990298542u)));
                    }
                }
                else
                {
                    // The local copy needs no download, so nothing is fetched. The user gets
                    // MainForm4, or a busy run moves on to startButton2.
                    SetControlEnabled(installButton, true);
                    if (!isBusy)
                    {
                        MainForm4 dialog = new MainForm4();
                        SetStartPosition(dialog, FormStartPosition.CenterParent);
                        ShowDialogForm(dialog);
                        DisposeObject(dialog);
                    }
                    else
                    {
                        ClickButton(startButton2);
                    }
                    return;
                }
            }
            else
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(434686039u)));
            }

            // Checks that the URL can be reached before creating the WebClient, so a failure is
            // reported without leaving a half-written file.
            if (!TryFetchContent(downloadUrl2))
            {
                if (isBusy)
                {
                    SetControlEnabled(installButton, true);
                    logText = ConcatThreeStrings(logText, Module.bo<string>(823183367u), GetNewLine());
                    ClickButton(startButton2);
                }
                else
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bq<string>(2878832694u), GetNewLine(), GetNewLine(), Module.bn<string>(413447571u)), Module.bp<string>(561600378u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bn<string>(1907243289u));
                    SetControlEnabled(installButton, true);
                }
                return;
            }

            // The stopwatch is started right before the transfer, so the progress handler's speed
            // is measured from the start of the download.
            webClient = CreateWebClient();
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnInstallButtonDownloadCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnInstallButtonDownloadProgress));
                StartStopwatch(downloadTimer);
                StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.bn<string>(298103773u)));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(installButton, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(2853057098u), GetNewLine());
                ClickButton(startButton2);
            }
            // installButton is re-enabled in both branches, since the failed click leaves no
            // download running.
            SetControlEnabled(installButton, true);
        }
    }

    private void OnInstallButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in KB/s is bytes received / 1024 / elapsed seconds. For example, 2,048,000 bytes
        // after 4 s gives 2000 / 4 = 500.
        speedLabel2.Text = string.Format(Module.bq<string>(1451150871u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.br<string>(2346398003u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.br<string>(2897801590u);
        // Sizes are shown in MB, dividing by 1024 twice; 5,242,880 bytes shows as 5.
        statusLabel.Text = string.Format(Module.bp<string>(3695598232u), (e.BytesReceived / 1024d / 1024d).ToString(Module.br<string>(2995383324u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(640948751u)));
        // Updated on every event so the completion handler has the expected size to compare
        // against the file on disk.
        totalBytes = e.TotalBytesToReceive;
    }
}
