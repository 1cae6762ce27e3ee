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
using AForge.Video;
using AForge.Video.DirectShow;
using Microsoft.Win32;
using OpenHardwareMonitor.Hardware;

public partial class DownloadForm : Form
{
	private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		DateTime now;
		DateTime now2;
		if (GetAsyncError(e) == null)
		{
			try
			{
				LoadConfigXml(Module.bw<string>(2662611201u));
				SetToolStripItemEnabled(PrintStartToolButton, true);
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
				SetControlText(speedLabel2, Module.bw<string>(933747176u));
				SetControlText(percentLabel2, Module.bs<string>(4265007045u));
				SetControlText(messageLabel, "");
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3475324439u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3351012905u), fileName));
				}

				StreamWriter streamWriter = CreateStreamWriter(ConcatText(GetStartupPath(), Module.bt<string>(2090991996u)), false);
				try
				{
					WriteLineToWriter(streamWriter, ConcatThreeStrings(Module.bs<string>(503758018u), GetStartupPath(), Module.bu<string>(449140453u)));
					WriteLineToWriter(streamWriter, ConcatFourStrings(targetPath, Module.bs<string>(1855377434u), GetStartupPath(), Module.bs<string>(1135054408u)));
					CloseWriter(streamWriter);
				}
				finally
				{
					if (streamWriter != null)
					{
						DisposeObject(streamWriter);
					}
				}
				ProcessStartInfo startInfo = CreateProcessStartInfo();
				SetWindowStyle(startInfo, ProcessWindowStyle.Hidden);
				SetFileName(startInfo, ConcatText(GetStartupPath(), Module.bu<string>(2154333676u)));
				StartProcess(startInfo);

				while (!File.Exists(Application.StartupPath + Module.bt<string>(1262887291u)))
				{
					now = DateTime.Now;
					now2 = DateTime.Now;
					while (now2.Subtract(now).Seconds < 2)
					{
						SleepThread(1);
						now2 = DateTime.Now;
					}
				}
				while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bw<string>(1592303680u))))
				{
					now = DateTime.Now;
					now2 = DateTime.Now;
					while (now2.Subtract(now).Seconds < 2)
					{
						Thread.Sleep(1);
						now2 = DateTime.Now;
					}
				}

				StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bw<string>(1592303680u));
				try
				{
					logBox.Text += Module.bs<string>(4178611160u);
					logBox.Text = logBox.Text + Environment.NewLine + streamReader.ReadToEnd();
					streamReader.Close();
				}
				finally
				{
					if (streamReader != null)
					{
						((IDisposable)streamReader).Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				progressBar2.Value = 0;
				bytesLabel2.Text = Module.bt<string>(1955965242u);
				speedLabel2.Text = Module.bu<string>(3038667837u);
				percentLabel2.Text = Module.bs<string>(4265007045u);
				messageLabel.Text = "";
			}
		}
		else
		{
			MessageBox.Show(e.Error.Message);
			progressBar2.Value = 0;
			bytesLabel2.Text = Module.bs<string>(2743228669u);
			speedLabel2.Text = Module.bs<string>(3939600832u);
			percentLabel2.Text = Module.bu<string>(2562652918u);
			messageLabel.Text = "";
			PrintStartToolButton.Enabled = true;
		}
	}


	internal static DialogResult ShowCommonDialog(CommonDialog arg)
	{
		return arg.ShowDialog();
	}

	internal static void StartPrinting(PrintDocument arg)
	{
		arg.Print();
	}

	internal static int GetTextLength(TextBoxBase arg)
	{
		return arg.TextLength;
	}




	internal static int PrintPage(RichTextBoxPrintCtrl.RichTextBoxPrintCtrl arg, int font, int firstMarginInChars, PrintPageEventArgs ev)
	{
		return arg.Print(font, firstMarginInChars, ev);
	}


	internal static void SetHasMorePages(PrintPageEventArgs arg, bool value)
	{
		arg.HasMorePages = value;
	}


	internal static Stopwatch CreateStopwatch()
	{
		return new Stopwatch();
	}

	internal static string GetNewLine()
	{
		return Environment.NewLine;
	}

	internal static string ConcatStrings(string[] arg)
	{
		return string.Concat(arg);
	}

	internal static void SetDataSource(ListControl arg, object value)
	{
		arg.DataSource = value;
	}

	internal static void AddBeginPrintHandler(PrintDocument arg, PrintEventHandler value)
	{
		arg.BeginPrint += value;
	}

	internal static void AddPrintPageHandler(PrintDocument arg, PrintPageEventHandler value)
	{
		arg.PrintPage += value;
	}

	internal static void AddClickHandler(ToolStripItem arg, EventHandler value)
	{
		arg.Click += value;
	}

	internal static string[] GetCommandLineArgs()
	{
		return Environment.GetCommandLineArgs();
	}


	internal static Computer CreateComputer()
	{
		return new Computer();
	}

	internal static void OpenComputer(Computer arg)
	{
		arg.Open();
	}

	internal static void SetCpuEnabled(Computer arg, bool value)
	{
		arg.CPUEnabled = value;
	}

	internal static IHardware[] GetHardware(Computer arg)
	{
		return arg.Hardware;
	}


	internal static HardwareType GetHardwareType(IHardware arg)
	{
		return arg.HardwareType;
	}


	internal static ISensor[] GetSensors(IHardware arg)
	{
		return arg.Sensors;
	}


	internal static SensorType GetSensorType(ISensor arg)
	{
		return arg.SensorType;
	}

	internal static string GetExceptionMessage(Exception arg)
	{
		return arg.Message;
	}

	internal static DialogResult ShowMessage(string text)
	{
		return MessageBox.Show(text);
	}

	internal static void SetControlText(Control arg, string value)
	{
		arg.Text = value;
	}


	internal static void SetControlEnabled(Control arg, bool value)
	{
		arg.Enabled = value;
	}

	internal static IEnumerable<string> EnumerateFileSystemEntries(string path)
	{
		return Directory.EnumerateFileSystemEntries(path);
	}

	internal static bool DirectoryExists(string path)
	{
		return Directory.Exists(path);
	}

	internal static DirectoryInfo CreateDirectory(string path)
	{
		return Directory.CreateDirectory(path);
	}


	internal static string ToUpperText(string arg)
	{
		return arg.ToUpper();
	}


	internal static bool AreStringsEqual(string a, string b)
	{
		return a == b;
	}


	internal static RegistryKey OpenRegistrySubKey(RegistryKey arg, string name, bool writable)
	{
		return arg.OpenSubKey(name, writable);
	}


	internal static InvalidOperationException CreateInvalidOperation(string message)
	{
		return new InvalidOperationException(message);
	}


	internal static object GetRegistryValue(RegistryKey arg, string name)
	{
		return arg.GetValue(name);
	}


	internal static string[] GetDirectoryNames(string path)
	{
		return Directory.GetDirectories(path);
	}

	internal static void SleepThread(int value)
	{
		Thread.Sleep(value);
	}

	internal static void DeleteDirectory(string path, bool recursive)
	{
		Directory.Delete(path, recursive);
	}


	internal static string GetStartupPath()
	{
		return Application.StartupPath;
	}

	internal static string ConcatText(string a, string b)
	{
		return a + b;
	}

	internal static bool AreStringsDifferent(string a, string b)
	{
		return a != b;
	}

	internal static ProcessStartInfo CreateProcessStartInfo()
	{
		return new ProcessStartInfo();
	}

	internal static void SetFileName(ProcessStartInfo arg, string value)
	{
		arg.FileName = value;
	}


	internal static string GetSystemDirectory()
	{
		return Environment.SystemDirectory;
	}

	internal static string GetPathRoot(string path)
	{
		return Path.GetPathRoot(path);
	}


	internal static int GetStringLength(string arg)
	{
		return arg.Length;
	}


	internal static string RemoveSubstring(string strSource, int startIndex, int count)
	{
		return strSource.Remove(startIndex, count);
	}

	internal static void SetArguments(ProcessStartInfo arg, string value)
	{
		arg.Arguments = value;
	}

	internal static void SetUseShellExecute(ProcessStartInfo arg, bool value)
	{
		arg.UseShellExecute = value;
	}

	internal static void SetRedirectStandardOutput(ProcessStartInfo arg, bool value)
	{
		arg.RedirectStandardOutput = value;
	}

	internal static Process StartProcess(ProcessStartInfo arg)
	{
		return Process.Start(arg);
	}

	internal static StreamReader GetStandardOutput(Process arg)
	{
		return arg.StandardOutput;
	}

	internal static bool ContainsText(string arg, string value)
	{
		return arg.Contains(value);
	}

	internal static string[] SplitText(string arg, char[] separator)
	{
		return arg.Split(separator);
	}

	internal static string ReadLineFromReader(TextReader arg)
	{
		return arg.ReadLine();
	}

	internal static void CloseReader(TextReader arg)
	{
		arg.Close();
	}

	internal static void DisposeObject(IDisposable arg)
	{
		arg.Dispose();
	}

	internal static void CloseProcess(Process arg)
	{
		arg.Close();
	}

	internal static Process[] GetProcessesByName(string processName)
	{
		return Process.GetProcessesByName(processName);
	}

	internal static void KillProcess(Process arg)
	{
		arg.Kill();
	}

	internal static RegistryKey OpenRemoteRegistryKey(RegistryHive arg, string machineName)
	{
		return RegistryKey.OpenRemoteBaseKey(arg, machineName);
	}

	internal static string ConvertToString(object arg)
	{
		return arg.ToString();
	}

	internal static long ParseInt64(string value)
	{
		return Convert.ToInt64(value);
	}

	internal static TcpClient CreateTcpClient(string host, int port)
	{
		return new TcpClient(host, port);
	}

	internal static Uri CreateUri(string uriString)
	{
		return new Uri(uriString);
	}

	internal static WebRequest CreateWebRequest(Uri requestUri)
	{
		return WebRequest.Create(requestUri);
	}

	internal static void SetRequestMethod(WebRequest arg, string value)
	{
		arg.Method = value;
	}

	internal static void SetRequestTimeout(WebRequest arg, int value)
	{
		arg.Timeout = value;
	}

	internal static WebResponse GetWebResponse(WebRequest arg)
	{
		return arg.GetResponse();
	}

	internal static string GetContentType(WebResponse arg)
	{
		return arg.ContentType;
	}

	internal static XmlDocument CreateXmlDocument()
	{
		return new XmlDocument();
	}

	internal static void LoadXmlDocument(XmlDocument arg, string value)
	{
		arg.Load(value);
	}

	internal static WebClient CreateWebClient()
	{
		return new WebClient();
	}

	internal static Stream OpenReadStream(WebClient arg, string address)
	{
		return arg.OpenRead(address);
	}

	internal static void CloseStream(Stream arg)
	{
		arg.Close();
	}


	internal static string ReplaceText(string arg, string oldValue, string newValue)
	{
		return arg.Replace(oldValue, newValue);
	}


	internal static void SetWorkingDirectory(ProcessStartInfo arg, string value)
	{
		arg.WorkingDirectory = value;
	}


	internal static WebHeaderCollection GetWebHeaders(WebClient arg)
	{
		return arg.Headers;
	}

	internal static void AddNameValue(NameValueCollection arg, string name, string value)
	{
		arg.Add(name, value);
	}

	internal static XmlReader CreateXmlReader(string inputUri)
	{
		return XmlReader.Create(inputUri);
	}


	internal static bool IsStartElement(XmlReader arg)
	{
		return arg.IsStartElement();
	}

	internal static string GetXmlNodeName(XmlReader arg)
	{
		return arg.Name;
	}

	internal static string GetXmlAttribute(XmlReader arg, string name)
	{
		return arg[name];
	}

	internal static bool ReadXmlNode(XmlReader arg)
	{
		return arg.Read();
	}

	internal static OperatingSystem GetOperatingSystem()
	{
		return Environment.OSVersion;
	}


	internal static PlatformID GetPlatformId(OperatingSystem arg)
	{
		return arg.Platform;
	}

	internal static Version GetOsVersion(OperatingSystem arg)
	{
		return arg.Version;
	}

	internal static int GetMajorVersion(Version arg)
	{
		return arg.Major;
	}

	internal static int GetMinorVersion(Version arg)
	{
		return arg.Minor;
	}

	internal static RegistryKey OpenChildRegistryKey(RegistryKey arg, string name)
	{
		return arg.OpenSubKey(name);
	}

	internal static ManagementObjectSearcher CreateManagementSearcher(string queryString)
	{
		return new ManagementObjectSearcher(queryString);
	}

	internal static ManagementObjectCollection GetManagementObjects(ManagementObjectSearcher arg)
	{
		return arg.Get();
	}

	internal static ManagementObjectCollection.ManagementObjectEnumerator GetManagementEnumerator(ManagementObjectCollection arg)
	{
		return arg.GetEnumerator();
	}

	internal static ManagementBaseObject GetCurrentManagementObject(ManagementObjectCollection.ManagementObjectEnumerator arg)
	{
		return arg.Current;
	}

	internal static object GetManagementProperty(ManagementBaseObject arg, string propertyName)
	{
		return arg[propertyName];
	}

	internal static bool MoveToNextManagementObject(ManagementObjectCollection.ManagementObjectEnumerator arg)
	{
		return arg.MoveNext();
	}

	internal static Process[] GetAllProcesses()
	{
		return Process.GetProcesses();
	}

	internal static string GetProcessName(Process arg)
	{
		return arg.ProcessName;
	}

	internal static FileStream OpenFileStream(FileInfo arg, FileMode mode, FileAccess access, FileShare share)
	{
		return arg.Open(mode, access, share);
	}

	internal static void SetTimerEnabled(System.Windows.Forms.Timer arg, bool value)
	{
		arg.Enabled = value;
	}

	internal static void SetCheckBoxChecked(CheckBox arg, bool value)
	{
		arg.Checked = value;
	}

	internal static void SetControlVisible(Control arg, bool value)
	{
		arg.Visible = value;
	}

	internal static Thread CreateThread(ThreadStart start)
	{
		return new Thread(start);
	}

	internal static void StartThread(Thread arg)
	{
		arg.Start();
	}

	internal static bool JoinThread(Thread arg, TimeSpan timeout)
	{
		return arg.Join(timeout);
	}

	internal static void AbortThread(Thread arg)
	{
		arg.Abort();
	}

	internal static void SetToolTipText(ToolTip arg, Control control, string caption)
	{
		arg.SetToolTip(control, caption);
	}

	internal static void SetPictureBoxImage(PictureBox arg, Image value)
	{
		arg.Image = value;
	}


	internal static bool FileExists(string path)
	{
		return File.Exists(path);
	}


	internal static StreamReader CreateStreamReader(string path)
	{
		return new StreamReader(path);
	}

	internal static void StartStopwatch(Stopwatch arg)
	{
		arg.Start();
	}

	internal static long GetElapsedMilliseconds(Stopwatch arg)
	{
		return arg.ElapsedMilliseconds;
	}

	internal static void StopStopwatch(Stopwatch arg)
	{
		arg.Stop();
	}

	internal static bool Is64BitOperatingSystem()
	{
		return Environment.Is64BitOperatingSystem;
	}

	internal static ManagementObjectSearcher CreateManagementSearcherForScope(string path, string queryString)
	{
		return new ManagementObjectSearcher(path, queryString);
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
		return Convert.ToInt32(value);
	}

	internal static Process StartProcessByName(string fileName)
	{
		return Process.Start(fileName);
	}

	internal static int GetSelectedTabIndex(TabControl arg)
	{
		return arg.SelectedIndex;
	}

	internal static TabControl.TabPageCollection GetTabPages(TabControl arg)
	{
		return arg.TabPages;
	}

	internal static TabPage GetTabPageAt(TabControl.TabPageCollection arg, int index)
	{
		return arg[index];
	}

	internal static Control.ControlCollection GetControls(Control arg)
	{
		return arg.Controls;
	}

	internal static void AddControl(Control.ControlCollection arg, Control value)
	{
		arg.Add(value);
	}

	internal static DialogResult ShowMessageWithDefaultButton(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
	{
		return MessageBox.Show(text, caption, buttons, icon, defaultButton);
	}

	internal static string ConcatThreeStrings(string a, string b, string c)
	{
		return a + b + c;
	}

	internal static void ClickButton(Button arg)
	{
		arg.PerformClick();
	}


	internal static string ConcatFourStrings(string a, string b, string c, string d)
	{
		return a + b + c + d;
	}


	internal static DialogResult ShowMessageWithOptions(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, string helpFilePath)
	{
		return MessageBox.Show(text, caption, buttons, icon, defaultButton, options, helpFilePath);
	}

	internal static void AddDownloadFileCompletedHandler(WebClient arg, AsyncCompletedEventHandler value)
	{
		arg.DownloadFileCompleted += value;
	}

	internal static void AddDownloadProgressHandler(WebClient arg, DownloadProgressChangedEventHandler value)
	{
		arg.DownloadProgressChanged += value;
	}

	internal static void DownloadFileAsync(WebClient arg, Uri address, string fileName)
	{
		arg.DownloadFileAsync(address, fileName);
	}

	internal static long GetBytesReceived(DownloadProgressChangedEventArgs arg)
	{
		return arg.BytesReceived;
	}

	internal static TimeSpan GetElapsedTime(Stopwatch arg)
	{
		return arg.Elapsed;
	}

	internal static void ResetStopwatch(Stopwatch arg)
	{
		arg.Reset();
	}

	internal static bool IsCancelled(AsyncCompletedEventArgs arg)
	{
		return arg.Cancelled;
	}

	internal static void DeleteFile(string fileName)
	{
		File.Delete(fileName);
	}

	internal static void SetProgressValue(ProgressBar arg, int value)
	{
		arg.Value = value;
	}

	internal static FileInfo CreateFileInfo(string fileName)
	{
		return new FileInfo(fileName);
	}

	internal static long GetFileLength(FileInfo arg)
	{
		return arg.Length;
	}

	internal static BackgroundWorker CreateBackgroundWorker()
	{
		return new BackgroundWorker();
	}

	internal static void AddDoWorkHandler(BackgroundWorker arg, DoWorkEventHandler value)
	{
		arg.DoWork += value;
	}

	internal static void AddRunWorkerCompletedHandler(BackgroundWorker arg, RunWorkerCompletedEventHandler value)
	{
		arg.RunWorkerCompleted += value;
	}

	internal static void RunWorkerAsync(BackgroundWorker arg)
	{
		arg.RunWorkerAsync();
	}

	internal static string DownloadText(WebClient arg, string address)
	{
		return arg.DownloadString(address);
	}

	internal static Regex CreateRegex(string pattern)
	{
		return new Regex(pattern);
	}


	internal static Match MatchRegex(Regex arg, string input)
	{
		return arg.Match(input);
	}


	internal static bool IsGroupSuccess(Group arg)
	{
		return arg.Success;
	}


	internal static string GetFileNameWithoutExtension(string path)
	{
		return Path.GetFileNameWithoutExtension(path);
	}


	internal static string GetControlText(Control arg)
	{
		return arg.Text;
	}


	internal static string RemoveFromIndex(string arg, int index)
	{
		return arg.Remove(index);
	}


	internal static Process StartProcessWithArguments(string fileName, string arguments)
	{
		return Process.Start(fileName, arguments);
	}


	internal static string GetSelectedFolderPath(FolderBrowserDialog arg)
	{
		return arg.SelectedPath;
	}

	internal static void ShowControl(Control arg)
	{
		arg.Show();
	}


	internal static void SetSelectedTab(TabControl arg, TabPage value)
	{
		arg.SelectedTab = value;
	}

	internal static void ProcessPendingEvents()
	{
		Application.DoEvents();
	}

	internal static StreamWriter CreateStreamWriter(string path, bool append)
	{
		return new StreamWriter(path, append);
	}

	internal static AppDomain GetCurrentAppDomain()
	{
		return AppDomain.CurrentDomain;
	}

	internal static string GetAppDomainFriendlyName(AppDomain arg)
	{
		return arg.FriendlyName;
	}

	internal static void WriteLineToWriter(TextWriter arg, string value)
	{
		arg.WriteLine(value);
	}


	internal static void CloseWriter(TextWriter arg)
	{
		arg.Close();
	}


	internal static void SetWindowStyle(ProcessStartInfo arg, ProcessWindowStyle value)
	{
		arg.WindowStyle = value;
	}

	internal static string[] ReadAllFileLines(string path)
	{
		return File.ReadAllLines(path);
	}

	internal static void WriteAllFileLines(string path, string[] contents)
	{
		File.WriteAllLines(path, contents);
	}

	internal static WebRequest CreateWebRequestFromString(string address)
	{
		return WebRequest.Create(address);
	}

	internal static void SetAllowAutoRedirect(HttpWebRequest arg, bool value)
	{
		arg.AllowAutoRedirect = value;
	}

	internal static WebHeaderCollection GetResponseHeaders(WebResponse arg)
	{
		return arg.Headers;
	}

	internal static string GetNameValue(NameValueCollection arg, string name)
	{
		return arg[name];
	}

	internal static void CloseWebResponse(WebResponse arg)
	{
		arg.Close();
	}

	internal static void SelectTabByName(TabControl arg, string tabPageName)
	{
		arg.SelectTab(tabPageName);
	}

	internal static void SetCreateNoWindow(ProcessStartInfo arg, bool value)
	{
		arg.CreateNoWindow = value;
	}

	internal static void WaitForProcessExit(Process arg)
	{
		arg.WaitForExit();
	}

	internal static string GetSpecialFolderPath(Environment.SpecialFolder folder)
	{
		return Environment.GetFolderPath(folder);
	}

	internal static int GetListSelectedIndex(ListControl arg)
	{
		return arg.SelectedIndex;
	}

	internal static FilterInfo GetFilterInfoAt(FilterInfoCollection arg, int index)
	{
		return arg[index];
	}


	internal static string GetMonikerString(FilterInfo arg)
	{
		return arg.MonikerString;
	}


	internal static VideoCaptureDevice CreateVideoCaptureDevice(string videoSource)
	{
		return new VideoCaptureDevice(videoSource);
	}

	internal static void AddNewFrameHandler(VideoCaptureDevice arg, NewFrameEventHandler value)
	{
		arg.NewFrame += value;
	}
	internal static void StartVideoCapture(VideoCaptureDevice arg)
	{
		arg.Start();
	}

	internal static Bitmap GetFrameBitmap(NewFrameEventArgs arg)
	{
		return arg.Frame;
	}

	internal static object CloneImage(Image arg)
	{
		return arg.Clone();
	}

	internal static bool IsVideoCaptureRunning(VideoCaptureDevice arg)
	{
		return arg.IsRunning;
	}


	internal static void StopVideoCapture(VideoCaptureDevice arg)
	{
		arg.Stop();
	}

	internal static void SetCancel(CancelEventArgs arg, bool value)
	{
		arg.Cancel = value;
	}

	internal static bool IsCheckBoxChecked(CheckBox arg)
	{
		return arg.Checked;
	}

	internal static void StartTimer(System.Windows.Forms.Timer arg)
	{
		arg.Start();
	}

	internal static void StopTimer(System.Windows.Forms.Timer arg)
	{
		arg.Stop();
	}

	internal static void ClosePerformanceCounter(PerformanceCounter arg)
	{
		arg.Close();
	}

	internal static void SetRadioButtonChecked(RadioButton arg, bool value)
	{
		arg.Checked = value;
	}

	internal static void SetControlForeColor(Control arg, Color value)
	{
		arg.ForeColor = value;
	}

	internal static void RefreshControl(Control arg)
	{
		arg.Refresh();
	}

	internal static Icon CreateIconFromFile(string fileName)
	{
		return new Icon(fileName);
	}

	internal static void SetFormIcon(Form arg, Icon value)
	{
		arg.Icon = value;
	}

	internal static XmlTextReader CreateXmlTextReader(string url)
	{
		return new XmlTextReader(url);
	}


	internal static XmlNodeType MoveToXmlContent(XmlReader arg)
	{
		return arg.MoveToContent();
	}
}
