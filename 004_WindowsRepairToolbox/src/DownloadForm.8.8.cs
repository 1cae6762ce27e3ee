/*
 * Runs the form's file downloads and handles their results. A start handler refuses to begin while
 * a download is in progress. It then prepares a folder under the startup path, asks what to do
 * with an existing copy, tests the URL, and starts an asynchronous WebClient download. A progress
 * handler fills speedLabel2, progressBar2, percentLabel2 and sizeLabel2 and records totalBytes.
 * Each of the three completion handlers resets the shared stopwatch and clears webClient. It then
 * reports a cancellation, accepts the file when its length equals totalBytes, or retries by
 * clicking the start button again, at most twice, counting in buttonIndex17, buttonIndex18 or
 * buttonIndex19.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler that retries through ViewButton and, on success, runs RepairWork on a
    /// BackgroundWorker. It has three outcomes: cancelled while offline, cancelled while online, or
    /// not cancelled. A download that was not cancelled is judged only by the file-length check.
    /// </summary>
    private void OnSetupDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset on every outcome so that the next StartStopwatch, including
            // one made by a retry click, measures speed from zero again.
            this.ResetStopwatch(this.stopwatch);
            // The finished client is dropped from the field on every path; the catch block below
            // clears it as well.
            this.webClient = null;
            // Cancelled downloads are split by connectivity only to show a different message. Both
            // branches zero the progress display, clear statusLabel and re-enable ViewButton
            // without retrying.
            if (this.IsCancelled(e) && !this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveStatus<string>(2746444204u));
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.sizeLabel2, Module.ResolveFormat<string>(701045232u));
                this.SetControlText(this.speedLabel2, Module.ResolvePath<string>(3016797870u));
                this.SetControlText(this.percentLabel2, Module.ResolveStatus<string>(318918225u));
                this.SetControlText(this.statusLabel, "");
                this.SetControlEnabled(this.ViewButton, true);
            }
            else if (this.IsCancelled(e) && this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolvePath<string>(944043065u));
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.sizeLabel2, Module.ResolvePath<string>(3108121671u));
                this.SetControlText(this.speedLabel2, Module.ResolveFormat<string>(601370371u));
                this.SetControlText(this.percentLabel2, Module.ResolveFormat<string>(1523748056u));
                this.SetControlText(this.statusLabel, "");
                this.SetControlEnabled(this.ViewButton, true);
            }
            else if (!this.IsCancelled(e))
            {
                // Completeness test: the saved file's length in bytes must equal totalBytes, the
                // last TotalBytesToReceive stored by a progress handler. Example: a file saved at
                // 10,485,760 bytes against a reported total of 10,485,760 goes to the worker; a
                // truncated 9,000,000-byte file falls through to the retry branch.
                if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveStatus<string>(3385141922u), this.fileName2))) == this.totalBytes)
                {
                    // The follow-up work runs on a BackgroundWorker so it does not block the form,
                    // and RepairCompleted receives its outcome.
                    BackgroundWorker worker = this.CreateBackgroundWorker();
                    this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.RepairWork));
                    this.AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.RepairCompleted));
                    // Both handlers are attached before the worker starts, so neither DoWork nor
                    // RunWorkerCompleted can be missed.
                    this.RunWorkerAsyncNow(worker);
                }
                else if (this.buttonIndex17 < 2)
                {
                    this.buttonIndex17++;
                    // If the folder under the startup path exists, it is deleted recursively
                    // (true) before the retry.
                    if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolveCaption<string>(1462045710u))))
                    {
                        this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolvePath<string>(3152306183u)), true);
                    }
                    // The retry is a simulated click on ViewButton. The button is enabled only
                    // around that call and disabled right after, so the user cannot start another
                    // download while the retried one runs.
                    this.SetControlText(this.statusLabel, Module.ResolveText<string>(1259553150u));
                    this.SetControlEnabled(this.ViewButton, true);
                    this.PerformButtonClick(this.ViewButton);
                    this.SetControlEnabled(this.ViewButton, false);
                }
                else
                {
                    // Once the retries are used up, an error box is shown. The count is reset so
                    // that a later manual attempt gets two retries again, and the progress display
                    // is cleared.
                    this.ShowMessageWithDefault(Module.ResolvePath<string>(1674633473u), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.buttonIndex17 = 0;
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                    this.SetControlText(this.speedLabel2, Module.ResolveCaption<string>(3167040045u));
                    this.SetControlText(this.percentLabel2, Module.ResolveText<string>(3343629079u));
                    this.SetControlText(this.statusLabel, "");
                    this.SetControlEnabled(this.ViewButton, true);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception above ends this flow: the client reference is dropped, the exception's
            // message is shown, and ViewButton is re-enabled so the user can try again.
            this.webClient = null;
            this.ShowMessage(this.GetExceptionMessage(ex));
            this.SetControlEnabled(this.ViewButton, true);
        }
    }

    /// <summary>
    /// Start handler whose download reports to OnDownloadProgressChanged24 and
    /// OnFileDownloadCompleted3. ApplyButton stays disabled from the moment it is switched off
    /// until an early return, the catch block or a completion handler re-enables it.
    /// </summary>
    private void OnDownloadButtonClick5(object sender, EventArgs e)
    {
        try
        {
            // A second download is refused while one is running. ApplyButton has not been disabled
            // yet at this point, so nothing needs restoring.
            if (this.IsDownloading())
            {
                this.ShowMessageWithDefault(Module.ResolveFormat<string>(277041852u), Module.ResolveCaption<string>(1343655212u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.SetControlEnabled(this.ApplyButton, false);
            // Configuration is read before the folder check and the URL test that follow, which
            // use fileName and sourceUrl.
            this.ReadPrimaryConfig(Module.ResolvePath<string>(2034225251u));
            // If the folder is missing, it is created and the download goes ahead; only when it
            // already exists is an earlier copy of fileName looked for.
            if (!this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolveText<string>(3381316917u))))
            {
                this.CreateDirectoryAt(this.ConcatStrings(this.GetStartupPath(), Module.ResolveCaption<string>(58583208u)));
            }
            else if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveFormat<string>(2051751921u), this.fileName)))
            {
                // No runs the existing copy without downloading, Yes wipes and recreates the
                // folder and then downloads again, and any other result only re-enables
                // ApplyButton and stops.
                DialogResult result = this.ShowMessageWithDefault(Module.ResolveFormat<string>(1514799783u), Module.ResolveStatus<string>(1966256330u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    this.SetControlEnabled(this.ApplyButton, true);
                    this.LaunchProcess(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveCaption<string>(1414147207u), this.fileName));
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    this.SetControlEnabled(this.ApplyButton, true);
                    return;
                }
                this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolvePath<string>(2460402989u)), true);
                this.CreateDirectoryAt(this.ConcatStrings(this.GetStartupPath(), Module.ResolveFormat<string>(2151426782u)));
            }
            // The URL is tested before any client is created. On failure, a two-part message
            // separated by a blank line (two newlines) is shown and the flow stops with
            // ApplyButton re-enabled.
            if (!this.CanOpenUrl(this.sourceUrl))
            {
                this.ShowMessageFull(this.ConcatFourStrings(Module.ResolveFormat<string>(2437177468u), this.GetNewLine(), this.GetNewLine(), Module.ResolveCaption<string>(4046330533u)), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolvePath<string>(296324383u));
                this.SetControlEnabled(this.ApplyButton, true);
                return;
            }

            // The new client is stored both in webClient and in the local client, and the finally
            // block passes the local to DisposeResource.
            WebClient client = (this.webClient = this.CreateWebClient());
            try
            {
                // Both handlers and the stopwatch are set up before the download call, so the
                // first progress event already has a running stopwatch for its speed figure.
                this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnFileDownloadCompleted3));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged24));
                this.StartStopwatch(this.stopwatch);
                // The file is saved under the startup path with the name fileName2, which
                // OnFileDownloadCompleted3 also uses for its length check.
                this.DownloadFileAsyncToPath(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveFormat<string>(2051751921u), this.fileName2));
            }
            finally
            {
                if (client != null)
                {
                    this.DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            this.ShowMessage(this.GetExceptionMessage(ex));
            this.SetControlEnabled(this.ApplyButton, true);
        }
    }

    /// <summary>
    /// Progress handler for the ApplyButton download. Speed is in kilobytes per second: received
    /// bytes / 1024 / seconds since StartStopwatch. Example: 2,097,152 bytes after 4 s gives 2048 /
    /// 4 = 512.
    /// </summary>
    private void OnDownloadProgressChanged24(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.ResolveStatus<string>(2123963765u), (this.GetBytesReceived(e) / 1024d / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.ResolveStatus<string>(1204244389u)));
        // ProgressPercentage (0 to 100) goes straight into the bar and, with a suffix, into
        // percentLabel2.
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolvePath<string>(2468855064u);
        // Sizes are shown in megabytes, received against total; for example, 5,242,880 bytes /
        // 1024 / 1024 = 5.
        this.sizeLabel2.Text = string.Format(Module.ResolvePath<string>(2407972530u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveStatus<string>(3311442182u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveFormat<string>(2678186789u)));
        // totalBytes is overwritten on every event, so the completion handler's length check
        // compares against the last total reported.
        this.totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the ApplyButton download, built like OnSetupDownloadCompleted. It
    /// retries through ApplyButton using buttonIndex18, and when the length matches it runs
    /// ViewWork with OnInstallCompleted receiving the result.
    /// </summary>
    private void OnFileDownloadCompleted3(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.ResetStopwatch(this.stopwatch);
            this.webClient = null;
            if (this.IsCancelled(e) && !this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveFormat<string>(1000069815u));
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.sizeLabel2, Module.ResolveFormat<string>(701045232u));
                this.SetControlText(this.speedLabel2, Module.ResolveStatus<string>(1391431720u));
                this.SetControlText(this.percentLabel2, Module.ResolveCaption<string>(2262391526u));
                this.SetControlText(this.statusLabel, "");
                this.SetControlEnabled(this.ApplyButton, true);
            }
            else if (this.IsCancelled(e) && this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveFormat<string>(2263131682u));
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.sizeLabel2, Module.ResolveFormat<string>(701045232u));
                this.SetControlText(this.speedLabel2, Module.ResolveFormat<string>(601370371u));
                this.SetControlText(this.percentLabel2, Module.ResolvePath<string>(1004925599u));
                this.SetControlText(this.statusLabel, "");
                this.SetControlEnabled(this.ApplyButton, true);
            }
            else if (!this.IsCancelled(e))
            {
                if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveCaption<string>(1414147207u), this.fileName2))) == this.totalBytes)
                {
                    BackgroundWorker worker = this.CreateBackgroundWorker();
                    this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.ViewWork));
                    this.AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnInstallCompleted));
                    this.RunWorkerAsyncNow(worker);
                }
                else if (this.buttonIndex18 < 2)
                {
                    this.buttonIndex18++;
                    if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolveStatus<string>(52636515u))))
                    {
                        this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolveFormat<string>(2151426782u)), true);
                    }
                    this.SetControlText(this.statusLabel, Module.ResolveCaption<string>(2933182648u));
                    this.SetControlEnabled(this.ApplyButton, true);
                    // The retry re-enters OnDownloadButtonClick5, which disables ApplyButton
                    // again; the explicit disable afterwards keeps it off even if that handler
                    // returns early.
                    this.PerformButtonClick(this.ApplyButton);
                    this.SetControlEnabled(this.ApplyButton, false);
                }
                else
                {
                    this.ShowMessageWithDefault(Module.ResolveText<string>(3001376265u), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.buttonIndex18 = 0;
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.sizeLabel2, Module.ResolveText<string>(3925255183u));
                    this.SetControlText(this.speedLabel2, Module.ResolveCaption<string>(3167040045u));
                    this.SetControlText(this.percentLabel2, Module.ResolveText<string>(3343629079u));
                    this.SetControlText(this.statusLabel, "");
                    this.SetControlEnabled(this.ApplyButton, true);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            this.ShowMessage(this.GetExceptionMessage(ex));
            this.SetControlEnabled(this.ApplyButton, true);
        }
    }

    /// <summary>
    /// Start handler for the buttonMainStart download. It makes the same checks as
    /// OnDownloadButtonClick5, but saves under fileName and reports to OnInstallProgressChanged2
    /// and OnInstallFileCompleted.
    /// </summary>
    private void OnOpenButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (this.IsDownloading())
            {
                this.ShowMessageWithDefault(Module.ResolveFormat<string>(277041852u), Module.ResolvePath<string>(2715133849u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.SetControlEnabled(this.buttonMainStart, false);
            this.ReadPrimaryConfig(Module.ResolveFormat<string>(4012537815u));
            if (!this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolveStatus<string>(2427593349u))))
            {
                this.CreateDirectoryAt(this.ConcatStrings(this.GetStartupPath(), Module.ResolveFormat<string>(2234745980u)));
            }
            else if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolvePath<string>(722502121u), this.fileName)))
            {
                DialogResult result = this.ShowMessageWithDefault(Module.ResolvePath<string>(3537048058u), Module.ResolveStatus<string>(1966256330u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                // No runs the copy already on disk instead of downloading it again.
                if (result == DialogResult.No)
                {
                    this.SetControlEnabled(this.buttonMainStart, true);
                    this.LaunchProcess(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveStatus<string>(507582887u), this.fileName));
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    this.SetControlEnabled(this.buttonMainStart, true);
                    return;
                }
                // Yes deletes the folder recursively and recreates it, so the new download starts
                // from an empty folder.
                this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolveStatus<string>(2427593349u)), true);
                this.CreateDirectoryAt(this.ConcatStrings(this.GetStartupPath(), Module.ResolveCaption<string>(3446084426u)));
            }
            if (!this.CanOpenUrl(this.sourceUrl))
            {
                this.ShowMessageFull(this.ConcatFourStrings(Module.ResolveText<string>(2453364403u), this.GetNewLine(), this.GetNewLine(), Module.ResolvePath<string>(337966374u)), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolvePath<string>(1026914791u));
                this.SetControlEnabled(this.buttonMainStart, true);
                return;
            }

            WebClient client = (this.webClient = this.CreateWebClient());
            try
            {
                this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnInstallFileCompleted));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnInstallProgressChanged2));
                this.StartStopwatch(this.stopwatch);
                // This flow saves under fileName, which OnInstallFileCompleted measures and then
                // launches.
                this.DownloadFileAsyncToPath(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveCaption<string>(1636787388u), this.fileName));
            }
            finally
            {
                if (client != null)
                {
                    this.DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            this.ShowMessage(this.GetExceptionMessage(ex));
            this.SetControlEnabled(this.buttonMainStart, true);
        }
    }

    /// <summary>
    /// Makes the same kilobytes-per-second, percentage and megabyte calculations as
    /// OnDownloadProgressChanged24, with this flow's own format strings, and likewise stores the
    /// latest total in totalBytes.
    /// </summary>
    private void OnInstallProgressChanged2(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.ResolveCaption<string>(233271866u), (this.GetBytesReceived(e) / 1024d / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.ResolveCaption<string>(2679496298u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveText<string>(1461238602u);
        this.sizeLabel2.Text = string.Format(Module.ResolvePath<string>(2407972530u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveFormat<string>(2678186789u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveFormat<string>(2678186789u)));
        this.totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the buttonMainStart download. Unlike the other two handlers, a file
    /// whose length matches totalBytes goes straight to LaunchProcess instead of to a
    /// BackgroundWorker.
    /// </summary>
    private void OnInstallFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // webClient is cleared before the stopwatch reset here, so the catch block below does
            // not need to clear it again.
            this.webClient = null;
            this.ResetStopwatch(this.stopwatch);
            if (this.IsCancelled(e) && !this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveStatus<string>(2746444204u));
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.sizeLabel2, Module.ResolveFormat<string>(701045232u));
                this.SetControlText(this.speedLabel2, Module.ResolveText<string>(2778810096u));
                this.SetControlText(this.percentLabel2, Module.ResolveText<string>(3343629079u));
                this.SetControlText(this.statusLabel, "");
                this.SetControlEnabled(this.buttonMainStart, true);
            }
            else if (this.IsCancelled(e) && this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveFormat<string>(2263131682u));
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.sizeLabel2, Module.ResolvePath<string>(3108121671u));
                this.SetControlText(this.speedLabel2, Module.ResolveFormat<string>(601370371u));
                this.SetControlText(this.percentLabel2, Module.ResolveFormat<string>(1523748056u));
                this.SetControlText(this.statusLabel, "");
                this.SetControlEnabled(this.buttonMainStart, true);
            }
            else if (!this.IsCancelled(e))
            {
                // The length check uses fileName, the name the start handler saved under.
                if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolvePath<string>(722502121u), this.fileName))) == this.totalBytes)
                {
                    this.SetControlEnabled(this.buttonMainStart, true);
                    this.LaunchProcess(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveCaption<string>(1636787388u), this.fileName));
                }
                else if (this.buttonIndex19 < 2)
                {
                    this.buttonIndex19++;
                    if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolveCaption<string>(3446084426u))))
                    {
                        this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolveFormat<string>(2234745980u)), true);
                    }
                    this.SetControlText(this.statusLabel, Module.ResolvePath<string>(3952025072u));
                    this.SetControlEnabled(this.buttonMainStart, true);
                    // The simulated click re-runs OnOpenButtonClick; buttonMainStart is enabled
                    // only for that call.
                    this.PerformButtonClick(this.buttonMainStart);
                    this.SetControlEnabled(this.buttonMainStart, false);
                }
                else
                {
                    this.ShowMessageWithDefault(Module.ResolvePath<string>(1674633473u), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.buttonIndex19 = 0;
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.sizeLabel2, Module.ResolvePath<string>(3108121671u));
                    this.SetControlText(this.speedLabel2, Module.ResolveFormat<string>(601370371u));
                    this.SetControlText(this.percentLabel2, Module.ResolveFormat<string>(1523748056u));
                    this.SetControlText(this.statusLabel, "");
                    this.SetControlEnabled(this.buttonMainStart, true);
                }
            }
        }
        catch (Exception ex)
        {
            // On an exception, the message is shown and buttonMainStart is re-enabled so the user
            // can start again.
            this.ShowMessage(this.GetExceptionMessage(ex));
            this.SetControlEnabled(this.buttonMainStart, true);
        }
    }
}
