/*
 * Downloads one file with a WebClient into a folder under the startup path and keeps the dialog's
 * progress controls current while it runs. StartCloseButton3SecondDownload creates the client, stores it in
 * webClient and starts an asynchronous download. OnCloseButton3SecondDownloadProgress updates the speed,
 * percent and size labels and records totalBytes, which OnDownloadFinished then compares with the
 * length of the saved file. A size mismatch deletes the file and retries at most twice before
 * giving up, while a match starts a BackgroundWorker running MonitorProcess. The isBusy flag
 * selects how failures are reported: a message box when clear, or a line appended to logText
 * followed by a simulated click on closeButton5 when set.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Completion handler with the same shape as OnDownloadFinished. It counts retries in
    /// closeButton3Retries and retries by simulating a click on closeButton3 instead of calling
    /// StartCloseButton3SecondDownload directly. When the saved file's length matches totalBytes, it calls
    /// StartCloseButton3SecondDownload.
    /// </summary>
    private void OnDownloadStopped(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The field is cleared on every path, including the catch block, so a finished client
            // never stays stored in it.
            webClient = null;
            ResetStopwatch(downloadStopwatch);
            SetProgressValue(progressBar, 0);
            SetEnabled(closeButton3, true);

            // Connectivity only chooses the message and icon here. Both cancelled branches delete
            // the file under the startup path and, when isBusy is set, call ResetInterface.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Module.bm<string>(3720474935u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2282021231u), downloadFileName)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), downloadFileName));
                }

                if (isBusy)
                {
                    ResetInterface();
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Module.bm<string>(3169735407u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), downloadFileName)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), downloadFileName));
                }

                if (isBusy)
                {
                    ResetInterface();
                }
            }

            // The labels are reset whether or not the transfer was cancelled, before the early
            // return below.
            SetControlText(bytesLabel, Module.bm<string>(2440205788u));
            SetControlText(speedLabel, Module.bn<string>(3275398497u));
            SetControlText(percentLabel, Module.bm<string>(521238993u));

            if (!isBusy)
            {
                SetControlText(statusGroup, Module.bo<string>(1483101844u));
            }
            else
            {
                SetControlText(statusGroup, Module.bo<string>(1620230408u));
            }

            // A cancelled transfer stops here, so the size check and retry logic only run for
            // transfers that completed.
            if (IsCancelled(e))
            {
                return;
            }

            // totalBytes holds the last TotalBytesToReceive reported by the progress handler, so
            // this compares the saved file with the size announced during the transfer.
            if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), downloadFileName))) != totalBytes)
            {
                // closeButton3Retries goes from 0 to 1 to 2 across failures. That allows at most two
                // retries, three attempts in all, before the else branch gives up and sets the
                // counter back to 0.
                if (closeButton3Retries < 2)
                {
                    closeButton3Retries++;
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bp<string>(916283230u), downloadFileName)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), downloadFileName));
                    }

                    SetControlText(statusGroup, Module.bn<string>(538790295u));
                    // closeButton3 is enabled only for the simulated click and disabled again
                    // right after, so the user cannot start another transfer while the retry runs.
                    SetEnabled(closeButton3, true);
                    PerformButtonClick(closeButton3);
                    if (HasWebClient())
                    {
                        SetEnabled(closeButton3, false);
                    }
                }
                else
                {
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), downloadFileName)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bp<string>(916283230u), downloadFileName));
                    }

                    if (!isBusy)
                    {
                        ShowMessageBoxWithDefault(Module.bn<string>(2312222557u), Module.bp<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        SetEnabled(closeButton3, true);
                        SetControlText(statusGroup, Module.bp<string>(1850278463u));
                        // With isBusy set, the failure is recorded in logText and closeButton5 is
                        // clicked instead of showing a dialog.
                        logText = JoinThreeStrings(logText, Module.bo<string>(3582000481u), GetNewLine());
                        PerformButtonClick(closeButton5);
                    }

                    closeButton3Retries = 0;
                    SetProgressValue(progressBar, 0);
                    SetEnabled(closeButton3, true);
                    SetControlText(bytesLabel, Module.bp<string>(1182964755u));
                    SetControlText(speedLabel, Module.bq<string>(3950612616u));
                    SetControlText(percentLabel, Module.bn<string>(26204178u));

                    if (!isBusy)
                    {
                        SetControlText(statusGroup, Module.bo<string>(1483101844u));
                    }
                    else
                    {
                        SetControlText(statusGroup, Module.bq<string>(3251548352u));
                    }
                }
            }
            else
            {
                closeButton3Retries = 0;
                StartCloseButton3SecondDownload();
            }
        }
        catch (Exception ex)
        {
            // Any exception in this handler ends here, including one from reading the file length.
            // Without isBusy the counter and labels are reset; with isBusy the failure is logged
            // and closeButton5 is clicked.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                closeButton3Retries = 0;
                SetProgressValue(progressBar, 0);
                SetEnabled(closeButton3, true);
                SetControlText(bytesLabel, Module.bq<string>(536491620u));
                SetControlText(speedLabel, Module.bp<string>(2562673335u));
                SetControlText(percentLabel, Module.bp<string>(3675375548u));
                SetControlText(statusGroup, Module.bq<string>(981822620u));
            }
            else
            {
                SetEnabled(closeButton3, true);
                logText = JoinThreeStrings(logText, Module.bo<string>(3582000481u), GetNewLine());
                PerformButtonClick(closeButton5);
            }
        }
    }

    /// <summary>
    /// Starts one asynchronous download and returns at once; the outcome arrives later in
    /// OnDownloadFinished.
    /// </summary>
    private void StartCloseButton3SecondDownload()
    {
        try
        {
            // If a client is already present, the method shows a warning and returns instead of
            // starting a second transfer.
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault(Module.bq<string>(3431607647u), Module.bo<string>(4137129901u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // closeButton3 stays disabled during the transfer. Every failure path below enables it
            // again, and so does the completion handler.
            SetEnabled(closeButton3, false);
            ReadConfig(Module.bm<string>(2013041853u));

            // ReadConfig runs before downloadUrl is used, and the result of DownloadFile decides
            // whether the transfer proceeds at all.
            if (DownloadFile(downloadUrl))
            {
                // The output folder is created when it is missing.
                if (!DirectoryExists(outputPath))
                {
                    CreateDirectory(outputPath);
                }

                WebClient client;
                // The client is kept in the webClient field as well as in the local variable. Both
                // handlers are attached before the transfer starts, so no progress or completion
                // event comes in unhandled.
                webClient = client = CreateWebClient();
                using (client)
                {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadFinished));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCloseButton3SecondDownloadProgress));
                    // The stopwatch starts just before the transfer because the progress handler
                    // divides bytes received by its elapsed seconds.
                    StartStopwatch(downloadStopwatch);
                    StartDownloadFile(webClient, CreateUri(downloadUrl), JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), downloadFileName));
                }
            }
            else if (!isBusy)
            {
                // Without isBusy, the failure is shown in a dialog whose text joins two strings
                // with two line breaks. With isBusy, it is logged and closeButton5 is clicked.
                ShowMessageBoxExtended(JoinFourStrings(Module.bm<string>(3954999456u), GetNewLine(), GetNewLine(), Module.bn<string>(1149766125u)), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bp<string>(2878897701u));
                SetEnabled(closeButton3, true);
            }
            else
            {
                SetEnabled(closeButton3, true);
                logText = JoinThreeStrings(logText, Module.bn<string>(2333604570u), GetNewLine());
                PerformButtonClick(closeButton5);
            }
        }
        catch (Exception ex)
        {
            // An exception clears webClient and always re-enables closeButton3, so the dialog can
            // start a new attempt afterwards.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetEnabled(closeButton3, true);
                logText = JoinThreeStrings(logText, Module.bp<string>(1922037044u), GetNewLine());
                PerformButtonClick(closeButton5);
            }

            SetEnabled(closeButton3, true);
        }
    }

    /// <summary>
    /// Runs on each progress report from the client started in StartCloseButton3SecondDownload.
    /// </summary>
    private void OnCloseButton3SecondDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is in KB per second, averaged over the whole transfer: 2,097,152 bytes after 4
        // seconds gives 2048 KB / 4 = 512. The arithmetic is done in double, so zero elapsed time
        // gives infinity instead of throwing.
        speedLabel.Text = string.Format(Module.bp<string>(1227641500u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bo<string>(3006266058u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bm<string>(1380091907u);
        // Sizes are shown in MB: 5,242,880 bytes becomes 5,242,880 / 1024 / 1024 = 5.
        bytesLabel.Text = string.Format(Module.bo<string>(122632570u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(399911365u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(399911365u)));
        // Kept as the expected size that the completion handlers compare with the saved file's
        // length.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler attached in StartCloseButton3SecondDownload. It runs alike for success, cancellation and
    /// error.
    /// </summary>
    private void OnDownloadFinished(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(downloadStopwatch);
            SetEnabled(closeButton3, true);
            SetProgressValue(progressBar, 0);

            // A cancelled transfer gets a message chosen by connectivity, has the file under the
            // startup path deleted, and calls ResetInterface when isBusy is set.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Module.bm<string>(3720474935u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2282021231u), downloadFileName)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2282021231u), downloadFileName));
                }

                if (isBusy)
                {
                    ResetInterface();
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Module.bn<string>(3236504012u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), downloadFileName)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bp<string>(916283230u), downloadFileName));
                }

                if (isBusy)
                {
                    ResetInterface();
                }
            }

            SetControlText(bytesLabel, Module.bp<string>(1182964755u));
            SetControlText(speedLabel, Module.bn<string>(3275398497u));
            SetControlText(percentLabel, Module.bn<string>(26204178u));

            if (!isBusy)
            {
                SetControlText(statusGroup, Module.bo<string>(1483101844u));
            }
            else
            {
                SetControlText(statusGroup, Module.bq<string>(3251548352u));
            }

            // Cancellation returns here, after the labels and status are reset, so it neither
            // retries nor starts the worker.
            if (IsCancelled(e))
            {
                return;
            }

            // A matching length counts as success. Progress is set to 100 and a BackgroundWorker
            // runs MonitorProcess, with OnBackupCompleted called when it ends.
            if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2282021231u), downloadFileName))) == totalBytes)
            {
                failureCount = 0;
                SetProgressValue(progressBar, 100);
                SetControlText(statusGroup, Module.bn<string>(2294710085u));
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(MonitorProcess));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnBackupCompleted));
                StartWorkerAsync(worker);
            }
            else if (failureCount < 2)
            {
                // failureCount allows two retries, the same way closeButton3Retries does. StartCloseButton3SecondDownload
                // is called in place, so the next transfer begins before this handler returns.
                failureCount++;
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), downloadFileName)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), downloadFileName));
                }

                SetControlText(statusGroup, Module.bo<string>(328325416u));
                SetEnabled(closeButton3, true);
                StartCloseButton3SecondDownload();
                SetEnabled(closeButton3, false);
            }
            else
            {
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), downloadFileName)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bp<string>(916283230u), downloadFileName));
                }

                // After the last retry, the failure goes to a dialog without isBusy, or to logText
                // and a click on closeButton5 with it.
                if (!isBusy)
                {
                    ShowMessageBoxWithDefault(Module.bm<string>(2750061764u), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetEnabled(closeButton3, true);
                    SetControlText(statusGroup, Module.bo<string>(1620230408u));
                    logText = JoinThreeStrings(logText, Module.bm<string>(953019369u), GetNewLine());
                    PerformButtonClick(closeButton5);
                }

                // failureCount goes back to 0 so that a later download gets its full two retries.
                failureCount = 0;
                SetProgressValue(progressBar, 0);
                SetEnabled(closeButton3, true);
                SetControlText(bytesLabel, Module.bn<string>(3163523109u));
                SetControlText(speedLabel, Module.bq<string>(3950612616u));
                SetControlText(percentLabel, Module.bo<string>(2442420873u));

                if (!isBusy)
                {
                    SetControlText(statusGroup, Module.bp<string>(1997687195u));
                }
                else
                {
                    SetControlText(statusGroup, Module.bq<string>(3251548352u));
                }
            }
        }
        catch (Exception ex)
        {
            // Errors raised while handling completion land here. On both paths closeButton3 is
            // enabled, failureCount is reset and the labels are cleared.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetEnabled(closeButton3, true);
                logText = JoinThreeStrings(logText, Module.bq<string>(1333077493u), GetNewLine());
                PerformButtonClick(closeButton5);
            }

            SetEnabled(closeButton3, true);
            failureCount = 0;
            SetProgressValue(progressBar, 0);
            SetControlText(bytesLabel, Module.bq<string>(536491620u));
            SetControlText(speedLabel, Module.bo<string>(1745737952u));
            SetControlText(percentLabel, Module.bp<string>(3675375548u));

            if (isBusy)
            {
                SetControlText(statusGroup, Module.bm<string>(1537113848u));
            }
            else
            {
                SetControlText(statusGroup, Module.bp<string>(1997687195u));
            }
        }
    }
}
