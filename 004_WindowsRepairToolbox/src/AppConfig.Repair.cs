/*
 * The steps of the toolbox window's step-by-step repair (AppConfig.RepairKeepOpenAndAutoStartSteps to AppConfig.RepairVerboseStep, after AppConfig.RepairCompressStep's
 * update) that its code calls but no file holds, each written from the steps beside it. The
 * repair goes from step to step in the order of its check boxes (Compress, KeepOpen, AutoStart,
 * ConfirmCheckBox, ShowHidden, ShowTips, Overwrite, Verbose): a step whose box is clear passes
 * on to the next, a step whose box is ticked fetches its file, checks its size (two more tries)
 * and runs it, and the repair ends in ResetControlStates.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>The size check's retries of the ShowTips step's file.</summary>
    private int retryCountTips;

    /// <summary>
    /// Fetches the update package that AppConfig.RepairCompressStep's InstallUpdate checks and ApplyUpdate unpacks
    /// (the same catalogue entries and file): written as StartSetupDownload fetches its file.
    /// </summary>
    private void StartUpdatePackageDownload()
    {
        try
        {
            ReadConfig(Environment.Is64BitOperatingSystem ? Module.bp<string>(3109660147U) : Module.bq<string>(3334652642U));
            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(InstallUpdate);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnCompressStepDownloadProgress);
                downloadStopwatch.Start();
                webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bq<string>(719429793U) + fileName);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
        }
    }

    // The ConfirmCheckBox step's script (AppConfig.RepairShowHiddenAndShowTipsSteps OnDismDownloadCompleted) and the ShowHidden step's
    // file (OnMirrorDownloadCompleted) run on a worker; the repair then goes on with the next step.

    private void RunFinalSetup(object sender, DoWorkEventArgs e)
    {
        RunAndWait(Application.StartupPath + Module.bp<string>(983096138u) + fileName);
    }

    private void OnInstallationCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        GoOn(e, DownloadLatestRelease);
    }

    private void RunBackgroundJob(object sender, DoWorkEventArgs e)
    {
        RunAndWait(Application.StartupPath + Module.bo<string>(3548254776u) + mirrorFileName);
    }

    private void OnBackgroundJobCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        GoOn(e, StartDirectDownload);
    }

    /// <summary>A step's worker has ended: on an error the repair stops with its message, else the next step runs.</summary>
    private void GoOn(RunWorkerCompletedEventArgs e, Action next)
    {
        if (GetAsyncError(e) != null)
        {
            MessageBox.Show(GetExceptionMessage(GetAsyncError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
            return;
        }
        try
        {
            next();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
        }
    }

    /// <summary>
    /// The ShowTips step's download (AppConfig.RepairShowHiddenAndShowTipsSteps StartDirectDownload) has ended: written as that file's
    /// OnMirrorDownloadCompleted; the file is run, then the Overwrite step follows.
    /// </summary>
    private void OnDirectDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(downloadStopwatch);
            string file = Application.StartupPath + Module.bm<string>(1247986158u) + fileName;
            if (IsCancelled(e))
            {
                ShowMessageBoxWithDefault(IsInternetAvailable() ? Module.bp<string>(1449971122u) : Module.bm<string>(3720474935u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(file))
                {
                    DeleteFile(file);
                }
                ResetControlStates();
                return;
            }
            if (GetFileLength(CreateFileInfo(file)) != totalBytes)
            {
                if (FileExists(file))
                {
                    DeleteFile(file);
                }
                if (retryCountTips < 2)
                {
                    retryCountTips++;
                    SetRetryText();
                    StartDirectDownload();
                    return;
                }
                retryCountTips = 0;
                MessageBox.Show(Module.bq<string>(3172297852u), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ResetControlStates();
                return;
            }
            retryCountTips = 0;
            SetProgressValue(progressBar, 100);
            StartWorkerPair((s, args) => RunAndWait(file), (s, args) => GoOn(args, () => { if (Overwrite.Checked) StartOverwriteStep(); else StartVerboseStep(); }));
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
        }
    }

    /// <summary>The Overwrite step: the package that AppConfig.RepairVerboseStep's ExtractDownloadedUpdate checks and unpacks.</summary>
    private void StartOverwriteStep()
    {
        StartUpdateDownload();
    }

    /// <summary>After the Overwrite step: the Verbose step, as ExtractDownloadedUpdate goes on.</summary>
    private void StartVerboseStep()
    {
        if (Verbose.Checked)
        {
            StartBitsDownload();
        }
        else
        {
            RunPrimaryWorkflow();
        }
    }

    /// <summary>
    /// Fetches the Overwrite step's package: written as AppConfig.RepairVerboseStep's StartBitsDownload, with the
    /// two handlers of that file that nothing else wires (ExtractDownloadedUpdate, UpdateProgressDisplay).
    /// </summary>
    private void StartUpdateDownload()
    {
        try
        {
            ReadConfig("Bits");
            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(ExtractDownloadedUpdate);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(UpdateProgressDisplay);
                downloadStopwatch.Start();
                webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + @"\Saves\Bits\" + fileName);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            ResetControlStates();
        }
    }

    /// <summary>The last step: the repair is over and the window back to its idle state.</summary>
    private void RunPrimaryWorkflow()
    {
        ResetControlStates();
    }
}

public partial class AppConfig : Form
{
    // -- The cleaners and the diagnostics report (AppConfig.DiagnosticsAndCleanup) and the Windows image repair
    // (AppConfig.ImageRepairRun): their handlers survive, their start does not. The cleaners' button is
    // HelpButton, which their last step gives back its "Cleaners" text; the image repair's is
    // ToolBarButton03 and the report's launchButton, which their completions enable again.

    /// <summary>Stops the helpers and clears the work folders (CleanUpInstallFiles), then removes the tools' folders step by step.</summary>
    private void OnCleanersClick(object sender, EventArgs e)
    {
        HelpButton.Enabled = false;
        StartWorkerPair(CleanUpInstallFiles, (s, args) => GoOn(args, () => StartWorkerPair(RemoveFarbarRecoveryFolder, OnFarbarRecoveryFolderRemoved)));
    }

    private void StartRkFolderRemoval()
    {
        StartWorkerPair(RemoveRkFolder, OnRkFolderRemoved);
    }

    /// <summary>The updater's folder is removed while it is there, then the next tool's.</summary>
    private void StartRkuOrFssFolderRemoval()
    {
        if (Directory.Exists(Application.StartupPath + "\\RKu\\"))
        {
            StartWorkerPair(RemoveRkuFolder, OnRkuFolderRemoved);
        }
        else
        {
            StartWorkerPair(RemoveFssFolder, OnFssFolderRemoved);
        }
    }

    private void StartGooredMbamFolderRemoval()
    {
        StartWorkerPair(RemoveGooredMbamFolder, OnCleanersCompleted);
    }

    /// <summary>Unpacks the repair's data (ExtractImageRepairData), then runs it (OnImageRepairDataExtracted).</summary>
    private void OnImageRepairClick(object sender, EventArgs e)
    {
        ToolBarButton03.Enabled = false;
        StartWorkerPair(ExtractImageRepairData, OnImageRepairDataExtracted);
    }

    /// <summary>Fetches the diagnostics tool into the diag folder, then makes the report (OnDiagnosticsToolFetched).</summary>
    private void OnDiagnosticsClick(object sender, EventArgs e)
    {
        launchButton.Enabled = false;
        StartWorkerPair(FetchDiagnosticsTool, OnDiagnosticsToolFetched);
    }

    /// <summary>
    /// The worker before the report: the tool of the catalogue entry that the report reads, put in
    /// the folder that the report's Diag.txt names for it. A failed download is the report's error.
    /// </summary>
    private void FetchDiagnosticsTool(object sender, DoWorkEventArgs e)
    {
        ReadConfig("Diagnostics_Troubleshooting_Toolbox");
        Directory.CreateDirectory(Path.Combine(Application.StartupPath, "diag"));
        using (WebClient client = CreateWebClient())
        {
            client.DownloadFile(downloadUrl, Path.Combine(Path.Combine(Application.StartupPath, "diag"), fileName));
        }
    }

    private void StartWorkerPair(DoWorkEventHandler work, RunWorkerCompletedEventHandler completed)
    {
        BackgroundWorker worker = CreateBackgroundWorker();
        AddDoWorkHandler(worker, work);
        AddRunWorkerCompletedHandler(worker, completed);
        StartWorkerAsync(worker);
    }
}

/// <summary>The folder that the repair's packages are unpacked into (AppConfig.RepairVerboseStep): the toolbox's own.</summary>
internal static class PubVar
{
    internal static string AIOfolder = Application.StartupPath;
}
