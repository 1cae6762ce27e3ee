/*
 * Downloads a file into a folder under the application's startup path through two parallel flows,
 * one driven by VerifyButton and one by ExtractButton2. A click handler sets up the folder, asks
 * before replacing an existing file and starts an asynchronous WebClient download. Progress events
 * update the shared speed, percent and size labels and the progress bar. The completion handler
 * resets the UI after a cancel, retries up to twice by clicking its own button again, or hands the
 * file to a BackgroundWorker. Both flows share webClient, stopwatch, totalBytes and the progress
 * controls, but each has its own retry counter.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Starts the VerifyButton flow; OnDownloadProgressChanged22 and OnDownloadCompleted26 finish
    /// it, and the completion handler re-enters this method through a button click to retry.
    /// </summary>
    private void HandleDownloadClick(object sender, EventArgs e)
    {
        DialogResult result;
        WebClient client;
        try
        {
            // Refuses to start a second transfer while one is active, and leaves the button state
            // untouched.
            if (this.IsDownloading())
            {
                this.ShowMessageWithDefault(Module.ResolvePath<string>(3871901995u), Module.ResolveCaption<string>(1343655212u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // The button stays disabled for the whole attempt, and each early return below enables
            // it again before leaving.
            this.SetControlEnabled(this.VerifyButton, false);
            this.ReadPrimaryConfig(Module.ResolveText<string>(1073656420u));
            // There are three cases: a missing folder is created, a present folder with the file
            // leads to a prompt, and a present folder without the file goes straight on to the
            // download.
            if (!this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolvePath<string>(794379251u))))
            {
                this.CreateDirectoryAt(this.ConcatStrings(this.GetStartupPath(), Module.ResolveStatus<string>(2623129981u)));
            }
            else if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolvePath<string>(1098791921u), this.fileName)))
            {
                result = this.ShowMessageWithDefault(Module.ResolveCaption<string>(1566295393u), Module.ResolvePath<string>(1372969452u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                // No keeps the existing file and opens it instead of downloading. Any answer other
                // than Yes or No, such as Cancel, aborts. Yes deletes the folder recursively and
                // recreates it empty.
                if (result == DialogResult.No)
                {
                    this.SetControlEnabled(this.VerifyButton, true);
                    this.LaunchProcess(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveStatus<string>(1153152575u), this.fileName));
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    this.SetControlEnabled(this.VerifyButton, true);
                    return;
                }
                this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolveText<string>(1244782827u)), true);
                this.CreateDirectoryAt(this.ConcatStrings(this.GetStartupPath(), Module.ResolveFormat<string>(3673394516u)));
            }
            // Checks that the source URL is reachable before any client is created, so a failed
            // check leaves webClient untouched.
            if (!this.CanOpenUrl(this.sourceUrl))
            {
                this.ShowMessageFull(this.ConcatFourStrings(Module.ResolveText<string>(2453364403u), this.GetNewLine(), this.GetNewLine(), Module.ResolveFormat<string>(318701451u)), Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ResolveFormat<string>(1696252959u));
                this.SetControlEnabled(this.VerifyButton, true);
                return;
            }
            // The field holds the client so the completion handler can clear it. Both handlers are
            // attached and the stopwatch started before the download begins, so the first progress
            // event already has a running timer.
            this.webClient = client = this.CreateWebClient();
            try
            {
                this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted26));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged22));
                this.StartStopwatch(this.stopwatch);
                this.DownloadFileAsyncToPath(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveFormat<string>(2934010890u), this.fileName2));
            }
            finally
            {
                if (client != null)
                {
                    this.DisposeResource(client);
                }
            }
        }
        catch (Exception exception1)
        {
            // Any exception in the steps above ends the attempt: the client reference is cleared,
            // the message is shown, and the button is enabled for another try.
            this.webClient = null;
            this.ShowMessage(this.GetExceptionMessage(exception1));
            this.SetControlEnabled(this.VerifyButton, true);
        }
    }

    /// <summary>
    /// Shows speed in KB/s as bytes received / 1024 / elapsed seconds. For example, 2,097,152 bytes
    /// after 4 s gives 2048 / 4 = 512. Sizes are shown in MB, so 5,242,880 bytes gives 5.
    /// </summary>
    private void OnDownloadProgressChanged22(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.ResolveFormat<string>(842379692u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.ResolveFormat<string>(3567853148u)));
        // ProgressPercentage is written directly into the bar, so the bar's range must cover the
        // values the event reports.
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveFormat<string>(800720093u);
        this.sizeLabel2.Text = string.Format(Module.ResolveCaption<string>(1588835865u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolveText<string>(485919922u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveCaption<string>(4074506123u)));
        // Stores the expected length for the completion check. WebClient reports -1 here when the
        // server sends no length.
        this.totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Ends a VerifyButton download. It resets the timer and client, then branches on cancellation,
    /// connectivity and whether the saved file has the expected length.
    /// </summary>
    private void OnDownloadCompleted26(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Resetting the stopwatch makes the next download's speed measurement start from zero.
            this.ResetStopwatch(this.stopwatch);
            this.webClient = null;
            // A cancelled transfer gets one of two messages depending on whether the machine is
            // online. Both branches then clear the progress UI and enable the button.
            if (this.IsCancelled(e) && !this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveFormat<string>(1000069815u));
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.sizeLabel2, Module.ResolveText<string>(3925255183u));
                this.SetControlText(this.speedLabel2, Module.ResolveStatus<string>(1391431720u));
                this.SetControlText(this.percentLabel2, Module.ResolveText<string>(3343629079u));
                this.SetControlText(this.statusLabel, "");
                this.SetControlEnabled(this.VerifyButton, true);
            }
            else if (this.IsCancelled(e) && this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveFormat<string>(2263131682u));
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.sizeLabel2, Module.ResolveText<string>(3925255183u));
                this.SetControlText(this.speedLabel2, Module.ResolveStatus<string>(1391431720u));
                this.SetControlText(this.percentLabel2, Module.ResolveFormat<string>(1523748056u));
                this.SetControlText(this.statusLabel, "");
                this.SetControlEnabled(this.VerifyButton, true);
            }
            else if (!this.IsCancelled(e))
            {
                // Compares the saved file's length with the last reported total. The check is
                // skipped when the total is negative, meaning the size was unknown, and that case
                // goes on to processing.
                if (this.totalBytes >= 0 && this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolvePath<string>(1098791921u), this.fileName2))) != this.totalBytes)
                {
                    // The counter allows two automatic retries. On the first mismatch it goes from
                    // 0 to 1 and retries. On the second it goes from 1 to 2 and retries. On the
                    // third, 2 is not below 2, so the error branch runs.
                    if (this.buttonIndex10 < 2)
                    {
                        this.buttonIndex10++;
                        if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolveText<string>(1244782827u))))
                        {
                            this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolvePath<string>(794379251u)), true);
                        }
                        // The button is enabled just before it is clicked so the re-issued click
                        // can run HandleDownloadClick again.
                        this.SetControlText(this.statusLabel, Module.ResolvePath<string>(3838505951u));
                        this.SetControlEnabled(this.VerifyButton, true);
                        this.PerformButtonClick(this.VerifyButton);
                        // After the re-entered handler returns, the button stays enabled only if
                        // no new download was started, because a started download leaves webClient
                        // set.
                        this.SetControlEnabled(this.VerifyButton, this.webClient == null);
                    }
                    else
                    {
                        // Once retries are used up, shows an error and resets the counter to 0, so
                        // a later manual attempt again gets two retries. It then clears the
                        // progress UI.
                        this.ShowMessageWithDefault(Module.ResolveStatus<string>(1788895631u), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        this.buttonIndex10 = 0;
                        this.SetProgressValue(this.progressBar2, 0);
                        this.SetControlText(this.sizeLabel2, Module.ResolveCaption<string>(1811476046u));
                        this.SetControlText(this.speedLabel2, Module.ResolveText<string>(2778810096u));
                        this.SetControlText(this.percentLabel2, Module.ResolvePath<string>(1004925599u));
                        this.SetControlText(this.statusLabel, "");
                        this.SetControlEnabled(this.VerifyButton, true);
                    }
                }
                else
                {
                    // When the length matches or is unknown, ExtractTo runs on a worker thread and
                    // OnVerifyCompleted receives its result, keeping the form responsive.
                    BackgroundWorker worker = this.CreateBackgroundWorker();
                    this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractTo));
                    this.AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnVerifyCompleted));
                    this.RunWorkerAsyncNow(worker);
                }
            }
        }
        catch (Exception exception1)
        {
            this.webClient = null;
            this.ShowMessage(this.GetExceptionMessage(exception1));
            this.SetControlEnabled(this.VerifyButton, true);
        }
    }

    /// <summary>
    /// Starts the ExtractButton2 flow, which works like HandleDownloadClick but uses its own
    /// handlers and the buttonIndex11 retry counter. It shares webClient, stopwatch and the
    /// progress controls with the other flow.
    /// </summary>
    private void OnLaunchButtonClick(object sender, EventArgs e)
    {
        DialogResult result;
        WebClient client;
        try
        {
            // The same active-transfer guard as in the other flow, so only one of the two flows
            // can start a download at a time.
            if (this.IsDownloading())
            {
                this.ShowMessageWithDefault(Module.ResolvePath<string>(3871901995u), Module.ResolveFormat<string>(3292591618u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.SetControlEnabled(this.ExtractButton2, false);
            this.ReadPrimaryConfig(Module.ResolveStatus<string>(1535876538u));
            if (!this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolveText<string>(3760239170u))))
            {
                this.CreateDirectoryAt(this.ConcatStrings(this.GetStartupPath(), Module.ResolveCaption<string>(3849101403u)));
            }
            else if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveText<string>(4102491984u), this.fileName)))
            {
                // No opens the existing file, Yes wipes and recreates the folder, and any other
                // answer aborts with the button enabled again.
                result = this.ShowMessageWithDefault(Module.ResolveFormat<string>(1514799783u), Module.ResolveFormat<string>(3076886233u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    this.SetControlEnabled(this.ExtractButton2, true);
                    this.LaunchProcess(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveText<string>(4102491984u), this.fileName));
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    this.SetControlEnabled(this.ExtractButton2, true);
                    return;
                }
                this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolveCaption<string>(3849101403u)), true);
                this.CreateDirectoryAt(this.ConcatStrings(this.GetStartupPath(), Module.ResolvePath<string>(365452864u)));
            }
            // Same reachability check as the other flow. Only the final text and dialog argument
            // differ.
            if (!this.CanOpenUrl(this.sourceUrl))
            {
                this.ShowMessageFull(this.ConcatFourStrings(Module.ResolveText<string>(2453364403u), this.GetNewLine(), this.GetNewLine(), Module.ResolveCaption<string>(4046330533u)), Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ResolveStatus<string>(688379571u));
                this.SetControlEnabled(this.ExtractButton2, true);
                return;
            }
            // The completion handler attached here, OnInstallCompleted2, is what clears webClient
            // and decides whether to retry.
            this.webClient = client = this.CreateWebClient();
            try
            {
                this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnInstallCompleted2));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.ReportInstallProgress));
                this.StartStopwatch(this.stopwatch);
                this.DownloadFileAsyncToPath(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveText<string>(3811678932u), this.fileName2));
            }
            finally
            {
                if (client != null)
                {
                    this.DisposeResource(client);
                }
            }
        }
        catch (Exception exception1)
        {
            // Any failure clears the shared client, reports the message and enables ExtractButton2
            // again.
            this.webClient = null;
            this.ShowMessage(this.GetExceptionMessage(exception1));
            this.SetControlEnabled(this.ExtractButton2, true);
        }
    }

    /// <summary>
    /// Uses the same arithmetic as OnDownloadProgressChanged22: KB/s from bytes / 1024 / seconds,
    /// and MB from bytes / 1024 / 1024. It also records totalBytes for the length check in
    /// OnInstallCompleted2.
    /// </summary>
    private void ReportInstallProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.ResolvePath<string>(3960477147u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.ResolveText<string>(198162067u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveText<string>(1461238602u);
        this.sizeLabel2.Text = string.Format(Module.ResolvePath<string>(2407972530u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolveText<string>(485919922u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveCaption<string>(4074506123u)));
        this.totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Ends an ExtractButton2 download, branching the same way as OnDownloadCompleted26 but with
    /// its own counter and follow-up worker.
    /// </summary>
    private void OnInstallCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.ResetStopwatch(this.stopwatch);
            this.webClient = null;
            // Offline and online cancellations show different messages. Both branches then clear
            // the progress UI and enable ExtractButton2.
            if (this.IsCancelled(e) && !this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveText<string>(3463315724u));
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                this.SetControlText(this.speedLabel2, Module.ResolveCaption<string>(3167040045u));
                this.SetControlText(this.percentLabel2, Module.ResolveStatus<string>(318918225u));
                this.SetControlText(this.statusLabel, "");
                this.SetControlEnabled(this.ExtractButton2, true);
            }
            else if (this.IsCancelled(e) && this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveCaption<string>(227636748u));
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.sizeLabel2, Module.ResolvePath<string>(3108121671u));
                this.SetControlText(this.speedLabel2, Module.ResolveText<string>(2778810096u));
                this.SetControlText(this.percentLabel2, Module.ResolveStatus<string>(318918225u));
                this.SetControlText(this.statusLabel, "");
                this.SetControlEnabled(this.ExtractButton2, true);
            }
            else if (!this.IsCancelled(e))
            {
                // A negative totalBytes, meaning the size was unknown, skips the length comparison
                // and goes straight to the worker.
                if (this.totalBytes >= 0 && this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveText<string>(3811678932u), this.fileName2))) != this.totalBytes)
                {
                    // buttonIndex11 is separate from buttonIndex10, so retries in one flow don't
                    // use up the other flow's two retries.
                    if (this.buttonIndex11 < 2)
                    {
                        this.buttonIndex11++;
                        if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolveFormat<string>(4197072757u))))
                        {
                            this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolveFormat<string>(4197072757u)), true);
                        }
                        this.SetControlText(this.statusLabel, Module.ResolvePath<string>(3594975815u));
                        this.SetControlEnabled(this.ExtractButton2, true);
                        // Enabling the button first lets the simulated click re-enter
                        // OnLaunchButtonClick. The line after it disables the button again if that
                        // call left a download running.
                        this.PerformButtonClick(this.ExtractButton2);
                        this.SetControlEnabled(this.ExtractButton2, this.webClient == null);
                    }
                    else
                    {
                        // After the third mismatch, reports the failure, resets the counter to 0
                        // and restores the idle UI.
                        this.ShowMessageWithDefault(Module.ResolveCaption<string>(1580383188u), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        this.buttonIndex11 = 0;
                        this.SetProgressValue(this.progressBar2, 0);
                        this.SetControlText(this.sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                        this.SetControlText(this.speedLabel2, Module.ResolvePath<string>(3016797870u));
                        this.SetControlText(this.percentLabel2, Module.ResolveStatus<string>(318918225u));
                        this.SetControlText(this.statusLabel, "");
                        this.SetControlEnabled(this.ExtractButton2, true);
                    }
                }
                else
                {
                    // VerifyArchive runs on a worker thread, and OnExtractCompleted handles its
                    // result back on the form.
                    BackgroundWorker worker = this.CreateBackgroundWorker();
                    this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.VerifyArchive));
                    this.AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnExtractCompleted));
                    this.RunWorkerAsyncNow(worker);
                }
            }
        }
        catch (Exception exception1)
        {
            // Any exception in the completion logic leaves the form idle and usable, with the
            // client cleared and the button enabled.
            this.webClient = null;
            this.ShowMessage(this.GetExceptionMessage(exception1));
            this.SetControlEnabled(this.ExtractButton2, true);
        }
    }
}
