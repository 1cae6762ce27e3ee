/*
 * The one-line wrappers that the built DownloadForm calls and that DownloadForm.Wrappers.cs does
 * not hold, one copy each, taken as they stand from the shim files and the other files that hold
 * them (each marked with the file it comes from; those files stay out of the build), and three
 * written from their callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Ionic.Zip;
using AForge.Video.DirectShow;
using OpenHardwareMonitor.Hardware;

public partial class DownloadForm : Form
{
	// from DownloadForm.81.cs
	internal static void AddDoWorkHandler(BackgroundWorker worker, DoWorkEventHandler handler)
	{
		worker.DoWork += handler;
	}

	// from DownloadForm.81.cs
	internal static void AddRunWorkerCompletedHandler(BackgroundWorker worker, RunWorkerCompletedEventHandler handler)
	{
		// Runs on the starting thread when that thread had a UI context. An exception thrown in
		// DoWork arrives here in e.Error rather than being thrown.
		worker.RunWorkerCompleted += handler;
	}

	// from DownloadForm.60.5.cs
	internal static string CombinePath(string path1, string path2)
	{
		return Path.Combine(path1, path2);
	}

	// from DownloadForm.82.cs
	internal static void ConnectSocket(Socket socket, string host, int port)
	{
		socket.Connect(host, port);
	}

	// from DownloadForm.81.cs
	internal static BackgroundWorker CreateBackgroundWorker() => new BackgroundWorker();

	// from DownloadForm.61.cs
	static internal System.Management.ManagementObjectSearcher CreateManagementSearcherWithScope(string scope, string queryString)
	{
		return new System.Management.ManagementObjectSearcher(scope, queryString);
	}

	// from DownloadForm.53.7.cs
	internal static Process CreateProcess()
	{
		return new Process();
	}

	// from DownloadForm.82.cs
	internal static Socket CreateSocket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
	{
		return new Socket(addressFamily, socketType, protocolType);
	}

	// from DownloadForm.81.cs
	/// <summary>
	/// With recursive false, a folder that is not empty throws IOException.
	/// </summary>
	internal static void DeleteDirectory(string path, bool recursive) => Directory.Delete(path, recursive);

	// from DownloadForm.81.cs
	/// <summary>
	/// No error when the file is missing, but a missing folder in the path throws, and a read-only
	/// file throws UnauthorizedAccessException.
	/// </summary>
	internal static void DeleteFile(string path) => File.Delete(path);

	// from DownloadForm.81.cs
	internal static bool DirectoryExists(string path) => Directory.Exists(path);

	// from DownloadForm.81.cs
	internal static void DisposeObject(IDisposable disposable)
	{
		disposable.Dispose();
	}

	// from DownloadForm.59.5.cs
	internal static void DisposeResource(IDisposable resource)
	{
		resource.Dispose();
	}

	// from DownloadForm.59.5.cs
	internal static string DownloadText(WebClient client, string address)
	{
		return client.DownloadString(address);
	}

	// from DownloadForm.53.7.cs
	/// <summary>
	/// Variables that are not defined are left unexpanded in the text.
	/// </summary>
	internal static string ExpandEnvironmentPath(string path)
	{
		return Environment.ExpandEnvironmentVariables(path);
	}

	// from DownloadForm.60.5.cs
	internal static void ExtractEntry(ZipEntry entry, string baseDirectory)
	{
		entry.Extract(baseDirectory);
	}

	// from DownloadForm.81.cs
	internal static bool FileExists(string path) => File.Exists(path);

	// from DownloadForm.82.cs
	internal static AddressFamily GetAddressFamily(IPAddress address)
	{
		return address.AddressFamily;
	}

	// from DownloadForm.61.cs
	static internal bool GetCheckBoxChecked(CheckBox checkBox)
	{
		return checkBox.Checked;
	}

	// from DownloadForm.81.cs
	internal static TimeSpan GetElapsed(Stopwatch stopwatch) => stopwatch.Elapsed;

	// from DownloadForm.60.5.cs
	internal static Exception GetError(AsyncCompletedEventArgs e)
	{
		return e.Error;
	}

	// from DownloadForm.60.5.cs
	internal static string GetFileNameOf(string path)
	{
		return Path.GetFileName(path);
	}

	// from DownloadForm.82.cs
	internal static IPAddress GetGatewayAddress(GatewayIPAddressInformation information)
	{
		return information.Address;
	}

	// from DownloadForm.82.cs
	internal static GatewayIPAddressInformationCollection GetGatewayAddresses(IPInterfaceProperties properties)
	{
		return properties.GatewayAddresses;
	}

	// from DownloadForm.82.cs
	internal static System.Collections.Generic.IEnumerator<GatewayIPAddressInformation> GetGatewayEnumerator(GatewayIPAddressInformationCollection addresses)
	{
		return addresses.GetEnumerator();
	}

	// from DownloadForm.60.5.cs
	internal static Image GetImage(PictureBox pictureBox)
	{
		return pictureBox.Image;
	}

	// from DownloadForm.82.cs
	internal static NetworkInterfaceType GetInterfaceType(NetworkInterface networkInterface)
	{
		return networkInterface.NetworkInterfaceType;
	}

	// from DownloadForm.62.cs
	internal static IPInterfaceProperties? GetIpProperties(NetworkInterface? networkInterface)
	{
		return networkInterface.GetIPProperties();
	}

	// from DownloadForm.82.cs
	/// <summary>
	/// Null until the socket is bound or connected.
	/// </summary>
	internal static EndPoint GetLocalEndPoint(Socket socket)
	{
		return socket.LocalEndPoint;
	}

	// from DownloadForm.82.cs
	internal static string GetMachineName()
	{
		return Environment.MachineName;
	}

	// from DownloadForm.82.cs
	internal static NetworkInterface[] GetNetworkInterfaces()
	{
		return NetworkInterface.GetAllNetworkInterfaces();
	}

	// from DownloadForm.62.cs
	internal static OperationalStatus GetOperationalStatus(NetworkInterface? networkInterface)
	{
		return networkInterface.OperationalStatus;
	}

	// from DownloadForm.62.cs
	internal static PhysicalAddress? GetPhysicalAddress(NetworkInterface? networkInterface)
	{
		return networkInterface.GetPhysicalAddress();
	}

	// from DownloadForm.53.7.cs
	/// <summary>
	/// Valid only if RedirectStandardInput was true before Start. Otherwise it throws
	/// InvalidOperationException.
	/// </summary>
	internal static StreamWriter GetStandardInput(Process process)
	{
		return process.StandardInput;
	}

	// from DownloadForm.60.5.cs
	internal static ProcessStartInfo GetStartInfo(Process process)
	{
		return process.StartInfo;
	}

	// from DownloadForm.53.7.cs
	internal static DirectoryInfo[] GetSubdirectories(DirectoryInfo directory)
	{
		return directory.GetDirectories();
	}

	// from DownloadForm.82.cs
	internal static UnicastIPAddressInformationCollection GetUnicastAddresses(IPInterfaceProperties properties)
	{
		return properties.UnicastAddresses;
	}

	// from DownloadForm.82.cs
	internal static System.Collections.Generic.IEnumerator<UnicastIPAddressInformation> GetUnicastEnumerator(UnicastIPAddressInformationCollection addresses)
	{
		return addresses.GetEnumerator();
	}

	// from DownloadForm.60.5.cs
	internal static string GetValue(XmlReader reader)
	{
		return reader.Value;
	}

	// from DownloadForm.53.7.cs
	internal static IEnumerator<ZipEntry> GetZipEntries(ZipFile zip)
	{
		return zip.GetEnumerator();
	}

	// from DownloadForm.82.cs
	internal static System.Collections.Generic.IEnumerator<ZipEntry> GetZipEntryEnumerator(ZipFile zipFile)
	{
		return zipFile.GetEnumerator();
	}

	// from DownloadForm.82.cs
	/// <summary>
	/// startIndex must be between 0 and text.Length.
	/// </summary>
	internal static string InsertText(string text, int startIndex, string value)
	{
		return text.Insert(startIndex, value);
	}

	// from DownloadForm.59.5.cs
	internal static bool Is64BitSystem()
	{
		return Environment.Is64BitOperatingSystem;
	}

	// from DownloadForm.81.cs
	internal static bool IsCancelled(AsyncCompletedEventArgs e) => e.Cancelled;

	// from DownloadForm.53.7.cs
	internal static bool IsControlEnabled(Control control)
	{
		return control.Enabled;
	}

	// from DownloadForm.61.cs
	static internal bool IsNullOrEmptyText(string text)
	{
		return string.IsNullOrEmpty(text);
	}

	// from DownloadForm.81.cs
	internal static bool IsToolStripItemEnabled(ToolStripItem item) => item.Enabled;

	// from DownloadForm.60.5.cs
	/// <summary>
	/// Throws if the destination exists or lies on another volume.
	/// </summary>
	internal static void MoveDirectory(string sourceDirectory, string destDirectory)
	{
		global::System.IO.Directory.Move(sourceDirectory, destDirectory);
	}

	// from DownloadForm.53.7.cs
	internal static void MoveFile(string source, string destination)
	{
		// Throws if the destination already exists. Move does not overwrite.
		System.IO.File.Move(source, destination);
	}

	// from DownloadForm.60.5.cs
	internal static bool MoveNextEntry(IEnumerator enumerator)
	{
		return enumerator.MoveNext();
	}

	// from DownloadForm.53.7.cs
	internal static ZipFile OpenZipFile(string fileName)
	{
		// Throws if the file is missing or is not a valid zip archive.
		return ZipFile.Read(fileName);
	}

	// from DownloadForm.61.cs
	static internal string ReplaceText(string text, string oldValue, string newValue)
	{
		return text.Replace(oldValue, newValue);
	}

	// from DownloadForm.81.cs
	internal static void SetBackColor(Control control, Color color)
	{
		control.BackColor = color;
	}

	// from DownloadForm.81.cs
	internal static void SetBorderColor(FlatButtonAppearance appearance, Color color)
	{
		appearance.BorderColor = color;
	}

	// from DownloadForm.81.cs
	internal static void SetBorderSize(FlatButtonAppearance appearance, int size)
	{
		appearance.BorderSize = size;
	}

	// from DownloadForm.81.cs
	internal static void SetForeColor(Control control, Color color)
	{
		control.ForeColor = color;
	}

	// from DownloadForm.59.5.cs
	internal static void SetPictureImage(PictureBox pictureBox, Image image)
	{
		pictureBox.Image = image;
	}

	// from DownloadForm.53.7.cs
	internal static void SetRedirectStandardInput(ProcessStartInfo startInfo, bool value)
	{
		startInfo.RedirectStandardInput = value;
	}

	// from DownloadForm.81.cs
	internal static void SetStartPosition(System.Windows.Forms.Form form, System.Windows.Forms.FormStartPosition position)
	{
		form.StartPosition = position;
	}

	// from DownloadForm.60.5.cs
	internal static DialogResult ShowDialogForm(Form form)
	{
		return form.ShowDialog();
	}

	// from DownloadForm.81.cs
	/// <summary>
	/// On the UI thread this freezes painting and input for the whole wait.
	/// </summary>
	internal static void SleepThread(int milliseconds) => System.Threading.Thread.Sleep(milliseconds);

	// from DownloadForm.59.5.cs
	internal static string[] SplitText(string text, char[] separators)
	{
		return text.Split(separators);
	}

	// from DownloadForm.81.cs
	/// <summary>
	/// Uses shell execution, so a document or URL opens in its associated program.
	/// </summary>
	internal static System.Diagnostics.Process StartProcessFromPath(string fileName) => Process.Start(fileName);

	// from DownloadForm.49.5.cs
	internal static IPAddress GetAddress(IPAddressInformation information)
	{
		return information.Address;
	}

	// from DownloadForm.30.8.cs
	internal static string ObjectToText(object value)
	{
		return value.ToString();
	}

	// from DownloadForm.6.Designer.cs
	internal static void AddBeginPrintHandler(System.Drawing.Printing.PrintDocument document, System.Drawing.Printing.PrintEventHandler handler)
	{
		document.BeginPrint += handler;
	}

	// from DownloadForm.6.Designer.cs
	internal static void AddClickHandler(System.Windows.Forms.ToolStripItem item, System.EventHandler handler)
	{
		item.Click += handler;
	}

	// from DownloadForm.6.Designer.cs
	internal static void AddPrintPageHandler(System.Drawing.Printing.PrintDocument document, System.Drawing.Printing.PrintPageEventHandler handler)
	{
		document.PrintPage += handler;
	}

	// from DownloadForm.6.Designer.cs
	internal static OpenHardwareMonitor.Hardware.Computer CreateHardwareComputer()
	{
		return new OpenHardwareMonitor.Hardware.Computer();
	}

	// from DownloadForm.6.Designer.cs
	internal static System.Diagnostics.Stopwatch CreateStopwatch()
	{
		return new System.Diagnostics.Stopwatch();
	}

	// from DownloadForm.6.Designer.cs
	internal static string GetExceptionMessage(System.Exception exception)
	{
		return exception.Message;
	}

	// from DownloadForm.6.Designer.cs
	internal static OpenHardwareMonitor.Hardware.IHardware[] GetHardwareItems(OpenHardwareMonitor.Hardware.Computer computer)
	{
		return computer.Hardware;
	}

	// from DownloadForm.6.Designer.cs
	internal static OpenHardwareMonitor.Hardware.HardwareType GetHardwareType(OpenHardwareMonitor.Hardware.IHardware hardware)
	{
		return hardware.HardwareType;
	}

	// from DownloadForm.6.Designer.cs
	internal static string GetNewLine()
	{
		return System.Environment.NewLine;
	}

	// from DownloadForm.6.Designer.cs
	internal static OpenHardwareMonitor.Hardware.SensorType GetSensorType(OpenHardwareMonitor.Hardware.ISensor sensor)
	{
		return sensor.SensorType;
	}

	// from DownloadForm.6.Designer.cs
	internal static OpenHardwareMonitor.Hardware.ISensor[] GetSensors(OpenHardwareMonitor.Hardware.IHardware hardware)
	{
		return hardware.Sensors;
	}

	// from DownloadForm.6.Designer.cs
	internal static int GetTextLength(System.Windows.Forms.TextBoxBase textBox)
	{
		return textBox.TextLength;
	}

	// from DownloadForm.6.Designer.cs
	internal static string JoinStrings(string[] parts)
	{
		return string.Concat(parts);
	}

	// from DownloadForm.6.Designer.cs
	internal static void OpenComputer(OpenHardwareMonitor.Hardware.Computer computer)
	{
		computer.Open();
	}

	// from DownloadForm.6.Designer.cs
	internal static void PrintDocumentNow(System.Drawing.Printing.PrintDocument document)
	{
		document.Print();
	}

	// from DownloadForm.6.Designer.cs
	internal static int PrintRichTextPage(RichTextBoxPrintCtrl.RichTextBoxPrintCtrl printControl, int charFrom, int charTo, System.Drawing.Printing.PrintPageEventArgs e)
	{
		return printControl.Print(charFrom, charTo, e);
	}

	// from DownloadForm.6.Designer.cs
	internal static void ProcessEvents()
	{
		System.Windows.Forms.Application.DoEvents();
	}

	// from DownloadForm.6.Designer.cs
	internal static void SetControlText(System.Windows.Forms.Control control, string text)
	{
		control.Text = text;
	}

	// from DownloadForm.6.Designer.cs
	internal static void SetCpuEnabled(OpenHardwareMonitor.Hardware.Computer computer, bool enabled)
	{
		computer.CPUEnabled = enabled;
	}

	// from DownloadForm.6.Designer.cs
	internal static void SetDataSource(System.Windows.Forms.ListControl listControl, object dataSource)
	{
		listControl.DataSource = dataSource;
	}

	// from DownloadForm.6.Designer.cs
	internal static void SetHasMorePages(System.Drawing.Printing.PrintPageEventArgs printPageEventArgs, bool value)
	{
		printPageEventArgs.HasMorePages = value;
	}

	// from DownloadForm.6.Designer.cs
	internal static System.Windows.Forms.DialogResult ShowCommonDialog(System.Windows.Forms.CommonDialog dialog)
	{
		return dialog.ShowDialog();
	}

	// from DownloadForm.81.cs
	internal static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);

	// from DownloadForm.60.5.cs
	internal static FileInfo[] GetFilesMatching(DirectoryInfo directory, string searchPattern)
	{
		return directory.GetFiles(searchPattern);
	}

	// from DownloadForm.81.cs
	internal static void RunWorkerAsync(BackgroundWorker worker)
	{
		// Throws InvalidOperationException while the worker is still busy.
		worker.RunWorkerAsync();
	}

	// from DownloadForm.60.5.cs
	/// <summary>
	/// The password applies only to this entry. It must be set before Extract to read an encrypted
	/// entry.
	/// </summary>
	internal static void SetPassword(ZipEntry entry, string password)
	{
		entry.Password = password;
	}

	// from InputDialog.cs
	internal static string ConcatPaths(string first, string second)
	{
		return first + second;
	}

	// from DownloadForm.52.5.cs
	internal static void SetEntryPassword(ZipEntry entry, string password)
	{
		entry.Password = password;
	}

	// from DownloadForm.Workers.2.cs
	/// <summary>
	/// Must be called before the first Current; returns false once past the last item.
	/// </summary>
	internal static bool MoveNextItem(IEnumerator enumerator)
	{
	return enumerator.MoveNext();
	}

	// from PasswordForm.Designer.cs
	internal static string ReadLineText(System.IO.TextReader reader)
	{
	return reader.ReadLine();
	}

	// written from its callers (no shim file holds these three)
	internal static void SetToolTip(ToolTip toolTip, Control control, string text)
	{
		toolTip.SetToolTip(control, text);
	}

	internal static string GetToolTip(ToolTip toolTip, Control control)
	{
		return toolTip.GetToolTip(control);
	}

	internal static void CancelAsync(WebClient client)
	{
		client.CancelAsync();
	}

	// from DownloadForm.53.7.cs
	internal static void CloseComputer(Computer computer)
	{
		computer.Close();
	}

	// from DownloadForm.53.7.cs
	internal static void ExitApplication()
	{
		Application.Exit();
	}

	// from DownloadForm.Workers.2.cs
	internal static DialogResult ShowDialogOf(CommonDialog dialog)
	{
		return dialog.ShowDialog();
	}

	// from DownloadForm.59.5.cs
	internal static string CombinePaths(string first, string second)
	{
		// This inserts no separator, unlike Path.Combine. For example, "C:\Tools" + "\x.txt" gives
		// "C:\Tools\x.txt", but "C:\Tools" + "x.txt" gives "C:\Toolsx.txt".
		return first + second;
	}

}
