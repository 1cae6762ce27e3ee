/*
 * Downloads one file from downloadUrl2 into a folder under the startup path, then either runs it
 * through LaunchInstaller or, when isBusy is set, moves on by clicking ShutdownApplyButton.
 * StartButtonClick settles the cases that need no download: a download already running, a pending
 * run-all stop, a skip setting, or a copy already on disk. Otherwise it starts an asynchronous
 * WebClient download with two handlers attached. The progress handler keeps the labels current and
 * records the expected size in totalBytes. The completion handler checks the saved file against
 * that size and retries up to twice through browseButton, sharing browseButtonRetries, webClient
 * and logText with the click handler.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Each early exit returns with browseButton enabled, except the branch that deletes the
    /// existing copy and launches the installer. During a run-all (isBusy), failures are written to
    /// logText instead of shown in a message box.
    /// </summary>
    private void StartButtonClick(object sender, EventArgs e)
    {
        try
        {
            // A second click while a download is running only warns; no state changes.
            if (IsDownloading())
            {
                ShowMessageBox(Module.br<string>(30616152u), Module.bo<string>(558156451u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PauseDuringRunAll();
            // A pending run-all stop is handled here: the form goes idle, the flag is cleared, and
            // nothing is downloaded. If ShowIdleState throws, the error is shown and the method
            // carries on with the normal path.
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

            // LoadGlobalSetting fills settingValue; during a run-all, one particular value skips
            // this step and advances straight to the next one.
            LoadGlobalSetting(Module.bq<string>(2057140653u));
            if (isBusy && StringEquals(settingValue, Module.br<string>(1203480874u)))
            {
                ClickButton(ShutdownApplyButton);
                return;
            }

            // The button stays disabled while the checks below run, and while the download is
            // active.
            SetControlEnabled(browseButton, false);
            // Only outside a run-all: a confirmation is asked for when GpuTempLabel shows a
            // particular text, and Cancel undoes the disable.
            if (!isBusy && StringEquals(GetControlText(GpuTempLabel), Module.bp<string>(2505150506u)))
            {
                if (ShowMessageBox(JoinStrings(new string[] { Module.bo<string>(2842612712u), GetNewLine(), GetNewLine(), Module.br<string>(1233357708u), GetNewLine(), GetNewLine(), Module.bn<string>(3273698574u), GetNewLine(), GetNewLine(), Module.bq<string>(993080506u) }), Module.bq<string>(3373609271u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
                {
                    SetControlEnabled(browseButton, true);
                    return;
                }
            }

            LoadConfig(Module.bn<string>(528972119u));
            // An existing copy may make the download unnecessary.
            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3957797646u), fileName2)))
            {
                if (IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(3667643562u), fileName2), downloadUrl2))
                {
                    // Only an interactive, unpaused session is asked what to do with the outdated
                    // copy. No runs the existing file; Cancel or closing the dialog just
                    // re-enables the button.
                    if (!isBusy && !isPaused)
                    {
                        DialogResult result = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.bn<string>(1963688412u)), Module.bq<string>(1551306061u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.No)
                        {
                            SetControlEnabled(browseButton, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(4255280238u)), fileName2);
                            return;
                        }

                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(browseButton, true);
                            return;
                        }

                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(3667643562u), fileName2));
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(4255280238u)), fileName2);
                        return;
                    }

                    // During a run-all or while paused, the outdated copy is deleted without
                    // asking and execution falls through to a fresh download.
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3957797646u), fileName2));
                }
                else
                {
                    // The existing copy is current, so it is used as is: a run-all advances, and
                    // an interactive session launches it.
                    SetControlEnabled(browseButton, true);
                    if (isBusy)
                    {
                        ClickButton(ShutdownApplyButton);
                    }
                    else
                    {
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(4255280238u)), fileName2);
                    }

                    return;
                }
            }

            // A failed reachability check on the URL stops here, before any folder or client is
            // created.
            if (!TryFetchContent(downloadUrl2))
            {
                if (isBusy)
                {
                    SetControlEnabled(browseButton, true);
                    logText = ConcatThreeStrings(logText, Module.br<string>(1642293551u), GetNewLine());
                    ClickButton(ShutdownApplyButton);
                    return;
                }

                ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(2489110383u), GetNewLine(), GetNewLine(), Module.bo<string>(1998328150u)), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bn<string>(4152482470u));
                SetControlEnabled(browseButton, true);
                return;
            }

            // StartFileDownload writes into this folder, so it is created first if it is missing.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(4255280238u))))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(4255280238u)));
            }

            // The webClient field holds the active client; both the exception handler and the
            // completion handler set it back to null.
            var client = webClient = CreateWebClient();
            try
            {
                // Both handlers are attached, and the stopwatch started, before the download
                // begins. This way the first progress event already has a running elapsed time to
                // divide by.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnBrowseButtonDownloadCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnBrowseButtonDownloadProgress));
                StartStopwatch(downloadTimer);
                StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2237063819u), fileName2));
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
            // Any exception in the setup clears the client reference, so no download is considered
            // active.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(browseButton, true);
                logText = ConcatThreeStrings(logText, Module.bq<string>(2391351208u), GetNewLine());
                ClickButton(ShutdownApplyButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            SetControlEnabled(browseButton, true);
        }
    }
    /// <summary>
    /// Runs on every progress event and also stores TotalBytesToReceive, which the completion
    /// handler uses as the expected file size.
    /// </summary>
    private void OnBrowseButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes divided by 1024, then by elapsed seconds. For example, 2,048,000 bytes
        // after 4 s gives 2000 / 4 = 500.
        speedLabel.Text = string.Format(Module.bn<string>(1697462786u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bp<string>(2488365336u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = (e.ProgressPercentage) + Module.bq<string>(4287436633u);
        // Sizes are shown in mebibytes. For example, 5,242,880 bytes / 1024 / 1024 = 5.
        sizeLabel.Text = string.Format(Module.bp<string>(3695598232u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bn<string>(818678890u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(2427289781u)));
        totalBytes = e.TotalBytesToReceive;
    }
    private void OnBrowseButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset so the next attempt measures speed from zero.
            webClient = null;
            ResetStopwatch(downloadTimer);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(browseButton, true);
            // A cancelled download shows one of two messages depending on connectivity. Either way
            // the partial file is deleted, and a run-all returns to the idle state.
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBox(Module.bn<string>(1233332792u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2848422561u), fileName2)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(3805375762u), fileName2));
                    }

                    if (isBusy)
                    {
                        ShowIdleState();
                    }
                }
                else
                {
                    ShowMessageBox(Module.bq<string>(2971399921u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(3805375762u), fileName2)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2237063819u), fileName2));
                    }

                    if (isBusy)
                    {
                        ShowIdleState();
                    }
                }
            }

            // The labels are reset for every outcome, cancellation included.
            SetControlText(sizeLabel, Module.bn<string>(2653990523u));
            SetControlText(speedLabel, Module.bn<string>(67114927u));
            SetControlText(percentLabel, Module.bo<string>(4093824365u));
            if (isBusy)
            {
                SetControlText(statusGroup, Module.bn<string>(2232367590u));
            }
            else
            {
                SetControlText(statusGroup, Module.bq<string>(1946652226u));
            }

            // Cancellation ends here, so it neither retries nor resets browseButtonRetries.
            if (IsCancelled(e))
            {
                return;
            }

            // A download counts as complete only when the file length equals totalBytes. For
            // example, 5,242,880 against 5,242,880 succeeds, while 5,000,000 goes to the retry
            // path. When WebClient does not know the size, TotalBytesToReceive is -1, so the
            // lengths can never match.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2237063819u), fileName2))) == totalBytes)
            {
                browseButtonRetries = 0;
                if (isBusy)
                {
                    ClickButton(ShutdownApplyButton);
                }
                else
                {
                    LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(105308237u)), fileName2);
                }

                return;
            }

            // The counter goes from 0 to 1 to 2, so a file that never completes gets three
            // attempts in all before the failure branch below runs.
            if (browseButtonRetries < 2)
            {
                browseButtonRetries++;
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2237063819u), fileName2)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(3805375762u), fileName2));
                }

                SetControlText(statusGroup, Module.br<string>(3498584206u));
                SetControlEnabled(browseButton, true);
                // The button is enabled so the click can start a new attempt. It is disabled again
                // below when a download is then running.
                ClickButton(browseButton);
                if (IsDownloading())
                {
                    SetControlEnabled(browseButton, false);
                }
                return;
            }

            // Retries are used up: the incomplete file is removed, and a run-all logs the failure
            // and advances while an interactive session gets an error.
            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3957797646u), fileName2)))
            {
                DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(3805375762u), fileName2));
            }

            if (isBusy)
            {
                SetControlEnabled(browseButton, true);
                SetControlText(statusGroup, Module.br<string>(2069626024u));
                logText = ConcatThreeStrings(logText, Module.bn<string>(943626021u), GetNewLine());
                ClickButton(ShutdownApplyButton);
            }
            else
            {
                ShowMessageBox(Module.bq<string>(368737618u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            // The counter is cleared so the next manual download starts with a full retry budget
            // again.
            browseButtonRetries = 0;
            SetProgressValue(progressBar, 0);
            SetControlEnabled(browseButton, true);
            SetControlText(sizeLabel, Module.br<string>(3798316593u));
            SetControlText(speedLabel, Module.bn<string>(67114927u));
            SetControlText(percentLabel, Module.bo<string>(4093824365u));
            if (isBusy)
            {
                SetControlText(statusGroup, Module.br<string>(2069626024u));
            }
            else
            {
                SetControlText(statusGroup, Module.br<string>(3482469465u));
            }
        }
        catch (Exception ex)
        {
            // During a run-all, this path returns right after logging and advancing, leaving the
            // counter and labels as they were. Only an interactive session resets them.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(browseButton, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(1642293551u), GetNewLine());
                ClickButton(ShutdownApplyButton);
                return;
            }

            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            browseButtonRetries = 0;
            SetProgressValue(progressBar, 0);
            SetControlEnabled(browseButton, true);
            SetControlText(sizeLabel, Module.bn<string>(2653990523u));
            SetControlText(speedLabel, Module.br<string>(2350961781u));
            SetControlText(percentLabel, Module.bn<string>(2861317474u));
            SetControlText(statusGroup, Module.bo<string>(3739145942u));
        }
    }
}
