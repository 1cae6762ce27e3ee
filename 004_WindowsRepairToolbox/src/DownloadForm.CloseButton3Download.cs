/*
 * Handles a button click that prepares and starts an asynchronous package download, then reports
 * its progress. The click first clears guard states (a running download, a stop requested during a
 * run-all sequence, a busy form). It then ends matching processes and picks a 32- or 64-bit branch
 * by system bitness. It checks the local folder and any existing file, asks the user whether to
 * run or replace it, and probes the URL. Only then does it wire the completed and progress
 * handlers to a new web client and start the timer and the download. The progress handler reads
 * the downloadTimer started here, so the timer must be started before the file download begins.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Starts the download of the toolbox. Closes running copies of the tool, looks for an existing install,
    /// offers to run or replace it, and then downloads the package with progress reporting.
    /// </summary>
    private void OnCloseButton3Click(object sender, System.EventArgs e)
    {
        // Any exception escaping the steps below lands in the outer catch, which restores the
        // button or hands control to the cancel path.
        try
        {
            // A download is already running.
            if (IsDownloading())
            {
                ShowMessageBox(
                    Module.br<string>(30616152u),
                    Module.bq<string>(3859934073u),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1
                );
                return;
            }

            PauseDuringRunAll();

            // A stop requested while a run-all sequence is busy ends here: the form returns to
            // idle and the flag is cleared so the next click runs normally. If showing the idle
            // state throws, the error is shown and execution falls through to the steps below.
            if (isBusy && runAllStopRequested)
            {
                try
                {
                    ShowIdleState();
                    runAllStopRequested = false;
                    return;
                }
                catch (Exception exception)
                {
                    ShowMessageBox(
                        GetExceptionMessage(exception),
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1
                    );
                }
            }

            LoadGlobalSetting(Module.bn<string>(3601155927u));

            // While a run-all sequence is still busy, this click is turned into a cancel click and
            // no download starts.
            if (isBusy)
            {
                ClickButton(cancelButton6);
                return;
            }

            // Close running copies of the tool.
            try
            {
                // Failures while listing or ending processes are swallowed so they never block the
                // download that follows.
                Process[] processes;
                if (Is64BitSystem())
                {
                    processes = GetProcessesByName(Module.bp<string>(62088828u));
                }
                else
                {
                    processes = GetProcessesByName(Module.bq<string>(1013531027u));
                }
                for (int i = 0; i < processes.Length; i++)
                {
                    TryKillProcess(processes[i]);
                }
            }
            catch (Exception)
            {
            }

            // The button stays disabled for the rest of the method. Every early return and both
            // catch branches below re-enable it. Only the path that starts the download leaves it
            // disabled.
            SetControlEnabled(closeButton3, false);

            // The two branches follow the same steps and differ only in the resource keys used for
            // folder names, messages and configuration.
            if (Is64BitSystem())
            {
                LoadConfig(Module.bp<string>(655499389u));
                // A missing folder is created and the existing-file check is skipped, so a first
                // run goes straight to the URL probe and download.
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(658684794u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(928920025u)));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1307565318u), fileName2)))
                {
                    // IsDownloadNeeded compares the local file against downloadUrl2. A false
                    // result means no new download is required.
                    if (!IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(2044703362u), fileName2), downloadUrl2))
                    {
                        // The installed copy is current: run it.
                        SetControlEnabled(closeButton3, true);
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(658684794u)), fileName2);
                        return;
                    }

                    // While paused, the existing copy is replaced without asking: a folder is
                    // deleted recursively and one is created before downloading.
                    if (isPaused)
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(658684794u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2043825555u)));
                    }
                    else
                    {
                        // Yes replaces the existing copy and downloads again. No runs the
                        // installed copy. Cancel, or closing the dialog, stops with nothing
                        // changed.
                        DialogResult dialogResult = ShowMessageBox(
                            ConcatFourStrings(Module.bn<string>(2486717081u), GetNewLine(), GetNewLine(), Module.bo<string>(2175379095u)),
                            Module.bq<string>(1551306061u),
                            MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button1
                        );
                        if (dialogResult == DialogResult.No)
                        {
                            SetControlEnabled(closeButton3, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(2043825555u)), fileName2);
                            return;
                        }
                        // Any result other than Yes or No, such as Cancel, ends here with the
                        // button re-enabled.
                        if (dialogResult != DialogResult.Yes)
                        {
                            SetControlEnabled(closeButton3, true);
                            return;
                        }
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(658684794u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1868228950u)));
                    }
                }

                LoadConfig(Module.bn<string>(1461988586u));
                // The URL is probed before any web client is created. A failed probe shows an
                // error dialog and leaves the local files as they are.
                if (!TryFetchContent(downloadUrl2))
                {
                    ShowMessageBoxFull(
                        ConcatFourStrings(Module.bn<string>(2489110383u), GetNewLine(), GetNewLine(), Module.bn<string>(413447571u)),
                        Module.bq<string>(2494976450u),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1,
                        0,
                        Module.bp<string>(3670187751u)
                    );
                    SetControlEnabled(closeButton3, true);
                    return;
                }

                LoadConfig(Module.bo<string>(3484875061u));
                // The client is kept in the webClient field as well as the using variable, and the
                // outer catch clears that field on failure.
                using (webClient = CreateWebClient())
                {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCloseButton3DownloadCompleted));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCloseButton3DownloadProgress));
                    // The stopwatch starts just before the transfer, so the speed shown by the
                    // progress handler counts only download time.
                    StartStopwatch(downloadTimer);
                    // The archive is saved under the startup path with archiveName, not fileName2.
                    // That file is the one IsDownloadNeeded checks.
                    StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1307565318u), archiveName));
                }
            }
            else
            {
                LoadConfig(Module.bq<string>(3688094083u));
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(928920025u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2043825555u)));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3050643973u), fileName2)))
                {
                    if (!IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1307565318u), fileName2), downloadUrl2))
                    {
                        // The installed copy is current: run it.
                        SetControlEnabled(closeButton3, true);
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(1868320194u)), fileName2);
                        return;
                    }

                    // This mirrors the paused branch above: replace the existing copy without
                    // prompting.
                    if (isPaused)
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(658684794u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1868320194u)));
                    }
                    else
                    {
                        DialogResult dialogResult = ShowMessageBox(
                            ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.bn<string>(1963688412u)),
                            Module.bo<string>(2326882239u),
                            MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button1
                        );
                        if (dialogResult == DialogResult.No)
                        {
                            SetControlEnabled(closeButton3, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(2043825555u)), fileName2);
                            return;
                        }
                        if (dialogResult != DialogResult.Yes)
                        {
                            SetControlEnabled(closeButton3, true);
                            return;
                        }
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2043825555u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(658684794u)));
                    }
                }

                LoadConfig(Module.bo<string>(1564646129u));
                // This is the same reachability probe as the 64-bit branch, with its own message
                // keys.
                if (!TryFetchContent(downloadUrl2))
                {
                    ShowMessageBoxFull(
                        ConcatFourStrings(Module.br<string>(199502517u), GetNewLine(), GetNewLine(), Module.bo<string>(1998328150u)),
                        Module.bq<string>(2494976450u),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1,
                        0,
                        Module.bo<string>(861793335u)
                    );
                    SetControlEnabled(closeButton3, true);
                    return;
                }

                LoadConfig(Module.bn<string>(2291296390u));
                using (webClient = CreateWebClient())
                {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCloseButton3DownloadCompleted));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCloseButton3DownloadProgress));
                    StartStopwatch(downloadTimer);
                    StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatThreeStrings(GetStartupPath(), Module.br<string>(3050643973u), archiveName));
                }
            }
        }
        catch (Exception exception)
        {
            // Clearing the field drops the reference to a client that may have been created before
            // the failure.
            webClient = null;
            // During a busy run-all sequence, the error is appended to logText instead of shown,
            // and the cancel button is clicked so the sequence can continue. Otherwise the user
            // sees the exception message.
            if (isBusy)
            {
                SetControlEnabled(closeButton3, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(2509615025u), GetNewLine());
                ClickButton(cancelButton6);
            }
            else
            {
                ShowMessageBox(
                    GetExceptionMessage(exception),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1
                );
                SetControlEnabled(closeButton3, true);
            }
        }
    }

    /// <summary>
    /// Runs for each DownloadProgressChanged event raised by the client wired above. It updates the
    /// speed, size, percent and bar controls from the event data.
    /// </summary>
    private void OnCloseButton3DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in kilobytes per second is bytes received divided by 1024, then by the elapsed
        // seconds of downloadTimer. For example, 2,097,152 bytes after 4 seconds gives 2048 / 4 =
        // 512.
        speedLabel2.Text = string.Format(Module.bo<string>(2275786637u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.br<string>(2346398003u)));
        // Both sizes are converted from bytes to megabytes by dividing twice by 1024. For example,
        // 2,097,152 of 10,485,760 bytes is shown as 2 of 10.
        statusLabel.Text = string.Format(Module.bn<string>(1904789737u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(640948751u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(2427289781u)));
        // The suffix from the resource string is appended to the integer percentage reported by
        // WebClient.
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bo<string>(2034577923u);
        // ProgressPercentage is used directly as the bar value, so the bar is expected to cover
        // the range from 0 to 100.
        progressBar2.Value = e.ProgressPercentage;
        // The total reported by the latest event is kept in totalBytes, overwriting the value from
        // the previous event.
        totalBytes = e.TotalBytesToReceive;
    }
}
