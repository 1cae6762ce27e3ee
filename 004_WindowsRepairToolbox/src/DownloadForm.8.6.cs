/*
 * Runs two download flows from the form: Big-Fixer through StartDownload2 and the Zap option
 * through OnRetryClick. Each flow disables its own button, chooses between creating, resetting or
 * reusing folders under the startup path, and then starts an asynchronous WebClient download whose
 * progress and completion events go to the handlers wired up beside it. The flows share several
 * fields: webClient holds the active client and is cleared on completion or error, stopwatch times
 * the transfer, totalBytes carries the expected size from progress to completion, and counter11
 * counts retries. isBusy2 switches each outcome between dialogs for the user and a log line
 * followed by a click that moves on to the next step.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Button107 is off for the whole attempt. Every exit that starts no download turns it back on,
    /// and when a download does start it stays off until OnDownloadCompleted8 ends it.
    /// </summary>
    private void StartDownload2(object sender, EventArgs e)
    {
        DialogResult result;
        try
        {
            // Returning here keeps a second download from replacing the shared webClient,
            // stopwatch and totalBytes while one is still running.
            if (IsDownloading())
            {
                ShowMessageWithOptions("A download is already in progress.", "Download in Progress", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(this.Button107, false);
            LoadConfig("\r\nBIG-FIXER OPTION SELECTED\r\n");
            // Four cases are tried in order. With no folder, it is created and the download
            // follows. With the folder but no file, the folders are reset and a Big_Fixer.tmp
            // marker is made. When CheckRemoteFile is false, nothing is downloaded. Otherwise the
            // files are replaced, silently when isBusy2 is set and after asking the user when it
            // is not.
            if (!DirectoryExists(CombinePaths(GetStartupPath(), "\\Big_Fixer")))
            {
                EnsureDirectory(CombinePaths(GetStartupPath(), "\\Big_Fixer"));
            }
            else if (!FileExists(JoinThreeStrings(GetStartupPath(), "\\Big_Fixer.db", this.targetFolder)))
            {
                DeleteDirectory(CombinePaths(GetStartupPath(), "\\Big_Fixer.db"), true);
                EnsureDirectory(CombinePaths(GetStartupPath(), "\\Big_Fixer.tmp"));
            }
            else if (!CheckRemoteFile(JoinThreeStrings(GetStartupPath(), "\\Big_Fixer.db", this.targetFolder), this.sourceUrl2))
            {
                // No download is needed on this branch. In isBusy2 mode the sequence moves on by
                // clicking Button36; otherwise the existing executable is launched from
                // targetFolder.
                SetControlEnabled(this.Button107, true);
                if (this.isBusy2)
                {
                    ClickButton(this.Button36);
                }
                else
                {
                    LaunchInstaller(CombinePaths(GetStartupPath(), "\\Big_Fixer.exe"), this.targetFolder);
                }
                return;
            }
            else if (this.isBusy2)
            {
                DeleteDirectory(CombinePaths(GetStartupPath(), "\\Big_Fixer.exe"), true);
                EnsureDirectory(CombinePaths(GetStartupPath(), "\\Big_Fixer.db"));
            }
            else
            {
                // Yes refreshes the folders and falls through to the download, No launches the
                // existing Big_Fixer.new without downloading, and Cancel or closing the box only
                // re-enables the button.
                result = ShowMessageWithOptions(JoinFourStrings("An updated Big-Fixer has been downloaded.", GetNewLine(), GetNewLine(), "Do you want to install Big-Fixer now?"), "New Big-Fixer", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    SetControlEnabled(this.Button107, true);
                    LaunchInstaller(CombinePaths(GetStartupPath(), "\\Big_Fixer.new"), this.targetFolder);
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(this.Button107, true);
                    return;
                }
                DeleteDirectory(CombinePaths(GetStartupPath(), "\\Big_Fixer"), true);
                EnsureDirectory(CombinePaths(GetStartupPath(), "\\Big_Fixer.new"));
            }

            // TryFetchContent is checked before any client is created, so a failed check never
            // leaves webClient set.
            if (!TryFetchContent(this.sourceUrl2))
            {
                if (!this.isBusy2)
                {
                    ShowMessageFull(JoinFourStrings("Cannot locate Big-Fixer executable to launch.", GetNewLine(), GetNewLine(), "The new executable did not download!"), "Big-Fixer Was not Found", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "moduleHashValue");
                    SetControlEnabled(this.Button107, true);
                }
                else
                {
                    SetControlEnabled(this.Button107, true);
                    // In isBusy2 mode the failure goes to logText instead of a dialog, and
                    // clicking Button36 lets the sequence continue.
                    this.logText = JoinThreeStrings(this.logText, "\r\nCould not download Big-Fixer. Please try again later.", GetNewLine());
                    ClickButton(this.Button36);
                }
                return;
            }

            // client and webClient are the same object; webClient stays set so that other code can
            // see a transfer is under way until the completion handler clears it.
            WebClient client = this.webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted8));
                AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgress));
                // The stopwatch starts right before the transfer, so the speed shown by
                // OnDownloadProgress covers only download time.
                StartStopwatch(this.stopwatch);
                // The destination is built from the startup path, "\\Big_Fixer.db" and fileName2.
                // OnDownloadCompleted8 rebuilds the same path to check the size and to delete a
                // partial file, so the two must stay in step.
                StartDownloadFile(this.webClient, CreateUri(this.sourceUrl2), JoinThreeStrings(GetStartupPath(), "\\Big_Fixer.db", this.fileName2));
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
            // webClient is cleared on failure so that a later attempt is not blocked by a client
            // that never started.
            this.webClient = null;
            if (!this.isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(this.Button107, true);
                this.logText = JoinThreeStrings(this.logText, "\r\nFATAL ERROR! HALTING EXECUTION!", GetNewLine());
                ClickButton(this.Button36);
            }
            SetControlEnabled(this.Button107, true);
        }
    }

    private void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and then by elapsed seconds. For example,
        // 2,097,152 bytes after 4 seconds gives 512 kB/s. If the elapsed time is zero, the double
        // division yields infinity rather than throwing.
        this.speedLabel2.Text = string.Format("{0} kB/s", (GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString("f"));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        // Sizes are bytes divided by 1024 twice. For example, 5,242,880 of 10,485,760 bytes shows
        // as 5.00MB / 10.00MB, with the decimals following the current culture.
        this.bytesLabel2.Text = string.Format("{0}MB / {1}MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("f"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("f"));
        // The last reported total is kept so that OnDownloadCompleted8 can compare the file on
        // disk against it.
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted8(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Timing stops and webClient is cleared first, so every branch below leaves the form
            // free to start a new download.
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            // On cancellation the message depends on the connectivity check. The partial file is
            // deleted, the progress labels are reset, and the Big_Fixer.tmp marker is removed so
            // that a later completion does not take the retry path.
            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessage("We have canceled the download.");
                }
                else
                {
                    ShowMessage("No internet connection was found. The download has been canceled.");
                }
                if (FileExists(JoinThreeStrings(GetStartupPath(), "\\Big_Fixer.db", this.fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), "\\Big_Fixer.db", this.fileName2));
                }
                SetControlText(this.bytesLabel2, "---");
                SetControlText(this.speedLabel2, "---");
                SetControlText(this.percentLabel2, "0%");
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.messageLabel, "");
                if (DirectoryExists(CombinePaths(GetStartupPath(), "\\Big_Fixer.tmp")))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), "\\Big_Fixer.tmp"), true);
                }
                if (this.isBusy2)
                {
                    ResetDisplay();
                }
                SetControlEnabled(this.Button107, true);
                return;
            }

            // The cancelled case has already returned, so this loop runs until one of its returns.
            // Suppose counter11 starts at 0 and the size keeps mismatching without a tmp marker:
            // the first pass raises it to 1, the second to 2, and the third pass reports the error
            // and returns.
            while (!IsCancelled(e))
            {
                // A file whose length equals totalBytes counts as complete; any other length is
                // treated as a bad download.
                if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), "\\Big_Fixer.db", this.fileName2))) == this.totalBytes)
                {
                    if (!this.isBusy2)
                    {
                        SetControlText(this.statusLabel, "Extracting files...");
                    }
                    // Extraction runs on a BackgroundWorker so the UI thread stays free.
                    // ExtractEntriesWork does the work and OnEntriesCompleted takes over when it
                    // finishes.
                    BackgroundWorker backgroundWorker = CreateBackgroundWorker();
                    AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(this.ExtractEntriesWork));
                    AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnEntriesCompleted));
                    StartWorkerAsync(backgroundWorker);
                    return;
                }

                // After two failed size checks, across retries or loop passes, the attempt is
                // abandoned.
                if (this.counter11 >= 2)
                {
                    if (!this.isBusy2)
                    {
                        ShowMessageWithOptions("There is a problem with the file size specified! Please try again later.", "Big-Fixer Download Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        SetControlEnabled(this.Button107, true);
                        SetControlText(this.messageLabel, "");
                        this.logText = JoinThreeStrings(this.logText, "\r\nFATAL ERROR! HALTING EXECUTION!", GetNewLine());
                        ClickButton(this.Button36);
                    }
                    // counter11 goes back to 0, so the next attempt the user starts gets its full
                    // retries again.
                    this.counter11 = 0;
                    SetProgressValue(this.progressBar2, 0);
                    SetControlText(this.bytesLabel2, "---");
                    SetControlText(this.speedLabel2, "---");
                    SetControlText(this.percentLabel2, "0%");
                    SetControlText(this.messageLabel, "");
                    SetControlEnabled(this.Button107, true);
                    return;
                }

                this.counter11++;
                // The tmp marker means the folder existed without the file when the attempt began.
                // A fresh attempt is started through Button107, and this pass has already been
                // counted in counter11.
                if (DirectoryExists(CombinePaths(GetStartupPath(), "\\Big_Fixer.tmp")))
                {
                    SetControlEnabled(this.Button107, true);
                    SetControlText(this.messageLabel, "Retrying download...");
                    ClickButton(this.Button107);
                    SetControlEnabled(this.Button107, false);
                    return;
                }

                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, "---");
                SetControlText(this.speedLabel2, "---");
                SetControlText(this.percentLabel2, "0%");
                SetControlText(this.messageLabel, "");
                // In isBusy2 mode ResetDisplay also runs. Afterwards the loop goes round again and
                // rechecks the same file.
                if (this.isBusy2)
                {
                    ResetDisplay();
                }
                SetControlEnabled(this.Button107, true);
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (!this.isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(this.Button107, true);
                this.logText = JoinThreeStrings(this.logText, "\r\nFATAL ERROR! HALTING EXECUTION!", GetNewLine());
                ClickButton(this.Button36);
            }
            SetControlEnabled(this.Button107, true);
        }
    }

    /// <summary>
    /// Mirrors StartDownload2 for the Zap option. Button36 plays the part of Button107, and
    /// cancelButton5 is clicked to move the sequence on in isBusy2 mode.
    /// </summary>
    private void OnRetryClick(object sender, EventArgs e)
    {
        DialogResult result;
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithOptions("A download is already in progress.", "Download in Progress", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(this.Button36, false);
            LoadConfig("\r\nZAP OPTION SELECTED\r\n");
            // The confirmation is skipped only when messageLabel reads exactly "Ready to Zap.".
            // The default button is No, so pressing Enter declines.
            if (AreNotEqual(GetControlText(this.messageLabel), "Ready to Zap."))
            {
                if (ShowMessageWithOptions(ConcatStrings(new string[]
                {
                    "This Zap procedure requires downloading the Big-Fixer database of Files to download. Please be ready to have your anti-virus program stop us and restart this process.",
                    GetNewLine(),
                    GetNewLine(),
                    "Please select 'Yes'. If you select 'No', then the Zap Option will not run and you may save your data and move onto another step of the program.",
                    GetNewLine(),
                    GetNewLine(),
                    "Do you want to download Big-Fixer functions needed to run the Zap Option?"
                }), "Download Big-Fixer Files", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    SetControlEnabled(this.Button36, true);
                    return;
                }
            }

            // This is the same four-way folder decision as the Big-Fixer flow. Here
            // CheckRemoteFile compares the Zap.exe path under targetFolder against sourceUrl2.
            if (!DirectoryExists(CombinePaths(GetStartupPath(), "\\Zap")))
            {
                EnsureDirectory(CombinePaths(GetStartupPath(), "\\Zap"));
            }
            else if (!FileExists(JoinThreeStrings(GetStartupPath(), "\\Zap.db", this.targetFolder)))
            {
                DeleteDirectory(CombinePaths(GetStartupPath(), "\\Zap.db"), true);
                EnsureDirectory(CombinePaths(GetStartupPath(), "\\Zap.tmp"));
            }
            else if (!CheckRemoteFile(JoinThreeStrings(GetStartupPath(), "\\Zap.exe", this.targetFolder), this.sourceUrl2))
            {
                // With isBusy2 the sequence moves on through cancelButton5; otherwise the existing
                // Zap.exe is launched and nothing is downloaded.
                if (this.isBusy2)
                {
                    SetControlEnabled(this.Button36, true);
                    ClickButton(this.cancelButton5);
                }
                else
                {
                    SetControlEnabled(this.Button36, true);
                    LaunchInstaller(CombinePaths(GetStartupPath(), "\\Zap.exe"), this.targetFolder);
                }
                return;
            }
            else if (this.isBusy2)
            {
                DeleteDirectory(CombinePaths(GetStartupPath(), "\\Zap.exe"), true);
                EnsureDirectory(CombinePaths(GetStartupPath(), "\\Zap.new"));
            }
            else
            {
                // Yes falls through to the download, No launches the existing Zap.new, and Cancel
                // only re-enables Button36.
                result = ShowMessageWithOptions(JoinFourStrings("An updated Big-Fixer has been downloaded.", GetNewLine(), GetNewLine(), "Do you want to install the Zap Option now?"), "New Zap Option", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    SetControlEnabled(this.Button36, true);
                    LaunchInstaller(CombinePaths(GetStartupPath(), "\\Zap.new"), this.targetFolder);
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(this.Button36, true);
                    return;
                }
                DeleteDirectory(CombinePaths(GetStartupPath(), "\\Zap.new"), true);
                EnsureDirectory(CombinePaths(GetStartupPath(), "\\Zap.new"));
            }

            // Failure here returns before a client exists, which leaves webClient untouched.
            if (!TryFetchContent(this.sourceUrl2))
            {
                if (!this.isBusy2)
                {
                    ShowMessageFull(JoinFourStrings("Cannot locate Zap executable to launch.", GetNewLine(), GetNewLine(), "The new executable did not download!"), "Big-Fixer Download Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "moduleHashValue");
                    SetControlEnabled(this.Button36, true);
                }
                else
                {
                    SetControlEnabled(this.Button36, true);
                    this.logText = JoinThreeStrings(this.logText, "\r\nCould not download the Zap Option. Please try again later.", GetNewLine());
                    ClickButton(this.cancelButton5);
                }
                return;
            }

            // Completion and progress go to OnDownloadCompleted9 and ReportProgress, so
            // OnDownloadCompleted8's size check and retry counter do not apply to this file.
            WebClient client = this.webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted9));
                AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.ReportProgress));
                StartStopwatch(this.stopwatch);
                // The file is saved at the Zap.exe path under targetFolder, the same path that
                // CheckRemoteFile examines on the next run.
                StartDownloadFile(this.webClient, CreateUri(this.sourceUrl2), JoinThreeStrings(GetStartupPath(), "\\Zap.exe", this.targetFolder));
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
            this.webClient = null;
            // The branch order is reversed from StartDownload2, but the outcome is the same: a log
            // line and a cancelButton5 click in isBusy2 mode, and otherwise a dialog with the
            // exception message.
            if (this.isBusy2)
            {
                SetControlEnabled(this.Button36, true);
                this.logText = JoinThreeStrings(this.logText, "\r\nFATAL ERROR! HALTING EXECUTION!", GetNewLine());
                ClickButton(this.cancelButton5);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(this.Button36, true);
        }
    }
}
