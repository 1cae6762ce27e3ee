/*
 * Runs one of the form's download tasks: OnUpdateClicked checks the target folder and any existing
 * file, asks whether to download again when IsDownloadNeeded says so, and starts an asynchronous
 * WebClient download into a folder under the startup path. OnStartButton5DownloadProgress updates
 * the speed, percent and size labels, and stores the expected size in totalBytes.
 * OnNotifyCloseButtonDownloadCompleted compares a downloaded file's length with totalBytes and
 * extracts it on a background worker when they match. On a mismatch it retries up to twice through
 * NotifyCloseButtonRetries. While isBusy is set, most failures are logged to logText and the form
 * moves to the next step by clicking another button, instead of showing a dialog.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Management;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Versioning;
using System.Windows.Forms;
using System.Xml.Schema;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

public partial class DownloadForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Handles the end of a download, whether it was cancelled, finished or failed. The stopwatch
    /// is reset and webClient cleared first, so that any later path can begin a new download.
    /// </summary>
    private void OnNotifyCloseButtonDownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(downloadTimer);
            webClient = null;

            // A cancelled download with no connection is treated as lost: the partial file is
            // removed and the progress controls are reset to their idle text.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bq<string>(1107038985u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(4279732528u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(243073265u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bn<string>(2653990523u));
                SetControlText(speedLabel2, Module.br<string>(2350961781u));
                SetControlText(percentLabel2, Module.bn<string>(2861317474u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ShowIdleState();
                }
                SetControlEnabled(NotifyCloseButton, true);
                return;
            }

            // When a cancelled download is seen with a connection still present, the user gets two
            // messages and the retry counter is cleared, so the next attempt gets all its retries.
            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.bo<string>(3133709899u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(4279732528u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(243073265u)));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(statusLabel, Module.br<string>(3798316593u));
                    ShowMessageBox(Module.bp<string>(1806030218u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    NotifyCloseButtonRetries = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(statusLabel, Module.bp<string>(2680720866u));
                    SetControlText(speedLabel2, Module.bq<string>(1867163510u));
                    SetControlText(percentLabel2, Module.bn<string>(2861317474u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(NotifyCloseButton, true);
                }
                return;
            }

            // A complete file is one whose length on disk equals totalBytes, the
            // TotalBytesToReceive value last stored by the progress handler. For example,
            // 10,485,760 bytes on disk against a totalBytes of 10,485,760 starts extraction, while
            // any other length goes to the retry logic.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bo<string>(3849678923u)))) == totalBytes)
            {
                NotifyCloseButtonRetries = 0;
                if (!isBusy)
                {
                    SetControlText(statusLabel2, Module.bp<string>(2024702880u));
                }
                // Extraction runs on a BackgroundWorker so the UI thread stays responsive, and
                // OnRestoreCompleted receives the result.
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveThenDirectories));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnRestoreCompleted));
                RunWorkerAsync(worker);
            }
            else if (NotifyCloseButtonRetries < 2)
            {
                NotifyCloseButtonRetries++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3120513819u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2952920721u)), true);
                }
                SetControlText(messageLabel, Module.br<string>(2917374544u));
                SetControlEnabled(NotifyCloseButton, true);
                // Restarts the download by clicking the button. The button is enabled just before
                // the click and disabled again only if IsDownloading reports that a new download
                // is running.
                ClickButton(NotifyCloseButton);
                if (IsDownloading())
                {
                    SetControlEnabled(NotifyCloseButton, false);
                }
            }
            else
            {
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2625744670u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2952920721u)), true);
                }
                // After the retries are used up, a dialog appears only when the form is not busy.
                // Otherwise the failure is logged and the flow continues with startButton5.
                if (!isBusy)
                {
                    ShowMessageBox(Module.bp<string>(1806030218u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(NotifyCloseButton, true);
                    SetControlText(messageLabel, "");
                    logText = ConcatThreeStrings(logText, Module.bo<string>(3269214148u), GetNewLine());
                    ClickButton(startButton5);
                }
                // The counter is reset here so the next download starts with all its retries
                // again.
                NotifyCloseButtonRetries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bp<string>(2680720866u));
                SetControlText(speedLabel2, Module.bq<string>(1867163510u));
                SetControlText(percentLabel2, Module.bn<string>(2861317474u));
                SetControlText(messageLabel, "");
                SetControlEnabled(NotifyCloseButton, true);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(NotifyCloseButton, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(3269214148u), GetNewLine());
                ClickButton(startButton5);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                NotifyCloseButtonRetries = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bq<string>(124780922u));
                SetControlText(speedLabel2, Module.bn<string>(67114927u));
                SetControlText(percentLabel2, Module.bo<string>(4093824365u));
                SetControlText(messageLabel, "");
                SetControlEnabled(NotifyCloseButton, true);
            }
        }
    }

    /// <summary>
    /// Starts or skips the download for this button, depending on the state of the target folder
    /// and of the file already in it.
    /// </summary>
    private void OnUpdateClicked(object sender, System.EventArgs e)
    {
        try
        {
            // Returns at once when a download is already running, so two downloads never share
            // webClient.
            if (IsDownloading())
            {
                ShowMessageBox(Module.bn<string>(1509011126u), Module.bo<string>(558156451u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PauseDuringRunAll();
            // A stop requested during a busy run ends here: the idle state is shown and the flag
            // is cleared, so the request is handled only once.
            if (isBusy && runAllStopRequested)
            {
                try
                {
                    ShowIdleState();
                    runAllStopRequested = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadGlobalSetting(Module.br<string>(1874321038u));
            // When the loaded setting matches a given value during a busy run, this step is
            // skipped and the flow moves on to LatencyTestButton.
            if (isBusy && StringEquals(settingValue, Module.br<string>(1203480874u)))
            {
                ClickButton(LatencyTestButton);
                return;
            }

            // Matching processes are killed before the folder is touched. Any failure is ignored,
            // so a process that cannot be killed does not stop the update.
            try
            {
                Process[] processes = GetProcessesByName(Module.bo<string>(1500488360u));
                for (int i = 0; i < processes.Length; i++)
                {
                    TryKillProcess(processes[i]);
                }
            }
            catch (Exception)
            {
            }

            SetControlEnabled(startButton5, false);
            LoadConfig(Module.bo<string>(3723723580u));

            // Folder state decides the path. A missing folder is created. A folder without
            // fileName2 is recreated. A folder whose file IsDownloadNeeded reports as out of date
            // is recreated or offered for download. Otherwise the existing file is used and no
            // download happens.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2252000853u))))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1867404612u)));
            }
            else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(659085904u), fileName2)))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2252000853u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3327840770u)));
            }
            else if (IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(659085904u), fileName2), downloadUrl2))
            {
                // While busy or paused, the download is not confirmed with the user and the folder
                // is rebuilt at once.
                if (isBusy || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2252000853u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2145687437u)));
                }
                else
                {
                    DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bp<string>(1946216936u), GetNewLine(), GetNewLine(), Module.bo<string>(2175379095u)), Module.bo<string>(2326882239u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No keeps and runs the existing installer. Yes falls through to rebuild the
                    // folder and download. Cancel, or any other result, only re-enables the
                    // button.
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(startButton5, true);
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(2057356606u)), fileName2);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton5, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2145687437u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3327840770u)));
                }
            }
            else
            {
                SetControlEnabled(startButton5, true);
                if (isBusy)
                {
                    ClickButton(LatencyTestButton);
                }
                else
                {
                    LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(3132181725u)), fileName2);
                }
                return;
            }

            // TryFetchContent is checked before the download starts, and a false result fails the
            // step early.
            if (!TryFetchContent(downloadUrl2))
            {
                if (isBusy)
                {
                    SetControlEnabled(startButton5, true);
                    logText = ConcatThreeStrings(logText, Module.br<string>(2890955923u), GetNewLine());
                    ClickButton(LatencyTestButton);
                }
                else
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(3030942162u), GetNewLine(), GetNewLine(), Module.bn<string>(413447571u)), Module.br<string>(4177446361u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bn<string>(1426631306u));
                    SetControlEnabled(startButton5, true);
                }
                return;
            }

            // Handlers are attached before the stopwatch and download start, so the first progress
            // event finds a running timer. The file is saved as archiveName under the startup
            // folder.
            using (webClient = CreateWebClient())
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnStartButton5DownloadCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnStartButton5DownloadProgress));
                StartStopwatch(downloadTimer);
                StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4215751833u), archiveName));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton5, true);
                logText = ConcatThreeStrings(logText, Module.bp<string>(2611301432u), GetNewLine());
                ClickButton(LatencyTestButton);
                SetControlEnabled(startButton5, true);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(startButton5, true);
            }
        }
    }

    /// <summary>
    /// Runs on each progress event of the download started in OnUpdateClicked.
    /// </summary>
    private void OnStartButton5DownloadProgress(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        // Speed is received bytes divided by 1024 and then by the elapsed seconds, which gives KB
        // per second. For example, 2,097,152 bytes after 4 seconds gives 512.
        speedLabel2.Text = string.Format(Module.bo<string>(2275786637u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bn<string>(2767121769u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.br<string>(2897801590u);
        // Sizes are converted to megabytes by dividing by 1024 twice, so 5,242,880 received bytes
        // shows as 5.
        statusLabel.Text = string.Format(Module.bn<string>(1904789737u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bn<string>(818678890u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(2427289781u)));
        // Stored on each event so the completion check can compare the file on disk with the size
        // the server reported.
        totalBytes = e.TotalBytesToReceive;
    }
}
