/*
 * Handles two download flows for the form. The first is the completion of the startButton2
 * download. That handler checks the saved file's length against totalBytes and retries up to twice
 * by re-clicking startButton2. Once the file is whole it hands extraction to a BackgroundWorker
 * that finishes in OnRestoreCompleted. The second is the retry button, which decides whether to
 * reuse, replace or download a file under the startup path, then starts a WebClient download
 * reported through the two OnRetryButton handlers. The flows share webClient (non-null while a
 * download runs), totalBytes, downloadStopwatch, logText and isBusy; when isBusy is set, failures
 * pass control on to retryButton or startButton10 instead of stopping.
 */
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

public partial class AppConfig : System.Windows.Forms.Form {

    private void OnWorkerCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
        try {
            // The stopwatch is reset and webClient cleared first, so every branch below starts
            // from an idle state and a later HasWebClient check reflects only a download started
            // from within this handler.
            ResetStopwatch(downloadStopwatch);
            webClient = null;

            // A cancelled download removes the partial file, and the directory too if the internet
            // is reachable. It then shows a message and puts the progress controls back to their
            // idle text, with no retry.
            if (IsCancelled(e)) {
                // download was cancelled
                if (FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(1894955208u)))) {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(3092664197u)));
                }

                if (IsInternetAvailable()) {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(3920598912u)), true);
                    ShowMessageBoxWithDefault(Module.bm<string>(3169735407u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                } else {
                    ShowMessageBoxWithDefault(Module.bo<string>(2327551103u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                startButton2Retries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bp<string>(1182964755u));
                SetControlText(speedLabel2, Module.bp<string>(2562673335u));
                SetControlText(percentLabel2, Module.bm<string>(521238993u));
                SetControlText(messageLabel, "");
                SetEnabled(startButton2, true);
                return;
            }

            // check the downloaded size
            if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bp<string>(1894955208u)))) != totalBytes) {
                // The retry count allows two extra attempts: a first failure moves the count from
                // 0 to 1 and a second from 1 to 2. A third failure finds 2, which is not below 2,
                // so it falls through to the give-up path.
                if (startButton2Retries < 2) {
                    // try once more
                    startButton2Retries++;
                    if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(1560522937u)))) {
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(4277163720u)), true);
                    }

                    SetControlText(messageLabel, Module.bq<string>(83271815u));
                    // The button is enabled before PerformButtonClick because a disabled WinForms
                    // button does not raise Click.
                    SetEnabled(startButton2, true);
                    PerformButtonClick(startButton2);
                    // If the click started a new download, webClient is set again and the button
                    // is disabled to block a second start. Otherwise it stays enabled for the
                    // user.
                    if (HasWebClient()) {
                        SetEnabled(startButton2, false);
                    }
                    return;
                }

                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(1560522937u)))) {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(3920598912u)), true);
                }

                // After the retries are used up, isBusy mode skips the error box and continues the
                // sequence by clicking retryButton.
                if (isBusy) {
                    startButton2Retries = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(messageLabel, "");
                    SetEnabled(startButton2, true);
                    PerformButtonClick(retryButton);
                    return;
                }

                // Outside isBusy mode a failed size check ends with an error box and the idle
                // progress-label text.
                ShowMessageBoxWithDefault(Module.bm<string>(2750061764u), Module.bn<string>(1681154561u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                startButton2Retries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bq<string>(536491620u));
                SetControlText(speedLabel2, Module.bp<string>(2562673335u));
                SetControlText(percentLabel2, Module.bp<string>(3675375548u));
                SetControlText(messageLabel, "");
                SetEnabled(startButton2, true);
                return;
            }

            // download is complete
            startButton2Retries = 0;
            // After a complete download, isBusy mode keeps the progress controls and only updates
            // the percent label. Otherwise ResetInterface restores the form.
            if (isBusy) {
                SetControlText(percentLabel2, Module.bo<string>(2442420873u));
                SetControlText(messageLabel, "");
            } else {
                ResetInterface();
                SetControlText(messageLabel, "");
            }

            logText = JoinThreeStrings(logText, Module.bn<string>(1336772161u), GetNewLine());
            SetControlText(statusLabel5, Module.bq<string>(1144177410u));
            if (FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(748116870u)))) {
                DeleteFile(JoinStrings(GetStartupPath(), Module.bn<string>(748116870u)));
            }

            // extract in the background
            BackgroundWorker worker = CreateBackgroundWorker();
            // The DoWork delegate is created once and stored in HandlerCache, so later completions
            // reuse the same handler instead of allocating a new one.
            AddDoWorkHandler(worker, HandlerCache.CachedUnzipStartButton2Archive ?? (HandlerCache.CachedUnzipStartButton2Archive = new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveWithFilter)));
            // OnRestoreCompleted runs after extraction finishes, so work that needs the extracted
            // files belongs there rather than after StartWorkerAsync.
            AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnRestoreCompleted));
            StartWorkerAsync(worker);
        } catch (System.Exception ex) {
            // Any exception clears webClient, logs a line, shows the exception text and resets the
            // progress controls. In isBusy mode it also continues through retryButton.
            webClient = null;
            logText = JoinThreeStrings(logText, Module.bm<string>(3300281360u), GetNewLine());
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            startButton2Retries = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
            SetControlText(speedLabel2, Module.bo<string>(1745737952u));
            SetControlText(percentLabel2, Module.bq<string>(1390021869u));
            SetControlText(messageLabel, "");
            SetEnabled(startButton2, true);
            if (isBusy) {
                SetEnabled(startButton2, true);
                PerformButtonClick(retryButton);
            }
        }
    }

    private void OnRetryButtonClick(object sender, System.EventArgs e) {
        DateTime waitStart;
        DateTime now;
        TimeSpan elapsed;
        try {
            // a download is already running
            if (HasWebClient()) {
                ShowMessageBoxWithDefault(Module.bq<string>(3431607647u), Module.bo<string>(4137129901u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            LoadSetting(Module.bm<string>(826478528u));

            // When isBusy is set and the loaded setting matches the compared value, this step is
            // skipped. The tab switches to progress, the code pauses, and startButton10 carries
            // the sequence on.
            if (isBusy && StringEquals(settingValue, Module.bq<string>(1411761389u))) {
                // isBusy is cleared during the pause, so handlers run by the pumped events see it
                // as false. It is set again before startButton10 is clicked.
                isBusy = false;
                SetSelectedTab(mainTabs, progressTab);

                // wait 1 second
                waitStart = DateTime.Now;
                // The pause pumps window messages and sleeps 1 ms per pass, so the form stays
                // responsive for about one second without blocking the UI thread.
                while (true) {
                    now = DateTime.Now;
                    elapsed = now.Subtract(waitStart);
                    if (elapsed.Seconds >= 1) {
                        break;
                    }

                    ProcessEvents();
                    SleepThread(1);
                }

                isBusy = true;
                statusGroup.Text = Module.bp<string>(1850278463u);
                statusGroup.Refresh();
                startButton10.PerformClick();
                return;
            }

            retryButton.Enabled = false; // re-using UI close button
            ReadConfig(Module.bp<string>(3919841333u));

            // Three cases lead to a fresh download: the directory is missing, the file is missing
            // (the directory is deleted and recreated), or the file is reported outdated. If the
            // file is present and current, the download is skipped.
            if (!Directory.Exists(Application.StartupPath + Module.bm<string>(804710378u))) {
                Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(1004582617u));
            } else if (!File.Exists(Application.StartupPath + Module.bq<string>(4268974907u) + fileName)) {
                // re-create bin dir
                Directory.Delete(Application.StartupPath + Module.bq<string>(1653752058u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(1004582617u));
            } else if (IsFileOutdated(Application.StartupPath + Module.bo<string>(2934528303u) + fileName, downloadUrl)) {
                if (isBusy) {
                    Directory.Delete(Application.StartupPath + Module.bo<string>(729609770u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bm<string>(804710378u));
                } else {
                    // Answering No runs the file already on disk. Cancel, or any answer other than
                    // Yes, re-enables the button and does nothing. Yes clears the directory and
                    // downloads again.
                    DialogResult answer = MessageBox.Show(Module.bp<string>(1382428953u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(3718998190u), Module.bq<string>(3315610775u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No) {
                        // use the file that is already downloaded
                        retryButton.Enabled = true;
                        LaunchProcess(Application.StartupPath + Module.bp<string>(1004582617u), fileName);
                        return;
                    }

                    if (answer != DialogResult.Yes) {
                        retryButton.Enabled = true;
                        return;
                    }

                    Directory.Delete(Application.StartupPath + Module.bm<string>(804710378u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(1653752058u));
                }
            } else {
                // A present and current file is not downloaded. In isBusy mode the sequence moves
                // on to startButton10 after the pause; otherwise the existing file is launched.
                if (isBusy) {
                    retryButton.Enabled = true;
                    isBusy = false;
                    mainTabs.SelectedTab = progressTab;

                    // wait 1 second
                    waitStart = DateTime.Now;
                    while (true) {
                        now = DateTime.Now;
                        elapsed = now.Subtract(waitStart);
                        if (elapsed.Seconds >= 1) {
                            break;
                        }

                        Application.DoEvents();
                    }

                    isBusy = true;
                    statusGroup.Text = Module.bp<string>(1850278463u);
                    statusGroup.Refresh();
                    startButton10.PerformClick();
                    return;
                }

                retryButton.Enabled = true;
                LaunchProcess(Application.StartupPath + Module.bo<string>(729609770u), fileName);
                return;
            }

            // A false result from DownloadFile stops here before any WebClient is created. In
            // isBusy mode it logs a line and moves on to startButton10; otherwise it shows an
            // error box and re-enables the button.
            if (!DownloadFile(downloadUrl)) {
                if (isBusy) {
                    retryButton.Enabled = true;
                    isBusy = false;
                    mainTabs.SelectedTab = progressTab;

                    // wait 1 second
                    waitStart = DateTime.Now;
                    while (true) {
                        now = DateTime.Now;
                        elapsed = now.Subtract(waitStart);
                        if (elapsed.Seconds >= 1) {
                            break;
                        }

                        Application.DoEvents();
                        Thread.Sleep(1);
                    }

                    isBusy = true;
                    statusGroup.Text = Module.bn<string>(485471609u);
                    statusGroup.Refresh();
                    logText = logText + Module.bq<string>(1380591548u) + Environment.NewLine;
                    startButton10.PerformClick();
                    return;
                }

                MessageBox.Show(Module.bq<string>(1862668920u) + Environment.NewLine + Environment.NewLine + Module.bq<string>(4278405228u), Module.bq<string>(3767289064u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(1805601718u));
                retryButton.Enabled = true;
                return;
            }

            using (WebClient client = new WebClient()) {
                // Storing the client in webClient is what makes the HasWebClient guard at the top
                // of this method refuse a second click while this download runs.
                webClient = client;
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnRetryButtonDownloadCompleted);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnRetryButtonDownloadProgress);
                // The stopwatch is started right before the transfer because the progress handler
                // divides bytes received by its elapsed time to get the speed.
                downloadStopwatch.Start();
                webClient.DownloadFileAsync(new System.Uri(downloadUrl), Application.StartupPath + Module.bm<string>(713878407u) + fileName); // Destination path
            }
        } catch (Exception ex) {
            // UI
            webClient = null;
            // The catch path first updates the status group. In isBusy mode it still pauses and
            // clicks startButton10 before showing the exception message, so the sequence continues
            // even after an error.
            statusGroup.Text = Module.bn<string>(485471609u);
            statusGroup.Refresh();
            if (isBusy) {
                isBusy = false;
                mainTabs.SelectedTab = progressTab;

                // wait 1 second
                DateTime errorStart = DateTime.Now;
                while (true) {
                    Application.DoEvents();
                    DateTime errorNow = DateTime.Now;
                    TimeSpan errorElapsed = errorNow.Subtract(errorStart);
                    if (errorElapsed.Seconds >= 1) {
                        break;
                    }

                    Thread.Sleep(1);
                }

                isBusy = true;
                startButton10.PerformClick();
            }

            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            retryButton.Enabled = true;
            logText = logText + Module.bo<string>(844479540u) + Environment.NewLine;
            retryButton.Enabled = true;
        }
    }

    private void OnRetryButtonDownloadProgress(object sender, System.Net.DownloadProgressChangedEventArgs e) {
        // Speed is bytes received divided by 1024 and by the elapsed seconds, giving KB/s. For
        // example, 2,048,000 bytes after 4 seconds is 2000 / 4 = 500 KB/s.
        speedLabel2.Text = string.Format(Module.bo<string>(2715426537u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bo<string>(3006266058u)));
        // Both sizes are shown in MB by dividing by 1024 twice; 5,242,880 bytes becomes 5.
        bytesLabel2.Text = string.Format(Module.bn<string>(1183852543u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bp<string>(3987058660u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bm<string>(2349373817u)));
        // The expected total is saved on every progress event, so the size check that compares the
        // saved file with totalBytes has the value from the last report.
        totalBytes = e.TotalBytesToReceive;
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bo<string>(2824217579u);
    }
}
