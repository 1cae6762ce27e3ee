using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void StartUpdate3(object sender, EventArgs e)
    {
        try
        {
            if (IsClientActive())
            {
                ShowMessage(Module.bv<string>(230741972u), Module.bt<string>(267432410u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            LoadGlobalSetting(Module.bw<string>(2799471456u));
            if (this.isBusy2 && StringsEqual(installPath, Module.bw<string>(386617025u)))
            {
                this.isBusy2 = false;
                SetSelectedTab(this.mainTabs, this.logTab3);
                DateTime waitStart = DateTime.Now;
                while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                {
                    ProcessEvents();
                    SleepThread(1);
                }
                this.isBusy2 = true;
                this.BoldToolButton.PerformClick();
                return;
            }
            this.startButton6.Enabled = false;
            LoadSettingsFromXml(Module.bu<string>(3036416357u));
            if (!Directory.Exists(Application.StartupPath + Module.bv<string>(3332081163u)))
            {
                Directory.CreateDirectory(Application.StartupPath + Module.bs<string>(4090063236u));
            }
            if (File.Exists(Application.StartupPath + Module.bs<string>(2028613012u) + this.fileName))
            {
                if (!IsRemoteSizeLarger(Application.StartupPath + Module.bv<string>(3581793947u) + this.fileName, this.downloadUrl))
                {
                    if (this.isBusy2)
                    {
                        this.startButton6.Enabled = true;
                        this.isBusy2 = false;
                        this.mainTabs.SelectedTab = this.logTab3;
                        DateTime pauseStart = DateTime.Now;
                        while (DateTime.Now.Subtract(pauseStart).Seconds < 1)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                        this.isBusy2 = true;
                        this.BoldToolButton.PerformClick();
                        return;
                    }
                    this.startButton6.Enabled = true;
                    LaunchExecutable(Application.StartupPath + Module.bw<string>(1511564303u), this.fileName);
                    this.launchCheck.Checked = true;
                    return;
                }
                if (this.isBusy2 || this.isPaused)
                {
                    Directory.Delete(Application.StartupPath + Module.bu<string>(4224152212u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bt<string>(2263306541u));
                }
                else
                {
                    DialogResult answer = MessageBox.Show(Module.bw<string>(2548537028u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(754398716u), Module.bw<string>(164527399u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        this.startButton6.Enabled = true;
                        LaunchExecutable(Application.StartupPath + Module.bs<string>(4090063236u), this.fileName);
                        this.launchCheck.Checked = true;
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        this.startButton6.Enabled = true;
                        return;
                    }
                    Directory.Delete(Application.StartupPath + Module.bu<string>(4224152212u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bw<string>(1511564303u));
                }
            }
            else
            {
                Directory.Delete(Application.StartupPath + Module.bt<string>(2263306541u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bt<string>(2263306541u));
            }
            if (!TryDownloadFile(this.downloadUrl))
            {
                if (this.isBusy2)
                {
                    this.startButton6.Enabled = true;
                    this.logText = this.logText + Module.bw<string>(973566186u) + Environment.NewLine;
                    this.isBusy2 = false;
                    this.mainTabs.SelectedTab = this.logTab3;
                    DateTime retryStart = DateTime.Now;
                    while (DateTime.Now.Subtract(retryStart).Seconds < 1)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                    }
                    this.isBusy2 = true;
                    this.BoldToolButton.PerformClick();
                    return;
                }
                MessageBox.Show(Module.bt<string>(631447056u) + Environment.NewLine + Environment.NewLine + Module.bs<string>(1794045949u), Module.bu<string>(1940329112u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bw<string>(1475462950u));
                this.startButton6.Enabled = true;
                return;
            }
            this.startButton6.Text = Module.bv<string>(15495173u);
            using (WebClient client = this.webClient = new WebClient())
            {
                this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.HandleDownloadCompleted5);
                this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.HandleDownloadProgress4);
                this.stopwatch.Start();
                this.webClient.DownloadFileAsync(new Uri(this.downloadUrl), Application.StartupPath + Module.bu<string>(2936932068u) + this.fileName);
            }
        }
        catch (Exception x)
        {
            this.webClient = null;
            if (this.isBusy2)
            {
                this.startButton6.Enabled = true;
                this.logText = this.logText + Module.bv<string>(2795667340u) + Environment.NewLine;
                this.isBusy2 = false;
                this.mainTabs.SelectedTab = this.logTab3;
                DateTime errorStart = DateTime.Now;
                while (DateTime.Now.Subtract(errorStart).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                this.isBusy2 = true;
                this.BoldToolButton.PerformClick();
            }
            else
            {
                MessageBox.Show(x.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.startButton6.Enabled = true;
            this.startButton6.Text = Module.bt<string>(1447815999u);
        }
    }

    private void HandleDownloadProgress4(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel.Text = string.Format(Module.bv<string>(3050085641u), (GetBytesReceived(e) / 1024d / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bt<string>(3198834028u)));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bw<string>(3909989356u);
        this.statusLabel.Text = string.Format(Module.bv<string>(3414419902u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bt<string>(417742439u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bs<string>(1831264018u)));
    }

    private void HandleDownloadCompleted5(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            if (IsAsyncCancelled(e))
            {
                if (!CanReachInternet())
                {
                    ShowMessage(Module.bw<string>(1226010531u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3581793947u), this.fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2028613012u), this.fileName));
                    }
                    SetProgressBarValue(this.progressBar, 0);
                    SetControlText(this.statusLabel, Module.bs<string>(360872741u));
                    SetControlText(this.speedLabel, Module.bu<string>(478830171u));
                    SetControlText(this.percentLabel, Module.bu<string>(4042727670u));
                    if (this.isBusy2)
                    {
                        ResetInterface();
                    }
                    SetControlEnabled(this.startButton6, true);
                    SetControlText(this.startButton6, Module.bs<string>(2586084602u));
                }
                else if (CanReachInternet())
                {
                    ShowMessage(Module.bt<string>(888336489u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3581793947u), this.fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(977221949u), this.fileName));
                    }
                    SetProgressBarValue(this.progressBar, 0);
                    SetControlText(this.statusLabel, Module.bs<string>(360872741u));
                    SetControlText(this.speedLabel, Module.bs<string>(42642713u));
                    SetControlText(this.percentLabel, Module.bw<string>(251061805u));
                    if (this.isBusy2)
                    {
                        ResetInterface();
                    }
                    SetControlEnabled(this.startButton6, true);
                    SetControlText(this.startButton6, Module.bu<string>(3759404070u));
                }
            }
            SetControlText(this.statusLabel, Module.bs<string>(360872741u));
            SetControlText(this.speedLabel, Module.bv<string>(2992627556u));
            SetControlText(this.percentLabel, Module.bu<string>(4042727670u));
            if (!IsAsyncCancelled(e))
            {
                if (e.Error != null)
                {
                    throw e.Error;
                }
                try
                {
                    SetControlText(this.startButton6, Module.bw<string>(876936797u));
                    SetControlEnabled(this.startButton6, true);
                    TouchFiles(ConcatStrings(GetStartupPath(), Module.bu<string>(4224152212u)));
                    if (!this.isBusy2)
                    {
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(1511564303u)), this.fileName);
                        if (!this.isBusy2)
                        {
                            this.launchCheck.Checked = true;
                        }
                    }
                    else
                    {
                        this.isBusy2 = false;
                        SetSelectedTab(this.mainTabs, this.logTab3);
                        DateTime restartStart = DateTime.Now;
                        while (DateTime.Now.Subtract(restartStart).Seconds < 1)
                        {
                            ProcessEvents();
                            SleepThread(1);
                        }
                        this.isBusy2 = true;
                        this.BoldToolButton.PerformClick();
                    }
                    this.progressBar.Value = 0;
                    this.statusLabel.Text = Module.bv<string>(1842166688u);
                    this.speedLabel.Text = Module.bt<string>(2239868836u);
                    this.percentLabel.Text = Module.bs<string>(718597002u);
                }
                catch (Exception launchError)
                {
                    if (!this.isBusy2)
                    {
                        MessageBox.Show(launchError.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        this.startButton6.Enabled = true;
                        this.logText = this.logText + Module.bv<string>(2795667340u) + Environment.NewLine;
                        this.isBusy2 = false;
                        this.mainTabs.SelectedTab = this.logTab3;
                        DateTime launchRetryStart = DateTime.Now;
                        while (DateTime.Now.Subtract(launchRetryStart).Seconds < 1)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                        this.isBusy2 = true;
                        this.BoldToolButton.PerformClick();
                    }
                    this.progressBar.Value = 0;
                    this.statusLabel.Text = Module.bs<string>(360872741u);
                    this.speedLabel.Text = Module.bv<string>(2992627556u);
                    this.percentLabel.Text = Module.bv<string>(3663837993u);
                    this.startButton6.Enabled = true;
                    this.startButton6.Text = Module.bs<string>(2586084602u);
                }
            }
        }
        catch (Exception x)
        {
            this.webClient = null;
            if (!this.isBusy2)
            {
                MessageBox.Show(x.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                this.startButton6.Enabled = true;
                this.logText = this.logText + Module.bs<string>(3022797329u) + Environment.NewLine;
                this.isBusy2 = false;
                this.mainTabs.SelectedTab = this.logTab3;
                DateTime failureStart = DateTime.Now;
                while (DateTime.Now.Subtract(failureStart).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                this.isBusy2 = true;
                this.BoldToolButton.PerformClick();
            }
            this.progressBar.Value = 0;
            this.statusLabel.Text = Module.bs<string>(360872741u);
            this.speedLabel.Text = Module.bs<string>(42642713u);
            this.percentLabel.Text = Module.bu<string>(4042727670u);
            this.startButton6.Text = Module.bt<string>(1447815999u);
            this.startButton6.Enabled = true;
        }
    }

    private void ApplyOptions(object sender, EventArgs e)
    {
        try
        {
            LoadSettingsFromXml(Module.bt<string>(887161723u));
            StartProcessByPath(this.downloadUrl);
            SetCheckBoxChecked(this.autoStartCheck, true);
        }
        catch (Exception x)
        {
            ShowMessage(GetExceptionMessage(x), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
}
