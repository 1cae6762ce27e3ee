/*
 * Handles the end of an asynchronous download. A cancelled transfer deletes the partial archive
 * under the startup path and resets the progress bar and labels, with a different message
 * depending on CanReachInternet. A finished transfer counts as complete only when the archive's
 * size on disk equals totalBytes; a BackgroundWorker then runs ExtractEntries2 and reports to
 * OnVerifyCompleted. A size mismatch is retried through retryCount20 and a programmatic click on
 * cancelButton16, and exceptions fall into a reset path like the final failure branch.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Its parameters match the AsyncCompletedEventHandler delegate, and the cancellation state is
    /// read from e through IsAsyncCancelled.
    /// </summary>
    private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.ResetStopwatch(this.stopwatch);
            // webClient is cleared before any branch runs, so it is null whichever outcome
            // follows.
            this.webClient = null;
            // Only the cancelled case splits on connectivity: with no reachable network the
            // message uses the Hand icon, and otherwise the next branch uses the Asterisk icon.
            if (this.IsAsyncCancelled(e) && !this.CanReachInternet())
            {
                this.ShowMessage(Module.bs<string>(3501402624u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(2000250095u), this.archiveFileName)))
                {
                    this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(2718346456u), this.archiveFileName));
                }
                this.SetProgressBarValue(this.progressBar, 0);
                this.SetControlText(this.statusLabel, Module.bt<string>(2800523112u));
                this.SetControlText(this.speedLabel, Module.bt<string>(2239868836u));
                this.SetControlText(this.percentLabel, Module.bu<string>(4042727670u));
                this.SetControlText(this.messageLabel, "");
                if (this.isBusy2)
                {
                    this.ResetInterface();
                }
                // cancelButton16 is left enabled at the end of every cancel and failure outcome.
                this.SetControlEnabled(this.cancelButton16, true);
            }
            else if (this.IsAsyncCancelled(e) && this.CanReachInternet())
            {
                this.ShowMessage(Module.bw<string>(502010187u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(2718346456u), this.archiveFileName)))
                {
                    this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(2718346456u), this.archiveFileName));
                }
                this.SetProgressBarValue(this.progressBar, 0);
                this.SetControlText(this.statusLabel, Module.bv<string>(1842166688u));
                this.SetControlText(this.speedLabel, Module.bv<string>(2992627556u));
                this.SetControlText(this.percentLabel, Module.bu<string>(4042727670u));
                this.SetControlText(this.messageLabel, "");
                if (this.isBusy2)
                {
                    this.ResetInterface();
                }
                this.SetControlEnabled(this.cancelButton16, true);
            }
            else if (!this.IsAsyncCancelled(e))
            {
                // Completeness is judged only by byte count: the on-disk length must equal
                // totalBytes exactly, and any other length goes to the retry logic.
                if (this.GetFileSize(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.bw<string>(1595190507u), this.archiveFileName))) == this.totalBytes)
                {
                    this.SetControlText(this.statusLabel2, Module.bs<string>(758091235u));
                    // A new worker is created for each completion, and ExtractEntries2 runs off
                    // the UI thread, so this handler returns at once and later steps continue in
                    // OnVerifyCompleted.
                    BackgroundWorker val = this.CreateWorker();
                    this.AddDoWorkHandler(val, new DoWorkEventHandler(this.ExtractEntries2));
                    this.AddWorkerCompletedHandler(val, new RunWorkerCompletedEventHandler(this.OnVerifyCompleted));
                    this.StartWorker(val);
                }
                else if (this.retryCount20 < 2)
                {
                    // Two retries are allowed: the count goes from 0 to 1, then to 2, and the
                    // third mismatch (count 2) falls to the final branch.
                    this.retryCount20++;
                    if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bs<string>(4057397495u))))
                    {
                        this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bw<string>(595745328u)), true);
                    }
                    this.SetControlText(this.messageLabel, Module.bu<string>(748207248u));
                    this.SetControlEnabled(this.cancelButton16, true);
                    // cancelButton16 is enabled only around the programmatic click that raises its
                    // Click handler, then disabled again.
                    this.ClickButton(this.cancelButton16);
                    this.SetControlEnabled(this.cancelButton16, false);
                }
                else
                {
                    if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bw<string>(595745328u))))
                    {
                        this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bs<string>(4057397495u)), true);
                    }
                    // With isBusy2 set, the failure is appended to logText with a newline and
                    // passed on by clicking cancelButton12 instead of showing a message box.
                    if (this.isBusy2)
                    {
                        this.SetControlEnabled(this.cancelButton16, true);
                        this.logText = this.ConcatThreeStrings(this.logText, Module.bt<string>(2248045277u), this.GetNewLine());
                        this.ClickButton(this.cancelButton12);
                    }
                    else
                    {
                        this.ShowMessage(Module.bs<string>(676826605u), Module.bt<string>(3191832353u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    // Setting the count back to 0 gives the next download its full two retries.
                    this.retryCount20 = 0;
                    this.SetProgressBarValue(this.progressBar, 0);
                    this.SetControlText(this.statusLabel, Module.bs<string>(360872741u));
                    this.SetControlText(this.speedLabel, Module.bw<string>(3638864962u));
                    this.SetControlText(this.percentLabel, Module.bu<string>(4042727670u));
                    this.SetControlText(this.messageLabel, "");
                    this.SetControlEnabled(this.cancelButton16, true);
                }
            }
        }
        catch (Exception ex)
        {
            // This is repeated here because an exception thrown before the first assignment in the
            // try block would leave webClient set.
            this.webClient = null;
            if (this.isBusy2)
            {
                this.SetControlEnabled(this.cancelButton16, true);
                this.logText = this.ConcatThreeStrings(this.logText, Module.bt<string>(2248045277u), this.GetNewLine());
                this.ClickButton(this.cancelButton12);
            }
            else
            {
                // Only this non-isBusy2 path resets retryCount20 and the progress controls after
                // an exception.
                this.ShowMessage(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.retryCount20 = 0;
                this.SetProgressBarValue(this.progressBar, 0);
                this.SetControlText(this.statusLabel, Module.bt<string>(2800523112u));
                this.SetControlText(this.speedLabel, Module.bt<string>(2239868836u));
                this.SetControlText(this.percentLabel, Module.bu<string>(4042727670u));
                this.SetControlText(this.messageLabel, "");
                this.SetControlEnabled(this.cancelButton16, true);
            }
        }
    }
}
