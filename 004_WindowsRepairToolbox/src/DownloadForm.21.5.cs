/*
 * Runs a download-and-launch flow for a form: a start handler prepares a folder under the startup
 * path, starts an asynchronous WebClient download, and handles the outcome. While the download
 * runs, a progress handler updates the labels and progress bar and stores the expected total size
 * in totalBytes. When it ends, a completion handler checks the file size against that total,
 * retries up to a count, and then either runs the downloaded program or moves on. The isBusy flag
 * switches every branch between showing dialogs and quietly appending to logText and clicking the
 * next button.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Handles the end of a download: resets the UI, handles cancellation, then checks the file
    /// size to decide whether to run the program, retry or give up.
    /// </summary>
    private void OnDownloadCompleted23(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clears the field that tracks the active download first, so the start handler's
            // web-client check does not block a later attempt.
            this.webClient = null;
            this.ResetStopwatch(this.stopwatch);
            this.SetProgressValue(this.progressBar2, 0);
            this.SetControlEnabled(this.closeButton2, true);

            // A cancelled download is reported with a stop icon when there is no internet
            // connection and an information icon when there is one; in both cases any partial file
            // is deleted.
            if (this.IsCancelled(e) && !this.IsInternetAvailable())
            {
                this.ShowMessageBox(Module.bz<string>(3711818974u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(489479460u), this.targetPath)))
                {
                    this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.ca<string>(2862896368u), this.targetPath));
                }
                if (this.isBusy)
                {
                    this.ResetStatusLabels();
                }
            }
            else if (this.IsCancelled(e) && this.IsInternetAvailable())
            {
                this.ShowMessageBox(Module.cb<string>(1057995475u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(1815063097u), this.targetPath)))
                {
                    this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.cb<string>(2575632412u), this.targetPath));
                }
                if (this.isBusy)
                {
                    this.ResetStatusLabels();
                }
            }

            // Labels are reset on every path, including after cancellation, before the early
            // return below.
            this.SetControlText(this.sizeLabel, Module.bz<string>(3368758243u));
            this.SetControlText(this.speedLabel2, Module.ca<string>(1615238766u));
            this.SetControlText(this.percentLabel2, Module.ca<string>(561648115u));
            this.SetControlText(this.messageLabel, "");

            // Cancelled downloads stop here, so the size check below only runs for downloads that
            // finished.
            if (this.IsCancelled(e))
            {
                return;
            }

            // totalBytes was last set by the progress handler from TotalBytesToReceive, so a file
            // whose length on disk differs from the last reported total counts as incomplete.
            if (this.GetFileSize(this.CreateFileInfo(this.JoinThreeStrings(this.GetStartupPath(), Module.ca<string>(2862896368u), this.targetPath))) != this.totalBytes)
            {
                // Counter31 counts retries: at 0 or 1 it is incremented and another attempt is
                // made; at 2 or more the attempts stop and the counter goes back to 0.
                if (this.Counter31 >= 2)
                {
                    if (this.isBusy)
                    {
                        this.SetControlEnabled(this.closeButton2, true);
                        this.SetControlText(this.messageLabel, "");
                        // When isBusy is set, the failure is appended to logText and
                        // ExtraActionButton6 is clicked to move on, in place of showing a dialog.
                        this.logText = this.JoinThreeStrings(this.logText, Module.bx<string>(1826294089u), this.GetNewLine());
                        this.ClickButton(this.ExtraActionButton6);
                    }
                    else
                    {
                        this.ShowMessageBox(Module.bz<string>(570481174u), Module.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    this.Counter31 = 0;
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.sizeLabel, Module.cb<string>(2179062197u));
                    this.SetControlText(this.speedLabel2, Module.cb<string>(2527160718u));
                    this.SetControlText(this.percentLabel2, Module.cb<string>(244013389u));
                    this.SetControlText(this.messageLabel, "");
                    this.SetControlEnabled(this.closeButton2, true);
                }
                else
                {
                    this.Counter31++;
                    // Before retrying, the download folder is removed with its contents so the
                    // next attempt starts empty.
                    if (this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(1965982235u))))
                    {
                        this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(4009040381u)), true);
                    }
                    this.SetControlText(this.messageLabel, Module.bz<string>(2860623399u));
                    // The button is enabled just for the programmatic click and then disabled
                    // again while the retry runs.
                    this.SetControlEnabled(this.closeButton2, true);
                    this.ClickButton(this.closeButton2);
                    this.SetControlEnabled(this.closeButton2, false);
                }
            }
            else
            {
                // The size matches, so the download is accepted: in busy mode the flow goes on
                // through ExtraActionButton6, otherwise the downloaded program is started with
                // targetPath as the argument.
                this.SetControlEnabled(this.closeButton2, true);
                if (this.isBusy)
                {
                    this.ClickButton(this.ExtraActionButton6);
                }
                else
                {
                    this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(771504564u)), this.targetPath);
                }
            }
        }
        catch (Exception ex)
        {
            // On any exception the tracked client is cleared and the close button is re-enabled,
            // so the form never stays locked.
            this.webClient = null;
            if (this.isBusy)
            {
                this.SetControlEnabled(this.closeButton2, true);
                this.logText = this.JoinThreeStrings(this.logText, Module.ca<string>(107057760u), this.GetNewLine());
                this.ClickButton(this.ExtraActionButton6);
            }
            else
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.SetControlEnabled(this.closeButton2, true);
        }
    }

    /// <summary>
    /// Starts the download, or skips it when a usable copy is already present.
    /// </summary>
    private void OnStartClicked3(object sender, EventArgs e)
    {
        // Outside busy mode, and unless the message label already shows a given text, the user
        // first picks Yes (take the other action through PrinterActionButton1), Cancel (stop) or
        // No (go on to the download).
        if (this.AreDifferent(this.GetControlText(this.messageLabel), Module.bx<string>(2861429378u)) && !this.isBusy)
        {
            DialogResult dialogResult = this.ShowMessageBox(this.ConcatStrings(new string[]
            {
                Module.bz<string>(3338225159u),
                this.GetNewLine(),
                this.GetNewLine(),
                Module.cb<string>(604826330u),
                this.GetNewLine(),
                this.GetNewLine(),
                Module.bx<string>(4077184262u),
                this.GetNewLine(),
                Module.ca<string>(4010460906u)
            }), Module.ca<string>(1254622298u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            if (dialogResult == DialogResult.Yes)
            {
                this.SetControlEnabled(this.ExtraActionButton6, true);
                this.ClickButton(this.PrinterActionButton1);
                return;
            }
            if (dialogResult == DialogResult.Cancel)
            {
                this.SetControlEnabled(this.ExtraActionButton6, true);
                return;
            }
        }

        try
        {
            // Only one download at a time: if a web client is already held, a warning is shown and
            // nothing starts.
            if (this.HasWebClient())
            {
                this.ShowMessageBox(Module.bx<string>(2856774184u), Module.ca<string>(2153864061u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // ExtraActionButton6 is disabled for the whole attempt, and every exit path below
            // enables it again.
            this.SetControlEnabled(this.ExtraActionButton6, false);
            this.LoadConfig(Module.ca<string>(283546224u));

            // Chooses between three states: folder missing (create it), file present (check for an
            // update), or folder present without the file (wipe it and recreate it).
            if (!this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(4054722278u))))
            {
                this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(2610350683u)));
            }
            else if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(2902126965u))))
            {
                // If NeedsUpdate reports that the file is current for sourceUrl, nothing is
                // downloaded: busy mode goes on through startButton and interactive mode runs the
                // existing program.
                if (!this.NeedsUpdate(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(1407630667u)), this.sourceUrl))
                {
                    this.SetControlEnabled(this.ExtraActionButton6, true);
                    if (this.isBusy)
                    {
                        this.ClickButton(this.startButton);
                    }
                    else
                    {
                        this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(1985794181u)), Module.cc<string>(4268597344u));
                    }
                    return;
                }

                if (this.isBusy)
                {
                    this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(2988393293u)), true);
                    this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(1985794181u)));
                }
                else
                {
                    // Yes wipes the folder and downloads again, No runs the existing copy, and
                    // Cancel or closing the dialog stops without changes.
                    DialogResult dialogResult = this.ShowMessageBox(this.JoinFourStrings(Module.ca<string>(4017321402u), this.GetNewLine(), this.GetNewLine(), Module.bz<string>(3587371671u)), Module.ca<string>(481043423u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        this.SetControlEnabled(this.ExtraActionButton6, true);
                        this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(2610350683u)), Module.bz<string>(3435713875u));
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        this.SetControlEnabled(this.ExtraActionButton6, true);
                        return;
                    }
                    this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(1985794181u)), true);
                    this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(1985794181u)));
                }
            }
            else
            {
                this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(4054722278u)), true);
                this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(2988393293u)));
            }

            // DownloadFile is a check that runs before the WebClient is created; when it returns
            // false, the failure is logged in busy mode or shown with extra options in interactive
            // mode.
            if (!this.DownloadFile(this.sourceUrl))
            {
                if (this.isBusy)
                {
                    this.SetControlEnabled(this.ExtraActionButton6, true);
                    this.logText = this.JoinThreeStrings(this.logText, Module.bx<string>(1919873496u), this.GetNewLine());
                    this.ClickButton(this.startButton);
                }
                else
                {
                    this.ShowMessageWithOptions(this.JoinFourStrings(Module.cb<string>(4142533662u), this.GetNewLine(), this.GetNewLine(), Module.ca<string>(2263896072u)), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ca<string>(3200594216u));
                    this.SetControlEnabled(this.ExtraActionButton6, true);
                }
                return;
            }

            WebClient webClient2;
            // The new client is kept both in the field, so the completion handler and the
            // one-download check can see it, and in a local for the finally block.
            this.webClient = (webClient2 = this.CreateWebClient());
            try
            {
                // Both handlers are attached and the stopwatch is started before
                // DownloadFileAsync, so the speed calculation measures from the start of the
                // transfer.
                this.AddDownloadCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted24));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgress4));
                this.StartStopwatch(this.stopwatch);
                this.DownloadFileAsyncTo(this.webClient, this.CreateUri(this.sourceUrl), this.JoinPaths(this.GetStartupPath(), Module.cc<string>(2902126965u)));
            }
            finally
            {
                if (webClient2 != null)
                {
                    this.DisposeResource(webClient2);
                }
            }
        }
        catch (Exception ex)
        {
            // Same recovery as in the completion handler: clear the client, log or show the error,
            // and enable the button again.
            this.webClient = null;
            if (this.isBusy)
            {
                this.SetControlEnabled(this.ExtraActionButton6, true);
                this.logText = this.JoinThreeStrings(this.logText, Module.ca<string>(2795660871u), this.GetNewLine());
                this.ClickButton(this.startButton);
            }
            else
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.SetControlEnabled(this.ExtraActionButton6, true);
        }
    }

    /// <summary>
    /// Updates the speed, percent and size labels on each progress event and records the expected
    /// total size used later by the size check.
    /// </summary>
    private void OnDownloadProgress4(object obj, DownloadProgressChangedEventArgs f)
    {
        // Speed is kilobytes received divided by elapsed seconds, for example 5,242,880 bytes
        // after 4 s gives 5120 KB / 4 = 1280; right after the start TotalSeconds can be 0, and
        // double division then gives infinity or NaN rather than throwing.
        this.speedLabel2.Text = string.Format(Module.cb<string>(2025519879u), (this.GetBytesReceived(f) / 1024.0 / this.GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.bz<string>(1515716921u)));
        this.progressBar2.Value = f.ProgressPercentage;
        this.percentLabel2.Text = f.ProgressPercentage.ToString() + Module.bx<string>(1532440851u);
        // Sizes are shown in megabytes, for example 5,242,880 bytes / 1024 / 1024 = 5.0.
        this.sizeLabel.Text = string.Format(Module.cc<string>(3330370038u), (f.BytesReceived / 1024.0 / 1024.0).ToString(Module.bz<string>(2807084084u)), (f.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848u)));
        // Overwritten on every event, so the completion handler compares against the last reported
        // total.
        this.totalBytes = f.TotalBytesToReceive;
    }
}
