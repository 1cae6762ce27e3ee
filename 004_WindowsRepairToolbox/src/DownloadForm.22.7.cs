/*
 * Runs the form's download-and-install flow on WebClient: StartUpdate prepares a folder under the
 * startup path, starts an asynchronous download and attaches OnDownloadProgress4 and
 * OnInstallCompleted to it, and CheckForUpdates picks one of two download routines by OS bitness.
 * The webClient field acts as the shared busy marker: the start methods stop early while
 * HasWebClient returns true, and the completion handlers clear it near their start. Completion
 * handlers compare the saved file's length with totalBytes, which the progress handler keeps
 * current, and retry by clicking a button at most twice, counting in EndPage or LastPage. When
 * isBusy is set, failures go into logText and control passes to another button's click instead of
 * a message box.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Handles the end of a download whose file is named by targetPath under the startup path. It
    /// clears the shared state, cleans up after a cancel, and then on a finished transfer either
    /// retries, reports the failure or moves on to the next step.
    /// </summary>
    private void DownloadCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Cleared before anything else so HasWebClient stops seeing a running download, even
            // if a later step throws.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(CloseButton2, true);
            // A cancelled transfer is split on connectivity only to choose the message shown; both
            // branches delete the partial file and, in isBusy mode, call ResetRecordingState.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bv<string>(1441282047u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3285697092u), targetPath)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(694090187u), targetPath));
                }
                if (isBusy)
                {
                    ResetRecordingState();
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bw<string>(3444269899u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(498745663u), targetPath)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(498745663u), targetPath));
                }
                if (isBusy)
                {
                    ResetRecordingState();
                }
            }
            // The labels are reset for every outcome, cancels included, before the size check
            // below.
            SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
            SetControlText(speedLabel2, Module.bs<string>(3939600832u));
            SetControlText(percentLabel2, Module.bu<string>(2562652918u));
            SetControlText(messageLabel, String.Empty);
            if (!IsCancelled(e))
            {
                // A finished transfer counts as complete only when the file on disk is exactly
                // totalBytes long, the last TotalBytesToReceive seen by the progress handler; when
                // the server sends no length WebClient reports -1, which no file length matches.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(498745663u), targetPath))) != totalBytes)
                {
                    // EndPage counts retries: a first mismatch moves it from 0 to 1 and retries, a
                    // second moves it from 1 to 2 and retries, and a third finds 2, takes the else
                    // branch and resets it to 0, so at most two retries follow the first attempt.
                    if (EndPage < 2)
                    {
                        EndPage++;
                        // A folder under the startup path is deleted recursively before the retry,
                        // so the next attempt starts without the earlier files.
                        if (DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(2284779649u))))
                        {
                            DeleteDirectory(ConcatText(GetStartupPath(), Module.bv<string>(3569590705u)), true);
                        }
                        SetControlText(messageLabel, Module.bv<string>(402489650u));
                        // CloseButton2 is enabled only for the programmatic click that re-runs its
                        // handler, then disabled so the user cannot start a parallel attempt.
                        SetControlEnabled(CloseButton2, true);
                        ClickButton(CloseButton2);
                        SetControlEnabled(CloseButton2, false);
                    }
                    else
                    {
                        // In isBusy mode the failure is appended to logText and FilterUpButton is
                        // clicked to continue the sequence, so nothing blocks on a message box.
                        if (isBusy)
                        {
                            SetControlEnabled(CloseButton2, true);
                            logText = ConcatThreeStrings(logText, Module.bw<string>(2344691840u), GetNewLine());
                            ClickButton(FilterUpButton);
                        }
                        else
                        {
                            ShowMessageWithDefaultButton(Module.bw<string>(416954091u), Module.bs<string>(1441603817u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        // Resetting the counter gives a later, separate download its two retries
                        // again.
                        EndPage = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlEnabled(CloseButton2, true);
                        SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                        SetControlText(speedLabel2, Module.bw<string>(933747176u));
                        SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                        SetControlText(messageLabel, String.Empty);
                    }
                }
                else
                {
                    // Sizes match: in isBusy mode the sequence continues with FilterUpButton;
                    // otherwise LaunchProcess starts a program under the startup path, given
                    // targetPath.
                    SetControlEnabled(CloseButton2, true);
                    if (isBusy)
                    {
                        ClickButton(FilterUpButton);
                    }
                    else
                    {
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(1129573162u)), targetPath);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The field is cleared here too, so an exception does not leave the form looking busy.
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(CloseButton2, true);
                logText = ConcatThreeStrings(logText, Module.bw<string>(2344691840u), GetNewLine());
                ClickButton(FilterUpButton);
            }
            SetControlEnabled(CloseButton2, true);
        }
    }

    /// <summary>
    /// Opens whatever sourceUrl holds once LoadConfigXml has run; any exception is shown as a
    /// message box.
    /// </summary>
    private void ViewChangelog(object sender, EventArgs e)
    {
        try
        {
            LoadConfigXml(Module.bu<string>(1369454200u));
            StartProcessByName(sourceUrl);
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void StartUpdate(object sender, EventArgs e)
    {
        try
        {
            // Only one download may run at a time; webClient is set further down and cleared by
            // the completion handlers.
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bv<string>(2417737408u), Module.bv<string>(1435629002u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Disabled before any work so a second click cannot start another run; each early
            // return below re-enables it.
            SetControlEnabled(FilterUpButton, false);
            LoadConfigXml(Module.bt<string>(2473114659u));
            // A missing working folder is created; an existing folder without both expected files
            // falls through to a fresh download. When both files exist the user chooses: No
            // launches an existing program picked by OS bitness, Yes wipes and recreates the
            // folder before downloading, Cancel stops.
            if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bw<string>(646529124u))))
            {
                CreateDirectory(ConcatText(GetStartupPath(), Module.bs<string>(799342876u)));
            }
            else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1589986703u), targetPath)) &&
                     FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3469929491u), targetPath)))
            {
                DialogResult result
                    = ShowMessageWithDefaultButton(Module.bw<string>(1056750384u), Module.bv<string>(459173641u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    if (Is64BitOperatingSystem())
                    {
                        SetControlEnabled(FilterUpButton, true);
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bw<string>(511584818u)), targetPath);
                    }
                    else
                    {
                        SetControlEnabled(FilterUpButton, true);
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(1651012534u)), targetPath);
                    }
                    return;
                }
                else if (result == DialogResult.Yes)
                {
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(799342876u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(4263331127u)));
                }
                else
                {
                    SetControlEnabled(FilterUpButton, true);
                    return;
                }
            }
            // A false result from DownloadFile(sourceUrl) ends the run before any WebClient is
            // created, with a message box or, in isBusy mode, a log line and a click on
            // startButton8.
            if (!DownloadFile(sourceUrl))
            {
                if (!isBusy)
                {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bt<string>(2332635262u), GetNewLine(), GetNewLine(), Module.bt<string>(1347240091u)), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bv<string>(548247485u));
                    SetControlEnabled(FilterUpButton, true);
                }
                else
                {
                    SetControlEnabled(FilterUpButton, true);
                    logText = ConcatThreeStrings(logText, Module.bs<string>(2411901722u), GetNewLine());
                    ClickButton(startButton8);
                }
                return;
            }
            // The new client is stored in webClient so HasWebClient reports a download in
            // progress; both handlers are attached before DownloadFileAsync so no event is missed,
            // and the stopwatch starts here for the speed figure.
            WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, OnInstallCompleted);
                AddDownloadProgressHandler(webClient, OnDownloadProgress4);
                StartStopwatch(stopwatch);
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2532357052u), fileName));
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
                SetControlEnabled(FilterUpButton, true);
                logText = ConcatThreeStrings(logText, Module.bt<string>(3698326097u), GetNewLine());
                ClickButton(startButton8);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(FilterUpButton, true);
        }
    }

    /// <summary>
    /// Runs on every progress event. Speed is kilobytes per second since the stopwatch started:
    /// 2,097,152 bytes after 4 s gives 2048 / 4 = 512; at zero elapsed seconds the double division
    /// yields infinity rather than throwing.
    /// </summary>
    private void OnDownloadProgress4(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text =
            String.Format(Module.bu<string>(3213417402u),
                          (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2474567553u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(4010623490u);
        // Sizes are shown in megabytes: 5,242,880 bytes gives 5,242,880 / 1024 / 1024 = 5.
        bytesLabel2.Text = String.Format(Module.bu<string>(1158725049u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bv<string>(4236196385u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bs<string>(4049677594u)));
        // totalBytes is overwritten on each event, so the completion handler compares against the
        // last reported total.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler attached in StartUpdate; it mirrors DownloadCompleted2 but works on
    /// fileName, uses LastPage as its retry counter, and on success hands extraction to a
    /// background worker.
    /// </summary>
    private void OnInstallCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            // Both cancel branches delete the partial file, reset the progress bar and labels, and
            // re-enable FilterUpButton; connectivity only changes the message.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bw<string>(1770887436u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(4006864210u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(2173026183u), fileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                SetControlText(messageLabel, String.Empty);
                if (isBusy)
                {
                    ResetRecordingState();
                }
                SetControlEnabled(FilterUpButton, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bs<string>(350484343u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(4006864210u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(4006864210u), fileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(speedLabel2, Module.bu<string>(3038667837u));
                SetControlText(percentLabel2, Module.bu<string>(2562652918u));
                SetControlText(messageLabel, String.Empty);
                if (isBusy)
                {
                    ResetRecordingState();
                }
                SetControlEnabled(FilterUpButton, true);
            }
            if (!IsCancelled(e))
            {
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3504879404u), fileName))) != totalBytes)
                {
                    // Same rule as EndPage: retries happen at 0 and 1, and a third mismatch resets
                    // LastPage to 0 and reports the failure.
                    if (LastPage < 2)
                    {
                        LastPage++;
                        if (DirectoryExists(ConcatText(GetStartupPath(), Module.bv<string>(4206402743u))))
                        {
                            DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(4263331127u)), true);
                        }
                        SetControlText(messageLabel, Module.bu<string>(4282159677u));
                        SetControlEnabled(FilterUpButton, true);
                        // Clicking FilterUpButton re-runs its handler for a fresh attempt; it is
                        // disabled right after so the user cannot click it while the retry runs.
                        ClickButton(FilterUpButton);
                        SetControlEnabled(FilterUpButton, false);
                    }
                    else
                    {
                        // In isBusy mode the failure goes to logText and startButton8 is clicked
                        // instead of showing a message box.
                        if (isBusy)
                        {
                            SetControlEnabled(FilterUpButton, true);
                            logText = ConcatThreeStrings(logText, Module.bs<string>(2411901722u), GetNewLine());
                            ClickButton(startButton8);
                        }
                        else
                        {
                            ShowMessageWithDefaultButton(Module.bv<string>(1673363974u), Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        LastPage = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                        SetControlText(speedLabel2, Module.bv<string>(4096091595u));
                        SetControlText(percentLabel2, Module.bw<string>(4170348049u));
                        SetControlText(messageLabel, String.Empty);
                        SetControlEnabled(FilterUpButton, true);
                    }
                }
                else
                {
                    // Extraction runs on a BackgroundWorker so the UI thread stays free;
                    // OnFirstExtractCompleted runs when ExtractFirstArchive finishes.
                    SetControlText(statusLabel, Module.bt<string>(789996197u));
                    BackgroundWorker worker
                        = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, ExtractFirstArchive);
                    AddRunWorkerCompletedHandler(worker, OnFirstExtractCompleted);
                    RunWorkerAsync(worker);
                }
            }
        }
        catch (Exception ex)
        {
            // Clearing webClient in the catch lets a new download start even after this handler
            // throws.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(FilterUpButton, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(2411901722u), GetNewLine());
                ClickButton(startButton8);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(FilterUpButton, true);
        }
    }

    /// <summary>
    /// Uses the same one-download guard as StartUpdate; the choice between the two download
    /// routines depends only on Is64BitOperatingSystem.
    /// </summary>
    private void CheckForUpdates(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bu<string>(3353217054u), Module.bt<string>(4287903332u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            else if (Is64BitOperatingSystem())
            {
                DownloadToSelectedFolder();
            }
            else
            {
                DownloadWithPrompt();
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }
}
