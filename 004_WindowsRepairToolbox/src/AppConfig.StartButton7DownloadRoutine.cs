/*
 * Downloads an archive into a folder under the application's startup path and, once the download
 * is complete, unpacks it on a background worker. StartDownload decides from the folder's state
 * whether a fresh download is needed, may ask the user, and then starts an asynchronous WebClient
 * download with a progress handler. The progress handler updates the second progress bar and its
 * labels, and stores the expected size in totalBytes. The completion handler compares the saved
 * file's length with totalBytes to accept the file, retry it or give up. The isBusy flag switches
 * failure reporting from message boxes to appending to logText and clicking cancelButton5.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Runs when a download finishes. A cancelled download picks one of two messages depending on
    /// whether the internet is reachable. A finished download is accepted only if its length on
    /// disk equals the last totalBytes from the progress handler. A mismatch is retried by clicking
    /// startButton7 again, at most twice: startButton7Retries goes 0→1, then 1→2, and on the third
    /// mismatch 2 is not below 2, so it gives up and resets to 0.
    /// </summary>
    private void OnStartButton7X86DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clearing webClient lets HasWebClient report no active download, so StartDownload can
            // begin a new one later.
            this.ResetStopwatch(this.downloadStopwatch);
            this.webClient = null;
            if (this.IsCancelled(e) && !this.IsInternetAvailable())
            {
                this.ShowMessageBoxWithDefault(Resources.Su_23, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.JoinStrings(this.GetStartupPath(), Resources.Su_24)))
                {
                    this.DeleteFile(this.JoinStrings(this.GetStartupPath(), Resources.Su_25));
                }
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.bytesLabel2, Resources.Su_26);
                this.SetControlText(this.speedLabel2, Resources.Su_27);
                this.SetControlText(this.percentLabel2, Resources.Su_28);
                this.SetControlText(this.messageLabel, "");
                // Whether busy or not, the labels and progress bar are reset. Only in busy mode is
                // the rest of the interface reset.
                if (this.isBusy)
                {
                    this.ResetInterface();
                }
                this.SetEnabled(this.startButton7, true);
            }
            else if (this.IsCancelled(e) && this.IsInternetAvailable())
            {
                this.ShowMessageBoxWithDefault(Resources.Su_29, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.JoinStrings(this.GetStartupPath(), Resources.Su_30)))
                {
                    this.DeleteFile(this.JoinStrings(this.GetStartupPath(), Resources.Su_25));
                }
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.bytesLabel2, Resources.Su_31);
                this.SetControlText(this.speedLabel2, Resources.Su_32);
                this.SetControlText(this.percentLabel2, Resources.Su_28);
                this.SetControlText(this.messageLabel, "");
                if (this.isBusy)
                {
                    this.ResetInterface();
                }
                this.SetEnabled(this.startButton7, true);
            }
            else if (!this.IsCancelled(e))
            {
                // totalBytes is written by every progress event, so this compares against the size
                // reported last before completion.
                if (this.GetFileLength(this.CreateFileInfo(this.JoinStrings(this.GetStartupPath(), Resources.Su_21))) == this.totalBytes)
                {
                    this.startButton7Retries = 0;
                    if (!this.isBusy)
                    {
                        this.SetControlText(this.statusLabel5, Resources.Su_33);
                    }
                    BackgroundWorker worker = this.CreateBackgroundWorker();
                    // The ?? assignment creates the extraction delegate once and stores it in
                    // HandlerCache, so each later worker reuses the same instance.
                    this.AddDoWorkHandler(worker, HandlerCache.CachedUnzipStartButton7Archive ?? (HandlerCache.CachedUnzipStartButton7Archive = new DoWorkEventHandler(HandlerCache.Instance.ExtractAndListDirectories)));
                    this.AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.HandleDownloadCompleted));
                    this.StartWorkerAsync(worker);
                }
                else if (this.startButton7Retries < 2)
                {
                    this.startButton7Retries++;
                    if (this.DirectoryExists(this.JoinStrings(this.GetStartupPath(), Resources.Su_5)))
                    {
                        this.DeleteDirectory(this.JoinStrings(this.GetStartupPath(), Resources.Su_8), true);
                    }
                    this.SetControlText(this.messageLabel, Resources.Su_34);
                    // The button is enabled before the simulated click so that the start path can
                    // run again. If that run created a web client, the button is disabled again
                    // below.
                    this.SetEnabled(this.startButton7, true);
                    this.PerformButtonClick(this.startButton7);
                    if (this.HasWebClient())
                    {
                        this.SetEnabled(this.startButton7, false);
                    }
                }
                else
                {
                    if (this.DirectoryExists(this.JoinStrings(this.GetStartupPath(), Resources.Su_5)))
                    {
                        this.DeleteDirectory(this.JoinStrings(this.GetStartupPath(), Resources.Su_15), true);
                    }
                    // In busy mode the failure goes to logText and cancelButton5 is clicked
                    // instead of showing a dialog.
                    if (this.isBusy)
                    {
                        this.SetEnabled(this.startButton7, true);
                        this.SetControlText(this.messageLabel, "");
                        this.logText = this.JoinThreeStrings(this.logText, Resources.Su_36, this.GetNewLine());
                        this.PerformButtonClick(this.cancelButton5);
                    }
                    else
                    {
                        this.ShowMessageBoxWithDefault(Resources.Su_35, Resources.Su_19, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    this.startButton7Retries = 0;
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Resources.Su_37);
                    this.SetControlText(this.speedLabel2, Resources.Su_32);
                    this.SetControlText(this.percentLabel2, Resources.Su_28);
                    this.SetControlText(this.messageLabel, "");
                    this.SetEnabled(this.startButton7, true);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception while handling completion drops the web client and resets the progress
            // display and retry counter, as in the give-up branch.
            this.webClient = null;
            if (this.isBusy)
            {
                this.SetEnabled(this.startButton7, true);
                this.logText = this.JoinThreeStrings(this.logText, Resources.Su_40, this.GetNewLine());
                this.PerformButtonClick(this.cancelButton5);
            }
            else
            {
                this.ShowMessageBoxWithDefault(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.startButton7Retries = 0;
            this.SetProgressValue(this.progressBar2, 0);
            this.SetControlText(this.bytesLabel2, Resources.Su_37);
            this.SetControlText(this.speedLabel2, Resources.Su_38);
            this.SetControlText(this.percentLabel2, Resources.Su_39);
            this.SetControlText(this.messageLabel, "");
            this.SetEnabled(this.startButton7, true);
        }
    }

    /// <summary>
    /// Prepares the target folder and starts the download. It returns early if a download is
    /// already running, if the existing copy is current (launching it, or cancelling in busy mode),
    /// if the user declines, or if DownloadFile fails. The completion and progress handlers must be
    /// attached and the stopwatch started before the asynchronous download begins, because the
    /// speed shown relies on elapsed time.
    /// </summary>
    private void StartDownload()
    {
        DialogResult resultDia = default(DialogResult);
        try
        {
            // An existing web client means a download is in progress, so a second one is refused.
            if (this.HasWebClient())
            {
                this.ShowMessageBoxWithDefault(Resources.Su_1, Resources.Su_2, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.SetEnabled(this.startButton7, false);
            this.ReadConfig(Resources.Su_3);
            // Folder states: if it is missing, it is created; if it exists without the expected
            // file, it is recreated; if the file is outdated against downloadUrl, it is recreated
            // after confirmation; otherwise the existing copy is used and no download happens.
            if (!this.DirectoryExists(this.JoinStrings(this.GetStartupPath(), Resources.Su_4)))
            {
                this.CreateDirectory(this.JoinStrings(this.GetStartupPath(), Resources.Su_5));
            }
            else if (!this.FileExists(this.JoinStrings(this.GetStartupPath(), Resources.Su_6)))
            {
                this.DeleteDirectory(this.JoinStrings(this.GetStartupPath(), Resources.Su_5), true);
                this.CreateDirectory(this.JoinStrings(this.GetStartupPath(), Resources.Su_4));
            }
            else if (this.IsFileOutdated(this.JoinStrings(this.GetStartupPath(), Resources.Su_6), this.downloadUrl))
            {
                // In busy mode an outdated copy is replaced without asking.
                if (this.isBusy)
                {
                    this.DeleteDirectory(this.JoinStrings(this.GetStartupPath(), Resources.Su_7), true);
                    this.CreateDirectory(this.JoinStrings(this.GetStartupPath(), Resources.Su_8));
                }
                else
                {
                    resultDia = this.ShowMessageBoxWithDefault(this.JoinFourStrings(Resources.Su_9, this.GetNewLine(), this.GetNewLine(), Resources.Su_10), Resources.Su_11, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // "No" keeps and launches the outdated copy. Cancel, or closing the dialog,
                    // aborts with the button re-enabled. Only "Yes" falls through to recreate the
                    // folder and download.
                    if (resultDia == DialogResult.No)
                    {
                        this.SetEnabled(this.startButton7, true);
                        this.LaunchProcess(this.JoinStrings(this.GetStartupPath(), Resources.Su_12), Resources.Su_13);
                        return;
                    }
                    if (resultDia != DialogResult.Yes)
                    {
                        this.SetEnabled(this.startButton7, true);
                        return;
                    }
                    this.DeleteDirectory(this.JoinStrings(this.GetStartupPath(), Resources.Su_8), true);
                    this.CreateDirectory(this.JoinStrings(this.GetStartupPath(), Resources.Su_15));
                }
            }
            else
            {
                // The copy is current: in busy mode the sequence moves on through cancelButton5,
                // otherwise the existing program is launched.
                if (this.isBusy)
                {
                    this.SetEnabled(this.startButton7, true);
                    this.PerformButtonClick(this.cancelButton5);
                    return;
                }
                this.SetEnabled(this.startButton7, true);
                this.LaunchProcess(this.JoinStrings(this.GetStartupPath(), Resources.Su_14), Resources.Su_13);
                return;
            }
            // A false result from DownloadFile ends the attempt before any web client is created,
            // with the report depending on isBusy.
            if (!this.DownloadFile(this.downloadUrl))
            {
                if (this.isBusy)
                {
                    this.SetEnabled(this.startButton7, true);
                    this.logText = this.JoinThreeStrings(this.logText, Resources.Su_16, this.GetNewLine());
                    this.PerformButtonClick(this.cancelButton5);
                }
                else
                {
                    this.ShowMessageBoxExtended(this.JoinFourStrings(Resources.Su_17, this.GetNewLine(), this.GetNewLine(), Resources.Su_18), Resources.Su_19, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Resources.Su_20);
                    this.SetEnabled(this.startButton7, true);
                }
                return;
            }
            using (this.webClient = this.CreateWebClient())
            {
                this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnStartButton7DownloadCompleted));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnStartButton7X64DownloadProgress));
                this.StartStopwatch(this.downloadStopwatch);
                this.StartDownloadFile(this.webClient, this.CreateUri(this.downloadUrl), this.JoinStrings(this.GetStartupPath(), Resources.Su_21));
            }
        }
        catch (Exception ex)
        {
            // Clearing webClient here keeps HasWebClient false after a failed start, so the button
            // can start a new download.
            this.webClient = null;
            if (this.isBusy)
            {
                this.SetEnabled(this.startButton7, true);
                this.logText = this.JoinThreeStrings(this.logText, Resources.Su_22, this.GetNewLine());
                this.PerformButtonClick(this.cancelButton5);
            }
            else
            {
                this.ShowMessageBoxWithDefault(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.SetEnabled(this.startButton7, true);
        }
    }

    /// <summary>
    /// Updates the progress display on each progress event. Speed is bytes received / 1024 /
    /// elapsed seconds, so 2,097,152 bytes after 4 seconds shows 512. Sizes are shown in bytes /
    /// 1024 / 1024, so 5,242,880 bytes shows 5.
    /// </summary>
    private void OnStartButton7X64DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Resources.Su_45_3, (this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.downloadStopwatch).TotalSeconds).ToString(Resources.Su_46));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Resources.Su_47;
        this.bytesLabel2.Text = string.Format(Resources.Su_48,
            (e.BytesReceived / 1024.0 / 1024.0).ToString(Resources.Su_49),
            (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Resources.Su_50));
        // Stored so the completion handler can check that the saved file is complete.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
