using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Net;
using Ionic.Zip;
using System.Management;
using OpenHardwareMonitor.Hardware;
using AForge.Video.DirectShow;
using RichTextBoxPrintCtrl;
    public partial class AppConfig : Form
    {
        private void OnStartButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                webClient = null;
                ResetStopwatch(downloadStopwatch);
                SetProgressValue(progressBar, 0);
                SetEnabled(startButton, true);

                string downloadedFile = JoinThreeStrings(GetStartupPath(), "\\Downloads\\", toolFileName);

                if (IsCancelled(e))
                {
                    if (IsInternetAvailable())
                    {
                        ShowMessageBoxWithDefault("Download Cancelled", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        ShowMessageBoxWithDefault("No internet connection. The download was cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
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

                SetControlText(bytesLabel, "0.00Mb / 0.00MB");
                SetControlText(speedLabel, "Download Speed: 0.00 Kb/sec");
                SetControlText(percentLabel, "0%");
                SetControlText(statusGroup, isBusy ? "Downloading" : "Download");

                if (IsCancelled(e))
                {
                    return;
                }

                //Check that the whole file arrived
                if (GetFileLength(CreateFileInfo(downloadedFile)) == totalBytes)
                {
                    startButtonRetries = 0;
                    if (!isBusy)
                    {
                        StartProcessWithArguments(JoinStrings(GetStartupPath(), "\\Tools\\Launcher.exe"), toolFileName);
                    }
                    else
                    {
                        PerformButtonClick(cancelButton6);
                    }
                    return;
                }

                if (startButtonRetries < 2)
                {
                    startButtonRetries++;
                    if (FileExists(downloadedFile))
                    {
                        DeleteFile(downloadedFile);
                    }
                    SetControlText(statusGroup, "Retrying Download");
                    SetEnabled(startButton, true);
                    PerformButtonClick(startButton);
                    if (HasWebClient())
                    {
                        SetEnabled(startButton, false);
                    }
                    return;
                }

                if (FileExists(downloadedFile))
                {
                    DeleteFile(downloadedFile);
                }
                if (isBusy)
                {
                    SetEnabled(startButton, true);
                    SetControlText(statusGroup, "Download Failed");
                    logText = JoinThreeStrings(logText, "Download failed.", GetNewLine());
                    PerformButtonClick(cancelButton6);
                }
                else
                {
                    ShowMessageBoxWithDefault("The download failed. Please try again later.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                startButtonRetries = 0;
                SetProgressValue(progressBar, 0);
                SetEnabled(startButton, true);
                SetControlText(bytesLabel, "0.00Mb / 0.00MB");
                SetControlText(speedLabel, "Download Speed: 0.00 Kb/sec");
                SetControlText(percentLabel, "0%");
                SetControlText(statusGroup, isBusy ? "Downloading" : "Download Failed");
            }
            catch (Exception ex)
            {
                webClient = null;
                if (!isBusy)
                {
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    startButtonRetries = 0;
                    SetProgressValue(progressBar, 0);
                    SetEnabled(startButton, true);
                    SetControlText(bytesLabel, "0.00Mb / 0.00MB");
                    SetControlText(speedLabel, "Download Speed: 0.00 Kb/sec");
                    SetControlText(percentLabel, "Error");
                    SetControlText(statusGroup, "Download");
                }
                else
                {
                    SetEnabled(startButton, true);
                    logText = JoinThreeStrings(logText, "Download error.", GetNewLine());
                    PerformButtonClick(cancelButton6);
                }
            }
        }

        private void OnCancelButton6Click(object sender, EventArgs e)
        {
            try
            {
                if (HasWebClient())
                {
                    ShowMessageBoxWithDefault("Please wait until the current download finishes.", "Download in Progress", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }

                LoadSetting("Tools");

                if (isBusy && StringEquals(settingValue, "Skip"))
                {
                    PerformButtonClick(ActionButton05);
                    return;
                }

                SetEnabled(cancelButton6, false);
                ReadConfig("Download");

                string toolPath = JoinStrings(GetStartupPath(), "\\Tools\\Tool.exe");
                if (FileExists(toolPath))
                {
                    if (!IsFileOutdated(toolPath, downloadUrl))
                    {
                        SetEnabled(cancelButton6, true);
                        if (isBusy)
                        {
                            PerformButtonClick(ActionButton05);
                        }
                        else
                        {
                            StartProcessWithArguments(toolPath, "");
                        }
                        return;
                    }

                    if (isBusy)
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), "\\Downloads\\Tool.zip"));
                    }
                    else
                    {
                        DialogResult result = ShowMessageBoxWithDefault(JoinFourStrings("A newer version of this tool is available.", GetNewLine(), GetNewLine(), "Do you want to download it now?"), "Update Available", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.No)
                        {
                            SetEnabled(cancelButton6, true);
                            StartProcessWithArguments(toolPath, "");
                            return;
                        }
                        if (result != DialogResult.Yes)
                        {
                            SetEnabled(cancelButton6, true);
                            return;
                        }
                        DeleteFile(toolPath);
                    }
                }

                if (!DownloadFile(downloadUrl))
                {
                    if (isBusy)
                    {
                        SetEnabled(cancelButton6, true);
                        logText = JoinThreeStrings(logText, "Download failed.", GetNewLine());
                        PerformButtonClick(ActionButton05);
                    }
                    else
                    {
                        ShowMessageBoxExtended(JoinFourStrings("Unable to reach the download server.", GetNewLine(), GetNewLine(), "Please check your internet connection and try again."), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "https://support.example/");
                        SetEnabled(cancelButton6, true);
                    }
                    return;
                }

                if (!DirectoryExists(JoinStrings(GetStartupPath(), "\\Downloads")))
                {
                    CreateDirectory(JoinStrings(GetStartupPath(), "\\Downloads"));
                }

                using (webClient = CreateWebClient())
                {
                    AddNameValue(GetHeaders(webClient), "User-Agent", "Mozilla/5.0");
                    AddNameValue(GetHeaders(webClient), "X-Target", targetPath);
                    AddNameValue(GetHeaders(webClient), "Accept", "*/*");
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCancelButton6DownloadProgress));
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCancelButton6DownloadCompleted));
                    StartStopwatch(downloadStopwatch);
                    StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), "\\Downloads\\Tool.zip"));
                }
            }
            catch (Exception ex)
            {
                webClient = null;
                if (isBusy)
                {
                    logText = JoinThreeStrings(logText, "Download error.", GetNewLine());
                    SetEnabled(cancelButton6, true);
                    PerformButtonClick(ActionButton05);
                }
                else
                {
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    SetEnabled(cancelButton6, true);
                }
            }
        }

        private void OnCancelButton6DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            speedLabel.Text = string.Format("Download Speed: {0} Kb/sec", (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString("0.00"));
			percentLabel.Text = e.ProgressPercentage.ToString() + "%";
			progressBar.Value = e.ProgressPercentage;
            bytesLabel.Text = string.Format("{0}Mb / {1}MB",
                ((e.BytesReceived / 1024d) / 1024d).ToString("0.00"),
                ((e.TotalBytesToReceive / 1024d) / 1024d).ToString("0.00"));
            totalBytes = e.TotalBytesToReceive;
        }
    }
