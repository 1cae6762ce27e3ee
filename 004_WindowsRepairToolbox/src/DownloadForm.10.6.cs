/*
 * Downloads a package from sourceUrl2 into a folder under the startup path through two parallel
 * handlers, OnStartClicked2 (startButton7) and OnUpdateClicked (Button94). Each checks the local
 * folder and CheckRemoteFile to choose between a fresh download, reusing the local copy, or asking
 * the user, then starts an asynchronous WebClient download timed by stopwatch. The progress
 * handlers fill the labels and record totalBytes, which OnDownloadCompleted12 compares with the
 * saved file's length to retry, give up, or start extraction on a BackgroundWorker. When isBusy2
 * is set, dialogs are skipped: failures go to logText and the next button is clicked, chaining
 * startButton7 to Button94 and Button94 to Button1.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Handles the start click. It returns early during an active download, then sorts the folder
    /// into one of four cases before downloading. Keeping startButton7 disabled while work runs
    /// stops a second click from starting a parallel download.
    /// </summary>
    private void OnStartClicked2(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bw<string>(62828679u), Module.bv<string>(694737714u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Disabled before any I/O. Each early return below re-enables the button first, and
            // the catch does too. After a download starts, the button stays disabled and the
            // completion handler decides when to re-enable it.
            SetControlEnabled(startButton7, false);
            // Runs first. The checks below read targetFolder, sourceUrl2 and fileName2.
            LoadConfig(Module.bz<string>(2857723361u));
            // Case one: the download folder does not exist yet, so it is created and the download
            // goes ahead.
            if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bz<string>(1422494716u))))
            {
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(4002760924u)));
            }
            else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(2487655204u), targetFolder)))
            {
                // Case two: the folder exists, but the file named by targetFolder inside it is
                // missing. The folder counts as incomplete, so it is deleted recursively and
                // recreated empty before downloading.
                DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(1422494716u)), true);
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(3767964658u)));
            }
            else if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3106390020u), targetFolder), sourceUrl2))
            {
                // Case three: CheckRemoteFile returned true for the local file and sourceUrl2.
                // Interactively the user chooses what happens; in busy mode the folder is wiped
                // and downloaded again without asking.
                if (!isBusy2)
                {
                    DialogResult dialogResult = ShowMessageWithOptions(JoinFourStrings(Module.bv<string>(2062264327u), GetNewLine(), GetNewLine(), Module.bx<string>(612102474u)), Module.bz<string>(525364812u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // Yes downloads again. No runs LaunchInstaller on the existing folder without
                    // downloading. Cancel or closing the dialog (any other result) re-enables the
                    // button and stops.
                    if (dialogResult == DialogResult.No)
                    {
                        SetControlEnabled(startButton7, true);
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(3063515464u)), targetFolder);
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton7, true);
                        return;
                    }
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(3767964658u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1324410711u)));
                }
                else
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(1422494716u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1324410711u)));
                }
            }
            else
            {
                // Case four: CheckRemoteFile returned false, so the local copy is used as it is.
                // The button is re-enabled first because both exits here return without
                // downloading.
                SetControlEnabled(startButton7, true);
                if (!isBusy2)
                {
                    LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(2389314686u)), targetFolder);
                    return;
                }
                // In busy mode nothing is launched. Clicking Button94 moves on to the next step of
                // the chain.
                ClickButton(Button94);
                return;
            }

            // Reached only from cases one to three, after the folder has been created or reset.
            // When TryFetchContent returns false, the handler stops before any WebClient exists
            // and leaves the empty folder in place.
            if (!TryFetchContent(sourceUrl2))
            {
                if (!isBusy2)
                {
                    ShowMessageFull(JoinFourStrings(Module.bz<string>(228449863u), GetNewLine(), GetNewLine(), Module.bv<string>(2682645287u)), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bx<string>(1752740078u));
                    SetControlEnabled(startButton7, true);
                    return;
                }
                SetControlEnabled(startButton7, true);
                // Busy mode appends the failure and a newline to logText and moves on, so no
                // dialog blocks the chain.
                logText = JoinThreeStrings(logText, Module.bw<string>(2925350044u), GetNewLine());
                ClickButton(Button94);
                return;
            }

            // The webClient field holds the client while the download runs. The completion handler
            // and the catch blocks set it back to null.
            WebClient client = webClient = CreateWebClient();
            try
            {
                // Both handlers are attached and the stopwatch is started before
                // StartDownloadFile. That way no progress or completion event arrives unhandled,
                // and the measured speed covers only the transfer.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted12));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged10));
                StartStopwatch(stopwatch);
                // Asynchronous: the call returns at once, and the outcome arrives later in
                // OnDownloadCompleted12.
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bw<string>(2268172048u), fileName2));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception result)
        {
            // Any exception from the checks or the download setup lands here. The field is cleared
            // so no stale client is left, and startButton7 is re-enabled on both branches.
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(result));
                SetControlEnabled(startButton7, true);
            }
            else
            {
                SetControlEnabled(startButton7, true);
                logText = JoinThreeStrings(logText, Module.bw<string>(2925350044u), GetNewLine());
                ClickButton(Button94);
            }
        }
    }

    /// <summary>
    /// Runs on each progress event. Speed is the value from GetBytesReceived divided by 1024 and by
    /// elapsed seconds; for example, 2,097,152 bytes after 4 s gives 2048 / 4 = 512. The division
    /// uses doubles, so an elapsed time of zero gives Infinity rather than an exception.
    /// </summary>
    private void OnDownloadProgressChanged10(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bx<string>(2841515515u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));
        progressBar2.Value = e.ProgressPercentage;
        Label label = percentLabel2;
        int progressPercentage = e.ProgressPercentage;
        label.Text = progressPercentage.ToString() + Module.bz<string>(3892086439u);
        // Sizes are shown in MiB; for example, 5,242,880 bytes / 1024 / 1024 = 5.
        bytesLabel2.Text = string.Format(Module.bv<string>(1849062456u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bx<string>(365678628u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bx<string>(365678628u)));
        // Kept for OnDownloadCompleted12, which compares it with the saved file's length. It holds
        // the value from the most recent progress event.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Settles a finished download by checking, in this order: cancelled while offline, cancelled
    /// while online, saved length not equal to totalBytes, and success. The stopwatch is reset
    /// first so the next attempt measures speed from zero.
    /// </summary>
    private void OnDownloadCompleted12(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            // Cancelled while offline: the partial file is deleted and the progress bar, size,
            // speed, percent and message labels are reset, so a later attempt starts from a clean
            // display.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bz<string>(591814608u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3169178093u), fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1561092184u), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
                SetControlText(speedLabel2, Module.bz<string>(977685612u));
                SetControlText(percentLabel2, Module.bx<string>(4014005381u));
                SetControlText(messageLabel, "");
                if (isBusy2)
                {
                    ResetDisplay();
                }
                SetControlEnabled(startButton7, true);
            }
            else if (IsCancelled(e))
            {
                // Cancelled with the connection available: a different message, but the same file
                // deletion and display reset as the offline branch.
                if (IsInternetAvailable())
                {
                    ShowMessage(Module.bw<string>(346335362u));
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(2268172048u), fileName2)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(75153145u), fileName2));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
                    SetControlText(speedLabel2, Module.bz<string>(977685612u));
                    SetControlText(percentLabel2, Module.bx<string>(4014005381u));
                    SetControlText(messageLabel, "");
                    if (isBusy2)
                    {
                        ResetDisplay();
                    }
                    SetControlEnabled(startButton7, true);
                }
            }
            else if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bz<string>(75153145u), fileName2))) != totalBytes)
            {
                // A length mismatch is retried automatically. counter16 goes from 0 to 1, then
                // from 1 to 2, with startButton7 clicked again each time. On the third mismatch it
                // is already 2, so the failure is reported, the counter returns to 0 and the
                // display is reset. That gives two retries after the first attempt.
                if (counter16 < 2)
                {
                    counter16++;
                    // The folder is deleted before the rerun so the next attempt does not start
                    // from the incomplete download.
                    if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bz<string>(1422494716u))))
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1324410711u)), true);
                    }
                    SetControlText(messageLabel, Module.bx<string>(489656797u));
                    // Re-enabled just before clicking, because the click re-enters the start
                    // sequence, which disables the button again.
                    SetControlEnabled(startButton7, true);
                    ClickButton(startButton7);
                }
                else
                {
                    if (!isBusy2)
                    {
                        ShowMessageWithOptions(Module.bv<string>(857349087u), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        SetControlEnabled(startButton7, true);
                        SetControlText(messageLabel, "");
                        logText = JoinThreeStrings(logText, Module.bv<string>(1552602929u), GetNewLine());
                        ClickButton(Button94);
                    }
                    // Reset so that a later start again gets two automatic retries.
                    counter16 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
                    SetControlText(speedLabel2, Module.bz<string>(977685612u));
                    SetControlText(percentLabel2, Module.bx<string>(4014005381u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(startButton7, true);
                }
            }
            else
            {
                // Success: the saved length matched totalBytes. ExtractArchive3 runs on a
                // BackgroundWorker so the UI thread stays free, and OnBrowseCompleted receives its
                // result; startButton7 stays disabled on this path.
                if (!isBusy2)
                {
                    SetControlText(statusLabel, Module.bx<string>(2154611232u));
                }
                BackgroundWorker backgroundWorker = CreateBackgroundWorker();
                AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(ExtractArchive3));
                AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnBrowseCompleted));
                StartWorkerAsync(backgroundWorker);
            }
        }
        catch (Exception result)
        {
            // The catch clears the client. In busy mode it logs to logText and moves on to
            // Button94, as the other failure paths do.
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(result));
                SetControlEnabled(startButton7, true);
            }
            else
            {
                SetControlEnabled(startButton7, true);
                logText = JoinThreeStrings(logText, Module.bv<string>(1552602929u), GetNewLine());
                ClickButton(Button94);
            }
        }
    }

    /// <summary>
    /// Same decision sequence as OnStartClicked2, applied to Button94. Its download reports to
    /// OnUpdateProgressChanged2 and OnWorkerCompleted. Busy-mode failures and an up-to-date local
    /// copy continue the chain at Button1.
    /// </summary>
    private void OnUpdateClicked(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bu<string>(501692383u), Module.bz<string>(2035623930u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // From here Button94 stays disabled until one of the exits below or the catch
            // re-enables it. After a successful download start it stays disabled in this handler.
            SetControlEnabled(Button94, false);
            LoadConfig(Module.bz<string>(514617344u));
            if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bz<string>(493180066u))))
            {
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1811951597u)));
            }
            else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1308035213u), targetFolder)))
            {
                DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(4047569274u)), true);
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3950046037u)));
            }
            else if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(3311563376u), targetFolder), sourceUrl2))
            {
                // Busy mode skips the Yes/No/Cancel prompt and always downloads again.
                if (!isBusy2)
                {
                    DialogResult dialogResult = ShowMessageWithOptions(JoinFourStrings(Module.bw<string>(196772682u), GetNewLine(), GetNewLine(), Module.bz<string>(1928437540u)), Module.bv<string>(3119600460u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        SetControlEnabled(Button94, true);
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(1811951597u)), targetFolder);
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetControlEnabled(Button94, true);
                        return;
                    }
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1811951597u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3950046037u)));
                }
                else
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(459458992u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1811951597u)));
                }
            }
            else
            {
                // CheckRemoteFile returned false. The existing folder is launched interactively,
                // or in busy mode Button1 is clicked to continue.
                SetControlEnabled(Button94, true);
                if (!isBusy2)
                {
                    LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(1811951597u)), targetFolder);
                    return;
                }
                ClickButton(Button1);
                return;
            }

            // When TryFetchContent returns false, no WebClient is created. The failure is shown,
            // or logged to logText in busy mode.
            if (!TryFetchContent(sourceUrl2))
            {
                if (!isBusy2)
                {
                    ShowMessageFull(JoinFourStrings(Module.bw<string>(906724638u), GetNewLine(), GetNewLine(), Module.bu<string>(3869648546u)), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bx<string>(3511474877u));
                    SetControlEnabled(Button94, true);
                    return;
                }
                SetControlEnabled(Button94, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(3277888244u), GetNewLine());
                ClickButton(Button1);
                return;
            }

            // Both handlers write to the same webClient field, so it refers to whichever client
            // was created most recently.
            WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnWorkerCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnUpdateProgressChanged2));
                StartStopwatch(stopwatch);
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bz<string>(418149593u), fileName2));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception result)
        {
            // Unlike the start handler's catch, Button94 is re-enabled once, after both branches.
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(result));
            }
            else
            {
                logText = JoinThreeStrings(logText, Module.bx<string>(2905098074u), GetNewLine());
                ClickButton(Button1);
            }
            SetControlEnabled(Button94, true);
        }
    }

    /// <summary>
    /// Same label updates as OnDownloadProgressChanged10 but with this flow's format strings. It
    /// writes to the same totalBytes field.
    /// </summary>
    private void OnUpdateProgressChanged2(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bu<string>(578118902u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));
        progressBar2.Value = e.ProgressPercentage;
        Label label = percentLabel2;
        int progressPercentage = e.ProgressPercentage;
        label.Text = progressPercentage.ToString() + Module.bu<string>(2211639030u);
        bytesLabel2.Text = string.Format(Module.bw<string>(1953428011u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bx<string>(365678628u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bz<string>(2016324614u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
