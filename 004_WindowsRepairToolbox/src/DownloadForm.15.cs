/*
 * Downloads a packaged file into a folder under the startup path and handles the result.
 * StartDownload prepares the folder and compares a version found on the page at downloadUrl with
 * the local copy, asking the user when needed. It then finds a file link on the same page and
 * starts an asynchronous WebClient download with progress and completion handlers attached. The
 * progress handler records totalBytes, and OnDownloadCompleted14 compares the size of the file on
 * disk with that value to choose between extracting on a BackgroundWorker, retrying or giving up.
 * The webClient field holds the active client, and isBusy2 sends errors to logText plus a click on
 * closeButton2 instead of to message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs when an asynchronous file download ends. A cancelled download is reported and the
    /// method returns; otherwise the file on disk is checked against totalBytes, the size last
    /// reported by OnDownloadProgressChanged10.
    /// </summary>
    private void OnDownloadCompleted14(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            // The client field is cleared on every path through this handler, and the catch block
            // clears it too.
            webClient = null;
            // Cancelled with no connectivity: report it, delete the file if present, and reset
            // progress and labels so the form can start another attempt.
            if (IsAsyncCancelled(e) && !CanReachInternet())
            {
                ShowMessage(Module.bs<string>(3501402624u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(3916830430u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bt<string>(2497933035u)));
                }
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bt<string>(2800523112u));
                SetControlText(speedLabel, Module.bs<string>(42642713u));
                SetControlText(percentLabel, Module.bv<string>(3663837993u));
                SetControlText(messageLabel, "");
                if (isBusy2)
                {
                    ResetInterface();
                }
                SetControlEnabled(cancelButton6, true);
            }
            else if (IsAsyncCancelled(e) && CanReachInternet())
            {
                // A cancel while the internet is reachable only shows a message, and unlike the
                // branch above it leaves the labels and the file as they are.
                ShowMessage(Module.bw<string>(502010187u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            // Every cancellation stops here, so the size check and the retries run only for
            // downloads that were not cancelled.
            if (IsAsyncCancelled(e))
            {
                return;
            }
            // A size equal to totalBytes counts as a complete download. If no progress event
            // fired, totalBytes still holds whatever value it had before.
            if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bv<string>(2957451789u)))) == totalBytes)
            {
                if (!isBusy2)
                {
                    SetControlText(statusLabel2, Module.bt<string>(4202158802u));
                }
                // Extraction runs on a BackgroundWorker and HandleDownloadCompleted runs when it
                // finishes. The DoWork delegate is cached in HandlerCache.WorkHandler10 and
                // created only on first use.
                BackgroundWorker worker = CreateWorker();
                AddDoWorkHandler(worker, HandlerCache.WorkHandler10 ?? (HandlerCache.WorkHandler10 = new DoWorkEventHandler(HandlerCache.Instance.ExtractFilteredEntries)));
                AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleDownloadCompleted));
                StartWorker(worker);
            }
            else if (retryCount17 < 2)
            {
                // On a size mismatch the counter goes from 0 to 1, then from 1 to 2, so two
                // retries happen and the third mismatch falls to the final branch.
                retryCount17++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(1821642436u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(2659571558u)), true);
                }
                // cancelButton6 is enabled only around the simulated click and is disabled again
                // right after it.
                SetControlText(messageLabel, Module.bv<string>(541613883u));
                SetControlEnabled(cancelButton6, true);
                ClickButton(cancelButton6);
                SetControlEnabled(cancelButton6, false);
            }
            else
            {
                // With the retries used up, remove the folder and report the failure, through the
                // log and closeButton2 under isBusy2 or a message box otherwise. The counter is
                // then reset so a later download gets two retries again.
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(556867187u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bt<string>(680921442u)), true);
                }
                if (isBusy2)
                {
                    SetControlEnabled(cancelButton6, true);
                    SetControlText(messageLabel, "");
                    logText = ConcatThreeStrings(logText, Module.bu<string>(4129596023u), GetNewLine());
                    ClickButton(closeButton2);
                }
                else
                {
                    ShowMessage(Module.bv<string>(3223759064u), Module.bv<string>(1558773767u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                retryCount17 = 0;
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bv<string>(1842166688u));
                SetControlText(speedLabel, Module.bw<string>(3638864962u));
                SetControlText(percentLabel, Module.bu<string>(4042727670u));
                SetControlText(messageLabel, "");
                SetControlEnabled(cancelButton6, true);
            }
        }
        catch (Exception ex)
        {
            // With isBusy2 set, the error goes to logText and the labels are left untouched.
            // Otherwise the exception message is shown and the same reset as the give-up path
            // runs.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(cancelButton6, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(2286241352u), GetNewLine());
                ClickButton(closeButton2);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount17 = 0;
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bt<string>(2800523112u));
                SetControlText(speedLabel, Module.bu<string>(478830171u));
                SetControlText(percentLabel, Module.bs<string>(718597002u));
                SetControlText(messageLabel, "");
                SetControlEnabled(cancelButton6, true);
            }
        }
    }

    /// <summary>
    /// Prepares the download folder, decides whether a download is needed and starts it. It returns
    /// early when a client is already active, when a pending install is reset, when the existing
    /// copy is current or the user declines, or when TryDownloadFile fails.
    /// </summary>
    private void StartDownload()
    {
        bool isNewer = false;
        string latestVersion = null;
        try
        {
            if (IsClientActive())
            {
                ShowMessage(Module.bw<string>(2470657458u), Module.bs<string>(2987977595u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            ActivateClient();
            if (isBusy2 && isInstallPending)
            {
                // With isBusy2 and an install pending, this call only resets the interface and
                // clears the flag. If the reset throws, the error is shown and the method goes on
                // with the normal flow.
                try
                {
                    ResetInterface();
                    isInstallPending = false;
                    return;
                }
                catch (Exception resetError)
                {
                    ShowMessage(GetExceptionMessage(resetError), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadGlobalSetting(Module.bv<string>(3381744240u));
            if (isBusy2 && StringsEqual(installPath, Module.bs<string>(1925508358u)))
            {
                ClickButton(closeButton2);
                return;
            }
            // Each return after this point re-enables cancelButton6 first, and so does the catch
            // block.
            SetControlEnabled(cancelButton6, false);
            LoadSettingsFromXml(Module.bu<string>(4038243099u));
            // Three cases: a missing folder is created, a folder without fileName in it is deleted
            // and recreated, and a folder that holds fileName goes on to the version check.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(556867187u))))
            {
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bs<string>(556867187u)));
            }
            else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3931605515u), fileName)))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bt<string>(680921442u)), true);
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bs<string>(556867187u)));
            }
            else
            {
                isNewer = false;
                // Without internet isNewer stays false, so the existing copy is launched without
                // downloading, or closeButton2 is clicked under isBusy2.
                if (CanReachInternet())
                {
                    WebClient versionClient = webClient = CreateWebClient();
                    using (versionClient)
                    {
                        string versionPage = string.Empty;
                        versionPage = DownloadStringContent(webClient, downloadUrl);
                        Match versionMatch = MatchRegex(CreateRegex(Module.bw<string>(1823096537u)), versionPage);
                        // If the pattern does not match, isNewer stays false, the same as being
                        // offline.
                        if (IsGroupSuccess(versionMatch))
                        {
                            latestVersion = ObjectToString(versionMatch);
                            isNewer = IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1753680784u), fileName), latestVersion);
                        }
                    }
                    webClient = null;
                }
                if (!isNewer)
                {
                    SetControlEnabled(cancelButton6, true);
                    if (isBusy2)
                    {
                        ClickButton(closeButton2);
                    }
                    else
                    {
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bu<string>(1479523450u)), fileName);
                    }
                    return;
                }
                // When isBusy2 or isPaused is set, the folder is replaced without asking the user.
                if (isBusy2 || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(1821642436u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bw<string>(1821642436u)));
                }
                else
                {
                    // Yes replaces the folder and goes on to the download, No launches the
                    // existing copy, and Cancel or closing the dialog returns with nothing
                    // changed.
                    DialogResult answer = ShowMessage(ConcatFourStrings(Module.bt<string>(1388740962u), GetNewLine(), GetNewLine(), Module.bu<string>(1303076289u)), Module.bw<string>(164527399u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(cancelButton6, true);
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(1566891395u)), fileName);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(cancelButton6, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bs<string>(556867187u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(3675098329u)));
                }
            }
            // TryDownloadFile must succeed for downloadUrl before the page is fetched again for
            // the file link.
            if (!TryDownloadFile(downloadUrl))
            {
                if (isBusy2)
                {
                    SetControlEnabled(cancelButton6, true);
                    logText = ConcatThreeStrings(logText, Module.bw<string>(988009518u), GetNewLine());
                    ClickButton(closeButton2);
                    return;
                }
                ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(3332844317u), GetNewLine(), GetNewLine(), Module.bv<string>(1075625832u)), Module.bv<string>(1558773767u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, Module.bu<string>(1662278579u));
                SetControlEnabled(cancelButton6, true);
                return;
            }
            string downloadPage = string.Empty;
            WebClient downloadClient = webClient = CreateWebClient();
            using (downloadClient)
            {
                // The page is fetched a second time with a new client. If the link pattern does
                // not match, no download starts and the method ends without a message.
                downloadPage = DownloadStringContent(webClient, downloadUrl);
                Match linkMatch = MatchRegex(CreateRegex(Module.bt<string>(3982081467u)), downloadPage);
                if (IsGroupSuccess(linkMatch))
                {
                    string link = ObjectToString(linkMatch);
                    // Both handlers are attached and the stopwatch is started before
                    // DownloadFileAsyncToPath, so the first progress event finds a running clock.
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted15));
                    AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged10));
                    StartStopwatch(stopwatch);
                    DownloadFileAsyncToPath(webClient, CreateUri(link), ConcatStrings(GetStartupPath(), Module.bw<string>(3902760713u)));
                }
            }
        }
        catch (Exception ex)
        {
            // A failure anywhere in preparation clears the client and is reported through the log
            // and closeButton2 or a message box. cancelButton6 is re-enabled in both cases.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(cancelButton6, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(218828957u), GetNewLine());
                ClickButton(closeButton2);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(cancelButton6, true);
        }
    }

    /// <summary>
    /// Updates the speed, percentage and size labels from each progress event and stores
    /// TotalBytesToReceive in totalBytes for the completion size check.
    /// </summary>
    private void OnDownloadProgressChanged10(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by elapsed seconds, so 2,048,000 bytes after
        // 4 seconds gives 500 kilobytes per second before formatting.
        speedLabel.Text = string.Format(Module.bt<string>(1539050991u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(990786988u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bv<string>(43978638u);
        // Sizes are shown in megabytes: 5,242,880 bytes divided by 1024 twice gives 5.
        statusLabel.Text = string.Format(Module.bw<string>(96742812u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bs<string>(1831264018u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bs<string>(1831264018u)));
        // This is overwritten on every event, so when the download ends it holds the last total
        // the server reported.
        totalBytes = e.TotalBytesToReceive;
    }
}
