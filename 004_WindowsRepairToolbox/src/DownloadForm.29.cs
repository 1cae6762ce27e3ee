/*
 * Runs the start action of a download form and reports the progress of the download it begins.
 * OnStartClick6 checks several guards and loads settings, then, when a local copy and a second
 * file both exist, compares the local size with a size read from the page at downloadUrl. If the
 * local copy is not smaller, it writes two text files and starts a local program instead of
 * downloading; otherwise it may ask the user before deleting both files. The download itself runs
 * asynchronously through webClient, and OnDownloadProgressChanged34 uses the shared stopwatch and
 * the progress event to fill the labels and progress bar. When isBusy2 is set, most outcomes end
 * by clicking launchButton in code rather than showing a dialog.
 */
using System;
using System.IO;
using System.Net;
using System.Management;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;

public partial class DownloadForm : Form
{
    /// <summary>
    /// When set, the no-update, download-unavailable and exception paths append to logText or skip
    /// dialogs and finish by clicking launchButton.
    /// </summary>
    private bool isBusy2;
    /// <summary>
    /// When set, the update prompt is skipped and a larger remote file goes straight to the
    /// download step.
    /// </summary>
    private bool isPaused;
    /// <summary>
    /// Last total size reported by a progress event; only written here.
    /// </summary>
    private long totalBytes;
    /// <summary>
    /// Shared client for the page and file downloads; set to null after the size check and in the
    /// exception handler.
    /// </summary>
    private WebClient webClient;
    /// <summary>
    /// Directory created on demand before the file download starts.
    /// </summary>
    private static string installerPath;
    /// <summary>
    /// Compared after LoadGlobalSetting; a match while isBusy2 is set hands control to launchButton
    /// at once.
    /// </summary>
    public static string installPath;
    /// <summary>
    /// Checked together with isBusy2 so that a second start resets the interface instead of running
    /// again.
    /// </summary>
    private bool isInstallPending;
    private ProgressBar progressBar2;
    private Label percentLabel2;
    private Label sizeLabel;
    private Label speedLabel2;
    private Button HelpButton2;
    private Button launchButton;
    /// <summary>
    /// Started just before the async download so the speed shown is measured from the download
    /// start.
    /// </summary>
    private Stopwatch stopwatch;
    private string downloadUrl;
    private string fileName;
    /// <summary>
    /// Accumulates one line per failed start while isBusy2 is set.
    /// </summary>
    private string logText;

    private void OnStartClick6(object sender, EventArgs e)
    {
        bool isNewer = default(bool);
        string remoteSize = default(string);
        DialogResult answer = default(DialogResult);
        System.Text.RegularExpressions.Match match = default(System.Text.RegularExpressions.Match);
        string fileUrl = default(string);
        string page = default(string);
        // client keeps its own reference to the created instance so the finally block disposes
        // exactly that object even after the webClient field changes.
        WebClient client, created;
        string content;
        System.Text.RegularExpressions.Match sizeMatch;
        StreamWriter firstWriter, secondWriter, thirdWriter, fourthWriter;
        try
        {
            // An active client blocks the whole action with a warning and nothing else runs.
            if (IsClientActive())
            {
                ShowMessage(Module.bv<string>(230741972), Module.bv<string>(1573162846), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PrepareStart();
            if (isBusy2 && isInstallPending)
            {
                // A failed reset only shows its message; the method then carries on with the
                // normal start steps.
                try
                {
                    ResetInterface();
                    isInstallPending = false;
                    return;
                }
                catch (Exception resetError)
                {
                    ShowMessage(GetExceptionMessage(resetError), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadGlobalSetting(Module.bs<string>(3000957305));
            if (isBusy2 && StringsEqual(installPath, Module.bs<string>(1925508358)))
            {
                ClickButton(launchButton);
                return;
            }

            // This warning quotes the startup path between blank lines and stops the start unless
            // isBusy2 is set.
            if (ContainsText(GetStartupPath(), Module.bs<string>(657018403)) && !isBusy2)
            {
                ShowMessage(JoinLines(new string[] { Module.bu<string>(2121211563), GetNewLine(), GetNewLine(), Module.bw<string>(207773671), ObjectToString(GetStartupPath()), GetNewLine(), GetNewLine(), Module.bu<string>(1481494690) }), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(HelpButton2, false);
            LoadSettingsFromXml(Module.bw<string>(3702301200));
            // The size check and the update prompt need both files; if either is missing, control
            // goes directly to the download step.
            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1024483665), fileName)) && FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(913024196))))
            {
                // Starting at false means an unreachable network, a failed page download or no
                // regex match all treat the local copy as current.
                isNewer = false;
                if (CanReachInternet())
                {
                    webClient = created = CreateWebClient();
                    client = created;
                    try
                    {
                        content = string.Empty;
                        content = DownloadStringContent(webClient, downloadUrl);
                        sizeMatch = MatchRegex(CreateRegex(Module.bv<string>(1198533472)), content);
                        if (IsGroupSuccess(sizeMatch))
                        {
                            remoteSize = ObjectToString(sizeMatch);
                            // isNewer is decided by IsRemoteSizeLarger from the local file path
                            // and the matched text, so only a larger remote size leads to the
                            // prompt or a fresh download.
                            isNewer = IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662), fileName), remoteSize);
                        }
                    }
                    finally
                    {
                        if (client is object)
                        {
                            DisposeObject(client);
                        }
                    }

                    // Clearing the field keeps later code from using the client that the finally
                    // block has just disposed.
                    webClient = null;
                }

                if (!isNewer)
                {
                    if (isBusy2)
                    {
                        SetControlEnabled(HelpButton2, true);
                        ClickButton(launchButton);
                        return;
                    }

                    SetControlEnabled(HelpButton2, true);
                    // Two text files are written in full and closed before the program is started,
                    // since that program is launched right after.
                    thirdWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bu<string>(1572749052)), false);
                    try
                    {
                        WriteTextLine(thirdWriter, ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3755172677), GetAppDomainFriendlyName(GetCurrentAppDomain())));
                        WriteTextLine(thirdWriter, ConcatStrings(GetStartupPath(), Module.bv<string>(1432263316)));
                        WriteTextLine(thirdWriter, ConcatStrings(GetStartupPath(), Module.bs<string>(654742239)));
                        CloseTextWriter(thirdWriter);
                    }
                    finally
                    {
                        if (thirdWriter is object)
                        {
                            DisposeObject(thirdWriter);
                        }
                    }

                    fourthWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bt<string>(1223798626)), false);
                    try
                    {
                        WriteTextLine(fourthWriter, ConcatThreeStrings(Module.bs<string>(694236472), GetStartupPath(), Module.bs<string>(3000835134)));
                        WriteTextLine(fourthWriter, JoinLines(new string[] { fileName, Module.bu<string>(4222870906), GetStartupPath(), Module.bv<string>(2984930779), GetStartupPath(), Module.bw<string>(2823981863) }));
                        CloseTextWriter(fourthWriter);
                    }
                    finally
                    {
                        if (fourthWriter is object)
                        {
                            DisposeObject(fourthWriter);
                        }
                    }

                    System.Diagnostics.ProcessStartInfo updateStartInfo = CreateProcessStartInfo();
                    SetProcessWindowStyle(updateStartInfo, ProcessWindowStyle.Normal);
                    // The program started is the same file whose existence was checked with the
                    // local copy above.
                    SetProcessFileName(updateStartInfo, ConcatStrings(GetStartupPath(), Module.bw<string>(913024196)));
                    StartProcess(updateStartInfo);
                    return;
                }

                // The prompt is offered only in interactive use; when isBusy2 or isPaused is set,
                // a larger remote file skips to the download without deleting anything.
                if (!isBusy2 && !isPaused)
                {
                    answer = ShowMessage(ConcatFourStrings(Module.bs<string>(281884275), GetNewLine(), GetNewLine(), Module.bv<string>(1570564510)), Module.bt<string>(4051848773), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No keeps the current copy: the same pair of text files is written, with
                    // different values, and a program at another path is started.
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(HelpButton2, true);
                        firstWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bv<string>(2218389923)), false);
                        try
                        {
                            WriteTextLine(firstWriter, ConcatThreeStrings(GetStartupPath(), Module.bw<string>(931787969), GetAppDomainFriendlyName(GetCurrentAppDomain())));
                            WriteTextLine(firstWriter, ConcatStrings(GetStartupPath(), Module.bu<string>(2029661515)));
                            WriteTextLine(firstWriter, ConcatStrings(GetStartupPath(), Module.bs<string>(654742239)));
                            CloseTextWriter(firstWriter);
                        }
                        finally
                        {
                            if (firstWriter is object)
                            {
                                DisposeObject(firstWriter);
                            }
                        }

                        secondWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bt<string>(1223798626)), false);
                        try
                        {
                            WriteTextLine(secondWriter, ConcatThreeStrings(Module.bt<string>(342860329), GetStartupPath(), Module.bv<string>(3560810797)));
                            WriteTextLine(secondWriter, JoinLines(new string[] { fileName, Module.bt<string>(3796846211), GetStartupPath(), Module.bv<string>(2984930779), GetStartupPath(), Module.bt<string>(3886906437) }));
                            CloseTextWriter(secondWriter);
                        }
                        finally
                        {
                            if (secondWriter is object)
                            {
                                DisposeObject(secondWriter);
                            }
                        }

                        ProcessStartInfo installStartInfo = CreateProcessStartInfo();
                        SetProcessWindowStyle(installStartInfo, ProcessWindowStyle.Normal);
                        SetProcessFileName(installStartInfo, ConcatStrings(GetStartupPath(), Module.bu<string>(1664151257)));
                        StartProcess(installStartInfo);
                        return;
                    }

                    // Any answer other than Yes, such as Cancel, re-enables HelpButton2 and stops.
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(HelpButton2, true);
                        return;
                    }

                    // Yes deletes the local copy and the second file, so the download below starts
                    // from nothing.
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662), fileName));
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bw<string>(913024196)));
                }
            }

            // TryDownloadFile decides between downloading and the failure paths at the end of the
            // method.
            if (TryDownloadFile(downloadUrl))
            {
                page = string.Empty;
                webClient = created = CreateWebClient();
                client = created;
                try
                {
                    SetControlEnabled(HelpButton2, false);
                    LoadSettingsFromXml(Module.bs<string>(3040329367));
                    // The target directory must exist before settings-driven downloads run.
                    if (!DirectoryExists(installerPath))
                    {
                        CreateDirectoryPath(installerPath);
                    }

                    // The file link is read from the page text; if the regex does not match, no
                    // download starts and the method returns.
                    page = DownloadStringContent(webClient, downloadUrl);
                    match = MatchRegex(CreateRegex(Module.bs<string>(2338537829)), page);
                    if (IsGroupSuccess(match))
                    {
                        fileUrl = ObjectToString(match);
                        // Both handlers are attached before DownloadFileAsyncToPath is called, so
                        // the first progress event already reaches this form.
                        AddDownloadFileCompletedHandler(webClient, new System.ComponentModel.AsyncCompletedEventHandler(OnDownloadFileCompleted));
                        AddDownloadProgressChangedHandler(webClient, new System.Net.DownloadProgressChangedEventHandler(OnDownloadProgressChanged34));
                        StartStopwatch(stopwatch);
                        DownloadFileAsyncToPath(webClient, CreateUri(fileUrl), ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964), fileName));
                    }
                }
                finally
                {
                    if (client is object)
                    {
                        DisposeObject(client);
                    }
                }

                return;
            }

            // With isBusy2 set, an unavailable download is logged instead of shown and the launch
            // button is clicked.
            if (isBusy2)
            {
                SetControlEnabled(HelpButton2, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(684009043), GetNewLine());
                ClickButton(launchButton);
                return;
            }

            ShowMessageWithOptions(ConcatFourStrings(Module.bt<string>(631447056), GetNewLine(), GetNewLine(), Module.bt<string>(3541297840)), Module.bt<string>(3191832353), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bw<string>(1221662182));
            SetControlEnabled(HelpButton2, true);
        }
        catch (Exception ex)
        {
            // Any exception drops the shared client reference; then the error is either logged and
            // handed to launchButton or shown to the user.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(HelpButton2, true);
                logText = ConcatThreeStrings(logText, Module.bt<string>(2024823157), GetNewLine());
                ClickButton(launchButton);
                return;
            }

            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(HelpButton2, true);
        }
    }

    /// <summary>
    /// Runs for each progress event of the async download started by OnStartClick6.
    /// </summary>
    private void OnDownloadProgressChanged34(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is received bytes divided by 1024 and by elapsed seconds, so 2,097,152 bytes after
        // 4 seconds gives 2048 / 4 = 512.
        speedLabel2.Text = string.Format(Module.bv<string>(3050085641), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2399409939)));
        // ProgressPercentage goes to the bar unchanged, so its value follows the 0 to 100
        // percentage of the event.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bv<string>(43978638);
        // Both sizes are shown in megabytes by dividing twice by 1024, so 5,242,880 bytes becomes
        // 5 before the format string is applied.
        sizeLabel.Text = string.Format(Module.bw<string>(96742812), (e.BytesReceived / 1024d / 1024d).ToString(Module.bt<string>(417742439)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bv<string>(749163905)));
        totalBytes = e.TotalBytesToReceive;
    }
}
