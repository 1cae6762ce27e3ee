/*
 * Runs two file downloads with WebClient inside a Windows Forms window and decides what to do once
 * each one ends. DownloadButton_Click prepares a folder under the startup path, probes the source,
 * and starts an asynchronous download into it. OnDownloadProgressChanged11 updates the speed,
 * percent and size labels and records totalBytes. OnDownloadCompleted13 and OnWorkerCompleted
 * compare the saved file's length with totalBytes to choose between carrying on, retrying by
 * clicking a button again, or reporting failure. The isBusy2 flag switches every outcome between
 * message boxes and an unattended mode that appends to logText and clicks the next button.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for the download saved under fileName2, tied to Button94. A cancelled
    /// download ends in one of two cleanup branches, chosen by connectivity. A finished download is
    /// checked against totalBytes before extraction starts; a short file leads to a retry.
    /// </summary>
    private void OnWorkerCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Resetting the stopwatch here lets the next download measure its speed from zero
            // rather than adding to this run's elapsed time.
            ResetStopwatch(stopwatch);
            webClient = null;
            // The two cancelled branches differ only in the message shown, which depends on
            // whether the internet is reachable. Each deletes the partial file and resets the
            // progress widgets. The later !IsCancelled check then skips the size test.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bw<string>(1682463347u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2264303544u), fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1308035213u), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
                SetControlText(speedLabel2, Module.bu<string>(4017749183u));
                SetControlText(percentLabel2, Module.bz<string>(2327165145u));
                SetControlText(messageLabel, "");
                // ResetDisplay runs only in unattended mode. An interactive user keeps the form as
                // it is after the reset labels.
                if (isBusy2)
                {
                    ResetDisplay();
                }
                // Button94 is re-enabled so the user can start the download again by hand.
                SetControlEnabled(Button94, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bz<string>(902655139u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(3311563376u), fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1682278533u), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
                SetControlText(speedLabel2, Module.bv<string>(2976502188u));
                SetControlText(percentLabel2, Module.bx<string>(4014005381u));
                SetControlText(messageLabel, "");
                if (isBusy2)
                {
                    ResetDisplay();
                }
                SetControlEnabled(Button94, true);
            }
            // Success is judged only by comparing the file's length on disk with totalBytes, the
            // last total recorded while downloading.
            if (!IsCancelled(e))
            {
                // Example: if the last report set totalBytes to 5,242,880 and the file is
                // 5,242,880 bytes, extraction starts; a 5,000,000-byte file falls through to the
                // retry branch.
                if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bw<string>(3311563376u), fileName2))) == totalBytes)
                {
                    if (!isBusy2)
                    {
                        SetControlText(statusLabel, Module.bx<string>(2154611232u));
                    }
                    // Extraction runs on a BackgroundWorker so the UI thread keeps handling
                    // events. OnCancelCompleted receives its completion.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractMatchingEntries));
                    AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCancelCompleted));
                    StartWorkerAsync(worker);
                }
                else if (counter17 < 2)
                {
                    // counter17 allows two retries: a mismatch at 0 becomes 1 and retries, at 1
                    // becomes 2 and retries, and at 2 goes to the failure branch. This method does
                    // not reset it.
                    counter17++;
                    if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(459458992u))))
                    {
                        // The folder is removed recursively before the retry so the new download
                        // does not meet leftovers from the short file.
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3950046037u)), true);
                    }
                    SetControlText(messageLabel, Module.bx<string>(3501408942u));
                    // Button94 is enabled just long enough to be clicked from code, which restarts
                    // the download. It is then disabled again while that download runs.
                    SetControlEnabled(Button94, true);
                    ClickButton(Button94);
                    SetControlEnabled(Button94, false);
                }
                else
                {
                    // After the retries are used up, an interactive user sees an error box.
                    // Unattended mode instead logs a line and hands control on by clicking
                    // Button1.
                    if (!isBusy2)
                    {
                        ShowMessageWithOptions(Module.bz<string>(2219978755u), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        SetControlEnabled(Button94, true);
                        SetControlText(messageLabel, "");
                        logText = JoinThreeStrings(logText, Module.bz<string>(3277888244u), GetNewLine());
                        ClickButton(Button1);
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
                    SetControlText(speedLabel2, Module.bw<string>(984818023u));
                    SetControlText(percentLabel2, Module.bu<string>(3292230584u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(Button94, true);
                }
            }
        }
        catch (Exception ex)
        {
            // On any exception the client reference is dropped and Button94 is re-enabled in both
            // modes, so the form never stays locked.
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(Button94, true);
                logText = JoinThreeStrings(logText, Module.bu<string>(4239366807u), GetNewLine());
                ClickButton(Button1);
            }
            SetControlEnabled(Button94, true);
        }
    }

    /// <summary>
    /// Starts the first download into a folder under the startup path. It reuses, replaces or
    /// re-fetches the existing file according to CheckRemoteFile and, when interactive, the user's
    /// choice. Each early return re-enables Button1.
    /// </summary>
    private void DownloadButton_Click(object sender, EventArgs e)
    {
        try
        {
            // Refuses to start while a download is in progress, so two clients never write the
            // same file.
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bu<string>(501692383u), Module.bw<string>(371184013u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Button1 stays disabled until a branch below returns, the completion handler runs, or
            // an exception is caught.
            SetControlEnabled(Button1, false);
            LoadConfig(Module.bu<string>(3334662913u));
            // The folder exists but the expected file does not, so it is emptied by deleting and
            // recreating it before downloading.
            if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(1025572055u))))
            {
                if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(4230995061u), targetFolder)))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(1430319071u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(1430319071u)));
                }
                else if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(2238325661u), targetFolder), sourceUrl2))
                {
                    if (isBusy2)
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(1025572055u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1106455394u)));
                    }
                    else
                    {
                        // Yes deletes and re-downloads, No runs the installer already on disk, and
                        // Cancel or closing the box leaves everything unchanged.
                        DialogResult result = ShowMessageWithOptions(JoinFourStrings(Module.bx<string>(2471496623u), GetNewLine(), GetNewLine(), Module.bx<string>(612102474u)), Module.bz<string>(525364812u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.No)
                        {
                            SetControlEnabled(Button1, true);
                            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(1430319071u)), targetFolder);
                            return;
                        }
                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(Button1, true);
                            return;
                        }
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1776114538u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(310963203u)));
                    }
                }
                else
                {
                    // CheckRemoteFile returned false, so the file already present is used.
                    // Unattended mode moves on through startButton5; otherwise the installer is
                    // launched.
                    SetControlEnabled(Button1, true);
                    if (isBusy2)
                    {
                        ClickButton(startButton5);
                    }
                    else
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(1106455394u)), targetFolder);
                    }
                    return;
                }
            }
            else
            {
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(1025572055u)));
            }
            // A failed probe of sourceUrl2 ends the attempt before any client is created, with a
            // message box or a log line depending on isBusy2.
            if (!TryFetchContent(sourceUrl2))
            {
                if (!isBusy2)
                {
                    ShowMessageFull(JoinFourStrings(Module.bv<string>(3798232275u), GetNewLine(), GetNewLine(), Module.bw<string>(1280631338u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bv<string>(3553953007u));
                    SetControlEnabled(Button1, true);
                }
                else
                {
                    SetControlEnabled(Button1, true);
                    logText = JoinThreeStrings(logText, Module.bx<string>(1621882923u), GetNewLine());
                    ClickButton(startButton5);
                }
                return;
            }
            WebClient client;
            // The client is stored in webClient as well, and the completion and exception paths
            // set that field back to null.
            webClient = client = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted13));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged11));
                // The stopwatch starts just before the transfer, so the progress handler's speed
                // covers only this download.
                StartStopwatch(stopwatch);
                // The download is asynchronous, so this call returns at once. Its result arrives
                // later in OnDownloadCompleted13, which checks the same path built from the
                // startup path, a string and targetFolder.
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bv<string>(4230995061u), targetFolder));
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
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(Button1, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(1756910487u), GetNewLine());
                ClickButton(startButton5);
            }
            SetControlEnabled(Button1, true);
        }
    }

    /// <summary>
    /// Speed is kilobytes per elapsed second. For example, 2,097,152 bytes after 4 s gives 2048 / 4
    /// = 512. Before any time has elapsed, the double division yields NaN or infinity.
    /// </summary>
    private void OnDownloadProgressChanged11(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bv<string>(791726323u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bz<string>(3892086439u);
        // Sizes are shown in megabytes, so 5,242,880 bytes appears as 5.
        bytesLabel2.Text = string.Format(Module.bw<string>(1953428011u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bz<string>(2016324614u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bv<string>(354771150u)));
        // The latest total is kept for the completion handlers, which compare it with the saved
        // file's length.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the first download. It clears the client, resets the progress
    /// display, and then launches the installer, retries, or reports failure.
    /// </summary>
    private void OnDownloadCompleted13(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            // Button1 is re-enabled first so every later branch, apart from the retry, leaves it
            // usable.
            SetControlEnabled(Button1, true);
            // As in OnWorkerCompleted, a cancel removes the partial file, and the message depends
            // on whether the internet is reachable.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bw<string>(1682463347u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(2238325661u), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(2238325661u), targetFolder));
                }
                if (isBusy2)
                {
                    ResetDisplay();
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bu<string>(175133834u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4124457368u), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4124457368u), targetFolder));
                }
                if (isBusy2)
                {
                    ResetDisplay();
                }
            }
            // These label resets run for every outcome that does not throw, whether cancelled or
            // finished.
            SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
            SetControlText(speedLabel2, Module.bu<string>(4017749183u));
            SetControlText(percentLabel2, Module.bv<string>(735065229u));
            SetControlText(messageLabel, "");
            if (!IsCancelled(e))
            {
                // A full-length file lets the process continue: the next step through startButton5
                // in unattended mode, or the installer otherwise.
                if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4124457368u), targetFolder))) == totalBytes)
                {
                    SetControlEnabled(Button1, true);
                    if (isBusy2)
                    {
                        ClickButton(startButton5);
                    }
                    else
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(1106455394u)), targetFolder);
                    }
                }
                else if (counter18 >= 2)
                {
                    if (!isBusy2)
                    {
                        // Reached on the third short file: counter18 went 0 to 1 and 1 to 2 on the
                        // two retries. It is reset to 0 below so a later attempt gets two retries
                        // again.
                        ShowMessageWithOptions(Module.bw<string>(1430194018u), Module.bx<string>(473983210u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        SetControlEnabled(Button1, true);
                        SetControlText(messageLabel, "");
                        logText = JoinThreeStrings(logText, Module.bw<string>(2847492046u), GetNewLine());
                        ClickButton(startButton5);
                    }
                    counter18 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
                    SetControlText(speedLabel2, Module.bv<string>(2976502188u));
                    SetControlText(percentLabel2, Module.bz<string>(2327165145u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(Button1, true);
                }
                else
                {
                    // Counts this retry before the folder is deleted and the download is
                    // restarted.
                    counter18++;
                    if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(1025572055u))))
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1106455394u)), true);
                    }
                    SetControlText(messageLabel, Module.bx<string>(1337616040u));
                    SetControlEnabled(Button1, true);
                    // Clicking Button1 runs the download flow again. Button1 is then disabled
                    // until that attempt finishes.
                    ClickButton(Button1);
                    SetControlEnabled(Button1, false);
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions share the failure log text of the retry-exhausted branch, and Button1 is
            // re-enabled in both modes.
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(Button1, true);
                logText = JoinThreeStrings(logText, Module.bw<string>(2847492046u), GetNewLine());
                ClickButton(startButton5);
            }
            SetControlEnabled(Button1, true);
        }
    }

    /// <summary>
    /// Chooses the download routine by system bitness: StartDownload3 on a 64-bit system,
    /// StartDownload2 otherwise.
    /// </summary>
    private void RefreshState(object sender, EventArgs e)
    {
        if (Is64BitSystem())
        {
            StartDownload3();
        }
        else
        {
            StartDownload2();
        }
    }
}
