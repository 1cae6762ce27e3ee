/*
 * Two button handlers (Button89 and Button64) each prepare a folder under the startup path, decide
 * whether an existing local file is launched, kept or replaced, and then start an asynchronous
 * WebClient download from sourceUrl2 into that folder. OnDownloadProgressChanged21 fills the
 * speed, percent and size labels and records totalBytes. OnDownloadCompleted26 compares the saved
 * file's length with that value, retries by clicking Button89 again, and then launches the file or
 * hands over to the next button. When isBusy2 is set, dialogs are replaced by lines appended to
 * logText and a click on the next button, so the handlers chain Button89 → Button64 → Button76.
 * The webClient, stopwatch, totalBytes and counter32 fields are shared between the starting
 * handler and its callbacks.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Returns early on every path that does not need a download; otherwise it falls through to the
    /// preliminary check and the asynchronous download, whose result is handled in
    /// OnDownloadCompleted26.
    /// </summary>
    private void HandleDownloadClick(object sender, EventArgs e)
    {
        try
        {
            // A second download is refused while one is still running, because both would share
            // the webClient and stopwatch fields.
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bx<string>(692629954u), Module.bu<string>(443548085u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // The button stays disabled until an early return re-enables it or the completion
            // handler does, which prevents re-entry from repeated clicks.
            SetControlEnabled(Button89, false);
            // Runs before any path is built from targetFolder or the remote check on sourceUrl2.
            LoadConfig(Module.bv<string>(1974525836u));
            // Four cases follow: no folder (create it and download), folder without the file
            // (recreate it and download), file present and the remote check true (replace or ask),
            // file present and the check false (reuse the file).
            if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bz<string>(778307395u))))
            {
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(2909966754u)));
            }
            else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3670201963u), targetFolder)))
            {
                // The recursive delete removes partial leftovers, so the download starts in an
                // empty folder.
                DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(2909966754u)), true);
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(688171671u)));
            }
            else if (CheckRemoteFileWithHeader(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3670201963u), targetFolder), sourceUrl2, Module.bu<string>(2457746042u)))
            {
                // Unattended mode replaces the file without asking.
                if (isBusy2)
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(688171671u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(3529959071u)));
                }
                else
                {
                    // Yes replaces the file, No launches the file already present, and any other
                    // answer (Cancel or closing the dialog) aborts.
                    DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bv<string>(2062264327u), GetNewLine(), GetNewLine(), Module.bv<string>(817021572u)), Module.bu<string>(3833811487u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(2909966754u)), targetFolder);
                        SetControlEnabled(Button89, true);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(Button89, true);
                        return;
                    }
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(2587564458u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(688171671u)));
                }
            }
            else if (isBusy2)
            {
                // In unattended mode an up-to-date file is skipped and the chain moves on to
                // Button64's handler.
                SetControlEnabled(Button89, true);
                ClickButton(Button64);
                return;
            }
            else
            {
                // Interactively, the existing file is launched without downloading it again.
                SetControlEnabled(Button89, true);
                LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(2909966754u)), targetFolder);
                return;
            }

            // When this preliminary call returns false, no WebClient is created; unattended mode
            // logs the failure and continues the chain, while interactive mode shows an error and
            // stops.
            if (!TryDownloadToFile(sourceUrl2, Module.bx<string>(51597063u)))
            {
                if (isBusy2)
                {
                    SetControlEnabled(Button89, true);
                    // logText grows by one line per failed step, each ending with a newline.
                    logText = JoinThreeStrings(logText, Module.bu<string>(554356897u), GetNewLine());
                    ClickButton(Button64);
                    return;
                }
                ShowMessageFull(JoinFourStrings(Module.bz<string>(228449863u), GetNewLine(), GetNewLine(), Module.bx<string>(1198347407u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bv<string>(1358625711u));
                SetControlEnabled(Button89, true);
                return;
            }

            // The field is the one that the completion handler and both catch blocks set back to
            // null.
            WebClient client = webClient = CreateWebClient();
            try
            {
                // The headers are added before the request starts, so they go out with the
                // download request.
                AddNameValue(GetClientHeaders(webClient), Module.bv<string>(2745376977u), Module.bu<string>(608476177u));
                AddNameValue(GetClientHeaders(webClient), Module.bw<string>(2339405956u), userAgent);
                AddNameValue(GetClientHeaders(webClient), Module.bx<string>(282730445u), Module.bz<string>(2610125683u));
                // Both handlers are attached before StartDownloadFile, so no progress or
                // completion event is raised without a listener.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted26));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged21));
                // The stopwatch starts immediately before the download, so the progress handler's
                // speed covers only transfer time; the completion handler resets it.
                StartStopwatch(stopwatch);
                // The destination is built from the same startup path, folder and targetFolder
                // that the completion handler later measures and deletes.
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bu<string>(2171049570u), targetFolder));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception during preparation ends the attempt; unattended mode logs it and
            // passes control to Button64 instead of showing it.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(Button89, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(3981042494u), GetNewLine());
                ClickButton(Button64);
                return;
            }
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(Button89, true);
        }
    }

    /// <summary>
    /// Each progress event rewrites all four displays and refreshes totalBytes.
    /// </summary>
    private void OnDownloadProgressChanged21(object sender, DownloadProgressChangedEventArgs e)
    {
        // The rate in KB/s is bytes divided by 1024 and then by elapsed seconds; for example,
        // 2,048,000 bytes after 4 s gives 2000 / 4 = 500.
        speedLabel2.Text = string.Format(Module.bu<string>(578118902u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(3786379531u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(2071517950u);
        // Both sizes are shown in megabytes; for example, 5,242,880 bytes gives 5,242,880 / 1024 /
        // 1024 = 5.
        bytesLabel2.Text = string.Format(Module.bv<string>(1849062456u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(613955961u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bz<string>(2016324614u)));
        // The completion handler compares the file length with the value from the last progress
        // event, so an event must have run for the comparison to use this download's size.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Resets the shared state first, then handles cancellation, a size mismatch with retries, or
    /// success.
    /// </summary>
    private void OnDownloadCompleted26(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clearing the field and resetting the stopwatch first leaves the next attempt with
            // fresh state.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(Button89, true);
            // For a cancelled transfer the message depends on whether the connection is still up;
            // in both cases the partly written file is deleted.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bx<string>(982121366u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(2517368015u), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1537570663u), targetFolder));
                }
                if (isBusy2)
                {
                    ResetDisplay();
                }
            }
            if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bz<string>(902655139u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3670201963u), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1537570663u), targetFolder));
                }
                if (isBusy2)
                {
                    ResetDisplay();
                }
            }
            // The labels are cleared before the cancellation return, so a cancelled transfer
            // leaves no stale figures.
            SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
            SetControlText(speedLabel2, Module.bx<string>(3407628578u));
            SetControlText(percentLabel2, Module.bw<string>(3635302000u));
            SetControlText(messageLabel, "");
            // A cancelled transfer never reaches the size check or the launch.
            if (IsCancelled(e))
            {
                return;
            }

            // A length that differs from the last reported total is treated as a failed download.
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bw<string>(2639002090u), targetFolder))) != totalBytes)
            {
                // counter32 allows two retries: 0 becomes 1, 1 becomes 2, and at 2 the failure
                // branch below runs, which makes three attempts in all.
                if (counter32 < 2)
                {
                    counter32++;
                    if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bz<string>(778307395u))))
                    {
                        // Deleting the folder makes the re-entered click handler take its "no
                        // folder" path and download again.
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(688171671u)), true);
                    }
                    SetControlText(messageLabel, Module.bv<string>(3163107497u));
                    SetControlEnabled(Button89, true);
                    // The click re-enters HandleDownloadClick, which disables the button again if
                    // it starts a new download.
                    ClickButton(Button89);
                    // This keeps the button disabled while the retried download is running.
                    if (IsDownloading())
                    {
                        SetControlEnabled(Button89, false);
                    }
                    return;
                }
                // The retries are used up; unattended mode logs the failure and continues with
                // Button64.
                if (isBusy2)
                {
                    SetControlEnabled(Button89, true);
                    SetControlText(messageLabel, "");
                    logText = JoinThreeStrings(logText, Module.bu<string>(554356897u), GetNewLine());
                    ClickButton(Button64);
                }
                else
                {
                    ShowMessageWithOptions(Module.bx<string>(3357298903u), Module.bx<string>(473983210u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                // Resetting the counter gives the next manual attempt its full two retries again.
                counter32 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
                SetControlText(speedLabel2, Module.bw<string>(984818023u));
                SetControlText(percentLabel2, Module.bx<string>(4014005381u));
                SetControlText(messageLabel, "");
                SetControlEnabled(Button89, true);
                return;
            }

            // The sizes match: interactive mode launches the downloaded file, and unattended mode
            // moves on to Button64.
            SetControlEnabled(Button89, true);
            if (!isBusy2)
            {
                LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(3529959071u)), targetFolder);
            }
            else
            {
                ClickButton(Button64);
            }
        }
        catch (Exception ex)
        {
            // Errors inside the completion logic follow the same split: a dialog when interactive,
            // and a log line plus a Button64 click when unattended.
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                logText = JoinThreeStrings(logText, Module.bw<string>(1302874105u), GetNewLine());
                ClickButton(Button64);
            }
            SetControlEnabled(Button89, true);
        }
    }

    /// <summary>
    /// Mirrors HandleDownloadClick for Button64, chaining to Button76. It uses CheckRemoteFile
    /// without the extra header and adds a connectivity check before downloading.
    /// </summary>
    private void HandleStartClick4(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bz<string>(3160012044u), Module.bz<string>(2035623930u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(Button64, false);
            LoadConfig(Module.bw<string>(3296180086u));
            if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(375171602u))))
            {
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(4281585559u)));
            }
            else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(3392733419u), targetFolder)))
            {
                DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(607644191u)), true);
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(2524376571u)));
            }
            else if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(4276102814u), targetFolder), sourceUrl2))
            {
                if (isBusy2)
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(4281585559u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1013214106u)));
                }
                else
                {
                    DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bv<string>(2062264327u), GetNewLine(), GetNewLine(), Module.bv<string>(817021572u)), Module.bv<string>(3119600460u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(1013214106u)), targetFolder);
                        SetControlEnabled(Button64, true);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(Button64, true);
                        return;
                    }
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(4281585559u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(607644191u)));
                }
            }
            else if (isBusy2)
            {
                // An up-to-date file in unattended mode moves the chain on to Button76.
                SetControlEnabled(Button64, true);
                ClickButton(Button76);
                return;
            }
            else
            {
                SetControlEnabled(Button64, true);
                LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(375171602u)), targetFolder);
                return;
            }

            // This connectivity check exists only in this handler; it runs after the folder is
            // prepared and before any network call.
            if (!IsInternetAvailable())
            {
                if (isBusy2)
                {
                    // ResetDisplay runs before the dialog in unattended mode, but the Yes/No
                    // prompt is shown in both modes.
                    ResetDisplay();
                }
                // Yes starts a file from the startup folder; with either answer the button is
                // re-enabled and no download is attempted.
                if (ShowMessageWithOptions(ConcatStrings(new string[]
                {
                    Module.bz<string>(2223185698u), GetNewLine(), GetNewLine(),
                    Module.bz<string>(670052024u), GetNewLine(), GetNewLine(),
                    Module.bz<string>(2311072772u), GetNewLine(),
                    Module.bu<string>(325804723u), GetNewLine(),
                    Module.bu<string>(4204257131u), GetNewLine(),
                    Module.bv<string>(1236341853u), GetNewLine(),
                    Module.bv<string>(3787969292u), GetNewLine(),
                    Module.bu<string>(2574034638u), GetNewLine(),
                    Module.bv<string>(52241027u), GetNewLine(),
                    Module.bz<string>(4014267392u), GetNewLine(), GetNewLine(),
                    Module.bu<string>(2747740149u)
                }), Module.bu<string>(2480053281u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        StartProcessFile(CombinePaths(GetStartupPath(), Module.bw<string>(3722860746u)));
                        SetControlEnabled(Button64, true);
                    }
                    catch (Exception ex)
                    {
                        ShowMessage(GetExceptionMessage(ex));
                        SetControlEnabled(Button64, true);
                    }
                    return;
                }
                SetControlEnabled(Button64, true);
                return;
            }

            // When this probe of sourceUrl2 returns false, unattended mode logs the failure and
            // continues with Button76, while interactive mode shows an error.
            if (!TryFetchContent(sourceUrl2))
            {
                if (isBusy2)
                {
                    SetControlEnabled(Button64, true);
                    logText = JoinThreeStrings(logText, Module.bz<string>(2460064737u), GetNewLine());
                    ClickButton(Button76);
                    return;
                }
                ShowMessageFull(JoinFourStrings(Module.bv<string>(3798232275u), GetNewLine(), GetNewLine(), Module.bw<string>(1280631338u)), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bu<string>(2005394095u));
                SetControlEnabled(Button64, true);
                return;
            }

            // No custom headers are added here, and the progress and completion events go to
            // ReportProgress2 and OnDownloadCompleted27 rather than the Button89 callbacks.
            WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted27));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(ReportProgress2));
                StartStopwatch(stopwatch);
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bu<string>(66167891u), targetFolder));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            // Preparation errors are handled the same way as the failed probe, reusing the same
            // log text.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(Button64, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(2460064737u), GetNewLine());
                ClickButton(Button76);
                return;
            }
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(Button64, true);
        }
    }
}
