/*
 * Starts the DonateButton download and reports its progress. A click first checks for a running
 * download or a pending stop request, then prepares a folder under the startup path and decides
 * whether an existing file can be reused. It then checks that downloadUrl2 can be fetched and
 * starts a file download through a WebClient kept in the webClient field. The progress handler
 * reads the downloadTimer stopwatch, started just before the download, to show speed, percent and
 * sizes. When isBusy is set, message boxes give way to logText entries and a click on WikiButton.
 */
using System;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Entry point for the start click. Every early return after DonateButton is disabled
    /// re-enables it first, so the button is never left disabled by a skipped or failed start.
    /// </summary>
    private void HandleStartClick(object sender, EventArgs e)
    {
        try
        {
            // A second start while a download is running is refused with a warning, so two
            // downloads never share the webClient field.
            if (IsDownloading())
            {
                ShowMessageBox(Module.bn<string>(1509011126u), Module.br<string>(2177511638u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            PauseDuringRunAll();
            // A stop requested during a busy run ends here: the form returns to its idle display
            // and the flag is cleared, so the next click starts normally.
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
                    // If resetting to idle throws, the error is shown and execution falls through
                    // to the download steps below instead of returning.
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadGlobalSetting(Module.bo<string>(1910406242u));
            // The loop body runs at most once, because each path through it ends in a return or a
            // break; a break leads on to the reachability check.
            while (true)
            {
                // In busy mode, when the loaded setting matches the compared value, this step is
                // skipped by clicking WikiButton before DonateButton is disabled.
                if (isBusy && StringEquals(settingValue, Module.bq<string>(2301097349u)))
                {
                    ClickButton(WikiButton);
                    return;
                }
                SetControlEnabled(DonateButton, false);
                // The two branches differ only in which strings they use; the 64-bit branch below
                // applies the same three cases.
                if (!Is64BitSystem())
                {
                    LoadConfig(Module.br<string>(2171771536u));
                    // Three cases: no folder means create it; a folder without the expected file
                    // means empty it and recreate it; a folder with the file means asking whether
                    // a new download is needed.
                    if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1732322604u))))
                    {
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1582539883u)));
                    }
                    else if (!FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1392315574u))))
                    {
                        // The recursive delete removes any partial content, so the new download
                        // lands in an empty folder.
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1732322604u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3317895492u)));
                    }
                    else
                    {
                        // When no new download is needed, the existing file is reused: it is
                        // launched directly, or in busy mode the step is handed on via WikiButton.
                        if (!IsDownloadNeeded(ConcatStrings(GetStartupPath(), Module.br<string>(845029625u)), downloadUrl2))
                        {
                            SetControlEnabled(DonateButton, true);
                            if (!isBusy)
                            {
                                LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1539672177u)), Module.bp<string>(3118972841u));
                            }
                            else
                            {
                                ClickButton(WikiButton);
                            }
                            return;
                        }
                        // Busy or paused runs never prompt; they always replace the folder and
                        // download again.
                        if (isBusy || isPaused)
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1539672177u)), true);
                            CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1539672177u)));
                        }
                        else
                        {
                            // Yes replaces the folder and downloads, No launches the existing
                            // file, and any other answer cancels with DonateButton re-enabled.
                            DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.bp<string>(1618207943u)), Module.bo<string>(2326882239u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (answer == DialogResult.No)
                            {
                                SetControlEnabled(DonateButton, true);
                                LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(1732322604u)), Module.bq<string>(4082067611u));
                                return;
                            }
                            // With YesNoCancel, closing the dialog also yields Cancel, so it lands
                            // here and aborts.
                            if (answer != DialogResult.Yes)
                            {
                                SetControlEnabled(DonateButton, true);
                                return;
                            }
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1732322604u)), true);
                            CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1539672177u)));
                        }
                    }
                }
                else
                {
                    LoadConfig(Module.br<string>(3377900546u));
                    if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3317895492u))))
                    {
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3422943456u)));
                    }
                    else if (!FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(1385470064u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1539672177u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1732322604u)));
                    }
                    else
                    {
                        // Same reuse test as the 32-bit branch, using this branch's file path and
                        // downloadUrl2.
                        if (!IsDownloadNeeded(ConcatStrings(GetStartupPath(), Module.bn<string>(444078497u)), downloadUrl2))
                        {
                            SetControlEnabled(DonateButton, true);
                            if (!isBusy)
                            {
                                LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(1582539883u)), Module.br<string>(1448094130u));
                            }
                            else
                            {
                                ClickButton(WikiButton);
                            }
                            return;
                        }
                        if (isBusy || isPaused)
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3317895492u)), true);
                            CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3317895492u)));
                        }
                        else
                        {
                            DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bo<string>(1492723116u), GetNewLine(), GetNewLine(), Module.bp<string>(1618207943u)), Module.bo<string>(2326882239u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (answer == DialogResult.No)
                            {
                                SetControlEnabled(DonateButton, true);
                                LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(1732322604u)), Module.br<string>(1448094130u));
                                return;
                            }
                            // Same mapping as the 32-bit branch; only Yes reaches the break and
                            // goes on to download.
                            if (answer == DialogResult.Yes)
                            {
                                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3317895492u)), true);
                                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3317895492u)));
                                break;
                            }
                            SetControlEnabled(DonateButton, true);
                            return;
                        }
                    }
                }
                break;
            }
            // Before any bytes are written, downloadUrl2 is checked for reachability, so an
            // offline start fails with a message instead of an empty file.
            if (!Is64BitSystem())
            {
                LoadConfig(Module.br<string>(2171771536u));
                if (!TryFetchContent(downloadUrl2))
                {
                    // Interactive runs see an error box; busy runs append a line to logText and
                    // move on via WikiButton.
                    if (!isBusy)
                    {
                        ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(3030942162u), GetNewLine(), GetNewLine(), Module.bq<string>(3121632706u)), Module.bp<string>(561600378u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(1114857087u));
                        SetControlEnabled(DonateButton, true);
                        return;
                    }
                    SetControlEnabled(DonateButton, true);
                    // logText only grows by appending; each failure adds one message plus a
                    // newline.
                    logText = ConcatThreeStrings(logText, Module.bq<string>(1995573137u), GetNewLine());
                    ClickButton(WikiButton);
                    return;
                }
            }
            else
            {
                LoadConfig(Module.br<string>(3377900546u));
                if (!TryFetchContent(downloadUrl2))
                {
                    if (!isBusy)
                    {
                        ShowMessageBoxFull(ConcatFourStrings(Module.bq<string>(2878832694u), GetNewLine(), GetNewLine(), Module.bn<string>(413447571u)), Module.bo<string>(4080762198u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(1114857087u));
                        SetControlEnabled(DonateButton, true);
                        return;
                    }
                    SetControlEnabled(DonateButton, true);
                    logText = ConcatThreeStrings(logText, Module.bp<string>(620115747u), GetNewLine());
                    ClickButton(WikiButton);
                    return;
                }
            }
            if (!Is64BitSystem())
            {
                LoadConfig(Module.bn<string>(187275454u));
                // The client is stored in webClient before handlers are attached, so the catch
                // block and other handlers reach the same instance.
                WebClient client = CreateWebClient();
                webClient = client;
                using (client)
                {
                    AddDownloadFileCompletedHandler(webClient, OnDonateButtonDownloadCompleted);
                    AddDownloadProgressHandler(webClient, OnDonateButtonDownloadProgress);
                    // The stopwatch starts just before the download so that the progress handler's
                    // elapsed time measures this download only.
                    StartStopwatch(downloadTimer);
                    StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.bn<string>(29424595u)));
                }
            }
            else
            {
                LoadConfig(Module.bp<string>(3072243935u));
                WebClient client = CreateWebClient();
                webClient = client;
                using (client)
                {
                    AddDownloadFileCompletedHandler(webClient, OnDonateButtonDownloadCompleted);
                    AddDownloadProgressHandler(webClient, OnDonateButtonDownloadProgress);
                    StartStopwatch(downloadTimer);
                    StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.br<string>(409675161u)));
                }
            }
        }
        catch (Exception ex)
        {
            // Clearing webClient after a failure means no half-created client is left behind for
            // the next click.
            webClient = null;
            // As in the reachability check, interactive runs get a message box while busy runs log
            // the failure and continue via WikiButton.
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(DonateButton, true);
                logText = ConcatThreeStrings(logText, Module.bp<string>(620115747u), GetNewLine());
                ClickButton(WikiButton);
            }
            SetControlEnabled(DonateButton, true);
        }
    }

    /// <summary>
    /// Runs on each progress event of the current download and refreshes the speed, bar, percent
    /// and size displays.
    /// </summary>
    private void OnDonateButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by elapsed seconds: 2,097,152 bytes after 4
        // seconds gives 2048 / 4 = 512 KB/s. At zero elapsed seconds the double division yields
        // infinity, or NaN with zero bytes, rather than throwing.
        speedLabel2.Text = string.Format(Module.bo<string>(2275786637u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
        // ProgressPercentage comes from WebClient and is expected to fall between 0 and 100, which
        // matches the progress bar's default range.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4287436633u);
        // Sizes are shown in megabytes by dividing by 1024 twice: 5,242,880 bytes becomes 5 MB
        // before formatting.
        statusLabel.Text = string.Format(Module.bn<string>(1904789737u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(2427289781u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(1571479037u)));
        // The expected total is stored on every event, so totalBytes holds the latest value
        // reported for the current download.
        totalBytes = e.TotalBytesToReceive;
    }
}
