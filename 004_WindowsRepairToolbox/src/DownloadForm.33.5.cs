/*
 * Downloads a file, checks it and then launches or extracts it, all from this form.
 * StartDownload11 prepares a folder under the startup path and decides whether to run the existing
 * copy or download a new one. It then starts an asynchronous WebClient download, and
 * OnDownloadProgressChanged38 updates the labels and records totalBytes as data arrives.
 * OnDownloadCompleted41 compares the saved file's size with that total, retries through the retry
 * button at most twice, and passes a complete file to a BackgroundWorker. OnDownloadStopped
 * handles a second download the same way, with its own counter, ExtraActionButton1 and the isBusy
 * flag. A non-null webClient marks a download in progress, and the field is cleared when a
 * download ends or fails.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;


public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for the download retried through ExtraActionButton1. It first resets
    /// shared state, then handles cancellation, then checks the saved file's size against
    /// totalBytes to decide whether to launch, retry or give up.
    /// </summary>
    void OnDownloadStopped(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clearing webClient first lets a new download start, because StartDownload11-style
            // guards refuse to begin while a client is recorded.
            this.webClient = null;
            this.ResetStopwatch(this.stopwatch);
            this.SetProgressValue(this.progressBar, 0);
            this.SetControlEnabled(this.ExtraActionButton1, true);
            // Both branches delete the partial file and show a message; they differ only in the
            // message and icon, chosen by whether the internet is reachable.
            if (this.IsCancelled(e))
            {
                if (!this.IsInternetAvailable())
                {
                    this.ShowMessageBox(Module.cc<string>(1555670254u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(3928335851u))))
                    {
                        this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3190015907u)));
                    }
                    if (this.isBusy)
                    {
                        this.ResetStatusLabels();
                    }
                }
                else if (this.IsInternetAvailable())
                {
                    this.ShowMessageBox(Module.bx<string>(1870294334u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2091146124u))))
                    {
                        this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3190015907u)));
                    }
                    if (this.isBusy)
                    {
                        this.ResetStatusLabels();
                    }
                }
            }
            // These label resets run whether or not the download was cancelled, before the
            // cancelled case returns below.
            this.SetControlText(this.bytesLabel, Module.ca<string>(3478696107u));
            this.SetControlText(this.speedLabel, Module.cc<string>(3934155602u));
            this.SetControlText(this.percentLabel, Module.cc<string>(3525926197u));
            if (this.isBusy)
            {
                this.SetControlText(this.statusGroup, Module.cb<string>(4002744767u));
            }
            else
            {
                this.SetControlText(this.statusGroup, Module.cb<string>(3599878938u));
            }
            // A cancelled download has no complete file to check, so the size check and retry
            // logic are skipped.
            if (this.IsCancelled(e))
            {
                return;
            }
            // The file is complete only when its length equals the total the last progress event
            // reported. A file of 1,048,576 bytes against a totalBytes of 1,048,576 counts as
            // complete; any other length is treated as a failed download.
            if (this.GetFileSize(this.CreateFileInfo(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(2777619837u)))) == this.totalBytes)
            {
                // When isBusy is set, the flow continues through PrintOptionButton3 rather than
                // starting the downloaded program directly.
                if (this.isBusy)
                {
                    this.ClickButton(this.PrintOptionButton3);
                }
                else
                {
                    this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(975954081u)), Module.cb<string>(4021631609u));
                }
            }
            else if (this.Counter58 < 2)
            {
                this.Counter58++;
                if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(2777619837u))))
                {
                    this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3478976885u)));
                }
                this.SetControlText(this.statusGroup, Module.ca<string>(197601399u));
                // The button is enabled only for the programmatic click that restarts the
                // download, then disabled again while that download runs.
                this.SetControlEnabled(this.ExtraActionButton1, true);
                this.ClickButton(this.ExtraActionButton1);
                this.SetControlEnabled(this.ExtraActionButton1, false);
            }
            else
            {
                // After giving up, busy mode appends a line to logText and moves on through
                // PrintOptionButton3, while interactive mode shows an error box instead.
                if (this.isBusy)
                {
                    this.SetControlEnabled(this.ExtraActionButton1, true);
                    this.SetControlText(this.statusGroup, Module.bx<string>(3597059354u));
                    this.logText = this.JoinThreeStrings(this.logText, Module.bx<string>(1027933355u), this.GetNewLine());
                    this.ClickButton(this.PrintOptionButton3);
                }
                else
                {
                    this.ShowMessageBox(Module.bz<string>(570481174u), Module.bx<string>(2590038124u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                // Resetting the counter means the next manual attempt gets two fresh retries.
                this.Counter58 = 0;
                this.SetProgressValue(this.progressBar, 0);
                this.SetControlEnabled(this.ExtraActionButton1, true);
                this.SetControlText(this.bytesLabel, Module.cb<string>(2179062197u));
                this.SetControlText(this.speedLabel, Module.bz<string>(2578376930u));
                this.SetControlText(this.percentLabel, Module.bx<string>(3999527620u));
                if (this.isBusy)
                {
                    this.SetControlText(this.statusGroup, Module.bz<string>(1256224777u));
                }
                else
                {
                    this.SetControlText(this.statusGroup, Module.cb<string>(3599878938u));
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception ends the download, so the client reference is dropped and the button
            // is re-enabled so the user can try again.
            this.webClient = null;
            if (this.isBusy)
            {
                this.SetControlEnabled(this.ExtraActionButton1, true);
                this.logText = this.JoinThreeStrings(this.logText, Module.cb<string>(3832332017u), this.GetNewLine());
                this.ClickButton(this.PrintOptionButton3);
            }
            else
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.SetControlEnabled(this.ExtraActionButton1, true);
        }
    }

    /// <summary>
    /// Starts the main download. It refuses to run while another download is active, ends running
    /// processes with a given name, and then either runs an existing copy or clears the folder and
    /// fetches the file again.
    /// </summary>
    void StartDownload11(object sender, EventArgs e)
    {
        try
        {
            // Only one download may run at a time; webClient stays non-null until a completion or
            // error handler clears it.
            if (this.HasWebClient())
            {
                this.ShowMessageBox(Module.cb<string>(3731355809u), Module.bz<string>(2564960613u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            Process[] processes = this.GetProcessesNamed(Module.cb<string>(1331524035u));
            for (int i = 0; i < processes.Length; i++)
            {
                this.KillProcess(processes[i]);
            }
            // The retry button stays disabled while a download is in progress, and every early
            // exit below enables it again.
            this.SetControlEnabled(this.retryButton, false);
            this.LoadConfig(Module.bz<string>(1020872441u));
            // Four cases follow. A missing folder is created; a folder without the target file is
            // recreated empty; an up-to-date target is run straight away; and an outdated target
            // prompts the user before the download continues.
            if (!this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3691442523u))))
            {
                this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(842049413u)));
            }
            else if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(647963652u), this.targetPath)))
            {
                this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(3650117427u)), true);
                this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3691442523u)));
            }
            else if (!this.NeedsUpdate(this.JoinThreeStrings(this.GetStartupPath(), Module.ca<string>(1571311411u), this.targetPath), this.sourceUrl))
            {
                this.SetControlEnabled(this.retryButton, true);
                this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(1696900177u)), this.targetPath);
                return;
            }
            else
            {
                // In the prompt, Yes clears the folder and downloads, No runs the existing copy,
                // and Cancel or closing the box just re-enables the retry button.
                DialogResult answer = this.ShowMessageBox(this.JoinFourStrings(Module.ca<string>(4017321402u), this.GetNewLine(), this.GetNewLine(), Module.bx<string>(4069721320u)), Module.ca<string>(481043423u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    this.SetControlEnabled(this.retryButton, true);
                    this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(988067751u)), this.targetPath);
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    this.SetControlEnabled(this.retryButton, true);
                    return;
                }
                this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3691442523u)), true);
                this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3691442523u)));
            }
            // If the check on sourceUrl fails, the user gets a message and the download is never
            // started.
            if (!this.DownloadFile(this.sourceUrl))
            {
                this.ShowMessageWithOptions(this.JoinFourStrings(Module.bx<string>(1366783719u), this.GetNewLine(), this.GetNewLine(), Module.cb<string>(320784548u)), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bx<string>(3846025203u));
                this.SetControlEnabled(this.retryButton, true);
                return;
            }
            // Both handlers are attached before the asynchronous download starts so that progress
            // and completion events reach this form. The stopwatch is started here because the
            // progress handler divides by its elapsed time.
            using (this.webClient = this.CreateWebClient())
            {
                this.AddDownloadCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted41));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged38));
                this.StartStopwatch(this.stopwatch);
                this.DownloadFileAsyncTo(this.webClient, this.CreateUri(this.sourceUrl), this.JoinThreeStrings(this.GetStartupPath(), Module.cb<string>(947668240u), this.fileName));
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.SetControlEnabled(this.retryButton, true);
        }
    }

    /// <summary>
    /// Runs for each progress event and refreshes the speed, percentage and size labels. It also
    /// stores the expected total size, which the completion handler later compares with the file on
    /// disk.
    /// </summary>
    void OnDownloadProgressChanged38(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received / 1024 / elapsed seconds, which gives kilobytes per second. For
        // example, 2,097,152 bytes after 4 seconds gives 2048 / 4 = 512.
        this.speedLabel.Text = string.Format(Module.bx<string>(1873102082u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.stopwatch).TotalSeconds)
                                                          .ToString(Module.ca<string>(2760503897u)));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.cb<string>(1807859226u);
        // Both byte counts are divided by 1024 twice to get megabytes, so 5,242,880 bytes shows as
        // 5 before the looked-up format is applied.
        this.bytesLabel.Text = string.Format(Module.cb<string>(709896954u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848u)),
                                              (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bx<string>(815504809u)));
        // totalBytes is overwritten on every event, so it holds the value from the last progress
        // event.
        this.totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the download started by StartDownload11. A cancelled download resets
    /// the UI; a short file is retried; a complete file is handed to a background worker.
    /// </summary>
    void OnDownloadCompleted41(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.ResetStopwatch(this.stopwatch);
            this.webClient = null;
            // A cancelled download deletes the partial file and resets the progress display, and
            // the retry button is re-enabled so the user can start again.
            if (this.IsCancelled(e))
            {
                if (!this.IsInternetAvailable())
                {
                    this.ShowMessageBox(Module.ca<string>(2018262226u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.cc<string>(1112732828u), this.fileName)))
                    {
                        this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(1683098941u), this.fileName));
                    }
                    this.SetProgressValue(this.progressBar, 0);
                    this.SetControlText(this.bytesLabel, Module.bz<string>(3368758243u));
                    this.SetControlText(this.speedLabel, Module.cb<string>(2527160718u));
                    this.SetControlText(this.percentLabel, Module.bx<string>(3999527620u));
                    this.SetControlText(this.statusGroup, Module.cc<string>(3738441494u));
                    this.SetControlEnabled(this.retryButton, true);
                }
                else if (this.IsInternetAvailable())
                {
                    this.ShowMessageBox(Module.bz<string>(2006609045u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.ca<string>(3837792212u), this.fileName)))
                    {
                        this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(4088231568u), this.fileName));
                    }
                    this.SetProgressValue(this.progressBar, 0);
                    this.SetControlText(this.bytesLabel, Module.bx<string>(4005143116u));
                    this.SetControlText(this.speedLabel, Module.bx<string>(2927891607u));
                    this.SetControlText(this.percentLabel, Module.cc<string>(3525926197u));
                    this.SetControlText(this.statusGroup, Module.bx<string>(1352744979u));
                    this.SetControlEnabled(this.retryButton, true);
                }
                return;
            }
            // A size mismatch means the file is incomplete. The downloaded file's length must
            // equal the last totalBytes from the progress handler.
            if (this.GetFileSize(this.CreateFileInfo(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(1683098941u), this.fileName))) != this.totalBytes)
            {
                // Counter59 works like Counter58: up to two automatic retries, each of which
                // deletes the download folder first so the restart begins from an empty folder.
                if (this.Counter59 < 2)
                {
                    this.Counter59++;
                    if (this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(842049413u))))
                    {
                        this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(2830342221u)), true);
                    }
                    this.SetControlText(this.statusGroup, Module.cb<string>(1991963803u));
                    this.SetControlEnabled(this.retryButton, true);
                    // The retry button is enabled only for this programmatic click and then
                    // disabled again while the new attempt runs.
                    this.ClickButton(this.retryButton);
                    this.SetControlEnabled(this.retryButton, false);
                }
                else
                {
                    this.ShowMessageBox(Module.ca<string>(3718600298u), Module.bx<string>(2590038124u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    // Counter59 is set back to zero only here, on giving up, so the next manual
                    // attempt starts with a full set of retries.
                    this.Counter59 = 0;
                    this.SetProgressValue(this.progressBar, 0);
                    this.SetControlText(this.bytesLabel, Module.cc<string>(1005658685u));
                    this.SetControlText(this.speedLabel, Module.cb<string>(2527160718u));
                    this.SetControlText(this.percentLabel, Module.bz<string>(2692730507u));
                    this.SetControlText(this.statusGroup, Module.cc<string>(3738441494u));
                    this.SetControlEnabled(this.retryButton, true);
                }
                return;
            }
            this.SetControlText(this.statusGroup, Module.cc<string>(2975914628u));
            // A BackgroundWorker runs ExtractArchive so the form stays responsive, and
            // OnExtractCompleted6 receives the result when it finishes.
            BackgroundWorker worker = this.CreateWorker();
            this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractArchive));
            this.AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnExtractCompleted6));
            this.StartWorker(worker);
        }
        catch (Exception ex)
        {
            this.webClient = null;
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.SetControlEnabled(this.retryButton, true);
        }
    }
}
