/*
 * Drives a download-then-extract flow in a WinForms form. A click on the download button
 * (OnDownloadButtonClick2) checks for an active transfer and loads settings. It then prepares a
 * working directory under the startup path, asking before replacing an existing copy unless isBusy
 * or isPaused is set, and starts an asynchronous WebClient download with progress and completion
 * handlers. OnDownloadProgressChanged16 updates the speed, percent and size labels and records the
 * expected total in totalBytes. OnBackgroundWorkCompleted either reports a cancellation, hands a
 * file whose length matches totalBytes to a BackgroundWorker running
 * HandlerCache.Instance.ExtractAllEntries, or, on a size mismatch, clicks cancelButton2 up to
 * twice before giving up.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// When set, errors are appended to logText and the form clicks its own buttons instead of
    /// showing message boxes; the click handler also skips the overwrite question.
    /// </summary>
    private bool isBusy;
    private bool isPaused;
    /// <summary>
    /// Last TotalBytesToReceive seen by the progress handler; the completion handler compares the
    /// file length on disk against it.
    /// </summary>
    private long totalBytes;
    /// <summary>
    /// Assigned when a download starts and set back to null on completion and in both catch blocks.
    /// </summary>
    private WebClient webClient;
    public static string installDirectory2;
    /// <summary>
    /// Counts size-mismatch retries in OnBackgroundWorkCompleted: 0 and 1 allow another retry, 2
    /// ends them, and giving up or a non-busy exception resets it to 0.
    /// </summary>
    private int retryCount24;
    /// <summary>
    /// Checked together with isBusy at the start of a click: both set makes the click only call
    /// ResetUi and clear this flag.
    /// </summary>
    private bool needsCleanup;
    private Label bytesLabel2;
    private Label speedLabel2;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private Label statusLabel4;
    private Label messageLabel;
    private Button retryButton;
    private Button cancelButton2;
    private Button openButton;
    /// <summary>
    /// Started just before the transfer and reset on completion; its elapsed time is the divisor
    /// for the displayed speed.
    /// </summary>
    private Stopwatch stopwatch;
    private string downloadUrl;
    private string fileName;
    /// <summary>
    /// Accumulates lines, each ended with GetNewLine(), when isBusy routes errors away from message
    /// boxes.
    /// </summary>
    private string logText;

    private void OnBackgroundWorkCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Reset first so the next started transfer measures its speed from zero.
            ResetStopwatch(stopwatch);
            webClient = null;
            // The two cancelled cases differ only in the icon and texts, chosen by
            // IsInternetAvailable; both delete the partial file and restore the default label
            // texts.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(1449536266u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2616849005u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(2563989729u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                SetControlText(speedLabel2, Module.bo<string>(2517493795u));
                SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetUi();
                }
                SetControlEnabled(cancelButton2, true);
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(1485143698u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(222048549u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                SetControlText(speedLabel2, Module.br<string>(269765845u));
                SetControlText(percentLabel2, Module.br<string>(4018017296u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetUi();
                }
                SetControlEnabled(cancelButton2, true);
            }
            else if (!IsDownloadCancelled(e))
            {
                // A download counts as complete when the file length equals the last reported
                // total, e.g. 10,485,760 bytes on disk against 10,485,760 reported; if the server
                // sent no length, TotalBytesToReceive is -1 and this test cannot pass.
                if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(2563989729u)))) == totalBytes)
                {
                    if (!isBusy)
                    {
                        SetControlText(statusLabel4, Module.bp<string>(270873052u));
                    }
                    // Extraction runs on a BackgroundWorker so the UI thread stays responsive;
                    // OnRestoreCompleted2 handles its completion.
                    BackgroundWorker worker = CreateWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractAllEntries));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnRestoreCompleted2));
                    RunWorkerAsync(worker);
                }
                else if (retryCount24 < 2)
                {
                    // With the count starting at 0, the first and second mismatches raise it to 1
                    // and 2, and the third falls through to the give-up branch.
                    retryCount24++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(214008396u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(214008396u)), true);
                    }
                    SetControlText(messageLabel, Module.br<string>(3088202870u));
                    SetControlEnabled(cancelButton2, true);
                    // cancelButton2 is enabled only for this programmatic click and disabled again
                    // straight after.
                    ClickButton(cancelButton2);
                    SetControlEnabled(cancelButton2, false);
                }
                else
                {
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(949169262u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(214008396u)), true);
                    }
                    // In busy mode the failure is logged and openButton is clicked; otherwise the
                    // user sees a message box.
                    if (isBusy)
                    {
                        SetControlEnabled(cancelButton2, true);
                        SetControlText(messageLabel, "");
                        logText = ConcatThreeStrings(logText, Module.br<string>(3020694758u), GetNewLine());
                        ClickButton(openButton);
                    }
                    else
                    {
                        ShowMessageBox(Module.bo<string>(1880214543u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    // Resetting the counter gives the next download its own two retries.
                    retryCount24 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                    SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                    SetControlText(percentLabel2, Module.br<string>(4018017296u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(cancelButton2, true);
                }
            }
        }
        catch (Exception ex)
        {
            // Cleared here as well so the reference does not outlive a failed completion.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(cancelButton2, true);
                logText = ConcatThreeStrings(logText, Module.bp<string>(3406841715u), GetNewLine());
                ClickButton(openButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount24 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
                SetControlText(speedLabel2, Module.bn<string>(992591537u));
                SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                SetControlText(messageLabel, "");
                SetControlEnabled(cancelButton2, true);
            }
        }
    }

    private void OnDownloadButtonClick2(object sender, EventArgs e)
    {
        DialogResult result = default(DialogResult);
        try
        {
            // Stops before any setup or directory change when HasWebClient reports true.
            if (HasWebClient())
            {
                ShowMessageBox(Module.br<string>(1684886340u), Module.br<string>(2778318030u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            PrepareDownload();
            // With isBusy and needsCleanup both set the click only resets the UI; if ResetUi
            // throws, the error is shown and the click carries on.
            if (isBusy && needsCleanup)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadServerSetting(Module.br<string>(2387569878u));
            // In busy mode, a match between installDirectory2 and a fixed value skips the download
            // by clicking retryButton.
            if (isBusy && StringEquals(installDirectory2, Module.br<string>(1006203439u)))
            {
                ClickButton(retryButton);
                return;
            }
            // openButton stays disabled while the directory is prepared and the transfer starts;
            // each exit below that does not start a transfer re-enables it.
            SetControlEnabled(openButton, false);
            LoadConfigFields(Module.bq<string>(2010545462u));
            // Four cases: directory missing, create it; present without fileName, recreate it;
            // fileName present and the remote copy not newer, skip the download; otherwise replace
            // it, asking first unless isBusy or isPaused.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3976422694u))))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3889482720u)));
            }
            else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(4256809503u), fileName)))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3976422694u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3976422694u)));
            }
            else if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3592992717u), fileName), downloadUrl))
            {
                SetControlEnabled(openButton, true);
                if (isBusy)
                {
                    ClickButton(retryButton);
                    return;
                }
                MainForm4 mainForm = new MainForm4();
                SetFormStartPosition(mainForm, FormStartPosition.CenterParent);
                ShowFormDialog(mainForm);
                return;
            }
            else if (isBusy || isPaused)
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(4167148114u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3889482720u)));
            }
            else
            {
                // Yes recreates the directory and downloads, No opens MainForm4 without
                // downloading, and any other result only re-enables openButton.
                result = ShowMessageBox(ConcatFourStrings(Module.bo<string>(3275739841u), GetNewLine(), GetNewLine(), Module.bo<string>(71867254u)), Module.bp<string>(585386671u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    SetControlEnabled(openButton, true);
                    MainForm4 mainForm = new MainForm4();
                    SetFormStartPosition(mainForm, FormStartPosition.CenterParent);
                    ShowFormDialog(mainForm);
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(openButton, true);
                    return;
                }
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3889482720u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3889482720u)));
            }
            // A false result from DownloadFile ends the click before any WebClient is created.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(openButton, true);
                    logText = ConcatThreeStrings(logText, Module.bp<string>(2407039881u), GetNewLine());
                    ClickButton(retryButton);
                }
                else
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(2502291622u), GetNewLine(), GetNewLine(), Module.br<string>(2479131929u)), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(2694621278u));
                    SetControlEnabled(openButton, true);
                }
                return;
            }
            // The field and the local hold the same instance; completion is reported to
            // OnDownloadCompleted18.
            using (WebClient client = webClient = CreateWebClient())
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted18));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged16));
                // Started immediately before the transfer so elapsed time lines up with bytes
                // received.
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bp<string>(3904098858u)));
            }
        }
        catch (Exception ex2)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(openButton, true);
                logText = ConcatThreeStrings(logText, Module.bn<string>(4226588530u), GetNewLine());
                ClickButton(retryButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(openButton, true);
            }
        }
    }

    private void OnDownloadProgressChanged16(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in KB per second is bytes received / 1024 / elapsed seconds, e.g. 2,097,152 bytes
        // after 4 s gives 2048 / 4 = 512; the division is in double, so zero elapsed time yields
        // infinity or NaN rather than an exception.
        speedLabel2.Text = string.Format(Module.bq<string>(100932888u), (object)(GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bn<string>(899768254u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(963252592u);
        // Sizes are shown in MB, e.g. 5,242,880 bytes / 1024 / 1024 = 5.
        bytesLabel2.Text = string.Format(Module.bp<string>(1415911092u), (object)((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(2161507952u)), (object)((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)));
        // Overwritten on every report so the completion check sees the last known total.
        totalBytes = e.TotalBytesToReceive;
    }
}
