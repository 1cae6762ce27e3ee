/*
 * Tracks a file download and reacts when it finishes, using the events that a WebClient raises.
 * The progress handler updates the speed, percentage and size labels and stores the expected total
 * size in totalBytes. The completion handler compares the saved file against that size. On a
 * mismatch it retries, and on a match it hands off to a background worker for extraction. When
 * isBusy is set, failures are appended to logText and passed on by clicking actionButton instead
 * of showing message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

using System.Management;
using System.Net.NetworkInformation;
using System.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;
using Timer = System.Windows.Forms.Timer;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Selects how failures are reported: when set, they go to logText and actionButton instead of
    /// a message box, and the UI is reset through ResetUi after a cancel.
    /// </summary>
    private bool isBusy;
    private bool isPaused;

    /// <summary>
    /// Expected download size in bytes. It is written only by the progress handler and read by the
    /// completion handler to check the saved file.
    /// </summary>
    private long totalBytes;
    private WebClient webClient;

    public static string installDirectory2;

    /// <summary>
    /// Number of automatic retries made after a size mismatch. It goes back to zero once the
    /// handler gives up or an exception is handled.
    /// </summary>
    private int retryCount;

    private bool needsCleanup;

    private Button actionButton;

    private Label bytesLabel2;

    private Label speedLabel2;

    private Label percentLabel2;

    private ProgressBar progressBar2;

    private Label statusLabel4;

    private Button startButton15;

    private Label messageLabel;

    private Button ToggleButton41;

    /// <summary>
    /// Timing source for the transfer-speed figure. It is reset when each download completes, so
    /// the next download's speed starts from zero elapsed time.
    /// </summary>
    private Stopwatch stopwatch;

    private string downloadUrl;

    private string fileName;

    /// <summary>
    /// Text log built up across operations. Each failure appends one message followed by a newline.
    /// </summary>
    private string logText;

    /// <summary>
    /// Three outcomes are handled: cancelled without network, cancelled with network, and finished.
    /// Only a finished download whose size matches totalBytes moves on to extraction.
    /// </summary>
    private void OnDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;

            // The no-network case is tested first, so a cancel caused by a lost connection gets
            // the error-icon message rather than the information one.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bo<string>(1449536266u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
                // The partial file is deleted so that a later attempt does not find stale data
                // under the same path.
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2686987936u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(2686987936u)));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bp<string>(356957266u));
                SetControlText(speedLabel2, Module.br<string>(269765845u));
                SetControlText(percentLabel2, Module.br<string>(4018017296u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetUi();
                }

                SetControlEnabled(startButton15, true);
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bn<string>(3442852752u), "", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(3984263240u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(3984263240u)));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                SetControlText(speedLabel2, Module.bn<string>(992591537u));
                SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetUi();
                }

                SetControlEnabled(startButton15, true);
            }
            else if (!IsDownloadCancelled(e))
            {
                // For example, if the last progress event reported 10485760 bytes but the file on
                // disk holds 9000000, the download counts as incomplete and the retry path runs.
                if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bn<string>(40527730u)))) != totalBytes)
                {
                    // With retryCount starting at 0, mismatches move it to 1 and then 2. The third
                    // mismatch reaches this branch, so one download gets at most three attempts.
                    if (retryCount >= 2)
                    {
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(1816300783u))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(411736907u)), true);
                        }

                        if (isBusy)
                        {
                            SetControlEnabled(startButton15, true);
                            SetControlText(messageLabel, "");
                            logText = ConcatThreeStrings(logText, Module.bq<string>(3620847426u), GetNewLine());
                            // The failure is handed on by clicking actionButton, which lets the
                            // busy flow continue without a modal dialog.
                            ClickButton(actionButton);
                        }
                        else
                        {
                            ShowMessageBox(Module.bp<string>(3506886522u), Module.bn<string>(2271122967u),
                                MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }

                        retryCount = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
                        SetControlText(speedLabel2, Module.bo<string>(2517493795u));
                        SetControlText(percentLabel2, Module.bq<string>(1855218488u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(startButton15, true);
                    }
                    else
                    {
                        retryCount++;
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(1816300783u))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1816300783u)), true);
                        }

                        SetControlText(messageLabel, Module.bn<string>(2385306579u));
                        SetControlEnabled(startButton15, true);
                        // The start button is enabled around the click and disabled again
                        // afterwards, so the user cannot begin a second download while the retry
                        // is running.
                        ClickButton(startButton15);
                        SetControlEnabled(startButton15, false);
                    }
                }
                else
                {
                    if (!isBusy)
                    {
                        SetControlText(statusLabel4, Module.bn<string>(1261658523u));
                    }

                    // Extraction runs on a worker thread so the form stays responsive.
                    // HandleExtractionCompleted receives the result when the worker finishes.
                    BackgroundWorker worker = CreateWorker();
                    AddDoWorkHandler(worker, ExtractArchive);
                    AddRunWorkerCompletedHandler(worker, HandleExtractionCompleted);
                    RunWorkerAsync(worker);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            // An exception here follows the same reporting split as the mismatch path: log and
            // click in busy mode, otherwise a message box and a full reset of the labels.
            if (isBusy)
            {
                SetControlEnabled(startButton15, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(164415974u), GetNewLine());
                ClickButton(actionButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
                retryCount = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
                SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                SetControlText(percentLabel2, Module.bo<string>(714427400u));
                SetControlText(messageLabel, "");
                SetControlEnabled(startButton15, true);
            }
        }
    }


    private void OnDownloadProgressChanged3(object sender, DownloadProgressChangedEventArgs e)
    {
        // The speed is bytes received divided by 1024 and by elapsed seconds, giving kilobytes per
        // second. For example, 5242880 bytes after 10 seconds gives 512.
        speedLabel2.Text = string.Format(Module.bo<string>(3516039784u),
            (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bp<string>(3671370869u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3338598073u);
        // Sizes are shown in megabytes by dividing by 1024 twice. For example, 10485760 bytes
        // becomes 10.
        bytesLabel2.Text = string.Format(Module.bp<string>(1415911092u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(2161507952u)));
        // The value is overwritten on every progress event, so the completion check uses the
        // figure from the last event.
        totalBytes = e.TotalBytesToReceive;
    }
}
