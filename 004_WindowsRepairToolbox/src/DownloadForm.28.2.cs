/*
 * Downloads a file into a folder under the application's startup path, checks it and launches it,
 * updating the form's labels and progress bar as it goes. The start handler uses the 64-bit check,
 * the state of the local folder and IsRemoteFileNewer to choose between reusing the existing file,
 * asking the user, or fetching a fresh copy with a WebClient kept in webClient. The progress
 * handler updates the speed, percent and size labels and records totalBytes. The completion
 * handler later compares totalBytes with the saved file's length to decide between retrying,
 * failing and launching. Throughout, isBusy replaces message boxes with logText entries and
 * programmatic button clicks.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs when a download finishes, whether or not it was cancelled. It first clears webClient,
    /// resets the stopwatch and progress bar, and re-enables ToggleButton44, so the form is idle
    /// before the outcome is examined.
    /// </summary>
    private void OnDownloadCompleted23(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(ToggleButton44, true);

            // Cancelled downloads are split by whether the internet is reachable. Without a
            // connection, the partial file is deleted and, under isBusy, the UI is reset; with
            // one, only a message is shown.
            if (IsDownloadCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBox(Module.bq<string>(1843875150u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1433693584u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(1144293968u)));
                    }
                    if (isBusy)
                    {
                        ResetUi();
                    }
                }
                else
                {
                    ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }

                // Both cancel cases end by clearing the status labels. Under isBusy, a log line is
                // added and startButton6 is clicked.
                SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
                SetControlText(speedLabel2, Module.bn<string>(992591537u));
                SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                SetControlText(messageLabel, Module.bp<string>(2901406009u));
                SetControlEnabled(ToggleButton44, true);
                if (isBusy)
                {
                    logText = ConcatThreeStrings(logText, Module.bn<string>(270130278u), GetNewLine());
                    ClickButton(startButton6);
                }
                return;
            }

            // ToggleButton44 stays disabled while the finished file is verified.
            SetControlEnabled(ToggleButton44, false);
            SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
            if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1481240546u))))
            {
                DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(1481240546u)));
            }

            // The saved file's length must equal totalBytes, the size last recorded by
            // OnDownloadProgressChanged20; on a mismatch the file is deleted.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bq<string>(1144293968u)))) != totalBytes)
            {
                DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(1144293968u)));
                // Retries run while retryCount30 is below 2. A first mismatch moves it from 0 to 1
                // and retries, a second moves it from 1 to 2 and retries, and a third falls
                // through to the failure path, which resets it to 0. Each retry deletes the folder
                // first and re-clicks startButton6.
                if (retryCount30 < 2)
                {
                    retryCount30++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(830667684u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(251303841u)), true);
                    }
                    ClickButton(startButton6);
                    return;
                }

                // Giving up removes the folder and resets the counter and progress. It then either
                // hands on to ToggleButton44 under isBusy or shows an error box.
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(4052270663u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(4052270663u)), true);
                }
                retryCount30 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(messageLabel, "");
                SetControlEnabled(ToggleButton44, true);
                if (isBusy)
                {
                    ResetUi();
                    ClickButton(ToggleButton44);
                }
                else
                {
                    ShowMessageBox(Module.bq<string>(1603812165u), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                return;
            }

            // Success clears the retry count, so the next download starts with its own two
            // retries.
            retryCount30 = 0;
            SetControlText(speedLabel2, Module.bq<string>(2276774881u));
            SetControlText(percentLabel2, Module.bq<string>(1855218488u));
            SetControlText(messageLabel, "");
            SetControlEnabled(ToggleButton44, true);
            // Under isBusy the next step is triggered by clicking ToggleButton44; otherwise the
            // downloaded file is launched from the folder.
            if (isBusy)
            {
                ResetUi();
                ClickButton(ToggleButton44);
            }
            else
            {
                LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(830667684u)), Module.bo<string>(2880774136u));
            }
        }
        catch (Exception ex)
        {
            // An exception anywhere in the checks above lands here, and webClient is cleared
            // either way. Under isBusy the failure is logged and startButton6 is clicked;
            // otherwise the exception text is shown and the labels and counter are reset.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ToggleButton44, true);
                logText = ConcatThreeStrings(logText, Module.bp<string>(2541206509u), GetNewLine());
                ClickButton(startButton6);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount30 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                SetControlText(speedLabel2, Module.bn<string>(992591537u));
                SetControlText(percentLabel2, Module.bq<string>(1855218488u));
                SetControlText(messageLabel, "");
                SetControlEnabled(ToggleButton44, true);
            }
        }
    }

    /// <summary>
    /// Starts or skips a download. It returns early when HasWebClient is true; otherwise it
    /// prepares state, loads settings and inspects the local copy before downloading.
    /// </summary>
    private void OnStartClicked3(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBox(Module.br<string>(1684886340u), Module.bq<string>(4293810142u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PrepareDownload();
            // When both isBusy and needsCleanup are set, the UI is reset, the flag is cleared and
            // nothing is downloaded. If that reset throws, the error is shown and the method
            // carries on with the normal start.
            if (isBusy && needsCleanup)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception cleanupError)
                {
                    ShowMessageBox(GetExceptionMessage(cleanupError), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadServerSetting(Module.bo<string>(1303038729u));
            // Under isBusy, a match between installDirectory2 and a value from Module.bn skips
            // this download and passes control to ToggleButton53.
            if (isBusy && StringEquals(installDirectory2, Module.bn<string>(1609486475u)))
            {
                ClickButton(ToggleButton53);
                return;
            }

            // startButton6 is disabled from here on, and each branch below that returns before the
            // download starts enables it again.
            SetControlEnabled(startButton6, false);
            DialogResult answer;
            // The 64-bit check selects which key LoadConfigFields reads; the two branches then
            // follow the same pattern.
            if (Is64BitOperatingSystem())
            {
                LoadConfigFields(Module.br<string>(579650685u));
                // A missing folder is created, and a folder that lacks fileName is recreated
                // empty; in both cases the code falls through to the download.
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1891327405u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(963275527u)));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3256973150u), fileName)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(963275527u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(963275527u)));
                }
                else if (IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(963147624u), fileName), downloadUrl))
                {
                    if (isBusy || isPaused)
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(828232353u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3099099090u)));
                    }
                    else
                    {
                        answer = ShowMessageBox(ConcatFourStrings(Module.bn<string>(3183806291u), GetNewLine(), GetNewLine(), Module.br<string>(850235746u)), Module.br<string>(883989802u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(startButton6, true);
                            LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(963275527u)), fileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(startButton6, true);
                            return;
                        }
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(963275527u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3024881125u)));
                    }
                }
                else
                {
                    // The local copy is current, so nothing is downloaded. The file is launched,
                    // or under isBusy control moves on to ToggleButton53.
                    SetControlEnabled(startButton6, true);
                    if (isBusy)
                    {
                        ClickButton(ToggleButton53);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(828232353u)), fileName);
                    }
                    return;
                }
            }
            else
            {
                // Same sequence as the 64-bit branch, with a different config key and folder paths
                // taken from other Module calls.
                LoadConfigFields(Module.bn<string>(98546029u));
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3099099090u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(828232353u)));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1482252683u), fileName)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(963275527u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(963275527u)));
                }
                else if (IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3256973150u), fileName), downloadUrl))
                {
                    if (isBusy || isPaused)
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3099099090u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1891327405u)));
                    }
                    else
                    {
                        answer = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bn<string>(4279413668u)), Module.bp<string>(585386671u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(startButton6, true);
                            LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(1891327405u)), fileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(startButton6, true);
                            return;
                        }
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(828232353u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1891327405u)));
                    }
                }
                else
                {
                    SetControlEnabled(startButton6, true);
                    if (isBusy)
                    {
                        ClickButton(ToggleButton53);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3099099090u)), fileName);
                    }
                    return;
                }
            }

            // A false result from DownloadFile(downloadUrl) aborts before any WebClient is
            // created. Interactive runs see a message box; busy runs log the failure and click
            // ToggleButton53.
            if (!DownloadFile(downloadUrl))
            {
                if (!isBusy)
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(2502291622u), GetNewLine(), GetNewLine(), Module.bo<string>(1232373503u)), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(3995006025u));
                    SetControlEnabled(startButton6, true);
                    return;
                }
                SetControlEnabled(startButton6, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(1137617882u), GetNewLine());
                ClickButton(ToggleButton53);
                return;
            }

            // The client is stored in webClient, which the completion and error paths reset to
            // null. Both handlers are attached, and the stopwatch started, before the asynchronous
            // download begins, so speed is measured from the request.
            WebClient client = CreateWebClient();
            webClient = client;
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted24));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged20));
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bp<string>(2691730263u)));
            }
            catch
            {
                // If attaching handlers or starting the download fails, the new client is disposed
                // and the exception is rethrown to the outer catch, which clears webClient.
                if (client != null)
                {
                    DisposeObject(client);
                }
                throw;
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton6, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(1137617882u), GetNewLine());
                ClickButton(ToggleButton53);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(startButton6, true);
        }
    }

    /// <summary>
    /// Refreshes the labels on each progress event. Speed is bytes received / 1024 / elapsed
    /// seconds, so 2,048,000 bytes after 4 s gives 500 KB/s. Sizes are bytes / 1024 / 1024, so
    /// 5,242,880 bytes becomes 5 before formatting.
    /// </summary>
    private void OnDownloadProgressChanged20(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bq<string>(100932888u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bp<string>(3671370869u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3338598073u);
        bytesLabel2.Text = string.Format(Module.bq<string>(1410975419u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(3564130736u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(2161507952u)));
        // Stores the expected total so the completion handler can compare it with the saved file's
        // length.
        totalBytes = e.TotalBytesToReceive;
    }
}
