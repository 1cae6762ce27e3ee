/*
 * Finishes the toolbox's background jobs as BackgroundWorker handlers on the AppConfig form.
 * OnDiagnosticsToolFetched writes Diag.txt, starts R.bat hidden, waits on report.lock and then
 * appends the batch's output file to richTextBox. CleanUpInstallFiles stops helper processes. It
 * then either cancels a pending webClient or empties the service folder and, after Yes/No prompts,
 * removes diag files and saved reports. Each DoWork handler passes one tool folder to RemoveEntry.
 * Each Completed handler either starts the next step (StartRkFolderRemoval, StartRkuOrFssFolderRemoval,
 * StartGooredMbamFolderRemoval, RefreshFileList) or shows that tool's error and calls ResetControlStates.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using System.Threading;


public partial class AppConfig : System.Windows.Forms.Form {
    /// <summary>
    /// Runs when the previous worker finishes. On success it resets the diagnostics controls,
    /// writes Diag.txt, runs R.bat and appends the report to richTextBox. Any exception, whether
    /// from the worker or from these steps, shows a message and leaves the labels at their reset
    /// text.
    /// </summary>
    private void OnDiagnosticsToolFetched(object sender, RunWorkerCompletedEventArgs e) {
        DateTime waitStart, now;
        TimeSpan elapsed;
        DateTime checkStart;

        if (e.Error == null)
        {
            try
            {
                // ReadConfig runs before the button is re-enabled, so if it throws, the catch
                // re-enables launchButton.
                ReadConfig("Diagnostics_Troubleshooting_Toolbox");
                this.launchButton.Enabled = true;
                this.progressBar2.Value = 0;
                
                // Both error paths set these texts too, and speedLabel2 to "Report: Failed", which
                // a report that is made does not show.
                this.bytesLabel2.Text = "Generating Report";
                this.speedLabel2.Text = "";
                this.percentLabel2.Text = "Diagnostics";
                this.messageLabel.Text = "";

                // Removing an old report.lock first means the wait below sees a lock only if R.bat
                // creates one.
                if (File.Exists(Path.Combine(Application.StartupPath, "report.lock")))
                {
                    File.Delete(Path.Combine(Application.StartupPath, "report.lock"));
                }
                this.TouchFilesRecursive(Path.Combine(Application.StartupPath, "diag"));
                
                // Open file to write string
                using (StreamWriter stream = new StreamWriter(Path.Combine(Application.StartupPath, "Diag.txt"), false))
                {
                    stream.WriteLine("Path=" + Application.StartupPath + ";");
                    stream.WriteLine(fileName + "=" + Application.StartupPath + "\\diag");
                    stream.Close();

                }

                // generate report by making a shell call to R.bat
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = Path.Combine(Application.StartupPath, "R.bat");
                Process report = Process.Start(startInfo);

                // Wait while the batch file is still working on the report
                if (!File.Exists(Path.Combine(Application.StartupPath, "report.lock")))
                {
                    waitStart = DateTime.Now;
                    while (true)
                    {
                        now = DateTime.Now;
                        elapsed = now.Subtract(waitStart);
                        // elapsed.Seconds is the seconds component of the elapsed span. Because the
                        // loop breaks at 2 it never wraps, so it acts like total seconds and exits
                        // about two seconds after waitStart.
                        if (elapsed.Seconds >= 2)
                        {
                            break;
                        }
                        Thread.Sleep(1);
                    }
                }
                else
                {
                    // While the lock exists it is rechecked every two seconds. For example, a lock
                    // removed 5 s in is seen at the third check, about 6 s in. These waits run
                    // inside the completed handler, so the form does not respond until they end.
                    while (new FileInfo(Path.Combine(Application.StartupPath, "report.lock")).Exists && (report == null || !report.HasExited))
                    {
                        checkStart = DateTime.Now;
                        while (true)
                        {
                            now = DateTime.Now;
                            elapsed = now.Subtract(checkStart);
                            if (elapsed.Seconds >= 2)
                            {
                                break;
                            }
                            Thread.Sleep(1);
                        }
                    }
                }

                this.richTextBox.Text += System.Environment.NewLine + "Generating Report ...";
                // ReadAllText throws if R.bat left no output file, which sends control to the
                // catch below instead of adding a report.
                this.richTextBox.Text = this.richTextBox.Text + System.Environment.NewLine + File.ReadAllText(Path.Combine(Application.StartupPath, "zofderhjrt.ng"));

            }
            catch (Exception ex)
            {

                
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                this.progressBar2.Value = 0;
                this.bytesLabel2.Text = "Generating Report";
                this.speedLabel2.Text = "Report: Failed";
                this.percentLabel2.Text = "Diagnostics";
                this.messageLabel.Text = "";
                this.launchButton.Enabled = true;
            }
        }
        else
        {
            // A worker error skips every report step, so launchButton is re-enabled here directly.
            MessageBox.Show(e.Error.Message);

            this.progressBar2.Value = 0;
            this.bytesLabel2.Text = "Generating Report";
            this.speedLabel2.Text = "Report: Failed";
            this.percentLabel2.Text = "Diagnostics";
            this.messageLabel.Text = "";

            this.launchButton.Enabled = true;
        }
        
        
    }
    /// <summary>
    /// DoWork handler that stops helper processes and clears work folders, asking the user before
    /// it deletes diag files or saved reports.
    /// </summary>
    private void CleanUpInstallFiles(object sender, DoWorkEventArgs e) {
        Process[] processes = null;
        int index = 0;
        // Each kill loop sits in its own try with an empty catch. A process that fails to stop
        // is skipped, and the error is dropped so cleanup carries on.
        try
        {
            processes = Process.GetProcessesByName("DumpCleaner");
            index = 0;

            while (true)
            {
                if (index >= processes.Length)
                {
                    break;
                }
                TryKillProcess(processes[index]);
                index += 1;
            }
        }
        catch (Exception)
        {
        }

        try
        {
            // Which helper is stopped depends on OS bitness: NeverUnlocker on 64-bit, fixhosts
            // otherwise.
            if (Environment.Is64BitOperatingSystem)
            {
                processes = Process.GetProcessesByName("NeverUnlocker");
                index = 0;
                while (index < processes.Length)
                {
                    TryKillProcess(processes[index]);
                    index++;
                }
            }
            else
            {
                processes = Process.GetProcessesByName("fixhosts");
                index = 0;
                while (index < processes.Length)
                {
                    TryKillProcess(processes[index]);
                    index++;
                }
            }
        }
        catch (Exception)
        {
        }

        // A non-null webClient is cancelled and cleared. The handler then returns after creating
        // logs, which skips all folder and desktop cleanup.
        if (webClient != null)
        {
            webClient.CancelAsync();
            webClient = null;
            Directory.CreateDirectory(Application.StartupPath + "\\logs");
            return;
        }

        // A missing service folder is created and left empty. The deletes and prompts below run
        // only when the folder already existed.
        if (!Directory.Exists(Application.StartupPath + "\\service"))
        {
            Directory.CreateDirectory(Application.StartupPath + "\\service");
        }
        else
        {
            FileInfo[] pidFiles = new DirectoryInfo(Application.StartupPath + "\\service").GetFiles("pid*", SearchOption.AllDirectories);
            index = 0;
            while (index < pidFiles.Length)
            {
                FileInfo source = pidFiles[index];
                // Read-only is cleared on every pid* file in the whole tree first, so the deletes
                // below and ClearDirectory can remove them.
                source.Attributes = source.Attributes & ~FileAttributes.ReadOnly;
                index++;
            }

            // GetFiles without a pattern lists only top-level files. Every file directly in
            // service except listx.txt is deleted, and subfolders are left to ClearDirectory.
            FileInfo[] serviceFiles = new DirectoryInfo(Application.StartupPath + "\\service").GetFiles();
            index = 0;
            while (index < serviceFiles.Length)
            {
                FileInfo file = serviceFiles[index];
                if (file.Name != "listx.txt")
                {
                    file.Delete();
                }
                index++;
            }

            // This prompt appears only if listnews.txt or result.txt exists in the startup folder,
            // and Button2 makes No the default. Yes deletes cmd.txt and clears diag, while No
            // clears service instead.
            if (File.Exists(Application.StartupPath + "\\listnews.txt") || File.Exists(Application.StartupPath + "\\result.txt"))
            {
                if (MessageBox.Show("This will delete all of your diag files - This is not undoable", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    this.DeletePath(Application.StartupPath + "\\cmd.txt");
                    this.ClearDirectory(Application.StartupPath + "\\diag");
                }
                else
                {
                    this.ClearDirectory(Application.StartupPath + "\\service");
                }
            }

            // Service is cleared on both branches, so the only choice the user makes here is
            // whether pid.zip is deleted.
            if (Directory.Exists(Application.StartupPath + "\\BBS") && !this.IsDirectoryEmpty(Application.StartupPath + "\\BBS"))
            {
                if (MessageBox.Show("Would you like me to delete the saved reports?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    this.DeletePath(Application.StartupPath + "\\pid.zip");
                }
                this.ClearDirectory(Application.StartupPath + "\\service");
            }
            else
            {
                this.ClearDirectory(Application.StartupPath + "\\service");
            }
        }

        // The desktop log follows the same bitness rule as above (SRT.txt on 64-bit, OTL.txt
        // otherwise). It is deleted only when completed is true.
        if (Environment.Is64BitOperatingSystem)
        {
            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\SRT.txt") && completed)
            {
                File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\SRT.txt");
            }
        }
        else
        {
            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\OTL.txt") && completed)
            {
                File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\OTL.txt");
            }
        }

        // Logs is created on every path that reaches the end, as in the webClient branch.
        // CreateDirectory does nothing if the folder already exists.
        Directory.CreateDirectory(Application.StartupPath + "\\logs");
    }
    /// <summary>
    /// The "All items are clean" box is shown only when RefreshFileList does not throw. Both paths
    /// re-enable HelpButton with the "Cleaners" text.
    /// </summary>
    private void OnCleanersCompleted(object sender, RunWorkerCompletedEventArgs e) {
        if (e.Error == null)
        {
            try
            {
                this.RefreshFileList();
                MessageBox.Show("All items are clean", "Done", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.HelpButton.Text = "Cleaners";
            this.HelpButton.Enabled = true;
        }
        else
        {
            MessageBox.Show("Exit\r\n\r\nThe tool has stopped.\r\n\r\nError: " + e.Error.Message + "\r\n\r\nROGUEKILLER's ARE AS IS \r\nNOT OFFICIALLY SUPPORTED", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.HelpButton.Text = "Cleaners";
            this.HelpButton.Enabled = true;
        }
    }
    /// <summary>
    /// Each of these DoWork handlers hands one tool folder to RemoveEntry. Anything RemoveEntry
    /// throws reaches the matching Completed handler as e.Error.
    /// </summary>
    private void RemoveRkFolder(object sender, DoWorkEventArgs e) {
        this.RemoveEntry(Application.StartupPath + "\\RK\\");
    }
    /// <summary>
    /// On success the next step is StartRkuOrFssFolderRemoval. Any failure, in the worker or in that call,
    /// ends in ResetControlStates.
    /// </summary>
    private void OnRkFolderRemoved(object sender, RunWorkerCompletedEventArgs e) {
        if (e.Error == null)
        {
            try
            {
                this.StartRkuOrFssFolderRemoval();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.ResetControlStates();
            }
        }
        else
        {
            MessageBox.Show("Exit\r\n\r\nThe tool has stopped.\r\nError: " + e.Error.Message + "\r\n\r\nTHIS TOOL IS AS IS \r\nNOT OFFICIALLY SUPPORTED\r\n\r\nIT FALLS UNDER THE TERMS OF USE \r\nFOR OTHER TOOLS IN THE toolbox", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.ResetControlStates();
        }
    }
    private void RemoveRkuFolder(object sender, DoWorkEventArgs e) {
        this.RemoveEntry(Application.StartupPath + "\\RKu\\");
    }
    /// <summary>
    /// Same shape as OnRkFolderRemoved; only the error text differs.
    /// </summary>
    private void OnRkuFolderRemoved(object sender, RunWorkerCompletedEventArgs e) {
        if (e.Error == null)
        {
            try
            {
                this.StartRkuOrFssFolderRemoval();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.ResetControlStates();
            }
        }
        else
        {
            MessageBox.Show("Exit.\r\n\r\nROOTKIT UNHOOKER has stopped.\r\nError: " + e.Error.Message + "\r\n\r\nROOTKIT UNHOOKER'S ARE AS IS \r\nNOT OFFICIALLY SUPPORTED\r\n\r\nIT FALLS UNDER THE TERMS OF USE \r\nFOR OTHER TOOLS IN THE toolbox", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.ResetControlStates();
        }
    }
    /// <summary>
    /// The folder is removed under outputPath, while the File.Exists check and the delete use the
    /// startup path.
    /// </summary>
    private void RemoveFssFolder(object sender, DoWorkEventArgs e) {
        this.RemoveEntry(outputPath + "\\FSS\\");
        if (File.Exists(Application.StartupPath + "\\FSS\\"))
        {
            File.Delete(Application.StartupPath + "\\FSS\\");
        }
    }
    /// <summary>
    /// A successful run chains into StartGooredMbamFolderRemoval, and errors from either stage reset the
    /// controls.
    /// </summary>
    private void OnFssFolderRemoved(object sender, RunWorkerCompletedEventArgs e) {
        if (e.Error == null)
        {
            try
            {
                this.StartGooredMbamFolderRemoval();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.ResetControlStates();
            }
        }
        else
        {            
            MessageBox.Show("Exit.\r\n\r\nThe tool has stopped.\r\nError: " + e.Error.Message + "\r\n\r\nFSS is as is \r\nNOT OFFICIALLY SUPPORTED\r\n\r\nIT FALLS UNDER THE TERMS OF USE \r\nFOR OTHER TOOLS IN THE toolbox", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.ResetControlStates();
        }
    }
    /// <summary>
    /// After the recovery folder under outputPath is removed, a JRT file in the startup path's
    /// recovery folder is deleted if present.
    /// </summary>
    private void RemoveFarbarRecoveryFolder(object sender, DoWorkEventArgs e) {
        this.RemoveEntry(outputPath + "\\Farbar\\recovery\\");
        if (File.Exists(Application.StartupPath + "\\Farbar\\recovery\\JRT"))
        {
            File.Delete(Application.StartupPath + "\\Farbar\\recovery\\JRT");
        }
    }
    /// <summary>
    /// Success chains into StartRkFolderRemoval, and a throw from starting it is reported and resets the
    /// controls.
    /// </summary>
    private void OnFarbarRecoveryFolderRemoved(object sender, RunWorkerCompletedEventArgs e) {
        if (e.Error == null)
        {
            try
            {
                this.StartRkFolderRemoval();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.ResetControlStates();
            }
        }
        else
        {
            MessageBox.Show("Exit.\r\n\r\nJunkware Removal Tool has stopped.\r\nError: " + e.Error.Message + "\r\n\r\nTHIS TOOL IS AS IS \r\nNOT OFFICIALLY SUPPORTED\r\n\r\nIT FALLS UNDER THE TERMS OF USE \r\nFOR OTHER TOOLS IN THE toolbox", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.ResetControlStates();
        }
    }
    /// <summary>
    /// Removes the tool folder, then its desktop shortcut. A failed shortcut delete is shown as a
    /// message rather than failing the worker.
    /// </summary>
    private void RemoveGooredMbamFolder(object sender, DoWorkEventArgs e) {
        this.RemoveEntry(outputPath + "\\GooredMBAM\\");
        // %USERPROFILE% is expanded so the shortcut path points at the current user's desktop.
        string shortcutPath = Environment.ExpandEnvironmentVariables("%USERPROFILE%\\Desktop\\GooredMBAM.lnk");
        if (File.Exists(shortcutPath))
        {
            try
            {
                File.Delete(shortcutPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }
    }
}
