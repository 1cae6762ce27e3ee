/*
 * Downloads a file from sourceUrl into the application's startup folder, checks the result, and
 * passes it on to a background step that runs the handler
 * HandlerCache.Instance.ExtractArchiveToTarget. OnStartButtonClick2 decides whether a download is
 * needed, prepares the target folder and starts the WebClient with its progress and completion
 * handlers. OnDownloadProgressChanged10 updates the labels and stores totalBytes, and the
 * completion handler compares the file size on disk against totalBytes to decide between retrying,
 * giving up and continuing. The isBusy flag switches every outcome between showing message boxes
 * and appending to logText and pressing buttons in code.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs when a download finishes, is cancelled or fails, and chooses between cleanup, a bounded
    /// retry, and starting the background worker.
    /// </summary>
    private void OnDownloadCompleted10(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            // The field is cleared first so that HasWebClient in the start handler no longer sees
            // a download in progress.
            webClient = null;
            // A cancelled download is handled in two branches that differ only in the message and
            // icon, chosen by whether a network connection is present, and both reset the progress
            // UI and delete a partial file if one exists.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(CustomProject.bz<string>(3711818974u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinPaths(GetStartupPath(), CustomProject.bx<string>(330688128u))))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), CustomProject.ca<string>(1904799967u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, CustomProject.bz<string>(3368758243u));
                SetControlText(speedLabel2, CustomProject.bz<string>(2578376930u));
                SetControlText(percentLabel2, CustomProject.bx<string>(3999527620u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(cancelButton5, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(CustomProject.bz<string>(2006609045u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinPaths(GetStartupPath(), CustomProject.cc<string>(1169561353u))))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), CustomProject.bx<string>(330688128u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, CustomProject.cb<string>(2179062197u));
                SetControlText(speedLabel2, CustomProject.ca<string>(1615238766u));
                SetControlText(percentLabel2, CustomProject.cc<string>(3525926197u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(cancelButton5, true);
            }
            // A completed download is judged only by its size, because the length reported during
            // progress was stored in totalBytes.
            if (!IsCancelled(e))
            {
                if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), CustomProject.bx<string>(330688128u)))) != totalBytes)
                {
                    // Counter15 limits retries: starting from 0, the first two short files raise
                    // it to 1 and 2 and trigger a new attempt, and the third gives up and resets
                    // it to 0.
                    if (Counter15 >= 2)
                    {
                        // When isBusy is set, the failure goes into logText and
                        // StatusActionButton1 is pressed in code instead of showing a dialog.
                        if (isBusy)
                        {
                            SetControlEnabled(cancelButton5, true);
                            SetControlText(messageLabel, "");
                            logText = JoinThreeStrings(logText, CustomProject.bz<string>(4145597286u), GetNewLine());
                            ClickButton(StatusActionButton1);
                        }
                        else
                        {
                            ShowMessageBox(CustomProject.bx<string>(3082317747u), CustomProject.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        Counter15 = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(sizeLabel, CustomProject.cb<string>(2179062197u));
                        SetControlText(speedLabel2, CustomProject.cb<string>(2527160718u));
                        SetControlText(percentLabel2, CustomProject.bx<string>(3999527620u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(cancelButton5, true);
                    }
                    else
                    {
                        Counter15++;
                        // Before a retry, the folder under the startup path is removed recursively
                        // so the next attempt starts empty.
                        if (DirectoryExists(JoinPaths(GetStartupPath(), CustomProject.cc<string>(568198523u))))
                        {
                            DeleteDirectory(JoinPaths(GetStartupPath(), CustomProject.cb<string>(3800730755u)), true);
                        }
                        SetControlText(messageLabel, CustomProject.cb<string>(555315633u));
                        // The button is enabled only for the simulated click that starts the retry
                        // and is disabled again while that attempt runs.
                        SetControlEnabled(cancelButton5, true);
                        ClickButton(cancelButton5);
                        SetControlEnabled(cancelButton5, false);
                    }
                }
                else
                {
                    if (!isBusy)
                    {
                        SetControlText(statusLabel, CustomProject.bx<string>(790235077u));
                    }
                    // The size matched, so the next step runs on a BackgroundWorker to keep the UI
                    // thread free, and OnBackupCompleted receives its result.
                    BackgroundWorker backgroundWorker = CreateWorker();
                    AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveToTarget));
                    AddCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnBackupCompleted));
                    StartWorker(backgroundWorker);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception also clears webClient so a later start is not blocked, and it is
            // reported as a dialog or a log line depending on isBusy.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(cancelButton5, true);
                logText = JoinThreeStrings(logText, CustomProject.bz<string>(4145597286u), GetNewLine());
                ClickButton(StatusActionButton1);
            }
            SetControlEnabled(cancelButton5, true);
        }
    }

    /// <summary>
    /// Decides whether the file under the startup folder must be downloaded again, and if so clears
    /// the target folder and starts an asynchronous download.
    /// </summary>
    private void OnStartButtonClick2(object sender, EventArgs e)
    {
        DialogResult dialogResult = default(DialogResult);
        try
        {
            // If a client already exists, a second download is refused and closeButton6 is
            // pressed.
            if (HasWebClient())
            {
                ShowMessageBox(CustomProject.bz<string>(89556823u), CustomProject.cc<string>(84074619u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                SetControlEnabled(StatusActionButton1, true);
                ClickButton(closeButton6);
                return;
            }
            // StatusActionButton1 stays disabled until one of the paths below ends, and each
            // return path enables it again.
            SetControlEnabled(StatusActionButton1, false);
            LoadConfig(CustomProject.bx<string>(2437459430u));
            if (DirectoryExists(JoinPaths(GetStartupPath(), CustomProject.cb<string>(514301748u))))
            {
                if (FileExists(JoinThreeStrings(GetStartupPath(), CustomProject.cc<string>(3139817296u), targetPath)))
                {
                    // An existing local copy is compared against sourceUrl. If it is current, the
                    // program runs it unattended or closes, and it is never downloaded again.
                    if (NeedsUpdate(JoinThreeStrings(GetStartupPath(), CustomProject.cc<string>(3139817296u), targetPath), sourceUrl))
                    {
                        if (isBusy)
                        {
                            DeleteDirectory(JoinPaths(GetStartupPath(), CustomProject.bx<string>(1360207921u)), true);
                            EnsureDirectory(JoinPaths(GetStartupPath(), CustomProject.bx<string>(1360207921u)));
                        }
                        else
                        {
                            // Yes deletes and recreates the folder and continues to the download,
                            // No runs the existing copy with targetPath, and Cancel or closing the
                            // dialog returns without doing anything.
                            dialogResult = ShowMessageBox(JoinFourStrings(CustomProject.ca<string>(4017321402u), GetNewLine(), GetNewLine(), CustomProject.cb<string>(2061277153u)), CustomProject.cb<string>(3571456281u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (dialogResult == DialogResult.No)
                            {
                                SetControlEnabled(StatusActionButton1, true);
                                RunProcess(JoinPaths(GetStartupPath(), CustomProject.ca<string>(1173628084u)), targetPath);
                                return;
                            }
                            if (dialogResult != DialogResult.Yes)
                            {
                                SetControlEnabled(StatusActionButton1, true);
                                return;
                            }
                            DeleteDirectory(JoinPaths(GetStartupPath(), CustomProject.cc<string>(619549784u)), true);
                            EnsureDirectory(JoinPaths(GetStartupPath(), CustomProject.ca<string>(3365233848u)));
                        }
                    }
                    else if (!isBusy)
                    {
                        SetControlEnabled(StatusActionButton1, true);
                        RunProcess(JoinPaths(GetStartupPath(), CustomProject.cc<string>(2998035132u)), targetPath);
                        return;
                    }
                    else
                    {
                        SetControlEnabled(StatusActionButton1, true);
                        ClickButton(closeButton6);
                        return;
                    }
                }
                else
                {
                    // The folder exists but the expected file does not, so it is recreated empty
                    // before the download.
                    DeleteDirectory(JoinPaths(GetStartupPath(), CustomProject.cc<string>(619549784u)), true);
                    EnsureDirectory(JoinPaths(GetStartupPath(), CustomProject.cc<string>(619549784u)));
                }
            }
            else
            {
                EnsureDirectory(JoinPaths(GetStartupPath(), CustomProject.bz<string>(1091654476u)));
            }
            // When DownloadFile returns false, no client is created. The failure is logged and the
            // form closes under isBusy, or a dialog is shown otherwise.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(StatusActionButton1, true);
                    logText = JoinThreeStrings(logText, CustomProject.cb<string>(944428039u), GetNewLine());
                    ClickButton(closeButton6);
                    return;
                }
                ShowMessageWithOptions(JoinFourStrings(CustomProject.bz<string>(3937329490u), GetNewLine(), GetNewLine(), CustomProject.bz<string>(3244310940u)), CustomProject.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, CustomProject.cb<string>(442787200u));
                SetControlEnabled(StatusActionButton1, true);
                return;
            }
            // The client is stored in the field so that HasWebClient and the completion handler
            // can see it.
            WebClient client = webClient = CreateWebClient();
            try
            {
                // The completion handler attached here is OnDownloadCompleted11, not
                // OnDownloadCompleted10 above, while progress goes to OnDownloadProgressChanged10.
                AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted11));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged10));
                // The stopwatch starts just before the transfer, so elapsed time in the progress
                // handler measures only download time.
                StartStopwatch(stopwatch);
                DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), CustomProject.bx<string>(2398150958u)));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(StatusActionButton1, true);
                logText = JoinThreeStrings(logText, CustomProject.cc<string>(815105943u), GetNewLine());
                ClickButton(closeButton6);
            }
            SetControlEnabled(StatusActionButton1, true);
        }
    }

    /// <summary>
    /// Updates the speed, percent and size labels on each progress event and records the expected
    /// total length.
    /// </summary>
    private void OnDownloadProgressChanged10(object sender, DownloadProgressChangedEventArgs e)
    {
        // The speed is kilobytes per second since the stopwatch started. For example, 2,097,152
        // bytes after 4 seconds gives 2048 / 4 = 512.
        speedLabel2.Text = string.Format(CustomProject.cb<string>(2025519879u), (GetBytesReceived(e) / 1024.0 / GetElapsed(stopwatch).TotalSeconds).ToString(CustomProject.ca<string>(2760503897u)));
        progressBar2.Value = e.ProgressPercentage;
        Label label = percentLabel2;
        int percent = e.ProgressPercentage;
        label.Text = percent.ToString() + CustomProject.ca<string>(1772238858u);
        // Both sizes are converted to megabytes by dividing by 1024 twice. For example, 5,242,880
        // bytes shows as 5.
        sizeLabel.Text = string.Format(CustomProject.ca<string>(1857052842u), (e.BytesReceived / 1024.0 / 1024.0).ToString(CustomProject.ca<string>(2747524224u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(CustomProject.cc<string>(4146828848u)));
        // This stored length is what the completion handler later compares against the file on
        // disk.
        totalBytes = e.TotalBytesToReceive;
    }
}
