/*
 * Downloads a file through a WebClient, shows its progress, and then checks or launches the
 * result. The download button's click handler stops if HasWebClient reports a client. If a certain
 * local file exists, it fetches a page, pulls a version out with a regex, and asks NeedsUpdate
 * whether a new download is needed. The download runs asynchronously with HandleDownloadProgress5
 * reporting progress. Both progress handlers store totalBytes, which HandleDownloadCompleted5
 * compares with the file size on disk before it retries or runs a process. The isBusy flag picks
 * between appending to logText and clicking a button, or showing a message box.
 */
using System;

public partial class DownloadForm : System.Windows.Forms.Form
{
    #region Functions

    /// <summary>
    /// Speed is bytes received divided by 1024 and by the stopwatch's elapsed seconds: 2,048,000
    /// bytes after 4 s gives 2000 / 4 = 500. The arithmetic is in double, so a zero elapsed time
    /// gives Infinity or NaN instead of throwing.
    /// </summary>
    private void UpdateProgressDisplay(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.ca<string>(74200193u), (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(Module.cc<string>(2156875135u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage + Module.cc<string>(2782623254u);
        // Both sizes are bytes divided by 1024 twice: 5,242,880 bytes shows as 5. When the server
        // sends no length, WebClient reports TotalBytesToReceive as -1, so the total shows as a
        // tiny negative number.
        bytesLabel.Text = string.Format(Module.bz<string>(1683735766u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ca<string>(2747524224u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.cc<string>(4146828848u)));
        // Kept for HandleDownloadCompleted5, which treats a file whose size differs from this
        // value as incomplete.
        totalBytes = e.TotalBytesToReceive;
    }

    private void HandleDownloadCompleted5(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            // webClient is cleared first here and also first in the catch block.
            webClient = null;

            if (isBusy)
            {
                ResetStatusLabels();
            }

            SetControlText(bytesLabel, Module.cc<string>(1005658685u));
            SetControlText(speedLabel, Module.cb<string>(2527160718u));
            SetControlText(percentLabel, Module.bz<string>(2692730507u));

            if (isBusy)
            {
                SetControlText(statusGroup, Module.cb<string>(4002744767u));
            }
            else
            {
                SetControlText(statusGroup, Module.bx<string>(1352744979u));
            }

            // A cancelled download stops after the labels are reset, so no size check, retry or
            // launch happens.
            if (IsCancelled(e))
            {
                return;
            }

            // Compares the on-disk length of the file at startup path plus targetPath with the
            // total from the last progress event.
            if (GetFileSize(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1498348248u), targetPath))) != totalBytes)
            {
                // Counter54 allows two retries: mismatches raise it 0→1 and then 1→2, each
                // triggering a retry. A third mismatch reaches the failure branch below, which
                // sets it back to 0.
                if (Counter54 < 2)
                {
                    Counter54++;

                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cc<string>(2625988788u), targetPath)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1498348248u), targetPath));
                    }

                    SetControlText(statusGroup, Module.cb<string>(3780804910u));
                    // AboutActionButton is enabled only for the programmatic click and is disabled
                    // again right after.
                    SetControlEnabled(AboutActionButton, true);
                    ClickButton(AboutActionButton);
                    SetControlEnabled(AboutActionButton, false);
                    return;
                }

                // Retries are used up. When busy, a line is added to logText and downloadButton is
                // clicked to carry on. Otherwise an error box is shown.
                if (isBusy)
                {
                    SetControlEnabled(AboutActionButton, true);
                    SetControlText(statusGroup, Module.bz<string>(1256224777u));
                    logText = JoinThreeStrings(logText, Module.ca<string>(4243115079u), GetNewLine());
                    ClickButton(downloadButton);
                }
                else
                {
                    ShowMessageBox(Module.cb<string>(3305385530u), Module.ca<string>(2822009739u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }

                // Resetting the counter gives the next download a fresh pair of retries.
                Counter54 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(AboutActionButton, true);
                SetControlText(bytesLabel, Module.cc<string>(1005658685u));
                SetControlText(speedLabel, Module.bx<string>(2927891607u));
                SetControlText(percentLabel, Module.cb<string>(244013389u));

                if (isBusy)
                {
                    SetControlText(statusGroup, Module.bz<string>(1256224777u));
                }
                else
                {
                    SetControlText(statusGroup, Module.bx<string>(1352744979u));
                }

                return;
            }

            // The size matched. OS bitness decides which config is loaded and which program is
            // run. When busy, downloadButton is clicked instead of running the program.
            if (Is64BitOs())
            {
                LoadConfig(Module.ca<string>(2055329085u));

                if (!isBusy)
                {
                    // targetPath is passed as the argument to the program.
                    RunProcess(JoinPaths(GetStartupPath(), Module.ca<string>(3817172999u)), targetPath);
                }
                else
                {
                    ClickButton(downloadButton);
                }
            }
            else
            {
                LoadConfig(Module.cc<string>(2159139920u));

                if (!isBusy)
                {
                    RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(975954081u)), targetPath);
                }
                else
                {
                    ClickButton(downloadButton);
                }
            }
        }
        catch (System.Exception ex)
        {
            webClient = null;

            if (isBusy)
            {
                SetControlEnabled(AboutActionButton, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(1898522791u), GetNewLine());
                ClickButton(downloadButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }

            // Reached after either branch of the catch, so AboutActionButton is usable again after
            // any exception.
            SetControlEnabled(AboutActionButton, true);
        }
    }

    #region Buttons

    private void OnDownloadButtonClick5(object sender, System.EventArgs e)
    {
        // Stays false unless a version is found online and NeedsUpdate returns true. An offline
        // check or a failed regex therefore counts as "no update needed".
        bool needsUpdate = default;
        System.Net.WebClient client = default;

        try
        {
            if (HasWebClient())
            {
                ShowMessageBox(Module.ca<string>(1585811447u), Module.bz<string>(2564960613u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }

            // The button stays disabled while the download runs and is enabled again only on the
            // paths that end without starting one.
            SetControlEnabled(downloadButton, false);
            LoadConfig(Module.bx<string>(1182359495u));

            // When this file exists, a version check decides whether to download again or use what
            // is already there.
            if (FileExists(JoinPaths(GetStartupPath(), Module.cc<string>(3579384294u))))
            {
                needsUpdate = false;

                if (IsInternetAvailable())
                {
                    // The client is held in webClient only for the page fetch and is cleared again
                    // once the using block has disposed it.
                    webClient = client = CreateWebClient();

                    using (client)
                    {
                        string page = string.Empty;
                        page = DownloadText(webClient, Module.bz<string>(1128328930u));
                        System.Text.RegularExpressions.Match match = MatchText(CreateRegex(Module.bx<string>(2121107629u)), page);

                        if (IsSuccess(match))
                        {
                            string version = ObjectToText(match);
                            // NeedsUpdate compares the file in the startup folder with the version
                            // text taken from the match.
                            needsUpdate = NeedsUpdate(JoinPaths(GetStartupPath(), Module.bx<string>(1179551747u)), version);
                        }
                    }

                    webClient = null;
                }

                if (needsUpdate)
                {
                    if (!isBusy)
                    {
                        // Yes deletes the existing file and falls through to the download. No runs
                        // a program and stops. Cancel, or any other answer, just re-enables the
                        // button.
                        System.Windows.Forms.DialogResult answer = ShowMessageBox(JoinFourStrings(Module.cb<string>(209356714u), GetNewLine(), GetNewLine(), Module.bz<string>(3587371671u)), Module.bx<string>(4086567808u), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);

                        if (answer == System.Windows.Forms.DialogResult.No)
                        {
                            SetControlEnabled(downloadButton, true);
                            RunProcess(JoinPaths(GetStartupPath(), Module.ca<string>(3817172999u)), Module.ca<string>(26842590u));
                            return;
                        }

                        if (answer != System.Windows.Forms.DialogResult.Yes)
                        {
                            SetControlEnabled(downloadButton, true);
                            return;
                        }

                        DeleteFile(JoinPaths(GetStartupPath(), Module.cc<string>(3579384294u)));
                    }
                    else
                    {
                        // When busy, a file is deleted without asking and the download goes ahead.
                        DeleteFile(JoinPaths(GetStartupPath(), Module.bz<string>(1585743238u)));
                    }
                }
                else
                {
                    SetControlEnabled(downloadButton, true);

                    // No download is needed. When busy, the flow moves on to LinkActionButton8.
                    // Otherwise a program in the startup folder is run.
                    if (isBusy)
                    {
                        ClickButton(LinkActionButton8);
                    }
                    else
                    {
                        RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(975954081u)), Module.bz<string>(2480384402u));
                    }

                    return;
                }
            }

            // Reached when the local file is missing or has just been deleted. The download starts
            // only if DownloadFile(sourceUrl) returns true.
            if (DownloadFile(sourceUrl))
            {
                if (!DirectoryExists(configPath))
                {
                    // Creates configPath if it is missing before the download starts.
                    EnsureDirectory(configPath);
                }

                webClient = client = CreateWebClient();

                using (client)
                {
                    // Both handlers are attached before the stopwatch starts and before the
                    // transfer begins, so no early event is missed. The speed calculation measures
                    // from this point.
                    AddDownloadCompletedHandler(webClient, new System.ComponentModel.AsyncCompletedEventHandler(ResetDownloadUi));
                    AddDownloadProgressHandler(webClient, new System.Net.DownloadProgressChangedEventHandler(HandleDownloadProgress5));
                    StartStopwatch(stopwatch);
                    DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), Module.bx<string>(1179551747u)));
                }

                // Returns with downloadButton still disabled.
                return;
            }

            // DownloadFile returned false. When busy, the failure is logged and LinkActionButton8
            // is clicked. Otherwise a message with extra options is shown and the button is
            // re-enabled.
            if (isBusy)
            {
                SetControlEnabled(downloadButton, true);
                logText = JoinThreeStrings(logText, Module.bx<string>(237072142u), GetNewLine());
                ClickButton(LinkActionButton8);
            }
            else
            {
                ShowMessageWithOptions(JoinFourStrings(Module.bx<string>(1366783719u), GetNewLine(), GetNewLine(), Module.bz<string>(3244310940u)), Module.bx<string>(2590038124u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, 0, Module.cb<string>(69506223u));
                SetControlEnabled(downloadButton, true);
            }
        }
        catch (System.Exception ex)
        {
            webClient = null;

            if (isBusy)
            {
                SetControlEnabled(downloadButton, true);
                logText = JoinThreeStrings(logText, Module.cb<string>(1037030627u), GetNewLine());
                ClickButton(LinkActionButton8);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }

            // Re-enabled after either catch branch, so an exception never leaves the button
            // disabled.
            SetControlEnabled(downloadButton, true);
        }
    }

    /// <summary>
    /// Same arithmetic as UpdateProgressDisplay, with different format strings. This is the
    /// progress handler attached to the download that OnDownloadButtonClick5 starts. For example,
    /// 1,572,864 bytes received shows as 1.5 in the size label.
    /// </summary>
    private void HandleDownloadProgress5(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.cb<string>(2025519879u), (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(Module.cc<string>(2156875135u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage + Module.bz<string>(4236692726u);
        bytesLabel.Text = string.Format(Module.cb<string>(709896954u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bz<string>(2807084084u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bz<string>(2807084084u)));
        totalBytes = e.TotalBytesToReceive;
    }

    #endregion

    #endregion
}
