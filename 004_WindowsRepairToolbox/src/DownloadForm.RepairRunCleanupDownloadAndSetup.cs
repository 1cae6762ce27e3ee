/*
 * Downloads an update archive, checks and unpacks it, and then runs its setup through generated
 * batch files. DownloadInstallerUpdate starts an asynchronous WebClient download into the tmp
 * folder. OnInstallerUpdateProgress updates the labels and stores totalBytes, and
 * OnInstallerUpdateDownloaded compares the file on disk against that value. A short file is
 * retried, and a complete one is extracted into the installer folder before ApplyUpdate is called.
 * ApplyUpdate launches the setup chain hidden, keeps the form responsive while it waits for
 * processName to start and then exit, and finishes with RunDismRestoreStep unless stopRequested is
 * set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Net;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    private void DownloadInstallerUpdate()
        {
          try
          {
            this.LoadConfig("Downloading Update");
            // The retry path sets "Retrying download" before calling back in here, and this check
            // keeps that text from being overwritten.
            if (this.statusGroup.Text != "Retrying download")
              this.statusGroup.Text = "Downloading Update";
            using (StreamWriter sw = new StreamWriter(Application.StartupPath + "\\PRISALOR_GO-logfile(Network).txt", true))
            {
              sw.WriteLine("{0})Update found ... Downloading", DateTime.Now.ToShortTimeString());
              sw.Close();
            }
            using (this.webClient = new WebClient())
            {
              this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnInstallerUpdateDownloaded);
              this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnInstallerUpdateProgress);
              // The timer is the time base for the speed shown in OnInstallerUpdateProgress, and
              // the completion handler resets it to zero.
              this.downloadTimer.Start();
              // The call returns at once, and OnInstallerUpdateDownloaded takes over when the
              // transfer ends or is cancelled.
              this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), Application.StartupPath + "\\PRISALOR_GO-tmp\\" + this.archiveName);
            }
          }
          catch (Exception ex)
          {
            this.webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.ShowIdleState();
          }
        }

        private void OnInstallerUpdateProgress(object sender, DownloadProgressChangedEventArgs e)
        {
          // The speed is the average since the timer started: for example, 2,097,152 bytes after 4
          // s gives 2048 KB / 4 = "512.00 kb/s".
          this.speedLabel.Text = string.Format("Download Speed: {0} kb/s", (e.BytesReceived / 1024.0 / this.downloadTimer.Elapsed.TotalSeconds).ToString("0.00"));
          this.progressBar.Value = e.ProgressPercentage;
          this.percentLabel.Text = e.ProgressPercentage.ToString() + "% Complete";
          this.sizeLabel.Text = string.Format("{0} MB's / {1} MB's", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
          // The completion handler uses this reported total to decide whether the file on disk is
          // complete.
          this.totalBytes = e.TotalBytesToReceive;
        }

    private void OnInstallerUpdateDownloaded(object sender, AsyncCompletedEventArgs e)
    {
      try
      {
        this.downloadTimer.Reset();
        this.progressBar.Value = 0;
        // Both cancel branches delete the partial archive, and only the message differs depending
        // on whether the connection is gone.
        if (e.Cancelled)
        {
          if (!IsInternetAvailable())
          {
            MessageBox.Show("No internet connection - the update download has stopped", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            if (File.Exists(Application.StartupPath + "\\PRISALOR_GO-tmp\\" + this.archiveName))
              File.Delete(Application.StartupPath + "\\PRISALOR_GO-tmp\\" + this.archiveName);
          }
          else
          {
            MessageBox.Show("Update canceled", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            if (File.Exists(Application.StartupPath + "\\PRISALOR_GO-tmp\\" + this.archiveName))
              File.Delete(Application.StartupPath + "\\PRISALOR_GO-tmp\\" + this.archiveName);
          }
        }
        this.sizeLabel.Text = "Decompressing Files";
        this.speedLabel.Text = "Status:";
        this.percentLabel.Text = "Complete";
        this.statusGroup.Text = "Please wait, installing update";
        // The labels above are still set on cancel, and then the method leaves without extracting
        // anything.
        if (e.Cancelled)
          return;
        // A length that differs from the last reported total counts as a failed transfer, whatever
        // the reason.
        if (new FileInfo(Application.StartupPath + "\\PRISALOR_GO-tmp\\" + this.archiveName).Length != this.totalBytes)
        {
          // The counter goes back to 0 on success or final failure, so with the check below 2 each
          // update gets at most two retries, three attempts in all.
          if (this.installerUpdateRetries < 2)
          {
            ++this.installerUpdateRetries;
            if (File.Exists(Application.StartupPath + "\\PRISALOR_GO-tmp\\" + this.archiveName))
              File.Delete(Application.StartupPath + "\\PRISALOR_GO-tmp\\" + this.archiveName);
            this.statusGroup.Text = "Retrying download";
            // The partial file is deleted first so that the new download starts from an empty
            // target.
            this.DownloadInstallerUpdate();
            return;
          }
          if (File.Exists(Application.StartupPath + "\\PRISALOR_GO-tmp\\" + this.archiveName))
            File.Delete(Application.StartupPath + "\\PRISALOR_GO-tmp\\" + this.archiveName);
          MessageBox.Show("Sorry but something went wrong during downloading or installing of the update\n\nPlease try again later when you have a good internet connection", "Download/Install Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
          this.installerUpdateRetries = 0;
          this.progressBar.Value = 0;
          this.sizeLabel.Text = "";
          this.speedLabel.Text = "Status: Download or Install failure - Please try again later";
          this.percentLabel.Text = "Exiting update wizard";
          this.statusGroup.Text = "Update failed please try again later";
          this.ShowIdleState();
          return;
        }
        this.installerUpdateRetries = 0;
        string archivePath = Application.StartupPath + "\\PRISALOR_GO-tmp\\" + this.archiveName;
        string folderPath = Application.StartupPath + "\\PRISALOR_GO-installer";
        // The trailing separator keeps a sibling folder such as "...installer2" from passing the
        // prefix test below.
        string folderRoot = Path.GetFullPath(folderPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        using (ZipFile zipFile = ZipFile.Read(archivePath))
        {
          IEnumerator<ZipEntry> enumerator = zipFile.GetEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              ZipEntry entry = enumerator.Current;
              // Forward slashes in entry names are converted and the path is fully resolved, so
              // entries containing ".." are caught by the check.
              string entryPath = Path.GetFullPath(Path.Combine(folderPath, entry.FileName.Replace('/', Path.DirectorySeparatorChar)));
              // The check is case-insensitive to match Windows paths. Throwing ends the
              // extraction, and the outer catch shows the message, but entries extracted earlier
              // remain on disk.
              if (!entryPath.StartsWith(folderRoot, StringComparison.OrdinalIgnoreCase))
                throw new IOException("Archive entry lies outside the installer folder: " + entry.FileName);
              entry.Extract(folderPath);
            }
          }
          finally
          {
            if (enumerator != null)
              enumerator.Dispose();
          }
        }
        using (StreamWriter tw = new StreamWriter(Application.StartupPath + "\\PRISALOR_GO-logfile(startup check).txt", true))
        {
          tw.WriteLine("{0})5) Starting Process to update PRISALOR_GO_ConvertIt", DateTime.Now.ToShortTimeString());
          tw.WriteLine("");
          tw.WriteLine("{0})Sending instructions to install to updater", DateTime.Now.ToShortTimeString());
          tw.WriteLine("");
          tw.Close();
        }
        this.ApplyUpdate();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        this.ShowIdleState();
      }
    }

    private void ApplyUpdate()
        {
          // This is set before the checkbox test, so it is true on both paths through the method.
          this.isFinished = true;
          // When the box is unchecked, everything below is skipped and only the final
          // stopRequested check runs.
          if (this.NotifyOnUpdateCheckBox.Checked)
          {
            try
            {
              this.LoadConfig("running auto input");
              using (StreamWriter sw = new StreamWriter(Application.StartupPath + "\\PRISALOR_GO-logfile(Network).txt", true))
              {
                sw.WriteLine("{0})Second instance of setup to confirm yes", DateTime.Now.ToShortTimeString());
                sw.Close();
              }
              this.progressBar.Value = 10;
              this.statusGroup.Text = "Acknowledging agreement";
              // This file holds three full paths, one per line, and securitycheck.bat passes its
              // path to fileName2. Because the writer overwrites, any earlier run's contents are
              // replaced.
              using (StreamWriter autoInputWriter = new StreamWriter(Application.StartupPath + "\\autoinputtmpsco.bat", false))
              {
                autoInputWriter.WriteLine(Application.StartupPath + "\\" + AppDomain.CurrentDomain.FriendlyName);
                autoInputWriter.WriteLine(Application.StartupPath + "\\PRISALOR_GO-tmp\\ConvertIt-Wizard-setup.exe");
                autoInputWriter.WriteLine(Application.StartupPath + "\\PRISALOR_GO-tmp\\ConvertIt-Wizard101.exe");
                autoInputWriter.Close();
              }
              using (StreamWriter securityCheckWriter = new StreamWriter(Application.StartupPath + "\\securitycheck.bat", false))
              {
                // The batch file changes into the tmp folder first, so fileName2 is resolved
                // relative to that folder.
                securityCheckWriter.WriteLine("cd " + Application.StartupPath + "\\PRISALOR_GO-tmp");
                securityCheckWriter.WriteLine(this.fileName2 + " \"" + Application.StartupPath + "\\PRISALOR_GO-tmp\" \"" + Application.StartupPath + "\\autoinputtmpsco.bat\"");
                securityCheckWriter.Close();
              }
              // The launcher window is hidden. A null result is treated below the same as a
              // launcher that has already exited.
              Process launcher = Process.Start(new ProcessStartInfo()
              {
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = Application.StartupPath + "\\securitycheck.bat"
              });
              if (Environment.Is64BitOperatingSystem)
              {
                this.LoadConfig("Waiting for setup (64-bit)");
                // The first wait lasts until processName appears. launcherExited is read before
                // each pause of about one second, so if the launcher ends without the setup ever
                // showing up, the loop stops one pass later.
                while (!IsProcessRunning(this.processName))
                {
                  bool launcherExited = launcher == null || launcher.HasExited;
                  DateTime waitStart = DateTime.Now;
                  while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                  {
                    // Pumping messages keeps the form painting and its handlers running while this
                    // method blocks the UI thread.
                    Application.DoEvents();
                    Thread.Sleep(1);
                  }
                  if (launcherExited)
                  {
                    break;
                  }
                }
              }
              else
              {
                // This branch is identical to the 64-bit one except for the text passed to
                // LoadConfig.
                this.LoadConfig("Waiting for setup (32-bit)");
                while (!IsProcessRunning(this.processName))
                {
                  bool launcherExited = launcher == null || launcher.HasExited;
                  DateTime waitStart = DateTime.Now;
                  while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                  {
                    Application.DoEvents();
                    Thread.Sleep(1);
                  }
                  if (launcherExited)
                  {
                    break;
                  }
                }
              }
              if (Environment.Is64BitOperatingSystem)
              {
                this.LoadConfig("Waiting for setup (64-bit)");
                // The second wait polls about every two seconds until processName is no longer
                // running. It has no exit condition, so it lasts as long as that process does.
                while (IsProcessRunning(this.processName))
                {
                  DateTime waitStart = DateTime.Now;
                  while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                  {
                    Application.DoEvents();
                    Thread.Sleep(1);
                  }
                }
              }
              else
              {
                this.LoadConfig("Waiting for setup (32-bit)");
                while (IsProcessRunning(this.processName))
                {
                  DateTime waitStart = DateTime.Now;
                  while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                  {
                    Application.DoEvents();
                    Thread.Sleep(1);
                  }
                }
              }
              // A timestamp is appended only when the file already exists; the code never creates
              // it here.
              if (File.Exists(Application.StartupPath + "\\BIOS114_STOP.txt"))
              {
                using (StreamWriter tw = new StreamWriter(Application.StartupPath + "\\BIOS114_STOP.txt", true))
                {
                  tw.WriteLine("{0}", DateTime.Now.ToShortTimeString());
                  tw.WriteLine("");
                  tw.Close();
                }
              }
              // The flag is read after the waits, because DoEvents may have run handlers in the
              // meantime.
              if (this.stopRequested)
                return;
              this.RunDismRestoreStep();
              return;
            }
            catch (Exception ex)
            {
              // Any failure in the launch sequence is shown and the form returns to idle, and in
              // that case RunDismRestoreStep is not reached.
              MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
              this.ShowIdleState();
              return;
            }
          }
          if (!this.stopRequested)
            this.RunDismRestoreStep();
        }
}
