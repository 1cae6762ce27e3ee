/*
 * Downloads a file from sourceUrl2 into a folder under the startup path with WebClient, shows live
 * progress on the form, and then either launches the installer or hands off to the next step.
 * StartDownload8 and RetryDownload follow the same sequence: refuse to start while a download is
 * running, reuse a local copy when it is still current, check that the source can be reached, then
 * start an asynchronous download whose progress and completion events go to paired handlers. Those
 * handlers share the stopwatch, totalBytes, counter53, webClient and logText fields. When isBusy2
 * is set, the code shows no dialogs, appends notes to logText and clicks another button to move
 * on.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void StartDownload8(object sender, EventArgs e)
    {
        try
        {
            // Only one transfer may run at a time, so a second click while one is in flight just
            // warns the user and changes nothing.
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bu<string>(501692383u), Module.bw<string>(371184013u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // In interactive mode (isBusy2 false) the user must confirm with OK, and Cancel or
            // closing the dialog aborts before any state changes. In isBusy2 mode the confirmation
            // is skipped entirely.
            if (!isBusy2 && ShowMessageWithOptions(JoinFourStrings(Module.bu<string>(2872078781u), GetNewLine(), GetNewLine(), Module.bu<string>(3431941905u)), Module.bz<string>(365625379u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) != DialogResult.OK)
            {
                return;
            }

            // Button105 stays disabled from here on, and every exit path below re-enables it, so
            // the button is never left dead after an early return.
            SetControlEnabled(Button105, false);
            LoadConfig(Module.bw<string>(1265718822u));

            // An existing local file is only reused when CheckRemoteFile returns false for it
            // against sourceUrl2. In that case the existing file is launched, or in isBusy2 mode
            // the code clicks Button92 to continue without downloading.
            if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder)))
            {
                if (!CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder), sourceUrl2))
                {
                    SetControlEnabled(Button105, true);
                    if (!isBusy2)
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(1460903660u)), targetFolder);
                        return;
                    }
                    ClickButton(Button92);
                    return;
                }

                // In isBusy2 mode a stale local file is deleted without asking. Otherwise the user
                // chooses: No launches the existing copy, Cancel or closing the dialog aborts, and
                // only Yes deletes the copy and goes on to download.
                if (isBusy2)
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder));
                }
                else
                {

                DialogResult dialogResult = ShowMessageWithOptions(JoinFourStrings("Internet connection detected", GetNewLine(), GetNewLine(), "Do you want to redownload this file so you're using the latest version?"), Module.bz<string>(525364812u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dialogResult == DialogResult.No)
                {
                    SetControlEnabled(Button105, true);
                    LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(4215092772u)), targetFolder);
                    return;
                }
                if (dialogResult != DialogResult.Yes)
                {
                    SetControlEnabled(Button105, true);
                    return;
                }
                DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder));
                }
            }

            // TryFetchContent acts as a reachability check on sourceUrl2 before any folder is
            // created or a client is set up. On failure, isBusy2 mode logs a note and clicks
            // Button92 to move on, while interactive mode shows an error dialog.
            if (!TryFetchContent(sourceUrl2))
            {
                if (isBusy2)
                {
                    SetControlEnabled(Button105, true);
                    logText = JoinThreeStrings(logText, Module.bv<string>(692859505u), GetNewLine());
                    ClickButton(Button92);
                    return;
                }
                ShowMessageFull(JoinFourStrings(Module.bv<string>(3798232275u), GetNewLine(), GetNewLine(), Module.bu<string>(3869648546u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bu<string>(4121623445u));
                SetControlEnabled(Button105, true);
                return;
            }

            if (!DirectoryExists(tempFilePath))
            {
                EnsureDirectory(tempFilePath);
            }

            // The same client instance goes into the webClient field and the local client, so
            // later handlers and checks see the active download through the field.
            WebClient client = webClient = CreateWebClient();
            try
            {
                // Both handlers are attached before StartDownloadFile is called so that no
                // progress or completion event can be raised before a handler exists. Completion
                // is then handled in HandleDownloadCompleted3, not here.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadCompleted3));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(ReportProgress3));
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder));
                StartStopwatch(stopwatch);
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception problem)
        {
            // Any exception clears webClient so the form does not treat a failed start as a
            // download still in progress, then reports the error the same way as the other failure
            // paths.
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(problem));
                SetControlEnabled(Button105, true);
            }
            else
            {
                logText = JoinThreeStrings(logText, Module.bz<string>(3236082669u), GetNewLine());
                SetControlEnabled(Button105, true);
                ClickButton(Button92);
            }
        }
    }

    /// <summary>
    /// Runs on each progress event. It updates the speed, percent and size labels and stores
    /// TotalBytesToReceive in totalBytes, which the completion handler later uses to verify the
    /// file length.
    /// </summary>
    private void ReportProgress3(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is the value from GetBytesReceived(e) divided by 1024 and by the elapsed stopwatch
        // seconds. For example, 2,048,000 with 2 seconds elapsed gives 2048000 / 1024 / 2 =
        // 1000.00.
        speedLabel.Text = string.Format("{0} MB/s", (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString("0.00"));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + "%";
        // Sizes are divided by 1024 twice. For example, 5,242,880 bytes shows as 5.00.
        bytesLabel.Text = string.Format("{0} MB / {1} MB",
            (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// The completion handler first clears webClient, stops the stopwatch and resets the display,
    /// and only then decides between cancelled, success, retry and final failure.
    /// </summary>
    private void HandleDownloadCompleted3(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(Button105, true);

            // A cancellation while the internet is still available removes the partial file so a
            // later attempt starts clean. In isBusy2 mode it also resets the display.
            if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bw<string>(346335362u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder));
                }
                if (isBusy2)
                {
                    ResetDisplay();
                }
            }

            SetControlText(bytesLabel, "EXE - 0.0 MB / 0.0 MB");
            SetControlText(speedLabel, "0.0 MB/s");
            SetControlText(percentLabel, "0.0%");
            if (isBusy2)
            {
                SetControlText(statusGroup, Module.bv<string>(4146872061u));
            }
            else
            {
                SetControlText(statusGroup, Module.bu<string>(2382046906u));
            }

            // A cancelled download stops here, after the labels are reset, so it is never counted
            // as a success or a retry.
            if (IsCancelled(e))
            {
                return;
            }

            // When totalBytes is negative the expected size is unknown, so success means only that
            // e.Error is null. Otherwise the file on disk must match exactly: an expected
            // 10,485,760 bytes against a file of 10,485,760 succeeds, but a file of 9,000,000
            // falls through to the retry logic.
            if (totalBytes < 0 ? e.Error == null : GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder))) == totalBytes)
            {
                if (isBusy2)
                {
                    ClickButton(Button92);
                }
                else
                {
                    LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(227718009u)), targetFolder);
                }
                SetControlText(statusGroup, Module.bv<string>(499459183u));
                return;
            }

            // counter53 allows two automatic retries. A failed attempt raises it from 0 to 1, then
            // from 1 to 2, and the third failure reaches the final-failure branch below.
            if (counter53 < 2)
            {
                counter53++;
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1529621858u), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder));
                }
                SetControlText(statusGroup, Module.bu<string>(2598912129u));
                SetControlEnabled(Button105, true);
                // ClickButton needs Button105 enabled for the simulated click, so the code enables
                // it, clicks it, then disables it again while the retry runs.
                ClickButton(Button105);
                SetControlEnabled(Button105, false);
                return;
            }

            if (isBusy2)
            {
                SetControlEnabled(Button105, true);
                SetControlText(statusGroup, Module.bu<string>(2177644840u));
            }
            else
            {
                ShowMessageWithOptions(Module.bw<string>(1430194018u), Module.bv<string>(3632729828u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                // Only the interactive branch resets counter53 to 0. In isBusy2 mode the counter
                // keeps its value after a final failure.
                counter53 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(Button105, true);
                SetControlText(bytesLabel, "EXE - 0.0 MB / 0.0 MB");
                SetControlText(speedLabel, "0.0 MB/s");
                SetControlText(percentLabel, "0.0%");
            }

            if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder)))
            {
                DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder));
            }

            // On final failure, isBusy2 mode logs the failure and clicks Button92 to continue the
            // sequence. Interactive mode tells the user and updates the status group instead.
            if (isBusy2)
            {
                logText = JoinThreeStrings(logText, Module.bw<string>(4283720796u), GetNewLine());
                ClickButton(Button92);
            }
            else
            {
                ShowMessage(Module.bu<string>(1791826507u));
                SetControlText(statusGroup, Module.bz<string>(3497605929u));
            }
        }
        catch (Exception problem)
        {
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(problem));
                SetControlEnabled(Button105, true);
            }
            else
            {
                logText = JoinThreeStrings(logText, Module.bw<string>(4283720796u), GetNewLine());
                ClickButton(Button92);
                SetControlEnabled(Button105, true);
            }
        }
    }

    /// <summary>
    /// Mirrors StartDownload8 but uses Button92 as its own button and Button74 as the next step in
    /// isBusy2 mode. Its events go to OnDownloadCompleted41 and ShowDownloadProgress. It does not
    /// ask for the initial OK confirmation.
    /// </summary>
    private void RetryDownload(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bx<string>(692629954u), Module.bx<string>(1268808952u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(Button92, false);
            LoadConfig(Module.bv<string>(727116424u));

            if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder)))
            {
                // A local copy is reused only when RemoteFileChanged returns false. In that case
                // it is launched, or in isBusy2 mode Button74 is clicked to continue.
                if (!RemoteFileChanged(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1529621858u), targetFolder), sourceUrl2))
                {
                    SetControlEnabled(Button92, true);
                    if (!isBusy2)
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(1460903660u)), targetFolder);
                        return;
                    }
                    ClickButton(Button74);
                    return;
                }

                if (isBusy2)
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder));
                }
                else
                {

                // The same Yes/No/Cancel rule applies here: No launches the existing copy, Cancel
                // or closing the dialog aborts, and Yes deletes the copy and downloads a fresh
                // one.
                DialogResult dialogResult = ShowMessageWithOptions(JoinFourStrings("Internet connection detected", GetNewLine(), GetNewLine(), Module.bu<string>(4250326375u)), Module.bu<string>(3833811487u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dialogResult == DialogResult.No)
                {
                    SetControlEnabled(Button92, true);
                    LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(2682989365u)), targetFolder);
                    return;
                }
                if (dialogResult != DialogResult.Yes)
                {
                    SetControlEnabled(Button92, true);
                    return;
                }
                DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder));
                }
            }

            if (!TryFetchContent(sourceUrl2))
            {
                if (isBusy2)
                {
                    logText = JoinThreeStrings(logText, Module.bw<string>(2847962820u), GetNewLine());
                    ClickButton(Button74);
                    SetControlEnabled(Button92, true);
                    return;
                }
                ShowMessageFull(JoinFourStrings(Module.bw<string>(906724638u), GetNewLine(), GetNewLine(), Module.bu<string>(3869648546u)), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(3215480817u));
                SetControlEnabled(Button92, true);
                return;
            }

            if (!DirectoryExists(tempFilePath))
            {
                EnsureDirectory(tempFilePath);
            }

            WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted41));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(ShowDownloadProgress));
                // Here the stopwatch starts before the download begins, so the first progress
                // event already measures elapsed time from the start of the request.
                StartStopwatch(stopwatch);
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception resultException)
        {
            // On an exception the shared client reference is cleared and Button92 is re-enabled.
            // In isBusy2 mode the failure is logged and Button74 is clicked so the sequence
            // carries on.
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(resultException));
                SetControlEnabled(Button92, true);
            }
            else
            {
                logText = JoinThreeStrings(logText, Module.bz<string>(1147017045u), GetNewLine());
                SetControlEnabled(Button92, true);
                ClickButton(Button74);
            }
        }
    }

    /// <summary>
    /// Same display logic as ReportProgress3, including storing totalBytes for the size check at
    /// completion.
    /// </summary>
    private void ShowDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format("{0} MB/s", (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString("0.00"));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + "%";
        bytesLabel.Text = string.Format("{0} MB / {1} MB",
            (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        totalBytes = e.TotalBytesToReceive;
    }
}
