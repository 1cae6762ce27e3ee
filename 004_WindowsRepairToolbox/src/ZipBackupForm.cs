/*
 * Runs a small always-on-top Windows Forms window that writes a zip-format backup of the toolbox's
 * Tweaks folder and its Sources\exclude.txt into a folder the user picks. When the form loads, it
 * checks for a running toolbox, asks for the target folder and refuses a set of toolbox
 * subfolders. It then starts a 25 ms UI timer and a BackgroundWorker. The worker prepares the
 * Updates folder, saves the archive through DotNetZip and cleans up. The save-progress handler
 * runs on the worker thread and only writes the progress, entry-name and percent fields, which the
 * timer copies into the controls. Closing the form sets the isCancelled flag, which the progress
 * handler passes to DotNetZip as a cancel request.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ionic.Zip;
using Microsoft.VisualBasic.FileIO;

/// <summary>
/// Most internal static members below are one-line pass-throughs to framework, Visual Basic
/// FileSystem or DotNetZip calls. The form's handlers call these rather than the APIs directly.
/// </summary>
public class ZipBackupForm : Form
{
	public ZipBackupForm()
	{
		this.InitializeComponent();
	}

	/// <summary>
	/// Runs on the UI thread every 25 ms (the interval set in InitializeComponent) and is the only
	/// place that shows progress; the worker thread never touches controls. The title is built from
	/// percentText, which only the after-write-entry event updates, so it shows the last per-entry
	/// figure.
	/// </summary>
	private void OnProgressTimerTick(object sender, EventArgs e)
	{
        ZipBackupForm.SetText(this.statusLabel, this.currentEntryName);
        ZipBackupForm.SetProgressValue(this.progressBar, this.progressPercent);
        bool isComplete = this.progressPercent >= 100;
        if (isComplete)
        {
            ZipBackupForm.SetText(this, ZipBackupForm.ConcatStrings("Windows Repair Toolbox - ", this.percentText, "% Complete"));
            // The bar is set to 100 again after the title so it ends full even if the field was
            // read as 100 before the last value was painted.
            ZipBackupForm.SetProgressValue(this.progressBar, 100);
        }
    }

	/// <summary>
	/// Uses a case-sensitive substring match, so any process whose name contains the given text
	/// counts. It returns at the first match and gives false when nothing matches. The kill step in
	/// OnFormLoad instead uses GetProcessesByName, which needs the exact name.
	/// </summary>
	private static bool IsProcessRunning(string processName)
	{
		foreach (Process process in ZipBackupForm.GetRunningProcesses())
		{
			bool isMatch = ZipBackupForm.ContainsText(ZipBackupForm.GetProcessName(process), processName);
			if (isMatch)
			{
				return true;
			}
		}
		return false;
	}

	private void OnFormLoad(object sender, EventArgs e)
	{
        // Shared state is put back to its starting values before a run, because the timer and the
        // worker read and write these fields.
        this.isCancelled = false;
        this.progressPercent = 0;
        this.progressBar.Value = 0;
        ZipBackupForm.SetText(this, "");
        this.currentEntryName = "";
        this.percentText = "";
        this.statusLabel.Text = "";
        try
        {
            // The prompt appears only when a Backup folder sits under the startup path and a
            // toolbox process is running; otherwise the code goes straight to the folder dialog.
            bool backupFolderExists = ZipBackupForm.DirectoryExists(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Backup"));
            if (backupFolderExists && ZipBackupForm.IsProcessRunning("WindowsRepairToolbox"))
            {
                DialogResult dialogResult = ZipBackupForm.ShowMessage(ZipBackupForm.ConcatArray(new string[]
                {
                    "Backup folder has been detected!",
                    ZipBackupForm.GetNewLine(),
                    ZipBackupForm.GetNewLine(),
                    "Do you want to continue?",
                    ZipBackupForm.GetNewLine(),
                    ZipBackupForm.GetNewLine(),
                    "If so, all files inside the Backup folder will be erased in a few seconds..."
                }), "Caution", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                // With OKCancel and Button2 as default, pressing Enter chooses Cancel and closes
                // the form. OK kills every process named exactly WindowsRepairToolbox.
                if (dialogResult != DialogResult.Cancel)
                {
                    Process[] processesByName = ZipBackupForm.GetProcessesByName("WindowsRepairToolbox");
                    for (int i = 0; i < processesByName.Length; i++)
                    {
                        ZipBackupForm.KillProcess(processesByName[i]);
                    }
                }
                else
                {
                    ZipBackupForm.CloseForm(this);
                    return;
                }
            }
        }
        catch (Exception)
        {
            // Any exception from the folder check, the process listing or a kill ends here, so no
            // folder is asked for and no backup starts.
            ZipBackupForm.ShowMessage("Cannot connect at the moment!", "Caution", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ZipBackupForm.CloseForm(this);
            return;
        }
        DialogResult folderDialogResult = ZipBackupForm.ShowFolderDialog(this.folderBrowserDialog);
        if (folderDialogResult == DialogResult.OK)
        {
            string selectedPath = ZipBackupForm.GetSelectedPath(this.folderBrowserDialog);
            // The comparison is exact and case-sensitive against six startup-path subfolders. For
            // example, with startup C:\Tools\WRT, choosing C:\Tools\WRT\Tweaks is refused, while
            // the startup folder itself is not in the list.
            if (ZipBackupForm.AreEqual(selectedPath, ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Tweaks"))
                || ZipBackupForm.AreEqual(selectedPath, ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Settings"))
                || ZipBackupForm.AreEqual(selectedPath, ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Windows Repair Toolbox"))
                || ZipBackupForm.AreEqual(selectedPath, ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Updates"))
                || ZipBackupForm.AreEqual(selectedPath, ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Backup"))
                || ZipBackupForm.AreEqual(selectedPath, ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Winget")))
            {
                ZipBackupForm.ShowMessage("You can't overwrite the Windows Repair Toolbox folder!", "Caution", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ZipBackupForm.CloseForm(this);
                return;
            }
            this.backupPath = ZipBackupForm.GetSelectedPath(this.folderBrowserDialog);
            // The timer is enabled before the worker starts so progress is shown from the first
            // saved entry.
            ZipBackupForm.SetTimerEnabled(this.progressTimer, true);
            this.StartBackup();
            return;
        }
        if (folderDialogResult == DialogResult.Cancel)
        {
            ZipBackupForm.CloseForm(this);
        }
    }

	/// <summary>
	/// Runs for every close, including the CloseForm calls made after success or an error. Setting
	/// isCancelled lets OnSaveProgress ask DotNetZip to stop at its next progress event.
	/// </summary>
	private void OnFormClosing(object sender, FormClosingEventArgs e)
	{
        this.isCancelled = true;
        try
        {
            // Removes the temporary files that an unfinished save leaves directly inside backupPath,
            // subfolders excluded; the backup and the user's own files stay. Attributes are
            // set to Normal first so read-only files can also be deleted. Any failure is swallowed
            // so that closing always finishes.
            FileInfo[] files = ZipBackupForm.GetFiles(ZipBackupForm.GetDirectoryInfo(this.backupPath), "DotNetZip-*.tmp");
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo fileInfo = files[i];
                ZipBackupForm.SetAttributes(fileInfo, FileAttributes.Normal);
                ZipBackupForm.DeleteFile(ZipBackupForm.GetFullName(fileInfo));
            }
        }
        catch (Exception)
        {
        }
        // The timer is stopped first so no later tick writes the old progress back into the
        // controls cleared below.
        ZipBackupForm.SetTimerEnabled(this.progressTimer, false);
        ZipBackupForm.SetText(this.statusLabel, "");
        ZipBackupForm.SetProgressValue(this.progressBar, 0);
        ZipBackupForm.SetText(this, "");
    }

	/// <summary>
	/// A new worker is made for each call. DoWork runs on a pool thread, and RunWorkerCompleted
	/// comes back on the UI thread because the worker is started from it.
	/// </summary>
	private void StartBackup()
	{
        BackgroundWorker backgroundWorker = ZipBackupForm.CreateBackgroundWorker();
        ZipBackupForm.SubscribeDoWork(backgroundWorker, new DoWorkEventHandler(this.OnBackupDoWork));
        ZipBackupForm.SubscribeRunWorkerCompleted(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnBackupCompleted));
        ZipBackupForm.StartWorker(backgroundWorker);
    }

	/// <summary>
	/// Raised by ZipFile.Save on the worker thread and only sets fields. Once isCancelled is true,
	/// every event of any type requests cancellation.
	/// </summary>
	private void OnSaveProgress(object sender, SaveProgressEventArgs e)
	{
		bool cancelled = this.isCancelled;
		if (cancelled)
		{
			ZipBackupForm.SetCancel(e, true);
		}
		bool entryWritten = ZipBackupForm.GetEventType(e) == ZipProgressEventType.Saving_AfterWriteEntry;
		if (entryWritten)
		{
            // Multiplying before dividing keeps small ratios: for 3 of 8 entries, 3 * 100 / 8
            // gives 37, whereas 3 / 8 * 100 would give 0.
            this.progressPercent = ZipBackupForm.GetEntriesSaved(e) * 100 / ZipBackupForm.GetEntriesTotal(e);
            this.percentText = this.progressPercent.ToString();
            // Every backslash is removed from the entry text, so a\b.txt shows as ab.txt. When
            // there is none, both branches give the same text.
            bool hasSeparator = e.CurrentEntry.ToString().Contains("\\");
            if (hasSeparator)
            {
                this.currentEntryName = e.CurrentEntry.ToString().Replace("\\", "");
            }
            else
            {
                this.currentEntryName = e.CurrentEntry.ToString();
            }
        }
        else if (e.EventType == ZipProgressEventType.Saving_Completed)
        {
            // Saving_Completed sets progressPercent to 100 so the timer reaches its completion
            // branch. percentText keeps its last per-entry value.
            this.progressPercent = 100;
        }
	}

	protected override void Dispose(bool disposing)
	{
		// The container holds the progress timer (CreateTimer registers it there), so disposing it
		// also disposes the timer. The controls are disposed by the base Form through its Controls
		// collection.
		bool disposeComponents = disposing && this.components != null;
		if (disposeComponents)
		{
			ZipBackupForm.DisposeObject(this.components);
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Wires Load to OnFormLoad, so showing the form starts the whole sequence. FormClosing is
	/// wired to the cleanup and cancel handler.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = ZipBackupForm.CreateContainer();
		this.progressBar = ZipBackupForm.CreateProgressBar();
		this.folderBrowserDialog = ZipBackupForm.CreateFolderBrowser();
		this.progressTimer = ZipBackupForm.CreateTimer(this.components);
		this.statusLabel = ZipBackupForm.CreateLabel();
		ZipBackupForm.SuspendFormLayout(this);
        this.progressBar.Location = new Point(12, 14);
        this.progressBar.Name = "theprogressbar";
        this.progressBar.Size = new Size(459, 23);
        this.progressBar.TabIndex = 0;
        this.folderBrowserDialog.Description = "Select a folder to backup your settings into.";
        this.statusLabel.AutoEllipsis = true;
        this.statusLabel.Location = new Point(12, 40);
        this.statusLabel.Name = "thelabel";
        this.statusLabel.Size = new Size(459, 13);
        this.statusLabel.TabIndex = 6;
        this.progressTimer.Interval = 25;
        this.progressTimer.Tick += new EventHandler(this.OnProgressTimerTick);
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(483, 63);
        this.Controls.Add(this.statusLabel);
        this.Controls.Add(this.progressBar);
        base.FormBorderStyle = FormBorderStyle.FixedSingle;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "Windows_Repair_Backup_v3.0.3.2";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        TopMost = true;
        Load += new EventHandler(this.OnFormLoad);
        FormClosing += new FormClosingEventHandler(this.OnFormClosing);
        ResumeLayout(false);
    }

	/// <summary>
	/// Runs on the worker thread. Any exception thrown here ends the work and reaches
	/// OnBackupCompleted as e.Error.
	/// </summary>
	private void OnBackupDoWork(object sender, DoWorkEventArgs e)
	{
        // When Settings\version.txt exists, the running executable is copied into Updates with
        // overwrite, which needs Updates to exist already.
        bool versionFileExists = ZipBackupForm.FileExists(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Settings\\version.txt"));
        if (versionFileExists)
        {
            ZipBackupForm.CopyFile(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "WindowsRepairToolbox.exe"), ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Updates\\WindowsRepairToolbox.exe"), true);
        }
        else if (ZipBackupForm.DirectoryExists(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Settings")))
        {
            // In this branch every process named exactly WindowsRepairToolbox is killed without a
            // prompt before Updates is rebuilt.
            Process[] processesByName = ZipBackupForm.GetProcessesByName("WindowsRepairToolbox");
            for (int i = 0; i < processesByName.Length; i++)
            {
                ZipBackupForm.KillProcess(processesByName[i]);
            }
            bool updatesFolderExists = ZipBackupForm.DirectoryExists(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Updates"));
            if (updatesFolderExists)
            {
                // Updates is deleted and recreated so the copy below meets no existing files,
                // because this CopyDirectory overload does not overwrite.
                ZipBackupForm.DeleteDirectory(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Updates"), true);
            }
            ZipBackupForm.CreateDirectory(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Updates"));
            ZipBackupForm.CopyDirectory(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Settings"), ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Updates"));
        }
        bool tweaksFolderExists = ZipBackupForm.DirectoryExists(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Tweaks"));
        if (tweaksFolderExists)
        {
            // Despite its name, this holds the path of a single file, Sources\exclude.txt.
            string sourceFolder = ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Sources\\exclude.txt");
            // The archive is always written under this fixed name in the chosen folder.
            string backupFile = ZipBackupForm.CombinePaths(this.backupPath, "WindowsRepairToolbox.v2.0.Backup");
            // The using block disposes the ZipFile when the block ends, including when Save throws
            // or is cancelled.
            using (this.zipFile = ZipBackupForm.CreateZipFile())
            {
                // AsNecessary uses ZIP64 extensions only when sizes or entry counts exceed the
                // classic zip limits.
                ZipBackupForm.SetZip64Option(this.zipFile, Zip64Option.AsNecessary);
                ZipBackupForm.SubscribeSaveProgress(this.zipFile, new EventHandler<SaveProgressEventArgs>(this.OnSaveProgress));
                ZipBackupForm.AddDirectoryToZip(this.zipFile, ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Tweaks"));
                // An empty directoryPathInArchive places exclude.txt at the archive root.
                this.zipFile.AddFile(sourceFolder, "");
                // While saving, DotNetZip writes DotNetZip-*.tmp files beside the target; those
                // are the files OnFormClosing removes after an interrupted save.
                ZipBackupForm.SaveZip(this.zipFile, backupFile);
            }
        }
        // These cleanup steps run whether or not the archive was written: the executable copy in
        // Updates and the whole Winget folder are deleted.
        bool copiedFileExists = ZipBackupForm.FileExists(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Updates\\WindowsRepairToolbox.exe"));
        if (copiedFileExists)
        {
            ZipBackupForm.DeleteFile(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Updates\\WindowsRepairToolbox.exe"));
        }
        bool wingetFolderExists = ZipBackupForm.DirectoryExists(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Winget"));
        if (wingetFolderExists)
        {
            ZipBackupForm.DeleteDirectory(ZipBackupForm.CombinePaths(ZipBackupForm.GetStartupPath(), "Winget"), true);
        }
    }

	/// <summary>
	/// Runs on the UI thread after DoWork ends. Both outcomes close the form, which also runs
	/// OnFormClosing.
	/// </summary>
	private void OnBackupCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		bool succeeded = ZipBackupForm.GetWorkerError(e) == null;
		if (succeeded)
		{
			try
			{
                ZipBackupForm.SetText(this.statusLabel, "");
                ZipBackupForm.SetProgressValue(this.progressBar, 0);
                ZipBackupForm.SetText(this, "");
                ZipBackupForm.SetTimerEnabled(this.progressTimer, false);
                // After a cancel, isCancelled is already true because closing set it, so the
                // cancelled message is shown instead of the success text.
                bool notCancelled = !this.isCancelled;
                if (notCancelled)
                {
                    ZipBackupForm.ShowMessage(ZipBackupForm.ConcatStrings("Your toolbox backup has been successfully saved to the following path:" + ZipBackupForm.GetNewLine(), this.backupPath, "" + ZipBackupForm.GetNewLine() +
                        "" + ZipBackupForm.GetNewLine() +
                        "You need to keep your backup somewhere safe, A good place to store your files is:" +
                        ZipBackupForm.GetNewLine() +
                        "- OneDrive" +
                        ZipBackupForm.GetNewLine() +
                        "- Google drive" +
                        ZipBackupForm.GetNewLine() +
                        "- Other cloud storages" +
                        ZipBackupForm.GetNewLine() +
                        "- Flash drives" +
                        ZipBackupForm.GetNewLine() +
                        "- Portable Hard drives"), "Success!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    ZipBackupForm.CloseForm(this);
                }
                else if (this.isCancelled)
                {
                    ZipBackupForm.ShowMessage("Your toolbox backup has been cancelled!", "Success!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    ZipBackupForm.CloseForm(this);
                }
            }
            catch (Exception ex)
            {
                ZipBackupForm.ShowMessage(ZipBackupForm.GetErrorMessage(ex), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ZipBackupForm.CloseForm(this);
            }
            return;
        }
        // Reached only when DoWork threw; the exception's message is shown as-is.
        ZipBackupForm.ShowMessage(ZipBackupForm.GetErrorMessage(ZipBackupForm.GetWorkerError(e)), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        ZipBackupForm.CloseForm(this);
    }

	internal static void SetText(Control control, string value)
	{
		control.Text = value;
	}

	internal static void SetProgressValue(ProgressBar progressBar, int value)
	{
		progressBar.Value = value;
	}

	internal static string ConcatStrings(string text, string text2, string text3)
	{
		return text + text2 + text3;
	}

	internal static Process[] GetRunningProcesses()
	{
		return Process.GetProcesses();
	}

	internal static string GetProcessName(Process process)
	{
		return process.ProcessName;
	}

	/// <summary>
	/// string.Contains is an ordinal, case-sensitive search.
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
	/// Joins the two parts with a single separator; a leading separator on path2 is ignored.
	/// </summary>
	internal static string CombinePaths(string path1, string path2)
	{
		// Trimming stops Path.Combine from returning a rooted second part alone. For example, C:\T
		// with \Tweaks gives C:\T\Tweaks rather than \Tweaks.
		return Path.Combine(path1, path2.TrimStart('\\', '/'));
	}

	internal static bool DirectoryExists(string path)
	{
		return Directory.Exists(path);
	}

	internal static string GetNewLine()
	{
		return Environment.NewLine;
	}

	internal static string ConcatArray(string[] values)
	{
		return string.Concat(values);
	}

	internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
	{
		return MessageBox.Show(text, caption, buttons, icon, defaultButton);
	}

	internal static void CloseForm(Form form)
	{
		form.Close();
	}

	internal static Process[] GetProcessesByName(string processName)
	{
		return Process.GetProcessesByName(processName);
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
	/// This is an ordinal, case-sensitive comparison, so paths that differ only in case or a
	/// trailing separator do not match.
	/// </summary>
	internal static bool AreEqual(string value, string value2)
	{
		return value == value2;
	}

	internal static void SetTimerEnabled(Timer timer, bool value)
	{
		timer.Enabled = value;
	}

	internal static DirectoryInfo GetDirectoryInfo(string path)
	{
		return new DirectoryInfo(path);
	}

	internal static FileInfo[] GetFiles(DirectoryInfo directory, string searchPattern)
	{
		return directory.GetFiles(searchPattern);
	}

	internal static void SetAttributes(FileSystemInfo fileSystemInfo, FileAttributes fileAttributes)
	{
		fileSystemInfo.Attributes = fileAttributes;
	}

	internal static string GetFullName(FileSystemInfo fileSystemInfo)
	{
		return fileSystemInfo.FullName;
	}

	internal static void DeleteFile(string path)
	{
		File.Delete(path);
	}

	internal static BackgroundWorker CreateBackgroundWorker()
	{
		return new BackgroundWorker();
	}

	internal static void SubscribeDoWork(BackgroundWorker backgroundWorker, DoWorkEventHandler value)
	{
		backgroundWorker.DoWork += value;
	}

	internal static void SubscribeRunWorkerCompleted(BackgroundWorker backgroundWorker, RunWorkerCompletedEventHandler value)
	{
		backgroundWorker.RunWorkerCompleted += value;
	}

	internal static void StartWorker(BackgroundWorker backgroundWorker)
	{
		backgroundWorker.RunWorkerAsync();
	}

	internal static void SetCancel(ZipProgressEventArgs zipProgressEventArgs, bool value)
	{
		zipProgressEventArgs.Cancel = value;
	}

	internal static ZipProgressEventType GetEventType(ZipProgressEventArgs zipProgressEventArgs)
	{
		return zipProgressEventArgs.EventType;
	}

	internal static int GetEntriesSaved(SaveProgressEventArgs saveProgressEventArgs)
	{
		return saveProgressEventArgs.EntriesSaved;
	}

	internal static int GetEntriesTotal(ZipProgressEventArgs zipProgressEventArgs)
	{
		return zipProgressEventArgs.EntriesTotal;
	}

	internal static void DisposeObject(IDisposable disposable)
	{
		disposable.Dispose();
	}

	internal static System.ComponentModel.Container CreateContainer()
	{
		return new System.ComponentModel.Container();
	}

	internal static ProgressBar CreateProgressBar()
	{
		return new ProgressBar();
	}

	internal static FolderBrowserDialog CreateFolderBrowser()
	{
		return new FolderBrowserDialog();
	}

	/// <summary>
	/// Registering the timer with the container ties its disposal to the form's Dispose.
	/// </summary>
	internal static Timer CreateTimer(IContainer container)
	{
		return new Timer(container);
	}

	internal static Label CreateLabel()
	{
		return new Label();
	}

	internal static void SuspendFormLayout(Control control)
	{
		control.SuspendLayout();
	}

	internal static bool FileExists(string path)
	{
		return File.Exists(path);
	}

	internal static FileInfo GetFileInfo(string fileName)
	{
		return new FileInfo(fileName);
	}

	internal static void SetReadOnly(FileInfo fileInfo, bool isReadOnly)
	{
		fileInfo.IsReadOnly = isReadOnly;
	}

	internal static void CopyFile(string sourceFileName, string destFileName, bool overwrite)
	{
		File.Copy(sourceFileName, destFileName, overwrite);
	}

	internal static void DeleteDirectory(string path, bool recursive)
	{
		Directory.Delete(path, recursive);
	}

	internal static DirectoryInfo CreateDirectory(string path)
	{
		return Directory.CreateDirectory(path);
	}

	/// <summary>
	/// The Visual Basic FileSystem copy is recursive and copies the source's contents into the
	/// destination. This overload throws if a target file already exists.
	/// </summary>
	internal static void CopyDirectory(string sourceDirectoryName, string destinationDirectoryName)
	{
		FileSystem.CopyDirectory(sourceDirectoryName, destinationDirectoryName);
	}

	internal static ZipFile CreateZipFile()
	{
		return new ZipFile();
	}

	internal static void SetZip64Option(ZipFile zipFile, Zip64Option zip64Option)
	{
		zipFile.UseZip64WhenSaving = zip64Option;
	}

	internal static void SubscribeSaveProgress(ZipFile zipFile, EventHandler<SaveProgressEventArgs> value)
	{
		zipFile.SaveProgress += value;
	}

	internal static ZipEntry AddDirectoryToZip(ZipFile zipFile, string directoryName)
	{
		return zipFile.AddDirectory(directoryName);
	}

	internal static void SaveZip(ZipFile zipFile, string zipFileName)
	{
		zipFile.Save(zipFileName);
	}

	/// <summary>
	/// A null result means DoWork returned without throwing.
	/// </summary>
	internal static Exception GetWorkerError(AsyncCompletedEventArgs asyncCompletedEventArgs)
	{
		return asyncCompletedEventArgs.Error;
	}

	internal static string GetErrorMessage(Exception exception)
	{
		return exception.Message;
	}

	/// <summary>
	/// Written by OnSaveProgress on the worker thread and read by the timer on the UI thread. It
	/// holds values from 0 to 100.
	/// </summary>
	private int progressPercent;

	/// <summary>
	/// Set on the UI thread by OnFormLoad and OnFormClosing, and read on the worker thread by
	/// OnSaveProgress.
	/// </summary>
	private bool isCancelled;

	private ZipFile zipFile;

	private IContainer components;

	private ProgressBar progressBar;

	private FolderBrowserDialog folderBrowserDialog;

	private Timer progressTimer;

	private Label statusLabel;

	/// <summary>
	/// Last entry name written by the worker with its backslashes removed, then shown in the status
	/// label by the timer.
	/// </summary>
	private string currentEntryName = "";

	private string percentText = "";

	/// <summary>
	/// Stays empty until the user confirms a folder in OnFormLoad. After that it is both the
	/// archive's directory and the folder scanned for temporary files on close.
	/// </summary>
	private string backupPath = "";
}
