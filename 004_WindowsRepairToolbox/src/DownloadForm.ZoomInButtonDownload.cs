/*
 * Downloads a file from downloadUrl2 into a folder under the application's startup path and then
 * hands it to LaunchInstaller. A click handler starts the transfer, and two WebClient event
 * handlers report its progress and finish it. Before downloading, the click handler decides
 * whether the local copy can be reused, should be replaced after asking the user, or must be
 * fetched. The progress handler records the expected size in totalBytes, and the completion
 * handler compares the saved file's length against it. When isBusy is set, failures are appended
 * to logText and control moves on through FindToolButton instead of showing dialogs.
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
    /// Entry point for the download. Every early return re-enables ZoomInButton, and the catch
    /// block restores its text and enabled state after any failure.
    /// </summary>
    private void OnZoomInButtonClick(object sender, EventArgs e)
    {
        try
        {
            // Only one transfer may run at a time, because webClient, downloadTimer and the
            // progress controls are shared by all handlers in this class.
            if (IsDownloading())
            {
                ShowMessageBox(Module.bp<string>(1930338417u), Module.bq<string>(3859934073u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // In isBusy mode, a matching global setting skips this step entirely and passes
            // straight on to the next one.
            LoadGlobalSetting(Module.bo<string>(2565730758u));
            if (isBusy && StringEquals(settingValue, Module.bq<string>(2301097349u)))
            {
                isBusy = false;
                SetSelectedTab(mainTabs, HelpTabPage);
                DateTime skipStart = DateTime.Now;
                // Pumps the message loop for about one second so the tab switch is shown before
                // FindToolButton is clicked. isBusy is cleared during the wait and set again
                // before the click.
                while (DateTime.Now.Subtract(skipStart).Seconds < 1)
                {
                    ProcessEvents();
                    SleepThread(1);
                }
                isBusy = true;
                FindToolButton.PerformClick();
                return;
            }

            // Disabled while the handler decides what to do, so that repeated clicks cannot start
            // a second download.
            ZoomInButton.Enabled = false;
            LoadConfig(Module.bo<string>(2565730758u));
            if (!Directory.Exists(Application.StartupPath + Module.bp<string>(738077389u)))
            {
                Directory.CreateDirectory(Application.StartupPath + Module.br<string>(1961598892u));
            }

            // With no local copy, the download folder is deleted recursively and recreated, and
            // execution falls through to a fresh download.
            if (!File.Exists(Application.StartupPath + Module.bq<string>(3945129290u) + fileName2))
            {
                Directory.Delete(Application.StartupPath + Module.bo<string>(2653076133u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(2653076133u));
            }
            else if (IsDownloadNeeded(Application.StartupPath + Module.bn<string>(493735339u) + fileName2, downloadUrl2))
            {
                // In isBusy or isPaused mode an outdated copy is replaced without asking.
                // Otherwise Yes downloads again, No runs the existing copy, and Cancel or closing
                // the dialog leaves everything as it was.
                if (!isBusy && !isPaused)
                {
                    DialogResult answer = MessageBox.Show(Module.bo<string>(1492723116u) + Environment.NewLine + Environment.NewLine + Module.bo<string>(2175379095u), Module.bq<string>(1551306061u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        ZoomInButton.Enabled = true;
                        LaunchInstaller(Application.StartupPath + Module.bq<string>(3273022175u), fileName2);
                        ShowProcessCheckBox.Checked = true;
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        ZoomInButton.Enabled = true;
                        return;
                    }
                }
                // Removes the whole folder, including any other files in it, before the new
                // download is written there.
                Directory.Delete(Application.StartupPath + Module.bn<string>(2646961242u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(2653076133u));
            }
            else if (!isBusy)
            {
                // The local copy is current and no automated run is active, so it is launched
                // directly and no download happens.
                ZoomInButton.Enabled = true;
                LaunchInstaller(Application.StartupPath + Module.bn<string>(2646961242u), fileName2);
                ShowProcessCheckBox.Checked = true;
                return;
            }
            else
            {
                // The local copy is current during an automated run, so this step is skipped and
                // the run moves on to the next tool.
                ZoomInButton.Enabled = true;
                isBusy = false;
                mainTabs.SelectedTab = HelpTabPage;
                DateTime waitStart = DateTime.Now;
                while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                isBusy = true;
                FindToolButton.PerformClick();
                return;
            }

            // The URL is checked with TryFetchContent before the transfer starts. On failure, an
            // automated run logs the problem and continues, while an interactive run shows an
            // error dialog.
            if (!TryFetchContent(downloadUrl2))
            {
                if (isBusy)
                {
                    ZoomInButton.Enabled = true;
                    logText = logText + Module.bp<string>(3127622405u) + Environment.NewLine;
                    isBusy = false;
                    mainTabs.SelectedTab = HelpTabPage;
                    DateTime failStart = DateTime.Now;
                    while (DateTime.Now.Subtract(failStart).Seconds < 1)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                    }
                    isBusy = true;
                    FindToolButton.PerformClick();
                    return;
                }
                MessageBox.Show(Module.bq<string>(2878832694u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(852853626u), Module.bq<string>(2494976450u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bn<string>(2409153990u));
                ZoomInButton.Enabled = true;
                return;
            }

            ZoomInButton.Text = Module.bq<string>(238230576u);
            // A new client is created for each download. Both handlers are attached and
            // downloadTimer is started before DownloadFileAsync, so the first progress event
            // already has an elapsed time to divide by.
            webClient = new WebClient();
            {
                webClient.DownloadFileCompleted += OnZoomInButtonDownloadCompleted;
                webClient.DownloadProgressChanged += OnZoomInButtonDownloadProgress;
                downloadTimer.Start();
                webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.br<string>(2370393217u) + fileName2);
            }
        }
        catch (Exception exception)
        {
            // Clears webClient so no stale client remains. During an automated run the error is
            // logged and the run continues; otherwise the exception message is shown to the user.
            webClient = null;
            if (isBusy)
            {
                ZoomInButton.Enabled = true;
                logText = logText + Module.bq<string>(2030690759u) + Environment.NewLine;
                isBusy = false;
                mainTabs.SelectedTab = HelpTabPage;
                DateTime errorStart = DateTime.Now;
                while (DateTime.Now.Subtract(errorStart).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                isBusy = true;
                FindToolButton.PerformClick();
            }
            else
            {
                MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            ZoomInButton.Enabled = true;
            ZoomInButton.Text = Module.bp<string>(425971168u);
        }
    }

    private void OnZoomInButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is kilobytes received divided by elapsed seconds. For example, 2,048,000 bytes
        // after 4 seconds gives 2,048,000 / 1024 / 4 = 500.
        speedLabel2.Text = string.Format(Module.bn<string>(1697462786u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2701163688u);
        // Received and total sizes are shown in megabytes. For example, 5,242,880 bytes becomes
        // 5,242,880 / 1024 / 1024 = 5.
        statusLabel.Text = string.Format(Module.br<string>(27157939u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(2427289781u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(640948751u)));
        // Kept so the completion handler can tell whether the file on disk reached the size the
        // server reported.
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnZoomInButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Resets the timer so the speed shown for the next download does not include time from
            // this one.
            ResetStopwatch(downloadTimer);
            webClient = null;
            // The connection check separates a cancellation caused by losing the network from a
            // user cancel. Both delete the partial file and reset the progress controls.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bq<string>(1107038985u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4158378290u), fileName2)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(493735339u), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bn<string>(2653990523u));
                SetControlText(speedLabel2, Module.bp<string>(3118066190u));
                SetControlText(percentLabel2, Module.bo<string>(4093824365u));
                if (isBusy)
                {
                    ShowIdleState();
                }
                SetControlEnabled(ZoomInButton, true);
                SetControlText(ZoomInButton, Module.bn<string>(1007341425u));
            }
            else if (IsCancelled(e))
            {
                // A plain cancellation: the partial file is removed and the controls are reset,
                // but an informational icon is used instead of an error icon.
                ShowMessageBox(Module.bn<string>(3275971376u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1537945262u), fileName2)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4158378290u), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, Module.bp<string>(2680720866u));
                SetControlText(speedLabel2, Module.bn<string>(67114927u));
                SetControlText(percentLabel2, Module.bn<string>(2861317474u));
                if (isBusy)
                {
                    ShowIdleState();
                }
                SetControlEnabled(ZoomInButton, true);
                SetControlText(ZoomInButton, Module.bo<string>(2244365380u));
            }

            // This runs for every outcome, including after the cancelled branches above. Those
            // cases then skip the checks below, because each check tests IsCancelled.
            SetControlText(statusLabel, Module.bp<string>(2680720866u));
            SetControlText(speedLabel2, Module.bq<string>(1867163510u));
            SetControlText(percentLabel2, Module.bo<string>(4093824365u));
            // A reported error or a size mismatch both count as failure. For example, if
            // totalBytes is 10,485,760 but the file holds 8,000,000 bytes, the file is deleted and
            // an exception goes to the outer catch.
            if (!IsCancelled(e) && (e.Error != null || GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4158378290u), fileName2))) != totalBytes))
            {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4158378290u), fileName2)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4158378290u), fileName2));
                }
                // The original transfer error is rethrown when there is one; a size mismatch alone
                // produces a new WebException instead.
                throw e.Error ?? new WebException(Module.bq<string>(2878832694u));
            }
            if (!IsCancelled(e))
            {
                try
                {
                    SetControlText(ZoomInButton, Module.bo<string>(2244365380u));
                    SetControlEnabled(ZoomInButton, true);
                    TouchFiles(ConcatStrings(GetStartupPath(), Module.bq<string>(3273022175u)));
                    if (!isBusy)
                    {
                        // Outside an automated run the downloaded file is launched at once; during
                        // a run, control instead moves on to FindToolButton.
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(2646961242u)), fileName2);
                    }
                    else
                    {
                        isBusy = false;
                        SetSelectedTab(mainTabs, HelpTabPage);
                        DateTime doneStart = DateTime.Now;
                        while (DateTime.Now.Subtract(doneStart).Seconds < 1)
                        {
                            ProcessEvents();
                            SleepThread(1);
                        }
                        isBusy = true;
                        FindToolButton.PerformClick();
                    }
                    // isBusy is checked again because the branch above sets it back to true. So
                    // the checkbox is ticked only when the installer was launched here.
                    if (!isBusy)
                    {
                        ShowProcessCheckBox.Checked = true;
                    }
                    progressBar2.Value = 0;
                    statusLabel.Text = Module.bq<string>(124780922u);
                    speedLabel2.Text = Module.br<string>(2350961781u);
                    percentLabel2.Text = Module.bq<string>(2505309687u);
                }
                catch (Exception exception)
                {
                    // Handles failures that happen after a successful transfer, such as launching
                    // the installer. The controls are reset the same way as after a failed
                    // download.
                    if (!isBusy)
                    {
                        MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        ZoomInButton.Enabled = true;
                        logText = logText + Module.bq<string>(2030690759u) + Environment.NewLine;
                        isBusy = false;
                        mainTabs.SelectedTab = HelpTabPage;
                        DateTime failStart = DateTime.Now;
                        while (DateTime.Now.Subtract(failStart).Seconds < 1)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                        isBusy = true;
                        FindToolButton.PerformClick();
                    }
                    progressBar2.Value = 0;
                    statusLabel.Text = Module.bn<string>(2653990523u);
                    speedLabel2.Text = Module.bq<string>(1867163510u);
                    percentLabel2.Text = Module.bn<string>(2861317474u);
                    ZoomInButton.Text = Module.bn<string>(1007341425u);
                    ZoomInButton.Enabled = true;
                }
            }
        }
        catch (Exception exception)
        {
            // Receives the exception thrown for a failed or short download, as well as any other
            // error in this handler. The client is dropped, and the controls and button are
            // returned to their idle state.
            webClient = null;
            if (!isBusy)
            {
                MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                ZoomInButton.Enabled = true;
                logText = logText + Module.bp<string>(3127622405u) + Environment.NewLine;
                isBusy = false;
                mainTabs.SelectedTab = HelpTabPage;
                DateTime errorStart = DateTime.Now;
                while (DateTime.Now.Subtract(errorStart).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                isBusy = true;
                FindToolButton.PerformClick();
            }
            progressBar2.Value = 0;
            statusLabel.Text = Module.bn<string>(2653990523u);
            speedLabel2.Text = Module.bo<string>(2502149522u);
            percentLabel2.Text = Module.bo<string>(4093824365u);
            ZoomInButton.Text = Module.bn<string>(1007341425u);
            ZoomInButton.Enabled = true;
        }
    }
}
