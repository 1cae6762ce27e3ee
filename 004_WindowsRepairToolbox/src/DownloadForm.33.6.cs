using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

/// <summary>
/// Downloads a tool package, shows its progress and hands it over to the installer.
/// </summary>
public partial class DownloadForm : Form
{
    #region Private Methods

    /// <summary>
    /// Starts the download of the configured package, or reuses or launches a local copy when one already exists.
    /// </summary>
    /// <param name="sender">The object that triggered the event (e.g., a button click).</param>
    /// <param name="e">A class that contains the event data.</param>
    private void StartUpdate(object sender, EventArgs e)
    {
        DateTime start;
        TimeSpan elapsed;
        try
        {
            // Only one download may run at a time.
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bz<string>(3160012044u), Module.bx<string>(1268808952u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // Disable the main button to prevent the user from starting another download.
            SetControlEnabled(Button12, false);

            // Outside of batch mode, warn the user before continuing.
            if (!isBusy2 && AreEqual(GetControlText(Label17), Module.bw<string>(3494969294u)))
            {
                if (ShowMessageWithOptions(ConcatStrings(new string[] { Module.bz<string>(2046313740u), GetNewLine(), GetNewLine(), Module.bu<string>(377741854u), GetNewLine(), GetNewLine(), Module.bz<string>(3717352443u), GetNewLine(), GetNewLine(), Module.bw<string>(3134546161u) }), Module.bw<string>(3502064158u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
                {
                    SetControlEnabled(Button12, true);
                    return;
                }
            }

            LoadConfig(Module.bu<string>(2250046341u));

            if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(1393170244u))))
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(1393170244u)));

            // A local copy is already present.
            if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(1315651511u), targetFolder)))
            {
                if (!CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(3011401999u), targetFolder), sourceUrl2))
                {
                    if (!isBusy2)
                    {
                        // Run the local copy.
                        SetControlEnabled(Button12, true);
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(2592616833u)), targetFolder);
                        return;
                    }

                    // In batch mode, pause briefly and continue with the next item.
                    SetControlEnabled(Button12, true);
                    isBusy2 = false;
                    SetSelectedTab(mainTabs, TabPage3);
                    start = DateTime.Now;
                    elapsed = DateTime.Now.Subtract(start);
                    while (elapsed.Seconds < 1)
                    {
                        ProcessPendingEvents();
                        SleepThread(1);
                        elapsed = DateTime.Now.Subtract(start);
                    }
                    isBusy2 = true;
                    Button77.PerformClick();
                    return;
                }

                if (isBusy2)
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(1833741742u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3772757657u)));
                }
                else
                {
                    // Ask whether to download again, run the local copy or cancel.
                    DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bx<string>(2471496623u), GetNewLine(), GetNewLine(), Module.bz<string>(1928437540u)), Module.bw<string>(2190078663u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(Button12, true);
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(3880269990u)), targetFolder);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(Button12, true);
                        return;
                    }
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3880269990u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3772757657u)));
                }
            }

            // The server could not be reached.
            if (!TryFetchContent(sourceUrl2))
            {
                if (!isBusy2)
                {
                    MessageBox.Show(Module.bx<string>(1414956571u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(3869648546u), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bz<string>(956219505u));
                    Button12.Enabled = true;
                    return;
                }

                // In batch mode, log the failure and continue with the next item.
                Button12.Enabled = true;
                logText = logText + Module.bw<string>(2206403501u) + Environment.NewLine;
                isBusy2 = false;
                mainTabs.SelectedTab = TabPage3;
                start = DateTime.Now;
                elapsed = DateTime.Now.Subtract(start);
                while (elapsed.Seconds < 1)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                    elapsed = DateTime.Now.Subtract(start);
                }
                isBusy2 = true;
                Button77.PerformClick();
                return;
            }

            // Create a new web client to download the file.
            using (WebClient client = new WebClient())
            {
                webClient = client;
                // Event handler for when the download is complete.
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted43);
                // Event handler to update the progress bar.
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ReportProgress4);
                // Start a timer to calculate download speed.
                stopwatch.Start();
                webClient.DownloadFileAsync(new Uri(sourceUrl2), Application.StartupPath + Module.bu<string>(3011401999u) + targetFolder);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy2)
            {
                MessageBox.Show(ex.Message);
                Button12.Enabled = true;
            }
            else
            {
                Button12.Enabled = true;
                logText = logText + Module.bw<string>(2206403501u) + Environment.NewLine;
                isBusy2 = false;
                mainTabs.SelectedTab = TabPage3;
                start = DateTime.Now;
                elapsed = DateTime.Now.Subtract(start);
                while (elapsed.Seconds < 1)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                    elapsed = DateTime.Now.Subtract(start);
                }
                isBusy2 = true;
                Button77.PerformClick();
            }
        }
    }

    /// <summary>
    /// Event handler that updates the GUI's progress bar and speed labels as the file is downloaded.
    /// </summary>
    /// <param name="sender">The object that triggered the event.</param>
    /// <param name="e">A class that contains download progress data, including bytes received and total size.</param>
    private void ReportProgress4(object sender, DownloadProgressChangedEventArgs e)
    {
        // Calculate and update the download speed in KB/s.
        speedLabel.Text = string.Format(Module.bv<string>(791726323u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bx<string>(76570339u)));
        // Update the main progress bar with the current percentage.
        progressBar.Value = e.ProgressPercentage;
        // Update the label showing the overall progress percentage.
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bw<string>(2071517950u);
        // Update the label showing the bytes downloaded and the total file size.
        bytesLabel.Text = string.Format(Module.bz<string>(1994887336u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bz<string>(2016324614u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bw<string>(676462689u)));
        // Store the total file size for later use.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Event handler that runs after a file has finished downloading.
    /// </summary>
    /// <param name="sender">The object that triggered the event.</param>
    /// <param name="e">A class that contains information about the download completion.</param>
    private void OnDownloadCompleted43(object sender, AsyncCompletedEventArgs e)
    {
        DateTime start;
        TimeSpan elapsed;
        try
        {
            // Release the web client.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(Button12, true);

            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bw<string>(1682463347u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(1315651511u), targetFolder)))
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(776727506u), targetFolder));
                if (isBusy2)
                    ResetDisplay();
                return;
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bx<string>(335480823u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(2331838844u), targetFolder)))
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(1315651511u), targetFolder));
                if (isBusy2)
                    ResetDisplay();
                return;
            }
            if (e.Error != null)
                throw e.Error;

            // Set the final messages for the progress labels.
            SetControlText(bytesLabel, Module.bu<string>(2042685920u));
            SetControlText(speedLabel, Module.bv<string>(2976502188u));
            SetControlText(percentLabel, Module.bx<string>(4014005381u));
            speedLabel.Text = Module.bz<string>(977685612u);
            percentLabel.Text = Module.bu<string>(3292230584u);

            if (!isBusy2)
            {
                statusGroup.Text = Module.bx<string>(130086963u);
                Button12.Enabled = true;
                Button12.PerformClick();
                Button12.Enabled = false;
            }
            else
            {
                mainTabs.SelectedTab = TabPage3;
                start = DateTime.Now;
                do
                {
                    ProcessPendingEvents();
                    SleepThread(1);
                    elapsed = DateTime.Now.Subtract(start);
                }
                while (elapsed.Seconds < 1);
                isBusy2 = true;
                Button77.PerformClick();
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy2)
            {
                MessageBox.Show(ex.Message);
            }
            else
            {
                // In batch mode, log the failure and continue with the next item.
                Button12.Enabled = true;
                logText = logText + Module.bu<string>(4045924309u) + Environment.NewLine;
                isBusy2 = false;
                mainTabs.SelectedTab = TabPage3;
                start = DateTime.Now;
                do
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                    elapsed = DateTime.Now.Subtract(start);
                }
                while (elapsed.Seconds < 1);
                isBusy2 = true;
                Button77.PerformClick();
            }
            Button12.Enabled = true;
        }
    }

    #endregion Private Methods
}
