/*
 * Starts, monitors and finishes a download for this form. StartDownload3 uses the OS bitness, the
 * state of the Downloads folder and NeedsUpdate to decide whether to launch the existing program
 * or fetch a new copy, then creates a WebClient that writes Setup.exe in the startup folder. The
 * shared webClient field marks a download in progress: it is set before the async call and cleared
 * on completion or failure. OnDownloadProgressChanged16 updates the labels and records totalBytes,
 * which OnDownloadCompleted16 compares against the saved file size to decide between retrying and
 * handing off to a BackgroundWorker that runs ExtractArchives. When isBusy is true, failures
 * append a marker to logText and click ExtraActionButton5 instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    #region Event handlers

    /// <summary>
    /// Returns at once if a client already exists. Otherwise it disables LinkActionButton4 and
    /// re-enables it on every path that ends without starting a download, so the button stays
    /// disabled only while a download runs.
    /// </summary>
    private void StartDownload3(object sender, EventArgs e)
    {
        try
        {
            // A non-null webClient means an earlier download has not yet reached
            // OnDownloadCompleted16, so a second one is refused.
            if (HasWebClient())
            {
                ShowMessageBox("A download is already running. Please wait until it has finished.", "Download in progress", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(LinkActionButton4, false);
            // The two branches differ only in the config name (GitHub-Master for 32-bit,
            // GitLab-Master for 64-bit) and the executable expected in Downloads (Program.exe or
            // Program64.exe). Each branch either returns or falls through to the download below
            // with a freshly created Downloads folder.
            if (!Is64BitOs())
            {
                LoadConfig("GitHub-Master");
                // A missing folder is created and a download follows; a folder without the program
                // is wiped and recreated, then a download follows.
                if (!DirectoryExists(JoinPaths(GetStartupPath(), "Downloads")))
                {
                    EnsureDirectory(JoinPaths(GetStartupPath(), "Downloads"));
                }
                else if (!FileExists(JoinPaths(GetStartupPath(), @"Downloads\Program.exe")))
                {
                    DeleteDirectory(JoinPaths(GetStartupPath(), "Downloads"), true);
                    EnsureDirectory(JoinPaths(GetStartupPath(), "Downloads"));
                }
                else if (NeedsUpdate(JoinPaths(GetStartupPath(), "Programs.txt"), sourceUrl))
                {
                    // NeedsUpdate, given Programs.txt and sourceUrl, reported a newer version.
                    // When isBusy is set, the update is taken without asking.
                    if (isBusy)
                    {
                        DeleteDirectory(JoinPaths(GetStartupPath(), "Downloads"), true);
                        EnsureDirectory(JoinPaths(GetStartupPath(), "Downloads"));
                    }
                    else
                    {
                        // Yes wipes the folder and downloads; No runs the installed copy; Cancel,
                        // or closing the dialog, only re-enables the button.
                        DialogResult answer = ShowMessageBox(JoinFourStrings("A newer version is available. Do you want to download it now?", GetNewLine(), GetNewLine(), "Program Version Archives Download Tool Question"), "Are you sure?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(LinkActionButton4, true);
                            RunProcess(JoinPaths(GetStartupPath(), "Downloads"), "Program.exe");
                            return;
                        }

                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(LinkActionButton4, true);
                            return;
                        }

                        DeleteDirectory(JoinPaths(GetStartupPath(), "Downloads"), true);
                        EnsureDirectory(JoinPaths(GetStartupPath(), "Downloads"));
                    }
                }
                else
                {
                    // No update needed: with isBusy set, control passes to ExtraActionButton5;
                    // otherwise the installed program is started directly.
                    SetControlEnabled(LinkActionButton4, true);
                    if (isBusy)
                    {
                        ClickButton(ExtraActionButton5);
                    }
                    else
                    {
                        RunProcess(JoinPaths(GetStartupPath(), "Downloads"), "Program.exe");
                    }

                    return;
                }
            }
            else
            {
                // Same decision sequence as the 32-bit branch, checking for Program64.exe instead.
                LoadConfig("GitLab-Master");
                if (!DirectoryExists(JoinPaths(GetStartupPath(), "Downloads")))
                {
                    EnsureDirectory(JoinPaths(GetStartupPath(), "Downloads"));
                }
                else if (!FileExists(JoinPaths(GetStartupPath(), @"Downloads\Program64.exe")))
                {
                    DeleteDirectory(JoinPaths(GetStartupPath(), "Downloads"), true);
                    EnsureDirectory(JoinPaths(GetStartupPath(), "Downloads"));
                }
                else if (NeedsUpdate(JoinPaths(GetStartupPath(), "Programs.txt"), sourceUrl))
                {
                    if (isBusy)
                    {
                        DeleteDirectory(JoinPaths(GetStartupPath(), "Downloads"), true);
                        EnsureDirectory(JoinPaths(GetStartupPath(), "Downloads"));
                    }
                    else
                    {
                        DialogResult answer = ShowMessageBox(JoinFourStrings("A newer version is available. Do you want to download it now?", GetNewLine(), GetNewLine(), "Program Version Archives Download Tool Question"), "Are you sure?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(LinkActionButton4, true);
                            RunProcess(JoinPaths(GetStartupPath(), "Downloads"), "Program64.exe");
                            return;
                        }

                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(LinkActionButton4, true);
                            return;
                        }

                        DeleteDirectory(JoinPaths(GetStartupPath(), "Downloads"), true);
                        EnsureDirectory(JoinPaths(GetStartupPath(), "Downloads"));
                    }
                }
                else
                {
                    SetControlEnabled(LinkActionButton4, true);
                    if (isBusy)
                    {
                        ClickButton(ExtraActionButton5);
                    }
                    else
                    {
                        RunProcess(JoinPaths(GetStartupPath(), "Downloads"), "Program64.exe");
                    }

                    return;
                }
            }

            // Reached only after Downloads was created or recreated. The config is loaded again
            // with the same bitness choice, both before DownloadFile and before the client is
            // built.
            if (Is64BitOs())
            {
                LoadConfig("GitLab-Master");
            }
            else
            {
                LoadConfig("GitHub-Master");
            }

            // A false result from DownloadFile ends the attempt; with isBusy set the failure is
            // logged as Path$ and passed on through ExtraActionButton5, otherwise the Programs.txt
            // error is shown.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(LinkActionButton4, true);
                    logText = JoinThreeStrings(logText, "Path$", GetNewLine());
                    ClickButton(ExtraActionButton5);
                }
                else
                {
                    ShowMessageWithOptions(JoinFourStrings("Error! The download link was not found in 'Programs.txt'!", GetNewLine(), GetNewLine(), "Invalid Program Name"), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "");
                    SetControlEnabled(LinkActionButton4, true);
                }

                return;
            }

            if (Is64BitOs())
            {
                LoadConfig("GitLab-Master");
            }
            else
            {
                LoadConfig("GitHub-Master");
            }

            // The client is stored both locally and in webClient, so from here on the field blocks
            // re-entry. If wiring or starting fails, the inner catch disposes it and rethrows to
            // the outer catch, which clears the field.
            WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadCompletedHandler(webClient, OnDownloadCompleted16);
                AddDownloadProgressHandler(webClient, OnDownloadProgressChanged16);
                // The stopwatch starts before the async call, so the speed shown by
                // OnDownloadProgressChanged16 is measured from the request.
                StartStopwatch(stopwatch);
                // The file is written as Setup.exe in the startup folder, not into Downloads;
                // OnDownloadCompleted16 checks its size there and deletes it on cancellation.
                DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), "Setup.exe"));
            }
            catch
            {
                if (client != null)
                {
                    DisposeResource(client);
                }

                throw;
            }
        }
        catch (Exception ex)
        {
            // Catches failures from the decision steps and from starting the client. Clearing
            // webClient lets the next click start again. With isBusy set, the failure is logged as
            // Path% rather than shown.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(LinkActionButton4, true);
                logText = JoinThreeStrings(logText, "Path%", GetNewLine());
                ClickButton(ExtraActionButton5);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            SetControlEnabled(LinkActionButton4, true);
        }
    }

    private void OnDownloadProgressChanged16(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and then by elapsed seconds: 2,097,152 bytes
        // after 4 s gives 2048 / 4 = 512.00 kb/s.
        speedLabel2.Text = string.Format("{0} kb/s", (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage + @"%";
        // Sizes are converted to MB by dividing by 1024 twice, so 5,242,880 bytes shows as 5.00
        // MB.
        sizeLabel.Text = string.Format("{0:0.00} MB / {1:0.00} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // totalBytes keeps the size reported by the latest progress event; OnDownloadCompleted16
        // uses it as the expected length of Setup.exe.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Runs when the WebClient's async download ends. It releases the client first, then takes one
    /// of three paths: cleanup after cancellation, a retry after a size mismatch, or extraction in
    /// a BackgroundWorker.
    /// </summary>
    private void OnDownloadCompleted16(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // webClient is cleared before any branch, so a later HasWebClient check sees no
            // download in progress, including during the retry started below.
            ResetStopwatch(stopwatch);
            if (webClient != null)
            {
                DisposeResource(webClient);
            }

            webClient = null;
            // On cancellation the partial Setup.exe is deleted and the progress controls return to
            // their idle text; the message shown depends on whether an internet connection is
            // found.
            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    if (IsInternetAvailable())
                    {
                        ShowMessageBox("Download cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        if (FileExists(JoinPaths(GetStartupPath(), "Setup.exe")))
                        {
                            DeleteFile(JoinPaths(GetStartupPath(), "Setup.exe"));
                        }

                        SetProgressValue(progressBar2, 0);
                        SetControlText(sizeLabel, "Ready");
                        SetControlText(speedLabel2, @"0 kb/s");
                        SetControlText(percentLabel2, @"0%");
                        SetControlText(messageLabel, "");
                        if (isBusy)
                        {
                            ResetStatusLabels();
                        }

                        SetControlEnabled(LinkActionButton4, true);
                    }
                }
                else
                {
                    ShowMessageBox("Error: Download failure! No internet connection was found.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinPaths(GetStartupPath(), "Setup.exe")))
                    {
                        DeleteFile(JoinPaths(GetStartupPath(), "Setup.exe"));
                    }

                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel, "Ready");
                    SetControlText(speedLabel2, @"0 kb/s");
                    SetControlText(percentLabel2, @"0%");
                    SetControlText(messageLabel, "");
                    if (isBusy)
                    {
                        ResetStatusLabels();
                    }

                    SetControlEnabled(LinkActionButton4, true);
                }

                return;
            }

            // A size different from totalBytes counts as a failed download. Starting from 0, the
            // first mismatch raises Counter23 to 1 and the second to 2, each time retrying; the
            // third mismatch finds it at 2, reports the failure and resets it to 0.
            if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), "Setup.exe"))) != totalBytes)
            {
                if (Counter23 >= 2)
                {
                    if (isBusy)
                    {
                        SetControlEnabled(LinkActionButton4, true);
                        SetControlText(messageLabel, "");
                        logText = JoinThreeStrings(logText, "Path$", GetNewLine());
                        ClickButton(ExtraActionButton5);
                    }
                    else
                    {
                        ShowMessageBox("Error: Download failure! Seems like the download failed... Maybe there was a network error.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    Counter23 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel, "Ready");
                    SetControlText(speedLabel2, @"0 kb/s");
                    SetControlText(percentLabel2, @"0%");
                    SetControlText(messageLabel, "");
                    SetControlEnabled(LinkActionButton4, true);
                    return;
                }

                Counter23++;
                // With no Downloads folder, StartDownload3 takes its missing-folder branch and
                // downloads again without asking.
                if (DirectoryExists(JoinPaths(GetStartupPath(), "Downloads")))
                {
                    DeleteDirectory(JoinPaths(GetStartupPath(), "Downloads"), true);
                }

                SetControlText(messageLabel, "Retrying download...");
                // The button is enabled just around the programmatic click and disabled again
                // while the retry runs.
                SetControlEnabled(LinkActionButton4, true);
                ClickButton(LinkActionButton4);
                SetControlEnabled(LinkActionButton4, false);
                return;
            }

            if (!isBusy)
            {
                SetControlText(statusLabel, "Placing into save location");
            }

            // ExtractArchives does the work on the worker thread, and OnArchiveCompleted runs once
            // it finishes.
            BackgroundWorker worker = CreateWorker();
            AddDoWorkHandler(worker, ExtractArchives);
            AddCompletedHandler(worker, OnArchiveCompleted);
            StartWorker(worker);
        }
        catch (Exception ex)
        {
            // Same handling as the catch in StartDownload3: clear the client, then either log
            // Path% and hand off to ExtraActionButton5 when isBusy is set, or show the exception
            // message.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(LinkActionButton4, true);
                logText = JoinThreeStrings(logText, "Path%", GetNewLine());
                ClickButton(ExtraActionButton5);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            SetControlEnabled(LinkActionButton4, true);
        }
    }

    #endregion
}
