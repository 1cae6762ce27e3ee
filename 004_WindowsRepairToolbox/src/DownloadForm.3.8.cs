/*
 * Runs two download flows and what follows each one. The first flow downloads a page from
 * sourceUrl, pulls a file URL out of it with a regex, and saves that file as fileName2 under the
 * startup path. The second flow downloads sourceUrl itself as fileName. Both flows share the
 * webClient field and the stopwatch, and their progress handlers write the expected size into
 * totalBytes. The completion handlers compare that size with the file on disk: a mismatch wipes
 * the work folder and clicks a button again, up to a retry cap, and a match starts a
 * BackgroundWorker for the next step.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Handles an asynchronous completion event. Cancellation, a size mismatch and a match take
    /// separate exits, and only a match reaches the VerifyArchive worker. attemptCount keeps its
    /// value across calls and counts the automatic retries.
    /// </summary>
    private void OnVersionCheckCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset so that the next download's speed figure starts from zero and
            // does not include this run's elapsed time.
            ResetStopwatch(stopwatch);
            webClient = null;
            // On a cancelled or failed transfer, the message depends on whether a connection is
            // present. Either way, the progress bar and labels are reset and buttonHelp is enabled
            // again so the user can start over.
            if (IsCancelled(e))
            {
                if (!HasInternetConnection())
                {
                    ShowMessage(Module.ResolveFormat<string>(1000069815u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel2, Module.ResolveFormat<string>(701045232u));
                    SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
                    SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
                    SetControlText(statusLabel, "");
                    SetControlEnabled(buttonHelp, true);
                }
                else if (HasInternetConnection())
                {
                    ShowMessage(Module.ResolveCaption<string>(227636748u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                    SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
                    SetControlText(percentLabel2, Module.ResolveCaption<string>(2262391526u));
                    SetControlText(statusLabel, "");
                    SetControlEnabled(buttonHelp, true);
                }
                return;
            }
            // totalBytes holds the last TotalBytesToReceive that a progress handler reported. For
            // example, if 10,485,760 was reported but the file on disk is 9,000,000 bytes, this
            // branch runs and the worker is not started.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(1392991719u), fileName2))) != totalBytes)
            {
                // Trace from 0: the first mismatch sets the count to 1 and retries, and the second
                // sets it to 2 and retries. The third mismatch shows the error and resets the
                // count to 0, so there are at most two automatic retries per sequence.
                if (attemptCount >= 2)
                {
                    ShowMessageWithDefault(Module.ResolveFormat<string>(385664986u), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    attemptCount = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel2, Module.ResolveText<string>(3925255183u));
                    SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
                    SetControlText(percentLabel2, Module.ResolvePath<string>(1004925599u));
                    SetControlText(statusLabel, "");
                    SetControlEnabled(buttonHelp, true);
                }
                else
                {
                    attemptCount++;
                    // The partial download's folder is deleted recursively, so the retry does not
                    // find an old file and ask the user about it.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2933129382u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(3899589057u)), true);
                    }
                    SetControlText(statusLabel, Module.ResolveStatus<string>(372964701u));
                    // PerformClick raises Click only when the button can be selected, so the
                    // button is enabled first. It is disabled again right after, so the user
                    // cannot click it while the retry runs.
                    SetControlEnabled(buttonHelp, true);
                    PerformButtonClick(buttonHelp);
                    SetControlEnabled(buttonHelp, false);
                }
                return;
            }
            // The archive work runs on a worker thread so the form stays responsive.
            // VerifyArchiveCompleted receives the result once VerifyArchiveDoWork returns.
            BackgroundWorker worker = CreateBackgroundWorker();
            AddDoWorkHandler(worker, new DoWorkEventHandler(VerifyArchiveDoWork));
            AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(VerifyArchiveCompleted));
            RunWorkerAsyncNow(worker);
        }
        catch (Exception ex)
        {
            // Any exception clears the shared webClient field, shows the exception message, and
            // re-enables buttonHelp so that the user is not locked out.
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(buttonHelp, true);
        }
    }

    /// <summary>
    /// Starts the regex-based flow. It creates the target folder, asks about a file that already
    /// exists, checks the source, downloads the page, and then starts an async file download.
    /// OnFileProgressChanged2 and OnDownloadCompleted22 handle that download.
    /// </summary>
    private void OnStartButtonClick3(object sender, EventArgs e)
    {
        try
        {
            // This refuses to start while another transfer is active, so a second download cannot
            // overwrite the shared webClient field.
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolveStatus<string>(548848069u), Module.ResolveText<string>(57594705u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // browseButton2 stays disabled from here on, and each early exit below re-enables it.
            SetControlEnabled(browseButton2, false);
            ReadPrimaryConfig(Module.ResolvePath<string>(3866198569u));
            // A missing folder is simply created. When the folder exists and fileName is already
            // in it, the user chooses between keeping the file and downloading it again.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2964175797u))))
            {
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(3921811227u)));
            }
            else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1154878759u), fileName)))
            {
                // Yes downloads the file again, No runs the existing file, and Cancel or closing
                // the box stops.
                DialogResult result = ShowMessageWithDefault(Module.ResolvePath<string>(3537048058u), Module.ResolveStatus<string>(1966256330u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    // The system's bitness selects both the config that is read and the folder
                    // that the existing file is launched from.
                    if (!Is64BitSystem())
                    {
                        ReadPrimaryConfig(Module.ResolvePath<string>(3866198569u));
                        SetControlEnabled(browseButton2, true);
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1154878759u), fileName));
                    }
                    else
                    {
                        ReadPrimaryConfig(Module.ResolveFormat<string>(3240442863u));
                        SetControlEnabled(browseButton2, true);
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(4140169972u), fileName));
                    }
                    return;
                }
                // Only Cancel, or a dialog closed without an answer, reaches this point.
                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(browseButton2, true);
                    return;
                }
                // Yes deletes the folder together with its contents and creates it empty, so the
                // new download starts from a clean folder.
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(3835757302u)), true);
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(3835757302u)));
            }
            // An unreachable source produces an error dialog that has a help link argument, and
            // the flow ends before any web client is created.
            if (!CanOpenUrl(sourceUrl))
            {
                ShowMessageFull(ConcatFourStrings(Module.ResolveText<string>(2453364403u), GetNewLine(), GetNewLine(), Module.ResolveCaption<string>(4046330533u)), Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolvePath<string>(2374576486u));
                SetControlEnabled(browseButton2, true);
                return;
            }
            WebClient client;
            // The client is kept both in the field, where IsDownloading and the other handlers can
            // see it, and in a local variable for the finally block.
            webClient = client = CreateWebClient();
            try
            {
                string page = DownloadStringFrom(webClient, sourceUrl);
                // The page text is matched against a resolved pattern. When the match succeeds,
                // its text becomes the URL of the file to download.
                Match match = MatchRegex(CreateRegex(Module.ResolveStatus<string>(262913095u)), page);
                if (IsGroupSuccessful(match))
                {
                    string url = ObjectToText(match);
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted22));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnFileProgressChanged2));
                    // The stopwatch starts just before the transfer begins, so the speed label
                    // measures only the download time.
                    StartStopwatch(stopwatch);
                    DownloadFileAsyncToPath(webClient, CreateUri(url), ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(2699866486u), fileName2));
                }
                else
                {
                    // If the page has no match, the field is cleared and the same error dialog as
                    // the reachability check is shown.
                    webClient = null;
                    ShowMessageFull(ConcatFourStrings(Module.ResolveText<string>(2453364403u), GetNewLine(), GetNewLine(), Module.ResolveCaption<string>(4046330533u)), Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolvePath<string>(2374576486u));
                    SetControlEnabled(browseButton2, true);
                }
            }
            finally
            {
                // The finally block runs DisposeResource on the local client, whether the setup
                // finished or threw.
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(browseButton2, true);
        }
    }

    /// <summary>
    /// Each progress event refreshes the labels from the event data and the shared stopwatch. For
    /// example, 2,097,152 bytes received after 4 seconds gives 2,097,152 / 1024 / 4 = 512 (KB per
    /// second).
    /// </summary>
    private void OnFileProgressChanged2(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.ResolveFormat<string>(842379692u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveText<string>(198162067u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveText<string>(1461238602u);
        // Sizes are shown in megabytes. For example, 5,242,880 received out of 10,485,760 total
        // shows as 5 of 10, each formatted with a resolved format string.
        sizeLabel2.Text = string.Format(Module.ResolveFormat<string>(3417570415u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolveFormat<string>(2678186789u)),
            (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveCaption<string>(4074506123u)));
        // The expected total is recorded on every event, because the completion handler compares
        // the file length on disk against this value.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the regex-based download. It has the same structure as
    /// OnVersionCheckCompleted, but it counts retries in buttonIndex3, re-enables and clicks
    /// browseButton2, and starts the ExtractFiles worker when the sizes match.
    /// </summary>
    private void OnDownloadCompleted22(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            if (IsCancelled(e))
            {
                if (!HasInternetConnection())
                {
                    ShowMessage(Module.ResolvePath<string>(2651502666u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel2, Module.ResolveCaption<string>(1811476046u));
                    SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
                    SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
                    SetControlText(statusLabel, "");
                    SetControlEnabled(browseButton2, true);
                }
                else if (HasInternetConnection())
                {
                    ShowMessage(Module.ResolveCaption<string>(227636748u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
                    SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
                    SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
                    SetControlText(statusLabel, "");
                    SetControlEnabled(browseButton2, true);
                }
                return;
            }
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(3182427601u), fileName2))) != totalBytes)
            {
                // buttonIndex3 follows the same trace as attemptCount: two retries are allowed,
                // and the third mismatch shows an error and resets the count to 0.
                if (buttonIndex3 >= 2)
                {
                    ShowMessageWithDefault(Module.ResolveCaption<string>(1580383188u), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    buttonIndex3 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                    SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
                    SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
                    SetControlText(statusLabel, "");
                    SetControlEnabled(browseButton2, true);
                }
                else
                {
                    buttonIndex3++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2357613672u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2964175797u)), true);
                    }
                    SetControlText(statusLabel, Module.ResolveStatus<string>(3370401974u));
                    SetControlEnabled(browseButton2, true);
                    // This clicks browseButton2 again, which is the button that
                    // OnStartButtonClick3 disables and re-enables. It is disabled straight after,
                    // so the user cannot interrupt the retry.
                    PerformButtonClick(browseButton2);
                    SetControlEnabled(browseButton2, false);
                }
                return;
            }
            // Extraction runs in the background only after the file length matches the reported
            // total.
            BackgroundWorker worker = CreateBackgroundWorker();
            AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractFilesDoWork));
            AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(ExtractFilesCompleted));
            RunWorkerAsyncNow(worker);
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(browseButton2, true);
        }
    }

    /// <summary>
    /// Starts the direct flow: sourceUrl itself is saved as fileName without reading any page. The
    /// folder preparation and the prompt about an existing file follow the same pattern as
    /// OnStartButtonClick3, and buttonPreview is the button that gets locked.
    /// </summary>
    private void OnInstallButtonClick3(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolveCaption<string>(2251121290u), Module.ResolveCaption<string>(1343655212u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(buttonPreview, false);
            // This branch reads one config only, with no choice based on bitness.
            ReadPrimaryConfig(Module.ResolveStatus<string>(2862886457u));
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(2297888479u))))
            {
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(2297888479u)));
            }
            else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(2802746010u), fileName)))
            {
                DialogResult result = ShowMessageWithDefault(Module.ResolvePath<string>(3537048058u), Module.ResolveText<string>(1939985182u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    SetControlEnabled(buttonPreview, true);
                    // No launches the existing file from the folder named here and skips the
                    // download.
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(660377006u), fileName));
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(buttonPreview, true);
                    return;
                }
                // Yes deletes the folder recursively and then recreates it before downloading
                // again.
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(2297888479u)), true);
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2730265380u)));
            }
            if (!CanOpenUrl(sourceUrl))
            {
                ShowMessageFull(ConcatFourStrings(Module.ResolveFormat<string>(2437177468u), GetNewLine(), GetNewLine(), Module.ResolveText<string>(1016106264u)), Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveCaption<string>(1146426082u));
                SetControlEnabled(buttonPreview, true);
                return;
            }
            WebClient client;
            webClient = client = CreateWebClient();
            try
            {
                // HandleDownloadFinished2 receives the completion event, and
                // OnUpdateProgressChanged2 updates the same progress controls that the other flow
                // uses.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadFinished2));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnUpdateProgressChanged2));
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(2802746010u), fileName));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            // An exception clears the shared client field and re-enables buttonPreview.
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(buttonPreview, true);
        }
    }

    /// <summary>
    /// This has the same label arithmetic as OnFileProgressChanged2, with different resolved format
    /// strings. For example, 1,048,576 bytes received after 2 seconds gives 512.
    /// </summary>
    private void OnUpdateProgressChanged2(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.ResolveFormat<string>(842379692u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolvePath<string>(3296266571u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveFormat<string>(800720093u);
        sizeLabel2.Text = string.Format(Module.ResolvePath<string>(2407972530u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolveText<string>(485919922u)),
            (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveStatus<string>(3311442182u)));
        // totalBytes is overwritten on each event, so its value reflects the most recent progress
        // report of whichever download is running.
        totalBytes = e.TotalBytesToReceive;
    }
}
