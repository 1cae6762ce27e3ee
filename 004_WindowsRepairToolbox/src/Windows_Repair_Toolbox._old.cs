using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{

    private void OnProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel3.Text = string.Format("{0} KB/s", (e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString("N2"));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        this.bytesLabel.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("N2"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("N2"));
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted4(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.webClient = null;
            this.stopwatch.Reset();
            this.progressBar2.Value = 0;
            this.installButton.Enabled = true;
            if (e.Cancelled)
            {
                if (this.HasInternetConnection())
                {
                    MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.gpuTempReading = 0;
                    this.progressBar2.Value = 0;
                    this.installButton.Enabled = true;
                    this.bytesLabel.Text = "0 MB / 0 MB";
                    this.speedLabel3.Text = "0 KB/s";
                    this.percentLabel2.Text = "0%";
                    this.messageLabel.Text = "";
                    return;
                }
                MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Path.Combine(Application.StartupPath, "")))
                    File.Delete(Path.Combine(Application.StartupPath, ""));
                if (this.isBusy)
                    this.ResetState();
            }
            this.bytesLabel.Text = "0 MB / 0 MB";
            this.speedLabel3.Text = "0 KB/s";
            this.percentLabel2.Text = "0%";
            this.messageLabel.Text = "";
            if (e.Cancelled)
                return;
            if (new FileInfo(Path.Combine(Application.StartupPath, "")).Length != this.totalBytes)
            {
                if (this.gpuTempReading < 2)
                {
                    this.gpuTempReading++;
                    if (Directory.Exists(Path.Combine(Application.StartupPath, "")))
                        Directory.Delete(Path.Combine(Application.StartupPath, ""), true);
                    this.messageLabel.Text = "";
                    this.installButton.Enabled = true;
                    this.installButton.PerformClick();
                    this.installButton.Enabled = false;
                    return;
                }
                if (Directory.Exists(Path.Combine(Application.StartupPath, "")))
                    Directory.Delete(Path.Combine(Application.StartupPath, ""), true);
                if (this.isBusy)
                {
                    this.installButton.Enabled = true;
                    this.messageLabel.Text = "";
                    this.logText = this.logText + "" + Environment.NewLine;
                    this.closeButton8.PerformClick();
                }
                else
                    MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.gpuTempReading = 0;
                this.progressBar2.Value = 0;
                this.installButton.Enabled = true;
                this.bytesLabel.Text = "0 MB / 0 MB";
                this.speedLabel3.Text = "0 KB/s";
                this.percentLabel2.Text = "0%";
                this.messageLabel.Text = "";
                return;
            }
            this.installButton.Enabled = true;
            if (this.isBusy)
            {
                this.closeButton8.PerformClick();
                return;
            }
            this.RunInstaller(Path.Combine(Application.StartupPath, ""), "");
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (this.isBusy)
            {
                this.installButton.Enabled = true;
                this.logText = this.logText + "" + Environment.NewLine;
                this.closeButton8.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.gpuTempReading = 0;
                this.progressBar2.Value = 0;
                this.installButton.Enabled = true;
                this.bytesLabel.Text = "0 MB / 0 MB";
                this.speedLabel3.Text = "0 KB/s";
                this.percentLabel2.Text = "0%";
                this.messageLabel.Text = "";
            }
        }
    }

    private void StartDownload2(object sender, EventArgs e)
    {
        try
        {
            if (this.IsDownloading())
            {
                MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.UpdateElapsedTimer();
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
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            this.ReadVersionInfo("");
            if (this.isBusy && DownloadForm.sourceUrl == "")
            {
                this.cancelButton19.PerformClick();
                return;
            }
            this.closeButton8.Enabled = false;
            this.LoadConfig("");
            if (Directory.Exists(Path.Combine(Application.StartupPath, "")))
            {
                if (File.Exists(Application.StartupPath + "" + this.fileName))
                {
                    if (this.IsDownloadNeeded(Application.StartupPath + "" + this.fileName, this.downloadUrl2))
                    {
                        if (!this.isBusy && !this.isPaused)
                        {
                            DialogResult dialogResult = MessageBox.Show("" + Environment.NewLine + Environment.NewLine + "", "Do you want to download and install it automatically for the user now?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (dialogResult == DialogResult.No)
                            {
                                this.closeButton8.Enabled = true;
                                this.RunInstaller(Path.Combine(Application.StartupPath, ""), this.fileName);
                                return;
                            }
                            if (dialogResult != DialogResult.Yes)
                            {
                                this.closeButton8.Enabled = true;
                                return;
                            }
                        }
                        Directory.Delete(Path.Combine(Application.StartupPath, ""), true);
                        Directory.CreateDirectory(Path.Combine(Application.StartupPath, ""));
                    }
                    else
                    {
                        if (this.isBusy)
                        {
                            this.closeButton8.Enabled = true;
                            this.cancelButton19.PerformClick();
                            return;
                        }
                        this.closeButton8.Enabled = true;
                        this.RunInstaller(Path.Combine(Application.StartupPath, ""), this.fileName);
                        return;
                    }
                }
                else
                {
                    Directory.Delete(Path.Combine(Application.StartupPath, ""), true);
                    Directory.CreateDirectory(Path.Combine(Application.StartupPath, ""));
                }
            }
            else
                Directory.CreateDirectory(Path.Combine(Application.StartupPath, ""));
            if (!this.TryDownloadData(this.downloadUrl2))
            {
                if (this.isBusy)
                {
                    this.closeButton8.Enabled = true;
                    this.logText = this.logText + "" + Environment.NewLine;
                    this.cancelButton19.PerformClick();
                    return;
                }
                MessageBox.Show("" + Environment.NewLine + Environment.NewLine + "", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "");
                this.closeButton8.Enabled = true;
                return;
            }
            using (this.webClient = new WebClient())
            {
                this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnDownloadCompleted5);
                this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnProgressChanged);
                this.stopwatch.Start();
                this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), Path.Combine(Application.StartupPath, ""));
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (this.isBusy)
            {
                this.closeButton8.Enabled = true;
                this.logText = this.logText + "" + Environment.NewLine;
                this.cancelButton19.PerformClick();
            }
            else
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.closeButton8.Enabled = true;
        }
    }
}
