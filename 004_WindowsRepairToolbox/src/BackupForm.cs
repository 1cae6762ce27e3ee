/// <summary>
/// Progress window that closes the bundled tool, refreshes its working folders, zips its data into
/// a user-chosen folder and then removes temporary copies. The zip runs on a BackgroundWorker.
/// Progress reaches the UI only through fields that refreshTimer polls.
/// </summary>
public class BackupForm : System.Windows.Forms.Form {
    /// <summary>
    /// Written only by Zip_SaveProgress on the worker thread and read by RefreshTimer_Tick on the
    /// UI thread. The worker never touches the controls directly.
    /// </summary>
    private System.Windows.Forms.ProgressBar progressBar;
    /// <summary>
    /// Percentage of archive entries written so far. The tick handler clamps anything at or above
    /// 100 to 100 before assigning it to the progress bar.
    /// </summary>
    private int progressPercent = default;
    /// <summary>
    /// Set by FormClosing. Zip_SaveProgress checks it on every progress event and cancels the save.
    /// RunWorkerCompleted uses it to choose between its two closing messages.
    /// </summary>
    private bool closeRequested;
    /// <summary>
    /// Set when the worker finishes. The delete loop in FormClosing tests it on every pass, so once
    /// it is true, closing leaves the backup folder untouched.
    /// </summary>
    private bool backupdone;
    /// <summary>
    /// Holds the same ZipFile as the local variable archive in BackupWorker_DoWork. That method
    /// disposes it at the end of the zip step.
    /// </summary>
    private Ionic.Zip.ZipFile zip;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
    /// <summary>
    /// Text shown in lblStatus. Zip_SaveProgress fills it with the latest written entry's text,
    /// with a fixed substring removed.
    /// </summary>
    private string CurrentEntryName = "";
    private string progressPercentText = "";
    private System.Windows.Forms.Timer refreshTimer;
    private System.Windows.Forms.Label lblStatus;
    /// <summary>
    /// Stays empty until the folder dialog returns OK. With an empty value, the DirectoryInfo
    /// constructor in FormClosing throws, and the empty catch there swallows it.
    /// </summary>
    private string backupFolder = "";

    public BackupForm() {
        InitializeComponent();
    }

    /// <summary>
    /// Fires every 25 ms while enabled and copies the fields written by the worker into the
    /// controls. Progress shown can therefore lag the real save by up to one tick.
    /// </summary>
    private void RefreshTimer_Tick(object sender, System.EventArgs e) {
        lblStatus.Text = CurrentEntryName;
        if (progressPercent < 100) {
            progressBar.Value = progressPercent;
        } else {
            progressBar.Value = 100;
        }
        // The title is a fixed prefix, the percentage text and a fixed suffix. The percentage part
        // is empty until the first entry has been written.
        this.Text = (Module.bm<string>(3255156814u) + progressPercentText + Module.bo<string>(2824217579u));
    }

    /// <summary>
    /// Substring match that is case-sensitive, so any process whose name merely contains namePart counts.
    /// The kill loops below use exact names through GetProcessesByName.
    /// </summary>
    private static bool FindProcess(string namePart) {
        // Takes a snapshot of every process at the moment of the call and stops at the first
        // match. An empty namePart matches any process, because Contains("") is true.
        System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();
        for (int i = 0; i < processes.Length; i++) {
            if (processes[i].ProcessName.Contains(namePart)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs the whole start-up sequence in order: reset the fields and controls, optionally stop
    /// the bundled process, ask for a destination, then start the timer and the worker. Each early
    /// exit calls CloseForm and returns before the worker starts.
    /// </summary>
    private void BackupForm_Load(object sender, System.EventArgs e) {
        closeRequested = false;
        progressPercent = 0;
        CurrentEntryName = "";
        progressPercentText = "";
        SetControlText(this, "");
        SetProgressValue(progressBar, 0);
        SetControlText(lblStatus, "");
        try {
            // The warning about the running process appears only when a named folder under the
            // startup path exists and a process whose name contains the configured text is
            // running.
            if (DirectoryExists(CombinePath(GetStartupPath(), Module.bm<string>(565478019u)))) {
                if (FindProcess(Module.bq<string>(466852666u))) {
                    // Button2 is Cancel, so pressing Enter dismisses the warning without killing
                    // anything.
                    if (ShowMessage((Module.bn<string>(3138035671u) + GetNewLine() + GetNewLine() + Module.bo<string>(3967775314u) + GetNewLine() + GetNewLine() + Module.bq<string>(760596559u)), Module.bp<string>(1355426694u), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel) {
                        CloseForm(this);
                        return;
                    }
                    System.Diagnostics.Process[] processes = GetProcessesByName(Module.bm<string>(2395966762u));
                    // Every process returned by the exact-name lookup is killed. If Kill throws,
                    // control jumps to the catch below, which shows an error and closes the form.
                    for (int i = 0; (i < processes.Length); i = (i + 1)) {
                        KillProcess(processes[i]);
                    }
                }
            }
        } catch (System.Exception) {
            ShowMessage(Module.bp<string>(242724481u), Module.bq<string>(3767289064u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            CloseForm(this);
            return;
        }
        // A result of Cancel closes the form. OK goes on to the path check.
        System.Windows.Forms.DialogResult result = ShowFolderDialog(folderBrowserDialog);
        if (result == System.Windows.Forms.DialogResult.OK) {
            // The path check compares the selection with == (ordinal and case-sensitive) against
            // six paths built under the startup folder. A selection that matches any of them is
            // refused with an error, and the form closes. A path that differs only in letter case
            // passes the check.
            if (TextEquals(GetSelectedPath(folderBrowserDialog), CombinePath(GetStartupPath(), Module.bo<string>(237234122u)))
                || TextEquals(GetSelectedPath(folderBrowserDialog), CombinePath(GetStartupPath(), Module.bp<string>(3959002298u)))
                || TextEquals(GetSelectedPath(folderBrowserDialog), CombinePath(GetStartupPath(), Module.bm<string>(3389890673u)))
                || TextEquals(GetSelectedPath(folderBrowserDialog), CombinePath(GetStartupPath(), Module.bm<string>(3668134288u)))
                || TextEquals(GetSelectedPath(folderBrowserDialog), CombinePath(GetStartupPath(), Module.bq<string>(1199965649u)))
                || TextEquals(GetSelectedPath(folderBrowserDialog), CombinePath(GetStartupPath(), Module.bp<string>(2351938846u)))) {
                ShowMessage(Module.bm<string>(609534251u), Module.bn<string>(1912214470u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                CloseForm(this);
                return;
            }
            backupFolder = GetSelectedPath(folderBrowserDialog);
        } else if (result == System.Windows.Forms.DialogResult.Cancel) {
            CloseForm(this);
            return;
        }
        // The timer is started before the worker, so the display follows the worker from its first
        // event. RunWorkerAsync returns at once, and Load ends while the backup continues on a
        // pool thread.
        SetTimerEnabled(refreshTimer, true);
        StartBackupWorker();
    }

    /// <summary>
    /// closeRequested is set first so that a save still in progress is cancelled at its next progress
    /// event. Once the worker has finished, the files of the chosen folder are left alone.
    /// </summary>
    private void BackupForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
        // The worker is not stopped here. It only reads closeRequested, and only while the archive
        // is being saved.
        closeRequested = true;
        try {
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(backupFolder);
            // Every file matching the configured pattern in the chosen folder is removed.
            System.IO.FileInfo[] files = di.GetFiles(Module.bn<string>(418939941u));
            for (int i = 0; (i < files.Length) && !backupdone; i = (i + 1)) {
                System.IO.FileInfo file = files[i];
                // Attributes are reset to Normal before deleting, because File.Delete fails on a
                // read-only file.
                file.Attributes = System.IO.FileAttributes.Normal;
                System.IO.File.Delete(file.FullName);
            }
        } catch (System.Exception) {
        } finally {
            // The finally block runs even when the DirectoryInfo constructor or a delete throws,
            // so the timer always stops and the controls are cleared.
            refreshTimer.Enabled = false;
            SetControlText(lblStatus, "");
            SetProgressValue(progressBar, 0);
            SetControlText(this, "");
        }
    }

    /// <summary>
    /// The worker exists only as a local variable, so nothing calls CancelAsync on it. The handlers
    /// are attached before RunWorkerAsync, so neither DoWork nor the completion event can be
    /// missed.
    /// </summary>
    private void StartBackupWorker() {
        System.ComponentModel.BackgroundWorker worker = CreateBackgroundWorker();
        AddDoWorkHandler(worker, BackupWorker_DoWork);
        AddWorkerCompletedHandler(worker, BackupWorker_RunWorkerCompleted);
        StartWorker(worker);
    }

    /// <summary>
    /// Raised by Save inside BackupWorker_DoWork, so this method runs on the worker thread. That is
    /// why it writes only plain fields and never writes a control.
    /// </summary>
    private void Zip_SaveProgress(object sender, Ionic.Zip.SaveProgressEventArgs e) {
        if (closeRequested) {
            // Setting Cancel during a save tells the zip library to abandon the save.
            SetCancel(e, true);
            return;
        }
        if (GetEventType(e) == Ionic.Zip.ZipProgressEventType.Saving_AfterWriteEntry) {
            // Integer division truncates. For example, 7 of 9 entries gives 700 / 9 = 77, and only
            // the last entry reaches 100.
            progressPercent = GetEntriesSaved(e) * 100 / GetEntriesTotal(e);
            progressPercentText = progressPercent.ToString();
            if (e.CurrentEntry.ToString().Contains(Module.bp<string>(420377358u))) {
                CurrentEntryName = e.CurrentEntry.ToString().Replace(Module.bp<string>(420377358u), "");
            } else {
                CurrentEntryName = e.CurrentEntry.ToString();
            }
        } else if (e.EventType == Ionic.Zip.ZipProgressEventType.Saving_Completed) {
            progressPercent = 100;
        }
    }

    /// <summary>
    /// refreshTimer was created with the components container, so it is disposed here along with it.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            DisposeObject(components);
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The timer is built on components, so disposing the container also disposes the timer. The
    /// Load and FormClosing handlers are wired here, and Load is what starts the backup flow.
    /// </summary>
    private void InitializeComponent() {
        this.components = CreateContainer();
        this.progressBar = CreateProgressBar();
        this.folderBrowserDialog = CreateFolderDialog();
        this.refreshTimer = CreateTimer(this.components);
        this.lblStatus = CreateStatusLabel();
        SuspendFormLayout(this);
        this.progressBar.Location = new System.Drawing.Point(12, 14);
        this.progressBar.Name = Module.bp<string>(1800085938u);
        this.progressBar.Size = new System.Drawing.Size(459, 23);
        this.progressBar.TabIndex = 0;
        this.folderBrowserDialog.Description = Module.bn<string>(2695342186u);
        this.refreshTimer.Interval = 25;
        this.refreshTimer.Tick += new System.EventHandler(this.RefreshTimer_Tick);
        this.lblStatus.AutoEllipsis = true;
        this.lblStatus.Location = new System.Drawing.Point(12, 40);
        this.lblStatus.Name = Module.bm<string>(1160273779u);
        this.lblStatus.Size = new System.Drawing.Size(459, 13);
        this.lblStatus.TabIndex = 6;
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.ClientSize = new System.Drawing.Size(483, 63);
        this.Controls.Add(this.lblStatus);
        this.Controls.Add(this.progressBar);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = Module.bn<string>(1425818433u);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.TopMost = true;
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BackupForm_FormClosing);
        this.Load += new System.EventHandler(this.BackupForm_Load);
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Runs on a pool thread. An exception thrown at any step skips all later steps, including the
    /// final cleanup, and reaches RunWorkerCompleted as e.Error.
    /// </summary>
    private void BackupWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
        // An existing file of the archive name in the destination is cleared of read-only and
        // deleted first, so the save starts from a fresh file.
        if (FileExists(CombinePath(backupFolder, Module.bm<string>(2531374897u)))) {
            SetReadOnly(CreateFileInfo(CombinePath(backupFolder, Module.bq<string>(970488333u))), false);
            DeleteFile(CombinePath(backupFolder, Module.bq<string>(970488333u)));
        }
        if (FileExists(CombinePath(GetStartupPath(), Module.bo<string>(2278206251u)))) {
            // Overwrite is true, so an existing destination copy is replaced instead of throwing.
            CopyFile(CombinePath(GetStartupPath(), Module.bm<string>(3120268611u)), CombinePath(GetStartupPath(), Module.bo<string>(1775461047u)), true);
        }
        if (DirectoryExists(CombinePath(GetStartupPath(), Module.bn<string>(1574087240u)))) {
            // The named processes are killed before the folder is deleted and rebuilt, so files
            // those processes hold open are released first.
            System.Diagnostics.Process[] processes = GetProcessesByName(Module.bq<string>(466852666u));
            for (int i = 0; (i < processes.Length); i = (i + 1)) {
                KillProcess(processes[i]);
            }
            if (DirectoryExists(CombinePath(GetStartupPath(), Module.bo<string>(317955860u)))) {
                // The old copy is deleted recursively and recreated empty. CopyDirectory without
                // overwrite throws when a destination file already exists.
                DeleteDirectory(CombinePath(GetStartupPath(), Module.bp<string>(3198688795u)), true);
            }
            CreateDirectory(CombinePath(GetStartupPath(), Module.bp<string>(3198688795u)));
            CopyDirectory(CombinePath(GetStartupPath(), Module.bp<string>(2085986582u)), CombinePath(GetStartupPath(), Module.bp<string>(3198688795u)));
        }
        if (DirectoryExists(CombinePath(GetStartupPath(), Module.bm<string>(653436139u)))) {
            string sourceFolder = CombinePath(GetStartupPath(), Module.bq<string>(2476701999u));
            string zipName = CombinePath(backupFolder, Module.bq<string>(970488333u));
            Ionic.Zip.ZipFile archive = zip = CreateZipFile();
            try {
                //Populate the zip object with the selected files.
                SetZip64Option(zip, Ionic.Zip.Zip64Option.AsNecessary);
                // The handler is attached before Save. Save raises the progress events that drive
                // both the progress fields and cancellation.
                AddSaveProgressHandler(zip, new System.EventHandler<Ionic.Zip.SaveProgressEventArgs>(Zip_SaveProgress));
                AddDirectoryToArchive(zip, CombinePath(GetStartupPath(), Module.bo<string>(3441832553u)));
                AddDirectoryToArchive(zip, sourceFolder);

                //Save zip file.
                SaveArchive(zip, zipName);
            } finally {
                // archive was assigned just before the try, so disposing it here releases the file
                // handles even when Save throws.
                if (archive != null) {
                    DisposeObject(archive);
                }
            }
        }
        // The cleanup runs only after the zip step returns. It removes the temporary file and
        // folder made earlier in this method.
        if (FileExists(CombinePath(GetStartupPath(), Module.bm<string>(2206201199u)))) {
            DeleteFile(CombinePath(GetStartupPath(), Module.bp<string>(2507780402u)));
        }
        if (DirectoryExists(CombinePath(GetStartupPath(), Module.bo<string>(317955860u)))) {
            DeleteDirectory(CombinePath(GetStartupPath(), Module.bq<string>(1780335388u)), true);
        }
    }

    /// <summary>
    /// Runs on the UI thread. closeRequested tells a normal finish apart from a finish after the user
    /// closed the form.
    /// </summary>
    private void BackupWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
        // This method is executed when the background operation
        // is finished or it fails. If the operation failed exists an exception in RunWorkerCompletedEventArgs e.
        backupdone = true;
        // backupdone is already true at this point, so the CloseForm calls below do not trigger
        // the file deletion in FormClosing.
        if (GetWorkerError(e) == null) {
            try {
                SetControlText(lblStatus, "");
                SetProgressValue(progressBar, 0);
                SetControlText(this, "");
                SetTimerEnabled(refreshTimer, false);
                // When closeRequested is false, the save ran to the end and the message names
                // backupFolder plus the archive name. Otherwise the user closed the form during
                // the run.
                if (closeRequested == false) {
                    ShowMessage(JoinThreeStrings(Module.bo<string>(2561000552u), backupFolder, Module.bm<string>(2531374897u)), Module.bq<string>(2117762475u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    CloseForm(this);
                } else {
                    ShowMessage(Module.bo<string>(274689736u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    CloseForm(this);
                }
            } catch (System.Exception ex) {
                ShowMessage(GetExceptionMessage(ex), Module.bq<string>(3767289064u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                CloseForm(this);
            }
        } else {
            // Any exception from DoWork is shown by its message only, and then the form closes.
            ShowMessage(GetExceptionMessage(GetWorkerError(e)), Module.bo<string>(2745149632u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            CloseForm(this);
        }
    }

    /// <summary>
    /// Called on the UI thread from Load, FormClosing and RunWorkerCompleted.
    /// </summary>
    internal static void SetControlText(System.Windows.Forms.Control control, string text) {
        control.Text = text;
    }

    internal static void SetProgressValue(System.Windows.Forms.ProgressBar progressBar, int value) {
        progressBar.Value = value;
    }

    /// <summary>
    /// Builds the success message from a prefix, the chosen folder and the archive name.
    /// </summary>
    internal static string JoinThreeStrings(string first, string second, string third) {
        return first + second + third;
    }

    internal static System.Diagnostics.Process[] GetRunningProcesses() {
        return System.Diagnostics.Process.GetProcesses();
    }

    internal static string GetProcessName(System.Diagnostics.Process process) {
        return process.ProcessName;
    }

    internal static bool ContainsText(string text, string value) {
        return text.Contains(value);
    }

    /// <summary>
    /// Returns the folder of the running executable, which is the base for every
    /// application-relative path here.
    /// </summary>
    internal static string GetStartupPath() {
        return System.Windows.Forms.Application.StartupPath;
    }

    /// <summary>
    /// Plain concatenation with no separator. A path is only well formed if one of the two parts
    /// already carries the backslash.
    /// </summary>
    internal static string CombinePath(string first, string second) {
        return first + second;
    }

    internal static bool DirectoryExists(string path) {
        return System.IO.Directory.Exists(path);
    }

    internal static string GetNewLine() {
        return System.Environment.NewLine;
    }

    internal static string ConcatAllStrings(string[] values) {
        return string.Concat(values);
    }

    /// <summary>
    /// Modal. It blocks the calling thread until the user picks a button and returns that button's
    /// result.
    /// </summary>
    internal static System.Windows.Forms.DialogResult ShowMessage(string text, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon, System.Windows.Forms.MessageBoxDefaultButton defaultButton) {
        return System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    internal static void CloseForm(System.Windows.Forms.Form form) {
        form.Close();
    }

    internal static System.Diagnostics.Process[] GetProcessesByName(string name) {
        return System.Diagnostics.Process.GetProcessesByName(name);
    }

    internal static void KillProcess(System.Diagnostics.Process process) {
        process.Kill();
    }

    /// <summary>
    /// Modal on the UI thread, so Load waits here until the user picks a folder or cancels.
    /// </summary>
    internal static System.Windows.Forms.DialogResult ShowFolderDialog(System.Windows.Forms.CommonDialog dialog) {
        return dialog.ShowDialog();
    }

    internal static string GetSelectedPath(System.Windows.Forms.FolderBrowserDialog dialog) {
        return dialog.SelectedPath;
    }

    /// <summary>
    /// Ordinal comparison, so letter case matters, and two nulls compare equal.
    /// </summary>
    internal static bool TextEquals(string first, string second) {
        return first == second;
    }

    internal static void SetTimerEnabled(System.Windows.Forms.Timer timer, bool enabled) {
        timer.Enabled = enabled;
    }

    internal static System.IO.DirectoryInfo CreateDirectoryInfo(string path) {
        return new System.IO.DirectoryInfo(path);
    }

    internal static System.IO.FileInfo[] GetFilesMatching(System.IO.DirectoryInfo directory, string pattern) {
        return directory.GetFiles(pattern);
    }

    internal static void SetFileAttributes(System.IO.FileSystemInfo info, System.IO.FileAttributes attributes) {
        info.Attributes = attributes;
    }

    internal static string GetFullName(System.IO.FileSystemInfo info) {
        return info.FullName;
    }

    /// <summary>
    /// File.Delete does nothing when the file is absent, but it throws on a read-only file. That is
    /// why callers clear read-only first.
    /// </summary>
    internal static void DeleteFile(string path) {
        System.IO.File.Delete(path);
    }

    internal static System.ComponentModel.BackgroundWorker CreateBackgroundWorker() {
        return new System.ComponentModel.BackgroundWorker();
    }

    internal static void AddDoWorkHandler(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventHandler handler) {
        worker.DoWork += handler;
    }

    internal static void AddWorkerCompletedHandler(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.RunWorkerCompletedEventHandler handler) {
        worker.RunWorkerCompleted += handler;
    }

    internal static void StartWorker(System.ComponentModel.BackgroundWorker worker) {
        // Runs DoWork on a thread-pool thread. RunWorkerCompleted is raised on the UI thread that
        // started the worker.
        worker.RunWorkerAsync();
    }

    internal static void SetCancel(Ionic.Zip.ZipProgressEventArgs args, bool cancel) {
        args.Cancel = cancel;
    }

    internal static Ionic.Zip.ZipProgressEventType GetEventType(Ionic.Zip.ZipProgressEventArgs args) {
        return args.EventType;
    }

    internal static int GetEntriesSaved(Ionic.Zip.SaveProgressEventArgs args) {
        return args.EntriesSaved;
    }

    internal static int GetEntriesTotal(Ionic.Zip.ZipProgressEventArgs args) {
        // Callers divide by this value to get a percentage.
        return args.EntriesTotal;
    }

    internal static void DisposeObject(System.IDisposable disposable) {
        disposable.Dispose();
    }

    internal static System.ComponentModel.Container CreateContainer() {
        return new System.ComponentModel.Container();
    }

    internal static System.Windows.Forms.ProgressBar CreateProgressBar() {
        return new System.Windows.Forms.ProgressBar();
    }

    internal static System.Windows.Forms.FolderBrowserDialog CreateFolderDialog() {
        return new System.Windows.Forms.FolderBrowserDialog();
    }

    internal static System.Windows.Forms.Timer CreateTimer(System.ComponentModel.IContainer container) {
        return new System.Windows.Forms.Timer(container);
    }

    internal static System.Windows.Forms.Label CreateStatusLabel() {
        return new System.Windows.Forms.Label();
    }

    internal static void SuspendFormLayout(System.Windows.Forms.Control control) {
        control.SuspendLayout();
    }

    internal static bool FileExists(string path) {
        return System.IO.File.Exists(path);
    }

    internal static System.IO.FileInfo CreateFileInfo(string path) {
        return new System.IO.FileInfo(path);
    }

    /// <summary>
    /// Clears the read-only flag so that the following DeleteFile call does not fail.
    /// </summary>
    internal static void SetReadOnly(System.IO.FileInfo file, bool readOnly) {
        file.IsReadOnly = readOnly;
    }

    internal static void CopyFile(string source, string destination, bool overwrite) {
        System.IO.File.Copy(source, destination, overwrite);
    }

    /// <summary>
    /// With recursive set to true, files and subfolders are removed too. Without it, a non-empty
    /// folder throws.
    /// </summary>
    internal static void DeleteDirectory(string path, bool recursive) {
        System.IO.Directory.Delete(path, recursive);
    }

    internal static System.IO.DirectoryInfo CreateDirectory(string path) {
        return System.IO.Directory.CreateDirectory(path);
    }

    /// <summary>
    /// Copies the whole tree. Without an overwrite flag, it throws when a file already exists at
    /// the destination.
    /// </summary>
    internal static void CopyDirectory(string source, string destination) {
        Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(source, destination);
    }

    internal static Ionic.Zip.ZipFile CreateZipFile() {
        return new Ionic.Zip.ZipFile();
    }

    internal static void SetZip64Option(Ionic.Zip.ZipFile zipFile, Ionic.Zip.Zip64Option option) {
        zipFile.UseZip64WhenSaving = option;
    }

    internal static void AddSaveProgressHandler(Ionic.Zip.ZipFile zipFile, System.EventHandler<Ionic.Zip.SaveProgressEventArgs> handler) {
        zipFile.SaveProgress += handler;
    }

    /// <summary>
    /// Entries are only queued here. Nothing is read or written until SaveArchive runs.
    /// </summary>
    internal static Ionic.Zip.ZipEntry AddDirectoryToArchive(Ionic.Zip.ZipFile zipFile, string directory) {
        return zipFile.AddDirectory(directory);
    }

    internal static void SaveArchive(Ionic.Zip.ZipFile zipFile, string path) {
        zipFile.Save(path);
    }

    /// <summary>
    /// Null when DoWork returned normally. Otherwise it holds the exception DoWork threw.
    /// </summary>
    internal static System.Exception GetWorkerError(System.ComponentModel.AsyncCompletedEventArgs args) {
        return args.Error;
    }

    internal static string GetExceptionMessage(System.Exception exception) {
        return exception.Message;
    }
}
