/*
 * Runs a folder backup that zips data from beside the program into a folder the user picks. On
 * load it may end a running process after the user confirms, asks for a destination, turns down
 * six fixed locations under the startup path, then starts a BackgroundWorker. The worker prepares
 * files and folders under the startup path, saves a zip archive into the chosen folder and tidies
 * up. Archive progress is written to shared fields from the worker's save callback, and a 25 ms UI
 * timer copies them onto the bar, label and title. Closing sets a flag that makes the next save
 * callback cancel the archive.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using Microsoft.VisualBasic.FileIO;

public class FolderBackupForm : Form
{
    /// <summary>
    /// Whole percent of entries saved, written by Archive_SaveProgress and read by the timer; it is
    /// only clamped to 100 when displayed.
    /// </summary>
    private int progressPercent;

    /// <summary>
    /// Set once the form starts closing; the save callback checks it to cancel the zip, and the
    /// completion handler uses it to pick which message to show.
    /// </summary>
    private bool isClosing;

    /// <summary>
    /// Holds the archive being saved by the worker; it is disposed at the end of the save, and the
    /// field still refers to it afterwards.
    /// </summary>
    private ZipFile archive;

    private IContainer components;

    private ProgressBar progressBar;

    private FolderBrowserDialog folderBrowserDialog;

    private Timer updateTimer;

    private Label currentFileLabel;

    /// <summary>
    /// Name of the entry most recently written, as shown in the label; written on the worker thread
    /// and read by the timer.
    /// </summary>
    private string currentEntryText = "";

    /// <summary>
    /// Text form of progressPercent, built into the window title by the timer.
    /// </summary>
    private string percentText = "";

    /// <summary>
    /// Destination chosen in the folder dialog; it stays empty until the user accepts a folder that
    /// is not one of the rejected locations.
    /// </summary>
    private string backupFolder = "";

    public FolderBackupForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Copies the values the worker left in the shared fields onto the controls, so the controls
    /// are only touched on the UI thread.
    /// </summary>
    private void UpdateTimer_Tick(object sender, EventArgs e)
    {
        SetControlText(currentFileLabel, currentEntryText);
        // ProgressBar.Value throws above its Maximum (100 by default), so any larger value is
        // shown as 100.
        if (progressPercent < 100)
        {
            SetProgressValue(progressBar, progressPercent);
        }
        else
        {
            SetProgressValue(progressBar, 100);
        }
        // The title becomes a fixed prefix, the percent text and a fixed suffix.
        SetControlText(this, Combine3(Module.bq<string>(3730619791u), percentText, Module.br<string>(3942307000u)));
    }

    /// <summary>
    /// Matches by substring, case-sensitively, over every process's name, so a process whose name
    /// only contains the value also counts as running.
    /// </summary>
    private static bool IsProcessRunning(string name)
    {
        Process[] array = GetAllProcesses();
        for (int i = 0; i < array.Length; i++)
        {
            if (ContainsText(GetProcessName(array[i]), name))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Resets all shared state and controls before anything else, so no values from an earlier run
    /// are shown.
    /// </summary>
    private void FolderBackupForm_Load(object sender, EventArgs e)
    {
        isClosing = false;
        progressPercent = 0;
        currentEntryText = "";
        percentText = "";
        SetProgressValue(progressBar, 0);
        SetControlText(this, "");
        SetControlText(currentFileLabel, "");
        try
        {
            // The running-process check happens only when a particular folder exists under the
            // startup path.
            if (DirectoryExists(AppendText(GetStartupPath(), Module.br<string>(4122328632u))))
            {
                if (IsProcessRunning(Module.bo<string>(2318187318u)))
                {
                    // The prompt defaults to Cancel; choosing Cancel closes the form without
                    // backing anything up.
                    if (ShowMessage(ConcatLines(new string[7]
                    {
                        Module.br<string>(183909423u),
                        GetNewLine(),
                        GetNewLine(),
                        Module.bn<string>(4177439387u),
                        GetNewLine(),
                        GetNewLine(),
                        Module.bn<string>(923767141u)
                    }), Module.bo<string>(3156140542u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        CloseForm(this);
                        return;
                    }
                    // Processes are then found by exact name, so a process that matched only as a
                    // substring above is not ended here.
                    Process[] processes = GetProcessesByName(Module.bo<string>(2318187318u));
                    for (int i = 0; i < processes.Length; i++)
                    {
                        KillProcess(processes[i]);
                    }
                }
            }
        }
        catch (Exception)
        {
            // Any failure while checking or ending processes, such as Process.Kill being refused,
            // ends up here and closes the form before the folder dialog is shown.
            ShowMessage(Module.br<string>(2566146879u), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            CloseForm(this);
            return;
        }
        // Any result other than OK or Cancel leaves the form open with nothing started.
        DialogResult dialogResult = ShowFolderDialog(folderBrowserDialog);
        if (dialogResult == DialogResult.OK)
        {
            // The comparisons are exact, case-sensitive string equality, so the same folder
            // written with different casing or a trailing separator is not caught.
            if (AreEqual(GetSelectedPath(folderBrowserDialog), AppendText(GetStartupPath(), Module.bq<string>(1829052054u)))
                || AreEqual(GetSelectedPath(folderBrowserDialog), AppendText(GetStartupPath(), Module.bp<string>(709967167u)))
                || AreEqual(GetSelectedPath(folderBrowserDialog), AppendText(GetStartupPath(), Module.br<string>(3841044832u)))
                || AreEqual(GetSelectedPath(folderBrowserDialog), AppendText(GetStartupPath(), Module.br<string>(4206294414u)))
                || AreEqual(GetSelectedPath(folderBrowserDialog), AppendText(GetStartupPath(), Module.bo<string>(3503844351u)))
                || AreEqual(GetSelectedPath(folderBrowserDialog), AppendText(GetStartupPath(), Module.bn<string>(972550487u))))
            {
                ShowMessage(Module.bp<string>(2089292519u), Module.bp<string>(1997920757u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                CloseForm(this);
                return;
            }
            // The timer is started before the worker so that progress reported during the save is
            // displayed.
            backupFolder = GetSelectedPath(folderBrowserDialog);
            SetTimerEnabled(updateTimer, true);
            StartBackupWorker();
        }
        else if (dialogResult == DialogResult.Cancel)
        {
            CloseForm(this);
        }
    }

    /// <summary>
    /// Setting isClosing first lets a save still in progress cancel at its next progress callback.
    /// </summary>
    private void FolderBackupForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        isClosing = true;
        try
        {
            // GetFiles matches only the top level of the destination. Every matching file is made
            // Normal so that a read-only file can still be deleted.
            FileInfo[] files = GetFilesMatching(GetDirectoryInfo(backupFolder), Module.bn<string>(400565013u));
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo fileInfo = files[i];
                SetFileAttributes(fileInfo, FileAttributes.Normal);
                DeleteFile(GetFullName(fileInfo));
            }
        }
        catch (Exception)
        {
        }
        // Any failure in the cleanup is ignored, so the timer is still stopped and the display
        // still reset.
        SetTimerEnabled(updateTimer, false);
        SetControlText(currentFileLabel, "");
        SetProgressValue(progressBar, 0);
        SetControlText(this, "");
    }

    /// <summary>
    /// DoWork runs on a pool thread, and RunWorkerCompleted is raised back on the UI thread because
    /// the worker is started from the form.
    /// </summary>
    private void StartBackupWorker()
    {
        BackgroundWorker backgroundWorker = CreateWorker();
        AddDoWorkHandler(backgroundWorker, BackupWorker_DoWork);
        AddCompletedHandler(backgroundWorker, BackupWorker_RunWorkerCompleted);
        StartWorkerAsync(backgroundWorker);
    }

    /// <summary>
    /// Raised by the archive on the worker thread during SaveArchive; it writes only to shared
    /// fields and never touches controls.
    /// </summary>
    private void Archive_SaveProgress(object sender, SaveProgressEventArgs e)
    {
        // Setting Cancel asks the zip library to stop the save, which is how closing the form
        // interrupts a backup.
        if (isClosing)
        {
            SetCancel(e, cancel: true);
            return;
        }
        if (GetEventType(e) == ZipProgressEventType.Saving_AfterWriteEntry)
        {
            // Integer arithmetic truncates: 3 of 8 entries saved gives 300 / 8 = 37.
            progressPercent = GetEntriesSaved(e) * 100 / GetEntriesTotal(e);
            percentText = progressPercent.ToString();
            // When the entry name contains a marker text, a fragment is removed from it before it
            // is shown.
            if (((ZipProgressEventArgs)e).CurrentEntry.ToString().Contains(Module.br<string>(1940671570u)))
            {
                currentEntryText = ((ZipProgressEventArgs)e).CurrentEntry.ToString().Replace(Module.bq<string>(231313026u), "");
            }
            else
            {
                currentEntryText = ((ZipProgressEventArgs)e).CurrentEntry.ToString();
            }
        }
        else if (((ZipProgressEventArgs)e).EventType == ZipProgressEventType.Saving_Completed)
        {
            // Forces a full bar when the save finishes, even if the last percent truncated to less
            // than 100.
            progressPercent = 100;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            DisposeItem(components);
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The timer is created inside components, so Dispose releases it along with the form. The Load
    /// and FormClosing handlers that drive the backup are attached here.
    /// </summary>
    private void InitializeComponent()
    {
        components = CreateContainer();
        progressBar = CreateProgressBar();
        folderBrowserDialog = CreateFolderDialog();
        updateTimer = CreateTimer(components);
        currentFileLabel = CreateLabel();
        SuspendControlLayout(this);
        progressBar.Location = new System.Drawing.Point(12, 14);
        progressBar.Name = Module.bq<string>(3671824198u);
        progressBar.Size = new System.Drawing.Size(459, 23);
        progressBar.TabIndex = 0;
        folderBrowserDialog.Description = Module.bp<string>(363804137u);
        updateTimer.Interval = 25;
        updateTimer.Tick += UpdateTimer_Tick;
        currentFileLabel.AutoEllipsis = true;
        currentFileLabel.Location = new System.Drawing.Point(12, 40);
        currentFileLabel.Name = Module.bo<string>(4279300574u);
        currentFileLabel.Size = new System.Drawing.Size(459, 13);
        currentFileLabel.TabIndex = 6;
        base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
        base.AutoScaleMode = AutoScaleMode.Dpi;
        base.ClientSize = new System.Drawing.Size(483, 63);
        base.Controls.Add(currentFileLabel);
        base.Controls.Add(progressBar);
        base.ShowInTaskbar = false;
        base.ShowIcon = false;
        FormBorderStyle = FormBorderStyle.FixedSingle;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        base.Name = Module.bo<string>(1075427987u);
        StartPosition = FormStartPosition.CenterScreen;
        base.TopMost = true;
        Load += FolderBackupForm_Load;
        FormClosing += FolderBackupForm_FormClosing;
        base.ResumeLayout(performLayout: false);
    }

    /// <summary>
    /// Runs on the worker thread. Any exception thrown here ends the work early and reaches
    /// RunWorkerCompleted through e.Error.
    /// </summary>
    private void BackupWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        // Clears the read-only flag before a leftover archive in the destination is deleted.
        if (FileExists(AppendText(backupFolder, Module.bn<string>(4030555642u))))
        {
            SetReadOnly(GetFileInfo(AppendText(backupFolder, Module.bp<string>(2546151329u))), false);
            DeleteFile(AppendText(backupFolder, Module.bn<string>(4030555642u)));
        }
        // File.Copy with overwrite true replaces any existing copy at the destination path.
        if (FileExists(AppendText(GetStartupPath(), Module.bo<string>(1173143792u))))
        {
            CopyFile(AppendText(GetStartupPath(), Module.bo<string>(1173143792u)), AppendText(GetStartupPath(), Module.bo<string>(4044167716u)), true);
        }
        // Ends processes by name first, then removes an old directory, creates a directory and
        // copies a directory into it. Directory.CreateDirectory does not fail if the directory
        // already exists.
        if (DirectoryExists(AppendText(GetStartupPath(), Module.bo<string>(2481401264u))))
        {
            Process[] array = GetProcessesByName(Module.bn<string>(577258468u));
            for (int i = 0; i < array.Length; i++)
            {
                KillProcess(array[i]);
            }
            if (DirectoryExists(AppendText(GetStartupPath(), Module.bq<string>(1532272379u))))
            {
                DeleteDirectory(AppendText(GetStartupPath(), Module.bo<string>(701472049u)), recursive: true);
            }
            EnsureDirectory(AppendText(GetStartupPath(), Module.bp<string>(2932712692u)));
            CopyDirectory(AppendText(GetStartupPath(), Module.bn<string>(4084448194u)), AppendText(GetStartupPath(), Module.br<string>(1445006167u)));
        }
        // The archive is built only when this folder exists; otherwise the method goes straight to
        // cleanup.
        if (DirectoryExists(AppendText(GetStartupPath(), Module.bn<string>(713504026u))))
        {
            string secondFolder = AppendText(GetStartupPath(), Module.bp<string>(2430168001u));
            string archivePath = AppendText(backupFolder, Module.bp<string>(2546151329u));
            ZipFile zipFile;
            // The local and the field refer to the same archive; the local is used to dispose it
            // in the finally block.
            archive = (zipFile = CreateArchive());
            try
            {
                // AsNecessary uses Zip64 extensions only when the archive exceeds the classic zip
                // size or entry-count limits.
                SetZip64Option(archive, Zip64Option.AsNecessary);
                AddSaveProgressHandler(archive, Archive_SaveProgress);
                AddDirectoryEntry(archive, AppendText(GetStartupPath(), Module.bp<string>(1553957699u)));
                AddDirectoryEntry(archive, secondFolder);
                SaveArchive(archive, archivePath);
            }
            finally
            {
                // Disposal runs even when the save throws or is cancelled.
                if (zipFile != null)
                {
                    DisposeItem(zipFile);
                }
            }
        }
        // File.Delete does not fail when the file is missing, but it is still guarded by an
        // existence check.
        if (FileExists(AppendText(GetStartupPath(), Module.bn<string>(3422811702u))))
        {
            DeleteFile(AppendText(GetStartupPath(), Module.bq<string>(2604104812u)));
        }
        // Removes the directory created earlier in this method, whether or not an archive was
        // made.
        if (DirectoryExists(AppendText(GetStartupPath(), Module.bp<string>(2932712692u))))
        {
            DeleteDirectory(AppendText(GetStartupPath(), Module.bp<string>(2932712692u)), recursive: true);
        }
    }

    /// <summary>
    /// A failure in DoWork goes to the final message; otherwise the display is reset and the timer
    /// stopped before the result is shown.
    /// </summary>
    private void BackupWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetCompletedError(e) == null)
        {
            try
            {
                SetControlText(currentFileLabel, "");
                SetProgressValue(progressBar, 0);
                SetControlText(this, "");
                SetTimerEnabled(updateTimer, false);
                // When the form was already closing, a different message is shown instead of the
                // one naming the destination folder.
                if (isClosing)
                {
                    ShowMessage(Module.bq<string>(609756227u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    CloseForm(this);
                }
                else
                {
                    ShowMessage(Combine3(Module.bo<string>(1029153627u), backupFolder, Module.br<string>(1083518272u)), Module.bn<string>(1839340888u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    CloseForm(this);
                }
            }
            catch (Exception ex)
            {
                // Catches only failures in this UI work, not failures from the backup itself.
                ShowMessage(GetErrorMessage(ex), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                CloseForm(this);
            }
            return;
        }
        // Reports the message of the exception thrown inside DoWork, then closes the form.
        ShowMessage(GetErrorMessage(GetCompletedError(e)), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        CloseForm(this);
    }

    internal static void SetControlText(Control control, string text)
    {
        control.Text = text;
    }

    internal static void SetProgressValue(ProgressBar bar, int value)
    {
        bar.Value = value;
    }

    internal static string Combine3(string first, string second, string third)
    {
        return first + second + third;
    }

    internal static Process[] GetAllProcesses()
    {
        return Process.GetProcesses();
    }

    internal static string GetProcessName(Process process)
    {
        return process.ProcessName;
    }

    /// <summary>
    /// string.Contains compares ordinally, so the match is case-sensitive.
    /// </summary>
    internal static bool ContainsText(string text, string value)
    {
        return text.Contains(value);
    }

    internal static string GetStartupPath()
    {
        return Application.StartupPath;
    }

    /// <summary>
    /// No separator is inserted, so each fragment appended to a path must begin with its own
    /// separator.
    /// </summary>
    internal static string AppendText(string first, string second)
    {
        return first + second;
    }

    internal static bool DirectoryExists(string path)
    {
        return Directory.Exists(path);
    }

    internal static string GetNewLine()
    {
        return Environment.NewLine;
    }

    internal static string ConcatLines(string[] parts)
    {
        return string.Concat(parts);
    }

    internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    internal static void CloseForm(Form form)
    {
        form.Close();
    }

    internal static Process[] GetProcessesByName(string name)
    {
        return Process.GetProcessesByName(name);
    }

    internal static void KillProcess(Process process)
    {
        process.Kill();
    }

    internal static DialogResult ShowFolderDialog(CommonDialog dialog)
    {
        return dialog.ShowDialog();
    }

    internal static string GetSelectedPath(FolderBrowserDialog dialog)
    {
        return dialog.SelectedPath;
    }

    /// <summary>
    /// Uses the == operator on strings, which is ordinal and case-sensitive.
    /// </summary>
    internal static bool AreEqual(string first, string second)
    {
        return first == second;
    }

    internal static void SetTimerEnabled(Timer timer, bool enabled)
    {
        timer.Enabled = enabled;
    }

    internal static DirectoryInfo GetDirectoryInfo(string path)
    {
        return new DirectoryInfo(path);
    }

    /// <summary>
    /// Searches only the directory itself, not its subdirectories.
    /// </summary>
    internal static FileInfo[] GetFilesMatching(DirectoryInfo directory, string pattern)
    {
        return directory.GetFiles(pattern);
    }

    internal static void SetFileAttributes(FileSystemInfo info, FileAttributes attributes)
    {
        info.Attributes = attributes;
    }

    internal static string GetFullName(FileSystemInfo info)
    {
        return info.FullName;
    }

    /// <summary>
    /// File.Delete does not fail when the file is missing, but it does fail on a read-only file,
    /// which is why attributes are reset before it is called.
    /// </summary>
    internal static void DeleteFile(string path)
    {
        File.Delete(path);
    }

    internal static BackgroundWorker CreateWorker()
    {
        return new BackgroundWorker();
    }

    internal static void AddDoWorkHandler(BackgroundWorker worker, DoWorkEventHandler handler)
    {
        worker.DoWork += handler;
    }

    internal static void AddCompletedHandler(BackgroundWorker worker, RunWorkerCompletedEventHandler handler)
    {
        worker.RunWorkerCompleted += handler;
    }

    internal static void StartWorkerAsync(BackgroundWorker worker)
    {
        worker.RunWorkerAsync();
    }

    internal static void SetCancel(ZipProgressEventArgs args, bool cancel)
    {
        args.Cancel = cancel;
    }

    internal static ZipProgressEventType GetEventType(ZipProgressEventArgs args)
    {
        return args.EventType;
    }

    internal static int GetEntriesSaved(SaveProgressEventArgs args)
    {
        return args.EntriesSaved;
    }

    internal static int GetEntriesTotal(ZipProgressEventArgs args)
    {
        return args.EntriesTotal;
    }

    internal static void DisposeItem(IDisposable item)
    {
        item.Dispose();
    }

    internal static Container CreateContainer()
    {
        return new Container();
    }

    internal static ProgressBar CreateProgressBar()
    {
        return new ProgressBar();
    }

    internal static FolderBrowserDialog CreateFolderDialog()
    {
        return new FolderBrowserDialog();
    }

    internal static Timer CreateTimer(IContainer container)
    {
        return new Timer(container);
    }

    internal static Label CreateLabel()
    {
        return new Label();
    }

    internal static void SuspendControlLayout(Control control)
    {
        control.SuspendLayout();
    }

    internal static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    internal static FileInfo GetFileInfo(string path)
    {
        return new FileInfo(path);
    }

    internal static void SetReadOnly(FileInfo info, bool readOnly)
    {
        info.IsReadOnly = readOnly;
    }

    internal static void CopyFile(string source, string destination, bool overwrite)
    {
        File.Copy(source, destination, overwrite);
    }

    internal static void DeleteDirectory(string path, bool recursive)
    {
        Directory.Delete(path, recursive);
    }

    /// <summary>
    /// Returns the existing directory unchanged if it is already there.
    /// </summary>
    internal static DirectoryInfo EnsureDirectory(string path)
    {
        return Directory.CreateDirectory(path);
    }

    /// <summary>
    /// Called without the overwrite flag, the Visual Basic CopyDirectory throws if a file already
    /// exists at the destination.
    /// </summary>
    internal static void CopyDirectory(string source, string destination)
    {
        FileSystem.CopyDirectory(source, destination);
    }

    internal static ZipFile CreateArchive()
    {
        return new ZipFile();
    }

    internal static void SetZip64Option(ZipFile zipFile, Zip64Option option)
    {
        zipFile.UseZip64WhenSaving = option;
    }

    internal static void AddSaveProgressHandler(ZipFile zipFile, EventHandler<SaveProgressEventArgs> handler)
    {
        zipFile.SaveProgress += handler;
    }

    internal static ZipEntry AddDirectoryEntry(ZipFile zipFile, string path)
    {
        return zipFile.AddDirectory(path);
    }

    internal static void SaveArchive(ZipFile zipFile, string path)
    {
        zipFile.Save(path);
    }

    internal static Exception GetCompletedError(AsyncCompletedEventArgs args)
    {
        return args.Error;
    }

    internal static string GetErrorMessage(Exception exception)
    {
        return exception.Message;
    }
}
