using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Windows_Repair_Toolbox.My.Resources;

public partial class DownloadForm : Form
{
    private void RetryDownloadOnFailure(object eventSender, AsyncCompletedEventArgs eventArgs)
    {
        try
        {
            this.stopwatch.Reset();
            this.webClient = null;
            if (eventArgs.Cancelled && !this.IsInternetAvailable())
            {
                MessageBox.Show(Resources.RESOURCE_1669582159);
                if (File.Exists(Application.StartupPath + Resources.RESOURCE_282944763 + this.fileName))
                    File.Delete(Application.StartupPath + Resources.RESOURCE_282944763 + this.fileName);
                this.progressBar.Value = 0;
                this.bytesLabel.Text = Resources.RESOURCE_2914444656;
                this.speedLabel.Text = Resources.RESOURCE_3939600832;
                this.percentLabel.Text = Resources.RESOURCE_1241430882;
                this.statusGroup.Text = Resources.RESOURCE_2095396589;
                this.startButton4.Enabled = true;
            }
            else if (eventArgs.Cancelled && this.IsInternetAvailable())
            {
                MessageBox.Show(Resources.RESOURCE_982771238);
                if (File.Exists(Application.StartupPath + Resources.RESOURCE_2136304832 + this.fileName))
                    File.Delete(Application.StartupPath + Resources.RESOURCE_985005157 + this.fileName);
                this.progressBar.Value = 0;
                this.bytesLabel.Text = Resources.RESOURCE_542910478;
                this.speedLabel.Text = Resources.RESOURCE_933747176;
                this.percentLabel.Text = Resources.RESOURCE_2562652918;
                this.statusGroup.Text = Resources.RESOURCE_1932182709;
                this.startButton4.Enabled = true;
            }
            if (!eventArgs.Cancelled)
            {
                if (new FileInfo(Application.StartupPath + Resources.RESOURCE_4098841347 + this.fileName).Length != this.totalBytes)
                {
                    if (this.PrintCopies >= 2)
                    {
                        MessageBox.Show(Resources.RESOURCE_2142630551, Resources.RESOURCE_4036657852, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        this.PrintCopies = 0;
                        this.progressBar.Value = 0;
                        this.bytesLabel.Text = Resources.RESOURCE_1266035449;
                        this.speedLabel.Text = Resources.RESOURCE_4096091595;
                        this.percentLabel.Text = Resources.RESOURCE_1241430882;
                        this.statusGroup.Text = Resources.RESOURCE_283604494;
                        this.startButton4.Enabled = true;
                    }
                    else
                    {
                        this.PrintCopies++;
                        if (Directory.Exists(Application.StartupPath + Resources.RESOURCE_1821871561))
                            Directory.Delete(Application.StartupPath + Resources.RESOURCE_519326898, true);
                        this.statusGroup.Text = Resources.RESOURCE_3736244593;
                        this.startButton4.Enabled = true;
                        this.startButton4.PerformClick();
                        this.startButton4.Enabled = false;
                    }
                }
                else
                {
                    this.statusGroup.Text = Resources.RESOURCE_3224250427;
                    BackgroundWorker backgroundWorker = new BackgroundWorker();
                    backgroundWorker.DoWork += this.ValidateArchive;
                    backgroundWorker.RunWorkerCompleted += this.OnValidateCompleted;
                    backgroundWorker.RunWorkerAsync();
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            MessageBox.Show(ex.Message);
            this.startButton4.Enabled = true;
        }
    }

    private void WriteSetupLog(object eventSender, EventArgs eventArgs)
    {
        try
        {
            if (this.IsWindowsXpOrLater())
                Process.Start(Application.StartupPath + Resources.RESOURCE_1778747911);
            else if (this.IsRuntimeInstalled())
                Process.Start(Resources.RESOURCE_4183637022);
            else
                Process.Start(Resources.RESOURCE_873585888);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void LaunchDownloadedFile(object eventSender, EventArgs eventArgs)
    {
        try
        {
            this.LoadConfigXml(Resources.RESOURCE_147642002);
            Process.Start(this.sourceUrl);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenProductPage(object eventSender, EventArgs eventArgs)
    {
        try
        {
            this.LoadConfigXml(Resources.RESOURCE_292721230);
            Process.Start(this.sourceUrl);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenSupportPage(object eventSender, EventArgs eventArgs)
    {
        try
        {
            this.LoadConfigXml(Resources.RESOURCE_3229543595);
            Process.Start(this.sourceUrl);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OnLinkLabelClicked(object eventSender, LinkLabelLinkClickedEventArgs eventArgs)
    {
        this.tabs.SelectTab(Resources.RESOURCE_3638802121);
    }

    private void StartDownload6(object eventSender, EventArgs eventArgs)
    {
        try
        {
            if (this.HasWebClient())
            {
                MessageBox.Show(Resources.RESOURCE_2417737408, Resources.RESOURCE_539719851, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.ConnectButton.Enabled = false;
            this.LoadConfigXml(Resources.RESOURCE_1866416220);
            if (Directory.Exists(Application.StartupPath + Resources.RESOURCE_2480096846))
            {
                if (File.Exists(Application.StartupPath + Resources.RESOURCE_358640166 + this.targetPath))
                {
                    DialogResult dialogResult = MessageBox.Show(Resources.RESOURCE_167657971, Resources.RESOURCE_4289127410, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        this.ConnectButton.Enabled = true;
                        this.LaunchProcess(Application.StartupPath + Resources.RESOURCE_1734995353, this.targetPath);
                        this.ComponentOption18.Checked = true;
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        this.ConnectButton.Enabled = true;
                        return;
                    }
                    Directory.Delete(Application.StartupPath + Resources.RESOURCE_808049797, true);
                    Directory.CreateDirectory(Application.StartupPath + Resources.RESOURCE_2376637676);
                }
            }
            else
            {
                Directory.CreateDirectory(Application.StartupPath + Resources.RESOURCE_4167506586);
            }
            if (!this.DownloadFile(this.sourceUrl))
            {
                MessageBox.Show(Resources.RESOURCE_1122876028 + Environment.NewLine + Environment.NewLine + Resources.RESOURCE_35105312, Resources.RESOURCE_1441603817, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Resources.RESOURCE_3589359189);
                this.ConnectButton.Enabled = true;
                return;
            }
            this.ConnectButton.Text = Resources.RESOURCE_3563760567;
            using (WebClient client = this.webClient = new WebClient())
            {
                this.webClient.DownloadFileCompleted += this.OnDownloadFinished2;
                this.webClient.DownloadProgressChanged += this.OnDownloadProgressChanged23;
                this.stopwatch.Start();
                this.webClient.DownloadFileAsync(new Uri(this.sourceUrl), Application.StartupPath + Resources.RESOURCE_1534127947 + this.targetPath);
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            MessageBox.Show(ex.Message);
            this.ConnectButton.Enabled = true;
            this.ConnectButton.Text = Resources.RESOURCE_3385636431;
        }
    }

    private void OnDownloadProgressChanged23(object eventSender, DownloadProgressChangedEventArgs eventArgs)
    {
        this.speedLabel2.Text = string.Format(Resources.RESOURCE_2226178917, (eventArgs.BytesReceived / 1024d / this.stopwatch.Elapsed.TotalSeconds).ToString(Resources.RESOURCE_2951189295));
        this.progressBar2.Value = eventArgs.ProgressPercentage;
        this.percentLabel2.Text = eventArgs.ProgressPercentage.ToString() + Resources.RESOURCE_4010623490;
        this.bytesLabel2.Text = string.Format(Resources.RESOURCE_3820946375, (eventArgs.BytesReceived / 1024d / 1024d).ToString(Resources.RESOURCE_4236196385), (eventArgs.TotalBytesToReceive / 1024d / 1024d).ToString(Resources.RESOURCE_421087313));
    }

    private void OnDownloadFinished2(object eventSender, AsyncCompletedEventArgs eventArgs)
    {
        try
        {
            this.webClient = null;
            this.stopwatch.Reset();
            this.progressBar2.Value = 0;
            this.ConnectButton.Enabled = true;
            this.ConnectButton.Text = Resources.RESOURCE_3284918143;
            if (eventArgs.Cancelled && !this.IsInternetAvailable())
            {
                MessageBox.Show(Resources.RESOURCE_1669582159);
                if (File.Exists(Application.StartupPath + Resources.RESOURCE_2333346736 + this.targetPath))
                    File.Delete(Application.StartupPath + Resources.RESOURCE_1534127947 + this.targetPath);
            }
            else if (eventArgs.Cancelled && this.IsInternetAvailable())
            {
                MessageBox.Show(Resources.RESOURCE_350484343);
                if (File.Exists(Application.StartupPath + Resources.RESOURCE_103140215 + this.targetPath))
                    File.Delete(Application.StartupPath + Resources.RESOURCE_2333346736 + this.targetPath);
            }
            this.bytesLabel2.Text = Resources.RESOURCE_1955965242;
            this.speedLabel2.Text = Resources.RESOURCE_3038667837;
            this.percentLabel2.Text = Resources.RESOURCE_4265007045;
            if (!eventArgs.Cancelled)
            {
                if (eventArgs.Error != null)
                    throw eventArgs.Error;
                this.ConnectButton.Enabled = true;
                this.ConnectButton.Text = Resources.RESOURCE_3284918143;
                this.LaunchProcess(Application.StartupPath + Resources.RESOURCE_4167506586, this.targetPath);
                this.ComponentOption18.Checked = true;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
            this.ConnectButton.Enabled = true;
            this.ConnectButton.Text = Resources.RESOURCE_3385636431;
        }
    }

    private void OpenReadmeFile(object eventSender, EventArgs eventArgs)
    {
        try
        {
            this.LoadConfigXml(Resources.RESOURCE_2716127458);
            Process.Start(this.sourceUrl);
            this.ComponentOption17.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenLicenseFile(object eventSender, EventArgs eventArgs)
    {
        try
        {
            this.LoadConfigXml(Resources.RESOURCE_1033169007);
            Process.Start(this.sourceUrl);
            this.ComponentOption16.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenSetupFolder(object eventSender, EventArgs eventArgs)
    {
        try
        {
            Process.Start(Application.StartupPath + Resources.RESOURCE_3944205161);
            this.ComponentOption15.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenAppFolder(object eventSender, EventArgs eventArgs)
    {
        try
        {
            Process.Start(Application.StartupPath + Resources.RESOURCE_3379829845);
            this.ComponentOption14.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenDocumentsFolder(object eventSender, EventArgs eventArgs)
    {
        try
        {
            Process.Start(Application.StartupPath + Resources.RESOURCE_3267059024);
            this.AutoScaleCheck.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenDesktopFolder(object eventSender, EventArgs eventArgs)
    {
        try
        {
            Process.Start(Application.StartupPath + Resources.RESOURCE_107138640);
            this.ComponentOption12.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenStartMenuFolder(object eventSender, EventArgs eventArgs)
    {
        try
        {
            Process.Start(Application.StartupPath + Resources.RESOURCE_2202273261);
            this.ComponentOption08.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenProgramFolder(object eventSender, EventArgs eventArgs)
    {
        try
        {
            Process.Start(Application.StartupPath + Resources.RESOURCE_3984098489);
            this.ComponentOption09.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void LaunchInstaller(object eventSender, EventArgs eventArgs)
    {
        if (this.IsWindows7() || this.HasRegistryMarker() || this.HasLegacyFlag() || this.IsRuntimeInstalled())
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = false;
            startInfo.UseShellExecute = false;
            startInfo.FileName = Resources.RESOURCE_1165750023;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.Arguments = Resources.RESOURCE_3109919155;
            try
            {
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        try
        {
            Process.Start(Resources.RESOURCE_958404342);
            this.ComponentOption23.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenWindowsFolder(object eventSender, EventArgs eventArgs)
    {
        try
        {
            Process.Start(Resources.RESOURCE_2834994944, Environment.GetFolderPath(Environment.SpecialFolder.Windows) + Resources.RESOURCE_2037158118);
            this.ComponentOption11.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenSystemFolder(object eventSender, EventArgs eventArgs)
    {
        try
        {
            Process.Start(Resources.RESOURCE_2277704595, Resources.RESOURCE_2716129278);
            this.ComponentOption10.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void RegisterFileTypes(object eventSender, EventArgs eventArgs)
    {
        try
        {
            Process.Start(Resources.RESOURCE_598105276, Resources.RESOURCE_2084968465);
            this.ComponentOption07.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void SendUsageStatistics(object eventSender, EventArgs eventArgs)
    {
        try
        {
            this.ComponentOption30.Checked = true;
            Process.Start(Resources.RESOURCE_2593126070);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenNotesFile(object eventSender, EventArgs eventArgs)
    {
        try
        {
            this.LoadConfigXml(Resources.RESOURCE_3635967908);
            Process.Start(this.sourceUrl);
            this.ComponentOption24.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void OpenLicenseAgreement(object eventSender, EventArgs eventArgs)
    {
        try
        {
            this.LoadConfigXml(Resources.RESOURCE_1131217080);
            Process.Start(this.sourceUrl);
            this.ComponentOption25.Checked = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void EnableAutoStart(object eventSender, EventArgs eventArgs)
    {
        try
        {
            this.ComponentOption26.Checked = true;
            Process.Start(Application.StartupPath + Resources.RESOURCE_3380705824);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }
}
