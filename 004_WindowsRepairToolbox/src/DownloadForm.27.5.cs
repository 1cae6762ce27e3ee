/*
 * Handles the download of a file named by targetPath into a folder under the application's startup
 * path, with progress shown on the form. The download button's handler first checks whether a copy
 * is already present and, if online, compares its version with a version read from a downloaded
 * web page. It then starts an asynchronous WebClient transfer and keeps the client in the shared
 * webClient field. The progress handler updates the labels and records totalBytes, which the
 * completion handler uses to judge whether the saved file is whole. When isBusy is set, outcomes
 * go to logText and a cancel button's click is triggered; otherwise they are shown in message
 * boxes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    //############### Finished Downloading the file #######################//
    private void OnDownloadCompleted34(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clearing webClient first lets the HasWebClient guard in the download button handler
            // accept a new download once this one has ended.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(ViewActionButton2, true);

            // A cancelled transfer leads to one of two messages, depending on whether the internet
            // is reachable; in both cases the partial file is removed.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.cc<string>(1555670254u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.ca<string>(7743740u), targetPath)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3676600021u), targetPath));
                }
                if (isBusy)
                {
                    ResetStatusLabels();
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bx<string>(1870294334u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1498348248u), targetPath)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.cb<string>(1406155592u), targetPath));
                }
                if (isBusy)
                {
                    ResetStatusLabels();
                }
            }

            // The labels are reset for every outcome, including cancellation, before the early
            // return below.
            SetControlText(bytesLabel, Module.cc<string>(1005658685u));
            SetControlText(speedLabel, Module.cb<string>(2527160718u));
            SetControlText(percentLabel, Module.bz<string>(2692730507u));
            if (!isBusy)
            {
                SetControlText(statusGroup, Module.bz<string>(99776502u));
            }
            else
            {
                SetControlText(statusGroup, Module.cc<string>(2112634127u));
            }

            // A cancelled transfer stops here, so the size check and the restart files below only
            // run after a transfer that was not cancelled.
            if (IsCancelled(e))
            {
                return;
            }

            //###### The downloaded file is incomplete ######//
            if (GetFileSize(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3676600021u), targetPath))) != totalBytes)
            {
                // Counter46 permits two retries: mismatches with the counter at 0 and then 1
                // retry, and a third mismatch with it at 2 gives up.
                if (Counter46 >= 2)
                {
                    // In isBusy mode the failure is logged and handed to cancelButton3 rather than
                    // shown in a dialog.
                    if (isBusy)
                    {
                        SetControlEnabled(ViewActionButton2, true);
                        SetControlText(statusGroup, Module.bx<string>(3597059354u));
                        logText = JoinThreeStrings(logText, Module.bx<string>(588040642u), GetNewLine());
                        ClickButton(cancelButton3);
                    }
                    else
                    {
                        ShowMessageBox(Module.cb<string>(3305385530u), Module.cc<string>(457911901u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        // The counter is reset so that a later manual attempt again gets its two
                        // retries.
                        Counter46 = 0;
                        SetProgressValue(progressBar, 0);
                        SetControlEnabled(ViewActionButton2, true);
                        SetControlText(bytesLabel, Module.ca<string>(3478696107u));
                        SetControlText(speedLabel, Module.ca<string>(1615238766u));
                        SetControlText(percentLabel, Module.cb<string>(244013389u));
                        if (!isBusy)
                        {
                            SetControlText(statusGroup, Module.cc<string>(3738441494u));
                        }
                        else
                        {
                            SetControlText(statusGroup, Module.bz<string>(1256224777u));
                        }
                    }
                }
                else
                {
                    // The incomplete file is deleted before the retry so that the next attempt
                    // does not start with it.
                    Counter46++;
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cb<string>(1406155592u), targetPath)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.cc<string>(2625988788u), targetPath));
                    }
                    SetControlText(statusGroup, Module.bz<string>(1851502705u));
                    SetControlEnabled(ViewActionButton2, true);
                    // ViewActionButton2 is enabled only for this click and then disabled again.
                    ClickButton(ViewActionButton2);
                    SetControlEnabled(ViewActionButton2, false);
                }
                return;
            }

            //###### The file is finished and the restart files are written ######//
            SetControlEnabled(ViewActionButton2, true);

            // Opening with append set to false overwrites the file, which receives three lines: a
            // path ending in the current AppDomain's friendly name and two other paths under the
            // startup folder.
            using (StreamWriter writer = CreateStreamWriter(JoinPaths(GetStartupPath(), Module.ca<string>(493281777u)), false))
            {
                WriteLineTo(writer, JoinThreeStrings(GetStartupPath(), Module.cb<string>(3527325387u), GetFriendlyName(GetCurrentDomain())));
                WriteLineTo(writer, JoinPaths(GetStartupPath(), Module.ca<string>(3412239654u)));
                WriteLineTo(writer, JoinPaths(GetStartupPath(), Module.cc<string>(709506840u)));
                CloseWriter(writer);
            }

            // A second file is written in the same overwrite mode; its second line joins
            // targetPath with two paths under the startup folder.
            using (StreamWriter script = CreateStreamWriter(JoinPaths(GetStartupPath(), Module.bx<string>(3693446509u)), false))
            {
                WriteLineTo(script, JoinThreeStrings(Module.ca<string>(251467701u), GetStartupPath(), Module.cc<string>(975954081u)));
                WriteLineTo(script, ConcatStrings(new string[] { targetPath, Module.cc<string>(157072537u), GetStartupPath(), Module.bz<string>(1175474969u), GetStartupPath(), Module.cb<string>(2993105879u) }));
                CloseWriter(script);
            }

            // In isBusy mode control passes to cancelButton3; otherwise a process under the
            // startup folder is launched with a normal window.
            if (isBusy)
            {
                ClickButton(cancelButton3);
            }
            else
            {
                ProcessStartInfo startInfo = CreateStartInfo();
                SetWindowStyle(startInfo, ProcessWindowStyle.Normal);
                SetFileName(startInfo, JoinPaths(GetStartupPath(), Module.cb<string>(2916334720u)));
                StartProcess(startInfo);
            }
        }
        catch (Exception ex)
        {
            // As on the normal path, webClient is cleared so that a failed completion does not
            // block the next download.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ViewActionButton2, true);
                logText = JoinThreeStrings(logText, Module.cc<string>(1860881239u), GetNewLine());
                ClickButton(cancelButton3);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(ViewActionButton2, true);
        }
    }

    //############### Checks for an update and starts the download ###############//
    private void OnDownloadButtonClick3(object sender, EventArgs e)
    {
        try
        {
            // A non-null webClient means a transfer or version check is still running, so a second
            // one is refused.
            if (HasWebClient())
            {
                ShowMessageBox(Module.bx<string>(2856774184u), Module.cc<string>(84074619u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(cancelButton3, false);
            LoadConfig(Module.cb<string>(904514753u));

            // The version check only applies when a copy of the target file already exists;
            // otherwise the flow goes straight to the download.
            if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cc<string>(2625988788u), targetPath)))
            {
                // needsUpdate stays false when the machine is offline or when the regex finds
                // nothing, so in those cases the existing copy is used.
                Boolean needsUpdate = false;

                if (IsInternetAvailable())
                {
                    // The client is also stored in webClient so the guard above sees it during the
                    // synchronous page download.
                    WebClient client = webClient = CreateWebClient();
                    using (client)
                    {
                        string page = string.Empty;
                        page = DownloadText(webClient, Module.bz<string>(4108293067u));
                        Match match = MatchText(CreateRegex(Module.cc<string>(4063192300u)), page);
                        if (IsSuccess(match))
                        {
                            string version = ObjectToText(match);
                            needsUpdate = NeedsUpdate(JoinThreeStrings(GetStartupPath(), Module.ca<string>(7743740u), targetPath), version);
                        }
                    }
                    webClient = null;
                }

                // With no update needed, isBusy mode passes control to cancelButton6, while
                // interactive mode runs an executable from the startup folder with targetPath as
                // its argument.
                if (!needsUpdate)
                {
                    if (isBusy)
                    {
                        SetControlEnabled(cancelButton3, true);
                        ClickButton(cancelButton6);
                        return;
                    }
                    SetControlEnabled(cancelButton3, true);
                    RunProcess(JoinPaths(GetStartupPath(), Module.bx<string>(2593733016u)), targetPath);
                    return;
                }

                // In isBusy mode there is no prompt, so an outdated copy is downloaded again
                // without being deleted first.
                if (!isBusy)
                {
                    DialogResult answer = ShowMessageBox(JoinFourStrings(Module.ca<string>(4017321402u), GetNewLine(), GetNewLine(), Module.bx<string>(4069721320u)), Module.bx<string>(4086567808u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No keeps the existing copy and runs it, Yes deletes it so the download
                    // replaces it, and Cancel only re-enables cancelButton3.
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(cancelButton3, true);
                        RunProcess(JoinPaths(GetStartupPath(), Module.cb<string>(2179123793u)), targetPath);
                        return;
                    }
                    else if (answer == DialogResult.Yes)
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3676600021u), targetPath));
                    }
                    else
                    {
                        SetControlEnabled(cancelButton3, true);
                        return;
                    }
                }
            }

            // A false result from DownloadFile for sourceUrl ends the attempt before any transfer
            // starts, with a logged entry in isBusy mode or a message box otherwise.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(cancelButton3, true);
                    logText = JoinThreeStrings(logText, Module.ca<string>(4135771997u), GetNewLine());
                    ClickButton(cancelButton6);
                    return;
                }
                ShowMessageWithOptions(JoinFourStrings(Module.bx<string>(1366783719u), GetNewLine(), GetNewLine(), Module.cb<string>(320784548u)), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.cc<string>(2322884639u));
                SetControlEnabled(cancelButton3, true);
                return;
            }

            // The configPath folder is created if it does not exist before the transfer starts.
            if (!DirectoryExists(configPath))
            {
                EnsureDirectory(configPath);
            }

            WebClient downloader = webClient = CreateWebClient();
            using (downloader)
            {
                // The handlers are attached before DownloadFileAsyncTo starts the transfer, so the
                // first progress event is not missed.
                AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted35));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged32));
                // The stopwatch starts just before the transfer so that the speed figure covers
                // only transfer time.
                StartStopwatch(stopwatch);
                DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinThreeStrings(GetStartupPath(), Module.bx<string>(3676600021u), targetPath));
            }
        }
        catch (Exception ex)
        {
            // webClient is cleared so that the guard does not reject later clicks after a failure.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(cancelButton3, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(2547717893u), GetNewLine());
                ClickButton(cancelButton6);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(cancelButton3, true);
        }
    }

    //########## Download Progress ################//
    private void OnDownloadProgressChanged32(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is the total received divided by 1024 and by elapsed seconds; for example,
        // 2,097,152 bytes after 4 seconds gives 512 kilobytes per second.
        speedLabel.Text = string.Format(Module.cb<string>(2025519879u), (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(Module.bz<string>(1515716921u)));

        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1532440851u);
        // Both sizes are divided by 1024 twice to give megabytes, so 5,242,880 bytes shows as 5.
        bytesLabel.Text = string.Format(Module.cb<string>(709896954u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ca<string>(2747524224u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ca<string>(2747524224u)));

        // This stored total is the figure the completion handler compares with the file size on
        // disk.
        totalBytes = e.TotalBytesToReceive;
    }
}
