/*
 * Runs the download step for a single file whose URL and name come from ReadVersionInfo and
 * LoadConfig, saving it under a folder below Application.StartupPath. StartUpdate3 decides whether
 * to reuse an existing local copy, ask the user, or clear the folder, then starts an asynchronous
 * WebClient download whose progress is shown by OnDownloadProgressChanged58. The methods share the
 * fields isBusy, isPaused, fileName, downloadUrl2, webClient, stopwatch and logText. When isBusy
 * is set, failures are appended to logText and control passes to ToolbarButtonOne after a
 * one-second pause instead of showing a dialog.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
        /// <summary>
        /// Click handler that starts the download; it returns early on an active download, a
        /// matching sourceUrl, a reused local file or a user cancel.
        /// </summary>
        private void StartUpdate3(object sender, EventArgs e)
        {
                try
                {
                        // Checked before any folder is touched, so a running download is never
                        // disturbed by the deletes below.
                        if (this.IsDownloading())
                        {
                                MessageBox.Show(Module.br<string>(1695865431u), Module.br<string>(1803718317u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                                return;
                        }
                        this.ReadVersionInfo(Module.bp<string>(4079861163u));
                        if (this.isBusy)
                        {
                                // When sourceUrl, as set by the calls above, equals this value,
                                // the method ends with no folder changes and no download.
                                if (DownloadForm.sourceUrl == Module.bo<string>(1650825007u))
                                {
                                        return;
                                }
                                Directory.CreateDirectory(Application.StartupPath + Module.br<string>(2710701008u));
                                // Directory.Delete with recursive true throws
                                // DirectoryNotFoundException for a missing folder, which would
                                // land in the catch block; the delete and re-create leave an empty
                                // folder for the new file.
                                Directory.Delete(Application.StartupPath + Module.bq<string>(3199383739u), true);
                                Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(897381002u));
                        }
                        else
                        {
                                // The button stays disabled until a return path or the catch block
                                // re-enables it.
                                this.ControlButtonTt.Enabled = false;
                                this.LoadConfig(Module.bo<string>(1801116638u));
                                // A missing folder is created and the method falls through to the
                                // download, since there can be no earlier copy to reuse.
                                if (!Directory.Exists(Application.StartupPath + Module.bn<string>(2498365532u)))
                                {
                                        Directory.CreateDirectory(Application.StartupPath + Module.br<string>(2710701008u));
                                }
                                else if (File.Exists(Application.StartupPath + Module.bq<string>(1445404235u) + this.fileName))
                                {
                                        // Only when IsDownloadNeeded returns true is the existing
                                        // copy replaced; otherwise the local file is used as is.
                                        if (this.IsDownloadNeeded(Application.StartupPath + Module.bp<string>(4045002746u) + this.fileName, this.downloadUrl2))
                                        {
                                                // With isBusy or isPaused set, the folder is cleared
                                                // without asking the user.
                                                if (this.isBusy || this.isPaused)
                                                {
                                                        Directory.Delete(Application.StartupPath + Module.bp<string>(897381002u), true);
                                                        Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(3883259037u));
                                                }
                                                else
                                                {
                                                        // Yes clears the folder and downloads again, No runs
                                                        // the existing file, and Cancel or closing the
                                                        // dialog stops here.
                                                        DialogResult dialogResult = MessageBox.Show(Module.bq<string>(1441471425u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(4227354975u), Module.bn<string>(3120584151u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                                                        if (dialogResult == DialogResult.No)
                                                        {
                                                                this.ControlButtonTt.Enabled = true;
                                                                this.RunInstaller(Application.StartupPath + Module.bn<string>(2498365532u), this.fileName);
                                                                this.SelectAllCheck.Checked = true;
                                                                return;
                                                        }
                                                        // Any result other than Yes or No, such as Cancel,
                                                        // only re-enables the button.
                                                        if (dialogResult != DialogResult.Yes)
                                                        {
                                                                this.ControlButtonTt.Enabled = true;
                                                                return;
                                                        }
                                                        Directory.Delete(Application.StartupPath + Module.bo<string>(3883259037u), true);
                                                        Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(2498365532u));
                                                }
                                        }
                                        else if (this.isBusy)
                                        {
                                                // No download is needed and isBusy is set, so the
                                                // existing file is left alone and control moves on
                                                // to ToolbarButtonOne.
                                                this.ControlButtonTt.Enabled = true;
                                                this.isBusy = false;
                                                this.mainTabs.SelectedTab = this.aboutTab;
                                                DateTime now = DateTime.Now;
                                                // TimeSpan.Seconds is the seconds component, which
                                                // matches whole elapsed seconds for waits under a
                                                // minute, so this pumps messages for about one
                                                // second; isBusy is false during the pump and set
                                                // back before the click.
                                                while (DateTime.Now.Subtract(now).Seconds < 1)
                                                {
                                                        Application.DoEvents();
                                                        Thread.Sleep(1);
                                                }
                                                this.isBusy = true;
                                                // PerformClick raises Click only when the button can
                                                // be selected, that is, when it is visible and
                                                // enabled.
                                                this.ToolbarButtonOne.PerformClick();
                                                return;
                                        }
                                        else
                                        {
                                                this.ControlButtonTt.Enabled = true;
                                                // The local file is current, so it is handed to
                                                // RunInstaller instead of being downloaded.
                                                this.RunInstaller(Application.StartupPath + Module.bp<string>(897381002u), this.fileName);
                                                this.SelectAllCheck.Checked = true;
                                                return;
                                        }
                                }
                                else
                                {
                                        // The folder exists but the file does not, so it is
                                        // emptied before the download.
                                        Directory.Delete(Application.StartupPath + Module.bq<string>(3199383739u), true);
                                        Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(897381002u));
                                }
                        }
                        // TryDownloadData decides whether the download starts; a false result
                        // takes the logging or error-dialog branch below.
                        if (this.TryDownloadData(this.downloadUrl2))
                        {
                                this.ControlButtonTt.Text = Module.bq<string>(2777827297u);
                                WebClient client = new WebClient();
                                this.webClient = client;
                                using (client)
                                {
                                        // Handlers are attached before DownloadFileAsync so no
                                        // progress or completion event is missed.
                                        this.webClient.DownloadFileCompleted += this.OnDownloadCompleted59;
                                        this.webClient.DownloadProgressChanged += this.OnDownloadProgressChanged58;
                                        // Stopwatch.Start resumes an existing measurement rather
                                        // than resetting it; OnDownloadProgressChanged58 divides
                                        // the received bytes by this Elapsed time to get speed.
                                        this.stopwatch.Start();
                                        this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), Application.StartupPath + Module.bp<string>(4045002746u) + this.fileName);
                                }
                        }
                        else if (this.isBusy)
                        {
                                this.ControlButtonTt.Enabled = true;
                                // With isBusy set, the failure is only logged before control
                                // passes to ToolbarButtonOne.
                                this.logText = this.logText + Module.br<string>(3870914687u) + Environment.NewLine;
                                this.isBusy = false;
                                this.mainTabs.SelectedTab = this.aboutTab;
                                DateTime now2 = DateTime.Now;
                                while (DateTime.Now.Subtract(now2).Seconds < 1)
                                {
                                        Application.DoEvents();
                                        Thread.Sleep(1);
                                }
                                this.isBusy = true;
                                this.ToolbarButtonOne.PerformClick();
                        }
                        else
                        {
                                // This MessageBox.Show overload takes a help file path and adds a
                                // Help button; 0 means no MessageBoxOptions.
                                MessageBox.Show(Module.bq<string>(266609316u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(2892830534u), Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(2442842250u));
                                this.ControlButtonTt.Enabled = true;
                        }
                }
                catch (Exception ex)
                {
                        // The webClient reference is cleared so a failed start does not leave a
                        // client behind.
                        this.webClient = null;
                        if (this.isBusy)
                        {
                                this.ControlButtonTt.Enabled = true;
                                // With isBusy set, the exception is written to the log instead of
                                // a dialog, and the same one-second pause and button hand-off
                                // follow.
                                this.logText = this.logText + Module.bp<string>(1163388029u) + Environment.NewLine;
                                this.isBusy = false;
                                this.mainTabs.SelectedTab = this.aboutTab;
                                DateTime now3 = DateTime.Now;
                                while (DateTime.Now.Subtract(now3).Seconds < 1)
                                {
                                        Application.DoEvents();
                                        Thread.Sleep(1);
                                }
                                this.isBusy = true;
                                this.ToolbarButtonOne.PerformClick();
                        }
                        else
                        {
                                // Without isBusy, the raw exception message is shown with an empty
                                // caption.
                                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        // Runs after either branch, so every exception leaves the button enabled
                        // and its text reset.
                        this.ControlButtonTt.Enabled = true;
                        this.ControlButtonTt.Text = Module.bp<string>(2476807992u);
                }
        }

        /// <summary>
        /// Runs for each DownloadProgressChanged event from the WebClient and updates the speed,
        /// percent, progress bar and size labels.
        /// </summary>
        private void OnDownloadProgressChanged58(object sender, DownloadProgressChangedEventArgs e)
        {
                // Speed in KB per second averaged since the stopwatch started, for example
                // 2,097,152 bytes after 4 seconds gives 2048 / 4 = 512; at zero elapsed time the
                // double division gives Infinity rather than throwing.
                this.speedLabel3.Text = string.Format(Module.bq<string>(3652253258u), (e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.bn<string>(4042620944u)));
                // ProgressPercentage runs from 0 to 100, which fits a progress bar whose Maximum
                // is 100.
                this.progressBar2.Value = e.ProgressPercentage;
                this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4166454557u);
                // Bytes are shown in megabytes, for example 5,242,880 bytes / 1024 / 1024 = 5;
                // TotalBytesToReceive is -1 when the server sends no length.
                this.bytesLabel.Text = string.Format(Module.br<string>(3671995678u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(3618069235u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(3618069235u)));
        }
}
