using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadCompleted21(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            if (IsAsyncCancelled(e))
            {
                if (!CanReachInternet())
                {
                    ShowMessage(Module.bu<string>(1392605816u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(3250112137u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bv<string>(1390395247u)));
                    }
                    SetProgressBarValue(this.progressBar, 0);
                    SetControlText(this.statusLabel, Module.bt<string>(2800523112u));
                    SetControlText(this.speedLabel, Module.bt<string>(2239868836u));
                    SetControlText(this.percentLabel, Module.bs<string>(718597002u));
                    SetControlText(this.messageLabel, "");
                    if (this.isBusy2)
                    {
                        ResetInterface();
                    }
                    SetControlEnabled(this.cancelButton13, true);
                    return;
                }

                ShowMessage(Module.bv<string>(3242045647u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(839465067u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bw<string>(839465067u)));
                }
                SetProgressBarValue(this.progressBar, 0);
                SetControlText(this.statusLabel, Module.bs<string>(360872741u));
                SetControlText(this.speedLabel, Module.bw<string>(3638864962u));
                SetControlText(this.percentLabel, Module.bv<string>(3663837993u));
                SetControlText(this.messageLabel, "");
                if (this.isBusy2)
                {
                    ResetInterface();
                }
                SetControlEnabled(this.cancelButton13, true);
                return;
            }

            if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bs<string>(3066166616u)))) == this.totalBytes)
            {
                if (!this.isBusy2)
                {
                    SetControlText(this.statusLabel2, Module.bs<string>(758091235u));
                }
                BackgroundWorker worker = CreateWorker();
                AddDoWorkHandler(worker, HandlerCache.WorkHandler17 ?? (HandlerCache.WorkHandler17 = new DoWorkEventHandler(HandlerCache.Instance.AddArchiveEntries)));
                AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnScanCompleted));
                StartWorker(worker);
                return;
            }

            if (this.retryCount25 < 2)
            {
                this.retryCount25++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(1251961085u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(1573241862u)), true);
                }
                SetControlText(this.messageLabel, Module.bs<string>(3742120905u));
                SetControlEnabled(this.cancelButton13, true);
                ClickButton(this.cancelButton13);
                SetControlEnabled(this.cancelButton13, false);
                return;
            }

            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bv<string>(3368654329u))))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(1251961085u)), true);
            }
            if (this.isBusy2)
            {
                SetControlEnabled(this.cancelButton13, true);
                SetControlText(this.messageLabel, "");
                this.logText = ConcatThreeStrings(this.logText, Module.bv<string>(719184810u), GetNewLine());
                ClickButton(this.startButton5);
            }
            else
            {
                ShowMessage(Module.bw<string>(2643726270u), Module.bt<string>(3191832353u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.retryCount25 = 0;
            SetProgressBarValue(this.progressBar, 0);
            SetControlText(this.statusLabel, Module.bv<string>(1842166688u));
            SetControlText(this.speedLabel, Module.bu<string>(478830171u));
            SetControlText(this.percentLabel, Module.bv<string>(3663837993u));
            SetControlText(this.messageLabel, "");
            SetControlEnabled(this.cancelButton13, true);
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (!this.isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(this.cancelButton13, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bu<string>(3671747221u), GetNewLine());
                ClickButton(this.startButton5);
            }
            this.retryCount25 = 0;
            SetProgressBarValue(this.progressBar, 0);
            SetControlText(this.statusLabel, Module.bs<string>(360872741u));
            SetControlText(this.speedLabel, Module.bt<string>(2239868836u));
            SetControlText(this.percentLabel, Module.bu<string>(4042727670u));
            SetControlText(this.messageLabel, "");
            SetControlEnabled(this.cancelButton13, true);
        }
    }

    private void OnLaunchClick2(object sender, EventArgs e)
    {
        try
        {
            LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bu<string>(2666569371u)), Module.bs<string>(3941868234u));
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnOpenClick(object sender, EventArgs e)
    {
        try
        {
            LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(4256113026u)), Module.bu<string>(3306236963u));
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnVisitSiteClick(object sender, EventArgs e)
    {
        try
        {
            StartProcessByPath(Module.bt<string>(2319070497u));
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnVisitSupportClick(object sender, EventArgs e)
    {
        try
        {
            StartProcessByPath(Module.bu<string>(656065828u));
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnCheckUpdateClick(object sender, EventArgs e)
    {
        try
        {
            if (IsFrameworkInstalled())
            {
                StartProcessByPath(Module.bw<string>(3030215918u));
                return;
            }
            StartProcessByPath(Module.bt<string>(1107701719u));
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnRegisterClick(object sender, EventArgs e)
    {
        try
        {
            StartProcessWithArguments(Module.bs<string>(1911729203u), Module.bu<string>(1935401012u));
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnHelpClick(object sender, EventArgs e)
    {
        try
        {
            if (IsFrameworkInstalled())
            {
                ShowMessage(Module.bw<string>(1148103053u), Module.bs<string>(316826180u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                StartProcessByPath(Module.bv<string>(3614273147u));
                return;
            }
            ShowSimpleMessage(Module.bt<string>(1297968631u));
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnStartDownloadClick(object sender, EventArgs e)
    {
        try
        {
            if (IsClientActive())
            {
                ShowMessage(Module.bt<string>(3531151380u), Module.bv<string>(1573162846u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            ajd();
            if (this.isBusy2 && this.isInstallPending)
            {
                try
                {
                    ResetInterface();
                    this.isInstallPending = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadGlobalSetting(Module.bu<string>(2305543684u));
            if (this.isBusy2 && StringsEqual(DownloadForm.installPath, Module.bt<string>(1650662051u)))
            {
                ClickButton(this.actionButton5);
                return;
            }
            try
            {
                Process[] processes = GetProcessesByName(Module.bs<string>(1514510709u));
                for (int i = 0; i < processes.Length; i++)
                {
                    KillProcess(processes[i]);
                }
            }
            catch (Exception)
            {
            }
            SetControlEnabled(this.startButton5, false);

            LoadSettingsFromXml(Module.bs<string>(1196280681u));
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(1879332040u))))
            {
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bt<string>(1622109542u)));
            }
            if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(451480136u), this.fileName)))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(1879332040u)), true);
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(281605986u)));
            }
            else if (IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(107701879u), this.fileName), this.downloadUrl))
            {
                if (this.isBusy2 || this.isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(2669821917u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(281605986u)));
                }
                else
                {
                    DialogResult result = ShowMessage(ConcatFourStrings(Module.bv<string>(2034126694u), GetNewLine(), GetNewLine(), Module.bt<string>(1137595290u)), Module.bt<string>(4051848773u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.No)
                    {
                        SetControlEnabled(this.startButton5, true);
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(3387888672u)), this.fileName);
                        return;
                    }
                    if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(this.startButton5, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(281605986u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(2669821917u)));
                }
            }
            else
            {
                if (this.isBusy2)
                {
                    SetControlEnabled(this.startButton5, true);
                    ClickButton(this.actionButton5);
                    return;
                }
                SetControlEnabled(this.startButton5, true);
                LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bu<string>(2300861989u)), this.fileName);
                return;
            }

            if (!TryDownloadFile(this.downloadUrl))
            {
                if (this.isBusy2)
                {
                    SetControlEnabled(this.startButton5, true);
                    this.logText = ConcatThreeStrings(this.logText, Module.bs<string>(2148694601u), GetNewLine());
                    ClickButton(this.actionButton5);
                    return;
                }
                ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(3332844317u), GetNewLine(), GetNewLine(), Module.bw<string>(1573588302u)), Module.bv<string>(1558773767u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bv<string>(4152280831u));
                SetControlEnabled(this.startButton5, true);
                return;
            }

            WebClient client = this.webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(OnDownloadCompleted22));
                AddDownloadProgressChangedHandler(this.webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged19));
                StartStopwatch(this.stopwatch);
                DownloadFileAsyncToPath(this.webClient, CreateUri(this.downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1112929010u), this.archiveFileName));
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
            this.webClient = null;
            SetControlEnabled(this.startButton5, true);
            if (!this.isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                this.logText = ConcatThreeStrings(this.logText, Module.bt<string>(3310361940u), GetNewLine());
                ClickButton(this.actionButton5);
            }
            SetControlEnabled(this.startButton5, true);
        }
    }

    private void OnDownloadProgressChanged19(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel.Text = string.Format(Module.bw<string>(4266235917u), (e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.bt<string>(3198834028u)));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage + Module.bv<string>(43978638u);
        this.statusLabel.Text = string.Format(Module.bv<string>(3414419902u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(2946098334u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bv<string>(749163905u)));
        this.totalBytes = e.TotalBytesToReceive;
    }
}
