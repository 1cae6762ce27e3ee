/*
 * Downloads, checks and unpacks a tool archive that matches the OS bitness, and shows its progress
 * on the form. The click handler chooses between running the tool already under Tools, asking
 * whether to update it, or preparing the architecture folder, and then starts an asynchronous
 * download of the archive into the startup folder. The progress handler refreshes the speed, size
 * and percent displays and records the expected total in totalBytes. The completion handler cleans
 * up after a cancel, compares the archive's size on disk with totalBytes, retries by clicking
 * StatusActionButton1, and otherwise hands extraction to a BackgroundWorker that reports to
 * OnRestoreCompleted. When isBusy is set, many dialogs are replaced by a line appended to logText
 * and a programmatic click of closeButton6 or MainActionButton.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// The archive and extraction folder names are joined onto GetStartupPath(), so the archive
    /// lands next to the executable and is deleted from there after a cancel.
    /// </summary>
    private const string ArchiveFileName = "download.zip";
    private const string ExtractFolderName = "download";
    private const string ToolsFolderName = "Tools";
    /// <summary>
    /// These are per-architecture paths under Tools; the click handler picks the x64 or x86 set
    /// from Is64BitOs() and passes the matching key to LoadConfig.
    /// </summary>
    private const string X86FolderName = "Tools\\x86";
    private const string X64FolderName = "Tools\\x64";
    private const string X86ExeName = "Tools\\x86\\tool.exe";
    private const string X64ExeName = "Tools\\x64\\tool.exe";
    private const string X86VersionFile = "Tools\\x86\\version.txt";
    private const string X64VersionFile = "Tools\\x64\\version.txt";
    private const string X86ConfigKey = "x86";
    private const string X64ConfigKey = "x64";
    /// <summary>
    /// These are the arguments handed to RunProcess when the existing tool is launched instead of
    /// downloaded.
    /// </summary>
    private const string X86RunArguments = "";
    private const string X64RunArguments = "";
    private const string HelpFilePath = "";

    /// <summary>
    /// These texts are written back whenever the progress bar and labels are reset after a cancel
    /// or a failed download.
    /// </summary>
    private const string SizeEmptyText = "0 MB's / 0 MB's";
    private const string SpeedEmptyText = "0 kB/s";
    private const string PercentEmptyText = "0%";
    private const string RetryText = "Retrying download...";
    private const string ExtractingText = "Extracting...";
    private const string DownloadFailedLogText = "Download failed.";
    private const string DownloadCanceledNoInternetText = "The download was canceled: no internet connection.";
    private const string DownloadCanceledText = "The download was canceled.";
    private const string SizeMismatchText = "The downloaded file is incomplete.";
    private const string SizeMismatchTitle = "Download";
    private const string DownloadRunningText = "A download is already running.";
    private const string DownloadRunningTitle = "Download";
    private const string UpdatePromptText = "A newer version is available.";
    private const string UpdatePromptQuestion = "Yes = update, No = run the current version.";
    private const string UpdatePromptTitle = "Update";
    private const string ServerUnavailableText = "The download server is not available.";
    private const string ServerUnavailableX86Text = "The 32-bit download is not available.";
    private const string ServerUnavailableX64Text = "The 64-bit download is not available.";
    private const string ServerUnavailableTitle = "Download";
    private const string SkippedLogText = "Download skipped.";
    /// <summary>
    /// OnDownloadProgressChanged11 uses these formats: speed with two decimals and sizes in
    /// megabytes with one decimal.
    /// </summary>
    private const string SpeedFormat = "{0} kB/s";
    private const string SpeedNumberFormat = "0.00";
    private const string PercentSuffix = "%";
    private const string SizeFormat = "{0} MB's / {1} MB's";
    private const string SizeNumberFormat = "0.0";

    /// <summary>
    /// Completion handler for the archive download. It chooses between cancel cleanup, a retry or
    /// failure report after a size mismatch, and starting extraction. The size check relies on
    /// totalBytes having been set by the progress handler during this same download.
    /// </summary>
    private void OnDownloadCompleted11(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset so the next speed reading starts from zero, and the client
            // reference is dropped before any branch runs; the catch block drops it too.
            ResetStopwatch(stopwatch);
            webClient = null;
            // The two cancel branches do the same cleanup and differ only in the message and icon,
            // which depend on whether an internet connection is available.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(DownloadCanceledNoInternetText, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                // A cancelled transfer can leave a partial archive, so it is removed before the
                // displays are reset.
                if (FileExists(JoinPaths(GetStartupPath(), ArchiveFileName)))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), ArchiveFileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, SizeEmptyText);
                SetControlText(speedLabel2, SpeedEmptyText);
                SetControlText(percentLabel2, PercentEmptyText);
                SetControlText(messageLabel, "");
                // In busy mode the status labels are reset as well.
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(StatusActionButton1, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(DownloadCanceledText, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinPaths(GetStartupPath(), ArchiveFileName)))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), ArchiveFileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, SizeEmptyText);
                SetControlText(speedLabel2, SpeedEmptyText);
                SetControlText(percentLabel2, PercentEmptyText);
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(StatusActionButton1, true);
            }
            // Both cancel branches end here, and nothing below runs for a cancelled download.
            if (IsCancelled(e))
            {
                return;
            }

            // The file size on disk must equal the TotalBytesToReceive last stored by the progress
            // handler; any difference counts as an incomplete download.
            if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), ArchiveFileName))) != totalBytes)
            {
                // Counter16 allows two retries. The first mismatch moves it from 0 to 1 and the
                // second from 1 to 2; a third mismatch fails because 2 is not below 2.
                if (Counter16 < 2)
                {
                    Counter16++;
                    // Any earlier extraction folder is deleted recursively before retrying. Both
                    // paths then show the retry text and click StatusActionButton1, enabling it
                    // only for the click and disabling it again right after.
                    if (!DirectoryExists(JoinPaths(GetStartupPath(), ExtractFolderName)))
                    {
                        SetControlText(messageLabel, RetryText);
                        SetControlEnabled(StatusActionButton1, true);
                        ClickButton(StatusActionButton1);
                        SetControlEnabled(StatusActionButton1, false);
                        return;
                    }
                    DeleteDirectory(JoinPaths(GetStartupPath(), ExtractFolderName), true);
                    SetControlText(messageLabel, RetryText);
                    SetControlEnabled(StatusActionButton1, true);
                    ClickButton(StatusActionButton1);
                    SetControlEnabled(StatusActionButton1, false);
                    return;
                }
                else if (isBusy)
                {
                    SetControlEnabled(StatusActionButton1, true);
                    SetControlText(messageLabel, "");
                    logText = JoinThreeStrings(logText, DownloadFailedLogText, GetNewLine());
                    ClickButton(closeButton6);
                }
                else
                {
                    ShowMessageBox(SizeMismatchText, SizeMismatchTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                // The counter is reset here after the final failure, so a later download starts
                // with its two retries again.
                Counter16 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, SizeEmptyText);
                SetControlText(speedLabel2, SpeedEmptyText);
                SetControlText(percentLabel2, PercentEmptyText);
                SetControlText(messageLabel, "");
                SetControlEnabled(StatusActionButton1, true);
                return;
            }

            // Interactive mode shows the extracting text, while busy mode leaves statusLabel
            // unchanged.
            if (!isBusy)
            {
                SetControlText(statusLabel, ExtractingText);
            }
            BackgroundWorker worker = CreateWorker();
            // The DoWork delegate is created once and cached in HandlerCache.WorkHandler11, so
            // every extraction reuses the same handler on HandlerCache.Instance; completion goes
            // to OnRestoreCompleted.
            AddDoWorkHandler(worker, HandlerCache.WorkHandler11 ?? (HandlerCache.WorkHandler11 = new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveFromSource)));
            AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnRestoreCompleted));
            StartWorker(worker);
        }
        catch (Exception ex)
        {
            // Any exception while handling completion ends the attempt. Busy mode logs it and
            // clicks closeButton6; otherwise the exception message is shown and the action button
            // is re-enabled.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(StatusActionButton1, true);
                logText = JoinThreeStrings(logText, DownloadFailedLogText, GetNewLine());
                ClickButton(closeButton6);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(StatusActionButton1, true);
            }
        }
    }

    /// <summary>
    /// Click handler that runs the installed tool, prompts for an update, or prepares the folder
    /// and starts the download. Once closeButton6 is disabled, it is re-enabled on every early
    /// return and in the catch block, but stays disabled while a download is running.
    /// </summary>
    private void OnDownloadClick3(object sender, EventArgs e)
    {
        try
        {
            // A second download is refused while one is in progress, before any folder is touched
            // or any button is disabled.
            if (HasWebClient())
            {
                ShowMessageBox(DownloadRunningText, DownloadRunningTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(closeButton6, false);

            if (Is64BitOs())
            {
                // LoadConfig is called with the architecture key before sourceUrl is read, and the
                // same call is repeated before each later use of sourceUrl.
                LoadConfig(X64ConfigKey);
                // There are three cases: no Tools folder yet, where only Tools itself is created;
                // the executable present, which leads to the version check; or Tools present
                // without the executable, where the x64 folder is deleted and recreated.
                if (!DirectoryExists(JoinPaths(GetStartupPath(), ToolsFolderName)))
                {
                    EnsureDirectory(JoinPaths(GetStartupPath(), ToolsFolderName));
                }
                else if (FileExists(JoinPaths(GetStartupPath(), X64ExeName)))
                {
                    // NeedsUpdate is given the local version file and sourceUrl. A false result
                    // runs the existing tool and, in busy mode, logs a skip and clicks
                    // MainActionButton to move on.
                    if (!NeedsUpdate(JoinPaths(GetStartupPath(), X64VersionFile), sourceUrl))
                    {
                        SetControlEnabled(closeButton6, true);
                        RunProcess(JoinPaths(GetStartupPath(), X64ExeName), X64RunArguments);
                        if (isBusy)
                        {
                            logText = JoinThreeStrings(logText, SkippedLogText, GetNewLine());
                            ClickButton(MainActionButton);
                        }
                        return;
                    }
                    // Yes clears and recreates the x64 folder and falls through to the download,
                    // No runs the current version, and Cancel or closing the dialog just returns.
                    DialogResult answer = ShowMessageBox(JoinFourStrings(UpdatePromptText, GetNewLine(), GetNewLine(), UpdatePromptQuestion), UpdatePromptTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.Yes)
                    {
                        DeleteDirectory(JoinPaths(GetStartupPath(), X64FolderName), true);
                        EnsureDirectory(JoinPaths(GetStartupPath(), X64FolderName));
                    }
                    else if (answer == DialogResult.No)
                    {
                        SetControlEnabled(closeButton6, true);
                        RunProcess(JoinPaths(GetStartupPath(), X64ExeName), X64RunArguments);
                        return;
                    }
                    else
                    {
                        SetControlEnabled(closeButton6, true);
                        return;
                    }
                }
                else
                {
                    DeleteDirectory(JoinPaths(GetStartupPath(), X64FolderName), true);
                    EnsureDirectory(JoinPaths(GetStartupPath(), X64FolderName));
                }
            }
            else
            {
                // The x86 branch mirrors the x64 branch above, using the x86 key, folder,
                // executable and version file.
                LoadConfig(X86ConfigKey);
                if (!DirectoryExists(JoinPaths(GetStartupPath(), ToolsFolderName)))
                {
                    EnsureDirectory(JoinPaths(GetStartupPath(), ToolsFolderName));
                }
                else if (FileExists(JoinPaths(GetStartupPath(), X86ExeName)))
                {
                    if (!NeedsUpdate(JoinPaths(GetStartupPath(), X86VersionFile), sourceUrl))
                    {
                        SetControlEnabled(closeButton6, true);
                        RunProcess(JoinPaths(GetStartupPath(), X86ExeName), X86RunArguments);
                        if (isBusy)
                        {
                            logText = JoinThreeStrings(logText, SkippedLogText, GetNewLine());
                            ClickButton(MainActionButton);
                        }
                        return;
                    }
                    DialogResult answer = ShowMessageBox(JoinFourStrings(UpdatePromptText, GetNewLine(), GetNewLine(), UpdatePromptQuestion), UpdatePromptTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.Yes)
                    {
                        DeleteDirectory(JoinPaths(GetStartupPath(), X86FolderName), true);
                        EnsureDirectory(JoinPaths(GetStartupPath(), X86FolderName));
                    }
                    else if (answer == DialogResult.No)
                    {
                        SetControlEnabled(closeButton6, true);
                        RunProcess(JoinPaths(GetStartupPath(), X86ExeName), X86RunArguments);
                        return;
                    }
                    else
                    {
                        SetControlEnabled(closeButton6, true);
                        return;
                    }
                }
                else
                {
                    DeleteDirectory(JoinPaths(GetStartupPath(), X86FolderName), true);
                    EnsureDirectory(JoinPaths(GetStartupPath(), X86FolderName));
                }
            }

            // A false result from DownloadFile is reported as the server being unavailable for
            // this architecture, and the method stops before any client is created.
            if (!Is64BitOs())
            {
                LoadConfig(X86ConfigKey);
                if (!DownloadFile(sourceUrl))
                {
                    // Interactive mode shows the error, while busy mode logs a skip and clicks
                    // MainActionButton instead.
                    if (!isBusy)
                    {
                        ShowMessageWithOptions(JoinFourStrings(ServerUnavailableText, GetNewLine(), GetNewLine(), ServerUnavailableX86Text), ServerUnavailableTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, HelpFilePath);
                        SetControlEnabled(closeButton6, true);
                    }
                    else
                    {
                        SetControlEnabled(closeButton6, true);
                        logText = JoinThreeStrings(logText, SkippedLogText, GetNewLine());
                        ClickButton(MainActionButton);
                    }
                    return;
                }
            }
            else
            {
                LoadConfig(X64ConfigKey);
                if (!DownloadFile(sourceUrl))
                {
                    if (!isBusy)
                    {
                        ShowMessageWithOptions(JoinFourStrings(ServerUnavailableText, GetNewLine(), GetNewLine(), ServerUnavailableX64Text), ServerUnavailableTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, HelpFilePath);
                        SetControlEnabled(closeButton6, true);
                    }
                    else
                    {
                        SetControlEnabled(closeButton6, true);
                        logText = JoinThreeStrings(logText, SkippedLogText, GetNewLine());
                        ClickButton(MainActionButton);
                    }
                    return;
                }
            }

            // The client is stored in webClient and given the completion and progress handlers.
            // The stopwatch starts just before the asynchronous download, so speed readings cover
            // only this transfer into the startup folder.
            if (!Is64BitOs())
            {
                LoadConfig(X86ConfigKey);
                using (webClient = CreateWebClient())
                {
                    AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadFinished));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged11));
                    StartStopwatch(stopwatch);
                    DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), ArchiveFileName));
                }
            }
            else
            {
                LoadConfig(X64ConfigKey);
                using (webClient = CreateWebClient())
                {
                    AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadFinished));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged11));
                    StartStopwatch(stopwatch);
                    DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), ArchiveFileName));
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception while checking, preparing or starting the download clears webClient,
            // reports the error by dialog or by log plus a MainActionButton click, and re-enables
            // closeButton6.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                logText = JoinThreeStrings(logText, DownloadFailedLogText, GetNewLine());
                ClickButton(MainActionButton);
            }
            SetControlEnabled(closeButton6, true);
        }
    }

    /// <summary>
    /// Refreshes the displays on each progress event and keeps totalBytes current for the size
    /// check in the completion handler.
    /// </summary>
    private void OnDownloadProgressChanged11(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is the kilobytes received divided by the elapsed seconds: 2,048,000 bytes after 4
        // s gives 2000 / 4 = 500.00 kB/s.
        speedLabel2.Text = string.Format(SpeedFormat, (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(SpeedNumberFormat));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + PercentSuffix;
        // Sizes are shown in megabytes with one decimal: 5,242,880 received bytes shows as 5.0,
        // next to TotalBytesToReceive converted the same way.
        sizeLabel.Text = string.Format(SizeFormat, (e.BytesReceived / 1024d / 1024d).ToString(SizeNumberFormat), (e.TotalBytesToReceive / 1024d / 1024d).ToString(SizeNumberFormat));
        // totalBytes is stored on every event because the completion handler compares the archive
        // size against the last value seen.
        totalBytes = e.TotalBytesToReceive;
    }
}
