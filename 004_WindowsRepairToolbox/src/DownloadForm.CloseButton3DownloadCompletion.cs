/*
 * Handles the end of an asynchronous download and its progress updates for this form. On
 * completion it either reports a cancellation and deletes the partial archive, starts a background
 * unpack when the file's length on disk equals the size stored by the progress handler, retries by
 * clicking closeButton3 again, or resets the progress controls. totalBytes is shared by the two
 * handlers, so the size check relies on progress events having arrived first. Errors, including a
 * rethrown download error, all go to one catch, which resets the UI or hands over to cancelButton6
 * when isBusy is set.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;


public partial class DownloadForm : Form
{
	private void OnCloseButton3DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(downloadTimer);
            // Clearing the client reference before any branch runs means every outcome leaves it
            // null; the catch repeats this for exceptions thrown before here.
            webClient = null;
            // Cancellation is split by IsInternetAvailable: without a connection the message uses
            // the Hand icon, otherwise Asterisk. Both branches delete the archive if present and
            // reset the progress controls.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bq<string>(1107038985u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(2044703362u), archiveName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1307565318u), archiveName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bn<string>(2653990523u));
                SetControlText(speedLabel2, Module.br<string>(2350961781u));
                SetControlText(percentLabel2, Module.bq<string>(2505309687u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ShowIdleState();
                }
                SetControlEnabled(closeButton3, true);
            }
            else if (IsCancelled(e))
            {
                ShowMessageBox(Module.bp<string>(3008729859u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3050643973u), archiveName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2083969439u), archiveName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bp<string>(2680720866u));
                SetControlText(speedLabel2, Module.bn<string>(67114927u));
                SetControlText(percentLabel2, Module.bp<string>(1649964981u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ShowIdleState();
                }
                SetControlEnabled(closeButton3, true);
            }
            // This is a separate if, not an else, so it only does work for completions that were
            // not cancelled.
            if (!IsCancelled(e))
            {
                if (e.Error != null)
                {
                    // Rethrowing sends the download error to the catch block below instead of
                    // checking the file.
                    throw e.Error;
                }
                // Success means the file's length matches the TotalBytesToReceive from the last
                // progress event. For example, 5,000,000 on disk against 5,000,000 recorded starts
                // extraction, and anything else counts as incomplete.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(983508382u), archiveName))) == totalBytes)
                {
                    SetControlText(statusLabel2, Module.bo<string>(3765270276u));
                    closeButton3Retries = 0;
                    // The archive is extracted on a worker thread, and OnCloseButton3Unpacked
                    // receives the result.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchive));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCloseButton3Unpacked));
                    RunWorkerAsync(worker);
                }
                else if (closeButton3Retries < 2)
                {
                    // The counter goes 0 to 1 on the first short file and 1 to 2 on the second. A
                    // third mismatch finds 2 and falls into the else branch, so there are at most
                    // two retries.
                    closeButton3Retries++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2043825555u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1868228950u)), true);
                    }
                    SetControlText(messageLabel, Module.bq<string>(2675052262u));
                    // The button is enabled before the programmatic click, then disabled again if
                    // IsDownloading reports that a new download has started.
                    SetControlEnabled(closeButton3, true);
                    ClickButton(closeButton3);
                    if (IsDownloading())
                    {
                        SetControlEnabled(closeButton3, false);
                    }
                }
                else
                {
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2043825555u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1868320194u)), true);
                    }
                    // When isBusy is set, the failure is added to logText and control passes to
                    // cancelButton6 instead of a message box.
                    if (isBusy)
                    {
                        SetControlEnabled(closeButton3, true);
                        logText = ConcatThreeStrings(logText, Module.bn<string>(3704894715u), GetNewLine());
                        ClickButton(cancelButton6);
                    }
                    else
                    {
                        ShowMessageBox(Module.bq<string>(368737618u), Module.bq<string>(2494976450u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    // The counter is reset so the next manual attempt gets its two retries again.
                    closeButton3Retries = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(statusLabel, Module.bp<string>(2680720866u));
                    SetControlText(speedLabel2, Module.bo<string>(2502149522u));
                    SetControlText(percentLabel2, Module.bp<string>(1649964981u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(closeButton3, true);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(closeButton3, true);
                logText = ConcatThreeStrings(logText, Module.bn<string>(3704894715u), GetNewLine());
                ClickButton(cancelButton6);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                closeButton3Retries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bo<string>(278914302u));
                SetControlText(speedLabel2, Module.bn<string>(67114927u));
                SetControlText(percentLabel2, Module.bo<string>(4093824365u));
                SetControlText(messageLabel, "");
                SetControlEnabled(closeButton3, true);
            }
        }
    }

    private void OnDownloadProgressChanged23(object sender, DownloadProgressChangedEventArgs e)
    {
        // Bytes divided by 1024 and by elapsed seconds give kilobytes per second. For example,
        // 2,048,000 bytes after 4 seconds gives 500.
        speedLabel2.Text = string.Format(Module.br<string>(3960286532u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.br<string>(2346398003u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2701163688u);
        // Both counts are divided by 1024 twice, so 5,242,880 bytes is shown as 5.
        statusLabel.Text = string.Format(Module.bn<string>(1904789737u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(2995383324u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751u)));
        // The completion handler compares the archive's length against this stored value.
        totalBytes = e.TotalBytesToReceive;
    }
}
