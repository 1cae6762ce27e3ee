/*
 * Shows a small top-most window that may stop a running process after the user confirms, asks for
 * a destination folder, then zips folders under the application's startup folder into it on a
 * background worker. The worker's zip save events write progress into shared fields
 * (progressPercent, percentText, currentEntryText), and a 25 ms timer copies them to the bar,
 * label and title on the UI thread. Closing the form sets cancelRequested, which the save handler
 * turns into a cancelled save, and deletes matching files in the chosen folder. A completion
 * handler resets the controls, reports the outcome and closes the form.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using Ionic.Zip;
using Microsoft.VisualBasic.FileIO;

public class ZipBackupForm : Form
{
    /// <summary>
    /// Written on the worker thread by ZipFile_SaveProgress and read by the timer tick; holds a
    /// whole percentage.
    /// </summary>
    int progressPercent;
    /// <summary>
    /// Set only by FormClosing; each later save-progress event sees it and cancels the zip save.
    /// </summary>
    bool cancelRequested;
    ZipFile zipFile;
    IContainer components;
    ProgressBar progressBar;
    FolderBrowserDialog folderBrowserDialog;
    Timer progressTimer;
    Label statusLabel;
    /// <summary>
    /// These three strings carry text from the save handler to the timer and start empty, so the
    /// first ticks show blank text.
    /// </summary>
    string currentEntryText = "";
    string percentText = "";
    /// <summary>
    /// Empty until a folder is chosen in Load, so a close before that makes FormClosing build a
    /// DirectoryInfo from an empty path, and the resulting exception is swallowed there.
    /// </summary>
    string backupFolder = "";

    public ZipBackupForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Clamps the bar to 100 because a larger value would exceed the bar's default maximum. The
    /// title uses percentText, which Saving_Completed does not update, so it can show the last
    /// per-entry figure while the bar sits at 100.
    /// </summary>
    private void ProgressTimer_Tick(object sender, EventArgs e)
    {
        statusLabel.Text = currentEntryText;
        if (progressPercent < 100)
        {
            progressBar.Value = progressPercent;
        }
        else
        {
            progressBar.Value = 100;
        }
        Text = "Backing up…  " + percentText + "%";
    }

    /// <summary>
    /// Matches by substring, so any process whose name contains the argument counts; returns at the
    /// first match and false when none match.
    /// </summary>
    private static bool IsProcessRunning(string name)
    {
        Process[] processes = Process.GetProcesses();
        for (int i = 0; i < processes.Length; i++)
        {
            if (processes[i].ProcessName.Contains(name))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Resets all progress state first, so each load starts from zero before any checks run.
    /// </summary>
    private void ZipBackupForm_Load(object sender, EventArgs e)
    {
        cancelRequested = false;
        progressPercent = 0;
        currentEntryText = "";
        percentText = "";
        progressBar.Value = 0;
        Text = "";
        statusLabel.Text = "";
        // Any exception here, including one from Kill, shows an error and closes the form before
        // the folder dialog appears.
        try
        {
            if (Directory.Exists(Application.StartupPath + Module.br<string>(1178847029u)))
            {
                if (IsProcessRunning(Module.bq<string>(1215269030u)))
                {
                    string message = string.Concat(new string[]
                    {
                        Module.bn<string>(463874673u),
                        Environment.NewLine,
                        Environment.NewLine,
                        Module.bq<string>(4153926543u),
                        Environment.NewLine,
                        Environment.NewLine,
                        Module.bo<string>(1902256496u)
                    });
                    // Button2 is the default, so pressing Enter picks Cancel and closes without
                    // stopping anything.
                    if (MessageBox.Show(message, Module.bq<string>(1031511176u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        Close();
                        return;
                    }
                    Process[] processes = Process.GetProcessesByName(Module.br<string>(1078545233u));
                    for (int i = 0; i < processes.Length; i++)
                    {
                        processes[i].Kill();
                    }
                }
            }
        }
        catch (Exception)
        {
            MessageBox.Show(Module.br<string>(1107577208u), Module.bn<string>(722088825u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            Close();
            return;
        }

        DialogResult result = folderBrowserDialog.ShowDialog();
        if (result == DialogResult.OK)
        {
            string selectedPath = folderBrowserDialog.SelectedPath;
            string startupPath = Application.StartupPath;
            // Exact string comparison against six paths under the startup folder; a trailing
            // separator or different casing is not caught.
            if (selectedPath == startupPath + Module.bq<string>(2322149384u)
                || selectedPath == startupPath + Module.bp<string>(222882941u)
                || selectedPath == startupPath + Module.bp<string>(2376761149u)
                || selectedPath == startupPath + Module.bq<string>(978323202u)
                || selectedPath == startupPath + Module.bo<string>(1275416712u)
                || selectedPath == startupPath + Module.bq<string>(833183351u))
            {
                MessageBox.Show(Module.bn<string>(467593326u), Module.bn<string>(1692956052u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                Close();
                return;
            }
            backupFolder = selectedPath;
            // The timer starts before the worker, so the first saved entry shows at once.
            progressTimer.Enabled = true;
            StartBackup();
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Raised by every close, including the Close calls after success or failure. Attributes are
    /// reset to Normal before deleting so read-only files do not block File.Delete; any error is
    /// ignored.
    /// </summary>
    private void ZipBackupForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        cancelRequested = true;
        try
        {
            FileInfo[] files = new DirectoryInfo(backupFolder).GetFiles(Module.bp<string>(2803669606u));
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo file = files[i];
                file.Attributes = FileAttributes.Normal;
                File.Delete(file.FullName);
            }
        }
        catch (Exception)
        {
        }
        progressTimer.Enabled = false;
        Text = "";
        progressBar.Value = 0;
        statusLabel.Text = "";
    }

    /// <summary>
    /// A new worker is made per call and not kept; its completion event comes back on the UI thread
    /// that started it.
    /// </summary>
    private void StartBackup()
    {
        BackgroundWorker worker = new BackgroundWorker();
        worker.DoWork += new DoWorkEventHandler(BackupWorker_DoWork);
        worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackupWorker_RunWorkerCompleted);
        worker.RunWorkerAsync();
    }

    /// <summary>
    /// Runs on the worker thread during Save and only writes fields; the timer does the UI updates.
    /// </summary>
    private void ZipFile_SaveProgress(object sender, SaveProgressEventArgs e)
    {
        if (cancelRequested)
        {
            e.Cancel = true;
            return;
        }
        if (e.EventType == ZipProgressEventType.Saving_AfterWriteEntry)
        {
            // Integer division rounds down, e.g. 3 of 8 entries saved gives 300 / 8 = 37.
            progressPercent = e.EntriesSaved * 100 / e.EntriesTotal;
            percentText = progressPercent.ToString();
            string entryText = e.CurrentEntry.ToString();
            // Entry text containing one Module string has a second Module string removed before
            // display; otherwise it is shown unchanged.
            if (entryText.Contains(Module.bo<string>(2560738273u)))
            {
                currentEntryText = entryText.Replace(Module.bp<string>(3523796777u), "");
            }
            else
            {
                currentEntryText = entryText;
            }
        }
        else if (e.EventType == ZipProgressEventType.Saving_Completed)
        {
            progressPercent = 100;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Sets up the 25 ms progress timer and attaches the Load and FormClosing handlers that drive
    /// the whole backup.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        progressBar = new ProgressBar();
        folderBrowserDialog = new FolderBrowserDialog();
        progressTimer = new Timer(components);
        statusLabel = new Label();
        SuspendLayout();
        progressBar.Location = new Point(12, 14);
        progressBar.Name = Module.bn<string>(621297650u);
        progressBar.Size = new Size(459, 23);
        progressBar.TabIndex = 0;
        folderBrowserDialog.Description = Module.bp<string>(669083823u);
        progressTimer.Interval = 25;
        progressTimer.Tick += new EventHandler(ProgressTimer_Tick);
        statusLabel.AutoEllipsis = true;
        statusLabel.Location = new Point(12, 40);
        statusLabel.Name = Module.bq<string>(820685160u);
        statusLabel.Size = new Size(459, 13);
        statusLabel.TabIndex = 6;
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(483, 63);
        Controls.Add(statusLabel);
        Controls.Add(progressBar);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = Module.bn<string>(2664808411u);
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        TopMost = true;
        FormClosing += new FormClosingEventHandler(ZipBackupForm_FormClosing);
        Load += new EventHandler(ZipBackupForm_Load);
        ResumeLayout(false);
    }

    /// <summary>
    /// Runs in this order: delete an earlier archive at the destination, copy a file inside the
    /// startup folder with overwrite, refresh a folder copy after stopping processes, zip two
    /// folders, then delete a file and a folder. Any exception ends the work and reaches
    /// RunWorkerCompleted as e.Error.
    /// </summary>
    private void BackupWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        string startupPath = Application.StartupPath;
        if (File.Exists(backupFolder + Module.bo<string>(47112879u)))
        {
            // Clearing ReadOnly first lets File.Delete remove an archive marked read-only.
            new FileInfo(backupFolder + Module.bn<string>(1846660376u)).IsReadOnly = false;
            File.Delete(backupFolder + Module.bn<string>(1846660376u));
        }
        if (File.Exists(startupPath + Module.bn<string>(111886564u)))
        {
            File.Copy(startupPath + Module.bn<string>(111886564u), startupPath + Module.br<string>(1587102057u), true);
        }
        if (Directory.Exists(startupPath + Module.br<string>(1178847029u)))
        {
            Process[] processes = Process.GetProcessesByName(Module.bo<string>(1967892543u));
            for (int i = 0; i < processes.Length; i++)
            {
                processes[i].Kill();
            }
            if (Directory.Exists(startupPath + Module.bp<string>(2326513848u)))
            {
                // The old copy is deleted recursively and recreated so CopyDirectory starts from
                // an empty target.
                Directory.Delete(startupPath + Module.bn<string>(3388197357u), true);
            }
            Directory.CreateDirectory(startupPath + Module.bp<string>(2326513848u));
            FileSystem.CopyDirectory(startupPath + Module.br<string>(1178847029u), startupPath + Module.bp<string>(2326513848u));
        }
        if (Directory.Exists(startupPath + Module.br<string>(3386739981u)))
        {
            string sourceFolder = startupPath + Module.bp<string>(2984731267u);
            string zipPath = backupFolder + Module.bp<string>(2052587559u);
            // The zipFile field refers to the archive only during this block; using disposes it
            // after Save.
            using (zipFile = new ZipFile())
            {
                // Zip64 is used only when the archive needs it, such as past the classic size or
                // entry limits.
                zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
                zipFile.SaveProgress += new EventHandler<SaveProgressEventArgs>(ZipFile_SaveProgress);
                zipFile.AddDirectory(sourceFolder);
                zipFile.AddDirectory(startupPath + Module.bn<string>(4198908086u));
                zipFile.Save(zipPath);
            }
        }
        if (File.Exists(startupPath + Module.bn<string>(3384478704u)))
        {
            File.Delete(startupPath + Module.bp<string>(124859167u));
        }
        if (Directory.Exists(startupPath + Module.bo<string>(1439227244u)))
        {
            Directory.Delete(startupPath + Module.bp<string>(2326513848u), true);
        }
    }

    /// <summary>
    /// Runs on the UI thread once DoWork ends; e.Error is set if DoWork threw, and each branch
    /// closes the form.
    /// </summary>
    private void BackupWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                statusLabel.Text = "";
                progressBar.Value = 0;
                Text = "";
                progressTimer.Enabled = false;
                if (cancelRequested)
                {
                    MessageBox.Show(Module.bq<string>(2519762299u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    Close();
                }
                else
                {
                    // The reported path is the destination plus the same suffix that DoWork used
                    // to remove an earlier archive.
                    MessageBox.Show(Module.bq<string>(2625627597u) + backupFolder + Module.bn<string>(1846660376u), Module.bo<string>(1970573021u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "System Diagnose", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                Close();
            }
        }
        else
        {
            MessageBox.Show(e.Error.Message, "System Diagnose", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            Close();
        }
    }
}
