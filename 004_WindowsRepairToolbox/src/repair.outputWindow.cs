using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
  private void ShowDownloadSpeed(object sender, DownloadProgressChangedEventArgs e)
  {
    this.speedLabel2.Text = string.Format(Module.bv<string>(791726323U), (object) (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bz<string>(80526879U)));
    this.progressBar2.Value = e.ProgressPercentage;
    this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491U);
    this.bytesLabel2.Text = string.Format(Module.bx<string>(3447892318U), (object) (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bv<string>(354771150U)), (object) (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bv<string>(354771150U)));
  }

  private void HandleDownloadCompleted4(object sender, AsyncCompletedEventArgs e)
  {
    try
    {
      this.ResetStopwatch(this.stopwatch);
      this.webClient = (WebClient) null;
      if (this.IsCancelled(e) && !this.IsInternetAvailable())
      {
        this.ShowMessage(Module.bx<string>(982121366U));
        this.SetProgressValue(this.progressBar2, 0);
        this.SetControlText(this.bytesLabel2, Module.bw<string>(3906266664U));
        this.SetControlText(this.speedLabel2, Module.bz<string>(977685612U));
        this.SetControlText(this.percentLabel2, Module.bw<string>(3635302000U));
        this.SetControlText(this.messageLabel, "");
        if (this.isBusy2)
          this.ResetDisplay();
        this.SetItemEnabled(this.startButton6, true);
      }
      else if (this.IsCancelled(e) && this.IsInternetAvailable())
      {
        this.ShowMessage(Module.bv<string>(236968127U));
        this.SetProgressValue(this.progressBar2, 0);
        this.SetControlText(this.bytesLabel2, Module.bu<string>(2042685920U));
        this.SetControlText(this.speedLabel2, Module.bu<string>(4017749183U));
        this.SetControlText(this.percentLabel2, Module.bu<string>(3292230584U));
        this.SetControlText(this.messageLabel, "");
        if (this.isBusy2)
          this.ResetDisplay();
        this.SetItemEnabled(this.startButton6, true);
      }
      if (!this.IsCancelled(e))
      {
        BackgroundWorker worker = this.CreateBackgroundWorker();
        this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractArchiveWork2));
        this.AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnUpdateCompleted));
        this.StartWorkerAsync(worker);
      }
    }
    catch (Exception ex)
    {
      this.webClient = (WebClient) null;
      this.ShowMessage(this.GetExceptionMessage(ex));
      this.SetItemEnabled(this.startButton6, true);
      if (this.isBusy2)
        this.ResetDisplay();
    }
  }

  private void OnUpdateClicked3(object sender, EventArgs e)
  {
    if (!this.isBusy2 && !this.isClosing)
    {
      this.isClosing = true;
      if (this.ShowMessageWithOptions(Module.bv<string>(1910492833U), Module.bv<string>(1346772967U), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
        return;
    }
    try
    {
      if (this.IsDownloading())
      {
        this.ShowMessageWithOptions(Module.bv<string>(65395084U), Module.bv<string>(694737714U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }
      this.SetItemEnabled(this.updateButton, false);
      if (!this.DirectoryExists(this.CombinePaths(this.GetStartupPath(), Module.bv<string>(2322588726U))))
      {
        this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(3499110204U)));
      }
      else
      {
        this.LoadConfig(Module.bv<string>(330200318U));
        if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bu<string>(709003981U), this.targetFolder)))
        {
          Directory.Delete(Application.StartupPath + Module.bx<string>(3499110204U), true);
          Directory.CreateDirectory(Application.StartupPath + Module.bz<string>(1001318510U));
        }
        else if (this.DownloadFileWithRetry(this.JoinThreeStrings(this.GetStartupPath(), Module.bu<string>(709003981U), this.targetFolder), this.sourceUrl2, Module.bu<string>(1958548645U), Module.bx<string>(142695566U), Module.bu<string>(2943704076U)))
        {
          if (this.isBusy2)
          {
            Directory.Delete(Application.StartupPath + Module.bz<string>(1001318510U), true);
            Directory.CreateDirectory(Application.StartupPath + Module.bx<string>(3499110204U));
          }
          else
          {
            DialogResult dialogResult = this.ShowMessageWithOptions(this.JoinFourStrings(Module.bu<string>(1240740802U), this.GetNewLine(), this.GetNewLine(), Module.bx<string>(612102474U)), Module.bx<string>(2441298818U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (dialogResult == DialogResult.No)
            {
              this.SetItemEnabled(this.updateButton, true);
              using (StreamWriter streamWriter = this.CreateStreamWriter(this.CombinePaths(this.GetStartupPath(), Module.bz<string>(454667921U)), false))
              {
                this.WriteTextLine(streamWriter, this.JoinThreeStrings(Module.bz<string>(2704426643U), this.GetStartupPath(), Module.bx<string>(3499110204U)));
                this.WriteTextLine(streamWriter, this.JoinFourStrings(this.targetFolder, Module.bw<string>(3185201638U), this.GetStartupPath(), Module.bx<string>(1335317302U)));
                this.CloseWriter(streamWriter);
              }
              ProcessStartInfo startInfo = this.CreateProcessStartInfo();
              this.SetWindowStyle(startInfo, ProcessWindowStyle.Hidden);
              this.SetProcessFileName(startInfo, this.CombinePaths(this.GetStartupPath(), Module.bv<string>(3013073285U)));
              this.StartProcess(startInfo);
              while (!File.Exists(Application.StartupPath + Module.bx<string>(1335317302U)))
              {
                DateTime waitStart = DateTime.Now;
                TimeSpan waited = DateTime.Now.Subtract(waitStart);
                while (waited.Seconds < 2)
                {
                  this.ProcessPendingEvents();
                  this.SleepThread(1);
                  waited = DateTime.Now.Subtract(waitStart);
                }
              }
              while (this.IsFileLocked(new FileInfo(Application.StartupPath + Module.bu<string>(623800043U))))
              {
                DateTime waitStart = DateTime.Now;
                TimeSpan waited = DateTime.Now.Subtract(waitStart);
                while (waited.Seconds < 2)
                {
                  Application.DoEvents();
                  Thread.Sleep(1);
                  waited = DateTime.Now.Subtract(waitStart);
                }
              }
              using (StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bw<string>(3552719635U)))
              {
                this.outputBox.Text += Environment.NewLine;
                this.outputBox.Text += Module.bv<string>(3384405694U);
                this.outputBox.Text = this.outputBox.Text + Environment.NewLine + streamReader.ReadToEnd();
                streamReader.Close();
              }
              return;
            }
            if (dialogResult != DialogResult.Yes)
            {
              this.updateButton.Enabled = true;
              return;
            }
            Directory.Delete(Application.StartupPath + Module.bx<string>(3499110204U), true);
            Directory.CreateDirectory(Application.StartupPath + Module.bz<string>(1001318510U));
          }
        }
        else
        {
          if (this.isBusy2)
          {
            this.updateButton.Enabled = true;
            this.RunButton.PerformClick();
            return;
          }
          this.updateButton.Enabled = true;
          using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.bv<string>(3013073285U), false))
          {
            streamWriter.WriteLine(Module.bu<string>(283033114U) + Application.StartupPath + Module.bu<string>(3064745073U));
            streamWriter.WriteLine(this.targetFolder + Module.bv<string>(1518781979U) + Application.StartupPath + Module.bz<string>(3271532016U));
            streamWriter.Close();
          }
          Process.Start(new ProcessStartInfo()
          {
            WindowStyle = ProcessWindowStyle.Hidden,
            FileName = Application.StartupPath + Module.bw<string>(438164328U)
          });
          while (!File.Exists(Application.StartupPath + Module.bx<string>(1335317302U)))
          {
            DateTime waitStart = DateTime.Now;
            TimeSpan waited = DateTime.Now.Subtract(waitStart);
            while (waited.Seconds < 2)
            {
              Application.DoEvents();
              Thread.Sleep(1);
              waited = DateTime.Now.Subtract(waitStart);
            }
          }
          while (this.IsFileLocked(new FileInfo(Application.StartupPath + Module.bu<string>(623800043U))))
          {
            DateTime waitStart = DateTime.Now;
            TimeSpan waited = DateTime.Now.Subtract(waitStart);
            while (waited.Seconds < 2)
            {
              Application.DoEvents();
              Thread.Sleep(1);
              waited = DateTime.Now.Subtract(waitStart);
            }
          }
          using (StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bu<string>(623800043U)))
          {
            this.outputBox.Text += Environment.NewLine;
            this.outputBox.Text += Module.bv<string>(3384405694U);
            this.outputBox.Text = this.outputBox.Text + Environment.NewLine + streamReader.ReadToEnd();
            streamReader.Close();
          }
          return;
        }
      }
      this.LoadConfig(Module.bx<string>(1033339252U));
      if (!this.TryDownloadToFile(Module.bx<string>(1629650120U), Module.bu<string>(2039000182U)))
      {
        if (this.isBusy2)
        {
          this.updateButton.Enabled = true;
          this.logText = this.logText + Module.bu<string>(1729996471U) + Environment.NewLine;
          this.RunButton.PerformClick();
          return;
        }
        MessageBox.Show(Module.bu<string>(26305814U) + Environment.NewLine + Environment.NewLine + Module.bu<string>(3869648546U), Module.bv<string>(3632729828U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default (MessageBoxOptions), Module.bv<string>(3445547623U));
        this.updateButton.Enabled = true;
        return;
      }
      this.LoadConfig(Module.bz<string>(3893213078U));
      using (this.webClient = new WebClient())
      {
        this.webClient.Credentials = (ICredentials) new NetworkCredential(Module.bu<string>(207285155U), Module.bv<string>(1706688601U));
        this.webClient.Headers.Add(Module.bw<string>(483120636U), Module.bx<string>(292796380U));
        this.webClient.Headers.Add(Module.bv<string>(2566432025U), DownloadForm.userAgent);
        this.webClient.Headers.Add(Module.bx<string>(282730445U), Module.bx<string>(1629650120U));
        this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.UpdateDownloadProgress3);
        this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnDownloadCompleted52);
        this.stopwatch.Start();
        this.webClient.DownloadFileAsync(new Uri(this.sourceUrl2), Application.StartupPath + Module.bx<string>(4095421072U) + this.fileName2);
      }
    }
    catch (Exception ex)
    {
      this.webClient = (WebClient) null;
      if (this.isBusy2)
        this.ResetDisplay();
      MessageBox.Show(ex.Message);
      this.updateButton.Enabled = true;
    }
  }

  private void UpdateDownloadProgress3(object sender, DownloadProgressChangedEventArgs e)
  {
    this.speedLabel2.Text = string.Format(Module.bu<string>(578118902U), (object) (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230U)));
    this.progressBar2.Value = e.ProgressPercentage;
    this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(2071517950U);
    this.bytesLabel2.Text = string.Format(Module.bz<string>(1994887336U), (object) (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bw<string>(676462689U)), (object) (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bz<string>(2016324614U)));
  }
}
