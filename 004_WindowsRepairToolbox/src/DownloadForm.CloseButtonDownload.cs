/*
 * Handles two download flows on the form. The first is the completion of startButton2's download,
 * which checks the file size, retries, or hands the archive to a background extraction. The second
 * is the closeButton click, which decides whether the file in a folder under the startup path must
 * be fetched again and then starts an asynchronous download. Both flows share webClient,
 * downloadTimer, totalBytes and the progress and label controls. isBusy switches them from
 * interactive use with message boxes to an unattended mode that appends to logText and moves on by
 * clicking the next button in code.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for the startButton2 download; each outcome ends by re-enabling
    /// startButton2 or by passing control to another button or worker.
    /// </summary>
    private void OnStartButton2DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The timer is reset before any branch so the next download measures speed from zero.
            ResetStopwatch(downloadTimer);
            // Clearing webClient first lets later checks, such as the one after the retry click,
            // tell whether a new download was started.
            webClient = null;
            // A cancelled download leaves a partial file, so it is deleted and the progress
            // display is reset without any size check.
            if (IsCancelled(e))
            {
                // The message chosen depends on whether a connection is available, but the cleanup
                // steps after it are the same in both branches.
                if (!IsInternetAvailable())
                {
                    ShowMessageBox(Module.bn<string>(1233332792u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1803157925u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(2432635135u)));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(statusLabel, Module.bn<string>(2653990523u));
                    SetControlText(speedLabel2, Module.bq<string>(1867163510u));
                    SetControlText(percentLabel2, Module.bq<string>(2505309687u));
                    SetControlText(messageLabel, "");
                    // In unattended mode the form is returned to its idle state, ending the chain
                    // instead of advancing to another button.
                    if (isBusy)
                    {
                        ShowIdleState();
                    }
                    SetControlEnabled(startButton2, true);
                }
                else
                {
                    ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3732641890u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(2432635135u)));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(statusLabel, Module.bn<string>(2653990523u));
                    SetControlText(speedLabel2, Module.bo<string>(2502149522u));
                    SetControlText(percentLabel2, Module.bn<string>(2861317474u));
                    SetControlText(messageLabel, "");
                    if (isBusy)
                    {
                        ShowIdleState();
                    }
                    SetControlEnabled(startButton2, true);
                }
                // Returning here keeps the cancelled case from reaching the size check and
                // extraction below.
                return;
            }

            // The length of the downloaded file must equal totalBytes, the total last stored by a
            // progress handler; any difference counts as an incomplete download.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bq<string>(1735067878u)))) != totalBytes)
            {
                // startButton2Retries allows two retries: from 0 it becomes 1 and retries, from 1
                // it becomes 2 and retries, and at 2 the code gives up, so there are at most three
                // attempts.
                if (startButton2Retries < 2)
                {
                    startButton2Retries++;
                    // The target directory is removed before retrying so the new attempt starts
                    // from an empty location.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(75860011u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3829438393u)), true);
                    }
                    SetControlText(messageLabel, Module.br<string>(449997393u));
                    SetControlEnabled(startButton2, true);
                    // The button is enabled just before the click so the click can start a new
                    // download.
                    ClickButton(startButton2);
                    // If the click started a new download, webClient is set again and the button
                    // is disabled; otherwise it stays enabled.
                    SetControlEnabled(startButton2, webClient == null);
                    return;
                }

                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(1820307472u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1820307472u)), true);
                }
                // Unattended mode records the failure in logText and continues with closeButton
                // instead of stopping for a message box.
                if (isBusy)
                {
                    SetControlEnabled(startButton2, true);
                    SetControlText(messageLabel, "");
                    logText = ConcatThreeStrings(logText, Module.bo<string>(3278132458u), GetNewLine());
                    ClickButton(closeButton);
                }
                else
                {
                    ShowMessageBox(Module.bq<string>(368737618u), Module.br<string>(4177446361u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                // The counter is reset so the next manual start gets its full two retries.
                startButton2Retries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bp<string>(2680720866u));
                SetControlText(speedLabel2, Module.bq<string>(1867163510u));
                SetControlText(percentLabel2, Module.bp<string>(1649964981u));
                SetControlText(messageLabel, "");
                SetControlEnabled(startButton2, true);
                return;
            }

            // A size match means success, so the retry count is cleared before extraction starts.
            startButton2Retries = 0;
            if (!isBusy)
            {
                SetControlText(statusLabel2, Module.bq<string>(4075636332u));
            }
            // Extraction runs on a BackgroundWorker so the form stays responsive;
            // OnStartButton2Unpacked takes over when it finishes.
            BackgroundWorker worker = CreateBackgroundWorker();
            AddDoWorkHandler(worker, HandlerCache.Instance.ExtractArchiveAll);
            AddRunWorkerCompletedHandler(worker, OnStartButton2Unpacked);
            RunWorkerAsync(worker);
        }
        catch (Exception ex)
        {
            // A failure anywhere above leaves no active download, so webClient is cleared before
            // the error is reported or the chain continues.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton2, true);
                logText = ConcatThreeStrings(logText, Module.bn<string>(774019527u), GetNewLine());
                ClickButton(closeButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                startButton2Retries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bn<string>(2653990523u));
                SetControlText(speedLabel2, Module.bp<string>(3118066190u));
                SetControlText(percentLabel2, Module.bq<string>(2505309687u));
                SetControlText(messageLabel, "");
                SetControlEnabled(startButton2, true);
            }
        }
    }

    private void OnLaunchButtonClick(object sender, EventArgs e)
    {
        try
        {
            // Starts a process from a fixed path; any failure, such as a missing file, is shown in
            // a message box instead of being thrown.
            StartProcessFromPath(Module.bp<string>(173238461u));
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Despite its name, this handler makes sure a file is present in a folder under the startup
    /// path and then either launches it or downloads it again.
    /// </summary>
    private void OnCloseButtonClick(object sender, EventArgs e)
    {
        try
        {
            // Only one download can run at a time, because webClient and the progress controls are
            // shared.
            if (IsDownloading())
            {
                ShowMessageBox(Module.bq<string>(4211849875u), Module.bq<string>(3859934073u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PauseDuringRunAll();
            // A pending stop request in unattended mode ends the chain here and clears the flag.
            // If ShowIdleState throws, the error is shown and the method continues with the steps
            // below.
            if (isBusy && runAllStopRequested)
            {
                try
                {
                    ShowIdleState();
                    runAllStopRequested = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadGlobalSetting(Module.bo<string>(3173526996u));
            // In unattended mode a matching global setting skips this step and passes straight to
            // NotifyCloseButton.
            if (isBusy && StringEquals(settingValue, Module.bo<string>(3348794279u)))
            {
                ClickButton(NotifyCloseButton);
                return;
            }

            // The button stays disabled until every path that does not start a download re-enables
            // it.
            SetControlEnabled(closeButton, false);
            LoadConfig(Module.bq<string>(2151080517u));
            // There are four cases. With no folder, it is created. If the folder has no file, it
            // is emptied. If the file is current, it is launched or skipped. Otherwise it is
            // refreshed silently when busy or paused, or after asking the user.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2094591835u))))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2284332833u)));
            }
            else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3758189691u), fileName2)))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(614178462u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(614178462u)));
            }
            else if (!IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(3893463105u), fileName2), downloadUrl2))
            {
                SetControlEnabled(closeButton, true);
                if (isBusy)
                {
                    ClickButton(NotifyCloseButton);
                }
                else
                {
                    LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(614178462u)), fileName2);
                }
                return;
            }
            else if (isBusy || isPaused)
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2764758592u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2764758592u)));
            }
            else
            {
                // Yes wipes the folder and downloads again, No launches the existing file, and
                // Cancel or closing the dialog leaves everything unchanged.
                DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bn<string>(2486717081u), GetNewLine(), GetNewLine(), Module.br<string>(294802362u)), Module.br<string>(3624866450u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    SetControlEnabled(closeButton, true);
                    LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(2094591835u)), fileName2);
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    SetControlEnabled(closeButton, true);
                    return;
                }
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2094591835u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(614178462u)));
            }

            // The URL is probed before any download starts, so a failed fetch is reported without
            // creating a web client.
            if (!TryFetchContent(downloadUrl2))
            {
                if (isBusy)
                {
                    SetControlEnabled(closeButton, true);
                    logText = ConcatThreeStrings(logText, Module.br<string>(14642929u), GetNewLine());
                    ClickButton(NotifyCloseButton);
                }
                else
                {
                    // The interactive failure message uses the fuller overload, which also takes
                    // options and an extra string argument.
                    ShowMessageBoxFull(ConcatFourStrings(Module.bq<string>(2878832694u), GetNewLine(), GetNewLine(), Module.bp<string>(852853626u)), Module.bq<string>(2494976450u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(3049985911u));
                    SetControlEnabled(closeButton, true);
                }
                return;
            }

            // The completed and progress handlers are attached before the download starts so that
            // no event is missed; the download itself runs asynchronously and this method returns
            // at once.
            webClient = CreateWebClient();
            {
                AddDownloadFileCompletedHandler(webClient, OnCloseButtonDownloadCompleted);
                AddDownloadProgressHandler(webClient, OnCloseButtonDownloadProgress);
                StartStopwatch(downloadTimer);
                StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.br<string>(2741642512u)));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(closeButton, true);
                logText = ConcatThreeStrings(logText, Module.bp<string>(1282480290u), GetNewLine());
                ClickButton(NotifyCloseButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            // The close button is re-enabled in both branches of the catch, so a failure never
            // leaves it disabled.
            SetControlEnabled(closeButton, true);
        }
    }

    /// <summary>
    /// Refreshes speed, percentage and size labels on each progress event, and records the total
    /// size for the later length check.
    /// </summary>
    private void OnCloseButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received over elapsed seconds, in kilobytes: 2,048,000 bytes after 4
        // seconds gives 2000 / 4 = 500.
        speedLabel2.Text = string.Format(Module.bo<string>(2275786637u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bp<string>(2488365336u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2701163688u);
        // Sizes are shown in megabytes by dividing by 1024 twice, so 5,242,880 bytes is shown as
        // 5.
        statusLabel.Text = string.Format(Module.br<string>(27157939u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(2427289781u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bn<string>(818678890u)));
        // totalBytes is overwritten on every event, so it holds the server-reported total from the
        // latest progress event.
        totalBytes = e.TotalBytesToReceive;
    }
}
