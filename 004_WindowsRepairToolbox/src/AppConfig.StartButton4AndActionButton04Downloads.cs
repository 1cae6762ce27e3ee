/*
 * Runs a file download and its follow-up for the form. OnDownloadRequested checks the target
 * folder and any existing copy of downloadFileName, then either launches that copy or starts an
 * asynchronous WebClient download. It stores the client in webClient and starts downloadWatch. The
 * progress handler updates the labels and records totalBytes on each event. The completion handler
 * resets the interface and clears webClient. It deletes the partial file on cancellation and
 * compares the saved file's length with totalBytes. It then launches the file, retries through
 * startButton4, or, when isBusy is set, logs the failure and continues via runButton.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using Ionic.Zip;
using System.Threading;
using Microsoft.Win32;

public partial class AppConfig : Form
{
    /// <summary>
    /// Handles completion of a startButton4 download. It always clears webClient, the stopwatch,
    /// the progress bar and the labels first. Cancellation ends after that cleanup. Otherwise the
    /// file length decides between a retry, giving up and launching.
    /// </summary>
    private void OnStartButton4DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(downloadWatch);
            SetProgressValue(progressBar, 0);
            SetEnabled(startButton4, true);

            // On cancellation the message and icon depend on connectivity, but both branches
            // remove the partly written file if it exists.
            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessageBoxWithDefault(Module.bp<string>(1449971122u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bq<string>(1912676474u), downloadFileName)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bo<string>(1967879082u), downloadFileName));
                    }
                }
                else
                {
                    ShowMessageBoxWithDefault(Module.bp<string>(1761654234u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bp<string>(3080470105u), downloadFileName)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(4157267247u), downloadFileName));
                    }
                }
                // The interface reset is only needed when isBusy is set.
                if (isBusy)
                {
                    ResetInterface();
                }
            }

            SetControlText(bytesLabel, Module.bo<string>(1242992748u));
            SetControlText(speedLabel, Module.bo<string>(1745737952u));
            SetControlText(percentLabel, Module.bo<string>(2442420873u));
            if (!isBusy)
            {
                SetControlText(statusGroup, Module.bo<string>(1483101844u));
            }
            else
            {
                SetControlText(statusGroup, Module.bo<string>(1620230408u));
            }

            // A cancelled download stops here after the labels are reset, so no length check,
            // retry or launch happens.
            if (IsCancelled(e))
            {
                return;
            }

            // totalBytes is the last TotalBytesToReceive recorded by
            // OnActionButton04DownloadProgress, so a saved file whose size differs from it counts
            // as a failed download.
            if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bm<string>(2063119978u), downloadFileName))) != totalBytes)
            {
                // The counter allows two retries. At 0 and at 1 it increments and retries, and at
                // 2 the attempt gives up, so there are at most three attempts in total.
                if (startButton4Retries < 2)
                {
                    startButton4Retries++;
                    // The download folder is deleted so that the retried click starts from an
                    // empty folder.
                    if (Directory.Exists(Application.StartupPath + Module.bq<string>(977198072u)))
                    {
                        Directory.Delete(Application.StartupPath + Module.bn<string>(2848849009u), true);
                    }
                    statusGroup.Text = Module.bp<string>(276376200u);
                    // The button is enabled first because PerformClick raises no Click on a
                    // disabled button. It is disabled again only if the click actually started a
                    // new client.
                    startButton4.Enabled = true;
                    startButton4.PerformClick();
                    if (HasWebClient())
                    {
                        startButton4.Enabled = false;
                    }
                    // Returning here skips the give-up path. The retried download's own completion
                    // runs this handler again.
                    return;
                }

                if (Directory.Exists(Application.StartupPath + Module.bm<string>(328690976u)))
                {
                    Directory.Delete(Application.StartupPath + Module.bq<string>(977198072u), true);
                }

                // Without isBusy the user just gets an error box. With isBusy the failure is
                // appended to logText and the run moves on through runButton.
                if (!isBusy)
                {
                    MessageBox.Show(Module.bm<string>(2750061764u), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    startButton4.Enabled = true;
                    statusGroup.Text = Module.bp<string>(1850278463u);
                    logText = logText + Module.bo<string>(1077258444u) + Environment.NewLine;
                    isBusy = false;
                    mainTabs.SelectedTab = downloadTab;
                    // Pumps messages for about a second, so the switch to downloadTab is processed
                    // before runButton is clicked. isBusy stays false during the wait and is
                    // restored just before the click.
                    DateTime started = DateTime.Now;
                    DateTime now = DateTime.Now;
                    while (now.Subtract(started).Seconds < 1)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                        now = DateTime.Now;
                    }
                    isBusy = true;
                    runButton.PerformClick();
                }

                // The retry counter and the controls are reset, so the next manual attempt again
                // gets two retries.
                startButton4Retries = 0;
                progressBar.Value = 0;
                startButton4.Enabled = true;
                bytesLabel.Text = Module.bn<string>(3163523109u);
                speedLabel.Text = Module.bp<string>(2562673335u);
                percentLabel.Text = Module.bp<string>(3675375548u);
                if (!isBusy)
                {
                    statusGroup.Text = Module.bo<string>(1483101844u);
                }
                else
                {
                    statusGroup.Text = Module.bp<string>(1850278463u);
                }
                return;
            }

            // A matching length counts as success. The retry counter is cleared and, when isBusy
            // is set, the same one-second pause on downloadTab runs before the file is launched.
            startButton4Retries = 0;
            SetEnabled(startButton4, true);
            if (isBusy)
            {
                isBusy = false;
                SetSelectedTab(mainTabs, downloadTab);
                DateTime switchedAt = DateTime.Now;
                DateTime checkedAt = DateTime.Now;
                while (checkedAt.Subtract(switchedAt).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                    checkedAt = DateTime.Now;
                }
                isBusy = true;
            }
            // Starts downloadFileName from the download folder under the startup path.
            LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(328690976u)), downloadFileName);
        }
        catch (Exception ex)
        {
            // Any exception also clears webClient, so HasWebClient no longer reports a download in
            // progress. The UI then follows the same isBusy split as a final length failure.
            webClient = null;
            if (!isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                startButton4Retries = 0;
                progressBar.Value = 0;
                startButton4.Enabled = true;
                bytesLabel.Text = Module.bo<string>(1242992748u);
                speedLabel.Text = Module.bn<string>(3275398497u);
                percentLabel.Text = Module.bm<string>(521238993u);
                statusGroup.Text = Module.bq<string>(981822620u);
            }
            else
            {
                startButton4.Enabled = true;
                logText = logText + Module.bo<string>(1077258444u) + Environment.NewLine;
                isBusy = false;
                mainTabs.SelectedTab = downloadTab;
                DateTime failedAt = DateTime.Now;
                DateTime now = DateTime.Now;
                while (now.Subtract(failedAt).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                    now = DateTime.Now;
                }
                isBusy = true;
                runButton.PerformClick();
            }
        }
    }

    /// <summary>
    /// Starts the download for ActionButton04 unless one is already running. The button is disabled
    /// while this runs, and every path that ends without starting a download enables it again.
    /// </summary>
    private void OnDownloadRequested(object sender, EventArgs e)
    {
        try
        {
            // Only one download at a time is allowed. A stored client means another download is
            // still active.
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault(Module.bp<string>(3118497390u), Module.bp<string>(737251408u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetEnabled(ActionButton04, false);

            // The OS bitness chooses the argument passed to ReadConfig. The folder and file checks
            // that follow have the same structure in both branches.
            if (Is64BitOperatingSystem())
            {
                ReadConfig(Module.bp<string>(2804301653u));
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bq<string>(2139479066u))))
                {
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bo<string>(3787827436u), downloadFileName)))
                    {
                        // If the existing copy is not outdated against downloadUrl, it is launched
                        // directly and nothing is downloaded.
                        if (!IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bo<string>(3787827436u), downloadFileName), downloadUrl))
                        {
                            SetEnabled(ActionButton04, true);
                            LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(2139479066u)), downloadFileName);
                            return;
                        }

                        DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bm<string>(2247046442u), GetNewLine(), GetNewLine(), Module.bm<string>(3070281883u)), Module.bq<string>(3315610775u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        // For an outdated copy, No launches the old copy and Cancel or closing the
                        // box aborts. Only Yes falls through to recreate the folder and download.
                        if (answer == DialogResult.No)
                        {
                            SetEnabled(ActionButton04, true);
                            LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(2139479066u)), downloadFileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetEnabled(ActionButton04, true);
                            return;
                        }
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(52824207u)), true);
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(383480778u)));
                    }
                    else
                    {
                        // The folder exists but the file does not, so the folder is recreated
                        // empty before downloading.
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(383480778u)), true);
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(4228106698u)));
                    }
                }
                else
                {
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(383480778u)));
                }
            }
            else
            {
                ReadConfig(Module.bp<string>(4028168677u));
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(383480778u))))
                {
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bo<string>(3787827436u), downloadFileName)))
                    {
                        if (!IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bq<string>(1313264868u), downloadFileName), downloadUrl))
                        {
                            SetEnabled(ActionButton04, true);
                            LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(383480778u)), downloadFileName);
                            return;
                        }

                        DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bn<string>(916399215u), GetNewLine(), GetNewLine(), Module.bm<string>(3070281883u)), Module.bo<string>(2370817227u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetEnabled(ActionButton04, true);
                            LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(383480778u)), downloadFileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetEnabled(ActionButton04, true);
                            return;
                        }
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(383480778u)), true);
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(4184010233u)));
                    }
                    else
                    {
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(4184010233u)), true);
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(383480778u)));
                    }
                }
                else
                {
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(383480778u)));
                }
            }

            // DownloadFile(downloadUrl) returning false stops the request with an error box before
            // any client is created.
            if (!DownloadFile(downloadUrl))
            {
                ShowMessageBoxExtended(JoinFourStrings(Module.bm<string>(3954999456u), GetNewLine(), GetNewLine(), Module.bo<string>(783513668u)), Module.bp<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(3573379054u));
                SetEnabled(ActionButton04, true);
                return;
            }

            WebClient client = CreateWebClient();
            // Storing the client in webClient makes later requests hit the already-running guard
            // above until a completion or error handler clears it.
            webClient = client;
            try
            {
                // The handlers are attached and the stopwatch started before the download begins.
                // The progress speed is measured from this point.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnActionButton04DownloadCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnActionButton04DownloadProgress));
                StartStopwatch(downloadWatch);
                StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.bp<string>(1224074772u)));
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception ex)
        {
            // Clearing webClient on failure stops the guard from blocking the next request.
            webClient = null;
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetEnabled(ActionButton04, true);
        }
    }

    /// <summary>
    /// Updates the progress display for an ActionButton04 download and records the expected size
    /// for the completion length check.
    /// </summary>
    private void OnActionButton04DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by the elapsed seconds. For example,
        // 2,097,152 bytes after 4 seconds gives 512.
        speedLabel.Text = string.Format(Module.bo<string>(2715426537u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadWatch).TotalSeconds).ToString(Module.bo<string>(3006266058u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bn<string>(859132360u);
        // Both sizes are converted from bytes by dividing by 1024 twice. For example, 5,242,880
        // received of 10,485,760 shows as 5 of 10.
        bytesLabel.Text = string.Format(Module.bq<string>(2134287914u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(399911365u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bm<string>(2349373817u)));
        // This is overwritten on every event, so the completion check uses the value from the last
        // progress event.
        totalBytes = e.TotalBytesToReceive;
    }
}
