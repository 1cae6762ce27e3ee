/*
 * Runs a download-then-extract flow for a form. The click handler stops matching processes,
 * prepares a folder under the startup path, loads configuration and starts an asynchronous
 * WebClient download. The progress handler updates the speed, percent and size labels and stores
 * the expected size in totalBytes. A handler taking AsyncCompletedEventArgs compares the saved
 * file's length with totalBytes and then starts a background extraction, retries, or resets the
 * UI. The handlers share several fields: webClient is set while a download runs, stopwatch times
 * it, ZoomLevel counts retries, and isBusy switches between modal message boxes and writing to
 * logText plus clicking another button.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Resets the stopwatch and clears webClient first, so HasWebClient no longer blocks a new
    /// click, then picks one of three outcomes: cancellation cleanup, retry or failure after a size
    /// mismatch, or extraction.
    /// </summary>
    private void OnWorkerStart(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.ResetStopwatch(this.stopwatch);
            this.webClient = null;
            // On cancellation the partial file under the startup path is deleted and the progress
            // labels and bar are cleared. The two branches differ only in which message is shown,
            // depending on internet availability, and both return without the size check.
            if (this.IsCancelled(e))
            {
                if (!this.IsInternetAvailable())
                {
                    this.ShowMessage(Module.bt<string>(1669582159u));
                    if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(3713973664u), this.fileName)))
                    {
                        this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bw<string>(1228416041u), this.fileName));
                    }
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Module.bw<string>(1266035449u));
                    this.SetControlText(this.speedLabel2, Module.bu<string>(3038667837u));
                    this.SetControlText(this.percentLabel2, Module.bw<string>(4170348049u));
                    this.SetControlText(this.messageLabel, "");
                    // Only in busy mode is ResetRecordingState called. UptimeResetButton is
                    // re-enabled in both modes so the user can start again.
                    if (this.isBusy)
                    {
                        this.ResetRecordingState();
                    }
                    this.SetControlEnabled(this.UptimeResetButton, true);
                }
                else if (this.IsInternetAvailable())
                {
                    this.ShowMessage(Module.bw<string>(3444269899u));
                    if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bt<string>(2165515914u), this.fileName)))
                    {
                        this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bu<string>(1848949630u), this.fileName));
                    }
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Module.bv<string>(2914444656u));
                    this.SetControlText(this.speedLabel2, Module.bs<string>(3939600832u));
                    this.SetControlText(this.percentLabel2, Module.bu<string>(2562652918u));
                    this.SetControlText(this.messageLabel, "");
                    if (this.isBusy)
                    {
                        this.ResetRecordingState();
                    }
                    this.SetControlEnabled(this.UptimeResetButton, true);
                }
                return;
            }
            // This is the completeness test: totalBytes holds the last TotalBytesToReceive
            // reported during the download. For example, if 5,242,880 bytes were reported and the
            // file holds 3,000,000, the mismatch path runs. If the server never sent a length,
            // WebClient reports -1, which also fails the test.
            if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.bu<string>(1848949630u), this.fileName))) != this.totalBytes)
            {
                // ZoomLevel counts consecutive mismatches. At 0 it becomes 1 and retries, at 1 it
                // becomes 2 and retries, and the third mismatch sees 2 and gives up, so there are
                // at most two retries.
                if (this.ZoomLevel >= 2)
                {
                    if (this.isBusy)
                    {
                        this.SetControlEnabled(this.UptimeResetButton, true);
                        // In busy mode the failure is appended to logText and FooterOneButton is
                        // clicked to continue, instead of showing a modal box.
                        this.logText = this.ConcatThreeStrings(this.logText, Module.bs<string>(36480110u), this.GetNewLine());
                        this.ClickButton(this.FooterOneButton);
                    }
                    else
                    {
                        this.ShowMessageWithDefaultButton(Module.bu<string>(357327888u), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    // Resetting ZoomLevel to 0 gives a later attempt its full retry count again.
                    this.ZoomLevel = 0;
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Module.bs<string>(2743228669u));
                    this.SetControlText(this.speedLabel2, Module.bw<string>(933747176u));
                    this.SetControlText(this.percentLabel2, Module.bw<string>(4170348049u));
                    this.SetControlText(this.messageLabel, "");
                    this.SetControlEnabled(this.UptimeResetButton, true);
                }
                else
                {
                    this.ZoomLevel++;
                    // Before a retry, the directory under the startup path is deleted recursively
                    // if it exists, so the new attempt does not start on top of old content.
                    if (this.DirectoryExists(this.ConcatText(this.GetStartupPath(), Module.bt<string>(857778675u))))
                    {
                        this.DeleteDirectory(this.ConcatText(this.GetStartupPath(), Module.bw<string>(3393811336u)), true);
                    }
                    this.SetControlText(this.messageLabel, Module.bu<string>(270272196u));
                    // ClickButton runs while UptimeResetButton is enabled, and the button is
                    // disabled right after so the user cannot press it during the retry.
                    this.SetControlEnabled(this.UptimeResetButton, true);
                    this.ClickButton(this.UptimeResetButton);
                    this.SetControlEnabled(this.UptimeResetButton, false);
                }
            }
            else
            {
                this.SetControlText(this.statusLabel, Module.bw<string>(1536822118u));
                // Extraction runs on a BackgroundWorker with ExtractAllWork2 as the work and
                // ExtractAllCompleted2 as the completion callback. Both handlers are attached
                // before RunWorkerAsync so neither event is missed.
                BackgroundWorker worker = this.CreateBackgroundWorker();
                this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractAllWork2));
                this.AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.ExtractAllCompleted2));
                this.RunWorkerAsync(worker);
            }
        }
        catch (Exception ex)
        {
            // Any exception clears webClient and re-enables UptimeResetButton, leaving the form
            // ready for another attempt.
            this.webClient = null;
            this.ShowMessage(this.GetExceptionMessage(ex));
            this.SetControlEnabled(this.UptimeResetButton, true);
        }
    }

    /// <summary>
    /// Refuses to start while webClient is still set. Otherwise it kills processes, prepares the
    /// target folder, checks the source with DownloadFile, and starts an asynchronous download into
    /// the startup path. FooterOneButton stays disabled only when the download actually starts.
    /// </summary>
    private void OnDownloadClicked2(object sender, EventArgs e)
    {
        try
        {
            if (this.HasWebClient())
            {
                this.ShowMessageWithDefaultButton(Module.bt<string>(1963726378u), Module.bw<string>(724462111u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // The process name depends on OS bitness, and every instance returned is killed before
            // any folder is touched.
            Process[] processes;
            if (!this.Is64BitOperatingSystem())
            {
                processes = this.GetProcessesByName(Module.bw<string>(1117353931u));
            }
            else
            {
                processes = this.GetProcessesByName(Module.bw<string>(2901798504u));
            }
            for (int i = 0; i < processes.Length; i++)
            {
                this.KillProcess(processes[i]);
            }
            // Every early return below re-enables FooterOneButton, and so does the catch block.
            // Only a started download leaves it disabled.
            this.SetControlEnabled(this.FooterOneButton, false);
            if (this.Is64BitOperatingSystem())
            {
                this.LoadConfigXml(Module.bv<string>(3169138763u));
                if (this.DirectoryExists(this.ConcatText(this.GetStartupPath(), Module.bu<string>(1012602556u))))
                {
                    if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(3295366313u), this.targetPath)))
                    {
                        // The question appears only when the target file already exists. No
                        // launches the existing target and stops, Yes deletes and recreates the
                        // folder and goes on to download, and Cancel or closing the box stops
                        // without changes. If the folder exists but the file does not, the code
                        // goes straight on to the download.
                        DialogResult answer = this.ShowMessageWithDefaultButton(Module.bu<string>(4084714389u), Module.bs<string>(4289127410u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            this.SetControlEnabled(this.FooterOneButton, true);
                            this.LaunchProcess(this.ConcatText(this.GetStartupPath(), Module.bw<string>(2569510231u)), this.targetPath);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            this.SetControlEnabled(this.FooterOneButton, true);
                            return;
                        }
                        this.DeleteDirectory(this.ConcatText(this.GetStartupPath(), Module.bt<string>(932543340u)), true);
                        this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bt<string>(932543340u)));
                    }
                }
                else
                {
                    this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bt<string>(932543340u)));
                }
            }
            else
            {
                this.LoadConfigXml(Module.bt<string>(3437294168u));
                if (this.DirectoryExists(this.ConcatText(this.GetStartupPath(), Module.bv<string>(142142498u))))
                {
                    if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bu<string>(1453667562u), this.targetPath)))
                    {
                        // The branch for a non-64-bit OS asks the same Yes/No/Cancel question with
                        // its own strings, and the answers lead to the same outcomes.
                        DialogResult answer = this.ShowMessageWithDefaultButton(Module.bw<string>(1056750384u), Module.bv<string>(459173641u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            this.SetControlEnabled(this.FooterOneButton, true);
                            this.LaunchProcess(this.ConcatText(this.GetStartupPath(), Module.bv<string>(142142498u)), this.targetPath);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            this.SetControlEnabled(this.FooterOneButton, true);
                            return;
                        }
                        this.DeleteDirectory(this.ConcatText(this.GetStartupPath(), Module.bs<string>(2154032531u)), true);
                        this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bv<string>(142142498u)));
                    }
                }
                else
                {
                    this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bu<string>(1012602556u)));
                }
            }
            // A false result from DownloadFile(sourceUrl) stops the flow before any WebClient is
            // created. In interactive mode an error box with extra options is shown. In busy mode
            // the failure is logged and LinkNewButton is clicked.
            if (this.Is64BitOperatingSystem())
            {
                this.LoadConfigXml(Module.bv<string>(3169138763u));
                if (!this.DownloadFile(this.sourceUrl))
                {
                    if (!this.isBusy)
                    {
                        this.ShowMessageWithOptions(this.ConcatFourStrings(Module.bs<string>(700010921u), this.GetNewLine(), this.GetNewLine(), Module.bs<string>(2927640104u)), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bu<string>(1082502382u));
                        this.SetControlEnabled(this.FooterOneButton, true);
                        return;
                    }
                    this.SetControlEnabled(this.FooterOneButton, true);
                    this.logText = this.ConcatThreeStrings(this.logText, Module.bt<string>(3166433357u), this.GetNewLine());
                    this.ClickButton(this.LinkNewButton);
                    return;
                }
            }
            else
            {
                this.LoadConfigXml(Module.bu<string>(4169957424u));
                if (!this.DownloadFile(this.sourceUrl))
                {
                    if (!this.isBusy)
                    {
                        this.ShowMessageWithOptions(this.ConcatFourStrings(Module.bu<string>(3468899818u), this.GetNewLine(), this.GetNewLine(), Module.bs<string>(2927640104u)), Module.bs<string>(1441603817u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bt<string>(3610106906u));
                        this.SetControlEnabled(this.FooterOneButton, true);
                        return;
                    }
                    this.SetControlEnabled(this.FooterOneButton, true);
                    this.logText = this.ConcatThreeStrings(this.logText, Module.bv<string>(805844885u), this.GetNewLine());
                    this.ClickButton(this.LinkNewButton);
                    return;
                }
            }
            // The client is stored in webClient so a second click is refused. The completion and
            // progress handlers are attached before DownloadFileAsync so no early event is lost.
            // The stopwatch starts just before the download so the speed shown counts only
            // download time.
            WebClient client;
            if (this.Is64BitOperatingSystem())
            {
                this.LoadConfigXml(Module.bw<string>(2901798504u));
                this.webClient = client = this.CreateWebClient();
                try
                {
                    this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.HandleDownloadFinished));
                    this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged10));
                    this.StartStopwatch(this.stopwatch);
                    this.DownloadFileAsync(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.bt<string>(3971254654u), this.fileName));
                }
                finally
                {
                    if (client != null)
                    {
                        this.DisposeObject(client);
                    }
                }
            }
            else
            {
                this.LoadConfigXml(Module.bu<string>(4169957424u));
                this.webClient = client = this.CreateWebClient();
                try
                {
                    this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.HandleDownloadFinished));
                    this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged10));
                    this.StartStopwatch(this.stopwatch);
                    this.DownloadFileAsync(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.bw<string>(3172585173u), this.fileName));
                }
                finally
                {
                    if (client != null)
                    {
                        this.DisposeObject(client);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Mirrors the DownloadFile failure path. In busy mode it logs and clicks
            // LinkNewButton, otherwise it shows the exception text, and in both cases
            // FooterOneButton is re-enabled.
            this.webClient = null;
            if (!this.isBusy)
            {
                this.ShowMessage(this.GetExceptionMessage(ex));
            }
            else
            {
                this.SetControlEnabled(this.FooterOneButton, true);
                this.logText = this.ConcatThreeStrings(this.logText, Module.bt<string>(3166433357u), this.GetNewLine());
                this.ClickButton(this.LinkNewButton);
            }
            this.SetControlEnabled(this.FooterOneButton, true);
        }
    }

    /// <summary>
    /// Called for each progress report. Speed is kilobytes per elapsed second: 2,097,152 bytes
    /// after 4 s gives 2048 / 4 = 512. The division is in double, so zero elapsed time gives
    /// Infinity or NaN rather than an exception.
    /// </summary>
    private void OnDownloadProgressChanged10(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.bt<string>(3730659438u), (e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.bw<string>(4173042220u)));
        // ProgressPercentage runs from 0 to 100, so the bar's range must cover that, or the
        // assignment throws ArgumentOutOfRangeException.
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bt<string>(1135621673u);
        // Both sizes are shown in megabytes, so 5,242,880 bytes appears as 5 before formatting.
        this.bytesLabel2.Text = string.Format(Module.bv<string>(1959226599u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bs<string>(4049677594u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bw<string>(2619968794u)));
        // Saved on every report so the size check after the download compares the file with the
        // latest expected total.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
