/*
 * Tracks a WebClient download on the form and decides what to do when it finishes. The progress
 * handler updates the speed, percent and size labels and stores the expected total in totalBytes.
 * The completion handler compares the file on disk under the startup path with that total to
 * choose among four outcomes: extraction on a background worker, a retry, giving up, or a reset
 * after cancellation. isBusy switches those outcomes between message boxes and appending to
 * logText followed by a click on startButton6.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    // Declarations
    bool isBusy;
    /// <summary>
    /// Overwritten by every progress event with the server-reported total, then compared in the
    /// completion handler with the size of the file on disk.
    /// </summary>
    long totalBytes;
    WebClient webClient;
    /// <summary>
    /// Counts size-mismatch retries; it is cleared only when the non-busy path gives up and shows
    /// its error.
    /// </summary>
    int Counter11;
    Label sizeLabel;
    Label speedLabel2;
    Label percentLabel2;
    ProgressBar progressBar2;
    Label statusLabel;
    Button startButton6;
    Label messageLabel;
    Button LinkActionButton4;
    Button CancelButton;
    Button cancelButton;
    Stopwatch stopwatch;
    string sourceUrl;
    string targetPath;
    string fileName;
    string logText;

    // Events
    void OnDownloadCompleted7(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch feeds the speed figure in the progress handler, so it is reset once
            // the transfer ends.
            ResetStopwatch(stopwatch);
            webClient = null;
            // The two cancelled branches share the same cleanup and differ only in the message and
            // icon shown and in the size-label text.
            if (IsCancelled(e) == true && IsInternetAvailable() == false)
            {
                ShowMessageBox(Module.cb<string>(2220076082u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinPaths(GetStartupPath(), Module.cb<string>(4108854394u))) == true)
                {
                    DeleteFile(JoinPaths(GetStartupPath(), Module.ca<string>(421447466u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.bz<string>(3368758243u));
                SetControlText(speedLabel2, Module.bz<string>(2578376930u));
                SetControlText(percentLabel2, Module.cb<string>(244013389u));
                SetControlText(messageLabel, "");
                if (isBusy == true)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(CancelButton, true);
            }
            else if (IsCancelled(e) == true && IsInternetAvailable() == true)
            {
                ShowMessageBox(Module.ca<string>(4288562797u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinPaths(GetStartupPath(), Module.cc<string>(233282934u))) == true)
                {
                    DeleteFile(JoinPaths(GetStartupPath(), Module.bx<string>(2498306163u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.cc<string>(1005658685u));
                SetControlText(speedLabel2, Module.bz<string>(2578376930u));
                SetControlText(percentLabel2, Module.cb<string>(244013389u));
                SetControlText(messageLabel, "");
                if (isBusy == true)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(CancelButton, true);
            }
            else if (IsCancelled(e) == false)
            {
                // A download counts as complete only when the bytes on disk equal the last
                // reported total. Example: if the final progress event reported 5,242,880 bytes
                // and the file holds 5,242,880 bytes, extraction starts; a shorter file goes to
                // the retry logic.
                if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), Module.cc<string>(233282934u)))) == totalBytes)
                {
                    if (isBusy == false)
                    {
                        SetControlText(statusLabel, Module.ca<string>(3883629452u));
                    }
                    // Both handlers are attached before the worker starts, so extraction and its
                    // cleanup completion run off the UI thread.
                    BackgroundWorker worker = CreateWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveEntries));
                    AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleCleanupCompleted));
                    StartWorker(worker);
                }
                else if (Counter11 >= 2)
                {
                    if (isBusy == false)
                    {
                        ShowMessageBox(Module.cc<string>(2973491894u), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        Counter11 = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(sizeLabel, Module.ca<string>(3478696107u));
                        SetControlText(speedLabel2, Module.cc<string>(3934155602u));
                        SetControlText(percentLabel2, Module.bz<string>(2692730507u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(CancelButton, true);
                    }
                    else
                    {
                        SetControlEnabled(CancelButton, true);
                        SetControlText(messageLabel, "");
                        logText = JoinThreeStrings(logText, Module.bx<string>(385919365u), GetNewLine());
                        ClickButton(startButton6);
                    }
                }
                else
                {
                    // Retry path: it clears a directory under the startup path, then enables
                    // CancelButton only long enough to click it and resets the progress display.
                    Counter11++;
                    if (DirectoryExists(JoinPaths(GetStartupPath(), Module.bz<string>(1034540664u))) == true)
                    {
                        DeleteDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(445956180u)), true);
                    }
                    SetControlText(messageLabel, Module.ca<string>(177723505u));
                    SetControlEnabled(CancelButton, true);
                    ClickButton(CancelButton);
                    SetControlEnabled(CancelButton, false);
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel, Module.cc<string>(1005658685u));
                    SetControlText(speedLabel2, Module.bz<string>(2578376930u));
                    SetControlText(percentLabel2, Module.cb<string>(244013389u));
                    SetControlText(messageLabel, "");
                    if (isBusy == true)
                    {
                        ResetStatusLabels();
                    }
                    SetControlEnabled(CancelButton, true);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception in the handling above drops the client; then, as in the success paths,
            // busy mode logs and clicks start instead of showing the error.
            webClient = null;
            if (isBusy == false)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(CancelButton, true);
                logText = JoinThreeStrings(logText, Module.ca<string>(586476620u), GetNewLine());
                ClickButton(startButton6);
            }
            SetControlEnabled(CancelButton, true);
        }
    }

    void OnDownloadProgressChanged6(object sender, DownloadProgressChangedEventArgs e)
    {
        // Average speed in KB/s is total bytes received divided by 1024 and by elapsed seconds.
        // Example: 2,048,000 bytes after 4 seconds gives 2000 / 4 = 500.
        speedLabel2.Text = string.Format(Module.cb<string>(2025519879u), (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(Module.bz<string>(1515716921u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1532440851u);
        // Both received and total sizes are converted to megabytes by dividing by 1024 twice, so
        // 5,242,880 bytes shows as 5.
        sizeLabel.Text = string.Format(Module.bz<string>(1683735766u), (e.BytesReceived / 1024d / 1024d).ToString(Module.cc<string>(4146828848u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.cc<string>(4146828848u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
