/*
 * Downloads helper files into folders under the application's startup path and reacts when each
 * transfer ends. A click handler refuses to start while IsDownloading() reports a transfer.
 * Otherwise it loads settings and, if the file is already present, asks whether to run it, fetch
 * it again or stop. It then checks that sourceUrl can be opened and starts an asynchronous
 * WebClient download with a progress handler and a completion handler. Progress handlers show
 * speed, size and percent, and store the expected size in the shared totalBytes field. Completion
 * handlers compare the saved file's length with that size: a match leads to the next step, a
 * mismatch to up to two automatic retries. The handlers share webClient, stopwatch and totalBytes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for the download that fills progressBar2 and its labels. A complete file
    /// starts background work through apa and apb, an incomplete one is retried through
    /// buttonNotesZoomIn, and a cancelled one only resets the display.
    /// </summary>
    private void OnCheckCompleted3(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset before anything else, so the next transfer measures speed
            // from zero.
            ResetStopwatch(stopwatch);
            webClient = null;
            // On cancellation, the message shown depends on whether a connection is available;
            // both branches reset the progress display and re-enable the button.
            if (IsCancelled(e) && !HasInternetConnection())
            {
                ShowMessage(Module.ResolveCaption<string>(2039751345u));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveCaption<string>(1811476046u));
                SetControlText(speedLabel2, Module.ResolveStatus<string>(1391431720u));
                SetControlText(percentLabel2, Module.ResolvePath<string>(1004925599u));
                SetControlText(statusLabel, "");
                SetControlEnabled(buttonNotesZoomIn, true);
            }
            else if (IsCancelled(e) && HasInternetConnection())
            {
                ShowMessage(Module.ResolveCaption<string>(227636748u));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
                SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
                SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
                SetControlText(statusLabel, "");
                SetControlEnabled(buttonNotesZoomIn, true);
            }
            // After a cancellation, nothing further is checked, so no retry or completion work
            // starts.
            if (IsCancelled(e))
            {
                return;
            }
            // The expected location is rebuilt here from the startup path, a resolved folder
            // segment and fileName2.
            string target = ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(1029457312u), fileName2);
            // totalBytes holds the last TotalBytesToReceive recorded by a progress handler. An
            // equal file length is treated as a complete download.
            if (GetFileLength(CreateFileInfo(target)) == totalBytes)
            {
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(apa));
                AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(apb));
                RunWorkerAsyncNow(worker);
                return;
            }
            // The counter allows two automatic retries. With values 0 and 1 it retries and
            // increments; at 2 it shows the error and goes back to 0.
            if (buttonIndex44 < 2)
            {
                buttonIndex44++;
                // The partly filled folder is removed recursively, if it exists, before the new
                // attempt.
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(1854727393u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(694603375u)), true);
                }
                SetControlText(statusLabel, Module.ResolveFormat<string>(508805875u));
                // The button is enabled for the programmatic click that starts the next attempt,
                // then disabled while that attempt runs.
                SetControlEnabled(buttonNotesZoomIn, true);
                PerformButtonClick(buttonNotesZoomIn);
                SetControlEnabled(buttonNotesZoomIn, false);
            }
            else
            {
                // Once the retries are used up, an error dialog is shown, the counter goes back to
                // zero so a later manual attempt gets two retries again, and the display is
                // cleared.
                ShowMessageWithDefault(Module.ResolveCaption<string>(1580383188u), Module.ResolveStatus<string>(2348980293u),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                buttonIndex44 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveText<string>(3925255183u));
                SetControlText(speedLabel2, Module.ResolveStatus<string>(1391431720u));
                SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
                SetControlText(statusLabel, "");
                SetControlEnabled(buttonNotesZoomIn, true);
            }
        }
        catch (Exception exc)
        {
            // Any exception clears the client reference and re-enables the button, so the user can
            // try again.
            webClient = null;
            ShowMessage(GetExceptionMessage(exc));
            SetControlEnabled(buttonNotesZoomIn, true);
        }
    }

    /// <summary>
    /// Starts the download whose progress appears in progressBar2 and whose end is handled by
    /// OnDownloadCompleted9. buttonLogRefresh stays disabled until a branch ends or the transfer
    /// finishes.
    /// </summary>
    private void OnInstallButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolvePath<string>(3871901995u), Module.ResolveFormat<string>(3292591618u),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(buttonLogRefresh, false);
            // Settings are read before the paths and sourceUrl are used, because the download
            // below relies on them.
            ReadPrimaryConfig(Module.ResolveStatus<string>(1557488456u));
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(3150603556u))))
            {
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(202475972u)));
            }
            string target = ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1946718878u), fileName);
            // If the file exists, the Yes/No/Cancel choice decides the next step. No runs the
            // existing file, Yes wipes and recreates the folder before downloading again, and
            // Cancel or any other answer just re-enables the button.
            if (FileExists(target))
            {
                DialogResult answer = ShowMessageWithDefault(Module.ResolvePath<string>(3537048058u),
                    Module.ResolveStatus<string>(1966256330u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    LaunchProcess(target);
                    SetControlEnabled(buttonLogRefresh, true);
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    SetControlEnabled(buttonLogRefresh, true);
                    return;
                }
                // The folder is deleted recursively and created again empty, so the download
                // writes into a fresh folder.
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2784972015u)), true);
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(3150603556u)));
            }
            // If sourceUrl cannot be opened, a detailed error dialog is shown and no client is
            // created.
            if (!CanOpenUrl(sourceUrl))
            {
                ShowMessageFull(
                    ConcatFourStrings(Module.ResolvePath<string>(1525175787u), GetNewLine(), GetNewLine(),
                        Module.ResolveText<string>(1016106264u)), Module.ResolveCaption<string>(3626408202u),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0,
                    Module.ResolveText<string>(2123845114u));
                SetControlEnabled(buttonLogRefresh, true);
                return;
            }
            // The new client is stored in the shared webClient field, which the completion handler
            // clears again.
            WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted9));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged8));
                // The stopwatch starts just before the transfer, so the speed figure covers only
                // this download.
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), target);
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception exc)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(exc));
            SetControlEnabled(buttonLogRefresh, true);
        }
    }

    /// <summary>
    /// Updates the progressBar2 display for each progress event.
    /// </summary>
    private void OnDownloadProgressChanged8(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in KB/s is the bytes received divided by 1024 and then by elapsed seconds;
        // 2,097,152 bytes after 4 s gives 512. The division is in double, so zero elapsed time
        // gives Infinity rather than an exception.
        speedLabel2.Text = string.Format(Module.ResolvePath<string>(3960477147u),
            (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolvePath<string>(3296266571u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveText<string>(1461238602u);
        // Sizes are shown in MB; 5,242,880 bytes / 1024 / 1024 = 5.
        sizeLabel2.Text = string.Format(Module.ResolveStatus<string>(486452292u),
            (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveCaption<string>(4074506123u)));
        // This stores the expected size for the completion check. WebClient reports -1 here when
        // the server gives no length.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for OnInstallButtonClick's transfer. It resets the display first, then
    /// runs the file if its length matches, or retries through buttonLogRefresh.
    /// </summary>
    private void OnDownloadCompleted9(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(buttonLogRefresh, true);
            if (IsCancelled(e) && !HasInternetConnection())
            {
                ShowMessage(Module.ResolveCaption<string>(2039751345u));
            }
            else if (IsCancelled(e) && HasInternetConnection())
            {
                ShowMessage(Module.ResolveText<string>(2026057585u));
            }
            SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
            SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
            SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
            SetControlText(statusLabel, "");
            // A cancelled transfer ends here, after the message and label reset.
            if (IsCancelled(e))
            {
                return;
            }
            // The length of the saved file is compared with the size recorded by
            // OnDownloadProgressChanged8; only a match launches the file.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(686586975u), fileName))) == totalBytes)
            {
                SetControlEnabled(buttonLogRefresh, true);
                LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1946718878u), fileName));
                return;
            }
            // Same two-retry scheme as above, counted separately in buttonIndex45. The counter
            // resets to zero only after the retries are used up.
            if (buttonIndex45 < 2)
            {
                buttonIndex45++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(3780165938u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2625909657u)), true);
                }
                SetControlText(statusLabel, Module.ResolveCaption<string>(4204113837u));
                SetControlEnabled(buttonLogRefresh, true);
                // The programmatic click runs the install handler again. Because the existing
                // folder was removed just above, its overwrite prompt should not appear.
                PerformButtonClick(buttonLogRefresh);
                SetControlEnabled(buttonLogRefresh, false);
            }
            else
            {
                ShowMessageWithDefault(Module.ResolveCaption<string>(1580383188u), Module.ResolveText<string>(3240749555u),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                buttonIndex45 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
                SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
                SetControlText(statusLabel, "");
                SetControlEnabled(buttonLogRefresh, true);
            }
        }
        catch (Exception exc)
        {
            // Unlike the other catch blocks, this one leaves webClient as it is.
            ShowMessage(GetExceptionMessage(exc));
            SetControlEnabled(buttonLogRefresh, true);
        }
    }

    /// <summary>
    /// Starts the download whose progress appears in progressBar and its labels and whose end goes
    /// to HandleDownloadCompleted3. buttonGpuExport is disabled while it runs.
    /// </summary>
    private void OnDownloadButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolveText<string>(1665979251u), Module.ResolveCaption<string>(1343655212u),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(buttonGpuExport, false);
            ReadPrimaryConfig(Module.ResolveStatus<string>(92424366u));
            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(3296647759u), fileName)))
            {
                DialogResult answer = ShowMessageWithDefault(Module.ResolveCaption<string>(1566295393u),
                    Module.ResolveFormat<string>(3076886233u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(3257395706u), fileName));
                    SetControlEnabled(buttonGpuExport, true);
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    SetControlEnabled(buttonGpuExport, true);
                    return;
                }
                // Choosing Yes deletes only the existing file, not its folder, before downloading
                // again.
                DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(3296647759u), fileName));
            }
            if (!CanOpenUrl(sourceUrl))
            {
                ShowMessageFull(
                    ConcatFourStrings(Module.ResolveFormat<string>(2437177468u), GetNewLine(), GetNewLine(),
                        Module.ResolveFormat<string>(318701451u)), Module.ResolveCaption<string>(3626408202u),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0,
                    Module.ResolveFormat<string>(592125073u));
                SetControlEnabled(buttonGpuExport, true);
                return;
            }
            // The fallbackText directory is created if it does not exist yet, before the transfer
            // starts.
            if (!DirectoryExists(fallbackText))
            {
                CreateDirectoryAt(fallbackText);
            }
            WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadCompleted3));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnSecondDownloadProgressChanged));
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl),
                    ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(3009625673u), fileName));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception exc)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(exc));
            SetControlEnabled(buttonGpuExport, true);
        }
    }

    /// <summary>
    /// Same calculations as OnDownloadProgressChanged8, but for the first set of controls. It
    /// writes to the same totalBytes field, so that field holds whichever transfer reported most
    /// recently.
    /// </summary>
    private void OnSecondDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.ResolveStatus<string>(2123963765u),
            (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolvePath<string>(3296266571u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolveCaption<string>(3623590643u);
        sizeLabel.Text = string.Format(Module.ResolveFormat<string>(3417570415u),
            (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveStatus<string>(3311442182u)),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveCaption<string>(4074506123u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
