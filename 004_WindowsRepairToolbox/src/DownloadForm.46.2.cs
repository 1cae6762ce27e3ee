/*
 * Downloads a file into a folder under the application's startup path, shows live progress, and
 * then either hands the file to a background extraction worker or retries, cleans up and resets
 * the form. The start-button handler checks for a running download, loads settings, picks a
 * configuration by operating-system bitness and brings the target folder into the right state. If
 * a local copy is present and the remote file is not newer, it launches that copy instead of
 * downloading. Otherwise it starts an asynchronous WebClient download. The progress handler stores
 * totalBytes, and the completion handler compares it with the length of the saved file to decide
 * whether the download succeeded. The stopwatch, webClient and retryCount53 fields carry state
 * across the three handlers.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

using THWJciHAWyDgBdmTHDHSEdSTthXDb;

public partial class DownloadForm : Form
{
    private void OnDownloadCompleted44(object sender, AsyncCompletedEventArgs e)
    {
        // Any exception in this handler clears webClient, shows the exception message and
        // re-enables ActionButton35, so the form is not left locked.
        try
        {
            // The stopwatch is reset here so the next download's speed figures start from zero.
            // Clearing webClient lets the HasWebClient guard in the start handler allow a new
            // download.
            ResetStopwatch(stopwatch);
            webClient = null;

            // The non-cancelled branch checks the result by size only. It compares the saved
            // file's length with the last TotalBytesToReceive reported by the progress handler.
            if (!IsDownloadCancelled(e))
            {
                // Example: if the last progress event reported 5,242,880 bytes and the file on
                // disk is also 5,242,880 bytes, extraction starts. A file of 5,000,000 bytes falls
                // through to the retry logic below.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4210474986u), fileName2))) == totalBytes)
                {
                    SetControlText(statusGroup, Module.bp<string>(270873052u));
                    // Extraction runs on a BackgroundWorker, with ExtractZipEntries as the work
                    // and OnExtractCompleted3 as the follow-up. The return skips the retry and
                    // error handling.
                    BackgroundWorker worker = CreateWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractZipEntries));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractCompleted3));
                    RunWorkerAsync(worker);
                    return;
                }

                // Up to two automatic retries follow the first attempt. retryCount53 goes 0→1→2,
                // and a third size mismatch reaches the else branch, which shows an error and
                // resets the counter to 0 for the next manual start.
                if (retryCount53 < 2)
                {
                    retryCount53++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(3494303466u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2789479102u)), true);
                    }
                    // Labels, progress bar and status text are cleared before the repeated attempt
                    // so it does not show stale figures.
                    SetControlText(speedLabel, Module.bp<string>(3926238014u));
                    SetControlText(percentLabel, Module.br<string>(4018017296u));
                    SetControlText(statusGroup, Module.bo<string>(1333470407u));
                    SetProgressValue(progressBar, 0);
                    SetControlText(bytesLabel, Module.bq<string>(4008373805u));
                    SetControlText(statusGroup, Module.bp<string>(4274873454u));
                    // ActionButton35 is enabled only around the programmatic click that starts the
                    // repeated attempt, then disabled again while that attempt runs.
                    SetControlEnabled(ActionButton35, true);
                    ClickButton(ActionButton35);
                    SetControlEnabled(ActionButton35, false);
                }
                else
                {
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(3494303466u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2902889455u)), true);
                    }
                    // After the last retry fails, the user gets a message with a hand icon and the
                    // button is enabled again for a manual start.
                    ShowMessageBox(Module.br<string>(1916564329u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    retryCount53 = 0;
                    SetControlEnabled(ActionButton35, true);
                }
            }
            else
            {
                // A cancelled or failed transfer ends in one of two messages, chosen by whether an
                // internet connection is available. Both branches delete the partial file and
                // reset the progress display.
                if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.br<string>(2947088310u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4210474986u), fileName2)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1544098590u), fileName2));
                    }
                    SetProgressValue(progressBar, 0);
                    SetControlText(bytesLabel, Module.bo<string>(2494356615u));
                    SetControlText(speedLabel, Module.bq<string>(2276774881u));
                    SetControlText(percentLabel, Module.bq<string>(1855218488u));
                    SetControlText(statusGroup, Module.br<string>(738221537u));
                    SetControlEnabled(ActionButton35, true);
                }
                else
                {
                    ShowMessageBox(Module.bp<string>(402643147u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2598208252u), fileName2)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1544098590u), fileName2));
                    }
                    SetProgressValue(progressBar, 0);
                    SetControlText(bytesLabel, Module.bo<string>(2494356615u));
                    SetControlText(speedLabel, Module.bo<string>(2517493795u));
                    SetControlText(percentLabel, Module.bn<string>(2462748266u));
                    SetControlText(statusGroup, Module.bn<string>(2625631269u));
                    // Re-enabling the button is the last step of both branches, so the user can
                    // start again after the reset.
                    SetControlEnabled(ActionButton35, true);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(ActionButton35, true);
        }
    }

    private void OnStartButtonClick7(object sender, EventArgs e)
    {
        // These hold the Yes/No/Cancel answers from the update prompts in the two bitness
        // branches.
        DialogResult answer = default, answer2 = default;

        try
        {
            // A non-null webClient means a download is still running, so a second start is refused
            // with a warning.
            if (HasWebClient())
            {
                ShowMessageBox(Module.bn<string>(2725134902u), Module.bo<string>(233827514u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PrepareDownload();
            // When both flags are set, this click only resets the UI and clears needsCleanup. If
            // ResetUi throws, the message is shown and the normal start path continues.
            if (isBusy && needsCleanup)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadServerSetting(Module.bo<string>(2805321784u));

            // In the busy state, a matching installDirectory2 value sends control straight to the
            // cancel button instead of downloading.
            if (isBusy && StringEquals(installDirectory2, Module.bq<string>(1759139139u)))
            {
                ClickButton(cancelButton8);
                return;
            }

            // The start button stays disabled for the rest of this path. Every early return below
            // re-enables it.
            SetControlEnabled(startButton9, false);

            // The two branches differ in the configuration key given to LoadConfigFields. After
            // that, the same checks on the target folder decide whether to download: folder
            // missing, file missing, file current, update while busy or paused, or ask the user.
            if (Is64BitOperatingSystem())
            {
                LoadConfigFields(Module.bp<string>(4134430314u));

                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2394625487u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2394625487u)));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1048940598u), fileName)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2394625487u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(4065316511u)));
                }
                else if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2960098521u), fileName), downloadUrl))
                {
                    if (!isBusy)
                    {
                        SetControlEnabled(startButton9, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(2394625487u)), fileName);
                        return;
                    }
                    SetControlEnabled(startButton9, true);
                    ClickButton(cancelButton8);
                    return;
                }
                else if (isBusy || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(4065316511u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1142290288u)));
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1142290288u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1142290288u)));
                }
                else
                {
                    // In the prompt, No launches the existing copy, Yes recreates the folder and
                    // downloads, and Cancel or closing the box returns with the button re-enabled.
                    answer = ShowMessageBox(ConcatFourStrings(Module.bp<string>(872968068u), GetNewLine(), GetNewLine(), Module.bn<string>(4279413668u)), Module.bn<string>(2406666908u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(startButton9, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(4065316511u)), fileName);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton9, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1741642411u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2394625487u)));
                }
            }
            else
            {
                LoadConfigFields(Module.bn<string>(1605444683u));

                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2394625487u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3446248285u)));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2960098521u), fileName)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(4065316511u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(4065316511u)));
                }
                else if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2960098521u), fileName), downloadUrl))
                {
                    if (isBusy)
                    {
                        SetControlEnabled(startButton9, true);
                        ClickButton(cancelButton8);
                        return;
                    }
                    SetControlEnabled(startButton9, true);
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(4065316511u)), fileName);
                    return;
                }
                else if (isBusy || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1142290288u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1142290288u)));
                }
                else
                {
                    answer2 = ShowMessageBox(ConcatFourStrings(Module.br<string>(1396951591u), GetNewLine(), GetNewLine(), Module.bn<string>(4279413668u)), Module.bn<string>(2406666908u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer2 == DialogResult.No)
                    {
                        SetControlEnabled(startButton9, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(2394625487u)), fileName);
                        return;
                    }
                    if (answer2 != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton9, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2394625487u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(4065316511u)));
                }
            }

            // When DownloadFile returns false in the busy state, a line is appended to logText and
            // the cancel button is clicked. Otherwise the user sees an error message and the start
            // button is re-enabled.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(startButton9, true);
                    logText = ConcatThreeStrings(logText, Module.bq<string>(3444686663u), GetNewLine());
                    ClickButton(cancelButton8);
                    return;
                }
                ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(2618590699u), GetNewLine(), GetNewLine(), Module.bq<string>(4053747157u)), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(745198235u));
                SetControlEnabled(startButton9, true);
                return;
            }

            // The client is stored in webClient so that HasWebClient and the completion handler
            // can see the running download. The handlers are attached before StartFileDownload so
            // no events are missed.
            WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted45));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged40));
                // The stopwatch starts just before the transfer because the progress handler
                // divides received bytes by its elapsed time.
                StartStopwatch(stopwatch);
                // The target path is the startup path plus a folder segment plus fileName2. This
                // is the same path whose length the completion handler checks.
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2960098521u), fileName2));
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
            // Outside the busy state the exception is shown to the user. In the busy state it is
            // logged to logText and the cancel button is clicked instead.
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(startButton9, true);
            }
            else
            {
                SetControlEnabled(startButton9, true);
                logText = ConcatThreeStrings(logText, Module.bq<string>(3444686663u), GetNewLine());
                ClickButton(cancelButton8);
                SetControlEnabled(startButton9, true);
            }
        }
    }

    private void OnDownloadProgressChanged40(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is kilobytes per second: bytes received / 1024 / elapsed seconds. Example:
        // 2,097,152 bytes after 4 s gives 2048 / 4 = 512. The division is in double, so zero
        // elapsed seconds does not throw.
        speedLabel.Text = string.Format(Module.bq<string>(100932888u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bo<string>(1301405084u)));
        // ProgressPercentage is used directly as the bar value and the label text, so the bar is
        // assumed to span 0–100.
        progressBar.Value = e.ProgressPercentage;
        int percentage = e.ProgressPercentage;
        percentLabel.Text = percentage.ToString() + Module.br<string>(3942307000u);
        // Both sizes are shown in megabytes: bytes / 1024 / 1024. Example: 5,242,880 bytes shows
        // as 5 before formatting.
        bytesLabel.Text = string.Format(Module.bo<string>(381578737u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(2161507952u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bn<string>(2088198914u)));
        // Each event overwrites totalBytes, so the completion handler compares the file against
        // the total from the last progress report.
        totalBytes = e.TotalBytesToReceive;
    }
}
