/*
 * Downloads a package into a folder under the application's startup path, shows its progress, and
 * hands the finished file to a background extraction step. OnStartClick checks the local copy
 * against a remote page, then either launches the existing installer or clears the folder and
 * starts an asynchronous download. OnDownloadProgressChanged4 updates the labels and records the
 * expected size, and OnDownloadCompleted4 compares that size with the file on disk before it
 * extracts, retries or gives up. The shared webClient field marks a download in progress, and
 * isBusy2 selects an unattended mode that writes to logText and clicks Button66 instead of showing
 * dialogs.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnStartClick(object sender, EventArgs e)
    {
        bool isNewer = false;
        try
        {
            // A second start while a transfer is running only shows a warning and leaves the
            // current download alone.
            if (this.IsDownloading())
            {
                this.ShowMessageWithOptions(Module.bv<string>(65395084u), Module.bz<string>(2035623930u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // The start button stays disabled from here on, and every exit path below turns it
            // back on unless a download has been started.
            this.SetControlEnabled(this.Button35, false);
            this.LoadConfig(Module.bw<string>(1392803348u));
            // There are three local cases: a missing folder is created, a folder without the
            // expected file is rebuilt, and a complete folder is checked for updates.
            if (!this.DirectoryExists(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3404804664u))))
            {
                this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bz<string>(1898419585u)));
            }
            else if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(1054217379u), this.targetFolder)))
            {
                this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(506444784u)), true);
                this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bv<string>(556120277u)));
            }
            else
            {
                isNewer = false;
                // Without a connection isNewer stays false, so the local copy is treated as
                // current and is launched.
                if (this.IsInternetAvailable())
                {
                    WebClient client;
                    this.webClient = client = this.CreateWebClient();
                    try
                    {
                        string page = string.Empty;
                        // The remote version text is the regex match from this page, and
                        // CheckRemoteFile compares it with the file already in the folder.
                        page = this.DownloadText(this.webClient, this.sourceUrl2);
                        Match match = this.MatchRegex(this.CreateRegex(Module.bu<string>(779611436u)), page);
                        if (this.IsMatchSuccess(match))
                        {
                            string remoteValue = this.ConvertToText(match);
                            isNewer = this.CheckRemoteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(1729421259u), this.targetFolder), remoteValue);
                        }
                    }
                    finally
                    {
                        // The client is disposed even if the download or the regex throws, and the
                        // outer catch then handles the exception.
                        if (client != null)
                        {
                            this.DisposeResource(client);
                        }
                    }
                    this.webClient = null;
                }
                if (isNewer)
                {
                    // An automatic run takes the newer version without asking.
                    DialogResult answer = this.isBusy2 ? DialogResult.Yes : this.ShowMessageWithOptions(this.JoinFourStrings(Module.bz<string>(2024905291u), this.GetNewLine(), this.GetNewLine(), Module.bz<string>(1928437540u)), Module.bv<string>(3119600460u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No keeps the installed copy and launches it, with the folder and config
                    // picked by bitness, so nothing is downloaded.
                    if (answer == DialogResult.No)
                    {
                        if (this.Is64BitSystem())
                        {
                            this.LoadConfig(Module.bu<string>(1921644923u));
                            this.SetControlEnabled(this.Button35, true);
                            this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(2345863997u)), this.targetFolder);
                        }
                        else
                        {
                            this.LoadConfig(Module.bx<string>(3578749473u));
                            this.SetControlEnabled(this.Button35, true);
                            this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bv<string>(556120277u)), this.targetFolder);
                        }
                        return;
                    }
                    // Cancel, or any answer other than Yes or No, only re-enables the button and
                    // stops.
                    if (answer != DialogResult.Yes)
                    {
                        this.SetControlEnabled(this.Button35, true);
                        return;
                    }
                    // Yes wipes the folder so the fresh download below replaces it.
                    this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(2345863997u)), true);
                    this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(506444784u)));
                }
                else
                {
                    this.SetControlEnabled(this.Button35, true);
                    // Interactive runs launch the up-to-date copy and stop here, while unattended
                    // runs click Button66 and still clear the folder and download again.
                    if (!this.isBusy2)
                    {
                        this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3404804664u)), this.targetFolder);
                        return;
                    }
                    this.ClickButton(this.Button66);
                    this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(506444784u)), true);
                    this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bv<string>(556120277u)));
                }
            }

            // A failed reachability check ends the run before any download: unattended runs log a
            // line and move on through Button66, and interactive runs show an error box.
            if (!this.TryFetchContent(this.sourceUrl2))
            {
                if (this.isBusy2)
                {
                    this.SetControlEnabled(this.Button35, true);
                    this.logText = this.JoinThreeStrings(this.logText, Module.bw<string>(2109144007u), this.GetNewLine());
                    this.ClickButton(this.Button66);
                    return;
                }
                this.ShowMessageFull(this.JoinFourStrings(Module.bv<string>(3798232275u), this.GetNewLine(), this.GetNewLine(), Module.bz<string>(3342228907u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bz<string>(334567272u));
                this.SetControlEnabled(this.Button35, true);
                return;
            }

            string content = string.Empty;
            string downloadUrl = null;
            WebClient downloadClient;
            // This second client is stored in webClient so the progress and completion handlers
            // and IsDownloading can see that it is active.
            this.webClient = downloadClient = this.CreateWebClient();
            try
            {
                content = this.DownloadText(this.webClient, this.sourceUrl2);
                // The download URL is taken from a regex match on the same page that the version
                // check used, and no match means no download.
                Match urlMatch = this.MatchRegex(this.CreateRegex(Module.bw<string>(3018591332u)), content);
                if (this.IsMatchSuccess(urlMatch))
                {
                    downloadUrl = this.ConvertToText(urlMatch);
                    // Both handlers are attached before StartDownloadFile so that no early
                    // progress or completion event is missed.
                    this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted4));
                    this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged4));
                    // The stopwatch gives the elapsed time that the progress handler divides by to
                    // get the transfer speed.
                    this.StartStopwatch(this.stopwatch);
                    this.StartDownloadFile(this.webClient, this.CreateUri(downloadUrl), this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(1729421259u), this.fileName2));
                }
                else
                {
                    // Clearing webClient here lets a later start pass the IsDownloading check.
                    this.webClient = null;
                    this.SetControlEnabled(this.Button35, true);
                    if (this.isBusy2)
                    {
                        this.logText = this.JoinThreeStrings(this.logText, Module.bw<string>(2109144007u), this.GetNewLine());
                        this.ClickButton(this.Button66);
                    }
                    else
                    {
                        this.ShowMessageFull(this.JoinFourStrings(Module.bv<string>(3798232275u), this.GetNewLine(), this.GetNewLine(), Module.bz<string>(3342228907u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bz<string>(334567272u));
                    }
                }
            }
            finally
            {
                if (downloadClient != null)
                {
                    this.DisposeResource(downloadClient);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception ends the attempt. Unattended runs log it and continue through
            // Button66, interactive runs show its message, and both re-enable the button.
            this.webClient = null;
            if (this.isBusy2)
            {
                this.SetControlEnabled(this.Button35, true);
                this.logText = this.JoinThreeStrings(this.logText, Module.bw<string>(2109144007u), this.GetNewLine());
                this.ClickButton(this.Button66);
            }
            else
            {
                this.ShowMessage(this.GetExceptionMessage(ex));
            }
            this.SetControlEnabled(this.Button35, true);
        }
    }

    private void OnDownloadProgressChanged4(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is kilobytes per elapsed second, so 2,097,152 bytes after 4 seconds gives 2048 / 4
        // = 512. At zero elapsed seconds the double division gives Infinity instead of throwing.
        this.speedLabel2.Text = string.Format(Module.bv<string>(791726323u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
        // Sizes are shown in megabytes: 5,242,880 bytes / 1024 / 1024 = 5.
        this.bytesLabel2.Text = string.Format(Module.bz<string>(1994887336u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bz<string>(2016324614u)));
        // The last reported total is kept so the completion handler can check the saved file's
        // length against it.
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted4(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and webClient cleared first, so every outcome below leaves
            // the form ready for a new start.
            this.ResetStopwatch(this.stopwatch);
            this.webClient = null;
            // A cancelled transfer shows a message that depends on whether the connection is still
            // up, deletes the partial file, and resets the progress display.
            if (this.IsCancelled(e))
            {
                if (this.IsInternetAvailable())
                {
                    this.ShowMessage(Module.bx<string>(335480823u));
                    if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(3322929591u), this.fileName2)))
                    {
                        this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bw<string>(2127839342u), this.fileName2));
                    }
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Module.bw<string>(3906266664u));
                    this.SetControlText(this.speedLabel2, Module.bx<string>(3407628578u));
                    this.SetControlText(this.percentLabel2, Module.bx<string>(4014005381u));
                    this.SetControlText(this.messageLabel, "");
                }
                else
                {
                    this.ShowMessage(Module.bu<string>(1791826507u));
                    if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(3322929591u), this.fileName2)))
                    {
                        this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(1729421259u), this.fileName2));
                    }
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Module.bw<string>(3906266664u));
                    this.SetControlText(this.speedLabel2, Module.bx<string>(3407628578u));
                    this.SetControlText(this.percentLabel2, Module.bw<string>(3635302000u));
                    this.SetControlText(this.messageLabel, "");
                }
                // Unattended runs also reset the wider display after a cancel.
                if (this.isBusy2)
                {
                    this.ResetDisplay();
                }
                this.SetControlEnabled(this.Button35, true);
                return;
            }

            // The download counts as complete only when the file length on disk equals the last
            // TotalBytesToReceive reported during the transfer.
            if (this.GetFileInfoLength(this.CreateFileInfo(this.JoinThreeStrings(this.GetStartupPath(), Module.bw<string>(2127839342u), this.fileName2))) == this.totalBytes)
            {
                if (!this.isBusy2)
                {
                    this.SetControlText(this.statusLabel, Module.bz<string>(913373778u));
                }
                // Extraction runs on a BackgroundWorker so the form stays responsive, and
                // OnExtractCompleted receives the result.
                BackgroundWorker worker = this.CreateBackgroundWorker();
                this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractSequentially));
                this.AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnExtractCompleted));
                this.StartWorkerAsync(worker);
            }
            else if (this.counter4 >= 2)
            {
                if (!this.isBusy2)
                {
                    this.ShowMessageWithOptions(Module.bz<string>(2219978755u), Module.bx<string>(473983210u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    this.SetControlEnabled(this.Button35, true);
                    this.SetControlText(this.messageLabel, "");
                    this.logText = this.JoinThreeStrings(this.logText, Module.bu<string>(4277386015u), this.GetNewLine());
                    this.ClickButton(this.Button66);
                }
                // The counter and the display are reset so that the next manual start gets a fresh
                // set of retries.
                this.counter4 = 0;
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.bytesLabel2, Module.bw<string>(3906266664u));
                this.SetControlText(this.speedLabel2, Module.bu<string>(4017749183u));
                this.SetControlText(this.percentLabel2, Module.bv<string>(735065229u));
                this.SetControlText(this.messageLabel, "");
                this.SetControlEnabled(this.Button35, true);
            }
            else
            {
                // For a retry, the counter is raised, the target folder is deleted, and the start
                // button is clicked again.
                this.counter4++;
                if (this.DirectoryExists(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3404804664u))))
                {
                    this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), Module.bz<string>(1898419585u)), true);
                }
                this.SetControlText(this.messageLabel, Module.bv<string>(2172695441u));
                this.SetControlEnabled(this.Button35, true);
                // The button is enabled only around this programmatic click and disabled again
                // right after it, while the new attempt runs.
                this.ClickButton(this.Button35);
                this.SetControlEnabled(this.Button35, false);
            }
        }
        catch (Exception ex)
        {
            // A failure while checking or retrying is reported the same way as in the start
            // handler, using this handler's own log text.
            this.webClient = null;
            if (this.isBusy2)
            {
                this.SetControlEnabled(this.Button35, true);
                this.logText = this.JoinThreeStrings(this.logText, Module.bu<string>(4277386015u), this.GetNewLine());
                this.ClickButton(this.Button66);
            }
            else
            {
                this.ShowMessage(this.GetExceptionMessage(ex));
            }
            this.SetControlEnabled(this.Button35, true);
        }
    }
}
