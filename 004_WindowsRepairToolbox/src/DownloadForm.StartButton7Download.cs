/*
 * Downloads a file into a folder under the application's startup path with a WebClient, shows
 * speed, percentage and size while it runs, and decides what to do once it ends. RunUpdate runs a
 * series of guard checks and then hands off to VerifyAndDownload, which calls StartDownload on
 * 64-bit systems and DownloadFile otherwise. DownloadFile prepares the target folder and starts an
 * asynchronous download. The progress handler stores the reported total in totalBytes, and a
 * completion handler compares the saved file's length with that total. When isBusy is set,
 * failures are appended to logText and the chain continues by clicking another button; otherwise
 * the user sees a message box.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
  /// <summary>
  /// Completion handler. It clears webClient, resets the timer and progress bar, then deals with
  /// cancellation first, with a length check, a retry and a give-up path after it.
  /// </summary>
  private void OnCancelButton7DownloadCompleted(object sender, AsyncCompletedEventArgs e)
  {
    try
    {
      this.webClient = null;
      ResetStopwatch(this.downloadTimer);
      SetProgressValue(this.progressBar2, 0);
      SetControlEnabled(this.cancelButton7, true);
      // A cancelled download gets an error-icon message when no internet connection is found and
      // an information-icon message otherwise. In both cases the partial file is removed, and busy
      // mode returns to the idle state.
      if (IsCancelled(e) && !IsInternetAvailable())
      {
        ShowMessageBox(Module.br<string>(3236609126U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1544570299U))))
          DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(1485588468U)));
        if (this.isBusy)
          this.ShowIdleState();
      }
      else if (IsCancelled(e))
      {
        ShowMessageBox(Module.bn<string>(3275971376U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3557224816U))))
          DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(3822719036U)));
        if (this.isBusy)
          this.ShowIdleState();
      }
      SetControlText(this.statusLabel, Module.bp<string>(2680720866U));
      SetControlText(this.speedLabel2, Module.bq<string>(1867163510U));
      SetControlText(this.percentLabel2, Module.bp<string>(1649964981U));
      SetControlText(this.messageLabel, "");
      // Cancelled downloads stop after the labels are reset, so a partial file is never measured
      // against totalBytes.
      if (IsCancelled(e))
        return;
      // The download counts as complete only when the file length exactly equals totalBytes, the
      // last TotalBytesToReceive seen by the progress handler. For example, 5,242,880 bytes on
      // disk against a reported 5,242,880 is a success, and 5,242,879 is not.
      if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bo<string>(1485588468U)))) == this.totalBytes)
      {
        this.cancelButton7Retries = 0;
        SetControlEnabled(this.cancelButton7, true);
        if (!this.isBusy)
          this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(486741038U)), Module.bp<string>(3447888485U));
        else
          ClickButton(this.startButton7);
      }
      else if (this.cancelButton7Retries < 2)
      {
        // A retry is allowed while the counter is 0 or 1. The first mismatch takes it from 0 to 1
        // and the second from 1 to 2; the third finds 2 < 2 false and falls through to the give-up
        // branch.
        ++this.cancelButton7Retries;
        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(486741038U))))
          DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1448762162U)), true);
        SetControlText(this.messageLabel, Module.bn<string>(3141692037U));
        SetControlEnabled(this.cancelButton7, true);
        // The button is re-enabled just before this programmatic click restarts the download. If a
        // download is then running, the button is disabled again so it cannot be pressed twice.
        ClickButton(this.cancelButton7);
        if (this.IsDownloading())
          SetControlEnabled(this.cancelButton7, false);
      }
      else
      {
        // Retries are used up, so the folder is removed and the user is told, or in busy mode the
        // failure is logged and the chain moves on.
        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2932062159U))))
          DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(486741038U)), true);
        if (!this.isBusy)
        {
          ShowMessageBox(Module.bn<string>(995374915U), Module.bo<string>(4080762198U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
        else
        {
          SetControlEnabled(this.cancelButton7, true);
          SetControlText(this.messageLabel, "");
          this.logText = ConcatThreeStrings(this.logText, Module.bq<string>(1220056733U), GetNewLine());
          ClickButton(this.startButton7);
        }
        // The counter is reset here, so the next run starts with a full set of retries.
        this.cancelButton7Retries = 0;
        SetProgressValue(this.progressBar2, 0);
        SetControlEnabled(this.cancelButton7, true);
        SetControlText(this.statusLabel, Module.br<string>(3798316593U));
        SetControlText(this.speedLabel2, Module.bq<string>(1867163510U));
        SetControlText(this.percentLabel2, Module.bo<string>(4093824365U));
        SetControlText(this.messageLabel, "");
      }
    }
    catch (Exception ex)
    {
      // If the handler itself fails, busy mode logs the failure and continues the chain.
      // Interactive mode shows the exception and resets the counter and controls.
      this.webClient = null;
      if (this.isBusy)
      {
        SetControlEnabled(this.cancelButton7, true);
        this.logText = ConcatThreeStrings(this.logText, Module.bo<string>(2471250735U), GetNewLine());
        ClickButton(this.startButton7);
      }
      else
      {
        ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        this.cancelButton7Retries = 0;
        SetProgressValue(this.progressBar2, 0);
        SetControlEnabled(this.cancelButton7, true);
        SetControlText(this.statusLabel, Module.br<string>(3798316593U));
      }
    }
  }

  /// <summary>
  /// Does nothing but warn on Windows XP or Server 2003; on other systems it starts a process. Any
  /// exception is shown as a message.
  /// </summary>
  private void StartUpdateCheck(object sender, EventArgs e)
  {
    try
    {
      if (IsWindowsXpOr2003())
      {
        ShowMessageBox(Module.bo<string>(399518659U), Module.br<string>(2871312210U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }
      StartProcessFromPath(Module.bp<string>(1917179851U));
    }
    catch (Exception ex)
    {
      ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }
  }

  private void RunUpdate(object sender, EventArgs e)
  {
    try
    {
      // Only one download may run at a time, so the request is refused while one is in progress.
      if (this.IsDownloading())
      {
        ShowMessageBox(Module.br<string>(30616152U), Module.bn<string>(1035428424U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }
      this.PauseDuringRunAll();
      // A stop request is honored only in busy mode. The flag is cleared so the next run is not
      // stopped as well.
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
          ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
      }
      // settingValue is compared right after LoadGlobalSetting runs. A match in busy mode skips
      // this step and passes control to PortScanButton.
      LoadGlobalSetting(Module.br<string>(3830546075U));
      if (this.isBusy && StringEquals(settingValue, Module.bo<string>(3348794279U)))
      {
        ClickButton(this.PortScanButton);
        return;
      }
      // XP and Server 2003 are not supported here: busy mode skips to the next step, and
      // interactive mode shows a warning.
      if (IsWindowsXpOr2003())
      {
        if (this.isBusy)
          ClickButton(this.PortScanButton);
        else
          ShowMessageBox(Module.bo<string>(2925760167U), Module.bn<string>(3052162436U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }
      this.VerifyAndDownload();
    }
    catch (Exception ex)
    {
      ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }
  }

  /// <summary>
  /// Chooses between StartDownload for 64-bit systems and DownloadFile for all others.
  /// </summary>
  private void VerifyAndDownload()
  {
    try
    {
      if (Is64BitSystem())
        this.StartDownload();
      else
        this.DownloadFile();
    }
    catch (Exception ex)
    {
      ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }
  }

  private void DownloadFile()
  {
    try
    {
      // Refuses to start while another download is still running.
      if (this.IsDownloading())
      {
        ShowMessageBox(Module.bq<string>(4211849875U), Module.br<string>(2177511638U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }
      // Disabled while the folder is prepared. Most exit paths below re-enable it.
      SetControlEnabled(this.startButton7, false);
      this.LoadConfig(Module.br<string>(279863945U));
      // There are three cases: no folder, where one is created; a folder with the file, which is
      // checked and possibly reused; and a folder without the file, which is recreated to drop any
      // leftovers.
      if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3596683540U))))
      {
        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2560379772U)));
      }
      else if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(3248089330U))))
      {
        // When IsDownloadNeeded reports no need for the existing file against downloadUrl2,
        // nothing is downloaded. Busy mode moves on and interactive mode launches what is already
        // there.
        if (!this.IsDownloadNeeded(ConcatStrings(GetStartupPath(), Module.bq<string>(967139437U)), this.downloadUrl2))
        {
          SetControlEnabled(this.startButton7, true);
          if (this.isBusy)
            ClickButton(this.PortScanButton);
          else
            this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1306380404U)), Module.bp<string>(902302485U));
          return;
        }
        // The Yes/No/Cancel prompt appears only when interactive and not paused. No launches the
        // existing file, Yes clears and recreates the folder, and Cancel only re-enables the
        // button.
        if (!this.isBusy && !this.isPaused)
        {
          DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211U), GetNewLine(), GetNewLine(), Module.br<string>(294802362U)), Module.bq<string>(1551306061U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
          if (dialogResult == DialogResult.No)
          {
            SetControlEnabled(this.startButton7, true);
            this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(683629823U)), Module.bn<string>(1721034306U));
          }
          else if (dialogResult == DialogResult.Yes)
          {
            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3596683540U)), true);
            CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1638624361U)));
          }
          else
          {
            SetControlEnabled(this.startButton7, true);
          }
          return;
        }
        // When busy or paused there is no prompt: the folder is cleared and the file is fetched
        // again.
        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1638624361U)), true);
        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2560379772U)));
      }
      else
      {
        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2560379772U)), true);
        CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2112088627U)));
      }
      // The URL is checked before any download starts. On failure, busy mode logs and continues,
      // and interactive mode shows a detailed message.
      if (!TryFetchContent(this.downloadUrl2))
      {
        if (this.isBusy)
        {
          SetControlEnabled(this.startButton7, true);
          this.logText = ConcatThreeStrings(this.logText, Module.bn<string>(3636452957U), GetNewLine());
          ClickButton(this.PortScanButton);
          return;
        }
        ShowMessageBoxFull(ConcatFourStrings(Module.bq<string>(2878832694U), GetNewLine(), GetNewLine(), Module.bq<string>(3121632706U)), Module.bn<string>(2859014547U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.br<string>(3415799371U));
        SetControlEnabled(this.startButton7, true);
        return;
      }
      // The finally block disposes this local copy, whatever later happens to the webClient field.
      WebClient client = this.webClient = CreateWebClient();
      try
      {
        // Both handlers are attached before the download starts, so no completion or progress
        // event is missed.
        AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnStartButton7DownloadCompleted));
        AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnStartButton7DownloadProgress));
        // The stopwatch starts just before the download because the progress handler divides by
        // its elapsed time.
        StartStopwatch(this.downloadTimer);
        StartFileDownload(this.webClient, CreateUri(this.downloadUrl2), ConcatStrings(GetStartupPath(), Module.bn<string>(733875643U)));
      }
      finally
      {
        if (client != null)
          DisposeObject(client);
      }
    }
    catch (Exception ex)
    {
      // On any exception, webClient is cleared. Busy mode logs the failure and continues,
      // interactive mode shows it, and startButton7 is re-enabled in both cases.
      this.webClient = null;
      if (this.isBusy)
      {
        SetControlEnabled(this.startButton7, true);
        this.logText = ConcatThreeStrings(this.logText, Module.bn<string>(3636452957U), GetNewLine());
        ClickButton(this.PortScanButton);
      }
      else
      {
        ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
      }
      SetControlEnabled(this.startButton7, true);
    }
  }

  private void OnStartButton7DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
  {
    // Speed is bytes received / 1024 / elapsed seconds. For example, 2,097,152 bytes after 4 s
    // gives 2048 / 4 = 512.
    this.speedLabel2.Text = string.Format(Module.bo<string>(2275786637U), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.downloadTimer).TotalSeconds).ToString(Module.br<string>(2346398003U)));
    this.progressBar2.Value = e.ProgressPercentage;
    this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4287436633U);
    // Received and total are shown in megabytes. For example, 3,145,728 bytes becomes 3,145,728 /
    // 1024 / 1024 = 3.
    this.statusLabel.Text = string.Format(Module.bo<string>(1795729404U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(2427289781U)));
    // This value is updated on every event and read by the completion handler's length check.
    this.totalBytes = e.TotalBytesToReceive;
  }
}
