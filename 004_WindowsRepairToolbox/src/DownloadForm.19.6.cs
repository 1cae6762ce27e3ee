/*
 * Handles the start button of a download form and the progress reports of the download it begins.
 * The click handler first decides whether the program already present in a folder under the
 * startup path can be reused or must be fetched again. To decide, it checks that folder, checks
 * for an expected file and, when online, compares a version read from the page at sourceUrl2. When
 * a fresh copy is needed it reads a download link from the same page and starts the file download.
 * The progress handler then updates the speed, percent and size labels from the shared stopwatch.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Works through a fixed order of checks: a download already running, folder state, update
    /// check, internet check, page reachability, then the download itself. When isBusy2 is set, the
    /// user is never prompted; outcomes go to logText and Button8 is clicked instead.
    /// </summary>
    private void OnStartButtonClick(object sender, EventArgs e)
    {
        try
        {
            // Warns and returns before the retry button is touched, so an ongoing download keeps
            // its own state.
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bw<string>(62828679u), Module.bz<string>(2035623930u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Every early return below re-enables this button. A path that goes on to start the
            // download leaves it disabled.
            SetControlEnabled(retryButton, false);
            // The two branches mirror each other. They differ only in the config key, regex
            // pattern and path strings taken from Module.
            if (Is64BitSystem())
            {
                LoadConfig(Module.bx<string>(3641948909u));
                // There are three cases. If the folder is missing, it is created. If the folder
                // exists but the expected file under it is missing, the folder is wiped and
                // recreated. If both are present, the code checks for an update.
                if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(1248063455u))))
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(569801154u)));
                }
                else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(2065443849u), targetFolder)))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(569801154u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3710318727u)));
                }
                else
                {
                    // Stays false when offline or when the regex finds no version, so the
                    // installed copy is then launched as is.
                    bool updateFound = false;
                    if (IsInternetAvailable())
                    {
                        // The local copy keeps a reference to this instance, so the finally block
                        // disposes the client it created even if the field is reassigned
                        // meanwhile.
                        WebClient client = webClient = CreateWebClient();
                        try
                        {
                            string content = DownloadText(webClient, sourceUrl2);
                            Match match = MatchRegex(CreateRegex(Module.bw<string>(3018591332u)), content);
                            if (IsMatchSuccess(match))
                            {
                                string remoteVersion = ConvertToText(match);
                                // CheckRemoteFile receives the local file path and the version
                                // text taken from the page. Its result alone decides whether a new
                                // download follows.
                                updateFound = CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2878285948u), targetFolder), remoteVersion);
                            }
                        }
                        finally
                        {
                            if (client != null)
                            {
                                DisposeResource(client);
                            }
                        }
                        // Clears the field so it no longer refers to the disposed client.
                        webClient = null;
                    }
                    if (updateFound)
                    {
                        // When isBusy2 is set, the old folder is replaced without asking.
                        if (isBusy2)
                        {
                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(569801154u)), true);
                            EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(569801154u)));
                        }
                        else
                        {
                            // Yes wipes the folder and falls through to the download. No launches
                            // the existing copy. Any other answer, such as Cancel, just returns.
                            DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bz<string>(2024905291u), GetNewLine(), GetNewLine(), Module.bw<string>(2461043327u)), Module.bx<string>(2441298818u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (answer == DialogResult.No)
                            {
                                SetControlEnabled(retryButton, true);
                                LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(3620877084u)), targetFolder);
                                return;
                            }
                            if (answer != DialogResult.Yes)
                            {
                                SetControlEnabled(retryButton, true);
                                return;
                            }
                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(455679244u)), true);
                            EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(455679244u)));
                        }
                    }
                    else
                    {
                        // With no update found, nothing is downloaded: Button8 is clicked when
                        // isBusy2 is set, otherwise the installed copy is launched.
                        SetControlEnabled(retryButton, true);
                        if (isBusy2)
                        {
                            ClickButton(Button8);
                        }
                        else
                        {
                            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(3261824700u)), targetFolder);
                        }
                        return;
                    }
                }
            }
            else
            {
                // Same decision sequence as the other branch, using this branch's own config key,
                // regex pattern and strings.
                LoadConfig(Module.bx<string>(4218127907u));
                if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(569801154u))))
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1248063455u)));
                }
                else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(359211493u), targetFolder)))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3710318727u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(569801154u)));
                }
                else
                {
                    bool updateFound = false;
                    if (IsInternetAvailable())
                    {
                        WebClient client = webClient = CreateWebClient();
                        try
                        {
                            string content = DownloadText(webClient, sourceUrl2);
                            Match match = MatchRegex(CreateRegex(Module.bv<string>(3854893369u)), content);
                            if (IsMatchSuccess(match))
                            {
                                string remoteVersion = ConvertToText(match);
                                updateFound = CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2878285948u), targetFolder), remoteVersion);
                            }
                        }
                        finally
                        {
                            if (client != null)
                            {
                                DisposeResource(client);
                            }
                        }
                        webClient = null;
                    }
                    if (updateFound)
                    {
                        if (isBusy2)
                        {
                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1248063455u)), true);
                            EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1248063455u)));
                        }
                        else
                        {
                            DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bu<string>(1240740802u), GetNewLine(), GetNewLine(), Module.bx<string>(612102474u)), Module.bv<string>(3119600460u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (answer == DialogResult.No)
                            {
                                SetControlEnabled(retryButton, true);
                                LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(3620877084u)), targetFolder);
                                return;
                            }
                            if (answer != DialogResult.Yes)
                            {
                                SetControlEnabled(retryButton, true);
                                return;
                            }
                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3710318727u)), true);
                            EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3710318727u)));
                        }
                    }
                    else
                    {
                        SetControlEnabled(retryButton, true);
                        if (isBusy2)
                        {
                            ClickButton(Button8);
                        }
                        else
                        {
                            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(4228193842u)), targetFolder);
                        }
                        return;
                    }
                }
            }

            // Reaching this point means the folder was freshly prepared and a download is
            // required.
            if (!IsInternetAvailable())
            {
                if (isBusy2)
                {
                    ResetDisplay();
                }
                // Answering Yes starts a file under the startup path. Any failure in starting it
                // is reported as a message rather than thrown.
                if (ShowMessageWithOptions(ConcatStrings(new string[] { Module.bz<string>(2223185698u), GetNewLine(), GetNewLine(), Module.bw<string>(4096532059u), GetNewLine(), GetNewLine(), Module.bw<string>(2776022751u), GetNewLine(), Module.bw<string>(222092107u), GetNewLine(), Module.bv<string>(2481584608u), GetNewLine(), Module.bx<string>(1505933109u), GetNewLine(), Module.bw<string>(3588916743u), GetNewLine(), Module.bu<string>(2574034638u), GetNewLine(), Module.bw<string>(396503438u), GetNewLine(), Module.bx<string>(222717958u), GetNewLine(), GetNewLine(), Module.bu<string>(2747740149u) }), Module.bw<string>(1343341433u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        StartProcessFile(CombinePaths(GetStartupPath(), Module.bw<string>(3722860746u)));
                        SetControlEnabled(retryButton, true);
                    }
                    catch (Exception ex)
                    {
                        ShowMessage(GetExceptionMessage(ex));
                        SetControlEnabled(retryButton, true);
                    }
                    return;
                }
                SetControlEnabled(retryButton, true);
                return;
            }

            // Checks that the page at sourceUrl2 can be fetched before a client is built for the
            // real download.
            if (!TryFetchContent(sourceUrl2))
            {
                if (isBusy2)
                {
                    SetControlEnabled(retryButton, true);
                    // Appends a line to logText before Button8 is clicked.
                    logText = JoinThreeStrings(logText, Module.bu<string>(2717382874u), GetNewLine());
                    ClickButton(Button8);
                }
                else
                {
                    ShowMessageFull(JoinFourStrings(Module.bw<string>(906724638u), GetNewLine(), GetNewLine(), Module.bu<string>(3869648546u)), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bu<string>(778156670u));
                    SetControlEnabled(retryButton, true);
                }
                return;
            }

            // Uses the same local-copy and finally-dispose pattern as the update check.
            WebClient downloadClient = webClient = CreateWebClient();
            try
            {
                string page = DownloadText(webClient, sourceUrl2);
                Match downloadMatch = MatchRegex(CreateRegex(Module.bx<string>(2942174865u)), page);
                // If no link matches, nothing is downloaded and the retry button stays disabled.
                if (IsMatchSuccess(downloadMatch))
                {
                    string downloadUrl = ConvertToText(downloadMatch);
                    // The handlers are attached before the download starts so that no progress or
                    // completion event is missed. The stopwatch starts just before the download,
                    // so the speed is measured from its beginning.
                    AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted23);
                    AddDownloadProgressHandler(webClient, OnDownloadProgressChanged19);
                    StartStopwatch(stopwatch);
                    // The file is saved under the startup path, joined with a path segment and
                    // fileName2.
                    StartDownloadFile(webClient, CreateUri(downloadUrl), JoinThreeStrings(GetStartupPath(), Module.bv<string>(2359300750u), fileName2));
                }
            }
            finally
            {
                if (downloadClient != null)
                {
                    DisposeResource(downloadClient);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception in the steps above lands here. The field is cleared first so it no
            // longer refers to a client from the failed attempt.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(retryButton, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(1004467795u), GetNewLine());
                ClickButton(Button8);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(retryButton, true);
        }
    }

    /// <summary>
    /// Converts each progress report into label text and a progress-bar value. The speed is the
    /// average since the stopwatch started, not the current rate.
    /// </summary>
    private void OnDownloadProgressChanged19(object sender, DownloadProgressChangedEventArgs e)
    {
        // For example, 2,097,152 bytes received after 4 seconds gives 2097152 / 1024 / 4 = 512 KB
        // per second. Because the division is done in double, zero elapsed seconds yields infinity
        // instead of an exception.
        speedLabel2.Text = string.Format(Module.bw<string>(1585910014u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(3786379531u)));
        // ProgressPercentage is assigned directly, so it must stay within the bar's Minimum and
        // Maximum or the setter throws.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(2071517950u);
        // Both sizes are shown in megabytes. For example, 5,242,880 bytes / 1024 / 1024 = 5.
        bytesLabel2.Text = string.Format(Module.bw<string>(1953428011u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bx<string>(365678628u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bx<string>(365678628u)));
        // The total is kept in a field so it outlives this event.
        totalBytes = e.TotalBytesToReceive;
    }
}
