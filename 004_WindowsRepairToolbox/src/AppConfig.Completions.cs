/*
 * The download and unpack completions that the toolbox window's tool buttons wire but that no
 * file holds, written from the ones that survive. A tool's click handler starts a WebClient
 * download and names its completion; where that completion is missing, it is written here as its
 * siblings are (AppConfig.ActionButton162Download's OnCancelButton8DownloadCompleted, AppConfig.ActionButton162And062Downloads' DownloadCompleted):
 * a cancelled download reports no connection or the cancel and clears the file; a file of the
 * announced size starts the tool as the click handler starts a current copy, or in a batch run
 * clicks the next tool; a short file is fetched again twice, then given up. A missing unpack
 * completion is written as AppConfig.ActionButtonUnzipCompletions's HandleExtractCompleted: the unpacked files are marked
 * current and the tool is started, or in a batch run the next tool is clicked.
 * The texts are those of the siblings they are written from.
 *
 * AppConfig.StartButtonAndCancelButton6Downloads holds two more tools with plain texts: cancelButton6's click
 * (OnCancelButton6Click), which lacks its completion and unpack, and startButton's completion
 * (OnStartButtonDownloadCompleted), whose click no file holds; the missing pieces are written at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>The size check's retries of each tool whose completion is written here.</summary>
    private readonly Dictionary<Button, int> downloadRetries = new Dictionary<Button, int>();

    /// <summary>
    /// What a tool's download completion does; folder and file are what the tool's click handler
    /// starts. A null folder starts nothing: the batch goes on (or the button is freed). A tool
    /// whose download is an archive unpacks it on a worker (unzip), whose completion (unpacked)
    /// goes on.
    /// </summary>
    private void CompleteToolDownload(AsyncCompletedEventArgs e, Button button, Button next, string downloadedFile, string folder, string file, DoWorkEventHandler unzip = null, RunWorkerCompletedEventHandler unpacked = null)
    {
        try
        {
            webClient = null;
            ResetStopwatch(downloadStopwatch);
            SetProgressValue(progressBar2, 0);
            SetEnabled(button, true);
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBoxWithDefault(Module.bp<string>(1761654234u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    ShowMessageBoxWithDefault(Module.bo<string>(1049055031u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                if (FileExists(downloadedFile))
                {
                    DeleteFile(downloadedFile);
                }
                if (isBusy)
                {
                    ResetInterface();
                }
            }
            SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
            SetControlText(speedLabel2, Module.bp<string>(2562673335u));
            SetControlText(percentLabel2, Module.bo<string>(2442420873u));
            SetControlText(messageLabel, "");
            if (IsCancelled(e))
            {
                return;
            }
            int retries;
            downloadRetries.TryGetValue(button, out retries);
            if (GetFileLength(CreateFileInfo(downloadedFile)) == totalBytes)
            {
                downloadRetries[button] = 0;
                if (unzip != null)
                {
                    StartWorkerPair(unzip, unpacked);
                }
                else if (isBusy)
                {
                    PerformButtonClick(next);
                }
                else if (folder != null)
                {
                    LaunchProcess(folder, file);
                }
            }
            else if (retries >= 2)
            {
                downloadRetries[button] = 0;
                if (FileExists(downloadedFile))
                {
                    DeleteFile(downloadedFile);
                }
                if (!isBusy)
                {
                    ShowMessageBoxWithDefault(Module.bo<string>(4159522804u), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    logText = JoinThreeStrings(logText, Module.bo<string>(1962068572u), GetNewLine());
                    PerformButtonClick(next);
                }
            }
            else
            {
                downloadRetries[button] = retries + 1;
                if (FileExists(downloadedFile))
                {
                    DeleteFile(downloadedFile);
                }
                SetControlText(messageLabel, Module.bp<string>(4191793373u));
                PerformButtonClick(button);
                if (HasWebClient())
                {
                    SetEnabled(button, false);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            SetEnabled(button, true);
            if (isBusy)
            {
                logText = JoinThreeStrings(logText, Module.bp<string>(742521923u), GetNewLine());
                PerformButtonClick(next);
            }
            else
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }
    }

    /// <summary>
    /// What a tool's unpack (or setup) completion does; the unpacked folder's files are marked
    /// current, then the tool in it is started (none with a null folder) or the batch goes on.
    /// </summary>
    private void CompleteToolSetup(RunWorkerCompletedEventArgs e, Button button, Button next, string folder, string file)
    {
        SetEnabled(button, true);
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (folder != null && DirectoryExists(folder))
                {
                    TouchFilesRecursive(folder);
                }
                if (isBusy)
                {
                    PerformButtonClick(next);
                }
                else if (folder != null)
                {
                    LaunchProcess(folder, file);
                }
            }
            catch (Exception ex)
            {
                if (!isBusy)
                {
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    logText = JoinThreeStrings(logText, Module.bp<string>(2878572859u), GetNewLine());
                    PerformButtonClick(next);
                }
            }
        }
        else if (!isBusy)
        {
            ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
        }
        else
        {
            logText = JoinThreeStrings(logText, Module.bm<string>(3675624580u), GetNewLine());
            PerformButtonClick(next);
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
        SetControlText(speedLabel2, Module.bp<string>(2562673335u));
        SetControlText(percentLabel2, Module.bm<string>(521238993u));
        SetControlText(messageLabel, "");
    }

    /// <summary>Starts the downloaded setup and waits for it to end (the DoWork of a setup download).</summary>
    private static void RunAndWait(string path)
    {
        using (Process process = Process.Start(path))
        {
            process.WaitForExit();
        }
    }

    // -- Download completions (the tool's click handler, its download, the next tool)

    /// <summary>
    /// ActionButton112's download (AppConfig.TabLayoutAndActionButton112 StartDownload), unpacked by AppConfig.InternetStatusAndActionButton112Unzip's
    /// OnExtractWork and OnExtractCompleted. AppConfig.ExtractedToolLaunch's OnActionButton112DownloadCompleted of the
    /// same name is another tool's unpack completion.
    /// </summary>
    private void OnActionButton112DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, ActionButton112, ActionButton052, JoinStrings(GetStartupPath(), Module.bq<string>(2380132373u)), null, null, OnExtractWork, OnExtractCompleted);
    }

    private void OnCloseButton7DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, closeButton7, cancelButton13, JoinStrings(GetStartupPath(), Is64BitOperatingSystem() ? Module.bo<string>(338963190u) : Module.bm<string>(1092095478u)),
            JoinStrings(GetStartupPath(), Is64BitOperatingSystem() ? Module.bp<string>(2765299842u) : Module.bm<string>(3919381983u)), Is64BitOperatingSystem() ? Module.bo<string>(2199272413u) : Module.bn<string>(4262614772u));
    }

    private void OnActionButton252DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, ActionButton252, ActionButton45, JoinStrings(GetStartupPath(), Module.bn<string>(1504624557u)), JoinStrings(GetStartupPath(), Module.bn<string>(3221649862u)), Module.bo<string>(1316116076u));
    }

    private void OnCancelButton12DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, cancelButton12, closeButton6, JoinStrings(GetStartupPath(), Is64BitOperatingSystem() ? Module.bq<string>(2120051820u) : Module.bp<string>(1099935883u)),
            JoinStrings(GetStartupPath(), Module.bo<string>(1187837386u)), Module.bn<string>(2788572511u));
    }

    private void OnActionButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, actionButton, startButton5, JoinStrings(GetStartupPath(), Module.bo<string>(2057584803u)), JoinStrings(GetStartupPath(), Module.bm<string>(2537916722u)), executableName);
    }

    private void OnCloseButton4DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, closeButton4, startButton11, JoinStrings(GetStartupPath(), Module.DecodeString1<string>(3531320701u)), JoinStrings(GetStartupPath(), Module.DecodeString2<string>(3634635047u)), executableName);
    }

    private void OnCancelButton14DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, cancelButton14, cancelButton3, JoinStrings(GetStartupPath(), Module.bn<string>(3375859327u)), JoinStrings(GetStartupPath(), Module.bo<string>(1736485751u)), fileName);
    }

    private void OnCancelButton9DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, cancelButton9, retryButton3, JoinStrings(GetStartupPath(), Module.bn<string>(666379731u)), JoinStrings(GetStartupPath(), Module.bm<string>(579327342u)), Module.bq<string>(3048026796u));
    }

    private void OnActionButton47DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, ActionButton47, downloadButton, JoinStrings(GetStartupPath(), "5"), JoinStrings(GetStartupPath(), "71"), "72");
    }

    private void OnActionButton202DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, ActionButton202, startButton8, JoinStrings(GetStartupPath(), Module.bm<string>(3768199141u)), JoinStrings(GetStartupPath(), Module.bo<string>(411818300u)), fileName);
    }

    private void OnCancelButton11DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, cancelButton11, startButton2, JoinStrings(GetStartupPath(), Module.bn<string>(3914714152u)), JoinStrings(GetStartupPath(), Module.bn<string>(1900957168u)), packageFileName);
    }

    private void OnRetryButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, retryButton, startButton10, Application.StartupPath + Module.bm<string>(713878407u) + fileName, Application.StartupPath + Module.bp<string>(1004582617u), fileName);
    }

    private void OnCancelButton10DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, cancelButton10, ActionButton01, JoinStrings(GetStartupPath(), Module.bn<string>(733262720u)), JoinStrings(GetStartupPath(), Module.bn<string>(3963224771u)), Module.bq<string>(554762729u));
    }

    private void OnActionButton04DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, ActionButton04, runButton, JoinStrings(GetStartupPath(), Module.bp<string>(1224074772u)), JoinStrings(GetStartupPath(), Module.bq<string>(2139479066u)), downloadFileName);
    }

    // -- Unpack and setup completions (the tool's button, the next tool, what it starts)

    private void OnCancelButton13UnzipCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, cancelButton13, ActionButton252, null, null);
    }

    private void HandleValidateCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, startButton5, cancelButton, null, null);
    }

    private void HandleCompressCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, cancelButton, retryButton2, null, null);
    }

    private void OnActionButton37UnzipCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, ActionButton37, cancelButton9, null, null);
    }

    private void OnRestoreCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, startButton2, retryButton, null, null);
    }

    private void OnDownloadButtonUnzipCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, downloadButton, installButton, null, null);
    }

    private void HandleDownloadCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, startButton7, cancelButton5, JoinStrings(GetStartupPath(), Module.bo<string>(2458869157u)), Module.bp<string>(32964518u));
    }

    private void HandleVerifyCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, startButton7, cancelButton5, JoinStrings(GetStartupPath(), Resources.Su_14), Resources.Su_13);
    }

    private void OnRunCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, actionButton, ActionButton42, JoinStrings(GetStartupPath(), Module.bn<string>(1818790080u)), toolFileName);
    }

    private void OnStepCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, closeButton, cancelButton11, JoinStrings(GetStartupPath(), Module.bm<string>(2014264511u)), Module.bp<string>(4232578548u));
    }

    // The setup downloads of closeButton3 and closeButton5 run the setup and wait for it; their
    // completion frees the button or goes on with the batch.

    private void MonitorProcess(object sender, DoWorkEventArgs e)
    {
        RunAndWait(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2282021231u), downloadFileName));
    }

    private void OnBackupCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, closeButton3, closeButton5, null, null);
    }

    private void RunSetupWork(object sender, DoWorkEventArgs e)
    {
        RunAndWait(JoinThreeStrings(GetStartupPath(), Module.bp<string>(916283230u), downloadFileName));
    }

    private void OnLaunchCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, closeButton5, ActionButton39, null, null);
    }

    // -- The two tools of AppConfig.StartButtonAndCancelButton6Downloads, whose texts are plain

    /// <summary>
    /// startButton's click. Written from OnCancelButton6Click beside its completion: the file of its
    /// catalogue entry is fetched into the Downloads folder, where OnStartButtonDownloadCompleted checks it
    /// and starts it through the launcher of the Tools folder (or, in a batch run, clicks
    /// cancelButton6).
    /// </summary>
    private void OnStartButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault("Please wait until the current download finishes.", "Download in Progress", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetEnabled(startButton, false);
            ReadConfig("Launch");
            if (!DownloadFile(downloadUrl))
            {
                SetEnabled(startButton, true);
                if (isBusy)
                {
                    logText = JoinThreeStrings(logText, "Download failed.", GetNewLine());
                    PerformButtonClick(cancelButton6);
                }
                else
                {
                    ShowMessageBoxExtended(JoinFourStrings("Unable to reach the download server.", GetNewLine(), GetNewLine(), "Please check your internet connection and try again."), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "https://support.example/");
                }
                return;
            }
            if (!DirectoryExists(JoinStrings(GetStartupPath(), "\\Downloads")))
            {
                CreateDirectory(JoinStrings(GetStartupPath(), "\\Downloads"));
            }
            using (webClient = CreateWebClient())
            {
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCancelButton6DownloadProgress));
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnStartButtonDownloadCompleted));
                StartStopwatch(downloadStopwatch);
                StartDownloadFile(webClient, CreateUri(downloadUrl), JoinThreeStrings(GetStartupPath(), "\\Downloads\\", toolFileName));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            SetEnabled(startButton, true);
            if (isBusy)
            {
                logText = JoinThreeStrings(logText, "Download error.", GetNewLine());
                PerformButtonClick(cancelButton6);
            }
            else
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }
    }

    /// <summary>cancelButton6's download (OnCancelButton6Click): its archive is unpacked into the Tools folder.</summary>
    private void OnCancelButton6DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        CompleteToolDownload(e, cancelButton6, ActionButton05, JoinStrings(GetStartupPath(), "\\Downloads\\Tool.zip"), null, null, HandlerCache.Instance.ExtractToolArchive, OnToolArchiveExtracted);
    }

    /// <summary>Starts the unpacked tool as OnCancelButton6Click starts a current copy (Tools\Tool.exe), from its folder.</summary>
    private void OnToolArchiveExtracted(object sender, RunWorkerCompletedEventArgs e)
    {
        CompleteToolSetup(e, cancelButton6, ActionButton05, JoinStrings(GetStartupPath(), "\\Tools"), JoinStrings(GetStartupPath(), "\\Tools\\Tool.exe"));
    }

    private sealed partial class HandlerCache
    {
        /// <summary>cancelButton6's archive, unpacked into the Tools folder where OnCancelButton6Click looks for its tool.</summary>
        internal void ExtractToolArchive(object sender, DoWorkEventArgs e)
        {
            Extract_Archive(Concatenate(GetStartupPath(), "\\Downloads\\Tool.zip"), Concatenate(GetStartupPath(), "\\Tools"));
        }
    }
}
