/*
 * Unpacks an archive on a background worker and then finishes the job on the UI thread.
 * ExtractUpdateArchive is the DoWork handler: it opens file.sns in the WIM_Importer folder and
 * extracts every entry into WIM_Importer_SWM. HandleUpdateCompleted is the matching completion
 * handler. When the work succeeded and isBusy is false, it rewrites a settings file, launches a
 * hidden tool from the Tools folder, waits for WIM_Importer_log.txt to appear and be unlocked, and
 * appends that log to logBox. When isBusy is true, it instead clears the busy state, switches to
 * FifthTabPage and reports logText in a message box.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Resources;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Management;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using Ionic.Zip;
using OpenHardwareMonitor.Hardware;
using AForge.Video;
using AForge.Video.DirectShow;
using Microsoft.VisualBasic;

public partial class DownloadForm
{
    /// <summary>
    /// Runs when the background work ends. An exception thrown in ExtractUpdateArchive arrives as
    /// e.Error, so an extraction failure goes to the else branch and never reaches the try block.
    /// </summary>
    private void HandleUpdateCompleted(
    object sender, RunWorkerCompletedEventArgs e)
    {
        if ((e.Error == null))
        {
            try
            {
                // The 64-bit and 32-bit branches repeat the same steps. They differ only in the
                // tool launched, the lines written to the settings file, how the Process handle is
                // treated and the final message text.
                if (Environment.Is64BitOperatingSystem)
                {
                    startButton8.Enabled = true;
                    progressBar2.Value = 0;
                    sizeLabel.Text = "";
                    speedLabel2.Text = "";
                    percentLabel2.Text = "";
                    messageLabel.Text = "";

                    if (File.Exists(Application.StartupPath + ""))
                    {
                        File.Delete(Application.StartupPath + "");
                    }
                    TouchFilesInFolder(Application.StartupPath + "");

                    // Passing false for append makes the writer replace any earlier contents. Both
                    // lines embed the startup folder, so the file follows wherever the program
                    // runs from.
                    using (StreamWriter sw = new StreamWriter((Application.StartupPath + ""), false))
                    {
                        sw.WriteLine(("" + Application.StartupPath + ""));
                        sw.WriteLine(("" + Application.StartupPath + ""));

                        sw.Close();
                    }

                    // The external tool runs and its log is collected only while isBusy is false.
                    // This path returns before the busy-state reset and the message box below.
                    if ((this.isBusy == false))
                    {
                        ProcessStartInfo sinfo = new ProcessStartInfo();
                        sinfo.WindowStyle = ProcessWindowStyle.Hidden;
                        sinfo.FileName = (Application.StartupPath + "\\Tools\\7z.exe");
                        // The using block disposes the Process handle at once while the tool keeps
                        // running. Completion is detected only through the log file below, never
                        // by waiting on the process.
                        using (Process.Start(sinfo)) { }

                        // Polls for the log file, checking again after each pause of about two
                        // seconds. It keeps polling for as long as the file is missing.
                        while ((File.Exists(Application.StartupPath + "\\WIM_Importer_log.txt") == false))
                        {
                            DateTime waitStart = DateTime.Now;
                            TimeSpan waited = DateTime.Now.Subtract(waitStart);
                            // TimeSpan.Seconds is the whole-second part of the elapsed time. At
                            // 1.9 s it reads 1 and the loop continues; at 2.0 s it reads 2 and the
                            // loop stops. DoEvents keeps the form painting and responding while
                            // this handler blocks, and Sleep(1) stops the loop from spinning a
                            // core.
                            while ((waited.Seconds < 2))
                            {
                                Application.DoEvents();
                                System.Threading.Thread.Sleep(1);
                                waited = DateTime.Now.Subtract(waitStart);
                            }
                        }

                        // The file can exist before the tool is finished with it. This loop waits,
                        // in the same two-second pauses, for as long as IsFileLocked reports true,
                        // so the reader opens the log only after that check passes.
                        while ((IsFileLocked(new FileInfo((Application.StartupPath + "\\WIM_Importer_log.txt"))) == true))
                        {
                            // give FileProcess time to release its resouces
                            DateTime lockStart = DateTime.Now;
                            TimeSpan locked = DateTime.Now.Subtract(lockStart);
                            while ((locked.Seconds < 2))
                            {
                                Application.DoEvents();
                                System.Threading.Thread.Sleep(1);
                                locked = DateTime.Now.Subtract(lockStart);
                            }
                        }

                        // read data from log file
                        using (StreamReader sr = new StreamReader((Application.StartupPath + "\\WIM_Importer_log.txt")))
                        {
                            // A header line goes in first, then a newline and the whole log.
                            // Existing logBox text is kept, so the output of repeated runs
                            // accumulates.
                            this.logBox.Text += "WIM Importer Log\r\n";
                            this.logBox.Text = (this.logBox.Text + (Environment.NewLine + sr.ReadToEnd()));
                            sr.Close();
                        }

                        return;
                    }

                    // Reached only when isBusy was true. This path clears the flag, brings the
                    // results tab forward, resets the status labels and then reports logText.
                    startButton8.Enabled = true;
                    this.isBusy = false;
                    this.mainTabs.SelectedTab = FifthTabPage;
                    ResetStatusLabels();

                    // An empty logText gives an information box. Any other logText is embedded in
                    // an exclamation box.
                    if ((logText == ""))
                    {
                        MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("" + Environment.NewLine + Environment.NewLine + "" + Environment.NewLine + logText + Environment.NewLine + "" + Environment.NewLine + Environment.NewLine + "", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }

                    return;
                }

                // The 32-bit path repeats the same reset of the progress bar and labels as the
                // 64-bit branch.
                startButton8.Enabled = true;
                progressBar2.Value = 0;
                sizeLabel.Text = "";
                speedLabel2.Text = "";
                percentLabel2.Text = "";
                messageLabel.Text = "";

                if (File.Exists(Application.StartupPath + ""))
                {
                    File.Delete(Application.StartupPath + "");
                }
                TouchFilesInFolder(Application.StartupPath + "");

                // This writes the same file as the 64-bit branch, before the tool is started.
                using (StreamWriter sw = new StreamWriter((Application.StartupPath + ""), false))
                {
                    sw.WriteLine(("StartupPath:  " + Application.StartupPath + ""));
                    sw.WriteLine(("IsoSource:    " + Application.StartupPath + "\\WIM_Importer_log.txt"));

                    sw.Close();
                }
                if ((this.isBusy == false))
                {
                    ProcessStartInfo sinfows = new ProcessStartInfo();
                    sinfows.WindowStyle = ProcessWindowStyle.Hidden;
                    sinfows.FileName = (Application.StartupPath + "\\Tools\\findstr.exe");
                    // Here the returned Process is not disposed. As in the 64-bit branch, the
                    // handler never waits on it and relies on the log file instead.
                    System.Diagnostics.Process.Start(sinfows);

                    while ((File.Exists(Application.StartupPath + "\\WIM_Importer_log.txt") == false))
                    {
                        DateTime waitStart = DateTime.Now;
                        TimeSpan waited = DateTime.Now.Subtract(waitStart);
                        while ((waited.Seconds < 2))
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(1);
                            waited = DateTime.Now.Subtract(waitStart);
                        }
                    }

                    while ((IsFileLocked(new FileInfo((Application.StartupPath + "\\WIM_Importer_log.txt"))) == true))
                    {
                        // give FileProcess time to release its resouces
                        DateTime lockStart = DateTime.Now;
                        TimeSpan locked = DateTime.Now.Subtract(lockStart);
                        while ((locked.Seconds < 2))
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(1);
                            locked = DateTime.Now.Subtract(lockStart);
                        }
                    }

                    // read data from log file
                    using (StreamReader sr = new StreamReader((Application.StartupPath + "\\WIM_Importer_log.txt")))
                    {
                        // print the texts - WIM Importer Log
                        this.logBox.Text += "WIM Importer Log\r\n";
                        this.logBox.Text = (this.logBox.Text + (Environment.NewLine + sr.ReadToEnd()));

                        // close txt file
                        sr.Close();
                    }

                    return;
                }

                startButton8.Enabled = true;
                this.isBusy = false;
                this.mainTabs.SelectedTab = FifthTabPage;
                ResetStatusLabels();

                if ((logText == ""))
                {
                    MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("Done!" + Environment.NewLine + Environment.NewLine + "WIM files are split into 4 GB chunks." + Environment.NewLine + logText + Environment.NewLine + ".ISO and .SWM files are in same folder" + Environment.NewLine + Environment.NewLine + "", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception x)
            {
                // Exceptions raised here on the UI thread, after a successful background run, end
                // in this block. The message is shown and the progress display is put into a
                // failed state.
                MessageBox.Show(x.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);

                progressBar2.Value = 0;
                sizeLabel.Text = "Failed";
                speedLabel2.Text = "";
                percentLabel2.Text = "";
                messageLabel.Text = "";

                // ResetStatusLabels runs only when isBusy is set, and isBusy itself is left
                // unchanged.
                if (this.isBusy)
                {
                    ResetStatusLabels();
                }
            }
        }
        else
        {
            // Covers any exception thrown by the DoWork handler. It shows the same failed display
            // and re-enables the start button so another run can be started.
            MessageBox.Show(e.Error.Message);

            progressBar2.Value = 0;
            sizeLabel.Text = "Failed";
            speedLabel2.Text = "";
            percentLabel2.Text = "";
            messageLabel.Text = "";

            if (this.isBusy)
            {
                ResetStatusLabels();
            }

            startButton8.Enabled = true;
        }

        return;
    }

    /// <summary>
    /// Runs as DoWork on a worker thread, and its own code touches no controls. Anything it throws
    /// surfaces as e.Error in HandleUpdateCompleted.
    /// </summary>
    private void ExtractUpdateArchive(object sender, DoWorkEventArgs e)
    {
        LoadConfig("\\WIM_Importer");

        string wim2_path = (Application.StartupPath + "\\WIM_Importer");
        string swm2_path = (Application.StartupPath + "\\WIM_Importer_SWM");

        // Extract all files from the archive
        ZipFile mypack = new ZipFile((wim2_path + "\\file.sns"));
        try
        {
            // The enumerator is walked by hand inside try/finally, which is what a foreach over
            // the ZipFile does. It is disposed before the archive itself.
            IEnumerator<ZipEntry> myenumerator1 = (mypack.GetEnumerator());
            try
            {
                while (myenumerator1.MoveNext())
                {
                    ZipEntry pk2 = myenumerator1.Current;
                    // The password is assigned to each entry just before Extract, because
                    // DotNetZip reads it from the entry when decrypting that entry.
                    pk2.Password = "na";
                    // Each entry is written under the SWM folder and keeps its relative path from
                    // inside the archive.
                    pk2.Extract(swm2_path);
                }
            }
            finally
            {
                if (myenumerator1 != null)
                {
                    myenumerator1.Dispose();
                }
            }
        }
        finally
        {
            // Disposing the ZipFile releases the archive's file handle, and this happens even when
            // an extraction throws.
            if ((mypack != null))
            {
                mypack.Dispose();
            }
        }
    }
}
