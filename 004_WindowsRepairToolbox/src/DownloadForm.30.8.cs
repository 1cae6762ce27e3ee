using System;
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
using RichTextBoxPrintCtrl;
using Timer = System.Windows.Forms.Timer;

public partial class DownloadForm : Form
{
    private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetWorkerError(e) == null)
        {
            try
            {
                ReadPrimaryConfig(Module.ResolveText<string>(772146641u));
                SetItemEnabled(actionButton4, true);
                progressBar2.Value = 0;
                sizeLabel2.Text = Module.ResolveCaption<string>(1811476046u);
                speedLabel2.Text = Module.ResolveCaption<string>(3167040045u);
                percentLabel2.Text = Module.ResolveText<string>(3343629079u);
                statusLabel.Text = "";

                Process[] valuesToDelete = Process.GetProcessesByName(Module.ResolveFormat<string>(1859809589u));
                int indexOfTBD = 0;

                while (indexOfTBD < valuesToDelete.Length)
                {
                    valuesToDelete[indexOfTBD].Kill();
                    indexOfTBD++;
                }

                StreamWriter sw = new StreamWriter(Application.StartupPath + Module.ResolveText<string>(1114399455u), false);
                sw.WriteLine(Module.ResolveText<string>(679963844u) + Application.StartupPath + Module.ResolveText<string>(585231512u));
                sw.WriteLine(fileName + Module.ResolveFormat<string>(2315930245u) + Application.StartupPath + Module.ResolveCaption<string>(4153238715u));
                sw.Close();

                ProcessStartInfo start = new ProcessStartInfo();
                start.WindowStyle = ProcessWindowStyle.Hidden;
                start.FileName = Application.StartupPath + Module.ResolveFormat<string>(3038958208u);
                Process.Start(start);

                DateTime time_1 = default(DateTime);
                while (true)
                {
                    if (File.Exists(Application.StartupPath + Module.ResolveStatus<string>(2832925238u)))
                    {
                        if (!IsFileLocked(new FileInfo(Application.StartupPath + Module.ResolveStatus<string>(2832925238u))))
                        {
                            break;
                        }
                        time_1 = DateTime.Now;
                    }
                    else
                    {
                        time_1 = DateTime.Now;
                    }

                    while (true)
                    {
                        DateTime time_2 = DateTime.Now;
                        if (time_2.Subtract(time_1).Seconds >= 2)
                        {
                            break;
                        }
                        Application.DoEvents();
                        Thread.Sleep(1);
                    }
                }

                using (StreamReader reader = new StreamReader(Application.StartupPath + Module.ResolvePath<string>(11564512u)))
                {
                    logBox.Text += Module.ResolveText<string>(19394130u);
                    logBox.Text = logBox.Text + Environment.NewLine + reader.ReadToEnd();
                    reader.Close();
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
                progressBar2.Value = 0;
                sizeLabel2.Text = Module.ResolveText<string>(3925255183u);
                speedLabel2.Text = Module.ResolveStatus<string>(1391431720u);
                percentLabel2.Text = Module.ResolveStatus<string>(318918225u);
                statusLabel.Text = "";
            }
        }
        else
        {
            MessageBox.Show(e.Error.Message);
            progressBar2.Value = 0;
            sizeLabel2.Text = Module.ResolveStatus<string>(2803926665u);
            speedLabel2.Text = Module.ResolveFormat<string>(601370371u);
            percentLabel2.Text = Module.ResolveCaption<string>(2262391526u);
            actionButton4.Enabled = true;
            statusLabel.Text = "";
        }
    }

    internal static DialogResult ShowCommonDialog(CommonDialog dialog)
    {
        return dialog.ShowDialog();
    }

    internal static void PrintDocumentNow(PrintDocument document)
    {
        document.Print();
    }

    internal static int GetTextLength(TextBoxBase textBox)
    {
        return textBox.TextLength;
    }

    internal static int PrintRichTextPage(RichTextBoxPrintCtrl.RichTextBoxPrintCtrl control, int charFrom, int charTo, PrintPageEventArgs args)
    {
        return control.Print(charFrom, charTo, args);
    }

    internal static void SetHasMorePages(PrintPageEventArgs args, bool value)
    {
        args.HasMorePages = value;
    }

    internal static Stopwatch CreateStopwatch()
    {
        return new Stopwatch();
    }

    internal static void SetDataSource(ListControl control, object value)
    {
        control.DataSource = value;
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

    internal static Computer CreateHardwareComputer()
    {
        return new Computer();
    }

    internal static void OpenHardwareComputer(Computer computer)
    {
        computer.Open();
    }

    internal static void SetCpuEnabled(Computer computer, bool value)
    {
        computer.CPUEnabled = value;
    }

    internal static IHardware[] GetHardwareItems(Computer computer)
    {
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

    internal static string ToUpperText(string text)
    {
        return text.ToUpper();
    }

    internal static bool AreStringsEqual(string first, string second)
    {
        return first == second;
    }

    internal static RegistryKey OpenRegistrySubKeyWritable(RegistryKey key, string name, bool writable)
    {
        return key.OpenSubKey(name, writable);
    }

    internal static InvalidOperationException CreateInvalidOperation(string message)
    {
        return new InvalidOperationException(message);
    }

    internal static object GetRegistryValue(RegistryKey key, string name)
    {
        return key.GetValue(name);
    }

    internal static string[] GetDirectoryNames(string path)
    {
        return Directory.GetDirectories(path);
    }

    internal static void SleepMilliseconds(int milliseconds)
    {
        Thread.Sleep(milliseconds);
    }

    internal static void DeleteDirectory(string path, bool recursive)
    {
        Directory.Delete(path, recursive);
    }

    internal static RegistryKey OpenRemoteRegistryKey(RegistryHive hive, string machineName)
    {
        return RegistryKey.OpenRemoteBaseKey(hive, machineName);
    }

    internal static string ObjectToText(object value)
    {
        return value.ToString();
    }

    internal static long ParseInt64(string text)
    {
        return Convert.ToInt64(text);
    }

    internal static TcpClient CreateTcpClient(string host, int port)
    {
        return new TcpClient(host, port);
    }

    internal static void DisposeResource(IDisposable resource)
    {
        resource.Dispose();
    }

    internal static XmlDocument CreateXmlDocument()
    {
        return new XmlDocument();
    }

    internal static void LoadXmlDocument(XmlDocument document, string path)
    {
        document.Load(path);
    }

    internal static WebClient CreateWebClient()
    {
        return new WebClient();
    }

    internal static Stream OpenWebStream(WebClient client, string address)
    {
        return client.OpenRead(address);
    }

    internal static WebHeaderCollection GetWebHeaders(WebClient client)
    {
        return client.Headers;
    }

    internal static void AddHeaderValue(NameValueCollection collection, string name, string value)
    {
        collection.Add(name, value);
    }

    internal static string GetStartupPath()
    {
        return Application.StartupPath;
    }

    internal static string ConcatStrings(string first, string second)
    {
        return first + second;
    }

    internal static XmlReader CreateXmlReader(string path)
    {
        return XmlReader.Create(path);
    }

    internal static bool IsXmlStartElement(XmlReader reader)
    {
        return reader.IsStartElement();
    }

    internal static string GetXmlNodeName(XmlReader reader)
    {
        return reader.Name;
    }

    internal static string GetXmlAttribute(XmlReader reader, string name)
    {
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

    internal static PlatformID GetPlatformId(OperatingSystem system)
    {
        return system.Platform;
    }

    internal static Version GetOsVersion(OperatingSystem system)
    {
        return system.Version;
    }

    internal static int GetMajorVersion(Version version)
    {
        return version.Major;
    }

    internal static int GetMinorVersion(Version version)
    {
        return version.Minor;
    }

    internal static RegistryKey OpenRegistrySubKey(RegistryKey key, string name)
    {
        return key.OpenSubKey(name);
    }

    internal static ManagementObjectSearcher CreateWmiSearcher(string query)
    {
        return new ManagementObjectSearcher(query);
    }

    internal static ManagementObjectCollection RunWmiQuery(ManagementObjectSearcher searcher)
    {
        return searcher.Get();
    }

    internal static ManagementObjectCollection.ManagementObjectEnumerator GetWmiEnumerator(ManagementObjectCollection collection)
    {
        return collection.GetEnumerator();
    }

    internal static ManagementBaseObject GetCurrentWmiObject(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
    {
        return enumerator.Current;
    }

    internal static object GetWmiProperty(ManagementBaseObject item, string name)
    {
        return item[name];
    }

    internal static bool MoveNextWmiObject(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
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

    internal static bool ContainsText(string text, string value)
    {
        return text.Contains(value);
    }

    internal static FileStream OpenFileStream(FileInfo file, FileMode mode, FileAccess access, FileShare share)
    {
        return file.Open(mode, access, share);
    }

    internal static void CloseStream(Stream stream)
    {
        stream.Close();
    }

    internal static void SetSelectedItem(ToolStripComboBox comboBox, object item)
    {
        comboBox.SelectedItem = item;
    }

    internal static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    internal static Bitmap LoadBitmap(string path)
    {
        return new Bitmap(path);
    }

    internal static Bitmap CloneBitmap(Image image)
    {
        return new Bitmap(image);
    }

    internal static void SetPictureImage(PictureBox pictureBox, Image image)
    {
        pictureBox.Image = image;
    }

    internal static Icon LoadIcon(string path)
    {
        return new Icon(path);
    }

    internal static void SetFormIcon(Form form, Icon icon)
    {
        form.Icon = icon;
    }

    internal static StreamReader OpenTextReader(string path)
    {
        return new StreamReader(path);
    }

    internal static string ReadAllText(TextReader reader)
    {
        return reader.ReadToEnd();
    }

    internal static void SetControlText(Control control, string text)
    {
        control.Text = text;
    }

    internal static void CloseTextReader(TextReader reader)
    {
        reader.Close();
    }

    internal static string GetControlText(Control control)
    {
        return control.Text;
    }

    internal static void SetForeColor(Control control, Color color)
    {
        control.ForeColor = color;
    }

    internal static void SetCheckBoxChecked(CheckBox checkBox, bool value)
    {
        checkBox.Checked = value;
    }

    internal static StreamReader OpenTextReaderDetect(string path, bool detectEncoding)
    {
        return new StreamReader(path, detectEncoding);
    }

    internal static string ReadTextLine(TextReader reader)
    {
        return reader.ReadLine();
    }

    internal static ProcessStartInfo CreateProcessStartInfo()
    {
        return new ProcessStartInfo();
    }

    internal static void SetProcessFileName(ProcessStartInfo startInfo, string path)
    {
        startInfo.FileName = path;
    }

    internal static string GetSystemDirectory()
    {
        return Environment.SystemDirectory;
    }

    internal static string GetPathRootName(string path)
    {
        return Path.GetPathRoot(path);
    }

    internal static int GetStringLength(string text)
    {
        return text.Length;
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

    internal static void SetToolTipText(ToolTip toolTip, Control control, string text)
    {
        toolTip.SetToolTip(control, text);
    }

    internal static void SetControlVisible(Control control, bool value)
    {
        control.Visible = value;
    }

    internal static string ConcatLines(string[] values)
    {
        return string.Concat(values);
    }

    internal static Version ParseVersion(string text)
    {
        return Version.Parse(text);
    }

    internal static XmlTextReader CreateXmlTextReader(string path)
    {
        return new XmlTextReader(path);
    }

    internal static XmlNodeType MoveToXmlContent(XmlReader reader)
    {
        return reader.MoveToContent();
    }

    internal static XmlNodeType GetXmlNodeType(XmlReader reader)
    {
        return reader.NodeType;
    }

    internal static bool XmlNodeHasValue(XmlReader reader)
    {
        return reader.HasValue;
    }

    internal static string GetXmlNodeValue(XmlReader reader)
    {
        return reader.Value;
    }

    internal static Version CreateVersion(string text)
    {
        return new Version(text);
    }

    internal static void CloseXmlReader(XmlReader reader)
    {
        reader.Close();
    }

    internal static System.Reflection.Assembly GetRunningAssembly()
    {
        return System.Reflection.Assembly.GetExecutingAssembly();
    }

    internal static System.Reflection.AssemblyName GetAssemblyName(System.Reflection.Assembly assembly)
    {
        return assembly.GetName();
    }

    internal static Version GetAssemblyVersion(System.Reflection.AssemblyName name)
    {
        return name.Version;
    }

    internal static int CompareVersions(Version first, Version second)
    {
        return first.CompareTo(second);
    }

    internal static DialogResult ShowMessageWithOwner(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        return MessageBox.Show(owner, text, caption, buttons, icon);
    }

    internal static Process LaunchProcess(string path)
    {
        return Process.Start(path);
    }

    internal static void ExitApplication()
    {
        Application.Exit();
    }

    internal static bool AreVersionsDifferent(Version first, Version second)
    {
        return first != second;
    }

    internal static string[] GetCommandLineArguments()
    {
        return Environment.GetCommandLineArgs();
    }

    internal static bool Is64BitSystem()
    {
        return Environment.Is64BitOperatingSystem;
    }

    internal static ManagementObjectSearcher CreateWmiSearcherWithScope(string scope, string query)
    {
        return new ManagementObjectSearcher(scope, query);
    }

    internal static string GetNewLine()
    {
        return Environment.NewLine;
    }

    internal static DialogResult ShowMessageWithButtons(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        return MessageBox.Show(text, caption, buttons, icon);
    }

    internal static string ConvertToString(object value)
    {
        return Convert.ToString(value);
    }

    internal static int ConvertToInt32(double value)
    {
        return Convert.ToInt32(value);
    }

    internal static int GetSelectedTabIndex(TabControl tabControl)
    {
        return tabControl.SelectedIndex;
    }

    internal static TabControl.TabPageCollection GetTabPages(TabControl tabControl)
    {
        return tabControl.TabPages;
    }

    internal static TabPage GetTabPageAt(TabControl.TabPageCollection pages, int index)
    {
        return pages[index];
    }

    internal static Control.ControlCollection GetControls(Control control)
    {
        return control.Controls;
    }

    internal static void AddControl(Control.ControlCollection controls, Control control)
    {
        controls.Add(control);
    }

    internal static DialogResult ShowMessageWithDefault(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    internal static void SetControlEnabled(Control control, bool value)
    {
        control.Enabled = value;
    }

    internal static bool DirectoryExists(string path)
    {
        return Directory.Exists(path);
    }

    internal static DirectoryInfo CreateDirectoryAt(string path)
    {
        return Directory.CreateDirectory(path);
    }

    internal static string ConcatThreeStrings(string first, string second, string third)
    {
        return first + second + third;
    }

    internal static string ConcatFourStrings(string first, string second, string third, string fourth)
    {
        return first + second + third + fourth;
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

    internal static void StartStopwatch(Stopwatch stopwatch)
    {
        stopwatch.Start();
    }

    internal static Uri CreateUri(string address)
    {
        return new Uri(address);
    }

    internal static void DownloadFileAsyncToPath(WebClient client, Uri address, string path)
    {
        client.DownloadFileAsync(address, path);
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

    internal static bool IsCancelled(AsyncCompletedEventArgs args)
    {
        return args.Cancelled;
    }

    internal static void SetProgressValue(ProgressBar progressBar, int value)
    {
        progressBar.Value = value;
    }

    internal static FileInfo CreateFileInfo(string path)
    {
        return new FileInfo(path);
    }

    internal static long GetFileLength(FileInfo file)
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

    internal static void RunWorkerAsyncNow(BackgroundWorker worker)
    {
        worker.RunWorkerAsync();
    }

    internal static void PerformButtonClick(Button button)
    {
        button.PerformClick();
    }

    internal static string DownloadStringFrom(WebClient client, string address)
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

    internal static bool IsGroupSuccessful(Group group)
    {
        return group.Success;
    }

    internal static string GetFileNameWithoutExt(string path)
    {
        return Path.GetFileNameWithoutExtension(path);
    }

    internal static StreamWriter OpenTextWriter(string path, bool append)
    {
        return new StreamWriter(path, append);
    }

    internal static void WriteTextLine(TextWriter writer, string text)
    {
        writer.WriteLine(text);
    }

    internal static void CloseTextWriter(TextWriter writer)
    {
        writer.Close();
    }

    internal static void SetWindowStyle(ProcessStartInfo startInfo, ProcessWindowStyle style)
    {
        startInfo.WindowStyle = style;
    }

    internal static bool AreStringsDifferent(string first, string second)
    {
        return first != second;
    }

    internal static string RemoveFromIndex(string text, int startIndex)
    {
        return text.Remove(startIndex);
    }

    internal static Process[] GetProcessesNamed(string name)
    {
        return Process.GetProcessesByName(name);
    }

    internal static void KillProcess(Process process)
    {
        process.Kill();
    }

    internal static Process LaunchProcessWithArgs(string path, string arguments)
    {
        return Process.Start(path, arguments);
    }

    internal static string GetSelectedFolderPath(FolderBrowserDialog dialog)
    {
        return dialog.SelectedPath;
    }

    internal static void DeleteFile(string path)
    {
        File.Delete(path);
    }

    internal static string GetSpecialFolderPath(Environment.SpecialFolder folder)
    {
        return Environment.GetFolderPath(folder);
    }

    internal static AppDomain GetCurrentAppDomain()
    {
        return AppDomain.CurrentDomain;
    }

    internal static string GetAppDomainName(AppDomain domain)
    {
        return domain.FriendlyName;
    }

    internal static WebRequest CreateWebRequest(string address)
    {
        return WebRequest.Create(address);
    }

    internal static void SetAllowAutoRedirect(HttpWebRequest request, bool value)
    {
        request.AllowAutoRedirect = value;
    }

    internal static WebResponse GetWebResponse(WebRequest request)
    {
        return request.GetResponse();
    }

    internal static WebHeaderCollection GetResponseHeaders(WebResponse response)
    {
        return response.Headers;
    }

    internal static string GetHeaderValue(NameValueCollection collection, string name)
    {
        return collection[name];
    }

    internal static void CloseWebResponse(WebResponse response)
    {
        response.Close();
    }

    internal static void SelectTabByName(TabControl tabControl, string name)
    {
        tabControl.SelectTab(name);
    }

    internal static void SetCreateNoWindow(ProcessStartInfo startInfo, bool value)
    {
        startInfo.CreateNoWindow = value;
    }

    internal static void WaitForProcessExit(Process process)
    {
        process.WaitForExit();
    }

    internal static int GetListSelectedIndex(ListControl control)
    {
        return control.SelectedIndex;
    }

    internal static FilterInfo GetFilterInfoAt(FilterInfoCollection collection, int index)
    {
        return collection[index];
    }

    internal static string GetMonikerString(FilterInfo filter)
    {
        return filter.MonikerString;
    }

    internal static VideoCaptureDevice CreateVideoCaptureDevice(string moniker)
    {
        return new VideoCaptureDevice(moniker);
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
        return args.Frame;
    }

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
        device.Stop();
    }

    internal static bool IsCheckBoxChecked(CheckBox checkBox)
    {
        return checkBox.Checked;
    }

    internal static void StartTimer(Timer timer)
    {
        timer.Start();
    }

    internal static void StopTimer(Timer timer)
    {
        timer.Stop();
    }

    internal static void SetInitialImage(PictureBox pictureBox, Image image)
    {
        pictureBox.InitialImage = image;
    }

    internal static void ClosePerformanceCounter(PerformanceCounter counter)
    {
        counter.Close();
    }

    internal static void SetRadioChecked(RadioButton radioButton, bool value)
    {
        radioButton.Checked = value;
    }

    internal static void RefreshControl(Control control)
    {
        control.Refresh();
    }

    internal static void ProcessPendingEvents()
    {
        Application.DoEvents();
    }

    internal static void DownloadFileAsyncWithState(WebClient client, Uri address, string path, object state)
    {
        client.DownloadFileAsync(address, path, state);
    }

    internal static void WriteFormattedLine(TextWriter writer, string format, object value)
    {
        writer.WriteLine(format, value);
    }

    internal static Keys GetKeyCode(KeyEventArgs args)
    {
        return args.KeyCode;
    }

    internal static string GetDialogFileName(FileDialog dialog)
    {
        return dialog.FileName;
    }

    internal static string GetSafeFileName(OpenFileDialog dialog)
    {
        return dialog.SafeFileName;
    }

    internal static void CopyFile(string source, string destination, bool overwrite)
    {
        File.Copy(source, destination, overwrite);
    }

    internal static void MoveFile(string source, string destination)
    {
        File.Move(source, destination);
    }

    internal static void RemoveTabPage(TabControl.TabPageCollection pages, TabPage page)
    {
        pages.Remove(page);
    }

    internal static void AddTabPage(TabControl.TabPageCollection pages, TabPage page)
    {
        pages.Add(page);
    }

    internal static DialogResult ShowFormModal(Form form)
    {
        return form.ShowDialog();
    }
}
