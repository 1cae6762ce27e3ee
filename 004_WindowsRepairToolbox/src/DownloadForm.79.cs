/*
 * Extracts a zip archive in the background and then, once the work completes, runs a follow-up
 * step on the UI. RunArchiveWork opens the archive whose path bdd builds from bdc() and a fixed
 * relative path, and hands each entry to bro and boj along with a downloads path.
 * OnArchiveCompleted branches on whether that work raised an error. On success it updates the
 * labels, writes two log lines and, unless isBusy is set, starts a hidden process and waits for
 * Temp.txt to appear and be unlocked before appending its text to logBox. Failures on either path
 * show a message box, call ResetState and reset the labels and progress bar.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    // Methods
    private void RunArchiveWork(object sender, DoWorkEventArgs e)
    {
        // The completion handler makes the same LoadConfig call when it starts.
        this.LoadConfig("Started Download");
        string specificfolder = this.bdd(this.bdc(), @"Windows_Repair_Files/Downloads/Avast.zip");
        string str2 = this.bdd(this.bdc(), @"Windows_Repair_Files/Downloads/");
        // The nested using blocks dispose the enumerator first and then the archive, even if an
        // entry throws.
        using (ZipFile zip = this.boh(specificfolder))
        {
            using (IEnumerator<ZipEntry> enumerator = this.boi(zip))
            {
                // The loop keeps going while bgq returns true for the enumerator, and reads
                // Current only after that check.
                while (this.bgq(enumerator))
                {
                    ZipEntry current = enumerator.Current;
                    this.bro(current, "Downloaded Part");
                    this.boj(current, str2);
                }
            }
        }
    }

    private void OnArchiveCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // With BackgroundWorker, an exception thrown in the DoWork handler reaches this handler as
        // e.Error rather than being thrown on the UI thread.
        if (e.Error == null)
        {
            try
            {
                this.LoadConfig("Started Download");
                this.bhk(this.ToolbarButtonTwo, true);
                this.bii(this.progressBar2, 0);
                this.bbw(this.bytesLabel, "Download finished");
                this.bbw(this.speedLabel3, "Downloading Files");
                this.bbw(this.percentLabel2, "Finished Download");
                this.bbw(this.messageLabel, "");
                // bcp runs only when bco returns true for the downloads path.
                if (this.bco(this.bdd(this.bdc(), @"Windows_Repair_Files/Downloads/")))
                {
                    this.bcp(this.bdd(this.bdc(), "InstanceContents/Anti-virus_scanners/Avast_Anti-Virus_Scanner/Avast_setup.exe"));
                }
                this.TouchFiles(this.bdd(this.bdc(), @"Windows_Repair_Files/Logs/"));
                StreamWriter writer = this.biu(this.bdd(this.bdc(), @"Windows_Repair_Files/Logs/Instances_Log.txt"), false);
                // The finally block passes writer to bdn even if one of the writes throws.
                try
                {
                    this.bix(writer, this.bfp("=================", this.bdc(), "Windows_Repair_Files/Logs/Instances_Log.txt"));
                    this.bix(writer, this.bid(this.fileName, "Has been clicked on and ran", this.bdc(), @"Windows_Repair_Files/Logs/Instances_Log.txt"));
                    this.biy(writer);
                }
                finally
                {
                    if (writer != null)
                    {
                        this.bdn(writer);
                    }
                }
                if (!this.isBusy)
                {
                    ProcessStartInfo processStartInfo = this.bey();
                    this.biz(processStartInfo, ProcessWindowStyle.Hidden);
                    this.bez(processStartInfo, this.bdd(this.bdc(), "InstanceContents/Anti-virus_scanners/Avast_Anti-Virus_Scanner/Avast_setup.exe"));
                    this.bfg(processStartInfo);
                    // The first wait polls until Temp.txt exists, spinning in rounds of about two
                    // seconds that call bck and bcl(1).
                    while (!File.Exists(Application.StartupPath + @"/Windows_Repair_Files/Logs/Temp.txt"))
                    {
                        DateTime now = DateTime.Now;
                        // TimeSpan.Seconds is only the whole-seconds part, so for short waits like
                        // these the loop ends once 2 s have passed. For example, 1.9 s gives 1 and
                        // 2.0 s gives 2.
                        while (DateTime.Now.Subtract(now).Seconds < 2)
                        {
                            this.bck();
                            this.bcl(1);
                        }
                    }
                    // The second wait lasts until IsFileLocked reports the file free.
                    // Application.DoEvents keeps messages pumping, and each pass sleeps 1 ms.
                    while (this.IsFileLocked(new FileInfo(Application.StartupPath + @"/Windows_Repair_Files/Logs/Temp.txt")))
                    {
                        DateTime time2 = DateTime.Now;
                        while (DateTime.Now.Subtract(time2).Seconds < 2)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                    }
                    StreamReader reader = new StreamReader(Application.StartupPath + @"/Windows_Repair_Files/Logs/Temp.txt");
                    try
                    {
                        // The separator is added with no leading newline, so it joins straight
                        // onto the existing log text. The file contents then follow on a new line.
                        this.logBox.Text = this.logBox.Text + "=========================================";
                        this.logBox.Text = this.logBox.Text + Environment.NewLine + reader.ReadToEnd();
                        reader.Close();
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                    }
                }
                else
                {
                    // When isBusy is set, the process start and both waits are skipped and
                    // ToolbarButtonThree's click handler runs instead.
                    this.ToolbarButtonThree.PerformClick();
                }
            }
            catch (Exception exception)
            {
                // This catches any failure in the success path, including the log writes, the
                // process start and the Temp.txt read.
                MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.ResetState();
                this.bytesLabel.Text = "No Internet Connection or something went wrong.";
                this.percentLabel2.Text = "No Internet Connection or something went wrong.";
                this.progressBar2.Value = 0;
                this.speedLabel3.Text = "Check Logs in the Installation Folder for more information";
                this.messageLabel.Text = "";
            }
        }
        else
        {
            // This branch runs only when RunArchiveWork itself threw. It re-enables
            // ToolbarButtonTwo directly.
            MessageBox.Show(e.Error.Message);
            this.ResetState();
            this.ToolbarButtonTwo.Enabled = true;
            this.percentLabel2.Text = "";
            this.messageLabel.Text = "";
            this.progressBar2.Value = 0;
            this.bytesLabel.Text = "Download finished";
            this.speedLabel3.Text = "Could Not Find Installer";
        }
    }
}
