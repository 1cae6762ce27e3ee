/*
 * Handles one download step of DownloadForm: a button click that decides whether to reuse, refresh
 * or fetch an installer, progress handlers that update the labels, and a completion handler that
 * checks the result. The click handler selects a config and folder by OS bitness. It asks the
 * user, or acts silently when isBusy or isPaused is set, then starts an asynchronous download. The
 * progress handlers store the expected size in totalBytes, and the completion handler compares the
 * saved file against it. When isBusy is set, results are appended to logText and control moves on
 * through ClickButton rather than through message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Refreshes the speed, bar, percentage and size labels on each progress event, and records the
    /// server-reported total size for the later length check. Speed is kilobytes divided by seconds
    /// on downloadTimer. For example, 2,097,152 bytes after 4 seconds gives 2048 / 4 = 512.
    /// </summary>
    private void UpdateProgressDisplay(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bo<string>(2275786637u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2701163688u);
        // Sizes are shown in megabytes. For example, 5,242,880 bytes / 1024 / 1024 = 5.
        statusLabel.Text = string.Format(Module.bo<string>(1795729404u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(640948751u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(640948751u)));
        // Overwritten on every event, so it holds the total from the latest event when the
        // download finishes.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Runs when an asynchronous download ends, whether it finished, was cancelled or failed. It
    /// resets shared state, removes partial files after a cancel, and otherwise verifies the saved
    /// file's size before launching it or moving on.
    /// </summary>
    private void OnCancelButton6DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The client is released before anything else, so a later click does not find a client
            // from the finished transfer.
            webClient = null;
            ResetStopwatch(downloadTimer);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(CloseButton, true);

            // A cancel while no connection is available is reported as a connectivity problem. A
            // cancel while online is reported separately in the next branch.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bn<string>(1233332792u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3689257469u))))
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(1048216743u)));
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3398615580u))))
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2343179911u)));
                // In busy mode the form returns to its idle display after a cancel.
                if (isBusy)
                    ShowIdleState();
            }
            else if (IsCancelled(e))
            {
                ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                // If the expected file is absent, the method returns here and skips the label
                // reset below.
                if (!FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(1421760357u))))
                    return;
                DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(3689257469u)));
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3891856215u))))
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(1618227578u)));
                if (isBusy)
                    ShowIdleState();
            }

            SetControlText(statusLabel, Module.br<string>(3798316593u));
            SetControlText(speedLabel2, Module.br<string>(2350961781u));
            SetControlText(percentLabel2, Module.bo<string>(4093824365u));
            SetControlText(messageLabel, "");
            // Cancelled downloads stop after the labels are reset. Only completed or failed
            // transfers reach the size check.
            if (IsCancelled(e))
                return;

            // A saved length that differs from totalBytes means the transfer is incomplete. For
            // example, 3,000,000 bytes on disk against an expected 5,242,880 counts as a failure.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bq<string>(1048216743u)))) != totalBytes)
            {
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3689257469u))))
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(1048216743u)));
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3891856215u))))
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(3891856215u)));
                // Outside busy mode the user sees an error. In busy mode the failure is logged and
                // cancelButton5 is triggered so the sequence continues.
                if (!isBusy)
                {
                    ShowMessageBox(Module.bq<string>(1356270276u), Module.br<string>(4177446361u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(CloseButton, true);
                    SetControlText(messageLabel, "");
                    logText = ConcatThreeStrings(logText, Module.bo<string>(1785081495u), GetNewLine());
                    ClickButton(cancelButton5);
                }
                SetProgressValue(progressBar2, 0);
                SetControlEnabled(CloseButton, true);
                SetControlText(statusLabel, Module.br<string>(3798316593u));
                SetControlText(speedLabel2, Module.br<string>(2350961781u));
                SetControlText(percentLabel2, Module.bq<string>(2505309687u));
                SetControlText(messageLabel, "");
            }
            else
            {
                // On a size match, busy mode triggers cancelButton5 and interactive mode launches
                // the downloaded installer.
                SetControlEnabled(CloseButton, true);
                if (isBusy)
                    ClickButton(cancelButton5);
                else
                    LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(163660931u)), Module.br<string>(3450381501u));
            }
        }
        catch (Exception ex)
        {
            // Any exception during completion handling is reported the same way as a size
            // mismatch: it is logged and the sequence continues when busy, or the message is shown
            // otherwise. The display is then reset.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(CloseButton, true);
                logText = ConcatThreeStrings(logText, Module.bq<string>(3614820693u), GetNewLine());
                ClickButton(cancelButton5);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(CloseButton, true);
            SetControlText(statusLabel, Module.bo<string>(278914302u));
            SetControlText(speedLabel2, Module.bp<string>(3118066190u));
            SetControlText(percentLabel2, Module.bp<string>(1649964981u));
            SetControlText(messageLabel, "");
        }
    }

    /// <summary>
    /// Entry point for this step. It chooses between stopping, skipping, launching an existing file
    /// and starting a new download into the folder under the startup path.
    /// </summary>
    private void OnCancelButton5Click(object sender, EventArgs e)
    {
        try
        {
            // Only one download may run at a time, so a second request is refused with a warning.
            if (IsDownloading())
            {
                ShowMessageBox(Module.bq<string>(4211849875u), Module.bp<string>(915461051u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PauseDuringRunAll();
            // A stop request made during a busy sequence is honoured here: the form goes idle and
            // the flag is cleared so the next click proceeds normally.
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

            LoadGlobalSetting(Module.bq<string>(3705799330u));
            // When busy and the loaded setting matches, this step is skipped and control passes to
            // installButton.
            if (isBusy && StringEquals(settingValue, Module.bp<string>(4186484471u)))
            {
                ClickButton(installButton);
                return;
            }

            // Disabled for the duration of the step. Every early return below re-enables it,
            // except the stop and skip paths above.
            SetControlEnabled(cancelButton5, false);
            // The two branches differ only in the config key and folder names chosen for 32-bit or
            // 64-bit systems.
            if (!Is64BitSystem())
            {
                LoadConfig(Module.br<string>(2894414136u));
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(4076793016u))))
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(48407560u)));

                // With no local copy, the folder is recreated empty and execution falls through to
                // the download.
                if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(374012213u), fileName2)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(48407560u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(4076793016u)));
                }
                else if (IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2170736730u), fileName2), downloadUrl2))
                {
                    // In busy or paused mode a stale copy is replaced without asking.
                    if (isBusy || isPaused)
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2182146175u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(518498076u)));
                    }
                    else
                    {
                        DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bp<string>(1946216936u), GetNewLine(), GetNewLine(), Module.bn<string>(1963688412u)), Module.bp<string>(743517295u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        // No launches the existing copy. Cancel, or closing the dialog (which
                        // returns Cancel), re-enables the button and stops. Only Yes clears the
                        // folder and downloads again.
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(cancelButton5, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(4076793016u)), fileName2);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(cancelButton5, true);
                            return;
                        }
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2182146175u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2182146175u)));
                    }
                }
                else
                {
                    // The local copy is current, so it is used directly: it is launched
                    // interactively, or the flow continues to installButton when busy.
                    SetControlEnabled(cancelButton5, true);
                    if (isBusy)
                        ClickButton(installButton);
                    else
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(2606907733u)), fileName2);
                    return;
                }
            }
            else
            {
                LoadConfig(Module.bo<string>(1379884003u));
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2606907733u))))
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2606907733u)));

                if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3603119223u), fileName2)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(48407560u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2606907733u)));
                }
                else if (IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1780023356u), fileName2), downloadUrl2))
                {
                    if (isBusy || isPaused)
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(48407560u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2182146175u)));
                    }
                    else
                    {
                        DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.bp<string>(1618207943u)), Module.bp<string>(743517295u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(cancelButton5, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(48407560u)), fileName2);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(cancelButton5, true);
                            return;
                        }
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(48407560u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2182146175u)));
                    }
                }
                else
                {
                    SetControlEnabled(cancelButton5, true);
                    if (isBusy)
                        ClickButton(installButton);
                    else
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(2182146175u)), fileName2);
                    return;
                }
            }

            // Checks that the download address answers before a client is created. On failure the
            // user is told, or the failure is logged when busy, and the button is re-enabled.
            if (!TryFetchContent(downloadUrl2))
            {
                if (!isBusy)
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(3030942162u), GetNewLine(), GetNewLine(), Module.bq<string>(3121632706u)), Module.bq<string>(2494976450u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bn<string>(3902768958u));
                    SetControlEnabled(cancelButton5, true);
                }
                else
                {
                    SetControlEnabled(cancelButton5, true);
                    logText = ConcatThreeStrings(logText, Module.bn<string>(2194677258u), GetNewLine());
                }
                return;
            }

            using (webClient = CreateWebClient())
            {
                // Handlers are attached before the download starts so that no progress or
                // completion event is missed.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCancelButton5DownloadCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(UpdateProgressLabels));
                // The stopwatch must be running before the first progress event, because the speed
                // calculation divides by its elapsed seconds.
                StartStopwatch(downloadTimer);
                StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.bn<string>(3330264197u)));
            }
        }
        catch (Exception ex)
        {
            // If setup or the download start throws, the client is cleared and the button
            // re-enabled. Busy mode logs the failure and continues with installButton.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(cancelButton5, true);
                logText = ConcatThreeStrings(logText, Module.bp<string>(1500246301u), GetNewLine());
                ClickButton(installButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(cancelButton5, true);
            }
        }
    }

    /// <summary>
    /// Performs the same speed, percentage and megabyte calculations as UpdateProgressDisplay, with
    /// its own format strings. This is the handler attached by the click handler above.
    /// </summary>
    private void UpdateProgressLabels(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.br<string>(3960286532u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bo<string>(2034577923u);
        statusLabel.Text = string.Format(Module.br<string>(27157939u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(640948751u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.br<string>(2995383324u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
