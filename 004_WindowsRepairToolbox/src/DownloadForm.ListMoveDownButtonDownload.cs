using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Net;

public partial class DownloadForm : Form
{

    private void UpdateProgressDisplay2(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.bq<string>(1451150871u), (e.BytesReceived / 1024.0 / this.downloadTimer.Elapsed.TotalSeconds).ToString(Module.bp<string>(2488365336u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4287436633u);
        this.statusLabel.Text = string.Format(Module.br<string>(27157939u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(2995383324u)));
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnStartButton9DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.downloadTimer.Reset();
            this.webClient = null;
            if (e.Cancelled && !IsInternetAvailable())
            {
                MessageBox.Show(Module.bo<string>(1467175315u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.br<string>(2467081663u)))
                {
                    File.Delete(Application.StartupPath + Module.bp<string>(2644871772u));
                }
                this.progressBar2.Value = 0;
                this.statusLabel.Text = Module.br<string>(3798316593u);
                this.speedLabel2.Text = Module.bn<string>(67114927u);
                this.percentLabel2.Text = Module.bp<string>(1649964981u);
                this.messageLabel.Text = "";
                if (this.isBusy)
                {
                    ShowIdleState();
                }
                this.startButton9.Enabled = true;
            }
            else if (e.Cancelled)
            {
                MessageBox.Show(Module.bq<string>(2971399921u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bo<string>(2789733448u)))
                {
                    File.Delete(Application.StartupPath + Module.bp<string>(2644871772u));
                }
                this.progressBar2.Value = 0;
                this.statusLabel.Text = Module.bq<string>(124780922u);
                this.speedLabel2.Text = Module.bo<string>(2502149522u);
                this.percentLabel2.Text = Module.br<string>(2712800484u);
                this.messageLabel.Text = "";
                if (this.isBusy)
                {
                    ShowIdleState();
                }
                this.startButton9.Enabled = true;
            }
            if (!e.Cancelled)
            {
                if (new FileInfo(Application.StartupPath + Module.bn<string>(3492811285u)).Length == this.totalBytes)
                {
                    this.startButton9Retries = 0;
                    if (!this.isBusy)
                    {
                        this.statusLabel2.Text = Module.bp<string>(2024702880u);
                    }
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += HandlerCache.Instance.ExtractStartButton9Archive;
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnStartButton9Unpacked);
                    worker.RunWorkerAsync();
                }
                else if (this.startButton9Retries < 2)
                {
                    this.startButton9Retries++;
                    if (Directory.Exists(Application.StartupPath + Module.bq<string>(1840065757u)))
                    {
                        Directory.Delete(Application.StartupPath + Module.bn<string>(3297209844u), true);
                    }
                    this.messageLabel.Text = Module.bo<string>(1349561749u);
                    this.startButton9.Enabled = true;
                    this.startButton9.PerformClick();
                    if (IsDownloading())
                    {
                        this.startButton9.Enabled = false;
                    }
                }
                else
                {
                    if (Directory.Exists(Application.StartupPath + Module.br<string>(908241506u)))
                    {
                        Directory.Delete(Application.StartupPath + Module.bn<string>(3297209844u), true);
                    }
                    if (!this.isBusy)
                    {
                        MessageBox.Show(Module.bo<string>(4119372166u), Module.bp<string>(561600378u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        this.startButton9.Enabled = true;
                        this.messageLabel.Text = "";
                        this.logText = this.logText + Module.bn<string>(3365591352u) + Environment.NewLine;
                        this.ListMoveDownButton.PerformClick();
                    }
                    this.startButton9Retries = 0;
                    this.progressBar2.Value = 0;
                    this.statusLabel.Text = Module.bo<string>(278914302u);
                    this.speedLabel2.Text = Module.bp<string>(3118066190u);
                    this.percentLabel2.Text = Module.bo<string>(4093824365u);
                    this.messageLabel.Text = "";
                    this.startButton9.Enabled = true;
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (this.isBusy)
            {
                this.startButton9.Enabled = true;
                this.logText = this.logText + Module.bn<string>(3365591352u) + Environment.NewLine;
                this.ListMoveDownButton.PerformClick();
                return;
            }
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.startButton9Retries = 0;
            this.progressBar2.Value = 0;
            this.statusLabel.Text = Module.bq<string>(124780922u);
            this.speedLabel2.Text = Module.bq<string>(1867163510u);
            this.percentLabel2.Text = Module.bq<string>(2505309687u);
            this.messageLabel.Text = "";
            this.startButton9.Enabled = true;
        }
    }

    private void OnListMoveDownButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                MessageBox.Show(Module.br<string>(30616152u), Module.bo<string>(558156451u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            PauseDuringRunAll();
            if (this.isBusy && this.runAllStopRequested)
            {
                try
                {
                    ShowIdleState();
                    this.runAllStopRequested = false;
                    return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadGlobalSetting(Module.bp<string>(4123877046u));
            if (this.isBusy && DownloadForm.settingValue == Module.br<string>(1203480874u))
            {
                this.actionButton.PerformClick();
                return;
            }
            this.ListMoveDownButton.Enabled = false;
            LoadConfig(Module.bn<string>(3985178903u));
            if (!Directory.Exists(Application.StartupPath + Module.br<string>(1631918912u)))
            {
                Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(1134477369u));
            }
            else if (!File.Exists(Application.StartupPath + Module.bn<string>(3591763469u) + this.fileName2))
            {
                Directory.Delete(Application.StartupPath + Module.bq<string>(563773403u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(2003772046u));
            }
            else if (!IsDownloadNeeded(Application.StartupPath + Module.bo<string>(2032217728u) + this.fileName2, this.downloadUrl2))
            {
                this.ListMoveDownButton.Enabled = true;
                if (this.isBusy)
                {
                    this.actionButton.PerformClick();
                }
                else
                {
                    LaunchInstaller(Application.StartupPath + Module.bp<string>(1332835800u), this.fileName2);
                }
                return;
            }
            else if (this.isBusy || this.isPaused)
            {
                Directory.Delete(Application.StartupPath + Module.bn<string>(2003772046u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(1134477369u));
            }
            else
            {
                DialogResult dialogResult = MessageBox.Show(Module.bq<string>(3343766244u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(1963688412u), Module.bn<string>(1084904516u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dialogResult == DialogResult.No)
                {
                    this.ListMoveDownButton.Enabled = true;
                    LaunchInstaller(Application.StartupPath + Module.bp<string>(1332835800u), this.fileName2);
                    return;
                }
                if (dialogResult != DialogResult.Yes)
                {
                    this.ListMoveDownButton.Enabled = true;
                    return;
                }
                Directory.Delete(Application.StartupPath + Module.bn<string>(2003772046u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(563773403u));
            }
            if (!TryFetchContent(this.downloadUrl2))
            {
                if (this.isBusy)
                {
                    this.ListMoveDownButton.Enabled = true;
                    this.logText = this.logText + Module.br<string>(4276275178u) + Environment.NewLine;
                    this.actionButton.PerformClick();
                }
                else
                {
                    MessageBox.Show(Module.bn<string>(2489110383u) + Environment.NewLine + Environment.NewLine + Module.bq<string>(3121632706u), Module.bo<string>(4080762198u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.br<string>(343146585u));
                    this.ListMoveDownButton.Enabled = true;
                }
                return;
            }
            using (this.webClient = new WebClient())
            {
                this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnListMoveDownButtonDownloadCompleted);
                this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ReportDownloadProgress);
                this.downloadTimer.Start();
                this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), Application.StartupPath + Module.bo<string>(1930026524u));
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (!this.isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                this.ListMoveDownButton.Enabled = true;
                this.logText = this.logText + Module.br<string>(4276275178u) + Environment.NewLine;
                this.actionButton.PerformClick();
            }
            this.ListMoveDownButton.Enabled = true;
        }
    }

    private void ReportDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.bn<string>(1697462786u), (e.BytesReceived / 1024.0 / this.downloadTimer.Elapsed.TotalSeconds).ToString(Module.bp<string>(2488365336u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(889609371u);
        this.statusLabel.Text = string.Format(Module.bp<string>(3695598232u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751u)));
        this.totalBytes = e.TotalBytesToReceive;
    }
}
