/*
 * Downloads a file into a folder under the application's startup path with a WebClient, shows live
 * speed, percentage and megabyte figures, and then checks the result. StartDownload4 and
 * BeginDownload follow the same steps: refuse when a download is already active, prepare the
 * folder (asking before replacing an existing file), start an asynchronous download and pass
 * completion to a matching handler. They share webClient, stopwatch and totalBytes, and the
 * progress handlers keep totalBytes current for the completion check. The isBusy flag switches
 * most failure paths from message boxes to appending to logText and clicking a close button.
 * OnDownloadCompleted12 retries a size-mismatched download through ExtractButton, counts attempts
 * in BufferSize, and starts a background scan on success.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// When true, most failures append a line to logText and click a close button instead of
    /// showing a message box.
    /// </summary>
    private bool isBusy;

    /// <summary>
    /// Last TotalBytesToReceive seen by a progress handler. If no progress event fired, it keeps
    /// its previous value, which is 0 on a new form.
    /// </summary>
    private long totalBytes;

    /// <summary>
    /// The client for the running download. It is set when a download starts and set to null on
    /// completion or when an exception is caught.
    /// </summary>
    private WebClient webClient;

    /// <summary>
    /// Started before each download and reset on completion. Its elapsed seconds are the divisor in
    /// the speed figure.
    /// </summary>
    private Stopwatch stopwatch;

    private string sourceUrl;

    private string targetPath;

    private string fileName;

    /// <summary>
    /// Counts retries after a size mismatch: values 0 and 1 allow another attempt, and 2 or more
    /// stop retrying.
    /// </summary>
    private int BufferSize;

    /// <summary>
    /// Collects one line per unattended failure, each ending with a newline.
    /// </summary>
    private string logText;

    private Button cancelButton;

    private Button ExtractButton;

    private Label bytesLabel2;

    private Label speedLabel2;

    private Label percentLabel2;

    private ProgressBar progressBar2;

    private Label statusLabel;

    private Label messageLabel;

    private Button CloseButton3;

    private void StartDownload4(object sender, EventArgs e)
    {
        try
        {
            // Nothing on disk or in the process list changes before this check passes.
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bu<string>(3353217054u), Module.bw<string>(724462111u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // Every process with this name is killed before the folder below is deleted or
            // recreated.
            Process[] processes = GetProcessesByName(Module.bt<string>(582003423u));
            for (int i = 0; i < processes.Length; i++)
            {
                KillProcess(processes[i]);
            }

            // ExtractButton stays disabled while the download runs, and every early return and
            // catch path turns it back on.
            SetControlEnabled(ExtractButton, false);
            LoadConfigXml(Module.bv<string>(3538422187u));

            // A missing folder is only created. The previous-file prompt applies only when the
            // folder already exists.
            if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bv<string>(3624746279u))))
            {
                CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(4128238356u)));
            }
            else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(216107071u), targetPath)))
            {
                // No passes the folder path and targetPath to LaunchProcess and skips the
                // download. Cancel, or closing the box, returns with nothing changed. Only Yes
                // goes on.
                DialogResult result = ShowMessageWithDefaultButton(Module.bu<string>(4084714389u), Module.bv<string>(459173641u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    SetControlEnabled(ExtractButton, true);
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bw<string>(4066736752u)), targetPath);
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(ExtractButton, true);
                    return;
                }
                // Yes deletes the folder recursively and recreates it empty before downloading.
                DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(4162436359u)), true);
                CreateDirectory(ConcatText(GetStartupPath(), Module.bs<string>(691239692u)));
            }

            // A false result ends the run here, with a message box when interactive, or with a log
            // line and a CloseButton3 click when isBusy.
            if (!DownloadFile(sourceUrl))
            {
                if (!isBusy)
                {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bt<string>(2332635262u), GetNewLine(), GetNewLine(), Module.bw<string>(35105312u)), Module.bs<string>(1441603817u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bs<string>(595635149u));
                    SetControlEnabled(ExtractButton, true);
                    return;
                }
                SetControlEnabled(ExtractButton, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(3743613765u), GetNewLine());
                ClickButton(CloseButton3);
                return;
            }

            WebClient client = CreateWebClient();
            // The field holds this client for the rest of the download, until the completion
            // handler or a catch clears it.
            webClient = client;
            try
            {
                // Both handlers are attached before DownloadFileAsync, so no progress or
                // completion event can fire unhandled. The file is saved as fileName inside the
                // startup-path folder.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted12));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged13));
                // Starting the stopwatch just before the transfer keeps setup time out of the
                // speed figure.
                StartStopwatch(stopwatch);
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bs<string>(4019636495u), fileName));
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception ex)
        {
            // A failure anywhere in setup leaves no client recorded in webClient.
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(ExtractButton, true);
                return;
            }
            SetControlEnabled(ExtractButton, true);
            logText = ConcatThreeStrings(logText, Module.bw<string>(1150483054u), GetNewLine());
            ClickButton(CloseButton3);
        }
    }

    private void OnDownloadProgressChanged13(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in kilobytes per second is bytes received / 1024 / elapsed seconds. For example,
        // 2,048,000 bytes after 4 seconds gives 2000 / 4 = 500. At zero elapsed seconds the double
        // division yields Infinity or NaN rather than throwing.
        speedLabel2.Text = string.Format(Module.bw<string>(2226178917u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(4173042220u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bu<string>(1855272471u);
        // Dividing by 1024 twice gives megabytes, so 5,242,880 bytes shows as 5.
        bytesLabel2.Text = string.Format(Module.bw<string>(1893890644u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bw<string>(2619968794u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bs<string>(4049677594u)));
        // WebClient reports -1 here when the server sends no length, and the completion handler
        // then skips its size check.
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted12(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Resetting the stopwatch makes the next attempt's speed count from zero.
            ResetStopwatch(stopwatch);
            webClient = null;

            // Both cancellation branches show a message, delete the partial file and clear the
            // progress displays. This one, with no connection, clicks CloseButton3 when isBusy and
            // always calls ResetRecordingState.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bw<string>(1770887436u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1298266515u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3268612200u), fileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(speedLabel2, Module.bv<string>(4096091595u));
                SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ClickButton(CloseButton3);
                }
                ResetRecordingState();
                SetControlEnabled(ExtractButton, true);
            }

            // With a connection, cancellation never clicks the close button and calls
            // ResetRecordingState only when not busy.
            if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bv<string>(982771238u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3268612200u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3166235470u), fileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
                SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                SetControlText(messageLabel, "");
                if (!isBusy)
                {
                    ResetRecordingState();
                }
                SetControlEnabled(ExtractButton, true);
            }

            if (!IsCancelled(e))
            {
                // When the size is known, the file on disk must match totalBytes, which the progress
                // handler last stored from TotalBytesToReceive; a short or truncated download fails
                // this check and counts as a retry.
                if (totalBytes >= 0 && GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(4019636495u), fileName))) != totalBytes)
                {
                    // Retry trace: a first mismatch with BufferSize 0 makes it 1 and retries, and
                    // a second makes it 2 and retries. A third mismatch sees 2 and stops, so a run
                    // starting at 0 makes at most three attempts. Only the interactive stop resets
                    // BufferSize to 0, and the unattended stop leaves it at 2.
                    if (BufferSize >= 2)
                    {
                        if (!isBusy)
                        {
                            ShowMessageWithDefaultButton(Module.bt<string>(3204460088u), Module.bv<string>(4036657852u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            BufferSize = 0;
                            SetProgressValue(progressBar2, 0);
                            SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
                            SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                            SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                            SetControlText(messageLabel, "");
                            SetControlEnabled(ExtractButton, true);
                        }
                        else
                        {
                            SetControlEnabled(ExtractButton, true);
                            logText = ConcatThreeStrings(logText, Module.bt<string>(378146141u), GetNewLine());
                            ClickButton(CloseButton3);
                        }
                    }
                    else
                    {
                        // The retry deletes the folder and sets a message, then enables
                        // ExtractButton just for ClickButton and disables it again afterwards.
                        BufferSize++;
                        if (DirectoryExists(ConcatText(GetStartupPath(), Module.bs<string>(691239692u))))
                        {
                            DeleteDirectory(ConcatText(GetStartupPath(), Module.bw<string>(4128238356u)), true);
                        }
                        SetControlText(messageLabel, Module.bt<string>(4131391815u));
                        SetControlEnabled(ExtractButton, true);
                        ClickButton(ExtractButton);
                        SetControlEnabled(ExtractButton, false);
                    }
                }
                else
                {
                    // The size matches or is unknown. ScanEntriesWork runs on a background thread,
                    // ScanEntriesCompleted runs after it, and this handler returns right away.
                    SetControlText(statusLabel, Module.bt<string>(789996197u));
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(ScanEntriesWork));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(ScanEntriesCompleted));
                    RunWorkerAsync(worker);
                }
            }
        }
        catch (Exception ex)
        {
            // Busy mode logs the failure and clicks CloseButton3, interactive mode shows the
            // exception text, and ExtractButton is re-enabled either way.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ExtractButton, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(1840567443u), GetNewLine());
                ClickButton(CloseButton3);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(ExtractButton, true);
        }
    }

    private void ShowInfo(object sender, EventArgs e)
    {
        try
        {
            // The process runs only when both version checks are false. In every other case only
            // the information box appears, and any exception is shown as a message.
            if (!IsWindowsXpOrLater() && !IsWindowsVista())
            {
                StartProcessWithArguments(Module.bw<string>(1851780951u), Module.bv<string>(749160894u));
                return;
            }
            ShowMessageWithDefaultButton(Module.bs<string>(810964600u), Module.bs<string>(2122237598u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void BeginDownload(object sender, EventArgs e)
    {
        try
        {
            // BeginDownload repeats StartDownload4's steps with these differences: no processes
            // are killed, CloseButton3 is the button disabled during the run, and cancelButton is
            // clicked to close in unattended mode.
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bw<string>(1512041865u), Module.bu<string>(2540986868u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(CloseButton3, false);
            LoadConfigXml(Module.bs<string>(3744444590u));

            if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bw<string>(3784008985u))))
            {
                CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(668005102u)));
            }
            else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(210366482u), targetPath)))
            {
                // The same rules apply as in StartDownload4: No launches the existing file, Cancel
                // returns, and Yes clears the folder.
                DialogResult result = ShowMessageWithDefaultButton(Module.bt<string>(4197616395u), Module.bv<string>(459173641u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    SetControlEnabled(CloseButton3, true);
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bw<string>(3784008985u)), targetPath);
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(CloseButton3, true);
                    return;
                }
                DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(829580826u)), true);
                CreateDirectory(ConcatText(GetStartupPath(), Module.bs<string>(2928517021u)));
            }

            // On failure, CloseButton3 is re-enabled on both paths, and unattended mode clicks
            // cancelButton.
            if (!DownloadFile(sourceUrl))
            {
                if (!isBusy)
                {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bw<string>(428895189u), GetNewLine(), GetNewLine(), Module.bw<string>(35105312u)), Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bt<string>(3153757780u));
                    SetControlEnabled(CloseButton3, true);
                    return;
                }
                SetControlEnabled(CloseButton3, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(2467215039u), GetNewLine());
                ClickButton(cancelButton);
                return;
            }

            WebClient client = CreateWebClient();
            webClient = client;
            try
            {
                // Completion goes to OnDownloadCompleted13 and progress to UpdateProgressDisplay2.
                // The file is saved under targetPath, not fileName.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted13));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(UpdateProgressDisplay2));
                StartStopwatch(stopwatch);
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bu<string>(447472599u), targetPath));
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            // Unlike StartDownload4's catch, busy mode re-enables CloseButton3 before clicking
            // cancelButton, and interactive mode shows the exception text.
            if (isBusy)
            {
                SetControlEnabled(CloseButton3, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(1732144858u), GetNewLine());
                ClickButton(cancelButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(CloseButton3, true);
            }
        }
    }

    private void UpdateProgressDisplay2(object sender, DownloadProgressChangedEventArgs e)
    {
        // Uses the same kilobyte-per-second and megabyte arithmetic as OnDownloadProgressChanged13
        // and writes the same labels and the shared totalBytes field.
        speedLabel2.Text = string.Format(Module.bv<string>(777579660u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(4288602207u)));
        progressBar2.Value = e.ProgressPercentage;
        Label label = percentLabel2;
        int percent = e.ProgressPercentage;
        label.Text = percent.ToString() + Module.bs<string>(2527899218u);
        bytesLabel2.Text = string.Format(Module.bs<string>(135154892u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bt<string>(421087313u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
