/*
 * Manages an update download and what happens after it finishes. OnStartButton3Click checks
 * whether a local copy is current, then either runs it or starts an asynchronous download.
 * OnStartButton3DownloadProgress reports speed, percent and size, and stores the expected size in
 * totalBytes. OnStartButton10DownloadCompleted compares the file on disk with that size, retries
 * or gives up, writes two text files, then continues. The methods share webClient (the active
 * client, or null), isBusy (automatic mode, which chains startButton10, then startButton3, then
 * startButton6 through PerformClick), downloadStopwatch, logText and startButton10Retries.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Runs when the startButton10 download ends, whether it finished, was cancelled or failed.
    /// </summary>
    private void OnStartButton10DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clears the client and the progress display first, so every exit path below leaves
            // the form ready for another attempt.
            webClient = null;
            downloadStopwatch.Reset();
            progressBar.Value = 0;
            startButton10.Enabled = true;
            // On cancellation the partial file is deleted and, in automatic mode, the interface is
            // reset; only the message shown depends on whether the internet is reachable.
            if (e.Cancelled)
            {
                if (!IsInternetAvailable())
                {
                    MessageBox.Show(MyResources.Strings.ID_20, "Update Repair Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Application.StartupPath + MyResources.Strings.ID_21 + updateFileName))
                    {
                        File.Delete(Application.StartupPath + MyResources.Strings.ID_22 + updateFileName);
                    }
                    if (isBusy)
                    {
                        ResetInterface();
                    }
                }
                else if (IsInternetAvailable())
                {
                    MessageBox.Show(MyResources.Strings.ID_23, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Application.StartupPath + MyResources.Strings.ID_21 + updateFileName))
                    {
                        File.Delete(Application.StartupPath + MyResources.Strings.ID_24 + updateFileName);
                    }
                    if (isBusy)
                    {
                        ResetInterface();
                    }
                }
            }
            bytesLabel.Text = MyResources.Strings.ID_25;
            speedLabel.Text = MyResources.Strings.ID_26;
            percentLabel.Text = MyResources.Strings.ID_27;
            if (isBusy)
            {
                statusGroup.Text = MyResources.Strings.ID_28;
            }
            else
            {
                statusGroup.Text = MyResources.Strings.ID_29;
            }
            // Cancelled downloads stop here, after the labels have been reset.
            if (e.Cancelled)
            {
                return;
            }
            // A missing file makes FileInfo.Length throw FileNotFoundException, which lands in the
            // catch block below. A size that differs from totalBytes counts as an incomplete
            // download.
            if (new FileInfo(Application.StartupPath + MyResources.Strings.ID_22 + updateFileName).Length != totalBytes)
            {
                // The counter is checked before it is raised. Starting from 0, two mismatches
                // raise it to 1 and then 2 and restart the download, and a third mismatch gives
                // up, so there are three attempts in all.
                if (startButton10Retries >= 2)
                {
                    if (File.Exists(Application.StartupPath + MyResources.Strings.ID_24 + updateFileName))
                    {
                        File.Delete(Application.StartupPath + MyResources.Strings.ID_24 + updateFileName);
                    }
                    if (isBusy)
                    {
                        // In automatic mode a failure is logged and the chain moves on to
                        // startButton3 instead of stopping with a dialog.
                        startButton10.Enabled = true;
                        statusGroup.Text = MyResources.Strings.ID_30;
                        logText = logText + MyResources.Strings.ID_31 + Environment.NewLine;
                        startButton3.PerformClick();
                    }
                    else
                    {
                        MessageBox.Show(MyResources.Strings.ID_32, MyResources.Strings.ID_33, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        // Resets the counter so a later manual click gets a fresh set of attempts.
                        startButton10Retries = 0;
                        progressBar.Value = 0;
                        startButton10.Enabled = true;
                        bytesLabel.Text = MyResources.Strings.ID_34;
                        speedLabel.Text = MyResources.Strings.ID_26;
                        percentLabel.Text = MyResources.Strings.ID_35;
                        if (isBusy)
                        {
                            statusGroup.Text = MyResources.Strings.ID_36;
                        }
                        else
                        {
                            statusGroup.Text = MyResources.Strings.ID_37;
                        }
                    }
                }
                else
                {
                    // Deletes the bad file and clicks the button again to start a new download
                    // that reuses this handler.
                    startButton10Retries++;
                    if (File.Exists(Application.StartupPath + MyResources.Strings.ID_22 + updateFileName))
                    {
                        File.Delete(Application.StartupPath + MyResources.Strings.ID_22 + updateFileName);
                    }
                    statusGroup.Text = MyResources.Strings.ID_38;
                    startButton10.Enabled = true;
                    startButton10.PerformClick();
                    // If the restart created a client, the button is disabled again, because
                    // PerformClick only fires while it is enabled and the line before had to
                    // enable it.
                    if (HasWebClient())
                    {
                        startButton10.Enabled = false;
                    }
                }
                return;
            }
            // The size matched, so the retry count starts over for the next download.
            startButton10Retries = 0;
            startButton10.Enabled = true;
            // The false argument overwrites any earlier file. The first file collects paths under
            // StartupPath, including this executable's name from AppDomain.FriendlyName.
            using (StreamWriter textWriter = new StreamWriter(Application.StartupPath + MyResources.Strings.ID_39, false))
            {
                textWriter.WriteLine(Application.StartupPath + MyResources.Strings.ID_40 + AppDomain.CurrentDomain.FriendlyName);
                textWriter.WriteLine(Application.StartupPath + MyResources.Strings.ID_41);
                textWriter.WriteLine(Application.StartupPath + MyResources.Strings.ID_42);
                textWriter.Close();
            }
            // The second line of this file joins updateFileName with the startup path and the
            // first file's path, so the second file refers to the first.
            using (StreamWriter textWriter2 = new StreamWriter(Application.StartupPath + MyResources.Strings.ID_43, false))
            {
                textWriter2.WriteLine(MyResources.Strings.ID_44 + Application.StartupPath + MyResources.Strings.ID_45);
                textWriter2.WriteLine(string.Concat(new string[]
                {
                    updateFileName,
                    MyResources.Strings.ID_46,
                    Application.StartupPath,
                    MyResources.Strings.ID_47,
                    Application.StartupPath,
                    MyResources.Strings.ID_39
                }));
                textWriter2.Close();
            }
            // Automatic mode continues the chain with startButton3. Otherwise the program built
            // from ID_48 is started in a normal window.
            if (isBusy)
            {
                startButton3.PerformClick();
            }
            else
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Normal;
                startInfo.FileName = Application.StartupPath + MyResources.Strings.ID_48;
                Process.Start(startInfo);
            }
        }
        catch (Exception ex)
        {
            // Any failure clears the client. Automatic mode logs the failure and moves on, while
            // manual mode shows the exception message and resets the display.
            webClient = null;
            if (isBusy)
            {
                startButton10.Enabled = true;
                logText = logText + MyResources.Strings.ID_31 + Environment.NewLine;
                startButton3.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                startButton10Retries = 0;
                progressBar.Value = 0;
                startButton10.Enabled = true;
                bytesLabel.Text = MyResources.Strings.ID_34;
                speedLabel.Text = MyResources.Strings.ID_49;
                percentLabel.Text = MyResources.Strings.ID_35;
                statusGroup.Text = MyResources.Strings.ID_50;
            }
        }
    }

    /// <summary>
    /// Uses a local copy if it is still current; otherwise it downloads a new one.
    /// </summary>
    private void OnStartButton3Click(object sender, EventArgs e)
    {
        try
        {
            // Refuses to start while webClient holds a client, so two downloads never share the
            // field.
            if (HasWebClient())
            {
                MessageBox.Show(MyResources.Strings.ID_51, MyResources.Strings.ID_52, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // LoadSetting fills settingValue. In automatic mode a matching value skips this step
            // and goes straight to startButton6.
            LoadSetting(MyResources.Strings.ID_53);
            if (isBusy && settingValue == MyResources.Strings.ID_54)
            {
                startButton6.PerformClick();
                return;
            }
            // Disabled against repeat clicks. Every return path below enables it again, except the
            // one that starts the asynchronous download.
            startButton3.Enabled = false;
            ReadConfig(MyResources.Strings.ID_55);
            if (File.Exists(Application.StartupPath + MyResources.Strings.ID_56 + updateFileName))
            {
                bool outdated = false;
                if (IsInternetAvailable())
                {
                    WebClient client;
                    // The client is also stored in webClient while the page is fetched, so the
                    // check at the top sees the request as active. It is disposed and cleared
                    // afterwards.
                    webClient = client = new WebClient();
                    try
                    {
                        string page = webClient.DownloadString(MyResources.Strings.ID_57);
                        Match match = new Regex(MyResources.Strings.ID_58).Match(page);
                        // If the regex finds no version in the page, or there is no internet,
                        // outdated stays false and the existing file is treated as current.
                        if (match.Success)
                        {
                            string version = match.ToString();
                            outdated = IsFileOutdated(Application.StartupPath + MyResources.Strings.ID_56 + updateFileName, version);
                        }
                    }
                    finally
                    {
                        if (client != null)
                        {
                            client.Dispose();
                        }
                    }
                    webClient = null;
                }
                // A current file is used as it is: automatic mode hands on to startButton6, and
                // manual mode launches it.
                if (!outdated)
                {
                    if (isBusy)
                    {
                        startButton3.Enabled = true;
                        startButton6.PerformClick();
                    }
                    else
                    {
                        startButton3.Enabled = true;
                        LaunchProcess(Application.StartupPath + MyResources.Strings.ID_45, updateFileName);
                    }
                    return;
                }
                // An outdated file in manual mode gives a three-way choice. No launches the old
                // file, Cancel or closing the box stops, and Yes deletes it and falls through to
                // the download. In automatic mode the outdated file is replaced without asking.
                if (!isBusy)
                {
                    DialogResult answer = MessageBox.Show(MyResources.Strings.ID_59 + Environment.NewLine + Environment.NewLine + MyResources.Strings.ID_60, MyResources.Strings.ID_61, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        startButton3.Enabled = true;
                        LaunchProcess(Application.StartupPath + MyResources.Strings.ID_45, updateFileName);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        startButton3.Enabled = true;
                        return;
                    }
                    File.Delete(Application.StartupPath + MyResources.Strings.ID_24 + updateFileName);
                }
            }
            // The download is attempted only when DownloadFile(updateUrl) returns true.
            if (DownloadFile(updateUrl))
            {
                if (!Directory.Exists(outputPath))
                {
                    Directory.CreateDirectory(outputPath);
                }
                WebClient downloadClient;
                webClient = downloadClient = new WebClient();
                try
                {
                    // Handlers are attached before DownloadFileAsync so no completion or progress
                    // event is missed.
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnStartButton3DownloadCompleted);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnStartButton3DownloadProgress);
                    // Starts the stopwatch that the progress handler divides by to get the speed.
                    downloadStopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(updateUrl), Application.StartupPath + MyResources.Strings.ID_56 + updateFileName);
                }
                catch
                {
                    if (downloadClient != null)
                    {
                        downloadClient.Dispose();
                    }
                    throw;
                }
            }
            else if (isBusy)
            {
                startButton3.Enabled = true;
                logText = logText + MyResources.Strings.ID_62 + Environment.NewLine;
                startButton6.PerformClick();
            }
            else
            {
                // This overload passes MessageBoxOptions 0 and a help file path, which adds a Help
                // button to the dialog.
                MessageBox.Show(MyResources.Strings.ID_63 + Environment.NewLine + Environment.NewLine + MyResources.Strings.ID_64, MyResources.Strings.ID_65, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, MyResources.Strings.ID_66);
                startButton3.Enabled = true;
            }
        }
        catch (Exception ex)
        {
            // Any failure clears the client. Automatic mode logs it and moves on to startButton6,
            // and manual mode shows the message and re-enables the button.
            webClient = null;
            if (isBusy)
            {
                startButton3.Enabled = true;
                logText = logText + MyResources.Strings.ID_67 + Environment.NewLine;
                startButton6.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                startButton3.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Speed is bytes received divided by 1024 and by the elapsed seconds. For example, 2,097,152
    /// bytes after 4 s gives 2048 KB / 4 = "512.00 KB/s".
    /// </summary>
    private void OnStartButton3DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel.Text = string.Format("{0} KB/s", (e.BytesReceived / 1024.0 / this.downloadStopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + MyResources.Strings.ID_88;
        // Sizes are bytes divided by 1024 twice, so 5,242,880 bytes shows as 5.00. The resource
        // string is combined with "/{1} MB" to form the format.
        this.bytesLabel.Text = string.Format(MyResources.Strings.ID_16 + "/{1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
        // Saves the expected total size; OnStartButton10DownloadCompleted compares the file length
        // on disk against totalBytes.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
