/*
 * Runs an optional chain of three downloads: a drivers archive, then a tool executable picked by
 * OS bitness, then a store pack. Each step is skipped when its checkbox (ok, oi or oh) is
 * unchecked. Each step calls LoadConfig with a fixed URL, then reads jm as the download address
 * and jn as the local file name, and starts an asynchronous WebClient download held in iz. The
 * completion handlers compare the saved file's size with ij, the total recorded by the progress
 * handlers, and then either start the next step or retry. The fields ja, ij, my and mz are shared
 * across these callbacks.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Text;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Entry point of the chain and also the retry path from DriverDownloadCompleted; when ok is
    /// unchecked, control passes straight to DownloadTools.
    /// </summary>
    void DownloadDrivers()
    {
        try
        {
            if (ok.Checked)
            {
                // The caption is overwritten only when AreDifferent returns true for the current
                // text and "Uninstalling Driver", so that caption can be kept.
                if (AreDifferent(qx.Text.ToString(), "Uninstalling Driver"))
                {
                    qx.Text = "Download Drivers";
                }

                // Writes a start-time marker into the Debug file under the startup path;
                // DriverDownloadCompleted adds the matching end marker on success.
                using (StreamWriter writer = CreateStreamWriter(JoinPaths(GetStartupPath(), "Debug"), true))
                {
                    writer.WriteLine("Start @" + DateTime.Now.ToShortTimeString());
                    writer.Close();
                }

                // jm and jn are read right after this call for the URI and the target file name in
                // Startup_File, so this call has to come first.
                LoadConfig("http://www.lorlerio.com/tool/Files/Drivers.zip");

                using (iz = new WebClient())
                {
                    iz.DownloadFileCompleted += new AsyncCompletedEventHandler(DriverDownloadCompleted);
                    iz.DownloadProgressChanged += new DownloadProgressChangedEventHandler(UpdateDriverProgress);

                    // ja is started just before the transfer so its elapsed time feeds the speed
                    // shown by UpdateDriverProgress; the completion handler resets it.
                    ja.Start();
                    iz.DownloadFileAsync(new Uri(jm), Application.StartupPath + @"\Startup_File\" + jn);
                }
            }
            else
            {
                DownloadTools();
            }
        }
        catch (Exception ex)
        {
            // On any failure while starting, the client reference is dropped, the message is
            // shown, the controls are reset, and the chain stops here.
            iz = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            ResetControlStates();
        }
    }

    /// <summary>
    /// Handles progress events for the drivers download by filling the speed, percent and size
    /// labels and recording the expected total.
    /// </summary>
    void UpdateDriverProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Average speed since ja started: for example, 2,048,000 bytes after 4 seconds gives
        // 2048000 / 1024 / 4 = 500.00 KB/s.
        re.Text = string.Format("{0} KB/s", (e.BytesReceived / 1024d / ja.Elapsed.TotalSeconds).ToString("0.00"));

        ot.Value = e.ProgressPercentage;
        rc.Text = e.ProgressPercentage + "%";
        // Sizes are shown in binary megabytes to two places, so 5,242,880 bytes prints as 5.00 MB.
        rd.Text = string.Format("{0} MB / {1} MB",
        (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
        (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));

        // ij keeps the last reported total so the completion handler can check the saved file's
        // length against it.
        ij = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Runs when the drivers download ends: it clears the display, stops on cancellation, and
    /// otherwise accepts, retries or gives up based on the file size.
    /// </summary>
    void DriverDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ja.Reset();
            ot.Value = 0;

            // A cancelled download is reported as a lost connection or as a user cancel depending
            // on IsInternetAvailable; either way the partial file is deleted.
            if (e.Cancelled && !IsInternetAvailable())
            {
                MessageBox.Show("No Internet Connection !", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                if (File.Exists(Application.StartupPath + @"\Startup_File\" + jn))
                {
                    File.Delete(Application.StartupPath + @"\Startup_File\" + jn);
                }
            }

            if (e.Cancelled && IsInternetAvailable())
            {
                MessageBox.Show("Download Cancelled !", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                if (File.Exists(Application.StartupPath + @"\Startup_File\" + jn))
                {
                    File.Delete(Application.StartupPath + @"\Startup_File\" + jn);
                }
            }

            rd.Text = "0.00 / 0.00 MB";
            re.Text = "0.00 KB/s";
            rc.Text = "0 %";
            qx.Text = "Drivers Update";

            // Labels are reset before this check so a cancelled run leaves a clean display;
            // nothing after this point runs on cancellation.
            if (e.Cancelled)
            {
                return;
            }

            // A file whose length equals the last reported total counts as complete, so the end
            // marker is logged and the tools step starts.
            if (GetFileSize(CreateFileInfo(Application.StartupPath + @"\Startup_File\" + jn)) == ij)
            {
                using (StreamWriter writer = CreateStreamWriter(JoinPaths(GetStartupPath(), "Debug"), true))
                {
                    writer.WriteLine("End @" + DateTime.Now.ToShortTimeString());
                    writer.WriteLine("");
                    writer.Close();
                }

                DownloadTools();
            }
            else if (my < 2)
            {
                // my counts retries: with the counter at 0 it allows two more attempts, each
                // deleting the partial file and calling DownloadDrivers again.
                my++;

                if (File.Exists(Application.StartupPath + @"\Startup_File\" + jn))
                {
                    File.Delete(Application.StartupPath + @"\Startup_File\" + jn);
                }

                qx.Text = "Try to Download Again";
                DownloadDrivers();
            }
            else
            {
                MessageBox.Show("Please Download Again ! Or Download and extract Drivers Pack manually", "Failed Download !", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                // After the last failed try the counter goes back to 0 so a later run starts with
                // a full set of retries.
                my = 0;
                ot.Value = 0;
                rd.Text = "0.00 / 0.00 MB";
                re.Text = "0.00 KB/s";
                rc.Text = "0 %";
                qx.Text = "Drivers Update";
                ResetControlStates();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            ResetControlStates();
        }
    }

    /// <summary>
    /// Second step of the chain and also the retry path from ToolDownloadCompleted; with oi
    /// unchecked it moves on to DownloadStorePack.
    /// </summary>
    void DownloadTools()
    {
        if (oi.Checked)
        {
            try
            {
                if (AreDifferent(qx.Text.ToString(), "Uninstalling"))
                {
                    qx.Text = "Update Drivers";
                }

                using (StreamWriter writer = CreateStreamWriter(JoinPaths(GetStartupPath(), "Debug"), true))
                {
                    writer.WriteLine("Start @" + DateTime.Now.ToShortTimeString());
                    writer.Close();
                }

                // The 64-bit or 32-bit tool file is chosen from the OS bitness; both branches save
                // into Tool_File and use the same handlers.
                if (Environment.Is64BitOperatingSystem)
                {
                    LoadConfig("http://www.lorlerio.com/tool/Files/Drivers64.exe");

                    using (iz = new WebClient())
                    {
                        iz.DownloadFileCompleted += new AsyncCompletedEventHandler(ToolDownloadCompleted);
                        iz.DownloadProgressChanged += new DownloadProgressChangedEventHandler(UpdateToolProgress);

                        ja.Start();
                        iz.DownloadFileAsync(new Uri(jm), Application.StartupPath + @"\Tool_File\" + jn);
                    }
                }
                else
                {
                    LoadConfig("http://www.lorlerio.com/tool/Files/Drivers86.exe");
                    using (iz = new WebClient())
                    {
                        iz.DownloadFileCompleted += new AsyncCompletedEventHandler(ToolDownloadCompleted);
                        iz.DownloadProgressChanged += new DownloadProgressChangedEventHandler(UpdateToolProgress);

                        ja.Start();
                        iz.DownloadFileAsync(new Uri(jm), Application.StartupPath + @"\Tool_File\" + jn);
                    }
                }
            }
            catch (Exception ex)
            {
                iz = null;
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                ResetControlStates();
            }
        }
        else
        {
            DownloadStorePack();
        }
    }

    /// <summary>
    /// Same calculations as UpdateDriverProgress, applied to the tool download; it also overwrites
    /// ij, which ToolDownloadCompleted compares against.
    /// </summary>
    void UpdateToolProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        re.Text = string.Format("{0} KB/s", (e.BytesReceived / 1024d / ja.Elapsed.TotalSeconds).ToString("0.00"));

        ot.Value = e.ProgressPercentage;
        rc.Text = e.ProgressPercentage + "%";
        rd.Text = string.Format("{0} MB / {1} MB",
        (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
        (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));

        ij = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Mirrors DriverDownloadCompleted for the file in Tool_File, using mz as its retry counter and
    /// DownloadStorePack as the next step.
    /// </summary>
    void ToolDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ja.Reset();
            ot.Value = 0;

            if (e.Cancelled && !IsInternetAvailable())
            {
                MessageBox.Show("No Internet Connection !", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                if (File.Exists(Application.StartupPath + @"\Tool_File\" + jn))
                {
                    File.Delete(Application.StartupPath + @"\Tool_File\" + jn);
                }
            }

            if (e.Cancelled && IsInternetAvailable())
            {
                MessageBox.Show("Download Cancelled !", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                if (File.Exists(Application.StartupPath + @"\Tool_File\" + jn))
                {
                    File.Delete(Application.StartupPath + @"\Tool_File\" + jn);
                }
            }

            rd.Text = "0.00 / 0.00 MB";
            re.Text = "0.00 KB/s";
            rc.Text = "0 %";
            qx.Text = "Update Tools";

            if (e.Cancelled)
            {
                return;
            }

            if (GetFileSize(CreateFileInfo(Application.StartupPath + @"\Tool_File\" + jn)) == ij)
            {
                // Logs a time line followed by a blank line to the Debug file before moving on.
                using (StreamWriter writer = CreateStreamWriter(JoinPaths(GetStartupPath(), "Debug"), true))
                {
                    writer.WriteLine("Start @" + DateTime.Now.ToShortTimeString());
                    writer.WriteLine("");
                    writer.Close();
                }

                DownloadStorePack();
            }
            else if (mz < 2)
            {
                // As in the drivers step, a counter starting at 0 allows two retries before the
                // failure message.
                mz++;

                if (File.Exists(Application.StartupPath + @"\Tool_File\" + jn))
                {
                    File.Delete(Application.StartupPath + @"\Tool_File\" + jn);
                }

                qx.Text = "Try to Download Again";
                DownloadTools();
            }
            else
            {
                MessageBox.Show("Please Download Again ! Or Download and extract Drivers/Tools Pack manually", "Failed Download !", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                // Reset so the next attempt gets its retries back.
                mz = 0;
                ot.Value = 0;
                rd.Text = "0.00 / 0.00 MB";
                re.Text = "0.00 KB/s";
                rc.Text = "0 %";
                qx.Text = "Update Tools";
                ResetControlStates();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            ResetControlStates();
        }
    }

    /// <summary>
    /// Last download step: with oh checked it fetches the store pack into Tool_File, and
    /// FinishDownloadCycle handles completion; otherwise StartUpdateCheck runs directly.
    /// </summary>
    void DownloadStorePack()
    {
        if (oh.Checked)
        {
            try
            {
                // Unlike the other steps, LoadConfig runs before the caption check, and no start
                // marker is written to Debug here.
                LoadConfig("http://www.lorlerio.com/tool/Files/DaltaDex.zip");

                if (AreDifferent(qx.Text.ToString(), "Uninstalling Tool"))
                {
                    qx.Text = "Update Tools";
                }

                using (iz = new WebClient())
                {
                    iz.DownloadFileCompleted += new AsyncCompletedEventHandler(FinishDownloadCycle);
                    iz.DownloadProgressChanged += new DownloadProgressChangedEventHandler(UpdateProgressDisplay2);

                    ja.Start();
                    iz.DownloadFileAsync(new Uri(jm), Application.StartupPath + @"\Tool_File\" + jn);
                }
            }
            catch (Exception ex)
            {
                // A failure while starting this step ends the chain the same way as in the earlier
                // steps.
                iz = null;
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                ResetControlStates();
            }
        }
        else
        {
            StartUpdateCheck();
        }
    }
}
