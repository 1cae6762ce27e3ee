/*
 * Decides whether a file under the application's startup folder has to be fetched, and if it does,
 * downloads it asynchronously while showing progress. RunUpdate checks any existing copy with
 * IsDownloadNeeded and then either runs that copy through RunInstaller, asks the user what to do,
 * or clears the folder and starts a new download. OnDownloadProgress4 handles the progress events
 * and updates the speed, percent and size labels. Whenever isBusy is set, failures and skips do
 * not show dialogs; they switch to advancedTab, pump messages for about a second, and then click
 * ConfirmButtonZi to go on.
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
    /// Exits early on an active download or a pending resume, and starts DownloadFileAsync only
    /// when a download is needed and TryDownloadData succeeds.
    /// </summary>
    private void RunUpdate(object sender, EventArgs e)
    {
        DateTime waitStart;
        TimeSpan elapsed;
        try
        {
            if (this.IsDownloading())
            {
                bcj(Module.bq<string>(1121520630u), Module.bq<string>(3116396660u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.UpdateElapsedTimer();
            // A pending resume while busy only resets state and clears the flag; a reset that
            // throws is reported and the method carries on into the normal path.
            if (this.isBusy && this.resumePending)
            {
                try
                {
                    this.ResetState();
                    this.resumePending = false;
                    return;
                }
                catch (Exception ex)
                {
                    bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            this.ReadVersionInfo(Module.br<string>(3883797925u));
            // When busy and bes approves sourceUrl, the whole download step is skipped and control
            // passes straight to the confirm button.
            if (this.isBusy && this.bes(DownloadForm.sourceUrl, Module.bp<string>(568991244u)))
            {
                // isBusy stays false while messages are pumped below, so any handler that runs
                // during the wait sees it cleared; it is set back to true before the click.
                this.isBusy = false;
                this.bit(this.mainTabs, this.advancedTab);
                waitStart = DateTime.Now;
                // Uses TimeSpan.Seconds, the seconds component, not TotalSeconds, so the loop
                // exits once that component reaches 1; bck and bcl run on each pass.
                while (true)
                {
                    elapsed = DateTime.Now.Subtract(waitStart);
                    if (elapsed.Seconds >= 1)
                    {
                        break;
                    }
                    bck();
                    bcl(1);
                }
                this.isBusy = true;
                this.statusGroup.Text = Module.bo<string>(2969030585u);
                this.statusGroup.Refresh();
                this.ConfirmButtonZi.PerformClick();
                return;
            }
            // Cancel stays disabled during the checks; every return path below turns it back on,
            // except the busy path that hands over to the confirm button.
            this.cancelButton.Enabled = false;
            this.LoadConfig(Module.bo<string>(3456381364u));
            if (Directory.Exists(Application.StartupPath + Module.br<string>(2316413089u)))
            {
                if (File.Exists(Application.StartupPath + Module.br<string>(1677102823u) + this.fileName))
                {
                    // IsDownloadNeeded compares the local copy with downloadUrl2; false means the
                    // existing file is kept and used.
                    bool check = this.IsDownloadNeeded(Application.StartupPath + Module.br<string>(1677102823u) + this.fileName, this.downloadUrl2);
                    if (!check)
                    {
                        // In interactive mode an up-to-date file is installed directly, without
                        // downloading again.
                        if (!this.isBusy)
                        {
                            this.cancelButton.Enabled = true;
                            this.RunInstaller(Application.StartupPath + Module.bo<string>(2808591590u), this.fileName);
                            return;
                        }
                        this.cancelButton.Enabled = true;
                        this.isBusy = false;
                        this.mainTabs.SelectedTab = this.advancedTab;
                        waitStart = DateTime.Now;
                        while (true)
                        {
                            elapsed = DateTime.Now.Subtract(waitStart);
                            if (elapsed.Seconds >= 1)
                            {
                                break;
                            }
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                        this.isBusy = true;
                        this.statusGroup.Text = Module.bn<string>(2367555216u);
                        this.statusGroup.Refresh();
                        this.ConfirmButtonZi.PerformClick();
                        return;
                    }
                    // When busy or paused and a new copy is needed, the folder is recreated empty
                    // and the flow moves on through the confirm button without downloading here.
                    if (this.isBusy || this.isPaused)
                    {
                        Directory.Delete(Application.StartupPath + Module.bp<string>(503127587u), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(1600052855u));
                        this.isBusy = true;
                        this.statusGroup.Text = Module.bo<string>(2969030585u);
                        this.statusGroup.Refresh();
                        this.ConfirmButtonZi.PerformClick();
                        return;
                    }
                    // Yes falls through to a fresh download, No installs the existing file, and
                    // Cancel or closing the dialog only re-enables the cancel button.
                    DialogResult dialogResult = MessageBox.Show(Module.bp<string>(3202514884u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(4227354975u), Module.bq<string>(1776456472u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        this.cancelButton.Enabled = true;
                        this.RunInstaller(Application.StartupPath + Module.bp<string>(503127587u), this.fileName);
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        this.cancelButton.Enabled = true;
                        return;
                    }
                    Directory.Delete(Application.StartupPath + Module.bo<string>(2808591590u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(1100164024u));
                }
                else
                {
                    // A folder without the expected file is deleted recursively and recreated, so
                    // each download starts in an empty folder.
                    Directory.Delete(Application.StartupPath + Module.br<string>(2316413089u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(1600052855u));
                }
            }
            else
            {
                Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(1600052855u));
            }
            // TryDownloadData is checked before any WebClient is created; on failure busy mode
            // appends to logText and continues, while interactive mode shows an error.
            if (!this.TryDownloadData(this.downloadUrl2))
            {
                if (this.isBusy)
                {
                    this.cancelButton.Enabled = true;
                    this.logText = this.logText + Module.br<string>(1515323494u) + Environment.NewLine;
                    this.isBusy = false;
                    this.mainTabs.SelectedTab = this.advancedTab;
                    waitStart = DateTime.Now;
                    while (true)
                    {
                        elapsed = DateTime.Now.Subtract(waitStart);
                        if (elapsed.Seconds >= 1)
                        {
                            break;
                        }
                        Application.DoEvents();
                        Thread.Sleep(1);
                    }
                    this.isBusy = true;
                    this.statusGroup.Text = Module.bo<string>(2969030585u);
                    this.statusGroup.Refresh();
                    this.ConfirmButtonZi.PerformClick();
                    return;
                }
                MessageBox.Show(Module.br<string>(1937755325u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(4164725024u), Module.bp<string>(2662099131u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(27786033u));
                this.cancelButton.Enabled = true;
                return;
            }
            // The webClient field is set to the same instance so other members can refer to the
            // running download.
            using (WebClient client = this.webClient = new WebClient())
            {
                this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.DownloadCompleted3);
                this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnDownloadProgress4);
                // The stopwatch is started just before the request, so the rate in
                // OnDownloadProgress4 counts only transfer time.
                this.stopwatch.Start();
                this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), Application.StartupPath + Module.bo<string>(1242870872u) + this.fileName);
            }
        }
        catch (Exception ex2)
        {
            // The webClient field is cleared so that no failed client stays referenced.
            this.webClient = null;
            // Interactive mode shows the exception message; busy mode writes to logText and
            // continues the chain like the other failure paths.
            if (!this.isBusy)
            {
                MessageBox.Show(ex2.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.cancelButton.Enabled = true;
                return;
            }
            this.cancelButton.Enabled = true;
            this.logText = this.logText + Module.bq<string>(4192938745u) + Environment.NewLine;
            this.isBusy = false;
            this.mainTabs.SelectedTab = this.advancedTab;
            waitStart = DateTime.Now;
            while (true)
            {
                elapsed = DateTime.Now.Subtract(waitStart);
                if (elapsed.Seconds >= 1)
                {
                    break;
                }
                Application.DoEvents();
                Thread.Sleep(1);
            }
            this.isBusy = true;
            this.statusGroup.Text = Module.bp<string>(3009333366u);
            this.statusGroup.Refresh();
            this.ConfirmButtonZi.PerformClick();
        }
    }

    /// <summary>
    /// Runs for each DownloadProgressChanged event of the WebClient started in RunUpdate.
    /// </summary>
    private void OnDownloadProgress4(object sender, DownloadProgressChangedEventArgs e)
    {
        // The value from bif(e) is divided by 1024 and then by the stopwatch's TotalSeconds from
        // big; for example, 2048 over 2 seconds gives 1.
        this.speedLabel3.Text = string.Format(Module.bq<string>(3652253258u), (bif(e) / 1024d / big(this.stopwatch).TotalSeconds).ToString(Module.bo<string>(773072441u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
        // Byte counts are divided by 1024 twice to get MiB; for example, 5,242,880 received bytes
        // shows as 5 before formatting.
        this.bytesLabel.Text = string.Format(Module.bn<string>(3788945318u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661u)));
        // The last reported total is kept in totalBytes for other members of the form to read.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
