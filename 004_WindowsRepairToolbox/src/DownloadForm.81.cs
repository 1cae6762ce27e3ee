/*
 * Gathers internal static helpers on the form, and each one forwards to a single .NET Framework,
 * Windows Forms, WMI, OpenHardwareMonitor or AForge call, a property read or write, or a string
 * operator. The helpers hold no fields and share no state, so any ordering rules come from the
 * wrapped APIs. For example, handlers must be attached before the asynchronous work they watch is
 * started. The helpers fall into groups: file system and registry access, HTTP downloads and
 * requests, process control, XML and WMI queries, control and dialog settings, rich-text
 * formatting, and camera capture.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using OpenHardwareMonitor.Hardware;

public partial class DownloadForm : Form
{
	#region Methods

	/// <summary>
	/// Returns the sensor array that the hardware object currently exposes. A sensor's values are
	/// the ones from that hardware's last update.
	/// </summary>
	internal static ISensor[] GetSensors(IHardware hardware) => hardware.Sensors;

	internal static SensorType GetSensorType(ISensor sensor) => sensor.SensorType;

	internal static string GetExceptionMessage(Exception exception) => exception.Message;

	/// <summary>
	/// Blocks the calling thread until the user closes the box. It returns the DialogResult of the
	/// button pressed, and the default button decides what Enter selects.
	/// </summary>
	internal static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);

	/// <summary>
	/// Runs every queued window message on the calling thread, which lets the form repaint and take
	/// input during a long loop. Any event handler can re-enter the code from inside this call.
	/// </summary>
	internal static void ProcessPendingEvents() => Application.DoEvents();

	/// <summary>
	/// Blocks the current thread. On the UI thread the form stops painting for the whole period,
	/// unless the loop also calls ProcessPendingEvents between sleeps.
	/// </summary>
	internal static void SleepThread(int milliseconds) => System.Threading.Thread.Sleep(milliseconds);

	internal static bool DirectoryExists(string path) => Directory.Exists(path);

	/// <summary>
	/// With recursive false, Directory.Delete throws IOException when the folder is not empty. A
	/// missing folder throws DirectoryNotFoundException, which a prior DirectoryExists check
	/// avoids.
	/// </summary>
	internal static void DeleteDirectory(string path, bool recursive) => Directory.Delete(path, recursive);

	internal static bool FileExists(string path) => File.Exists(path);

	/// <summary>
	/// File.Delete does nothing for a path that does not exist. It throws
	/// UnauthorizedAccessException on a read-only file, which SetFileAttributes to Normal clears
	/// first.
	/// </summary>
	internal static void DeleteFile(string path) => File.Delete(path);

	internal static BackgroundWorker CreateBackgroundWorker() => new BackgroundWorker();

	/// <summary>
	/// DoWork runs on a thread-pool thread, so its handler must not touch controls directly.
	/// </summary>
	internal static void AddDoWorkHandler(BackgroundWorker worker, DoWorkEventHandler handler)
	{
		worker.DoWork += handler;
	}

	/// <summary>
	/// RunWorkerCompleted is raised on the synchronization context that called RunWorkerAsync,
	/// which is the UI thread when started from the form. It fires on success, on failure (Error
	/// set) and on cancellation.
	/// </summary>
	internal static void AddRunWorkerCompletedHandler(BackgroundWorker worker, RunWorkerCompletedEventHandler handler)
	{
		worker.RunWorkerCompleted += handler;
	}

	/// <summary>
	/// Both handlers must be attached before this call. Calling it again while the worker is still
	/// busy throws InvalidOperationException.
	/// </summary>
	internal static void RunWorkerAsync(BackgroundWorker worker)
	{
		worker.RunWorkerAsync();
	}

	internal static void SetButtonFlatStyle(ButtonBase button, System.Windows.Forms.FlatStyle style)
	{
		button.FlatStyle = style;
	}

	/// <summary>
	/// FlatAppearance settings such as border size and color only affect drawing while FlatStyle is
	/// Flat.
	/// </summary>
	internal static FlatButtonAppearance GetFlatAppearance(ButtonBase button) => button.FlatAppearance;

	internal static void SetBorderSize(FlatButtonAppearance appearance, int size)
	{
		appearance.BorderSize = size;
	}

	internal static void SetBorderColor(FlatButtonAppearance appearance, Color color)
	{
		appearance.BorderColor = color;
	}

	/// <summary>
	/// Follows the active Windows color scheme rather than a fixed RGB value.
	/// </summary>
	internal static Color GetButtonFaceColor() => SystemColors.ButtonFace;

	internal static void SetBackColor(Control control, Color color)
	{
		control.BackColor = color;
	}

	internal static void SetForeColor(Control control, Color color)
	{
		control.ForeColor = color;
	}

	/// <summary>
	/// When true, the visual style paints the button background and BackColor is ignored. It must
	/// be false for a custom back color to show.
	/// </summary>
	internal static void SetUseVisualStyleBackColor(ButtonBase button, bool value)
	{
		button.UseVisualStyleBackColor = value;
	}

	/// <summary>
	/// Application.StartupPath has no trailing backslash, so a file name joined with ConcatStrings
	/// needs its own separator.
	/// </summary>
	internal static string GetStartupPath() => Application.StartupPath;

	/// <summary>
	/// A null operand is treated as an empty string, so this never throws. For example, null + "x"
	/// gives "x".
	/// </summary>
	internal static string ConcatStrings(string first, string second) => first + second;

	internal static System.Windows.Forms.FlatStyle GetFlatStyle(ButtonBase button) => button.FlatStyle;

	/// <summary>
	/// Reports the operating system, not the process, so it is true on 64-bit Windows even inside a
	/// 32-bit process.
	/// </summary>
	internal static bool Is64BitOperatingSystem() => Environment.Is64BitOperatingSystem;

	internal static void SetFileAttributes(string path, FileAttributes attributes)
	{
		File.SetAttributes(path, attributes);
	}

	internal static System.Net.WebClient CreateWebClient() => new System.Net.WebClient();

	/// <summary>
	/// DownloadFileCompleted fires for success, failure and cancellation alike. The handler has to
	/// check Error and Cancelled before trusting the file on disk.
	/// </summary>
	internal static void AddDownloadFileCompletedHandler(System.Net.WebClient client, AsyncCompletedEventHandler handler)
	{
		client.DownloadFileCompleted += handler;
	}

	/// <summary>
	/// Progress events are raised on the synchronization context that started the download. Attach
	/// this handler before DownloadFileAsync so no early event is missed.
	/// </summary>
	internal static void AddDownloadProgressHandler(System.Net.WebClient client, System.Net.DownloadProgressChangedEventHandler handler)
	{
		client.DownloadProgressChanged += handler;
	}

	internal static void StartStopwatch(Stopwatch stopwatch)
	{
		stopwatch.Start();
	}

	internal static Uri CreateUri(string uriString) => new Uri(uriString);

	/// <summary>
	/// Returns at once and writes the file in the background. A second call on the same client
	/// while a download is running throws InvalidOperationException.
	/// </summary>
	internal static void DownloadFileAsync(System.Net.WebClient client, Uri address, string fileName)
	{
		client.DownloadFileAsync(address, fileName);
	}

	internal static void DisposeObject(IDisposable disposable)
	{
		disposable.Dispose();
	}

	/// <summary>
	/// Is -1 when the server sends no Content-Length header, so any percentage derived from it
	/// needs that case handled.
	/// </summary>
	internal static long GetTotalBytesToReceive(System.Net.DownloadProgressChangedEventArgs e) => e.TotalBytesToReceive;

	/// <summary>
	/// Stops the stopwatch and sets Elapsed back to zero. A later StartStopwatch then measures a
	/// fresh interval.
	/// </summary>
	internal static void ResetStopwatch(Stopwatch stopwatch)
	{
		stopwatch.Reset();
	}

	/// <summary>
	/// FileInfo caches the file's state on first access, so Length and Exists can be stale after
	/// the file changes on disk.
	/// </summary>
	internal static FileInfo CreateFileInfo(string path) => new FileInfo(path);

	/// <summary>
	/// Throws FileNotFoundException when the file does not exist, instead of returning zero.
	/// </summary>
	internal static long GetFileLength(FileInfo file) => file.Length;

	internal static void SetFileLastWriteTime(string path, DateTime time)
	{
		// Interprets the DateTime as local time and writes it to the file's metadata.
		File.SetLastWriteTime(path, time);
	}

	/// <summary>
	/// Uses an ordinal, case-sensitive comparison, so "Setup" does not contain "setup".
	/// </summary>
	internal static bool StringContains(string text, string value) => text.Contains(value);

	/// <summary>
	/// Returns -1 when the value is absent. A startIndex greater than the text length throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	internal static int IndexOfFrom(string text, string value, int startIndex) => text.IndexOf(value, startIndex);

	internal static int GetStringLength(string text) => text.Length;

	/// <summary>
	/// Throws ArgumentOutOfRangeException when startIndex plus length passes the end. For example,
	/// Substring("abcdef", 2, 3) gives "cde", and Substring("abcdef", 4, 3) throws.
	/// </summary>
	internal static string Substring(string text, int startIndex, int length) => text.Substring(startIndex, length);

	internal static void SetEnabled(Control control, bool enabled)
	{
		control.Enabled = enabled;
	}

	internal static void SetToolTipActive(ToolTip toolTip, bool active)
	{
		// Setting Active to false suppresses every tip of this ToolTip component, not just one
		// control's tip.
		toolTip.Active = active;
	}

	internal static DirectoryInfo CreateDirectoryInfo(string path) => new DirectoryInfo(path);

	/// <summary>
	/// Builds the full array before returning. With AllDirectories, one inaccessible subfolder
	/// throws UnauthorizedAccessException and no results are returned at all.
	/// </summary>
	internal static FileInfo[] GetFiles(DirectoryInfo directory, string searchPattern, SearchOption searchOption) => directory.GetFiles(searchPattern, searchOption);

	/// <summary>
	/// Writes the new timestamp to the file system immediately.
	/// </summary>
	internal static void SetLastWriteTime(System.IO.FileSystemInfo info, DateTime time)
	{
		info.LastWriteTime = time;
	}

	/// <summary>
	/// Reflects the state when the info object was created or last refreshed, not the live state of
	/// the disk.
	/// </summary>
	internal static bool IsExisting(System.IO.FileSystemInfo info) => info.Exists;

	/// <summary>
	/// Returns an HttpWebRequest for http and https addresses. A cast to HttpWebRequest is needed
	/// before SetUserAgent, SetReferer or SetAllowAutoRedirect.
	/// </summary>
	internal static System.Net.WebRequest CreateWebRequest(string url) => System.Net.WebRequest.Create(url);

	internal static void SetRequestMethod(System.Net.WebRequest request, string method)
	{
		request.Method = method;
	}

	/// <summary>
	/// Timeout is in milliseconds and bounds GetResponse; the default is 100000.
	/// </summary>
	internal static void SetTimeout(System.Net.WebRequest request, int timeout)
	{
		request.Timeout = timeout;
	}

	/// <summary>
	/// Throws WebException for 4xx and 5xx statuses. The response must be closed, or its connection
	/// stays in use.
	/// </summary>
	internal static System.Net.WebResponse GetResponse(System.Net.WebRequest request) => request.GetResponse();

	/// <summary>
	/// Returns the current time when the server sends no Last-Modified header. A comparison with
	/// GetLastWriteTime, which is also local time, then always shows the remote copy as newer.
	/// </summary>
	internal static DateTime GetLastModified(System.Net.HttpWebResponse response) => response.LastModified;

	internal static DateTime GetLastWriteTime(System.IO.FileSystemInfo info) => info.LastWriteTime;

	internal static void SetUserAgent(System.Net.HttpWebRequest request, string userAgent)
	{
		request.UserAgent = userAgent;
	}

	internal static void SetReferer(System.Net.HttpWebRequest request, string referer)
	{
		request.Referer = referer;
	}

	internal static System.Net.NetworkCredential CreateNetworkCredential(string userName, string password) => new System.Net.NetworkCredential(userName, password);

	internal static void SetCredentials(System.Net.WebRequest request, System.Net.ICredentials credentials)
	{
		request.Credentials = credentials;
	}

	/// <summary>
	/// Is -1 when the length is unknown. It can be compared with GetFileSizeBytes to see whether a
	/// local copy matches the remote size.
	/// </summary>
	internal static long GetContentLength(System.Net.WebResponse response) => response.ContentLength;

	internal static long GetFileSizeBytes(FileInfo file) => file.Length;

	/// <summary>
	/// Enumerates lazily. Taking only the first entry is enough to tell an empty folder from a
	/// non-empty one without listing everything.
	/// </summary>
	internal static System.Collections.Generic.IEnumerable<string> EnumerateFileSystemEntries(string path) => Directory.EnumerateFileSystemEntries(path);

	/// <summary>
	/// Creates every missing parent folder and does nothing when the folder already exists.
	/// </summary>
	internal static DirectoryInfo CreateDirectory(string path) => Directory.CreateDirectory(path);

	/// <summary>
	/// Uses the current culture, so on a Turkish system "i" becomes a dotted capital I.
	/// ToLowerInvariant avoids this.
	/// </summary>
	internal static string ToUpperCase(string text) => text.ToUpper();

	/// <summary>
	/// Is an ordinal, case-sensitive comparison that accepts null on either side without throwing.
	/// </summary>
	internal static bool StringEquals(string first, string second) => first == second;

	/// <summary>
	/// Returns null when the subkey does not exist. Asking for write access without permission
	/// throws SecurityException.
	/// </summary>
	internal static Microsoft.Win32.RegistryKey OpenSubKey(Microsoft.Win32.RegistryKey key, string name, bool writable) => key.OpenSubKey(name, writable);

	internal static InvalidOperationException CreateInvalidOperationException(string message) => new InvalidOperationException(message);

	/// <summary>
	/// Returns null when the value is missing. The boxed type follows the registry kind, for
	/// example string, int or byte[].
	/// </summary>
	internal static object GetRegistryValue(Microsoft.Win32.RegistryKey key, string name) => key.GetValue(name);

	internal static string[] GetDirectories(string path) => Directory.GetDirectories(path);

	internal static bool StringNotEquals(string first, string second) => first != second;

	internal static ProcessStartInfo CreateProcessStartInfo() => new ProcessStartInfo();

	internal static void SetFileName(ProcessStartInfo startInfo, string fileName)
	{
		startInfo.FileName = fileName;
	}

	/// <summary>
	/// Returns the system32 folder of the running Windows installation.
	/// </summary>
	internal static string GetSystemDirectory() => Environment.SystemDirectory;

	/// <summary>
	/// For example, "C:\Windows\system32" gives "C:\". RemoveChars("C:\", 2, 1) then gives "C:".
	/// </summary>
	internal static string GetPathRoot(string path) => Path.GetPathRoot(path);

	internal static string RemoveChars(string text, int startIndex, int count) => text.Remove(startIndex, count);

	internal static void SetArguments(ProcessStartInfo startInfo, string arguments)
	{
		startInfo.Arguments = arguments;
	}

	internal static void SetUseShellExecute(ProcessStartInfo startInfo, bool value)
	{
		// Must be false for RedirectStandardOutput, otherwise Process.Start throws
		// InvalidOperationException. CreateNoWindow also only applies when this is false.
		startInfo.UseShellExecute = value;
	}

	internal static void SetRedirectStandardOutput(ProcessStartInfo startInfo, bool value)
	{
		startInfo.RedirectStandardOutput = value;
	}

	/// <summary>
	/// With shell execute, Process.Start can return null when an existing process handles the
	/// request.
	/// </summary>
	internal static System.Diagnostics.Process StartProcess(ProcessStartInfo startInfo) => Process.Start(startInfo);

	/// <summary>
	/// The output should be read to the end before WaitForExit. Otherwise a full pipe buffer can
	/// block both processes.
	/// </summary>
	internal static StreamReader GetStandardOutput(System.Diagnostics.Process process) => process.StandardOutput;

	/// <summary>
	/// Adjacent separators produce empty strings in the result. For example, "a  b" split on a
	/// space gives "a", "", "b".
	/// </summary>
	internal static string[] SplitString(string text, char[] separators) => text.Split(separators);

	/// <summary>
	/// Returns null at the end of the stream, which is the natural loop exit when reading command
	/// output.
	/// </summary>
	internal static string ReadLine(TextReader reader) => reader.ReadLine();

	internal static void CloseReader(TextReader reader)
	{
		reader.Close();
	}

	/// <summary>
	/// Frees the Process object's resources but leaves the running program alive.
	/// </summary>
	internal static void CloseProcess(System.Diagnostics.Process process)
	{
		process.Close();
	}

	/// <summary>
	/// Takes the name without ".exe" and returns an empty array when nothing matches.
	/// </summary>
	internal static System.Diagnostics.Process[] GetProcessesByName(string processName) => Process.GetProcessesByName(processName);

	internal static void KillProcess(System.Diagnostics.Process process)
	{
		// Throws InvalidOperationException if the process has already exited, and Win32Exception
		// if it cannot be terminated.
		process.Kill();
	}

	internal static void SetCreateNoWindow(ProcessStartInfo startInfo, bool value)
	{
		startInfo.CreateNoWindow = value;
	}

	internal static string ConcatThreeStrings(string first, string second, string third) => first + second + third;

	internal static Microsoft.Win32.RegistryKey OpenRemoteBaseKey(Microsoft.Win32.RegistryHive hive, string machineName) => Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(hive, machineName);

	/// <summary>
	/// Throws NullReferenceException on null, whereas ConvertToString returns an empty string for
	/// null.
	/// </summary>
	internal static string ObjectToString(object value) => value.ToString();

	/// <summary>
	/// A null string gives 0, and non-numeric text throws FormatException.
	/// </summary>
	internal static long ToInt64(string value) => Convert.ToInt64(value);

	/// <summary>
	/// The constructor connects synchronously and throws SocketException when nothing answers. The
	/// client must be disposed afterwards.
	/// </summary>
	internal static System.Net.Sockets.TcpClient CreateTcpClient(string hostname, int port) => new System.Net.Sockets.TcpClient(hostname, port);

	internal static System.Net.WebRequest CreateWebRequestFromUri(Uri uri) => System.Net.WebRequest.Create(uri);

	internal static string GetContentType(System.Net.WebResponse response) => response.ContentType;

	internal static XmlDocument CreateXmlDocument() => new XmlDocument();

	/// <summary>
	/// Accepts a local path or a URL and throws XmlException on malformed content.
	/// </summary>
	internal static void LoadXmlDocument(XmlDocument document, string fileName)
	{
		document.Load(fileName);
	}

	/// <summary>
	/// The returned stream holds the connection open until CloseStream is called.
	/// </summary>
	internal static Stream OpenReadStream(System.Net.WebClient client, string address) => client.OpenRead(address);

	internal static void CloseStream(Stream stream)
	{
		stream.Close();
	}

	/// <summary>
	/// Replaces every occurrence using an ordinal comparison.
	/// </summary>
	internal static string ReplaceString(string text, string oldValue, string newValue) => text.Replace(oldValue, newValue);

	internal static void SetWorkingDirectory(ProcessStartInfo startInfo, string workingDirectory)
	{
		startInfo.WorkingDirectory = workingDirectory;
	}

	internal static System.Net.WebHeaderCollection GetHeaders(System.Net.WebClient client) => client.Headers;

	/// <summary>
	/// Add appends to an existing key instead of replacing it. A repeated name then reads back as
	/// comma-joined values.
	/// </summary>
	internal static void AddNameValue(System.Collections.Specialized.NameValueCollection collection, string name, string value)
	{
		collection.Add(name, value);
	}

	/// <summary>
	/// The reader is forward-only and must be disposed to release the source.
	/// </summary>
	internal static XmlReader CreateXmlReader(string inputUri) => XmlReader.Create(inputUri);

	/// <summary>
	/// Moves past whitespace and comments to the next content node before testing whether it is a
	/// start tag.
	/// </summary>
	internal static bool IsStartElement(XmlReader reader) => reader.IsStartElement();

	internal static string GetReaderName(XmlReader reader) => reader.Name;

	/// <summary>
	/// Returns null when the current element lacks the attribute.
	/// </summary>
	internal static string GetReaderAttribute(XmlReader reader, string name) => reader[name];

	/// <summary>
	/// Returns false once the end of the document is reached.
	/// </summary>
	internal static bool ReadNode(XmlReader reader) => reader.Read();

	internal static XmlNodeList SelectNodes(XmlNode node, string xpath) => node.SelectNodes(xpath);

	/// <summary>
	/// MoveNext must return true before Current is read. Reading Current first throws
	/// InvalidOperationException.
	/// </summary>
	internal static System.Collections.IEnumerator GetNodeListEnumerator(XmlNodeList nodes) => nodes.GetEnumerator();

	internal static object GetCurrent(System.Collections.IEnumerator enumerator) => enumerator.Current;

	/// <summary>
	/// Is null for nodes that are not elements, and indexing by a missing name returns null.
	/// </summary>
	internal static XmlAttributeCollection GetAttributes(XmlNode node) => node.Attributes;

	internal static XmlAttribute GetAttributeByName(XmlAttributeCollection attributes, string name) => attributes[name];

	internal static string GetNodeValue(XmlNode node) => node.Value;

	internal static void SetNodeValue(XmlNode node, string value)
	{
		node.Value = value;
	}

	internal static bool MoveNext(System.Collections.IEnumerator enumerator) => enumerator.MoveNext();

	/// <summary>
	/// Overwrites the target file if it exists.
	/// </summary>
	internal static void SaveXmlDocument(XmlDocument document, string fileName)
	{
		document.Save(fileName);
	}

	/// <summary>
	/// Without a compatibility manifest, Windows 8.1 and later report version 6.2 here, the same as
	/// Windows 8.
	/// </summary>
	internal static OperatingSystem GetOperatingSystem() => Environment.OSVersion;

	internal static PlatformID GetPlatform(OperatingSystem os) => os.Platform;

	internal static Version GetOsVersion(OperatingSystem os) => os.Version;

	/// <summary>
	/// For example, Windows 7 reports 6.1, so Major is 6 and Minor is 1.
	/// </summary>
	internal static int GetMajorVersion(Version version) => version.Major;

	internal static int GetMinorVersion(Version version) => version.Minor;

	internal static Microsoft.Win32.RegistryKey OpenSubKeyReadOnly(Microsoft.Win32.RegistryKey key, string name) => key.OpenSubKey(name);

	/// <summary>
	/// A null value converts to 0 rather than throwing.
	/// </summary>
	internal static int ObjectToInt32(object value) => Convert.ToInt32(value);

	internal static ManagementObjectSearcher CreateManagementObjectSearcher(string query) => new ManagementObjectSearcher(query);

	/// <summary>
	/// The WMI query runs when Get is called, not when the searcher is created.
	/// </summary>
	internal static ManagementObjectCollection GetManagementObjects(ManagementObjectSearcher searcher) => searcher.Get();

	internal static ManagementObjectCollection.ManagementObjectEnumerator GetManagementObjectEnumerator(ManagementObjectCollection collection) => collection.GetEnumerator();

	internal static ManagementBaseObject GetCurrentManagementObject(ManagementObjectCollection.ManagementObjectEnumerator enumerator) => enumerator.Current;

	/// <summary>
	/// Throws ManagementException when the class has no such property. A property without a value
	/// returns null.
	/// </summary>
	internal static object GetManagementProperty(ManagementBaseObject managementObject, string propertyName) => managementObject[propertyName];

	internal static bool MoveNextManagementObject(ManagementObjectCollection.ManagementObjectEnumerator enumerator) => enumerator.MoveNext();

	internal static System.Diagnostics.Process[] GetAllProcesses() => Process.GetProcesses();

	internal static string GetProcessName(System.Diagnostics.Process process) => process.ProcessName;

	/// <summary>
	/// Throws IOException when another handle holds the file with an incompatible share mode.
	/// </summary>
	internal static FileStream OpenFileStream(FileInfo file, FileMode mode, FileAccess access, FileShare share) => file.Open(mode, access, share);

	internal static bool IsEnabled(Control control) => control.Enabled;

	internal static bool IsToolStripItemEnabled(ToolStripItem item) => item.Enabled;

	internal static void SetToolStripItemEnabled(ToolStripItem item, bool enabled)
	{
		item.Enabled = enabled;
	}

	internal static ManagementObjectCollection GetManagementCollection(ManagementObjectSearcher searcher) => searcher.Get();

	/// <summary>
	/// Culture-independent lowercasing, so results match on every system locale.
	/// </summary>
	internal static string ToLowerInvariant(string text) => text.ToLowerInvariant();

	internal static ManagementObjectCollection GetRelatedObjects(ManagementObject managementObject, string relatedClass) => managementObject.GetRelated(relatedClass);

	/// <summary>
	/// Uses a culture-sensitive comparison and is case-sensitive.
	/// </summary>
	internal static bool StringStartsWith(string text, string value) => text.StartsWith(value);

	/// <summary>
	/// Timer is the Windows Forms timer, so Tick runs on the UI thread. Setting Enabled is
	/// equivalent to Start or Stop.
	/// </summary>
	internal static void SetTimerEnabled(Timer timer, bool enabled)
	{
		timer.Enabled = enabled;
	}

	internal static void SetChecked(CheckBox checkBox, bool value)
	{
		checkBox.Checked = value;
	}

	internal static void SetVisible(Control control, bool visible)
	{
		control.Visible = visible;
	}

	/// <summary>
	/// The scope names the WMI namespace to query instead of the default one.
	/// </summary>
	internal static ManagementObjectSearcher CreateManagementObjectSearcherWithQuery(string scope, string query) => new ManagementObjectSearcher(scope, query);

	internal static DialogResult ShowMessageBoxWithIcon(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);

	internal static string ConvertToString(object value) => Convert.ToString(value);

	/// <summary>
	/// Rounds half to even, so 2.5 gives 2 and 3.5 gives 4. Out-of-range values throw
	/// OverflowException.
	/// </summary>
	internal static int ConvertToInt32(double value) => Convert.ToInt32(value);

	/// <summary>
	/// Uses shell execute on .NET Framework, so documents and URLs open in their associated
	/// program.
	/// </summary>
	internal static System.Diagnostics.Process StartProcessFromPath(string fileName) => Process.Start(fileName);

	/// <summary>
	/// Is -1 when the tab control has no pages.
	/// </summary>
	internal static int GetSelectedIndex(System.Windows.Forms.TabControl tabControl) => tabControl.SelectedIndex;

	internal static TabControl.TabPageCollection GetTabPages(System.Windows.Forms.TabControl tabControl) => tabControl.TabPages;

	internal static System.Windows.Forms.TabPage GetTabPageAt(TabControl.TabPageCollection pages, int index) => pages[index];

	internal static Control.ControlCollection GetControls(Control control) => control.Controls;

	/// <summary>
	/// A control already inside another parent is moved rather than copied.
	/// </summary>
	internal static void AddControl(Control.ControlCollection controls, Control control)
	{
		controls.Add(control);
	}

	/// <summary>
	/// Raises Click only when the button can be selected, meaning it is visible and enabled.
	/// </summary>
	internal static void PerformButtonClick(System.Windows.Forms.Button button)
	{
		button.PerformClick();
	}

	internal static string ConcatFourStrings(string first, string second, string third, string fourth) => first + second + third + fourth;

	/// <summary>
	/// A non-null help file path adds a Help button that opens that file.
	/// </summary>
	internal static DialogResult ShowMessageBoxWithOptions(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath) => MessageBox.Show(text, caption, buttons, icon, defaultButton, options, helpFilePath);

	internal static long GetBytesReceived(System.Net.DownloadProgressChangedEventArgs e) => e.BytesReceived;

	/// <summary>
	/// Used with GetBytesReceived to derive speed. For example, 1048576 bytes in 2 seconds gives
	/// 524288 bytes per second.
	/// </summary>
	internal static TimeSpan GetElapsed(Stopwatch stopwatch) => stopwatch.Elapsed;

	internal static bool IsCancelled(AsyncCompletedEventArgs e) => e.Cancelled;

	/// <summary>
	/// Throws ArgumentOutOfRangeException when the value is outside the bar's Minimum to Maximum
	/// range.
	/// </summary>
	internal static void SetProgressValue(ProgressBar progressBar, int value)
	{
		progressBar.Value = value;
	}

	/// <summary>
	/// Downloads synchronously and blocks the calling thread until the whole body has arrived.
	/// </summary>
	internal static string DownloadString(System.Net.WebClient client, string address) => client.DownloadString(address);

	/// <summary>
	/// Builds a new Regex on every call, so patterns used inside loops are parsed again each time.
	/// </summary>
	internal static System.Text.RegularExpressions.Regex CreateRegex(string pattern) => new System.Text.RegularExpressions.Regex(pattern);

	/// <summary>
	/// Returns a Match whose Success is false when nothing matches, instead of returning null.
	/// </summary>
	internal static System.Text.RegularExpressions.Match MatchRegex(System.Text.RegularExpressions.Regex regex, string input) => regex.Match(input);

	internal static bool IsGroupSuccess(System.Text.RegularExpressions.Group group) => group.Success;

	internal static string GetText(Control control) => control.Text;

	/// <summary>
	/// Truncates an existing file and returns an open stream that locks the file until it is
	/// disposed.
	/// </summary>
	internal static FileStream CreateFile(string path) => File.Create(path);

	internal static void SetStartPosition(System.Windows.Forms.Form form, System.Windows.Forms.FormStartPosition position)
	{
		form.StartPosition = position;
	}

	/// <summary>
	/// Blocks until the dialog closes and returns how it was closed.
	/// </summary>
	internal static DialogResult ShowDialog(System.Windows.Forms.Form form) => form.ShowDialog();

	internal static System.Diagnostics.Process StartProcessWithArguments(string fileName, string arguments) => Process.Start(fileName, arguments);

	internal static string GetSelectedPath(System.Windows.Forms.FolderBrowserDialog dialog) => dialog.SelectedPath;

	internal static void SetSelectedTab(System.Windows.Forms.TabControl tabControl, System.Windows.Forms.TabPage page)
	{
		tabControl.SelectedTab = page;
	}

	/// <summary>
	/// With append true, text is added to the end and the file is created if it is missing.
	/// </summary>
	internal static StreamWriter CreateStreamWriter(string path, bool append) => new StreamWriter(path, append);

	internal static AppDomain GetCurrentAppDomain() => AppDomain.CurrentDomain;

	internal static string GetFriendlyName(AppDomain domain) => domain.FriendlyName;

	internal static void WriteLine(TextWriter writer, string value)
	{
		writer.WriteLine(value);
	}

	internal static void CloseWriter(TextWriter writer)
	{
		writer.Close();
	}

	internal static void SetWindowStyle(ProcessStartInfo startInfo, ProcessWindowStyle style)
	{
		startInfo.WindowStyle = style;
	}

	/// <summary>
	/// With false, a 3xx reply comes back as a normal response. Its Location header can then be
	/// read through GetResponseHeaders and GetNameValue.
	/// </summary>
	internal static void SetAllowAutoRedirect(System.Net.HttpWebRequest request, bool value)
	{
		request.AllowAutoRedirect = value;
	}

	internal static System.Net.WebHeaderCollection GetResponseHeaders(System.Net.WebResponse response) => response.Headers;

	/// <summary>
	/// Returns null for a missing name, and comma-joined text when the name has several values.
	/// </summary>
	internal static string GetNameValue(System.Collections.Specialized.NameValueCollection collection, string name) => collection[name];

	internal static void CloseResponse(System.Net.WebResponse response)
	{
		response.Close();
	}

	internal static DialogResult ShowMessage(string text) => MessageBox.Show(text);

	internal static System.Windows.Forms.Keys GetKeyCode(KeyEventArgs e) => e.KeyCode;

	internal static object GetSelectedItem(ListBox listBox) => listBox.SelectedItem;

	internal static string GetItemText(System.Windows.Forms.ListControl listControl, object item) => listControl.GetItemText(item);

	/// <summary>
	/// Setting SuppressKeyPress to true also sets Handled, and it stops the KeyPress event for that
	/// key.
	/// </summary>
	internal static void SetSuppressKeyPress(KeyEventArgs e, bool value)
	{
		e.SuppressKeyPress = value;
	}

	internal static void SetHandled(KeyEventArgs e, bool value)
	{
		e.Handled = value;
	}

	internal static bool Focus(Control control) => control.Focus();

	internal static ListBox.ObjectCollection GetItems(ListBox listBox) => listBox.Items;

	internal static bool IsNullOrEmpty(string value) => string.IsNullOrEmpty(value);

	internal static void SetSelectedItem(ListBox listBox, object item)
	{
		listBox.SelectedItem = item;
	}

	/// <summary>
	/// With overwrite false, an existing destination throws IOException.
	/// </summary>
	internal static void CopyFile(string sourceFileName, string destFileName, bool overwrite)
	{
		File.Copy(sourceFileName, destFileName, overwrite);
	}

	internal static string GetAttribute(XmlReader reader, string name) => reader.GetAttribute(name);

	internal static bool ContainsItem(ListBox.ObjectCollection items, object item) => items.Contains(item);

	/// <summary>
	/// Returns false and leaves the reader at the end of the document when the element is not
	/// found.
	/// </summary>
	internal static bool ReadToFollowing(XmlReader reader, string name) => reader.ReadToFollowing(name);

	internal static System.Collections.Generic.IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption) => Directory.EnumerateFiles(path, searchPattern, searchOption);

	internal static string GetFileName(string path) => Path.GetFileName(path);

	/// <summary>
	/// Returns null for a root path such as "C:\".
	/// </summary>
	internal static string GetDirectoryName(string path) => Path.GetDirectoryName(path);

	/// <summary>
	/// Waits with no timeout, so a process that never exits blocks the caller forever.
	/// </summary>
	internal static void WaitForExit(System.Diagnostics.Process process)
	{
		process.WaitForExit();
	}

	internal static string GetFolderPath(Environment.SpecialFolder folder) => Environment.GetFolderPath(folder);

	internal static int GetSelectedIndexOfList(System.Windows.Forms.ListControl listControl) => listControl.SelectedIndex;

	internal static AForge.Video.DirectShow.FilterInfo GetFilterInfo(AForge.Video.DirectShow.FilterInfoCollection filters, int index) => filters[index];

	internal static string GetMonikerString(AForge.Video.DirectShow.FilterInfo filter) => filter.MonikerString;

	/// <summary>
	/// The moniker string identifies the device inside DirectShow; the index passed to
	/// GetFilterInfo picks it from the enumerated collection.
	/// </summary>
	internal static AForge.Video.DirectShow.VideoCaptureDevice CreateVideoCaptureDevice(string monikerString) => new AForge.Video.DirectShow.VideoCaptureDevice(monikerString);

	internal static void AddNewFrameHandler(AForge.Video.DirectShow.VideoCaptureDevice device, AForge.Video.NewFrameEventHandler handler)
	{
		// NewFrame is raised on the device's own capture thread, so the handler runs off the UI
		// thread.
		device.NewFrame += handler;
	}

	internal static void StartVideoCapture(AForge.Video.DirectShow.VideoCaptureDevice device)
	{
		device.Start();
	}

	/// <summary>
	/// The device reuses this bitmap after the handler returns, so it is cloned before being kept
	/// in a PictureBox.
	/// </summary>
	internal static Bitmap GetFrame(AForge.Video.NewFrameEventArgs e) => e.Frame;

	internal static object CloneImage(Image image) => image.Clone();

	internal static void SetImage(PictureBox pictureBox, Image image)
	{
		pictureBox.Image = image;
	}

	internal static bool IsRunning(AForge.Video.DirectShow.VideoCaptureDevice device) => device.IsRunning;

	/// <summary>
	/// Blocks until the capture thread has ended.
	/// </summary>
	internal static void StopVideoCapture(AForge.Video.DirectShow.VideoCaptureDevice device)
	{
		device.Stop();
	}

	internal static SaveFileDialog CreateSaveFileDialog() => new SaveFileDialog();

	internal static void SetFilter(FileDialog dialog, string filter)
	{
		dialog.Filter = filter;
	}

	internal static void SetFilterIndex(FileDialog dialog, int index)
	{
		dialog.FilterIndex = index;
	}

	internal static void SetOverwritePrompt(SaveFileDialog dialog, bool value)
	{
		dialog.OverwritePrompt = value;
	}

	internal static string GetSelectedFileName(FileDialog dialog) => dialog.FileName;

	/// <summary>
	/// The stream type decides whether formatting is kept, for example RichText against PlainText.
	/// </summary>
	internal static void SaveRichTextFile(RichTextBox richTextBox, string path, RichTextBoxStreamType fileType)
	{
		richTextBox.SaveFile(path, fileType);
	}

	internal static void PerformToolStripItemClick(ToolStripItem item)
	{
		item.PerformClick();
	}

	internal static Timer CreateTimer() => new Timer();

	internal static void SetTimerInterval(Timer timer, int interval)
	{
		timer.Interval = interval;
	}

	internal static void AddTimerTickHandler(Timer timer, EventHandler handler)
	{
		timer.Tick += handler;
	}

	internal static void StartTimer(Timer timer)
	{
		timer.Start();
	}

	internal static OpenFileDialog CreateOpenFileDialog() => new OpenFileDialog();

	internal static void LoadRichTextFile(RichTextBox richTextBox, string path, RichTextBoxStreamType fileType)
	{
		richTextBox.LoadFile(path, fileType);
	}

	/// <summary>
	/// Returns null when the selection spans more than one font.
	/// </summary>
	internal static System.Drawing.Font GetSelectionFont(RichTextBox richTextBox) => richTextBox.SelectionFont;

	internal static object GetComboSelectedItem(ToolStripComboBox comboBox) => comboBox.SelectedItem;

	/// <summary>
	/// Parses with the current culture, so "10,5" and "10.5" give different results depending on
	/// the locale.
	/// </summary>
	internal static float ConvertToSingle(string value) => Convert.ToSingle(value);

	internal static FontFamily GetFontFamily(System.Drawing.Font font) => font.FontFamily;

	internal static FontStyle GetFontStyle(System.Drawing.Font font) => font.Style;

	/// <summary>
	/// Throws ArgumentException when the font family does not support the requested style.
	/// </summary>
	internal static System.Drawing.Font CreateFont(FontFamily family, float size, FontStyle style) => new System.Drawing.Font(family, size, style);

	internal static void SetSelectionFont(RichTextBox richTextBox, System.Drawing.Font font)
	{
		richTextBox.SelectionFont = font;
	}

	internal static DialogResult ShowMessageWithCaption(string text, string caption) => MessageBox.Show(text, caption);

	internal static string GetToolStripItemText(ToolStripItem item) => item.Text;

	internal static FontDialog CreateFontDialog() => new FontDialog();

	internal static void SetDialogFont(FontDialog dialog, System.Drawing.Font font)
	{
		dialog.Font = font;
	}

	internal static System.Drawing.Font GetDialogFont(FontDialog dialog) => dialog.Font;

	internal static ColorDialog CreateColorDialog() => new ColorDialog();

	internal static Color GetSelectionColor(RichTextBox richTextBox) => richTextBox.SelectionColor;

	internal static void SetDialogColor(ColorDialog dialog, Color color)
	{
		dialog.Color = color;
	}

	internal static Color GetDialogColor(ColorDialog dialog) => dialog.Color;

	internal static void SetSelectionColor(RichTextBox richTextBox, Color color)
	{
		richTextBox.SelectionColor = color;
	}

	internal static string GetToolStripItemName(ToolStripItem item) => item.Name;

	internal static int IndexOfString(string text, string value) => text.IndexOf(value);

	internal static float GetFontSize(System.Drawing.Font font) => font.Size;

	internal static void SetSelectionAlignment(RichTextBox richTextBox, HorizontalAlignment alignment)
	{
		richTextBox.SelectionAlignment = alignment;
	}

	internal static void SetToolStripButtonChecked(ToolStripButton button, bool value)
	{
		button.Checked = value;
	}

	internal static bool IsToolStripButtonChecked(ToolStripButton button) => button.Checked;

	internal static void SetSelectionBullet(RichTextBox richTextBox, bool value)
	{
		richTextBox.SelectionBullet = value;
	}

	/// <summary>
	/// The indent is measured in pixels from the left edge of the control.
	/// </summary>
	internal static int GetSelectionIndent(RichTextBox richTextBox) => richTextBox.SelectionIndent;

	internal static void SetSelectionIndent(RichTextBox richTextBox, int indent)
	{
		richTextBox.SelectionIndent = indent;
	}

	internal static void SetDialogTitle(FileDialog dialog, string title)
	{
		dialog.Title = title;
	}

	internal static void SetDefaultExtension(FileDialog dialog, string extension)
	{
		dialog.DefaultExt = extension;
	}

	/// <summary>
	/// Keeps the file locked until the image is disposed.
	/// </summary>
	internal static Image LoadImageFromFile(string path) => Image.FromFile(path);

	internal static void SetClipboardData(object data)
	{
		// Needs an STA thread. The data is not kept on the clipboard after the program exits.
		System.Windows.Forms.Clipboard.SetDataObject(data);
	}

	internal static System.Windows.Forms.DataFormats.Format GetDataFormat(string format) => System.Windows.Forms.DataFormats.GetFormat(format);

	internal static bool CanPasteFormat(RichTextBox richTextBox, System.Windows.Forms.DataFormats.Format format) => richTextBox.CanPaste(format);

	internal static void PasteFormat(RichTextBox richTextBox, System.Windows.Forms.DataFormats.Format format)
	{
		richTextBox.Paste(format);
	}

	internal static bool IsBold(System.Drawing.Font font) => font.Bold;

	internal static bool IsItalic(System.Drawing.Font font) => font.Italic;

	internal static bool IsUnderline(System.Drawing.Font font) => font.Underline;

	internal static HorizontalAlignment GetSelectionAlignment(RichTextBox richTextBox) => richTextBox.SelectionAlignment;

	internal static bool IsSelectionBullet(RichTextBox richTextBox) => richTextBox.SelectionBullet;

	/// <summary>
	/// Setting Cancel to true stops the pending action, for example a form that is about to close.
	/// </summary>
	internal static void SetCancel(CancelEventArgs e, bool value)
	{
		e.Cancel = value;
	}

	internal static bool IsChecked(CheckBox checkBox) => checkBox.Checked;

	internal static void StopTimer(Timer timer)
	{
		timer.Stop();
	}

	internal static Icon CreateIconFromFile(string path) => new Icon(path);

	internal static void SetIcon(System.Windows.Forms.Form form, Icon icon)
	{
		form.Icon = icon;
	}

	/// <summary>
	/// Invalidates the control and its children and repaints them right away, not on the next
	/// message loop pass.
	/// </summary>
	internal static void RefreshControl(Control control)
	{
		control.Refresh();
	}

	/// <summary>
	/// Closes the application and starts a new instance with the same command line.
	/// </summary>
	internal static void RestartApplication()
	{
		Application.Restart();
	}

	/// <summary>
	/// The reader fetches the address lazily as it reads and must be disposed to release the
	/// stream.
	/// </summary>
	internal static XmlTextReader CreateXmlTextReader(string url) => new XmlTextReader(url);
	#endregion
}
