/*
 * Handles two file downloads on the form: one started from the start handler and finished by a
 * completion handler, plus a progress handler that shows speed and size. The start handler checks
 * that no conflicting process or download is running, prepares a folder under the startup path and
 * then starts an asynchronous WebClient download. The completion handler checks the downloaded
 * file's length against totalBytes, which the progress handler keeps updated. On a match it
 * extracts the file on a BackgroundWorker; on a mismatch it retries, and on failure it resets the
 * UI. When isBusy is set, errors are appended to logText and control passes on by clicking another
 * button instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnMinimizeButtonDownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and the webClient field cleared first, so every branch below
            // starts from a finished download, including the catch block, which clears webClient
            // again.
            ResetStopwatch(downloadTimer);
            webClient = null;
            if (!IsCancelled(e))
            {
                // A complete download is judged by the file length matching totalBytes, the last
                // TotalBytesToReceive written by OnShutdownScheduleButtonDownloadProgress; any
                // other length counts as a truncated or failed transfer.
                if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bn<string>(3631726603u)))) == totalBytes)
                {
                    MinimizeButtonRetries = 0;
                    if (!isBusy)
                    {
                        SetControlText(statusLabel2, Module.bn<string>(2189860529u));
                    }

                    // Extraction runs on a BackgroundWorker so the UI thread is free;
                    // OnExtractionCompleted takes over when ExtractArchive returns.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchive));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractionCompleted));
                    RunWorkerAsync(worker);
                }
                else if (MinimizeButtonRetries < 2)
                {
                    MinimizeButtonRetries++;
                    // The leftover folder is deleted before the retry so the new attempt does not
                    // start from a partial extraction or download.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(59686065u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3524782787u)), true);
                    }

                    SetControlText(messageLabel, Module.bp<string>(3290009946u));
                    SetControlEnabled(MinimizeButton, true);
                    // Retrying works by enabling and clicking MinimizeButton, which runs its click
                    // handler again; if that starts a download, the button is disabled again so it
                    // can't be pressed twice.
                    ClickButton(MinimizeButton);
                    if (IsDownloading())
                    {
                        SetControlEnabled(MinimizeButton, false);
                    }
                }
                else
                {
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(1173604040u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2941484742u)), true);
                    }

                    // In busy mode the failure is logged and the sequence moves on by clicking
                    // ShutdownScheduleButton; otherwise the user gets an error dialog.
                    if (isBusy)
                    {
                        SetControlEnabled(MinimizeButton, true);
                        SetControlText(messageLabel, "");
                        logText = ConcatThreeStrings(logText, Module.bp<string>(3618018939u), GetNewLine());
                        ClickButton(ShutdownScheduleButton);
                    }
                    else
                    {
                        ShowMessageBox(Module.bo<string>(4119372166u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand,
                            MessageBoxDefaultButton.Button1);
                    }

                    // The counter is reset to zero so the next manual attempt again gets its two
                    // retries.
                    MinimizeButtonRetries = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(statusLabel, Module.bp<string>(2680720866u));
                    SetControlText(speedLabel2, Module.bq<string>(1867163510u));
                    SetControlText(percentLabel2, Module.bn<string>(2861317474u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(MinimizeButton, true);
                }
            }
            else if (IsInternetAvailable())
            {
                ShowMessageBox(Module.bn<string>(3275971376u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                    MessageBoxDefaultButton.Button1);
                // The partial file is removed so a later size check or launch doesn't pick up an
                // incomplete download.
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(135134866u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(135134866u)));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.br<string>(3798316593u));
                SetControlText(speedLabel2, Module.bp<string>(3118066190u));
                SetControlText(percentLabel2, Module.bn<string>(2861317474u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    // A cancelled download also ends busy mode by putting the form back into its
                    // idle state.
                    ShowIdleState();
                }

                SetControlEnabled(MinimizeButton, true);
            }
            else
            {
                ShowMessageBox(Module.bp<string>(2930243915u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(612694314u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(612694314u)));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bo<string>(278914302u));
                SetControlText(speedLabel2, Module.bq<string>(1867163510u));
                SetControlText(percentLabel2, Module.bp<string>(1649964981u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ShowIdleState();
                }

                SetControlEnabled(MinimizeButton, true);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(MinimizeButton, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(4194231907u), GetNewLine());
                ClickButton(ShutdownScheduleButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
                MinimizeButtonRetries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bp<string>(2680720866u));
                SetControlText(speedLabel2, Module.bn<string>(67114927u));
                SetControlText(percentLabel2, Module.bo<string>(4093824365u));
                SetControlText(messageLabel, "");
                SetControlEnabled(MinimizeButton, true);
            }
        }
    }

    private void OnStartClicked(object sender, System.EventArgs e)
    {
        try
        {
            // When isBusy and runAllStopRequested are both set, the handler goes back to idle and
            // clears the flag, so the next click starts normally.
            PauseDuringRunAll();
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
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1);
                }
            }

            // If a certain process is running, the user is told in normal mode; in busy mode
            // ForumButton is clicked to move to the next step.
            if (IsProcessRunning(Module.bp<string>(4211429500u)))
            {
                if (!isBusy)
                {
                    ShowMessageBox(Module.bo<string>(4219779708u), Module.bo<string>(2708315592u), MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    ClickButton(ForumButton);
                }

                return;
            }

            // Only one download may run at a time; a second click while IsDownloading is true just
            // shows a warning.
            if (IsDownloading())
            {
                ShowMessageBox(Module.bn<string>(1509011126u), Module.bn<string>(1035428424u), MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            LoadGlobalSetting(Module.br<string>(3180384430u));
            // In busy mode, a matching value for the loaded global setting skips this step by
            // clicking ForumButton.
            if (isBusy && StringEquals(settingValue, Module.bn<string>(2267664620u)))
            {
                ClickButton(ForumButton);
                return;
            }

            // The button stays disabled from here. Each early return below and the catch block
            // enable it again; only a started download leaves it disabled.
            SetControlEnabled(ShutdownScheduleButton, false);
            LoadConfig(Module.bq<string>(2579739761u));
            // Folder preparation: a missing folder is created, and a folder lacking the expected
            // file is recreated. If IsDownloadNeeded says no download is needed, the existing copy
            // is used. Otherwise busy or paused mode wipes the folder silently, and normal mode
            // asks the user first.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u))))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2076434490u)));
            }
            else if (!FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3011321880u))))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3271120497u)));
            }
            else if (!IsDownloadNeeded(ConcatStrings(GetStartupPath(), Module.br<string>(4028062191u)), downloadUrl2))
            {
                SetControlEnabled(ShutdownScheduleButton, true);
                if (!isBusy)
                {
                    // Nothing new is needed, so the existing installer is launched directly, or in
                    // busy mode the sequence moves on.
                    LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)), Module.bq<string>(1413935834u));
                }
                else
                {
                    ClickButton(ForumButton);
                }

                return;
            }
            else if (isBusy || isPaused)
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3271120497u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)));
            }
            else
            {
                DialogResult result = ShowMessageBox(ConcatFourStrings(Module.bp<string>(1946216936u), GetNewLine(),
                        GetNewLine(), Module.bp<string>(1618207943u)), Module.bo<string>(2326882239u),
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);
                // No launches the existing copy without downloading, Yes wipes the folder and
                // downloads again, and Cancel or closing the dialog returns with the button
                // enabled.
                if (result == DialogResult.No)
                {
                    SetControlEnabled(ShutdownScheduleButton, true);
                    LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(3271120497u)), Module.bp<string>(1884516162u));
                    return;
                }

                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(ShutdownScheduleButton, true);
                    return;
                }

                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(4126506814u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(4126506814u)));
            }

            // If TryFetchContent fails for downloadUrl2, no download is attempted. Busy mode logs
            // the failure and moves on; normal mode shows an error with an extra help argument.
            if (!TryFetchContent(downloadUrl2))
            {
                if (isBusy)
                {
                    SetControlEnabled(ShutdownScheduleButton, true);
                    logText = ConcatThreeStrings(logText, Module.bq<string>(2518172245u), GetNewLine());
                    ClickButton(ForumButton);
                }
                else
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.br<string>(199502517u), GetNewLine(), GetNewLine(),
                            Module.bp<string>(852853626u)), Module.bo<string>(4080762198u), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(2346116302u));
                    SetControlEnabled(ShutdownScheduleButton, true);
                }

                return;
            }

            // The client is kept in the webClient field so IsDownloading and the completion
            // handler can see it.
            WebClient client = webClient = CreateWebClient();
            try
            {
                // Both handlers are attached and the stopwatch started before the download begins,
                // so the first progress event already has an elapsed time for the speed figure.
                AddDownloadFileCompletedHandler(webClient, new System.ComponentModel.AsyncCompletedEventHandler(DownloadCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnShutdownScheduleButtonDownloadProgress));
                StartStopwatch(downloadTimer);
                StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.bn<string>(3129906277u)));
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
            if (isBusy)
            {
                SetControlEnabled(ShutdownScheduleButton, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(1622245783u), GetNewLine());
                ClickButton(ForumButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }

            SetControlEnabled(ShutdownScheduleButton, true);
        }
    }

    private void OnShutdownScheduleButtonDownloadProgress(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by elapsed seconds, giving KB/s: 2,048,000
        // bytes after 4 seconds gives 500. With zero elapsed seconds, double division gives
        // Infinity or NaN and does not throw.
        speedLabel2.Text = string.Format(Module.bp<string>(2446169685u),
            (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bn<string>(2767121769u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bo<string>(2034577923u);
        // Sizes are shown in megabytes by dividing by 1024 twice, for example 5,242,880 bytes
        // shows as 5.
        statusLabel.Text = string.Format(Module.br<string>(27157939u),
            (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(1571479037u)),
            (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(1571479037u)));
        // totalBytes is refreshed on every progress event; the completion handler compares the
        // file length with this value.
        totalBytes = e.TotalBytesToReceive;
    }
}
