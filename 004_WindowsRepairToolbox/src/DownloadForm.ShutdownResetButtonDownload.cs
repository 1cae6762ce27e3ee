/*
 * Prepares a folder under the application's startup path, decides whether an existing copy of
 * fileName2 is current, and then either launches that copy or starts an asynchronous download of
 * it from downloadUrl2. The click handler shares form state such as isBusy, isPaused,
 * runAllStopRequested, webClient, downloadTimer and logText with the rest of DownloadForm. While
 * isBusy is set, failures are appended to logText instead of being shown in dialogs. In that case
 * control passes onward by switching to the About tab, pumping messages for about a second and
 * clicking ZoomInButton. The progress handler then fills the speed, percentage and size labels,
 * timing them with the timer started just before the download.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnShutdownResetButtonClick(object sender, EventArgs e)
    {
        try
        {
            // A download already in progress blocks a new one, and the user is warned without any
            // other state changing.
            if (IsDownloading())
            {
                ShowMessageBox
                (
                    Module.br<string>(30616152u),
                    Module.bp<string>(915461051u),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1
                );
                return;
            }

            PauseDuringRunAll();
            // A stop request raised during a busy run is consumed here: the form returns to idle
            // and the flag is cleared so a later click proceeds normally. If ShowIdleState throws,
            // the error is shown and execution falls through to the rest of the handler.
            if (isBusy && runAllStopRequested)
            {
                try
                {
                    ShowIdleState();
                    runAllStopRequested = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox
                    (
                        GetExceptionMessage(ex),
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1
                    );
                }
            }

            LoadGlobalSetting(Module.bn<string>(3047496332u));
            // When the loaded setting matches during a busy run, this step is skipped. isBusy is
            // lowered during the wait so that handlers run by message pumping see the form as
            // idle, then it is restored before ZoomInButton is clicked to continue.
            if (isBusy && StringEquals(settingValue, Module.bp<string>(4186484471u)))
            {
                isBusy = false;
                SetSelectedTab(mainTabs, AboutTabPage);
                DateTime waitStart = DateTime.Now;
                // The wait ends when the Seconds component of the elapsed span reaches 1, which
                // happens about one second after waitStart; pumping events and sleeping 1 ms keeps
                // the window responsive meanwhile.
                while (true)
                {
                    DateTime now = DateTime.Now;
                    TimeSpan elapsed = now.Subtract(waitStart);
                    if (elapsed.Seconds >= 1)
                    {
                        break;
                    }

                    ProcessEvents();
                    SleepThread(1);
                }

                isBusy = true;
                ZoomInButton.PerformClick();
                return;
            }

            // Disabled against repeat clicks. Each early return below re-enables it, but the path
            // that starts the download leaves it disabled.
            ShutdownResetButton.Enabled = false;
            LoadConfig(Module.bq<string>(1246938533u));
            // A missing folder is created, and the download then proceeds. An existing folder
            // without a copy of fileName2 also goes straight to the download without asking.
            if (!Directory.Exists(Application.StartupPath + Module.bp<string>(1503431706u)))
            {
                Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(892493410u));
            }
            else if (File.Exists(Application.StartupPath + Module.bo<string>(1860517769u) + fileName2))
            {
                // A copy that needs no download is launched directly when the user started the
                // action. In a busy run it counts as done and the run moves on.
                if (!IsDownloadNeeded(Application.StartupPath + Module.bo<string>(1860517769u) + fileName2, downloadUrl2))
                {
                    ShutdownResetButton.Enabled = true;
                    if (!isBusy)
                    {
                        LaunchInstaller(Application.StartupPath + Module.bq<string>(892493410u), fileName2);
                        return;
                    }

                    isBusy = false;
                    mainTabs.SelectedTab = AboutTabPage;
                    DateTime waitStart = DateTime.Now;
                    while (true)
                    {
                        DateTime now = DateTime.Now;
                        TimeSpan elapsed = now.Subtract(waitStart);
                        if (elapsed.Seconds >= 1)
                        {
                            break;
                        }

                        Application.DoEvents();
                        Thread.Sleep(1);
                    }

                    isBusy = true;
                    ZoomInButton.PerformClick();
                    return;
                }

                // During a busy or paused run, an outdated copy is replaced without asking by
                // deleting and recreating the whole folder.
                if (isBusy || isPaused)
                {
                    Directory.Delete(Application.StartupPath + Module.bo<string>(50191222u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(892493410u));
                }
                else
                {
                    // Yes wipes the folder and downloads again, No launches the existing copy, and
                    // Cancel or closing the dialog changes nothing.
                    DialogResult dialogResult = MessageBox.Show
                    (
                        Module.bn<string>(2486717081u)
                            + Environment.NewLine
                            + Environment.NewLine
                            + Module.bn<string>(1963688412u),
                        Module.br<string>(3624866450u),
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1
                    );

                    if (dialogResult == DialogResult.No)
                    {
                        ShutdownResetButton.Enabled = true;
                        LaunchInstaller(Application.StartupPath + Module.bq<string>(892493410u), fileName2);
                        return;
                    }

                    if (dialogResult != DialogResult.Yes)
                    {
                        ShutdownResetButton.Enabled = true;
                        return;
                    }

                    Directory.Delete(Application.StartupPath + Module.bo<string>(50191222u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.br<string>(3917823929u));
                }
            }

            // The URL is checked with TryFetchContent before any download starts. On failure, an
            // interactive user gets an error dialog, while a busy run logs a line and moves on.
            if (!TryFetchContent(downloadUrl2))
            {
                if (!isBusy)
                {
                    MessageBox.Show
                    (
                        Module.bn<string>(2489110383u)
                            + Environment.NewLine
                            + Environment.NewLine
                            + Module.bq<string>(3121632706u),
                        Module.br<string>(4177446361u),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1,
                        0,
                        Module.bn<string>(232115567u)
                    );
                    ShutdownResetButton.Enabled = true;
                    return;
                }

                ShutdownResetButton.Enabled = true;
                logText = logText + Module.br<string>(6550179u) + Environment.NewLine;
                isBusy = false;
                mainTabs.SelectedTab = AboutTabPage;
                DateTime waitStart = DateTime.Now;
                while (true)
                {
                    DateTime now = DateTime.Now;
                    TimeSpan elapsed = now.Subtract(waitStart);
                    if (elapsed.Seconds >= 1)
                    {
                        break;
                    }

                    Application.DoEvents();
                    Thread.Sleep(1);
                }

                isBusy = true;
                ZoomInButton.PerformClick();
                return;
            }

            WebClient client;
            // Both handlers are attached and downloadTimer is started before DownloadFileAsync, so
            // speed is measured from the moment of the request.
            webClient = (client = new WebClient());
            try
            {
                webClient.DownloadFileCompleted += OnShutdownResetButtonDownloadCompleted;
                webClient.DownloadProgressChanged += OnShutdownResetButtonDownloadProgress;
                downloadTimer.Start();
                webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.bn<string>(340490334u) + fileName2);
            }
            finally
            {
                if (client != null)
                {
                    client.Dispose();
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception thrown above clears webClient. An interactive user sees the message,
            // while a busy run logs a line and continues as in the other failure paths. The button
            // is re-enabled in both cases.
            webClient = null;
            if (!isBusy)
            {
                MessageBox.Show
                (
                    ex.Message,
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1
                );
            }
            else
            {
                ShutdownResetButton.Enabled = true;
                logText = logText + Module.bn<string>(2255908985u) + Environment.NewLine;
                isBusy = false;
                mainTabs.SelectedTab = AboutTabPage;
                DateTime waitStart = DateTime.Now;
                while (true)
                {
                    DateTime now = DateTime.Now;
                    TimeSpan elapsed = now.Subtract(waitStart);
                    if (elapsed.Seconds >= 1)
                    {
                        break;
                    }

                    Application.DoEvents();
                    Thread.Sleep(1);
                }

                isBusy = true;
                ZoomInButton.PerformClick();
            }

            ShutdownResetButton.Enabled = true;
        }
    }

    private void OnShutdownResetButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in KB/s is the received byte count divided by 1024 and then by the timer's elapsed
        // seconds; for example, 2,097,152 bytes after 4 seconds gives 512.
        speedLabel.Text = string.Format
        (
            Module.bn<string>(1697462786u),
            (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bn<string>(2767121769u))
        );

        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage + Module.bn<string>(2701163688u);
        // Both sizes are converted to megabytes by dividing by 1024 twice, so 5,242,880 bytes
        // becomes 5 before formatting.
        sizeLabel.Text = string.Format
        (
            Module.bn<string>(1904789737u),
            (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(818678890u)),
            (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(2995383324u))
        );

        // The latest expected total is kept on the form. WebClient reports -1 here when the server
        // sends no content length.
        totalBytes = e.TotalBytesToReceive;
    }
}
