/*
 * Downloads a file into DOWNLOAD_FOLDER under the startup path and shows its progress on the form.
 * StartUpdate2 may ask the user to confirm, loads a configuration for the machine's architecture
 * through LoadConfigXml, and checks whether the target file is already there. If it is, the user
 * can run an external script and view its log, stop, or wipe the folder and go on. It then checks
 * the source with DownloadWithHeader and starts an asynchronous WebClient download that reports
 * progress to ReportProgress2 and completion to OnPrepareCompleted2. ReportProgress2 works out its
 * speed from the shared stopwatch.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Starts the download. Each early exit puts PrintSettingsToolButton back to enabled, because
    /// it is disabled before any work begins.
    /// </summary>
    private void StartUpdate2(object sender, EventArgs e)
    {
        if (!isBusy)
        {
            // The prompt appears only when neither isBusy nor IsLogging is set. IsLogging is set
            // before the prompt and stays set even if the user picks Cancel, so later calls skip
            // it.
            if (!IsLogging)
            {
                IsLogging = true;
                if (MessageBox.Show("The update engine is still downloading the updated file(s)." + Environment.NewLine + Environment.NewLine + "If you cancel now, the updater automatically cancels the download.", "Are You Sure You Want To Cancel?", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                {
                    return;
                }
            }
        }

        try
        {
            // When HasWebClient returns true, the method shows the no-connection warning and stops
            // before touching the folder or the button.
            if (HasWebClient())
            {
                MessageBox.Show("No Internet connection detected, try again later.", "No Internet Connection", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            PrintSettingsToolButton.Enabled = false;

            if (!Directory.Exists(Application.StartupPath + "\\DOWNLOAD_FOLDER"))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\DOWNLOAD_FOLDER");
            }

            if (Environment.Is64BitOperatingSystem)
            {
                LoadConfigXml("CONFIG_X64");
            }
            else
            {
                LoadConfigXml("CONFIG_X86");
            }

            // targetPath comes from the LoadConfigXml call just before this, so the configuration
            // must load before this existence check.
            if (File.Exists(Application.StartupPath + "\\DOWNLOAD_FOLDER\\" + targetPath))
            {
                DialogResult dr = MessageBox.Show("The update will download, then the Windows Repair will restart automatically." + Environment.NewLine + Environment.NewLine + "Are you sure you want to download and install the update?", "Are you sure?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                // No runs the external script and shows its log instead of downloading, Yes clears
                // the folder and downloads again, and Cancel (any other result) just stops.
                if (dr == DialogResult.No)
                {
                    PrintSettingsToolButton.Enabled = true;

                    // The script file is overwritten each time (append is false). It holds the
                    // download folder, the target path and the log file path for SCRIPT_RUNNER to
                    // use.
                    using (StreamWriter writer = new StreamWriter(Application.StartupPath + "\\SCRIPT_FILE", false))
                    {
                        writer.WriteLine("SCRIPT_LINE_1" + Application.StartupPath + "\\DOWNLOAD_FOLDER");
                        writer.WriteLine(targetPath + "SCRIPT_LINE_2" + Application.StartupPath + "\\LOG_FILE");
                        writer.Close();
                    }

                    Process.Start(new ProcessStartInfo()
                    {
                        WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                        FileName = Application.StartupPath + "\\SCRIPT_RUNNER"
                    });

                    // The UI thread stays here until the script creates DONE_FILE. It pumps
                    // messages with DoEvents so the form keeps responding, and checks again about
                    // every two seconds.
                    while (!File.Exists(Application.StartupPath + "\\DONE_FILE"))
                    {
                        DateTime waitStart = DateTime.Now;
                        while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                    }

                    // After DONE_FILE appears, the log may still be open in another process, so
                    // the code waits the same way until IsFileLocked reports it free before
                    // reading.
                    while (IsFileLocked(new FileInfo(Application.StartupPath + "\\LOG_FILE")))
                    {
                        DateTime waitStart = DateTime.Now;
                        while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                    }

                    using (StreamReader reader = new StreamReader(Application.StartupPath + "\\LOG_FILE"))
                    {
                        logBox.Text += Environment.NewLine;
                        logBox.Text += "LOG_HEADER";
                        logBox.Text = logBox.Text + Environment.NewLine + reader.ReadToEnd();
                        reader.Close();
                    }
                    return;
                }

                if (dr != DialogResult.Yes)
                {
                    PrintSettingsToolButton.Enabled = true;
                    return;
                }

                // Deleting the folder recursively and creating it again leaves an empty folder for
                // the new download.
                Directory.Delete(Application.StartupPath + "\\DOWNLOAD_FOLDER", true);
                Directory.CreateDirectory(Application.StartupPath + "\\DOWNLOAD_FOLDER");
            }

            if (Environment.Is64BitOperatingSystem)
            {
                LoadConfigXml("CONFIG_X64");
                // If the check fails, a busy run adds a line to logText and clicks
                // PrintRefreshToolButton. Otherwise the user sees an error box.
                if (!DownloadWithHeader(sourceUrl, "REFERER_X64"))
                {
                    if (isBusy)
                    {
                        logText = logText + "DOWNLOAD_CHECK_FAILED" + Environment.NewLine;
                        PrintRefreshToolButton.PerformClick();
                    }
                    else
                    {
                        MessageBox.Show("A required folder cannot be found, the updater cannot continue." + Environment.NewLine + Environment.NewLine + "Please reinstall the toolbox (download it again) and retry.", "A folder is missing", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0, "REFERER_X64");
                    }
                    PrintSettingsToolButton.Enabled = true;
                    return;
                }
            }
            else
            {
                // The 32-bit branch loads CONFIG_X86_CHECK for this check, not the CONFIG_X86 file
                // used elsewhere.
                LoadConfigXml("CONFIG_X86_CHECK");
                if (!DownloadWithHeader(sourceUrl, "REFERER_X86"))
                {
                    if (isBusy)
                    {
                        logText = logText + "DOWNLOAD_CHECK_FAILED" + Environment.NewLine;
                        PrintRefreshToolButton.PerformClick();
                    }
                    else
                    {
                        MessageBox.Show("A required folder cannot be found, the updater cannot continue." + Environment.NewLine + Environment.NewLine + "Please reinstall the toolbox (download it again) and retry.", "A folder is missing", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0, "REFERER_X86");
                    }
                    PrintSettingsToolButton.Enabled = true;
                    return;
                }
            }

            if (Environment.Is64BitOperatingSystem)
            {
                LoadConfigXml("CONFIG_X64_DOWNLOAD");
                // The assignment stores the client in the webClient field, so other members can
                // reach it while the asynchronous download runs.
                using (webClient = new WebClient())
                {
                    webClient.Headers.Add("HEADER_1", "HEADER_1_VALUE");
                    webClient.Headers.Add("User-Agent", userAgent);
                    webClient.Headers.Add("HEADER_2", "REFERER_X64");
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnPrepareCompleted2);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ReportProgress2);
                    webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + "\\DOWNLOAD_FOLDER\\" + fileName);
                    // On the 64-bit path the stopwatch starts after DownloadFileAsync, while the
                    // 32-bit path starts it before. Either way it must be running before
                    // ReportProgress2 divides by its elapsed time.
                    stopwatch.Start();
                }
            }
            else
            {
                LoadConfigXml("CONFIG_X86");
                using (webClient = new WebClient())
                {
                    webClient.Headers.Add("HEADER_1", "HEADER_1_VALUE");
                    webClient.Headers.Add("User-Agent", userAgent);
                    webClient.Headers.Add("HEADER_2", "REFERER_X86");
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnPrepareCompleted2);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ReportProgress2);
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + "\\DOWNLOAD_FOLDER\\" + fileName);
                }
            }
        }

        catch (Exception ex)
        {
            // On any exception the field is cleared, any busy state is reset through
            // ResetRecordingState, and the button is enabled again after the message is shown.
            webClient = null;
            if (isBusy)
            {
                ResetRecordingState();
            }

            MessageBox.Show(ex.Message);
            PrintSettingsToolButton.Enabled = true;
        }
    }

    /// <summary>
    /// Puts the progress figures in the labels and the progress bar. Example: 5,242,880 bytes
    /// received after 4 seconds gives 5242880 / 1024 / 4 = 1280.00 kB/s, and 5242880 / 1024 / 1024
    /// = 5.00 MB received.
    /// </summary>
    private void ReportProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format("{0} kB/s", (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        // ProgressPercentage is used as given for the bar value.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        bytesLabel2.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
    }
}
