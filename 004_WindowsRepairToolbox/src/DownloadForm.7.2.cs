/*
 * Handles the end of an asynchronous download for this form and decides what happens next. A
 * cancellation shows a message, deletes a file under the startup path and resets the progress
 * labels. A finished download is checked by comparing the file's length with totalBytes: a match
 * hands extraction to a BackgroundWorker, and a mismatch triggers a bounded retry. The method
 * shares the fields webClient, retryCount5, isBusy and logText with the rest of the form. It also
 * drives the flow by enabling and programmatically clicking startButton11 and ToggleButton17.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
    private void OnDownloadCompleted4(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Stops the timing and drops the client reference before any branch runs, so every
            // path below starts with no download client held.
            ResetStopwatch(stopwatch);
            webClient = null;
            // A cancellation while no internet connection is available is reported with an error
            // icon and the partial file is removed; a cancellation with a connection is handled by
            // the next branch.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bn<string>(3068303400u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(4146024538u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(3543409966u)));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
                SetControlText(speedLabel2, Module.bn<string>(992591537u));
                SetControlText(percentLabel2, Module.br<string>(4018017296u));
                SetControlText(messageLabel, "");
                // ResetUi runs only when isBusy is set, while the start button is re-enabled in
                // both cases.
                if (isBusy)
                {
                    ResetUi();
                }

                SetControlEnabled(startButton11, true);
                return;
            }

            if (IsDownloadCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    return;
                }

                ShowMessageBox(Module.br<string>(2947088310u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2420027608u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(4146024538u)));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                SetControlText(speedLabel2, Module.bo<string>(2517493795u));
                SetControlText(percentLabel2, Module.bp<string>(3154865585u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetUi();
                }

                SetControlEnabled(startButton11, true);
                return;
            }

            // After a retry clean-up that does not return, the loop checks the file again;
            // retryCount5 bounds it, so starting from 0 two mismatches raise it to 2 and the third
            // check gives up.
            while (true)
            {
                // A length equal to totalBytes counts as complete, and extraction then runs off
                // the UI thread, with ExtractEntries doing the work and OnExtractCompleted
                // handling the result.
                if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(2407534363u)))) == totalBytes)
                {
                    if (!isBusy)
                    {
                        SetControlText(statusLabel4, Module.bp<string>(270873052u));
                    }

                    BackgroundWorker worker = CreateWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractEntries));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractCompleted));
                    RunWorkerAsync(worker);
                    return;
                }

                // On giving up, the directory is removed. When isBusy is set, the failure is
                // appended to logText and ToggleButton17 is clicked instead of a message box being
                // shown. Otherwise the counter is reset so that a later start gets its full
                // retries again.
                if (retryCount5 >= 2)
                {
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3292628832u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3292628832u)), true);
                    }

                    if (isBusy)
                    {
                        SetControlEnabled(startButton11, true);
                        SetControlText(messageLabel, "");
                        logText = ConcatThreeStrings(logText, Module.bp<string>(1969429212u), GetNewLine());
                        ClickButton(ToggleButton17);
                        return;
                    }

                    ShowMessageBox(Module.bn<string>(656103389u), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    retryCount5 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                    SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                    SetControlText(percentLabel2, Module.br<string>(4018017296u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(startButton11, true);
                    return;
                }

                retryCount5++;
                // When the directory is missing, the start button is enabled just long enough for
                // the programmatic click to begin a new download, then disabled again while that
                // download runs.
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(3265175334u))))
                {
                    SetControlText(messageLabel, Module.bq<string>(2775881753u));
                    SetControlEnabled(startButton11, true);
                    ClickButton(startButton11);
                    SetControlEnabled(startButton11, false);
                    return;
                }

                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(217224914u)), true);
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
                SetControlText(speedLabel2, Module.bn<string>(992591537u));
                SetControlText(percentLabel2, Module.br<string>(4018017296u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetUi();
                }

                SetControlEnabled(startButton11, true);
            }
        }
        catch (Exception ex)
        {
            // Any exception also drops the client and then follows the same isBusy split as giving
            // up: a message box with a full reset, or a log entry plus a ToggleButton17 click.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount5 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bp<string>(356957266u));
                SetControlText(speedLabel2, Module.br<string>(269765845u));
                SetControlText(percentLabel2, Module.bo<string>(714427400u));
                SetControlText(messageLabel, "");
                SetControlEnabled(startButton11, true);
            }
            else
            {
                SetControlEnabled(startButton11, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(1903262431u), GetNewLine());
                ClickButton(ToggleButton17);
            }
        }
    }
}
