/*
 * Handles the button that gets or opens one external tool. It picks a 64-bit or 32-bit
 * configuration, makes sure the tool's folder and file exist under the startup path, and, when
 * online, compares the local file with a version read from a web page. From that result and the
 * run-all flags (isBusy, isPaused) it launches the local copy, asks the user, hands control to
 * cancelButton3, or calls StartToolDownload. StartToolDownload checks that downloadUrl2 answers,
 * then starts a file download with handlers attached. HandleDownloadProgress computes its speed
 * from the downloadTimer stopwatch that StartToolDownload starts just before the download.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{

    /// <summary>
    /// Decides whether the tool can be opened as it is or must be fetched first, and shows that
    /// decision through dialogs, button state and cancelButton3 clicks.
    /// </summary>
    private void OnCancelButton11Click(object sender, EventArgs e)
    {
        bool updateNeeded64 = false;
        bool updateNeeded32 = false;
        WebClient client;
        DialogResult answer;
        try
        {
            // Only one download runs at a time, so a second request only warns and changes no
            // state.
            if (IsDownloading())
            {
                ShowMessageBox(Module.bn<string>(1509011126u), Module.bp<string>(915461051u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            PauseDuringRunAll();
            // A pending stop request during run-all is consumed here: the idle state is shown, the
            // flag is cleared and nothing else happens.
            if (isBusy && runAllStopRequested)
            {
                try
                {
                    ShowIdleState();
                    runAllStopRequested = false;
                    return;
                }
                catch (Exception ex)
                {
                    // If ShowIdleState throws, the flag stays set and execution falls through to
                    // the normal path below.
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadGlobalSetting(Module.bq<string>(909257926u));
            // While run-all is active, a matching global setting skips this tool by handing
            // control to cancelButton3.
            if (isBusy && StringEquals(settingValue, Module.bp<string>(4186484471u)))
            {
                ClickButton(cancelButton3);
                return;
            }
            // Disabled against repeated clicks; every later return that does not call
            // StartToolDownload enables it again, including the catch block.
            SetControlEnabled(cancelButton11, false);
            if (Is64BitSystem())
            {
                LoadConfig(Module.bp<string>(4073962735u));
                // With no folder at all, the version check is skipped and the tool is fetched
                // straight away.
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3080460310u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3080460310u)));
                    StartToolDownload();
                    return;
                }
                // The folder exists but the file does not, so the folder is deleted recursively
                // and recreated, and the download starts from an empty folder.
                if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(2496525195u), fileName2)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3080460310u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3080460310u)));
                    StartToolDownload();
                    return;
                }
                // Stays false when there is no connection or the regex finds nothing, so in those
                // cases the existing local copy is used.
                updateNeeded64 = false;
                if (IsInternetAvailable())
                {
                    // Kept in the field as well as the local; the field is cleared after disposal
                    // here and in the catch block.
                    webClient = client = CreateWebClient();
                    try
                    {
                        string page = string.Empty;
                        page = DownloadText(webClient, Module.bp<string>(4292635397u));
                        Match match = MatchRegex(CreateRegex(Module.bq<string>(2836774968u)), page);
                        if (IsGroupSuccess(match))
                        {
                            // The matched text is the remote version, and IsDownloadNeeded weighs
                            // it against the local file.
                            string version = ObjectToText(match);
                            updateNeeded64 = IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2818616486u), fileName2), version);
                        }
                    }
                    finally
                    {
                        if (client != null)
                        {
                            DisposeObject(client);
                        }
                    }
                    webClient = null;
                }
                // Up to date: outside run-all the tool is launched, while during run-all nothing
                // is launched and control passes to cancelButton3.
                if (!updateNeeded64)
                {
                    if (!isBusy)
                    {
                        SetControlEnabled(cancelButton11, true);
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(3762910081u)), fileName2);
                        return;
                    }
                    SetControlEnabled(cancelButton11, true);
                    ClickButton(cancelButton3);
                    return;
                }
                // During run-all or a pause no question is asked; the folder is rebuilt and the
                // tool downloaded at once.
                if (isBusy || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3655919608u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3762910081u)));
                    StartToolDownload();
                    return;
                }
                // Yes rebuilds and downloads, No launches the current copy, and Cancel, which is
                // also the result of closing the box, only enables the button again.
                answer = ShowMessageBox(ConcatFourStrings(Module.bp<string>(1946216936u), GetNewLine(), GetNewLine(), Module.bp<string>(1618207943u)), Module.bq<string>(1551306061u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    SetControlEnabled(cancelButton11, true);
                    LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(3655919608u)), fileName2);
                    return;
                }
                if (answer == DialogResult.Yes)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(939964881u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3762910081u)));
                    StartToolDownload();
                    return;
                }
                SetControlEnabled(cancelButton11, true);
                return;
            }
            // The 32-bit path repeats the 64-bit steps with its own configuration and strings.
            LoadConfig(Module.br<string>(3589391032u));
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(3655919608u))))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3080460310u)));
                StartToolDownload();
                return;
            }
            if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2818616486u), fileName2)))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3072711795u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3080460310u)));
                StartToolDownload();
                return;
            }
            updateNeeded32 = false;
            if (IsInternetAvailable())
            {
                webClient = client = CreateWebClient();
                try
                {
                    string page = string.Empty;
                    page = DownloadText(webClient, Module.bo<string>(1318086429u));
                    Match match = MatchRegex(CreateRegex(Module.bq<string>(2836774968u)), page);
                    if (IsGroupSuccess(match))
                    {
                        string version = ObjectToText(match);
                        updateNeeded32 = IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(800358089u), fileName2), version);
                    }
                }
                finally
                {
                    if (client != null)
                    {
                        DisposeObject(client);
                    }
                }
                webClient = null;
            }
            if (!updateNeeded32)
            {
                // Gives the same outcome as the 64-bit branch, with the isBusy test written the
                // other way round.
                if (isBusy)
                {
                    SetControlEnabled(cancelButton11, true);
                    ClickButton(cancelButton3);
                    return;
                }
                SetControlEnabled(cancelButton11, true);
                LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(3080460310u)), fileName2);
                return;
            }
            if (isBusy || isPaused)
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3080460310u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(939964881u)));
                StartToolDownload();
                return;
            }
            answer = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.br<string>(294802362u)), Module.bn<string>(1084904516u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (answer == DialogResult.No)
            {
                SetControlEnabled(cancelButton11, true);
                LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(3762910081u)), fileName2);
                return;
            }
            if (answer == DialogResult.Yes)
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3080460310u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3080460310u)));
                StartToolDownload();
                return;
            }
            SetControlEnabled(cancelButton11, true);
        }
        catch (Exception ex)
        {
            // Drops the reference so no disposed client stays in the field after a failure.
            webClient = null;
            if (!isBusy)
            {
                // Outside run-all the error is shown in a dialog.
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(cancelButton11, true);
                // During run-all the failure is added to logText instead, so no modal box stops
                // the sequence, and control moves on to cancelButton3.
                logText = ConcatThreeStrings(logText, Module.br<string>(2142036220u), GetNewLine());
                ClickButton(cancelButton3);
            }
            SetControlEnabled(cancelButton11, true);
        }
    }

    /// <summary>
    /// Called once the local folder is prepared; it leaves cancelButton11 disabled when it starts a
    /// download and enables it again on failure.
    /// </summary>
    private void StartToolDownload()
    {
        // Pre-check of downloadUrl2: on failure, run-all logs and moves on, and otherwise the user
        // sees an error dialog.
        if (!TryFetchContent(downloadUrl2))
        {
            if (isBusy)
            {
                SetControlEnabled(cancelButton11, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(2984621013u), GetNewLine());
                ClickButton(cancelButton3);
                return;
            }
            ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(2489110383u), GetNewLine(), GetNewLine(), Module.bn<string>(413447571u)), Module.bp<string>(561600378u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, Module.bp<string>(1590984160u));
            SetControlEnabled(cancelButton11, true);
            return;
        }
        WebClient client;
        webClient = client = CreateWebClient();
        try
        {
            // The completed and progress handlers are attached before the download starts, so no
            // event fires without a handler.
            AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCancelButton11DownloadCompleted));
            AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(HandleDownloadProgress));
            // Starting the stopwatch here lets HandleDownloadProgress measure speed from the start
            // of this download.
            StartStopwatch(downloadTimer);
            StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.br<string>(3998326875u)));
        }
        finally
        {
            if (client != null)
            {
                DisposeObject(client);
            }
        }
    }

    /// <summary>
    /// Turns each progress event into speed, percent and megabyte labels. Example: 2,048,000 bytes
    /// after 4 seconds gives 2,048,000 / 1024 / 4 = 500 KB/s, and 5,242,880 bytes gives 5.0 MB.
    /// Before any time has passed the elapsed seconds are zero, and the double division gives
    /// Infinity or NaN rather than throwing.
    /// </summary>
    private void HandleDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bq<string>(1451150871u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bq<string>(2813363220u)));
        // ProgressPercentage is applied to the bar as it comes in, and the next line shows the
        // same figure as text.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage + Module.bq<string>(4287436633u);
        statusLabel.Text = string.Format(Module.bp<string>(3695598232u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(818678890u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(818678890u)));
        // The expected total is kept in a field, so it still holds the last reported size after
        // the event ends.
        totalBytes = e.TotalBytesToReceive;
    }
}
