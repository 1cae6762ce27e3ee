/*
 * Downloads a file into a folder under the application startup path and reports its progress on
 * the form. Each click handler loads a config, makes sure the target folder exists, and if the
 * target file is already there asks whether to open it, replace it or stop. It then starts an
 * asynchronous WebClient download wired to a progress handler and a completion handler. The
 * progress handlers show speed, percent and size, and store TotalBytesToReceive in totalBytes,
 * which the completion handler uses to check the saved file's length. The webClient field marks a
 * download as running, and isBusy switches errors from message boxes to logText entries followed
 * by a click on the next button.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Start handler for the main download. When HasWebClient reports a client, it warns and
    /// returns. Otherwise it disables startButton5 for the rest of the run, and every early return
    /// below re-enables it. It loads a config chosen by OS bitness, prepares the folder, then hands
    /// off to OnDownloadProgress15 and OnDownloadCompleted35.
    /// </summary>
    private void StartButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                // Returns before startButton5 is disabled, so the running download keeps its
                // button state.
                ShowMessageWithDefaultButton(Module.bu<string>(3353217054u), Module.bt<string>(4287903332u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(startButton5, false);
            // The 32-bit and 64-bit branches have the same shape and differ only in the config and
            // path strings they fetch.
            if (!Is64BitOperatingSystem())
            {
                LoadConfigXml(Module.bs<string>(1776658176u));
                // A missing folder is simply created with no prompt. The user is asked only when
                // the folder exists and the target file is already in it.
                if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(2933599277u))))
                {
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(1413818910u)));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1533259184u), targetPath)))
                {
                    // With Yes/No/Cancel, No opens the existing file through LaunchProcess and
                    // stops without downloading. Cancel, or any other answer, stops with nothing
                    // changed. Only Yes falls through, to replace the folder and download again.
                    DialogResult answer = ShowMessageWithDefaultButton(Module.bv<string>(167657971u), Module.bv<string>(459173641u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(startButton5, true);
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(1459990403u)), targetPath);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton5, true);
                        return;
                    }
                    // The recursive delete removes the whole folder, not only the target file, and
                    // the folder is then recreated empty before the download.
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bw<string>(1413818910u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(1459990403u)));
                }
            }
            else
            {
                LoadConfigXml(Module.bt<string>(1233669746u));
                if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(2933599277u))))
                {
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bs<string>(2848481358u)));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(1924920698u), targetPath)))
                {
                    // Same three answers as the 32-bit branch: No opens the existing file,
                    // anything but Yes stops, and Yes rebuilds the folder.
                    DialogResult answer = ShowMessageWithDefaultButton(Module.bw<string>(1056750384u), Module.bw<string>(3726997666u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(startButton5, true);
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bt<string>(2933599277u)), targetPath);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton5, true);
                        return;
                    }
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bu<string>(1459990403u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(1413818910u)));
                }
            }
            // A false result from DownloadFile(sourceUrl) stops the run before any WebClient is
            // made. In busy mode the failure is written to logText and PrintCloseButton is clicked
            // so the sequence moves on. Otherwise an error box is shown.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(startButton5, true);
                    logText = ConcatThreeStrings(logText, Module.bt<string>(1210386338u), GetNewLine());
                    ClickButton(PrintCloseButton);
                    return;
                }
                ShowMessageWithOptions(ConcatFourStrings(Module.bt<string>(2332635262u), GetNewLine(), GetNewLine(), Module.bu<string>(3318267141u)), Module.bs<string>(1441603817u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(675799662u));
                SetControlEnabled(startButton5, true);
                return;
            }
            WebClient client;
            // The client goes into the webClient field before the download starts, so HasWebClient
            // checks made during the transfer refuse a second start.
            webClient = client = CreateWebClient();
            using (client)
            {
                // Both handlers are attached before DownloadFileAsync, so no progress or
                // completion event is raised before they are in place.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted35));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress15));
                // The stopwatch starts just before the transfer because the progress handler
                // divides bytes received by its elapsed seconds.
                StartStopwatch(stopwatch);
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bt<string>(1924920698u), fileName));
            }
        }
        catch (Exception ex)
        {
            // Clearing webClient lets the next click start a new download. startButton5 is
            // re-enabled on both the busy and interactive paths.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton5, true);
                logText = ConcatThreeStrings(logText, Module.bw<string>(3186322385u), GetNewLine());
                ClickButton(PrintCloseButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(startButton5, true);
        }
    }

    /// <summary>
    /// Speed is bytes received / 1024 / elapsed seconds, so 2,097,152 bytes after 4 s gives 2048 /
    /// 4 = 512. Sizes are bytes / 1024 / 1024, so 5,242,880 bytes shows as 5. totalBytes is
    /// overwritten on every event, so it holds the value from the latest one.
    /// </summary>
    private void OnDownloadProgress15(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bv<string>(777579660u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bt<string>(2951189295u)));
        // ProgressPercentage is assigned straight to the bar.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bs<string>(2527899218u);
        bytesLabel2.Text = string.Format(Module.bs<string>(135154892u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bt<string>(421087313u)));
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the main download. It stops the stopwatch and clears webClient first,
    /// so a new start is allowed whatever happens next. The two cancelled branches differ only in
    /// the strings they show. Each deletes the partial file, resets the labels and bar, and
    /// re-enables startButton5.
    /// </summary>
    private void OnDownloadCompleted35(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bv<string>(1441282047u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1533259184u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1533259184u), fileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
                SetControlText(speedLabel2, Module.bv<string>(4096091595u));
                SetControlText(percentLabel2, Module.bw<string>(4170348049u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    // In busy mode a cancelled download also calls ResetRecordingState.
                    ResetRecordingState();
                }
                SetControlEnabled(startButton5, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bu<string>(4141330352u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1533259184u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(282009785u), fileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetRecordingState();
                }
                SetControlEnabled(startButton5, true);
            }
            // This is a separate if rather than an else, but IsCancelled(e) decides both, so it
            // runs only when neither cancelled branch did.
            if (!IsCancelled(e))
            {
                // The size check compares against totalBytes, which holds the TotalBytesToReceive
                // from the last progress event. If no progress event fired, totalBytes keeps
                // whatever an earlier run left in it. A length of -1 (not sent by the server) is
                // accepted without comparison.
                if (totalBytes == -1 || GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3815948110u), fileName))) == totalBytes)
                {
                    // A length match hands off to a BackgroundWorker whose DoWork and
                    // RunWorkerCompleted handlers carry on from here off the UI thread.
                    SetControlText(statusLabel, Module.bu<string>(3224250427u));
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(VerifyEntries_DoWork));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(VerifyEntries_RunWorkerCompleted));
                    RunWorkerAsync(worker);
                }
                else if (ChartTop < 2)
                {
                    ChartTop++;
                    // The earlier download's folder is removed before the start handler is run
                    // again for the retry.
                    if (DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(2933599277u))))
                    {
                        DeleteDirectory(ConcatText(GetStartupPath(), Module.bw<string>(1413818910u)), true);
                    }
                    SetControlText(messageLabel, Module.bt<string>(2549168121u));
                    // The start button is enabled first because ClickButton on a disabled button
                    // may not raise Click. Disabling it again afterwards, only when the retry has
                    // started, keeps the user from starting a second download while it runs.
                    SetControlEnabled(startButton5, true);
                    ClickButton(startButton5);
                    if (HasWebClient())
                    {
                        SetControlEnabled(startButton5, false);
                    }
                }
                else if (isBusy)
                {
                    // In busy mode a size mismatch that can't be retried is logged and
                    // PrintCloseButton is clicked. ChartTop is not reset on this path.
                    SetControlEnabled(startButton5, true);
                    logText = ConcatThreeStrings(logText, Module.bs<string>(2102064389u), GetNewLine());
                    ClickButton(PrintCloseButton);
                }
                else
                {
                    // Interactive final failure. ChartTop goes back to 0 here so a later manual
                    // start gets its two retries again, and the labels and bar are reset.
                    ShowMessageWithDefaultButton(Module.bt<string>(3204460088u), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    ChartTop = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                    SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                    SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(startButton5, true);
                }
            }
        }
        catch (Exception ex)
        {
            // Clears webClient so a later start is not refused, then logs or shows the error the
            // same way the start handler does.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton5, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(2102064389u), GetNewLine());
                ClickButton(PrintCloseButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(startButton5, true);
        }
    }

    /// <summary>
    /// Start handler for the second download. It follows the same check, prompt and download steps,
    /// but disables PrintCloseButton instead of startButton5, has no bitness branch, and in busy
    /// mode moves on by clicking MinimizeButton. The file is saved under targetPath rather than
    /// fileName.
    /// </summary>
    private void SecondaryButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bw<string>(1512041865u), Module.bv<string>(1435629002u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(PrintCloseButton, false);
            LoadConfigXml(Module.bt<string>(578377779u));
            if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bv<string>(1301177257u))))
            {
                CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(491294850u)));
            }
            else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1611162877u), targetPath)))
            {
                // The answers work as in the main handler: No opens the existing file and stops,
                // anything but Yes stops, and Yes deletes and recreates the folder.
                DialogResult answer = ShowMessageWithDefaultButton(Module.bv<string>(167657971u), Module.bu<string>(2366237303u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    SetControlEnabled(PrintCloseButton, true);
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(3949248978u)), targetPath);
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    SetControlEnabled(PrintCloseButton, true);
                    return;
                }
                DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(3978236841u)), true);
                CreateDirectory(ConcatText(GetStartupPath(), Module.bs<string>(3949248978u)));
            }
            // Same DownloadFile(sourceUrl) check as the main handler, but busy mode re-enables
            // PrintCloseButton and clicks MinimizeButton.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(PrintCloseButton, true);
                    logText = ConcatThreeStrings(logText, Module.bv<string>(2973878399u), GetNewLine());
                    ClickButton(MinimizeButton);
                    return;
                }
                ShowMessageWithOptions(ConcatFourStrings(Module.bt<string>(2332635262u), GetNewLine(), GetNewLine(), Module.bu<string>(3318267141u)), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bt<string>(3707376030u));
                SetControlEnabled(PrintCloseButton, true);
                return;
            }
            WebClient client;
            webClient = client = CreateWebClient();
            using (client)
            {
                // Completion goes to HandleDownloadStopped, so this download does not use the
                // retry and size check in OnDownloadCompleted35.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadStopped));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnSecondaryProgress2));
                StartStopwatch(stopwatch);
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bs<string>(3133321409u), targetPath));
            }
        }
        catch (Exception ex)
        {
            // Clears webClient and re-enables PrintCloseButton on both paths so the user can try
            // again.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(PrintCloseButton, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(3078283028u), GetNewLine());
                ClickButton(MinimizeButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(PrintCloseButton, true);
        }
    }

    /// <summary>
    /// Uses the same arithmetic as OnDownloadProgress15 with its own format strings. It writes the
    /// same labels, bar and totalBytes, so the two downloads share that display and state.
    /// </summary>
    private void OnSecondaryProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bw<string>(2226178917u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bs<string>(1934975668u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bv<string>(4063548201u);
        bytesLabel2.Text = string.Format(Module.bt<string>(3820946375u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bt<string>(421087313u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bt<string>(421087313u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
