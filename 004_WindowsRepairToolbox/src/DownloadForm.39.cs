/*
 * Downloads a zip package into the Downloads folder under the startup path, then extracts it, and
 * also restores driver backups by launching processes after registry checks. StartDownload6
 * decides whether to reuse, replace or fetch the file, and then starts an async WebClient download
 * to zip.tmp. OnDownloadProgressChanged46 updates the labels and records totalBytes.
 * OnDownloadCompleted42 compares zip.tmp against totalBytes, retries by re-clicking BackupButton,
 * or hands extraction to a BackgroundWorker. The webClient field, the stopwatch and retryCount53
 * are shared across these handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using Ionic.Zip;
using System.Net;

public partial class DownloadForm : Form
{
    private void StartDownload6(object sender, EventArgs e)
    {
        WebClient client = null;
        try
        {
            // Refuses to start a second download while a client is active, before any folder or
            // button state changes.
            if (IsClientActive())
            {
                ShowMessage("Downloads are in progress, please wait...", "Hold your horses!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            ajd();
            // When both flags are set, the click only resets the interface and clears
            // isInstallPending. If ResetInterface throws, the error is shown and execution falls
            // through to the download steps.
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

            // BackupButton stays disabled from here on, and every early return below enables it
            // again.
            SetControlEnabled(BackupButton, false);
            // Both branches run the same folder checks: a missing folder is created, and a folder
            // without fileName is wiped and recreated. If the file exists and the remote copy is
            // larger, the user chooses. Otherwise the existing file is launched and no download
            // happens.
            if (!Is64BitOs())
            {
                LoadSettingsFromXml("");
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), "\\Downloads")))
                {
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), "\\Downloads"));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), "\\Downloads"), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), "\\Downloads"));
                }
                else if (IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName), downloadUrl))
                {
                    DialogResult dialogResult = ShowMessage(ConcatFourStrings("", GetNewLine(), GetNewLine(), "Do you want to download?"), "Download", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No launches the file already on disk, and Cancel or closing the dialog just
                    // returns. Only Yes falls through to wipe the folder and download again.
                    if (dialogResult == DialogResult.No)
                    {
                        SetControlEnabled(BackupButton, true);
                        LaunchExecutable(ConcatStrings(GetStartupPath(), "\\Downloads"), fileName);
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetControlEnabled(BackupButton, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), "\\Downloads"), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), "\\Downloads"));
                }
                else
                {
                    SetControlEnabled(BackupButton, true);
                    LaunchExecutable(ConcatStrings(GetStartupPath(), "\\Downloads"), fileName);
                    return;
                }
            }
            else
            {
                LoadSettingsFromXml("");
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), "\\Downloads")))
                {
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), "\\Downloads"));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), "\\Downloads"), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), "\\Downloads"));
                }
                else if (IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName), downloadUrl))
                {
                    DialogResult dialogResult = ShowMessage(ConcatFourStrings("", GetNewLine(), GetNewLine(), "Do you want to download?"), "Download", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        SetControlEnabled(BackupButton, true);
                        LaunchExecutable(ConcatStrings(GetStartupPath(), "\\Downloads"), fileName);
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetControlEnabled(BackupButton, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), "\\Downloads"), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), "\\Downloads"));
                }
                else
                {
                    SetControlEnabled(BackupButton, true);
                    LaunchExecutable(ConcatStrings(GetStartupPath(), "\\Downloads"), fileName);
                    return;
                }
            }

            // TryDownloadFile gates the download on downloadUrl, and a failure leaves the button
            // enabled for another attempt.
            if (!TryDownloadFile(downloadUrl))
            {
                ShowMessageWithOptions(ConcatFourStrings("Download is currently not available", GetNewLine(), GetNewLine(), ""), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "");
                SetControlEnabled(BackupButton, true);
                return;
            }

            // The new client is stored in the webClient field so the completion handler and the
            // catch blocks can clear it later.
            webClient = client = CreateWebClient();
            using (client)
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted42));
                AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged46));
                // The stopwatch starts just before the transfer, because the progress handler
                // divides by its elapsed time to get speed.
                StartStopwatch(stopwatch);
                // The payload always lands in zip.tmp, not fileName. The completion handler checks
                // this path.
                DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), "\\Downloads\\zip.tmp"));
            }
        }
        catch (Exception ex)
        {
            // Clearing webClient on failure keeps a later click from being refused as an active
            // download.
            webClient = null;
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(BackupButton, true);
        }
    }

    private void OnDownloadProgressChanged46(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is received bytes over elapsed seconds. For example, 2,097,152 bytes after 4 s
        // gives 2048 KB / 4 = "512.00 KB/s".
        speedLabel2.Text = string.Format("{0} KB/s", (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        Label label = percentLabel2;
        int progressPercentage = e.ProgressPercentage;
        label.Text = progressPercentage.ToString() + "%";
        // Sizes are shown in MB with one decimal, so 5,242,880 bytes reads "5.0 MB".
        sizeLabel.Text = string.Format("{0} MB of {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.0"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.0"));
        // totalBytes holds the length from the latest progress event, and the completion handler
        // compares the finished file against it.
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted42(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and webClient cleared first, so every outcome below leaves
            // the form ready for a new download.
            ResetStopwatch(stopwatch);
            webClient = null;
            // On cancellation with the internet reachable, the download is restarted by clicking
            // BackupButton. Without a connection, the progress widgets are reset and "download not
            // available" is shown.
            if (IsAsyncCancelled(e))
            {
                if (CanReachInternet())
                {
                    SetControlText(statusGroup, "temp.folder gone!");
                    SetControlEnabled(BackupButton, true);
                    // The button is enabled around the programmatic click and disabled again
                    // afterward.
                    ClickButton(BackupButton);
                    SetControlEnabled(BackupButton, false);
                    return;
                }

                SetProgressBarValue(progressBar2, 0);
                SetControlText(sizeLabel, "");
                SetControlText(speedLabel2, "KB/s");
                SetControlText(percentLabel2, "0%");
                SetControlText(statusGroup, "download not available");
                SetControlEnabled(BackupButton, true);
                return;
            }

            // A size mismatch between zip.tmp and totalBytes counts as a broken transfer.
            if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), "\\Downloads\\zip.tmp"))) != totalBytes)
            {
                // Two retries are allowed. The first mismatch moves the count 0→1 and the second
                // 1→2, and each wipes Downloads and re-clicks BackupButton. A third mismatch, with
                // the count at 2, shows the network error.
                if (retryCount53 < 2)
                {
                    retryCount53++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), "\\Downloads")))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), "\\Downloads"), true);
                    }
                    SetControlText(statusGroup, "temp.folder gone!");
                    SetControlEnabled(BackupButton, true);
                    ClickButton(BackupButton);
                    SetControlEnabled(BackupButton, false);
                    return;
                }

                if (DirectoryExists(ConcatStrings(GetStartupPath(), "\\Downloads")))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), "\\Downloads"), true);
                }
                ShowMessage("A problem occured with the network, please try again later.", "Network Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                // The counter is reset so the next manual attempt gets its two retries again.
                retryCount53 = 0;
                SetProgressBarValue(progressBar2, 0);
                SetControlText(sizeLabel, "");
                SetControlText(speedLabel2, "KB/s");
                SetControlText(percentLabel2, "%");
                SetControlText(statusGroup, "calculating...space");
                SetControlEnabled(BackupButton, true);
                return;
            }

            // Extraction runs on a BackgroundWorker with
            // HandlerCache.Instance.ExtractEntriesToFolder as its work. OnExtractionCompleted gets
            // the result, so the UI thread is not blocked.
            SetControlText(statusGroup, "waiting for extract");
            BackgroundWorker worker = CreateWorker();
            AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractEntriesToFolder));
            AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractionCompleted));
            StartWorker(worker);
        }
        catch (Exception ex)
        {
            // Errors during completion handling clear webClient and re-enable the button, like the
            // catch in StartDownload6.
            webClient = null;
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(BackupButton, true);
        }
    }

    private void OnInfoClick(object sender, EventArgs e)
    {
        try
        {
            // The result of IsFrameworkInstalled picks which of the two process paths is started.
            if (IsFrameworkInstalled())
            {
                StartProcessByPath("Backup");
                return;
            }

            StartProcessByPath("Backups");
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private bool IsFrameworkInstalled2()
    {
        // Reads values from HKLM Windows NT\CurrentVersion. A missing key returns false, and the
        // using block accepts the null key.
        RegistryKey registryKey = OpenRegistrySubKeySimple(Registry.LocalMachine, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");
        using (registryKey)
        {
            if (registryKey == null)
            {
                return false;
            }

            // Both value-existence checks must pass before any value is read, or the method
            // returns false.
            if (!RegistryValueExists("", "", "InstallationType"))
            {
                return false;
            }

            if (!RegistryValueExists("", "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ProductName"))
            {
                return false;
            }

            object installationType = GetRegistryValue(registryKey, "InstallationType");
            object editionId = GetRegistryValue(registryKey, "EditionID");
            object currentBuild = GetRegistryValue(registryKey, "CurrentBuild");
            // InstallationType and EditionID must each match fixed text, or the method returns
            // false.
            if (!StringsEqual(ObjectToString(installationType), ""))
            {
                return false;
            }

            if (!StringsEqual(ObjectToString(editionId), ""))
            {
                return false;
            }

            // The final test parses CurrentBuild as an integer and requires it to be at least
            // 1709.
            return ParseToInt32(currentBuild) >= 1709;
        }
    }

    private void OnFormLoad2(object sender, EventArgs e)
    {
        // Cancel is the default button, so a plain Enter aborts the restore without changing
        // anything.
        if (ShowMessage("Do you want to restore a backup file of driver/s? Your current drivers will be overwritten.", "Restore backup", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
        {
            return;
        }

        try
        {
            // The restore starts only when IsFrameworkInstalled2 passes its registry checks.
            // Otherwise the user is told no backup was detected.
            if (IsFrameworkInstalled2())
            {
                StartProcessWithArguments("Backups", "setupact");
                return;
            }

            ShowMessage("No Backup Detected", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
}
