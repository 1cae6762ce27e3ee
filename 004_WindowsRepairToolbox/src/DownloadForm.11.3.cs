/*
 * Downloads one file into a path under the application's startup folder with a WebClient and shows
 * its progress on the form. StartDownload first checks the download folder and a file inside it,
 * and can re-create the folder, ask the user, or skip straight to RunInstaller. The progress
 * handler refreshes the speed, percent and size labels and stores totalBytes. The completion
 * handler compares the finished file's length with that stored value. A match starts a background
 * worker, a mismatch retries through the start button, and repeated failure resets the UI. While
 * isBusy is set, failures are appended to logText and cancelButton9 is clicked instead of showing
 * message boxes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

#nullable disable
public partial class DownloadForm : Form
{
    /// <summary>
    /// Handles the end of a download, whether it was cancelled, finished or failed, and picks one
    /// of three outcomes: cancelled cleanup, size-verified success, or a bounded retry.
    /// </summary>
    private void OnDownloadCompleted11(object sender, AsyncCompletedEventArgs e)
    {
      try
      {
        // Resetting the stopwatch makes the next download's speed figure count from zero instead
        // of adding to this run's elapsed time.
        this.stopwatch.Reset();
        this.webClient = null;
        // Both cancelled branches delete the partial file, reset the labels and re-enable start,
        // so the UI ends up the same either way. They differ only in the message and icon, chosen
        // by HasInternetConnection.
        if (e.Cancelled && !this.HasInternetConnection())
        {
          MessageBox.Show(Module.bp<string>(3477062679U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
          if (File.Exists(Application.StartupPath + Module.br<string>(3794306056U)))
            File.Delete(Application.StartupPath + Module.bn<string>(753433140U));
          this.progressBar2.Value = 0;
          this.bytesLabel.Text = Module.br<string>(3923652412U);
          this.speedLabel3.Text = Module.bp<string>(4051408322U);
          this.percentLabel2.Text = Module.bo<string>(1928096644U);
          this.messageLabel.Text = "";
          if (this.isBusy)
            this.ResetState();
          this.startButton6.Enabled = true;
        }
        else if (e.Cancelled && this.HasInternetConnection())
        {
          MessageBox.Show(Module.br<string>(3078804805U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
          if (File.Exists(Application.StartupPath + Module.bo<string>(1249590261U)))
            File.Delete(Application.StartupPath + Module.bq<string>(1672112787U));
          this.progressBar2.Value = 0;
          this.bytesLabel.Text = Module.bo<string>(502520193U);
          this.speedLabel3.Text = Module.bn<string>(2438510788U);
          this.percentLabel2.Text = Module.bq<string>(205874922U);
          this.messageLabel.Text = "";
          if (this.isBusy)
            this.ResetState();
          this.startButton6.Enabled = true;
        }
        // This is a separate check rather than part of the chain above, so when e.Cancelled is
        // true none of the code below runs.
        if (!e.Cancelled)
        {
          // totalBytes is the last TotalBytesToReceive stored by the progress handler. For
          // example, a 5,242,880-byte file matches a stored 5,242,880. If the size was never
          // reported, WebClient gives -1, so a finished file never matches and takes the retry
          // path.
          if (new FileInfo(Application.StartupPath + Module.bn<string>(753433140U)).Length == this.totalBytes)
          {
            if (!this.isBusy)
              this.statusLabel2.Text = Module.bq<string>(1099267945U);
            // The worker runs its DoWork delegate on a thread-pool thread, and OnVerifyCompleted
            // receives the result back on the form.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += DelegateCache.FileFilters.AddFolderToArchive;
            worker.RunWorkerCompleted += this.OnVerifyCompleted;
            worker.RunWorkerAsync();
          }
          else if (this.retryCount < 2)
          {
            // Because the limit is retryCount < 2, there are at most two retries: a failure at 0
            // goes to 1, a failure at 1 goes to 2, and the third failure falls to the else branch.
            this.retryCount++;
            // Deleting the folder makes StartDownload find it missing and create a fresh, empty
            // one.
            if (Directory.Exists(Application.StartupPath + Module.bq<string>(3816435258U)))
              Directory.Delete(Application.StartupPath + Module.bp<string>(2132776545U), true);
            this.messageLabel.Text = Module.bo<string>(1267828204U);
            // PerformClick does nothing on a disabled button, so start is enabled just long enough
            // to raise its Click and then disabled again while the retry runs.
            this.startButton6.Enabled = true;
            this.startButton6.PerformClick();
            this.startButton6.Enabled = false;
          }
          else
          {
            // This is the final failure: it removes the folder, reports the error, and resets the
            // counter and display for a fresh manual start.
            if (Directory.Exists(Application.StartupPath + Module.bo<string>(1191173940U)))
              Directory.Delete(Application.StartupPath + Module.bo<string>(1191173940U), true);
            if (!this.isBusy)
            {
              MessageBox.Show(Module.bo<string>(3845411961U), Module.br<string>(2268349961U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
              this.startButton6.Enabled = true;
              this.messageLabel.Text = "";
              this.logText = this.logText + Module.bp<string>(1285089772U) + Environment.NewLine;
              this.cancelButton9.PerformClick();
            }
            this.retryCount = 0;
            this.progressBar2.Value = 0;
            this.bytesLabel.Text = Module.bp<string>(175944494U);
            this.speedLabel3.Text = Module.bq<string>(1143773315U);
            this.percentLabel2.Text = Module.bp<string>(1589297073U);
            this.messageLabel.Text = "";
            this.startButton6.Enabled = true;
          }
        }
      }
      catch (Exception ex)
      {
        // If an exception occurs while isBusy is set, only logging and the cancel click happen;
        // retryCount and the progress display are left as they were.
        this.webClient = null;
        if (this.isBusy)
        {
          this.startButton6.Enabled = true;
          this.logText = this.logText + Module.bp<string>(1285089772U) + Environment.NewLine;
          this.cancelButton9.PerformClick();
        }
        else
        {
          MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
          this.retryCount = 0;
          this.progressBar2.Value = 0;
          this.bytesLabel.Text = Module.bn<string>(106565336U);
          this.speedLabel3.Text = Module.bo<string>(971633029U);
          this.percentLabel2.Text = Module.bn<string>(3113728053U);
          this.messageLabel.Text = "";
          this.startButton6.Enabled = true;
        }
      }
    }

    /// <summary>
    /// Decides whether a download is needed and starts it asynchronously. The start button stays
    /// disabled while the download runs and is re-enabled on every early return or error.
    /// </summary>
    private void StartDownload()
    {
      try
      {
        if (this.IsDownloading())
        {
          MessageBox.Show(Module.br<string>(1695865431U), Module.bq<string>(3116396660U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
          return;
        }
        this.startButton6.Enabled = false;
        this.LoadConfig(Module.bn<string>(3878999661U));
        // There are four folder states. A missing folder is created. A folder without the checked
        // file is wiped and re-created. If the checked file exists and IsDownloadNeeded agrees,
        // the folder is wiped, asking the user first unless isBusy or isPaused is set. In every
        // other case nothing is downloaded.
        if (!Directory.Exists(Application.StartupPath + Module.bn<string>(2704973541U)))
        {
          Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(2132776545U));
        }
        else if (!File.Exists(Application.StartupPath + Module.bo<string>(2861934229U)))
        {
          Directory.Delete(Application.StartupPath + Module.bq<string>(3816435258U), true);
          Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(1191173940U));
        }
        else if (this.IsDownloadNeeded(Application.StartupPath + Module.bo<string>(2861934229U), this.downloadUrl2))
        {
          if (this.isBusy || this.isPaused)
          {
            Directory.Delete(Application.StartupPath + Module.bn<string>(2704973541U), true);
            Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(1191173940U));
          }
          else
          {
            // Yes wipes the folder and downloads again, No runs the installer from what is already
            // there, and Cancel or closing the dialog only re-enables start.
            DialogResult result = MessageBox.Show(string.Concat(Module.bq<string>(1441471425U), Environment.NewLine, Environment.NewLine, Module.bo<string>(2023674446U)), Module.bq<string>(1776456472U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (result == DialogResult.No)
            {
              this.startButton6.Enabled = true;
              this.RunInstaller(Application.StartupPath + Module.bn<string>(1553910307U), Module.bq<string>(2096407267U));
              return;
            }
            if (result != DialogResult.Yes)
            {
              this.startButton6.Enabled = true;
              return;
            }
            Directory.Delete(Application.StartupPath + Module.br<string>(1940100651U), true);
            Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(1191173940U));
          }
        }
        else
        {
          this.startButton6.Enabled = true;
          if (this.isBusy)
            this.cancelButton9.PerformClick();
          else
            this.RunInstaller(Application.StartupPath + Module.bq<string>(3696758628U), Module.bp<string>(3911929698U));
          return;
        }
        // TryDownloadData is checked against the same URL before the file transfer begins, so a
        // failure is reported without creating any WebClient.
        if (!this.TryDownloadData(this.downloadUrl2))
        {
          if (!this.isBusy)
          {
            MessageBox.Show(string.Concat(Module.bp<string>(1162042295U), Environment.NewLine, Environment.NewLine, Module.bn<string>(4164725024U)), Module.bo<string>(1550859118U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.br<string>(254308962U));
            this.startButton6.Enabled = true;
          }
          else
          {
            this.startButton6.Enabled = true;
            this.logText = this.logText + Module.bq<string>(883063449U) + Environment.NewLine;
            this.cancelButton9.PerformClick();
          }
          return;
        }
        // The field and the local variable refer to the same client. Both handlers are attached
        // and the stopwatch started before DownloadFileAsync, so the first progress event already
        // has elapsed time. Completion arrives at OnDownloadCompleted12.
        using (WebClient client = this.webClient = new WebClient())
        {
          this.webClient.DownloadFileCompleted += this.OnDownloadCompleted12;
          this.webClient.DownloadProgressChanged += this.OnDownloadProgressChanged8;
          this.stopwatch.Start();
          this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), Application.StartupPath + Module.bn<string>(753433140U));
        }
      }
      catch (Exception ex)
      {
        this.webClient = null;
        if (this.isBusy)
        {
          this.startButton6.Enabled = true;
          this.logText = this.logText + Module.br<string>(326210886U) + Environment.NewLine;
          this.cancelButton9.PerformClick();
        }
        else
        {
          MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
        this.startButton6.Enabled = true;
      }
    }

    /// <summary>
    /// Speed is bytes received divided by 1024 and then by elapsed seconds. For example, 2,097,152
    /// bytes after 4 s gives 2048 / 4 = 512. Sizes are divided by 1024 twice, so 5,242,880 bytes
    /// shows as 5.
    /// </summary>
    private void OnDownloadProgressChanged8(object sender, DownloadProgressChangedEventArgs e)
    {
      this.speedLabel3.Text = string.Format(Module.bn<string>(294455189U), (object) ((double) e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.bp<string>(2376597238U)));
      this.progressBar2.Value = e.ProgressPercentage;
      this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bo<string>(3614077979U);
      this.bytesLabel.Text = string.Format(Module.br<string>(3671995678U), (object) ((double) e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(4106317881U)), (object) ((double) e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661U)));
      // The stored total is the value the completion handler later compares against the file's
      // length on disk.
      this.totalBytes = e.TotalBytesToReceive;
    }
}
