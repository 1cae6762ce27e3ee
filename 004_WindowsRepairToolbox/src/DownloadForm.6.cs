/*
 * Downloads a package into a folder under the application's startup path, shows its progress and
 * hands a complete file to a background extraction step. HandleStartClick2 decides whether the
 * local copy must be replaced, checks the URL, then starts an asynchronous WebClient download with
 * the progress handler attached. HandleDownloadProgress2 updates the labels and records the
 * expected size in totalBytes. HandleDownloadCompleted2 compares the file on disk with that size
 * and then extracts it, retries or resets the interface. When isBusy2 is set, failures are written
 * to logText and the next step is started by clicking a button instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Selects the non-interactive path: errors are appended to logText and flow continues through
    /// button clicks instead of message boxes.
    /// </summary>
    private bool isBusy2;

    private bool isPaused;

    /// <summary>
    /// Expected download size, set by the progress handler from TotalBytesToReceive and compared
    /// with the file length once the download completes.
    /// </summary>
    private long totalBytes;

    /// <summary>
    /// Current download client, cleared to null when a download completes or fails.
    /// </summary>
    private WebClient webClient;

    /// <summary>
    /// Compared with a loaded setting value to decide whether the start handler only launches the
    /// executable.
    /// </summary>
    public static string installPath;

    private Label statusLabel;

    private Label speedLabel;

    private Label percentLabel;

    private ProgressBar progressBar;

    private Label statusLabel2;

    private Button cancelButton4;

    /// <summary>
    /// Number of size-mismatch retries already made, from 0 to 2, and reset to 0 once retries are
    /// exhausted.
    /// </summary>
    private int retryCount5;

    private Button actionButton4;

    private Label messageLabel;

    private bool isInstallPending;

    private Button startButton3;

    /// <summary>
    /// Started just before the download begins and read by the progress handler to compute speed.
    /// </summary>
    private Stopwatch stopwatch;

    private string downloadUrl;

    /// <summary>
    /// Accumulates status lines, each followed by a newline, on the isBusy2 path.
    /// </summary>
    private string logText;

    private void HandleDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset first, so the next download's speed is measured from zero.
            ResetStopwatch(stopwatch);
            webClient = null;
            // Both cancelled branches delete the partial file and reset the progress display; they
            // differ only in the message and its icon, chosen by whether the internet is
            // reachable.
            if (IsAsyncCancelled(e) && !CanReachInternet())
            {
                ShowMessage(Module.bu<string>(1392605816u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(3038239754u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bs<string>(3097355638u)));
                }
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bv<string>(1842166688u));
                SetControlText(speedLabel, Module.bv<string>(2992627556u));
                SetControlText(percentLabel, Module.bt<string>(1729317903u));
                SetControlText(messageLabel, "");
                if (isBusy2)
                {
                    ResetInterface();
                }
                SetControlEnabled(cancelButton4, true);
            }
            else if (IsAsyncCancelled(e) && CanReachInternet())
            {
                ShowMessage(Module.bs<string>(2388735608u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(3097355638u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bt<string>(3812107475u)));
                }
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bu<string>(2946147615u));
                SetControlText(speedLabel, Module.bu<string>(478830171u));
                SetControlText(percentLabel, Module.bu<string>(4042727670u));
                SetControlText(messageLabel, "");
                if (isBusy2)
                {
                    ResetInterface();
                }
                SetControlEnabled(cancelButton4, true);
            }

            // Checked separately from the branches above, so a cancelled download never reaches
            // the size check or extraction.
            if (!IsAsyncCancelled(e))
            {
                // The download counts as complete only when the file length equals totalBytes; for
                // example, 5,242,880 bytes on disk against a reported 5,242,880 starts extraction
                // on a background worker.
                if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bw<string>(4225855985u)))) == totalBytes)
                {
                    if (!isBusy2)
                    {
                        SetControlText(statusLabel2, Module.bw<string>(1380329524u));
                    }
                    BackgroundWorker worker = CreateWorker();
                    // The handler delegate is created once and cached in HandlerCache, so later
                    // completions reuse it.
                    AddDoWorkHandler(worker, HandlerCache.WorkHandler03 ?? (HandlerCache.WorkHandler03 = new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveEntriesAlt)));
                    AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnFinalizeFinished));
                    StartWorker(worker);
                }
                else if (retryCount5 < 2)
                {
                    retryCount5++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bu<string>(3766549815u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(2245659630u)), true);
                    }
                    SetControlText(messageLabel, Module.bu<string>(3403750012u));
                    SetControlEnabled(cancelButton4, true);
                    // cancelButton4 is enabled only for this click and disabled again right after
                    // it.
                    ClickButton(cancelButton4);
                    SetControlEnabled(cancelButton4, false);
                }
                else
                {
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(2245659630u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bs<string>(319901789u)), true);
                    }
                    if (isBusy2)
                    {
                        SetControlEnabled(cancelButton4, true);
                        SetControlText(messageLabel, "");
                        logText = ConcatThreeStrings(logText, Module.bs<string>(1866205923u), GetNewLine());
                        ClickButton(actionButton4);
                    }
                    else
                    {
                        ShowMessage(Module.bw<string>(2643726270u), Module.bw<string>(3031670019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    // The retry counter is reset, so a later download gets a fresh pair of
                    // retries.
                    retryCount5 = 0;
                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, Module.bt<string>(2800523112u));
                    SetControlText(speedLabel, Module.bu<string>(478830171u));
                    SetControlText(percentLabel, Module.bw<string>(251061805u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(cancelButton4, true);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception clears the client; on the isBusy2 path it is logged and actionButton4
            // is clicked, otherwise the message is shown and the display reset.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(cancelButton4, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(1393443593u), GetNewLine());
                ClickButton(actionButton4);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount5 = 0;
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bu<string>(2946147615u));
                SetControlText(speedLabel, Module.bu<string>(478830171u));
                SetControlText(percentLabel, Module.bv<string>(3663837993u));
                SetControlText(messageLabel, "");
                SetControlEnabled(cancelButton4, true);
            }
        }
    }

    private void HandleStartClick2(object sender, EventArgs e)
    {
        try
        {
            // While a client is active, a warning is shown and the handler returns without
            // starting a second download.
            if (IsClientActive())
            {
                ShowMessage(Module.bt<string>(3531151380u), Module.bs<string>(2987977595u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            ajd();
            // On the isBusy2 path, a pending install only resets the interface and clears the
            // flag; that click starts nothing else.
            if (isBusy2 && isInstallPending)
            {
                try
                {
                    ResetInterface();
                    isInstallPending = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadGlobalSetting(Module.bs<string>(2327279180u));
            if (isBusy2 && StringsEqual(installPath, Module.bv<string>(64863557u)))
            {
                ClickButton(startButton3);
                LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(861041894u)), Module.bu<string>(4043466885u));
                return;
            }

            SetControlEnabled(actionButton4, false);
            LoadSettingsFromXml(Module.bt<string>(968879212u));
            // Four cases follow. A missing folder is created. A folder lacking its expected file
            // is recreated. A folder whose remote copy is larger is refreshed. Otherwise the local
            // copy is used as is.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(2998504776u))))
            {
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bw<string>(2998504776u)));
            }
            else if (!FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(3627329832u))))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(2121563874u)), true);
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(2121563874u)));
            }
            else if (IsRemoteSizeLarger(ConcatStrings(GetStartupPath(), Module.bs<string>(2660642911u)), downloadUrl))
            {
                // On the isBusy2 or paused path the outdated folder is replaced without asking.
                if (isBusy2 || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bs<string>(1671810367u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(2121563874u)));
                }
                else
                {
                    DialogResult dialogResult = ShowMessage(ConcatFourStrings(Module.bu<string>(3128952025u), GetNewLine(), GetNewLine(), Module.bw<string>(754398716u)), Module.bt<string>(4051848773u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No keeps the existing copy and launches the executable; Cancel or a closed
                    // dialog only re-enables the button; Yes recreates the folder and continues to
                    // the download.
                    if (dialogResult == DialogResult.No)
                    {
                        SetControlEnabled(actionButton4, true);
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(861041894u)), Module.bv<string>(2880309722u));
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetControlEnabled(actionButton4, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(1025075037u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(1025075037u)));
                }
            }
            else
            {
                // The local copy is current, so nothing is downloaded: it is launched directly, or
                // startButton3 is clicked on the isBusy2 path.
                SetControlEnabled(actionButton4, true);
                if (isBusy2)
                {
                    ClickButton(startButton3);
                    return;
                }
                LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(861041894u)), Module.bu<string>(4043466885u));
                return;
            }

            // The URL is tried once before the asynchronous download starts; if that fails, the
            // error is shown or logged and the handler returns.
            if (!TryDownloadFile(downloadUrl))
            {
                if (!isBusy2)
                {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(3332844317u), GetNewLine(), GetNewLine(), Module.bs<string>(1794045949u)), Module.bw<string>(3031670019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bt<string>(2230351333u));
                    SetControlEnabled(actionButton4, true);
                    return;
                }
                SetControlEnabled(actionButton4, true);
                logText = ConcatThreeStrings(logText, Module.bt<string>(2931169178u), GetNewLine());
                ClickButton(startButton3);
                return;
            }

            WebClient client;
            webClient = (client = CreateWebClient());
            try
            {
                // Handlers are attached before the download starts, so the first progress and
                // completion events are not missed.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted4));
                AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(HandleDownloadProgress2));
                // The stopwatch must run before any progress event, because the speed calculation
                // divides by its elapsed seconds.
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bv<string>(272511810u)));
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(actionButton4, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(1705952827u), GetNewLine());
                ClickButton(startButton3);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(actionButton4, true);
        }
    }

    private void HandleDownloadProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
		// Speed in KB per second is bytes received / 1024 / elapsed seconds: 2,097,152 bytes after
		// 4 seconds gives 2048 / 4 = 512. With zero elapsed time, the double division yields
		// infinity instead of throwing.
		speedLabel.Text = string.Format(Module.bv<string>(3050085641u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2399409939u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = $"{e.ProgressPercentage}" + Module.bs<string>(67003243u);
		// Received and total sizes are shown in MB by dividing by 1024 twice; 3,145,728 bytes
		// becomes 3.
		statusLabel.Text = string.Format(Module.bt<string>(838233146u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bs<string>(1831264018u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bv<string>(749163905u)));
		// The total is stored on every event, so the completion handler compares against the last
		// reported size.
		totalBytes = e.TotalBytesToReceive;
	}
}
