/*
 * Runs a download-then-extract flow inside a Windows Forms dialog. OnStartClick checks
 * preconditions and then either acts on files already in the base folder or starts an asynchronous
 * WebClient download. OnDownloadProgressChanged updates the bar and labels during that download
 * and stores the expected size in totalBytes. OnDownloadCompleted3 uses totalBytes to verify the
 * finished file before extraction starts on a BackgroundWorker. The isBusy flag selects the
 * reporting style throughout: when it is false, results go to message boxes; when it is true, they
 * go to logText followed by programmatic button clicks.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
  /// <summary>
  /// Failure is handled by two branches that differ only in the message icon, chosen by
  /// HasInternetConnection, and both perform the same cleanup. Success is tested separately below,
  /// so a failed download never reaches the extraction code.
  /// </summary>
  private void OnDownloadCompleted3(object sender, AsyncCompletedEventArgs e)
  {
    try
    {
      // Stops the stopwatch before anything else, so the measured time covers only the transfer.
      this.StopTiming(this.stopwatch);
      this.webClient = null;
      if (this.DownloadFailed(e) && !this.HasInternetConnection())
      {
        MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        // The partial file is deleted only when it exists, so a later attempt does not find a
        // leftover file.
        if (this.FileExists(this.CombinePath(this.GetBaseFolder(), "")))
          this.DeleteFile(this.CombinePath(this.GetBaseFolder(), ""));
        this.progressBar2.Value = 0;
        this.bytesLabel.Text = "";
        this.speedLabel3.Text = "";
        this.percentLabel2.Text = "";
        this.messageLabel.Text = "";
        // State is reset only in busy mode, where no message box has told the user to act.
        if (this.isBusy)
          this.ResetState();
        this.cancelButton18.Enabled = true;
      }
      else if (this.DownloadFailed(e) && this.HasInternetConnection())
      {
        MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        if (this.FileExists(this.CombinePath(this.GetBaseFolder(), "")))
          this.DeleteFile(this.CombinePath(this.GetBaseFolder(), ""));
        this.progressBar2.Value = 0;
        this.bytesLabel.Text = "";
        this.speedLabel3.Text = "";
        this.percentLabel2.Text = "";
        this.messageLabel.Text = "";
        if (this.isBusy)
          this.ResetState();
        this.cancelButton18.Enabled = true;
      }
      // This is a separate if rather than an else, so it runs after the failure branches and
      // passes only when DownloadFailed reports success.
      if (!this.DownloadFailed(e))
      {
        // A negative totalBytes means the server gave no size (WebClient reports -1), so the
        // length check is skipped. For example, if totalBytes is 5242880 and the file holds
        // 5242880 bytes, extraction starts; if it holds 5000000 bytes, the retry branch runs
        // instead.
        if (this.totalBytes < 0 || new FileInfo(this.CombinePath(this.GetBaseFolder(), "")).Length == this.totalBytes)
        {
          if (!this.isBusy)
            this.statusLabel2.Text = "";
          // Extraction runs off the UI thread, and OnExtractCompleted receives the result.
          BackgroundWorker worker = new BackgroundWorker();
          worker.DoWork += new DoWorkEventHandler(this.ExtractDownloadedFiles);
          worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnExtractCompleted);
          worker.RunWorkerAsync();
        }
        else if (this.cpuLoadReading < 2)
        {
          // cpuLoadReading counts size-mismatch retries. Starting from 0, the first two mismatches
          // retry, and the third one falls through to the final else. Only the non-busy error path
          // and the catch block set it back to 0.
          this.cpuLoadReading++;
          if (this.DirectoryExists(this.CombinePath(this.GetBaseFolder(), "")))
            this.DeleteDirectory(this.CombinePath(this.GetBaseFolder(), ""), true);
          this.messageLabel.Text = "";
          this.cancelButton18.Enabled = true;
          // The cancel button is enabled only around the programmatic click and is disabled again
          // right after it.
          this.ClickButton(this.cancelButton18);
          this.cancelButton18.Enabled = false;
        }
        else
        {
          if (this.DirectoryExists(this.CombinePath(this.GetBaseFolder(), "")))
            this.DeleteDirectory(this.CombinePath(this.GetBaseFolder(), ""), true);
          // When retries are used up in busy mode, the problem is logged, the install button is
          // clicked, and extraction still runs on the mismatched file.
          if (this.isBusy)
          {
            this.cancelButton18.Enabled = true;
            this.messageLabel.Text = "";
            this.logText = this.logText + "" + Environment.NewLine;
            this.ClickButton(this.installButton);
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(this.ExtractDownloadedFiles);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnExtractCompleted);
            worker.RunWorkerAsync();
          }
          else
          {
            MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            // The counter is reset so the next manual attempt gets its full retry allowance.
            this.cpuLoadReading = 0;
            this.progressBar2.Value = 0;
            this.bytesLabel.Text = "";
            this.speedLabel3.Text = "";
            this.percentLabel2.Text = "";
            this.messageLabel.Text = "";
            this.cancelButton18.Enabled = true;
          }
        }
      }
    }
    catch (Exception ex)
    {
      // Any exception uses the same busy/non-busy split as the retry path.
      this.webClient = null;
      if (this.isBusy)
      {
        this.cancelButton18.Enabled = true;
        this.logText = this.logText + "" + Environment.NewLine;
        this.ClickButton(this.installButton);
      }
      else
      {
        MessageBox.Show(this.GetErrorText(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        this.cpuLoadReading = 0;
        this.progressBar2.Value = 0;
        this.bytesLabel.Text = "";
        this.speedLabel3.Text = "";
        this.percentLabel2.Text = "";
        this.messageLabel.Text = "";
        this.cancelButton18.Enabled = true;
      }
    }
  }

  private void OnStartClick(object sender, EventArgs e)
  {
    DialogResult dialogResult;
    try
    {
      this.UpdateElapsedTimer();
      // A pending resume in busy mode only resets state. If ResetState throws, the error is shown
      // and the normal start flow continues because the return is skipped.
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
          MessageBox.Show(this.GetErrorText(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
      }
      if (this.IsProcessRunning("Microsoft .NET Framework 4.x not Installed. Do you want to download and install it?"))
      {
        if (!this.isBusy)
        {
          MessageBox.Show("Please install Microsoft .NET Framework 4.8 before running the app.", "Windows Repair", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
          return;
        }
        this.ClickButton(this.closeButton8);
        return;
      }
      if (this.IsDownloading())
      {
        MessageBox.Show("Please install DirectX 9.0C before running the app.", "Windows Repair", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }
      this.ReadVersionInfo("This could mean that you don't have enough hard drive space available or that the temp folder where the file is being downloaded to has access rights blocking the download.\r\nIt may also be because the temporary folder is set to Read-Only Mode in Windows blocking the download.\r\n\r\nDo you want to retry the download. If so, Please check your hard drive has enough space and that user access to the folder is not blocked.\r\n\r\nYou may also try to directly download the setup files above to the temporary folder manually and then run Windows Repair.");
      if (this.isBusy && this.TextMatches(DownloadForm.sourceUrl, ""))
      {
        this.ClickButton(this.closeButton8);
        return;
      }
      // The install button stays disabled from here on. Every early return below re-enables it,
      // while a download that actually starts leaves it disabled.
      this.installButton.Enabled = false;
      this.LoadConfig("VC++ 2010 x86 File URL");
      // There are four cases. If the folder is missing, RunFile is called and the download
      // follows. If the file is missing, the folder is deleted, RunFile is called and the download
      // follows. If IsDownloadNeeded is true, the code either proceeds silently or asks the user.
      // Otherwise the existing installer is run, or in busy mode the close button is clicked.
      if (!this.DirectoryExists(this.CombinePath(this.GetBaseFolder(), "VC++ 2010 x86 File URL")))
      {
        this.RunFile(this.CombinePath(this.GetBaseFolder(), "DirectX File URL"));
      }
      else if (!this.FileExists(this.CombinePath(this.GetBaseFolder(), "")))
      {
        this.DeleteDirectory(this.CombinePath(this.GetBaseFolder(), "DirectX File URL"), true);
        this.RunFile(this.CombinePath(this.GetBaseFolder(), ""));
      }
      else if (this.IsDownloadNeeded(this.CombinePath(this.GetBaseFolder(), ""), this.downloadUrl2))
      {
        if (this.isBusy || this.isPaused)
        {
          this.DeleteDirectory(this.CombinePath(this.GetBaseFolder(), "VC++ 2010 x86 File URL"), true);
          this.RunFile(this.CombinePath(this.GetBaseFolder(), "VC++ 2010 x64 File URL"));
        }
        else
        {
          // No runs the existing installer with "/f /q ". Cancel, or closing the box, only
          // re-enables the button. Yes deletes the folder and continues to the download.
          dialogResult = MessageBox.Show("" + Environment.NewLine + Environment.NewLine + "", "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
          if (dialogResult == DialogResult.No)
          {
            this.installButton.Enabled = true;
            this.RunInstaller(this.CombinePath(this.GetBaseFolder(), "Direct DX File URL"), "/f /q ");
            return;
          }
          if (dialogResult != DialogResult.Yes)
          {
            this.installButton.Enabled = true;
            return;
          }
          this.DeleteDirectory(this.CombinePath(this.GetBaseFolder(), "VC++ 2010 x64 File URL"), true);
          this.RunFile(this.CombinePath(this.GetBaseFolder(), "Direct DX File URL"));
        }
      }
      else
      {
        if (this.isBusy)
        {
          this.installButton.Enabled = true;
          this.ClickButton(this.closeButton8);
          return;
        }
        this.installButton.Enabled = true;
        this.RunInstaller(this.CombinePath(this.GetBaseFolder(), "DirectX File URL"), "/silent");
        return;
      }
      // TryDownloadData serves as a gate, so a URL that fails it stops the click before any
      // WebClient is created.
      if (!this.TryDownloadData(this.downloadUrl2))
      {
        if (this.isBusy)
        {
          this.installButton.Enabled = true;
          this.logText = this.logText + "" + Environment.NewLine;
          this.ClickButton(this.closeButton8);
          return;
        }
        MessageBox.Show("" + Environment.NewLine + Environment.NewLine + "", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "");
        this.installButton.Enabled = true;
        return;
      }
      using (this.webClient = new WebClient())
      {
        // Completion is routed to OnDownloadCompleted4, and progress is routed to the handler at
        // the end of this class.
        this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnDownloadCompleted4);
        this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged);
        // Timing starts just before the transfer, because the progress handler divides received
        // bytes by this elapsed time.
        this.StartTiming(this.stopwatch);
        this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), this.CombinePath(this.GetBaseFolder(), "Minutes Download Update Delay"));
      }
    }
    catch (Exception ex)
    {
      this.webClient = null;
      if (this.isBusy)
      {
        this.installButton.Enabled = true;
        this.logText = this.logText + "Windows Repair Error: " + Environment.NewLine;
        this.ClickButton(this.closeButton8);
        this.installButton.Enabled = true;
      }
      else
      {
        MessageBox.Show(this.GetErrorText(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        this.installButton.Enabled = true;
      }
    }
  }

  private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
  {
    // For example, 2097152 bytes received after 4 seconds gives 2048 / 4, which displays as
    // "512.00 KB/s".
    this.speedLabel3.Text = string.Format("{0} KB/s", (e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
    this.progressBar2.Value = e.ProgressPercentage;
    this.percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
    // Both values are converted from bytes to MB with two decimals, so 5242880 bytes shows as
    // "5.00".
    this.bytesLabel.Text = string.Format("Downloaded {0} MB of {1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
    // The total is saved for the size check in OnDownloadCompleted3. It is -1 when the server
    // sends no length, which is why that check tests for a negative value.
    this.totalBytes = e.TotalBytesToReceive;
  }
}
