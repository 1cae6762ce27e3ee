using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;


public partial class DownloadForm : Form
{

    private void OnWikiButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.downloadTimer.Reset();
            this.webClient = null;
            if (e.Cancelled)
            {
                if (!IsInternetAvailable())
                {
                    MessageBox.Show(Module.bq<string>(1107038985u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Application.StartupPath + Module.bp<string>(2478833374u)))
                    {
                        File.Delete(Application.StartupPath + Module.bq<string>(1692578246u));
                    }
                    this.progressBar2.Value = 0;
                    this.statusLabel.Text = Module.bp<string>(2680720866u);
                    this.speedLabel2.Text = Module.bp<string>(3118066190u);
                    this.percentLabel2.Text = Module.br<string>(2712800484u);
                    this.messageLabel.Text = "";
                    if (this.isBusy)
                    {
                        this.ShowIdleState();
                    }
                    this.WikiButton.Enabled = true;
                    return;
                }
                if (IsInternetAvailable())
                {
                    MessageBox.Show(Module.bo<string>(3133709899u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Application.StartupPath + Module.bo<string>(881359554u)))
                    {
                        File.Delete(Application.StartupPath + Module.bq<string>(1692578246u));
                    }
                    this.progressBar2.Value = 0;
                    this.statusLabel.Text = Module.bq<string>(124780922u);
                    this.speedLabel2.Text = Module.bp<string>(3118066190u);
                    this.percentLabel2.Text = Module.bp<string>(1649964981u);
                    this.messageLabel.Text = "";
                    if (this.isBusy)
                    {
                        this.ShowIdleState();
                    }
                    this.WikiButton.Enabled = true;
                }
                return;
            }

            if (new FileInfo(Application.StartupPath + Module.bp<string>(2478833374u)).Length == this.totalBytes)
            {
                this.WikiButtonRetries = 0;
                if (!this.isBusy)
                {
                    this.statusLabel2.Text = Module.br<string>(2109735979u);
                }
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(HandlerCache.Instance.ExtractAllEntries);
                backgroundWorker.RunWorkerCompleted += this.OnFirstTaskCompleted;
                backgroundWorker.RunWorkerAsync();
                return;
            }

            if (this.WikiButtonRetries < 2)
            {
                this.WikiButtonRetries++;
                if (Directory.Exists(Application.StartupPath + Module.bp<string>(2392187571u)))
                {
                    Directory.Delete(Application.StartupPath + Module.bn<string>(868215232u), true);
                }
                this.messageLabel.Text = Module.bq<string>(2158668480u);
                this.WikiButton.Enabled = true;
                this.WikiButton.PerformClick();
                if (this.IsDownloading())
                {
                    this.WikiButton.Enabled = false;
                }
                return;
            }

            if (Directory.Exists(Application.StartupPath + Module.bp<string>(2392187571u)))
            {
                Directory.Delete(Application.StartupPath + Module.bo<string>(2989341403u), true);
            }
            if (this.isBusy)
            {
                this.WikiButton.Enabled = true;
                this.messageLabel.Text = "";
                this.logText = this.logText + Module.bo<string>(4241760185u) + Environment.NewLine;
                this.ActionButton.PerformClick();
            }
            else
            {
                MessageBox.Show(Module.bo<string>(4119372166u), Module.br<string>(4177446361u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.WikiButtonRetries = 0;
            this.progressBar2.Value = 0;
            this.statusLabel.Text = Module.bq<string>(124780922u);
            this.speedLabel2.Text = Module.bq<string>(1867163510u);
            this.percentLabel2.Text = Module.bq<string>(2505309687u);
            this.messageLabel.Text = "";
            this.WikiButton.Enabled = true;
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (this.isBusy)
            {
                this.WikiButton.Enabled = true;
                this.logText = this.logText + Module.bq<string>(2208746075u) + Environment.NewLine;
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.WikiButtonRetries = 0;
                this.progressBar2.Value = 0;
                this.statusLabel.Text = Module.bn<string>(2653990523u);
                this.speedLabel2.Text = Module.bn<string>(67114927u);
                this.percentLabel2.Text = Module.bq<string>(2505309687u);
                this.messageLabel.Text = "";
                this.WikiButton.Enabled = true;
            }
        }
    }

    private void OnActionButtonClick(object sender, EventArgs e)
    {
        DialogResult dialogResult;
        try
        {
            if (!this.IsDownloading())
            {
                this.PauseDuringRunAll();
            }
            else
            {
                MessageBox.Show(Module.bq<string>(4211849875u), Module.br<string>(2177511638u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            if (this.isBusy && this.runAllStopRequested)
            {
                try
                {
                    this.ShowIdleState();
                    this.runAllStopRequested = false;
                    return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadGlobalSetting(Module.bo<string>(849884234u));
            if (this.isBusy && DownloadForm.settingValue == Module.bp<string>(4186484471u))
            {
                this.cancelButton7.PerformClick();
                return;
            }
            this.ActionButton.Enabled = false;
            this.LoadConfig(Module.bq<string>(2918793005u));
            bool startDownload = true;
            if (Directory.Exists(Application.StartupPath + Module.bo<string>(2888933861u)))
            {
                if (!File.Exists(Application.StartupPath + Module.br<string>(1806474620u)))
                {
                    Directory.Delete(Application.StartupPath + Module.bq<string>(2026356895u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(158732045u));
                }
                else if (this.IsDownloadNeeded(Application.StartupPath + Module.bo<string>(4139568981u), this.downloadUrl2))
                {
                    if (this.isBusy || this.isPaused)
                    {
                        Directory.Delete(Application.StartupPath + Module.br<string>(2715153132u), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(2026356895u));
                        this.ActionButton.Enabled = true;
                        return;
                    }
                    dialogResult = MessageBox.Show(Module.br<string>(3698382211u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(1618207943u), Module.bq<string>(1551306061u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        this.ActionButton.Enabled = true;
                        this.logText = this.logText + Module.bp<string>(2932057217u) + Environment.NewLine;
                        Directory.Delete(Application.StartupPath + Module.bq<string>(2026356895u), true);
                    }
                    else
                    {
                        startDownload = false;
                    }
                    Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(158732045u));
                }
                else
                {
                    startDownload = false;
                }
            }
            else
            {
                Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(2026356895u));
            }

            if (!startDownload)
            {
                this.ActionButton.Enabled = true;
                if (!this.isBusy)
                {
                    this.LaunchInstaller(Application.StartupPath + Module.br<string>(2715153132u), Module.bo<string>(4291072125u));
                }
                else
                {
                    this.cancelButton7.PerformClick();
                }
                return;
            }

            if (!TryFetchContent(this.downloadUrl2))
            {
                if (!this.isBusy)
                {
                    MessageBox.Show(Module.bp<string>(269881678u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(852853626u), Module.bo<string>(4080762198u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(2166702900u));
                    this.ActionButton.Enabled = true;
                }
                else
                {
                    this.ActionButton.Enabled = true;
                    this.logText = this.logText + Module.bp<string>(2932057217u) + Environment.NewLine;
                    this.cancelButton7.PerformClick();
                }
                return;
            }

            using (this.webClient = new WebClient())
            {
                this.webClient.DownloadFileCompleted += this.OnDownloadFileCompleted;
                this.webClient.DownloadProgressChanged += this.OnActionButtonDownloadProgress;
                this.downloadTimer.Start();
                this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), Application.StartupPath + Module.bo<string>(4139568981u));
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            this.ActionButton.Enabled = true;
            if (!this.isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                this.logText = this.logText + Module.bn<string>(2835412902u) + Environment.NewLine;
                this.cancelButton7.PerformClick();
            }
            this.ActionButton.Enabled = true;
        }
    }

    private void OnActionButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.bq<string>(1451150871u), (e.BytesReceived / 1024.0 / this.downloadTimer.Elapsed.TotalSeconds).ToString(Module.bp<string>(2488365336u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage + Module.bq<string>(4287436633u);
        this.statusLabel.Text = string.Format(Module.bp<string>(3695598232u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(2427289781u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(818678890u)));
        this.totalBytes = e.TotalBytesToReceive;
    }
}
