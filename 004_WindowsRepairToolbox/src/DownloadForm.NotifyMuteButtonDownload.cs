/*
 * Downloads, checks and hands off for unpacking a package tied to NotifyMuteButton.
 * StartNotifyMuteButtonDownload64 decides whether a download is needed. It does so from the state
 * of a folder under the startup path and, when the folder holds the expected file, from a version
 * read off the download page. It then reads the package link from the same page and starts an
 * asynchronous file download. OnNotifyMuteButtonDownloadProgress updates the labels and records
 * the expected size in totalBytes. OnNotifyMuteButtonDownloadCompleted compares the file on disk
 * with that size, retries or gives up, or unpacks on a BackgroundWorker. The methods share
 * webClient, downloadTimer, totalBytes, NotifyMuteButtonRetries, isBusy and logText.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Net;
using System.Security.Cryptography;
using Ionic.Zip;
using Microsoft.VisualBasic.Devices;
using System.Management;
using System.Text.RegularExpressions;
using System.Drawing.Drawing2D;

using System.Xml.XPath;

using System.Linq;

using Microsoft.VisualBasic;
using OpenHardwareMonitor.Hardware;
using AForge.Video.DirectShow;
using AForge.Video;

/// <summary>
/// Handles downloading updates from the servers
/// </summary>
public partial class DownloadForm : Form
{

    #region Functions

    /// <summary>
    /// The function that handles the updating process
    /// </summary>
    private void OnNotifyMuteButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The timer is started just before each file download, so resetting it here lets a
            // restarted download measure its speed from zero.
            ResetStopwatch(downloadTimer);
            webClient = null;

            //Download cancelled because the connection was lost
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                // Cancelled with no connection: the user is told, the partially written file under
                // the startup path is deleted, and the progress bar and labels go back to their
                // idle text.
                ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1042411604u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(1042411604u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bp<string>(2680720866u));
                SetControlText(speedLabel2, Module.bo<string>(2502149522u));
                SetControlText(percentLabel2, Module.bo<string>(4093824365u));
                SetControlText(messageLabel, "");
                // The idle view is restored only when isBusy is set; in the other mode only the
                // labels and the button are reset.
                if (isBusy)
                {
                    ShowIdleState();
                }
                SetControlEnabled(NotifyMuteButton, true);
            }

            //Download cancelled while still connected
            else if (IsCancelled(e))
            {
                // Reached only while a connection is still available, because the lost-connection
                // case is tested first.
                ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1042411604u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(1075602433u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bo<string>(278914302u));
                SetControlText(speedLabel2, Module.bn<string>(67114927u));
                SetControlText(percentLabel2, Module.bn<string>(2861317474u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ShowIdleState();
                }
                SetControlEnabled(NotifyMuteButton, true);
            }

            // This is a separate test, not an else branch: both cancel branches above fall through
            // here and skip all of the size check and unpacking.
            if (!IsCancelled(e))
            {
                //Code to handle the status of the downloads
                if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bq<string>(2305215260u)))) != totalBytes)
                {
                    // NotifyMuteButtonRetries counts restarts. A first mismatch takes it from 0 to
                    // 1 and a second from 1 to 2, both restarting the download. A third mismatch
                    // finds 2 and gives up, so there are three attempts in all.
                    if (NotifyMuteButtonRetries >= 2)
                    {
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(4250905198u))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1746341846u)), true);
                        }

                        // Outside isBusy mode the user gets an error, the counter is cleared and
                        // the labels reset; in isBusy mode the failure is logged and
                        // cancelButton13 is clicked to move on.
                        if (!isBusy)
                        {
                            ShowMessageBox(Module.br<string>(2398058921u), Module.br<string>(4177446361u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            NotifyMuteButtonRetries = 0;
                            SetProgressValue(progressBar2, 0);
                            SetControlText(statusLabel, Module.br<string>(3798316593u));
                            SetControlText(speedLabel2, Module.bp<string>(3118066190u));
                            SetControlText(percentLabel2, Module.br<string>(2712800484u));
                            SetControlText(messageLabel, "");
                            SetControlEnabled(NotifyMuteButton, true);
                        }
                        else
                        {
                            SetControlEnabled(NotifyMuteButton, true);
                            SetControlText(messageLabel, "");
                            // A line is appended to logText, followed by a newline, so run-all
                            // failures collect in one log.
                            logText = ConcatThreeStrings(logText, Module.br<string>(2954167804u), GetNewLine());
                            ClickButton(cancelButton13);
                        }
                    }
                    else
                    {
                        // The counter is raised before restarting, so the restarted attempt sees
                        // the new count when it completes.
                        NotifyMuteButtonRetries++;
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1746341846u))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2376274837u)), true);
                        }

                        //Start the download again
                        SetControlText(messageLabel, Module.br<string>(2156974637u));
                        // The button is enabled before being clicked. It is disabled again only if
                        // IsDownloading reports a running download, so a restart that did not
                        // start leaves the button usable.
                        SetControlEnabled(NotifyMuteButton, true);
                        ClickButton(NotifyMuteButton);
                        if (IsDownloading())
                        {
                            SetControlEnabled(NotifyMuteButton, false);
                        }
                    }
                }
                else
                {
                    if (!isBusy)
                    {
                        SetControlText(statusLabel2, Module.bq<string>(4075636332u));
                    }

                    // A matching size counts as success: the retry count starts again from zero
                    // for the next time this section runs.
                    NotifyMuteButtonRetries = 0;
                    // Unpacking runs on a BackgroundWorker off the UI thread;
                    // OnNotifyMuteButtonUnpacked is attached before RunWorkerAsync so it runs once
                    // unpacking ends.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.UnpackNotifyMuteButtonArchive));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnNotifyMuteButtonUnpacked));
                    RunWorkerAsync(worker);
                }
            }
        }
        catch (Exception error)
        {
            // Any failure while handling completion drops the client, clears the retry count and
            // restores the idle labels and button. In isBusy mode it also logs and moves on.
            webClient = null;
            ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            NotifyMuteButtonRetries = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(statusLabel, Module.bp<string>(2680720866u));
            SetControlText(speedLabel2, Module.bn<string>(67114927u));
            SetControlText(percentLabel2, Module.bq<string>(2505309687u));
            SetControlText(messageLabel, "");
            SetControlEnabled(NotifyMuteButton, true);
            if (isBusy)
            {
                logText = ConcatThreeStrings(logText, Module.bq<string>(1545090735u), GetNewLine());
                ClickButton(cancelButton13);
            }
        }
    }

    /// <summary>
    /// Entry point for this section's download: it refuses to overlap another download, honours
    /// run-all stop requests and a global setting, and may launch the installed copy instead of
    /// downloading.
    /// </summary>
    private void StartNotifyMuteButtonDownload64()
    {
        bool needsDownload = false;
        try
        {
            // Only one download at a time: if IsDownloading reports one, the user is warned and
            // nothing else happens.
            if (IsDownloading())
            {
                ShowMessageBox(Module.br<string>(30616152u), Module.bp<string>(915461051u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // PauseDuringRunAll is called before the stop check. A pending stop request in isBusy
            // mode then shows the idle state, and clearing runAllStopRequested keeps the next run
            // from stopping at once.
            PauseDuringRunAll();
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

            LoadGlobalSetting(Module.bp<string>(797058210u));
            // When the loaded setting equals the compared value in isBusy mode, this section is
            // skipped through cancelButton13 before the button is touched.
            if (isBusy && StringEquals(settingValue, Module.bp<string>(4186484471u)))
            {
                ClickButton(cancelButton13);
                return;
            }

            // The button stays disabled from here on. Each early return below re-enables it, and
            // once a download starts the completion handler does.
            SetControlEnabled(NotifyMuteButton, false);
            LoadConfig(Module.bn<string>(4234982790u));

            // A fresh download is forced when the folder is missing, or when it exists but lacks
            // fileName2; in the second case the folder is emptied by deleting and recreating it.
            bool directDownload = false;
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(4250905198u))))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2093301647u)));
                directDownload = true;
            }
            else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(2396409850u), fileName2)))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1746341846u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2376274837u)));
                directDownload = true;
            }

            if (directDownload)
            {
                // For a forced download the page is probed first; if it cannot be fetched,
                // OnNotifyMuteButtonSourceUnavailable reports it and returns the button.
                if (!TryFetchContent(downloadUrl2))
                {
                    OnNotifyMuteButtonSourceUnavailable();
                    return;
                }
            }
            else
            {
                //Compare the installed version with the one on the server
                if (IsInternetAvailable())
                {
                    // The client is stored in webClient as well, so it can be reached from the
                    // field while in use; the field is cleared once the block has disposed it.
                    using (WebClient client = webClient = CreateWebClient())
                    {
                        string response = DownloadText(webClient, downloadUrl2);
                        // needsDownload stays false when there is no connection or the regex finds
                        // no version. In that case the installed copy is used and nothing is
                        // downloaded.
                        Match versionMatch = MatchRegex(CreateRegex(Module.br<string>(3766157870u)), response);
                        if (IsGroupSuccess(versionMatch))
                        {
                            string version = ObjectToText(versionMatch);
                            needsDownload = IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(2396409850u), fileName2), version);
                        }
                    }
                    webClient = null;
                }

                if (!needsDownload)
                {
                    SetControlEnabled(NotifyMuteButton, true);
                    if (!isBusy)
                    {
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1768267721u)), fileName2);
                    }
                    else
                    {
                        ClickButton(cancelButton13);
                    }
                    return;
                }

                // In isBusy or paused mode an update is taken without asking: the folder is
                // emptied and the download proceeds.
                if (isBusy || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2093301647u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2376274837u)));
                }
                else
                {
                    // Yes empties the folder and downloads; No launches the installed copy; Cancel
                    // or closing the box only re-enables the button.
                    DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bp<string>(1946216936u), GetNewLine(), GetNewLine(), Module.bn<string>(1963688412u)),
                        Module.bp<string>(743517295u),
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(NotifyMuteButton, true);
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(973806035u)), fileName2);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(NotifyMuteButton, true);
                        return;
                    }

                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(4250905198u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2376274837u)));
                }
            }

            //Download the package
            using (WebClient client = webClient = CreateWebClient())
            {
                // Every path that reaches here reads the page again, this time to pull the package
                // link out with a second regex.
                string page = DownloadText(webClient, downloadUrl2);
                Match linkMatch = MatchRegex(CreateRegex(Module.bn<string>(1332284976u)), page);
                if (IsGroupSuccess(linkMatch))
                {
                    string packageUrl = ObjectToText(linkMatch);
                    // Both handlers are attached and the timer started before StartFileDownload,
                    // so no progress or completion event is missed and speed is timed from the
                    // start.
                    AddDownloadFileCompletedHandler(webClient, OnNotifyMuteButtonDownloadCompleted);
                    AddDownloadProgressHandler(webClient, OnNotifyMuteButtonDownloadProgress);
                    StartStopwatch(downloadTimer);
                    StartFileDownload(webClient, CreateUri(packageUrl), ConcatStrings(GetStartupPath(), Module.bp<string>(1747956048u)));
                }
                else
                {
                    webClient = null;
                    OnNotifyMuteButtonSourceUnavailable();
                }
            }
        }
        catch (Exception ex)
        {
            // Any error during setup is shown, the button returned and the client dropped; in
            // isBusy mode the failure is also logged and the run moves on.
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(NotifyMuteButton, true);
            if (isBusy)
            {
                logText = ConcatThreeStrings(logText, Module.br<string>(2954167804u), GetNewLine());
                ClickButton(cancelButton13);
            }
            webClient = null;
        }
    }

    /// <summary>
    /// StartNotifyMuteButtonDownload64's answer when its download page cannot be fetched or holds no download link:
    /// in the "run all" mode it logs the failure and goes on to the next section, else it says so;
    /// either way the section's button is given back.
    /// </summary>
    private void OnNotifyMuteButtonSourceUnavailable()
    {
        if (isBusy)
        {
            SetControlEnabled(NotifyMuteButton, true);
            logText = ConcatThreeStrings(logText, Module.br<string>(2954167804u), GetNewLine());
            ClickButton(cancelButton13);
        }
        else
        {
            ShowMessageBoxFull(ConcatFourStrings(Module.bq<string>(2878832694u), GetNewLine(), GetNewLine(), Module.br<string>(3021801945u)),
                Module.bq<string>(2494976450u),
                MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1, 0, Module.bp<string>(935872825u));
            SetControlEnabled(NotifyMuteButton, true);
        }
    }

    private void OnNotifyMuteButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024, over elapsed seconds. For example, 2,097,152
        // bytes after 4 seconds gives 2048 / 4 = 512.
        speedLabel2.Text = string.Format(Module.bo<string>(2275786637u), ((GetBytesReceived(e) / 1024d) / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.br<string>(2897801590u);
        // Sizes are shown in units of 1024 × 1024 bytes; for example, 5,242,880 bytes received out
        // of 10,485,760 gives 5 and 10.
        statusLabel.Text = string.Format(Module.bq<string>(3831679636u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(2427289781u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(640948751u)));
        // The expected total is kept on every progress event; the completion handler compares the
        // downloaded file's length against it to decide between success and a retry.
        totalBytes = e.TotalBytesToReceive;
    }
    #endregion
}
