public partial class DownloadForm : System.Windows.Forms.Form {
    private bool isBusy2;
    private bool isPaused;
    private long totalBytes;
    private System.Net.WebClient webClient;
    private static string installerPath;
    public static string installPath;
    private int retryCount49;
    private bool isInstallPending;
    private System.Windows.Forms.ProgressBar progressBar2;
    private System.Windows.Forms.GroupBox statusGroup;
    private System.Windows.Forms.Label percentLabel2;
    private System.Windows.Forms.Label sizeLabel;
    private System.Windows.Forms.Label speedLabel2;
    private System.Windows.Forms.Button downloadButton2;
    private System.Windows.Forms.Button cancelButton15;
    private System.Windows.Forms.Button DeleteButton;
    private System.Diagnostics.Stopwatch stopwatch;
    private string downloadUrl;
    private string fileName;
    private string logText;
    /// <summary>
    /// Handles the end of an asynchronous download (cancelled, failed or finished). It resets the
    /// progress display first, deals with a cancellation, then checks the local file's size against
    /// totalBytes. A match launches the file or continues the chain, a mismatch retries via
    /// DeleteButton, and a repeated mismatch gives up.
    /// </summary>
    private void OnDownloadCompleted39(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
        try {
            // The client has finished its work, so the field is cleared before any branch runs,
            // including the catch block's.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressBarValue(progressBar2, 0);
            SetControlEnabled(DeleteButton, true);
            // A cancellation is split by connectivity only to pick the message and icon. Both
            // branches remove the partial file and, in busy mode, reset the interface.
            if (IsAsyncCancelled(e) && !CanReachInternet()) {
                ShowMessage(Module.bt<string>(3871728321u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662u), fileName))) {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName));
                }
                if (isBusy2) {
                    ResetInterface();
                }
            } else if (IsAsyncCancelled(e) && CanReachInternet()) {
                ShowMessage(Module.bv<string>(3242045647u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2722099339u), fileName))) {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), fileName));
                }
                if (isBusy2) {
                    ResetInterface();
                }
            }
            SetControlText(sizeLabel, Module.bv<string>(1842166688u));
            SetControlText(speedLabel2, Module.bv<string>(2992627556u));
            SetControlText(percentLabel2, Module.bs<string>(718597002u));
            // The status text differs by mode so that busy runs show their own progress wording.
            if (isBusy2) {
                SetControlText(statusGroup, Module.bw<string>(2177861089u));
            } else {
                SetControlText(statusGroup, Module.bu<string>(386097379u));
            }
            // Cancelled downloads stop here after the display reset, so the size check below only
            // runs for transfers that ran to completion or failed.
            if (IsAsyncCancelled(e)) {
                return;
            }
            // The file counts as complete only when its length on disk equals totalBytes, the last
            // TotalBytesToReceive seen by the progress handler. For example, 5,242,880 bytes
            // reported and 5,242,880 bytes on disk passes. A reported -1, which WebClient gives
            // when the length is unknown, never matches.
            if (GetFileSize(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), fileName))) == totalBytes) {
                // Interactive mode launches the file at once; busy mode instead clicks
                // downloadButton2 so the next step of the run proceeds.
                if (!isBusy2) {
                    LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(3000835134u)), fileName);
                } else {
                    ClickButton(downloadButton2);
                }
            } else if (retryCount49 < 2) {
                retryCount49++;
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName))) {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName));
                }
                SetControlText(statusGroup, Module.bt<string>(4268069218u));
                // DeleteButton is enabled only around the programmatic click and left disabled
                // afterward while the retry runs.
                SetControlEnabled(DeleteButton, true);
                ClickButton(DeleteButton);
                SetControlEnabled(DeleteButton, false);
            } else {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName))) {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2722099339u), fileName));
                }
                // Retries are exhausted here. Busy mode appends a line to logText and moves on by
                // clicking downloadButton2, while interactive mode shows an error dialog.
                if (isBusy2) {
                    SetControlEnabled(DeleteButton, true);
                    SetControlText(statusGroup, Module.bu<string>(1755750586u));
                    logText = ConcatThreeStrings(logText, Module.bt<string>(2586106390u), GetNewLine());
                    ClickButton(downloadButton2);
                } else {
                    ShowMessage(Module.bt<string>(2059748384u), Module.bu<string>(1940329112u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
                // The counter is reset so the next download starts with a fresh two retries.
                retryCount49 = 0;
                SetProgressBarValue(progressBar2, 0);
                SetControlEnabled(DeleteButton, true);
                SetControlText(sizeLabel, Module.bw<string>(3136968198u));
                SetControlText(speedLabel2, Module.bv<string>(2992627556u));
                SetControlText(percentLabel2, Module.bt<string>(1729317903u));
                if (isBusy2) {
                    SetControlText(statusGroup, Module.bu<string>(1755750586u));
                } else {
                    SetControlText(statusGroup, Module.bt<string>(2123142972u));
                }
            }
        } catch (System.Exception ex) {
            // Any exception while handling completion is caught here. Interactive mode reports it
            // and restores the idle display, while busy mode logs it and continues the chain
            // instead of stopping on a dialog.
            webClient = null;
            if (!isBusy2) {
                ShowMessage(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                retryCount49 = 0;
                SetProgressBarValue(progressBar2, 0);
                SetControlEnabled(DeleteButton, true);
                SetControlText(sizeLabel, Module.bu<string>(2946147615u));
                SetControlText(speedLabel2, Module.bt<string>(2239868836u));
                SetControlText(percentLabel2, Module.bt<string>(1729317903u));
                SetControlText(statusGroup, Module.bu<string>(386097379u));
            } else {
                SetControlEnabled(DeleteButton, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(291886157u), GetNewLine());
                ClickButton(downloadButton2);
            }
        }
    }
    /// <summary>
    /// Picks the download routine by OS bitness: StartDownload4 on a 64-bit OS, StartDownload5
    /// otherwise. Exceptions from either are shown as a message box.
    /// </summary>
    private void OnStartClicked6(object sender, System.EventArgs e) {
        try {
            if (Is64BitOs()) {
                StartDownload4();
            } else {
                StartDownload5();
            }
        } catch (System.Exception ex) {
            ShowMessage(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }
    /// <summary>
    /// Starts a download after a series of guards: an active client, a pending busy-mode reset, a
    /// skip setting and a user confirmation. An existing local file is kept and launched when the
    /// remote copy is not larger, otherwise it is replaced. Finally the WebClient is created and
    /// the file is fetched asynchronously into the startup-path location.
    /// </summary>
    private void StartDownload4() {
        try {
            // Nothing is started while IsClientActive reports true; the user is warned and the
            // method returns.
            if (IsClientActive()) {
                ShowMessage(Module.bs<string>(2112275977u), Module.bs<string>(2987977595u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }
            ajd();
            // In busy mode a pending install consumes this call: the interface is reset and the
            // flag cleared, so the next call proceeds normally.
            if (isBusy2 && isInstallPending) {
                try {
                    ResetInterface();
                    isInstallPending = false;
                    return;
                } catch (System.Exception ex) {
                    ShowMessage(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
            LoadGlobalSetting(Module.bt<string>(3142357967u));
            // In busy mode, when installPath equals a fixed value after LoadGlobalSetting runs,
            // the download is skipped by clicking cancelButton15.
            if (isBusy2 && StringsEqual(installPath, Module.bv<string>(64863557u))) {
                ClickButton(cancelButton15);
                return;
            }
            // Interactive confirmation is asked only when the status text differs from a fixed
            // text. Any answer but OK returns before the button is disabled.
            if (StringsDiffer(GetControlText(statusGroup), Module.bv<string>(1761323579u)) && !isBusy2) {
                if (ShowMessage(ConcatFourStrings(Module.bu<string>(17679542u), GetNewLine(), GetNewLine(), Module.bt<string>(3857724971u)), Module.bs<string>(3010739235u), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1) != System.Windows.Forms.DialogResult.OK) {
                    return;
                }
            }
            // The button stays disabled while a download is set up. Every early return below
            // re-enables it first, and only the successful start leaves it disabled.
            SetControlEnabled(downloadButton2, false);
            LoadSettingsFromXml(Module.bt<string>(1104556934u));
            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), fileName))) {
                // When the remote file is not larger than the local one, the existing file is
                // reused. Busy mode cancels, and interactive mode launches it.
                if (!IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), fileName), downloadUrl)) {
                    SetControlEnabled(downloadButton2, true);
                    if (isBusy2) {
                        ClickButton(cancelButton15);
                        return;
                    }
                    LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bu<string>(3583203314u)), fileName);
                    return;
                }
                // Busy or paused runs delete the old file without asking. Otherwise Yes deletes
                // and re-downloads, No launches the existing file, and Cancel or closing the
                // dialog just returns.
                if (isBusy2 || isPaused) {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662u), fileName));
                } else {
                    System.Windows.Forms.DialogResult answer = ShowMessage(ConcatFourStrings(Module.bu<string>(3128952025u), GetNewLine(), GetNewLine(), Module.bu<string>(1303076289u)), Module.bt<string>(4051848773u), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    if (answer == System.Windows.Forms.DialogResult.No) {
                        SetControlEnabled(downloadButton2, true);
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(2852826665u)), fileName);
                        return;
                    }
                    if (answer != System.Windows.Forms.DialogResult.Yes) {
                        SetControlEnabled(downloadButton2, true);
                        return;
                    }
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1024483665u), fileName));
                }
            }
            // When TryDownloadFile fails, interactive mode shows a dialog with extra options,
            // while busy mode logs the failure and clicks cancelButton15.
            if (!TryDownloadFile(downloadUrl)) {
                if (!isBusy2) {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(3332844317u), GetNewLine(), GetNewLine(), Module.bv<string>(1075625832u)), Module.bs<string>(3446774688u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, default(System.Windows.Forms.MessageBoxOptions), Module.bu<string>(2210790371u));
                    SetControlEnabled(downloadButton2, true);
                    return;
                }
                SetControlEnabled(downloadButton2, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(840695051u), GetNewLine());
                ClickButton(cancelButton15);
                return;
            }
            // The installerPath directory is created when it is missing, before any transfer
            // starts.
            if (!DirectoryExists(installerPath)) {
                CreateDirectoryPath(installerPath);
            }
            using (webClient = CreateWebClient()) {
                // Both handlers are attached before the asynchronous start so no progress or
                // completion event is missed. The stopwatch starts just before the request so the
                // speed figures measure from it.
                AddDownloadFileCompletedHandler(webClient, new System.ComponentModel.AsyncCompletedEventHandler(OnDownloadCompleted40));
                AddDownloadProgressChangedHandler(webClient, new System.Net.DownloadProgressChangedEventHandler(OnDownloadProgressChanged44));
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), fileName));
            }
        } catch (System.Exception ex) {
            // On any setup exception the client reference is dropped and the button re-enabled in
            // both modes. Busy mode logs and cancels, and interactive mode shows the exception
            // message.
            webClient = null;
            if (isBusy2) {
                SetControlEnabled(downloadButton2, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(840695051u), GetNewLine());
                ClickButton(cancelButton15);
            } else {
                ShowMessage(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(downloadButton2, true);
        }
    }
    /// <summary>
    /// Updates the display for each progress event. Speed is bytes received / 1024 / elapsed
    /// seconds, so 2,097,152 bytes after 4 s gives 2048 / 4 = 512. Because the division is in
    /// double, a zero elapsed time yields infinity or NaN rather than an exception.
    /// </summary>
    private void OnDownloadProgressChanged44(object sender, System.Net.DownloadProgressChangedEventArgs e) {
        speedLabel2.Text = string.Format(Module.bu<string>(2306430742u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2399409939u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bv<string>(43978638u);
        // Sizes are shown in megabytes by dividing by 1024 twice; for example, 5,242,880 bytes
        // becomes 5.
        sizeLabel.Text = string.Format(Module.bs<string>(3143678363u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bs<string>(1831264018u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bw<string>(975062149u)));
        // The total is stored on every event so the completion handler can compare it with the
        // file length on disk.
        totalBytes = e.TotalBytesToReceive;
    }
}
