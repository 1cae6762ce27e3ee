/*
 * Downloads a file into a folder under the application's startup path and handles the result when
 * the transfer ends. OnUpdateClick decides whether an existing local copy is launched as-is,
 * replaced silently, or replaced only after the user agrees. It then starts an asynchronous
 * WebClient download. The progress handler fills the speed, percent and size labels and stores the
 * expected total in totalBytes. OnDownloadCompleted35 checks the saved file's length against that
 * total, retries through ExportButton2 while a counter allows, and on success launches the file or
 * clicks cancelButton10. The isBusy2 flag moves most failures from message boxes to appended
 * logText entries plus a programmatic button click.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for the async download. Teardown runs first on every outcome. A cancelled
    /// transfer then gets a message, loses its partial file and returns early. A finished one is
    /// checked by length against totalBytes, the value the progress handler last stored.
    /// </summary>
    private void OnDownloadCompleted35(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The field is cleared before anything else can throw; the catch block clears it as
            // well, so both paths leave no reference to the finished client.
            this.webClient = null;
            this.ResetStopwatch(this.stopwatch);
            this.SetProgressBarValue(this.progressBar2, 0);
            this.SetControlEnabled(this.ExportButton2, true);
            // Cancellation is split by whether the internet can be reached, which only picks the
            // message and icon (Hand versus Asterisk). Both branches delete the partial file if it
            // exists and call ResetInterface when isBusy2 is set.
            if (this.IsAsyncCancelled(e) && !this.CanReachInternet())
            {
                this.ShowMessage(Module.bw<string>(1226010531u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bt<string>(2345107178u), this.fileName)))
                {
                    this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bw<string>(4204197964u), this.fileName));
                }
                if (this.isBusy2)
                {
                    this.ResetInterface();
                }
            }
            else if (this.IsAsyncCancelled(e) && this.CanReachInternet())
            {
                this.ShowMessage(Module.bt<string>(888336489u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(2722099339u), this.fileName)))
                {
                    this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bu<string>(1024483665u), this.fileName));
                }
                if (this.isBusy2)
                {
                    this.ResetInterface();
                }
            }
            // These label resets run for cancelled and completed downloads alike. The cancelled
            // case returns only after them and never reaches the size check.
            this.SetControlText(this.sizeLabel, Module.bs<string>(360872741u));
            this.SetControlText(this.speedLabel2, Module.bv<string>(2992627556u));
            this.SetControlText(this.percentLabel2, Module.bs<string>(718597002u));
            if (this.isBusy2)
            {
                this.SetControlText(this.statusGroup, Module.bu<string>(1755750586u));
            }
            else
            {
                this.SetControlText(this.statusGroup, Module.bt<string>(2123142972u));
            }
            if (this.IsAsyncCancelled(e))
            {
                return;
            }
            // A saved length that differs from totalBytes counts as a failed download. The path is
            // rebuilt from the startup path, a fixed segment and fileName, the same way
            // OnUpdateClick builds its target.
            if (this.GetFileSize(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.bw<string>(4204197964u), this.fileName))) != this.totalBytes)
            {
                // At counts 0 and 1 the else branch bumps retryCount45 and clicks ExportButton2
                // again, so a third mismatch, at count 2, lands here. This branch gives up and
                // sets the counter back to 0, so the next run starts with a fresh allowance.
                if (this.retryCount45 >= 2)
                {
                    if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(1854055662u), this.fileName)))
                    {
                        this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bw<string>(4204197964u), this.fileName));
                    }
                    // In busy mode the failure goes into logText and cancelButton10 is clicked
                    // instead of a dialog being shown.
                    if (this.isBusy2)
                    {
                        this.SetControlEnabled(this.ExportButton2, true);
                        this.SetControlText(this.statusGroup, Module.bv<string>(3712300133u));
                        this.logText = this.ConcatThreeStrings(this.logText, Module.bw<string>(419782268u), this.GetNewLine());
                        this.ClickButton(this.cancelButton10);
                    }
                    else
                    {
                        this.ShowMessage(Module.bu<string>(2398818567u), Module.bv<string>(1558773767u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    // This reset of the counter, bar and labels runs in both modes, so the form is
                    // left ready for a new attempt.
                    this.retryCount45 = 0;
                    this.SetProgressBarValue(this.progressBar2, 0);
                    this.SetControlEnabled(this.ExportButton2, true);
                    this.SetControlText(this.sizeLabel, Module.bs<string>(360872741u));
                    this.SetControlText(this.speedLabel2, Module.bu<string>(478830171u));
                    this.SetControlText(this.percentLabel2, Module.bu<string>(4042727670u));
                    if (!this.isBusy2)
                    {
                        this.SetControlText(this.statusGroup, Module.bu<string>(386097379u));
                    }
                    else
                    {
                        this.SetControlText(this.statusGroup, Module.bs<string>(459547238u));
                    }
                }
                else
                {
                    // The mismatched file is deleted before the retry, so the next download does
                    // not find it at the target path.
                    this.retryCount45++;
                    if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(1854055662u), this.fileName)))
                    {
                        this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(1854055662u), this.fileName));
                    }
                    this.SetControlText(this.statusGroup, Module.bv<string>(1299060563u));
                    this.SetControlEnabled(this.ExportButton2, true);
                    // ExportButton2 is enabled only around this programmatic click and is left
                    // disabled afterward.
                    this.ClickButton(this.ExportButton2);
                    this.SetControlEnabled(this.ExportButton2, false);
                }
            }
            else if (!this.isBusy2)
            {
                // Sizes match. Outside busy mode the downloaded file is run from the startup path;
                // in busy mode cancelButton10 is clicked instead.
                this.LaunchExecutable(this.ConcatStrings(this.GetStartupPath(), Module.bs<string>(3000835134u)), this.fileName);
            }
            else
            {
                this.ClickButton(this.cancelButton10);
            }
        }
        catch (Exception ex)
        {
            // Any exception in the handler ends up here. Outside busy mode the error is shown and
            // the counter and UI are reset. In busy mode it is logged and cancelButton10 is
            // clicked, as on the give-up path.
            this.webClient = null;
            if (!this.isBusy2)
            {
                this.ShowMessage(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.retryCount45 = 0;
                this.SetProgressBarValue(this.progressBar2, 0);
                this.SetControlEnabled(this.ExportButton2, true);
                this.SetControlText(this.sizeLabel, Module.bv<string>(1842166688u));
                this.SetControlText(this.speedLabel2, Module.bv<string>(2992627556u));
                this.SetControlText(this.percentLabel2, Module.bt<string>(1729317903u));
                this.SetControlText(this.statusGroup, Module.bu<string>(386097379u));
            }
            else
            {
                this.SetControlEnabled(this.ExportButton2, true);
                this.logText = this.ConcatThreeStrings(this.logText, Module.bw<string>(419782268u), this.GetNewLine());
                this.ClickButton(this.cancelButton10);
            }
        }
    }

    /// <summary>
    /// Click handler that either reuses an existing local copy or starts a fresh async download.
    /// Every return after cancelButton10 is disabled enables it again first.
    /// </summary>
    private void OnUpdateClick(object sender, EventArgs e)
    {
        try
        {
            // When IsClientActive reports true, only a warning is shown and nothing else runs.
            if (this.IsClientActive())
            {
                this.ShowMessage(Module.bu<string>(2672088843u), Module.bt<string>(267432410u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.ajd();
            // With isBusy2 and isInstallPending both set, the handler only resets the interface
            // and clears the flag. If that throws, the error is shown and execution falls through
            // to the normal download path.
            if (this.isBusy2 && this.isInstallPending)
            {
                try
                {
                    this.ResetInterface();
                    this.isInstallPending = false;
                    return;
                }
                catch (Exception ex)
                {
                    this.ShowMessage(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            this.LoadGlobalSetting(Module.bt<string>(1039904432u));
            // In busy mode a matching installPath goes straight to clicking abs, with no download.
            if (this.isBusy2 && this.StringsEqual(installPath, Module.bw<string>(386617025u)))
            {
                this.ClickButton(this.abs);
                return;
            }
            this.SetControlEnabled(this.cancelButton10, false);
            bool downloadNow = false;
            // Both OS branches follow the same steps with different setting keys. If a local file
            // exists and IsRemoteSizeLarger returns false, the file is kept and launched, or abs
            // is clicked when busy. If the remote is larger, the file is deleted silently in busy
            // or paused mode; otherwise the user decides.
            if (!this.Is64BitOs())
            {
                this.LoadSettingsFromXml(Module.bw<string>(2079791553u));
                if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(2722099339u), this.fileName)))
                {
                    if (!this.IsRemoteSizeLarger(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(1854055662u), this.fileName), this.downloadUrl))
                    {
                        this.SetControlEnabled(this.cancelButton10, true);
                        if (this.isBusy2)
                        {
                            this.ClickButton(this.abs);
                        }
                        else
                        {
                            this.LaunchExecutable(this.ConcatStrings(this.GetStartupPath(), Module.bt<string>(623187467u)), this.fileName);
                        }
                        return;
                    }
                    if (this.isBusy2 || this.isPaused)
                    {
                        this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bt<string>(2345107178u), this.fileName));
                    }
                    else
                    {
                        // Yes deletes the old file and goes on to the download. No launches the
                        // existing file. Cancel, which closing the box also returns, re-enables
                        // cancelButton10 and stops.
                        DialogResult answer = this.ShowMessage(this.ConcatFourStrings(Module.bw<string>(2548537028u), this.GetNewLine(), this.GetNewLine(), Module.bu<string>(1303076289u)), Module.bt<string>(4051848773u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            this.SetControlEnabled(this.cancelButton10, true);
                            this.LaunchExecutable(this.ConcatStrings(this.GetStartupPath(), Module.bw<string>(2852826665u)), this.fileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            this.SetControlEnabled(this.cancelButton10, true);
                            return;
                        }
                        this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bt<string>(2345107178u), this.fileName));
                    }
                }
            }
            else
            {
                this.LoadSettingsFromXml(Module.bv<string>(3178189953u));
                if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bt<string>(2345107178u), this.fileName)))
                {
                    if (!this.IsRemoteSizeLarger(this.ConcatThreeStrings(this.GetStartupPath(), Module.bu<string>(1024483665u), this.fileName), this.downloadUrl))
                    {
                        this.SetControlEnabled(this.cancelButton10, true);
                        if (this.isBusy2)
                        {
                            this.ClickButton(this.abs);
                        }
                        else
                        {
                            this.LaunchExecutable(this.ConcatStrings(this.GetStartupPath(), Module.bu<string>(3583203314u)), this.fileName);
                        }
                        return;
                    }
                    if (this.isBusy2 || this.isPaused)
                    {
                        this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(2722099339u), this.fileName));
                    }
                    else
                    {
                        DialogResult answer = this.ShowMessage(this.ConcatFourStrings(Module.bs<string>(281884275u), this.GetNewLine(), this.GetNewLine(), Module.bu<string>(1303076289u)), Module.bv<string>(404415395u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            this.SetControlEnabled(this.cancelButton10, true);
                            this.LaunchExecutable(this.ConcatStrings(this.GetStartupPath(), Module.bt<string>(623187467u)), this.fileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            this.SetControlEnabled(this.cancelButton10, true);
                            return;
                        }
                        this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bt<string>(2345107178u), this.fileName));
                    }
                }
            }
            if (!downloadNow)
            {
                // When TryDownloadFile returns false for downloadUrl, no WebClient is created. The
                // handler returns after a message or, in busy mode, a logText entry and a click on
                // abs.
                if (!this.TryDownloadFile(this.downloadUrl))
                {
                    if (!this.isBusy2)
                    {
                        this.ShowMessageWithOptions(this.ConcatFourStrings(Module.bu<string>(660156151u), this.GetNewLine(), this.GetNewLine(), Module.bv<string>(1075625832u)), Module.bw<string>(3031670019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bu<string>(2393841186u));
                        this.SetControlEnabled(this.cancelButton10, true);
                    }
                    else
                    {
                        this.SetControlEnabled(this.cancelButton10, true);
                        this.logText = this.ConcatThreeStrings(this.logText, Module.bt<string>(843893759u), this.GetNewLine());
                        this.ClickButton(this.abs);
                    }
                    return;
                }
                // installerPath is created if missing before the download starts.
                if (!this.DirectoryExists(installerPath))
                {
                    this.CreateDirectoryPath(installerPath);
                }
            }
            // The two download blocks differ only in the settings key and the folder segment of
            // the target. Both hook OnDownloadCompleted36 and OnDownloadProgressChanged40, and the
            // stopwatch starts right before the request, which is what the speed readout divides
            // by.
            if (downloadNow || this.Is64BitOs())
            {
                this.LoadSettingsFromXml(Module.bt<string>(1774935399u));
                // The using statement assigns the field itself, so webClient refers to this
                // instance. The completion handler and the catch blocks later set it back to null.
                using (this.webClient = this.CreateWebClient())
                {
                    this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted36));
                    this.AddDownloadProgressChangedHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged40));
                    this.StartStopwatch(this.stopwatch);
                    this.DownloadFileAsyncToPath(this.webClient, this.CreateUri(this.downloadUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(1854055662u), this.fileName));
                }
            }
            else
            {
                this.LoadSettingsFromXml(Module.bt<string>(1214281123u));
                using (this.webClient = this.CreateWebClient())
                {
                    this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted36));
                    this.AddDownloadProgressChangedHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged40));
                    this.StartStopwatch(this.stopwatch);
                    this.DownloadFileAsyncToPath(this.webClient, this.CreateUri(this.downloadUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(2722099339u), this.fileName));
                }
            }
        }
        catch (Exception ex)
        {
            // Failures while preparing or starting the download land here, and cancelButton10 is
            // re-enabled in both modes.
            this.webClient = null;
            if (!this.isBusy2)
            {
                this.ShowMessage(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                this.SetControlEnabled(this.cancelButton10, true);
                this.logText = this.ConcatThreeStrings(this.logText, Module.bt<string>(843893759u), this.GetNewLine());
                this.ClickButton(this.abs);
            }
            this.SetControlEnabled(this.cancelButton10, true);
        }
    }

    /// <summary>
    /// Runs on each progress event and keeps totalBytes current for the length check in
    /// OnDownloadCompleted35.
    /// </summary>
    private void OnDownloadProgressChanged40(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by the elapsed stopwatch seconds: 2,048,000
        // bytes after 4 s gives 2000 / 4 = 500. The division is floating-point, so a zero elapsed
        // time yields infinity or NaN instead of an exception.
        this.speedLabel2.Text = string.Format(Module.bt<string>(1539050991u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bu<string>(2399409939u)));
        // ProgressPercentage goes straight into the bar, so the bar's Minimum and Maximum must
        // cover 0 to 100; a value outside its range throws.
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage + Module.bt<string>(2210687370u);
        // Sizes are shown in megabytes by dividing twice by 1024, so 5,242,880 bytes becomes 5.
        this.sizeLabel.Text = string.Format(Module.bw<string>(96742812u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(2946098334u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bt<string>(417742439u)));
        // The total is stored on every event, so the completion check compares the file length
        // against the last total reported.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
