/*
 * Handles a tool's download button. It refuses to start while another task is active. If a local
 * copy already exists and the server does not report a larger file, it reuses that copy. Otherwise
 * it checks the download with PostFormData and starts an asynchronous download into Temp\Tool
 * Downloads under the startup path. Progress events then update the speed, percent and size
 * labels, timed by the stopwatch the click handler starts. When isBusy2 is set, most exit paths
 * switch to the results tab, pause about a second and click startButton6 instead of showing
 * dialogs or launching the tool.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void HandleUpdateClick(Object sender, EventArgs e)
    {
        DateTime skipStart, now;
        TimeSpan elapsed;

        DialogResult result;

        DateTime launchStart, errorStart;

        try
        {
            if (IsClientActive())
            {
                ShowMessage("A task is currently running. Please wait until it has finished.", "Please Wait", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                return;
            }
            else
                ajd();

            // When a batch run is active and an install is pending, the interface is reset and the
            // pending flag cleared instead of downloading. If ResetInterface throws, the error is
            // shown and execution falls through to the download path.
            if (isBusy2 && isInstallPending)
            {
                try
                {
                    ResetInterface();

                    isInstallPending = false;

                    return;
                }
                catch (Exception exc)
                {
                    ShowMessage(GetExceptionMessage(exc), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadGlobalSetting("Initializing download...");

            // During a batch run, an install path equal to the all-in-one folder name skips the
            // download entirely and hands control straight to startButton6.
            if (isBusy2 && StringsEqual(installPath, "\\Windows Repair (All in One)"))
            {
                isBusy2 = false;
                SetSelectedTab(mainTabs, resultsTab);

                skipStart = DateTime.Now;

                now = DateTime.Now;
                elapsed = now.Subtract(skipStart);

                // Seconds is the whole-seconds component, so the loop ends once a full second has
                // passed: at 0.999 s it reads 0, at 1.000 s it reads 1. Pumping events with 1 ms
                // sleeps keeps the form responsive and lets the results tab repaint during the
                // pause.
                while (elapsed.Seconds < 1)
                {
                    ProcessEvents();
                    SleepThread(1);

                    now = DateTime.Now;
                    elapsed = now.Subtract(skipStart);
                }

                // isBusy2 stays false during the pause and is set again before the click, so
                // startButton6's handler runs with the flag set.
                isBusy2 = true;

                startButton6.PerformClick();

                return;
            }

            actionButton6.Enabled = false;

            LoadSettingsFromXml("Initializing download...");

            // A missing folder is simply created, while an existing file goes through the reuse
            // check and a possible re-download.
            if (!Directory.Exists(Application.StartupPath + "\\Temp\\Tool Downloads\\"))
                Directory.CreateDirectory(Application.StartupPath + "\\Temp\\Tool Downloads\\");
            else if (File.Exists(Application.StartupPath + "\\Temp\\Tool Downloads\\" + fileName))
            {
                // When the remote file is not reported as larger than the local copy, the existing
                // file is reused: it is handed off in a batch run and launched otherwise.
                if (!IsRemoteSizeLargerWithHeader(Application.StartupPath + "\\Temp\\Tool Downloads\\" + fileName, downloadUrl, "YOUR_DOWNLOAD_KEY"))
                {
                    if (isBusy2)
                    {
                        actionButton6.Enabled = true;

                        isBusy2 = false;
                        mainTabs.SelectedTab = resultsTab;

                        launchStart = DateTime.Now;

                        now = DateTime.Now;
                        elapsed = now.Subtract(launchStart);

                        while (elapsed.Seconds < 1)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);

                            now = DateTime.Now;
                            elapsed = now.Subtract(launchStart);
                        }

                        isBusy2 = true;

                        startButton6.PerformClick();

                        return;
                    }

                    actionButton6.Enabled = true;

                    LaunchExecutable(Application.StartupPath + "\\Temp\\Tool Downloads\\", fileName);

                    return;
                }

                // The confirmation is asked only when neither a batch run nor a pause is active.
                if (!isBusy2 && !isPaused)
                {
                    result = MessageBox.Show("Are you sure you want to download this tool?" + Environment.NewLine + Environment.NewLine + "Please note that downloading this tool again will overwrite your current file!", "Confirm Download", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No launches the existing copy without downloading; Cancel, or closing the
                    // dialog, returns with nothing changed.
                    if (result == DialogResult.No)
                    {
                        actionButton6.Enabled = true;

                        LaunchExecutable(Application.StartupPath + "\\Temp\\Tool Downloads\\", fileName);

                        return;
                    }
                    else if (result != DialogResult.Yes)
                    {
                        actionButton6.Enabled = true;

                        return;
                    }
                }

                // The whole Temp tree is deleted, not only this file, and the download folder is
                // recreated so the new download starts in an empty folder.
                Directory.Delete(Application.StartupPath + "\\Temp", true);

                Directory.CreateDirectory(Application.StartupPath + "\\Temp\\Tool Downloads");
            }

            // Reached for a missing file or an approved re-download; a failed PostFormData check
            // stops before any transfer starts.
            if (!PostFormData(downloadUrl, "YOUR_DOWNLOAD_KEY"))
            {
                if (isBusy2)
                {
                    actionButton6.Enabled = true;

                    logText = logText + "- TOOL DOWNLOADER ERROR: The file could not be verified to be secure and has thus been deleted!" + Environment.NewLine;

                    isBusy2 = false;
                    mainTabs.SelectedTab = resultsTab;

                    errorStart = DateTime.Now;

                    now = DateTime.Now;
                    elapsed = now.Subtract(errorStart);

                    while (elapsed.Seconds < 1)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);

                        now = DateTime.Now;
                        elapsed = now.Subtract(errorStart);
                    }

                    isBusy2 = true;

                    startButton6.PerformClick();

                    return;
                }

                MessageBox.Show("This file could not be verified to be secure!" + Environment.NewLine + Environment.NewLine + "Please try again later.", "Download Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "https://toolbox.example/help");

                actionButton6.Enabled = true;

                return;
            }

            webClient = new WebClient();

            using (WebClient client = webClient)
            {
                // The request carries a downloader user agent, requestHeaderValue in a custom
                // header, and a no-cache directive so a fresh copy is requested.
                webClient.Headers.Add("user-agent", "TRTDownloader/" + "3.0.4.7");
                webClient.Headers.Add("windowsrepairtoolbox-dlc", requestHeaderValue);
                webClient.Headers.Add("Cache-Control", "no-cache");

                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted44);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged48);

                // The stopwatch starts just before the asynchronous transfer, so the progress
                // handler divides by the time since the download began; completion is handled by
                // OnDownloadCompleted44.
                stopwatch.Start();

                webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + "\\Temp\\Tool Downloads\\" + fileName);
            }
        }
        catch (Exception exc)
        {
            // Any exception from the steps above lands here. webClient is cleared; batch runs then
            // log the error and continue via startButton6, while interactive runs show the
            // exception message.
            webClient = null;

            if (isBusy2)
            {
                DateTime catchStart;

                actionButton6.Enabled = true;

                logText = logText + "- TOOL DOWNLOADER ERROR: The file could not be verified to be secure and has thus been deleted!" + Environment.NewLine;

                isBusy2 = false;
                mainTabs.SelectedTab = resultsTab;

                catchStart = DateTime.Now;

                now = DateTime.Now;
                elapsed = now.Subtract(catchStart);

                while (elapsed.Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);

                    now = DateTime.Now;
                    elapsed = now.Subtract(catchStart);
                }

                isBusy2 = true;

                startButton6.PerformClick();

                actionButton6.Enabled = true;

                return;
            }

            MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

            actionButton6.Enabled = true;
        }
    }

    private void OnDownloadProgressChanged48(Object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in KB per second is the received byte count divided by 1024 and by the elapsed
        // seconds, so 2,097,152 bytes after 4 s gives 512.00.
        speedLabel2.Text = string.Format(msg.Format(118), ((GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds)).ToString("0.00"));

        progressBar2.Value = e.ProgressPercentage;

        percentLabel2.Text = e.ProgressPercentage + "%";

        // Sizes are shown in megabytes with two decimals, so 5,242,880 of 10,485,760 bytes
        // displays 5.00 and 10.00.
        sizeLabel.Text = string.Format(msg.Format(119), ((e.BytesReceived / 1024.0 / 1024.0).ToString("0.00")), ((e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00")));

        // totalBytes keeps the latest total reported by the transfer in a field shared with the
        // rest of the class.
        totalBytes = e.TotalBytesToReceive;
    }
}
