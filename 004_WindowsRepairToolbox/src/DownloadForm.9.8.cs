/*
 * Downloads a file whose link is scraped from a web page, shows the transfer's progress on the
 * form, and checks the saved file's size before passing it to a background worker.
 * OnUpdateButtonClick chooses InstallUpdate or DownloadUpdate by system bitness. Each one prepares
 * a folder under the startup path, reads the page at sourceUrl, extracts a link with a regex and
 * starts an asynchronous download with its own progress and completion handlers. The progress
 * handlers store the expected size in totalBytes, and the completion handlers compare the saved
 * file's length against it. On a mismatch they retry by clicking a button again, using a per-flow
 * counter. The webClient, stopwatch, totalBytes and fileName2 fields are shared across these
 * calls.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for a download tied to startButton2 and the buttonIndex23 retry counter.
    /// It has the same shape as OnDownloadCompleted2, but on a size match it runs UpdateWork with
    /// OnRepairCompleted2.
    /// </summary>
    private void OnCheckCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and webClient cleared before any branch, so the next attempt
            // begins with zero elapsed time and no client held in the field.
            ResetStopwatch(stopwatch);
            webClient = null;
            // A cancelled transfer gets one of two messages, depending on whether a connection is
            // present. Both paths zero the progress UI and re-enable the start button.
            if (IsCancelled(e) && !HasInternetConnection())
            {
                ShowMessage(Module.ResolveText<string>(3463315724u));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
                SetControlText(speedLabel2, Module.ResolveText<string>(2778810096u));
                SetControlText(percentLabel2, Module.ResolveCaption<string>(2262391526u));
                SetControlText(statusLabel, "");
                SetControlEnabled(startButton2, true);
            }
            else if (IsCancelled(e) && HasInternetConnection())
            {
                ShowMessage(Module.ResolveCaption<string>(227636748u));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveFormat<string>(701045232u));
                SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
                SetControlText(percentLabel2, Module.ResolvePath<string>(1004925599u));
                SetControlText(statusLabel, "");
                SetControlEnabled(startButton2, true);
            }
            // Only an uncancelled transfer reaches the size check. After either cancelled branch
            // above, the handler ends here.
            if (!IsCancelled(e))
            {
                // totalBytes was last written by a progress handler from TotalBytesToReceive. For
                // example, a 5,242,880-byte file that arrived whole matches and starts the worker.
                // A truncated file, or a server that sent no length (WebClient reports -1), falls
                // through to the retry logic.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(3566419929u), fileName2))) == totalBytes)
                {
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, UpdateWork);
                    AddWorkerCompletedHandler(worker, OnRepairCompleted2);
                    RunWorkerAsyncNow(worker);
                }
                else if (buttonIndex23 >= 2)
                {
                    // Retry limit: the first mismatch moves the counter from 0 to 1 and the second
                    // from 1 to 2, each retrying. The third sees 2, shows the error and resets the
                    // counter to 0 for the next manual attempt.
                    ShowMessageWithDefault(Module.ResolveCaption<string>(1580383188u), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    buttonIndex23 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                    SetControlText(speedLabel2, Module.ResolveStatus<string>(1391431720u));
                    SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
                    SetControlText(statusLabel, "");
                    SetControlEnabled(startButton2, true);
                }
                else
                {
                    // Before retrying, the counter is incremented and the download folder under
                    // the startup path is deleted recursively if present.
                    buttonIndex23++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(1297931417u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2938336514u)), true);
                    }
                    SetControlText(statusLabel, Module.ResolveCaption<string>(2735794458u));
                    SetControlEnabled(startButton2, true);
                    // The button is enabled only for the simulated click, because a disabled
                    // WinForms button does not respond to a programmatic click. It is then
                    // disabled again so the user cannot start a parallel attempt.
                    PerformButtonClick(startButton2);
                    SetControlEnabled(startButton2, false);
                }
            }
        }
        catch (Exception ex)
        {
            // On any exception the field is cleared and the button re-enabled, so the form is not
            // left locked.
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(startButton2, true);
        }
    }

    private void LaunchInstaller(object sender, EventArgs e)
    {
        // The config read runs before sourceUrl is handed to the process launcher. Failures from
        // either call end up in the message box below.
        try
        {
            ReadPrimaryConfig(Module.ResolveFormat<string>(305130529u));
            LaunchProcess(sourceUrl);
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void OnUpdateButtonClick(object sender, EventArgs e)
    {
        // 64-bit systems take the InstallUpdate flow and all others take DownloadUpdate. The two
        // differ in message texts, paths and the handler pair they attach.
        if (Is64BitSystem())
        {
            InstallUpdate();
            return;
        }
        DownloadUpdate();
    }

    private void DownloadUpdate()
    {
        try
        {
            // Guard against starting a second transfer while one is running. It returns before
            // anything is disabled, so the UI state is untouched.
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolveStatus<string>(548848069u), Module.ResolveStatus<string>(2698788375u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // The refresh button stays disabled from here on. Every early return and failure path
            // below re-enables it.
            SetControlEnabled(buttonMiscRefresh, false);
            ReadPrimaryConfig(Module.ResolvePath<string>(534151093u));
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2958434639u))))
            {
                // An existing folder alone is kept as is. Only when the target file is also
                // present is the user asked what to do.
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(2326372367u), fileName)))
                {
                    DialogResult result = ShowMessageWithDefault(Module.ResolveFormat<string>(1514799783u), Module.ResolveCaption<string>(4277423391u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // "No" reuses the file already on disk by launching it instead of downloading.
                    // Cancel, or closing the dialog, returns without changes.
                    if (result == DialogResult.No)
                    {
                        SetControlEnabled(buttonMiscRefresh, true);
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(2279243860u), fileName));
                        return;
                    }
                    if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(buttonMiscRefresh, true);
                        return;
                    }
                    // "Yes" deletes the folder recursively, then recreates it empty so the new
                    // download has a place to be saved.
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1027821390u)), true);
                    CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(3262665033u)));
                }
            }
            else
            {
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1027821390u)));
            }
            // If sourceUrl cannot be opened, the same error dialog as a failed regex match is
            // shown and the flow stops before any client is created.
            if (!CanOpenUrl(sourceUrl))
            {
                ShowMessageFull(ConcatFourStrings(Module.ResolveFormat<string>(2437177468u), GetNewLine(), GetNewLine(), Module.ResolveText<string>(1016106264u)), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveFormat<string>(3420355156u));
                SetControlEnabled(buttonMiscRefresh, true);
                return;
            }
            string page = string.Empty;
            // The client is held both in a local, which the finally block disposes, and in the
            // webClient field, which marks the transfer in progress until a handler clears it.
            WebClient client = webClient = CreateWebClient();
            try
            {
                page = DownloadStringFrom(webClient, sourceUrl);
                // The page is read synchronously and searched with a single regex. A successful
                // match supplies the text of the file's download link.
                Match match = MatchRegex(CreateRegex(Module.ResolveCaption<string>(3631990300u)), page);
                if (IsGroupSuccessful(match))
                {
                    string url = ObjectToText(match);
                    AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted2);
                    AddDownloadProgressHandler(webClient, OnDownloadProgressChanged);
                    // The stopwatch starts just before the transfer so that the progress handlers
                    // measure speed from this moment.
                    StartStopwatch(stopwatch);
                    DownloadFileAsyncToPath(webClient, CreateUri(url), ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(3081338274u), fileName2));
                }
                else
                {
                    // With no link found, the field is cleared at once because no completion
                    // handler will run to clear it.
                    webClient = null;
                    ShowMessageFull(ConcatFourStrings(Module.ResolveFormat<string>(2437177468u), GetNewLine(), GetNewLine(), Module.ResolveText<string>(1016106264u)), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveFormat<string>(3420355156u));
                    SetControlEnabled(buttonMiscRefresh, true);
                }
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
            // Any failure, including the synchronous page download, clears the field and
            // re-enables the refresh button.
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(buttonMiscRefresh, true);
        }
    }

    private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in KB/s is bytes received divided by 1024 and by elapsed seconds. For example,
        // 5,242,880 bytes after 10 s gives 5120 / 10 = 512. The division uses doubles, so a zero
        // elapsed time yields Infinity or NaN rather than an exception.
        speedLabel2.Text = string.Format(Module.ResolveStatus<string>(2123963765u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveFormat<string>(3567853148u)));
        // The controls are set directly because WebClient raises these events through the
        // synchronization context captured when the download began, which is the UI thread here.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveCaption<string>(3623590643u);
        // Sizes are shown in megabytes as bytes / 1024 / 1024; 5,242,880 received of 10,485,760
        // reads as 5 and 10. An unknown length (-1) shows as a tiny negative total.
        sizeLabel2.Text = string.Format(Module.ResolveText<string>(143667108u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveFormat<string>(2678186789u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)));
        // Stored on every tick so the completion handler can compare the saved file's length
        // against the last reported total.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler attached by DownloadUpdate. It mirrors OnCheckCompleted but uses
    /// buttonIndex24 and buttonMiscRefresh, and on a size match it runs ExtractArchiveRetryWork
    /// with OnExtractArchiveRetryCompleted.
    /// </summary>
    private void OnDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            if (IsCancelled(e) && !HasInternetConnection())
            {
                ShowMessage(Module.ResolvePath<string>(2651502666u));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveText<string>(3925255183u));
                SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
                SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
                SetControlText(statusLabel, "");
                SetControlEnabled(buttonMiscRefresh, true);
            }
            else if (IsCancelled(e) && HasInternetConnection())
            {
                ShowMessage(Module.ResolveStatus<string>(4048887543u));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveFormat<string>(701045232u));
                SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
                SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
                SetControlText(statusLabel, "");
                SetControlEnabled(buttonMiscRefresh, true);
            }
            if (!IsCancelled(e))
            {
                // A length different from the last reported total, such as a truncated file or -1
                // from a server sending no length, leads to the retry logic; a match starts the
                // worker below.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(692587003u), fileName2))) != totalBytes)
                {
                    // Same limit as the other handler: two automatic retries, then the error on
                    // the third mismatch and a counter reset to 0.
                    if (buttonIndex24 >= 2)
                    {
                        ShowMessageWithDefault(Module.ResolvePath<string>(1674633473u), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        buttonIndex24 = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
                        SetControlText(speedLabel2, Module.ResolveStatus<string>(1391431720u));
                        SetControlText(percentLabel2, Module.ResolvePath<string>(1004925599u));
                        SetControlText(statusLabel, "");
                        SetControlEnabled(buttonMiscRefresh, true);
                    }
                    else
                    {
                        buttonIndex24++;
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(4078848762u))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(442827292u)), true);
                        }
                        SetControlText(statusLabel, Module.ResolveFormat<string>(687474310u));
                        SetControlEnabled(buttonMiscRefresh, true);
                        // Clicking the refresh button again repeats the download. It is enabled
                        // just for the click and disabled right after to block a parallel start.
                        PerformButtonClick(buttonMiscRefresh);
                        SetControlEnabled(buttonMiscRefresh, false);
                    }
                }
                else
                {
                    // The worker runs off the UI thread, and its completion handler receives the
                    // result once the work ends.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, ExtractArchiveRetryWork);
                    AddWorkerCompletedHandler(worker, OnExtractArchiveRetryCompleted);
                    RunWorkerAsyncNow(worker);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(buttonMiscRefresh, true);
        }
    }

    private void InstallUpdate()
    {
        // Same steps as DownloadUpdate, with different message and path keys and with
        // OnUpdateCheckCompleted and OnDownloadProgressUpdated attached to the client.
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolveCaption<string>(2251121290u), Module.ResolveFormat<string>(3292591618u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(buttonMiscRefresh, false);
            ReadPrimaryConfig(Module.ResolveText<string>(1866646304u));
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(3262665033u))))
            {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(2766578791u), fileName)))
                {
                    DialogResult result = ShowMessageWithDefault(Module.ResolveFormat<string>(1514799783u), Module.ResolveFormat<string>(3076886233u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.No)
                    {
                        SetControlEnabled(buttonMiscRefresh, true);
                        // Here the launched path is built from the same key as the existence check
                        // above, so the file just found is the one started.
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(2766578791u), fileName));
                        return;
                    }
                    if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(buttonMiscRefresh, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(442827292u)), true);
                    CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2958434639u)));
                }
            }
            else
            {
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1027821390u)));
            }
            if (!CanOpenUrl(sourceUrl))
            {
                ShowMessageFull(ConcatFourStrings(Module.ResolveFormat<string>(2437177468u), GetNewLine(), GetNewLine(), Module.ResolveText<string>(1016106264u)), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolvePath<string>(3185289971u));
                SetControlEnabled(buttonMiscRefresh, true);
                return;
            }
            string page = string.Empty;
            // As in DownloadUpdate, the local reference is disposed in finally while the field
            // marks the transfer in progress.
            WebClient client = webClient = CreateWebClient();
            try
            {
                page = DownloadStringFrom(webClient, sourceUrl);
                Match match = MatchRegex(CreateRegex(Module.ResolveCaption<string>(3631990300u)), page);
                if (IsGroupSuccessful(match))
                {
                    string url = ObjectToText(match);
                    AddDownloadFileCompletedHandler(webClient, OnUpdateCheckCompleted);
                    AddDownloadProgressHandler(webClient, OnDownloadProgressUpdated);
                    StartStopwatch(stopwatch);
                    DownloadFileAsyncToPath(webClient, CreateUri(url), ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(703829973u), fileName2));
                }
                else
                {
                    // No link matched, so nothing will complete the transfer; the field is cleared
                    // here and the refresh button re-enabled.
                    webClient = null;
                    ShowMessageFull(ConcatFourStrings(Module.ResolveFormat<string>(2437177468u), GetNewLine(), GetNewLine(), Module.ResolveText<string>(1016106264u)), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolvePath<string>(3185289971u));
                    SetControlEnabled(buttonMiscRefresh, true);
                }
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
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(buttonMiscRefresh, true);
        }
    }

    /// <summary>
    /// Same computation as OnDownloadProgressChanged: KB/s from bytes / 1024 / seconds, and
    /// megabytes from bytes / 1024 / 1024. Only some format keys differ.
    /// </summary>
    private void OnDownloadProgressUpdated(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.ResolveStatus<string>(2123963765u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveFormat<string>(3567853148u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveFormat<string>(800720093u);
        sizeLabel2.Text = string.Format(Module.ResolveCaption<string>(1588835865u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveFormat<string>(2678186789u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveFormat<string>(2678186789u)));
        // Updated on every tick for the size comparison made when the download completes.
        totalBytes = e.TotalBytesToReceive;
    }
}
