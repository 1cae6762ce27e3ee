using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using AForge.Video;
using AForge.Video.DirectShow;

public partial class DownloadForm : Form
{
    private void StartDownload11(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                MessageBox.Show(Module.bo<string>(256650760u), Module.br<string>(1803718317u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            OptionButtonXl.Enabled = false;
            LoadConfig(Module.br<string>(2412539345u));
            if (!TryDownloadData(downloadUrl2))
            {
                LoadConfig(Module.bp<string>(1400385939u));
                MessageBox.Show(Module.bo<string>(256650760u), Module.br<string>(1803718317u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            RunInstaller(Application.StartupPath + Module.bq<string>(608215410u), Module.bp<string>(251694653u));
            crashReportCheck.Checked = true;
            OptionButtonXl.Enabled = true;
            Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(608215410u));
            LoadConfig(Module.bp<string>(1929708525u));
            if (Directory.Exists(Application.StartupPath + Module.bp<string>(2232709161u)))
            {
                if (File.Exists(Application.StartupPath + Module.br<string>(1459838852u)))
                {
                    OptionButtonXl.Enabled = true;
                    RunInstaller(Application.StartupPath + Module.bq<string>(608215410u), Module.bp<string>(251694653u));
                    crashReportCheck.Checked = true;
                    return;
                }
                Directory.Delete(Application.StartupPath + Module.bo<string>(2935571596u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(608215410u));
            }
            else
            {
                Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(3073897149u));
            }

            if (!Environment.Is64BitOperatingSystem)
            {
                LoadConfig(Module.bp<string>(1929708525u));
                if (!TryDownloadData(downloadUrl2))
                {
                    MessageBox.Show(Module.bp<string>(1162042295u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(4164725024u), Module.bp<string>(2662099131u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bn<string>(4252765390u));
                    OptionButtonXl.Enabled = true;
                    return;
                }
            }
            else
            {
                LoadConfig(Module.br<string>(2412539345u));
                if (!TryDownloadData(downloadUrl2))
                {
                    MessageBox.Show(Module.br<string>(1937755325u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(2892830534u), Module.bn<string>(4292215679u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(3015985785u));
                    OptionButtonXl.Enabled = true;
                    return;
                }
            }

            if (!Environment.Is64BitOperatingSystem)
            {
                LoadConfig(Module.bq<string>(1515746606u));
                OptionButtonXl.Text = Module.br<string>(3421527662u);
                WebClient client = webClient = new WebClient();
                using (client)
                {
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted60);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgress6);
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.bo<string>(3622854153u));
                }
            }
            else
            {
                LoadConfig(Module.br<string>(2412539345u));
                OptionButtonXl.Text = Module.bq<string>(2777827297u);
                WebClient client = webClient = new WebClient();
                using (client)
                {
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted60);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgress6);
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.br<string>(884623460u));
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            OptionButtonXl.Enabled = true;
            OptionButtonXl.Text = Module.bp<string>(85759311u);
        }
    }

    private void OnDownloadProgress6(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel3.Text = string.Format(Module.bn<string>(294455189u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bp<string>(2376597238u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.br<string>(2142521594u);
        bytesLabel.Text = string.Format(Module.bq<string>(116565489u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bn<string>(3482651661u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(2989800290u)));
    }

    private void OnDownloadCompleted60(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            stopwatch.Stop();
            webClient = null;
            if (!e.Cancelled)
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(ExtractPackage);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnExtractCompleted4);
                worker.RunWorkerAsync();
            }
            else if (HasInternetConnection())
            {
                MessageBox.Show(Module.bo<string>(338378706u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.br<string>(884623460u)))
                {
                    File.Delete(Application.StartupPath + Module.br<string>(884623460u));
                }
                progressBar2.Value = 0;
                bytesLabel.Text = Module.bp<string>(175944494u);
                speedLabel3.Text = Module.bo<string>(971633029u);
                percentLabel2.Text = Module.bn<string>(3113728053u);
                OptionButtonXl.Enabled = true;
                OptionButtonXl.Text = Module.bp<string>(85759311u);
            }
            else
            {
                MessageBox.Show(Module.bn<string>(2501140739u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bq<string>(942603071u)))
                {
                    File.Delete(Application.StartupPath + Module.bq<string>(942603071u));
                }
                progressBar2.Value = 0;
                bytesLabel.Text = Module.bo<string>(502520193u);
                speedLabel3.Text = Module.bp<string>(4051408322u);
                percentLabel2.Text = Module.bn<string>(3113728053u);
                OptionButtonXl.Enabled = true;
                OptionButtonXl.Text = Module.bn<string>(1646195403u);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            OptionButtonXl.Enabled = true;
            progressBar2.Value = 0;
            bytesLabel.Text = Module.bq<string>(176105111u);
            OptionButtonXl.Text = Module.br<string>(2158151749u);
            speedLabel3.Text = Module.bp<string>(4051408322u);
            percentLabel2.Text = Module.bn<string>(3113728053u);
        }
    }

    private void StartCapture(object sender, EventArgs e)
    {
        try
        {
            ControlButtonUe.Enabled = false;
            videoSource = new VideoCaptureDevice(videoDevices[deviceComboBox.SelectedIndex].MonikerString);
            videoSource.NewFrame += new NewFrameEventHandler(OnNewFrame);
            videoSource.Start();
        }
        catch (Exception)
        {
            MessageBox.Show(Module.bq<string>(2524335864u), Module.bn<string>(854260633u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            ControlButtonUe.Enabled = true;
        }
    }

    private void OnNewFrame(object sender, NewFrameEventArgs eventArgs)
    {
        try
        {
            Bitmap frame = (Bitmap)eventArgs.Frame.Clone();
            previewBox.Image = frame;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ControlButtonUe.Enabled = true;
        }
    }

    private void StopCapture(object sender, EventArgs e)
    {
        try
        {
            if (videoSource != null && videoSource.IsRunning)
            {
                videoSource.SignalToStop();
                previewBox.Image = null;
                ControlButtonUe.Enabled = true;
            }
        }
        catch (Exception)
        {
            ControlButtonUe.Enabled = true;
        }
    }

    private void OpenSourceLink(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            LoadConfig(Module.bp<string>(3481611201u));
            Process.Start(downloadUrl2);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void StartRecording(object sender, EventArgs e)
    {
        try
        {
            ControlButtonUk.Enabled = false;
            brightnessLabel.Visible = true;
            MciSendString(Module.bn<string>(2385728918u), null, 0, 0);
            MciSendString(Module.br<string>(3582134328u), null, 0, 0);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ControlButtonUk.Enabled = true;
        }
    }

    private void StopRecording(object sender, EventArgs e)
    {
        try
        {
            brightnessLabel.Visible = false;
            MciSendString(Module.bq<string>(1162142991u), null, 0, 0);
            if (Directory.Exists(Application.StartupPath + Module.br<string>(2863115088u)))
            {
                Directory.Delete(Application.StartupPath + Module.bo<string>(2172045853u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(666370780u));
            }
            else
            {
                Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(1548822538u));
            }
            string recordingPath = Application.StartupPath + Module.bo<string>(3447330673u);
            MciSendString(Module.bq<string>(2918860533u) + recordingPath + Module.bq<string>(3886528737u), null, 0, 0);
            MciSendString(Module.bn<string>(4223490860u), null, 0, 0);
            ControlButtonUk.Enabled = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ControlButtonUk.Enabled = true;
        }
    }

    private void OpenHelp(object sender, EventArgs e)
    {
        try
        {
            if (File.Exists(Application.StartupPath + Module.bn<string>(2998316232u)))
            {
                Process.Start(Application.StartupPath + Module.bp<string>(1129319070u));
            }
            else
            {
                MessageBox.Show(Module.bn<string>(2260469016u));
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OpenContactLink(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            LoadConfig(Module.br<string>(2935017012u));
            Process.Start(downloadUrl2);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void SaveDocument(object sender, EventArgs e)
    {
        using (SaveFileDialog dialog = new SaveFileDialog())
        {
            dialog.Filter = Module.bn<string>(1828915457u);
            dialog.FilterIndex = 0;
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    logBox.SaveFile(dialog.FileName, RichTextBoxStreamType.RichText);
                    documentPath = Path.GetFullPath(dialog.FileName);
                }
                catch (IOException ex)
                {
                    MessageBox.Show(Module.bo<string>(1871462591u) + ex.Message, Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                catch (ArgumentException ex)
                {
                    MessageBox.Show(Module.bq<string>(2799781289u) + ex.Message, Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
    }

    private void LoadDocument(object sender, EventArgs e)
    {
        AutoSaveState state = new AutoSaveState();
        state.Owner = this;
        if (documentPath == "")
        {
            saveToolButton.PerformClick();
            return;
        }
        if (!IsFileLocked(new FileInfo(documentPath)))
        {
            try
            {
                logBox.SaveFile(documentPath, RichTextBoxStreamType.RichText);
                networkStatusLabel.Visible = true;
                state.HideTimer = new System.Windows.Forms.Timer();
                state.HideTimer.Interval = 2000;
                state.HideTimer.Tick += new EventHandler(state.OnTimerTick);
                state.HideTimer.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(Module.bq<string>(2829551100u) + ex.Message);
            }
        }
    }
}
