/*
 * The one-line static wrappers that AppConfig's code calls and that its own wrapper file
 * (AppConfig.LibraryWrappers.cs) lacks. AppConfig is the toolbox window of another build of the main window, so
 * these are copies of the same wrappers in the main window's (DownloadForm's) wrapper files, kept
 * word for word; the two windows share no code.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    internal static void AddControl(System.Windows.Forms.Control.ControlCollection controls, Control control)
    {
        controls.Add(control);
    }

    internal void AddDoWorkHandler(BackgroundWorker worker, DoWorkEventHandler handler)
    {
        worker.DoWork += handler;
    }

    internal void AddDownloadFileCompletedHandler(WebClient client, AsyncCompletedEventHandler handler)
    {
        client.DownloadFileCompleted += handler;
    }

    internal void AddDownloadProgressHandler(WebClient client, DownloadProgressChangedEventHandler handler)
    {
        client.DownloadProgressChanged += handler;
    }

    internal static void AddNameValue(NameValueCollection collection, string name, string value)
    {
        collection.Add(name, value);
    }

    internal void AddRunWorkerCompletedHandler(BackgroundWorker worker, RunWorkerCompletedEventHandler handler)
    {
        // Runs on the starting thread when that thread had a UI context. An exception thrown in
        // DoWork arrives here in e.Error rather than being thrown.
        worker.RunWorkerCompleted += handler;
    }

    internal static void CloseResponse(System.Net.WebResponse response)
    {
        response.Close();
    }

    internal static string ConcatStrings(string[] values)
    {
        return string.Concat(values);
    }

    internal BackgroundWorker CreateBackgroundWorker()
    {
        return new BackgroundWorker();
    }

    internal DirectoryInfo CreateDirectory(string path)
    {
        return Directory.CreateDirectory(path);
    }

    internal static FileStream CreateFile(string path)
    {
        return File.Create(path);
    }

    internal FileInfo CreateFileInfo(string path)
    {
        return new FileInfo(path);
    }

    internal static ManagementObjectSearcher CreateManagementSearcher(string query)
    {
        return new ManagementObjectSearcher(query);
    }

    static internal System.Management.ManagementObjectSearcher CreateManagementSearcherWithScope(string scope, string queryString)
    {
        return new System.Management.ManagementObjectSearcher(scope, queryString);
    }

    internal static Regex CreateRegex(string pattern)
    {
        return new Regex(pattern);
    }

    internal StreamWriter CreateStreamWriter(string path, bool append)
    {
        return new StreamWriter(path, append);
    }

    internal Uri CreateUri(string uriString)
    {
        return new Uri(uriString);
    }

    internal WebClient CreateWebClient()
    {
        return new WebClient();
    }

    internal static WebRequest CreateWebRequest(string url)
    {
        return WebRequest.Create(url);
    }

    internal void DeleteDirectory(string path, bool recursive)
    {
        // With recursive false, a directory that still has contents makes this throw IOException.
        Directory.Delete(path, recursive);
    }

    internal void DeleteFile(string path)
    {
        File.Delete(path);
    }

    internal bool DirectoryExists(string path)
    {
        return Directory.Exists(path);
    }

    internal void DisposeObject(IDisposable disposable)
    {
        disposable.Dispose();
    }

    internal static string DownloadString(WebClient client, string address)
    {
        return client.DownloadString(address);
    }

    internal bool FileExists(string path)
    {
        return File.Exists(path);
    }

    internal static bool FocusControl(Control control)
    {
        return control.Focus();
    }

    internal static Process[] GetAllProcesses()
    {
        return Process.GetProcesses();
    }

    internal long GetBytesReceived(DownloadProgressChangedEventArgs e)
    {
        return e.BytesReceived;
    }

    internal string GetControlText(Control control)
    {
        return control.Text;
    }

    internal static Control.ControlCollection GetControls(Control control)
    {
        return control.Controls;
    }

    internal string GetExceptionMessage(Exception exception)
    {
        return exception.Message;
    }

    internal long GetFileLength(FileInfo file)
    {
        return file.Length;
    }

    internal static Keys GetKeyCode(KeyEventArgs e)
    {
        return e.KeyCode;
    }

    internal static ManagementBaseObject GetManagementCurrent(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
    {
        return enumerator.Current;
    }

    internal static ManagementObjectCollection.ManagementObjectEnumerator GetManagementEnumerator(ManagementObjectCollection collection)
    {
        return collection.GetEnumerator();
    }

    internal static ManagementObjectCollection GetManagementObjects(ManagementObjectSearcher searcher)
    {
        return searcher.Get();
    }

    internal static object GetManagementProperty(ManagementBaseObject managementObject, string propertyName)
    {
        return managementObject[propertyName];
    }

    internal static string GetNameValue(NameValueCollection collection, string name)
    {
        return collection[name];
    }

    internal string GetNewLine()
    {
        return Environment.NewLine;
    }

    internal static string GetPathRoot(string path)
    {
        return Path.GetPathRoot(path);
    }

    internal static Process[] GetProcessesByName(string name)
    {
        return Process.GetProcessesByName(name);
    }

    internal static WebHeaderCollection GetResponseHeaders(WebResponse response)
    {
        return response.Headers;
    }

    internal static int GetSelectedTabIndex(TabControl tabControl)
    {
        return tabControl.SelectedIndex;
    }

    internal string GetStartupPath()
    {
        return Application.StartupPath;
    }

    internal static int GetStringLength(string text)
    {
        return text.Length;
    }

    internal static string GetSystemDirectory()
    {
        return Environment.SystemDirectory;
    }

    internal static System.Windows.Forms.TabControl.TabPageCollection GetTabPages(System.Windows.Forms.TabControl tabControl)
    {
        return tabControl.TabPages;
    }

    internal static WebResponse GetWebResponse(WebRequest request)
    {
        return request.GetResponse();
    }

    internal static bool Is64BitOperatingSystem()
    {
        return Environment.Is64BitOperatingSystem;
    }

    /// <summary>
    /// When a download is cancelled, the target file may be partial.
    /// </summary>
    internal bool IsCancelled(AsyncCompletedEventArgs args)
    {
        return args.Cancelled;
    }

    internal static bool IsControlEnabled(Control control)
    {
        return control.Enabled;
    }

    internal static bool IsToolStripItemEnabled(ToolStripItem item)
    {
        return item.Enabled;
    }

    /// <summary>
    /// Same rule as the three-part version. Any path separators must already be inside the parts.
    /// </summary>
    internal string JoinFourStrings(string first, string second, string third, string fourth)
    {
        return first + second + third + fourth;
    }

    /// <summary>
    /// This is plain concatenation with no separator. A null part counts as an empty string.
    /// </summary>
    internal string JoinThreeStrings(string first, string second, string third)
    {
        return first + second + third;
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

    internal static Match MatchRegex(Regex regex, string input)
    {
        return regex.Match(input);
    }

    internal static Boolean MoveNext(IEnumerator enumerator)
    {
        return enumerator.MoveNext();
    }

    internal static bool MoveNextManagement(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
    {
        return enumerator.MoveNext();
    }

    internal static string ObjectToString(object value)
    {
        return value.ToString();
    }

    internal void PerformButtonClick(Button button)
    {
        button.PerformClick();
    }

    internal static void ProcessEvents()
    {
        System.Windows.Forms.Application.DoEvents();
    }

    internal static string RemoveSubstring(string text, int startIndex, int count)
    {
        return text.Remove(startIndex, count);
    }

    internal void ResetStopwatch(Stopwatch stopwatch)
    {
        stopwatch.Reset();
    }

    internal static void SetAllowAutoRedirect(HttpWebRequest request, bool allow)
    {
        request.AllowAutoRedirect = allow;
    }

    internal static void SetCheckBoxChecked(CheckBox checkBox, bool isChecked)
    {
        checkBox.Checked = isChecked;
    }

    internal void SetControlText(Control control, string text)
    {
        control.Text = text;
    }

        internal static void SetControlVisible(Control control, bool visible)
        {
            control.Visible = visible;
        }

    internal void SetEnabled(Control control, bool enabled)
    {
        control.Enabled = enabled;
    }

    internal static void SetFileName(ProcessStartInfo startInfo, string fileName)
    {
        startInfo.FileName = fileName;
    }

    internal static void SetForeColor(Control control, Color color)
    {
        control.ForeColor = color;
    }

    internal static void SetHandled(KeyEventArgs e, bool value)
    {
        e.Handled = value;
    }

    internal void SetProgressValue(ProgressBar progressBar, int value)
    {
        progressBar.Value = value;
    }

    internal static void SetSelectedTab(System.Windows.Forms.TabControl tabControl, TabPage page)
    {
        tabControl.SelectedTab = page;
    }

    internal static void SetSuppressKeyPress(KeyEventArgs e, bool value)
    {
        e.SuppressKeyPress = value;
    }

    internal static void SetTimerEnabled(System.Windows.Forms.Timer timer, bool enabled)
    {
        timer.Enabled = enabled;
    }

    internal static void SetToolStripItemEnabled(ToolStripItem item, bool value)
    {
        item.Enabled = value;
    }

    internal static void SetWindowStyle(ProcessStartInfo startInfo, ProcessWindowStyle style)
    {
        startInfo.WindowStyle = style;
    }

    internal static DialogResult ShowCommonDialog(CommonDialog dialog)
    {
        return dialog.ShowDialog();
    }

    internal static void SleepThread(int milliseconds)
    {
        Thread.Sleep(milliseconds);
    }

    internal void StartDownloadFile(WebClient client, Uri address, string fileName)
    {
        // This returns at once. Completion, cancellation and errors arrive only through the
        // DownloadFileCompleted handler.
        client.DownloadFileAsync(address, fileName);
    }

    internal static Process StartProcessByName(string fileName)
    {
        return Process.Start(fileName);
    }

    internal static Process StartProcessWithArguments(string fileName, string arguments)
    {
        return Process.Start(fileName, arguments);
    }

    internal void StartStopwatch(Stopwatch stopwatch)
    {
        stopwatch.Start();
    }

    internal void StartWorkerAsync(BackgroundWorker worker)
    {
        worker.RunWorkerAsync();
    }

    internal bool StringEquals(string first, string second)
    {
        return first == second;
    }

    internal bool StringNotEquals(string first, string second)
    {
        return first != second;
    }

    internal static long ToInt64(string value)
    {
        return Convert.ToInt64(value);
    }

        /// <summary>
        /// Throws NullReferenceException for a null value, so WMI results that may be unset need a
        /// check first.
        /// </summary>
        internal static string ToStringValue(object value)
        {
            return value.ToString();
        }

    internal static ProcessStartInfo CreateProcessStartInfo()
    {
        return new ProcessStartInfo();
    }

    internal static Process StartProcess(ProcessStartInfo startInfo)
    {
        return Process.Start(startInfo);
    }

    internal static OpenHardwareMonitor.Hardware.Computer CreateHardwareComputer()
    {
        return new OpenHardwareMonitor.Hardware.Computer();
    }

    internal static void OpenComputer(OpenHardwareMonitor.Hardware.Computer computer)
    {
        computer.Open();
    }

    internal static void SetCpuEnabled(OpenHardwareMonitor.Hardware.Computer computer, bool enabled)
    {
        computer.CPUEnabled = enabled;
    }

    internal static OpenHardwareMonitor.Hardware.IHardware[] GetHardwareItems(OpenHardwareMonitor.Hardware.Computer computer)
    {
        return computer.Hardware;
    }

    internal static OpenHardwareMonitor.Hardware.HardwareType GetHardwareType(OpenHardwareMonitor.Hardware.IHardware hardware)
    {
        return hardware.HardwareType;
    }

    internal static OpenHardwareMonitor.Hardware.ISensor[] GetSensors(OpenHardwareMonitor.Hardware.IHardware hardware)
    {
        return hardware.Sensors;
    }

    internal static OpenHardwareMonitor.Hardware.SensorType GetSensorType(OpenHardwareMonitor.Hardware.ISensor sensor)
    {
        return sensor.SensorType;
    }
}
