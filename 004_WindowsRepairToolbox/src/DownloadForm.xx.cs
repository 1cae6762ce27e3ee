/*
 * Downloads a file from sourceUrl into a folder under the startup path, shows its progress, checks
 * the finished file's size, and then either runs a program from that folder or passes control on
 * by clicking startButton5. OnDownloadClick2 checks the local folder and file to decide whether to
 * create, wipe, ask the user, or skip the download, and then starts an asynchronous download
 * handled by HandleDownloadProgress2 and HandleDownloadCompleted2. These three share webClient,
 * stopwatch, totalBytes and Counter09. When isBusy is true, the code shows no dialogs: it adds a
 * line to logText and clicks startButton5 instead.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    #region Private Members
    /// <summary>
    /// Runs when the download button is clicked. It may also be clicked from code, both by the
    /// completion handler when it retries and by other paths that continue on with startButton5.
    /// </summary>
    private void OnDownloadClick2(object sender, EventArgs e)
    {
        try
        {
            // Shows a warning and stops if a client is already held, so a second download cannot
            // start over a running one.
            if (HasWebClient())
            {
                ShowMessageBox(Module.bx<string>(2856774184u), Module.bz<string>(2564960613u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Disables the button while this method runs. Every early return below turns it back
            // on, except the download path, where the completion handler turns it back on.
            SetControlEnabled(ExtraActionButton4, false);
            LoadConfig(Module.cb<string>(2199049638u));
            // Asks for confirmation only in interactive mode and only when messageLabel differs
            // from the expected text. The default button is No, and answering No restores the
            // button.
            if (AreDifferent(GetControlText(messageLabel), Module.ca<string>(3655184571u)) && !isBusy)
            {
                if (ShowMessageBox(ConcatStrings(new string[] { Module.ca<string>(2279175152u), GetNewLine(), GetNewLine(), Module.cb<string>(1733166073u), GetNewLine(), GetNewLine(), Module.cb<string>(2163292364u) }), Module.cc<string>(1318611719u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    SetControlEnabled(ExtraActionButton4, true);
                    return;
                }
            }

            // Chooses one case: if the folder is missing, create it and download; if the folder
            // exists but the file is missing, recreate the folder and download; if NeedsUpdate
            // reports a newer source, refresh; otherwise use what is already there.
            if (!DirectoryExists(JoinPaths(GetStartupPath(), Module.bz<string>(3943848719u))))
            {
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(3943848719u)));
            }
            else if (!FileExists(JoinPaths(GetStartupPath(), Module.ca<string>(1548003269u))))
            {
                DeleteDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(3735789263u)), true);
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(458557033u)));
            }
            else if (NeedsUpdate(JoinPaths(GetStartupPath(), Module.cb<string>(1154754075u)), sourceUrl))
            {
                // When isBusy is true, the old folder is replaced without asking.
                if (isBusy)
                {
                    DeleteDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(458557033u)), true);
                    EnsureDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(360370745u)));
                }
                else
                {
                    // Yes falls through to wipe the folder and download. No runs the existing copy
                    // without downloading. Cancel, or any other result, only turns the button back
                    // on.
                    DialogResult answer = ShowMessageBox(JoinFourStrings(Module.cb<string>(209356714u), GetNewLine(), GetNewLine(), Module.cb<string>(2061277153u)), Module.cc<string>(685437449u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(ExtraActionButton4, true);
                        RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(360370745u)), Module.ca<string>(979950655u));
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(ExtraActionButton4, true);
                        return;
                    }
                    DeleteDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(3943848719u)), true);
                    EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(3735789263u)));
                }
            }
            else
            {
                // Nothing needs downloading. When isBusy is true, the flow moves on to
                // startButton5; otherwise the local program is started.
                SetControlEnabled(ExtraActionButton4, true);
                if (isBusy)
                {
                    ClickButton(startButton5);
                }
                else
                {
                    RunProcess(JoinPaths(GetStartupPath(), Module.bz<string>(3943848719u)), Module.bz<string>(1000936895u));
                }
                return;
            }

            // DownloadFile(sourceUrl) decides whether the transfer happens at all. If it returns
            // false, isBusy mode logs and moves on, and interactive mode shows an error.
            if (DownloadFile(sourceUrl))
            {
                // The client is stored in the webClient field, which holds it until the completion
                // handler or a catch block sets it to null.
                using (webClient = CreateWebClient())
                {
                    AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadCompleted2));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(HandleDownloadProgress2));
                    // Starts the stopwatch right before the transfer begins, so the speed figures
                    // use only this download's time. The completion handler resets it.
                    StartStopwatch(stopwatch);
                    DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), Module.bz<string>(2363086093u)));
                }
            }
            else if (isBusy)
            {
                SetControlEnabled(ExtraActionButton4, true);
                logText = JoinThreeStrings(logText, Module.cb<string>(729884395u), GetNewLine());
                ClickButton(startButton5);
            }
            else
            {
                ShowMessageWithOptions(JoinFourStrings(Module.bx<string>(1366783719u), GetNewLine(), GetNewLine(), Module.cb<string>(320784548u)), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.cc<string>(2809747175u));
                SetControlEnabled(ExtraActionButton4, true);
            }
        }
        catch (Exception ex)
        {
            // Releases the client reference on any failure. When isBusy is true, the failure goes
            // into logText and the flow continues through startButton5 instead of stopping.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ExtraActionButton4, true);
                logText = JoinThreeStrings(logText, Module.cb<string>(729884395u), GetNewLine());
                ClickButton(startButton5);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(ExtraActionButton4, true);
            }
        }
    }

    /// <summary>
    /// Updates the speed, percent and size labels and the progress bar for each progress event, and
    /// stores the expected total size.
    /// </summary>
    private void HandleDownloadProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by elapsed seconds. For example, 5,242,880
        // bytes after 10 seconds gives 512.
        speedLabel2.Text = string.Format(Module.bx<string>(1873102082u), (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(Module.ca<string>(2760503897u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.cb<string>(1807859226u);
        // Both sizes are divided by 1024 twice, so 10,485,760 bytes shows as 10.
        sizeLabel.Text = string.Format(Module.bz<string>(1683735766u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ca<string>(2747524224u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bx<string>(815504809u)));
        // Keeps the latest expected total, which the completion handler compares with the file on
        // disk.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Runs when the transfer ends, whether it finished, was cancelled or failed.
    /// </summary>
    private void HandleDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Releases the client and resets the stopwatch, progress bar and button before any
            // branch, so every outcome starts from the same idle state.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(ExtraActionButton4, true);

            // A cancelled download gets a different message and icon depending on whether the
            // internet is reachable. Both cases delete the partial file and, when isBusy is true,
            // reset the status labels.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.ca<string>(2018262226u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinPaths(GetStartupPath(), Module.ca<string>(1548003269u))))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), Module.bz<string>(2363086093u)));
                }
                if (isBusy)
                {
                    ResetStatusLabels();
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bx<string>(1870294334u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinPaths(GetStartupPath(), Module.cb<string>(1154754075u))))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), Module.bz<string>(2363086093u)));
                }
                if (isBusy)
                {
                    ResetStatusLabels();
                }
            }

            // Resets the labels for every outcome. A cancelled download stops here and never
            // reaches the size check.
            SetControlText(sizeLabel, Module.cb<string>(2179062197u));
            SetControlText(speedLabel2, Module.bz<string>(2578376930u));
            SetControlText(percentLabel2, Module.ca<string>(561648115u));
            SetControlText(messageLabel, "");
            if (IsCancelled(e))
            {
                return;
            }

            // A size that differs from the last reported total is treated as a broken download.
            if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), Module.bz<string>(2363086093u)))) != totalBytes)
            {
                // Counter09 allows two automatic retries, at values 0 and 1. The third mismatch
                // falls through to the isBusy or dialog branch.
                if (Counter09 < 2)
                {
                    Counter09++;
                    if (DirectoryExists(JoinPaths(GetStartupPath(), Module.ca<string>(3735789263u))))
                    {
                        DeleteDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(3738407056u)), true);
                    }
                    // The button is enabled only long enough to be clicked, which re-enters
                    // OnDownloadClick2, and is then disabled again.
                    SetControlText(messageLabel, Module.cb<string>(4210869605u));
                    SetControlEnabled(ExtraActionButton4, true);
                    ClickButton(ExtraActionButton4);
                    SetControlEnabled(ExtraActionButton4, false);
                }
                else if (isBusy)
                {
                    SetControlEnabled(ExtraActionButton4, true);
                    SetControlText(messageLabel, "");
                    logText = JoinThreeStrings(logText, Module.cb<string>(729884395u), GetNewLine());
                    ClickButton(startButton5);
                }
                else
                {
                    // In interactive mode, the final failure shows an error and sets Counter09
                    // back to 0, so a later manual click gets two retries again.
                    ShowMessageBox(Module.cb<string>(3305385530u), Module.cc<string>(457911901u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    Counter09 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlEnabled(ExtraActionButton4, true);
                    SetControlText(sizeLabel, Module.bx<string>(4005143116u));
                    SetControlText(speedLabel2, Module.cb<string>(2527160718u));
                    SetControlText(percentLabel2, Module.cc<string>(3525926197u));
                    SetControlText(messageLabel, "");
                }
            }
            else
            {
                // The size matches. When isBusy is true, the flow moves on to startButton5;
                // otherwise the downloaded program is started.
                SetControlEnabled(ExtraActionButton4, true);
                if (isBusy)
                {
                    ClickButton(startButton5);
                }
                else
                {
                    RunProcess(JoinPaths(GetStartupPath(), Module.cb<string>(458557033u)), Module.ca<string>(979950655u));
                }
            }
        }
        catch (Exception ex)
        {
            // Unlike the click handler's catch block, this one turns the button back on after both
            // branches.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ExtraActionButton4, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(3715141565u), GetNewLine());
                ClickButton(startButton5);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(ExtraActionButton4, true);
        }
    }

    /// <summary>
    /// On legacy Windows, shows a message only; otherwise starts a process from a fixed path. Any
    /// error is shown in a dialog.
    /// </summary>
    private void OnHelpClick(object sender, EventArgs e)
    {
        try
        {
            if (IsLegacyWindows())
            {
                ShowMessageBox(Module.ca<string>(2048820386u), Module.cc<string>(553504170u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                StartProcessPath(Module.cc<string>(1440854062u));
            }
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Uses the same active-client check as the download button. On legacy Windows, isBusy mode
    /// clicks CancelButton and interactive mode shows a warning; otherwise the work goes to
    /// RunSetup.
    /// </summary>
    private void OnStartClick(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBox(Module.bx<string>(2856774184u), Module.bx<string>(691040174u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            if (IsLegacyWindows())
            {
                if (isBusy)
                {
                    ClickButton(CancelButton);
                }
                else
                {
                    ShowMessageBox(Module.cc<string>(3073771682u), Module.bx<string>(2473036431u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
                return;
            }
            RunSetup();
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Picks BeginDownload on a 64-bit OS and StartDownload otherwise. Exceptions from either are
    /// caught here and shown to the user.
    /// </summary>
    private void RunSetup()
    {
        try
        {
            if (Is64BitOs())
            {
                BeginDownload();
            }
            else
            {
                StartDownload();
            }
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
    #endregion
}
