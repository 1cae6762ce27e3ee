/*
 * Downloads a file with WebClient into a folder under the startup path, using one of two
 * configurations chosen by OS bitness, and then either starts a background extraction or retries,
 * reports and cleans up. StartDownload8 checks state, prepares the folder, runs DownloadWithHeader
 * as a pre-check and starts an asynchronous download. OnDownloadProgressChanged32 updates the
 * speed, percent and size labels while it runs, and OnDownloadCompleted38 decides what happens
 * next. The methods share webClient, stopwatch, totalBytes, CurrentTabIndex, isBusy and logText.
 * When isBusy is set, failures are appended to logText and ToolButtonThirteen is clicked instead
 * of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
  /// <summary>
  /// Steps run in a fixed order: check for an existing client, disable the button, prepare the
  /// target folder, run DownloadWithHeader, then create the client and start the download. When
  /// HasWebClient reports true, a warning is shown and nothing else changes, including the button
  /// state.
  /// </summary>
  private void StartDownload8(object sender, EventArgs e)
  { DialogResult overwriteChoice;
    DialogResult existingChoice;
    try 
    { if (this.HasWebClient())
      {  
        this.ShowMessageWithDefaultButton(Module.bt<string>(1963726378U), Module.bs<string>(539719851U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }
      // Stays disabled for the whole attempt. Each early return below re-enables it, and after a
      // successful start OnDownloadCompleted38 takes over.
      this.SetControlEnabled(this.ToolButtonFour, false);
      // Both branches differ only in the config passed to LoadConfigXml and the text keys used.
      // Each creates the folder if it is missing, or asks the user what to do if the folder exists
      // and the target file is already in it.
      if (!this.Is64BitOperatingSystem())
      { 
        this.LoadConfigXml(Module.bu<string>(3414734693U));
        if (!this.DirectoryExists(this.ConcatText(this.GetStartupPath(), Module.bv<string>(2022938511U))))
        {
          this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bw<string>(48842524U)));
        }
        else if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(2095266738U), this.targetPath)))
        {
          existingChoice = this.ShowMessageWithDefaultButton(Module.bs<string>(2386904440U), Module.bt<string>(2603496073U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
          // No keeps the existing files: the button is restored and LaunchProcess is called with
          // targetPath, so nothing is downloaded.
          if (existingChoice == DialogResult.No)
          {
            this.SetControlEnabled(this.ToolButtonFour, true);
            this.LaunchProcess(this.ConcatText(this.GetStartupPath(), Module.bu<string>(257379825U)), this.targetPath);
            return;
          }
          // Any result other than Yes, meaning Cancel or closing the dialog, stops without
          // changing anything on disk.
          if (existingChoice != DialogResult.Yes)
          {
            this.SetControlEnabled(this.ToolButtonFour, true);
            return;
          }
          // Yes deletes the folder recursively and recreates it empty, so the new download starts
          // in a clean folder.
          this.DeleteDirectory(this.ConcatText(this.GetStartupPath(), Module.bs<string>(2475711332U)), true);
          this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bt<string>(349169343U)));
        }
      }
      else
      {
        this.LoadConfigXml(Module.bu<string>(397179477U));
        if (!this.DirectoryExists(this.ConcatText(this.GetStartupPath(), Module.bs<string>(2475711332U))))
        {
          this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bv<string>(2022938511U)));
        }
        else if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(4941001U), this.targetPath)))
        {
          overwriteChoice = this.ShowMessageWithDefaultButton(Module.bu<string>(4084714389U), Module.bw<string>(3726997666U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
          if (overwriteChoice == DialogResult.No)
          {
            this.SetControlEnabled(this.ToolButtonFour, true);
            this.LaunchProcess(this.ConcatText(this.GetStartupPath(), Module.bt<string>(349169343U)), this.targetPath);
            return;
          }
          if (overwriteChoice != DialogResult.Yes)
          {
            this.SetControlEnabled(this.ToolButtonFour, true);
            return;
          }
          this.DeleteDirectory(this.ConcatText(this.GetStartupPath(), Module.bu<string>(257379825U)), true);
          this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bw<string>(48842524U)));
        }
      }
      // Bitness is checked again instead of reusing the earlier branch, so the pre-check and the
      // client setup each repeat the same split.
      if (this.Is64BitOperatingSystem())
      {
        this.LoadConfigXml(Module.bt<string>(1448134859U));
        // A false result ends the attempt before any WebClient is created.
        if (!this.DownloadWithHeader(this.sourceUrl, Module.bs<string>(3562006733U)))
        {
          // In busy mode the failure is written to logText and ToolButtonThirteen is clicked
          // instead of a dialog being shown. Every failure path in this file uses the same
          // pattern.
          if (this.isBusy)
          {
            this.SetControlEnabled(this.ToolButtonFour, true);
            this.logText = this.ConcatThreeStrings(this.logText, Module.bu<string>(2242172352U), this.GetNewLine());
            this.ClickButton(this.ToolButtonThirteen);
            return;
          }
          this.ShowMessageWithOptions(this.ConcatFourStrings(Module.bt<string>(2332635262U), this.GetNewLine(), this.GetNewLine(), Module.bv<string>(3426736163U)), Module.bu<string>(2446970154U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(2891653520U));
          this.SetControlEnabled(this.ToolButtonFour, true);
          return;
        }
      }
      else
      {
        this.LoadConfigXml(Module.bs<string>(3236600520U));
        if (!this.DownloadWithHeader(this.sourceUrl, Module.bv<string>(582319296U)))
        {
          if (this.isBusy)
          {
            this.SetControlEnabled(this.ToolButtonFour, true);
            this.logText = this.ConcatThreeStrings(this.logText, Module.bw<string>(2497863643U), this.GetNewLine());
            this.ClickButton(this.ToolButtonThirteen);
            return;
          }
          this.ShowMessageWithOptions(this.ConcatFourStrings(Module.bw<string>(428895189U), this.GetNewLine(), this.GetNewLine(), Module.bt<string>(1347240091U)), Module.bw<string>(3739836821U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bt<string>(2853920171U));
          this.SetControlEnabled(this.ToolButtonFour, true);
          return;
        }
      }
      WebClient client;
      // Only one of the two setup blocks runs, because the 32-bit block ends with its own return.
      if (!this.Is64BitOperatingSystem())
      {
        this.LoadConfigXml(Module.bs<string>(3236600520U));
        // The client is kept in the webClient field as well as in the local variable.
        // OnDownloadCompleted38 and both catch blocks set the field back to null.
        this.webClient = client = this.CreateWebClient();
        try
        { this.AddNameValue(this.GetWebHeaders(this.webClient), Module.bw<string>(358146658U), Module.bu<string>(1697287280U));
          this.AddNameValue(this.GetWebHeaders(this.webClient), Module.bv<string>(4169734721U), DownloadForm.userAgent);
          this.AddNameValue(this.GetWebHeaders(this.webClient), Module.bs<string>(3026095142U), Module.bt<string>(3478167594U));
          this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted38));
          this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged32));
          // The stopwatch starts right before the transfer, so the speed computed in
          // OnDownloadProgressChanged32 covers only download time.
          this.StartStopwatch(this.stopwatch);
          // DownloadFileAsync returns at once. Progress and completion arrive later through the
          // two handlers attached above, which have to be added before this call.
          this.DownloadFileAsync(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.bw<string>(774920674U), this.fileName));
        }
        finally
        { if (client != null)
            this.DisposeObject(client);
        }
        return;
      }
      this.LoadConfigXml(Module.bt<string>(1448134859U));
      this.webClient = client = this.CreateWebClient();
      try
      { this.AddNameValue(this.GetWebHeaders(this.webClient), Module.bu<string>(2173302199U), Module.bv<string>(2988087782U));
        this.AddNameValue(this.GetWebHeaders(this.webClient), Module.bu<string>(4193044639U), DownloadForm.userAgent);
        this.AddNameValue(this.GetWebHeaders(this.webClient), Module.bw<string>(1687299750U), Module.bv<string>(582319296U));
        this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted38));
        this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged32));
        this.StartStopwatch(this.stopwatch);
        this.DownloadFileAsync(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(2095266738U), this.fileName));
      }
      finally
      { if (client != null)
          this.DisposeObject(client);
      }
    }
    catch (Exception ex)
    { 
      // Drops the stored client so the form keeps no reference to the failed attempt.
      this.webClient = (WebClient) null;
      if (this.isBusy)
      {  
        this.SetControlEnabled(this.ToolButtonFour, true);
        this.logText = this.ConcatThreeStrings(this.logText, Module.bt<string>(1868525000U), this.GetNewLine());
        this.ClickButton(this.ToolButtonThirteen);
        return;
      }
      this.ShowMessage(this.GetExceptionMessage(ex));
      this.SetControlEnabled(this.ToolButtonFour, true);
    }
  }

  private void OnDownloadProgressChanged32(object sender, DownloadProgressChangedEventArgs e)
  { this.speedLabel2.Text = string.Format(Module.bs<string>(190193273U), (object) (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bv<string>(4288602207U)));
    this.progressBar2.Value = e.ProgressPercentage;
    this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bs<string>(2527899218U);
    // Sizes are shown in MB. For example, 5,242,880 bytes gives 5,242,880 / 1024 / 1024 = 5.
    this.bytesLabel2.Text = string.Format(Module.bt<string>(3820946375U), (object) (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bw<string>(2619968794U)), (object) (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bt<string>(421087313U)));
    // Keeps the last reported total. OnDownloadCompleted38 compares the length of the file on disk
    // with it.
    this.totalBytes = e.TotalBytesToReceive;
  }

  /// <summary>
  /// Handles three outcomes. A size match starts extraction, a size mismatch retries up to a limit
  /// and then reports, and a cancel cleans up depending on connectivity. Final failures and cancels
  /// both fall through to the shared reset at the end.
  /// </summary>
  private void OnDownloadCompleted38(object sender, AsyncCompletedEventArgs e)
  { try 
    { this.ResetStopwatch(this.stopwatch);
      this.webClient = (WebClient) null;
      if (!this.IsCancelled(e))
      {
        // The download counts as complete only when the file on disk has exactly totalBytes bytes.
        // A short or oversized file goes to the retry path.
        if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(4941001U), this.fileName))) == this.totalBytes)
        {
          this.SetControlText(this.statusLabel, Module.bw<string>(1536822118U));
          // Extraction runs on a BackgroundWorker, with ExtractFromSource doing the work and
          // OnSourceCompleted receiving the result. The method returns here with the button still
          // disabled and the file left in place.
          BackgroundWorker backgroundWorker = this.CreateBackgroundWorker();
          this.AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(this.ExtractFromSource));
          this.AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnSourceCompleted));
          this.RunWorkerAsync(backgroundWorker);
          return;
        }
        // CurrentTabIndex works as the retry counter. If it is 0 when the first attempt ends,
        // mismatches raise it to 1 and then to 2, which allows two retries. A third mismatch falls
        // through to the error report.
        if (this.CurrentTabIndex < 2)
        {
          this.CurrentTabIndex++;
          if (this.DirectoryExists(this.ConcatText(this.GetStartupPath(), Module.bt<string>(349169343U))))
            this.DeleteDirectory(this.ConcatText(this.GetStartupPath(), Module.bt<string>(349169343U)), true);
          this.SetControlText(this.messageLabel, Module.bw<string>(2042572162U));
          this.SetControlEnabled(this.ToolButtonFour, true);
          // The button is enabled only around the click and disabled again right after it, so it
          // stays locked while the new attempt runs.
          this.ClickButton(this.ToolButtonFour);
          this.SetControlEnabled(this.ToolButtonFour, false);
          return;
        }
        if (this.isBusy)
        {
          this.SetControlEnabled(this.ToolButtonFour, true);
          this.logText = this.ConcatThreeStrings(this.logText, Module.bt<string>(1868525000U), this.GetNewLine());
          this.ClickButton(this.ToolButtonThirteen);
        }
        else
        {
          this.ShowMessageWithDefaultButton(Module.bu<string>(357327888U), Module.bs<string>(1441603817U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
        // Resetting the counter after the final failure gives the next download started by the
        // user its full set of retries. Execution then continues into the shared reset below.
        this.CurrentTabIndex = 0;
      }
      else if (this.IsInternetAvailable())
      {
        // For a cancel while online, the folder is removed here, and the downloaded file is
        // deleted by the shared reset below.
        this.SetControlText(this.percentLabel2, Module.bw<string>(4170348049U));
        this.SetControlText(this.messageLabel, "");
        this.DeleteDirectory(this.ConcatText(this.GetStartupPath(), Module.bt<string>(349169343U)), true);
      }
      else
      {
        // For a cancel while offline, the user is told, and the partial file is deleted if it
        // exists.
        this.ShowMessage(Module.bv<string>(1441282047U));
        if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bw<string>(774920674U), this.fileName)))
          this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(4941001U), this.fileName));
      }
      // This shared reset writes bytesLabel2 and speedLabel2 twice each, and the second write is
      // the one that stays on screen.
      this.SetProgressValue(this.progressBar2, 0);
      this.SetControlText(this.bytesLabel2, Module.bs<string>(2743228669U));
      this.SetControlText(this.speedLabel2, Module.bv<string>(4096091595U));
      this.SetControlText(this.percentLabel2, Module.bs<string>(4265007045U));
      this.SetControlText(this.bytesLabel2, Module.bu<string>(542910478U));
      this.SetControlText(this.speedLabel2, Module.bu<string>(3038667837U));
      this.SetControlText(this.messageLabel, "");
      this.ResetRecordingState();
      // The file is deleted on every path that reaches this line, including the offline branch
      // that may already have removed it.
      this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(2095266738U), this.fileName));
      this.SetControlEnabled(this.ToolButtonFour, true);
    }
    catch (Exception ex)
    { 
      // Handles failures the same way as the catch in StartDownload8: it drops the client, then
      // either logs and clicks ToolButtonThirteen in busy mode or shows the exception message.
      this.webClient = (WebClient) null;
      if (this.isBusy)
      {  
        this.SetControlEnabled(this.ToolButtonFour, true);
        this.logText = this.ConcatThreeStrings(this.logText, Module.bs<string>(1169262407U), this.GetNewLine());
        this.ClickButton(this.ToolButtonThirteen);
        return;
      }
      this.ShowMessage(this.GetExceptionMessage(ex));
      this.SetControlEnabled(this.ToolButtonFour, true);
    }
  }
}
