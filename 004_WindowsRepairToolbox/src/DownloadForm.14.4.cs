using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
  private void OnDownloadCompleted7(object sender, AsyncCompletedEventArgs e)
  {
    try
    {
      this.webClient = null;
      this.ResetStopwatch(this.downloadTimer);
      this.SetProgressValue(this.progressBar2, 0);
      this.SetControlEnabled(this.cancelButton7, true);
      if (this.IsCancelled(e) && !this.IsInternetAvailable())
      {
        this.ShowMessageBox(Module.br<string>(3236609126U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(1544570299U))))
          this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(1485588468U)));
        if (this.isBusy)
          this.ShowIdleState();
      }
      else if (this.IsCancelled(e) && this.IsInternetAvailable())
      {
        this.ShowMessageBox(Module.bn<string>(3275971376U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(3557224816U))))
          this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(3822719036U)));
        if (this.isBusy)
          this.ShowIdleState();
      }
      this.SetControlText(this.statusLabel, Module.bp<string>(2680720866U));
      this.SetControlText(this.speedLabel2, Module.bq<string>(1867163510U));
      this.SetControlText(this.percentLabel2, Module.bp<string>(1649964981U));
      this.SetControlText(this.messageLabel, "");
      if (this.IsCancelled(e))
        return;
      if (this.GetFileLength(this.CreateFileInfo(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(1485588468U)))) == this.totalBytes)
      {
        this.SetControlEnabled(this.cancelButton7, true);
        if (!this.isBusy)
          this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(486741038U)), Module.bp<string>(3447888485U));
        else
          this.ClickButton(this.startButton7);
      }
      else if (this.retryCount4 < 2)
      {
        ++this.retryCount4;
        if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(486741038U))))
          this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(1448762162U)), true);
        this.SetControlText(this.messageLabel, Module.bn<string>(3141692037U));
        this.SetControlEnabled(this.cancelButton7, true);
        this.ClickButton(this.cancelButton7);
        this.SetControlEnabled(this.cancelButton7, false);
      }
      else
      {
        if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(2932062159U))))
          this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(486741038U)), true);
        if (!this.isBusy)
        {
          this.ShowMessageBox(Module.bn<string>(995374915U), Module.bo<string>(4080762198U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
        else
        {
          this.SetControlEnabled(this.cancelButton7, true);
          this.SetControlText(this.messageLabel, "");
          this.logText = this.JoinThree(this.logText, Module.bq<string>(1220056733U), this.GetNewLine());
          this.ClickButton(this.startButton7);
        }
        this.retryCount4 = 0;
        this.SetProgressValue(this.progressBar2, 0);
        this.SetControlEnabled(this.cancelButton7, true);
        this.SetControlText(this.statusLabel, Module.br<string>(3798316593U));
        this.SetControlText(this.speedLabel2, Module.bq<string>(1867163510U));
        this.SetControlText(this.percentLabel2, Module.bo<string>(4093824365U));
        this.SetControlText(this.messageLabel, "");
      }
    }
    catch (Exception ex)
    {
      this.webClient = null;
      if (this.isBusy)
      {
        this.SetControlEnabled(this.cancelButton7, true);
        this.logText = this.JoinThree(this.logText, Module.bo<string>(2471250735U), this.GetNewLine());
        this.ClickButton(this.startButton7);
      }
      else
      {
        this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        this.retryCount4 = 0;
        this.SetProgressValue(this.progressBar2, 0);
        this.SetControlEnabled(this.cancelButton7, true);
        this.SetControlText(this.statusLabel, Module.br<string>(3798316593U));
      }
    }
  }

  private void StartUpdateCheck(object sender, EventArgs e)
  {
    try
    {
      if (this.IsLegacyWindows())
      {
        this.ShowMessageBox(Module.bo<string>(399518659U), Module.br<string>(2871312210U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }
      this.StartProcessFromPath(Module.bp<string>(1917179851U));
    }
    catch (Exception ex)
    {
      this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }
  }

  private void RunUpdate(object sender, EventArgs e)
  {
    try
    {
      if (this.HasWebClient())
      {
        this.ShowMessageBox(Module.br<string>(30616152U), Module.bn<string>(1035428424U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }
      this.PollSensorsIfDue();
      if (this.isBusy && this.isRetryPending)
      {
        try
        {
          this.ShowIdleState();
          this.isRetryPending = false;
          return;
        }
        catch (Exception ex)
        {
          this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
      }
      this.ReadServerConfig(Module.br<string>(3830546075U));
      if (this.isBusy && this.StringEquals(installPath, Module.bo<string>(3348794279U)))
      {
        this.ClickButton(this.PortScanButton);
        return;
      }
      if (this.IsLegacyWindows())
      {
        if (this.isBusy)
          this.ClickButton(this.PortScanButton);
        else
          this.ShowMessageBox(Module.bo<string>(2925760167U), Module.bn<string>(3052162436U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }
      this.VerifyAndDownload();
    }
    catch (Exception ex)
    {
      this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }
  }

  private void VerifyAndDownload()
  {
    try
    {
      if (this.Is64BitSystem())
        this.StartDownload();
      else
        this.DownloadFile();
    }
    catch (Exception ex)
    {
      this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }
  }

  private void DownloadFile()
  {
    try
    {
      if (this.HasWebClient())
      {
        this.ShowMessageBox(Module.bq<string>(4211849875U), Module.br<string>(2177511638U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }
      this.SetControlEnabled(this.startButton7, false);
      this.LoadConfiguration(Module.br<string>(279863945U));
      if (!this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(3596683540U))))
      {
        this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2560379772U)));
      }
      else if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(3248089330U))))
      {
        if (!this.IsDownloadNeeded(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(967139437U)), this.downloadUrl2))
        {
          this.SetControlEnabled(this.startButton7, true);
          if (this.isBusy)
            this.ClickButton(this.PortScanButton);
          else
            this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(1306380404U)), Module.bp<string>(902302485U));
          return;
        }
        if (!this.isBusy && !this.isPaused)
        {
          DialogResult dialogResult = this.ShowMessageBox(this.ConcatFour(Module.br<string>(3698382211U), this.GetNewLine(), this.GetNewLine(), Module.br<string>(294802362U)), Module.bq<string>(1551306061U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
          if (dialogResult == DialogResult.No)
          {
            this.SetControlEnabled(this.startButton7, true);
            this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(683629823U)), Module.bn<string>(1721034306U));
          }
          else if (dialogResult == DialogResult.Yes)
          {
            this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(3596683540U)), true);
            this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(1638624361U)));
          }
          else
          {
            this.SetControlEnabled(this.startButton7, true);
          }
          return;
        }
        this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(1638624361U)), true);
        this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2560379772U)));
      }
      else
      {
        this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2560379772U)), true);
        this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(2112088627U)));
      }
      if (!this.TryDownloadFile(this.downloadUrl2))
      {
        if (this.isBusy)
        {
          this.SetControlEnabled(this.startButton7, true);
          this.logText = this.JoinThree(this.logText, Module.bn<string>(3636452957U), this.GetNewLine());
        }
        this.ShowMessageBoxFull(this.ConcatFour(Module.bq<string>(2878832694U), this.GetNewLine(), this.GetNewLine(), Module.bq<string>(3121632706U)), Module.bn<string>(2859014547U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.br<string>(3415799371U));
        this.SetControlEnabled(this.startButton7, true);
        return;
      }
      WebClient client = this.webClient = this.CreateWebClient();
      try
      {
        this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.HandleCompletion));
        this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged10));
        this.StartStopwatch(this.downloadTimer);
        this.StartFileDownload(this.webClient, this.CreateUri(this.downloadUrl2), this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(733875643U)));
      }
      finally
      {
        if (client != null)
          this.DisposeObject(client);
      }
    }
    catch (Exception ex)
    {
      this.webClient = null;
      if (this.isBusy)
      {
        this.SetControlEnabled(this.startButton7, true);
        this.logText = this.JoinThree(this.logText, Module.bn<string>(3636452957U), this.GetNewLine());
        this.ClickButton(this.PortScanButton);
      }
      else
      {
        this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
      }
      this.SetControlEnabled(this.startButton7, true);
    }
  }

  private void OnDownloadProgressChanged10(object sender, DownloadProgressChangedEventArgs e)
  {
    this.speedLabel2.Text = string.Format(Module.bo<string>(2275786637U), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.downloadTimer).TotalSeconds).ToString(Module.br<string>(2346398003U)));
    this.progressBar2.Value = e.ProgressPercentage;
    this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4287436633U);
    this.statusLabel.Text = string.Format(Module.bo<string>(1795729404U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(2427289781U)));
    this.totalBytes = e.TotalBytesToReceive;
  }
}
