/*
 * Runs a download flow on a Windows Forms form. A click handler asks the user to confirm, prepares
 * folders under the startup path and starts an asynchronous WebClient file download. The progress
 * handler updates the speed, percent and size labels and stores the expected byte count in
 * totalBytes. The completion handlers compare the saved file's length with totalBytes to choose
 * between success, retry and failure. On success a BackgroundWorker runs the next step; on a
 * mismatch the handler clicks its own start button again, counting retries in attempts or
 * counter41. When isBusy2 is set, failures go to logText and another button is clicked instead of
 * showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form {
    /// <summary>
    /// Completion handler for the download started by Button104. It ends in one of four outcomes:
    /// cancelled, size match, retry or final failure, and only the size-match outcome continues
    /// work, through a background worker.
    /// </summary>
    private void OnCheckCompleted2(object sender, AsyncCompletedEventArgs e) {
        try {
            ResetStopwatch(stopwatch);
            webClient = null;
            // The connectivity check only adds a message, and the cancelled branch below runs
            // whether or not it fired.
            if (IsCancelled(e) && !IsInternetAvailable()) {
                ShowMessage(Module.bx<string>(982121366u));
            }
            // On cancellation every label and the progress bar go back to their idle values and
            // the partial file is removed, so a new run starts from scratch.
            if (IsCancelled(e)) {
                SetControlText(percentLabel2, Module.bu<string>(3292230584u));
                SetControlText(messageLabel, "");
                if (isBusy2) ResetDisplay();
                SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
                SetControlText(speedLabel2, Module.bu<string>(4017749183u));
                SetControlText(statusLabel, Module.bv<string>(3784789770u));
                SetProgressValue(progressBar2, 0);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(38450802u), fileName2)))
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3171492271u), fileName2));
                SetControlEnabled(Button104, true);
                return;
            }
            // totalBytes holds the last TotalBytesToReceive seen by the progress handler, so
            // equality means the file on disk has the announced size. For example, 10,485,760
            // announced and 10,485,760 on disk takes the extraction path.
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3171492271u), fileName2))) == totalBytes) {
                if (!isBusy2) ResetDisplay();
                DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1838650117u)), true);
                attempts = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
                SetControlText(speedLabel2, Module.bv<string>(2976502188u));
                SetControlText(messageLabel, "");
                SetControlEnabled(Button104, true);
                // The worker runs ExtractArchive8 away from the UI thread and calls
                // HandleCompressCompleted when done, after the controls have already been reset
                // here.
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchive8));
                AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleCompressCompleted));
                StartWorkerAsync(worker);
            } else if (attempts < 2) {
                attempts++;
                if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bw<string>(1838650117u))))
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1838650117u)), true);
                SetControlText(messageLabel, Module.bv<string>(1489294343u));
                SetControlEnabled(Button104, true);
                // Button104 is enabled just long enough for the simulated click to restart the
                // download through the normal click path. It is then disabled so the user can't
                // start a second run while the retry is going.
                ClickButton(Button104);
                SetControlEnabled(Button104, false);
            } else {
                // After the retries are used up, the outcome goes to a dialog in interactive mode.
                // When isBusy2 is set, it is logged instead and startButton is clicked to move on.
                if (!isBusy2) {
                    ShowMessageWithOptions(Module.bz<string>(2219978755u), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                } else {
                    SetControlEnabled(Button104, true);
                    SetControlText(messageLabel, "");
                    logText = JoinThreeStrings(logText, Module.bz<string>(335607424u), GetNewLine());
                    ClickButton(startButton);
                }
                // attempts returns to 0 so the next manual run gets its full set of retries again.
                attempts = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
                SetControlText(speedLabel2, Module.bv<string>(2976502188u));
                SetControlText(percentLabel2, Module.bu<string>(3292230584u));
                SetControlText(messageLabel, "");
                SetControlEnabled(Button104, true);
            }
        } catch (Exception ex) {
            // Any exception in this handler clears webClient and re-enables Button104 so the form
            // is never left blocked. When isBusy2 is set, the error is also logged and the flow
            // continues through startButton.
            ShowMessage(GetExceptionMessage(ex));
            webClient = null;
            if (isBusy2) {
                SetControlEnabled(Button104, true);
                logText = JoinThreeStrings(logText, Module.bu<string>(2862573979u), GetNewLine());
                ClickButton(startButton);
            }
            SetControlEnabled(Button104, true);
        }
    }

    /// <summary>
    /// Click handler that either launches an installer or starts a download. Every early exit
    /// re-enables startButton, which is disabled here so a second click can't start another run.
    /// </summary>
    private void OnDownloadClick8(object sender, EventArgs e) {
        try {
            if (IsDownloading()) {
                ShowMessageWithOptions(Module.bz<string>(3160012044u), Module.bv<string>(694737714u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(startButton, false);
            LoadConfig(Module.bz<string>(206983756u));
            // When TryFetchContent fails for sourceUrl2, nothing on disk has been changed yet, so
            // returning here leaves the folders untouched.
            if (!TryFetchContent(sourceUrl2)) {
                ShowMessageFull(JoinFourStrings(Module.bz<string>(228449863u), GetNewLine(), GetNewLine(), Module.bz<string>(3342228907u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bv<string>(3644294124u));
                SetControlEnabled(startButton, true);
                return;
            }
            // Yes continues. No logs the refusal and clicks closeButton2. Cancel, or any other
            // result, only re-enables the button.
            DialogResult result = ShowMessageWithOptions(JoinFourStrings(Module.bz<string>(2024905291u), GetNewLine(), GetNewLine(), Module.bx<string>(612102474u)), Module.bx<string>(2441298818u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (result == DialogResult.No) {
                SetControlEnabled(startButton, true);
                logText = JoinThreeStrings(logText, Module.bv<string>(2648099920u), GetNewLine());
                ClickButton(closeButton2);
                return;
            }
            if (result != DialogResult.Yes) {
                SetControlEnabled(startButton, true);
                return;
            }
            // When CheckRemoteFile returns true, no download happens and the installer is launched
            // with targetFolder instead.
            if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(4261578596u), targetFolder), sourceUrl2)) {
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1588619206u), targetFolder)))
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(1567181928u)));
                LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(447355477u)), targetFolder);
                return;
            }
            // The working folders are deleted and recreated so the download lands in an empty
            // location.
            if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bw<string>(3230864107u)))) {
                DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(3853015160u)), true);
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3230864107u)));
            }
            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(3048824990u)), true);
            EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(2446059091u)));
            WebClient client;
            webClient = client = CreateWebClient();
            try {
                // Both handlers are attached before the download starts so that no progress or
                // completion event is missed. The stopwatch starts just before the transfer so the
                // speed shown covers only the download.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted33));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged26));
                StartStopwatch(stopwatch);
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bv<string>(3705436053u), fileName2));
            } finally {
                if (client != null) DisposeResource(client);
            }
        } catch (Exception ex) {
            // An exception before or during setup clears webClient and re-enables startButton.
            // When isBusy2 is set, the error is logged and the form proceeds through closeButton2.
            ShowMessage(GetExceptionMessage(ex));
            webClient = null;
            SetControlEnabled(startButton, true);
            if (isBusy2) {
                logText = JoinThreeStrings(logText, Module.bu<string>(2343300315u), GetNewLine());
                ClickButton(closeButton2);
            }
        }
    }

    /// <summary>
    /// Runs on each progress report and derives speed, percent and sizes from the event data.
    /// </summary>
    private void OnDownloadProgressChanged26(object sender, DownloadProgressChangedEventArgs e) {
        // Speed is bytes received divided by 1024 and by the elapsed seconds. For example,
        // 2,097,152 bytes after 4 seconds gives 2048 / 4 = 512. Because the maths is done in
        // double, zero elapsed time gives an infinite or NaN value rather than an exception.
        speedLabel2.Text = string.Format(Module.bv<string>(791726323u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(3786379531u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
        // Sizes are shown in megabytes, so 5,242,880 bytes becomes 5.
        bytesLabel2.Text = string.Format(Module.bu<string>(2208341395u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bv<string>(354771150u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bx<string>(365678628u)));
        // The last reported total is what the completion handlers compare the file length against.
        // WebClient reports -1 when the server sends no length, and in that case a size match
        // can't succeed.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the download started by startButton. It follows the same cancelled,
    /// match, retry and failure pattern as OnCheckCompleted2, but uses counter41 and different
    /// folders.
    /// </summary>
    private void OnDownloadCompleted33(object sender, AsyncCompletedEventArgs e) {
        try {
            ResetStopwatch(stopwatch);
            webClient = null;
            if (IsCancelled(e) && !IsInternetAvailable()) {
                ShowMessage(Module.bu<string>(1791826507u));
            }
            if (IsCancelled(e)) {
                SetControlText(percentLabel2, Module.bw<string>(3635302000u));
                SetControlText(messageLabel, "");
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
                SetControlText(speedLabel2, Module.bw<string>(984818023u));
                SetControlText(statusLabel, Module.bx<string>(2154611232u));
                if (isBusy2) ResetDisplay();
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3240358593u), fileName2)))
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3705436053u), fileName2));
                SetControlEnabled(startButton, true);
                return;
            }
            // A size mismatch means an incomplete or altered file. The handler retries while
            // counter41 allows it; otherwise it cleans up and reports.
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1639977213u), fileName2))) != totalBytes) {
                // Only the values 0 and 1 allow a retry, so there are at most two automatic
                // restarts after the first attempt.
                if (counter41 < 2) {
                    counter41++;
                    if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bv<string>(3853015160u))))
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(2446059091u)), true);
                    SetControlText(messageLabel, Module.bw<string>(518140809u));
                    SetControlEnabled(startButton, true);
                    ClickButton(startButton);
                    // webClient was cleared at the top of this handler, so a non-null value here
                    // means the simulated click started a new download. startButton then stays
                    // disabled. If the click returned early, webClient is still null and the
                    // button stays usable.
                    if (webClient != null) SetControlEnabled(startButton, false);
                    return;
                }
                // Final failure shows a dialog in interactive mode; with isBusy2 set, it is logged
                // and closeButton2 is clicked instead.
                if (!isBusy2) {
                    ShowMessageWithOptions(Module.bv<string>(857349087u), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                } else {
                    SetControlText(messageLabel, "");
                    logText = JoinThreeStrings(logText, Module.bv<string>(2648099920u), GetNewLine());
                    ClickButton(closeButton2);
                }
                counter41 = 0;
                SetControlText(percentLabel2, Module.bx<string>(4014005381u));
                SetControlText(messageLabel, "");
                SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
                SetControlText(speedLabel2, Module.bx<string>(3407628578u));
                SetControlText(statusLabel, Module.bx<string>(2154611232u));
                SetProgressValue(progressBar2, 0);
                SetControlEnabled(startButton, true);
                // Both downloaded copies are removed so that a later run can't mistake a bad file
                // for a finished one.
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3240358593u), fileName2)))
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3705436053u), fileName2));
                DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(265871480u), fileName2));
                return;
            }
            // From here on the size matched, and the file is handed to verification.
            if (isBusy2) ResetDisplay();
            SetControlText(messageLabel, "");
            // When this file is already present, the user is told and the folder is deleted before
            // verification starts.
            if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(3557007920u), fileName2))) {
                ShowMessage(Module.bw<string>(346335362u));
                DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(2446059091u)), true);
            }
            counter41 = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
            SetControlText(speedLabel2, Module.bv<string>(2976502188u));
            // The worker runs VerifyArchive2 in the background and hands its result to
            // HandleTaskCompleted.
            BackgroundWorker worker = CreateBackgroundWorker();
            AddDoWorkHandler(worker, new DoWorkEventHandler(VerifyArchive2));
            AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleTaskCompleted));
            StartWorkerAsync(worker);
        } catch (Exception ex) {
            // The error is shown and startButton re-enabled. When isBusy2 is set, the failure is
            // logged and the form proceeds through closeButton2.
            ShowMessage(GetExceptionMessage(ex));
            webClient = null;
            SetControlEnabled(startButton, true);
            if (isBusy2) {
                logText = JoinThreeStrings(logText, Module.bv<string>(2648099920u), GetNewLine());
                ClickButton(closeButton2);
            }
        }
    }
}
