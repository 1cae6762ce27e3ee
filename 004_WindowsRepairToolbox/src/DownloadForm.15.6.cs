/*
 * Runs a download flow in the form. A start click picks a configuration by whether the system is
 * 64-bit, then prepares a folder under the startup path. If that folder looks complete, it may ask
 * the user whether to download again. It then probes sourceUrl2 and starts an asynchronous
 * WebClient download. The progress handler fills the labels and records totalBytes. The completion
 * handler compares the saved file's length with totalBytes: on a mismatch it retries by clicking
 * Button96 again, and on a match it starts a background worker running BackupFolder. isBusy2 picks
 * between showing dialogs and appending to logText then clicking cancelButton4.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void HandleStartClick2(object sender, EventArgs e)
    {
        try
        {
            // A transfer already in progress blocks a second start. This return happens before
            // Button96 is disabled, so the button's state is left unchanged.
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bx<string>(692629954u), Module.bz<string>(2035623930u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Button96 stays disabled for the rest of the attempt, so clicks cannot start
            // overlapping downloads. Each early return below re-enables it.
            SetControlEnabled(Button96, false);
            // The 32-bit and 64-bit branches have the same shape and differ only in the
            // configuration and path keys they use.
            if (!Is64BitSystem())
            {
                LoadConfig(Module.bx<string>(2208127856u));
                // If the folder is missing, it is created and the flow falls through to the
                // download.
                if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bz<string>(3684127545u))))
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3684127545u)));
                }
                else if (!FileExists(CombinePaths(GetStartupPath(), Module.bx<string>(4037324200u))))
                {
                    // The folder exists but the expected file inside it does not. The folder is
                    // treated as incomplete, deleted recursively and recreated, and then
                    // downloaded into.
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(19520080u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3684127545u)));
                }
                else if (CheckRemoteFile(CombinePaths(GetStartupPath(), Module.bw<string>(1511364061u)), sourceUrl2))
                {
                    // When CheckRemoteFile is true in busy mode, the folder is wiped and recreated
                    // without asking, so a new download follows.
                    if (isBusy2)
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(19520080u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(19520080u)));
                    }
                    else
                    {
                        // Yes wipes the folder and downloads again. No launches the installer
                        // already on disk and stops.
                        DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bw<string>(196772682u), GetNewLine(), GetNewLine(), Module.bv<string>(817021572u)), Module.bu<string>(3833811487u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(Button96, true);
                            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(4067522005u)), Module.bx<string>(4027258265u));
                            return;
                        }
                        // Cancel, or closing the dialog, ends the click with the button usable
                        // again and nothing changed on disk.
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(Button96, true);
                            return;
                        }
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(2596496557u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1041818520u)));
                    }
                }
                else
                {
                    // CheckRemoteFile returned false, so nothing is downloaded. Busy mode routes
                    // through cancelButton4, and interactive mode launches the local installer.
                    SetControlEnabled(Button96, true);
                    if (isBusy2)
                    {
                        ClickButton(cancelButton4);
                    }
                    else
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(4067522005u)), Module.bv<string>(4034126769u));
                    }
                    return;
                }
            }
            else
            {
                // This 64-bit branch follows the same sequence as the 32-bit one above.
                LoadConfig(Module.bz<string>(3769876657u));
                if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(1041818520u))))
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1041818520u)));
                }
                else if (!FileExists(CombinePaths(GetStartupPath(), Module.bv<string>(3094593659u))))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(3108837477u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3684127545u)));
                }
                else if (CheckRemoteFile(CombinePaths(GetStartupPath(), Module.bw<string>(3037522054u)), sourceUrl2))
                {
                    if (isBusy2)
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(2596496557u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(2596496557u)));
                    }
                    else
                    {
                        DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bw<string>(196772682u), GetNewLine(), GetNewLine(), Module.bw<string>(2461043327u)), Module.bu<string>(3833811487u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(Button96, true);
                            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(468425576u)), Module.bx<string>(3441013332u));
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(Button96, true);
                            return;
                        }
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1041818520u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(3108837477u)));
                    }
                }
                else
                {
                    SetControlEnabled(Button96, true);
                    if (isBusy2)
                    {
                        ClickButton(cancelButton4);
                    }
                    else
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(4067522005u)), Module.bz<string>(3201788790u));
                    }
                    return;
                }
            }

            // Execution reaches this point only after the folder was created or recreated. The URL
            // is probed first so that a dead source fails here instead of inside the WebClient.
            if (!TryFetchContent(sourceUrl2))
            {
                if (isBusy2)
                {
                    SetControlEnabled(Button96, true);
                    // In busy mode the failure is appended to logText and the run is cancelled
                    // instead of showing a dialog.
                    logText = JoinThreeStrings(logText, Module.bx<string>(338667772u), GetNewLine());
                    ClickButton(cancelButton4);
                }
                else
                {
                    ShowMessageFull(JoinFourStrings(Module.bw<string>(906724638u), GetNewLine(), GetNewLine(), Module.bx<string>(1198347407u)), Module.bx<string>(473983210u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bu<string>(3894526037u));
                    SetControlEnabled(Button96, true);
                }
                return;
            }

            using (webClient = CreateWebClient())
            {
                // Both handlers are attached before the transfer starts, so no progress or
                // completion event is missed.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted17));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged15));
                // The stopwatch starts right before the transfer so that the speed figure covers
                // only download time.
                StartStopwatch(stopwatch);
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bx<string>(4007126395u), fileName2));
            }
        }
        catch (Exception ex)
        {
            // The field is cleared so that no later code sees a client from a failed start.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(Button96, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(1627217838u), GetNewLine());
                ClickButton(cancelButton4);
            }
            else
            {
                // Button96 is re-enabled below on both the busy and the interactive path.
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(Button96, true);
        }
    }

    private void OnDownloadProgressChanged15(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received / 1024 / elapsed seconds. For example, 2,097,152 bytes after 4 s
        // gives 2048 / 4 = 512.
        speedLabel2.Text = string.Format(Module.bv<string>(791726323u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bx<string>(76570339u)));
        // ProgressPercentage is assigned directly, so the bar's range must accept the 0–100 values
        // it carries.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bu<string>(2211639030u);
        // Sizes are shown in megabytes, bytes / 1024 / 1024. For example, 5,242,880 bytes gives 5.
        bytesLabel2.Text = string.Format(Module.bx<string>(3447892318u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bx<string>(365678628u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bx<string>(365678628u)));
        // totalBytes is refreshed on every event so the completion handler can check the saved
        // file's length. When the server sends no length, WebClient reports -1 here, so that check
        // cannot match.
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted17(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Resetting the stopwatch means a retry measures its speed from zero.
            ResetStopwatch(stopwatch);
            webClient = null;

            // Cancellation is split by connectivity only to choose the message. Both cases delete
            // the partial file, clear the labels and re-enable Button96.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bx<string>(982121366u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1919462774u), fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(1221704062u), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
                SetControlText(speedLabel2, Module.bu<string>(4017749183u));
                SetControlText(percentLabel2, Module.bw<string>(3635302000u));
                SetControlText(messageLabel, "");
                // In busy mode ResetDisplay is also called after the labels are cleared.
                if (isBusy2)
                {
                    ResetDisplay();
                }
                SetControlEnabled(Button96, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bw<string>(346335362u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3846220147u), fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3846220147u), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
                SetControlText(speedLabel2, Module.bu<string>(4017749183u));
                SetControlText(percentLabel2, Module.bz<string>(2327165145u));
                SetControlText(messageLabel, "");
                if (isBusy2)
                {
                    ResetDisplay();
                }
                SetControlEnabled(Button96, true);
            }

            if (!IsCancelled(e))
            {
                // A completed transfer counts as whole only if the saved file's length equals the
                // last totalBytes from the progress handler.
                if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1919462774u), fileName2))) != totalBytes)
                {
                    // counter20 allows two automatic retries, at values 0 and 1, giving up to
                    // three attempts. The third mismatch, at 2, gives up.
                    if (counter20 < 2)
                    {
                        counter20++;
                        if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(1041818520u))))
                        {
                            // Deleting the folder makes the restarted click take the
                            // missing-folder branch and create it fresh.
                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(2596496557u)), true);
                        }
                        SetControlText(messageLabel, Module.bw<string>(4239706036u));
                        SetControlEnabled(Button96, true);
                        // Button96 is enabled just before the programmatic click so that the click
                        // is accepted, then disabled again for the new attempt.
                        ClickButton(Button96);
                        SetControlEnabled(Button96, false);
                    }
                    else
                    {
                        // After the retries run out, busy mode logs the failure and cancels, while
                        // interactive mode shows an error dialog.
                        if (isBusy2)
                        {
                            SetControlEnabled(Button96, true);
                            SetControlText(messageLabel, "");
                            logText = JoinThreeStrings(logText, Module.bx<string>(338667772u), GetNewLine());
                            ClickButton(cancelButton4);
                        }
                        else
                        {
                            ShowMessageWithOptions(Module.bw<string>(1430194018u), Module.bv<string>(3632729828u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        // Resetting the counter gives a later manual start its two retries again.
                        counter20 = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
                        SetControlText(speedLabel2, Module.bv<string>(2976502188u));
                        SetControlText(percentLabel2, Module.bv<string>(735065229u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(Button96, true);
                    }
                }
                else
                {
                    // On success, the status text is set only in interactive mode.
                    if (!isBusy2)
                    {
                        SetControlText(statusLabel, Module.bv<string>(3784789770u));
                    }
                    // The BackupFolder step runs on a BackgroundWorker off the UI thread, and
                    // OnArchiveWorkCompleted receives its result.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(BackupFolder));
                    AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnArchiveWorkCompleted));
                    StartWorkerAsync(worker);
                }
            }
        }
        catch (Exception ex)
        {
            // This mirrors the start handler's catch: the client is dropped, the failure is logged
            // and cancelled in busy mode or shown as a message otherwise, and the button is
            // enabled again.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(Button96, true);
                logText = JoinThreeStrings(logText, Module.bv<string>(796495606u), GetNewLine());
                ClickButton(cancelButton4);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(Button96, true);
        }
    }
}
