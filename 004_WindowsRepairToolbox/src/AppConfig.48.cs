using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    private void OnSetupCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(downloadStopwatch);
            SetProgressValue(progressBar, 0);

            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Resources.Resources.stringMessageBoxDownloadFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Resources.Resources.stringSetupFileName, downloadExtension)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Resources.Resources.stringSetupFileName, downloadExtension));
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Resources.Resources.stringMessageBoxDownloadCancelled, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Resources.Resources.stringSetupFileName, downloadExtension)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Resources.Resources.stringSetupFileName, downloadExtension));
                }
            }

            SetControlText(bytesLabel, Resources.Resources.stringLabelSize);
            SetControlText(speedLabel, Resources.Resources.stringLabelSpeed);
            SetControlText(percentLabel, Resources.Resources.stringLabelProgress);
            SetControlText(statusGroup, Resources.Resources.stringGroupBoxDownloading);

            if (IsCancelled(e))
            {
                return;
            }

            if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Resources.Resources.stringSetupFileName, downloadExtension))) != totalBytes)
            {
                if (primaryAttempts < 2)
                {
                    primaryAttempts++;
                    if (File.Exists(Application.StartupPath + Resources.Resources.stringSetupFileName + downloadExtension))
                    {
                        File.Delete(Application.StartupPath + Resources.Resources.stringSetupFileName + downloadExtension);
                    }
                    statusGroup.Text = Resources.Resources.stringGroupBoxRetry;
                    DownloadUpdate3();
                }
                else
                {
                    if (File.Exists(Application.StartupPath + Resources.Resources.stringSetupFileName + downloadExtension))
                    {
                        File.Delete(Application.StartupPath + Resources.Resources.stringSetupFileName + downloadExtension);
                    }
                    MessageBox.Show(Resources.Resources.stringMessageBoxSetupDownloadFailed, Resources.Resources.stringMessageBoxDownloadTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    primaryAttempts = 0;
                    progressBar.Value = 0;
                    bytesLabel.Text = Resources.Resources.stringLabelSize;
                    speedLabel.Text = Resources.Resources.stringLabelSpeed;
                    percentLabel.Text = Resources.Resources.stringLabelProgress;
                    statusGroup.Text = Resources.Resources.stringGroupBoxDownloading;
                    ResetControlStates();
                }
                return;
            }

            using (StreamWriter w = CreateStreamWriter(JoinStrings(GetStartupPath(), Resources.Resources.stringTextFilename), true))
            {
                w.WriteLine(Resources.Resources.stringTextSetupDownloaded, DateTime.Now.ToShortTimeString());
                w.WriteLine("");
                w.Close();
            }

            StartPrimaryDownload();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
        }
    }

    private void StartPrimaryDownload()
    {
        try
        {
            if (IsCheckBoxChecked(KeepOpen))
            {
                if (StringNotEquals(GetControlText(statusGroup), Resources.Resources.stringGroupBoxPrimary))
                {
                    SetControlText(statusGroup, Resources.Resources.stringGroupBoxPrimary);
                }

                using (StreamWriter w = CreateStreamWriter(JoinStrings(GetStartupPath(), Resources.Resources.stringTextFilename), true))
                {
                    w.WriteLine(Resources.Resources.stringTextSelectedZ, DateTime.Now.ToShortTimeString());
                    w.Close();
                }

                ReadConfig(Resources.Resources.stringPrimaryConfigKey);

                using (webClient = new WebClient())
                {
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnPrimaryDownloadCompleted);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnPrimaryProgressChanged);
                    downloadStopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Resources.Resources.stringPrimaryFileName + downloadExtension);
                }
                return;
            }

            StartFallbackDownload();
        }
        catch (Exception ex)
        {
            webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
        }
    }

    private void OnPrimaryProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Resources.Resources.stringLabelSpeedFormat, (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Resources.Resources.stringNumberFormat));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Resources.Resources.stringPercentSuffix;
        bytesLabel.Text = string.Format(Resources.Resources.stringLabelSizeFormat, (e.BytesReceived / 1024d / 1024d).ToString(Resources.Resources.stringNumberFormat), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Resources.Resources.stringNumberFormat));
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnPrimaryDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(downloadStopwatch);
            SetProgressValue(progressBar, 0);

            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Resources.Resources.stringMessageBoxDownloadFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Resources.Resources.stringPrimaryFileName, downloadExtension)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Resources.Resources.stringPrimaryFileName, downloadExtension));
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Resources.Resources.stringMessageBoxDownloadCancelled, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Resources.Resources.stringPrimaryFileName, downloadExtension)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Resources.Resources.stringPrimaryFileName, downloadExtension));
                }
            }

            SetControlText(bytesLabel, Resources.Resources.stringLabelSize);
            SetControlText(speedLabel, Resources.Resources.stringLabelSpeed);
            SetControlText(percentLabel, Resources.Resources.stringLabelProgress);
            SetControlText(statusGroup, Resources.Resources.stringGroupBoxDownloading);

            if (IsCancelled(e))
            {
                return;
            }

            if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Resources.Resources.stringPrimaryFileName, downloadExtension))) != totalBytes)
            {
                if (batchIndex < 2)
                {
                    batchIndex++;
                    if (File.Exists(Application.StartupPath + Resources.Resources.stringPrimaryFileName + downloadExtension))
                    {
                        File.Delete(Application.StartupPath + Resources.Resources.stringPrimaryFileName + downloadExtension);
                    }
                    statusGroup.Text = Resources.Resources.stringGroupBoxRetry;
                    StartPrimaryDownload();
                }
                else
                {
                    if (File.Exists(Application.StartupPath + Resources.Resources.stringPrimaryFileName + downloadExtension))
                    {
                        File.Delete(Application.StartupPath + Resources.Resources.stringPrimaryFileName + downloadExtension);
                    }
                    MessageBox.Show(Resources.Resources.stringMessageBoxPrimaryDownloadFailed, Resources.Resources.stringMessageBoxDownloadTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    batchIndex = 0;
                    progressBar.Value = 0;
                    bytesLabel.Text = Resources.Resources.stringLabelSize;
                    speedLabel.Text = Resources.Resources.stringLabelSpeed;
                    percentLabel.Text = Resources.Resources.stringLabelProgress;
                    statusGroup.Text = Resources.Resources.stringGroupBoxDownloading;
                    ResetControlStates();
                }
                return;
            }

            using (StreamWriter w = CreateStreamWriter(JoinStrings(GetStartupPath(), Resources.Resources.stringTextFilename), true))
            {
                w.WriteLine(Resources.Resources.stringTextPrimaryDownloaded, DateTime.Now.ToShortTimeString());
                w.WriteLine("");
                w.Close();
            }

            StartFallbackDownload();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
        }
    }

    private void StartFallbackDownload()
    {
        if (IsCheckBoxChecked(AutoStart))
        {
            try
            {
                if (StringNotEquals(GetControlText(statusGroup), Resources.Resources.stringGroupBoxFallback))
                {
                    SetControlText(statusGroup, Resources.Resources.stringGroupBoxFallback);
                }

                using (StreamWriter w = CreateStreamWriter(JoinStrings(GetStartupPath(), Resources.Resources.stringTextFilename), true))
                {
                    w.WriteLine(Resources.Resources.stringTextFallbackSelected, DateTime.Now.ToShortTimeString());
                    w.Close();
                }

                if (Environment.Is64BitOperatingSystem)
                {
                    ReadConfig(Resources.Resources.stringFallbackConfigKey64);

                    using (webClient = new WebClient())
                    {
                        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnCheckCompleted);
                        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnFallbackProgressChanged);
                        downloadStopwatch.Start();
                        webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Resources.Resources.stringFallbackFileName64 + downloadExtension);
                    }
                    return;
                }

                ReadConfig(Resources.Resources.stringFallbackConfigKey32);

                using (webClient = new WebClient())
                {
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnCheckCompleted);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnFallbackProgressChanged);
                    downloadStopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Resources.Resources.stringFallbackFileName32 + downloadExtension);
                }
            }
            catch (Exception ex)
            {
                webClient = null;
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ResetControlStates();
            }
        }
        else
        {
            StartDownload8();
        }
    }

    private void OnFallbackProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Resources.Resources.stringLabelSpeedFormat, (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Resources.Resources.stringNumberFormat));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Resources.Resources.stringPercentSuffix;
        bytesLabel.Text = string.Format(Resources.Resources.stringLabelSizeFormat, (e.BytesReceived / 1024d / 1024d).ToString(Resources.Resources.stringNumberFormat), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Resources.Resources.stringNumberFormat));
        totalBytes = e.TotalBytesToReceive;
    }
}
