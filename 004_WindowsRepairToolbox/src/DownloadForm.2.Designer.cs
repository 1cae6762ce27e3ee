using System.ComponentModel;

public partial class DownloadForm : System.Windows.Forms.Form
{
    private void WriteReport()
    {
        try
        {
            using (System.IO.StreamWriter writer = this.CreateStreamWriter(this.ConcatStrings(this.GetStartupPath(), Module.bu<string>(3129149149u)), false))
            {
                this.WriteFormattedLine(writer, Module.bw<string>(3562383677u), this.GetControlText(this.urlLabel));
                this.WriteTextLine(writer, "");
                this.WriteTextLine(writer, Module.bt<string>(2646522489u));
                if (this.OverwriteFilesCheck.Checked)
                    this.WriteTextLine(writer, Module.bv<string>(2056605474u));
                if (this.IncludeScriptsCheck.Checked)
                    this.WriteTextLine(writer, Module.bs<string>(912870387u));
                if (this.IncludeVideosCheck.Checked && this.IncrementalRadio.Checked)
                    this.WriteTextLine(writer, Module.bv<string>(1155562697u));
                if (this.IncludeVideosCheck.Checked && this.MirrorRadio.Checked)
                    this.WriteTextLine(writer, Module.bs<string>(3934917571u));
                if (this.IncludeImagesCheck.Checked && this.ModeMultiRadio.Checked)
                    this.WriteTextLine(writer, Module.bu<string>(3578521619u));
                if (this.IncludeImagesCheck.Checked && this.FullRadio.Checked)
                    this.WriteTextLine(writer, Module.bw<string>(1709115614u));
                if (this.RefreshCheck.Checked)
                    this.WriteTextLine(writer, Module.bw<string>(3340280097u));
                if (this.DesktopCheckBox.Checked)
                    this.WriteTextLine(writer, Module.bt<string>(3447547020u));
                if (this.ArchiveCheckBox.Checked)
                    this.WriteTextLine(writer, Module.bw<string>(705322086u));
                this.WriteTextLine(writer, "");
                if (this.StringsEqual(this.GetControlText(this.SubjectTextBox), string.Empty))
                    this.WriteTextLine(writer, Module.bw<string>(2114382989u));
                else
                    this.WriteFormattedLine(writer, Module.bv<string>(1135976946u), this.GetControlText(this.SubjectTextBox));
                this.WriteTextLine(writer, "");
                writer.WriteLine(Module.bv<string>(3072564421u), System.DateTime.Now.ToShortTimeString());
                writer.WriteLine("");
                writer.Close();
            }

            this.StartDownload8();
        }
        catch (System.Exception ex)
        {
            System.Windows.Forms.MessageBox.Show(ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            this.RefreshControlStates();
        }
    }

    private void StartDownload8()
    {
        try
        {
            if (this.StringsDiffer(this.GetControlText(this.statusGroup), Module.bt<string>(3930008105u)))
                this.SetControlText(this.statusGroup, Module.bw<string>(232270124u));

            using (System.IO.StreamWriter writer = this.CreateStreamWriter(this.ConcatStrings(this.GetStartupPath(), Module.bs<string>(2990253759u)), true))
            {
                writer.WriteLine(Module.bs<string>(2343767431u), System.DateTime.Now.ToShortTimeString());
                writer.Close();
            }

            if (System.Environment.Is64BitOperatingSystem)
            {
                this.LoadSettingsFromXml(Module.bv<string>(1750832004u));
                this.webClient = new System.Net.WebClient();
                using (var webClient1 = this.webClient)
                {
                    webClient1.DownloadFileCompleted += (new System.ComponentModel.AsyncCompletedEventHandler(this.OnDownloadCompleted50));
                    webClient1.DownloadProgressChanged += (new System.Net.DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged51));
                    this.stopwatch.Start();
                    webClient1.DownloadFileAsync(new System.Uri(this.downloadUrl), System.Windows.Forms.Application.StartupPath + Module.bw<string>(1595190507u) + this.archiveFileName);
                }
            }
            else
            {
                this.LoadSettingsFromXml(Module.bw<string>(2222561462u));
                this.webClient = new System.Net.WebClient();
                using (var webClient1 = this.webClient)
                {
                    webClient1.DownloadFileCompleted += (new System.ComponentModel.AsyncCompletedEventHandler(this.OnDownloadCompleted50));
                    webClient1.DownloadProgressChanged += (new System.Net.DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged51));
                    this.stopwatch.Start();
                    webClient1.DownloadFileAsync(new System.Uri(this.downloadUrl), System.Windows.Forms.Application.StartupPath + Module.bw<string>(1595190507u) + this.archiveFileName);
                }
            }
        }
        catch (System.Exception ex)
        {
            this.webClient = null;
            System.Windows.Forms.MessageBox.Show(ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            this.RefreshControlStates();
        }
    }

    private void OnDownloadProgressChanged51(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.bu<string>(2306430742u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bv<string>(990786988u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bt<string>(2210687370u);
        this.sizeLabel.Text = string.Format(Module.bu<string>(296025761u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(2946098334u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bs<string>(1831264018u)));
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted50(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            this.ResetStopwatch(this.stopwatch);
            this.SetProgressBarValue(this.progressBar2, 0);
            if (this.IsAsyncCancelled(e) && !this.CanReachInternet())
            {
                this.ShowMessage(Module.bt<string>(3871728321u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bu<string>(3306877616u), this.archiveFileName)))
                    this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bw<string>(1595190507u), this.archiveFileName));
            }
            else if (this.IsAsyncCancelled(e) && this.CanReachInternet())
            {
                this.ShowMessage(Module.bt<string>(888336489u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bt<string>(3739741193u), this.archiveFileName)))
                    this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bw<string>(1595190507u), this.archiveFileName));
            }

            this.SetControlText(this.sizeLabel, Module.bw<string>(3136968198u));
            this.SetControlText(this.speedLabel2, Module.bs<string>(42642713u));
            this.SetControlText(this.percentLabel2, Module.bt<string>(1729317903u));
            if (this.IsAsyncCancelled(e))
                return;

            if (this.GetFileSize(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(2718346456u), this.archiveFileName))) == this.totalBytes)
            {
                using (System.IO.StreamWriter writer = this.CreateStreamWriter(this.ConcatStrings(this.GetStartupPath(), Module.bw<string>(367881160u)), true))
                {
                    writer.WriteLine(Module.bs<string>(2383261664u), System.DateTime.Now.ToShortTimeString());
                    writer.WriteLine("");
                    writer.Close();
                }

                this.Update();
            }
            else if (this.FileIndex < 2)
            {
                ++this.FileIndex;
                if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.bu<string>(3306877616u) + this.archiveFileName))
                    System.IO.File.Delete(System.Windows.Forms.Application.StartupPath + Module.bv<string>(2000250095u) + this.archiveFileName);
                this.statusGroup.Text = Module.bs<string>(969219384u);
                this.StartDownload8();
            }
            else
            {
                if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.bv<string>(2000250095u) + this.archiveFileName))
                    System.IO.File.Delete(System.Windows.Forms.Application.StartupPath + Module.bt<string>(3739741193u) + this.archiveFileName);
                System.Windows.Forms.MessageBox.Show(Module.bs<string>(676826605u), Module.bv<string>(1558773767u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                this.FileIndex = 0;
                this.progressBar2.Value = 0;
                this.sizeLabel.Text = Module.bt<string>(2800523112u);
                this.speedLabel2.Text = Module.bs<string>(42642713u);
                this.percentLabel2.Text = Module.bs<string>(718597002u);
                this.statusGroup.Text = Module.bw<string>(2138935258u);
                this.RefreshControlStates();
            }
        }
        catch (System.Exception ex)
        {
            System.Windows.Forms.MessageBox.Show(ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            this.RefreshControlStates();
        }
    }
}
