/*
 * Downloads a file from sourceUrl2 into a folder under the application's startup path and hands it
 * on for further processing. StartDownload looks at local files and the result of a remote check
 * to decide whether to reuse an existing copy, wipe the folder, or fetch the file again. When it
 * fetches, it starts a WebClient with OnDownloadProgressChanged5 and OnDownloadCompleted5
 * attached. The progress handler records totalBytes. The completion handler compares that value
 * with the file's size on disk and then either starts a BackgroundWorker running ExtractEntries or
 * retries up to twice. Throughout, isBusy2 switches error reporting from message boxes to lines
 * appended to logText followed by a click on Button67.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void StartDownload(object sender, EventArgs e)
    {
        try
        {
            // A second request while a download is running is refused with a warning, and Button66
            // is left as it was.
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bv<string>(65395084u), Module.bv<string>(694737714u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Button66 stays disabled for the whole attempt. Every return below re-enables it;
            // only a download that actually starts leaves it disabled until the completion handler
            // runs.
            SetControlEnabled(Button66, false);
            LoadConfig(Module.bu<string>(1129204607u));
            if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bw<string>(788634699u))))
            {
                // If the folder exists but the expected file for targetFolder is missing inside
                // it, the folder is deleted recursively and recreated empty, and the code then
                // goes on to download.
                if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(3806636673u), targetFolder)))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(788634699u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(788634699u)));
                }
                else if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(2647655334u), targetFolder), sourceUrl2))
                {
                    // Reached when CheckRemoteFile returns true for the local copy against
                    // sourceUrl2. Without isBusy2 the user chooses: No keeps and launches the
                    // existing copy, and Yes wipes the folder and downloads again. With isBusy2
                    // the folder is wiped without asking.
                    if (!isBusy2)
                    {
                        DialogResult result = ShowMessageWithOptions(JoinFourStrings(Module.bz<string>(2024905291u), GetNewLine(), GetNewLine(), Module.bw<string>(2461043327u)), Module.bx<string>(2441298818u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.No)
                        {
                            SetControlEnabled(Button66, true);
                            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(1126677577u)), targetFolder);
                            return;
                        }
                        // Any result other than Yes or No, such as Cancel or closing the box,
                        // stops here with Button66 re-enabled.
                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(Button66, true);
                            return;
                        }
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(2626218056u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(23008179u)));
                    }
                    else
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(788634699u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(788634699u)));
                    }
                }
                else
                {
                    // CheckRemoteFile returned false, so the existing copy is used as it is. It is
                    // launched directly, or, when isBusy2 is set, control passes to Button67
                    // instead.
                    SetControlEnabled(Button66, true);
                    if (isBusy2)
                    {
                        ClickButton(Button67);
                        return;
                    }
                    LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(2954098013u)), targetFolder);
                    return;
                }
            }
            else
            {
                // The folder did not exist, so it is created before the download writes into it.
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(788634699u)));
            }
            // TryFetchContent is checked against sourceUrl2 before any file is written; if it
            // fails, nothing is downloaded.
            if (!TryFetchContent(sourceUrl2))
            {
                if (isBusy2)
                {
                    SetControlEnabled(Button66, true);
                    logText = JoinThreeStrings(logText, Module.bu<string>(1402371259u), GetNewLine());
                    ClickButton(Button67);
                    return;
                }
                ShowMessageFull(JoinFourStrings(Module.bx<string>(1414956571u), GetNewLine(), GetNewLine(), Module.bu<string>(3869648546u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bv<string>(1210758156u));
                SetControlEnabled(Button66, true);
                return;
            }
            // The new client is also stored in the webClient field, which the completion handler
            // and both catch blocks set back to null.
            using (WebClient client = webClient = CreateWebClient())
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted5));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged5));
                // The stopwatch has to be running before progress events arrive, because the
                // displayed speed divides by its elapsed seconds.
                StartStopwatch(stopwatch);
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bv<string>(1271900085u), fileName2));
            }
        }
        catch (Exception e2)
        {
            // webClient is cleared before the error is reported, matching the completion handler.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(Button66, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(4029290784u), GetNewLine());
                ClickButton(Button67);
            }
            else
            {
                ShowMessage(GetExceptionMessage(e2));
                SetControlEnabled(Button66, true);
            }
        }
    }

    private void OnDownloadProgressChanged5(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and then by elapsed seconds. For example,
        // 2,048,000 bytes after 4 seconds gives 500.
        speedLabel2.Text = string.Format(Module.bx<string>(2841515515u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bu<string>(2211639030u);
        // Both sizes are divided by 1024 twice, so 5,242,880 bytes is shown as 5.
        bytesLabel2.Text = string.Format(Module.bw<string>(1953428011u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bz<string>(2016324614u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bw<string>(676462689u)));
        // OnDownloadCompleted5 uses this value as the expected size. WebClient reports -1 here
        // when the server sends no length, and a file length can never equal -1.
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted5(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch and webClient are reset first, so every outcome below, including the
            // retries, begins with both reset.
            ResetStopwatch(stopwatch);
            webClient = null;
            // On a cancelled transfer the partial file is deleted and the progress bar and labels
            // return to their idle text. Only the message shown depends on whether the internet is
            // available.
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessage(Module.bv<string>(4151641344u));
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2616078864u), fileName2)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2616078864u), fileName2));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
                    SetControlText(speedLabel2, Module.bx<string>(3407628578u));
                    SetControlText(percentLabel2, Module.bu<string>(3292230584u));
                    SetControlText(messageLabel, "");
                    if (isBusy2)
                    {
                        ResetDisplay();
                    }
                    SetControlEnabled(Button66, true);
                }
                else if (IsInternetAvailable())
                {
                    ShowMessage(Module.bu<string>(175133834u));
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1271900085u), fileName2)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(2240011352u), fileName2));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
                    SetControlText(speedLabel2, Module.bx<string>(3407628578u));
                    SetControlText(percentLabel2, Module.bu<string>(3292230584u));
                    SetControlText(messageLabel, "");
                    if (isBusy2)
                    {
                        ResetDisplay();
                    }
                    SetControlEnabled(Button66, true);
                }
                return;
            }
            // Success is judged by size alone: the file on disk must match totalBytes from the
            // last progress event. Only then does ExtractEntries run on a BackgroundWorker, with
            // OnCleanupCompleted attached to its completion.
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1226124509u), fileName2))) == totalBytes)
            {
                if (!isBusy2)
                {
                    SetControlText(statusLabel, Module.bz<string>(913373778u));
                }
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractEntries));
                AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCleanupCompleted));
                StartWorkerAsync(worker);
                return;
            }
            // On a size mismatch, counter5 allows two automatic retries, while it is 0 and then 1.
            // Each retry deletes the folder if it exists, enables Button66, clicks it and disables
            // it again. A third mismatch falls through to the failure report.
            if (counter5 < 2)
            {
                counter5++;
                if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(23008179u))))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(23008179u)), true);
                }
                SetControlText(messageLabel, Module.bv<string>(843906582u));
                SetControlEnabled(Button66, true);
                ClickButton(Button66);
                SetControlEnabled(Button66, false);
                return;
            }
            // Once the retries are used up, the failure is logged to logText with a click on
            // Button67 under isBusy2, or shown in an error box otherwise.
            if (isBusy2)
            {
                SetControlEnabled(Button66, true);
                SetControlText(messageLabel, "");
                logText = JoinThreeStrings(logText, Module.bw<string>(2143458019u), GetNewLine());
                ClickButton(Button67);
            }
            else
            {
                ShowMessageWithOptions(Module.bv<string>(857349087u), Module.bx<string>(473983210u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            // counter5 goes back to 0, so a later manual attempt again gets two retries, and the
            // display returns to its idle values.
            counter5 = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
            SetControlText(speedLabel2, Module.bw<string>(984818023u));
            SetControlText(percentLabel2, Module.bu<string>(3292230584u));
            SetControlText(messageLabel, "");
            SetControlEnabled(Button66, true);
        }
        catch (Exception e2)
        {
            // Exceptions here are reported the same way as in StartDownload, and Button66 is
            // re-enabled on both branches.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(Button66, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(4029290784u), GetNewLine());
                ClickButton(Button67);
            }
            else
            {
                ShowMessage(GetExceptionMessage(e2));
            }
            SetControlEnabled(Button66, true);
        }
    }
}
