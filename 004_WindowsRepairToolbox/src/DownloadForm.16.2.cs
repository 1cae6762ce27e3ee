/*
 * Runs a single-file download for the form: the click handler decides whether the local copy under
 * the startup path must be replaced, then starts an asynchronous web client download with progress
 * and completion handlers and a running stopwatch. The progress handler fills the speed, percent
 * and size labels and stores the expected size in totalBytes. HandleDownloadFinished compares that
 * size with the file on disk to choose between verifying on a background worker, retrying and
 * giving up. A click is refused while HasWebClient reports a client, and the error paths clear
 * webClient. When isBusy is set, failures are appended to logText and the flow continues by
 * clicking another button instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Ends a download in one of four ways: cancelled, complete (the file length equals
    /// totalBytes), short with retries left, or short with no retries left. The cancelled and
    /// exhausted paths delete partial output and restore the idle progress display.
    /// </summary>
    private void HandleDownloadFinished(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset so the next download's speed figure starts from zero elapsed
            // time. Clearing webClient lets a new click through.
            this.ResetStopwatch(this.stopwatch);
            this.webClient = null;
            if (this.IsDownloadCancelled(e))
            {
                // A cancelled download is split by connectivity. With no internet an error-icon
                // box is shown, otherwise an information-icon box. Both then remove the partial
                // file and reset the display.
                if (!this.IsInternetAvailable())
                {
                    this.ShowMessageBox(Module.br<string>(2935836958u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(944294352u))))
                    {
                        this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(944294352u)));
                    }
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Module.bq<string>(4008373805u));
                    this.SetControlText(this.speedLabel2, Module.bq<string>(2276774881u));
                    this.SetControlText(this.percentLabel2, Module.bn<string>(2462748266u));
                    this.SetControlText(this.messageLabel, "");
                    if (this.isBusy)
                    {
                        this.ResetUi();
                    }
                    this.SetControlEnabled(this.ToggleButton30, true);
                }
                else
                {
                    this.ShowMessageBox(Module.bp<string>(886434179u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2220357704u))))
                    {
                        this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(3482350833u)));
                    }
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Module.bo<string>(2494356615u));
                    this.SetControlText(this.speedLabel2, Module.bp<string>(3926238014u));
                    this.SetControlText(this.percentLabel2, Module.bo<string>(714427400u));
                    this.SetControlText(this.messageLabel, "");
                    if (this.isBusy)
                    {
                        this.ResetUi();
                    }
                    this.SetControlEnabled(this.ToggleButton30, true);
                }
            }
            else if (this.GetFileLength(this.CreateFileInfo(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(944294352u)))) == this.totalBytes)
            {
                // Reached only when the file on disk has exactly the byte count last reported by
                // the progress handler.
                if (!this.isBusy)
                {
                    this.SetControlText(this.statusLabel4, Module.br<string>(823132639u));
                }
                // Verification runs on a BackgroundWorker so the UI thread is not blocked.
                // ExtractEntries2 does the work and OnVerificationCompleted receives the result.
                BackgroundWorker worker = this.CreateWorker();
                this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractEntries2));
                this.AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnVerificationCompleted));
                this.RunWorkerAsync(worker);
            }
            else if (this.retryCount17 < 2)
            {
                // retryCount17 allows two retries: counts 0 and 1 land here. A third short file
                // falls to the final branch, which sets the count back to 0.
                this.retryCount17++;
                if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(3373214376u))))
                {
                    this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(172029879u)), true);
                }
                this.SetControlText(this.messageLabel, Module.br<string>(262562283u));
                // The button is enabled around the click so the click is not ignored, then
                // disabled again while the retried download runs.
                this.SetControlEnabled(this.ToggleButton30, true);
                this.ClickButton(this.ToggleButton30);
                this.SetControlEnabled(this.ToggleButton30, false);
            }
            else
            {
                if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(3373214376u))))
                {
                    this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(320715381u)), true);
                }
                // With isBusy set, the failure is logged and control moves to installButton;
                // otherwise the user gets an error box.
                if (this.isBusy)
                {
                    this.SetControlEnabled(this.ToggleButton30, true);
                    this.SetControlText(this.messageLabel, "");
                    this.logText = this.ConcatThreeStrings(this.logText, Module.bn<string>(2268400454u), this.GetNewLine());
                    this.ClickButton(this.installButton);
                }
                else
                {
                    this.ShowMessageBox(Module.bo<string>(1880214543u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                // Resetting the counter gives the next download its full two retries.
                this.retryCount17 = 0;
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.bytesLabel2, Module.bo<string>(2494356615u));
                this.SetControlText(this.speedLabel2, Module.br<string>(269765845u));
                this.SetControlText(this.percentLabel2, Module.bo<string>(714427400u));
                this.SetControlText(this.messageLabel, "");
                this.SetControlEnabled(this.ToggleButton30, true);
            }
        }
        catch (Exception exception)
        {
            // An exception while handling completion also clears webClient, so the form does not
            // go on refusing new downloads.
            this.webClient = null;
            if (this.isBusy)
            {
                this.SetControlEnabled(this.ToggleButton30, true);
                this.logText = this.ConcatThreeStrings(this.logText, Module.bo<string>(3644301076u), this.GetNewLine());
                this.ClickButton(this.installButton);
            }
            else
            {
                this.ShowMessageBox(this.GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.retryCount17 = 0;
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.bytesLabel2, Module.bq<string>(4008373805u));
                this.SetControlText(this.speedLabel2, Module.br<string>(269765845u));
                this.SetControlText(this.percentLabel2, Module.br<string>(4018017296u));
                this.SetControlText(this.messageLabel, "");
                this.SetControlEnabled(this.ToggleButton30, true);
            }
        }
    }

    /// <summary>
    /// Starts a download when clicked, or skips it when an up-to-date copy already exists. Folder
    /// preparation happens before DownloadFile is checked. Handlers are attached before the
    /// asynchronous transfer starts, so no progress or completion event is missed.
    /// </summary>
    private void OnDownloadClick(object sender, EventArgs e)
    {
        try
        {
            // Only one download runs at a time: while a web client exists, the click just warns
            // and returns.
            if (this.HasWebClient())
            {
                this.ShowMessageBox(Module.bo<string>(2416016932u), Module.bo<string>(233827514u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.PrepareDownload();
            // A pending cleanup in busy mode uses up this click: the UI is reset, the flag is
            // cleared and no download starts. If ResetUi throws, the error is shown and the click
            // carries on.
            if (this.isBusy && this.needsCleanup)
            {
                try
                {
                    this.ResetUi();
                    this.needsCleanup = false;
                    return;
                }
                catch (Exception exception)
                {
                    this.ShowMessageBox(this.GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            this.LoadServerSetting(Module.bo<string>(1612750212u));
            // In busy mode a matching installDirectory2 skips the download entirely and hands over
            // to startButton17.
            if (this.isBusy && this.StringEquals(installDirectory2, Module.bo<string>(3919553673u)))
            {
                this.ClickButton(this.startButton17);
                return;
            }
            // installButton stays disabled while the download is prepared and running. Each early
            // return below re-enables it first.
            this.SetControlEnabled(this.installButton, false);
            this.LoadConfigFields(Module.br<string>(1305389540u));
            // A missing folder is created. A folder without fileName is emptied by deleting and
            // recreating it. A present file that IsRemoteFileNewer does not flag is reused. A
            // flagged one is replaced silently in busy or paused mode, and otherwise only after
            // asking the user.
            if (!this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2193193316u))))
            {
                this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2193193316u)));
            }
            else if (!this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bo<string>(2391246107u), this.fileName)))
            {
                this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(360275972u)), true);
                this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(360275972u)));
            }
            else if (!this.IsRemoteFileNewer(this.ConcatThreeStrings(this.GetStartupPath(), Module.br<string>(1367245325u), this.fileName), this.downloadUrl))
            {
                this.SetControlEnabled(this.installButton, true);
                if (!this.isBusy)
                {
                    this.LaunchFile(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(1515144364u)), this.fileName);
                }
                else
                {
                    this.ClickButton(this.startButton17);
                }
                return;
            }
            else if (this.isBusy || this.isPaused)
            {
                this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2193193316u)), true);
                this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(1124093686u)));
            }
            else
            {
                DialogResult result = this.ShowMessageBox(this.ConcatFourStrings(Module.bq<string>(4042403819u), this.GetNewLine(), this.GetNewLine(), Module.br<string>(850235746u)), Module.br<string>(883989802u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                // No keeps and opens the existing file. Cancel, or closing the box, aborts. Only
                // Yes clears the folder for a fresh download.
                if (result == DialogResult.No)
                {
                    this.SetControlEnabled(this.installButton, true);
                    this.LaunchFile(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(1515144364u)), this.fileName);
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    this.SetControlEnabled(this.installButton, true);
                    return;
                }
                this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(1124093686u)), true);
                this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2193193316u)));
            }
            // DownloadFile is checked against downloadUrl before any web client is made. A false
            // result ends the click with an error box, or in busy mode with a log line and a jump
            // to startButton17.
            if (!this.DownloadFile(this.downloadUrl))
            {
                if (this.isBusy)
                {
                    this.SetControlEnabled(this.installButton, true);
                    this.logText = this.ConcatThreeStrings(this.logText, Module.bn<string>(1603423787u), this.GetNewLine());
                    this.ClickButton(this.startButton17);
                }
                else
                {
                    this.ShowMessageBoxFull(this.ConcatFourStrings(Module.bn<string>(115948521u), this.GetNewLine(), this.GetNewLine(), Module.bn<string>(3502274285u)), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(2235107303u));
                    this.SetControlEnabled(this.installButton, true);
                }
                return;
            }
            this.webClient = this.CreateWebClient();
            {
                this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadFinished));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged9));
                // The stopwatch starts right before the transfer, so the progress handler's speed
                // divides by transfer time only.
                this.StartStopwatch(this.stopwatch);
                this.StartFileDownload(this.webClient, this.CreateUri(this.downloadUrl), this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2127808984u)));
            }
        }
        catch (Exception exception2)
        {
            // Errors clear webClient so later clicks are not refused. installButton is re-enabled
            // on both branches.
            this.webClient = null;
            if (!this.isBusy)
            {
                this.ShowMessageBox(this.GetExceptionMessage(exception2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                this.SetControlEnabled(this.installButton, true);
                this.logText = this.ConcatThreeStrings(this.logText, Module.bn<string>(1603423787u), this.GetNewLine());
                this.ClickButton(this.startButton17);
            }
            this.SetControlEnabled(this.installButton, true);
        }
    }

    private void OnDownloadProgressChanged9(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by elapsed stopwatch seconds, in units of 1024 bytes.
        // For example, 2,048,000 bytes after 4 seconds gives 2000 / 4 = 500.
        this.speedLabel2.Text = string.Format(Module.bq<string>(100932888u), (this.GetBytesReceived(e) / 1024.0 / this.GetStopwatchElapsed(this.stopwatch).TotalSeconds).ToString(Module.br<string>(1136619260u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3338598073u);
        // Sizes are shown in units of 1024 × 1024 bytes, so 5,242,880 bytes becomes 5.
        this.bytesLabel2.Text = string.Format(Module.bn<string>(3932904995u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(3564130736u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(3564130736u)));
        // The latest total is kept so the completion handler can compare the finished file's
        // length against it.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
