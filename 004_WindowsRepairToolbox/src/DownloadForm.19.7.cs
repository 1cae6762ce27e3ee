using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnStopButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (!IsWindowsXpOrLater())
            {
                StartProcessWithArguments("", "");
            }
            else
            {
                DialogResult result = ShowMessageWithDefaultButton("[+]Have you backed up all you files if these changes cause problems?\r\n[+]Are you sure you want to load the classic versions?\r\n[+]Do you have emergency data back up suite on the computer?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.Yes)
                {
                    StartProcessWithArguments("http://toolbox.zalvovo.pw/", "");
                }
                else if (result == DialogResult.No)
                {
                    SetControlEnabled(this.ExportCsvButton, true);
                }
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void OnHelpClicked(object sender, EventArgs e)
    {
        try
        {
            if (!IsWindowsXpOrLater())
            {
                StartProcessWithArguments("", "");
            }
            else
            {
                ShowMessageWithDefaultButton("The Menu Button Currently loads another download that can help you access the windows 10 Update Repair Process", "Windows 10 Update Repair", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void OnOpenFolderClicked(object sender, EventArgs e)
    {
        try
        {
            StartProcessByName("Logs");
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void OnDownloadClicked3(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton("", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(this.BrowseButton2, false);
            if (Is64BitOperatingSystem())
            {
                LoadConfigXml("Enable Internet Connection");
                if (!DirectoryExists(ConcatText(GetStartupPath(), "\\temp")))
                {
                    CreateDirectory(ConcatText(GetStartupPath(), "\\temp"));
                }
                else if (FileExists(ConcatStrings(new string[] { GetStartupPath(), "\\temp\\", GetFileNameWithoutExtension(this.fileName), "\\", this.targetPath })))
                {
                    DialogResult result = ShowMessageWithDefaultButton("RepairLaunch.exe is outdated, would you like to update it?", "Update RepairLaunch", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.No)
                    {
                        SetControlEnabled(this.BrowseButton2, true);
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), "\\temp\\", GetFileNameWithoutExtension(this.fileName)), this.targetPath);
                        return;
                    }
                    if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(this.BrowseButton2, true);
                        return;
                    }
                    DeleteDirectory(ConcatText(GetStartupPath(), "\\temp"), true);
                    CreateDirectory(ConcatText(GetStartupPath(), "\\temp"));
                }
            }
            else
            {
                LoadConfigXml("Restart As Admin");
                if (!DirectoryExists(ConcatText(GetStartupPath(), "\\temp")))
                {
                    CreateDirectory(ConcatText(GetStartupPath(), "\\temp"));
                }
                else if (FileExists(ConcatStrings(new string[] { GetStartupPath(), "\\temp\\", GetFileNameWithoutExtension(this.fileName), "\\", this.targetPath })))
                {
                    DialogResult result = ShowMessageWithDefaultButton("RepairLaunch.exe is outdated, would you like to update it?", "Update RepairLaunch", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.No)
                    {
                        SetControlEnabled(this.BrowseButton2, true);
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), "\\temp\\", GetFileNameWithoutExtension(this.fileName)), this.targetPath);
                        return;
                    }
                    if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(this.BrowseButton2, true);
                        return;
                    }
                    DeleteDirectory(ConcatText(GetStartupPath(), "\\temp"), true);
                    CreateDirectory(ConcatText(GetStartupPath(), "\\temp"));
                }
            }
            if (!IsInternetAvailable())
            {
                if (this.isBusy)
                {
                    ResetRecordingState();
                }
                DialogResult result2 = ShowMessageWithDefaultButton(ConcatStrings(new string[]
                {
                    "How would you like to begin?", GetNewLine(), GetNewLine(),
                    "Quick Fix is recommended, the options are presented in order from most intrusive to least.", GetNewLine(), GetNewLine(),
                    "Quick Fix will load options 1 and 3,", GetNewLine(),
                    "Complete Fix will load options 1 2 3,", GetNewLine(),
                    "Custom Process will ask you which to load,", GetNewLine(),
                    "1: Repair Updates - Reset the Windows Update Agent as well as repairing failed updates. May reset settings depending on firewall and group policies. (Preserves existing data & software)", GetNewLine(),
                    "2: Repair Registries - Loads a Script generated 125mb nt registry. (Will reset any changes to the registry.)", GetNewLine(),
                    "3: Repair Files (Will take a while to complete):", GetNewLine(),
                    "This process will download 2.5 Gb of information so make sure you have an active connection", GetNewLine(),
                    "SFC /scannow will review your system's files and attempt to repair any files that are corrupted", GetNewLine(), GetNewLine(),
                    "Are you sure you want to continue?"
                }), "Windows Update Repair Startup", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                if (result2 == DialogResult.Yes)
                {
                    try
                    {
                        StartProcessByName(ConcatText(GetStartupPath(), ""));
                        SetControlEnabled(this.BrowseButton2, true);
                    }
                    catch (Exception ex)
                    {
                        ShowMessage(GetExceptionMessage(ex));
                        SetControlEnabled(this.BrowseButton2, true);
                    }
                    return;
                }
                SetControlEnabled(this.BrowseButton2, true);
                return;
            }
            if (!DownloadFile(this.sourceUrl))
            {
                if (this.isBusy)
                {
                    SetControlEnabled(this.BrowseButton2, true);
                    this.logText = ConcatThreeStrings(this.logText, "", GetNewLine());
                    ClickButton(this.ExtractButton);
                }
                else
                {
                    ShowMessageWithOptions(ConcatFourStrings("", GetNewLine(), GetNewLine(), ""), "Download Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "");
                    SetControlEnabled(this.BrowseButton2, true);
                }
                return;
            }
            WebClient client = this.webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted11));
                AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged12));
                StartStopwatch(this.stopwatch);
                DownloadFileAsync(this.webClient, CreateUri(this.sourceUrl), ConcatThreeStrings(GetStartupPath(), "\\temp\\", this.fileName));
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
            this.webClient = null;
            if (!this.isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(this.BrowseButton2, true);
                this.logText = ConcatThreeStrings(this.logText, "A/L", GetNewLine());
                ClickButton(this.ExtractButton);
            }
            SetControlEnabled(this.BrowseButton2, true);
        }
    }

    private void OnDownloadProgressChanged12(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format("{0} Mb/s", (GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString("0.##"));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        this.bytesLabel2.Text = string.Format("File Size Completed: {0}/{1} Mb", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.##"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.##"));
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted11(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessage("");
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\temp\\", this.fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\temp\\", this.fileName));
                    }
                    SetProgressValue(this.progressBar2, 0);
                    SetControlText(this.bytesLabel2, "Current Progress:");
                    SetControlText(this.speedLabel2, "0.0 Mb/s");
                    SetControlText(this.percentLabel2, "0%");
                    SetControlText(this.messageLabel, "");
                    if (this.isBusy)
                    {
                        ResetRecordingState();
                    }
                    SetControlEnabled(this.BrowseButton2, true);
                }
                else if (IsInternetAvailable())
                {
                    ShowMessage("");
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\temp\\", this.fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\temp\\", this.fileName));
                    }
                    SetProgressValue(this.progressBar2, 0);
                    SetControlText(this.bytesLabel2, "Current Progress:");
                    SetControlText(this.speedLabel2, "0.0 Mb/s");
                    SetControlText(this.percentLabel2, "0%");
                    SetControlText(this.messageLabel, "");
                    if (this.isBusy)
                    {
                        ResetRecordingState();
                    }
                    SetControlEnabled(this.BrowseButton2, true);
                }
                return;
            }
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "\\temp\\", this.fileName))) == this.totalBytes)
            {
                SetControlText(this.statusLabel, "");
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(this.VerifyEntriesWork));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.VerifyEntriesCompleted));
                RunWorkerAsync(worker);
                return;
            }
            if (this.ItemCount < 2)
            {
                this.ItemCount++;
                if (DirectoryExists(ConcatText(GetStartupPath(), "\\temp")))
                {
                    DeleteDirectory(ConcatText(GetStartupPath(), "\\temp"), true);
                }
                SetControlText(this.messageLabel, "");
                SetControlEnabled(this.BrowseButton2, true);
                ClickButton(this.BrowseButton2);
                SetControlEnabled(this.BrowseButton2, false);
                return;
            }
            if (this.isBusy)
            {
                SetControlEnabled(this.BrowseButton2, true);
                this.logText = ConcatThreeStrings(this.logText, "A/L", GetNewLine());
                ClickButton(this.ExtractButton);
            }
            else
            {
                ShowMessageWithDefaultButton("Download Failed - restart the download and try agian...", "Download Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.ItemCount = 0;
            SetProgressValue(this.progressBar2, 0);
            SetControlText(this.bytesLabel2, "Current Progress:");
            SetControlText(this.speedLabel2, "0.0 Mb/s");
            SetControlText(this.percentLabel2, "0%");
            SetControlText(this.messageLabel, "");
            SetControlEnabled(this.BrowseButton2, true);
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (this.isBusy)
            {
                SetControlEnabled(this.BrowseButton2, true);
                this.logText = ConcatThreeStrings(this.logText, "", GetNewLine());
                ClickButton(this.ExtractButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(this.BrowseButton2, true);
        }
    }
}
