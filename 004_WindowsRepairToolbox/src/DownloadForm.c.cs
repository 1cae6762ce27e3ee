public partial class DownloadForm : System.Windows.Forms.Form {
    /// <summary>
    /// Handles the end of an asynchronous download. It first stops tracking the finished transfer.
    /// If the download was cancelled, it resets the progress display, with different messages for
    /// online and offline. If it was not cancelled, it checks the saved file against the size
    /// reported during the download. On a mismatch it retries through cancelButton10, up to twice.
    /// On a match it extracts the archive on a background worker.
    /// </summary>
    private void OnDownloadCompleted3(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
        try {
            // The stopwatch is reset so a later download's speed, which OnDownloadProgressChanged3
            // computes from elapsed time, starts from zero again.
            this.ResetStopwatch(this.stopwatch);
            // The finished client is released so the form no longer holds a download in progress.
            this.webClient = null;
            // Both cancelled branches do the same cleanup and differ only in the message box icon
            // and some label texts, chosen by whether the internet is reachable.
            if (this.IsCancelled(e) && !this.IsInternetAvailable()) {
                this.ShowMessageBox(Module.ca<string>(2018262226u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                // A partial file left under the startup folder by the cancelled transfer is
                // removed before the labels are reset.
                if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(24213134u)))) {
                    this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(595006546u)));
                }
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.sizeLabel, Module.bz<string>(3368758243u));
                this.SetControlText(this.speedLabel2, Module.bz<string>(2578376930u));
                this.SetControlText(this.percentLabel2, Module.bx<string>(3999527620u));
                this.SetControlText(this.messageLabel, "");
                // When isBusy is set, the form runs without dialogs. Errors go into logText, and
                // the flow moves on by clicking buttons in code instead of asking the user.
                if (this.isBusy) {
                    this.ResetStatusLabels();
                }
                // Re-enabled so the user can start over after the cancellation.
                this.SetControlEnabled(this.cancelButton10, true);
            } else if (this.IsCancelled(e) && this.IsInternetAvailable()) {
                this.ShowMessageBox(Module.cb<string>(1057995475u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(595006546u)))) {
                    this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(595006546u)));
                }
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.sizeLabel, Module.bz<string>(3368758243u));
                this.SetControlText(this.speedLabel2, Module.cb<string>(2527160718u));
                this.SetControlText(this.percentLabel2, Module.ca<string>(561648115u));
                this.SetControlText(this.messageLabel, "");
                if (this.isBusy) {
                    this.ResetStatusLabels();
                }
                this.SetControlEnabled(this.cancelButton10, true);
            }
            // Cancelled downloads also reach this point, so this check keeps them away from the
            // size comparison and extraction.
            if (!this.IsCancelled(e)) {
                // The file's length is compared with totalBytes, which OnDownloadProgressChanged3
                // stores from TotalBytesToReceive on every progress event. For example, a
                // server-reported size of 5,242,880 bytes and a saved file of 5,000,000 bytes
                // counts as an incomplete download.
                if (this.GetFileSize(this.CreateFileInfo(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(2758983534u)))) != this.totalBytes) {
                    // Counter04 passes at 0 and 1, so at most two retries are made. On the third
                    // mismatch the else branch gives up and sets the counter back to 0.
                    if (this.Counter04 < 2) {
                        this.Counter04++;
                        // A folder under the startup path is removed recursively, so the retry
                        // begins without leftovers from the bad attempt.
                        if (this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(4212930777u)))) {
                            this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4134992953u)), true);
                        }
                        this.SetControlText(this.messageLabel, Module.cb<string>(3198113708u));
                        // The button is enabled only around the click made in code, then disabled
                        // again.
                        this.SetControlEnabled(this.cancelButton10, true);
                        this.ClickButton(this.cancelButton10);
                        this.SetControlEnabled(this.cancelButton10, false);
                    } else {
                        // Once the retries are used up, an interactive run shows an error. A busy
                        // run logs a line and clicks cancelButton4 so the wider sequence goes on.
                        if (!this.isBusy) {
                            this.ShowMessageBox(Module.cb<string>(3305385530u), Module.cb<string>(4173034325u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        } else {
                            this.SetControlEnabled(this.cancelButton10, true);
                            this.SetControlText(this.messageLabel, "");
                            this.logText = this.JoinThreeStrings(this.logText, Module.cc<string>(2032368007u), this.GetNewLine());
                            this.ClickButton(this.cancelButton4);
                        }
                        // The counter is cleared so the next download gets a fresh pair of
                        // retries.
                        this.Counter04 = 0;
                        this.SetProgressValue(this.progressBar2, 0);
                        this.SetControlText(this.sizeLabel, Module.ca<string>(3478696107u));
                        this.SetControlText(this.speedLabel2, Module.cc<string>(3934155602u));
                        this.SetControlText(this.percentLabel2, Module.bz<string>(2692730507u));
                        this.SetControlText(this.messageLabel, "");
                        this.SetControlEnabled(this.cancelButton10, true);
                    }
                } else {
                    // The size matched, so the download is treated as complete.
                    if (!this.isBusy) {
                        this.SetControlText(this.statusLabel, Module.cc<string>(2975914628u));
                    }
                    // Extraction runs in ExtractArchiveToFolder on a worker thread, which keeps
                    // the form responsive. HandleWorkCompleted is called when it ends.
                    System.ComponentModel.BackgroundWorker worker = this.CreateWorker();
                    this.AddDoWorkHandler(worker, new System.ComponentModel.DoWorkEventHandler(this.ExtractArchiveToFolder));
                    this.AddCompletedHandler(worker, new System.ComponentModel.RunWorkerCompletedEventHandler(this.HandleWorkCompleted));
                    this.StartWorker(worker);
                }
            }
        } catch (System.Exception ex) {
            this.webClient = null;
            if (!this.isBusy) {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            } else {
                this.SetControlEnabled(this.cancelButton10, true);
                this.logText = this.JoinThreeStrings(this.logText, Module.cb<string>(3392669911u), this.GetNewLine());
                this.ClickButton(this.cancelButton4);
            }
            this.SetControlEnabled(this.cancelButton10, true);
        }
    }
    /// <summary>
    /// Checks whether the installed copy under the startup path is current and either starts it or
    /// downloads a fresh copy. The version check scrapes sourceUrl with a regex and passes the
    /// result to NeedsUpdate. A fresh copy is downloaded by fetching sourceUrl again, extracting a
    /// link with a second regex and starting an asynchronous download to a file under the startup
    /// path. That download reports to OnDownloadProgressChanged3 and OnDownloadCompleted4.
    /// </summary>
    private void OnDownloadButtonClick(object sender, System.EventArgs e) {
        try {
            string page = string.Empty;
            // A click while a client is still held is refused before anything is disabled or
            // changed.
            if (this.HasWebClient()) {
                this.ShowMessageBox(Module.bx<string>(2856774184u), Module.bx<string>(691040174u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }
            // cancelButton4 stays disabled while this runs. It is re-enabled on each early return
            // and in the catch, but not here on the path that starts the asynchronous download.
            this.SetControlEnabled(this.cancelButton4, false);
            this.LoadConfig(Module.bx<string>(1833793610u));
            if (this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(1830985862u)))) {
                if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.ca<string>(2350230419u), this.targetPath))) {
                    // needsUpdate stays false when offline or when the version regex finds no
                    // match, so the installed copy is then treated as current.
                    bool needsUpdate = false;
                    if (this.IsInternetAvailable()) {
                        // The local alias lets the finally block dispose the same client even
                        // after webClient is cleared.
                        System.Net.WebClient client = this.webClient = this.CreateWebClient();
                        try {
                            page = this.DownloadText(this.webClient, this.sourceUrl);
                            System.Text.RegularExpressions.Match versionMatch = this.MatchText(this.CreateRegex(Module.ca<string>(3240701801u)), page);
                            if (this.IsSuccess(versionMatch)) {
                                // The matched text is used as the online version and compared with
                                // the installed file by NeedsUpdate.
                                string onlineVersion = this.ObjectToText(versionMatch);
                                needsUpdate = this.NeedsUpdate(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(3328383339u), this.targetPath), onlineVersion);
                            }
                        } finally {
                            if (client != null) {
                                this.DisposeResource(client);
                            }
                        }
                        this.webClient = null;
                    } else {
                        needsUpdate = false;
                    }
                    // No update is needed. An interactive run starts the installed program with
                    // targetPath as its argument, and a busy run moves on by clicking
                    // downloadButton2.
                    if (!needsUpdate) {
                        if (!this.isBusy) {
                            this.SetControlEnabled(this.cancelButton4, true);
                            this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(614178669u)), this.targetPath);
                        } else {
                            this.SetControlEnabled(this.cancelButton4, true);
                            this.ClickButton(this.downloadButton2);
                        }
                        return;
                    }
                    if (!this.isBusy) {
                        // Yes downloads again, No starts the existing copy, and Cancel (or closing
                        // the dialog) aborts.
                        System.Windows.Forms.DialogResult answer = this.ShowMessageBox(this.JoinFourStrings(Module.cb<string>(209356714u), this.GetNewLine(), this.GetNewLine(), Module.bz<string>(3587371671u)), Module.cb<string>(3571456281u), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        if (answer == System.Windows.Forms.DialogResult.No) {
                            // On No, the configuration and launch folder are chosen by whether the
                            // operating system is 64-bit.
                            if (!this.Is64BitOs()) {
                                this.LoadConfig(Module.bx<string>(1833793610u));
                                this.SetControlEnabled(this.cancelButton4, true);
                                this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(1830985862u)), this.targetPath);
                            } else {
                                this.LoadConfig(Module.ca<string>(1377244460u));
                                this.SetControlEnabled(this.cancelButton4, true);
                                this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(42572243u)), this.targetPath);
                            }
                            return;
                        }
                        if (answer != System.Windows.Forms.DialogResult.Yes) {
                            this.SetControlEnabled(this.cancelButton4, true);
                            return;
                        }
                        // On Yes, the folder is deleted and recreated empty before the new
                        // download.
                        this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3085585275u)), true);
                        this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3085585275u)));
                    } else {
                        this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(42572243u)), true);
                        this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(1620968421u)));
                    }
                } else {
                    // The folder exists but the target file is missing, so the folder is rebuilt
                    // from scratch.
                    this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(1830985862u)), true);
                    this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(42572243u)));
                }
            } else {
                this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(42572243u)));
            }
            // DownloadFile on sourceUrl must succeed before the download link is scraped. On
            // failure a busy run logs and moves on, and an interactive run shows a message with
            // options.
            if (!this.DownloadFile(this.sourceUrl)) {
                if (this.isBusy) {
                    this.SetControlEnabled(this.cancelButton4, true);
                    this.logText = this.JoinThreeStrings(this.logText, Module.cb<string>(3008814116u), this.GetNewLine());
                    this.ClickButton(this.downloadButton2);
                } else {
                    this.ShowMessageWithOptions(this.JoinFourStrings(Module.bz<string>(3937329490u), this.GetNewLine(), this.GetNewLine(), Module.ca<string>(2263896072u)), Module.ca<string>(2822009739u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, 0, Module.bz<string>(1394466256u));
                    this.SetControlEnabled(this.cancelButton4, true);
                }
                return;
            }
            // The page at sourceUrl is fetched a second time, this time to find the download link
            // instead of the version.
            page = string.Empty;
            System.Net.WebClient downloadClient = this.webClient = this.CreateWebClient();
            try {
                page = this.DownloadText(this.webClient, this.sourceUrl);
                System.Text.RegularExpressions.Match linkMatch = this.MatchText(this.CreateRegex(Module.bx<string>(1845024602u)), page);
                if (this.IsSuccess(linkMatch)) {
                    string downloadUrl = this.ObjectToText(linkMatch);
                    // The handlers are attached before the transfer begins, so no progress or
                    // completion event is missed.
                    this.AddDownloadCompletedHandler(this.webClient, new System.ComponentModel.AsyncCompletedEventHandler(this.OnDownloadCompleted4));
                    this.AddDownloadProgressHandler(this.webClient, new System.Net.DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged3));
                    // The stopwatch starts just before the asynchronous download, which makes
                    // elapsed time in the progress handler match the transfer.
                    this.StartStopwatch(this.stopwatch);
                    this.DownloadFileAsyncTo(this.webClient, this.CreateUri(downloadUrl), this.JoinPaths(this.GetStartupPath(), Module.bx<string>(1805716130u)));
                }
            } finally {
                if (downloadClient != null) {
                    this.DisposeResource(downloadClient);
                }
            }
        } catch (System.Exception ex) {
            // When busy, the failure is logged and downloadButton2 is clicked to continue.
            // Otherwise the exception text is shown.
            this.webClient = null;
            if (this.isBusy) {
                this.SetControlEnabled(this.cancelButton4, true);
                this.logText = this.JoinThreeStrings(this.logText, Module.cb<string>(3008814116u), this.GetNewLine());
                this.ClickButton(this.downloadButton2);
            } else {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            this.SetControlEnabled(this.cancelButton4, true);
        }
    }
    /// <summary>
    /// Updates the speed, percentage and size labels and the progress bar on each progress event,
    /// and records the expected total size.
    /// </summary>
    private void OnDownloadProgressChanged3(object sender, System.Net.DownloadProgressChangedEventArgs e) {
        // Speed is bytes received ÷ 1024 ÷ elapsed seconds, giving KB/s. For example, 2,097,152
        // bytes after 4 s shows 512. Because this is double division, a zero elapsed time yields
        // Infinity rather than an exception.
        speedLabel2.Text = string.Format(Module.bx<string>(1873102082u), (this.GetBytesReceived(e) / 1024d / this.GetElapsed(stopwatch).TotalSeconds).ToString(Module.cb<string>(4069980111u)));
        // ProgressPercentage is assigned to the bar directly, so the bar's range must accept the
        // values reported.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ca<string>(1772238858u);
        // Sizes are shown in MB by dividing by 1024 twice, so 5,242,880 bytes shows as 5. When the
        // server gives no length, TotalBytesToReceive is -1, which shows as a small negative
        // number.
        sizeLabel.Text = string.Format(Module.bx<string>(2947545843u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ca<string>(2747524224u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.cc<string>(4146828848u)));
        // Kept for the size check in OnDownloadCompleted3, which treats any difference from the
        // saved file's length as a failed download.
        totalBytes = e.TotalBytesToReceive;
    }
}
