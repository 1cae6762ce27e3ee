/*
 * Shows a small topmost progress window that, on load, may kill running WRT_Fix processes, asks
 * for a folder, and then runs file work on a BackgroundWorker. The worker replaces WRT_Fix.exe
 * copies, copies x86 into x64 when a debug-log folder exists, and packs Tools_x64 plus an icon
 * into a zip saved as WRT_Fix.exe in the chosen folder. Zip progress callbacks write shared fields
 * from the worker thread, and a 25 ms UI timer copies them onto the bar, label and title. Closing
 * sets isClosing, which cancels an in-progress save and deletes .zip files in the chosen folder.
 * Most static members are one-line wrappers over framework or DotNetZip calls.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using Microsoft.VisualBasic.FileIO;

public class MainForm : Form
{
	/// <summary>
	/// Percent of zip entries saved, written by Zip_SaveProgress on the worker thread and read by
	/// the timer tick.
	/// </summary>
	private int progressPercent;
	/// <summary>
	/// Set only by FormClosing; Zip_SaveProgress checks it to cancel the save, and the completion
	/// handler uses it to choose its message.
	/// </summary>
	private bool isClosing;
	/// <summary>
	/// Archive built in Worker_DoWork; the using block there disposes it, but the field keeps the
	/// reference afterwards.
	/// </summary>
	private ZipFile zipFile;
	private IContainer components;
	private ProgressBar progressBar;
	private FolderBrowserDialog folderBrowserDialog;
	private Timer progressTimer;
	private Label statusLabel;
	/// <summary>
	/// Last saved entry name with backslashes removed, shown in the status label.
	/// </summary>
	private string statusText = "";
	/// <summary>
	/// Text form of progressPercent, placed in the window title.
	/// </summary>
	private string percentText = "";
	/// <summary>
	/// Folder picked in Load; stays empty if the dialog returns anything other than OK or Cancel,
	/// and the worker still runs with it.
	/// </summary>
	private string selectedPath = "";

	public MainForm()
	{
		this.InitializeComponent();
	}

	/// <summary>
	/// Runs on the UI thread every 25 ms. The bar is capped at 100 because ProgressBar.Value throws
	/// above its default Maximum. With progressPercent 37 the title becomes "Windows Repair Toolbox
	/// - Multi 37 %".
	/// </summary>
	private void ProgressTimer_Tick(object sender, EventArgs e)
	{
		MainForm.SetText(this.statusLabel, this.statusText);
		if (this.progressPercent < 100)
		{
			MainForm.SetProgressValue(this.progressBar, this.progressPercent);
		}
		else
		{
			MainForm.SetProgressValue(this.progressBar, 100);
		}
		MainForm.SetText(this, MainForm.ConcatThree("Windows Repair Toolbox - Multi ", this.percentText, " %"));
	}

	/// <summary>
	/// Substring, case-sensitive match over every process name, returning on the first hit;
	/// "WRT_Fix" also matches a name like "WRT_Fix64" but not "wrt_fix".
	/// </summary>
	private static bool IsProcessRunning(string name)
	{
		Process[] processes = MainForm.GetRunningProcesses();
		for (int i = 0; i < processes.Length; i++)
		{
			if (MainForm.StringContains(MainForm.GetProcessName(processes[i]), name))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Resets shared state, runs the conflict check, then picks the folder and starts the worker.
	/// Any exception in the conflict check shows a fatal message and closes the form.
	/// </summary>
	private void MainForm_Load(object sender, EventArgs e)
	{
		this.isClosing = false;
		this.progressPercent = 0;
		this.statusText = "";
		this.percentText = "";
		MainForm.SetProgressValue(this.progressBar, 0);
		MainForm.SetText(this, "");
		MainForm.SetText(this.statusLabel, "");
		try
		{
			// CombinePaths is plain concatenation, so each suffix carries its own leading
			// backslash; a startup path "C:\App" gives "C:\App\WRT_DEBUG_LOGS\".
			if (MainForm.DirectoryExists(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_DEBUG_LOGS\\")))
			{
				if (MainForm.IsProcessRunning("WRT_Fix"))
				{
					if (MainForm.ShowMessage(MainForm.JoinStrings(new string[]
					{
						"WRT Toolbox must close any process associated with this application currently running before continuing, the following processes must be closed:",
						MainForm.GetNewLine(),
						MainForm.GetNewLine(),
						"WRT_Toolbox",
						MainForm.GetNewLine(),
						MainForm.GetNewLine(),
						"Please press OK to proceed or Cancel to exit."
					}), "WRT Toolbox Conflict Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
					{
						MainForm.CloseForm(this);
						return;
					}
					// GetProcessesByName needs the exact name without ".exe", unlike the substring
					// check above, so a process found there may not be killed here.
					Process[] processes = MainForm.GetProcessesByName("WRT_Fix");
					for (int i = 0; i < processes.Length; i++)
					{
						MainForm.KillProcess(processes[i]);
					}
				}
			}
		}
		catch (Exception)
		{
			MainForm.ShowMessage("WRT Toolbox.exe Failed to Start a Component Process.", "WRT Toolbox.exe Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			MainForm.CloseForm(this);
			return;
		}
		// OK with an allowed folder stores it; Cancel closes; any other result falls through with
		// selectedPath unchanged.
		DialogResult dialogResult = MainForm.ShowFolderDialog(this.folderBrowserDialog);
		if (dialogResult == DialogResult.OK)
		{
			string chosenPath = MainForm.GetSelectedPath(this.folderBrowserDialog);
			// StringEquals is an ordinal, case-sensitive comparison, so these folders are rejected
			// only when the chosen path matches the combined path exactly, including case.
			if (MainForm.StringEquals(chosenPath, MainForm.CombinePaths(MainForm.GetStartupPath(), "\\x86"))
				|| MainForm.StringEquals(chosenPath, MainForm.CombinePaths(MainForm.GetStartupPath(), "\\Tools_x86"))
				|| MainForm.StringEquals(chosenPath, MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_Plugins\\x86"))
				|| MainForm.StringEquals(chosenPath, MainForm.CombinePaths(MainForm.GetStartupPath(), "\\Tools_x64"))
				|| MainForm.StringEquals(chosenPath, MainForm.CombinePaths(MainForm.GetStartupPath(), "\\x64"))
				|| MainForm.StringEquals(chosenPath, MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_Plugins\\x64")))
			{
				MainForm.ShowMessage("Command line arguments could not be parsed.", "WRT Toolbox Warning", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				MainForm.CloseForm(this);
				return;
			}
			// Reads SelectedPath again; it is the same value as chosenPath.
			this.selectedPath = MainForm.GetSelectedPath(this.folderBrowserDialog);
		}
		else if (dialogResult == DialogResult.Cancel)
		{
			MainForm.CloseForm(this);
			return;
		}
		// The timer starts before the worker so the first progress events are shown.
		MainForm.SetTimerEnabled(this.progressTimer, true);
		this.StartBackup();
	}

	/// <summary>
	/// isClosing is set first so a running save sees it on its next progress event. Attributes are
	/// set to Normal before deleting so read-only zips can be removed; only the top level of
	/// selectedPath is searched. Errors, including the ArgumentException an empty selectedPath
	/// gives DirectoryInfo, are swallowed so closing continues.
	/// </summary>
	private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		this.isClosing = true;
		try
		{
			FileInfo[] files = MainForm.GetFiles(MainForm.CreateDirectoryInfo(this.selectedPath), "*.zip");
			for (int i = 0; i < files.Length; i++)
			{
				FileInfo fileInfo = files[i];
				MainForm.SetAttributes(fileInfo, FileAttributes.Normal);
				MainForm.DeleteFile(MainForm.GetFullName(fileInfo));
			}
		}
		catch (Exception)
		{
		}
		MainForm.SetTimerEnabled(this.progressTimer, false);
		MainForm.SetText(this.statusLabel, "");
		MainForm.SetProgressValue(this.progressBar, 0);
		MainForm.SetText(this, "");
	}

	/// <summary>
	/// A new worker is made per call with both handlers attached before RunWorkerAsync. DoWork runs
	/// on a thread-pool thread; RunWorkerCompleted is raised back on the UI thread.
	/// </summary>
	private void StartBackup()
	{
		BackgroundWorker backgroundWorker = MainForm.CreateWorker();
		MainForm.AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(this.Worker_DoWork));
		MainForm.AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.Worker_RunWorkerCompleted));
		MainForm.StartWorkerAsync(backgroundWorker);
	}

	/// <summary>
	/// Raised by DotNetZip during Save on the worker thread. After each entry the percent is saved
	/// * 100 / total with integer division: 3 of 8 entries gives 300 / 8 = 37.
	/// </summary>
	private void Zip_SaveProgress(object sender, SaveProgressEventArgs e)
	{
		if (this.isClosing)
		{
			// Cancelling here makes the save stop at this event.
			MainForm.SetCancel(e, true);
			return;
		}
		if (MainForm.GetEventType(e) == ZipProgressEventType.Saving_AfterWriteEntry)
		{
			this.progressPercent = MainForm.GetEntriesSaved(e) * 100 / MainForm.GetEntriesTotal(e);
			this.percentText = this.progressPercent.ToString();
			if (e.CurrentEntry.ToString().Contains("\\"))
			{
				// Backslashes are stripped so a path-like entry name shows as one word in the
				// label.
				this.statusText = e.CurrentEntry.ToString().Replace("\\", "");
			}
			else
			{
				this.statusText = e.CurrentEntry.ToString();
			}
		}
		else if (e.EventType == ZipProgressEventType.Saving_Completed)
		{
			// Completion forces 100 even if truncation left the last value lower.
			this.progressPercent = 100;
		}
	}

	/// <summary>
	/// components owns the timer, which was created with it, so disposing the container also
	/// disposes the timer.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			MainForm.DisposeObject(this.components);
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the bar, folder dialog, timer and label, then wires Load and FormClosing; the timer
	/// is registered with components so Dispose frees it.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = MainForm.CreateContainer();
		this.progressBar = MainForm.CreateProgressBar();
		this.folderBrowserDialog = MainForm.CreateFolderDialog();
		this.progressTimer = MainForm.CreateTimer(this.components);
		this.statusLabel = MainForm.CreateLabel();
		MainForm.SuspendControlLayout(this);
		this.progressBar.Location = new Point(12, 14);
		this.progressBar.Name = "Progress1";
		this.progressBar.Size = new Size(459, 23);
		this.progressBar.TabIndex = 0;
		this.folderBrowserDialog.Description = "Select your WRT Toolbox folder, this can be any WRT Toolbox folder, it will automatically update all other WRT Toolbox folders.";
		this.progressTimer.Interval = 25;
		this.progressTimer.Tick += new EventHandler(this.ProgressTimer_Tick);
		this.statusLabel.AutoEllipsis = true;
		this.statusLabel.Location = new Point(12, 40);
		this.statusLabel.Name = "Status";
		this.statusLabel.Size = new Size(459, 13);
		this.statusLabel.TabIndex = 6;
		this.AutoScaleDimensions = new SizeF(96f, 96f);
		this.AutoScaleMode = AutoScaleMode.Dpi;
		this.ClientSize = new Size(483, 63);
		this.Controls.Add(this.statusLabel);
		this.Controls.Add(this.progressBar);
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.KeyPreview = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "Progress";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.TopMost = true;
		this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
		this.Load += new EventHandler(this.MainForm_Load);
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Steps run in order and any exception ends the method and reaches RunWorkerCompleted as the
	/// worker's Error.
	/// </summary>
	private void Worker_DoWork(object sender, DoWorkEventArgs e)
	{
		if (MainForm.FileExists(MainForm.CombinePaths(this.selectedPath, "\\WRT_Fix.exe")))
		{
			// Read-only is cleared first because File.Delete fails on read-only files.
			MainForm.SetReadOnly(MainForm.CreateFileInfo(MainForm.CombinePaths(this.selectedPath, "\\WRT_Fix.exe")), false);
			MainForm.DeleteFile(MainForm.CombinePaths(this.selectedPath, "\\WRT_Fix.exe"));
		}
		if (MainForm.FileExists(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_Fix.exe")))
		{
			// Only when a startup WRT_Fix.exe already exists is it overwritten with a copy of
			// WRT_FIX_X64X86.exe.
			MainForm.CopyFile(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_FIX_X64X86.exe"), MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_Fix.exe"), true);
		}
		if (MainForm.DirectoryExists(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_DEBUG_LOGS\\")))
		{
			// Same exact-name kill as in Load, repeated here before the folders are changed.
			Process[] processes = MainForm.GetProcessesByName("WRT_Fix");
			for (int i = 0; i < processes.Length; i++)
			{
				MainForm.KillProcess(processes[i]);
			}
			if (MainForm.DirectoryExists(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\x64\\")))
			{
				// x64 is removed recursively first because this CopyDirectory overload does not
				// overwrite existing files.
				MainForm.DeleteDirectory(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\x64\\"), true);
			}
			MainForm.CreateDirectory(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_TEMP\\"));
			MainForm.CopyDirectory(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\x86\\"), MainForm.CombinePaths(MainForm.GetStartupPath(), "\\x64\\"));
		}
		// The archive is written under the name WRT_Fix.exe in the chosen folder, replacing the
		// file deleted above.
		if (MainForm.DirectoryExists(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\Tools_x64\\")))
		{
			string sourceDirectory = MainForm.CombinePaths(MainForm.GetStartupPath(), "\\Tools_x64\\");
			string archivePath = MainForm.CombinePaths(this.selectedPath, "\\WRT_Fix.exe");
			this.zipFile = MainForm.CreateZipFile();
			// The using block disposes the archive even if Save throws.
			using (this.zipFile)
			{
				// AsNecessary switches to Zip64 only when sizes or entry counts need it.
				MainForm.SetZip64Option(this.zipFile, Zip64Option.AsNecessary);
				MainForm.AddSaveProgressHandler(this.zipFile, new EventHandler<SaveProgressEventArgs>(this.Zip_SaveProgress));
				// An empty directory-in-archive puts the icon at the archive root.
				this.zipFile.AddFile(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_Toolbox.ico"), "");
				MainForm.AddDirectoryToZip(this.zipFile, sourceDirectory);
				// Save raises Zip_SaveProgress on this thread for each entry; a cancel set there
				// ends the save.
				MainForm.SaveZipFile(this.zipFile, archivePath);
			}
		}
		if (MainForm.FileExists(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_Fix.exe")))
		{
			// Removes the startup WRT_Fix.exe that was refreshed earlier.
			MainForm.DeleteFile(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_Fix.exe"));
		}
		if (MainForm.DirectoryExists(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_TEMP\\")))
		{
			MainForm.DeleteDirectory(MainForm.CombinePaths(MainForm.GetStartupPath(), "\\WRT_TEMP\\"), true);
		}
	}

	/// <summary>
	/// Runs on the UI thread. Without an error it clears the UI and stops the timer, then picks its
	/// message by isClosing; with an error it shows the exception message. Each path closes the
	/// form.
	/// </summary>
	private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (MainForm.GetWorkerError(e) == null)
		{
			try
			{
				MainForm.SetText(this.statusLabel, "");
				MainForm.SetProgressValue(this.progressBar, 0);
				MainForm.SetText(this, "");
				MainForm.SetTimerEnabled(this.progressTimer, false);
				// isClosing is true here only if FormClosing already ran while the worker was
				// busy.
				if (!this.isClosing)
				{
					MainForm.ShowMessage("WRT_Fix Completed Successfully, WRT_Toolbox will now exit, release or refresh the WRT Multi Tool to continue using WRT Toolbox.", "WRT Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					MainForm.CloseForm(this);
				}
				else
				{
					MainForm.ShowMessage(MainForm.ConcatThree("WRT_Fix cannot find the Windows® directory path: '", this.selectedPath, "' please select a valid Windows® directory path to check for system errors against."), "Invalid Windows® path specified.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					MainForm.CloseForm(this);
				}
			}
			catch (Exception ex)
			{
				// Covers exceptions thrown while resetting controls or showing the message.
				MainForm.ShowMessage(MainForm.GetExceptionMessage(ex), "WRT Toolbox has encountered an unhandled Exception.", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				MainForm.CloseForm(this);
			}
		}
		else
		{
			MainForm.ShowMessage(MainForm.GetExceptionMessage(MainForm.GetWorkerError(e)), "Could not make the Temporary Backup folder, make sure you are not using Controlled Folder Access as a backup is required for Safety.", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			MainForm.CloseForm(this);
		}
	}

	internal static void SetText(Control control, string value)
	{
		control.Text = value;
	}

	internal static void SetProgressValue(ProgressBar progressBar, int value)
	{
		progressBar.Value = value;
	}

	internal static string ConcatThree(string a, string b, string c)
	{
		return a + b + c;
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
	/// String.Contains is ordinal and case-sensitive.
	/// </summary>
	internal static bool StringContains(string text, string value)
	{
		return text.Contains(value);
	}

	internal static string GetStartupPath()
	{
		return Application.StartupPath;
	}

	/// <summary>
	/// No separator handling, unlike Path.Combine, so callers must pass suffixes that begin with a
	/// backslash.
	/// </summary>
	internal static string CombinePaths(string a, string b)
	{
		return a + b;
	}

	internal static bool DirectoryExists(string path)
	{
		return Directory.Exists(path);
	}

	internal static string GetNewLine()
	{
		return Environment.NewLine;
	}

	internal static string JoinStrings(string[] values)
	{
		return string.Concat(values);
	}

	/// <summary>
	/// Blocks until the user dismisses the box and returns the pressed button.
	/// </summary>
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
		// Process.Kill throws if the process has already exited or access is denied.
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

	internal static bool StringEquals(string a, string b)
	{
		return a == b;
	}

	internal static void SetTimerEnabled(Timer timer, bool enabled)
	{
		timer.Enabled = enabled;
	}

	internal static DirectoryInfo CreateDirectoryInfo(string path)
	{
		return new DirectoryInfo(path);
	}

	internal static FileInfo[] GetFiles(DirectoryInfo directory, string searchPattern)
	{
		return directory.GetFiles(searchPattern);
	}

	internal static void SetAttributes(FileSystemInfo info, FileAttributes attributes)
	{
		info.Attributes = attributes;
	}

	internal static string GetFullName(FileSystemInfo info)
	{
		return info.FullName;
	}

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

	internal static void AddWorkerCompletedHandler(BackgroundWorker worker, RunWorkerCompletedEventHandler handler)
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

	internal static void DisposeObject(IDisposable disposable)
	{
		disposable.Dispose();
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

	/// <summary>
	/// Passing the container registers the timer so disposing the container disposes it.
	/// </summary>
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

	internal static FileInfo CreateFileInfo(string fileName)
	{
		return new FileInfo(fileName);
	}

	internal static void SetReadOnly(FileInfo fileInfo, bool value)
	{
		// Setting false clears the read-only attribute on the file.
		fileInfo.IsReadOnly = value;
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
	/// The Visual Basic overload without an overwrite flag throws if a destination file already
	/// exists.
	/// </summary>
	internal static void CopyDirectory(string sourceDirectoryName, string destinationDirectoryName)
	{
		FileSystem.CopyDirectory(sourceDirectoryName, destinationDirectoryName);
	}

	internal static ZipFile CreateZipFile()
	{
		return new ZipFile();
	}

	internal static void SetZip64Option(ZipFile zip, Zip64Option option)
	{
		zip.UseZip64WhenSaving = option;
	}

	internal static void AddSaveProgressHandler(ZipFile zip, EventHandler<SaveProgressEventArgs> handler)
	{
		// Handlers run on whichever thread calls Save.
		zip.SaveProgress += handler;
	}

	internal static ZipEntry AddDirectoryToZip(ZipFile zip, string directoryName)
	{
		// Adds the whole directory tree.
		return zip.AddDirectory(directoryName);
	}

	internal static void SaveZipFile(ZipFile zip, string fileName)
	{
		zip.Save(fileName);
	}

	internal static Exception GetWorkerError(AsyncCompletedEventArgs args)
	{
		// Null when DoWork finished without an exception.
		return args.Error;
	}

	internal static string GetExceptionMessage(Exception ex)
	{
		return ex.Message;
	}
}
