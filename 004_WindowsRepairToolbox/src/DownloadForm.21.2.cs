/*
 * Starts a file download from a start click and decides what to do when the download ends.
 * OnStartClick3 loads settings chosen by operating-system bitness and inspects a folder and a file
 * under the startup path. From that it creates or replaces the folder, asks the user, launches an
 * existing file, or starts an asynchronous WebClient download with the stopwatch running.
 * OnDownloadCompleted17 splits the outcome into cancelled, complete and incomplete, and it retries
 * an incomplete download up to a retry limit. The two handlers share webClient, retryCount22 and
 * isBusy, and when isBusy is true several failure paths log to logText and click a button instead
 * of showing a message box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// When true, failures are recorded in logText and handled by clicking the start or cancel
    /// button instead of showing a dialog, and the update prompt is skipped.
    /// </summary>
    private bool isBusy;
    private bool isPaused;
    /// <summary>
    /// Expected size of the download; the completion handler treats the transfer as complete only
    /// when the file length equals this value exactly.
    /// </summary>
    private long totalBytes;
    /// <summary>
    /// Assigned when a download starts and set back to null at the start of completion handling and
    /// in both catch blocks.
    /// </summary>
    private WebClient webClient;
    public static string installDirectory2;
    /// <summary>
    /// Counts incomplete downloads; once it reaches 2 the code stops retrying and sets it back to
    /// 0.
    /// </summary>
    private int retryCount22;
    /// <summary>
    /// When this and isBusy are both true, the next start click only calls ResetUi and clears the
    /// flag.
    /// </summary>
    private bool needsCleanup;
    private Label bytesLabel2;
    private Label speedLabel2;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private Label statusLabel4;
    private Label messageLabel;
    private Button startButton4;
    private Button closeButton2;
    private Button cancelButton4;
    /// <summary>
    /// Started just before the transfer begins and reset as soon as completion handling starts.
    /// </summary>
    private Stopwatch stopwatch;
    private string downloadUrl;
    private string fileName2;
    /// <summary>
    /// Accumulates messages, each followed by a newline, on the paths where isBusy replaces
    /// dialogs.
    /// </summary>
    private string logText;

    /// <summary>
    /// Four outcomes are handled in order: cancelled while offline, cancelled while online,
    /// complete (size matches totalBytes), and incomplete (retry or give up).
    /// </summary>
    private void OnDownloadCompleted17(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            // Offline cancellation loops until the user is not busy, the connection returns, or
            // two offline passes have been counted.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                bool showNotice = true;
                // For example, with isBusy true, retryCount22 at 0 and no connection, the first
                // pass raises the count to 1 and the second raises it to 2, calls ResetUi and
                // breaks. If the count was already 1, a single pass ends the loop.
                while (true)
                {
                    // showNotice is true on the first pass and is recomputed from connectivity on
                    // each later pass, so the notice and file deletion repeat only while offline.
                    if (showNotice)
                    {
                        ShowMessageBox(Module.bn<string>(3068303400u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        // Removes the partly written file so that a later attempt does not find a
                        // leftover of the wrong size.
                        if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(960146107u), fileName2)))
                        {
                            DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3839380095u), fileName2));
                        }
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
                    SetControlText(speedLabel2, Module.br<string>(269765845u));
                    SetControlText(percentLabel2, Module.bp<string>(3154865585u));
                    SetControlText(messageLabel, "");
                    if (!isBusy)
                    {
                        SetControlEnabled(closeButton2, true);
                        break;
                    }
                    // If the connection has come back, the counter is cleared and the UI is reset,
                    // with no further retry.
                    if (IsInternetAvailable())
                    {
                        ShowMessageBox(Module.bn<string>(656103389u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        retryCount22 = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                        SetControlText(speedLabel2, Module.bo<string>(2517493795u));
                        SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(closeButton2, true);
                        return;
                    }
                    showNotice = !IsInternetAvailable();
                    if (showNotice)
                    {
                        retryCount22++;
                    }
                    // The counter is raised and tested in the same pass, so two offline passes are
                    // enough to give up.
                    if (showNotice && retryCount22 >= 2)
                    {
                        retryCount22 = 0;
                        ResetUi();
                        SetControlEnabled(closeButton2, true);
                        break;
                    }
                }
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.br<string>(2947088310u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3839380095u), fileName2)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3839380095u), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                SetControlText(messageLabel, "");
                // The ResetUi call is limited to the busy case; both users get the labels cleared
                // and the close button enabled.
                if (isBusy)
                {
                    ResetUi();
                }
                SetControlEnabled(closeButton2, true);
            }
            // Every cancelled outcome stops here after one of the branches above has reset the UI.
            // The code below runs only for downloads that were not cancelled.
            if (IsDownloadCancelled(e))
            {
                return;
            }
            // Success requires the file on disk to have exactly totalBytes bytes. Extraction then
            // runs on a BackgroundWorker with OnOperationCompleted as its follow-up, and the
            // return keeps the retry logic from running.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1205740864u), fileName2))) == totalBytes)
            {
                SetControlText(statusLabel4, Module.bo<string>(4062403961u));
                BackgroundWorker worker = CreateWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchives));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnOperationCompleted));
                RunWorkerAsync(worker);
                return;
            }
            // After two earlier incomplete attempts, the folder is removed and retrying stops.
            if (retryCount22 >= 2)
            {
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(34141078u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3595565634u)), true);
                }
                // The busy user gets a log line and a simulated start click; any other user gets
                // an error dialog.
                if (isBusy)
                {
                    SetControlEnabled(closeButton2, true);
                    logText = ConcatThreeStrings(logText, Module.br<string>(2955736503u), GetNewLine());
                    ClickButton(startButton4);
                }
                else
                {
                    ShowMessageBox(Module.bn<string>(656103389u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                // The counter is cleared so that the next manual start gets a full set of retries.
                retryCount22 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                SetControlText(speedLabel2, Module.bo<string>(2517493795u));
                SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                SetControlText(messageLabel, "");
                SetControlEnabled(closeButton2, true);
                return;
            }
            // First incomplete result: the count goes from 0 to 1 and the folder is deleted. The
            // close button is enabled only for the simulated click and then disabled again.
            retryCount22++;
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(3595565634u))))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3595565634u)), true);
            }
            SetControlText(messageLabel, Module.bn<string>(4039005023u));
            SetControlEnabled(closeButton2, true);
            ClickButton(closeButton2);
            SetControlEnabled(closeButton2, false);
        }
        catch (Exception ex)
        {
            webClient = null;
            retryCount22 = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bp<string>(356957266u));
            SetControlText(speedLabel2, Module.br<string>(269765845u));
            SetControlText(percentLabel2, Module.bo<string>(714427400u));
            SetControlText(messageLabel, "");
            if (isBusy)
            {
                SetControlEnabled(closeButton2, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(2955736503u), GetNewLine());
                ClickButton(startButton4);
            }
            else
            {
                SetControlEnabled(closeButton2, true);
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }
    }

    /// <summary>
    /// Decides whether a fresh download is needed by comparing local files with the remote source,
    /// then either starts one or acts on the existing files.
    /// </summary>
    private void OnStartClick3(object sender, EventArgs e)
    {
        try
        {
            // When HasWebClient returns true, a warning is shown and the click does nothing else.
            if (HasWebClient())
            {
                ShowMessageBox(Module.bn<string>(2725134902u), Module.bn<string>(2119579768u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            afb();
            // A pending cleanup consumes this click. If ResetUi throws, the error is shown and the
            // method goes on to the normal start logic.
            if (isBusy && needsCleanup)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadServerSetting(Module.bo<string>(4081513933u));
            // For the busy user, a matching installDirectory2 ends the click with a simulated
            // cancel before anything is downloaded.
            if (isBusy && StringEquals(installDirectory2, Module.br<string>(1006203439u)))
            {
                ClickButton(cancelButton4);
                return;
            }
            // Start is disabled during the checks. Each early return after this point enables it
            // again, while a started download leaves it disabled.
            SetControlEnabled(startButton4, false);
            // Both bitness branches use the same four-way decision, with different settings and
            // paths. A missing folder is created. A folder without its expected file is deleted
            // and recreated. If the remote file is newer, the user is asked. Otherwise the
            // existing content is launched, or cancel is clicked when busy.
            if (!Is64BitOperatingSystem())
            {
                LoadConfigFields(Module.bn<string>(3146362749u));
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(547254860u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2008095876u)));
                }
                else if (!FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1991333839u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(225259748u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1323718614u)));
                }
                else if (IsRemoteFileNewer(ConcatStrings(GetStartupPath(), Module.bn<string>(1991333839u)), downloadUrl))
                {
                    // The prompt is skipped for busy or paused users, who go straight to replacing
                    // the folder.
                    if (!isBusy && !isPaused)
                    {
                        // Yes falls through to delete and recreate the folder. No keeps the
                        // current files and launches them. Cancel, or closing the dialog, only
                        // enables Start again.
                        DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bp<string>(872968068u), GetNewLine(), GetNewLine(), Module.bn<string>(4279413668u)), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(startButton4, true);
                            LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(547254860u)), Module.bp<string>(891227245u));
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(startButton4, true);
                            return;
                        }
                    }
                    // The folder is deleted recursively before it is recreated, so nothing from
                    // the older download is left.
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(225259748u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3236156733u)));
                }
                else
                {
                    SetControlEnabled(startButton4, true);
                    if (isBusy)
                    {
                        ClickButton(cancelButton4);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(547254860u)), Module.bp<string>(891227245u));
                    }
                    return;
                }
            }
            else
            {
                // This 64-bit branch mirrors the branch above, using the 64-bit settings and
                // paths.
                LoadConfigFields(Module.br<string>(847632587u));
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(547254860u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(547254860u)));
                }
                else if (!FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1918561573u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1323718614u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2008095876u)));
                }
                else if (IsRemoteFileNewer(ConcatStrings(GetStartupPath(), Module.bo<string>(3733202547u)), downloadUrl))
                {
                    if (!isBusy && !isPaused)
                    {
                        DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.br<string>(1396951591u), GetNewLine(), GetNewLine(), Module.br<string>(850235746u)), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(startButton4, true);
                            LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(547254860u)), Module.bo<string>(1171890106u));
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(startButton4, true);
                            return;
                        }
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1323718614u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2008095876u)));
                }
                else
                {
                    SetControlEnabled(startButton4, true);
                    if (isBusy)
                    {
                        ClickButton(cancelButton4);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(547254860u)), Module.bo<string>(1171890106u));
                    }
                    return;
                }
            }
            // Settings are loaded again for the current bitness before DownloadFile checks
            // downloadUrl.
            if (Is64BitOperatingSystem())
            {
                LoadConfigFields(Module.bq<string>(979928575u));
            }
            else
            {
                LoadConfigFields(Module.bq<string>(1845728037u));
            }
            // When DownloadFile returns false, the busy user logs and clicks cancel; any other
            // user sees a bitness-specific error dialog, and Start is enabled again.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(startButton4, true);
                    logText = ConcatThreeStrings(logText, Module.bp<string>(3689135564u), GetNewLine());
                    ClickButton(cancelButton4);
                    return;
                }
                if (Is64BitOperatingSystem())
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(2502291622u), GetNewLine(), GetNewLine(), Module.bq<string>(4053747157u)), Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bp<string>(649331729u));
                }
                else
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(2502291622u), GetNewLine(), GetNewLine(), Module.br<string>(2479131929u)), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bn<string>(2855935434u));
                }
                SetControlEnabled(startButton4, true);
                return;
            }
            // The client is stored in webClient and is given completion and progress handlers
            // before the stopwatch starts. The transfer then begins asynchronously to a path under
            // the startup folder.
            if (!Is64BitOperatingSystem())
            {
                LoadConfigFields(Module.bn<string>(3146362749u));
                using (webClient = CreateWebClient())
                {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(akq));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(akp));
                    StartStopwatch(stopwatch);
                    StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bq<string>(2471464514u)));
                }
            }
            else
            {
                LoadConfigFields(Module.bq<string>(979928575u));
                using (webClient = CreateWebClient())
                {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(akq));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(akp));
                    StartStopwatch(stopwatch);
                    StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bo<string>(1102478566u)));
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton4, true);
                logText = ConcatThreeStrings(logText, Module.bn<string>(405674219u), GetNewLine());
                ClickButton(cancelButton4);
                SetControlEnabled(startButton4, true);
                return;
            }
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(startButton4, true);
        }
    }
}
