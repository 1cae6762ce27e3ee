/*
 * Handles a click that prepares a folder under the application's startup path and then starts an
 * asynchronous download into it, and reports that download's progress on the form. Before
 * downloading, the handler checks for an active client, for a running process, and for which files
 * already exist in that folder. Depending on what it finds, it may kill processes, delete stale
 * files, recreate the folder, launch an existing executable instead, or ask the user how to
 * proceed. When isBusy2 is set it avoids prompts and stops by clicking cancelButton11. The
 * stopwatch started just before the download is what OnDownloadProgressChanged14 divides by to
 * compute speed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Every path that stops after retryButton2 is disabled re-enables it, except the one that
    /// starts the download, so the button stays off while a transfer runs.
    /// </summary>
    private void StartDownload4(object sender, EventArgs e)
    {
        // These hold the results of the two Yes/No/Cancel prompts: Yes downloads again, No
        // launches what is already there, and Cancel stops.
        DialogResult answer = default(DialogResult), secondAnswer = default(DialogResult);
        WebClient client;
        Process[] processes;
        int index;
        try
        {
            // An active client ends the handler before any button is changed.
            if (IsClientActive())
            {
                ShowMessage(Module.bv<string>(230741972u), Module.bt<string>(267432410u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            ajd();
            // With both flags set, this click only resets the interface and clears
            // isInstallPending, so the next click goes through the full checks. If the reset
            // throws, the error is shown and the checks continue.
            if (isBusy2 && isInstallPending)
            {
                try
                {
                    ResetInterface();
                    isInstallPending = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadGlobalSetting(Module.bs<string>(3797670457u));
            // In busy mode, a matching installPath hands control straight to cancelButton11.
            if (isBusy2 && StringsEqual(installPath, Module.bv<string>(64863557u)))
            {
                ClickButton(cancelButton11);
                return;
            }

            SetControlEnabled(retryButton2, false);
            LoadSettingsFromXml(Module.bu<string>(15954707u));
            // The running-process checks happen only when messageLabel's text differs from the
            // given value.
            if (StringsDiffer(GetControlText(messageLabel), Module.bu<string>(3579852206u)))
            {
                if (isBusy2)
                {
                    // In busy mode a running process stops the handler without asking the user.
                    if (IsProcessRunning(Module.bs<string>(94994485u)))
                    {
                        SetControlEnabled(retryButton2, true);
                        ClickButton(cancelButton11);
                        return;
                    }
                }
                else if (IsProcessRunning(Module.bw<string>(1564905558u)))
                {
                    // Button2 (Cancel) is the default, so pressing Enter leaves the process
                    // running and stops the handler.
                    if (ShowMessage(ConcatFourStrings(Module.bw<string>(2192276513u), GetNewLine(), GetNewLine(), Module.bv<string>(505040717u)), Module.bs<string>(3010739235u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        SetControlEnabled(retryButton2, true);
                        return;
                    }

                    // Failures while killing processes are swallowed, so preparing the download
                    // continues even if some process survives.
                    try
                    {
                        processes = GetProcessesByName(Module.bw<string>(1564905558u));
                        for (index = 0; index < processes.Length; index++)
                        {
                            KillProcess(processes[index]);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // The folder is in one of four states. If it is missing, it is created. If two known
            // files are present, they are inspected further. If one file exists without the other
            // two, it is checked against the server. Any other state wipes and recreates the
            // folder.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bu<string>(1209160753u))))
            {
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bw<string>(2790816620u)));
            }
            else if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(2209065536u))) && FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(1757787264u))))
            {
                // When the third file is absent, the existing copy is touched, a file is created
                // and an executable is launched, and no download happens.
                if (!FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(918784784u))))
                {
                    try
                    {
                        TouchFiles(ConcatStrings(GetStartupPath(), Module.bw<string>(2790816620u)));
                        CreateFileStream(ConcatStrings(GetStartupPath(), Module.bs<string>(4148444055u)));
                        SetControlEnabled(retryButton2, true);
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(1523615365u)), Module.bw<string>(3708061788u));
                        return;
                    }
                    catch (Exception ex)
                    {
                        ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
                else if (IsRemoteSizeLarger(ConcatStrings(GetStartupPath(), Module.bu<string>(2209065536u)), downloadUrl))
                {
                    // Busy or paused runs delete the old files without asking and fall through to
                    // the download.
                    if (isBusy2 || isPaused)
                    {
                        if (FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(1120698398u))))
                        {
                            DeleteFile(ConcatStrings(GetStartupPath(), Module.bw<string>(1120698398u)));
                        }

                        if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(4148444055u))))
                        {
                            DeleteFile(ConcatStrings(GetStartupPath(), Module.bs<string>(4148444055u)));
                        }
                    }
                    else
                    {
                        answer = ShowMessage(JoinLines(new string[] { Module.bv<string>(2034126694u), GetNewLine(), GetNewLine(), Module.bv<string>(1522298832u), GetNewLine(), GetNewLine(), Module.bt<string>(1137595290u) }), Module.bu<string>(3037549820u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(retryButton2, true);
                            LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(1523615365u)), Module.bv<string>(3401428222u));
                            return;
                        }

                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(retryButton2, true);
                            return;
                        }

                        if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(290013479u))))
                        {
                            DeleteFile(ConcatStrings(GetStartupPath(), Module.bv<string>(754458808u)));
                        }

                        if (FileExists(ConcatStrings(GetStartupPath(), Module.bv<string>(1944091178u))))
                        {
                            DeleteFile(ConcatStrings(GetStartupPath(), Module.bu<string>(3305547029u)));
                        }
                    }
                }
                else
                {
                    SetControlEnabled(retryButton2, true);
                    if (!isBusy2)
                    {
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(1215422656u)), Module.bw<string>(3708061788u));
                        return;
                    }

                    ClickButton(cancelButton11);
                    return;
                }
            }
            else if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(290013479u))) && !FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(2209065536u))) && !FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(918784784u))))
            {
                if (IsRemoteSizeLarger(ConcatStrings(GetStartupPath(), Module.bt<string>(1757787264u)), downloadUrl))
                {
                    // Busy or paused runs replace the whole folder without asking before
                    // downloading.
                    if (isBusy2 || isPaused)
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bt<string>(2971755018u)), true);
                        CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(2498988046u)));
                    }
                    else
                    {
                        secondAnswer = ShowMessage(ConcatFourStrings(Module.bw<string>(2548537028u), GetNewLine(), GetNewLine(), Module.bu<string>(1303076289u)), Module.bs<string>(321378508u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (secondAnswer == DialogResult.No)
                        {
                            SetControlEnabled(retryButton2, true);
                            LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(2790816620u)), Module.bv<string>(4072638659u));
                            return;
                        }

                        if (secondAnswer != DialogResult.Yes)
                        {
                            SetControlEnabled(retryButton2, true);
                            return;
                        }

                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(2790816620u)), true);
                        CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bs<string>(2768544235u)));
                    }
                }
                else
                {
                    SetControlEnabled(retryButton2, true);
                    if (isBusy2)
                    {
                        ClickButton(cancelButton11);
                        return;
                    }

                    LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(2768544235u)), Module.bw<string>(320258631u));
                    return;
                }
            }
            else
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(1209160753u)), true);
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(2498988046u)));
            }

            // TryDownloadFile gates the transfer. When it returns false, no WebClient is created.
            if (TryDownloadFile(downloadUrl))
            {
                // The client is stored both in the local used by the finally block and in the
                // webClient field.
                client = webClient = CreateWebClient();
                try
                {
                    // Both handlers are attached before the transfer starts, so no completion or
                    // progress event can fire unobserved.
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted18));
                    AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged14));
                    // The stopwatch starts right before the request so that elapsed time covers
                    // only the transfer.
                    StartStopwatch(stopwatch);
                    DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bu<string>(290013479u)));
                }
                finally
                {
                    if (client != null)
                    {
                        DisposeObject(client);
                    }
                }

                return;
            }

            // When the download is refused, busy mode appends a line to logText and cancels, while
            // interactive mode shows an error dialog.
            if (isBusy2)
            {
                SetControlEnabled(retryButton2, true);
                logText = ConcatThreeStrings(logText, Module.bt<string>(4100611054u), GetNewLine());
                ClickButton(cancelButton11);
                return;
            }

            ShowMessageWithOptions(ConcatFourStrings(Module.bw<string>(1867796910u), GetNewLine(), GetNewLine(), Module.bs<string>(1794045949u)), Module.bw<string>(3031670019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bv<string>(3439300556u));
            SetControlEnabled(retryButton2, true);
        }
        catch (Exception ex)
        {
            // The webClient field is cleared so no half-initialised client stays referenced after
            // a failure.
            webClient = null;
            // In busy mode the failure is logged and cancel is clicked, and the error dialog below
            // is still shown afterwards.
            if (isBusy2)
            {
                SetControlEnabled(retryButton2, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(4127920469u), GetNewLine());
                ClickButton(cancelButton11);
            }

            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(retryButton2, true);
        }
    }

    /// <summary>
    /// Runs for each progress report of the transfer started in StartDownload4 and refreshes the
    /// speed, percent and size labels.
    /// </summary>
    private void OnDownloadProgressChanged14(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and then by elapsed seconds, giving kilobytes
        // per second. For example, 2,097,152 bytes after 4 seconds gives 512.
        speedLabel.Text = string.Format(Module.bs<string>(2467724074u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(592865034u)));
        // ProgressPercentage is reported as 0 to 100, which is assumed to match the progress bar's
        // range.
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage + Module.bw<string>(3909989356u);
        // Both sizes are converted to megabytes by dividing twice by 1024, so 5,242,880 bytes
        // shows as 5.
        statusLabel.Text = string.Format(Module.bs<string>(3143678363u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bt<string>(417742439u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bw<string>(975062149u)));
        // The expected total from the latest report is kept in totalBytes.
        totalBytes = e.TotalBytesToReceive;
    }
}
