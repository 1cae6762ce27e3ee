/*
 * Runs the download-and-launch flow for a repair tool and the form's related buttons.
 * StartDownload decides whether the tool on disk is used as is or replaced. It checks a page for a
 * newer size, asks the user, then starts an asynchronous download. HandleDownloadProgress updates
 * the labels and stores the expected byte count in totalBytes. HandleDownloadCompleted compares
 * the saved file with that count, retries or gives up, and on a match hands the archive to a
 * background worker. The fields webClient, stopwatch, retryCount2, isBusy2 and logText are shared
 * across these handlers, so their order of updates matters.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Picks one of four outcomes: cancelled while offline, cancelled while online, finished with a
    /// size mismatch, or finished intact. Each outcome resets the labels and buttons its own way,
    /// and any exception falls through to a common UI reset.
    /// </summary>
    private void HandleDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset here so the speed figure for the next download is measured
            // from zero rather than from this transfer's start.
            ResetStopwatch(stopwatch);
            webClient = null;

            // Both cancelled branches test the same flag, so the offline case must come first or
            // the online branch would catch it.
            if (IsAsyncCancelled(e) && !CanReachInternet())
            {
                ShowMessage("<string 3871728321>", "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), "<string 1536589680>")))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), "<string 2586206773>"));
                }

                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, "<string 3136968198>");
                SetControlText(speedLabel, "<string 478830171>");
                SetControlText(percentLabel, "<string 718597002>");
                SetControlText(messageLabel, "");
                // When isBusy2 is set, ResetInterface takes over restoring the form instead of
                // just re-enabling the start button.
                if (!isBusy2)
                {
                    SetControlEnabled(startButton8, true);
                }
                else
                {
                    ResetInterface();
                }
            }
            else if (IsAsyncCancelled(e))
            {
                ShowMessage("<string 2388735608>", "", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), "<string 1128706744>")))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), "<string 1128706744>"));
                    SetControlText(messageLabel, "");
                    if (!isBusy2)
                    {
                        SetControlEnabled(startButton8, true);
                    }
                    else
                    {
                        webClient = null;
                    }
                }
                else
                {
                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, "<string 1842166688>");
                    SetControlText(speedLabel, "<string 2992627556>");
                    SetControlText(percentLabel, "<string 4042727670>");
                }
            }
            else if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), "<string 2586206773>"))) != totalBytes)
            {
                // retryCount2 allows two automatic retries: the first mismatch moves it from 0 to
                // 1 and the second from 1 to 2, and on the third mismatch 2 is not below 2, so the
                // else branch gives up and sets it back to 0.
                if (retryCount2 < 2)
                {
                    retryCount2++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), "<string 2578666117>")))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), "<string 2578666117>"), true);
                    }

                    SetControlText(messageLabel, "<string 197665104>");
                    // The start button is enabled around the programmatic click and disabled right
                    // after, so the user cannot start a second download while the retry runs.
                    SetControlEnabled(startButton8, true);
                    ClickButton(startButton8);
                    SetControlEnabled(startButton8, false);
                }
                else
                {
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), "<string 82936391>")))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), "<string 2578666117>"), true);
                    }

                    if (!isBusy2)
                    {
                        ShowMessage("<string 3223759064>", "<string 3446774688>", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        SetControlEnabled(startButton8, true);
                        SetControlText(messageLabel, "");
                        // With isBusy2 set, the failure is appended to logText and the cancel
                        // button is clicked instead of showing a message box.
                        logText = ConcatThreeStrings(logText, "<string 21794551>", GetNewLine());
                        ClickButton(cancelButton23);
                    }

                    // The counter is cleared so a later, separate download gets its full two
                    // retries again.
                    retryCount2 = 0;
                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, "<string 360872741>");
                    SetControlText(speedLabel, "<string 2239868836>");
                    SetControlText(percentLabel, "<string 251061805>");
                    SetControlText(messageLabel, "");
                    SetControlEnabled(startButton8, true);
                }
            }
            else
            {
                if (!isBusy2)
                {
                    SetControlText(statusLabel2, "<string 4202158802>");
                }

                // Extraction runs on a BackgroundWorker so the form stays responsive, and
                // OnInstallCompleted is called once ExtractArchiveEntries returns.
                BackgroundWorker worker = CreateWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveEntries));
                AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnInstallCompleted));
                StartWorker(worker);
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            retryCount2 = 0;
            SetProgressBarValue(progressBar, 0);
            SetControlText(statusLabel, "<string 3136968198>");
            SetControlText(speedLabel, "<string 2992627556>");
            SetControlText(percentLabel, "<string 718597002>");
            SetControlEnabled(startButton8, true);
            SetControlText(messageLabel, "");
            // The catch path handles isBusy2 the same way as the exhausted-retry branch: it logs
            // the failure and clicks cancel.
            if (isBusy2)
            {
                logText = ConcatThreeStrings(logText, "<string 21794551>", GetNewLine());
                ClickButton(cancelButton23);
            }
            webClient = null;
        }
    }

    /// <summary>
    /// Starts a process, then waits about five seconds while still pumping window messages before
    /// showing SystemInfoForm.
    /// </summary>
    private void ShowDelayedWindow(object sender, EventArgs e)
    {
        try
        {
            StartProcessByPath("<string 2159955070>");
            DateTime start = DateTime.Now;
            TimeSpan elapsed = default(TimeSpan);
            // elapsed.Seconds is the seconds part of the TimeSpan, not the total, but the loop
            // ends at 5 long before that part could wrap at 60.
            while (elapsed.Seconds < 5)
            {
                // Processing events on each 1 ms pass keeps the form repainting and answering
                // input during the wait.
                ProcessEvents();
                SleepThread(1);
                DateTime now = DateTime.Now;
                elapsed = now.Subtract(start);
            }

            SystemInfoForm form = new SystemInfoForm();
            form.Show();
            form.Activate();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Opens a SystemInfoForm2 window and brings it to the front.
    /// </summary>
    private void StartTask(object sender, EventArgs e)
    {
        SystemInfoForm2 form = new SystemInfoForm2();
        ShowControl(form);
        ActivateForm(form);
    }

    /// <summary>
    /// Returns early in several cases: a client is already active, an install is pending under
    /// isBusy2, the current tool is launched, or the user cancels. Otherwise it falls through to
    /// the download at the end.
    /// </summary>
    private void StartDownload(object sender, EventArgs e)
    {
        bool isNewerVersion = false;
        try
        {
            if (IsClientActive())
            {
                ShowMessage("<string 3531151380>", "<string 2987977595>", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PrepareInterface();
            // When isBusy2 and isInstallPending are both set, the call only resets the interface
            // and clears the pending flag.
            if (isBusy2 && isInstallPending)
            {
                try
                {
                    ResetInterface();
                    isInstallPending = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }

            // Which settings file is loaded depends on isBusy2 and installPath, and the cancel
            // button's enabled state is set to match.
            LoadGlobalSetting("<string 2287784947>");
            if (isBusy2)
            {
                SetControlEnabled(cancelButton23, false);
                LoadSettingsFromXml("<string 1907976320>");
            }
            else if (StringsEqual(installPath, "<string 751854042>"))
            {
                LoadSettingsFromXml("<string 2764279544>");
                SetControlEnabled(cancelButton23, true);
            }
            else
            {
                LoadSettingsFromXml("<string 3062413733>");
            }

            string toolFolder = ConcatStrings(GetStartupPath(), "<string 3949403506>");
            // The tool folder is created if missing, or wiped and recreated if it exists without
            // the executable; in both cases the flow goes straight to the download.
            if (!DirectoryExists(toolFolder))
            {
                CreateDirectoryPath(toolFolder);
            }
            else if (!FileExists(ConcatThreeStrings(GetStartupPath(), "<string 753923844>", fileName)))
            {
                DeleteDirectory(toolFolder, true);
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), "<string 3065489342>"));
            }
            else
            {
                // Without internet access isNewerVersion stays false, so the installed tool is
                // launched without checking for an update.
                if (!CanReachInternet())
                {
                    isNewerVersion = false;
                }
                else
                {
                    webClient = CreateWebClient();
                    using (var client = webClient)
                    {
                        string content = DownloadStringContent(webClient, downloadUrl);
                        Match match = MatchRegex(CreateRegex("<string 3982081467>"), content);
                        if (IsGroupSuccess(match))
                        {
                            string remoteValue = ObjectToString(match);
                            // IsRemoteSizeLarger compares the local executable with the value the
                            // regex pulled from the page and decides whether an update is offered.
                            isNewerVersion = IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), "<string 4262408605>", fileName), remoteValue);
                        }
                    }
                    webClient = null;
                }

                if (!isNewerVersion)
                {
                    // On a 64-bit OS the executable is launched from a different folder under the
                    // startup path than toolFolder.
                    if (Is64BitOs())
                    {
                        LaunchExecutable(ConcatStrings(GetStartupPath(), "<string 3614209931>"), fileName);
                    }
                    else
                    {
                        LaunchExecutable(toolFolder, fileName);
                    }
                    SetControlEnabled(cancelButton23, true);
                    return;
                }

                DialogResult answer = ShowMessage(
                    ConcatFourStrings("<string 1388740962>", GetNewLine(), GetNewLine(), "<string 1137595290>"),
                    "<string 321378508>",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);
                // No launches the existing tool, Cancel or any other answer just returns, and only
                // Yes deletes and recreates the folder before downloading.
                if (answer == DialogResult.No)
                {
                    LaunchExecutable(toolFolder, fileName);
                    SetControlEnabled(cancelButton23, true);
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    SetControlEnabled(cancelButton23, true);
                    return;
                }

                DeleteDirectory(ConcatStrings(GetStartupPath(), "<string 3065489342>"), true);
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), "<string 3065489342>"));
            }

            CreateDirectoryPath(ConcatStrings(GetStartupPath(), "<string 4212239021>"));

            // If TryDownloadFile fails for downloadUrl, an error dialog is shown and nothing is
            // downloaded.
            if (!TryDownloadFile(downloadUrl))
            {
                ShowMessageWithOptions(
                    ConcatFourStrings("<string 3332844317>", GetNewLine(), GetNewLine(), "<string 1075625832>"),
                    "<string 3191832353>",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1,
                    default(MessageBoxOptions),
                    "<string 2425953677>");
                SetControlEnabled(cancelButton23, true);
                return;
            }

            webClient = CreateWebClient();
            using (var client = webClient)
            {
                // The page is fetched again and a second pattern pulls the file link out of it;
                // the download only starts if that group matched.
                string content = DownloadStringContent(webClient, downloadUrl);
                Match match = MatchRegex(CreateRegex("<string 2667464797>"), content);
                if (IsGroupSuccess(match))
                {
                    string value = ObjectToString(match);
                    // The handlers are attached and the stopwatch started before
                    // DownloadFileAsyncToPath, so the first progress event already has a running
                    // clock.
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted2));
                    AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(HandleDownloadProgress));
                    StartStopwatch(stopwatch);
                    DownloadFileAsyncToPath(webClient, CreateUri(value), ConcatStrings(GetStartupPath(), "<string 819303009>"));
                }
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            // With isBusy2 set, the error is logged and retryButton is clicked instead of leaving
            // the user at the dialog.
            if (isBusy2)
            {
                SetControlEnabled(cancelButton23, true);
                logText = ConcatThreeStrings(logText, "<string 2701415874>", GetNewLine());
                ClickButton(retryButton);
            }
            webClient = null;
            SetControlEnabled(cancelButton23, true);
        }
    }

    /// <summary>
    /// Speed is bytes received divided by 1024 and by elapsed seconds: 2,097,152 bytes after 4
    /// seconds gives 2048 / 4 = 512.00 kb/s.
    /// </summary>
    private void HandleDownloadProgress(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        // Calculate download speed and output it to the speed label.
        speedLabel.Text = string.Format("{0} kb/s",
                  (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));

        // ProgressPercentage is 0 to 100, which fits the progress bar's range.
        progressBar.Value = e.ProgressPercentage;

        // Show the percentage on our label
        percentLabel.Text = e.ProgressPercentage.ToString() + "%";

        // save filesize
        totalBytes = e.TotalBytesToReceive;

        // Update the label with how much data have been downloaded so far and the total size of the file we are currently downloading
        statusLabel.Text = string.Format(
            "Downloaded {0} MBs out of {1} MBs",
            (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
    }
}
