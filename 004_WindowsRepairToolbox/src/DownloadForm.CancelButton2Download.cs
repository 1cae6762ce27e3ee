using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnStartButton4DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            downloadTimer.Reset();
            webClient = null;

            if (e.Cancelled == true && IsInternetAvailable() == false)
            {
                MessageBox.Show("No internet connection was found.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                if (File.Exists(Application.StartupPath + "\\Downloads\\Update.zip"))
                {
                    File.Delete(Application.StartupPath + "\\Downloads\\Update.zip");
                }

                progressBar2.Value = 0;
                statusLabel.Text = "0.00 MB / 0.00 MB";
                speedLabel2.Text = "0.00 KB/s";
                percentLabel2.Text = "0%";
                messageLabel.Text = "";

                if (isBusy == true)
                {
                    ShowIdleState();
                }

                startButton4.Enabled = true;
            }
            else if (e.Cancelled == true)
            {
                MessageBox.Show("The download was cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                if (File.Exists(Application.StartupPath + "\\Downloads\\Update.zip"))
                {
                    File.Delete(Application.StartupPath + "\\Downloads\\Update.zip");
                }

                progressBar2.Value = 0;
                statusLabel.Text = "0.00 MB / 0.00 MB";
                speedLabel2.Text = "0.00 KB/s";
                percentLabel2.Text = "0%";
                messageLabel.Text = "";

                if (isBusy == true)
                {
                    ShowIdleState();
                }

                startButton4.Enabled = true;
            }

            if (e.Cancelled == false)
            {
                if (new FileInfo(Application.StartupPath + "\\Downloads\\Update.zip").Length != totalBytes)       //The file on disk is not complete
                {
                    if (startButton4Retries < 2)
                    {
                        startButton4Retries++;

                        if (Directory.Exists(Application.StartupPath + "\\Downloads\\Update"))
                        {
                            Directory.Delete(Application.StartupPath + "\\Downloads\\Update", true);
                        }

                        messageLabel.Text = "Download incomplete, retrying...";
                        startButton4.Enabled = true;
                        startButton4.PerformClick();
                        if (IsDownloading() == true)
                        {
                            startButton4.Enabled = false;
                        }
                    }
                    else if (Directory.Exists(Application.StartupPath + "\\Downloads\\Update"))
                    {
                        BackgroundWorker extractWorker = new BackgroundWorker();
                        extractWorker.DoWork += HandlerCache.Instance.UnpackStartButton4Archive;
                        extractWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnStartButton4Unpacked);
                        extractWorker.RunWorkerAsync();
                    }
                    else
                    {
                        if (isBusy == true)
                        {
                            startButton4.Enabled = true;
                            messageLabel.Text = "";
                            logText = logText + "Download failed." + Environment.NewLine;
                            cancelButton2.PerformClick();
                        }
                        else
                        {
                            MessageBox.Show("The download could not be completed.", "Download Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }

                        startButton4Retries = 0;
                        progressBar2.Value = 0;
                        statusLabel.Text = "0.00 MB / 0.00 MB";
                        speedLabel2.Text = "0.00 KB/s";
                        percentLabel2.Text = "0%";
                        messageLabel.Text = "";
                        startButton4.Enabled = true;
                    }
                }
                else
                {
                    startButton4Retries = 0;
                    if (isBusy == false)
                    {
                        statusLabel2.Text = "Extracting...";
                    }

                    BackgroundWorker extractWorker = new BackgroundWorker();
                    extractWorker.DoWork += HandlerCache.Instance.UnpackStartButton4Archive;
                    extractWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnStartButton4Unpacked);
                    extractWorker.RunWorkerAsync();
                }
            }
        }
        catch (Exception Ex)
        {
            webClient = null;

            if (isBusy == false)
            {
                MessageBox.Show(Ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                startButton4.Enabled = true;
                logText = logText + "Download failed." + Environment.NewLine;
                cancelButton2.PerformClick();
            }

            startButton4Retries = 0;
            progressBar2.Value = 0;
            statusLabel.Text = "0.00 MB / 0.00 MB";
            speedLabel2.Text = "0.00 KB/s";
            percentLabel2.Text = "0%";
            messageLabel.Text = "";
            startButton4.Enabled = true;
        }
    }

    private void OnCancelButton2Click(object sender, EventArgs e)
    {
        DateTime waitStart;
        DateTime currentTime;
        TimeSpan elapsed;
        DialogResult answer;

        try
        {
            if (IsDownloading() == true)
            {
                MessageBox.Show("A download is already in progress.", "Download", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PauseDuringRunAll();

            if (isBusy == true && runAllStopRequested == true)
            {
                try
                {
                    ShowIdleState();
                    runAllStopRequested = false;
                    return;
                }
                catch (Exception Ex)
                {
                    MessageBox.Show(Ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadGlobalSetting("ServerConfig.xml");

            if (isBusy == true && settingValue == "Installed")
            {
                isBusy = false;
                mainTabs.SelectedTab = CameraTabPage;

                waitStart = DateTime.Now;
                while (true)
                {
                    currentTime = DateTime.Now;
                    elapsed = currentTime.Subtract(waitStart);
                    if (elapsed.Seconds >= 1)
                    {
                        break;
                    }
                    Application.DoEvents();
                    Thread.Sleep(1);
                }

                isBusy = true;
                statusGroup.Text = "Status: Running";
                statusGroup.Refresh();
                NotifyConfigButton.PerformClick();
                return;
            }

            cancelButton2.Enabled = false;
            LoadConfig("Settings.xml");

            if (Directory.Exists(Application.StartupPath + "\\Downloads\\"))
            {
                if (File.Exists(Application.StartupPath + "\\Downloads\\" + fileName2))
                {
                    if (IsDownloadNeeded(Application.StartupPath + "\\Downloads\\" + fileName2, downloadUrl2) == false)
                    {
                        cancelButton2.Enabled = true;

                        if (isBusy == false)
                        {
                            LaunchInstaller(Application.StartupPath + "\\Downloads\\", fileName2);
                            return;
                        }

                        isBusy = false;
                        mainTabs.SelectedTab = CameraTabPage;

                        waitStart = DateTime.Now;
                        while (true)
                        {
                            currentTime = DateTime.Now;
                            elapsed = currentTime.Subtract(waitStart);
                            if (elapsed.Seconds >= 1)
                            {
                                break;
                            }
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }

                        isBusy = true;
                        statusGroup.Text = "Status: Running";
                        statusGroup.Refresh();
                        NotifyConfigButton.PerformClick();
                        return;
                    }

                    if (isBusy == true || isPaused == true)
                    {
                        Directory.Delete(Application.StartupPath + "\\Downloads\\", true);
                        Directory.CreateDirectory(Application.StartupPath + "\\Downloads\\");
                    }
                    else
                    {
                        answer = MessageBox.Show("A newer version of this file is available." + Environment.NewLine + Environment.NewLine + "Do you want to download it now?", "Download", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                        if (answer == DialogResult.No)
                        {
                            cancelButton2.Enabled = true;
                            LaunchInstaller(Application.StartupPath + "\\Downloads\\", fileName2);
                            return;
                        }

                        if (answer != DialogResult.Yes)
                        {
                            cancelButton2.Enabled = true;
                            return;
                        }

                        Directory.Delete(Application.StartupPath + "\\Downloads\\", true);
                        Directory.CreateDirectory(Application.StartupPath + "\\Downloads\\");
                    }
                }
                else
                {
                    Directory.Delete(Application.StartupPath + "\\Downloads\\", true);
                    Directory.CreateDirectory(Application.StartupPath + "\\Downloads\\");
                }
            }
            else
            {
                Directory.CreateDirectory(Application.StartupPath + "\\Downloads\\");
            }

            if (TryFetchContent(downloadUrl2) == false)
            {
                if (isBusy == false)
                {
                    MessageBox.Show("The download could not be started." + Environment.NewLine + Environment.NewLine + "Please check your internet connection.", "Download Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "https://support.example/help");
                    cancelButton2.Enabled = true;
                    return;
                }

                cancelButton2.Enabled = true;
                logText = logText + "Download failed." + Environment.NewLine;
                isBusy = false;
                mainTabs.SelectedTab = CameraTabPage;

                waitStart = DateTime.Now;
                while (true)
                {
                    currentTime = DateTime.Now;
                    elapsed = currentTime.Subtract(waitStart);
                    if (elapsed.Seconds >= 1)
                    {
                        break;
                    }
                    Application.DoEvents();
                    Thread.Sleep(1);
                }

                isBusy = true;
                statusGroup.Text = "Status: Download failed";
                statusGroup.Refresh();
                NotifyConfigButton.PerformClick();
                return;
            }

            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnCancelButton2DownloadCompleted);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgress);
                downloadTimer.Start();
                webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + "\\Downloads\\" + fileName2);
            }
        }
        catch (Exception Ex)
        {
            webClient = null;

            if (isBusy == true)
            {
                cancelButton2.Enabled = true;
                logText = logText + "Download failed." + Environment.NewLine;
                isBusy = false;
                mainTabs.SelectedTab = CameraTabPage;

                waitStart = DateTime.Now;
                while (true)
                {
                    currentTime = DateTime.Now;
                    elapsed = currentTime.Subtract(waitStart);
                    if (elapsed.Seconds >= 1)
                    {
                        break;
                    }
                    Application.DoEvents();
                    Thread.Sleep(1);
                }

                isBusy = true;
                statusGroup.Text = "Status: Error";
                statusGroup.Refresh();
                NotifyConfigButton.PerformClick();
            }
            else
            {
                MessageBox.Show(Ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            cancelButton2.Enabled = true;
        }
    }

    private void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format("{0} KB/s", (e.BytesReceived / 1024d / downloadTimer.Elapsed.TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        statusLabel.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        totalBytes = e.TotalBytesToReceive;
    }
}
