/*
 * Gives DownloadForm a set of internal static methods, each of which forwards one call or property
 * access to WinForms, System.Net, file and directory, registry, process, WMI, XML, AForge video
 * capture or rich text APIs. No fields or shared state are kept, and no method adds checks of its
 * own, so results, null handling and exceptions are exactly those of the wrapped member. Any
 * required call order is the wrapped objects' own: request properties are set before
 * GetWebResponse, event handlers are attached before an async download or capture starts, and
 * MoveNext must return true before Current is read.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Management;
using System.Diagnostics;
using System.Drawing;
using AForge.Video;
using AForge.Video.DirectShow;

public partial class DownloadForm : Form
{
    /// <summary>
    /// The color is stored on the FlatAppearance object and is only drawn while the button's
    /// FlatStyle is Flat; GetFlatStyle reads that setting back.
    /// </summary>
    static internal void SetButtonBorderColor(FlatButtonAppearance appearance, Color color)
    {
        appearance.BorderColor = color;
    }

    static internal Color GetButtonFaceColor()
    {
        return SystemColors.ButtonFace;
    }

    static internal void SetControlBackColor(Control control, Color color)
    {
        control.BackColor = color;
    }

    static internal void SetControlForeColor(Control control, Color color)
    {
        control.ForeColor = color;
    }

    /// <summary>
    /// When true and visual styles are enabled, the button paints its themed background instead of
    /// its BackColor, so this must be false for SetControlBackColor to show on a button.
    /// </summary>
    static internal void SetUseVisualStyleBackColor(ButtonBase button, bool value)
    {
        button.UseVisualStyleBackColor = value;
    }

    static internal Color GetActiveCaptionColor()
    {
        return SystemColors.ActiveCaption;
    }

    static internal Color GetControlTextColor()
    {
        return SystemColors.ControlText;
    }

    static internal string GetStartupPath()
    {
        return Application.StartupPath;
    }

    /// <summary>
    /// String concatenation treats a null operand as empty, so ConcatStrings(null, "x") returns "x"
    /// rather than throwing; the three- and four-part versions below behave the same way.
    /// </summary>
    static internal string ConcatStrings(string first, string second)
    {
        return first + second;
    }

    /// <summary>
    /// Reports the operating system's bitness, not the process's, so a 32-bit build running on
    /// 64-bit Windows still gets true.
    /// </summary>
    static internal bool Is64BitOs()
    {
        return Environment.Is64BitOperatingSystem;
    }

    static internal FlatStyle GetFlatStyle(ButtonBase button)
    {
        return button.FlatStyle;
    }

    /// <summary>
    /// Returns the index in the whole string, not relative to startIndex, or -1 if not found:
    /// IndexOfFrom("abcabc", "c", 3) gives 5. A startIndex greater than the length throws
    /// ArgumentOutOfRangeException, and the comparison uses the current culture.
    /// </summary>
    static internal int IndexOfFrom(string text, string value, int startIndex)
    {
        return text.IndexOf(value, startIndex);
    }

    static internal int GetStringLength(string text)
    {
        return text.Length;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException when startIndex + length passes the end; for example,
    /// GetSubstring("download", 2, 3) returns "wnl", while a length of 7 from index 2 would throw.
    /// </summary>
    static internal string GetSubstring(string text, int startIndex, int length)
    {
        return text.Substring(startIndex, length);
    }

    static internal void SetControlEnabled(Control control, bool enabled)
    {
        control.Enabled = enabled;
    }

    static internal void SetToolTipActive(ToolTip toolTip, bool active)
    {
        toolTip.Active = active;
    }

    static internal DirectoryInfo CreateDirectoryInfo(string path)
    {
        return new DirectoryInfo(path);
    }

    /// <summary>
    /// Builds the whole array before returning, and throws DirectoryNotFoundException if the
    /// directory is missing; AllDirectories recurses into every subfolder.
    /// </summary>
    static internal FileInfo[] GetDirectoryFiles(DirectoryInfo directory, string searchPattern, SearchOption searchOption)
    {
        return directory.GetFiles(searchPattern, searchOption);
    }

    /// <summary>
    /// Writes the timestamp straight to the file system rather than only to this object, so the
    /// file must already exist.
    /// </summary>
    static internal void SetLastWriteTime(FileSystemInfo info, DateTime time)
    {
        info.LastWriteTime = time;
    }

    static internal FileInfo CreateFileInfo(string path)
    {
        return new FileInfo(path);
    }

    /// <summary>
    /// Exists is cached when the info object first loads its data, so a file created or deleted
    /// afterwards is not seen until Refresh is called on that object.
    /// </summary>
    static internal bool FileSystemExists(FileSystemInfo info)
    {
        return info.Exists;
    }

    /// <summary>
    /// The returned type depends on the URL scheme; http and https give an HttpWebRequest, which
    /// callers must cast to before using SetUserAgent, SetReferer, SetReadWriteTimeout or
    /// SetAllowAutoRedirect.
    /// </summary>
    static internal WebRequest CreateWebRequest(string url)
    {
        return WebRequest.Create(url);
    }

    static internal void SetRequestMethod(WebRequest request, string method)
    {
        request.Method = method;
    }

    /// <summary>
    /// Timeout is in milliseconds and covers GetResponse and getting the request stream, not the
    /// later reading of the body, which ReadWriteTimeout governs.
    /// </summary>
    static internal void SetRequestTimeout(WebRequest request, int timeout)
    {
        request.Timeout = timeout;
    }

    static internal WebResponse GetWebResponse(WebRequest request)
    {
        // Blocks until headers arrive; an HTTP error status or a timeout is raised as
        // WebException, whose Status can then be read through GetWebExceptionStatus.
        return request.GetResponse();
    }

    /// <summary>
    /// If the server sends no Last-Modified header, HttpWebResponse reports the current time
    /// instead, so comparing it with GetLastWriteTime may then make the remote copy look newer.
    /// </summary>
    static internal DateTime GetLastModified(HttpWebResponse response)
    {
        return response.LastModified;
    }

    static internal DateTime GetLastWriteTime(FileSystemInfo info)
    {
        return info.LastWriteTime;
    }

    static internal void SetUserAgent(HttpWebRequest request, string userAgent)
    {
        request.UserAgent = userAgent;
    }

    static internal void SetReferer(HttpWebRequest request, string referer)
    {
        request.Referer = referer;
    }

    /// <summary>
    /// The hash object is disposable. A typical chain is ComputeHashBytes, then BytesToHexString,
    /// then ReplaceText to strip separators: the bytes 0x0A and 0xFF become "0A-FF" and then
    /// "0AFF".
    /// </summary>
    static internal System.Security.Cryptography.SHA256 CreateSha256()
    {
        return System.Security.Cryptography.SHA256.Create();
    }

    static internal byte[] ComputeHashBytes(System.Security.Cryptography.HashAlgorithm algorithm, byte[] data)
    {
        return algorithm.ComputeHash(data);
    }

    /// <summary>
    /// BitConverter writes uppercase hex pairs joined by dashes, so the result is three characters
    /// per byte minus one, e.g. 32 bytes give 95 characters.
    /// </summary>
    static internal string BytesToHexString(byte[] data)
    {
        return BitConverter.ToString(data);
    }

    static internal string ReplaceText(string text, string oldValue, string newValue)
    {
        return text.Replace(oldValue, newValue);
    }

    /// <summary>
    /// In milliseconds; applies to each read or write on the response stream, separately from the
    /// Timeout set by SetRequestTimeout.
    /// </summary>
    static internal void SetReadWriteTimeout(HttpWebRequest request, int timeout)
    {
        request.ReadWriteTimeout = timeout;
    }

    static internal Stream GetResponseStream(WebResponse response)
    {
        return response.GetResponseStream();
    }

    static internal Exception CreateException(string message)
    {
        return new Exception(message);
    }

    static internal MemoryStream CreateMemoryStream()
    {
        return new MemoryStream();
    }

    /// <summary>
    /// Copies from the source's current position to its end, so a stream that was partly read loses
    /// the bytes already consumed.
    /// </summary>
    static internal void CopyStream(Stream source, Stream destination)
    {
        source.CopyTo(destination);
    }

    /// <summary>
    /// ToArray copies every byte written regardless of the current Position, so there is no need to
    /// rewind after CopyStream.
    /// </summary>
    static internal byte[] GetMemoryStreamBytes(MemoryStream stream)
    {
        return stream.ToArray();
    }

    /// <summary>
    /// Loads the whole file into memory at once and throws FileNotFoundException if it does not
    /// exist.
    /// </summary>
    static internal byte[] ReadFileBytes(string path)
    {
        return File.ReadAllBytes(path);
    }

    /// <summary>
    /// Ordinal and case-sensitive: "ABC" and "abc" differ; StringsEqual below is its exact
    /// negation.
    /// </summary>
    static internal bool StringsDiffer(string first, string second)
    {
        return first != second;
    }

    static internal WebExceptionStatus GetWebExceptionStatus(WebException exception)
    {
        return exception.Status;
    }

    static internal DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        return MessageBox.Show(text, caption, buttons, icon);
    }

    static internal NetworkCredential CreateNetworkCredential(string userName, string password)
    {
        return new NetworkCredential(userName, password);
    }

    static internal void SetCredentials(WebRequest request, ICredentials credentials)
    {
        request.Credentials = credentials;
    }

    /// <summary>
    /// Returns -1 when the response has no Content-Length header, so it cannot be compared with
    /// GetFileLength until that case is ruled out.
    /// </summary>
    static internal long GetContentLength(WebResponse response)
    {
        return response.ContentLength;
    }

    static internal long GetFileLength(FileInfo file)
    {
        return file.Length;
    }

    /// <summary>
    /// Lazy: entries are produced during iteration, so enumerating only to see whether a folder is
    /// empty stops after the first item.
    /// </summary>
    static internal System.Collections.Generic.IEnumerable<string> EnumerateEntries(string path)
    {
        return Directory.EnumerateFileSystemEntries(path);
    }

    /// <summary>
    /// Creates every missing parent folder and does nothing if the path already exists, returning
    /// its DirectoryInfo either way.
    /// </summary>
    static internal DirectoryInfo CreateDirectoryPath(string path)
    {
        return Directory.CreateDirectory(path);
    }

    /// <summary>
    /// Uses the current culture's casing rules, unlike ToLowerText2 which uses the invariant
    /// culture, so the two are not exact inverses on every system.
    /// </summary>
    static internal string ToUpperText(string text)
    {
        return text.ToUpper();
    }

    static internal bool StringsEqual(string first, string second)
    {
        return first == second;
    }

    /// <summary>
    /// Returns null rather than throwing when the subkey is absent, so callers must test the result
    /// before GetRegistryValue; opening for write can throw if access is denied.
    /// </summary>
    static internal Microsoft.Win32.RegistryKey OpenRegistrySubKey(Microsoft.Win32.RegistryKey key, string name, bool writable)
    {
        return key.OpenSubKey(name, writable);
    }

    static internal InvalidOperationException CreateInvalidOperationException(string message)
    {
        return new System.InvalidOperationException(message);
    }

    /// <summary>
    /// Returns null when the value name is absent; otherwise the boxed type follows the registry
    /// type, such as string for REG_SZ or int for REG_DWORD.
    /// </summary>
    static internal object GetRegistryValue(Microsoft.Win32.RegistryKey key, string name)
    {
        return key.GetValue(name);
    }

    static internal string[] GetSubDirectories(string path)
    {
        return Directory.GetDirectories(path);
    }

    static internal ProcessStartInfo CreateProcessStartInfo()
    {
        return new ProcessStartInfo();
    }

    static internal string GetSystemDirectory()
    {
        return Environment.SystemDirectory;
    }

    /// <summary>
    /// Returns only the root part: "C:\\Windows\\System32" gives "C:\\". Combined with
    /// GetSystemDirectory this yields the system drive.
    /// </summary>
    static internal string GetPathRoot(string path)
    {
        return Path.GetPathRoot(path);
    }

    /// <summary>
    /// Throws if startIndex + count passes the end; RemoveText("C:\\", 2, 1) gives "C:".
    /// </summary>
    static internal string RemoveText(string text, int startIndex, int count)
    {
        return text.Remove(startIndex, count);
    }

    static internal void SetCreateNoWindow(ProcessStartInfo startInfo, bool value)
    {
        startInfo.CreateNoWindow = value;
    }

    static internal void SetUseShellExecute(ProcessStartInfo startInfo, bool value)
    {
        startInfo.UseShellExecute = value;
    }

    static internal void SetProcessFileName(ProcessStartInfo startInfo, string fileName)
    {
        startInfo.FileName = fileName;
    }

    static internal void SetProcessArguments(ProcessStartInfo startInfo, string arguments)
    {
        startInfo.Arguments = arguments;
    }

    /// <summary>
    /// Process.Start throws InvalidOperationException unless UseShellExecute was also set to false,
    /// which SetUseShellExecute must do first.
    /// </summary>
    static internal void SetRedirectStandardOutput(ProcessStartInfo startInfo, bool value)
    {
        startInfo.RedirectStandardOutput = value;
    }

    /// <summary>
    /// Can return null when no new process is started, so the result should be checked before
    /// GetStandardOutput or CloseProcess.
    /// </summary>
    static internal Process StartProcess(ProcessStartInfo startInfo)
    {
        return Process.Start(startInfo);
    }

    /// <summary>
    /// Only valid when RedirectStandardOutput was set before starting; read it through ReadTextLine
    /// until it returns null, then CloseTextReader and CloseProcess.
    /// </summary>
    static internal StreamReader GetStandardOutput(Process process)
    {
        return process.StandardOutput;
    }

    static internal string ConcatThreeStrings(string first, string second, string third)
    {
        return first + second + third;
    }

    /// <summary>
    /// Returns null at end of stream, which is the loop's stop condition; an empty line comes back
    /// as "" and must not be mistaken for the end.
    /// </summary>
    static internal string ReadTextLine(TextReader reader)
    {
        return reader.ReadLine();
    }

    static internal void CloseTextReader(TextReader reader)
    {
        reader.Close();
    }

    /// <summary>
    /// Close releases this object's handle but does not end the process; KillProcess does that.
    /// </summary>
    static internal void CloseProcess(Process process)
    {
        process.Close();
    }

    /// <summary>
    /// Opening another machine's hive needs the Remote Registry service and rights on that machine,
    /// and fails with an IOException or security exception otherwise.
    /// </summary>
    static internal Microsoft.Win32.RegistryKey OpenRemoteRegistryKey(Microsoft.Win32.RegistryHive hive, string machineName)
    {
        return Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(hive, machineName);
    }

    /// <summary>
    /// Throws NullReferenceException on null, unlike ObjectToStringValue, which returns an empty
    /// string for null.
    /// </summary>
    static internal string ObjectToString(object value)
    {
        return value.ToString();
    }

    /// <summary>
    /// A null string converts to 0, while non-numeric text throws FormatException and values
    /// outside the long range throw OverflowException.
    /// </summary>
    static internal long ParseToInt64(string value)
    {
        return Convert.ToInt64(value);
    }

    /// <summary>
    /// The constructor resolves the host and connects synchronously, throwing SocketException if
    /// nothing accepts on that port; the client must be disposed to free the socket.
    /// </summary>
    static internal System.Net.Sockets.TcpClient CreateTcpClient(string hostname, int port)
    {
        return new System.Net.Sockets.TcpClient(hostname, port);
    }

    static internal Uri CreateUri(string uriString)
    {
        return new Uri(uriString);
    }

    static internal WebRequest CreateWebRequestFromUri(Uri uri)
    {
        return WebRequest.Create(uri);
    }

    static internal string GetContentType(WebResponse response)
    {
        return response.ContentType;
    }

    /// <summary>
    /// Pair with LoadXmlDocument, SelectXmlNodes and SaveXmlDocument; changes made through
    /// SetXmlNodeValue reach disk only when SaveXmlDocument runs.
    /// </summary>
    static internal System.Xml.XmlDocument CreateXmlDocument()
    {
        return new System.Xml.XmlDocument();
    }

    static internal void LoadXmlDocument(System.Xml.XmlDocument document, string fileName)
    {
        document.Load(fileName);
    }

    static internal System.Net.WebClient CreateWebClient()
    {
        return new System.Net.WebClient();
    }

    /// <summary>
    /// Blocks until the response starts and returns an open stream that must be passed to
    /// CloseStream to release the connection.
    /// </summary>
    static internal Stream OpenReadStream(System.Net.WebClient client, string address)
    {
        return client.OpenRead(address);
    }

    static internal void CloseStream(Stream stream)
    {
        stream.Close();
    }

    static internal void SetWorkingDirectory(ProcessStartInfo startInfo, string directory)
    {
        startInfo.WorkingDirectory = directory;
    }

    /// <summary>
    /// Headers added here are sent with each later request made by the same client, so they must be
    /// added before the download call.
    /// </summary>
    static internal System.Net.WebHeaderCollection GetWebClientHeaders(System.Net.WebClient client)
    {
        return client.Headers;
    }

    static internal void AddNameValue(System.Collections.Specialized.NameValueCollection collection, string name, string value)
    {
        collection.Add(name, value);
    }

    static internal System.Xml.XmlReader CreateXmlReader(string inputUri)
    {
        return System.Xml.XmlReader.Create(inputUri);
    }

    /// <summary>
    /// Calls MoveToContent first, skipping whitespace and comments, and then reports whether the
    /// reader is on a start tag.
    /// </summary>
    static internal bool IsAtStartElement(System.Xml.XmlReader reader)
    {
        return reader.IsStartElement();
    }

    static internal string GetXmlNodeName(System.Xml.XmlReader reader)
    {
        return reader.Name;
    }

    /// <summary>
    /// Returns null when the current element lacks the attribute; GetXmlReaderAttribute below
    /// behaves the same way.
    /// </summary>
    static internal string GetXmlAttributeValue(System.Xml.XmlReader reader, string name)
    {
        return reader[name];
    }

    /// <summary>
    /// Returns false once the end of the document is reached, which ends the reading loop.
    /// </summary>
    static internal bool ReadXmlNode(System.Xml.XmlReader reader)
    {
        return reader.Read();
    }

    static internal System.Xml.XmlNodeList SelectXmlNodes(System.Xml.XmlNode node, string xpath)
    {
        return node.SelectNodes(xpath);
    }

    static internal System.Collections.IEnumerator GetNodeListEnumerator(System.Xml.XmlNodeList nodeList)
    {
        return nodeList.GetEnumerator();
    }

    /// <summary>
    /// Only valid after MoveNext has returned true; the object must be cast to XmlNode before
    /// GetXmlAttributes.
    /// </summary>
    static internal object GetEnumeratorCurrent(System.Collections.IEnumerator enumerator)
    {
        return enumerator.Current;
    }

    static internal System.Xml.XmlAttributeCollection GetXmlAttributes(System.Xml.XmlNode node)
    {
        return node.Attributes;
    }

    /// <summary>
    /// Returns null when the attribute is missing, and GetXmlNodeValue on that null then throws, so
    /// the result needs checking first.
    /// </summary>
    static internal System.Xml.XmlAttribute GetXmlAttributeByName(System.Xml.XmlAttributeCollection attributes, string name)
    {
        return attributes[name];
    }

    static internal string GetXmlNodeValue(System.Xml.XmlNode node)
    {
        return node.Value;
    }

    static internal void SetXmlNodeValue(System.Xml.XmlNode node, string value)
    {
        node.Value = value;
    }

    static internal void SaveXmlDocument(System.Xml.XmlDocument document, string fileName)
    {
        document.Save(fileName);
    }

    /// <summary>
    /// Major and Minor come from GetOsVersion; Windows 7, for example, reports 6.1, so comparing
    /// both numbers distinguishes releases that share a major version.
    /// </summary>
    static internal OperatingSystem GetOperatingSystem()
    {
        return Environment.OSVersion;
    }

    static internal PlatformID GetPlatformId(OperatingSystem os)
    {
        return os.Platform;
    }

    static internal Version GetOsVersion(OperatingSystem os)
    {
        return os.Version;
    }

    static internal int GetVersionMajor(Version version)
    {
        return version.Major;
    }

    static internal int GetVersionMinor(Version version)
    {
        return version.Minor;
    }

    /// <summary>
    /// Opens read-only; null when the subkey does not exist.
    /// </summary>
    static internal Microsoft.Win32.RegistryKey OpenRegistrySubKeySimple(Microsoft.Win32.RegistryKey key, string name)
    {
        return key.OpenSubKey(name);
    }

    /// <summary>
    /// A null object converts to 0; a string must hold a valid integer or FormatException is
    /// thrown.
    /// </summary>
    static internal int ParseToInt32(object value)
    {
        return Convert.ToInt32(value);
    }

    /// <summary>
    /// Each Get call runs the WQL query again, so GetManagementObjects and
    /// GetManagementObjectsFromSearcher both return fresh results and cost a full query.
    /// </summary>
    static internal System.Management.ManagementObjectSearcher CreateManagementSearcher(string queryString)
    {
        return new System.Management.ManagementObjectSearcher(queryString);
    }

    static internal ManagementObjectCollection GetManagementObjects(System.Management.ManagementObjectSearcher searcher)
    {
        return searcher.Get();
    }

    /// <summary>
    /// The enumerator starts before the first object; MoveManagementEnumerator must return true
    /// before GetManagementEnumeratorCurrent is read.
    /// </summary>
    static internal ManagementObjectCollection.ManagementObjectEnumerator GetManagementEnumerator(ManagementObjectCollection collection)
    {
        return collection.GetEnumerator();
    }

    static internal ManagementBaseObject GetManagementEnumeratorCurrent(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
    {
        return enumerator.Current;
    }

    /// <summary>
    /// Throws ManagementException if the class has no such property; a property that exists but is
    /// unset returns null.
    /// </summary>
    static internal object GetManagementPropertyValue(ManagementBaseObject managementObject, string propertyName)
    {
        return managementObject[propertyName];
    }

    static internal bool MoveManagementEnumerator(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
    {
        return enumerator.MoveNext();
    }

    static internal Process[] GetAllProcesses()
    {
        return Process.GetProcesses();
    }

    static internal string GetProcessName(Process process)
    {
        return process.ProcessName;
    }

    /// <summary>
    /// The share mode controls what other openers may do while this stream is open, and the stream
    /// must be disposed to release the file.
    /// </summary>
    static internal System.IO.FileStream OpenFileStream(FileInfo file, System.IO.FileMode mode, System.IO.FileAccess access, System.IO.FileShare share)
    {
        return file.Open(mode, access, share);
    }

    static internal bool GetControlEnabled(Control control)
    {
        return control.Enabled;
    }

    static internal bool GetToolStripItemEnabled(ToolStripItem item)
    {
        return item.Enabled;
    }

    static internal void SetToolStripItemEnabled(ToolStripItem item, bool enabled)
    {
        item.Enabled = enabled;
    }

    static internal ManagementObjectCollection GetManagementObjectsFromSearcher(System.Management.ManagementObjectSearcher searcher)
    {
        return searcher.Get();
    }

    /// <summary>
    /// Invariant lowercasing gives the same result on every system locale, which makes it fit for
    /// comparing names.
    /// </summary>
    static internal string ToLowerText2(string text)
    {
        return text.ToLowerInvariant();
    }

    /// <summary>
    /// Follows WMI associations from this object to instances of the named class, running a new
    /// query each call.
    /// </summary>
    static internal ManagementObjectCollection GetRelatedManagementObjects(ManagementObject managementObject, string relatedClass)
    {
        return managementObject.GetRelated(relatedClass);
    }

    /// <summary>
    /// Culture-sensitive and case-sensitive comparison against the start of the text.
    /// </summary>
    static internal bool StringStartsWith(string text, string value)
    {
        return text.StartsWith(value);
    }

    /// <summary>
    /// This is the Windows Forms Timer, whose Tick runs on the UI thread, so handlers may touch
    /// controls directly but block the UI while they run.
    /// </summary>
    static internal void SetTimerEnabled(Timer timer, bool enabled)
    {
        timer.Enabled = enabled;
    }

    static internal void SetCheckBoxChecked(CheckBox checkBox, bool isChecked)
    {
        checkBox.Checked = isChecked;
    }

    static internal void SetControlVisible(Control control, bool visible)
    {
        control.Visible = visible;
    }

    static internal System.Management.ManagementObjectSearcher CreateManagementSearcherWithScope(string scope, string queryString)
    {
        return new System.Management.ManagementObjectSearcher(scope, queryString);
    }

    static internal string ObjectToStringValue(object value)
    {
        return Convert.ToString(value);
    }

    /// <summary>
    /// Rounds to the nearest integer with ties going to the even one: 2.5 gives 2 and 3.5 gives 4.
    /// Values outside the int range throw OverflowException.
    /// </summary>
    static internal int DoubleToInt32(double value)
    {
        return Convert.ToInt32(value);
    }

    /// <summary>
    /// Uses the shell in .NET Framework, so a document or URL opens in its associated program; may
    /// return null if an existing process handles it.
    /// </summary>
    static internal Process StartProcessByPath(string fileName)
    {
        return Process.Start(fileName);
    }

    static internal int GetTabControlSelectedIndex(TabControl tabControl)
    {
        return tabControl.SelectedIndex;
    }

    static internal System.Windows.Forms.TabControl.TabPageCollection GetTabPages(TabControl tabControl)
    {
        return tabControl.TabPages;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException for an index at or past the tab count.
    /// </summary>
    static internal System.Windows.Forms.TabPage GetTabPageAt(System.Windows.Forms.TabControl.TabPageCollection tabPages, int index)
    {
        return tabPages[index];
    }

    static internal Control.ControlCollection GetControlCollection(Control control)
    {
        return control.Controls;
    }

    static internal void AddControlToCollection(Control.ControlCollection controls, Control control)
    {
        controls.Add(control);
    }

    /// <summary>
    /// Raises Click only when the button can be selected, so a disabled or hidden button does
    /// nothing.
    /// </summary>
    static internal void ClickButton(Button button)
    {
        button.PerformClick();
    }

    static internal string ConcatFourStrings(string first, string second, string third, string fourth)
    {
        return first + second + third + fourth;
    }

    /// <summary>
    /// The options argument can force right-to-left layout or show the box on the default desktop;
    /// the help path adds a Help button.
    /// </summary>
    static internal DialogResult ShowMessageWithOptions(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton, options, helpFilePath);
    }

    /// <summary>
    /// Both handlers must be attached before DownloadFileAsyncToPath, or events raised early are
    /// missed; they run on the synchronization context captured at start.
    /// </summary>
    static internal void AddDownloadFileCompletedHandler(System.Net.WebClient client, System.ComponentModel.AsyncCompletedEventHandler handler)
    {
        client.DownloadFileCompleted += handler;
    }

    static internal void AddDownloadProgressChangedHandler(System.Net.WebClient client, System.Net.DownloadProgressChangedEventHandler handler)
    {
        client.DownloadProgressChanged += handler;
    }

    static internal void StartStopwatch(System.Diagnostics.Stopwatch stopwatch)
    {
        stopwatch.Start();
    }

    /// <summary>
    /// Returns at once; progress and completion are reported only through the handlers attached
    /// above, and a failure shows up in the completed event rather than as an exception here.
    /// </summary>
    static internal void DownloadFileAsyncToPath(System.Net.WebClient client, Uri address, string fileName)
    {
        client.DownloadFileAsync(address, fileName);
    }

    /// <summary>
    /// With GetElapsedTime this gives a speed: 5,242,880 bytes after 2 seconds is 2,621,440 bytes
    /// per second, about 2.5 MB/s.
    /// </summary>
    static internal long GetBytesReceived(System.Net.DownloadProgressChangedEventArgs e)
    {
        return e.BytesReceived;
    }

    static internal TimeSpan GetElapsedTime(System.Diagnostics.Stopwatch stopwatch)
    {
        return stopwatch.Elapsed;
    }

    /// <summary>
    /// Stops the stopwatch and sets elapsed time to zero, so StartStopwatch must be called again
    /// before measuring the next download.
    /// </summary>
    static internal void ResetStopwatch(System.Diagnostics.Stopwatch stopwatch)
    {
        stopwatch.Reset();
    }

    /// <summary>
    /// True after the download was cancelled; a failure leaves this false and is reported through
    /// the event's Error instead.
    /// </summary>
    static internal bool IsAsyncCancelled(System.ComponentModel.AsyncCompletedEventArgs e)
    {
        return e.Cancelled;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException unless the value lies between the bar's Minimum and
    /// Maximum, so a percentage above 100 must be clamped first.
    /// </summary>
    static internal void SetProgressBarValue(ProgressBar progressBar, int value)
    {
        progressBar.Value = value;
    }

    /// <summary>
    /// Throws FileNotFoundException if the file does not exist, and like GetFileLength returns the
    /// size cached when the info object loaded.
    /// </summary>
    static internal long GetFileSize(FileInfo file)
    {
        return file.Length;
    }

    static internal void ShowControl(Control control)
    {
        control.Show();
    }

    static internal void ActivateForm(Form form)
    {
        form.Activate();
    }

    /// <summary>
    /// Synchronous: the calling thread, often the UI thread, waits until the whole body is read.
    /// </summary>
    static internal string DownloadStringContent(System.Net.WebClient client, string address)
    {
        return client.DownloadString(address);
    }

    static internal System.Text.RegularExpressions.Regex CreateRegex(string pattern)
    {
        return new System.Text.RegularExpressions.Regex(pattern);
    }

    /// <summary>
    /// Returns only the first match; when none is found the Match's Success is false and
    /// IsGroupSuccess reports that.
    /// </summary>
    static internal System.Text.RegularExpressions.Match MatchRegex(System.Text.RegularExpressions.Regex regex, string input)
    {
        return regex.Match(input);
    }

    static internal bool IsGroupSuccess(System.Text.RegularExpressions.Group group)
    {
        return group.Success;
    }

    static internal string GetControlText(Control control)
    {
        return control.Text;
    }

    static internal Process[] GetProcessesByName(string processName)
    {
        return Process.GetProcessesByName(processName);
    }

    /// <summary>
    /// Kill asks the system to end the process and returns without waiting; WaitForProcessExit
    /// blocks until it is gone.
    /// </summary>
    static internal void KillProcess(Process process)
    {
        process.Kill();
    }

    /// <summary>
    /// Overwrites any existing file and returns an open stream that keeps the file locked until it
    /// is disposed.
    /// </summary>
    static internal System.IO.FileStream CreateFileStream(string path)
    {
        return File.Create(path);
    }

    static internal void SetFormStartPosition(Form form, System.Windows.Forms.FormStartPosition position)
    {
        form.StartPosition = position;
    }

    /// <summary>
    /// Modal: blocks until the form closes and returns the DialogResult it set.
    /// </summary>
    static internal DialogResult ShowFormDialog(Form form)
    {
        return form.ShowDialog();
    }

    static internal Process StartProcessWithArguments(string fileName, string arguments)
    {
        return Process.Start(fileName, arguments);
    }

    static internal DialogResult ShowSimpleMessage(string text)
    {
        return MessageBox.Show(text);
    }

    /// <summary>
    /// If the second part is rooted it replaces the first: ("C:\\a", "b.txt") gives "C:\\a\\b.txt",
    /// but ("C:\\a", "D:\\b.txt") gives "D:\\b.txt".
    /// </summary>
    static internal string CombinePaths(string first, string second)
    {
        return Path.Combine(first, second);
    }

    static internal string GetSelectedFolderPath(System.Windows.Forms.FolderBrowserDialog dialog)
    {
        return dialog.SelectedPath;
    }

    static internal void SetSelectedTab(TabControl tabControl, System.Windows.Forms.TabPage tabPage)
    {
        tabControl.SelectedTab = tabPage;
    }

    /// <summary>
    /// With append false an existing file is truncated; the writer must be closed through
    /// CloseTextWriter to flush its buffer.
    /// </summary>
    static internal System.IO.StreamWriter CreateStreamWriter(string path, bool append)
    {
        return new System.IO.StreamWriter(path, append);
    }

    static internal AppDomain GetCurrentAppDomain()
    {
        return AppDomain.CurrentDomain;
    }

    static internal string GetAppDomainFriendlyName(AppDomain domain)
    {
        return domain.FriendlyName;
    }

    static internal void WriteTextLine(TextWriter writer, string text)
    {
        writer.WriteLine(text);
    }

    static internal void CloseTextWriter(TextWriter writer)
    {
        writer.Close();
    }

    static internal void SetProcessWindowStyle(ProcessStartInfo startInfo, System.Diagnostics.ProcessWindowStyle windowStyle)
    {
        startInfo.WindowStyle = windowStyle;
    }

    /// <summary>
    /// With redirects off, a 3xx response is returned as is, and its Location header can be read
    /// through GetWebResponseHeaders and GetNameValueItem.
    /// </summary>
    static internal void SetAllowAutoRedirect(HttpWebRequest request, bool allow)
    {
        request.AllowAutoRedirect = allow;
    }

    static internal System.Net.WebHeaderCollection GetWebResponseHeaders(WebResponse response)
    {
        return response.Headers;
    }

    /// <summary>
    /// Returns null when the header or key is absent; several values under one key come back
    /// comma-joined.
    /// </summary>
    static internal string GetNameValueItem(System.Collections.Specialized.NameValueCollection collection, string name)
    {
        return collection[name];
    }

    static internal void CloseWebResponse(WebResponse response)
    {
        response.Close();
    }

    static internal Keys GetKeyCode(KeyEventArgs e)
    {
        return e.KeyCode;
    }

    static internal object GetListBoxSelectedItem(ListBox listBox)
    {
        return listBox.SelectedItem;
    }

    static internal string GetListItemText(ListControl listControl, object item)
    {
        return listControl.GetItemText(item);
    }

    /// <summary>
    /// Setting SuppressKeyPress to true also sets Handled, and stops the KeyPress event from being
    /// raised for this key.
    /// </summary>
    static internal void SetSuppressKeyPress(KeyEventArgs e, bool value)
    {
        e.SuppressKeyPress = value;
    }

    static internal void SetKeyHandled(KeyEventArgs e, bool value)
    {
        e.Handled = value;
    }

    static internal bool FocusControl(Control control)
    {
        return control.Focus();
    }

    static internal ListBox.ObjectCollection GetListBoxItems(ListBox listBox)
    {
        return listBox.Items;
    }

    static internal bool IsNullOrEmptyText(string text)
    {
        return string.IsNullOrEmpty(text);
    }

    static internal void SetListBoxSelectedItem(ListBox listBox, object item)
    {
        listBox.SelectedItem = item;
    }

    /// <summary>
    /// With overwrite false an existing destination throws IOException.
    /// </summary>
    static internal void CopyFile(string sourceFileName, string destFileName, bool overwrite)
    {
        File.Copy(sourceFileName, destFileName, overwrite);
    }

    static internal string GetXmlReaderAttribute(System.Xml.XmlReader reader, string name)
    {
        return reader.GetAttribute(name);
    }

    static internal bool ContainsListItem(ListBox.ObjectCollection items, object item)
    {
        return items.Contains(item);
    }

    /// <summary>
    /// Moves forward to the next element with that name and returns false at end of document,
    /// leaving the reader at its end.
    /// </summary>
    static internal bool ReadToFollowingElement(System.Xml.XmlReader reader, string name)
    {
        return reader.ReadToFollowing(name);
    }

    /// <summary>
    /// Lazy like EnumerateEntries; with AllDirectories an unreadable subfolder throws during
    /// iteration, not at this call.
    /// </summary>
    static internal System.Collections.Generic.IEnumerable<string> EnumerateFilePaths(string path, string searchPattern, System.IO.SearchOption searchOption)
    {
        return Directory.EnumerateFiles(path, searchPattern, searchOption);
    }

    static internal string GetFileNameFromPath(string path)
    {
        return Path.GetFileName(path);
    }

    static internal string GetDirectoryNameFromPath(string path)
    {
        // Returns null for a root path such as "C:\\", so its result must be checked before
        // further path calls.
        return Path.GetDirectoryName(path);
    }

    static internal void WaitForProcessExit(Process process)
    {
        process.WaitForExit();
    }

    static internal string GetSpecialFolderPath(Environment.SpecialFolder folder)
    {
        return Environment.GetFolderPath(folder);
    }

    static internal int GetListControlSelectedIndex(ListControl listControl)
    {
        return listControl.SelectedIndex;
    }

    /// <summary>
    /// Index must be below the collection's count; the moniker string of the chosen entry is what
    /// CreateVideoCaptureDevice takes.
    /// </summary>
    static internal FilterInfo GetVideoFilterAt(FilterInfoCollection filters, int index)
    {
        return filters[index];
    }

    static internal string GetFilterMonikerString(FilterInfo filter)
    {
        return filter.MonikerString;
    }

    static internal VideoCaptureDevice CreateVideoCaptureDevice(string monikerString)
    {
        return new VideoCaptureDevice(monikerString);
    }

    /// <summary>
    /// Attach the handler before StartVideoCapture; AForge raises NewFrame on its own background
    /// thread, not the UI thread.
    /// </summary>
    static internal void AddNewFrameHandler(VideoCaptureDevice device, NewFrameEventHandler handler)
    {
        device.NewFrame += handler;
    }

    static internal void StartVideoCapture(VideoCaptureDevice device)
    {
        device.Start();
    }

    static internal Bitmap GetVideoFrameBitmap(NewFrameEventArgs e)
    {
        return e.Frame;
    }

    /// <summary>
    /// Returns a separate copy typed as object, which must be cast back to Image before
    /// SetPictureBoxImage.
    /// </summary>
    static internal object CloneImage(Image image)
    {
        return image.Clone();
    }

    static internal void SetPictureBoxImage(PictureBox pictureBox, Image image)
    {
        pictureBox.Image = image;
    }

    /// <summary>
    /// Check before StopVideoCapture so a device that never started is not stopped.
    /// </summary>
    static internal bool IsVideoCaptureRunning(VideoCaptureDevice device)
    {
        return device.IsRunning;
    }

    static internal void StopVideoCapture(VideoCaptureDevice device)
    {
        device.Stop();
    }

    static internal SaveFileDialog CreateSaveFileDialog()
    {
        return new SaveFileDialog();
    }

    /// <summary>
    /// The filter is pairs of description and pattern separated by bars, such as
    /// "Text|*.txt|All|*.*"; FilterIndex counts those pairs from 1.
    /// </summary>
    static internal void SetFileDialogFilter(FileDialog dialog, string filter)
    {
        dialog.Filter = filter;
    }

    static internal void SetFileDialogFilterIndex(FileDialog dialog, int index)
    {
        dialog.FilterIndex = index;
    }

    static internal void SetOverwritePrompt(SaveFileDialog dialog, bool value)
    {
        dialog.OverwritePrompt = value;
    }

    static internal string GetFileDialogFileName(FileDialog dialog)
    {
        return dialog.FileName;
    }

    /// <summary>
    /// The stream type chooses the format written, such as rich text or plain text;
    /// LoadRichTextFile must use a matching type to read it back.
    /// </summary>
    static internal void SaveRichTextFile(RichTextBox richTextBox, string path, RichTextBoxStreamType streamType)
    {
        richTextBox.SaveFile(path, streamType);
    }

    static internal void ClickToolStripItem(ToolStripItem item)
    {
        item.PerformClick();
    }

    static internal Timer CreateTimer()
    {
        return new Timer();
    }

    static internal void SetTimerInterval(Timer timer, int interval)
    {
        timer.Interval = interval;
    }

    static internal void AddTimerTickHandler(Timer timer, EventHandler handler)
    {
        timer.Tick += handler;
    }

    static internal void StartTimer(Timer timer)
    {
        timer.Start();
    }

    static internal OpenFileDialog CreateOpenFileDialog()
    {
        return new OpenFileDialog();
    }

    static internal void LoadRichTextFile(RichTextBox richTextBox, string path, RichTextBoxStreamType streamType)
    {
        richTextBox.LoadFile(path, streamType);
    }

    /// <summary>
    /// Returns null when the selection spans more than one font, so callers must check before
    /// GetFontFamily or GetFontStyle.
    /// </summary>
    static internal Font GetSelectionFont(RichTextBox richTextBox)
    {
        return richTextBox.SelectionFont;
    }

    static internal object GetToolStripComboBoxSelectedItem(ToolStripComboBox comboBox)
    {
        return comboBox.SelectedItem;
    }

    /// <summary>
    /// Parses with the current culture, so the decimal separator depends on the user's locale.
    /// </summary>
    static internal float ParseToSingle(string value)
    {
        return Convert.ToSingle(value);
    }

    static internal FontFamily GetFontFamily(Font font)
    {
        return font.FontFamily;
    }

    static internal FontStyle GetFontStyle(Font font)
    {
        return font.Style;
    }

    /// <summary>
    /// Creates a new font rather than changing one; for example, the old style combined with Bold
    /// gives a bold version of the current selection font.
    /// </summary>
    static internal Font CreateFont(FontFamily family, float size, FontStyle style)
    {
        return new Font(family, size, style);
    }

    static internal void SetSelectionFont(RichTextBox richTextBox, Font font)
    {
        richTextBox.SelectionFont = font;
    }

    static internal DialogResult ShowMessageWithCaption(string text, string caption)
    {
        return MessageBox.Show(text, caption);
    }

    static internal string GetToolStripItemText(ToolStripItem item)
    {
        return item.Text;
    }

    static internal FontDialog CreateFontDialog()
    {
        return new FontDialog();
    }

    static internal void SetFontDialogFont(FontDialog dialog, Font font)
    {
        dialog.Font = font;
    }

    static internal Font GetFontDialogFont(FontDialog dialog)
    {
        return dialog.Font;
    }

    static internal ColorDialog CreateColorDialog()
    {
        return new ColorDialog();
    }

    static internal Color GetSelectionColor(RichTextBox richTextBox)
    {
        return richTextBox.SelectionColor;
    }

    static internal void SetColorDialogColor(ColorDialog dialog, Color color)
    {
        dialog.Color = color;
    }

    static internal Color GetColorDialogColor(ColorDialog dialog)
    {
        return dialog.Color;
    }

    static internal void SetSelectionColor(RichTextBox richTextBox, Color color)
    {
        richTextBox.SelectionColor = color;
    }

    static internal string GetToolStripItemName(ToolStripItem item)
    {
        return item.Name;
    }

    static internal int IndexOfText(string text, string value)
    {
        return text.IndexOf(value);
    }

    /// <summary>
    /// Size is in the font's unit, normally points.
    /// </summary>
    static internal float GetFontSize(Font font)
    {
        return font.Size;
    }

    static internal void SetSelectionAlignment(RichTextBox richTextBox, HorizontalAlignment alignment)
    {
        richTextBox.SelectionAlignment = alignment;
    }

    static internal void SetToolStripButtonChecked(ToolStripButton button, bool isChecked)
    {
        button.Checked = isChecked;
    }

    static internal bool GetToolStripButtonChecked(ToolStripButton button)
    {
        return button.Checked;
    }

    static internal void SetSelectionBullet(RichTextBox richTextBox, bool bullet)
    {
        richTextBox.SelectionBullet = bullet;
    }

    /// <summary>
    /// Indentation is in pixels from the control's left edge.
    /// </summary>
    static internal int GetSelectionIndent(RichTextBox richTextBox)
    {
        return richTextBox.SelectionIndent;
    }

    static internal void SetSelectionIndent(RichTextBox richTextBox, int indent)
    {
        richTextBox.SelectionIndent = indent;
    }

    static internal void SetFileDialogTitle(FileDialog dialog, string title)
    {
        dialog.Title = title;
    }

    static internal void SetFileDialogDefaultExt(FileDialog dialog, string extension)
    {
        dialog.DefaultExt = extension;
    }

    /// <summary>
    /// Image.FromFile keeps the file locked until the image is disposed.
    /// </summary>
    static internal Image LoadImageFromFile(string path)
    {
        return Image.FromFile(path);
    }

    /// <summary>
    /// Used with GetDataFormat, CanPasteFormat and PasteFormat to place data, such as an image,
    /// into a RichTextBox through the clipboard.
    /// </summary>
    static internal void SetClipboardData(object data)
    {
        Clipboard.SetDataObject(data);
    }

    static internal DataFormats.Format GetDataFormat(string format)
    {
        return DataFormats.GetFormat(format);
    }

    static internal bool CanPasteFormat(RichTextBox richTextBox, DataFormats.Format format)
    {
        return richTextBox.CanPaste(format);
    }

    static internal void PasteFormat(RichTextBox richTextBox, DataFormats.Format format)
    {
        richTextBox.Paste(format);
    }

    static internal bool IsFontBold(Font font)
    {
        return font.Bold;
    }

    static internal bool IsFontItalic(Font font)
    {
        return font.Italic;
    }

    static internal bool IsFontUnderline(Font font)
    {
        return font.Underline;
    }

    static internal HorizontalAlignment GetSelectionAlignment(RichTextBox richTextBox)
    {
        return richTextBox.SelectionAlignment;
    }

    static internal bool GetSelectionBullet(RichTextBox richTextBox)
    {
        return richTextBox.SelectionBullet;
    }

    /// <summary>
    /// Setting Cancel to true in a FormClosing handler keeps the form open.
    /// </summary>
    static internal void SetCancelEventCancel(System.ComponentModel.CancelEventArgs e, bool cancel)
    {
        e.Cancel = cancel;
    }

    static internal bool GetCheckBoxChecked(CheckBox checkBox)
    {
        return checkBox.Checked;
    }

    static internal void StopTimer(Timer timer)
    {
        timer.Stop();
    }

    static internal Icon CreateIcon(string fileName)
    {
        return new Icon(fileName);
    }

    static internal void SetFormIcon(Form form, Icon icon)
    {
        form.Icon = icon;
    }

    static internal void RefreshControl(Control control)
    {
        control.Refresh();
    }

    /// <summary>
    /// Closes the application and starts a new instance with the same command line.
    /// </summary>
    static internal void RestartApplication()
    {
        Application.Restart();
    }

    /// <summary>
    /// Setting XmlResolver to null stops the reader from fetching external DTDs or entities named
    /// in the document.
    /// </summary>
    static internal System.Xml.XmlTextReader CreateXmlTextReader(string url)
    {
        return new System.Xml.XmlTextReader(url) { XmlResolver = null };
    }

    /// <summary>
    /// Skips whitespace, comments and processing instructions, then returns the node type found.
    /// </summary>
    static internal System.Xml.XmlNodeType MoveToXmlContent(System.Xml.XmlReader reader)
    {
        return reader.MoveToContent();
    }

    static internal System.Xml.XmlNodeType GetXmlNodeType(System.Xml.XmlReader reader)
    {
        return reader.NodeType;
    }

    static internal bool XmlReaderHasValue(System.Xml.XmlReader reader)
    {
        return reader.HasValue;
    }

    static internal string GetXmlReaderValue(System.Xml.XmlReader reader)
    {
        return reader.Value;
    }

    /// <summary>
    /// "1.2.3" gives Major 1, Minor 2, Build 3; fewer than two parts or non-numeric text throws.
    /// </summary>
    static internal Version CreateVersion(string version)
    {
        return new Version(version);
    }

    static internal void CloseXmlReader(System.Xml.XmlReader reader)
    {
        reader.Close();
    }

    /// <summary>
    /// This is the assembly holding this code, whose version CompareVersions can check against a
    /// parsed Version.
    /// </summary>
    static internal System.Reflection.Assembly GetExecutingAssembly()
    {
        return System.Reflection.Assembly.GetExecutingAssembly();
    }

    static internal System.Reflection.AssemblyName GetAssemblyName(System.Reflection.Assembly assembly)
    {
        return assembly.GetName();
    }

    static internal Version GetAssemblyNameVersion(System.Reflection.AssemblyName assemblyName)
    {
        return assemblyName.Version;
    }

    /// <summary>
    /// Negative when first is earlier: 1.2 compared with 1.3 is negative. An undefined part counts
    /// as lower than 0, so 1.2 compared with 1.2.0 is also negative.
    /// </summary>
    static internal int CompareVersions(Version first, Version second)
    {
        return first.CompareTo(second);
    }

    /// <summary>
    /// The owner window makes the message box modal to that window and centres it there.
    /// </summary>
    static internal DialogResult ShowMessageWithOwner(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        return MessageBox.Show(owner, text, caption, buttons, icon);
    }
}
