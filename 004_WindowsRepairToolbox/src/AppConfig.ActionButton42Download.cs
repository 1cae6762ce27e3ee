/*
 * Drives a download from this form and handles what happens once it ends. The click handler can
 * refuse a second transfer, hand off to ActionButton47, launch from an existing local copy, or
 * start an asynchronous WebClient download to a file under the startup path. The progress handler
 * updates the speed, percentage and size labels and keeps the expected size in totalBytes.
 * HandleDownloadFinished compares that size with the file on disk to choose between extracting,
 * retrying or reporting failure. isBusy marks an unattended run: results are appended to logText
 * and the chain continues by clicking another button instead of stopping at a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : System.Windows.Forms.Form {

    /// <summary>
    /// Clears webClient and resets the stopwatch first so a later click can start a fresh transfer,
    /// then branches three ways: cancelled, complete, or size mismatch. Completeness is judged only
    /// by comparing the file's length on disk with totalBytes, the last TotalBytesToReceive
    /// recorded by the progress handler.
    /// </summary>
    private void HandleDownloadFinished(object sender, AsyncCompletedEventArgs e) {
        try {
            ResetStopwatch(downloadStopwatch);
            webClient = null;
            // A cancelled transfer is split by whether the connection is still up; both paths
            // delete the partial file and reset the progress display before returning.
            if (IsCancelled(e)) {
                if (!IsInternetAvailable()) {
                    ShowMessageBoxWithDefault(Module.bn<string>(2565251684U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2937991834U), fileName))) {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bp<string>(1090044537U), fileName));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bn<string>(3163523109U));
                    SetControlText(speedLabel2, Module.bm<string>(3354273200U));
                    SetControlText(percentLabel2, Module.bq<string>(1390021869U));
                    SetControlText(messageLabel, "");
                    // In busy mode the result is logged and the chain continues by clicking
                    // ActionButton42 rather than leaving the interface to the user.
                    if (isBusy) {
                        logText = JoinThreeStrings(logText, Module.bm<string>(4032073501U), GetNewLine());
                        PerformButtonClick(ActionButton42);
                    } else {
                        ResetInterface();
                        SetEnabled(actionButton, true);
                    }
                } else {
                    ShowMessageBoxWithDefault(Module.bp<string>(1449971122U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bn<string>(773017103U), fileName))) {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bm<string>(747753290U), fileName));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bq<string>(536491620U));
                    SetControlText(speedLabel2, Module.bp<string>(2562673335U));
                    SetControlText(percentLabel2, Module.bp<string>(3675375548U));
                    SetControlText(messageLabel, "");
                    // Unlike the offline path, a busy run here clicks no button; it only falls
                    // through to re-enabling actionButton.
                    if (!isBusy) {
                        ResetInterface();
                    }
                }
                SetEnabled(actionButton, true);
                return;
            }

            // Example: if the last progress event reported 5,242,880 bytes and the saved file has
            // exactly that length, the archive is extracted; any other length, including a file
            // cut short, goes to the retry branch.
            if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2937991834U), fileName))) == totalBytes) {
                actionButtonRetries = 0;
                if (!isBusy) {
                    SetControlText(statusLabel5, Module.bp<string>(1716977489U));
                }
                // Extraction runs off the UI thread; OnRunCompleted is registered before the
                // worker starts so its completion is not missed.
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchive));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnRunCompleted));
                StartWorkerAsync(worker);
                return;
            }

            // Allows two retries: the counter goes 0 to 1 and then 1 to 2 on the first two
            // mismatches, and a third mismatch reaches the failure branch below. Each retry
            // removes a directory under the startup path and clicks actionButton again.
            if (actionButtonRetries < 2) {
                actionButtonRetries++;
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(364410036U)))) {
                    // actionButton is disabled during the recursive delete and re-enabled just
                    // before the programmatic click, so that the click acts on an enabled button.
                    SetEnabled(actionButton, false);
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(1446404394U)), true);
                }
                SetControlText(messageLabel, Module.bn<string>(2154416244U));
                SetEnabled(actionButton, true);
                PerformButtonClick(actionButton);
                return;
            }

            if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bp<string>(1446404394U)))) {
                DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(3211711911U)), true);
            }
            // Retries are used up. actionButtonRetries is reset only in the interactive branch, so
            // a busy run leaves it at 2.
            if (isBusy) {
                SetEnabled(actionButton, true);
                SetControlText(messageLabel, "");
                logText = JoinThreeStrings(logText, Module.bm<string>(4032073501U), GetNewLine());
                PerformButtonClick(ActionButton42);
            } else {
                ShowMessageBoxWithDefault(Module.bm<string>(2750061764U), Module.bo<string>(2745149632U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                actionButtonRetries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bp<string>(1182964755U));
                SetControlText(speedLabel2, Module.bn<string>(3275398497U));
                SetControlText(percentLabel2, Module.bq<string>(1390021869U));
                SetControlText(messageLabel, "");
                SetEnabled(actionButton, true);
            }
        }
        catch (Exception ex) {
            // Any exception leaves the form idle: the client reference is dropped, retries are
            // reset and the display is cleared, and a busy run continues by clicking
            // ActionButton42.
            webClient = null;
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            actionButtonRetries = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bq<string>(536491620U));
            SetControlText(speedLabel2, Module.bo<string>(1745737952U));
            SetControlText(percentLabel2, Module.bp<string>(3675375548U));
            SetControlText(messageLabel, "");
            SetEnabled(actionButton, true);
            if (isBusy) {
                SetEnabled(actionButton, true);
                logText = JoinThreeStrings(logText, Module.bn<string>(3350959094U), GetNewLine());
                PerformButtonClick(ActionButton42);
            }
        }
    }

    /// <summary>
    /// Starts the process only when both IsServicePackInstalled and IsWindowsVistaExact return
    /// false; if either is true, a warning dialog is shown instead. Exceptions are reported in a
    /// dialog, not rethrown.
    /// </summary>
    private void OnValidateClick(object sender, EventArgs e) {
        try {
            if (!IsServicePackInstalled() && !IsWindowsVistaExact()) {
                StartProcessWithArguments(Module.bm<string>(2391350321U), Module.bo<string>(1940927133U));
                return;
            }
            ShowMessageBoxWithDefault(Module.bm<string>(2209686379U), Module.bn<string>(3226457929U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
        catch (Exception ex) {
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnActionButton42Click(object sender, EventArgs e) {
        DialogResult answer = default(DialogResult);
        try {
            // When HasWebClient reports a client, a transfer is treated as running and a second
            // one is refused.
            if (HasWebClient()) {
                ShowMessageBoxWithDefault(Module.bm<string>(1330105179U), Module.bo<string>(4137129901U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            LoadSetting(Module.bo<string>(3456761155U));
            // In busy mode a matching setting skips this step entirely and hands control to
            // ActionButton47.
            if (isBusy && StringEquals(settingValue, Module.bo<string>(2149927561U))) {
                PerformButtonClick(ActionButton47);
                return;
            }
            SetEnabled(ActionButton42, false);
            ReadConfig(Module.bm<string>(1643966267U));

            if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bn<string>(2947160094U), fileName))) {
                // Yes reuses the local file: the target directory is recreated empty and the
                // process is launched from it. Cancel, which is also what closing the dialog
                // returns, re-enables the button and stops. Only No falls through to download a
                // fresh copy.
                answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bo<string>(768585066U), GetNewLine(), GetNewLine(), Module.bn<string>(2409673744U)), Module.bm<string>(1066230819U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.Yes) {
                    if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(2752479824U)))) {
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(4011956544U)), true);
                    }
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(2752479824U)));
                    LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(2752479824U)), fileName);
                    SetEnabled(ActionButton42, true);
                    return;
                }
                if (answer != DialogResult.No) {
                    SetEnabled(ActionButton42, true);
                    return;
                }
            }

            // A failed reachability check aborts before any file is touched; busy runs log it and
            // move on to ActionButton47.
            if (!CanOpenUrlWithHeader(downloadUrl, Module.bp<string>(2556998401U))) {
                ShowMessageBoxExtended(JoinFourStrings(Module.bo<string>(2991337456U), GetNewLine(), GetNewLine(), Module.bm<string>(3166861556U)), Module.bn<string>(1681154561U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bn<string>(4216683847U));
                SetEnabled(ActionButton42, true);
                if (isBusy) {
                    logText = JoinThreeStrings(logText, Module.bm<string>(4009082693U), GetNewLine());
                    PerformButtonClick(ActionButton47);
                }
                return;
            }

            // When this check returns true the local copy is used: the directory is recreated and
            // the process launched with no download.
            if (IsRemoteFileNewerWithReferer(JoinThreeStrings(GetStartupPath(), Module.bn<string>(2947160094U), fileName), downloadUrl, Module.bm<string>(3279553074U))) {
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bq<string>(1333462872U)))) {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(1333462872U)), true);
                }
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(2684514833U)));
                LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(1333462872U)), fileName);
                return;
            }

            // The three headers are added before the transfer begins. Completion goes to
            // OnToolDownloadCompleted and progress to OnActionButton42DownloadProgress. The
            // stopwatch starts just before the request so speed is measured from the start of the
            // transfer.
            using (webClient = CreateWebClient()) {
                AddNameValue(GetHeaders(webClient), Module.bp<string>(511030216U), Module.bp<string>(88182293U));
                AddNameValue(GetHeaders(webClient), Module.bn<string>(2920970014U), targetPath);
                AddNameValue(GetHeaders(webClient), Module.bm<string>(2357384041U), Module.bm<string>(3279553074U));
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnToolDownloadCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnActionButton42DownloadProgress));
                StartStopwatch(downloadStopwatch);
                StartDownloadFile(webClient, CreateUri(downloadUrl), JoinThreeStrings(GetStartupPath(), Module.bq<string>(1415411025U), fileName));
            }
        }
        catch (Exception ex) {
            // The client reference is cleared so the next click is not refused as a transfer
            // already in progress.
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            webClient = null;
            if (isBusy) {
                SetEnabled(ActionButton42, true);
                logText = JoinThreeStrings(logText, Module.bo<string>(1667921469U), GetNewLine());
                PerformButtonClick(ActionButton47);
            }
            SetEnabled(ActionButton42, true);
        }
    }

    private void OnActionButton42DownloadProgress(object sender, DownloadProgressChangedEventArgs e) {
        // Speed is an average over the whole transfer, not an instantaneous rate: 2,048,000 bytes
        // received after 4 seconds gives 2,048,000 / 1024 / 4 = 500 KB/s.
        speedLabel2.Text = string.Format(Module.bq<string>(4141824973U), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bm<string>(1264526538U)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(1923648311U);
        // Sizes are shown in megabytes by dividing by 1024 twice, so 5,242,880 bytes displays as
        // 5.
        bytesLabel2.Text = string.Format(Module.bm<string>(3811306906U), (e.BytesReceived / 1024d / 1024d).ToString(Module.bm<string>(2349373817U)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(3987058660U)));
        // Overwritten on every event so that HandleDownloadFinished compares the file's length
        // with the size reported by the last progress event.
        totalBytes = e.TotalBytesToReceive;
    }
}
