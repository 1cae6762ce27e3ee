/*
 * The members that AppConfig's code calls and reads but that stand nowhere in its own files: the
 * download state it shares between its handlers, and the helpers it calls.
 *
 * Where the tree holds a helper under another name, its body is taken from there: the helper file
 * of another build of the main window (DependenciesForm.Functions.cs, declared as DownloadForm),
 * DownloadForm.2.2 (the tool catalogue, read here as ReadConfig), DownloadForm.OutputPageAndFileHelpers and the
 * start's settings file (DownloadForm.Settings.cs). The two windows share no code, so these are
 * copies, or calls where the start's statics serve. The rest is written from its callers.
 *
 * One value stands under several names in AppConfig's files; each other name reads and writes the
 * one field (the property lines below):
 *   - the stopwatch of the running download: downloadStopwatch (stopwatch, downloadWatch,
 *     stopWatch, CdnStopwatch);
 *   - the address of the tool that ReadConfig looked up: downloadUrl (pageUrl,
 *     downloadPageUrl, packageUrl, updateUrl);
 *   - the file of that tool: fileName (toolFileName, packageFileName, executableName,
 *     programFileName, setupFileName, updateFileName, downloadFileName, downloadExtension,
 *     launchArguments, configValue, helpText, localPatchVersion);
 *   - the batch log: logText (sessionLog).
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

public partial class AppConfig : Form
{
    // -- Download state shared by the tool buttons and their completions

    private Stopwatch downloadStopwatch = new Stopwatch();
    private Stopwatch stopwatch => downloadStopwatch;
    private Stopwatch downloadWatch => downloadStopwatch;
    private Stopwatch stopWatch => downloadStopwatch;
    private Stopwatch CdnStopwatch => downloadStopwatch;

    /// <summary>The address that ReadConfig leaves.</summary>
    private string downloadUrl = "";
    private string pageUrl { get => downloadUrl; set => downloadUrl = value; }
    private string downloadPageUrl { get => downloadUrl; set => downloadUrl = value; }
    private string packageUrl { get => downloadUrl; set => downloadUrl = value; }
    private string updateUrl { get => downloadUrl; set => downloadUrl = value; }

    /// <summary>The file name that ReadConfig leaves.</summary>
    private string fileName = "";
    private string toolFileName { get => fileName; set => fileName = value; }
    private string packageFileName { get => fileName; set => fileName = value; }
    private string executableName { get => fileName; set => fileName = value; }
    private string programFileName { get => fileName; set => fileName = value; }
    private string setupFileName { get => fileName; set => fileName = value; }
    private string updateFileName { get => fileName; set => fileName = value; }
    private string downloadFileName { get => fileName; set => fileName = value; }
    private string downloadExtension { get => fileName; set => fileName = value; }
    private string launchArguments { get => fileName; set => fileName = value; }
    private string configValue { get => fileName; set => fileName = value; }
    private string helpText { get => fileName; set => fileName = value; }
    private string localPatchVersion { get => fileName; set => fileName = value; }

    /// <summary>What the tools of a batch run have logged.</summary>
    private string logText = "";
    private string sessionLog { get => logText; set => logText = value; }

    // -- Counters of the size check's retries, one per tool (each handler's own)

    private int cancelButton8Retries, ActionButton162Retries, cancelButton13Retries, startButton7Retries, cancelButton5Retries, closeButton6Retries, startButton5Retries, retryButton2Retries, startButton11Retries;
    private int cancelButton3Retries, ActionButton37Retries, ActionButton38Retries, cancelButton15Retries, actionButtonRetries, ActionButton42Retries, downloadButtonRetries, installButtonRetries, startButton8Retries;
    private int startButton9Retries, closeButtonRetries, startButton2Retries, startButton10Retries, startButton3Retries, startButton6Retries, closeButton3Retries, closeButton5Retries, downloadButton2Retries;
    private int startButtonRetries, startButton4Retries, updatePackageRetries, dismDownloadRetries;
    private int batchIndex, doneCount, offset, lastIndex, failedAttempts, primaryAttempts, checkRetries, errorCount, extractRetries, failureCount;

    // -- Other state read by the handlers

    private XmlTextReader SettingsReader;
    private Version remoteVersion;
    private string remoteInfo;
    private string updateNotes;
    private string downloadToolTipText;
    private string currentLine;
    private string mirrorFileName;
    private string notesFilePath;
    private bool ks;
    private bool completed;
    private bool hasStarted;
    private bool hasPendingUpdate;
    private bool licenseInfoAvailable;
    private bool progressFailed;
    private bool componentCheckEnabled = true;
    private bool patchCheckEnabled = true;
    private string hardwareInfo1;
    private string hardwareInfo2;
    private string hardwareInfo3;
    private string biosName;
    private string biosVersion;
    private string biosDate;
    private AForge.Video.DirectShow.FilterInfoCollection videoDevices;

    // -- Settings and the tool catalogue

    /// <summary>
    /// Leaves the value of the named setting in settingValue. The settings are the program's
    /// settings file, which the start reads and writes (DownloadForm.Settings.cs); a name that the
    /// file does not hold leaves "", a missing file throws to the caller.
    /// </summary>
    private void LoadSetting(string name)
    {
        DownloadForm.LoadGlobalSetting(name);
        settingValue = DownloadForm.settingValue;
    }

    /// <summary>Writes the value into the named setting of the same settings file.</summary>
    private static void UpdateXmlValue(string name, string value)
    {
        DownloadForm.UpdateXmlNodes(name, value);
    }

    /// <summary>
    /// Looks the named tool up in the tool catalogue beside the program and leaves its address in
    /// downloadUrl and its file in fileName. This is DownloadForm.2.2's LoadConfig: the whole file
    /// is scanned and the last matching element counts; with none, both keep their values.
    /// </summary>
    private void ReadConfig(string name)
    {
        XmlReader xmlReader = XmlReader.Create(ConcatStrings(new string[] { GetStartupPath(), Module.br<string>(736170991u) }));
        try
        {
            while (xmlReader.Read())
            {
                if (xmlReader.IsStartElement()
                    && StringEquals(xmlReader.Name, Module.bn<string>(3755959675u))
                    && StringEquals(xmlReader.GetAttribute(Module.bo<string>(1630606498u)), name))
                {
                    downloadUrl = xmlReader.GetAttribute(Module.bp<string>(2795160567u));
                    fileName = xmlReader.GetAttribute(Module.bn<string>(1911253594u));
                }
            }
        }
        finally
        {
            if (xmlReader != null)
            {
                DisposeObject(xmlReader);
            }
        }
    }

    // -- Downloads and the connection

    /// <summary>True while a download is running (DependenciesForm.Functions' IsDownloading).</summary>
    private bool HasWebClient()
    {
        if (webClient != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Whether the address can be opened: the stream is opened and closed, nothing is saved
    /// (DependenciesForm.Functions' TryFetchContent).
    /// </summary>
    private bool DownloadFile(string url)
    {
        try
        {
            using (WebClient client = new WebClient())
            {
                using (Stream stream = client.OpenRead(url))
                {
                    stream.Close();
                    return true;
                }
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Whether the address can be opened with the request header given
    /// (DependenciesForm.Functions' TryDownloadToFile).
    /// </summary>
    private static bool CanOpenUrlWithHeader(string url, string headerValue)
    {
        try
        {
            using (WebClient client = new WebClient())
            {
                client.Headers.Add(Module.bw<string>(483120636u), Module.bw<string>(2977888617u));
                client.Headers.Add(Module.bw<string>(56439976u), headerValue);
                using (Stream stream = client.OpenRead(url))
                {
                    return true;
                }
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Whether either of the two hosts answers on port 80 (DependenciesForm.Functions'
    /// IsInternetAvailable).
    /// </summary>
    private bool IsInternetAvailable()
    {
        bool reachable = false;
        try
        {
            using (TcpClient client = new TcpClient(Module.bx<string>(3395141940u), 80))
                reachable = true;
        }
        catch
        {
            try
            {
                using (TcpClient client = new TcpClient(Module.bw<string>(1025049964u), 80))
                    reachable = true;
            }
            catch
            {
                reachable = false;
            }
        }
        return reachable;
    }

    /// <summary>
    /// Whether the server holds a newer file than the local one: true only when the local file
    /// exists, the connection is up and the server's Last-Modified is later than the file's write
    /// time (DownloadForm.OutputPageAndFileHelpers's IsDownloadNeeded). A failed request gives false and, while no
    /// batch runs, a message.
    /// </summary>
    private bool IsFileOutdated(string file, string url)
    {
        return IsRemoteFileNewer(file, url, null);
    }

    /// <summary>The same check, sending a referer (DownloadForm.OutputPageAndFileHelpers's IsDownloadNeededWithReferer).</summary>
    private bool IsRemoteFileNewerWithReferer(string file, string url, string referer)
    {
        return IsRemoteFileNewer(file, url, referer);
    }

    private bool IsRemoteFileNewer(string file, string url, string referer)
    {
        try
        {
            if (!IsInternetAvailable())
            {
                return false;
            }
            FileInfo local = new FileInfo(file);
            if (!local.Exists)
            {
                return false;
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "HEAD";
            request.Timeout = 5000;
            if (referer != null)
            {
                request.Referer = referer;
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                return response.LastModified > local.LastWriteTime;
            }
        }
        catch (Exception ex)
        {
            if (!isBusy)
            {
                MessageBox.Show(string.Concat(new string[] { Module.bu<string>(26305814u), Environment.NewLine, Environment.NewLine, Module.bx<string>(2597512372u), Environment.NewLine, Environment.NewLine, Module.bu<string>(2346209847u), ex.Message }), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            return false;
        }
    }

    /// <summary>Whether the address answers a HEAD request with success.</summary>
    private static bool CheckUrlStatus(string url)
    {
        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "HEAD";
            request.Timeout = 5000;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                return response.StatusCode == HttpStatusCode.OK;
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>Whether the host (a name or the host of an address) answers a ping.</summary>
    private static bool PingUrl(string host)
    {
        try
        {
            Uri uri;
            if (Uri.TryCreate(host, UriKind.Absolute, out uri))
            {
                host = uri.Host;
            }
            using (Ping ping = new Ping())
            {
                return ping.Send(host, 5000).Status == IPStatus.Success;
            }
        }
        catch
        {
            return false;
        }
    }

    internal TimeSpan GetElapsed(Stopwatch stopwatch)
    {
        return stopwatch.Elapsed;
    }

    internal static WebHeaderCollection GetHeaders(WebClient client)
    {
        return client.Headers;
    }

    // -- Programs

    /// <summary>
    /// Starts the file from its folder, without waiting for it (DependenciesForm.Functions'
    /// LaunchInstaller).
    /// </summary>
    private void LaunchProcess(string workingDirectory, string fileName)
    {
        ProcessStartInfo startInfo = new ProcessStartInfo();
        startInfo.WorkingDirectory = workingDirectory;
        startInfo.FileName = fileName;
        Process.Start(startInfo);
    }

    /// <summary>Starts the file from the folder with the arguments, without waiting for it.</summary>
    private static void LaunchProcessWithArgs(string workingDirectory, string fileName, string arguments)
    {
        ProcessStartInfo startInfo = new ProcessStartInfo();
        startInfo.WorkingDirectory = workingDirectory;
        startInfo.FileName = fileName;
        startInfo.Arguments = arguments;
        Process.Start(startInfo);
    }

    /// <summary>Whether a process of that name runs.</summary>
    internal static bool IsProcessRunning(string name)
    {
        return Process.GetProcessesByName(name).Length > 0;
    }

    // -- Files and folders

    /// <summary>Gives every file under the folder, at any depth, the current time as its write time.</summary>
    private void TouchFilesRecursive(string path)
    {
        foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
        {
            File.SetLastWriteTime(file, DateTime.Now);
        }
    }

    /// <summary>Whether the folder holds no file or folder (DependenciesForm.Functions).</summary>
    public bool IsDirectoryEmpty(string path)
    {
        return !Directory.EnumerateFileSystemEntries(path).Any();
    }

    /// <summary>Deletes the folder if it is there and creates it empty (DependenciesForm.Functions' RemoveDirectoryTree).</summary>
    internal void ClearDirectory(string path)
    {
        if (Directory.Exists(path))
        {
            RemoveEntry(path);
        }
        Directory.CreateDirectory(path);
    }

    /// <summary>Deletes the file if it is there.</summary>
    internal void DeletePath(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Deletes a folder with its subfolders, depth first, trying each delete twice
    /// (DependenciesForm.Functions' DeleteEntry).
    /// </summary>
    public void RemoveEntry(string path)
    {
        string[] directories = Directory.GetDirectories(path);
        for (int i = 0; i < directories.Length; i++)
        {
            RemoveEntry(directories[i]);
        }
        try
        {
            Thread.Sleep(3);
            Directory.Delete(path, true);
        }
        catch (IOException)
        {
            Directory.Delete(path, true);
        }
        catch (UnauthorizedAccessException)
        {
            Directory.Delete(path, true);
        }
    }

    internal static string[] ReadAllLines(string path)
    {
        return File.ReadAllLines(path);
    }

    internal static void WriteAllLines(string path, string[] lines)
    {
        File.WriteAllLines(path, lines);
    }

    // -- The system

    /// <summary>
    /// The date stored as seconds since 1970 in the registry of the machine, or DateTime.MinValue
    /// without the key (DependenciesForm.Functions' ReadRegistryTimestamp).
    /// </summary>
    private static DateTime GetRegistryTimestamp(string machineName)
    {
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        using (RegistryKey baseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, machineName))
        using (RegistryKey key = baseKey.OpenSubKey(Module.bx<string>(4031716548u), false))
        {
            if (key != null)
            {
                return epoch.AddSeconds(Convert.ToInt64(Convert.ToString(key.GetValue(Module.bz<string>(2487944730u)))));
            }
        }
        return DateTime.MinValue;
    }

    /// <summary>The operating system's name as WMI gives it (Win32_OperatingSystem.Caption).</summary>
    private static string QueryWmiProperty()
    {
        string caption = "";
        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
        using (ManagementObjectCollection results = searcher.Get())
        {
            foreach (ManagementObject item in results)
            {
                caption = Convert.ToString(item["Caption"]);
            }
        }
        return caption;
    }

    /// <summary>True on Windows NT 6.0 exactly (DownloadForm.2.2's IsWindowsVista).</summary>
    private static bool IsWindowsVistaExact()
    {
        OperatingSystem os = Environment.OSVersion;
        return os.Platform == PlatformID.Win32NT && os.Version.Major == 6 && os.Version.Minor == 0;
    }

    /// <summary>Whether the system reports a service pack.</summary>
    private static bool IsServicePackInstalled()
    {
        return !string.IsNullOrEmpty(Environment.OSVersion.ServicePack);
    }

    /// <summary>Whether the load found the computer's maker (hardwareInfo1).</summary>
    private bool HasHardwareVendorMatch()
    {
        return !string.IsNullOrEmpty(hardwareInfo1);
    }

    // -- Small wrappers that the wrapper file lacks

    internal DialogResult ShowMessageBoxWithDefault(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    internal DialogResult ShowMessageBoxExtended(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton, options, helpFilePath);
    }

    internal static DialogResult ShowMessageWithIcon(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        return MessageBox.Show(text, caption, buttons, icon);
    }

    internal static DialogResult ShowMessageText(string text)
    {
        return MessageBox.Show(text);
    }

    internal string JoinStrings(string first, string second)
    {
        return first + second;
    }

    internal static int ToInt32(double value)
    {
        return Convert.ToInt32(value);
    }

    /// <summary>The value, kept between the bounds.</summary>
    internal static int ChooseBound(int value, int minimum, int maximum)
    {
        return Math.Max(minimum, Math.Min(maximum, value));
    }

    internal static bool IsSuccess(Match match)
    {
        return match.Success;
    }

    internal static string GetReaderName(XmlReader reader)
    {
        return reader.Name;
    }

    internal static bool ReadNode(XmlReader reader)
    {
        return reader.Read();
    }

    internal static TabPage GetTabPage(TabControl.TabPageCollection pages, int index)
    {
        return pages[index];
    }

    private static string FetchString(uint id)
    {
        return Module.bm<string>(id);
    }

    // -- The load's steps (AppConfig's OnFormLoad, as DownloadForm.FormLoad runs the same steps)

    /// <summary>
    /// What a batch run's cancel calls: the reset that this window's other handlers call under the
    /// name ResetControlStates (AppConfig.ResetControlStates).
    /// </summary>
    private void ResetInterface()
    {
        ResetControlStates();
    }

    // Each monitor's worker is created and started the first time only; its DoWork handler
    // (AppConfig.SystemMonitor) clears the field again when it is done, so the next call starts a new one.
    // These are DownloadForm.FieldsAndSetup's Ensure*Worker, in the order in which the load calls them.

    private void StartCpuWorker()
    {
        if (cpuWorker == null)
        {
            cpuWorker = CreateBackgroundWorker();
            AddDoWorkHandler(cpuWorker, new DoWorkEventHandler(CollectCpuUsage));
            AddRunWorkerCompletedHandler(cpuWorker, new RunWorkerCompletedEventHandler(ShowCpuUsage));
            StartWorkerAsync(cpuWorker);
        }
    }

    private void StartTemperatureWorker()
    {
        if (temperatureWorker == null)
        {
            temperatureWorker = CreateBackgroundWorker();
            AddDoWorkHandler(temperatureWorker, new DoWorkEventHandler(ReadTemperatureSensor));
            AddRunWorkerCompletedHandler(temperatureWorker, new RunWorkerCompletedEventHandler(ShowTemperature));
            StartWorkerAsync(temperatureWorker);
        }
    }

    private void StartMemoryWorker()
    {
        if (memoryWorker == null)
        {
            memoryWorker = CreateBackgroundWorker();
            AddDoWorkHandler(memoryWorker, new DoWorkEventHandler(QueryMemoryInfo));
            AddRunWorkerCompletedHandler(memoryWorker, new RunWorkerCompletedEventHandler(ShowMemoryUsage));
            StartWorkerAsync(memoryWorker);
        }
    }

    private void StartDiskWorker()
    {
        if (diskWorker == null)
        {
            diskWorker = CreateBackgroundWorker();
            AddDoWorkHandler(diskWorker, new DoWorkEventHandler(QueryDiskCapacity));
            AddRunWorkerCompletedHandler(diskWorker, new RunWorkerCompletedEventHandler(ShowDiskCapacity));
            StartWorkerAsync(diskWorker);
        }
    }

    private void StartSecondaryWorker()
    {
        if (secondaryWorker == null)
        {
            secondaryWorker = CreateBackgroundWorker();
            AddDoWorkHandler(secondaryWorker, new DoWorkEventHandler(CollectSecondaryUsage));
            AddRunWorkerCompletedHandler(secondaryWorker, new RunWorkerCompletedEventHandler(ShowSecondaryUsage));
            StartWorkerAsync(secondaryWorker);
        }
    }

    private void StartConnectionWorker()
    {
        if (connectionWorker == null)
        {
            connectionWorker = CreateBackgroundWorker();
            AddDoWorkHandler(connectionWorker, new DoWorkEventHandler(ProbeConnection));
            AddRunWorkerCompletedHandler(connectionWorker, new RunWorkerCompletedEventHandler(ShowConnectionStatus));
            StartWorkerAsync(connectionWorker);
        }
    }

    // The monitors' timers, which the load starts for each monitor whose first reading did not
    // fail and which a failed reading stops: each tick reads again through the monitor's worker.

    private void OnCpuTimerTick(object sender, EventArgs e)
    {
        StartCpuWorker();
    }

    private void OnMemoryTimerTick(object sender, EventArgs e)
    {
        StartMemoryWorker();
    }

    private void OnSecondaryTimerTick(object sender, EventArgs e)
    {
        StartSecondaryWorker();
    }

    private void OnDiskTimerTick(object sender, EventArgs e)
    {
        StartDiskWorker();
    }

    private void OnTemperatureTimerTick(object sender, EventArgs e)
    {
        StartTemperatureWorker();
    }

    private void OnConnectionTimerTick(object sender, EventArgs e)
    {
        StartConnectionWorker();
    }

    /// <summary>
    /// The load's own thread: runs the licence tool hidden and reads its output; the licence
    /// information counts as there unless the last line carries the marker
    /// (DependenciesForm.Functions' ReadProcessOutput). Killed with the tool when the load gives
    /// up waiting.
    /// </summary>
    private void MonitorProcessOutput()
    {
        try
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = CombinePaths(Application.StartupPath, Module.bu<string>(693680115u));
            string drive = Path.GetPathRoot(Environment.SystemDirectory);
            drive = drive.Remove(drive.Length - 1, 1);
            startInfo.Arguments = CombinePaths(Module.bv<string>(2369563733u), drive);
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            using (Process process = Process.Start(startInfo))
            {
                using (StreamReader reader = process.StandardOutput)
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        licenseInfoAvailable = !line.Contains(Module.bw<string>(2862639949u));
                    }
                    reader.Close();
                }
                process.Close();
            }
        }
        catch (ThreadAbortException)
        {
            foreach (Process process in Process.GetProcessesByName(Module.bv<string>(3868335874u)))
            {
                try
                {
                    process.Kill();
                }
                catch (Exception)
                {
                }
            }
        }
        catch (Exception)
        {
            licenseInfoAvailable = false;
        }
    }

    /// <summary>
    /// What the load and the cleaners call to show the files again. The list that the main
    /// window's RefreshFileList (DownloadForm.ExtraToolsList) fills, its saved entries, is not on this
    /// window, which has no list: there is nothing here to refresh.
    /// </summary>
    private void RefreshFileList()
    {
    }

    /// <summary>
    /// Enables the tool buttons that the four groups of AppConfig.ButtonGroups.cs (RefreshOptionButtons and the
    /// others) leave out, in their way: a button is set only when it is off.
    /// </summary>
    private void SyncButtonVisibility()
    {
        foreach (Button button in new Button[] { startButton7, cancelButton5, cancelButton12, closeButton6, actionButton, startButton5, cancelButton, retryButton2, closeButton4, startButton11, cancelButton14, cancelButton3, cancelButton7, ActionButton37, cancelButton9, retryButton3, cancelButton2, ActionButton38, cancelButton15, ActionButton42, ActionButton47, downloadButton, installButton, ActionButton142, closeButton2, ActionButton202, startButton8, openButton, startButton9, closeButton, cancelButton11, startButton2, retryButton, ActionButton112, ActionButton052, cancelButton8, ActionButton162, ActionButton062, closeButton7, cancelButton13, ActionButton252, ActionButton45 })
        {
            if (!IsControlEnabled(button))
            {
                SetEnabled(button, true);
            }
        }
    }

    internal static void CopyFile(string source, string destination, bool overwrite)
    {
        File.Copy(source, destination, overwrite);
    }

    /// <summary>
    /// Keeps the local page settings\output.html current: fetched when the server's copy is newer
    /// or there is none yet (DownloadForm.OutputPageAndFileHelpers's DownloadUpdate with its two handlers, which the
    /// same step of DownloadForm.FormLoad's load calls).
    /// </summary>
    private void DownloadUpdate()
    {
        try
        {
            if (File.Exists(Application.StartupPath + @"\settings\output.html"))
            {
                if (!IsFileOutdated(Application.StartupPath + @"\settings\output.html", "https://update.example/output.html"))
                    return;
                File.SetAttributes(Application.StartupPath + @"\settings\output.html", FileAttributes.Normal);
                File.Delete(Application.StartupPath + @"\settings\output.html");
            }
            else if (!DownloadFile("https://update.example/"))
            {
                return;
            }
            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnOutputPageCompleted);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnOutputPageProgress);
                downloadStopwatch.Start();
                webClient.DownloadFileAsync(new Uri("https://update.example/output.html"), Application.StartupPath + @"\settings\output.html");
            }
        }
        catch (Exception)
        {
            webClient = null;
        }
    }

    private void OnOutputPageProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnOutputPageCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            downloadStopwatch.Reset();
            webClient = null;
            if (new FileInfo(Application.StartupPath + @"\settings\output.html").Length != totalBytes)
            {
                File.SetAttributes(Application.StartupPath + @"\settings\output.html", FileAttributes.Normal);
                File.Delete(Application.StartupPath + @"\settings\output.html");
            }
            else
            {
                File.SetLastWriteTime(Application.StartupPath + @"\settings\output.html", DateTime.Now);
            }
        }
        catch (Exception)
        {
            webClient = null;
        }
    }

    /// <summary>
    /// The notes editor's save, which no file holds: written from the wrappers of AppConfig.LibraryWrappers
    /// that are its steps and that nothing else calls, as AppConfig.NotesEditor writes the open.
    /// </summary>
    private void OnSaveFileClick(object sender, EventArgs e)
    {
        SaveFileDialog saveFileDialog = CreateSaveFileDialog();
        try
        {
            SetFileDialogFilter(saveFileDialog, "All Text files | *.txt");
            SetFilterIndex(saveFileDialog, 0);
            SetOverwritePrompt(saveFileDialog, true);
            if (ShowCommonDialog(saveFileDialog) == DialogResult.OK)
            {
                try
                {
                    SaveRichText(richTextBox, GetFileName(saveFileDialog), RichTextBoxStreamType.RichText);
                    notesFilePath = GetFileName(saveFileDialog);
                }
                catch (IOException ex)
                {
                    MessageBox.Show("Error Message: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
        finally
        {
            DisposeObject(saveFileDialog);
        }
    }
}
