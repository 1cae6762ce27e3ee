/*
 * Downloads an update file into a tmp folder under the application's startup path and shows its
 * progress and outcome on the form. RunUpdate either reuses a cached copy, asks the user, or
 * starts an asynchronous WebClient download wired to OnDownloadCompleted48 and
 * OnDownloadProgress9. OnDownloadProgress9 updates the speed, percent and size labels and stores
 * the expected size in totalBytes. OnDownloadCompleted47 compares that size with the saved file's
 * length to decide between launching, retrying and reporting failure. The shared isBusy flag
 * selects a mode that mostly logs to logText and advances by clicking buttons rather than showing
 * message boxes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Settles one finished or cancelled download: cancellation is handled by message and label
    /// updates, and a non-cancelled result is judged by comparing the saved file's length with
    /// totalBytes.
    /// </summary>
    private void OnDownloadCompleted47(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            // Cleared before any step that could throw, and the catch block clears it too, so the
            // field is null on every exit from this handler.
            webClient = null;

            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(closeButton3, true);

            // The two cancelled branches differ by IsInternetAvailable. This first one has no
            // return, so after it runs, the label block under the third check below also runs.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox("The SHA512 hash of the downloaded update file did not match the expected value of the update.  Please try again later.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                // Looks for, and deletes, files under the startup path whose names are built from
                // a literal and fileName.
                if (FileExists(ConcatThreeStrings(GetStartupPath(), "xHG9uLAnpABeclLObqALXnEZjL1CeeYAAA", fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), "EDWDNWFhP2l7w0nssTXWLqFMA]", fileName));
                }
                if (isBusy)
                {
                    ResetUi();
                }
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox("Update Failed!", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), "NBLOX4Im3IA09uMGX0NMXLQfCXGFh5TXpFqBHXTqcLNH4", fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), "xHG9uLAnpABeclLObqALXnEZjL1CeeYAAA", fileName));
                }
                if (isBusy)
                {
                    ResetUi();
                }
                return;
            }

            // Only reached on cancellation by the no-internet branch above. The status group text
            // depends on isBusy.
            if (IsDownloadCancelled(e))
            {
                SetControlText(bytesLabel, "Update Failed!");
                SetControlText(speedLabel, "Error:  SHA512 hash mismatch.");
                SetControlText(percentLabel, "Error");
                if (!isBusy)
                {
                    SetControlText(statusGroup, "Error");
                }
                else
                {
                    SetControlText(statusGroup, "Update Failed!");
                }
            }

            // A size match counts as complete. totalBytes holds the last TotalBytesToReceive from
            // OnDownloadProgress9, so a server that reports no length (-1) never matches.
            if (!IsDownloadCancelled(e))
            {
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "NBLOX4Im3IA09uMGX0NMXLQfCXGFh5TXpFqBHXTqcLNH4", fileName))) == totalBytes)
                {
                    // download is complete
                    SetControlEnabled(closeButton3, true);
                    // Interactively the downloaded file is launched. In busy mode control passes
                    // on through ActionButton46 instead.
                    if (!isBusy)
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), "Ri6DjfAnqbFIhm1uQj"), fileName);
                    }
                    else
                    {
                        ClickButton(ActionButton46);
                    }
                }
                else if (retryCount57 < 2)
                {
                    retryCount57 = retryCount57 + 1;

                    if (DirectoryExists(ConcatStrings(GetStartupPath(), "XD9udqmp6pkeTFAAAA")))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), "XD9udqmp6pkeTFAAAA"), true);
                    }
                    SetControlText(statusGroup, "Retrying");
                    SetControlEnabled(closeButton3, true);
                    // closeButton3 is enabled just around the click and disabled again afterwards,
                    // so the user cannot press it while the retry runs.
                    ClickButton(closeButton3);
                    SetControlEnabled(closeButton3, false);
                }
                else
                {
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), "ta12VKdAA")))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), "ta12VKdAA"), true);
                    }

                    if (isBusy)
                    {
                        SetControlEnabled(closeButton3, true);
                        SetControlText(statusGroup, "Update Failed!");
                        logText = ConcatThreeStrings(logText, "Failed", GetNewLine());
                        ClickButton(ActionButton46);
                    }
                    else
                    {
                        ShowMessageBox("An error occurred while downloading the update file.  The remote server may be offline or unavailable.  Please try again later.", "Update Failed!", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    // The counter is reset so the next update attempt starts with a fresh
                    // allowance of two retries.
                    retryCount57 = 0;
                    SetProgressValue(progressBar, 0);
                    SetControlEnabled(closeButton3, true);
                    SetControlText(bytesLabel, "Update Failed!");
                    SetControlText(speedLabel, "Error:  Downloading update file failed.");
                    SetControlText(percentLabel, "Error");
                    if (isBusy)
                    {
                        SetControlText(statusGroup, "Update Failed!");
                    }
                    else
                    {
                        SetControlText(statusGroup, "Error");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            // Any exception in the handler is reported the same way as a final failure: logged and
            // passed on in busy mode, shown in a message box with the labels reset otherwise.
            if (isBusy)
            {
                SetControlEnabled(closeButton3, true);
                logText = ConcatThreeStrings(logText, "Failed", GetNewLine());
                ClickButton(ActionButton46);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount57 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(closeButton3, true);
                SetControlText(bytesLabel, "Update Failed!");
                SetControlText(speedLabel, "Error:  Download Failed");
                SetControlText(percentLabel, "Error");
                SetControlText(statusGroup, "Error");
            }
        }
    }

    /// <summary>
    /// Runs one update attempt. It is guarded by HasWebClient, an optional cleanup step and a
    /// portable-install shortcut, then reuses or replaces a cached file in tmp, and finally starts
    /// the download or reports failure.
    /// </summary>
    private void RunUpdate(object sender, System.EventArgs e)
    {
        DateTime waitStart;
        DateTime now;
        TimeSpan elapsed;
        DialogResult answer;
        try
        {
            if (HasWebClient())
            {
                ShowMessageBox("A new update is not available.  Please try again later.", "No Update Available", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            afb();
            // When ResetUi throws, the message is shown and needsCleanup stays true. Execution
            // then falls through to the rest of the update instead of returning.
            if (isBusy && needsCleanup == true)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            // Runs before downloadUrl and fileName are read below.
            LoadServerSetting("UpdateServer");

            // Portable installs in busy mode skip downloading entirely and move straight on to the
            // next step.
            if (isBusy && StringEquals(installDirectory2, "Portable"))
            {
                // isBusy is false only while events are pumped, so any handler that runs during
                // this pause sees the non-busy state. It is restored before startButton10 is
                // clicked.
                isBusy = false;
                SetSelectedTab(mainTabs, resultTab);
                waitStart = DateTime.Now;
                // Waits until the Seconds component of the elapsed time reaches 1, roughly one
                // second. Each pass handles pending window messages and sleeps 1 ms so the result
                // tab can be shown.
                while (true)
                {
                    now = DateTime.Now;
                    elapsed = now.Subtract(waitStart);
                    if (elapsed.Seconds >= 1)
                    {
                        break;
                    }
                    ProcessPendingEvents();
                    PauseThread(1);
                }
                isBusy = true;
                startButton10.PerformClick();
                return;
            }

            ActionButton46.Enabled = false;
            LoadConfigFields("Download");

            // A missing tmp folder is simply created. Only an existing folder can hold a cached
            // copy worth checking.
            if (!Directory.Exists(Application.StartupPath + @"\tmp"))
            {
                Directory.CreateDirectory(Application.StartupPath + @"\tmp");
            }
            else if (File.Exists(Application.StartupPath + @"\tmp\" + fileName))
            {
                // When IsRemoteFileNewer returns false, the cached file is reused: launched
                // interactively, or skipped past in busy mode.
                if (!IsRemoteFileNewer(Application.StartupPath + @"\tmp\" + fileName, downloadUrl))
                {
                    if (isBusy)
                    {
                        ActionButton46.Enabled = true;
                        isBusy = false;
                        mainTabs.SelectedTab = resultTab;
                        waitStart = DateTime.Now;
                        while (true)
                        {
                            now = DateTime.Now;
                            elapsed = now.Subtract(waitStart);
                            if (elapsed.Seconds >= 1)
                            {
                                break;
                            }
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                        isBusy = true;
                        startButton10.PerformClick();
                        return;
                    }

                    ActionButton46.Enabled = true;
                    LaunchFile(Application.StartupPath + @"\tmp\", fileName);
                    return;
                }

                // Only the interactive, non-paused case asks. No launches the cached file, Cancel
                // or closing the dialog stops, and Yes falls through to wipe tmp.
                if (!isBusy && !isPaused)
                {
                    answer = MessageBox.Show("A newer version of this file is available." + Environment.NewLine + Environment.NewLine + "Do you want to download it now?", "Update Available", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        ActionButton46.Enabled = true;
                        LaunchFile(Application.StartupPath + @"\tmp\", fileName);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        ActionButton46.Enabled = true;
                        return;
                    }
                    Directory.Delete(Application.StartupPath + @"\tmp\", true);
                    Directory.CreateDirectory(Application.StartupPath + @"\tmp");
                }
                else
                {
                    // In busy or paused mode a newer remote file replaces the cache without
                    // prompting.
                    Directory.Delete(Application.StartupPath + @"\tmp\", true);
                    Directory.CreateDirectory(Application.StartupPath + @"\tmp");
                }
            }

            // The asynchronous download starts only when DownloadFile returns true. Otherwise the
            // failure handling below runs.
            if (DownloadFile(downloadUrl))
            {
                using (WebClient client = new WebClient())
                {
                    webClient = client;
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted48);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgress9);
                    stopwatch.Start();
                    // Returns at once. Results arrive through the two handlers attached above.
                    webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + @"\tmp\" + fileName);
                }
                return;
            }

            // Interactive failure shows a message and re-enables ActionButton46. Busy-mode failure
            // logs "Failed" and moves to the next step after the one-second pause.
            if (!isBusy)
            {
                MessageBox.Show("An error occurred while downloading the update file." + Environment.NewLine + Environment.NewLine + "The remote server may be offline or unavailable.  Please try again later.", "Update Failed!", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "");
                ActionButton46.Enabled = true;
                return;
            }

            ActionButton46.Enabled = true;
            logText = logText + "Failed" + Environment.NewLine;
            isBusy = false;
            mainTabs.SelectedTab = resultTab;
            waitStart = DateTime.Now;
            while (true)
            {
                now = DateTime.Now;
                elapsed = now.Subtract(waitStart);
                if (elapsed.Seconds >= 1)
                {
                    break;
                }
                Application.DoEvents();
                Thread.Sleep(1);
            }
            isBusy = true;
            startButton10.PerformClick();
        }
        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ActionButton46.Enabled = true;
            }
            else
            {
                ActionButton46.Enabled = true;
                logText = logText + "Failed" + Environment.NewLine;
                isBusy = false;
                mainTabs.SelectedTab = resultTab;
                waitStart = DateTime.Now;
                while (true)
                {
                    now = DateTime.Now;
                    elapsed = now.Subtract(waitStart);
                    if (elapsed.Seconds >= 1)
                    {
                        break;
                    }
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                isBusy = true;
                startButton10.PerformClick();
            }
        }
    }

    /// <summary>
    /// Refreshes the download labels on each progress event and records the expected total size for
    /// the completion check.
    /// </summary>
    private void OnDownloadProgress9(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by the stopwatch's elapsed seconds. Example:
        // 2,097,152 bytes after 4 s gives 2048 / 4 = "512.00". At zero elapsed seconds the double
        // division yields Infinity or NaN rather than throwing.
        speedLabel.Text = string.Format("Download speed: {0} KB / sec", (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString("0.00"));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + "%";
        // Sizes are bytes divided by 1024 twice, so 5,242,880 bytes shows as "5.00".
        bytesLabel.Text = string.Format("Downloading file ({0} MB / {1} MB)", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        this.totalBytes = e.TotalBytesToReceive;
    }
}
