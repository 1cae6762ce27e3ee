/*
 * Downloads a package for the repair toolbox into a folder under the application's startup path,
 * shows the progress, and checks the finished file before installing it. Each of the two entry
 * points (StartDownload4 and OnRetryClick) first refuses to run while another download is active.
 * It then chooses 32-bit or 64-bit strings, prepares the target folder, checks that the source URL
 * can be reached, and starts an asynchronous WebClient download. Progress handlers write speed,
 * percent and size to the shared labels and store the expected size in totalBytes.
 * OnDownloadCompleted compares the file on disk with totalBytes and then installs, retries or
 * gives up.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Net;
using System.Diagnostics;
using System.Resources;

using System.Timers;
using System.Media;

namespace Windows_Repair_Toolbox {
    public partial class DownloadForm : Form {

        /// <summary>
        /// Stops running processes that could hold the old files, prepares the download folder, and
        /// starts the download. StopButton is disabled for the whole run, and every path that ends
        /// early turns it back on.
        /// </summary>
        private void StartDownload4(object sender, EventArgs e) {
            Process[] prs = null;

            int s = 0;

            DialogResult yesno;

            try
            {
                // Only one transfer may run at a time, so the method returns before it kills a
                // process or touches the folder.
                if (IsDownloading() == true) {
                    ShowMessageWithDefault(Module.ResolveStatus<string>(548848069u), Module.ResolveFormat<string>(3292591618u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }

                // The name of the process to stop depends on the bitness of the system.
                if (Is64BitSystem() == false)
                {
                    prs = GetProcessesNamed(Module.ResolveText<string>(3912521658u));
                }
                else
                {
                    prs = GetProcessesNamed(Module.ResolvePath<string>(3401333617u));
                }

                // Each matching process is killed before the folder may be deleted.
                for (s = 0; s < prs.Length; s++)
                {
                    KillProcess(prs[s]);
                }

                // StopButton stays disabled until the run aborts, fails, or finishes in
                // OnDownloadCompleted.
                SetControlEnabled(StopButton, false);

                // fileName and the folder checks below are read after a bitness-specific
                // ReadPrimaryConfig call.
                if (Is64BitSystem() == false)
                {
                    ReadPrimaryConfig(Module.ResolveText<string>(3912521658u));

                    // If the folder is missing it is created and no prompt is shown. If it exists
                    // and already holds fileName, the user is asked whether to download it again.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(1650875183u))) == false)
                    {
                        CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(1575183066u)));
                    }
                    else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(4136545441u), fileName)) == true)
                    {
                        // The user gets Yes/No/Cancel: No runs the existing file, Cancel aborts,
                        // and Yes removes the folder and downloads again.
                        yesno = ShowMessageWithDefault(Module.ResolveFormat<string>(1514799783u), Module.ResolveFormat<string>(3076886233u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                        // No skips the download and starts the copy already on disk.
                        if (yesno == DialogResult.No) {
                            SetControlEnabled(StopButton, true);
                            LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(3979717690u), fileName));
                            return;
                        }

                        // Cancel, or closing the dialog, gives a result that is neither Yes nor
                        // No, and the method stops here.
                        if (yesno != DialogResult.Yes) {
                            SetControlEnabled(StopButton, true);
                            return;
                        }

                        // The folder is deleted recursively and created again, so the new download
                        // starts in an empty folder.
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(1650875183u)), true);
                        CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1277378670u)));
                    }
                }
                else
                {
                    // The 64-bit branch follows the same steps with its own config key and dialog
                    // texts.
                    ReadPrimaryConfig(Module.ResolveStatus<string>(47723199u));

                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2359724777u))) == false)
                    {
                        CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(3675305020u)));
                    }
                    else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(4136545441u), fileName)) == true)
                    {
                        yesno = ShowMessageWithDefault(Module.ResolveCaption<string>(1566295393u), Module.ResolvePath<string>(1372969452u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                        if (yesno == DialogResult.No) {
                            SetControlEnabled(StopButton, true);
                            LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(3979717690u), fileName));
                            return;
                        }

                        if (yesno != DialogResult.Yes) {
                            SetControlEnabled(StopButton, true);
                            return;
                        }

                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(1650875183u)), true);
                        CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1277378670u)));
                    }
                }

                // The config is read again before sourceUrl is tested, so the URL check uses the
                // value from this read.
                if (Is64BitSystem() == false)
                {
                    ReadPrimaryConfig(Module.ResolveCaption<string>(1425417443u));

                    // If the URL cannot be opened, a detailed error is shown and the download is
                    // never started.
                    if (CanOpenUrl(sourceUrl) == false) {
                        ShowMessageFull(ConcatFourStrings(Module.ResolveStatus<string>(3943749253u), GetNewLine(), GetNewLine(), Module.ResolveText<string>(1016106264u)), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveCaption<string>(3648895654u));
                        SetControlEnabled(StopButton, true);
                        return;
                    }
                }
                else
                {
                    ReadPrimaryConfig(Module.ResolveFormat<string>(2858099082u));

                    if (CanOpenUrl(sourceUrl) == false) {
                        ShowMessageFull(ConcatFourStrings(Module.ResolveText<string>(2453364403u), GetNewLine(), GetNewLine(), Module.ResolvePath<string>(337966374u)), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolvePath<string>(2332934495u));
                        SetControlEnabled(StopButton, true);
                        return;
                    }
                }

                // A last config read happens just before the download, so sourceUrl and fileName2
                // have the values from this call.
                if (Is64BitSystem() == false)
                {
                    ReadPrimaryConfig(Module.ResolvePath<string>(3797070088u));
                }
                else
                {
                    ReadPrimaryConfig(Module.ResolveStatus<string>(47723199u));
                }

                // The global webClient field holds the client, so IsDownloading and
                // OnDownloadCompleted can see it.
                using (webClient = CreateWebClient())
                {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(ReportProgress2));
                    StartStopwatch(stopwatch);
                    // The target is startup path + folder + fileName2. The length of this file is
                    // checked against totalBytes when the download completes.
                    DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(105205660u), fileName2));
                }
            }
            catch(Exception ex)
            {
                // On any exception the client reference is cleared, the message is shown, and
                // StopButton is enabled again so the user can try again.
                webClient = null;
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(StopButton, true);
            }
        }
        /// <summary>
        /// Progress handler for StartDownload4. It updates speed, percent and size, and records the
        /// expected total size.
        /// </summary>
        private void ReportProgress2(object sender, DownloadProgressChangedEventArgs e) {
            // Speed in KB/s is the bytes received divided by 1024 and by the elapsed seconds. For
            // example, 2,048,000 bytes after 4 seconds gives 2000 KB / 4 = 500. When the elapsed
            // time is zero, the double division gives infinity or NaN and does not throw.
            speedLabel2.Text = string.Format(Module.ResolveFormat<string>(842379692u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveStatus<string>(1204244389u)));
            // ProgressPercentage runs from 0 to 100, which fits the bar's value.
            progressBar2.Value = e.ProgressPercentage;
            percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveStatus<string>(1051450270u);
            // Both sizes are shown in MB, for example 5,242,880 bytes / 1024 / 1024 = 5.
            sizeLabel2.Text = string.Format(Module.ResolveCaption<string>(1588835865u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)));
            // totalBytes keeps the server-reported size from the latest event. OnDownloadCompleted
            // compares the file on disk with this value.
            totalBytes = e.TotalBytesToReceive;
        }

        /// <summary>
        /// Runs when the StartDownload4 transfer ends. A cancelled transfer resets the UI. A
        /// finished one is checked by size, and the result is install, retry (at most twice) or an
        /// error.
        /// </summary>
        private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e) {
            try
            {
                // The stopwatch is reset so that the next run measures its speed from zero.
                ResetStopwatch(stopwatch);
                // Clearing webClient marks the form as no longer downloading for later calls.
                webClient = null;

                // A cancelled transfer with no internet connection gets its own message, then the
                // progress controls and status are reset.
                if (IsCancelled(e) == true && HasInternetConnection() == false)
                {
                    ShowMessage(Module.ResolveText<string>(3463315724u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
                    SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
                    SetControlText(percentLabel2, Module.ResolvePath<string>(1004925599u));
                    SetControlText(statusLabel, "");
                    SetControlEnabled(StopButton, true);
                }

                // A cancellation while the connection is still up gets a different message, but
                // the same reset of the UI.
                if (IsCancelled(e) == true && HasInternetConnection() == true)
                {
                    ShowMessage(Module.ResolvePath<string>(944043065u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
                    SetControlText(speedLabel2, Module.ResolveText<string>(2778810096u));
                    SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
                    SetControlText(statusLabel, "");
                    SetControlEnabled(StopButton, true);
                }

                // Only a transfer that was not cancelled is checked by size.
                if (IsCancelled(e) == false)
                {
                    // A file length equal to the last reported TotalBytesToReceive counts as a
                    // complete download.
                    if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(3979717690u), fileName2))) == totalBytes)
                    {
                        // Installation runs on a background worker, so the form stays responsive.
                        // OnUpdateCompleted handles its result.
                        BackgroundWorker RunBackgroundWorker = CreateBackgroundWorker();

                        AddDoWorkHandler(RunBackgroundWorker, new DoWorkEventHandler(InstallWork));
                        AddWorkerCompletedHandler(RunBackgroundWorker, new RunWorkerCompletedEventHandler(OnUpdateCompleted));

                        RunWorkerAsyncNow(RunBackgroundWorker);
                    }
                    else if (buttonIndex22 < 2)
                    {
                        // buttonIndex22 counts the retries: a mismatch at 0 or 1 retries, so there
                        // are at most two retries after the first bad download.
                        buttonIndex22++;

                        // The folder is deleted before the retry, and any partial file is deleted
                        // with it.
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(3675305020u))) == true) {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1277378670u)), true);
                        }

                        // The status label shows a retry message while the download runs again.
                        SetControlText(statusLabel, Module.ResolveText<string>(1386881325u));
                        SetControlEnabled(StopButton, true);
                        // StopButton is enabled for the programmatic click and disabled again
                        // afterward, so the click handler starts the retry while the button stays
                        // unusable.
                        PerformButtonClick(StopButton);
                        SetControlEnabled(StopButton, false);
                    }
                    else
                    {
                        // After the third mismatch the user gets an error and the retry counter
                        // goes back to zero for the next attempt.
                        ShowMessageWithDefault(Module.ResolveCaption<string>(1580383188u), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        // Resetting to 0 gives a later manual run its full two retries again.
                        buttonIndex22 = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(sizeLabel2, Module.ResolveFormat<string>(701045232u));
                        SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
                        SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
                        SetControlText(statusLabel, "");
                        SetControlEnabled(StopButton, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch does the same cleanup as StartDownload4: it clears the client, shows
                // the error, and turns StopButton back on.
                webClient = null;
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(StopButton, true);
            }
                  
        }



        /// <summary>
        /// Downloads a file again through startButton2. Unlike StartDownload4 it kills no
        /// processes, and the download completes through OnCheckCompleted and UpdateProgress.
        /// </summary>
        private void OnRetryClick(object sender, EventArgs e) {
            DialogResult yesno;

            try
            {
                // An active transfer blocks this path too, before startButton2 is changed.
                if (IsDownloading() == true) 
                {
                    ShowMessageWithDefault(Module.ResolveText<string>(1665979251u), Module.ResolveFormat<string>(3292591618u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }

                // startButton2 stays disabled for the run, and every early return or exception
                // enables it again.
                SetControlEnabled(startButton2, false);

                // Folder preparation follows the same pattern as StartDownload4: create the folder
                // if it is missing, or ask before replacing a file that already exists.
                if (Is64BitSystem() == false)
                {
                    ReadPrimaryConfig(Module.ResolveFormat<string>(122136470u));

                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(741430039u))) == false)
                    {
                        CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2938336514u)));
                    }
                    else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1608505758u), fileName)) == true)
                    {
                        // No starts the existing file, Cancel aborts, and Yes clears the folder
                        // and recreates it for a new download.
                        yesno = ShowMessageWithDefault(Module.ResolveStatus<string>(721295452u), Module.ResolveFormat<string>(3076886233u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                        // The existing copy is launched and no download starts.
                        if (yesno == DialogResult.No) {
                            SetControlEnabled(startButton2, true);
                            LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(1832013663u), fileName));
                            return;
                        }

                        // Any result other than Yes or No ends the method and re-enables the
                        // button.
                        if (yesno != DialogResult.Yes) {
                            SetControlEnabled(startButton2, true);
                            return;
                        }

                        // The folder is deleted recursively and created again, so the download
                        // starts in an empty folder.
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2938336514u)), true);
                        CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2938336514u)));
                    }
                }
                else
                {
                    ReadPrimaryConfig(Module.ResolveStatus<string>(1871425995u));

                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1489760849u))) == false)
                    {
                        CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1489760849u)));
                    }
                    else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(4076419584u), fileName)) == true)
                    {
                        yesno = ShowMessageWithDefault(Module.ResolveText<string>(3839182780u), Module.ResolveStatus<string>(1966256330u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                        if (yesno == DialogResult.No) {
                            SetControlEnabled(startButton2, true);
                            LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(3566419929u), fileName));
                            return;
                        }

                        if (yesno != DialogResult.Yes) {
                            SetControlEnabled(startButton2, true);
                            return;
                        }

                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(1297931417u)), true);
                        CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1489760849u)));
                    }
                }

                // The URL reachability check runs after a config read, so it tests the sourceUrl
                // from that read.
                if (Is64BitSystem() == false)
                {
                    ReadPrimaryConfig(Module.ResolveCaption<string>(4094176016u));

                    if (CanOpenUrl(sourceUrl) == false) {
                        ShowMessageFull(ConcatFourStrings(Module.ResolveFormat<string>(2437177468u), GetNewLine(), GetNewLine(), Module.ResolveFormat<string>(318701451u)), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveFormat<string>(3578045279u));
                        SetControlEnabled(startButton2, true);
                        return;
                    }
                }
                else
                {
                    ReadPrimaryConfig(Module.ResolveFormat<string>(3877069862u));

                    if (CanOpenUrl(sourceUrl) == false) {
                        ShowMessageFull(ConcatFourStrings(Module.ResolveText<string>(2453364403u), GetNewLine(), GetNewLine(), Module.ResolveFormat<string>(318701451u)), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveCaption<string>(3189527497u));
                        SetControlEnabled(startButton2, true);
                        return;
                    }
                }

                // The download starts per bitness, each branch after its own config read, and
                // writes to its own folder.
                if (Is64BitSystem() == false)
                {
                    ReadPrimaryConfig(Module.ResolveCaption<string>(4094176016u));

                    // The client is kept in the webClient field, so IsDownloading sees a transfer
                    // in progress.
                    using (webClient = CreateWebClient())
                    {
                        AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCheckCompleted));
                        AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(UpdateProgress));
                        StartStopwatch(stopwatch);
                        DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(1832013663u), fileName2));
                    }
                }
                else
                {
                    ReadPrimaryConfig(Module.ResolveText<string>(4124903837u));

                    using (webClient = CreateWebClient())
                    {
                        AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCheckCompleted));
                        AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(UpdateProgress));
                        StartStopwatch(stopwatch);
                        DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1608505758u), fileName2));
                    }
                }

            }
            catch (Exception ex)
            {
                // On failure the client reference is cleared and startButton2 is enabled again.
                webClient = null;
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(startButton2, true);
            }
        }

        /// <summary>
        /// Progress handler for the OnRetryClick download. The arithmetic matches ReportProgress2,
        /// and only the format strings differ.
        /// </summary>
        private void UpdateProgress(object sender, DownloadProgressChangedEventArgs e) {
            speedLabel2.Text = string.Format(Module.ResolveCaption<string>(233271866u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveText<string>(198162067u)));
            progressBar2.Value = e.ProgressPercentage;
            percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveText<string>(1461238602u);
            sizeLabel2.Text = string.Format(Module.ResolveCaption<string>(1588835865u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveCaption<string>(4074506123u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveText<string>(485919922u)));
            // The expected size is stored here too, and the completion handler for this download
            // can read it.
            totalBytes = e.TotalBytesToReceive;
        }

    }
}
