/*
 * Two download flows run on this form, each started by a button click. Each asks whether to reuse
 * a file already on disk, prepares a folder under the startup path, checks the source URL, then
 * starts an asynchronous WebClient download into that folder. While it runs, progress handlers
 * update progressBar2 and the size, speed and percent labels, timing speed with the shared
 * stopwatch. Completion handlers reset that stopwatch, clear the webClient field and show resolved
 * messages on cancellation or error; on success they hand the remaining work to a
 * BackgroundWorker. Two of them first compare the saved file length with totalBytes, and on a
 * mismatch they delete the folder and re-click their button, allowing at most two retries.
 */
using System;
using System.ComponentModel;
using System.Media;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler whose length check is paired with buttonIndex24 as the retry counter and
    /// buttonMiscRefresh as the retry trigger. Its three checks are separate ifs: the two cancelled
    /// branches differ only by the connectivity test, and the not-cancelled branch excludes both.
    /// </summary>
    private void OnUpdateCheckCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and the client reference dropped before any branch runs, so
            // the next download's speed starts from zero and no stale client remains.
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            // A cancelled download shows a different resolved message depending on whether a
            // connection exists. Both branches zero the progress display, clear the status label
            // and re-enable buttonMiscRefresh so the user can try again.
            if (IsCancelled(e) && !HasInternetConnection())
            {
                ShowMessage(Module.ResolveStatus<string>(2746444204u));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.sizeLabel2, Module.ResolveFormat<string>(701045232u));
                SetControlText(this.speedLabel2, Module.ResolveCaption<string>(3167040045u));
                SetControlText(this.percentLabel2, Module.ResolvePath<string>(1004925599u));
                SetControlText(this.statusLabel, "");
                SetControlEnabled(this.buttonMiscRefresh, true);
            }
            if (IsCancelled(e) && HasInternetConnection())
            {
                ShowMessage(Module.ResolveCaption<string>(227636748u));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.sizeLabel2, Module.ResolveFormat<string>(701045232u));
                SetControlText(this.speedLabel2, Module.ResolveFormat<string>(601370371u));
                SetControlText(this.percentLabel2, Module.ResolveStatus<string>(318918225u));
                SetControlText(this.statusLabel, "");
                SetControlEnabled(this.buttonMiscRefresh, true);
            }
            if (!IsCancelled(e))
            {
                // The download counts as complete only when the file on disk holds exactly
                // totalBytes bytes. For example, totalBytes 5,242,880 with a 5,242,880-byte file
                // starts the worker, while a 4,000,000-byte file falls through to the retry logic.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(4128969248u), this.fileName2))) == this.totalBytes)
                {
                    // The follow-up work runs on a BackgroundWorker so the UI thread stays
                    // responsive; its completed handler runs once DoWork returns.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(this.OnDownloadWorkerDoWork));
                    AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnDownloadWorkerCompleted));
                    RunWorkerAsyncNow(worker);
                }
                else if (this.buttonIndex24 < 2)
                {
                    // buttonIndex24 allows two retries. The first mismatch moves it from 0 to 1
                    // and retries, the second from 1 to 2 and retries, and a third mismatch sees 2
                    // and takes the error branch.
                    this.buttonIndex24++;
                    // The folder holding the incomplete download is deleted recursively, so the
                    // retried download writes into a fresh location.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2958434639u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2958434639u)), true);
                    }
                    SetControlText(this.statusLabel, Module.ResolveCaption<string>(2763970048u));
                    // Button.PerformClick does nothing on a disabled button, so the button is
                    // enabled for the simulated click. It is disabled again while the restarted
                    // download runs.
                    SetControlEnabled(this.buttonMiscRefresh, true);
                    PerformButtonClick(this.buttonMiscRefresh);
                    SetControlEnabled(this.buttonMiscRefresh, false);
                }
                else
                {
                    // Once the retries are used up, an error box is shown and the counter goes
                    // back to 0. The next manual attempt therefore gets two fresh retries, and the
                    // labels return to their idle text.
                    ShowMessageWithDefault(Module.ResolveCaption<string>(1580383188u), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.buttonIndex24 = 0;
                    SetProgressValue(this.progressBar2, 0);
                    SetControlText(this.sizeLabel2, Module.ResolveText<string>(3925255183u));
                    SetControlText(this.speedLabel2, Module.ResolveText<string>(2778810096u));
                    SetControlText(this.percentLabel2, Module.ResolveText<string>(3343629079u));
                    SetControlText(this.statusLabel, "");
                    SetControlEnabled(this.buttonMiscRefresh, true);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception from the file checks or the worker start clears the client, shows the
            // exception message and re-enables the refresh button, so the form is not left locked.
            this.webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(this.buttonMiscRefresh, true);
        }
    }

    /// <summary>
    /// The confirmation defaults to Cancel (Button2); choosing Cancel re-enables buttonMiscClose
    /// and starts nothing.
    /// </summary>
    private void OnUpdateClick(object sender, EventArgs e)
    {
        if ( ShowMessageWithDefault(Module.ResolveFormat<string>(488124588u), Module.ResolveFormat<string>(3786343274u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel )
        {
            SetControlEnabled(this.buttonMiscClose, true);
            return;
        }
        try
        {
            // A second download is refused while one is running, and the close button state is
            // left unchanged.
            if ( IsDownloading() )
            {
                ShowMessageWithDefault(Module.ResolveText<string>(1665979251u), Module.ResolveText<string>(57594705u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Close stays disabled for the whole download. Every early return below, and the catch
            // block, enables it again.
            SetControlEnabled(this.buttonMiscClose, false);
            // The configuration is read before any path or URL below is built.
            ReadPrimaryConfig(Module.ResolveText<string>(2654031456u));
            if ( DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(105224706u))) )
            {
                // If an earlier download's file is already present, the user picks: Yes deletes
                // and recreates the folder and downloads again, No launches the existing file
                // without downloading, and Cancel stops.
                if ( FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(1456146607u), this.fileName)) )
                {
                    DialogResult dialogResult = ShowMessageWithDefault(Module.ResolvePath<string>(3537048058u), Module.ResolveStatus<string>(1966256330u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if ( dialogResult == DialogResult.No )
                    {
                        SetControlEnabled(this.buttonMiscClose, true);
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(396535273u), this.fileName));
                        return;
                    }
                    if ( dialogResult != DialogResult.Yes )
                    {
                        SetControlEnabled(this.buttonMiscClose, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(3920163188u)), true);
                    CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2073509033u)));
                }
            }
            else
            {
                // When the folder is absent it is created, so the download has a directory to
                // write into.
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2073509033u)));
            }
            // If the source cannot be reached, a two-part message with a blank line between the
            // parts is shown, and close is re-enabled before returning.
            if ( !TrySendRequest(this.sourceUrl, Module.ResolveStatus<string>(2488993118u)) )
            {
                ShowMessageFull(ConcatFourStrings(Module.ResolvePath<string>(1525175787u), GetNewLine(), GetNewLine(), Module.ResolveCaption<string>(4046330533u)), Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolvePath<string>(3091217521u));
                SetControlEnabled(this.buttonMiscClose, true);
                return;
            }
            WebClient _webClient;
            // The new client goes into both the field and a local variable; the completion
            // handlers and the catch block reset the field.
            this.webClient = (_webClient = CreateWebClient());
            try
            {
                // Three request headers are set on the client before the request is issued.
                AddHeaderValue(GetWebHeaders(this.webClient), Module.ResolveFormat<string>(610318644u), Module.ResolveFormat<string>(1648726853u));
                AddHeaderValue(GetWebHeaders(this.webClient), Module.ResolvePath<string>(2322146027u), Module.ResolvePath<string>(2687441231u));
                AddHeaderValue(GetWebHeaders(this.webClient), Module.ResolveText<string>(1994480141u), Module.ResolveCaption<string>(715127475u));
                // Handlers are attached before the download starts so that no progress or
                // completion event is missed. The stopwatch starts just before the request, so
                // speed is measured from that point.
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadFileCompleted));
                AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged2));
                StartStopwatch(this.stopwatch);
                DownloadFileAsyncToPath(this.webClient, CreateUri(this.sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(318313575u), this.fileName2));
            }
            finally
            {
                if ( _webClient != null )
                {
                    DisposeResource(_webClient);
                }
            }
        }
        catch ( Exception ex )
        {
            // On any exception the client reference is dropped, the message is shown and close is
            // re-enabled, leaving the form usable.
            this.webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(this.buttonMiscClose, true);
        }
    }

    /// <summary>
    /// Speed in KB/s is bytes received / 1024 / elapsed seconds; for example, 2,097,152 bytes after
    /// 4 s shows 512. Sizes are bytes / 1024 / 1024, so 3,145,728 bytes shows 3. At zero elapsed
    /// seconds the double division gives infinity rather than throwing. Unlike OnProgressUpdated,
    /// this handler does not store totalBytes.
    /// </summary>
    private void OnDownloadProgressChanged2(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.ResolvePath<string>(3960477147u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.ResolvePath<string>(3296266571u)));
        this.progressBar2.Value = e.ProgressPercentage;
        Label label = this.percentLabel2;
        int progressPercentage = e.ProgressPercentage;
        label.Text = progressPercentage.ToString() + Module.ResolveFormat<string>(800720093u);
        this.sizeLabel2.Text = string.Format(Module.ResolvePath<string>(2407972530u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolveFormat<string>(2678186789u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveStatus<string>(3311442182u)));
    }

    /// <summary>
    /// Four separate checks cover cancellation without a connection, cancellation with one, failure
    /// (e.Error set) and success. Success goes straight to the worker with no length comparison.
    /// </summary>
    private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            if ( IsCancelled(e) && !HasInternetConnection() )
            {
                ShowMessage(Module.ResolveCaption<string>(227636748u));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.sizeLabel2, Module.ResolveCaption<string>(1811476046u));
                SetControlText(this.speedLabel2, Module.ResolveText<string>(2778810096u));
                SetControlText(this.percentLabel2, Module.ResolvePath<string>(1004925599u));
                SetControlText(this.statusLabel, "");
                SetControlEnabled(this.buttonMiscClose, true);
            }
            if ( IsCancelled(e) && HasInternetConnection() )
            {
                ShowMessage(Module.ResolveFormat<string>(1000069815u));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.sizeLabel2, Module.ResolveText<string>(3925255183u));
                SetControlText(this.speedLabel2, Module.ResolveText<string>(2778810096u));
                SetControlText(this.percentLabel2, Module.ResolvePath<string>(1004925599u));
                SetControlText(this.statusLabel, "");
                SetControlEnabled(this.buttonMiscClose, true);
            }
            // A failed, non-cancelled download shows the error's message and zeroes the bar but
            // leaves the size and speed labels untouched.
            if ( !IsCancelled(e) && e.Error != null )
            {
                ShowMessage(GetExceptionMessage(e.Error));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.statusLabel, "");
                SetControlEnabled(this.buttonMiscClose, true);
            }
            // Only a download that was neither cancelled nor failed reaches the update worker.
            if ( !IsCancelled(e) && e.Error == null )
            {
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(this.OnUpdateWorkerDoWork));
                AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnUpdateWorkerCompleted));
                RunWorkerAsyncNow(worker);
            }
        }
        catch ( Exception ex )
        {
            this.webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(this.buttonMiscClose, true);
        }
    }

    /// <summary>
    /// Follows the same shape as OnUpdateClick but uses buttonUptimeReset, has no opening
    /// confirmation and sets no request headers. Its completion handler also verifies the file
    /// length.
    /// </summary>
    private void OnCheckClick(object sender, EventArgs e)
    {
        try
        {
            // The busy check runs before buttonUptimeReset is disabled, so refusing a second
            // download leaves that button as it was.
            if ( IsDownloading() )
            {
                ShowMessageWithDefault(Module.ResolveFormat<string>(277041852u), Module.ResolveFormat<string>(3292591618u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(this.buttonUptimeReset, false);
            ReadPrimaryConfig(Module.ResolveStatus<string>(511500195u));
            if ( DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(3958970524u))) )
            {
                // Reuse is offered only when fileName exists in both resolved locations. Choosing
                // No launches one of two paths, picked by Is64BitSystem.
                if ( FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(3221228536u), this.fileName)) && FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(3342993604u), this.fileName)) )
                {
                    DialogResult dialogResult = ShowMessageWithDefault(Module.ResolveText<string>(3839182780u), Module.ResolvePath<string>(1372969452u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if ( dialogResult == DialogResult.No )
                    {
                        if ( Is64BitSystem() )
                        {
                            SetControlEnabled(this.buttonUptimeReset, true);
                            LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(1551836733u), this.fileName));
                            return;
                        }
                        SetControlEnabled(this.buttonUptimeReset, true);
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(2490570081u), this.fileName));
                        return;
                    }
                    if ( dialogResult != DialogResult.Yes )
                    {
                        SetControlEnabled(this.buttonUptimeReset, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(3345984231u)), true);
                    CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(3338537084u)));
                }
            }
            else
            {
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(33119137u)));
            }
            // If the URL check fails, a two-part message is shown and buttonUptimeReset is
            // re-enabled before returning.
            if ( !CanOpenUrl(this.sourceUrl) )
            {
                ShowMessageFull(ConcatFourStrings(Module.ResolveText<string>(2453364403u), GetNewLine(), GetNewLine(), Module.ResolveText<string>(1016106264u)), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveText<string>(3045687234u));
                SetControlEnabled(this.buttonUptimeReset, true);
                return;
            }
            WebClient _webClient;
            this.webClient = (_webClient = CreateWebClient());
            try
            {
                // OnProgressUpdated records totalBytes, and OnInstallCompleted relies on that
                // value for its length check, so both handlers must stay attached together.
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnInstallCompleted));
                AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnProgressUpdated));
                StartStopwatch(this.stopwatch);
                DownloadFileAsyncToPath(this.webClient, CreateUri(this.sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(3152899230u), this.fileName2));
            }
            finally
            {
                if ( _webClient != null )
                {
                    DisposeResource(_webClient);
                }
            }
        }
        catch ( Exception ex )
        {
            this.webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(this.buttonUptimeReset, true);
        }
    }

    /// <summary>
    /// Like OnDownloadProgressChanged2, but it also stores TotalBytesToReceive in totalBytes on
    /// every event, giving the completion handler the server-reported size. WebClient reports -1
    /// there when the size is unknown, and that value would then fail the length comparison.
    /// </summary>
    private void OnProgressUpdated(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.ResolveFormat<string>(842379692u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.ResolveText<string>(198162067u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveCaption<string>(3623590643u);
        this.totalBytes = e.TotalBytesToReceive;
        this.sizeLabel2.Text = string.Format(Module.ResolveCaption<string>(1588835865u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolveText<string>(485919922u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveText<string>(485919922u)));
    }

    /// <summary>
    /// Mirrors OnUpdateCheckCompleted, with attemptCount4 as the counter and buttonUptimeReset as
    /// the trigger. Here the exhausted case (&gt;= 2) is tested before the retry case.
    /// </summary>
    private void OnInstallCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Resetting the stopwatch and dropping the client first means every branch, including
            // the retry, starts from a cleared state.
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            if ( IsCancelled(e) && !HasInternetConnection() )
            {
                ShowMessage(Module.ResolveText<string>(3463315724u));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                SetControlText(this.speedLabel2, Module.ResolveText<string>(2778810096u));
                SetControlText(this.percentLabel2, Module.ResolveStatus<string>(318918225u));
                SetControlText(this.statusLabel, "");
                SetControlEnabled(this.buttonUptimeReset, true);
            }
            if ( IsCancelled(e) && HasInternetConnection() )
            {
                ShowMessage(Module.ResolveStatus<string>(4048887543u));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.sizeLabel2, Module.ResolveText<string>(3925255183u));
                SetControlText(this.speedLabel2, Module.ResolveFormat<string>(601370371u));
                SetControlText(this.percentLabel2, Module.ResolveFormat<string>(1523748056u));
                SetControlText(this.statusLabel, "");
                SetControlEnabled(this.buttonUptimeReset, true);
            }
            if ( !IsCancelled(e) )
            {
                // The file must match the byte count last recorded by OnProgressUpdated before the
                // install worker starts.
                if ( GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(2977440351u), this.fileName2))) == this.totalBytes )
                {
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(this.OnInstallWorkerDoWork));
                    AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnInstallWorkerCompleted));
                    RunWorkerAsyncNow(worker);
                }
                else if ( this.attemptCount4 >= 2 )
                {
                    // After two retries the user sees an error box and the counter resets to 0, so
                    // a later manual click again gets two retries.
                    ShowMessageWithDefault(Module.ResolveStatus<string>(1788895631u), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.attemptCount4 = 0;
                    SetProgressValue(this.progressBar2, 0);
                    SetControlText(this.sizeLabel2, Module.ResolveCaption<string>(1811476046u));
                    SetControlText(this.speedLabel2, Module.ResolveCaption<string>(3167040045u));
                    SetControlText(this.percentLabel2, Module.ResolveCaption<string>(2262391526u));
                    SetControlText(this.statusLabel, "");
                    SetControlEnabled(this.buttonUptimeReset, true);
                }
                else
                {
                    // The counter is incremented before retrying: 0 becomes 1 on the first
                    // mismatch and 1 becomes 2 on the second. A third mismatch therefore lands in
                    // the branch above.
                    this.attemptCount4++;
                    if ( DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(3669601594u))) )
                    {
                        // The download folder is removed recursively before the retry, so the new
                        // download does not meet the incomplete file.
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(3338537084u)), true);
                    }
                    SetControlText(this.statusLabel, Module.ResolveText<string>(2926000589u));
                    SetControlEnabled(this.buttonUptimeReset, true);
                    // The re-click starts the download again through the button's Click handler;
                    // Button.PerformClick needs the button enabled, so it is disabled only after
                    // the click.
                    PerformButtonClick(this.buttonUptimeReset);
                    SetControlEnabled(this.buttonUptimeReset, false);
                }
            }
        }
        catch ( Exception ex )
        {
            // Exceptions clear the client, show their message and re-enable buttonUptimeReset so
            // the user can start again.
            this.webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(this.buttonUptimeReset, true);
        }
    }
}
