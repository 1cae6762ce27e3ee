/*
 * Downloads a tool archive into a folder under the application's startup path, then checks the
 * saved file and either extracts it, retries or reports a failure. StartDownload7 picks
 * configuration and folder strings by operating-system bitness and asks about reusing an existing
 * copy. It calls DownloadFile, then starts an asynchronous WebClient transfer whose progress and
 * completion events land in the two handlers below. The handlers share the webClient, stopwatch,
 * totalBytes and ProgressMaximum fields with the start method. The isBusy flag sends errors either
 * to message boxes or to logText followed by a click on ToolButtonFour.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Leaves cancelButton6 disabled once a download is under way. Each early return and each error
    /// path re-enables it, while after a successful asynchronous start, re-enabling is left to the
    /// branches of OnDownloadCompleted37.
    /// </summary>
    private void StartDownload7(object sender, EventArgs e)
    {
        try
        {
            // A non-null client means a transfer is still referenced, so a second one is refused
            // with a warning.
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(
                    Module.bv<string>(2417737408u),
                    Module.bw<string>(724462111u),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(cancelButton6, false);

            // The 64-bit and 32-bit branches have the same shape and differ only in the
            // configuration and path strings they load.
            if (Is64BitOperatingSystem())
            {
                LoadConfigXml(Module.bu<string>(3995599351u));

                // A missing folder is simply created. An existing folder that already holds the
                // target file leads to a Yes/No/Cancel prompt instead.
                if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(3155825526u))))
                {
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(3155825526u)));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(954506013u), targetPath)))
                {
                    DialogResult answer = ShowMessageWithDefaultButton(
                        Module.bw<string>(1056750384u),
                        Module.bu<string>(2366237303u),
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);

                    // No keeps the existing copy and launches it with targetPath instead of
                    // downloading again.
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(cancelButton6, true);
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bw<string>(2878814365u)), targetPath);
                        return;
                    }

                    // Any answer other than Yes, such as Cancel or closing the dialog, stops
                    // without changing anything on disk.
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(cancelButton6, true);
                        return;
                    }

                    // The recursive delete and recreate empty the folder, so the new download does
                    // not mix with old files.
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bv<string>(2567773412u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(3155825526u)));
                }
            }
            else
            {
                LoadConfigXml(Module.bv<string>(31831350u));

                if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bw<string>(2878814365u))))
                {
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(3155825526u)));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2602504507u), targetPath)))
                {
                    DialogResult answer = ShowMessageWithDefaultButton(
                        Module.bt<string>(4197616395u),
                        Module.bw<string>(3726997666u),
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);

                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(cancelButton6, true);
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(3078519426u)), targetPath);
                        return;
                    }

                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(cancelButton6, true);
                        return;
                    }

                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bv<string>(2567773412u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(3078519426u)));
                }
            }

            // A false result from DownloadFile ends the attempt. Interactive runs show an error
            // box, while busy runs append to logText and click ToolButtonFour instead.
            if (Is64BitOperatingSystem())
            {
                LoadConfigXml(Module.bt<string>(1275322121u));

                if (!DownloadFile(sourceUrl))
                {
                    if (!isBusy)
                    {
                        ShowMessageWithOptions(
                            ConcatFourStrings(Module.bw<string>(428895189u), GetNewLine(), GetNewLine(), Module.bv<string>(3426736163u)),
                            Module.bs<string>(1441603817u),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand,
                            MessageBoxDefaultButton.Button1,
                            default(MessageBoxOptions),
                            Module.bt<string>(4043172624u));
                        SetControlEnabled(cancelButton6, true);
                        return;
                    }

                    SetControlEnabled(cancelButton6, true);
                    logText = ConcatThreeStrings(logText, Module.bu<string>(106747148u), GetNewLine());
                    ClickButton(ToolButtonFour);
                    return;
                }
            }
            else
            {
                LoadConfigXml(Module.bv<string>(31831350u));

                if (!DownloadFile(sourceUrl))
                {
                    if (!isBusy)
                    {
                        ShowMessageWithOptions(
                            ConcatFourStrings(Module.bw<string>(428895189u), GetNewLine(), GetNewLine(), Module.bs<string>(2927640104u)),
                            Module.bu<string>(2446970154u),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand,
                            MessageBoxDefaultButton.Button1,
                            default(MessageBoxOptions),
                            Module.bu<string>(2010806824u));
                        SetControlEnabled(cancelButton6, true);
                        return;
                    }

                    SetControlEnabled(cancelButton6, true);
                    logText = ConcatThreeStrings(logText, Module.bt<string>(3689786012u), GetNewLine());
                    ClickButton(ToolButtonFour);
                    return;
                }
            }

            // The archive is saved to the startup path joined with this folder and fileName, and
            // the completion handler later measures that same file.
            string targetFolder;
            if (Is64BitOperatingSystem())
            {
                LoadConfigXml(Module.bv<string>(1386126473u));
                targetFolder = Module.bu<string>(2602504507u);
            }
            else
            {
                LoadConfigXml(Module.bv<string>(31831350u));
                targetFolder = Module.bw<string>(3088099430u);
            }

            WebClient client = CreateWebClient();
            // Storing the client in the field is what makes HasWebClient refuse re-entry until a
            // handler or catch block clears it.
            webClient = client;
            try
            {
                // Both handlers are attached and the stopwatch is started before
                // DownloadFileAsync, so the first progress event already has a running clock.
                AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted37);
                AddDownloadProgressHandler(webClient, OnDownloadProgressChanged31);
                StartStopwatch(stopwatch);
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), targetFolder, fileName));
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception exception)
        {
            // Clearing the field lets a later call pass the HasWebClient guard.
            webClient = null;

            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(exception));
                SetControlEnabled(cancelButton6, true);
            }
            else
            {
                SetControlEnabled(cancelButton6, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(118155442u), GetNewLine());
                ClickButton(ToolButtonFour);
            }
        }
    }

    /// <summary>
    /// Speed is bytes over 1024 over elapsed seconds. For example, 2,097,152 bytes after 4 s gives
    /// 2048 / 4 = 512 KB/s. Because the division is in double, zero elapsed time yields Infinity or
    /// NaN rather than an exception.
    /// </summary>
    private void OnDownloadProgressChanged31(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bv<string>(777579660u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bs<string>(1934975668u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bs<string>(2527899218u);
        // Sizes are shown in megabytes, so 5,242,880 bytes becomes 5 MB.
        bytesLabel2.Text = string.Format(
            Module.bs<string>(135154892u),
            (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bt<string>(421087313u)));
        // The completion handler compares the file length against this value. WebClient reports -1
        // when the length is unknown, and then the sizes cannot match.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Branches are tried in order: cancelled while offline, cancelled while online, complete file,
    /// retry while the counter allows, and final failure.
    /// </summary>
    private void OnDownloadCompleted37(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clearing webClient first lets any branch below, including a retry, start a fresh
            // download.
            ResetStopwatch(stopwatch);
            webClient = null;

            // After a cancellation, the partial file is deleted and the progress bar and labels
            // are reset.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bs<string>(1656933268u));

                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(3767688038u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3088099430u), fileName));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                SetControlText(messageLabel, "");

                // In busy mode the recording state is also reset.
                if (isBusy)
                {
                    ResetRecordingState();
                }

                SetControlEnabled(cancelButton6, true);
            }
            else if (IsCancelled(e))
            {
                // This is the same cleanup as the offline case, with a different message. A
                // cancellation that occurs while IsInternetAvailable is false is handled above, so
                // it never reaches here.
                if (IsInternetAvailable())
                {
                    ShowMessage(Module.bt<string>(346322648u));

                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3088099430u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3088099430u), fileName));
                    }

                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                    SetControlText(speedLabel2, Module.bv<string>(4096091595u));
                    SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                    SetControlText(messageLabel, "");

                    if (isBusy)
                    {
                        ResetRecordingState();
                    }

                    SetControlEnabled(cancelButton6, true);
                }
            }
            else if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3088099430u), fileName))) == totalBytes)
            {
                // The download counts as complete only when the file's length on disk equals the
                // totalBytes from the last progress event.
                SetControlText(statusLabel, Module.bu<string>(3224250427u));

                // Extraction runs on a BackgroundWorker through ExtractFromBackup, with
                // OnBackupCompleted handling the result, so the form stays responsive.
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, ExtractFromBackup);
                AddRunWorkerCompletedHandler(worker, OnBackupCompleted);
                RunWorkerAsync(worker);
            }
            else if (ProgressMaximum < 2)
            {
                // ProgressMaximum counts retries after a size mismatch. Trace from 0: the first
                // mismatch makes it 1 and retries, the second makes it 2 and retries, and the
                // third fails because 2 is not below 2.
                ProgressMaximum++;

                if (DirectoryExists(ConcatText(GetStartupPath(), Module.bw<string>(2878814365u))))
                {
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(3155825526u)), true);
                }

                // cancelButton6 is re-enabled before it is clicked, so the button is usable when
                // the click is issued.
                SetControlText(messageLabel, Module.bw<string>(2362021280u));
                SetControlEnabled(cancelButton6, true);
                ClickButton(cancelButton6);
            }
            else
            {
                // Once retries are exhausted, interactive runs show an error box, while busy runs
                // log and move on through ToolButtonFour.
                if (!isBusy)
                {
                    ShowMessageWithDefaultButton(
                        Module.bv<string>(1673363974u),
                        Module.bv<string>(4036657852u),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(cancelButton6, true);
                    logText = ConcatThreeStrings(logText, Module.bv<string>(118155442u), GetNewLine());
                    ClickButton(ToolButtonFour);
                }

                // The counter is reset so the next download again gets two retries, and the
                // progress display is cleared.
                ProgressMaximum = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bw<string>(4170348049u));
                SetControlText(messageLabel, "");
                SetControlEnabled(cancelButton6, true);
            }
        }
        catch (Exception exception)
        {
            // Clearing the field keeps a failure inside this handler from blocking later
            // downloads.
            webClient = null;

            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(exception));
            }
            else
            {
                SetControlEnabled(cancelButton6, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(2571315875u), GetNewLine());
                ClickButton(ToolButtonFour);
            }

            // cancelButton6 is re-enabled whichever reporting path ran.
            SetControlEnabled(cancelButton6, true);
        }
    }
}
