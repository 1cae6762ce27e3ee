/*
 * Handles one step of a download flow on a form: it checks whether a local copy exists, compares
 * it with the version on a remote page, downloads the file when needed, and shows speed, size and
 * percentage while it downloads. StartDownload3 begins the flow and hooks the progress and
 * completion handlers to a WebClient kept in the shared webClient field.
 * OnDownloadProgressChanged5 records totalBytes, and the completion handler checks that value
 * against the file on disk. If the sizes differ it retries. If they match it hands the file to a
 * BackgroundWorker. When isBusy is set, failures are logged to logText and control passes to
 * another button, so the run continues without dialogs.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs when an asynchronous file download ends, whether it finished, was cancelled or failed.
    /// It decides whether to clean up, retry or start extraction.
    /// </summary>
    private void OnDownloadCompleted3(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch and the webClient field are cleared first, so every branch below
            // starts with no download in flight.
            ResetStopwatch(stopwatch);
            webClient = null;
            // On a cancelled download, the two branches differ only in the message and icon, which
            // depend on whether the internet is reachable. Both delete the partial file, reset the
            // progress bar and labels, and enable ToggleButton16 again.
            if (IsDownloadCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBox(Module.bp<string>(402643147u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2537671655u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(3077504131u)));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
                    SetControlText(speedLabel2, Module.br<string>(269765845u));
                    SetControlText(percentLabel2, Module.bp<string>(3154865585u));
                    SetControlText(messageLabel, "");
                    if (isBusy)
                    {
                        ResetUi();
                    }
                    SetControlEnabled(ToggleButton16, true);
                }
                else if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2221991349u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(1904989672u)));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
                    SetControlText(speedLabel2, Module.bn<string>(992591537u));
                    SetControlText(percentLabel2, Module.br<string>(4018017296u));
                    SetControlText(messageLabel, "");
                    if (isBusy)
                    {
                        ResetUi();
                    }
                    SetControlEnabled(ToggleButton16, true);
                }
                return;
            }

            // totalBytes comes from the last progress event. A file on disk that differs from it
            // in length is treated as an incomplete download.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(1904989672u)))) != totalBytes)
            {
                // This allows at most two automatic retries. With retryCount4 at 0 or 1 the
                // counter goes up and the download restarts. A third mismatch, with the counter at
                // 2, falls through to give up.
                if (retryCount4 < 2)
                {
                    retryCount4++;
                    // The partly filled folder is removed before the retry, so the new download
                    // starts into a clean location.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(1903087621u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(352315374u)), true);
                    }
                    SetControlText(messageLabel, Module.bq<string>(4280613917u));
                    // ToggleButton16 is enabled just long enough to be clicked, which restarts the
                    // download. It is then left disabled while the retry runs.
                    SetControlEnabled(ToggleButton16, true);
                    ClickButton(ToggleButton16);
                    SetControlEnabled(ToggleButton16, false);
                    return;
                }

                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(1903087621u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3800220524u)), true);
                }

                // Once the retries are used up, a busy run writes a line to logText and clicks
                // startButton11 to move on. An interactive run shows an error dialog instead.
                if (isBusy)
                {
                    SetControlEnabled(ToggleButton16, true);
                    SetControlText(messageLabel, "");
                    logText = ConcatThreeStrings(logText, Module.bo<string>(1177171000u), GetNewLine());
                    ClickButton(startButton11);
                }
                else
                {
                    ShowMessageBox(Module.br<string>(1916564329u), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                // The counter goes back to zero so the next separate download again gets two
                // retries.
                retryCount4 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
                SetControlText(speedLabel2, Module.bo<string>(2517493795u));
                SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                SetControlText(messageLabel, "");
                SetControlEnabled(ToggleButton16, true);
                return;
            }

            // In busy mode the status label is left alone. Only an interactive run updates it
            // here.
            if (!isBusy)
            {
                SetControlText(statusLabel4, Module.br<string>(823132639u));
            }

            // Once the size check passes, the archive is handled on a BackgroundWorker so the UI
            // thread stays free. OnOpenCompleted runs when the worker finishes.
            BackgroundWorker worker = CreateWorker();
            AddDoWorkHandler(worker, HandlerCache.Instance.ExtractUpdateArchive);
            AddRunWorkerCompletedHandler(worker, OnOpenCompleted);
            RunWorkerAsync(worker);
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ToggleButton16, true);
                logText = ConcatThreeStrings(logText, Module.bq<string>(373173000u), GetNewLine());
                ClickButton(startButton11);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount4 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                SetControlText(percentLabel2, Module.br<string>(4018017296u));
                SetControlText(messageLabel, "");
                SetControlEnabled(ToggleButton16, true);
            }
        }
    }

    /// <summary>
    /// Starts the download step. It refuses to start while a WebClient is active. It reuses an
    /// existing local copy unless the remote version is newer, and otherwise downloads again into a
    /// freshly created folder.
    /// </summary>
    private void StartDownload3(object sender, EventArgs e)
    {
        try
        {
            // A non-empty webClient field means another download is still running, so the user
            // gets a warning and nothing else happens.
            if (HasWebClient())
            {
                ShowMessageBox(Module.bp<string>(1579900957u), Module.bo<string>(233827514u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            afb();

            // In busy mode with needsCleanup set, this call only resets the UI and clears the
            // flag, then returns without downloading.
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

            LoadServerSetting(Module.bq<string>(1235492704u));

            // When busy and installDirectory2 matches a fixed value, this step is skipped by
            // clicking ToggleButton17.
            if (isBusy && StringEquals(installDirectory2, Module.bn<string>(1609486475u)))
            {
                ClickButton(ToggleButton17);
                return;
            }

            SetControlEnabled(startButton11, false);
            LoadConfigFields(Module.br<string>(3669225384u));

            // If the folder exists without the expected file, the folder is deleted. This counts
            // as having no local copy, so the folder is created again below.
            bool localCopyPresent = false;
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(217224914u))))
            {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(316558933u), fileName)))
                {
                    localCopyPresent = true;
                }
                else
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(217224914u)), true);
                }
            }

            if (!localCopyPresent)
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1859376294u)));
            }
            else
            {
                // isNewer stays false when there is no connection or the regex does not match. In
                // those cases the local copy is kept and used.
                bool isNewer = false;
                if (IsInternetAvailable())
                {
                    webClient = CreateWebClient();
                    using (WebClient versionClient = webClient)
                    {
                        string versionPage = DownloadString(webClient, downloadUrl);
                        Match versionMatch = MatchRegex(CreateRegex(Module.bo<string>(3359360418u)), versionPage);
                        if (IsGroupSuccess(versionMatch))
                        {
                            string remoteVersion = ObjectToString(versionMatch);
                            isNewer = IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(316558933u), fileName), remoteVersion);
                        }
                    }
                    webClient = null;
                }

                // With no newer version, startButton11 is enabled again. A busy run goes on to the
                // next step, and an interactive run launches the local file.
                if (!isNewer)
                {
                    SetControlEnabled(startButton11, true);
                    if (isBusy)
                    {
                        ClickButton(ToggleButton17);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(3265175334u)), fileName);
                    }
                    return;
                }

                // Busy or paused runs replace the folder without asking. Interactive runs get a
                // Yes/No/Cancel question.
                if (isBusy || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3265175334u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3292628832u)));
                }
                else
                {
                    DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bp<string>(872968068u), GetNewLine(), GetNewLine(), Module.bp<string>(3428980871u)), Module.bp<string>(585386671u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No keeps the existing copy. It first loads a config entry chosen by whether
                    // the operating system is 64-bit, then launches the copy.
                    if (answer == DialogResult.No)
                    {
                        if (Is64BitOperatingSystem())
                        {
                            LoadConfigFields(Module.bn<string>(200772175u));
                        }
                        else
                        {
                            LoadConfigFields(Module.bo<string>(2624251552u));
                        }
                        SetControlEnabled(startButton11, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(3265175334u)), fileName);
                        return;
                    }

                    // Cancel, or any answer other than Yes, simply enables startButton11 again and
                    // stops.
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton11, true);
                        return;
                    }

                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(4171519027u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3265175334u)));
                }
            }

            // When DownloadFile returns false, a busy run logs the failure and moves on through
            // ToggleButton17. An interactive run shows a dialog.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(startButton11, true);
                    logText = ConcatThreeStrings(logText, Module.bq<string>(155796691u), GetNewLine());
                    ClickButton(ToggleButton17);
                }
                else
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bq<string>(3985913145u), GetNewLine(), GetNewLine(), Module.bq<string>(4053747157u)), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.br<string>(4045120403u));
                    SetControlEnabled(startButton11, true);
                }
                return;
            }

            // The download page is fetched again, and a second regex pulls the file URL from it.
            // No download starts and no handler is attached if the regex does not match.
            webClient = CreateWebClient();
            using (WebClient client = webClient)
            {
                string page = DownloadString(webClient, downloadUrl);
                Match match = MatchRegex(CreateRegex(Module.bn<string>(47208080u)), page);
                if (IsGroupSuccess(match))
                {
                    string fileUrl = ObjectToString(match);
                    AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted4);
                    AddDownloadProgressHandler(webClient, OnDownloadProgressChanged5);
                    // The stopwatch starts just before the download, because the progress handler
                    // divides by its elapsed time to compute speed.
                    StartStopwatch(stopwatch);
                    StartFileDownload(webClient, CreateUri(fileUrl), ConcatStrings(GetStartupPath(), Module.bq<string>(4051894270u)));
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton11, true);
                logText = ConcatThreeStrings(logText, Module.bn<string>(2160981147u), GetNewLine());
                ClickButton(ToggleButton17);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(startButton11, true);
            }
        }
    }

    /// <summary>
    /// Runs on each progress event. It updates the speed, percentage and size labels, and stores
    /// the total size that the completion check relies on.
    /// </summary>
    private void OnDownloadProgressChanged5(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is in kilobytes per second, received bytes / 1024 / elapsed seconds. For example,
        // 2,097,152 bytes after 4 seconds gives 2048 / 4 = 512. The division is floating-point, so
        // an elapsed time of zero gives an infinite or NaN value instead of an exception.
        speedLabel2.Text = string.Format(Module.br<string>(3973011888u), (e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString(Module.bp<string>(3671370869u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(963252592u);
        // Both sizes are shown in megabytes. For example, 5,242,880 received of 10,485,760 total
        // shows as 5 and 10, in the two number formats.
        bytesLabel2.Text = string.Format(Module.bp<string>(1415911092u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(2088198914u)));
        // This value is overwritten on every event, so the completion check compares against the
        // total from the last report.
        totalBytes = e.TotalBytesToReceive;
    }
}
