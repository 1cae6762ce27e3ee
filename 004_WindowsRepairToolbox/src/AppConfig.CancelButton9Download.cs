/*
 * Manages downloading, checking and unpacking one toolbox component in a form that can run
 * unattended (isBusy) or interactively. OnUpdateClick checks whether a download is already active,
 * whether a named process is running and what files exist under the startup path. From that it
 * either launches what is already installed or clears the target folder and starts an asynchronous
 * WebClient download with completion and progress handlers. OnActionButton37DownloadCompleted
 * checks a finished download against totalBytes, retries a short file, cleans up after
 * cancellation, and runs zip extraction on a BackgroundWorker when the size matches. When isBusy
 * is set, failures are appended to logText and the flow continues by clicking another button;
 * otherwise the user sees a message box.
 */
using System;
using System.Net;
using System.Xml.XPath;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO.Compression;
using System.Management;
using System.Reflection;
using System.Security;

public partial class AppConfig : Form
{
    
    /// <summary>
    /// Completion handler for an asynchronous file download. webClient is cleared first so that
    /// HasWebClient reports no active download while this handler resets the form or starts a
    /// retry.
    /// </summary>
    private void OnActionButton37DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try {
            ResetStopwatch(downloadStopwatch);
            webClient = null;
            // The two cancellation branches differ only in the message and icon chosen by internet
            // availability. Each deletes the partial file if present, zeroes the progress bar,
            // resets the labels and re-enables ActionButton37.
            if (IsCancelled(e) && !IsInternetAvailable()) {
                ShowMessageBoxWithDefault(Module.bo<string>(2327551103u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinStrings(GetStartupPath(), Module.bo<string>(2448097274u)))) {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bq<string>(3990237866u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bp<string>(1182964755u));
                SetControlText(speedLabel2, Module.bn<string>(3275398497u));
                SetControlText(percentLabel2, Module.bn<string>(26204178u));
                SetControlText(messageLabel, "");
                // ResetInterface runs only in unattended mode; interactive runs just get their
                // controls reset.
                if (isBusy) {
                    ResetInterface();
                }
                SetEnabled(ActionButton37, true);
            } else if (IsCancelled(e) && IsInternetAvailable()) {
                ShowMessageBoxWithDefault(Module.bm<string>(3169735407u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(3990237866u)))) {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bp<string>(192293225u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
                SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                SetControlText(percentLabel2, Module.bo<string>(2442420873u));
                SetControlText(messageLabel, "");
                if (isBusy) {
                    ResetInterface();
                }
                SetEnabled(ActionButton37, true);
            }
            // A download that was not cancelled counts as complete only if the file size on disk
            // equals totalBytes. For example, totalBytes 1000 with 800 bytes on disk goes to the
            // retry path.
            if (!IsCancelled(e)) {
                if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bo<string>(2448097274u)))) != totalBytes) {
                    // The counter allows two retries: the first short download raises it 0→1, the
                    // second 1→2, and a third short download fails the check and goes to the
                    // give-up branch.
                    if (ActionButton37Retries < 2) {
                        ActionButton37Retries++;
                        // The extraction folder is removed before a retry so the next attempt
                        // starts without leftovers.
                        if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(1004001007u)))) {
                            DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1004001007u)), true);
                        }
                        SetControlText(messageLabel, Module.bq<string>(576116870u));
                        SetEnabled(ActionButton37, true);
                        // The button is enabled so the simulated click can start a new download.
                        // If a web client exists after that click, the button is disabled again to
                        // stop a second start while the download runs.
                        PerformButtonClick(ActionButton37);
                        if (HasWebClient()) {
                            SetEnabled(ActionButton37, false);
                        }
                    } else {
                        // Give-up path after the retries are used up. Unattended mode logs the
                        // failure and hands off to cancelButton9, interactive mode shows an error,
                        // and both reset the counter and the progress display.
                        if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bm<string>(4156260423u)))) {
                            DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1004001007u)), true);
                        }
                        if (isBusy) {
                            SetEnabled(ActionButton37, true);
                            SetControlText(messageLabel, "");
                            logText = JoinThreeStrings(logText, Module.bo<string>(3029910425u), GetNewLine());
                            PerformButtonClick(cancelButton9);
                        } else {
                            ShowMessageBoxWithDefault(Module.bp<string>(3479073659u), Module.bn<string>(1681154561u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        ActionButton37Retries = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                        SetControlText(speedLabel2, Module.bn<string>(3275398497u));
                        SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                        SetControlText(messageLabel, "");
                        SetEnabled(ActionButton37, true);
                    }
                } else {
                    // The size matched, so the retry counter starts fresh for the next download.
                    // The status label is updated only in interactive mode.
                    ActionButton37Retries = 0;
                    if (!isBusy) {
                        SetControlText(statusLabel5, Module.bq<string>(1144177410u));
                    }
                    // Extraction runs on a BackgroundWorker off the UI thread, and
                    // OnActionButton37UnzipCompleted continues the flow once it finishes.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractZipArchive));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnActionButton37UnzipCompleted));
                    StartWorkerAsync(worker);
                }
            }
        } catch (Exception ex) {
            // Any exception also clears webClient so later clicks are not blocked. Unattended mode
            // logs the error and hands off to cancelButton9, while interactive mode shows the
            // exception text and resets the controls.
            webClient = null;
            if (isBusy) {
                SetEnabled(ActionButton37, true);
                logText = JoinThreeStrings(logText, Module.bp<string>(3686241420u), GetNewLine());
                PerformButtonClick(cancelButton9);
            } else {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ActionButton37Retries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bq<string>(536491620u));
                SetControlText(speedLabel2, Module.bo<string>(1745737952u));
                SetControlText(percentLabel2, Module.bp<string>(3675375548u));
                SetControlText(messageLabel, "");
                SetEnabled(ActionButton37, true);
            }
        }
    }
    
    /// <summary>
    /// Click handler that decides between launching an existing copy, refreshing it, or downloading
    /// it again, and then starts the download.
    /// </summary>
    private void OnUpdateClick(object sender, EventArgs e)
    {
        try {
            // An active web client means a download is still running, so the click is refused to
            // avoid two downloads at once.
            if (HasWebClient()) {
                ShowMessageBoxWithDefault(Module.bn<string>(619667536u), Module.bo<string>(4137129901u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // LoadSetting fills settingValue. In unattended mode a matching value skips this step
            // entirely by clicking retryButton3.
            LoadSetting(Module.bq<string>(564963808u));
            if (isBusy && StringEquals(settingValue, Module.bn<string>(1471827986u))) {
                PerformButtonClick(retryButton3);
                return;
            }
            // cancelButton9 stays disabled while the click is handled. The exit paths re-enable
            // it, except the one that starts a download.
            SetEnabled(cancelButton9, false);
            ReadConfig(Module.bq<string>(4099502070u));
            // The running-process check only happens when messageLabel does not show one
            // particular text. In unattended mode a running process defers to retryButton3;
            // interactively the user picks OK or Cancel, with Cancel as the default button.
            if (StringNotEquals(GetControlText(messageLabel), Module.bp<string>(837470770u))) {
                if (isBusy) {
                    if (IsProcessRunning(Module.bn<string>(958303343u))) {
                        SetEnabled(cancelButton9, true);
                        PerformButtonClick(retryButton3);
                        return;
                    }
                } else if (IsProcessRunning(Module.bn<string>(958303343u))) {
                    if (ShowMessageBoxWithDefault(JoinFourStrings(Module.bm<string>(1391067379u), GetNewLine(), GetNewLine(), Module.bm<string>(3043285963u)), Module.bo<string>(1608207061u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel) {
                        SetEnabled(cancelButton9, true);
                        return;
                    }
                    try {
                        // Every process with the matching name is killed. Errors are swallowed so
                        // that one process that cannot be killed does not stop the update.
                        Process[] processes = GetProcessesByName(Module.bn<string>(958303343u));
                        for (int i = 0; i < processes.Length; i++) {
                            TryKillProcess(processes[i]);
                        }
                    } catch (Exception) {
                    }
                }
            }
            // The folder state picks the route: a missing folder is created and downloaded into, a
            // folder with both marker files is checked further, a folder with only the other file
            // present gets a version check, and any other state is wiped and recreated.
            if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(1574087240u)))) {
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(565478019u)));
            } else if (FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(2573069394u))) && FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(1450230502u)))) {
                // If the third file is absent, the files are touched recursively, that file is
                // created, and the program is launched. If any of this throws, the error is shown
                // and control falls through to a fresh download.
                if (!FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(2385708904u)))) {
                    try {
                        TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bm<string>(565478019u)));
                        CreateFile(JoinStrings(GetStartupPath(), Module.bo<string>(1141263680u)));
                        SetEnabled(cancelButton9, true);
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(579327342u)), Module.bq<string>(3048026796u));
                        return;
                    } catch (Exception ex) {
                        ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                } else if (!IsFileOutdated(JoinStrings(GetStartupPath(), Module.bm<string>(3224949905u)), downloadUrl)) {
                    // IsFileOutdated reported the local copy as current for downloadUrl, so
                    // nothing is downloaded. The copy is launched interactively, or the flow moves
                    // on through retryButton3 in unattended mode.
                    SetEnabled(cancelButton9, true);
                    if (!isBusy) {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(579327342u)), Module.bp<string>(905012939u));
                    } else {
                        PerformButtonClick(retryButton3);
                    }
                    return;
                } else if (isBusy) {
                    // Unattended mode with an outdated copy deletes the marker files without
                    // asking and then downloads.
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(682683317u)))) {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bm<string>(1944680758u)));
                    }
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(2596404631u)))) {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(1141263680u)));
                    }
                } else {
                    // Yes deletes the marker files and downloads, No launches the existing copy,
                    // and Cancel or closing the dialog just returns.
                    DialogResult answer = ShowMessageBoxWithDefault(ConcatStrings(new string[] { Module.bq<string>(488592186u), GetNewLine(), GetNewLine(), Module.bm<string>(1218024990u), GetNewLine(), GetNewLine(), Module.bn<string>(2409673744u) }), Module.bn<string>(663370088u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No) {
                        SetEnabled(cancelButton9, true);
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bn<string>(1337632059u)), Module.bn<string>(2981676461u));
                        return;
                    }
                    if (answer != DialogResult.Yes) {
                        SetEnabled(cancelButton9, true);
                        return;
                    }
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bo<string>(1026393910u)))) {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bm<string>(1944680758u)));
                    }
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(2596404631u)))) {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(1141263680u)));
                    }
                }
            } else if (FileExists(JoinStrings(GetStartupPath(), Module.bm<string>(1944680758u)))
                       && !FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(2573069394u)))
                       && !FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(2385708904u)))) {
                // Same currency check as above, but for the layout where only the single file is
                // present.
                if (!IsFileOutdated(JoinStrings(GetStartupPath(), Module.bp<string>(682683317u)), downloadUrl)) {
                    SetEnabled(cancelButton9, true);
                    if (isBusy) {
                        PerformButtonClick(retryButton3);
                    } else {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(565478019u)), Module.bm<string>(3500319669u));
                    }
                    return;
                }
                // Unattended mode with an outdated copy wipes and recreates the folder without a
                // prompt.
                if (isBusy) {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2085986582u)), true);
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(1574087240u)));
                } else {
                    // Yes wipes the folder and downloads, No launches the existing copy, and any
                    // other answer returns.
                    DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bm<string>(2247046442u), GetNewLine(), GetNewLine(), Module.bo<string>(3476248803u)), Module.bo<string>(2370817227u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No) {
                        SetEnabled(cancelButton9, true);
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(45958839u)), Module.bq<string>(2030600241u));
                        return;
                    }
                    if (answer != DialogResult.Yes) {
                        SetEnabled(cancelButton9, true);
                        return;
                    }
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2085986582u)), true);
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(45958839u)));
                }
            } else {
                // Any unrecognised folder state is cleared completely before downloading.
                DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(1574087240u)), true);
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(3916240235u)));
            }
            // When DownloadFile accepts the URL, the new client is stored in webClient so that
            // HasWebClient blocks re-entry. Handlers and the stopwatch are set up before the
            // asynchronous download starts, and the method returns at once with results arriving
            // through the handlers.
            if (DownloadFile(downloadUrl)) {
                WebClient client = CreateWebClient();
                webClient = client;
                using (client) {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCancelButton9DownloadCompleted));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(UpdateProgressText));
                    StartStopwatch(downloadStopwatch);
                    StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.bn<string>(666379731u)));
                }
                return;
            }
            // The download could not start. Interactive mode shows an error dialog; unattended
            // mode logs it and moves on through retryButton3.
            if (!isBusy) {
                ShowMessageBoxExtended(JoinFourStrings(Module.bq<string>(1862668920u), GetNewLine(), GetNewLine(), Module.bq<string>(4278405228u)), Module.bq<string>(3767289064u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(975717417u));
                SetEnabled(cancelButton9, true);
            } else {
                SetEnabled(cancelButton9, true);
                logText = JoinThreeStrings(logText, Module.bq<string>(1177069992u), GetNewLine());
                PerformButtonClick(retryButton3);
            }
        } catch (Exception ex) {
            // The exception handler clears webClient and re-enables cancelButton9 in both modes.
            // Unattended mode logs and continues through retryButton3, while interactive mode
            // shows the message.
            webClient = null;
            if (isBusy) {
                SetEnabled(cancelButton9, true);
                logText = JoinThreeStrings(logText, Module.bm<string>(485621520u), GetNewLine());
                PerformButtonClick(retryButton3);
                SetEnabled(cancelButton9, true);
            } else {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetEnabled(cancelButton9, true);
            }
        }
    }
}
