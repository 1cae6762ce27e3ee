/*
 * Handles the download button's click and the progress events of the download it starts. The click
 * handler first returns early if a download is already running or a run-all stop is pending. It
 * then ensures a local folder under the startup path exists and, if a local file is already there,
 * compares its version against the one parsed from the page at downloadUrl2. Depending on that
 * result, isBusy/isPaused and the user's answer, it launches the existing file, hands control to
 * startButton5, or clears the folder and downloads anew. The download starts asynchronously, with
 * OnNotifyCloseButtonDownloadProgress updating the labels and progress bar as data arrives.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs once per progress event of the file download started in OnDownloadClick. It reads
    /// downloadTimer, which is started just before the download begins, so speeds are measured from
    /// the start of the transfer.
    /// </summary>
    private void OnNotifyCloseButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is the total bytes so far in KiB divided by elapsed seconds, an average over the
        // whole transfer and not an instantaneous rate. Example: 2,048,000 bytes after 4 s gives
        // 2048000 / 1024 / 4 = 500.
        this.speedLabel2.Text = String.Format(Module.bp<string>(2446169685u), (e.BytesReceived / 1024.0 / this.downloadTimer.Elapsed.TotalSeconds).ToString(Module.bn<string>(2767121769u)));
        // Both sizes are shown in MiB. Example: 5,242,880 received of 10,485,760 total gives 5 and
        // 10 before formatting.
        this.statusLabel.Text = String.Format(Module.bp<string>(3695598232u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(2427289781u)));
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bo<string>(2034577923u);
        this.progressBar2.Value = e.ProgressPercentage;
        // The reported total is kept in a field so code outside this handler can use it after the
        // event.
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadClick(object sender, EventArgs e)
    {
        try
        {
            // A second click while a transfer is running only shows a warning and changes nothing.
            if (IsDownloading() == true)
            {
                ShowMessageBox(Module.bp<string>(1930338417u), Module.bp<string>(915461051u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // PauseDuringRunAll is called before runAllStopRequested is read, so a stop request
            // can be acted on before any folder or network work starts.
            PauseDuringRunAll();
            // When a stop was requested during a run-all, the form returns to idle and the flag is
            // cleared so the next click starts normally.
            if (this.isBusy == true && this.runAllStopRequested == true)
            {
                try
                {
                    ShowIdleState();
                    this.runAllStopRequested = false;
                    return;
                }
                catch (Exception ex)
                {
                    // If ShowIdleState throws, the error is shown, the flag stays set, and the
                    // method continues with the download steps.
                    ShowMessageBox(GetExceptionMessage(ex), Module.bp<string>(3033372340u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            // LoadGlobalSetting delivers its value through the static DownloadForm.settingValue,
            // so this load must come before the comparison on the next line.
            LoadGlobalSetting(Module.bq<string>(3999833621u));
            // In run-all mode this setting can skip the whole download step by clicking
            // startButton5, which moves on to the next step.
            if (this.isBusy == true && StringEquals(DownloadForm.settingValue, Module.br<string>(1203480874u)) == true)
            {
                ClickButton(this.startButton5);
                return;
            }

            // The button stays disabled while the method works. Each later return re-enables it,
            // except the path that starts the file download.
            SetControlEnabled(this.NotifyCloseButton, false);

            // updateNeeded stays false if there is no connection or the version pattern does not
            // match. In either case the existing local file is used as if it were current.
            bool updateNeeded = false;
            // The 64-bit and other branches follow the same steps but use different config keys
            // and path strings.
            if (Is64BitSystem())
            {
                LoadConfig(Module.bo<string>(2392877733u));
                // There are three cases. A missing folder is created. A folder without the
                // expected file is deleted and recreated so nothing left over remains. Only when
                // both exist is the version compared.
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2112276890u))) == false)
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3282756738u)));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(36331606u), this.fileName2)) == false)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2625744670u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3120513819u)));
                }
                else
                {
                    // Check Version
                    if (IsInternetAvailable() == true)
                    {
                        // The client is disposed at the end of the using block, and the field is
                        // then set to null so it does not keep pointing at a disposed object.
                        using (this.webClient = CreateWebClient())
                        {
                            string webFileContents = string.Empty;
                            webFileContents = DownloadText(this.webClient, this.downloadUrl2);
                            Match match = MatchRegex(CreateRegex(Module.bq<string>(3128063985u)), webFileContents);
                            if (IsGroupSuccess(match) == true)
                            {
                                string webVersion = ObjectToText(match);
                                // IsDownloadNeeded receives the local file path and the version
                                // text taken from the regex match.
                                updateNeeded = IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.br<string>(744060437u), this.fileName2), webVersion);
                            }
                        }
                        this.webClient = null;
                    }

                    if (updateNeeded == false)
                    {
                        // With no update needed, an interactive click launches the existing
                        // installer, while a run-all simply advances via startButton5.
                        if (this.isBusy == false)
                        {
                            SetControlEnabled(this.NotifyCloseButton, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(2882950605u)), this.fileName2);
                        }
                        else
                        {
                            SetControlEnabled(this.NotifyCloseButton, true);
                            ClickButton(this.startButton5);
                        }
                        return;
                    }

                    // No dialog is shown while busy or paused. The folder is recreated and
                    // execution falls through to the download.
                    if (this.isBusy == true || this.isPaused == true)
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2625744670u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3282756738u)));
                    }
                    else
                    {
                        // Yes clears the folder and downloads. No launches the file already on
                        // disk. Cancel, or closing the dialog, only re-enables the button.
                        DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.bq<string>(3343766244u), GetNewLine(), GetNewLine(), Module.bp<string>(1618207943u)), Module.bn<string>(1084904516u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (dialogResult == DialogResult.No)
                        {
                            SetControlEnabled(this.NotifyCloseButton, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(2882950605u)), this.fileName2);
                            return;
                        }
                        if (dialogResult != DialogResult.Yes)
                        {
                            SetControlEnabled(this.NotifyCloseButton, true);
                            return;
                        }
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3120513819u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3120513819u)));
                    }
                }
            }
            else
            {
                // Same sequence as the 64-bit branch, with its own config key, regex and paths.
                LoadConfig(Module.bq<string>(3987187016u));
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3120513819u))) == false)
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2112276890u)));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(744060437u), this.fileName2)) == false)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2952920721u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3120513819u)));
                }
                else
                {
                    // Check Version
                    if (IsInternetAvailable() == true)
                    {
                        using (this.webClient = CreateWebClient())
                        {
                            string webFileContents = string.Empty;
                            webFileContents = DownloadText(this.webClient, this.downloadUrl2);
                            Match match = MatchRegex(CreateRegex(Module.bn<string>(1332284976u)), webFileContents);
                            if (IsGroupSuccess(match) == true)
                            {
                                string webVersion = ObjectToText(match);
                                updateNeeded = IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2234730767u), this.fileName2), webVersion);
                            }
                        }
                        this.webClient = null;
                    }

                    if (updateNeeded == false)
                    {
                        if (this.isBusy == false)
                        {
                            SetControlEnabled(this.NotifyCloseButton, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(2882950605u)), this.fileName2);
                        }
                        else
                        {
                            SetControlEnabled(this.NotifyCloseButton, true);
                            ClickButton(this.startButton5);
                        }
                        return;
                    }

                    // As above, busy or paused runs skip the prompt and go straight to clearing
                    // the folder.
                    if (this.isBusy == true || this.isPaused == true)
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2625744670u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2112276890u)));
                    }
                    else
                    {
                        DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.bo<string>(2175379095u)), Module.bo<string>(2326882239u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (dialogResult == DialogResult.No)
                        {
                            SetControlEnabled(this.NotifyCloseButton, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(4194737426u)), this.fileName2);
                            return;
                        }
                        if (dialogResult != DialogResult.Yes)
                        {
                            SetControlEnabled(this.NotifyCloseButton, true);
                            return;
                        }
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3282756738u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3120513819u)));
                    }
                }
            }

            // Connectivity is checked here even though the version check may have done so, because
            // the missing-folder and missing-file paths reach this point without any network
            // check.
            if (IsInternetAvailable() == false)
            {
                // In run-all mode the form is put back to idle before the offline message is
                // shown.
                if (this.isBusy == true)
                {
                    ShowIdleState();
                }

                // If the user answers Yes, a program under the startup path is started. Its
                // failure is reported, and in every outcome the button is re-enabled and the
                // method returns.
                if (ShowMessageBox(JoinStrings(new string[] { Module.bp<string>(689069729u), GetNewLine(), GetNewLine(), Module.bo<string>(3553807283u), GetNewLine(), GetNewLine(), Module.br<string>(2359125290u), GetNewLine(), Module.bp<string>(1158172091u), GetNewLine(), Module.bp<string>(18079875u), GetNewLine(), Module.bq<string>(149349354u), GetNewLine(), Module.bo<string>(2739844975u), GetNewLine(), Module.br<string>(1102440927u), GetNewLine(), Module.bp<string>(876892004u), GetNewLine(), Module.bq<string>(4050127169u), GetNewLine(), GetNewLine(), Module.br<string>(2777117930u) }), Module.bn<string>(64872250u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        StartProcessFromPath(ConcatStrings(GetStartupPath(), Module.br<string>(1149538067u)));
                        SetControlEnabled(this.NotifyCloseButton, true);
                    }
                    catch (Exception ex)
                    {
                        ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        SetControlEnabled(this.NotifyCloseButton, true);
                    }
                    return;
                }

                SetControlEnabled(this.NotifyCloseButton, true);
                return;
            }

            // TryFetchContent probes downloadUrl2 itself, separately from general connectivity, so
            // a reachable network with an unreachable page is handled here.
            if (TryFetchContent(this.downloadUrl2) == false)
            {
                // During a run-all the failure is only appended to logText, and the run continues
                // with the next step instead of showing dialogs.
                if (this.isBusy == true)
                {
                    SetControlEnabled(this.NotifyCloseButton, true);
                    this.logText = ConcatThreeStrings(this.logText, Module.br<string>(184634859u), GetNewLine());
                    ClickButton(this.startButton5);
                    return;
                }

                // Interactively, an error box is shown first, then a Yes/No question. Yes starts a
                // program under the startup path, as in the offline case above.
                ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(269881678u), GetNewLine(), GetNewLine(), Module.br<string>(3021801945u)), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bq<string>(981374632u));
                SetControlEnabled(this.NotifyCloseButton, true);

                if (ShowMessageBox(JoinStrings(new string[] { Module.bq<string>(3017791511u), GetNewLine(), GetNewLine(), Module.bn<string>(418264300u), GetNewLine(), Module.bp<string>(1158172091u), GetNewLine(), Module.br<string>(1899634094u), GetNewLine(), Module.br<string>(814117985u), GetNewLine(), Module.br<string>(1946731234u), GetNewLine(), Module.bp<string>(1751582652u), GetNewLine(), Module.bo<string>(3522908496u), GetNewLine(), Module.br<string>(3829440510u), GetNewLine(), GetNewLine(), Module.bp<string>(2885328311u) }), Module.bp<string>(3563571373u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        StartProcessFromPath(ConcatStrings(GetStartupPath(), Module.bp<string>(3672907704u)));
                        SetControlEnabled(this.NotifyCloseButton, true);
                    }
                    catch (Exception ex)
                    {
                        ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        SetControlEnabled(this.NotifyCloseButton, true);
                    }
                    return;
                }

                SetControlEnabled(this.NotifyCloseButton, true);
                return;
            }

            string downloadPage = string.Empty;
            // Unlike the version check, this client is not wrapped in using, so it stays alive for
            // the progress and completion handlers attached below after this method returns.
            this.webClient = CreateWebClient();
            {
                downloadPage = DownloadText(this.webClient, this.downloadUrl2);
                // The download page is fetched again and searched for the file URL. A failed match
                // throws a WebException so the shared catch below handles it.
                Match fileMatch = MatchRegex(CreateRegex(Module.br<string>(3766157870u)), downloadPage);
                if (IsGroupSuccess(fileMatch) == true)
                {
                    string fileUrl = ObjectToText(fileMatch);
                    // Handlers and the stopwatch are set up before StartFileDownload so the first
                    // progress event already has a running timer.
                    AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(OnNotifyCloseButtonDownloadProgress));
                    StartStopwatch(this.downloadTimer);
                    AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(OnNotifyCloseButtonDownloadCompleted));
                    StartFileDownload(this.webClient, CreateUri(fileUrl), ConcatStrings(GetStartupPath(), Module.bq<string>(243073265u)));
                }
                else
                {
                    throw new WebException();
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure, including the WebException above, clears the client field. It then
            // either logs and advances a run-all or shows the exception message and re-enables the
            // button.
            this.webClient = null;
            if (this.isBusy == true)
            {
                SetControlEnabled(this.NotifyCloseButton, true);
                // startButton5 is clicked after the log entry is added, so the failure is recorded
                // before the next step runs.
                this.logText = ConcatThreeStrings(this.logText, Module.bq<string>(3533959340u), GetNewLine());
                ClickButton(this.startButton5);
                SetControlEnabled(this.NotifyCloseButton, true);
                return;
            }

            ShowMessageBox(GetExceptionMessage(ex), Module.bp<string>(3033372340u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(this.NotifyCloseButton, true);
        }
    }
}
