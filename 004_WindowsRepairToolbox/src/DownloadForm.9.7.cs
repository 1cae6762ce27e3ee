/*
 * Runs one file download in a Windows Forms dialog. StartDownload prepares the target folder, asks
 * what to do about an existing copy, and starts an asynchronous WebClient download. Progress
 * events fill the speed, percent and size labels and record the expected byte total. The
 * completion handler resets the display and rethrows any error or cancellation into its own catch.
 * HandleVerificationComplete compares the saved file's length with that recorded total: a match
 * starts a background worker, and a mismatch leads to a retry or a failure report. The isBusy flag
 * decides whether failures are shown in message boxes or appended to logText followed by a
 * programmatic button click.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Verifies the downloaded file size and starts extraction, or retries and reports on failure
    /// </summary>
    private void HandleVerificationComplete(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch and webClient are cleared before any branch, so every path below,
            // including the early cancellation return, leaves no client recorded.
            ResetStopwatch(stopwatch);
            webClient = null;
            // On cancellation the partly written file is deleted and the progress widgets are
            // reset; the message shown depends on whether the connection is available.
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessage(Module.bw<string>(1770887436u));
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(416172872u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(416172872u), fileName));
                    }

                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
                    SetControlText(speedLabel2, Module.bu<string>(3038667837u));
                    SetControlText(percentLabel2, Module.bu<string>(2562652918u));
                    SetControlText(messageLabel, "");
                    // ResetRecordingState runs only when isBusy is set.
                    if (isBusy)
                    {
                        ResetRecordingState();
                    }

                    SetControlEnabled(cancelButton5, true);
                }

                else if (IsInternetAvailable())
                {
                    ShowMessage(Module.bu<string>(4141330352u));
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3273502299u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1200180423u), fileName));
                    }

                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
                    SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                    SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                    SetControlText(messageLabel, "");
                    if (isBusy)
                    {
                        ResetRecordingState();
                    }

                    SetControlEnabled(cancelButton5, true);
                }

                // Returning here skips the size check, because the file has just been deleted.
                return;
            }

            // Check if new file size is the same as the expected size
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1200180423u), fileName))) == totalBytes)
            {
                // totalBytes comes from the last progress event's TotalBytesToReceive, so a
                // 5,242,880-byte download reaches this branch only when the saved file is also
                // 5,242,880 bytes long.
                SetControlText(statusLabel, Module.bw<string>(1536822118u));
                BackgroundWorker worker = CreateBackgroundWorker();
                // Both handlers are attached before RunWorkerAsync, so ListEntriesWork runs on the
                // worker thread and HandleExtractCompleted runs when it finishes.
                AddDoWorkHandler(worker, new DoWorkEventHandler(ListEntriesWork));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleExtractCompleted));
                RunWorkerAsync(worker);
            }

            else if (retryCount >= 2)
            {
                // This branch is reached only after two earlier mismatches have already raised
                // retryCount to 2.
                if (isBusy)
                {
                    SetControlEnabled(cancelButton5, true);
                    logText = ConcatThreeStrings(logText, Module.bs<string>(3808260u), GetNewLine());
                    ClickButton(closeButton);
                }

                else
                {
                    ShowMessageWithDefaultButton(Module.bv<string>(1673363974u), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    // Resetting retryCount gives the next manual attempt two fresh retries.
                    retryCount = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                    SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                    SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(cancelButton5, true);
                }
            }

            else
            {
                // Counting goes 0 to 1 on the first mismatch and 1 to 2 on the second; the third
                // mismatch takes the branch above instead.
                retryCount++;
                if (DirectoryExists(ConcatText(GetStartupPath(), Module.bs<string>(1635663398u))))
                {
                    // The directory is deleted recursively, so files inside it are removed as
                    // well.
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bv<string>(1105916893u)), true);
                }

                SetControlText(messageLabel, Module.bv<string>(1796509629u));
                // The cancel button is enabled only for the programmatic click and then disabled
                // again.
                SetControlEnabled(cancelButton5, true);
                ClickButton(cancelButton5);
                SetControlEnabled(cancelButton5, false);
            }
        }

        catch (Exception ex)
        {
            // Any exception clears webClient, then either shows the message or logs it and clicks
            // closeButton, depending on isBusy.
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(cancelButton5, true);
            }

            else
            {
                SetControlEnabled(cancelButton5, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(3808260u), GetNewLine());
                ClickButton(closeButton);
            }
        }
    }

    /// <summary>
    /// Starts the asynchronous download of the file to its targeted location
    /// </summary>
    private void StartDownload(object sender, EventArgs e)
    {
        try
        {
            // This guard prevents a second download from starting while a client is already
            // recorded.
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bt<string>(1963726378u), Module.bw<string>(724462111u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // closeButton stays disabled during setup, and every early return below re-enables it.
            SetControlEnabled(closeButton, false);
            LoadConfigXml(Module.bt<string>(1951050801u));
            if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(2304437413u))))
            {
                CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(2304437413u)));
            }

            // When the target already exists, No launches a process on the existing file, Cancel
            // or closing the dialog just returns, and Yes empties the folder by deleting and
            // recreating it before downloading.
            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(2001701207u), targetPath)))
            {
                DialogResult result = ShowMessageWithDefaultButton(Module.bw<string>(1056750384u), Module.bs<string>(4289127410u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    SetControlEnabled(closeButton, true);
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(2011283919u)), targetPath);
                    return;
                }

                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(closeButton, true);
                    return;
                }

                DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(924988518u)), true);
                CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(2809753147u)));
            }

            // When DownloadFile reports false, nothing is downloaded; busy mode logs the failure
            // and clicks PrintSetupButton, and otherwise a message box is shown.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(closeButton, true);
                    logText = ConcatThreeStrings(logText, Module.bw<string>(1735064142u), GetNewLine());
                    ClickButton(PrintSetupButton);
                    return;
                }

                ShowMessageWithOptions(ConcatFourStrings(Module.bv<string>(1122876028u), GetNewLine(), GetNewLine(), Module.bs<string>(2927640104u)), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bt<string>(514220945u));
                SetControlEnabled(closeButton, true);
                return;
            }

            WebClient client;
            // The client is stored in webClient as well, so the completion and verification
            // handlers can clear it.
            webClient = client = CreateWebClient();
            using (client)
            {
                // Handlers are attached and the stopwatch is started before DownloadFileAsync, so
                // the first progress event already has an elapsed time to divide by.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadFileCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(HandleDownloadProgressChanged));
                StartStopwatch(stopwatch);
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3787616790u), fileName));
            }
        }

        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(closeButton, true);
            }

            else
            {
                SetControlEnabled(closeButton, true);
                logText = ConcatThreeStrings(logText, Module.bw<string>(1735064142u), GetNewLine());
                ClickButton(PrintSetupButton);
            }
        }
    }

    // Download progress changed
    private void HandleDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received / 1024 / elapsed seconds; for example, 2,048,000 bytes after 4
        // seconds gives 500.
        speedLabel2.Text = string.Format(Module.bs<string>(190193273u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2474567553u)));
        // ProgressPercentage drives both the bar and the percent label.
        progressBar2.Value = e.ProgressPercentage;
        {
            var withBlock02 = percentLabel2;
            withBlock02.Text = e.ProgressPercentage.ToString() + Module.bs<string>(2527899218u);
        }

        // Sizes are shown in megabytes; for example, 3,145,728 bytes / 1024 / 1024 gives 3.
        bytesLabel2.Text = string.Format(Module.bw<string>(1893890644u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bt<string>(421087313u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bs<string>(4049677594u)));
        // Each progress event overwrites totalBytes, and HandleVerificationComplete later compares
        // the file length against this value.
        totalBytes = e.TotalBytesToReceive;
    }

    // File Async Download Completed
    private void HandleDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The display is reset before the outcome is checked, so it is cleared on success,
            // error and cancellation alike.
            ResetStopwatch(stopwatch);
            PollIntervalMs = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bu<string>(542910478u));
            SetControlText(speedLabel2, Module.bu<string>(3038667837u));
            SetControlText(percentLabel2, Module.bu<string>(2562652918u));
            SetControlText(messageLabel, "");
            // Rethrowing the error and turning cancellation into OperationCanceledException send
            // both cases through the single catch below.
            if (e.Error != null)
            {
                throw e.Error;
            }

            if (e.Cancelled)
            {
                throw new OperationCanceledException();
            }

            // On success only closeButton is re-enabled; this handler does not verify the file
            // size.
            SetControlEnabled(closeButton, true);
        }

        catch (Exception ex)
        {
            // Failure handling mirrors StartDownload: the message is shown when not busy, and
            // otherwise the failure is logged and PrintSetupButton is clicked.
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(closeButton, true);
            }

            else
            {
                SetControlEnabled(closeButton, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(933268709u), GetNewLine());
                ClickButton(PrintSetupButton);
            }
        }
    }
}
