/*
 * Handles the stop button by checking and, when needed, downloading a file into a folder under the
 * startup path, then reporting the download's progress. The click handler first turns away clicks
 * while a download is running or a stop request is pending, then picks a 32-bit or 64-bit set of
 * configs and paths. For each set it decides whether to create, rebuild or reuse that folder. If
 * the folder is prepared, it checks downloadUrl2 with TryFetchContent and starts an async
 * WebClient download with OnStopButtonDownloadProgress attached. Shared fields such as isBusy,
 * isPaused, logText, webClient and downloadTimer decide whether failures are logged and handed on
 * to LogOffButton or shown to the user.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Every early exit that follows a disable of stopButton enables it again first. Only the paths
    /// that start a download leave it disabled.
    /// </summary>
    private void OnStopButtonClick(object sender, EventArgs e)
    {
        try
        {
            // Refuses a second run while a download is active, before any state is changed.
            if (IsDownloading())
            {
                ShowMessageBox(Module.bq<string>(4211849875u), Module.bp<string>(915461051u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PauseDuringRunAll();

            // A pending stop during a busy run only returns the form to idle and clears the
            // request. If ShowIdleState throws, the error is shown and the handler carries on with
            // the normal flow below.
            if (isBusy && runAllStopRequested)
            {
                try
                {
                    ShowIdleState();
                    runAllStopRequested = false;
                    return;
                }
                catch (Exception idleError)
                {
                    ShowMessageBox(GetExceptionMessage(idleError), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            // The busy check below compares settingValue, so this load has to run first.
            LoadGlobalSetting(Module.br<string>(1297675154u));

            // When busy and the setting matches, this step is skipped by handing control to
            // LogOffButton.
            if (isBusy && StringEquals(settingValue, Module.bp<string>(4186484471u)))
            {
                ClickButton(LogOffButton);
                return;
            }

            // Keeps repeated clicks from starting a second pass while the folder checks and
            // download set-up run.
            SetControlEnabled(stopButton, false);

            // The 32-bit and 64-bit branches have the same shape and differ only in the config and
            // path strings they pass.
            if (!Is64BitSystem())
            {
                LoadConfig(Module.br<string>(956585729u));

                // The cases are tried in order: a missing folder is created; a folder without its
                // expected file is wiped and recreated; a stale copy (IsDownloadNeeded against
                // downloadUrl2) is refreshed; otherwise the existing copy is reused.
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2251152506u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1388171717u)));
                }
                else if (!FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2621072709u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2251152506u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2251152506u)));
                }
                else if (IsDownloadNeeded(ConcatStrings(GetStartupPath(), Module.bp<string>(3995476791u)), downloadUrl2))
                {
                    // With isBusy or isPaused set, no dialog is shown, and the stale folder is
                    // rebuilt silently so the run can continue unattended.
                    if (isBusy || isPaused)
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(4138371212u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2251152506u)));
                    }
                    else
                    {
                        // In this three-way choice, Yes rebuilds the folder and downloads again,
                        // No launches the copy already on disk, and any other answer aborts.
                        DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bo<string>(1492723116u), GetNewLine(), GetNewLine(), Module.bp<string>(1618207943u)), Module.bp<string>(743517295u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(stopButton, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(3007005046u)), Module.bo<string>(4072474484u));
                            return;
                        }

                        // Covers Cancel and any result other than Yes or No, leaving the folder
                        // untouched.
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(stopButton, true);
                            return;
                        }

                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3657494637u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2251152506u)));
                    }
                }
                else if (isBusy)
                {
                    // The copy is current, so in a busy run nothing is downloaded and control
                    // passes on through LogOffButton.
                    SetControlEnabled(stopButton, true);
                    ClickButton(LogOffButton);
                    return;
                }
                else
                {
                    // The copy is current and the user is present, so the existing file is
                    // launched instead of being downloaded.
                    SetControlEnabled(stopButton, true);
                    LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(1277947035u)), Module.bo<string>(4072474484u));
                    return;
                }
            }
            else
            {
                // Mirrors the 32-bit branch above, using the 64-bit config and path strings.
                LoadConfig(Module.bq<string>(3653408367u));

                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2251152506u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(4138371212u)));
                }
                else if (!FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(896543231u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3657494637u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2140531327u)));
                }
                else if (IsDownloadNeeded(ConcatStrings(GetStartupPath(), Module.bp<string>(2261974014u)), downloadUrl2))
                {
                    if (isBusy || isPaused)
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1388171717u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3657494637u)));
                    }
                    else
                    {
                        DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bo<string>(1492723116u), GetNewLine(), GetNewLine(), Module.br<string>(294802362u)), Module.bn<string>(1084904516u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(stopButton, true);
                            LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(1774379523u)), Module.br<string>(2162714739u));
                            return;
                        }

                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(stopButton, true);
                            return;
                        }

                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1388171717u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2140531327u)));
                    }
                }
                else if (isBusy)
                {
                    SetControlEnabled(stopButton, true);
                    ClickButton(LogOffButton);
                    return;
                }
                else
                {
                    SetControlEnabled(stopButton, true);
                    LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(2499094361u)), Module.bo<string>(2405939900u));
                    return;
                }
            }

            // Reached only after the folder was created or rebuilt. TryFetchContent probes
            // downloadUrl2 before any file download is started.
            if (Is64BitSystem())
            {
                LoadConfig(Module.bn<string>(274562378u));
                if (!TryFetchContent(downloadUrl2))
                {
                    // In a busy run a failure is appended to logText with a newline and handed on
                    // through LogOffButton, so no modal dialog stops the run.
                    if (isBusy)
                    {
                        SetControlEnabled(stopButton, true);
                        logText = ConcatThreeStrings(logText, Module.br<string>(1486134473u), GetNewLine());
                        ClickButton(LogOffButton);
                    }
                    else
                    {
                        // When idle, the failure is reported in a dialog, and stopButton is
                        // enabled again so the user can retry.
                        ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(269881678u), GetNewLine(), GetNewLine(), Module.bn<string>(413447571u)), Module.bq<string>(2494976450u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(828612526u));
                        SetControlEnabled(stopButton, true);
                    }

                    return;
                }
            }
            else
            {
                LoadConfig(Module.bq<string>(1516836298u));
                if (!TryFetchContent(downloadUrl2))
                {
                    if (isBusy)
                    {
                        SetControlEnabled(stopButton, true);
                        logText = ConcatThreeStrings(logText, Module.bn<string>(2802539299u), GetNewLine());
                        ClickButton(LogOffButton);
                    }
                    else
                    {
                        ShowMessageBoxFull(ConcatFourStrings(Module.br<string>(199502517u), GetNewLine(), GetNewLine(), Module.br<string>(3021801945u)), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.br<string>(38779661u));
                        SetControlEnabled(stopButton, true);
                    }

                    return;
                }
            }

            // The local client holds the same instance stored in the webClient field, and the
            // finally blocks dispose it through this local.
            WebClient client;
            if (!Is64BitSystem())
            {
                LoadConfig(Module.bp<string>(2090030258u));
                webClient = client = CreateWebClient();
                try
                {
                    // Both handlers are attached before the download starts, so no completed or
                    // progress event is raised before a handler is in place.
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnStopButtonDownloadCompleted));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnStopButtonDownloadProgress));
                    // The stopwatch starts just before the transfer, so the elapsed time read in
                    // the progress handler covers only this download.
                    StartStopwatch(downloadTimer);
                    // The target path is under the startup path, inside the folder prepared above.
                    StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.br<string>(3489456650u)));
                }
                finally
                {
                    if (client != null)
                    {
                        DisposeObject(client);
                    }
                }
            }
            else
            {
                LoadConfig(Module.bp<string>(1933965021u));
                webClient = client = CreateWebClient();
                try
                {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnStopButtonDownloadCompleted));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnStopButtonDownloadProgress));
                    StartStopwatch(downloadTimer);
                    StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.bn<string>(837644556u)));
                }
                finally
                {
                    if (client != null)
                    {
                        DisposeObject(client);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception clears the webClient field and is reported in the same way as a failed
            // fetch: logged and handed on when busy, shown as a dialog when idle.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(stopButton, true);
                logText = ConcatThreeStrings(logText, Module.bn<string>(2802539299u), GetNewLine());
                ClickButton(LogOffButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(stopButton, true);
            }
        }
    }

    /// <summary>
    /// Raised by the WebClient during the download. It rewrites the speed, percent and size labels
    /// on each event and records the expected size.
    /// </summary>
    private void OnStopButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // The speed is kilobytes per second, found as bytes received / 1024 / elapsed seconds. For
        // example, 2,048,000 bytes after 4 s gives 2000 KB / 4 = 500. If no time has passed yet,
        // the double division yields Infinity or NaN instead of throwing.
        speedLabel2.Text = string.Format(Module.bq<string>(1451150871u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.br<string>(2346398003u)));
        // The same ProgressPercentage value drives both the bar and the text label next to it.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(889609371u);
        // The sizes are shown in megabytes, dividing by 1024 twice, so 5,242,880 bytes becomes 5.
        statusLabel.Text = string.Format(Module.bn<string>(1904789737u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(640948751u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(1571479037u)));
        // Stored in a field so the size outlives the event. WebClient reports -1 here when the
        // server gives no content length.
        totalBytes = e.TotalBytesToReceive;
    }
}
