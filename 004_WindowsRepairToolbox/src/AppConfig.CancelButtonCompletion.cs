/*
 * Finishes an asynchronous download on this form and drives its progress display. The progress
 * handler updates the speed, percent and byte labels and stores the expected size in totalBytes.
 * The completion handler compares the downloaded file under the startup path with that size. On a
 * match it extracts the archive on a background worker. On a mismatch it clicks the cancel button
 * up to two times to start again, then gives up. Cancellation, giving up and exceptions reset
 * progressBar2 and its three labels.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{



    /// <summary>
    /// Counts automatic restarts after a size mismatch and stays between 0 and 2. It is reset after
    /// a full download, after giving up, and in the non-busy exception path.
    /// </summary>
    private int cancelButtonRetries;





    private Label statusLabel5;


    private Button cancelButton;

    private Button retryButton2;

    private Button closeButton4;


    private void OnCancelButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and webClient cleared first. A later HasWebClient check is
            // then true only if a restart assigned a new client.
            ResetStopwatch(downloadStopwatch);
            webClient = null;
            // When the download was cancelled while offline and isBusy is false, control falls
            // through to the online check. That check returns without further action if the
            // connection is still down.
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBoxWithDefault(Module.bp<string>(1761654234U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(3351368042U))))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bm<string>(1544512743U)));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bo<string>(1242992748U));
                    SetControlText(speedLabel2, Module.bp<string>(2562673335U));
                    SetControlText(percentLabel2, Module.bq<string>(1390021869U));
                    SetControlText(messageLabel, "");
                    if (isBusy)
                    {
                        SetEnabled(cancelButton, true);
                        return;
                    }
                }
                if (IsInternetAvailable())
                {
                    ShowMessageBoxWithDefault(Module.bo<string>(1049055031U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bm<string>(1544512743U))))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(2373856591U)));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bo<string>(1242992748U));
                    SetControlText(speedLabel2, Module.bq<string>(3950612616U));
                    SetControlText(percentLabel2, Module.bq<string>(1390021869U));
                    SetControlText(messageLabel, "");
                    if (isBusy)
                    {
                        ResetInterface();
                    }
                    SetEnabled(cancelButton, true);
                }
                return;
            }
            // The length of the file on disk is compared with the total from the last progress
            // event. If no progress event fired, totalBytes still holds its earlier value.
            if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bm<string>(1544512743U)))) == totalBytes)
            {
                cancelButtonRetries = 0;
                if (!isBusy)
                {
                    SetControlText(statusLabel5, Module.bo<string>(855117314U));
                }
                BackgroundWorker worker = CreateBackgroundWorker();
                // The DoWork delegate is cached in a static field, so later completions reuse one
                // instance. HandleCompressCompleted runs after extraction ends.
                AddDoWorkHandler(worker, HandlerCache.CachedUnzipCancelButtonArchive ?? (HandlerCache.CachedUnzipCancelButtonArchive = new DoWorkEventHandler(HandlerCache.Instance.ExtractEntriesToTarget)));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleCompressCompleted));
                StartWorkerAsync(worker);
                return;
            }
            // For example, the first mismatch sets the count to 1 and the second to 2. The third
            // reaches the else branch, so there are at most two automatic restarts.
            if (cancelButtonRetries < 2)
            {
                cancelButtonRetries++;
                if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(3255306331U))))
                {
                    SetControlText(messageLabel, Module.bq<string>(2031370999U));
                    SetEnabled(cancelButton, true);
                    // The cancel button's Click handler is reused to restart the download. If a
                    // new web client exists afterwards, the button is disabled again while it
                    // runs.
                    PerformButtonClick(cancelButton);
                    if (HasWebClient())
                    {
                        SetEnabled(cancelButton, false);
                    }
                    return;
                }
                SetControlText(messageLabel, "");
                SetEnabled(cancelButton, true);
                PerformButtonClick(cancelButton);
                if (HasWebClient())
                {
                    SetEnabled(cancelButton, false);
                }
                return;
            }
            else
            {
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(3228675406U))))
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(2386479662U)), true);
                }
                // Without isBusy the failure is shown in a message box. With isBusy a line is
                // appended to logText and retryButton2 is clicked instead.
                if (!isBusy)
                {
                    ShowMessageBoxWithDefault(Module.bq<string>(3172297852U), Module.bn<string>(1681154561U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetEnabled(cancelButton, true);
                    SetControlText(messageLabel, "");
                    logText = JoinThreeStrings(logText, Module.bo<string>(4155097867U), GetNewLine());
                    PerformButtonClick(retryButton2);
                }
            }
            // Only the give-up branch reaches this reset, because every other path returns early.
            cancelButtonRetries = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bp<string>(1182964755U));
            SetControlText(speedLabel2, Module.bm<string>(3354273200U));
            SetControlText(percentLabel2, Module.bn<string>(26204178U));
            SetControlText(messageLabel, "");
            SetEnabled(cancelButton, true);
        }
        catch (Exception ex)
        {
            // webClient is cleared here too, so a failure during extraction setup or a restart
            // leaves no client behind.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                cancelButtonRetries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bm<string>(2440205788U));
                SetControlText(speedLabel2, Module.bp<string>(2562673335U));
                SetControlText(percentLabel2, Module.bq<string>(1390021869U));
                SetControlText(messageLabel, "");
                SetEnabled(cancelButton, true);
            }
            else
            {
                SetEnabled(cancelButton, true);
                logText = JoinThreeStrings(logText, Module.bn<string>(1012990504U), GetNewLine());
                PerformButtonClick(retryButton2);
            }
        }
    }

    private void OnDownloadProgressChanged9(object sender, DownloadProgressChangedEventArgs e)
    {
        // The speed is kilobytes per elapsed second. For example, 2,097,152 bytes after 4 seconds
        // gives 2048 / 4 = 512. With zero elapsed seconds the double division gives infinity
        // rather than throwing.
        speedLabel2.Text = string.Format(Module.bn<string>(3426168370U), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bo<string>(3006266058U)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bm<string>(1380091907U);
        // Both sizes are converted to megabytes, so 5,242,880 bytes shows as 5.
        bytesLabel2.Text = string.Format(Module.bq<string>(2134287914U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(249954954U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(399911365U)));
        // This is overwritten on every event, so the completion handler sees the last reported
        // total. WebClient reports -1 when the server sends no length.
        totalBytes = e.TotalBytesToReceive;
    }
}
