/*
 * Downloads a tool archive with a WebClient, reports its progress and, when a download completes,
 * checks its size and then retries, gives up or unpacks it. OnActionButtonClick decides between
 * launching the tool already on disk, asking the user, or starting an asynchronous download. The
 * download state lives in shared fields: webClient, downloadStopwatch, totalBytes,
 * cancelButton15Retries, isBusy and logText. totalBytes is written by the progress handler and
 * read by the completion handler. When isBusy is set, failures are logged to logText instead of
 * shown, and control moves on by clicking actionButton or ActionButton42.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

#endregion

public partial class AppConfig : Form
{
    private void OnCancelButton15DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and webClient cleared first, so that later HasWebClient
            // checks see no download running.
            ResetStopwatch(downloadStopwatch);
            webClient = null;

            // There are two cancelled branches, which differ only in icon and message text
            // depending on connectivity. Each deletes the partial file, resets the progress
            // display and re-enables cancelButton15. A cancelled download never reaches the size
            // check below.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Module.bm<string>(3720474935u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(2890092400u))))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(754907928u)));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                SetControlText(speedLabel2, Module.bp<string>(2562673335u));
                SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                SetControlText(messageLabel, "");

                // In busy mode a cancellation also resets the interface.
                if (isBusy)
                {
                    ResetInterface();
                }

                SetEnabled(cancelButton15, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Module.bm<string>(3169735407u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(3268362057u))))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bp<string>(2513375759u)));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                SetControlText(speedLabel2, Module.bm<string>(3354273200u));
                SetControlText(percentLabel2, Module.bp<string>(3675375548u));
                SetControlText(messageLabel, "");

                if (isBusy)
                {
                    ResetInterface();
                }

                SetEnabled(cancelButton15, true);
            }

            if (!IsCancelled(e))
            {
                // The size check treats a file whose length differs from totalBytes as incomplete.
                // For example, a 3,000,000-byte file against 5,242,880 expected bytes takes the
                // retry path.
                if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bn<string>(3268362057u)))) != totalBytes)
                {
                    // This allows at most two retries. The counter goes 0→1→2, and the next
                    // mismatch with the counter at 2 takes the give-up branch, which sets it back
                    // to 0.
                    if (cancelButton15Retries < 2)
                    {
                        cancelButton15Retries++;
                        if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bq<string>(3574149812u))))
                        {
                            DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(427774805u)), true);
                        }

                        SetControlText(messageLabel, Module.bq<string>(2944724502u));
                        // The button is enabled before the simulated click and disabled again only
                        // if a web client exists afterwards, so it stays usable when no new
                        // download was started.
                        SetEnabled(cancelButton15, true);
                        PerformButtonClick(cancelButton15);
                        if (HasWebClient())
                        {
                            SetEnabled(cancelButton15, false);
                        }
                    }
                    else
                    {
                        if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bm<string>(1246763500u))))
                        {
                            DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(3268633948u)), true);
                        }

                        // In busy mode the failure is logged and actionButton is clicked to
                        // continue the chain. The error box below is still shown either way.
                        if (isBusy)
                        {
                            SetEnabled(cancelButton15, true);
                            SetControlText(messageLabel, "");
                            logText = JoinThreeStrings(logText, Module.bo<string>(1106981539u), GetNewLine());
                            PerformButtonClick(actionButton);
                        }

                        ShowMessageBoxWithDefault(Module.bo<string>(4159522804u), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                        cancelButton15Retries = 0;

                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.bq<string>(536491620u));
                        SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                        SetControlText(percentLabel2, Module.bn<string>(26204178u));
                        SetControlText(messageLabel, "");
                        SetEnabled(cancelButton15, true);
                    }
                }
                else
                {
                    // On a complete file the retry counter is cleared and unpacking runs on a
                    // BackgroundWorker, so the UI thread stays free.
                    // OnCancelButton15UnzipCompleted takes over when the worker finishes.
                    cancelButton15Retries = 0;
                    if (!isBusy)
                    {
                        SetControlText(statusLabel5, Module.bp<string>(1716977489u));
                    }

                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, HandlerCache.Instance.ExtractAndMoveFolders);
                    AddRunWorkerCompletedHandler(worker, OnCancelButton15UnzipCompleted);
                    StartWorkerAsync(worker);
                }
            }
        }
        catch (Exception ex)
        {
            // On an exception, busy mode logs it and continues via actionButton, while interactive
            // mode shows the message and resets the counter and display.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                cancelButton15Retries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                SetControlText(speedLabel2, Module.bp<string>(2562673335u));
                SetControlText(percentLabel2, Module.bm<string>(521238993u));
                SetControlText(messageLabel, "");
                SetEnabled(cancelButton15, true);
            }
            else
            {
                SetEnabled(cancelButton15, true);
                logText = JoinThreeStrings(logText, Module.bo<string>(1106981539u), GetNewLine());
                PerformButtonClick(actionButton);
            }
        }
    }
    private void OnActionButtonClick(object sender, EventArgs e)
    {
        try
        {
            // A non-null web client means a download is already running, so a second one is
            // refused.
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault(Module.bp<string>(3118497390u), Module.bo<string>(4137129901u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            LoadSetting(Module.bm<string>(729898855u));

            // In busy mode, when settingValue matches the stored string after LoadSetting, this
            // step is handed to ActionButton42 and nothing is downloaded.
            if (isBusy && StringEquals(settingValue, Module.bn<string>(1471827986u)))
            {
                PerformButtonClick(ActionButton42);
                return;
            }

            try
            {
                // Running processes with the stored name are killed so their files can be
                // replaced. Any failure here is swallowed and does not stop the download.
                Process[] processes = GetProcessesByName(Module.bo<string>(963774247u));
                for (int i = 0; i < processes.Length; i++)
                {
                    TryKillProcess(processes[i]);
                }
            }
            catch (Exception)
            {
            }

            // actionButton stays disabled while work is under way. Each early return below
            // re-enables it, but the path that starts a download leaves it disabled.
            SetEnabled(actionButton, false);
            ReadConfig(Module.bp<string>(66695814u));

            // When the directory exists there are three outcomes. If the tool file is missing, the
            // directory is deleted and created before downloading. If it is outdated, the user is
            // asked, or in busy mode it is replaced silently. If it is current, the tool is
            // launched, or in busy mode the step passes to ActionButton42.
            if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bq<string>(2466886299u))))
            {
                if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(3668745617u), toolFileName)))
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(3211711911u)), true);
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(364410036u)));
                }
                else if (IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bn<string>(2567831378u), toolFileName), downloadUrl))
                {
                    if (isBusy)
                    {
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(364410036u)), true);
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(2466886299u)));
                    }
                    else
                    {
                        DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bq<string>(488592186u), GetNewLine(), GetNewLine(), Module.bm<string>(3070281883u)), Module.bm<string>(1066230819u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        // No launches the existing outdated tool, Cancel or closing the box
                        // aborts, and only Yes falls through to delete the directory and download
                        // again.
                        if (answer == DialogResult.No)
                        {
                            SetEnabled(actionButton, true);
                            LaunchProcess(JoinStrings(GetStartupPath(), Module.bn<string>(1818790080u)), toolFileName);
                            return;
                        }

                        if (answer != DialogResult.Yes)
                        {
                            SetEnabled(actionButton, true);
                            return;
                        }

                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(1446404394u)), true);
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1969264655u)));
                    }
                }
                else
                {
                    SetEnabled(actionButton, true);
                    if (isBusy)
                    {
                        PerformButtonClick(ActionButton42);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(469509675u)), toolFileName);
                    }
                    return;
                }
            }
            else
            {
                // If the directory is absent, it is created before the download starts.
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(3211711911u)));
            }

            // A false result from DownloadFile aborts before any WebClient is created. Busy mode
            // logs it and moves to ActionButton42, while interactive mode shows an error box.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    SetEnabled(actionButton, true);
                    logText = JoinThreeStrings(logText, Module.bn<string>(3350959094u), GetNewLine());
                    PerformButtonClick(ActionButton42);
                }
                else
                {
                    ShowMessageBoxExtended(JoinFourStrings(Module.bq<string>(1862668920u), GetNewLine(), GetNewLine(), Module.bq<string>(4278405228u)), Module.bm<string>(1927957584u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(1121667132u));
                    SetEnabled(actionButton, true);
                }
                return;
            }

            WebClient client;
            // The client is kept in webClient so that other handlers can detect the running
            // download.
            webClient = client = CreateWebClient();

            using (client)
            {
                AddDownloadFileCompletedHandler(webClient, HandleDownloadFinished);
                AddDownloadProgressHandler(webClient, OnActionButtonDownloadProgress);
                // The stopwatch is started just before the asynchronous download, because the
                // progress handler divides by its elapsed seconds.
                StartStopwatch(downloadStopwatch);
                StartDownloadFile(webClient, CreateUri(downloadUrl), JoinThreeStrings(GetStartupPath(), Module.bp<string>(1090044537u), downloadFileName));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetEnabled(actionButton, true);
                logText = JoinThreeStrings(logText, Module.bq<string>(2302989993u), GetNewLine());
                PerformButtonClick(ActionButton42);
            }
            else
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            SetEnabled(actionButton, true);
        }
    }
    private void OnActionButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // The speed is bytes received divided by 1024 and by elapsed seconds. For example,
        // 5,242,880 bytes after 10 s gives 512.
        speedLabel2.Text = string.Format(Module.bm<string>(58457585u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bn<string>(1461781903u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage + Module.bm<string>(1380091907u);
        // The sizes are shown in mebibytes, bytes/1024/1024, so 5,242,880 bytes shows as 5.
        bytesLabel2.Text = string.Format(Module.bm<string>(3811306906u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bm<string>(2349373817u)),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(3987058660u)));
        // totalBytes is refreshed on every progress event. The completion handler compares the
        // file length against this last value.
        totalBytes = e.TotalBytesToReceive;
    }
}
