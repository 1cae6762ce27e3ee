/*
 * Builds a zip backup of the multitool and Scripts folders under the startup path into a folder
 * the user picks, and shows its progress in a small topmost window. Loading the form starts the
 * run: it may stop a running multitool process, asks for the target folder, then starts a timer
 * and a BackgroundWorker. The worker copies the multitool folder into Temp_Files, zips Scripts and
 * Temp_Files with DotNetZip, then cleans up. Its progress callback writes shared fields, and the
 * UI timer copies those into the controls. Closing the form sets a flag that cancels the save and,
 * unless the backup finished, clears files from the target folder.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;
using Ionic.Zip;

public class FolderBackupForm : Form
{
    private IContainer components;
    private ProgressBar progressFileExtraction;
    private Label labelExtracting;
    private FolderBrowserDialog dlgFolderBrowser;
    private System.Windows.Forms.Timer tmrZipProgressTimer;
    /// <summary>
    /// Percent of entries saved. The save progress handler writes it on the worker thread and the
    /// timer reads it on the UI thread.
    /// </summary>
    private int extractprogress;
    /// <summary>
    /// Like extractpercent, this is written only from the worker thread and copied into controls by
    /// the timer, so the worker never touches a control itself.
    /// </summary>
    private string extractfrom = "";
    private string extractpercent = "";
    /// <summary>
    /// Target folder from the folder dialog. The zip is written here, and the closing handler
    /// deletes files from it.
    /// </summary>
    private string extractto = "";
    /// <summary>
    /// Set by the closing handler. The save progress handler polls it to cancel the save, and the
    /// completion handler uses it to pick the cancelled message.
    /// </summary>
    private bool close_extraction;
    /// <summary>
    /// Set only after a save ends without error or cancel, so the Close that follows keeps the
    /// files in the target folder.
    /// </summary>
    private bool backup_finished;
    private ZipFile extractzip;

    public FolderBackupForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Runs every 25 ms on the UI thread and mirrors the worker's fields into the label, the bar
    /// and the title. The value is clamped because the bar keeps its default maximum of 100, and a
    /// larger value would throw.
    /// </summary>
    private void tmrZipProgressTimer_Tick(object sender, EventArgs e)
    {
        labelExtracting.Text = extractfrom;
        if (extractprogress < 100)
        {
            progressFileExtraction.Value = extractprogress;
        }
        else
        {
            progressFileExtraction.Value = 100;
        }
        Text = "Multitool option " + extractpercent + "%";
    }

    /// <summary>
    /// Matches on a substring of the process name, so it can return true for a process that the
    /// caller's exact-name lookup will not find or kill.
    /// </summary>
    private static bool IsAlreadyRunning(string processname)
    {
        Process[] Processes = Process.GetProcesses();

        for (int i = 0; i < Processes.Length; i++)
        {
            if (Processes[i].ProcessName.Contains(processname))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Load handler that drives the whole run. Every early exit calls Close, which also runs the
    /// closing handler.
    /// </summary>
    private void DoExtractionAndRunProgram(object sender, EventArgs e)
    {
        close_extraction = false;
        extractprogress = 0;
        extractfrom = "";
        extractpercent = "";
        Text = "";
        progressFileExtraction.Value = 0;
        labelExtracting.Text = "";
        try
        {
            // The running-process check only happens when the old multitool folder still exists.
            // Choosing OK in the prompt falls through to killing every process with that exact
            // name.
            if (Directory.Exists(Application.StartupPath + @"\multitool"))
            {
                if (IsAlreadyRunning("uselessmultitool"))
                {
                    if (MessageBox.Show("This is a new update location. Old location should be deleted to remove the old multitool files." + Environment.NewLine +
                        Environment.NewLine + "It is recommended you delete this folder manually before " +
                        "running this tool. Ideally should run in Safe Mode to stop anything being locked" + Environment.NewLine + Environment.NewLine +
                        "Do you want to try auto remove old path?",
                        "System Repair Toolbox", MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        Close();
                        return;
                    }
                    Process[] processes = Process.GetProcessesByName("uselessmultitool");
                    for (int i = 0; i < processes.Length; i++)
                    {
                        processes[i].Kill();
                    }
                }
            }
        }
        catch (Exception)
        {
            // A failure while listing or killing processes ends the run before any folder is
            // chosen.
            MessageBox.Show("Error occured while closing multitool", "System Repair Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);

            Close();
            return;
        }
        DialogResult dialogResult = dlgFolderBrowser.ShowDialog();
        if (dialogResult == DialogResult.OK)
        {
            // The program's own working folders are refused as targets. For example, a zip written
            // into Temp_Files would be removed by the worker's final cleanup.
            if (dlgFolderBrowser.SelectedPath == Application.StartupPath + @"\multitool.zip"
                || dlgFolderBrowser.SelectedPath == Application.StartupPath + @"\Tools"
                || dlgFolderBrowser.SelectedPath == Application.StartupPath + @"\Registry_Backup"
                || dlgFolderBrowser.SelectedPath == Application.StartupPath + @"\Restore_Points"
                || dlgFolderBrowser.SelectedPath == Application.StartupPath + @"\Temp_Files"
                || dlgFolderBrowser.SelectedPath == Application.StartupPath + @"\Scripts"
                || dlgFolderBrowser.SelectedPath == Application.StartupPath + @"\Downloads")
            {
                MessageBox.Show("No folder selected. Aborting multitool aplication start. Also check the file path" +
                    " doesn't already exist. If path exists choose unique target folder.",
                    "System Repair Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                Close();
                return;
            }
            extractto = dlgFolderBrowser.SelectedPath;
        }
        if (dialogResult == DialogResult.Cancel)
        {
            Close();
            return;
        }
        // The timer starts before the worker, so progress shows as soon as the first entry is
        // saved.
        tmrZipProgressTimer.Enabled = true;
        StartBackup();
    }

    /// <summary>
    /// FormClosing handler. The flag stops a running save at its next progress event. Only
    /// top-level files in the chosen folder are deleted, with attributes reset first so read-only
    /// files can go, unless the backup has finished. Any failure is swallowed so closing always goes ahead.
    /// </summary>
    private void CancelExtraction(object sender, FormClosingEventArgs e)
    {
        close_extraction = true;
        if (!backup_finished)
        try
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(extractto);
            FileInfo[] files = directoryInfo.GetFiles("*.*");
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo fileInfo = files[i];
                { fileInfo.Attributes = FileAttributes.Normal; }
                { File.Delete(fileInfo.FullName); }
            }
        }
        catch (Exception)
        {
        }
        tmrZipProgressTimer.Enabled = false;
        labelExtracting.Text = "";
        progressFileExtraction.Value = 0;
        Text = "";
    }

    /// <summary>
    /// The worker is not kept in a field. Because it is started from the UI thread, its completed
    /// event runs back on that thread.
    /// </summary>
    private void StartBackup()
    {
        BackgroundWorker backupWorker = new BackgroundWorker();
        backupWorker.DoWork += BackupWorker_DoWork;
        backupWorker.RunWorkerCompleted += BackupWorker_RunWorkerCompleted;
        backupWorker.RunWorkerAsync();
    }

    /// <summary>
    /// DotNetZip raises this on the worker thread during Save, and setting Cancel stops the save
    /// once the form is closing. Example: after 3 of 8 entries, 3*100/8 gives 37 by integer
    /// division. Entry names containing multitool have the "multitool\" prefix removed for display.
    /// </summary>
    private void CancelExtraction2(object sender, SaveProgressEventArgs e)
    {
        if (close_extraction)
        {
            e.Cancel = true;
            return;
        }
        if (e.EventType == ZipProgressEventType.Saving_AfterWriteEntry)
        {
            extractprogress = e.EntriesSaved * 100 / e.EntriesTotal;
            extractpercent = extractprogress.ToString();
            if (e.CurrentEntry.ToString().Contains("multitool"))
            {
                extractfrom = e.CurrentEntry.ToString().Replace("multitool\\", "");
            }
            else
            {
                extractfrom = e.CurrentEntry.ToString();
            }
        }
        else if (e.EventType == ZipProgressEventType.Saving_Completed)
        {
            extractprogress = 100;
        }
    }

    private void BackupWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        // Any old zip is removed first. Read-only is cleared so that File.Delete does not fail on
        // it.
        if (File.Exists(extractto + @"\multitool.zip"))
        {
            new FileInfo(extractto + @"\multitool.zip").IsReadOnly = false;
            File.Delete(extractto + @"\multitool.zip");
        }
        // Settings.ini is copied into Scripts so it ends up in the archive, and it is deleted
        // again after the save.
        if (File.Exists(Application.StartupPath + @"\Settings.ini"))
        {
            File.Copy(Application.StartupPath + @"\Settings.ini", Application.StartupPath + @"\Scripts\Settings.ini", true);
        }
        // The processes are killed again so their files are not held while the folder is copied.
        // Temp_Files is recreated empty, so only a fresh copy gets zipped.
        if (Directory.Exists(Application.StartupPath + @"\multitool"))
        {
            Process[] processes = Process.GetProcessesByName("uselessmultitool");
            for (int i = 0; i < processes.Length; i++)
            {
                processes[i].Kill();
            }
            if (Directory.Exists(Application.StartupPath + @"\Temp_Files"))
            {
                Directory.Delete(Application.StartupPath + @"\Temp_Files", true);
            }
            Directory.CreateDirectory(Application.StartupPath + @"\Temp_Files");
            FileSystem.CopyDirectory(Application.StartupPath + @"\multitool", Application.StartupPath + @"\Temp_Files");
        }
        if (Directory.Exists(Application.StartupPath + @"\Temp_Files"))
        {
            string copiedFolder = Application.StartupPath + @"\Temp_Files";
            string zipPath = extractto + @"\multitool.zip";
            // Zip64 is used only when the archive's sizes or counts need it. An exception thrown
            // here reaches RunWorkerCompleted as e.Error, and the cleanup below is then skipped.
            using (extractzip = new ZipFile())
            {
                extractzip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                extractzip.SaveProgress += CancelExtraction2;
                extractzip.AddDirectory(Application.StartupPath + @"\Scripts");
                extractzip.AddDirectory(copiedFolder);
                extractzip.Save(zipPath);
            }
        }
        if (File.Exists(Application.StartupPath + @"\Scripts\Settings.ini"))
        {
            File.Delete(Application.StartupPath + @"\Scripts\Settings.ini");
        }
        if (Directory.Exists(Application.StartupPath + @"\Temp_Files"))
        {
            Directory.Delete(Application.StartupPath + @"\Temp_Files", true);
        }
    }

    /// <summary>
    /// Runs on the UI thread after DoWork. Each branch closes the form, and the closing handler
    /// then uses backup_finished to decide whether to delete files from the target folder.
    /// </summary>
    private void BackupWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                labelExtracting.Text = "";
                progressFileExtraction.Value = 0;
                Text = "";
                tmrZipProgressTimer.Enabled = false;
                // This is true here only if the form began closing while the save was running.
                if (close_extraction)
                {
                    MessageBox.Show("Backup cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    Close();
                }
                else
                {
                    // Must be set before Close, so the closing handler leaves the new zip in
                    // place.
                    backup_finished = true;
                    MessageBox.Show("Backup saved to " + extractto + @"\multitool.zip", "System Repair Toolbox",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "System Repair Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                Close();
            }
        }
        else
        {
            // A worker failure, such as a locked file during the copy or the zip, leaves
            // backup_finished false, so the Close here deletes the target files.
            MessageBox.Show(e.Error.Message, "System Repair Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            Close();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The timer is created with components, so Dispose releases it. Load and FormClosing are wired
    /// here to start and stop the backup.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        progressFileExtraction = new ProgressBar();
        dlgFolderBrowser = new FolderBrowserDialog();
        tmrZipProgressTimer = new System.Windows.Forms.Timer(components);
        labelExtracting = new Label();
        SuspendLayout();

        progressFileExtraction.Location = new System.Drawing.Point(12, 14);
        progressFileExtraction.Name = "progressFileExtraction";
        progressFileExtraction.Size = new System.Drawing.Size(459, 23);
        progressFileExtraction.TabIndex = 0;

        dlgFolderBrowser.Description = "Select folder to extract multitool files into in the location of your choice.";

        tmrZipProgressTimer.Interval = 25;
        tmrZipProgressTimer.Tick += tmrZipProgressTimer_Tick;

        labelExtracting.AutoEllipsis = true;
        labelExtracting.Location = new System.Drawing.Point(12, 40);
        labelExtracting.Name = "labelExtracting";
        labelExtracting.Size = new System.Drawing.Size(459, 13);
        labelExtracting.TabIndex = 6;

        AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new System.Drawing.Size(483, 63);
        Controls.Add(labelExtracting);
        Controls.Add(progressFileExtraction);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "WindowsUpdateSetConfig";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        TopMost = true;
        FormClosing += CancelExtraction;
        Load += DoExtractionAndRunProgram;
        ResumeLayout(false);
    }
}
