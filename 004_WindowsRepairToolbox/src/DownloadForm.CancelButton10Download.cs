/*
 * Downloads, checks and unpacks one tool archive for the form when cancelButton10 is clicked,
 * choosing its paths and source from a config loaded for a 32-bit or a 64-bit system. The click
 * handler decides whether a fresh download is needed, resets the target folder, and starts an
 * asynchronous WebClient download wired to the progress and completion handlers below. The
 * completion handler compares the saved file size with totalBytes, which the progress handler
 * records, and then either unpacks the archive on a BackgroundWorker or retries by clicking
 * cancelButton10 again. cancelButton10Retries carries the retry count across these calls. When
 * isBusy is set, dialogs are mostly skipped: a message is appended to logText and browseButton is
 * clicked to pass control on.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Every path that leaves the button disabled either starts a download, whose handlers
    /// re-enable it, or returns through a branch that enables it again.
    /// </summary>
    private void OnCancelButton10Click(object sender, EventArgs e)
    {
        try
        {
            // Only one download may run at a time, so a second click while one is in progress
            // shows a warning and changes nothing.
            if (IsDownloading())
            {
                ShowMessageBox(Module.bn<string>(1509011126u), Module.bn<string>(1035428424u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            PauseDuringRunAll();
            // A pending stop request is consumed here, which ends this step without starting a
            // download, and the flag is cleared so the next click behaves normally.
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
            LoadGlobalSetting(Module.bo<string>(2060125724u));
            // When isBusy is set and the loaded setting matches the looked-up value, this step is
            // skipped entirely by moving on through browseButton.
            if (isBusy && StringEquals(settingValue, Module.bn<string>(2267664620u)))
            {
                ClickButton(browseButton);
                return;
            }
            // The button is disabled before any file work so repeated clicks cannot start parallel
            // checks or downloads.
            SetControlEnabled(cancelButton10, false);
            // Both branches do the same work with a different config. They create the folder if it
            // is missing, rebuild it if fileName2 is absent, launch the existing file if no new
            // download is needed, or otherwise clear the folder for a fresh download.
            if (!Is64BitSystem())
            {
                LoadConfig(Module.bp<string>(3024142926u));
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2159449692u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2159449692u)));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1228032724u), fileName2)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1311437247u)));
                }
                else
                {
                    // When IsDownloadNeeded returns false the existing file is used. It is
                    // launched when isBusy is false; otherwise browseButton is clicked to
                    // continue.
                    if (!IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(53056365u), fileName2), downloadUrl2))
                    {
                        SetControlEnabled(cancelButton10, true);
                        if (!isBusy)
                        {
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)), fileName2);
                            return;
                        }
                        ClickButton(browseButton);
                        return;
                    }
                    // The Yes/No/Cancel prompt appears only when the user drives the step
                    // directly. While busy or paused, the folder is silently rebuilt and the
                    // download proceeds.
                    if (!isBusy && !isPaused)
                    {
                        DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.bn<string>(1963688412u)), Module.bo<string>(2326882239u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        // No keeps and launches the existing file; Yes falls through to rebuild
                        // the folder and download; Cancel or closing the dialog just re-enables
                        // the button.
                        if (dialogResult == DialogResult.No)
                        {
                            SetControlEnabled(cancelButton10, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)), fileName2);
                            return;
                        }
                        if (dialogResult != DialogResult.Yes)
                        {
                            SetControlEnabled(cancelButton10, true);
                            return;
                        }
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)));
                }
            }
            else
            {
                LoadConfig(Module.bo<string>(4156829068u));
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(1311437247u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2159449692u)));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3297122144u), fileName2)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1311437247u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)));
                }
                else if (IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1228032724u), fileName2), downloadUrl2))
                {
                    if (!isBusy && !isPaused)
                    {
                        DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.bn<string>(1963688412u)), Module.bo<string>(2326882239u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (dialogResult == DialogResult.No)
                        {
                            SetControlEnabled(cancelButton10, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(2159449692u)), fileName2);
                            return;
                        }
                        if (dialogResult != DialogResult.Yes)
                        {
                            SetControlEnabled(cancelButton10, true);
                            return;
                        }
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1311437247u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)));
                    }
                    else
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2159449692u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1311437247u)));
                    }
                }
                else
                {
                    SetControlEnabled(cancelButton10, true);
                    if (!isBusy)
                    {
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)), fileName2);
                        return;
                    }
                    ClickButton(browseButton);
                    return;
                }
            }
            // TryFetchContent is checked before the WebClient is created, so an unreachable source
            // is reported without a partial archive being written.
            if (!TryFetchContent(downloadUrl2))
            {
                if (!isBusy)
                {
                    // On failure the button is re-enabled on both paths. Without isBusy the user
                    // sees a dialog; with isBusy the failure is logged and browseButton advances
                    // the sequence.
                    ShowMessageBoxFull(ConcatFourStrings(Module.br<string>(199502517u), GetNewLine(), GetNewLine(), Module.bo<string>(1998328150u)), Module.bq<string>(2494976450u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.br<string>(3295257229u));
                    SetControlEnabled(cancelButton10, true);
                    return;
                }
                SetControlEnabled(cancelButton10, true);
                logText = ConcatThreeStrings(logText, Module.bn<string>(3883893667u), GetNewLine());
                ClickButton(browseButton);
                return;
            }
            // The client is also stored in the webClient field, which the completion handler and
            // the catch blocks set back to null.
            using (WebClient client = webClient = CreateWebClient())
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCancelButton10DownloadCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCancelButton10DownloadProgress));
                // The stopwatch starts just before the download so the speed shown by the progress
                // handler is measured from the start of the transfer.
                StartStopwatch(downloadTimer);
                // The archive is saved under the startup path as archiveName. The completion
                // handler later looks for it there to check its size or delete it.
                StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatThreeStrings(GetStartupPath(), Module.bn<string>(53056365u), archiveName));
            }
        }
        catch (Exception ex)
        {
            // Any exception while preparing or starting the download drops the client reference
            // and re-enables the button, with the error shown or logged depending on isBusy.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(cancelButton10, true);
            }
            else
            {
                SetControlEnabled(cancelButton10, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(447644745u), GetNewLine());
                ClickButton(browseButton);
            }
        }
    }

    /// <summary>
    /// Runs for each progress event and refreshes the labels and the progress bar. totalBytes is
    /// also updated so the completion handler can check that the whole file arrived.
    /// </summary>
    private void OnCancelButton10DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is in kilobytes per second, computed as bytes received / 1024 / elapsed seconds.
        // For example, 2,048,000 bytes after 4 seconds gives 2000 / 4 = 500.
        speedLabel.Text = string.Format(Module.bo<string>(2275786637u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4287436633u);
        // Sizes are shown in megabytes as bytes / 1024 / 1024. For example, 5,242,880 bytes is
        // shown as 5 in the looked-up number format.
        sizeLabel.Text = string.Format(Module.bp<string>(3695598232u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(818678890u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(2427289781u)));
        // totalBytes keeps the value from the last progress event. If no event fires, it still
        // holds whatever was stored before.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Handles the end of a download in three ways: as a cancellation, as a completed file whose
    /// size matches, or as a size mismatch that triggers a retry or a give-up.
    /// </summary>
    private void OnCancelButton10DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and the client reference dropped first, so a later click of
            // cancelButton10 sees no download in progress.
            ResetStopwatch(downloadTimer);
            webClient = null;
            if (IsCancelled(e))
            {
                // A cancelled download with no internet connection gets its own message and a full
                // reset of the labels. It returns without clicking browseButton.
                if (!IsInternetAvailable())
                {
                    ShowMessageBox(Module.bq<string>(1107038985u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    SetProgressValue(progressBar, 0);
                    SetControlText(sizeLabel, Module.br<string>(3798316593u));
                    SetControlText(speedLabel, Module.bo<string>(2502149522u));
                    SetControlText(percentLabel, Module.bo<string>(4093824365u));
                    SetControlText(statusGroup, Module.bn<string>(2232367590u));
                    SetControlEnabled(cancelButton10, true);
                    ShowIdleState();
                    return;
                }
                if (!isBusy)
                {
                    ShowMessageBox(Module.bq<string>(2971399921u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    // Any partial archive is deleted on both paths. The user is told only when
                    // isBusy is false.
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(291994176u), archiveName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(291994176u), archiveName));
                    }
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1171322151u), archiveName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(53056365u), archiveName));
                }
                SetProgressValue(progressBar, 0);
                SetControlText(sizeLabel, Module.br<string>(3798316593u));
                SetControlText(statusGroup, Module.bp<string>(1768833274u));
                ClickButton(browseButton);
                ShowIdleState();
                SetControlEnabled(cancelButton10, true);
                return;
            }
            // The download counts as complete only when the saved file's length equals the last
            // TotalBytesToReceive reported by the progress handler.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1228032724u), archiveName))) == totalBytes)
            {
                // The retry counter is cleared on success, and the button stays disabled while
                // UnpackCancelButton10Archive runs on a worker thread and OnCancelButton10Unpacked
                // handles the result.
                cancelButton10Retries = 0;
                SetControlText(statusGroup, Module.bq<string>(4075636332u));
                SetControlEnabled(cancelButton10, false);
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(UnpackCancelButton10Archive));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCancelButton10Unpacked));
                RunWorkerAsync(worker);
                return;
            }
            // A mismatch is retried at most twice. The counter goes from 0 to 1 and then from 1 to
            // 2, so the third mismatch in a row falls through to the give-up path.
            if (cancelButton10Retries < 2)
            {
                cancelButton10Retries++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(1311437247u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)), true);
                }
                SetControlText(statusGroup, Module.bo<string>(2159956733u));
                SetControlEnabled(cancelButton10, true);
                // The button is enabled before it is clicked, so the click handler runs again and
                // repeats the whole check, folder rebuild and download sequence.
                ClickButton(cancelButton10);
                return;
            }
            // When giving up, the download folder is removed so no incomplete archive is left for
            // a later check.
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u))))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1311437247u)), true);
            }
            // With isBusy set, the failure is logged, the sequence moves on through browseButton,
            // and the counter is reset so the next attempt again gets two retries.
            if (isBusy)
            {
                SetControlEnabled(cancelButton10, true);
                SetControlText(speedLabel, Module.bn<string>(67114927u));
                SetControlText(percentLabel, Module.bq<string>(2505309687u));
                logText = ConcatThreeStrings(logText, Module.bo<string>(2488510822u), GetNewLine());
                ClickButton(browseButton);
                SetControlText(messageLabel, "");
                cancelButton10Retries = 0;
                return;
            }
            // Without isBusy, the user sees an error dialog and the progress and status controls
            // are reset to their idle text.
            ShowMessageBox(Module.bq<string>(368737618u), Module.bq<string>(2494976450u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            cancelButton10Retries = 0;
            SetProgressValue(progressBar, 0);
            SetControlText(sizeLabel, Module.bn<string>(2653990523u));
            SetControlText(speedLabel, Module.bq<string>(1867163510u));
            SetControlText(percentLabel, Module.br<string>(2712800484u));
            SetControlText(messageLabel, "");
            SetControlText(statusGroup, Module.bo<string>(2406516433u));
            SetControlEnabled(cancelButton10, true);
        }
        catch (Exception ex)
        {
            // Any exception in the completion logic is shown, and the retry count and client
            // reference are cleared. browseButton is clicked whether or not isBusy is set, and the
            // label texts are reset only when it is not.
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            webClient = null;
            if (!isBusy)
            {
                SetControlText(speedLabel, Module.bn<string>(67114927u));
                SetControlText(percentLabel, Module.br<string>(2712800484u));
                SetControlText(sizeLabel, Module.bq<string>(124780922u));
                SetControlText(statusGroup, Module.br<string>(3482469465u));
            }
            SetProgressValue(progressBar, 0);
            SetControlEnabled(cancelButton10, true);
            logText = ConcatThreeStrings(logText, Module.bq<string>(4242849586u), GetNewLine());
            ClickButton(browseButton);
            cancelButton10Retries = 0;
        }
    }

}
