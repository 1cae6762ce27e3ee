/*
 * Downloads a file from sourceUrl into a folder under the startup path, shows progress on the
 * form's labels and bar, and then runs the file through RunProcess. OnDownloadClick7 checks the
 * OS, HasWebClient and whether an existing copy needs replacing. It then starts an asynchronous
 * WebClient download whose progress and completion events go to OnDownloadProgressChanged26 and
 * OnDownloadCompleted27. The completion handler checks the saved file's length against the total
 * reported during progress, and on a mismatch retries by clicking ExtraActionButton7. When isBusy
 * is set, most dialogs are replaced by lines appended to logText and a click on ViewActionButton4.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Diagnostics;



public partial class DownloadForm : Form
{
    /// <summary>
    /// When true, failures append a line to logText, and both success and failure are handed on by
    /// clicking ViewActionButton4 instead of showing dialogs.
    /// </summary>
    private bool isBusy;
    /// <summary>
    /// Holds the total from the latest progress event; if no progress event arrived, it keeps its
    /// previous value for the size check.
    /// </summary>
    private long totalBytes;
    /// <summary>
    /// Counts retries after a size mismatch. It is reset to 0 when the file matches or after giving
    /// up at 2.
    /// </summary>
    private int Counter36;
    private Label
        sizeLabel,
        speedLabel2,
        percentLabel2;
    /// <summary>
    /// Set when a download starts and cleared to null when it completes or fails.
    /// </summary>
    private WebClient webClient;
    private ProgressBar progressBar2;
    private Stopwatch stopwatch;
    private string
        sourceUrl,
        targetPath,
        logText;
    private Button
        cancelButton9,
        ViewActionButton4,
        ExtraActionButton7;
    private Label messageLabel;
    /// <summary>
    /// Chooses between reusing, replacing or downloading the target file, then starts the download.
    /// ExtraActionButton7 stays disabled until one of the paths re-enables it.
    /// </summary>
    private void OnDownloadClick7(object sender, EventArgs e)
    {
        DialogResult result;
        try
        {
            // Nothing is downloaded on these OS versions.
            if (IsLegacyWindows() || IsWindowsVista())
            {
                if (!isBusy)
                    ShowMessageBox("", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                else
                    ClickButton(ViewActionButton4);
                return;
            }
            // Refuses to start while HasWebClient reports true.
            if (HasWebClient())
            {
                ShowMessageBox("", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(ExtraActionButton7, false);
            LoadConfig("");
            // There are three cases: there is no folder yet, so create it and download; the folder
            // holds the target file, so check for an update; or the folder lacks the file, so wipe
            // and recreate it before downloading.
            if (!DirectoryExists(JoinPaths(GetStartupPath(), "")))
            {
                EnsureDirectory(JoinPaths(GetStartupPath(), ""));
            }
            else if (FileExists(JoinThreeStrings(GetStartupPath(), "", targetPath)))
            {
                if (NeedsUpdate(JoinThreeStrings(GetStartupPath(), "", targetPath), sourceUrl))
                {
                    // In isBusy mode an outdated file is replaced without asking.
                    if (isBusy)
                    {
                        DeleteDirectory(JoinPaths(GetStartupPath(), ""), true);
                        EnsureDirectory(JoinPaths(GetStartupPath(), ""));
                    }
                    else
                    {
                        result = ShowMessageBox(JoinFourStrings("", GetNewLine(), GetNewLine(), ""), "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        // Yes replaces the file, and No runs the existing copy. Cancel, or any
                        // other result, only re-enables the button.
                        if (result == DialogResult.No)
                        {
                            SetControlEnabled(ExtraActionButton7, true);
                            RunProcess(JoinPaths(GetStartupPath(), ""), targetPath);
                            return;
                        }
                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(ExtraActionButton7, true);
                            return;
                        }
                        DeleteDirectory(JoinPaths(GetStartupPath(), ""), true);
                        EnsureDirectory(JoinPaths(GetStartupPath(), ""));
                    }
                }
                else
                {
                    // The file is up to date, so no download happens and the existing file is
                    // used.
                    if (isBusy)
                    {
                        SetControlEnabled(ExtraActionButton7, true);
                        ClickButton(ViewActionButton4);
                    }
                    else
                    {
                        SetControlEnabled(ExtraActionButton7, true);
                        RunProcess(JoinPaths(GetStartupPath(), ""), targetPath);
                    }
                    return;
                }
            }
            else
            {
                DeleteDirectory(JoinPaths(GetStartupPath(), ""), true);
                EnsureDirectory(JoinPaths(GetStartupPath(), ""));
            }
            // A false result from DownloadFile is reported the same way as an exception in the
            // catch block.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(ExtraActionButton7, true);
                    logText = JoinThreeStrings(logText, "", GetNewLine());
                    ClickButton(ViewActionButton4);
                }
                else
                {
                    ShowMessageWithOptions(JoinFourStrings("", GetNewLine(), GetNewLine(), ""), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "");
                    SetControlEnabled(ExtraActionButton7, true);
                }
                return;
            }
            // Storing the client in the field lets the completion handler clear it later.
            WebClient client = webClient = CreateWebClient();
            try
            {
                // Handlers are attached before DownloadFileAsyncTo is called, so progress and
                // completion events reach this form.
                AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted27));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged26));
                // The stopwatch starts just before the transfer, so speed figures cover only
                // download time.
                StartStopwatch(stopwatch);
                DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinThreeStrings(GetStartupPath(), "", targetPath));
            }
            finally
            {
                if (client != null)
                    DisposeResource(client);
            }
        }
        catch (Exception ex)
        {
            // Clearing the field means no client is recorded after a failure.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ExtraActionButton7, true);
                logText = JoinThreeStrings(logText, "", GetNewLine());
                ClickButton(ViewActionButton4);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(ExtraActionButton7, true);
        }
    }
    private void OnDownloadProgressChanged26(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is in KiB per second: 2,048,000 bytes after 4 s gives 2,048,000 / 1024 / 4 = 500.
        // At zero elapsed seconds the double division yields Infinity or NaN rather than throwing.
        speedLabel2.Text = string.Format("", (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(""));
        // ProgressPercentage is used directly as the bar value.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "";
        // Received and total sizes are shown in MiB: 5,242,880 bytes displays as 5.
        sizeLabel.Text = string.Format("", (e.BytesReceived / 1024d / 1024d).ToString(""), (e.TotalBytesToReceive / 1024d / 1024d).ToString(""));
        // Saved for the length comparison in OnDownloadCompleted27.
        totalBytes = e.TotalBytesToReceive;
    }
    /// <summary>
    /// Resets the UI once the transfer ends and deletes the partial file on cancel. For a finished
    /// transfer, it verifies the length before running the file or retrying.
    /// </summary>
    private void OnDownloadCompleted27(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(ExtraActionButton7, true);
            // A cancel without internet and a cancel with internet show different messages, but
            // both delete the partial file.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), "", targetPath)))
                    DeleteFile(JoinThreeStrings(GetStartupPath(), "", targetPath));
                if (isBusy)
                    ResetStatusLabels();
            }
            else if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessageBox("", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinThreeStrings(GetStartupPath(), "", targetPath)))
                        DeleteFile(JoinThreeStrings(GetStartupPath(), "", targetPath));
                    if (isBusy)
                        ResetStatusLabels();
                }
            }
            SetControlText(sizeLabel, "");
            SetControlText(speedLabel2, "");
            SetControlText(percentLabel2, "");
            SetControlText(messageLabel, "");
            // Only finished transfers are checked; a cancelled one stops after the cleanup above.
            if (!IsCancelled(e))
            {
                // The length on disk must equal the TotalBytesToReceive value saved from the last
                // progress event.
                if (GetFileSize(CreateFileInfo(JoinThreeStrings(GetStartupPath(), "", targetPath))) != totalBytes)
                {
                    // Mismatches with Counter36 at 0 and at 1 each start a new attempt, so the
                    // third consecutive mismatch gives up.
                    if (Counter36 >= 2)
                    {
                        if (!isBusy)
                        {
                            ShowMessageBox("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            SetControlEnabled(ExtraActionButton7, true);
                            SetControlText(messageLabel, "");
                            logText = JoinThreeStrings(logText, "", GetNewLine());
                            ClickButton(ViewActionButton4);
                        }
                        Counter36 = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlEnabled(ExtraActionButton7, true);
                        SetControlText(sizeLabel, "");
                        SetControlText(speedLabel2, "");
                        SetControlText(percentLabel2, "");
                        SetControlText(messageLabel, "");
                    }
                    else
                    {
                        Counter36++;
                        if (DirectoryExists(JoinPaths(GetStartupPath(), "")))
                            DeleteDirectory(JoinPaths(GetStartupPath(), ""), true);
                        SetControlText(messageLabel, "");
                        SetControlEnabled(ExtraActionButton7, true);
                        // The button is enabled just before the programmatic click and disabled
                        // right after, leaving it unavailable while the retry runs.
                        ClickButton(ExtraActionButton7);
                        SetControlEnabled(ExtraActionButton7, false);
                    }
                }
                else
                {
                    // The length matches, so the retry count is cleared and the file is run, or
                    // handed on via ViewActionButton4 in isBusy mode.
                    Counter36 = 0;
                    SetControlEnabled(ExtraActionButton7, true);
                    if (isBusy)
                        ClickButton(ViewActionButton4);
                    else
                        RunProcess(JoinPaths(GetStartupPath(), ""), targetPath);
                }
            }
        }
        catch (Exception ex)
        {
            // A failure during these checks is reported the same way as in OnDownloadClick7: a
            // dialog, or a logText line plus a ViewActionButton4 click.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(ExtraActionButton7, true);
            }
            else
            {
                SetControlEnabled(ExtraActionButton7, true);
                logText = JoinThreeStrings(logText, "", GetNewLine());
                ClickButton(ViewActionButton4);
            }
        }
    }
}
