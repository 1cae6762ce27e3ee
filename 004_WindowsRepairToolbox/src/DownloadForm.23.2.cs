/*
 * Lets the user download a file into a folder under the application's startup path, reports
 * progress while it downloads and acts on the result when it ends. OnStartButtonClick3 picks a
 * folder by OS bitness, checks whether a local copy exists and is current, and may launch it,
 * replace it or ask the user before starting an asynchronous WebClient download.
 * OnDownloadProgressChanged15 updates the labels and records totalBytes, which
 * OnDownloadFileCompleted compares with the saved file's length to decide success. The webClient
 * field is shared: it is set when a download starts and cleared when it ends or fails. When isBusy
 * is set, dialogs are mostly replaced by appending to logText and clicking another button in code.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form {

    /// <summary>
    /// Clearing webClient first keeps HasWebClient from rejecting the next start, even if a later
    /// step throws.
    /// </summary>
    private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
        try {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(cancelButton4, true);
            bool resetLabels = true;
            if (!IsDownloadCancelled(e) || IsInternetAvailable()) {
                if (IsDownloadCancelled(e) && IsInternetAvailable()) {
                    ShowMessageBox(Module.br<string>(2947088310u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(4008936731u)))) {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(641748570u)));
                    }
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2949982905u)))) {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(3967858872u)));
                    }
                    resetLabels = false;
                }
            }
            else {
                ShowMessageBox(Module.bo<string>(1449536266u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(512475864u)))) {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(4008936731u)));
                }
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3745398128u)))) {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(1580042562u)));
                }
                if (isBusy) {
                    ResetUi();
                }
            }
            if (resetLabels || IsDownloadCancelled(e)) {
                SetControlText(bytesLabel2, Module.bp<string>(356957266u));
                SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                SetControlText(percentLabel2, Module.bo<string>(714427400u));
                SetControlText(messageLabel, "");
                if (IsDownloadCancelled(e)) {
                    return;
                }
            }
            // totalBytes is the last TotalBytesToReceive seen by the progress handler. For
            // example, if the server reported 3,145,728 bytes and the file on disk has exactly
            // that length, the download counts as complete.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bq<string>(1147999742u)))) == totalBytes) {
                SetControlEnabled(cancelButton4, true);
                if (!isBusy) {
                    // Outside busy mode the downloaded file is started directly. In busy mode,
                    // clicking cancelButton2 hands control to that button's handler instead.
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(4084448194u)), Module.bp<string>(60702824u));
                }
                else {
                    ClickButton(cancelButton2);
                }
                // Returning here skips the cleanup and failure report below, so a complete file is
                // kept.
                return;
            }
            // A length mismatch is treated as a failed download, so the partial files are removed
            // before reporting.
            if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(512475864u)))) {
                DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(1147999742u)));
            }
            if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(3967858872u)))) {
                DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(1446268976u)));
            }
            if (!isBusy) {
                ShowMessageBox(Module.bo<string>(3110512291u), Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else {
                SetControlEnabled(cancelButton4, true);
                SetControlText(messageLabel, "");
                // In busy mode the failure is logged rather than shown, and the flow moves on
                // through cancelButton2.
                logText = ConcatThreeStrings(logText, Module.bp<string>(2525343865u), GetNewLine());
                ClickButton(cancelButton2);
            }
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(cancelButton4, true);
            SetControlText(bytesLabel2, Module.br<string>(2422875169u));
            SetControlText(speedLabel2, Module.br<string>(269765845u));
            SetControlText(percentLabel2, Module.bp<string>(3154865585u));
            SetControlText(messageLabel, "");
        }
        catch (Exception ex) {
            // Any exception ends the download the same way as a failure: webClient is cleared, and
            // the user is told or the event is logged.
            webClient = null;
            if (!isBusy) {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetProgressValue(progressBar2, 0);
                SetControlEnabled(cancelButton4, true);
                SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                SetControlText(percentLabel2, Module.bo<string>(714427400u));
                SetControlText(messageLabel, "");
            }
            else {
                SetControlEnabled(cancelButton4, true);
                logText = ConcatThreeStrings(logText, Module.bp<string>(2525343865u), GetNewLine());
                ClickButton(cancelButton2);
            }
        }
    }

    private void OnStartButtonClick3(object sender, EventArgs e) {
        DialogResult result;
        try {
            // Only one download at a time. A live webClient means one is in progress, so the user
            // is warned and nothing else runs.
            if (HasWebClient()) {
                ShowMessageBox(Module.br<string>(1684886340u), Module.bq<string>(4293810142u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            afb();
            // In busy mode with cleanup pending, this click only resets the UI and clears the
            // flag. If ResetUi throws, the error is shown and the normal start path continues.
            if (isBusy && needsCleanup) {
                try {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception ex) {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadServerSetting(Module.bp<string>(2147874152u));
            // In busy mode a matching install directory skips the download entirely and passes
            // control to openButton.
            if (isBusy && StringEquals(installDirectory2, Module.bq<string>(1759139139u))) {
                ClickButton(openButton);
                return;
            }
            // cancelButton2 stays disabled while the start logic runs. Every early return below
            // re-enables it, except the busy-mode recreate path, which goes on to download.
            SetControlEnabled(cancelButton2, false);
            // The 64-bit and non-64-bit branches differ in the config key passed to
            // LoadConfigFields and the message text. Both follow the same sequence: create the
            // folder if missing, rebuild it if the file is absent, launch the existing copy if the
            // remote is not newer, otherwise rebuild silently in busy or paused mode or ask the
            // user.
            if (Is64BitOperatingSystem()) {
                LoadConfigFields(Module.bn<string>(2815853334u));
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(214008396u)))) {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(214008396u)));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1864096857u), fileName))) {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(949169262u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2256167108u)));
                }
                else if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4102875096u), fileName), downloadUrl)) {
                    SetControlEnabled(cancelButton2, true);
                    if (!isBusy) {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(214008396u)), fileName);
                    }
                    else {
                        ClickButton(openButton);
                    }
                    return;
                }
                else if (isBusy || isPaused) {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2752365701u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2752365701u)));
                }
                else {
                    // Yes, No and Cancel map to three outcomes. No launches the existing copy, Yes
                    // deletes and recreates the folder before downloading, and Cancel or a closed
                    // dialog only re-enables the button.
                    result = ShowMessageBox(ConcatFourStrings(Module.bn<string>(3183806291u), GetNewLine(), GetNewLine(), Module.br<string>(850235746u)), Module.br<string>(883989802u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.No) {
                        SetControlEnabled(cancelButton2, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2752365701u)), fileName);
                        SetControlEnabled(cancelButton2, true);
                        return;
                    }
                    // Any result other than Yes, including Cancel, stops here without changing
                    // files.
                    if (result != DialogResult.Yes) {
                        SetControlEnabled(cancelButton2, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3455176428u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2752365701u)));
                }
            }
            else {
                LoadConfigFields(Module.br<string>(878836786u));
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2256167108u)))) {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2752365701u)));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4102875096u), fileName))) {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2256167108u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(214008396u)));
                }
                else if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(2569429008u), fileName), downloadUrl)) {
                    SetControlEnabled(cancelButton2, true);
                    if (!isBusy) {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(214008396u)), fileName);
                    }
                    else {
                        ClickButton(openButton);
                    }
                    return;
                }
                else if (isBusy || isPaused) {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(949169262u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2256167108u)));
                }
                else {
                    // Same three-way choice as the 64-bit branch: No launches the existing copy,
                    // Yes wipes the folder and downloads, anything else just returns.
                    result = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bp<string>(3428980871u)), Module.br<string>(883989802u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.No) {
                        SetControlEnabled(cancelButton2, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(949169262u)), fileName);
                        return;
                    }
                    if (result != DialogResult.Yes) {
                        SetControlEnabled(cancelButton2, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(214008396u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2752365701u)));
                }
            }
            // A false result from DownloadFile(downloadUrl) stops before any WebClient is created.
            // The user sees a detailed message, or in busy mode the event is logged and openButton
            // is clicked.
            if (!DownloadFile(downloadUrl)) {
                if (!isBusy) {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(115948521u), GetNewLine(), GetNewLine(), Module.br<string>(2479131929u)), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bq<string>(429663674u));
                    SetControlEnabled(cancelButton2, true);
                }
                else {
                    SetControlEnabled(cancelButton2, true);
                    logText = ConcatThreeStrings(logText, Module.br<string>(3020694758u), GetNewLine());
                    ClickButton(openButton);
                }
                return;
            }
            WebClient client;
            // Storing the client in webClient is what makes HasWebClient block a second start
            // until the completion handler clears it.
            webClient = client = CreateWebClient();
            try {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnBackgroundWorkCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged15));
                // The stopwatch must start before the transfer, because the progress handler
                // divides by its elapsed seconds to get the speed.
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bn<string>(222048549u)));
            }
            finally {
                if (client != null) {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception ex) {
            // On failure webClient is cleared so a later click is not refused, and cancelButton2
            // is re-enabled in either mode.
            webClient = null;
            if (!isBusy) {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else {
                SetControlEnabled(cancelButton2, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(3304537874u), GetNewLine());
                ClickButton(openButton);
            }
            SetControlEnabled(cancelButton2, true);
        }
    }

    private void OnDownloadProgressChanged15(object sender, DownloadProgressChangedEventArgs e) {
        // Speed is bytes received divided by 1024 and then by elapsed seconds, giving KB per
        // second. For example, 2,048,000 bytes after 4 seconds gives 500.
        speedLabel2.Text = string.Format(Module.bq<string>(100932888u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bq<string>(3859283540u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage + Module.bn<string>(2386625858u);
        // Both sizes are divided by 1024 twice to get megabytes. For example, 5,242,880 received
        // of 10,485,760 total shows 5 of 10.
        bytesLabel2.Text = string.Format(Module.bq<string>(1410975419u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(3564130736u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u)));
        // Saved on every event so the completion handler can check the finished file's length
        // against the size the server reported.
        totalBytes = e.TotalBytesToReceive;
    }
}
