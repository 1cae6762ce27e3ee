/*
 * Downloads a file from a link scraped off the page at sourceUrl2, first deciding whether a local
 * copy under the startup path is missing, current or outdated. After the download it checks the
 * saved file's size against the size the server reported, then hands further work to a background
 * worker. StartDownload3 either launches the existing copy, asks the user, or clears the folder
 * and downloads; the two event handlers then report progress and finish the job. The webClient
 * field holds the client in use and is set to null when a check ends or fails. When isBusy2 is
 * true, errors go to logText and a click on cancelButton7 instead of message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs the whole pre-download decision and starts the asynchronous download. On every branch
    /// that ends here, startButton5 is enabled again; on success the completion handler does that
    /// later.
    /// </summary>
    private void StartDownload3()
    {
        try
        {
            // Returns before the button is disabled, so a second start while one is running leaves
            // the button unchanged.
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bw<string>(62828679u), Module.bx<string>(1268808952u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(startButton5, false);
            LoadConfig(Module.bu<string>(3321133093u));

            // Three cases: the folder is missing, so it is created and a download follows; the
            // folder exists but the file for targetFolder does not, so the folder is rebuilt and a
            // download follows; otherwise an update check decides.
            if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(3034436621u))))
            {
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(2947122037u)));
            }
            else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1749471221u), targetFolder)))
            {
                DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(2947122037u)), true);
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(3427188314u)));
            }
            else
            {
                // Stays false when offline or when the version pattern finds nothing, so in those
                // cases the existing copy is launched rather than downloaded again.
                bool updateAvail = false;

                // Check for internet
                if (IsInternetAvailable())
                {
                    WebClient versionClient;
                    // The field and the local variable point to the same client, and the using
                    // block disposes it when the version check ends.
                    webClient = versionClient = CreateWebClient();
                    using (versionClient)
                    {
                        string result = DownloadText(webClient, sourceUrl2);
                        Match version_match = MatchRegex(CreateRegex(Module.bw<string>(4049676028u)), result);
                        if (IsMatchSuccess(version_match))
                        {
                            string result_ver = ConvertToText(version_match);
                            // A true result from CheckRemoteFile, given the local file path and
                            // the matched remote text, leads to a new download below.
                            updateAvail = CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3035955229u), targetFolder), result_ver);
                        }
                    }
                    webClient = null;
                }

                if (!updateAvail)
                {
                    SetControlEnabled(startButton5, true);
                    // In busy mode nothing is launched; clicking cancelButton7 ends the run
                    // instead.
                    if (!isBusy2)
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(2408589935u)), targetFolder);
                    else
                        ClickButton(cancelButton7);
                    return;
                }

                // Busy mode replaces the local copy without asking.
                if (isBusy2)
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(1124510786u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(3427188314u)));
                }
                else
                {
                    // Yes clears the folder and downloads, No launches the existing copy, and
                    // Cancel or closing the box only re-enables the button.
                    DialogResult dialogResult = ShowMessageWithOptions(JoinFourStrings(Module.bu<string>(1240740802u), GetNewLine(), GetNewLine(), Module.bz<string>(1928437540u)), Module.bv<string>(3119600460u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        SetControlEnabled(startButton5, true);
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(2408589935u)), targetFolder);
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton5, true);
                        return;
                    }

                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(2947122037u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2530237776u)));
                }
            }

            // If TryFetchContent fails, the page is never scraped for a link.
            if (!TryFetchContent(sourceUrl2))
            {
                if (isBusy2)
                {
                    SetControlEnabled(startButton5, true);
                    // The log line is appended before the cancel click, so it is already in
                    // logText when that click runs.
                    logText = JoinThreeStrings(logText, Module.bz<string>(53715867u), GetNewLine());
                    ClickButton(cancelButton7);
                }
                else
                {
                    ShowMessageFull(JoinFourStrings(Module.bv<string>(3798232275u), GetNewLine(), GetNewLine(), Module.bv<string>(2682645287u)), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bv<string>(1316996883u));
                    SetControlEnabled(startButton5, true);
                }
                return;
            }

            WebClient wrtDownloader;
            webClient = wrtDownloader = CreateWebClient();
            using (wrtDownloader)
            {
                string pageTxt = DownloadText(webClient, sourceUrl2);
                Match link_match = MatchRegex(CreateRegex(Module.bx<string>(54400889u)), pageTxt);
                if (IsMatchSuccess(link_match))
                {
                    string link = ConvertToText(link_match);
                    // Both handlers are attached before StartDownloadFile, so the first progress
                    // event and the completion event reach them.
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted15));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged13));
                    // The stopwatch starts just before the transfer, so the speed shown in the
                    // progress handler is measured from that point.
                    StartStopwatch(stopwatch);
                    StartDownloadFile(webClient, CreateUri(link), JoinThreeStrings(GetStartupPath(), Module.bv<string>(1378138812u), fileName2));
                }
                else
                {
                    // No link was found, so no download runs and the field is cleared at once.
                    webClient = null;
                    if (isBusy2)
                    {
                        SetControlEnabled(startButton5, true);
                        logText = JoinThreeStrings(logText, Module.bx<string>(1267154495u), GetNewLine());
                        ClickButton(cancelButton7);
                    }
                    else
                    {
                        ShowMessageFull(JoinFourStrings(Module.bv<string>(3798232275u), GetNewLine(), GetNewLine(), Module.bv<string>(2682645287u)), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bv<string>(1316996883u));
                        SetControlEnabled(startButton5, true);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception in the steps above ends here; the field is cleared so the client is
            // not treated as active.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(startButton5, true);
                logText = JoinThreeStrings(logText, Module.bx<string>(1267154495u), GetNewLine());
                ClickButton(cancelButton7);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(startButton5, true);
            }
        }
    }

    /// <summary>
    /// Speed is bytes received / 1024 / elapsed seconds; for example, 2,097,152 bytes after 4 s
    /// gives 2048 / 4 = "(512.00 KB/s)".
    /// </summary>
    private void OnDownloadProgressChanged13(object sender, DownloadProgressChangedEventArgs yE)
    {
        speedLabel2.Text =
            string.Format("({0} KB/s)", (GetBytesReceived(yE) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString("0.00"));
        progressBar2.Value = yE.ProgressPercentage;
        percentLabel2.Text = yE.ProgressPercentage.ToString() + @"%";
        // For example, 5,242,880 of 10,485,760 bytes shows "5.00MB / 10.00MB".
        bytesLabel2.Text =
            string.Format("{0}MB / {1}MB", (yE.BytesReceived / 1024d / 1024d).ToString("0.00"), (yE.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // Saved on each event so the completion handler can compare the file on disk with the size
        // the server last reported.
        totalBytes = yE.TotalBytesToReceive;
    }

    /// <summary>
    /// Handles the end of the download: cancellation, a size check with limited retries, then the
    /// background step.
    /// </summary>
    private void OnDownloadCompleted15(object sender, AsyncCompletedEventArgs cE)
    {
        try
        {
            // Resetting here means the next download measures speed from zero.
            ResetStopwatch(stopwatch);
            webClient = null;

            // A cancelled download deletes any partial file and resets the labels; the message
            // differs depending on whether the internet is reachable.
            if (IsCancelled(cE))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessage(Module.bv<string>(4151641344u));
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(159617399u), fileName2)))
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1453581007u), fileName2));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
                    SetControlText(speedLabel2, Module.bv<string>(2976502188u));
                    SetControlText(percentLabel2, Module.bz<string>(2327165145u));
                    SetControlText(messageLabel, "");
                    if (isBusy2)
                        ResetDisplay();
                    SetControlEnabled(startButton5, true);
                }
                else
                {
                    ShowMessage(Module.bx<string>(335480823u));
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1453581007u), fileName2)))
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1378138812u), fileName2));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
                    SetControlText(speedLabel2, Module.bx<string>(3407628578u));
                    SetControlText(percentLabel2, Module.bw<string>(3635302000u));
                    SetControlEnabled(startButton5, true);
                }
                return;
            }

            #region ===== File Compare =====
            // A length different from totalBytes counts as a failed download.
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1236956690u), fileName2))) != totalBytes)
            {
                // retryCount counts restarts: from 0, the first two mismatches raise it to 1 and 2
                // and restart, and the third gives up.
                if (retryCount >= 2)
                {
                    if (!isBusy2)
                    {
                        ShowMessageWithOptions(Module.bu<string>(2804041578u), Module.bv<string>(3632729828u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        // Only this interactive path sets the counter back to zero; the busy path
                        // leaves it at its current value.
                        retryCount = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.bz<string>(2412914257u));
                        SetControlText(speedLabel2, Module.bz<string>(977685612u));
                        SetControlText(percentLabel2, Module.bw<string>(3635302000u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(startButton5, true);
                    }
                    else
                    {
                        SetControlEnabled(startButton5, true);
                        SetControlText(messageLabel, "");
                        logText = JoinThreeStrings(logText, Module.bu<string>(4118325810u), GetNewLine());
                        ClickButton(cancelButton7);
                    }
                }
                else
                {
                    // The folder is deleted before the restart so the next StartDownload3 run
                    // finds it missing and downloads again.
                    retryCount++;
                    if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bw<string>(2947122037u))))
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3034436621u)), true);
                    SetControlText(messageLabel, Module.bu<string>(4046651692u));
                    // The button is enabled just long enough to be clicked, which starts the next
                    // attempt, then disabled again.
                    SetControlEnabled(startButton5, true);
                    ClickButton(startButton5);
                    SetControlEnabled(startButton5, false);
                }
                return;
            }
            #endregion

            // The status text is set only in interactive mode.
            if (!isBusy2)
                SetControlText(statusLabel, Module.bv<string>(3784789770u));

            // The next step runs off the UI thread through the DoWork handler RestoreArchive, and
            // OnRestoreCompleted receives its result.
            BackgroundWorker backgroundWorker1 = CreateBackgroundWorker();
            AddDoWorkHandler(backgroundWorker1, new DoWorkEventHandler(RestoreArchive));
            AddWorkerCompletedHandler(backgroundWorker1, new RunWorkerCompletedEventHandler(OnRestoreCompleted));
            StartWorkerAsync(backgroundWorker1);
        }
        catch (Exception ex)
        {
            // Errors in this handler are handled like those in StartDownload3: logged and
            // cancelled in busy mode, or shown with the button enabled again.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(startButton5, true);
                logText = JoinThreeStrings(logText, Module.bw<string>(334028730u), GetNewLine());
                ClickButton(cancelButton7);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(startButton5, true);
            }
        }
    }
}
