using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using AForge.Video;
using AForge.Video.DirectShow;
using Microsoft.Win32;

public partial class DownloadForm : Form
{
	internal static void SetButtonFlatStyle(ButtonBase button, FlatStyle style)
	{
		button.FlatStyle = style;
	}

	internal static FlatButtonAppearance GetFlatAppearance(ButtonBase button)
	{
		return button.FlatAppearance;
	}

	internal static void SetFlatButtonBorderSize(FlatButtonAppearance appearance, int size)
	{
		appearance.BorderSize = size;
	}

	internal static void SetFlatButtonBorderColor(FlatButtonAppearance appearance, Color color)
	{
		appearance.BorderColor = color;
	}

	internal static Color GetButtonFaceColor()
	{
		return SystemColors.ButtonFace;
	}

	internal static void SetControlBackColor(Control control, Color color)
	{
		control.BackColor = color;
	}

	internal static void SetControlForeColor(Control control, Color color)
	{
		control.ForeColor = color;
	}

	internal static void SetUseVisualStyleBackColor(ButtonBase button, bool value)
	{
		button.UseVisualStyleBackColor = value;
	}

	internal static Color GetActiveCaptionColor()
	{
		return SystemColors.ActiveCaption;
	}

	internal static Color GetControlTextColor()
	{
		return SystemColors.ControlText;
	}

	internal static string GetStartupPath()
	{
		return Application.StartupPath;
	}

	internal static string ConcatStrings(string first, string second)
	{
		return first + second;
	}

	internal static FlatStyle GetButtonFlatStyle(ButtonBase button)
	{
		return button.FlatStyle;
	}

	internal static bool Is64BitOperatingSystem()
	{
		return Environment.Is64BitOperatingSystem;
	}

	internal static void SetFileAttributes(string path, FileAttributes attributes)
	{
		File.SetAttributes(path, attributes);
	}

	internal static WebClient CreateWebClient()
	{
		return new WebClient();
	}

	internal static void AddDownloadFileCompletedHandler(WebClient client, AsyncCompletedEventHandler handler)
	{
		client.DownloadFileCompleted += handler;
	}

	internal static void AddDownloadProgressHandler(WebClient client, DownloadProgressChangedEventHandler handler)
	{
		client.DownloadProgressChanged += handler;
	}

	internal static void StartStopwatch(Stopwatch stopwatch)
	{
		stopwatch.Start();
	}

	internal static Uri CreateUri(string uriString)
	{
		return new Uri(uriString);
	}

	internal static void StartFileDownload(WebClient client, Uri address, string fileName)
	{
		client.DownloadFileAsync(address, fileName);
	}

	internal static long GetTotalBytesToReceive(DownloadProgressChangedEventArgs e)
	{
		return e.TotalBytesToReceive;
	}

	internal static void ResetStopwatch(Stopwatch stopwatch)
	{
		stopwatch.Reset();
	}

	internal static FileInfo CreateFileInfo(string path)
	{
		return new FileInfo(path);
	}

	internal static long GetFileLength(FileInfo file)
	{
		return file.Length;
	}

	internal static void SetFileLastWriteTime(string path, DateTime time)
	{
		File.SetLastWriteTime(path, time);
	}

	internal static bool StringContains(string text, string value)
	{
		return text.Contains(value);
	}

	internal static int IndexOfFrom(string text, string value, int startIndex)
	{
		return text.IndexOf(value, startIndex);
	}

	internal static int GetStringLength(string text)
	{
		return text.Length;
	}

	internal static string GetSubstring(string text, int startIndex, int length)
	{
		return text.Substring(startIndex, length);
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

	internal static FileInfo[] GetFilesFiltered(DirectoryInfo directory, string searchPattern, SearchOption option)
	{
		return directory.GetFiles(searchPattern, option);
	}

	internal static void SetLastWriteTime(FileSystemInfo info, DateTime time)
	{
		info.LastWriteTime = time;
	}

	internal static bool FileSystemInfoExists(FileSystemInfo info)
	{
		return info.Exists;
	}

	internal static WebRequest CreateWebRequest(string url)
	{
		return WebRequest.Create(url);
	}

	internal static void SetRequestMethod(WebRequest request, string method)
	{
		request.Method = method;
	}

	internal static void SetRequestTimeout(WebRequest request, int timeout)
	{
		request.Timeout = timeout;
	}

	internal static WebResponse GetWebResponse(WebRequest request)
	{
		return request.GetResponse();
	}

	internal static DateTime GetLastModified(HttpWebResponse response)
	{
		return response.LastModified;
	}

	internal static DateTime GetLastWriteTime(FileSystemInfo info)
	{
		return info.LastWriteTime;
	}

	internal static void SetUserAgent(HttpWebRequest request, string userAgent)
	{
		request.UserAgent = userAgent;
	}

	internal static void SetReferer(HttpWebRequest request, string referer)
	{
		request.Referer = referer;
	}

	internal static NetworkCredential CreateNetworkCredential(string userName, string password)
	{
		return new NetworkCredential(userName, password);
	}

	internal static void SetRequestCredentials(WebRequest request, ICredentials credentials)
	{
		request.Credentials = credentials;
	}

	internal static long GetContentLength(WebResponse response)
	{
		return response.ContentLength;
	}

	internal static long GetFileSize(FileInfo file)
	{
		return file.Length;
	}

	internal static IEnumerable<string> EnumerateFileSystemEntries(string path)
	{
		return Directory.EnumerateFileSystemEntries(path);
	}

	internal static DirectoryInfo CreateDirectory(string path)
	{
		return Directory.CreateDirectory(path);
	}

	internal static string ToUpperCase(string text)
	{
		return text.ToUpper();
	}

	internal static bool StringEquals(string first, string second)
	{
		return first == second;
	}

	internal static RegistryKey OpenSubKeyWithWriteAccess(RegistryKey key, string name, bool writable)
	{
		return key.OpenSubKey(name, writable);
	}

	internal static InvalidOperationException CreateInvalidOperationException(string message)
	{
		return new InvalidOperationException(message);
	}

	internal static object GetRegistryValue(RegistryKey key, string name)
	{
		return key.GetValue(name);
	}

	internal static string[] GetDirectories(string path)
	{
		return Directory.GetDirectories(path);
	}

	internal static bool StringNotEquals(string first, string second)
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

	internal static string GetPathRoot(string path)
	{
		return Path.GetPathRoot(path);
	}

	internal static string RemoveSubstring(string text, int startIndex, int count)
	{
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

	internal static void SetRedirectStandardOutput(ProcessStartInfo startInfo, bool value)
	{
		startInfo.RedirectStandardOutput = value;
	}

	internal static Process StartProcess(ProcessStartInfo startInfo)
	{
		return Process.Start(startInfo);
	}

	internal static StreamReader GetStandardOutput(Process process)
	{
		return process.StandardOutput;
	}

	internal static string[] SplitString(string text, char[] separators)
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

	internal static Process[] GetProcessesByName(string name)
	{
		return Process.GetProcessesByName(name);
	}

	internal static void KillProcess(Process process)
	{
		process.Kill();
	}

	/// <summary>Kills the process; one that has already ended or cannot be stopped is left, so a loop over several goes on.</summary>
	internal static void TryKillProcess(Process process)
	{
		try
		{
			process.Kill();
		}
		catch (Exception)
		{
		}
	}

	internal static void SetCreateNoWindow(ProcessStartInfo startInfo, bool value)
	{
		startInfo.CreateNoWindow = value;
	}

	internal static string ConcatThreeStrings(string first, string second, string third)
	{
		return first + second + third;
	}

	internal static RegistryKey OpenRemoteRegistryKey(RegistryHive hive, string machineName)
	{
		return RegistryKey.OpenRemoteBaseKey(hive, machineName);
	}

	internal static string ObjectToString(object value)
	{
		return value.ToString();
	}

	internal static long ToInt64(string value)
	{
		return Convert.ToInt64(value);
	}

	internal static TcpClient CreateTcpClient(string host, int port)
	{
		return new TcpClient(host, port);
	}

	internal static WebRequest CreateWebRequestFromUri(Uri uri)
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

	internal static Stream OpenReadStream(WebClient client, string address)
	{
		return client.OpenRead(address);
	}

	internal static void CloseStream(Stream stream)
	{
		stream.Close();
	}

	internal static string ReplaceString(string text, string oldValue, string newValue)
	{
		return text.Replace(oldValue, newValue);
	}

	internal static void SetWorkingDirectory(ProcessStartInfo startInfo, string directory)
	{
		startInfo.WorkingDirectory = directory;
	}

	internal static WebHeaderCollection GetWebHeaders(WebClient client)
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

	internal static bool IsStartElement(XmlReader reader)
	{
		return reader.IsStartElement();
	}

	internal static string GetXmlReaderName(XmlReader reader)
	{
		return reader.Name;
	}

	internal static string GetXmlReaderAttribute(XmlReader reader, string name)
	{
		return reader[name];
	}

	internal static bool ReadXmlNode(XmlReader reader)
	{
		return reader.Read();
	}

	internal static XmlNodeList SelectXmlNodes(XmlNode node, string xpath)
	{
		return node.SelectNodes(xpath);
	}

	internal static IEnumerator GetNodeListEnumerator(XmlNodeList nodes)
	{
		return nodes.GetEnumerator();
	}

	internal static object GetEnumeratorCurrent(IEnumerator enumerator)
	{
		return enumerator.Current;
	}

	internal static XmlAttributeCollection GetXmlAttributes(XmlNode node)
	{
		return node.Attributes;
	}

	internal static XmlAttribute GetXmlAttributeByName(XmlAttributeCollection attributes, string name)
	{
		return attributes[name];
	}

	internal static string GetXmlNodeValue(XmlNode node)
	{
		return node.Value;
	}

	internal static void SetXmlNodeValue(XmlNode node, string value)
	{
		node.Value = value;
	}

	internal static void SaveXmlDocument(XmlDocument document, string fileName)
	{
		document.Save(fileName);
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

	internal static RegistryKey OpenRegistrySubKey(RegistryKey key, string name)
	{
		return key.OpenSubKey(name);
	}

	internal static int ObjectToInt32(object value)
	{
		return Convert.ToInt32(value);
	}

	internal static ManagementObjectSearcher CreateManagementSearcher(string query)
	{
		return new ManagementObjectSearcher(query);
	}

	internal static ManagementObjectCollection GetManagementObjects(ManagementObjectSearcher searcher)
	{
		return searcher.Get();
	}

	internal static ManagementObjectCollection.ManagementObjectEnumerator GetManagementEnumerator(ManagementObjectCollection collection)
	{
		return collection.GetEnumerator();
	}

	internal static ManagementBaseObject GetManagementCurrent(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
	{
		return enumerator.Current;
	}

	internal static object GetManagementProperty(ManagementBaseObject managementObject, string propertyName)
	{
		return managementObject[propertyName];
	}

	internal static bool MoveNextManagement(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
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
		return file.Open(mode, access, share);
	}

	internal static bool GetControlEnabled(Control control)
	{
		return control.Enabled;
	}

	internal static bool GetToolStripItemEnabled(ToolStripItem item)
	{
		return item.Enabled;
	}

	internal static void SetToolStripItemEnabled(ToolStripItem item, bool enabled)
	{
		item.Enabled = enabled;
	}

	internal static ManagementObjectCollection GetSearcherObjects(ManagementObjectSearcher searcher)
	{
		return searcher.Get();
	}

	internal static string ToLowerInvariantText(string text)
	{
		return text.ToLowerInvariant();
	}

	internal static ManagementObjectCollection GetRelatedObjects(ManagementObject managementObject, string relatedClass)
	{
		return managementObject.GetRelated(relatedClass);
	}

	internal static bool StringStartsWith(string text, string value)
	{
		return text.StartsWith(value);
	}

	internal static void SetTimerEnabled(System.Windows.Forms.Timer timer, bool enabled)
	{
		timer.Enabled = enabled;
	}

	internal static void SetCheckBoxChecked(CheckBox checkBox, bool isChecked)
	{
		checkBox.Checked = isChecked;
	}

	internal static void SetControlVisible(Control control, bool visible)
	{
		control.Visible = visible;
	}

	internal static ManagementObjectSearcher CreateManagementSearcherWithQuery(string scope, string query)
	{
		return new ManagementObjectSearcher(scope, query);
	}

	internal static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
	{
		return MessageBox.Show(text, caption, buttons, icon);
	}

	internal static string ConvertToString(object value)
	{
		return Convert.ToString(value);
	}

	internal static int DoubleToInt32(double value)
	{
		return Convert.ToInt32(value);
	}

	internal static Process StartProcessByName(string fileName)
	{
		return Process.Start(fileName);
	}

	internal static int GetTabSelectedIndex(System.Windows.Forms.TabControl tabControl)
	{
		return tabControl.SelectedIndex;
	}

	internal static System.Windows.Forms.TabControl.TabPageCollection GetTabPages(System.Windows.Forms.TabControl tabControl)
	{
		return tabControl.TabPages;
	}

	internal static TabPage GetTabPageAt(System.Windows.Forms.TabControl.TabPageCollection pages, int index)
	{
		return pages[index];
	}

	internal static Control.ControlCollection GetControlControls(Control control)
	{
		return control.Controls;
	}

	internal static void AddControl(System.Windows.Forms.Control.ControlCollection controls, Control control)
	{
		controls.Add(control);
	}

	internal static void ClickButton(Button button)
	{
		button.PerformClick();
	}

	internal static string ConcatFourStrings(string first, string second, string third, string fourth)
	{
		return first + second + third + fourth;
	}

	internal static DialogResult ShowMessageBoxFull(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath)
	{
		return MessageBox.Show(text, caption, buttons, icon, defaultButton, options, helpFilePath);
	}

	internal static long GetBytesReceived(DownloadProgressChangedEventArgs e)
	{
		return e.BytesReceived;
	}

	internal static TimeSpan GetStopwatchElapsed(Stopwatch stopwatch)
	{
		return stopwatch.Elapsed;
	}

	internal static bool IsDownloadCancelled(AsyncCompletedEventArgs e)
	{
		return e.Cancelled;
	}

	internal static void SetProgressValue(ProgressBar progressBar, int value)
	{
		progressBar.Value = value;
	}

	internal static string DownloadString(WebClient client, string address)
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

	internal static bool IsGroupSuccess(System.Text.RegularExpressions.Group group)
	{
		return group.Success;
	}

	internal static string GetControlText(Control control)
	{
		return control.Text;
	}

	internal static FileStream CreateFile(string path)
	{
		return File.Create(path);
	}

	internal static void SetFormStartPosition(System.Windows.Forms.Form form, FormStartPosition position)
	{
		form.StartPosition = position;
	}

	internal static DialogResult ShowFormDialog(System.Windows.Forms.Form form)
	{
		return form.ShowDialog();
	}

	internal static Process StartProcessWithArgs(string fileName, string arguments)
	{
		return Process.Start(fileName, arguments);
	}

	internal static DialogResult ShowMessage(string text)
	{
		return MessageBox.Show(text);
	}

	internal static string GetSelectedPath(FolderBrowserDialog dialog)
	{
		return dialog.SelectedPath;
	}

	internal static void SetSelectedTab(System.Windows.Forms.TabControl tabControl, TabPage page)
	{
		tabControl.SelectedTab = page;
	}

	internal static StreamWriter CreateStreamWriter(string path, bool append)
	{
		return new StreamWriter(path, append);
	}

	internal static AppDomain GetCurrentAppDomain()
	{
		return AppDomain.CurrentDomain;
	}

	internal static string GetAppDomainFriendlyName(AppDomain domain)
	{
		return domain.FriendlyName;
	}

	internal static void WriteLineText(TextWriter writer, string text)
	{
		writer.WriteLine(text);
	}

	internal static void CloseWriter(TextWriter writer)
	{
		writer.Close();
	}

	internal static void SetWindowStyle(ProcessStartInfo startInfo, ProcessWindowStyle style)
	{
		startInfo.WindowStyle = style;
	}

	internal static void SetAllowAutoRedirect(HttpWebRequest request, bool allow)
	{
		request.AllowAutoRedirect = allow;
	}

	internal static WebHeaderCollection GetResponseHeaders(WebResponse response)
	{
		return response.Headers;
	}

	internal static string GetNameValue(NameValueCollection collection, string name)
	{
		return collection[name];
	}

	internal static void CloseWebResponse(WebResponse response)
	{
		response.Close();
	}

	internal static Keys GetKeyCode(KeyEventArgs e)
	{
		return e.KeyCode;
	}

	internal static object GetSelectedItem(ListBox listBox)
	{
		return listBox.SelectedItem;
	}

	internal static string GetItemText(ListControl listControl, object item)
	{
		return listControl.GetItemText(item);
	}

	internal static void SetSuppressKeyPress(KeyEventArgs e, bool value)
	{
		e.SuppressKeyPress = value;
	}

	internal static void SetHandled(KeyEventArgs e, bool value)
	{
		e.Handled = value;
	}

	internal static bool FocusControl(Control control)
	{
		return control.Focus();
	}

	internal static ListBox.ObjectCollection GetListItems(ListBox listBox)
	{
		return listBox.Items;
	}

	internal static bool IsNullOrEmptyString(string text)
	{
		return string.IsNullOrEmpty(text);
	}

	internal static void SetSelectedItem(ListBox listBox, object item)
	{
		listBox.SelectedItem = item;
	}

	internal static void CopyFile(string sourceFileName, string destFileName, bool overwrite)
	{
		File.Copy(sourceFileName, destFileName, overwrite);
	}

	internal static string GetXmlAttributeValue(XmlReader reader, string name)
	{
		return reader.GetAttribute(name);
	}

	internal static bool ContainsItem(ListBox.ObjectCollection items, object item)
	{
		return items.Contains(item);
	}

	internal static bool ReadToFollowing(XmlReader reader, string name)
	{
		return reader.ReadToFollowing(name);
	}

	internal static IEnumerable<string> EnumerateFilePaths(string path, string searchPattern, SearchOption option)
	{
		return Directory.EnumerateFiles(path, searchPattern, option);
	}

	internal static string GetFileNameFromPath(string path)
	{
		return Path.GetFileName(path);
	}

	internal static string GetDirectoryNameFromPath(string path)
	{
		return Path.GetDirectoryName(path);
	}

	internal static void WaitForProcessExit(Process process)
	{
		process.WaitForExit();
	}

	internal static string GetSpecialFolderPath(Environment.SpecialFolder folder)
	{
		return Environment.GetFolderPath(folder);
	}

	internal static int GetListSelectedIndex(ListControl listControl)
	{
		return listControl.SelectedIndex;
	}

	internal static FilterInfo GetFilterInfo(FilterInfoCollection filters, int index)
	{
		return filters[index];
	}

	internal static string GetMonikerString(FilterInfo filter)
	{
		return filter.MonikerString;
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

	internal static Bitmap GetFrameBitmap(NewFrameEventArgs e)
	{
		return e.Frame;
	}

	internal static object CloneImage(Image image)
	{
		return image.Clone();
	}

	internal static void SetPictureBoxImage(PictureBox pictureBox, Image image)
	{
		pictureBox.Image = image;
	}

	internal static bool IsCaptureRunning(VideoCaptureDevice device)
	{
		return device.IsRunning;
	}

	internal static void StopVideoCapture(VideoCaptureDevice device)
	{
		device.Stop();
	}

	internal static SaveFileDialog CreateSaveFileDialog()
	{
		return new SaveFileDialog();
	}

	internal static void SetDialogFilter(FileDialog dialog, string filter)
	{
		dialog.Filter = filter;
	}

	internal static void SetFilterIndex(FileDialog dialog, int index)
	{
		dialog.FilterIndex = index;
	}

	internal static void SetOverwritePrompt(SaveFileDialog dialog, bool prompt)
	{
		dialog.OverwritePrompt = prompt;
	}

	internal static string GetDialogFileName(FileDialog dialog)
	{
		return dialog.FileName;
	}

	internal static void SaveRichTextFile(System.Windows.Forms.RichTextBox richTextBox, string path, RichTextBoxStreamType streamType)
	{
		richTextBox.SaveFile(path, streamType);
	}

	internal static void ClickToolStripItem(ToolStripItem item)
	{
		item.PerformClick();
	}

	internal static System.Windows.Forms.Timer CreateTimer()
	{
		return new System.Windows.Forms.Timer();
	}

	internal static void SetTimerInterval(System.Windows.Forms.Timer timer, int interval)
	{
		timer.Interval = interval;
	}

	internal static void AddTimerTickHandler(System.Windows.Forms.Timer timer, EventHandler handler)
	{
		timer.Tick += handler;
	}

	internal static void StartTimer(System.Windows.Forms.Timer timer)
	{
		timer.Start();
	}

	internal static OpenFileDialog CreateOpenFileDialog()
	{
		return new OpenFileDialog();
	}

	internal static void LoadRichTextFile(System.Windows.Forms.RichTextBox richTextBox, string path, RichTextBoxStreamType streamType)
	{
		richTextBox.LoadFile(path, streamType);
	}

	internal static Font GetSelectionFont(System.Windows.Forms.RichTextBox richTextBox)
	{
		return richTextBox.SelectionFont;
	}

	internal static object GetComboSelectedItem(ToolStripComboBox comboBox)
	{
		return comboBox.SelectedItem;
	}

	internal static float ToSingle(string value)
	{
		return Convert.ToSingle(value);
	}

	internal static FontFamily GetFontFamily(Font font)
	{
		return font.FontFamily;
	}

	internal static FontStyle GetFontStyle(Font font)
	{
		return font.Style;
	}

	internal static Font CreateFont(FontFamily family, float size, FontStyle style)
	{
		return new Font(family, size, style);
	}

	internal static void SetSelectionFont(System.Windows.Forms.RichTextBox richTextBox, Font font)
	{
		richTextBox.SelectionFont = font;
	}

	internal static DialogResult ShowMessageBoxSimple(string text, string caption)
	{
		return MessageBox.Show(text, caption);
	}

	internal static string GetToolStripItemText(ToolStripItem item)
	{
		return item.Text;
	}

	internal static FontDialog CreateFontDialog()
	{
		return new FontDialog();
	}

	internal static void SetFontDialogFont(FontDialog dialog, Font font)
	{
		dialog.Font = font;
	}

	internal static Font GetFontDialogFont(FontDialog dialog)
	{
		return dialog.Font;
	}

	internal static ColorDialog CreateColorDialog()
	{
		return new ColorDialog();
	}

	internal static Color GetSelectionColor(System.Windows.Forms.RichTextBox richTextBox)
	{
		return richTextBox.SelectionColor;
	}

	internal static void SetColorDialogColor(ColorDialog dialog, Color color)
	{
		dialog.Color = color;
	}

	internal static Color GetColorDialogColor(ColorDialog dialog)
	{
		return dialog.Color;
	}

	internal static void SetSelectionColor(System.Windows.Forms.RichTextBox richTextBox, Color color)
	{
		richTextBox.SelectionColor = color;
	}

	internal static string GetToolStripItemName(ToolStripItem item)
	{
		return item.Name;
	}

	internal static int IndexOfString(string text, string value)
	{
		return text.IndexOf(value);
	}

	internal static float GetFontSize(Font font)
	{
		return font.Size;
	}

	internal static void SetSelectionAlignment(System.Windows.Forms.RichTextBox richTextBox, HorizontalAlignment alignment)
	{
		richTextBox.SelectionAlignment = alignment;
	}

	internal static void SetToolStripButtonChecked(ToolStripButton button, bool isChecked)
	{
		button.Checked = isChecked;
	}

	internal static bool IsToolStripButtonChecked(ToolStripButton button)
	{
		return button.Checked;
	}

	internal static void SetSelectionBullet(System.Windows.Forms.RichTextBox richTextBox, bool bullet)
	{
		richTextBox.SelectionBullet = bullet;
	}

	internal static int GetSelectionIndent(System.Windows.Forms.RichTextBox richTextBox)
	{
		return richTextBox.SelectionIndent;
	}

	internal static void SetSelectionIndent(System.Windows.Forms.RichTextBox richTextBox, int indent)
	{
		richTextBox.SelectionIndent = indent;
	}

	internal static void SetDialogTitle(FileDialog dialog, string title)
	{
		dialog.Title = title;
	}

	internal static void SetDialogDefaultExt(FileDialog dialog, string extension)
	{
		dialog.DefaultExt = extension;
	}

	internal static Image LoadImageFromFile(string path)
	{
		return Image.FromFile(path);
	}

	internal static void SetClipboardData(object data)
	{
		Clipboard.SetDataObject(data);
	}

	internal static System.Windows.Forms.DataFormats.Format GetDataFormat(string format)
	{
		return DataFormats.GetFormat(format);
	}

	internal static bool CanPasteFormat(System.Windows.Forms.RichTextBox richTextBox, System.Windows.Forms.DataFormats.Format format)
	{
		return richTextBox.CanPaste(format);
	}

	internal static void PasteFormat(System.Windows.Forms.RichTextBox richTextBox, System.Windows.Forms.DataFormats.Format format)
	{
		richTextBox.Paste(format);
	}

	internal static bool IsFontBold(Font font)
	{
		return font.Bold;
	}

	internal static bool IsFontItalic(Font font)
	{
		return font.Italic;
	}

	internal static bool IsFontUnderline(Font font)
	{
		return font.Underline;
	}

	internal static HorizontalAlignment GetSelectionAlignment(System.Windows.Forms.RichTextBox richTextBox)
	{
		return richTextBox.SelectionAlignment;
	}

	internal static bool IsSelectionBullet(System.Windows.Forms.RichTextBox richTextBox)
	{
		return richTextBox.SelectionBullet;
	}

	internal static void SetCancel(CancelEventArgs e, bool cancel)
	{
		e.Cancel = cancel;
	}

	internal static bool IsCheckBoxChecked(CheckBox checkBox)
	{
		return checkBox.Checked;
	}

	internal static void StopTimer(System.Windows.Forms.Timer timer)
	{
		timer.Stop();
	}

	internal static Icon LoadIconFromFile(string path)
	{
		return new Icon(path);
	}

	internal static void SetFormIcon(System.Windows.Forms.Form form, Icon icon)
	{
		form.Icon = icon;
	}

	internal static void RefreshControl(Control control)
	{
		control.Refresh();
	}

	internal static void RestartApplication()
	{
		Application.Restart();
	}

	internal static XmlTextReader CreateXmlTextReader(string url)
	{
		XmlTextReader reader = new XmlTextReader(url);
		reader.XmlResolver = null;
		return reader;
	}

	internal static XmlNodeType MoveToContent(XmlReader reader)
	{
		return reader.MoveToContent();
	}

	internal static XmlNodeType GetXmlNodeType(XmlReader reader)
	{
		return reader.NodeType;
	}

	internal static bool HasXmlValue(XmlReader reader)
	{
		return reader.HasValue;
	}

	internal static string GetXmlReaderValue(XmlReader reader)
	{
		return reader.Value;
	}

	internal static Version CreateVersion(string version)
	{
		return new Version(version);
	}

	internal static void CloseXmlReader(XmlReader reader)
	{
		reader.Close();
	}

	internal static Assembly GetExecutingAssembly()
	{
		return Assembly.GetExecutingAssembly();
	}

	internal static AssemblyName GetAssemblyName(Assembly assembly)
	{
		return assembly.GetName();
	}

	internal static Version GetAssemblyVersion(AssemblyName assemblyName)
	{
		return assemblyName.Version;
	}

	internal static int CompareVersions(Version first, Version second)
	{
		return first.CompareTo(second);
	}

	internal static DialogResult ShowMessageBoxOwned(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
	{
		return MessageBox.Show(owner, text, caption, buttons, icon);
	}

	internal static void ExitEnvironment(int exitCode)
	{
		Environment.Exit(exitCode);
	}

	internal static Process GetCurrentProcess()
	{
		return Process.GetCurrentProcess();
	}

	internal static Version ParseVersion(string input)
	{
		return Version.Parse(input);
	}

	internal static bool VersionNotEquals(Version first, Version second)
	{
		return first != second;
	}

	internal static void StartFileDownloadWithState(WebClient client, Uri address, string fileName, object userToken)
	{
		client.DownloadFileAsync(address, fileName, userToken);
	}
}
