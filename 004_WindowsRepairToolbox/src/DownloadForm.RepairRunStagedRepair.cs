/*
 * Drives a repair run in stages that each hand off to the next: Execute optionally builds the
 * download list, launches the helper script and waits for the process named by processName to
 * appear and then exit, logging the start and end times. RunSetup then copies optional files and
 * folders into place, and ArchiveAndCleanup zips the results, kills helper processes, and either
 * calls UploadReport or deletes the work folder and ends the run (ShowIdleState). Each stage checks the
 * shared stopRequested flag before starting the next, so a stop takes effect only at those points.
 * Each stage also catches its own exceptions, shows the message and calls ShowIdleState, so a
 * failure never reaches the stage that called it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    // Each text that could not be read stands as a placeholder named after its constant: one and
    // the same "<unreadable>" for all made distinct names one (a file copied onto itself, the report
    // zipped onto the folder it is made from).

    /// <summary>
    /// The start and finish entries are both appended to this log, so earlier runs are kept. Like
    /// the other names that begin with a backslash, it is joined to Application.StartupPath by
    /// plain concatenation.
    /// </summary>
    private const string LogFileName = @"\Files_Windows_Repair_Toolbox_success_form.txt";
    private const string StartedLogFormat = "<unreadable StartedLogFormat>";
    /// <summary>
    /// The {0} placeholder receives DateTime.Now.ToShortTimeString() when the finish entry is
    /// written.
    /// </summary>
    private const string FinishedLogFormat = "Windows Repair Toolbox             {0}";
    private const string DownloadStatusText = "<unreadable DownloadStatusText>";
    private const string AriaListFileName = @"\aria_download_files.txt";
    private const string RestartAriaScript = @"\Restart_Aria.cmd";
    private const string QueueDoneFileName = @"\aria_download_queue_all_good_form.txt";

    /// <summary>
    /// Each value is passed to LoadConfiguration, and which one is used depends on bitness, theme
    /// and wait stage.
    /// </summary>
    private const string ConfigDark64 = "<unreadable ConfigDark64>";
    private const string ConfigLight64 = "<unreadable ConfigLight64>";
    private const string ConfigDark32 = "<unreadable ConfigDark32>";
    private const string ConfigLight32 = "<unreadable ConfigLight32>";
    private const string ConfigWait64 = "<unreadable ConfigWait64>";
    private const string ConfigFinish32 = "<unreadable ConfigFinish32>";

    /// <summary>
    /// These pieces are concatenated around Application.StartupPath or the system drive root to
    /// build the two lines of the download list.
    /// </summary>
    private const string LinePrefix64 = "<unreadable LinePrefix64>";
    private const string LineSuffixDark64 = "<unreadable LineSuffixDark64>";
    private const string LineSuffix = "<unreadable LineSuffix>";
    private const string DriveLinePrefix = "<unreadable DriveLinePrefix>";
    private const string DriveLineSuffixDark64 = "<unreadable DriveLineSuffixDark64>";
    private const string DriveLinePrefixLight64 = "<unreadable DriveLinePrefixLight64>";
    private const string LinePrefixDark32 = "<unreadable LinePrefixDark32>";
    private const string DriveLinePrefixDark32 = "<unreadable DriveLinePrefixDark32>";
    private const string DriveLineSuffixDark32 = "<unreadable DriveLineSuffixDark32>";
    private const string LinePrefixLight32 = "<unreadable LinePrefixLight32>";

    private const string SetupStatusText = "<unreadable SetupStatusText>";
    private const string ShortcutListFileName = "<unreadable ShortcutListFileName>";
    private const string ShortcutListHeader = "<unreadable ShortcutListHeader>";
    private const string ShortcutListFormat = "<unreadable ShortcutListFormat>";
    private const string DesktopEntryName = "<unreadable DesktopEntryName>";
    private const string OptionalFileA = "<unreadable OptionalFileA>";
    private const string CopySourceA = "<unreadable CopySourceA>";
    private const string CopyTargetA = "<unreadable CopyTargetA>";
    private const string OptionalFileB = "<unreadable OptionalFileB>";
    private const string CopySourceB = "<unreadable CopySourceB>";
    private const string CopyTargetB = "<unreadable CopyTargetB>";
    private const string OptionalFolder = "<unreadable OptionalFolder>";
    private const string FolderCopySource = "<unreadable FolderCopySource>";
    private const string FolderToCreate = "<unreadable FolderToCreate>";
    private const string FolderCopyTarget = "<unreadable FolderCopyTarget>";
    private const string FilesFolderCheck = "<unreadable FilesFolderCheck>";
    private const string FilesSourceFolder = "<unreadable FilesSourceFolder>";
    private const string FilesPattern = "<unreadable FilesPattern>";
    private const string FilesTargetFolder = "<unreadable FilesTargetFolder>";

    private const string ArchiveSourceFolder = "<unreadable ArchiveSourceFolder>";
    private const string ArchiveFolderName = "<unreadable ArchiveFolderName>";
    private const string ArchiveCommentPrefix = "<unreadable ArchiveCommentPrefix>";
    private const string ArchiveDateFormat = "<unreadable ArchiveDateFormat>";
    private const string ArchiveFileName = "<unreadable ArchiveFileName>";
    private const string ProcessName64 = "<unreadable ProcessName64>";
    private const string ProcessName32 = "<unreadable ProcessName32>";
    private const string DefaultServerPort = "<unreadable DefaultServerPort>";
    private const string WorkFolderCheck = "<unreadable WorkFolderCheck>";
    private const string WorkFolderDelete = "<unreadable WorkFolderDelete>";

    /// <summary>
    /// Only when cleanupCheckBox is checked does this run the download stage. Otherwise it goes
    /// straight to RunSetup, unless a stop was requested.
    /// </summary>
    private void Execute()
    {
        if (cleanupCheckBox.Checked)
        {
            try
            {
                using (StreamWriter logWriter = new StreamWriter(Application.StartupPath + LogFileName, true))
                {
                    logWriter.WriteLine(StartedLogFormat, DateTime.Now.ToShortTimeString());
                    logWriter.Close();
                }

                progressBar.Value = 90;
                statusGroup.Text = DownloadStatusText;

                // The list is opened with append false, so each run replaces the previous list. If
                // neither theme button is checked, the file is left empty.
                using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + AriaListFileName, false))
                {
                    if (Environment.Is64BitOperatingSystem)
                    {
                        if (DarkThemeRadioButton.Checked)
                        {
                            LoadConfig(ConfigDark64);
                            streamWriter.WriteLine(LinePrefix64 + Application.StartupPath + LineSuffixDark64);
                            // Path.GetPathRoot of the system directory gives the system drive
                            // root, for example "C:\" when Environment.SystemDirectory is
                            // C:\Windows\system32.
                            streamWriter.WriteLine(fileName2 + DriveLinePrefix + Path.GetPathRoot(Environment.SystemDirectory) + DriveLineSuffixDark64);
                            streamWriter.Close();
                        }
                        if (LightThemeRadioButton.Checked)
                        {
                            LoadConfig(ConfigLight64);
                            streamWriter.WriteLine(LinePrefix64 + Application.StartupPath + LineSuffix);
                            streamWriter.WriteLine(fileName2 + DriveLinePrefixLight64 + Path.GetPathRoot(Environment.SystemDirectory));
                            streamWriter.Close();
                        }
                    }
                    else
                    {
                        if (DarkThemeRadioButton.Checked)
                        {
                            LoadConfig(ConfigDark32);
                            streamWriter.WriteLine(LinePrefixDark32 + Application.StartupPath + LineSuffix);
                            streamWriter.WriteLine(fileName2 + DriveLinePrefixDark32 + Path.GetPathRoot(Environment.SystemDirectory) + DriveLineSuffixDark32);
                            streamWriter.Close();
                        }
                        if (LightThemeRadioButton.Checked)
                        {
                            LoadConfig(ConfigLight32);
                            streamWriter.WriteLine(LinePrefixLight32 + Application.StartupPath + LineSuffix);
                            streamWriter.WriteLine(fileName2 + DriveLinePrefix + Path.GetPathRoot(Environment.SystemDirectory));
                            streamWriter.Close();
                        }
                    }
                }

                // The script is started hidden and is not awaited. Completion is detected by
                // polling for processName in the loops below.
                Process launcher = Process.Start(new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = Application.StartupPath + RestartAriaScript
                });

                // The configuration is reloaded before each wait loop, and the 32-bit branch uses
                // a different value at each stage.
                if (Environment.Is64BitOperatingSystem)
                {
                    LoadConfig(ConfigWait64);
                }
                else
                {
                    LoadConfig(ConfigLight32);
                }

                // This polls until the process appears. Each pass spins for about one second,
                // calling Application.DoEvents every millisecond so the form keeps processing
                // messages while this code blocks.
                while (!IsProcessRunning(processName) && !stopRequested)
                {
                    bool launcherExited = launcher == null || launcher.HasExited;
                    DateTime waitStart = DateTime.Now;
                    while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                    }
                    if (launcherExited)
                    {
                        break;
                    }
                }

                if (Environment.Is64BitOperatingSystem)
                {
                    LoadConfig(ConfigWait64);
                }
                else
                {
                    LoadConfig(ConfigFinish32);
                }

                // Once the process has started, this polls in two-second slices until it exits.
                while (IsProcessRunning(processName))
                {
                    DateTime waitStart = DateTime.Now;
                    while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                    }
                }

                // The queue-done file acts as a completion marker. Only when it exists is the
                // finish time logged, followed by a blank line that separates runs in the log.
                if (File.Exists(Application.StartupPath + QueueDoneFileName))
                {
                    using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + LogFileName, true))
                    {
                        streamWriter.WriteLine(FinishedLogFormat, DateTime.Now.ToShortTimeString());
                        streamWriter.WriteLine("");
                        streamWriter.Close();
                    }
                }

                // RunSetup catches its own exceptions, so errors from the later stages never reach
                // the catch below.
                if (!stopRequested)
                {
                    RunSetup();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ShowIdleState();
            }
            return;
        }

        if (!stopRequested)
        {
            RunSetup();
        }
    }

    /// <summary>
    /// Works depth first: each subdirectory is recreated under target and filled before the files
    /// at the current level are copied. For example, source with sub\x.txt and y.txt yields
    /// target\sub\x.txt, then target\y.txt. CopyTo without overwrite throws IOException if a target
    /// file already exists, which ends the copy partway.
    /// </summary>
    public static void CopyDirectoryRecursive(DirectoryInfo source, DirectoryInfo target)
    {
        foreach (DirectoryInfo directory in source.GetDirectories())
        {
            CopyDirectoryRecursive(directory, target.CreateSubdirectory(directory.Name));
        }
        foreach (FileInfo file in source.GetFiles())
        {
            file.CopyTo(Path.Combine(target.FullName, file.Name));
        }
    }

    /// <summary>
    /// The progress bar moves from 90 to 100 here. The shortcut list is appended only when the
    /// queue-done marker exists.
    /// </summary>
    private void RunSetup()
    {
        progressBar.Value = 100;
        statusGroup.Text = SetupStatusText;
        try
        {
            if (File.Exists(Application.StartupPath + QueueDoneFileName))
            {
                using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + ShortcutListFileName, true))
                {
                    streamWriter.WriteLine(ShortcutListHeader);
                    streamWriter.WriteLine(ShortcutListFormat, Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + DesktopEntryName);
                    streamWriter.Close();
                }
            }

            // Each copy is guarded by the existence of OptionalFileA or OptionalFileB, which are
            // different constants from the copy sources. File.Copy does not overwrite, so an
            // existing target throws, skipping every later step in favour of ShowIdleState.
            if (File.Exists(Application.StartupPath + OptionalFileA))
            {
                File.Copy(Application.StartupPath + CopySourceA, Application.StartupPath + CopyTargetA);
            }
            if (File.Exists(Application.StartupPath + OptionalFileB))
            {
                File.Copy(Application.StartupPath + CopySourceB, Application.StartupPath + CopyTargetB);
            }

            if (Directory.Exists(Application.StartupPath + OptionalFolder))
            {
                DirectoryInfo source = new DirectoryInfo(Application.StartupPath + FolderCopySource);
                // FolderToCreate is created first so that the target DirectoryInfo refers to an
                // existing folder before CopyDirectoryRecursive adds subdirectories to it.
                Directory.CreateDirectory(Application.StartupPath + FolderToCreate);
                DirectoryInfo target = new DirectoryInfo(Application.StartupPath + FolderCopyTarget);
                CopyDirectoryRecursive(source, target);
            }

            if (Directory.Exists(Application.StartupPath + FilesFolderCheck))
            {
                string[] files = Directory.GetFiles(Application.StartupPath + FilesSourceFolder, FilesPattern);
                if (files != null && files.Length != 0)
                {
                    foreach (string file in files)
                    {
                        // The target path is built by plain concatenation with the bare file name,
                        // so FilesTargetFolder must end with a separator for the file to land
                        // inside that folder.
                        File.Copy(file, Application.StartupPath + FilesTargetFolder + Path.GetFileName(file));
                    }
                }
            }

            if (!stopRequested)
            {
                ArchiveAndCleanup();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ShowIdleState();
        }
    }

    private void ArchiveAndCleanup()
    {
        try
        {
            // AddDirectory stores the contents of the source folder under ArchiveFolderName inside
            // the archive. The comment records the time of archiving in ArchiveDateFormat.
            using (ZipFile zip = new ZipFile())
            {
                zip.AddDirectory(Application.StartupPath + ArchiveSourceFolder, ArchiveFolderName);
                zip.Comment = ArchiveCommentPrefix + DateTime.Now.ToString(ArchiveDateFormat);
                zip.Save(Application.StartupPath + ArchiveFileName);
            }

            // Failures while killing, such as a process that has already exited or access being
            // denied, are swallowed so that the upload or cleanup below still runs.
            try
            {
                Process[] processes;
                if (Environment.Is64BitOperatingSystem)
                {
                    processes = Process.GetProcessesByName(ProcessName64);
                }
                else
                {
                    processes = Process.GetProcessesByName(ProcessName32);
                }
                foreach (Process process in processes)
                {
                    TryKillProcess(process);
                }
            }
            catch (Exception)
            {
            }

            // A port entry different from DefaultServerPort, together with an available
            // connection, sends the run to UploadReport. That path returns early, so it neither
            // deletes the work folder nor ends the run here.
            if (ServerPortTextBox.Text != null && ServerPortTextBox.Text != DefaultServerPort && IsInternetAvailable())
            {
                if (!stopRequested)
                {
                    UploadReport();
                }
                return;
            }

            // Otherwise the work folder is deleted recursively, together with all its contents,
            // before the run ends.
            if (Directory.Exists(Application.StartupPath + WorkFolderCheck))
            {
                Directory.Delete(Application.StartupPath + WorkFolderDelete, true);
            }
            ShowIdleState();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ShowIdleState();
        }
    }
}
