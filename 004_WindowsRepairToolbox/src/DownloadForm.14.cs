/*
 * Manages downloading one file into folders under the application's startup path, and what happens
 * after the download. OnStartClicked2 decides whether an existing copy can be reused, must be
 * replaced, or must be fetched, then starts an asynchronous WebClient download that reports to
 * OnDownloadProgress3 and OnDownloadCompleted13. OnDownloadProgress3 updates the labels and stores
 * the expected size in totalBytes. OnDownloadCompleted12 compares that size with the file on disk,
 * then starts extraction, retries or gives up. When isBusy2 is set, failures are added to logText
 * and another button is clicked instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for an asynchronous download. It splits into four cases: cancelled,
    /// complete (the size matches), retry possible, or retries used up.
    /// </summary>
    private void OnDownloadCompleted12(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset so that speed figures for the next download do not include
            // time from this one.
            ResetStopwatch(stopwatch);
            webClient = null;
            // For a cancelled download, the branch on CanReachInternet only chooses which message
            // and icon to show. Both branches delete the partial file and reset the progress
            // display in the same way.
            if (IsAsyncCancelled(e))
            {
                if (!CanReachInternet())
                {
                    ShowMessage(Module.bw<string>(1226010531u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(385333040u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bw<string>(2386975438u)));
                    }
                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, Module.bs<string>(360872741u));
                    SetControlText(speedLabel, Module.bw<string>(3638864962u));
                    SetControlText(percentLabel, Module.bs<string>(718597002u));
                    SetControlText(messageLabel, "");
                    // ResetInterface runs only when isBusy2 is set. In the other mode the controls
                    // are left as they are, apart from re-enabling cancelButton8.
                    if (isBusy2)
                    {
                        ResetInterface();
                    }
                    SetControlEnabled(cancelButton8, true);
                }
                else if (CanReachInternet())
                {
                    ShowMessage(Module.bt<string>(888336489u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(385333040u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bv<string>(444984296u)));
                    }
                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, Module.bv<string>(1842166688u));
                    SetControlText(speedLabel, Module.bu<string>(478830171u));
                    SetControlText(percentLabel, Module.bs<string>(718597002u));
                    SetControlText(messageLabel, "");
                    if (isBusy2)
                    {
                        ResetInterface();
                    }
                    SetControlEnabled(cancelButton8, true);
                }
            }
            else if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bv<string>(444984296u)))) == totalBytes)
            {
                if (!isBusy2)
                {
                    SetControlText(statusLabel2, Module.bv<string>(1727250518u));
                }
                // Extraction runs on a background worker so the form stays responsive.
                // HandleInstallCompleted runs after ExtractEntries finishes.
                BackgroundWorker backgroundWorker = CreateWorker();
                AddDoWorkHandler(backgroundWorker, ExtractEntries);
                AddWorkerCompletedHandler(backgroundWorker, HandleInstallCompleted);
                StartWorker(backgroundWorker);
            }
            else if (retryCount15 < 2)
            {
                retryCount15++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(692374717u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bs<string>(517372954u)), true);
                }
                SetControlText(messageLabel, Module.bu<string>(1022758830u));
                SetControlEnabled(cancelButton8, true);
                // cancelButton8 is enabled only long enough to click it in code, which starts the
                // next attempt. It is then disabled again while that attempt runs.
                ClickButton(cancelButton8);
                SetControlEnabled(cancelButton8, false);
            }
            else
            {
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(692374717u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(692374717u)), true);
                }
                if (!isBusy2)
                {
                    ShowMessage(Module.bu<string>(2398818567u), Module.bw<string>(3031670019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(cancelButton8, true);
                    SetControlText(messageLabel, "");
                    logText = ConcatThreeStrings(logText, Module.bs<string>(221105121u), GetNewLine());
                    ClickButton(cancelButton19);
                }
                // retryCount15 is cleared so that a later, separate download gets its full two
                // retries again.
                retryCount15 = 0;
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bu<string>(2946147615u));
                SetControlText(speedLabel, Module.bw<string>(3638864962u));
                SetControlText(percentLabel, Module.bw<string>(251061805u));
                SetControlText(messageLabel, "");
                SetControlEnabled(cancelButton8, true);
            }
        }
        catch (Exception ex)
        {
            // Dropping the client reference lets a later start see that no download is active.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(cancelButton8, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(1288568988u), GetNewLine());
                ClickButton(cancelButton19);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount15 = 0;
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bu<string>(2946147615u));
                SetControlText(speedLabel, Module.bt<string>(2239868836u));
                SetControlText(percentLabel, Module.bu<string>(4042727670u));
                SetControlText(messageLabel, "");
                SetControlEnabled(cancelButton8, true);
            }
        }
    }

    /// <summary>
    /// Start handler. It either reuses a file already on disk or starts a new download. Early
    /// returns that skip the download re-enable cancelButton19, which is disabled while the checks
    /// run.
    /// </summary>
    private void OnStartClicked2(object sender, EventArgs e)
    {
        try
        {
            if (IsClientActive())
            {
                ShowMessage(Module.bs<string>(2112275977u), Module.bu<string>(387575809u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            PrepareDownload();
            // If the ResetInterface call here throws, the exception is shown and the method
            // carries on into the normal download path instead of returning.
            if (isBusy2 && isInstallPending)
            {
                try
                {
                    ResetInterface();
                    isInstallPending = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadGlobalSetting(Module.bu<string>(3402173020u));
            if (isBusy2 && StringsEqual(installPath, Module.bt<string>(1650662051u)))
            {
                ClickButton(cancelButton6);
                return;
            }
            SetControlEnabled(cancelButton19, false);
            LoadSettingsFromXml(Module.bt<string>(979654629u));
            // Three checks on the target folder: it is missing (create it), it exists but the file
            // is missing (recreate it empty), or the file exists but the remote copy is larger
            // (replace the file). If none of these apply, the existing file is used.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(3499925905u))))
            {
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bt<string>(2082557132u)));
            }
            else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1257707719u), fileName)))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bs<string>(3499925905u)), true);
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(2121605811u)));
            }
            else if (IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1136300972u), fileName), downloadUrl))
            {
                // With isBusy2 or isPaused set, the larger remote file replaces the local copy
                // without asking the user.
                if (isBusy2 || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(1068797290u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bs<string>(3499925905u)));
                }
                else
                {
                    DialogResult answer = ShowMessage(ConcatFourStrings(Module.bt<string>(1388740962u), GetNewLine(), GetNewLine(), Module.bs<string>(1843444283u)), Module.bu<string>(3037549820u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No keeps the existing file and launches it. Cancel, or any result other than
                    // Yes, aborts without changing anything. Yes wipes the folder so the file is
                    // downloaded again.
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(cancelButton19, true);
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(2237779212u)), fileName);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(cancelButton19, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(2121605811u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bt<string>(2082557132u)));
                }
            }
            else
            {
                SetControlEnabled(cancelButton19, true);
                if (isBusy2)
                {
                    ClickButton(cancelButton6);
                }
                else
                {
                    LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(2082557132u)), fileName);
                }
                return;
            }
            // TryDownloadFile is checked before any WebClient is created. When it returns false,
            // nothing is downloaded and the target folder stays as the steps above left it.
            if (!TryDownloadFile(downloadUrl))
            {
                if (!isBusy2)
                {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(3332844317u), GetNewLine(), GetNewLine(), Module.bv<string>(1075625832u)), Module.bs<string>(3446774688u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bt<string>(435436383u));
                    SetControlEnabled(cancelButton19, true);
                    return;
                }
                SetControlEnabled(cancelButton19, true);
                logText = ConcatThreeStrings(logText, Module.bt<string>(805823747u), GetNewLine());
                ClickButton(cancelButton6);
                return;
            }
            // DownloadFileAsyncToPath returns once the download has started. Progress and
            // completion are reported later through the two handlers attached to the client.
            using (webClient = CreateWebClient())
            {
                AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted13);
                AddDownloadProgressChangedHandler(webClient, OnDownloadProgress3);
                // The stopwatch starts just before the request so that OnDownloadProgress3 can
                // work out speed from elapsed time.
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bw<string>(659181566u)));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(cancelButton19, true);
                logText = ConcatThreeStrings(logText, Module.bw<string>(2010552865u), GetNewLine());
                ClickButton(cancelButton6);
            }
            // Whatever mode is set, cancelButton19 is enabled again after a failure so the user
            // can retry.
            SetControlEnabled(cancelButton19, true);
        }
    }

    /// <summary>
    /// Progress handler. It updates speed, percentage and size figures, and stores the expected
    /// total so the completion handler can check the file's length.
    /// </summary>
    private void OnDownloadProgress3(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024, then by elapsed seconds. For example, 2,097,152
        // bytes after 4 seconds gives 2048 / 4 = 512.
        speedLabel.Text = string.Format(Module.bv<string>(3050085641u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2399409939u)));
        progressBar.Value = e.ProgressPercentage;
        Label label = percentLabel;
        int percent = e.ProgressPercentage;
        label.Text = percent.ToString() + Module.bt<string>(2210687370u);
        // Sizes are shown in units of 1024 × 1024 bytes. For example, 5,242,880 received of
        // 10,485,760 total shows as 5 and 10.
        statusLabel.Text = string.Format(Module.bv<string>(3414419902u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(2946098334u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bw<string>(975062149u)));
        // This value is overwritten on every event, so the completion check uses the total from
        // the last progress report.
        totalBytes = e.TotalBytesToReceive;
    }
}
