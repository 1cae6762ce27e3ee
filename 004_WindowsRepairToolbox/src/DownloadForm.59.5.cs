using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using OpenHardwareMonitor.Hardware;
using AForge.Video;
using AForge.Video.DirectShow;

public partial class DownloadForm : Form
{
    private void UpdateWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // Check for errors
        if (GetError(e) == null)
        {
            try
            {
                LoadConfig(Module.bz<string>(3078596514u));

                // Enable the close button
                SetItemEnabled(ToolStripButton20, true);

                // Reset the progress bar
                SetProgressValue(progressBar2, 0);

                // Update the label to indicate completion
                SetControlText(bytesLabel2, Module.bz<string>(2412914257u));
                SetControlText(speedLabel2, Module.bz<string>(977685612u));
                SetControlText(percentLabel2, Module.bz<string>(2327165145u));
                SetControlText(messageLabel, "");

                // Delete the old file
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(4095421072u), fileName2)))
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(709003981u), fileName2));

                // This runs after the delete and before the script is written. Any exception from
                // it skips all of the later steps and falls into the catch block.
                TouchFiles(CombinePaths(GetStartupPath(), Module.bx<string>(3499110204u)));

                // The append argument is false, so any earlier copy of this file is truncated and
                // replaced by exactly the two lines written below.
                using (var streamWriter = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bx<string>(3156868414u)), false))
                {
                    // Write the two lines to the text file
                    WriteTextLine(streamWriter, JoinThreeStrings(Module.bw<string>(3209092114u), GetStartupPath(), Module.bz<string>(1001318510u)));
                    // The second line ends in the same name the reader below opens, which ties the
                    // helper's output to the file that is waited for.
                    WriteTextLine(streamWriter, JoinFourStrings(targetFolder, Module.bu<string>(659637102u), GetStartupPath(), Module.bx<string>(64588789u)));

                    // Close the StreamWriter
                    CloseWriter(streamWriter);
                }

                // Specify the program and batch file you want to run
                var startinfo = CreateProcessStartInfo();

                // Hidden is honoured here because UseShellExecute keeps its default of true in
                // .NET Framework.
                SetWindowStyle(startinfo, System.Diagnostics.ProcessWindowStyle.Hidden);
                // The tool path is built by plain concatenation, so the name string must begin
                // with its own path separator.
                SetProcessFileName(startinfo, CombinePaths(GetStartupPath(), Module.bz<string>(3014284680u)));

                // Start the batch file
                var process = StartProcess(startinfo);

                // Wait until the output file is created
                while (!File.Exists(Application.StartupPath + Module.bv<string>(3239717661u)))
                {
                    if (process != null && process.HasExited && !File.Exists(Application.StartupPath + Module.bv<string>(3239717661u)))
                    {
                        process.Dispose();
                        throw new FileNotFoundException();
                    }

                    // A new start time is taken on every pass of the outer loop, so the file's
                    // existence is checked again roughly every two seconds.
                    var start = DateTime.Now;

                    var ts = DateTime.Now.Subtract(start);

                    // TimeSpan.Seconds is only the seconds part (0–59), not the total, so this
                    // spins until about two whole seconds have passed. For example, an elapsed
                    // time of 1.999 s gives Seconds = 1 and the loop keeps going.
                    while (ts.Seconds < 2)
                    {
                        // Sleeping 1 ms on each turn keeps the inner wait from spinning the
                        // processor flat out. The whole wait still runs on the thread that raised
                        // the completion event.
                        SleepThread(1);

                        ts = DateTime.Now.Subtract(start);
                    }
                }

                if (process != null) process.Dispose();

                // Wait until the output file is released
                while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bw<string>(3798835648u))))
                {
                    var current = DateTime.Now;

                    var ts = DateTime.Now.Subtract(current);

                    // Same two-second step as the existence wait. Seconds only reaches 2 once the
                    // full two seconds have passed.
                    while (ts.Seconds < 2)
                    {
                        Thread.Sleep(1);

                        ts = DateTime.Now.Subtract(current);
                    }
                }

                // Read the output of the batch file
                using (var reader = new StreamReader(Application.StartupPath + Module.bx<string>(64588789u)))
                {
                    // Each run appends to the output box rather than replacing it, so results from
                    // earlier runs stay visible above.
                    outputBox.Text += Module.bw<string>(3256906320u);
                    // A newline is inserted first, so the file's contents start on a line of their
                    // own below the text added above.
                    outputBox.Text += Environment.NewLine + reader.ReadToEnd();
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown by the steps above ends up here. The display is then reset
                // the same way as in the worker-error branch.
                MessageBox.Show(ex.Message);

                // Reset the progress bar
                progressBar2.Value = 0;

                // Reset the labels
                bytesLabel2.Text = Module.bv<string>(2727453637u);
                speedLabel2.Text = Module.bv<string>(2976502188u);
                percentLabel2.Text = Module.bv<string>(735065229u);
                messageLabel.Text = "";

                // Enable this close button
                ToolStripButton20.Enabled = true;
            }

        }
        else
        {
            // This branch runs only when the background job itself reported an error, so e.Error
            // is non-null here.
            MessageBox.Show(e.Error.Message);

            // Reset the progress bar
            progressBar2.Value = 0;

            // Reset the labels
            bytesLabel2.Text = Module.bu<string>(2042685920u);
            speedLabel2.Text = Module.bv<string>(2976502188u);
            percentLabel2.Text = Module.bx<string>(4014005381u);
            messageLabel.Text = "";

            // Enable this close button
            ToolStripButton20.Enabled = true;
        }
    }

    internal static DialogResult ShowDialogBox(CommonDialog dialog)
    {
        return dialog.ShowDialog();
    }

    internal static void StartPrint(PrintDocument document)
    {
        document.Print();
    }

    internal static int GetTextLength(TextBoxBase textBox)
    {
        return textBox.TextLength;
    }

    internal static int PrintPage(RichTextBoxPrintCtrl.RichTextBoxPrintCtrl textBox, int charFrom, int charTo, PrintPageEventArgs args)
    {
        return textBox.Print(charFrom, charTo, args);
    }

    /// <summary>
    /// Setting this to true makes the document raise PrintPage again for the next page. Setting it
    /// to false ends the print job.
    /// </summary>
    internal static void SetHasMorePages(PrintPageEventArgs args, bool value)
    {
        args.HasMorePages = value;
    }

    internal static Stopwatch CreateStopwatch()
    {
        return new Stopwatch();
    }

    internal static string GetNewLine()
    {
        return Environment.NewLine;
    }

    internal static string ConcatStrings(string[] values)
    {
        return string.Concat(values);
    }

    internal static void SetDataSource(ListControl control, object dataSource)
    {
        control.DataSource = dataSource;
    }

    internal static void AddBeginPrintHandler(PrintDocument document, PrintEventHandler handler)
    {
        document.BeginPrint += handler;
    }

    internal static void AddPrintPageHandler(PrintDocument document, PrintPageEventHandler handler)
    {
        document.PrintPage += handler;
    }

    internal static void AddClickHandler(ToolStripItem item, EventHandler handler)
    {
        item.Click += handler;
    }

    internal static string[] ReadCommandLineArgs()
    {
        return Environment.GetCommandLineArgs();
    }

    internal static Computer CreateHardwareComputer()
    {
        return new Computer();
    }

    internal static void OpenComputer(Computer computer)
    {
        computer.Open();
    }

    internal static void SetCpuEnabled(Computer computer, bool enabled)
    {
        computer.CPUEnabled = enabled;
    }

    internal static IHardware[] GetHardware(Computer computer)
    {
        // The hardware list is filled only after the Computer has been opened.
        return computer.Hardware;
    }

    internal static HardwareType GetHardwareType(IHardware hardware)
    {
        return hardware.HardwareType;
    }

    internal static ISensor[] GetSensors(IHardware hardware)
    {
        return hardware.Sensors;
    }

    internal static SensorType GetSensorType(ISensor sensor)
    {
        return sensor.SensorType;
    }

    internal static string GetExceptionMessage(Exception exception)
    {
        return exception.Message;
    }

    internal static DialogResult ShowMessage(string text)
    {
        return MessageBox.Show(text);
    }

    internal static void SetControlText(Control control, string text)
    {
        control.Text = text;
    }

    internal static void SetControlEnabled(Control control, bool enabled)
    {
        control.Enabled = enabled;
    }

    internal static void SetToolTipActive(ToolTip toolTip, bool active)
    {
        toolTip.Active = active;
    }

    internal static DirectoryInfo CreateDirectoryInfo(string path)
    {
        return new DirectoryInfo(path);
    }

    internal static FileInfo[] GetFilesInDirectory(DirectoryInfo directory, string searchPattern, SearchOption searchOption)
    {
        return directory.GetFiles(searchPattern, searchOption);
    }

    internal static void SetLastWriteTime(FileSystemInfo info, DateTime time)
    {
        info.LastWriteTime = time;
    }

    internal static FileInfo CreateFileInfo(string path)
    {
        return new FileInfo(path);
    }

    internal static bool FileSystemEntryExists(FileSystemInfo info)
    {
        return info.Exists;
    }

    internal static WebRequest CreateWebRequest(string url)
    {
        // This throws NotSupportedException for a scheme with no registered handler, and
        // UriFormatException for a malformed address.
        return WebRequest.Create(url);
    }

    internal static void SetRequestMethod(WebRequest request, string method)
    {
        request.Method = method;
    }

    internal static void SetRequestTimeout(WebRequest request, int timeout)
    {
        // The timeout is in milliseconds. Timeout.Infinite (-1) disables it.
        request.Timeout = timeout;
    }

    internal static WebResponse GetWebResponse(WebRequest request)
    {
        return request.GetResponse();
    }

    /// <summary>
    /// When the server sends no Last-Modified header, this returns the current local time instead.
    /// </summary>
    internal static DateTime GetLastModified(HttpWebResponse response)
    {
        return response.LastModified;
    }

    internal static DateTime GetLastWriteTime(FileSystemInfo info)
    {
        return info.LastWriteTime;
    }

    internal static void DisposeResource(IDisposable resource)
    {
        resource.Dispose();
    }

    internal static DialogResult ShowMessageWithOptions(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    internal static void SetUserAgent(HttpWebRequest request, string userAgent)
    {
        request.UserAgent = userAgent;
    }

    internal static void SetReferer(HttpWebRequest request, string referer)
    {
        request.Referer = referer;
    }

    internal static NetworkCredential CreateCredential(string userName, string password)
    {
        return new NetworkCredential(userName, password);
    }

    internal static void SetCredentials(WebRequest request, ICredentials credentials)
    {
        request.Credentials = credentials;
    }

    /// <summary>
    /// This is -1 when the response does not state a length.
    /// </summary>
    internal static long GetContentLength(WebResponse response)
    {
        return response.ContentLength;
    }

    internal static long GetFileLength(FileInfo file)
    {
        return file.Length;
    }

    /// <summary>
    /// Entries are produced lazily, so access errors can surface while iterating rather than at
    /// this call.
    /// </summary>
    internal static IEnumerable<string> EnumerateEntries(string path)
    {
        return Directory.EnumerateFileSystemEntries(path);
    }

    internal static bool DirectoryExists(string path)
    {
        return Directory.Exists(path);
    }

    internal static DirectoryInfo EnsureDirectory(string path)
    {
        // If the directory already exists, nothing is created and its info is returned. Missing
        // parent folders are created too.
        return Directory.CreateDirectory(path);
    }

    /// <summary>
    /// The current culture's casing rules apply, so results can differ between machines.
    /// </summary>
    internal static string ToUpperText(string text)
    {
        return text.ToUpper();
    }

    /// <summary>
    /// This is an ordinal, case-sensitive comparison. Two nulls are equal, and null never equals a
    /// non-null string.
    /// </summary>
    internal static bool AreEqual(string first, string second)
    {
        return first == second;
    }

    internal static RegistryKey OpenRegistrySubKey(RegistryKey key, string name, bool writable)
    {
        // This returns null when the subkey does not exist, rather than throwing.
        return key.OpenSubKey(name, writable);
    }

    internal static InvalidOperationException CreateInvalidOperation(string message)
    {
        return new InvalidOperationException(message);
    }

    /// <summary>
    /// This returns null when the value name is absent from the key.
    /// </summary>
    internal static object GetRegistryValue(RegistryKey key, string name)
    {
        return key.GetValue(name);
    }

    internal static string[] GetDirectoryNames(string path)
    {
        return Directory.GetDirectories(path);
    }

    internal static void SleepThread(int milliseconds)
    {
        Thread.Sleep(milliseconds);
    }

    internal static void DeleteDirectory(string path, bool recursive)
    {
        // With recursive false, a directory that still has contents makes this throw IOException.
        Directory.Delete(path, recursive);
    }

    internal static string GetStartupPath()
    {
        return Application.StartupPath;
    }

    internal static string CombinePaths(string first, string second)
    {
        // This inserts no separator, unlike Path.Combine. For example, "C:\Tools" + "\x.txt" gives
        // "C:\Tools\x.txt", but "C:\Tools" + "x.txt" gives "C:\Toolsx.txt".
        return first + second;
    }

    internal static bool AreNotEqual(string first, string second)
    {
        return first != second;
    }

    internal static ProcessStartInfo CreateProcessStartInfo()
    {
        return new ProcessStartInfo();
    }

    internal static void SetProcessFileName(ProcessStartInfo startInfo, string fileName)
    {
        startInfo.FileName = fileName;
    }

    internal static string GetSystemDirectory()
    {
        return Environment.SystemDirectory;
    }

    /// <summary>
    /// This returns only the root. For example, "C:\Windows\System32" gives "C:\".
    /// </summary>
    internal static string GetPathRootOf(string path)
    {
        return Path.GetPathRoot(path);
    }

    internal static int GetStringLength(string text)
    {
        return text.Length;
    }

    internal static string RemoveSubstring(string text, int startIndex, int count)
    {
        // This throws ArgumentOutOfRangeException when startIndex + count exceeds the string's
        // length.
        return text.Remove(startIndex, count);
    }

    internal static void SetProcessArguments(ProcessStartInfo startInfo, string arguments)
    {
        startInfo.Arguments = arguments;
    }

    internal static void SetUseShellExecute(ProcessStartInfo startInfo, bool value)
    {
        startInfo.UseShellExecute = value;
    }

    /// <summary>
    /// Redirection requires UseShellExecute to be false, otherwise Process.Start throws
    /// InvalidOperationException.
    /// </summary>
    internal static void SetRedirectStandardOutput(ProcessStartInfo startInfo, bool value)
    {
        startInfo.RedirectStandardOutput = value;
    }

    internal static Process StartProcess(ProcessStartInfo startInfo)
    {
        // This can return null when no new process is started, for example when the shell hands
        // the request to an existing one.
        return Process.Start(startInfo);
    }

    internal static StreamReader GetStandardOutput(Process process)
    {
        return process.StandardOutput;
    }

    internal static bool ContainsText(string text, string value)
    {
        return text.Contains(value);
    }

    internal static string[] SplitText(string text, char[] separators)
    {
        return text.Split(separators);
    }

    internal static string ReadLineFrom(TextReader reader)
    {
        return reader.ReadLine();
    }

    internal static void CloseReader(TextReader reader)
    {
        reader.Close();
    }

    internal static void CloseProcess(Process process)
    {
        process.Close();
    }

    internal static Process[] GetProcessesNamed(string name)
    {
        return Process.GetProcessesByName(name);
    }

    internal static void KillProcess(Process process)
    {
        // This throws if the process has already exited or access to it is denied.
        process.Kill();
    }

    internal static RegistryKey OpenRemoteRegistryKey(RegistryHive hive, string machineName)
    {
        return RegistryKey.OpenRemoteBaseKey(hive, machineName);
    }

    /// <summary>
    /// This throws NullReferenceException on null, whereas ConvertObjectToString returns an empty
    /// string for null.
    /// </summary>
    internal static string ConvertToText(object value)
    {
        return value.ToString();
    }

    internal static long ConvertToLong(string value)
    {
        // A null string gives 0, and non-numeric text throws FormatException.
        return Convert.ToInt64(value);
    }

    internal static TcpClient CreateTcpClient(string host, int port)
    {
        // The constructor connects synchronously and throws SocketException if the connection
        // fails.
        return new TcpClient(host, port);
    }

    internal static Uri CreateUri(string uri)
    {
        return new Uri(uri);
    }

    internal static WebRequest CreateWebRequestForUri(Uri uri)
    {
        return WebRequest.Create(uri);
    }

    internal static string GetContentType(WebResponse response)
    {
        return response.ContentType;
    }

    internal static XmlDocument CreateXmlDocument()
    {
        return new XmlDocument();
    }

    internal static void LoadXmlDocument(XmlDocument document, string fileName)
    {
        document.Load(fileName);
    }

    internal static WebClient CreateWebClient()
    {
        return new WebClient();
    }

    internal static Stream OpenReadStream(WebClient client, string address)
    {
        return client.OpenRead(address);
    }

    internal static void CloseStream(Stream stream)
    {
        stream.Close();
    }

    internal static string ReplaceText(string text, string oldValue, string newValue)
    {
        return text.Replace(oldValue, newValue);
    }

    internal static void SetWorkingDirectory(ProcessStartInfo startInfo, string directory)
    {
        startInfo.WorkingDirectory = directory;
    }

    internal static WebHeaderCollection GetClientHeaders(WebClient client)
    {
        return client.Headers;
    }

    internal static void AddNameValue(NameValueCollection collection, string name, string value)
    {
        collection.Add(name, value);
    }

    internal static XmlReader CreateXmlReader(string inputUri)
    {
        return XmlReader.Create(inputUri);
    }

    internal static bool CheckStartElement(XmlReader reader)
    {
        return reader.IsStartElement();
    }

    internal static string GetXmlName(XmlReader reader)
    {
        return reader.Name;
    }

    internal static string GetXmlAttribute(XmlReader reader, string name)
    {
        // This returns null when the current node has no attribute with that name.
        return reader[name];
    }

    internal static bool ReadXmlNode(XmlReader reader)
    {
        return reader.Read();
    }

    internal static OperatingSystem GetOperatingSystem()
    {
        return Environment.OSVersion;
    }

    internal static PlatformID GetPlatformId(OperatingSystem operatingSystem)
    {
        return operatingSystem.Platform;
    }

    internal static Version GetOsVersion(OperatingSystem operatingSystem)
    {
        return operatingSystem.Version;
    }

    internal static int GetVersionMajor(Version version)
    {
        return version.Major;
    }

    internal static int GetVersionMinor(Version version)
    {
        return version.Minor;
    }

    internal static RegistryKey OpenRegistrySubKeyDefault(RegistryKey key, string name)
    {
        return key.OpenSubKey(name);
    }

    internal static ManagementObjectSearcher CreateWmiSearcher(string query)
    {
        return new ManagementObjectSearcher(query);
    }

    internal static ManagementObjectCollection GetWmiResults(ManagementObjectSearcher searcher)
    {
        return searcher.Get();
    }

    internal static ManagementObjectCollection.ManagementObjectEnumerator GetWmiEnumerator(ManagementObjectCollection collection)
    {
        return collection.GetEnumerator();
    }

    internal static ManagementBaseObject GetWmiCurrent(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
    {
        return enumerator.Current;
    }

    internal static object GetWmiProperty(ManagementBaseObject managementObject, string propertyName)
    {
        return managementObject[propertyName];
    }

    internal static bool MoveWmiNext(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
    {
        return enumerator.MoveNext();
    }

    internal static Process[] GetAllProcesses()
    {
        return Process.GetProcesses();
    }

    internal static string GetProcessName(Process process)
    {
        return process.ProcessName;
    }

    internal static FileStream OpenFileStream(FileInfo file, FileMode mode, FileAccess access, FileShare share)
    {
        // The share flags decide what other openers may do with the file while this stream stays
        // open.
        return file.Open(mode, access, share);
    }

    internal static void SetTimerEnabled(System.Windows.Forms.Timer timer, bool enabled)
    {
        timer.Enabled = enabled;
    }

    internal static void SetCheckedState(CheckBox checkBox, bool isChecked)
    {
        checkBox.Checked = isChecked;
    }

    internal static void SetControlVisible(Control control, bool visible)
    {
        control.Visible = visible;
    }

    internal static Thread CreateThread(ThreadStart start)
    {
        return new Thread(start);
    }

    internal static void StartThread(Thread thread)
    {
        thread.Start();
    }

    /// <summary>
    /// This returns false if the thread is still running when the timeout passes.
    /// </summary>
    internal static bool JoinThread(Thread thread, TimeSpan timeout)
    {
        return thread.Join(timeout);
    }

    internal static void AbortThread(Thread thread)
    {
        thread.Abort();
    }

    internal static void SetToolTipText(ToolTip toolTip, Control control, string caption)
    {
        toolTip.SetToolTip(control, caption);
    }

    internal static void SetPictureImage(PictureBox pictureBox, Image image)
    {
        pictureBox.Image = image;
    }

    internal static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    internal static StreamReader CreateStreamReader(string path)
    {
        return new StreamReader(path);
    }

    internal static void StartStopwatch(Stopwatch stopwatch)
    {
        stopwatch.Start();
    }

    internal static long GetElapsedMilliseconds(Stopwatch stopwatch)
    {
        return stopwatch.ElapsedMilliseconds;
    }

    internal static void StopStopwatch(Stopwatch stopwatch)
    {
        stopwatch.Stop();
    }

    internal static bool Is64BitSystem()
    {
        return Environment.Is64BitOperatingSystem;
    }

    internal static ManagementObjectSearcher CreateWmiSearcherWithQuery(string scope, string query)
    {
        return new ManagementObjectSearcher(scope, query);
    }

    internal static DialogResult ShowMessageWithButtons(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        return MessageBox.Show(text, caption, buttons, icon);
    }

    internal static string ConvertObjectToString(object value)
    {
        return Convert.ToString(value);
    }

    internal static int ConvertDoubleToInt(double value)
    {
        // Midpoints round to the nearest even number. For example, 2.5 gives 2 and 3.5 gives 4.
        // Values outside the int range throw OverflowException.
        return Convert.ToInt32(value);
    }

    internal static Process StartProcessFile(string fileName)
    {
        return Process.Start(fileName);
    }

    internal static int GetSelectedTabIndex(TabControl tabControl)
    {
        return tabControl.SelectedIndex;
    }

    internal static TabControl.TabPageCollection GetTabPages(TabControl tabControl)
    {
        return tabControl.TabPages;
    }

    internal static TabPage GetTabPageAt(TabControl.TabPageCollection tabPages, int index)
    {
        // An index outside 0..Count-1 throws ArgumentOutOfRangeException.
        return tabPages[index];
    }

    internal static Control.ControlCollection GetControls(Control control)
    {
        return control.Controls;
    }

    internal static void AddControl(Control.ControlCollection controls, Control control)
    {
        controls.Add(control);
    }

    /// <summary>
    /// This is plain concatenation with no separator. A null part counts as an empty string.
    /// </summary>
    internal static string JoinThreeStrings(string first, string second, string third)
    {
        return first + second + third;
    }

    /// <summary>
    /// Same rule as the three-part version. Any path separators must already be inside the parts.
    /// </summary>
    internal static string JoinFourStrings(string first, string second, string third, string fourth)
    {
        return first + second + third + fourth;
    }

    internal static void ClickButton(Button button)
    {
        button.PerformClick();
    }

    internal static DialogResult ShowMessageFull(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton, options, helpFilePath);
    }

    internal static void AddDownloadFileCompletedHandler(WebClient client, AsyncCompletedEventHandler handler)
    {
        client.DownloadFileCompleted += handler;
    }

    internal static void AddDownloadProgressHandler(WebClient client, DownloadProgressChangedEventHandler handler)
    {
        client.DownloadProgressChanged += handler;
    }

    internal static void StartDownloadFile(WebClient client, Uri address, string fileName)
    {
        // This returns at once. Completion, cancellation and errors arrive only through the
        // DownloadFileCompleted handler.
        client.DownloadFileAsync(address, fileName);
    }

    internal static long GetBytesReceived(DownloadProgressChangedEventArgs args)
    {
        return args.BytesReceived;
    }

    internal static TimeSpan GetElapsedTime(Stopwatch stopwatch)
    {
        return stopwatch.Elapsed;
    }

    internal static void ResetStopwatch(Stopwatch stopwatch)
    {
        stopwatch.Reset();
    }

    /// <summary>
    /// When a download is cancelled, the target file may be partial.
    /// </summary>
    internal static bool IsCancelled(AsyncCompletedEventArgs args)
    {
        return args.Cancelled;
    }

    internal static void DeleteFile(string path)
    {
        File.Delete(path);
    }

    internal static void SetProgressValue(ProgressBar progressBar, int value)
    {
        progressBar.Value = value;
    }

    internal static long GetFileInfoLength(FileInfo file)
    {
        return file.Length;
    }

    internal static BackgroundWorker CreateBackgroundWorker()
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

    internal static string DownloadText(WebClient client, string address)
    {
        return client.DownloadString(address);
    }

    internal static Regex CreateRegex(string pattern)
    {
        return new Regex(pattern);
    }

    internal static Match MatchRegex(Regex regex, string input)
    {
        return regex.Match(input);
    }

    internal static bool IsMatchSuccess(Group group)
    {
        return group.Success;
    }

    internal static string GetControlText(Control control)
    {
        return control.Text;
    }

    internal static void ShowControl(Control control)
    {
        control.Show();
    }

    internal static Process StartProcessWithArgs(string fileName, string arguments)
    {
        return Process.Start(fileName, arguments);
    }

    internal static string GetSelectedPath(FolderBrowserDialog dialog)
    {
        return dialog.SelectedPath;
    }

    internal static void SetSelectedTab(TabControl tabControl, TabPage tabPage)
    {
        tabControl.SelectedTab = tabPage;
    }

    internal static void ProcessPendingEvents()
    {
        // Pending messages, including clicks, are handled inside this call, so event handlers can
        // re-enter the caller.
        Application.DoEvents();
    }

    internal static StreamWriter CreateStreamWriter(string path, bool append)
    {
        // With append false, an existing file is truncated. With true, writing continues at its
        // end.
        return new StreamWriter(path, append);
    }

    internal static AppDomain GetCurrentDomain()
    {
        return AppDomain.CurrentDomain;
    }

    internal static string GetDomainFriendlyName(AppDomain domain)
    {
        return domain.FriendlyName;
    }

    internal static void WriteTextLine(TextWriter writer, string text)
    {
        writer.WriteLine(text);
    }

    internal static void CloseWriter(TextWriter writer)
    {
        writer.Close();
    }

    internal static void SetWindowStyle(ProcessStartInfo startInfo, ProcessWindowStyle windowStyle)
    {
        startInfo.WindowStyle = windowStyle;
    }

    internal static void SetAllowAutoRedirect(HttpWebRequest request, bool allow)
    {
        request.AllowAutoRedirect = allow;
    }

    internal static WebHeaderCollection GetResponseHeaders(WebResponse response)
    {
        return response.Headers;
    }

    internal static string GetNameValueItem(NameValueCollection collection, string name)
    {
        return collection[name];
    }

    internal static void CloseWebResponse(WebResponse response)
    {
        response.Close();
    }

    /// <summary>
    /// The file is read fully into memory, and line endings are stripped from each entry.
    /// </summary>
    internal static string[] ReadAllFileLines(string path)
    {
        return File.ReadAllLines(path);
    }

    internal static void WriteAllFileLines(string path, string[] lines)
    {
        // An existing file is overwritten, and each entry is followed by a newline.
        File.WriteAllLines(path, lines);
    }

    internal static void SetCreateNoWindow(ProcessStartInfo startInfo, bool value)
    {
        startInfo.CreateNoWindow = value;
    }

    internal static void WaitForProcessExit(Process process)
    {
        // This waits with no timeout until the process exits.
        process.WaitForExit();
    }

    internal static string GetSpecialFolderPath(Environment.SpecialFolder folder)
    {
        return Environment.GetFolderPath(folder);
    }

    internal static void ClickToolStripItem(ToolStripItem item)
    {
        item.PerformClick();
    }

    internal static int GetListSelectedIndex(ListControl control)
    {
        return control.SelectedIndex;
    }

    internal static FilterInfo GetFilterInfoAt(FilterInfoCollection collection, int index)
    {
        // The collection indexer throws for an index beyond the number of devices found.
        return collection[index];
    }

    internal static string GetMonikerString(FilterInfo filterInfo)
    {
        return filterInfo.MonikerString;
    }

    internal static VideoCaptureDevice CreateVideoCaptureDevice(string monikerString)
    {
        return new VideoCaptureDevice(monikerString);
    }

    internal static void AddNewFrameHandler(VideoCaptureDevice device, NewFrameEventHandler handler)
    {
        device.NewFrame += handler;
    }

    internal static void StartVideoCapture(VideoCaptureDevice device)
    {
        device.Start();
    }

    internal static Bitmap GetFrameBitmap(NewFrameEventArgs args)
    {
        // AForge reuses or disposes this bitmap once the NewFrame handler returns, so anything
        // kept beyond the handler must be a clone.
        return args.Frame;
    }

    /// <summary>
    /// The clone is independent of the capture buffer and must be disposed by whoever keeps it.
    /// </summary>
    internal static object CloneImage(Image image)
    {
        return image.Clone();
    }

    internal static bool IsCaptureRunning(VideoCaptureDevice device)
    {
        return device.IsRunning;
    }

    internal static void StopVideoCapture(VideoCaptureDevice device)
    {
        // Stop ends capture at once. IsRunning can be checked beforehand to avoid stopping a
        // device that is already idle.
        device.Stop();
    }
}
