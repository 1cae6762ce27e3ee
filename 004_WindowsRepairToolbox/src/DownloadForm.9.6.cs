/*
 * Downloads a file with a WebClient, shows its live progress, and then either retries, gives up or
 * launches the downloaded installer. OnStartClicked chooses folder and config calls by whether the
 * system is 64-bit, prepares a folder under the startup path and checks reachability with
 * TryFetchContent before the download starts. While the download runs, ReportDownloadProgress
 * fills the labels and stores totalBytes. On completion, OnDownloadCompleted9 compares the file's
 * length with totalBytes and counts failed attempts in counter12. When isBusy2 is set, problems
 * are appended to logText and a button is clicked instead of opening a message box.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Progress handler that turns the event's byte counts and the shared stopwatch into speed,
    /// percent and megabyte text. It matches ReportDownloadProgress except for the format
    /// arguments.
    /// </summary>
    private void ReportProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by the elapsed seconds, which gives
        // kilobytes per second: 2,097,152 bytes after 4 s gives 2048 / 4 = 512.
        speedLabel2.Text = string.Format(Module.bx<string>(2841515515u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bz<string>(3892086439u);
        // Both sizes are divided by 1024 twice to give megabytes, so 5,242,880 bytes shows as 5.
        bytesLabel2.Text = string.Format(Module.bw<string>(1953428011u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)));
        // Keeps the latest expected total so the completion handler can compare it with the size
        // of the file on disk.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler: resets shared state, removes the partial file if the download was
    /// cancelled, and then verifies the size of a finished download.
    /// </summary>
    private void OnDownloadCompleted9(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clears the client reference before anything else, so later logic sees no download in
            // progress even if a step below throws.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(Button36, true);

            // Cancellation is split by whether the internet is reachable, and each case shows its
            // own message. Both cases delete the file if it exists and reset the display when
            // isBusy2 is set.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bw<string>(1682463347u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(2638766703u), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(507119540u), targetFolder));
                }
                if (isBusy2)
                {
                    ResetDisplay();
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bu<string>(175133834u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3168563892u), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3168563892u), targetFolder));
                }
                if (isBusy2)
                {
                    ResetDisplay();
                }
            }

            // These label resets run for cancelled and finished downloads alike, before the size
            // check.
            SetControlText(bytesLabel2, Module.bz<string>(2412914257u));
            SetControlText(speedLabel2, Module.bv<string>(2976502188u));
            SetControlText(percentLabel2, Module.bz<string>(2327165145u));
            SetControlText(messageLabel, "");

            // Only a download that was not cancelled reaches verification, because a cancelled
            // file was already handled above.
            if (!IsCancelled(e))
            {
                // The file counts as complete only if its length equals totalBytes, the last
                // TotalBytesToReceive seen in a progress event. A 10,000,000-byte file compared
                // with a total of 10,485,760 counts as a failed attempt.
                if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bw<string>(2638766703u), targetFolder))) != totalBytes)
                {
                    // If counter12 starts at 0, the first two mismatches retry (0 to 1, then 1 to
                    // 2), and the third gives up.
                    if (counter12 >= 2)
                    {
                        // With isBusy2 set, the failure goes into logText and cancelButton5 is
                        // clicked. Otherwise an error box is shown.
                        if (isBusy2)
                        {
                            SetControlEnabled(Button36, true);
                            SetControlText(messageLabel, "");
                            logText = JoinThreeStrings(logText, Module.bx<string>(1878372704u), GetNewLine());
                            ClickButton(cancelButton5);
                        }
                        else
                        {
                            ShowMessageWithOptions(Module.bu<string>(2804041578u), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        // The counter is reset on giving up, so the next manual start again gets
                        // its retries.
                        counter12 = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlEnabled(Button36, true);
                        SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
                        SetControlText(speedLabel2, Module.bw<string>(984818023u));
                        SetControlText(percentLabel2, Module.bv<string>(735065229u));
                        SetControlText(messageLabel, "");
                    }
                    else
                    {
                        // Counts this attempt and removes the download folder, so the retry starts
                        // from an empty directory.
                        counter12++;
                        if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bv<string>(258070989u))))
                        {
                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(308825241u)), true);
                        }
                        SetControlText(messageLabel, Module.bu<string>(3647691642u));
                        SetControlEnabled(Button36, true);
                        // Button36 is enabled around the click and disabled afterwards, which
                        // leaves it locked while the retried download runs.
                        ClickButton(Button36);
                        SetControlEnabled(Button36, false);
                    }
                }
                else
                {
                    // The sizes match: the installer in the download folder is launched, or, when
                    // isBusy2 is set, cancelButton5 is clicked instead.
                    SetControlEnabled(Button36, true);
                    if (!isBusy2)
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(308825241u)), targetFolder);
                    }
                    else
                    {
                        ClickButton(cancelButton5);
                    }
                }
            }
        }
        catch (Exception failure)
        {
            // Any failure during completion is handled like the other failure paths. Button36 is
            // re-enabled in both branches, so the user can start again.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(Button36, true);
                logText = JoinThreeStrings(logText, Module.bu<string>(3164255037u), GetNewLine());
                ClickButton(cancelButton5);
            }
            else
            {
                ShowMessage(GetExceptionMessage(failure));
            }
            SetControlEnabled(Button36, true);
        }
    }

    /// <summary>
    /// Start handler: prepares the download folder, may offer to reuse an existing file, checks
    /// that the source is reachable, and then starts the asynchronous download.
    /// </summary>
    private void OnStartClicked(object sender, EventArgs e)
    {
        try
        {
            // Refuses to start a second download while one is running. This is the only exit that
            // leaves cancelButton5 untouched.
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bv<string>(65395084u), Module.bu<string>(443548085u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // cancelButton5 stays disabled during setup. Each early exit below re-enables it, and
            // it stays disabled once the download has started.
            SetControlEnabled(cancelButton5, false);

            // The 32-bit and 64-bit branches follow the same four cases. If the folder is missing,
            // it is created. If it exists but the file is missing, it is wiped and recreated. If
            // the file exists and CheckRemoteFile returns true, the file is re-downloaded or the
            // user is asked. Otherwise the existing file is used and the method returns.
            if (!Is64BitSystem())
            {
                LoadConfig(Module.bz<string>(3490123062u));
                if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bz<string>(3061377502u))))
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(8912620u)));
                }
                else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1127500500u), targetFolder)))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(704623385u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3853936577u)));
                }
                else if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1127500500u), targetFolder), sourceUrl2))
                {
                    // With isBusy2 set, no question is asked and the folder is simply cleared for
                    // a fresh download.
                    if (isBusy2)
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(704623385u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(8912620u)));
                    }
                    else
                    {
                        // Yes/No/Cancel prompt. No launches the existing installer, Yes clears the
                        // folder and continues, and Cancel or closing the box stops here.
                        DialogResult result = ShowMessageWithOptions(JoinFourStrings(Module.bu<string>(1240740802u), GetNewLine(), GetNewLine(), Module.bv<string>(817021572u)), Module.bu<string>(3833811487u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.No)
                        {
                            SetControlEnabled(cancelButton5, true);
                            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(1647586135u)), targetFolder);
                            return;
                        }
                        // Any result other than Yes or No, including Cancel, ends the method
                        // without downloading.
                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(cancelButton5, true);
                            return;
                        }
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(629403398u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(629403398u)));
                    }
                }
                else
                {
                    // The existing file is kept: the installer is launched directly, or Button62
                    // is clicked when isBusy2 is set.
                    SetControlEnabled(cancelButton5, true);
                    if (!isBusy2)
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(801176718u)), targetFolder);
                    }
                    else
                    {
                        ClickButton(Button62);
                    }
                    return;
                }
            }
            else
            {
                // The 64-bit branch repeats the same decisions with its own config and path
                // arguments.
                LoadConfig(Module.bv<string>(2372743255u));
                if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(8912620u))))
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3061377502u)));
                }
                else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(190920212u), targetFolder)))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3061377502u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3853936577u)));
                }
                else if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(190920212u), targetFolder), sourceUrl2))
                {
                    if (isBusy2)
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3853936577u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(704623385u)));
                    }
                    else
                    {
                        DialogResult result = ShowMessageWithOptions(JoinFourStrings(Module.bu<string>(1240740802u), GetNewLine(), GetNewLine(), Module.bv<string>(817021572u)), Module.bv<string>(3119600460u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.No)
                        {
                            SetControlEnabled(cancelButton5, true);
                            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(3677371243u)), targetFolder);
                            return;
                        }
                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(cancelButton5, true);
                            return;
                        }
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3853936577u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(704623385u)));
                    }
                }
                else
                {
                    SetControlEnabled(cancelButton5, true);
                    if (isBusy2)
                    {
                        ClickButton(Button62);
                    }
                    else
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(1647586135u)), targetFolder);
                    }
                    return;
                }
            }

            // Reachability check before downloading. A failed TryFetchContent ends the method with
            // an error box, or with a logText entry and a Button62 click when isBusy2 is set.
            if (Is64BitSystem())
            {
                LoadConfig(Module.bz<string>(287387963u));
                if (!TryFetchContent(sourceUrl2))
                {
                    if (!isBusy2)
                    {
                        // The error box passes extra options: 0 and an additional string argument.
                        ShowMessageFull(JoinFourStrings(Module.bv<string>(3798232275u), GetNewLine(), GetNewLine(), Module.bv<string>(2682645287u)), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bz<string>(1969145305u));
                        SetControlEnabled(cancelButton5, true);
                    }
                    else
                    {
                        SetControlEnabled(cancelButton5, true);
                        logText = JoinThreeStrings(logText, Module.bu<string>(2926925444u), GetNewLine());
                        ClickButton(Button62);
                    }
                    return;
                }
            }
            else
            {
                LoadConfig(Module.bv<string>(760648926u));
                if (!TryFetchContent(sourceUrl2))
                {
                    if (!isBusy2)
                    {
                        ShowMessageFull(JoinFourStrings(Module.bu<string>(26305814u), GetNewLine(), GetNewLine(), Module.bw<string>(1280631338u)), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bz<string>(1969145305u));
                        SetControlEnabled(cancelButton5, true);
                    }
                    else
                    {
                        SetControlEnabled(cancelButton5, true);
                        logText = JoinThreeStrings(logText, Module.bx<string>(2424353897u), GetNewLine());
                        ClickButton(Button62);
                    }
                    return;
                }
            }

            // Setup is complete and the source responded, so the asynchronous download is started
            // into the folder prepared above.
            if (!Is64BitSystem())
            {
                LoadConfig(Module.bu<string>(3307603273u));
                // The new client is stored both in the field and in a local variable. The
                // completion handler later clears the field.
                WebClient client = webClient = CreateWebClient();
                try
                {
                    // OnJobFinished and ReportDownloadProgress are attached before the download
                    // starts, so no event can fire before a handler is in place.
                    AddDownloadFileCompletedHandler(webClient, OnJobFinished);
                    AddDownloadProgressHandler(webClient, ReportDownloadProgress);
                    // The stopwatch is started right before the download, because the speed shown
                    // in the progress handler divides by its elapsed time.
                    StartStopwatch(stopwatch);
                    // The target path is the startup path, a fixed subpath and fileName2, joined
                    // together.
                    StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bu<string>(1023536299u), fileName2));
                }
                finally
                {
                    if (client != null)
                    {
                        DisposeResource(client);
                    }
                }
            }
            else
            {
                LoadConfig(Module.bv<string>(2372743255u));
                WebClient client = webClient = CreateWebClient();
                try
                {
                    AddDownloadFileCompletedHandler(webClient, OnJobFinished);
                    AddDownloadProgressHandler(webClient, ReportDownloadProgress);
                    StartStopwatch(stopwatch);
                    StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bz<string>(576791216u), fileName2));
                }
                finally
                {
                    if (client != null)
                    {
                        DisposeResource(client);
                    }
                }
            }
        }
        catch (Exception x)
        {
            // Any exception during start clears the client field. It is reported through logText
            // and Button62 when isBusy2 is set, and through a message box otherwise. cancelButton5
            // is re-enabled in either case.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(cancelButton5, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(608947133u), GetNewLine());
                ClickButton(Button62);
            }
            else
            {
                ShowMessage(GetExceptionMessage(x));
            }
            SetControlEnabled(cancelButton5, true);
        }
    }

    /// <summary>
    /// Progress handler attached by OnStartClicked. It uses the same arithmetic as ReportProgress,
    /// with different format arguments.
    /// </summary>
    private void ReportDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Kilobytes per second so far: 1,048,576 bytes after 2 s gives 1024 / 2 = 512.
        speedLabel2.Text = string.Format(Module.bx<string>(2841515515u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bz<string>(80526879u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
        bytesLabel2.Text = string.Format(Module.bw<string>(1953428011u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bv<string>(354771150u)));
        // Updated on every event, so the completion check uses the last total that was reported.
        totalBytes = e.TotalBytesToReceive;
    }
}
