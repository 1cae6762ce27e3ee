/*
 * Shows the progress of a WebClient download on the form's labels and progress bar, and decides
 * what happens when it ends. The progress handlers compute speed from the bytes received and the
 * shared downloadStopwatch. They also store the expected size in totalBytes, which the completion
 * handler later compares with the file on disk. The completion handler takes one of four paths:
 * cancelled with no connection, cancelled with a connection, size matches so a background worker
 * starts, or size is short so it retries up to twice and then gives up. When isBusy is set,
 * failures are logged and cancelled instead of shown in message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

/// <summary>
/// Performs the Downloading of files within the toolbox
/// </summary>
public partial class AppConfig : Form
{
    /// <summary>
    /// Runs on each progress event and recomputes every value from that event, so a missed event
    /// only delays the display.
    /// </summary>
    private void UpdateDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is the average over the whole download, not the latest interval: for example,
        // 512000 bytes after 2 seconds gives 512000 / 1024 / 2 = 250.00 KB/s.
        speedLabel2.Text = string.Format("{0} KB/s", (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        // Sizes are shown in binary megabytes with two decimals, so 5242880 bytes reads as 5.00
        // MB.
        bytesLabel2.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // Keeps the size from the latest progress event so the completion handler can check the
        // saved file against it.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Runs once when the download finishes, is cancelled or fails. Every path ends with the start
    /// button enabled again, except the retry, which leaves it disabled while the new attempt runs.
    /// </summary>
    private void OnStartButton5DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Resets the stopwatch so the next download's speed reading starts from a fresh
            // elapsed time.
            ResetStopwatch(downloadStopwatch);
            webClient = null;
            // Both cancelled branches clean up the same way and differ only in the message and
            // icon shown; the connection check decides which one runs.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Module.bo<string>(2327551103u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinStrings(GetStartupPath(), Module.bo<string>(2804998149u))))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bp<string>(837145928u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
                SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                SetControlText(percentLabel2, Module.bn<string>(26204178u));
                SetControlText(messageLabel, "");
                // ResetInterface runs only when isBusy is set.
                if (isBusy)
                {
                    ResetInterface();
                }
                SetEnabled(startButton5, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Module.bp<string>(1449971122u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(1426405638u))))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bq<string>(2632324121u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                SetControlText(speedLabel2, Module.bn<string>(3275398497u));
                SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetInterface();
                }
                SetEnabled(startButton5, true);
            }

            // A cancelled download is never size-checked, so the two branches above are its only
            // handling.
            if (!IsCancelled(e))
            {
                // An exact length match is the only success test, and it uses totalBytes as set
                // during progress.
                if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bn<string>(1426405638u)))) == totalBytes)
                {
                    startButton5Retries = 0;
                    if (!isBusy)
                    {
                        SetControlText(statusLabel5, Module.bm<string>(2621869730u));
                    }
                    // The worker runs ExtractEntriesToTemp off the UI thread, and
                    // HandleValidateCompleted takes over when that finishes.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractEntriesToTemp));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleValidateCompleted));
                    StartWorkerAsync(worker);
                }
                else if (startButton5Retries < 2)
                {
                    // try again
                    startButton5Retries++;
                    // With startButton5Retries starting at 0, counts 0 and 1 both retry, so a third short
                    // file reaches the give-up branch. The directory is removed before each new
                    // attempt.
                    if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(1281833935u))))
                    {
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(4257376756u)), true);
                    }
                    SetControlText(messageLabel, Module.bn<string>(755153310u));
                    // The start button is enabled for the programmatic click and disabled right
                    // after, so the user cannot start a second download while the retry runs.
                    SetEnabled(startButton5, true);
                    PerformButtonClick(startButton5);
                    if (HasWebClient())
                    {
                        SetEnabled(startButton5, false);
                    }
                }
                else
                {
                    if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bp<string>(257402346u))))
                    {
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(4236853083u)), true);
                    }
                    // Without isBusy the user sees an error box; with it, the failure is appended
                    // to logText and the cancel button is clicked instead.
                    if (!isBusy)
                    {
                        ShowMessageBoxWithDefault(Module.bm<string>(2750061764u), Module.bq<string>(3767289064u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        SetEnabled(startButton5, true);
                        SetControlText(messageLabel, "");
                        logText = JoinThreeStrings(logText, Module.bq<string>(2338580228u), GetNewLine());
                        PerformButtonClick(cancelButton);
                    }
                    // Resetting the counter gives the next download its own two retries.
                    startButton5Retries = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
                    SetControlText(speedLabel2, Module.bm<string>(3354273200u));
                    SetControlText(percentLabel2, Module.bm<string>(521238993u));
                    SetControlText(messageLabel, "");
                    SetEnabled(startButton5, true);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception thrown above lands here. As in the give-up branch, isBusy decides
            // between a message box and a logged cancel.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                startButton5Retries = 0;
                SetProgressValue(progressBar2, 0);
            }
            else
            {
                SetEnabled(startButton5, true);
                logText = JoinThreeStrings(logText, Module.bm<string>(1717555132u), GetNewLine());
                PerformButtonClick(cancelButton);
            }
            SetControlText(bytesLabel2, Module.bp<string>(1182964755u));
            SetControlText(speedLabel2, Module.bq<string>(3950612616u));
            SetControlText(percentLabel2, Module.bn<string>(26204178u));
            SetControlText(messageLabel, "");
            SetEnabled(startButton5, true);
        }
    }

    /// <summary>
    /// Same computation as UpdateDownloadProgress, including updating totalBytes, so either handler
    /// can feed the completion check.
    /// </summary>
    private void UpdateDownloadProgressAlt(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format("{0} KB/s", (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        bytesLabel2.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        totalBytes = e.TotalBytesToReceive;
    }
}
