/*
 * Drives a file download for the form and reacts to how it ends. The cancelButton5 click handler
 * checks the local folder and may ask the user what to do. It then starts an asynchronous
 * WebClient download with completion and progress handlers attached. The progress handler updates
 * progressBar2 and its labels and stores totalBytes. The startButton7 completion handler compares
 * the downloaded file's length with totalBytes, and then prepares the files on a BackgroundWorker,
 * retries through startButton7, or gives up. The handlers share webClient, downloadStopwatch,
 * totalBytes, startButton7Retries and logText, and isBusy switches many branches from message
 * boxes to logging and chained button clicks.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

/// <summary>
/// The Main Program without Windows Design Form update system.
/// </summary>
public partial class AppConfig : Form
{
    #region UpdaterCompleted
    /// <summary>
    /// Runs when the startButton7 download ends, whether it was cancelled, finished or came up
    /// short. The stopwatch is reset and webClient is cleared before any branch, so every outcome
    /// leaves no client referenced; the exception path clears it again.
    /// </summary>
    private void OnStartButton7DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Set stopwatch to stop
            ResetStopwatch(downloadStopwatch);

            // Remove pointer
            webClient = null;

            // A cancelled download shows one of two messages, chosen by whether
            // IsInternetAvailable reports a connection. Both branches remove the file if it is
            // present and reset progressBar2 and the three labels.
            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessageBoxWithDefault(Module.bo<string>(1049055031u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                    if (FileExists(JoinStrings(GetStartupPath(), Module.bo<string>(3888036822u))))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bn<string>(1514240691u)));
                    }

                    // Reset UI to normal
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
                    SetControlText(speedLabel2, Module.bo<string>(1745737952u));
                    SetControlText(percentLabel2, Module.bo<string>(2442420873u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    ShowMessageBoxWithDefault(Module.bp<string>(1761654234u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                    if (FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(1514240691u))))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bq<string>(317192454u)));
                    }

                    // Reset UI to normal
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bq<string>(536491620u));
                    SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                    SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                    SetControlText(messageLabel, "");
                }

                // Enable buttons
                if (!isBusy)
                {
                    SetEnabled(startButton7, true);
                }
                else
                {
                    ResetInterface();
                }
                // Returning here skips the length check below, which would otherwise treat the
                // partial file as a failed attempt and start a retry.
                return;
            }

            // The download counts as complete only when the file on disk is exactly totalBytes
            // long, the size the progress handler records. A shorter or longer file counts as a
            // failed attempt.
            if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bn<string>(1514240691u)))) == totalBytes)
            {
                // Download is complete, prepare the files
                if (!isBusy)
                {
                    SetControlText(statusLabel5, Module.bn<string>(2302606423u));
                }

                // A BackgroundWorker runs CopyDirectoryEntries as its DoWork, and
                // HandleVerifyCompleted runs when it finishes, so the state after a good download
                // is left to that handler.
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.CopyDirectoryEntries));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleVerifyCompleted));
                StartWorkerAsync(worker);
            }
            else if (startButton7Retries >= 2)
            {
                // Too many failed attempts
                startButton7Retries = 0;
                // Gives up on the third failed check. Checks that see 0 and then 1 each retry and
                // bump the counter, so the check after the second retry sees 2 and lands here. The
                // counter is reset so a later start gets the full set of attempts again.
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3163523109u));

                // The folder under the startup path is removed recursively before the error
                // message, so its files from the failed attempts do not remain.
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(1256403497u))))
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(3543427512u)), true);
                }

                ShowMessageBoxWithDefault(Module.bm<string>(2750061764u), Module.bp<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                SetControlText(speedLabel2, Module.bn<string>(3275398497u));
                SetControlText(percentLabel2, Module.bn<string>(26204178u));
                SetControlText(messageLabel, "");
                // The failure is also appended to logText as one line, in addition to the message
                // box.
                logText = JoinThreeStrings(logText, Module.bm<string>(3335287504u), GetNewLine());

                if (!isBusy)
                {
                    SetEnabled(startButton7, true);
                }
                else
                {
                    // In isBusy mode the interface is reset and cancelButton5 is clicked
                    // programmatically, so the sequence carries on without the user.
                    ResetInterface();
                    PerformButtonClick(cancelButton5);
                }
            }
            else
            {
                // Try again
                startButton7Retries++;

                // Retry path. The counter goes up, the folder is deleted recursively, and
                // startButton7 is enabled before being clicked programmatically, so the new
                // attempt goes through it.
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bp<string>(77641263u))))
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(1256403497u)), true);
                }

                SetControlText(messageLabel, Module.bo<string>(2300733263u));
                SetEnabled(startButton7, true);
                PerformButtonClick(startButton7);
            }
        }
        catch (Exception ex)
        {
            // Tell user
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

            //Reset Information
            startButton7Retries = 0;
            // Any exception resets the counter, the progress bar and the labels, so the next start
            // begins from zero attempts.
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bq<string>(536491620u));
            SetControlText(speedLabel2, Module.bo<string>(1745737952u));
            SetControlText(percentLabel2, Module.bo<string>(2442420873u));
            SetControlText(messageLabel, "");
            webClient = null;

            // Set reset buttons
            if (!isBusy)
            {
                SetEnabled(startButton7, true);
            }
            else
            {
                // In isBusy mode the error is logged and cancelButton5 is clicked before
                // startButton7 is enabled again.
                logText = JoinThreeStrings(logText, Module.bm<string>(3335287504u), GetNewLine());
                PerformButtonClick(cancelButton5);
                SetEnabled(startButton7, true);
            }
        }
    }
    #endregion

    #region StartBTN
    /// <summary>
    /// Prepares the local folder and starts the download. It refuses to start while HasWebClient is
    /// true. In isBusy mode it hands off to cancelButton12 when the loaded setting matches.
    /// Otherwise it uses the folder and program file to decide between launching what is installed
    /// and downloading anew.
    /// </summary>
    private void OnCancelButton5Click(object sender, EventArgs e)
    {
        DialogResult res;
        WebClient cli;
        try
        {
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault(Module.bp<string>(3118497390u), Module.bn<string>(3270590430u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            LoadSetting(Module.bp<string>(1972713565u));

            // settingValue is read right after LoadSetting. In isBusy mode a match skips this
            // download entirely.
            if (isBusy && StringEquals(settingValue, Module.bm<string>(372318673u)))
            {
                PerformButtonClick(cancelButton12);
                return;
            }

            // The button stays disabled on the path that starts a download. Every other early
            // return below re-enables it first; the two exits above return before it is disabled.
            SetEnabled(cancelButton5, false);
            ReadConfig(Module.bo<string>(1425041227u));

            if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(728358306u))))
            {
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(1302497930u), programFileName)))
                {
                    // When IsFileOutdated reports the program file as stale against downloadUrl,
                    // isBusy mode wipes and recreates the folder without asking, and otherwise the
                    // user chooses.
                    if (IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bn<string>(3951028943u), programFileName), downloadUrl))
                    {
                        if (isBusy)
                        {
                            DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(327313975u)), true);
                            CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(2491935106u)));
                        }
                        else
                        {
                            // Wait for, if pressed no, start the installed files, if cancelled quit
                            res = ShowMessageBoxWithDefault(JoinFourStrings(Module.bm<string>(2247046442u), GetNewLine(), GetNewLine(), Module.bn<string>(2409673744u)), Module.bm<string>(1066230819u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                            // No launches the existing program from the folder. Cancel or closing
                            // the box just returns. Only Yes falls through to rebuild the folder
                            // and download.
                            if (res == DialogResult.No)
                            {
                                SetEnabled(cancelButton5, true);
                                LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(528988194u)), programFileName);
                                return;
                            }
                            else if (res != DialogResult.Yes)
                            {
                                // Quit
                                SetEnabled(cancelButton5, true);
                                return;
                            }

                            DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(528988194u)), true);
                            CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(528988194u)));
                        }
                    }
                    else
                    {
                        // Files are up to date
                        SetEnabled(cancelButton5, true);
                        // The file is up to date: isBusy mode moves on through cancelButton12, and
                        // otherwise the installed program is launched.
                        if (isBusy)
                        {
                            PerformButtonClick(cancelButton12);
                        }
                        else
                        {
                            LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(728358306u)), programFileName);
                        }
                        return;
                    }
                }
                else
                {
                    // The folder is present but the program file is missing, so the folder is
                    // recreated empty before downloading.
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(2491935106u)), true);
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(528988194u)));
                }
            }
            else
            {
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(728358306u)));
            }

            // DownloadFile(downloadUrl) is checked before any client is created. A false result
            // ends here, with a logged line and a cancelButton12 click in isBusy mode, or a
            // message box otherwise.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    SetEnabled(cancelButton5, true);
                    logText = JoinThreeStrings(logText, Module.bq<string>(4052373394u), GetNewLine());
                    PerformButtonClick(cancelButton12);
                    return;
                }

                ShowMessageBoxExtended(JoinFourStrings(Module.bo<string>(2991337456u), GetNewLine(), GetNewLine(), Module.bo<string>(783513668u)), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bn<string>(3201987645u));
                SetEnabled(cancelButton5, true);
                return;
            }

            // File Strap
            webClient = cli = CreateWebClient();
            // The client is kept in webClient as well as cli. Both handlers are attached and the
            // stopwatch is started before StartDownloadFile, so the first progress event already
            // has a running timer for the speed figure.
            using (cli)
            {
                // Download complete
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCancelButton5DownloadCompleted));

                // progress
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCancelButton5DownloadProgress));

                // start stopwatch
                StartStopwatch(downloadStopwatch);

                // Downloading version
                StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.bn<string>(2754486093u)));
            }
        }
        catch (Exception ex)
        {
            // Reset information
            webClient = null;

            // Handles errors raised before or while the download starts. Without isBusy the
            // message is shown; with it the error is logged and cancelButton12 is clicked.
            // cancelButton5 is re-enabled either way.
            if (!isBusy)
            {
                // Error reporting
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetEnabled(cancelButton5, true);
                logText = JoinThreeStrings(logText, Module.bn<string>(4174779719u), GetNewLine());
                PerformButtonClick(cancelButton12);
            }

            SetEnabled(cancelButton5, true);
        }
    }
    #endregion

    #region DownloadInfo
    /// <summary>
    /// Runs for each progress report. Speed is total bytes received divided by the stopwatch's
    /// elapsed seconds, so it is an average since the start: 2,097,152 bytes after 4 s gives 2048 /
    /// 4 = 512.00 kb/s. Sizes show in units of 1,048,576 bytes with two decimals, so 5,242,880
    /// bytes displays as 5.00mb. totalBytes is overwritten on every report, so the completion check
    /// uses the latest expected size.
    /// </summary>
    private void OnCancelButton5DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Set information
        speedLabel2.Text = string.Format("Speed: {0} kb/s", (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        bytesLabel2.Text = string.Format("{0}mb / {1}mb", (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
                                          (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));

        // Set size to next action
        totalBytes = e.TotalBytesToReceive;
    }
    #endregion
}
