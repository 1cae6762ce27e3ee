/*
 * Drives a file download through a WebClient and what happens once it ends. StartDownload2
 * prepares a folder under the startup path, asking the user before replacing an existing target
 * file, and checks sourceUrl with DownloadFile. It then starts an asynchronous download whose
 * progress handler updates the speed, percent and size labels and records totalBytes.
 * OnDownloadCompleted10 and OnInitialized share one pattern: when the file on disk matches
 * totalBytes they hand work to a BackgroundWorker, otherwise they retry through a button click
 * while a counter (CellHeight or CellWidth) is below 2, then report failure and reset the form.
 * When isBusy is set, failures are appended to logText and passed on by clicking another button
 * instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler with the same shape as OnDownloadCompleted10, but it counts retries in
    /// CellWidth, retries by clicking LinkDeleteButton, passes isBusy failures on through
    /// LinkEditButton, and on success runs ExtractEntriesRetry with OnRetryCompleted on a worker.
    /// </summary>
    private void OnInitialized(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch and client are cleared before any branch runs, so none of the paths
            // below sees the finished download's timing or client.
            ResetStopwatch(this.stopwatch);
            this.webClient = null;

            // Process Success or not
            if (!IsCancelled(e))
            {
                // Check to see if file size and expected size are the same
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(2913739602u), this.fileName))) == this.totalBytes)
                {
                    // Reached only when the file on disk is exactly as long as totalBytes, the
                    // total last reported by a progress handler; a shorter or longer file falls
                    // through to the retry logic below.
                    SetControlText(this.statusLabel, Module.bu<string>(3224250427u));

                    // The follow-up work runs on a BackgroundWorker so the form stays responsive;
                    // the method returns right after starting it and the worker's completion
                    // handler takes over.
                    BackgroundWorker w = CreateBackgroundWorker();
                    AddDoWorkHandler(w, new DoWorkEventHandler(this.ExtractEntriesRetry));
                    AddRunWorkerCompletedHandler(w, new RunWorkerCompletedEventHandler(this.OnRetryCompleted));
                    RunWorkerAsync(w);
                    return;
                }

                // Try download three times before stopping
                if (this.CellWidth < 2)
                {
                    // CellWidth counts retries: at 0 or 1 it is incremented and another attempt
                    // starts, so the first attempt plus two retries gives three; at 2 the code
                    // falls through to report failure.
                    this.CellWidth++;

                    // The folder is removed recursively before the retry, so the next attempt does
                    // not start on top of what the failed one left.
                    if (DirectoryExists(ConcatText(GetStartupPath(), Module.bu<string>(3696393343u))))
                    {
                        DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(2121795793u)), true);
                    }

                    SetControlText(this.messageLabel, Module.bu<string>(2128548934u));
                    // The button is enabled only for the programmatic click that starts the retry
                    // and is disabled again straight after, so the user cannot press it while that
                    // attempt runs.
                    SetControlEnabled(this.LinkDeleteButton, true);
                    ClickButton(this.LinkDeleteButton);
                    SetControlEnabled(this.LinkDeleteButton, false);
                    return;
                }

                // Try again 3x Failed
                if (this.isBusy)
                {
                    // With isBusy set no dialog is shown: the failure is appended to logText with
                    // a newline, and control is passed on by clicking LinkEditButton.
                    SetControlEnabled(this.LinkDeleteButton, true);
                    this.logText = ConcatThreeStrings(this.logText, Module.bv<string>(1862971293u), GetNewLine());
                    ClickButton(this.LinkEditButton);
                }
                else
                {
                    // Show Error message
                    ShowMessageWithDefaultButton(Module.bs<string>(2142630551u), Module.bs<string>(1441603817u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                // Reset Attempt counter
                this.CellWidth = 0;
                // With CellWidth back at 0, a later start gets its full three attempts again; the
                // progress bar and labels then return to their idle text.
                SetProgressValue(this.progressBar2, 0);

                // Reset window
                SetControlText(this.bytesLabel2, Module.bw<string>(1266035449u));
                SetControlText(this.speedLabel2, Module.bt<string>(2046252179u));
                SetControlText(this.percentLabel2, Module.bv<string>(3087092840u));
                SetControlText(this.messageLabel, "");
                SetControlEnabled(this.LinkDeleteButton, true);
                return;
            }

            // Test Connection
            if (!IsInternetAvailable())
            {
                // Both connectivity branches do the same cleanup and differ only in the message
                // shown, so a change to one usually belongs in the other too.
                ShowMessage(Module.bv<string>(1441282047u));

                // Delete part downloaded
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(4021073593u), this.fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(4021073593u), this.fileName));
                }

                // Reset window
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bv<string>(2914444656u));
                SetControlText(this.speedLabel2, Module.bw<string>(933747176u));
                SetControlText(this.percentLabel2, Module.bt<string>(1241430882u));
                SetControlText(this.messageLabel, "");

                if (this.isBusy)
                {
                    // ResetRecordingState runs only when isBusy is set; in interactive use the
                    // form is just reset and the button re-enabled.
                    ResetRecordingState();
                }

                SetControlEnabled(this.LinkDeleteButton, true);
            }
            else if (IsInternetAvailable())
            {
                ShowMessage(Module.bs<string>(350484343u));

                // Delete part downloaded
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1421168487u), this.fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(4265398873u), this.fileName));
                }

                // Reset window
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(this.speedLabel2, Module.bt<string>(2046252179u));
                SetControlText(this.percentLabel2, Module.bt<string>(1241430882u));
                SetControlText(this.messageLabel, "");

                if (this.isBusy)
                {
                    ResetRecordingState();
                }

                SetControlEnabled(this.LinkDeleteButton, true);
            }
        }
        catch (Exception ex)
        {
            // Any exception in the handler lands here; the client is dropped and, as in the
            // failure path above, isBusy decides between a message box and a logText entry plus a
            // LinkEditButton click.
            this.webClient = null;

            if (!this.isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(this.LinkDeleteButton, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bw<string>(1953596134u), GetNewLine());
                ClickButton(this.LinkEditButton);
            }

            // The button is re-enabled on both branches, so an exception never leaves it disabled.
            SetControlEnabled(this.LinkDeleteButton, true);
        }
    }

    /// <summary>
    /// Loads a configuration XML, then passes sourceUrl to StartProcessByName; an exception from
    /// either step is shown in a message rather than propagated.
    /// </summary>
    private void ValidateSourceUrl(object sender, EventArgs e)
    {
        try
        {
            LoadConfigXml(Module.bw<string>(1559806257u));

            StartProcessByName(this.sourceUrl);
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    /// <summary>
    /// Starts a download of sourceUrl into a folder under the startup path. It refuses to start
    /// while a WebClient is present, prepares the target folder, checks the URL with DownloadFile,
    /// then starts an asynchronous download finished by OnDownloadCompleted10.
    /// </summary>
    private void StartDownload2(object sender, EventArgs e)
    {
        DialogResult result;
        try
        {
            // Check if file is being downloaded
            if (HasWebClient())
            {
                // A download already in progress is not replaced; the user is told and nothing
                // else changes.
                ShowMessageWithDefaultButton(Module.bu<string>(3353217054u), Module.bt<string>(4287903332u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // LinkEditButton stays disabled for the whole preparation; every early return below
            // re-enables it first.
            SetControlEnabled(this.LinkEditButton, false);

            // Each architecture branch loads a different configuration XML but treats the folder
            // the same way: create it if missing, otherwise ask before replacing an existing
            // target file.
            if (Is64BitOperatingSystem())
            {
                LoadConfigXml(Module.bu<string>(1536851251u));

                if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bw<string>(501439834u))))
                {
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(501439834u)));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(449242427u), this.targetPath)))
                {
                    // Ask if user wants to delete file
                    result = ShowMessageWithDefaultButton(Module.bt<string>(4197616395u), Module.bv<string>(459173641u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // Answering No keeps the existing file: two processes are launched with
                    // targetPath as argument and no download happens.
                    if (result == DialogResult.No)
                    {
                        // Restore Folder backup
                        SetControlEnabled(this.LinkEditButton, true);
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(156205018u)), this.targetPath);
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(2674463679u)), this.targetPath);
                        return;
                    }

                    // Cancel, or any answer other than Yes, aborts without touching the folder.
                    if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(this.LinkEditButton, true);
                        return;
                    }

                    // Yes deletes the folder recursively and recreates it empty before the
                    // download starts.
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(156205018u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(2674463679u)));
                }
            }
            else
            {
                LoadConfigXml(Module.bv<string>(2726212213u));

                if (DirectoryExists(ConcatText(GetStartupPath(), Module.bw<string>(501439834u))))
                {
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3115528685u), this.targetPath)))
                    {
                        // Ask if user wants to delete file
                        result = ShowMessageWithDefaultButton(Module.bu<string>(4084714389u), Module.bs<string>(4289127410u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.No)
                        {
                            // Restore Folder backup
                            SetControlEnabled(this.LinkEditButton, true);
                            LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(156205018u)), this.targetPath);
                            LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(2674463679u)), this.targetPath);
                            return;
                        }

                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(this.LinkEditButton, true);
                            return;
                        }

                        DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(156205018u)), true);
                        CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(2674463679u)));
                    }
                }
                else
                {
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bv<string>(3157832673u)));
                }
            }

            // When DownloadFile returns false the download is abandoned: interactively an error
            // message box is shown, while with isBusy set the failure is logged and cancelButton7
            // is clicked.
            if (!DownloadFile(this.sourceUrl))
            {
                if (!this.isBusy)
                {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(700010921u), GetNewLine(), GetNewLine(), Module.bt<string>(1347240091u)), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly & 0, Module.bv<string>(827082189u));
                    SetControlEnabled(this.LinkEditButton, true);
                    return;
                }

                SetControlEnabled(this.LinkEditButton, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bv<string>(2812536305u), GetNewLine());
                ClickButton(this.cancelButton7);
                return;
            }

            // Start Download
            using (this.webClient = CreateWebClient())
            {
                // Both handlers are attached before DownloadFileAsync, so no progress or
                // completion event is missed. The stopwatch starts just before the transfer, so
                // the speed shown measures only this download.
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted10));
                AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged9));
                StartStopwatch(this.stopwatch);
                // The call returns at once; the file is written to the startup path plus a
                // subfolder plus fileName, the same path OnDownloadCompleted10 measures
                // afterwards.
                DownloadFileAsync(this.webClient, CreateUri(this.sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3739199523u), this.fileName));
            }
        }
        catch (Exception ex)
        {
            // Mirrors the completion handlers' catch: isBusy chooses between a message box and a
            // logged line plus a cancelButton7 click.
            this.webClient = null;

            if (!this.isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(this.LinkEditButton, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bs<string>(3199761770u), GetNewLine());
                ClickButton(this.cancelButton7);
            }

            SetControlEnabled(this.LinkEditButton, true);
        }
    }

    /// <summary>
    /// Runs on each progress report. Speed is bytes received divided by 1024 and by elapsed
    /// seconds: 2,048,000 bytes after 4 seconds gives 2,048,000 / 1024 / 4 = 500.
    /// </summary>
    private void OnDownloadProgressChanged9(object sender, DownloadProgressChangedEventArgs e)
    {
        // Calc download speed
        this.speedLabel2.Text = String.Format(Module.bw<string>(2226178917u), (GetBytesReceived(e) / 1024d / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bv<string>(4288602207u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bs<string>(2527899218u);
        // Sizes are divided by 1024 twice: 5,242,880 bytes becomes 5,242,880 / 1024 / 1024 = 5.
        this.bytesLabel2.Text = String.Format(Module.bv<string>(1959226599u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)));
        // totalBytes keeps the last reported total, which the completion handler compares with the
        // length of the file on disk to decide whether the download is whole.
        this.totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the download started by StartDownload2. A finished download whose
    /// file length equals totalBytes starts ExtractFilesWork on a BackgroundWorker; a mismatch
    /// retries via LinkEditButton while CellHeight is below 2; a cancelled transfer deletes the
    /// partial file and resets the form.
    /// </summary>
    private void OnDownloadCompleted10(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(this.stopwatch);
            this.webClient = null;

            // Check if download sucessful
            if (!IsCancelled(e))
            {
                // Check to see if file size and expected size are the same
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3739199523u), this.fileName))) == this.totalBytes)
                {
                    SetControlText(this.statusLabel, Module.bu<string>(3224250427u));

                    BackgroundWorker w = CreateBackgroundWorker();
                    AddDoWorkHandler(w, new DoWorkEventHandler(this.ExtractFilesWork));
                    AddRunWorkerCompletedHandler(w, new RunWorkerCompletedEventHandler(this.ExtractFilesCompleted));
                    RunWorkerAsync(w);
                    return;
                }

                // Try download three times before stopping
                if (this.CellHeight < 2)
                {
                    // CellHeight going from 0 to 1 and from 1 to 2 each trigger a retry; at 2 the
                    // retries are used up, giving three attempts in total.
                    this.CellHeight++;

                    // The folder is removed recursively before the retry so the next attempt
                    // begins with it gone.
                    if (DirectoryExists(ConcatText(GetStartupPath(), Module.bs<string>(156205018u))))
                    {
                        DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(156205018u)), true);
                    }

                    SetControlText(this.messageLabel, Module.bt<string>(2279086259u));
                    // Enable, click, disable: the retry is started through the button's own click
                    // handling, and the button stays disabled while that attempt runs.
                    SetControlEnabled(this.LinkEditButton, true);
                    ClickButton(this.LinkEditButton);
                    SetControlEnabled(this.LinkEditButton, false);
                    return;
                }

                // Try again 3x Failed
                if (this.isBusy)
                {
                    // With isBusy set the failure goes to logText and cancelButton7 is clicked
                    // instead of showing the error dialog.
                    SetControlEnabled(this.LinkEditButton, true);
                    this.logText = ConcatThreeStrings(this.logText, Module.bt<string>(2129556929u), GetNewLine());
                    ClickButton(this.cancelButton7);
                }
                else
                {
                    // Show Error message
                    ShowMessageWithDefaultButton(Module.bv<string>(1673363974u), Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                // Reset Attempt counter
                this.CellHeight = 0;
                // With CellHeight back at 0, a later start gets three attempts again.
                SetProgressValue(this.progressBar2, 0);

                // Reset window
                SetControlText(this.bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(this.speedLabel2, Module.bw<string>(933747176u));
                SetControlText(this.percentLabel2, Module.bs<string>(4265007045u));
                SetControlText(this.messageLabel, "");
                SetControlEnabled(this.LinkEditButton, true);
                return;
            }

            // Test connection
            if (!IsInternetAvailable())
            {
                // Whether a connection is available only changes the message; both branches delete
                // the partial file at the download path and reset the progress display.
                ShowMessage(Module.bu<string>(3178467489u));

                // Delete part downloaded
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(449242427u), this.fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(449242427u), this.fileName));
                }

                // Reset window
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(this.speedLabel2, Module.bw<string>(933747176u));
                SetControlText(this.percentLabel2, Module.bv<string>(3087092840u));
                SetControlText(this.messageLabel, "");

                if (this.isBusy)
                {
                    // ResetRecordingState is called only when isBusy is set.
                    ResetRecordingState();
                }

                SetControlEnabled(this.LinkEditButton, true);
            }
            else if (IsInternetAvailable())
            {
                ShowMessage(Module.bt<string>(346322648u));

                // Delete part downloaded
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3739199523u), this.fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3739199523u), this.fileName));
                }

                // Reset window
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(this.speedLabel2, Module.bt<string>(2046252179u));
                SetControlText(this.percentLabel2, Module.bt<string>(1241430882u));
                SetControlText(this.messageLabel, "");

                if (this.isBusy)
                {
                    ResetRecordingState();
                }

                SetControlEnabled(this.LinkEditButton, true);
            }
        }
        catch (Exception ex)
        {
            // Catch for the whole handler: the client is dropped and isBusy decides between a
            // message box and a logged line plus a cancelButton7 click; LinkEditButton is
            // re-enabled either way.
            this.webClient = null;

            if (!this.isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(this.LinkEditButton, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bu<string>(2418981263u), GetNewLine());
                ClickButton(this.cancelButton7);
            }

            SetControlEnabled(this.LinkEditButton, true);
        }
    }
}
