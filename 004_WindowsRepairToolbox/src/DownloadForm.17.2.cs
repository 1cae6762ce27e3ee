/*
 * Downloads a file into a folder under the application's startup path when needed, and reacts to
 * the download's progress and completion. StartDownload2 first checks that folder and, when a copy
 * already exists, compares it with a version scraped from the page at downloadUrl. If a fresh copy
 * is needed, it scrapes the file's link from the same page and starts an asynchronous WebClient
 * transfer. OnDownloadProgressChanged11 updates the labels and records totalBytes.
 * OnDownloadCompleted13 compares totalBytes with the saved file's length and then runs a
 * BackgroundWorker, retries through startButton17, or reports failure. When isBusy is set,
 * failures go to logText and a click on cancelButton11 instead of a message box.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Handles the end of an asynchronous download with four outcomes: cancelled, complete,
    /// retryable or failed. A download counts as complete only when the saved file's length equals
    /// totalBytes, the last TotalBytesToReceive recorded by OnDownloadProgressChanged11. A shorter
    /// file is retried up to twice before the failure is reported.
    /// </summary>
    private void OnDownloadCompleted13(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            // Cleared before any branch runs, and cleared again in the catch block, so the field
            // is null whichever way this handler exits.
            webClient = null;

            // A cancelled download is reported in one of two ways depending on connectivity: a
            // Hand-icon message when no connection is found, an Asterisk one otherwise. Both
            // branches delete a file under the startup path if present and reset the progress bar
            // and labels.
            if (IsDownloadCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBox(Module.bo<string>(1449536266u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(979848499u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(4028704993u)));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
                    SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                    SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3560256484u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(979848499u)));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
                    SetControlText(speedLabel2, Module.bo<string>(2517493795u));
                    SetControlText(percentLabel2, Module.bq<string>(1855218488u));
                    SetControlText(messageLabel, "");
                }

                if (isBusy)
                {
                    ResetUi();
                }
                SetControlEnabled(startButton17, true);
                return;
            }

            // For example, if the last progress event reported 10,485,760 bytes to receive and the
            // file on disk has exactly that length, the work moves to a BackgroundWorker. Any
            // other length falls through to the retry logic.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(3560256484u)))) == totalBytes)
            {
                if (!isBusy)
                {
                    SetControlText(statusLabel4, Module.bp<string>(270873052u));
                }
                // The DoWork handler taken from HandlerCache.Instance runs off the UI thread, and
                // OnBackupCompleted runs when it finishes. This branch returns without re-enabling
                // startButton17.
                BackgroundWorker worker = CreateWorker();
                AddDoWorkHandler(worker, HandlerCache.Instance.ExtractArchiveFiles);
                AddRunWorkerCompletedHandler(worker, OnBackupCompleted);
                RunWorkerAsync(worker);
                return;
            }

            // retryCount19 allows two retries. A first short file moves it from 0 to 1 and a
            // second from 1 to 2. A third sees 2 and falls through to the failure report, which
            // resets it to 0.
            if (retryCount19 < 2)
            {
                retryCount19++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3569424011u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(4064407144u)), true);
                }
                SetControlText(messageLabel, Module.bp<string>(808034046u));
                SetControlEnabled(startButton17, true);
                // startButton17 is enabled only for the programmatic click that starts the next
                // attempt, then disabled again while that attempt runs.
                ClickButton(startButton17);
                SetControlEnabled(startButton17, false);
                return;
            }

            // Once the retries are used up, a folder under the startup path is deleted
            // recursively. The failure is then shown in a message box or, when isBusy is set,
            // appended to logText before cancelButton11 is clicked.
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(1431204958u))))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2905165002u)), true);
            }

            if (!isBusy)
            {
                ShowMessageBox(Module.br<string>(1916564329u), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(startButton17, true);
                SetControlText(messageLabel, "");
                logText = ConcatThreeStrings(logText, Module.bo<string>(1467392552u), GetNewLine());
                ClickButton(cancelButton11);
            }

            // Resetting the counter gives the next user-started download its two retries again.
            retryCount19 = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bp<string>(356957266u));
            SetControlText(speedLabel2, Module.bn<string>(992591537u));
            SetControlText(percentLabel2, Module.bp<string>(3154865585u));
            SetControlText(messageLabel, "");
            SetControlEnabled(startButton17, true);
        }
        catch (Exception ex)
        {
            // Any exception above gets the same reporting and label reset as the exhausted-retry
            // path, except that no folder is deleted.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(startButton17, true);
                logText = ConcatThreeStrings(logText, Module.bq<string>(2883530456u), GetNewLine());
                ClickButton(cancelButton11);
            }

            retryCount19 = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
            SetControlText(speedLabel2, Module.bo<string>(2517493795u));
            SetControlText(percentLabel2, Module.bq<string>(1855218488u));
            SetControlText(messageLabel, "");
            SetControlEnabled(startButton17, true);
        }
    }

    /// <summary>
    /// Starts a download or skips it. It refuses to run while webClient reports a client, then
    /// loads settings and inspects a folder under the startup path. A missing folder, or a missing
    /// fileName inside it, leads straight to a fresh download. An existing copy is replaced only
    /// when the page at downloadUrl shows a newer version. Before the asynchronous transfer begins,
    /// the page is fetched again to find the file's URL.
    /// </summary>
    private void StartDownload2()
    {
        bool isNewer = false;
        WebClient client;
        try
        {
            if (HasWebClient())
            {
                ShowMessageBox(Module.br<string>(1684886340u), Module.bp<string>(520947131u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PrepareDownload();
            // When both isBusy and needsCleanup are set, this call only resets the UI and clears
            // needsCleanup, so a later call does the actual download. If ResetUi throws, the error
            // is shown and the method carries on.
            if (isBusy && needsCleanup)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadServerSetting(Module.bo<string>(2680707741u));
            // With isBusy set, one particular installDirectory2 value cancels the run before the
            // start button is touched.
            if (isBusy && StringEquals(installDirectory2, Module.bp<string>(395453548u)))
            {
                ClickButton(cancelButton11);
                return;
            }

            // Each early return below re-enables startButton17, while paths that reach the final
            // page fetch leave it disabled.
            SetControlEnabled(startButton17, false);
            LoadConfigFields(Module.br<string>(3839992908u));

            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3569424011u))))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3235399950u)));
            }
            else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(2017511626u), fileName)))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2905165002u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3235399950u)));
            }
            else
            {
                // isNewer stays false when no connection is found. In that case the existing copy
                // is launched, or the run is cancelled under isBusy, instead of being replaced.
                isNewer = false;
                if (IsInternetAvailable())
                {
                    webClient = client = CreateWebClient();
                    try
                    {
                        string page = DownloadString(webClient, downloadUrl);
                        Match versionMatch = MatchRegex(CreateRegex(Module.bo<string>(3359360418u)), page);
                        if (IsGroupSuccess(versionMatch))
                        {
                            string remoteVersion = ObjectToString(versionMatch);
                            isNewer = IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(306886303u), fileName), remoteVersion);
                        }
                    }
                    finally
                    {
                        if (client != null)
                        {
                            DisposeObject(client);
                        }
                    }
                    webClient = null;
                }

                if (!isNewer)
                {
                    SetControlEnabled(startButton17, true);
                    if (isBusy)
                    {
                        ClickButton(cancelButton11);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(804924075u)), fileName);
                    }
                    return;
                }

                // With isBusy or isPaused set, a newer version replaces the folder without asking.
                // Otherwise the user chooses: No launches the existing copy, Cancel or closing the
                // box just returns, and only Yes clears the folder for the new download.
                if (isBusy || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3569424011u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2905165002u)));
                }
                else
                {
                    DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bo<string>(3275739841u), GetNewLine(), GetNewLine(), Module.bn<string>(4279413668u)), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(startButton17, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(1516771235u)), fileName);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton17, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3235399950u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1431204958u)));
                }
            }

            // A false result from DownloadFile ends the run with an error, either in a message box
            // or, under isBusy, in logText followed by a click on cancelButton11.
            if (!DownloadFile(downloadUrl))
            {
                if (!isBusy)
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bq<string>(3985913145u), GetNewLine(), GetNewLine(), Module.bo<string>(1232373503u)), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(2983884644u));
                    SetControlEnabled(startButton17, true);
                }
                else
                {
                    SetControlEnabled(startButton17, true);
                    logText = ConcatThreeStrings(logText, Module.bq<string>(2883530456u), GetNewLine());
                    ClickButton(cancelButton11);
                }
                return;
            }

            // The page is downloaded again and a second pattern picks out the file's URL. If
            // nothing matches, no transfer starts and the method ends without a message.
            webClient = client = CreateWebClient();
            try
            {
                string page = DownloadString(webClient, downloadUrl);
                Match fileMatch = MatchRegex(CreateRegex(Module.bp<string>(2584990339u)), page);
                if (IsGroupSuccess(fileMatch))
                {
                    string fileUrl = ObjectToString(fileMatch);
                    AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted14);
                    AddDownloadProgressHandler(webClient, OnDownloadProgressChanged11);
                    // The stopwatch starts just before the transfer, so the progress handler
                    // divides bytes received by the time since the download began.
                    StartStopwatch(stopwatch);
                    StartFileDownload(webClient, CreateUri(fileUrl), ConcatStrings(GetStartupPath(), Module.bq<string>(775748491u)));
                }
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
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                logText = ConcatThreeStrings(logText, Module.bn<string>(258790474u), GetNewLine());
                ClickButton(cancelButton11);
            }
            SetControlEnabled(startButton17, true);
        }
    }

    /// <summary>
    /// Runs on each progress event. It updates the speed, percentage and size labels and stores
    /// TotalBytesToReceive in totalBytes, which OnDownloadCompleted13 compares with the file length
    /// on disk.
    /// </summary>
    private void OnDownloadProgressChanged11(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by elapsed seconds, so 2,097,152 bytes after
        // 4 seconds shows 512. At zero elapsed time the double division gives infinity rather than
        // throwing.
        speedLabel2.Text = string.Format(Module.bn<string>(3960945674u),
            (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bp<string>(3671370869u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2386625858u);
        // Both sizes are divided by 1024 twice before formatting, so 5,242,880 bytes becomes 5.
        bytesLabel2.Text = string.Format(Module.bp<string>(1415911092u),
            (e.BytesReceived / 1024d / 1024d).ToString(Module.bp<string>(2671074553u)),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(3564130736u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
