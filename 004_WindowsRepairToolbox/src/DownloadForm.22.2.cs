/*
 * Handles progress and completion of a file download for this form. Progress events refresh the
 * speed, percent and size labels and store the expected total in totalBytes. The completion
 * handler either resets the form after a cancel, or checks that the downloaded file's length
 * equals totalBytes. On a match it extracts the file on a BackgroundWorker; on a mismatch it
 * restarts the download by clicking the start button, until retryCount23 reaches 2. Behaviour
 * differs when isBusy is set: cancelButton4 is clicked and a line is added to logText instead of
 * some messages.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using Module = THWJciHAWyDgBdmTHDHSEdSTthXDb.Module;

public partial class DownloadForm : Form
{
    private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024, then by the stopwatch's elapsed seconds. For
        // example, 2,097,152 bytes after 4 seconds gives 512.
        this.speedLabel2.Text = string.Format(Module.bp<string>(1219701457u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(this.stopwatch).TotalSeconds).ToString(Module.bq<string>(3859283540u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3338598073u);
        // Both sizes are divided by 1024 twice, so 5,242,880 bytes shows as 5.
        this.bytesLabel2.Text = string.Format(Module.br<string>(1329443479u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)));
        // The completion handler compares the file on disk with this value, so it holds the total
        // from the latest progress event.
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Resetting here means the next attempt measures speed from zero.
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            // Both cancel branches clear the partial file and reset the labels. They differ by
            // IsInternetAvailable, which picks a Hand-icon message when it fails and an
            // Asterisk-icon one when it passes.
            if (IsDownloadCancelled(e) && !this.IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(1449536266u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3401554167u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3401554167u)));
                }
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.br<string>(2422875169u));
                SetControlText(this.speedLabel2, Module.bp<string>(3926238014u));
                SetControlText(this.percentLabel2, Module.bq<string>(1855218488u));
                SetControlText(this.messageLabel, "");
                // ResetUi runs only when isBusy is set; startButton4 is enabled again in either
                // case.
                if (this.isBusy)
                {
                    this.ResetUi();
                }
                SetControlEnabled(this.startButton4, true);
            }
            else if (IsDownloadCancelled(e) && this.IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1102478566u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(2724058514u)));
                }
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.br<string>(2422875169u));
                SetControlText(this.speedLabel2, Module.br<string>(269765845u));
                SetControlText(this.percentLabel2, Module.bn<string>(2462748266u));
                SetControlText(this.messageLabel, "");
                if (this.isBusy)
                {
                    this.ResetUi();
                }
                SetControlEnabled(this.startButton4, true);
            }

            // This is a separate check from the cancel branches above, so only a download that was
            // not cancelled reaches the size comparison.
            if (!IsDownloadCancelled(e))
            {
                // A length equal to totalBytes counts as a complete download.
                if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(3401554167u)))) == this.totalBytes)
                {
                    if (!this.isBusy)
                    {
                        SetControlText(this.statusLabel4, Module.br<string>(823132639u));
                    }
                    // Extraction runs off the UI thread, and OnVerifyCompleted3 handles what
                    // follows.
                    BackgroundWorker worker = CreateWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractArchive2));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnVerifyCompleted3));
                    RunWorkerAsync(worker);
                }
                else if (this.retryCount23 >= 2)
                {
                    // This is reached on a size mismatch once retryCount23 is 2 or more. Starting
                    // from 0, the first two mismatches retry and the third gives up here, removing
                    // the directory and everything in it.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(225259748u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2008095876u)), true);
                    }
                    // When isBusy, a log line is added and cancelButton4 is clicked from code.
                    if (this.isBusy)
                    {
                        SetControlEnabled(this.startButton4, true);
                        SetControlText(this.messageLabel, "");
                        this.logText = ConcatThreeStrings(this.logText, Module.bq<string>(306965859u), GetNewLine());
                        ClickButton(this.cancelButton4);
                    }
                    ShowMessageBox(Module.bp<string>(3506886522u), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    // Clearing the counter gives a later manual start a fresh set of retries.
                    this.retryCount23 = 0;
                    SetProgressValue(this.progressBar2, 0);
                    SetControlText(this.bytesLabel2, Module.bo<string>(2494356615u));
                    SetControlText(this.speedLabel2, Module.bn<string>(992591537u));
                    SetControlText(this.percentLabel2, Module.bp<string>(3154865585u));
                    SetControlText(this.messageLabel, "");
                    SetControlEnabled(this.startButton4, true);
                }
                else
                {
                    // The counter is raised before the retry starts, so the next completion sees
                    // the new count.
                    this.retryCount23++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(225259748u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(225259748u)), true);
                    }
                    SetControlText(this.messageLabel, Module.br<string>(604703246u));
                    // The start button is enabled only around the click from code, then disabled
                    // so it can't be pressed while the retry runs.
                    SetControlEnabled(this.startButton4, true);
                    ClickButton(this.startButton4);
                    SetControlEnabled(this.startButton4, false);
                }
            }
        }
        catch (Exception ex)
        {
            // The error path mirrors the give-up branch: when isBusy it logs and cancels,
            // otherwise it shows the exception message and resets the counter and labels.
            this.webClient = null;
            if (this.isBusy)
            {
                SetControlEnabled(this.startButton4, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bn<string>(405674219u), GetNewLine());
                ClickButton(this.cancelButton4);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.retryCount23 = 0;
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bq<string>(4008373805u));
                SetControlText(this.speedLabel2, Module.bn<string>(992591537u));
                SetControlText(this.percentLabel2, Module.bp<string>(3154865585u));
                SetControlText(this.messageLabel, "");
                SetControlEnabled(this.startButton4, true);
            }
        }
    }
}
