/*
 * Downloads download.exe into the application's startup folder, shows its progress, and then hands
 * off to the installer or to the next automatic step. OnStartClick9 checks that no download is
 * running and that the server is reachable, compares the remote version with any existing file,
 * and starts an asynchronous WebClient download. The progress handler updates the labels and
 * stores the expected size in totalBytes, and the completion handler later compares the file
 * length against it. When isBusy is set, the flow runs unattended: failures are appended to
 * logText rather than shown, and control passes on by calling PerformClick on startButton3 or
 * SearchButtonAcy.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;


public partial class DownloadForm : Form
{
	#region Event Methods
	/// <summary>
	/// Cleans up after each download and then picks one outcome: install or continue when the file
	/// is complete, retry when it is short, or give up and delete the partial file.
	/// </summary>
	private void OnDownloadCompleted49(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            stopwatch.Stop();
            progressBar.Value = 0;
            BrowseButtonAdx.Enabled = true;

            // Both cancellation branches delete the partial download.exe, and in automatic mode
            // they reset the state; only the message shown depends on whether the connection is
            // still up.
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show("The download was interrupted because the internet connection was lost.");
                if (File.Exists(Path.Combine(Application.StartupPath, @"download.exe")))
                {
                    File.Delete(Path.Combine(Application.StartupPath, @"download.exe"));
                }
                if (isBusy)
                {
                    ResetState();
                }
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                MessageBox.Show("The download was cancelled.");
                if (File.Exists(Path.Combine(Application.StartupPath, @"download.exe")))
                {
                    File.Delete(Path.Combine(Application.StartupPath, @"download.exe"));
                }
                if (isBusy)
                {
                    ResetState();
                }
            }

            sizeLabel.Text = @"0";
            speedLabel.Text = @"0" + @" kb/s";
            percentLabel.Text = @"0" + @"%";

            // The group title reflects the mode: the plain title for manual use, "Automatic
            // download" when isBusy is set.
            if (!isBusy)
            {
                statusGroup.Text = @"Download";
            }
            else
            {
                statusGroup.Text = @"Automatic download";
            }

            // A cancelled download stops here, so the size check below only ever runs for
            // downloads that were not cancelled.
            if (e.Cancelled)
            {
                return;
            }

            // A file is complete only if its length equals the last TotalBytesToReceive reported
            // by the progress handler. If the file is missing, FileInfo.Length throws and the
            // catch block handles it.
            if (new FileInfo(Path.Combine(Application.StartupPath, @"download.exe")).Length == totalBytes)
            {
                if (isBusy)
                {
                    startButton3.PerformClick();
                }
                else
                {
                    RunInstaller(Path.Combine(Application.StartupPath, @"setup.exe"), @"/install");
                }
            }
            else if (retryCount18 < 2)
            {
                retryCount18++;
                if (File.Exists(Path.Combine(Application.StartupPath, @"download.tmp")))
                {
                    File.Delete(Path.Combine(Application.StartupPath, @"download.tmp"));
                }
                statusGroup.Text = @"Retrying download...";
                // PerformClick has no effect on a disabled button, so BrowseButtonAdx is enabled
                // just long enough to trigger the retry and is then disabled again.
                BrowseButtonAdx.Enabled = true;
                BrowseButtonAdx.PerformClick();
                BrowseButtonAdx.Enabled = false;
            }
            else
            {
                if (File.Exists(Path.Combine(Application.StartupPath, @"download.exe")))
                {
                    File.Delete(Path.Combine(Application.StartupPath, @"download.exe"));
                }

                if (isBusy)
                {
                    BrowseButtonAdx.Enabled = true;
                    statusGroup.Text = @"Automatic download";
                    logText = logText + "[X] The download failed." + Environment.NewLine;
                    startButton3.PerformClick();
                }
                else
                {
                    MessageBox.Show("Sorry, the file could not be downloaded completely. Please try again later.", @"Error: ", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }

                retryCount18 = 0;
                progressBar.Value = 0;
                BrowseButtonAdx.Enabled = true;
                sizeLabel.Text = @"0";
                speedLabel.Text = @"0" + @" kb/s";
                percentLabel.Text = @"0" + @"%";

                if (isBusy)
                {
                    statusGroup.Text = @"Automatic download";
                }
                else
                {
                    statusGroup.Text = @"Download";
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            // In manual mode the error is shown and the UI is reset; in automatic mode the failure
            // is logged and the flow moves on through startButton3.
            if (!isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

                retryCount18 = 0;
                progressBar.Value = 0;
                BrowseButtonAdx.Enabled = true;
                sizeLabel.Text = @"0";
                speedLabel.Text = @"0" + @" kb/s";
                percentLabel.Text = @"0" + @"%";
                statusGroup.Text = @"Download";
            }
            else
            {
                BrowseButtonAdx.Enabled = true;
                logText = logText + "[X] The download failed." + Environment.NewLine;
                startButton3.PerformClick();
            }
        }
    }

    /// <summary>
    /// Speed is the average since the stopwatch started, not the current rate. For example,
    /// 2,097,152 bytes after 4 s gives 2048 / 4 = "512.00 kb/s", and 5,242,880 of 10,485,760 bytes
    /// shows as "5.00 MB / 10.00 MB".
    /// </summary>
    private void OnDownloadProgressChanged49(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(@"{0} kb/s", (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(@"0.00"));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + @"%";
        sizeLabel.Text = string.Format(@"{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString(@"0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString(@"0.00"));
		// The completion handler compares the finished file's length against this stored value.
		totalBytes = e.TotalBytesToReceive;
    }
	#endregion

	#region Button Events
    /// <summary>
    /// Decides whether a fresh download is needed, asking the user only in manual, non-paused mode,
    /// and otherwise goes straight to the installer or the next automatic step.
    /// </summary>
    private void OnStartClick9(object sender, EventArgs e)
    {
        bool downloadNeeded = false;
        DialogResult answer = DialogResult.None;
        try
        {
            if (IsDownloading())
            {
                MessageBox.Show("A download is already in progress.", @"Download", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            UpdateElapsedTimer();

			// In automatic mode a pending resume is used up here: the state is reset and the
			// method returns without downloading. If the reset throws, the error is shown and the
			// normal path continues.
			if (isBusy && resumePending)
			{
				try
				{
					ResetState();

					resumePending = false;
					return;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			}

            ReadVersionInfo(@"version.ini");

            // sourceUrl is checked right after version.ini is read; the value "skip" hands control
            // on to SearchButtonAcy.
            if (isBusy && string.Equals(sourceUrl, @"skip"))
            {
                SearchButtonAcy.PerformClick();
                return;
            }

            // Every early return below re-enables the button. It stays disabled only once the
            // asynchronous download has started.
            startButton3.Enabled = false;
            LoadConfig(@"config.ini");

            // With no local file, the server must be reachable first. If targetPath does not exist
            // yet, it is created and the installer runs without downloading.
            if (!File.Exists(Path.Combine(Application.StartupPath, @"download.exe")))
            {
                if (!TryDownloadData(downloadUrl2))
                {
                    if (!isBusy)
                    {
                        MessageBox.Show("Sorry, the download server could not be reached." + Environment.NewLine + Environment.NewLine + "Please check your internet connection and try again.", @"Error: ", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0, @"https://help.example/download");
                        startButton3.Enabled = true;
                    }
                    else
                    {
                        startButton3.Enabled = true;
                        logText = logText + "[X] The download server could not be reached." + Environment.NewLine;
                        SearchButtonAcy.PerformClick();
                    }
                    return;
                }

                if (!Directory.Exists(targetPath))
                {
                    Directory.CreateDirectory(targetPath);
                    RunInstaller(Path.Combine(Application.StartupPath, @"setup.exe"), @"/install");
                    startButton3.Enabled = true;
                    return;
                }
            }
            else
            {
                // With an existing file, the first dotted number in the remote text is the latest
                // version. For example, "Version 2.14.1" yields "2.14.1". A bare "7" does not
                // match the pattern, and being offline also leaves downloadNeeded false, so the
                // existing file is used.
                downloadNeeded = false;
                if (HasInternetConnection())
                {
                    using (webClient = new WebClient())
                    {
                        string page = string.Empty;
                        page = webClient.DownloadString(@"https://updates.example/version.txt");
                        Match match = new Regex(@"\d+(\.\d+)+").Match(page);
                        if (match.Success)
                        {
                            string version = match.Value;
                            downloadNeeded = IsDownloadNeeded(Path.Combine(Application.StartupPath, @"download.exe"), version);
                        }
                    }
                    webClient = null;
                }
                else
                {
                    downloadNeeded = false;
                }

                if (!downloadNeeded)
                {
                    startButton3.Enabled = true;
                    if (!isBusy)
                    {
                        RunInstaller(Path.Combine(Application.StartupPath, @"setup.exe"), @"/install");
                    }
                    else
                    {
                        SearchButtonAcy.PerformClick();
                    }
                    return;
                }

                // Automatic or paused mode replaces the old file without asking. Otherwise Yes
                // deletes it and downloads, No installs the existing file, and Cancel or closing
                // the dialog only re-enables the button.
                if (isBusy || isPaused)
                {
                    File.Delete(Path.Combine(Application.StartupPath, @"download.exe"));
                }
                else
                {
                    answer = MessageBox.Show("A newer version of this tool is available." + Environment.NewLine + Environment.NewLine + "Do you want to download it now?", @"Update", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        startButton3.Enabled = true;
                        RunInstaller(Path.Combine(Application.StartupPath, @"setup.exe"), @"/install");
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        startButton3.Enabled = true;
                        return;
                    }
                    File.Delete(Path.Combine(Application.StartupPath, @"download.exe"));
                }
            }

            // The handlers are attached and the stopwatch started before DownloadFileAsync, so the
            // speed calculation has elapsed time from the first progress event on. The call
            // returns at once, and the result arrives through the completion event.
            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted50);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged49);
                stopwatch.Start();
                webClient.DownloadFileAsync(new Uri(downloadUrl2), Path.Combine(Application.StartupPath, @"download.exe"));
            }
            return;
        }
        catch (Exception ex)
        {
            // A failure before the download starts is logged and passed on to SearchButtonAcy in
            // automatic mode, or shown in a dialog in manual mode; either way the start button is
            // enabled again.
            webClient = null;
            if (isBusy)
            {
                startButton3.Enabled = true;
                logText = logText + "[X] The download could not be started." + Environment.NewLine;
                SearchButtonAcy.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            startButton3.Enabled = true;
        }
    }
    #endregion
}
