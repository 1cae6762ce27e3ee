/*
 * Wraps single framework calls in static methods of the SystemApi form: Windows Forms, XML
 * reading, version checks, networking, sockets, DotNetZip archives, SMTP mail, processes, WMI,
 * performance counters and OpenHardwareMonitor sensors. Each top-level method passes its arguments
 * straight to the library and returns its result, so exceptions reach the caller unchanged. A
 * nested WindowCloser shows a message box and closes it by caption when a one-shot thread-pool
 * timer fires. A nested BackgroundTasks singleton holds static delegate slots and worker methods
 * shaped as DoWorkEventHandler, which build archive paths and extract every zip entry, disposing
 * the enumerator and then the archive.
 */
using System;
using System.IO;
using System.Net;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net.NetworkInformation;
using OpenHardwareMonitor.Hardware;
using Ionic.Zip;
using System.Management;
using System.Threading;
using System.Net.Sockets;
using System.Reflection;
using System.Xml;
using System.Net.Mail;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Resources;
using System.Text;

public partial class SystemApi : Form
{
	internal static void RestartApplication()
	{
		Application.Restart();
	}

	/// <summary>
	/// Takes a file path or URL; the caller owns the reader and releases it through CloseXmlReader.
	/// </summary>
	internal static XmlTextReader OpenXmlReader(string url)
	{
		return new XmlTextReader(url);
	}

	/// <summary>
	/// MoveToContent skips whitespace, comments, processing instructions and document type nodes,
	/// then returns the type of the content node it stops on, or None at end of input.
	/// </summary>
	internal static XmlNodeType AdvanceToContent(XmlReader reader)
	{
		return reader.MoveToContent();
	}

	internal static XmlNodeType GetNodeType(XmlReader reader)
	{
		return reader.NodeType;
	}

	/// <summary>
	/// Elements report false while text nodes report true, so GetNodeValue is only meaningful after
	/// this returns true.
	/// </summary>
	internal static bool HasNodeValue(XmlReader reader)
	{
		return reader.HasValue;
	}

	internal static string GetNodeValue(XmlReader reader)
	{
		return reader.Value;
	}

	/// <summary>
	/// The constructor needs two to four dot-separated integer parts: "1" throws ArgumentException,
	/// "1.x" throws FormatException, and "1.2" leaves Build and Revision at -1.
	/// </summary>
	internal static Version ParseVersion(string version)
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

	internal static Version GetAssemblyVersion(AssemblyName name)
	{
		return name.Version;
	}

	/// <summary>
	/// Returns a negative, zero or positive number. Unset parts count as lower than zero, so 1.2
	/// compares below 1.2.0, and any version compares above null.
	/// </summary>
	internal static int CompareVersions(Version first, Version second)
	{
		return first.CompareTo(second);
	}

	internal static DialogResult ShowMessageBox(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
	{
		return MessageBox.Show(owner, text, caption, buttons, icon);
	}

	internal static void ExitApplication()
	{
		Application.Exit();
	}

	internal static Process CurrentProcess()
	{
		return Process.GetCurrentProcess();
	}

	/// <summary>
	/// Version.Parse accepts the same formats as the constructor and throws in the same ways on
	/// malformed text.
	/// </summary>
	internal static Version ParseVersionText(string version)
	{
		return Version.Parse(version);
	}

	/// <summary>
	/// The != operator compares all four parts, so 1.2 and 1.2.0 differ here; two null references
	/// count as equal.
	/// </summary>
	internal static bool VersionsDiffer(Version first, Version second)
	{
		return first != second;
	}

	/// <summary>
	/// Returns at once while the download runs elsewhere, ending in DownloadFileCompleted with
	/// userToken. A WebClient allows one pending operation, so a second call before completion
	/// throws NotSupportedException.
	/// </summary>
	internal static void DownloadFileInBackground(WebClient client, Uri address, string fileName, object userToken)
	{
		client.DownloadFileAsync(address, fileName, userToken);
	}

	/// <summary>
	/// SafeFileName holds the name and extension without the folder, so C:\a\b.png gives b.png.
	/// </summary>
	internal static string GetSelectedFileName(OpenFileDialog dialog)
	{
		return dialog.SafeFileName;
	}

	/// <summary>
	/// This overload never overwrites; an existing destination throws IOException.
	/// </summary>
	internal static void MoveFile(string source, string destination)
	{
		File.Move(source, destination);
	}

	/// <summary>
	/// GDI+ keeps the file open for the bitmap's lifetime, so the file can't be moved or deleted
	/// until disposal. CloneAsBitmap draws into a new bitmap that holds no file handle.
	/// </summary>
	internal static Bitmap LoadBitmap(string fileName)
	{
		return new Bitmap(fileName);
	}

	internal static Bitmap CloneAsBitmap(Image image)
	{
		return new Bitmap(image);
	}

	internal static void RemoveTabPage(TabControl.TabPageCollection pages, TabPage page)
	{
		pages.Remove(page);
	}

	internal static void AddTabPage(TabControl.TabPageCollection pages, TabPage page)
	{
		pages.Add(page);
	}

	/// <summary>
	/// With detectEncoding true, the reader picks the encoding from a byte order mark and falls
	/// back to UTF-8 when none is present.
	/// </summary>
	internal static StreamReader OpenStreamReader(string path, bool detectEncoding)
	{
		return new StreamReader(path, detectEncoding);
	}

	internal static string GetMachineName()
	{
		return Environment.MachineName;
	}

	/// <summary>
	/// The array includes loopback, tunnel and disconnected adapters, so callers filter with
	/// GetOperationalStatus and GetInterfaceType.
	/// </summary>
	internal static NetworkInterface[] GetNetworkInterfaces()
	{
		return NetworkInterface.GetAllNetworkInterfaces();
	}

	internal static OperationalStatus GetOperationalStatus(NetworkInterface adapter)
	{
		return adapter.OperationalStatus;
	}

	internal static IPInterfaceProperties GetIpProperties(NetworkInterface adapter)
	{
		return adapter.GetIPProperties();
	}

	internal static UnicastIPAddressInformationCollection GetUnicastAddresses(IPInterfaceProperties properties)
	{
		return properties.UnicastAddresses;
	}

	/// <summary>
	/// The enumerator yields IPv4 and IPv6 addresses alike; GetAddressFamily tells them apart, with
	/// InterNetwork meaning IPv4.
	/// </summary>
	internal static IEnumerator<UnicastIPAddressInformation> GetUnicastEnumerator(UnicastIPAddressInformationCollection addresses)
	{
		return addresses.GetEnumerator();
	}

	internal static GatewayIPAddressInformationCollection GetGatewayAddresses(IPInterfaceProperties properties)
	{
		return properties.GatewayAddresses;
	}

	internal static IEnumerator<GatewayIPAddressInformation> GetGatewayEnumerator(GatewayIPAddressInformationCollection addresses)
	{
		return addresses.GetEnumerator();
	}

	internal static IPAddress GetGatewayAddress(GatewayIPAddressInformation gateway)
	{
		return gateway.Address;
	}

	internal static IPAddress GetInterfaceAddress(IPAddressInformation information)
	{
		return information.Address;
	}

	internal static AddressFamily GetAddressFamily(IPAddress address)
	{
		return address.AddressFamily;
	}

	internal static NetworkInterfaceType GetInterfaceType(NetworkInterface adapter)
	{
		return adapter.NetworkInterfaceType;
	}

	internal static PhysicalAddress GetMacAddress(NetworkInterface adapter)
	{
		return adapter.GetPhysicalAddress();
	}

	internal static Socket CreateSocket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
	{
		return new Socket(addressFamily, socketType, protocolType);
	}

	/// <summary>
	/// Connect resolves the host and blocks. For a datagram socket it sends no packet and only
	/// fixes the remote end, which lets LocalEndPoint report the local address that routing would
	/// choose.
	/// </summary>
	internal static void ConnectSocket(Socket socket, string host, int port)
	{
		socket.Connect(host, port);
	}

	internal static EndPoint GetLocalEndPoint(Socket socket)
	{
		return socket.LocalEndPoint;
	}

	/// <summary>
	/// Insert throws ArgumentOutOfRangeException when index is negative or past the length; "abc"
	/// with index 1 and "X" gives "aXbc".
	/// </summary>
	internal static string InsertText(string text, int index, string value)
	{
		return text.Insert(index, value);
	}

	internal static void SetControlToolTip(ToolTip toolTip, Control control, string caption)
	{
		toolTip.SetToolTip(control, caption);
	}

	/// <summary>
	/// Cancellation is asynchronous: DownloadFileCompleted still fires, with Cancelled set to true.
	/// </summary>
	internal static void CancelDownload(WebClient client)
	{
		client.CancelAsync();
	}

	/// <summary>
	/// The single argument fills {0}; a format that refers to {1} throws FormatException.
	/// </summary>
	internal static void WriteFormattedLine(TextWriter writer, string format, object argument)
	{
		writer.WriteLine(format, argument);
	}

	internal static bool IsRadioChecked(RadioButton button)
	{
		return button.Checked;
	}

	/// <summary>
	/// The returned ZipFile must be disposed, which ExtractAll does in a finally block.
	/// </summary>
	internal static ZipFile OpenZipFile(string fileName)
	{
		return ZipFile.Read(fileName);
	}

	internal static IEnumerator<ZipEntry> GetZipEntryEnumerator(ZipFile zip)
	{
		return zip.GetEnumerator();
	}

	/// <summary>
	/// The entry is written under baseDirectory with its stored relative path; an encrypted entry
	/// needs SetZipPassword first.
	/// </summary>
	internal static void ExtractZipEntry(ZipEntry entry, string baseDirectory)
	{
		entry.Extract(baseDirectory);
	}

	/// <summary>
	/// Only the immediate child folders are returned, not deeper levels; GetDirectoryFiles works
	/// the same way for files.
	/// </summary>
	internal static DirectoryInfo[] GetSubDirectories(DirectoryInfo directory)
	{
		return directory.GetDirectories();
	}

	internal static string GetItemName(FileSystemInfo item)
	{
		return item.Name;
	}

	internal static DirectoryInfo AddSubDirectory(DirectoryInfo directory, string path)
	{
		return directory.CreateSubdirectory(path);
	}

	internal static FileInfo[] GetDirectoryFiles(DirectoryInfo directory)
	{
		return directory.GetFiles();
	}

	internal static string GetFullPath(FileSystemInfo item)
	{
		return item.FullName;
	}

	/// <summary>
	/// A rooted second argument is returned unchanged and the first is dropped, so C:\a combined
	/// with \b yields \b.
	/// </summary>
	internal static string CombinePaths(string first, string second)
	{
		return Path.Combine(first, second);
	}

	/// <summary>
	/// Without an overwrite flag, an existing destination throws IOException; the result describes
	/// the new copy.
	/// </summary>
	internal static FileInfo CopyFileTo(FileInfo file, string destination)
	{
		return file.CopyTo(destination);
	}

	internal static void CopyFile(string source, string destination)
	{
		File.Copy(source, destination);
	}

	/// <summary>
	/// Searches only the top folder. Under Windows rules a three-letter extension pattern such as
	/// *.txt also matches longer extensions like .txte.
	/// </summary>
	internal static string[] FindFiles(string path, string searchPattern)
	{
		return Directory.GetFiles(path, searchPattern);
	}

	internal static ZipFile CreateZipFile()
	{
		return new ZipFile();
	}

	/// <summary>
	/// The folder's contents are added recursively under pathInArchive; nothing reaches disk until
	/// the zip is saved.
	/// </summary>
	internal static ZipEntry AddDirectoryToZip(ZipFile zip, string directory, string pathInArchive)
	{
		return zip.AddDirectory(directory, pathInArchive);
	}

	internal static StreamReader OpenTextFile(string path)
	{
		return new StreamReader(path);
	}

	internal static string ReadAllText(TextReader reader)
	{
		return reader.ReadToEnd();
	}

	internal static SmtpClient CreateSmtpClient()
	{
		return new SmtpClient();
	}

	internal static void SetSmtpPort(SmtpClient client, int port)
	{
		client.Port = port;
	}

	internal static void SetSmtpHost(SmtpClient client, string host)
	{
		client.Host = host;
	}

	/// <summary>
	/// The value is in milliseconds and applies to the synchronous Send that SendMailMessage uses.
	/// </summary>
	internal static void SetSmtpTimeout(SmtpClient client, int timeout)
	{
		client.Timeout = timeout;
	}

	internal static void SetDeliveryMethod(SmtpClient client, SmtpDeliveryMethod method)
	{
		client.DeliveryMethod = method;
	}

	/// <summary>
	/// Setting true replaces Credentials with the logged-on user's default network credentials, and
	/// setting false clears them. SetCredentials must therefore run after this call, or its value
	/// is lost.
	/// </summary>
	internal static void SetUseDefaultCredentials(SmtpClient client, bool useDefault)
	{
		client.UseDefaultCredentials = useDefault;
	}

	internal static void SetCredentials(SmtpClient client, ICredentialsByHost credentials)
	{
		client.Credentials = credentials;
	}

	/// <summary>
	/// Both addresses are parsed here, so a malformed from or to throws FormatException.
	/// </summary>
	internal static MailMessage CreateMailMessage(string from, string to, string subject, string body)
	{
		return new MailMessage(from, to, subject, body);
	}

	internal static AttachmentCollection GetAttachments(MailMessage message)
	{
		return message.Attachments;
	}

	/// <summary>
	/// The attachment opens the file and holds it until the attachment or its message is disposed.
	/// </summary>
	internal static Attachment CreateAttachment(string fileName)
	{
		return new Attachment(fileName);
	}

	internal static Encoding GetUtf8Encoding()
	{
		return Encoding.UTF8;
	}

	internal static void SetBodyEncoding(MailMessage message, Encoding encoding)
	{
		message.BodyEncoding = encoding;
	}

	/// <summary>
	/// Blocks until the server accepts or rejects the message; failures surface as SmtpException.
	/// </summary>
	internal static void SendMailMessage(SmtpClient client, MailMessage message)
	{
		client.Send(message);
	}

	internal static ProcessStartInfo CreateProcessStartInfo(string fileName, string arguments)
	{
		return new ProcessStartInfo(fileName, arguments);
	}

	internal static void DisposeComponent(Component component)
	{
		component.Dispose();
	}

	internal static void CloseComputer(OpenHardwareMonitor.Hardware.Computer computer)
	{
		computer.Close();
	}

	internal static ToolStrip GetOwnerToolStrip(ToolStripItem item)
	{
		return item.Owner;
	}

	/// <summary>
	/// SourceControl is the control that opened the menu, which lets one menu serve several
	/// controls.
	/// </summary>
	internal static Control GetSourceControl(ContextMenuStrip menu)
	{
		return menu.SourceControl;
	}

	internal static TabPage GetSelectedTab(TabControl tabControl)
	{
		return tabControl.SelectedTab;
	}

	internal static Container CreateComponentContainer()
	{
		return new Container();
	}

	internal static Type ResolveType(RuntimeTypeHandle handle)
	{
		return Type.GetTypeFromHandle(handle);
	}

	internal static ComponentResourceManager CreateResourceManager(Type type)
	{
		return new ComponentResourceManager(type);
	}

	internal static GroupBox CreateGroupBox()
	{
		return new GroupBox();
	}

	internal static Button CreateButton()
	{
		return new Button();
	}

	/// <summary>
	/// A component created with a container is disposed along with that container, which releases
	/// the menus, timers and tooltips made here.
	/// </summary>
	internal static ContextMenuStrip CreateContextMenu(IContainer container)
	{
		return new ContextMenuStrip(container);
	}

	internal static ToolStripMenuItem CreateMenuItem()
	{
		return new ToolStripMenuItem();
	}

	internal static TabControl CreateTabControl()
	{
		return new TabControl();
	}

	internal static TabPage CreateTabPage()
	{
		return new TabPage();
	}

	internal static Label CreateLabel()
	{
		return new Label();
	}

	internal static TableLayoutPanel CreateTableLayoutPanel()
	{
		return new TableLayoutPanel();
	}

	internal static PictureBox CreatePictureBox()
	{
		return new PictureBox();
	}

	internal static ProgressBar CreateProgressBar()
	{
		return new ProgressBar();
	}

	internal static LinkLabel CreateLinkLabel()
	{
		return new LinkLabel();
	}

	internal static CheckBox CreateCheckBox()
	{
		return new CheckBox();
	}

	internal static TextBox CreateTextBox()
	{
		return new TextBox();
	}

	internal static ListBox CreateListBox()
	{
		return new ListBox();
	}

	internal static ComboBox CreateComboBox()
	{
		return new ComboBox();
	}

	internal static RichTextBoxPrintCtrl.RichTextBoxPrintCtrl CreateRichTextBoxPrint()
	{
		return new RichTextBoxPrintCtrl.RichTextBoxPrintCtrl();
	}

	internal static ToolStrip CreateToolStrip()
	{
		return new ToolStrip();
	}

	internal static ToolStripButton CreateToolStripButton()
	{
		return new ToolStripButton();
	}

	internal static ToolStripSeparator CreateToolStripSeparator()
	{
		return new ToolStripSeparator();
	}

	internal static ToolStripComboBox CreateToolStripComboBox()
	{
		return new ToolStripComboBox();
	}

	internal static Panel CreatePanel()
	{
		return new Panel();
	}

	internal static RadioButton CreateRadioButton()
	{
		return new RadioButton();
	}

	internal static RichTextBox CreateRichTextBox()
	{
		return new RichTextBox();
	}

	/// <summary>
	/// The counter starts with no category, counter or instance name; all must be set before
	/// ReadNextValue.
	/// </summary>
	internal static PerformanceCounter CreatePerformanceCounter()
	{
		return new PerformanceCounter();
	}

	internal static System.Windows.Forms.Timer CreateTimer(IContainer container)
	{
		return new System.Windows.Forms.Timer(container);
	}

	internal static ToolTip CreateToolTip(IContainer container)
	{
		return new ToolTip(container);
	}

	internal static FolderBrowserDialog CreateFolderBrowserDialog()
	{
		return new FolderBrowserDialog();
	}

	internal static PrintDialog CreatePrintDialog()
	{
		return new PrintDialog();
	}

	internal static System.Drawing.Printing.PrintDocument CreatePrintDocument()
	{
		return new System.Drawing.Printing.PrintDocument();
	}

	/// <summary>
	/// Each SuspendLayout raises a nesting count that needs a matching ResumeLayout;
	/// PauseControlLayout makes the same call.
	/// </summary>
	internal static void SuspendControlLayout(Control control)
	{
		control.SuspendLayout();
	}

	/// <summary>
	/// Must be paired with EndInit before the component is used.
	/// </summary>
	internal static void BeginInitialization(ISupportInitialize component)
	{
		component.BeginInit();
	}

	internal static void PauseControlLayout(Control control)
	{
		control.SuspendLayout();
	}

	/// <summary>
	/// Rate counters compute from two samples, so the first call returns 0 and later calls need
	/// time between them.
	/// </summary>
	internal static float ReadNextValue(PerformanceCounter counter)
	{
		return counter.NextValue();
	}

	/// <summary>
	/// Null when the operation finished without error; a cancelled operation is flagged by
	/// Cancelled instead.
	/// </summary>
	internal static Exception GetAsyncError(AsyncCompletedEventArgs args)
	{
		return args.Error;
	}

	internal static int GetProgressValue(ProgressBar progressBar)
	{
		return progressBar.Value;
	}

	/// <summary>
	/// The WMI path is bound only when Get runs, so a bad path throws ManagementException there.
	/// </summary>
	internal static ManagementObject CreateManagementObject(string path)
	{
		return new ManagementObject(path);
	}

	internal static void RefreshManagementObject(ManagementObject managementObject)
	{
		managementObject.Get();
	}

	internal static IHardware GetSensorHardware(ISensor sensor)
	{
		return sensor.Hardware;
	}

	/// <summary>
	/// Sensor readings change only after their hardware updates, so call this on
	/// GetSensorHardware's result before GetSensorValue.
	/// </summary>
	internal static void RefreshHardware(IHardware hardware)
	{
		hardware.Update();
	}

	/// <summary>
	/// Null when the sensor has no reading.
	/// </summary>
	internal static float? GetSensorValue(ISensor sensor)
	{
		return sensor.Value;
	}

	internal static Image GetPictureImage(PictureBox pictureBox)
	{
		return pictureBox.Image;
	}

	internal static string GetControlToolTip(ToolTip toolTip, Control control)
	{
		return toolTip.GetToolTip(control);
	}

	internal static Process CreateProcess()
	{
		return new Process();
	}

	internal static ProcessStartInfo GetStartInfo(Process process)
	{
		return process.StartInfo;
	}

	/// <summary>
	/// StandardInput exists only if this is true before StartProcess, and UseShellExecute must be
	/// false; otherwise Start or GetStandardInput throws InvalidOperationException.
	/// </summary>
	internal static void SetRedirectStdin(ProcessStartInfo startInfo, bool redirect)
	{
		startInfo.RedirectStandardInput = redirect;
	}

	/// <summary>
	/// Returns false when an existing process resource was reused instead of a new process being
	/// started.
	/// </summary>
	internal static bool StartProcess(Process process)
	{
		return process.Start();
	}

	internal static StreamWriter GetStandardInput(Process process)
	{
		return process.StandardInput;
	}

	/// <summary>
	/// The comparison is culture-sensitive, and a null prefix throws ArgumentNullException.
	/// </summary>
	internal static bool StartsWithText(string text, string prefix)
	{
		return text.StartsWith(prefix);
	}

	internal static void SetZipPassword(ZipEntry entry, string password)
	{
		entry.Password = password;
	}

	internal static FileAttributes GetFileAttributes(FileSystemInfo item)
	{
		return item.Attributes;
	}

	internal static void SetFileAttributes(FileSystemInfo item, FileAttributes attributes)
	{
		item.Attributes = attributes;
	}

	/// <summary>
	/// A read-only file throws UnauthorizedAccessException, so ReadOnly is cleared with
	/// SetFileAttributes first. A DirectoryInfo must be empty, or this throws IOException.
	/// </summary>
	internal static void DeleteFileSystemItem(FileSystemInfo item)
	{
		item.Delete();
	}

	/// <summary>
	/// Unknown variables stay as written, so %NOSUCH%\x stays %NOSUCH%\x.
	/// </summary>
	internal static string ExpandEnvironmentPath(string path)
	{
		return Environment.ExpandEnvironmentVariables(path);
	}

	/// <summary>
	/// Worked values: 100 gives 212, 0 gives 32, and -40 gives -40.
	/// </summary>
	private static class TemperatureMath
	{
		public static double ToFahrenheit(double celsius)
		{
			return (1.8 * celsius) + 32;
		}
	}
	/// <summary>
	/// The constructor starts a one-shot timer before the modal MessageBox.Show, because Show
	/// blocks until the box closes and a later timer would come too late. The callback runs on a
	/// thread-pool thread, finds the window by exact title and sends it WM_CLOSE.
	/// </summary>
	private class WindowCloser
	{
		private string windowCaption;

		private System.Threading.Timer closeTimer;

		/// <summary>
		/// WM_CLOSE asks a window to close as if its close button were pressed.
		/// </summary>
		private const int WM_CLOSE = 0x10;

		/// <summary>
		/// A null class name makes FindWindow match any top-level window whose title equals the
		/// given text.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
		private static extern nint FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		private static extern nint SendMessage(nint hWnd, uint Msg, nint wParam, nint lParam);

		private WindowCloser(string text, string caption, int timeout)
		{
			this.windowCaption = caption;
			// A period of -1 makes the timer fire once, timeout milliseconds after creation.
			this.closeTimer = new System.Threading.Timer(OnTimerElapsed, null, timeout, -1);
			ShowMessage(text, caption);
		}

		/// <summary>
		/// The instance isn't kept. The call returns only after the box closes, either by the user
		/// or by the timer.
		/// </summary>
		public static void ScheduleWindowClose(string text, string caption, int timeout)
		{
			new WindowCloser(text, caption, timeout);
		}

		private void OnTimerElapsed(object state)
		{
			nint window = FindWindow(null, windowCaption);

			// A zero handle means no window has that caption, for example because the user already
			// closed it, so nothing is sent.
			if (window != IntPtr.Zero)
				SendMessage(window, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);

			this.closeTimer.Dispose();
		}

		internal static System.Threading.Timer CreateTimer(TimerCallback callback, object state, int dueTime, int period)
		{
			return new System.Threading.Timer(callback, state, dueTime, period);
		}

		internal static DialogResult ShowMessage(string text, string caption)
		{
			return MessageBox.Show(text, caption);
		}

		internal static void DisposeTimer(System.Threading.Timer timer)
		{
			timer.Dispose();
		}
	}
	[Serializable]
	private sealed partial class BackgroundTasks
	{
		/// <summary>
		/// The static constructor creates the single shared instance. The static fields are
		/// delegate slots whose signatures match this class's instance methods.
		/// </summary>
		public static readonly BackgroundTasks Instance;

		/// <summary>
		/// Has the same signature as ReadLoadPair.
		/// </summary>
		public static Func<ManagementObject, MemoryInfo<double, double>> SensorPairSelector;

		/// <summary>
		/// The WorkHandler slots share the DoWork signature of ExtractArchive,
		/// ExtractArchiveInverted and ApplyUpdate.
		/// </summary>
		public static DoWorkEventHandler WorkHandler01;

		public static DoWorkEventHandler WorkHandler02;

		public static DoWorkEventHandler WorkHandler03;

		public static DoWorkEventHandler WorkHandler04;

		public static DoWorkEventHandler WorkHandler05;

		public static DoWorkEventHandler WorkHandler06;

		public static DoWorkEventHandler WorkHandler07;

		public static DoWorkEventHandler WorkHandler08;

		public static DoWorkEventHandler WorkHandler09;

		public static DoWorkEventHandler WorkHandler10;

		public static DoWorkEventHandler WorkHandler11;

		public static DoWorkEventHandler WorkHandler12;

		public static DoWorkEventHandler WorkHandler13;

		public static DoWorkEventHandler WorkHandler14;

		public static DoWorkEventHandler WorkHandler15;

		public static DoWorkEventHandler WorkHandler16;

		public static DoWorkEventHandler WorkHandler17;

		public static DoWorkEventHandler WorkHandler18;

		public static DoWorkEventHandler WorkHandler19;

		public static DoWorkEventHandler WorkHandler20;

		public static DoWorkEventHandler WorkHandler21;

		public static DoWorkEventHandler WorkHandler22;

		public static DoWorkEventHandler WorkHandler23;

		public static DoWorkEventHandler WorkHandler24;

		public static DoWorkEventHandler WorkHandler25;

		public static DoWorkEventHandler WorkHandler26;

		public static DoWorkEventHandler WorkHandler27;

		public static DoWorkEventHandler WorkHandler28;

		public static DoWorkEventHandler WorkHandler29;

		public static DoWorkEventHandler WorkHandler30;

		public static Func<object, string> ObjectStringSelector;

		public static Func<string, bool> StringPredicate;

		public static DoWorkEventHandler WorkHandler31;

		public static DoWorkEventHandler WorkHandler32;

		static BackgroundTasks()
		{
			SystemApi.BackgroundTasks.Instance = new SystemApi.BackgroundTasks();
		}

		public BackgroundTasks()
		{
		}

		/// <summary>
		/// Reads two WMI properties, converts each to text and parses it with double.Parse under
		/// the current culture, so a missing or non-numeric value throws. The first property
		/// becomes the pair's first component.
		/// </summary>
		internal MemoryInfo<double, double> ReadLoadPair(ManagementObject managementObject)
		{
			return new MemoryInfo<double, double>(double.Parse(ToText(GetPropertyValue(managementObject, Module.bq<string>(3324141970u)))), double.Parse(ToText(GetPropertyValue(managementObject, Module.br<string>(1821314979u)))));
		}

		/// <summary>
		/// Shaped as a DoWork handler. Under a BackgroundWorker it runs off the UI thread, and an
		/// exception from ExtractAll ends up in RunWorkerCompletedEventArgs.Error.
		/// </summary>
		internal void ExtractArchive(object sender, DoWorkEventArgs e)
		{
			string archivePath = BuildPath(GetBaseDirectory(), Module.bn<string>(2021824611u));
			string targetDirectory = BuildPath(GetBaseDirectory(), Module.bn<string>(540173622u));
			ExtractAll(archivePath, targetDirectory);
		}

		/// <summary>
		/// Follows the same steps as ExtractArchive, with a different pair of lookups.
		/// </summary>
		internal void ExtractArchiveInverted(object sender, DoWorkEventArgs e)
		{
			string archivePath = BuildPath(GetBaseDirectory(), Module.bn<string>(566204193u));
			string targetDirectory = BuildPath(GetBaseDirectory(), Module.bq<string>(490839105u));
			ExtractAll(archivePath, targetDirectory);
		}

		/// <summary>
		/// CheckVariant chooses between two archive and target pairs. Each branch extracts, then
		/// calls TransferFile with the same first argument and a branch-specific second one.
		/// </summary>
		internal void ApplyUpdate(object sender, DoWorkEventArgs e)
		{
			if (CheckVariant())
			{
				string archivePath = BuildPath(GetBaseDirectory(), Module.bo<string>(33364358u));
				string targetDirectory = BuildPath(GetBaseDirectory(), Module.br<string>(490391650u));
				ExtractAll(archivePath, targetDirectory);

				TransferFile(BuildPath(GetBaseDirectory(), Module.bp<string>(1580952004u)), BuildPath(GetBaseDirectory(), Module.bq<string>(2651382659u)));
				// Without this return, the second branch would also run, extracting another
				// archive and transferring again.
				return;
			}

			string otherArchivePath = BuildPath(GetBaseDirectory(), Module.bn<string>(779108171u));
			string otherTargetDirectory = BuildPath(GetBaseDirectory(), Module.bq<string>(1913710453u));
			ExtractAll(otherArchivePath, otherTargetDirectory);

			TransferFile(BuildPath(GetBaseDirectory(), Module.bp<string>(1580952004u)), BuildPath(GetBaseDirectory(), Module.br<string>(3114691170u)));
		}

		/// <summary>
		/// Does by hand what foreach does: the inner finally disposes the enumerator and the outer
		/// one the archive, in that order, even when extraction throws. If LoadZipFile throws,
		/// nothing exists to dispose.
		/// </summary>
		private static void ExtractAll(string archivePath, string targetDirectory)
		{
			ZipFile zip = LoadZipFile(archivePath);
			try
			{
				IEnumerator<ZipEntry> entries = EnumerateZipEntries(zip);
				try
				{
					// Every entry goes into the same targetDirectory; the loop stops at the first
					// entry that throws.
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, targetDirectory);
					}
				}
				finally
				{
					if (entries != null)
					{
						DisposeObject(entries);
					}
				}
			}
			finally
			{
				if (zip != null)
				{
					DisposeObject(zip);
				}
			}
		}
	}
}
