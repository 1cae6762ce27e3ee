/*
 * Extends DownloadForm with nested helpers and a long run of static one-line forwarders to
 * framework, DotNetZip, WMI and OpenHardwareMonitor members, so each call site goes through a
 * named method. WindowCloser shows a message box and closes it itself: a one-shot thread-pool
 * timer is armed before the blocking MessageBox.Show, and when it fires it looks the box up by
 * caption and sends it a close message. DelegateCache holds a single instance, static delegate
 * slots, and BackgroundWorker DoWork handlers. Each handler opens a zip archive, extracts every
 * entry into a target folder, and disposes the enumerator and then the archive in nested finally
 * blocks. RunArchiveExtraction picks its archive by bitness and then moves one file.
 */
using OpenHardwareMonitor.Hardware;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Stateless converter; the formula maps 0 to 32, 100 to 212 and -40 to -40.
	/// </summary>
	private static class TemperatureConverter
	{
		public static double CelsiusToFahrenheit(double celsius)
		{
			return 1.8 * celsius + 32.0;
		}
	}

	/// <summary>
	/// Shows a message box that closes itself after a delay. The constructor blocks until the box
	/// is gone, either dismissed by the user or closed by the timer.
	/// </summary>
	private class WindowCloser
	{
		/// <summary>
		/// Fires once on a thread-pool thread. It is disposed only when the target window was found
		/// and sent the close message.
		/// </summary>
		private System.Threading.Timer closeTimer;

		/// <summary>
		/// Caption of the message box, used as the window name in FindWindow, so the lookup matches
		/// any top-level window with the same title.
		/// </summary>
		private string windowTitle;

		/// <summary>
		/// Win32 WM_CLOSE. CloseTargetWindow passes the same value as the literal 16u.
		/// </summary>
		private const int WmCloseMessage = 16;

		/// <summary>
		/// A null class name lets FindWindow match on the window name alone. It returns IntPtr.Zero
		/// when nothing matches.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
		private static extern IntPtr FindWindow(string className, string windowName);

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr windowHandle, uint message, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// The timer must be created before ShowCloseMessage, because MessageBox.Show does not
		/// return until the box closes; arming it afterwards would leave nothing to close the box.
		/// A period of -1 (Timeout.Infinite) makes the callback run exactly once, delay
		/// milliseconds after construction.
		/// </summary>
		private WindowCloser(string message, string title, int delay)
		{
			windowTitle = title;
			closeTimer = CreateCallbackTimer((object state) => CloseTargetWindow(state), null, delay, -1);
			ShowCloseMessage(message, title);
		}

		/// <summary>
		/// Returns only after the message box is gone. The created instance is not kept by the
		/// caller.
		/// </summary>
		public static void ScheduleWindowClose(string message, string title, int delay)
		{
			new WindowCloser(message, title, delay);
		}

		/// <summary>
		/// Runs on a timer thread. If no window with the title exists when it fires, nothing is
		/// sent and, because the period is -1, the callback never runs again.
		/// </summary>
		private void CloseTargetWindow(object state)
		{
			IntPtr intPtr = FindWindow(null, windowTitle);
			if (intPtr != IntPtr.Zero)
			{
				// SendMessage is synchronous: it waits until the target window's thread has
				// handled the close message before the timer is disposed.
				SendMessage(intPtr, 16u, IntPtr.Zero, IntPtr.Zero);
				DisposeTimer(closeTimer);
			}
		}

		internal static System.Threading.Timer CreateCallbackTimer(TimerCallback callback, object state, int dueTime, int period)
		{
			return new System.Threading.Timer(callback, state, dueTime, period);
		}

		internal static DialogResult ShowCloseMessage(string text, string caption)
		{
			return MessageBox.Show(text, caption);
		}

		internal static void DisposeTimer(System.Threading.Timer timer)
		{
			timer.Dispose();
		}
	}

	[Serializable]
	private sealed partial class DelegateCache
	{
		/// <summary>
		/// Single shared instance whose instance methods can serve as targets for the static
		/// delegate fields below.
		/// </summary>
		public static readonly DelegateCache Instance = new DelegateCache();

		/// <summary>
		/// Matches the signature of ParseSensorPair, which turns one ManagementObject into a pair
		/// of doubles.
		/// </summary>
		public static Func<ManagementObject, UsageSample<double, double>> SensorPairSelector;

		/// <summary>
		/// Thirty-two DoWorkEventHandler slots (01 to 32) plus a selector and a predicate follow.
		/// All are static and start out null.
		/// </summary>
		public static DoWorkEventHandler CachedDoWorkHandler01;

		public static DoWorkEventHandler CachedDoWorkHandler02;

		public static DoWorkEventHandler CachedDoWorkHandler03;

		public static DoWorkEventHandler CachedDoWorkHandler04;

		public static DoWorkEventHandler CachedDoWorkHandler05;

		public static DoWorkEventHandler CachedDoWorkHandler06;

		public static DoWorkEventHandler CachedDoWorkHandler07;

		public static DoWorkEventHandler CachedDoWorkHandler08;

		public static DoWorkEventHandler CachedDoWorkHandler09;

		public static DoWorkEventHandler CachedDoWorkHandler10;

		public static DoWorkEventHandler CachedDoWorkHandler11;

		public static DoWorkEventHandler CachedDoWorkHandler12;

		public static DoWorkEventHandler CachedDoWorkHandler13;

		public static DoWorkEventHandler CachedDoWorkHandler14;

		public static DoWorkEventHandler CachedDoWorkHandler15;

		public static DoWorkEventHandler CachedDoWorkHandler16;

		public static DoWorkEventHandler CachedDoWorkHandler17;

		public static DoWorkEventHandler CachedDoWorkHandler18;

		public static DoWorkEventHandler CachedDoWorkHandler19;

		public static DoWorkEventHandler CachedDoWorkHandler20;

		public static DoWorkEventHandler CachedDoWorkHandler21;

		public static DoWorkEventHandler CachedDoWorkHandler22;

		public static DoWorkEventHandler CachedDoWorkHandler23;

		public static DoWorkEventHandler CachedDoWorkHandler24;

		public static DoWorkEventHandler CachedDoWorkHandler25;

		public static DoWorkEventHandler CachedDoWorkHandler26;

		public static DoWorkEventHandler CachedDoWorkHandler27;

		public static DoWorkEventHandler CachedDoWorkHandler28;

		public static DoWorkEventHandler CachedDoWorkHandler29;

		public static DoWorkEventHandler CachedDoWorkHandler30;

		public static Func<object, string> CachedStringSelector;

		public static Func<string, bool> CachedStringPredicate;

		public static DoWorkEventHandler CachedDoWorkHandler31;

		public static DoWorkEventHandler CachedDoWorkHandler32;

		/// <summary>
		/// Each property value is turned into text by ToStringValue and parsed with double.Parse,
		/// which uses the current culture. A missing or non-numeric value makes the call throw
		/// rather than return a default.
		/// </summary>
		internal UsageSample<double, double> ParseSensorPair(ManagementObject sensor)
		{
			return new UsageSample<double, double>(double.Parse(ToStringValue(GetWmiProperty(sensor, "UNREADABLE_2163645583"))), double.Parse(ToStringValue(GetWmiProperty(sensor, "UNREADABLE_2559106165"))));
		}

		/// <summary>
		/// Has the DoWorkEventHandler signature but ignores sender and e and sets no Result. Any
		/// exception from opening or extracting escapes to the BackgroundWorker, which reports it
		/// as the Error of RunWorkerCompleted.
		/// </summary>
		internal void ExtractPrimaryArchive(object sender, DoWorkEventArgs e)
		{
			// The first path is the archive to open and the second is the folder that receives its
			// entries; both are built from GetAppDirectory.
			string left = Combine(GetAppDirectory(), "UNREADABLE_3332107006");
			string text = Combine(GetAppDirectory(), "UNREADABLE_3600529455");
			ZipFile zipFile = OpenArchive(left);
			try
			{
				// The explicit enumerator loop with finally blocks does what foreach plus using
				// would do. The enumerator is released before the archive it reads from.
				System.Collections.Generic.IEnumerator<ZipEntry> entries = GetEntryEnumerator(zipFile);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, text);
					}
				}
				finally
				{
					if (entries != null)
					{
						DisposeResource(entries);
					}
				}
			}
			finally
			{
				if (zipFile != null)
				{
					DisposeResource(zipFile);
				}
			}
		}

		/// <summary>
		/// Same steps as ExtractPrimaryArchive, with a different archive and a different
		/// destination folder.
		/// </summary>
		internal void ExtractSecondaryArchive(object sender, DoWorkEventArgs e)
		{
			string left = Combine(GetAppDirectory(), "UNREADABLE_4240431045");
			string text = Combine(GetAppDirectory(), "UNREADABLE_2587217967");
			ZipFile zipFile = OpenArchive(left);
			try
			{
				System.Collections.Generic.IEnumerator<ZipEntry> entries = GetEntryEnumerator(zipFile);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, text);
					}
				}
				finally
				{
					if (entries != null)
					{
						DisposeResource(entries);
					}
				}
			}
			finally
			{
				if (zipFile != null)
				{
					DisposeResource(zipFile);
				}
			}
		}

		/// <summary>
		/// Only one branch runs, because the 64-bit branch returns after its move. Each branch
		/// extracts its own archive and then moves one extracted file to a new name.
		/// </summary>
		internal void RunArchiveExtraction(object sender, DoWorkEventArgs e)
		{
			if (Is64Bit())
			{
				string text = Combine(GetAppDirectory(), "UNREADABLE_662453728");
				string text2 = Combine(GetAppDirectory(), "UNREADABLE_2946727587");
				ZipFile zipFile = OpenArchive(text);
				try
				{
					System.Collections.Generic.IEnumerator<ZipEntry> entries = GetEntryEnumerator(zipFile);
					try
					{
						while (MoveNextEntry(entries))
						{
							ExtractEntry(entries.Current, text2);
						}
					}
					finally
					{
						if (entries != null)
						{
							DisposeResource(entries);
						}
					}
				}
				finally
				{
					if (zipFile != null)
					{
						DisposeResource(zipFile);
					}
				}
				// File.Move throws if the source is absent or the destination already exists, so
				// repeating this handler can fail here after the extraction has already finished.
				MoveFile(Combine(GetAppDirectory(), "UNREADABLE_867780305"), Combine(GetAppDirectory(), "UNREADABLE_1525560846"));
				return;
			}
			string text3 = Combine(GetAppDirectory(), "UNREADABLE_3622854153");
			string text4 = Combine(GetAppDirectory(), "UNREADABLE_3073897149");
			ZipFile zipFile2 = OpenArchive(text3);
			try
			{
				System.Collections.Generic.IEnumerator<ZipEntry> entries2 = GetEntryEnumerator(zipFile2);
				try
				{
					while (MoveNextEntry(entries2))
					{
						ExtractEntry(entries2.Current, text4);
					}
				}
				finally
				{
					if (entries2 != null)
					{
						DisposeResource(entries2);
					}
				}
			}
			finally
			{
				if (zipFile2 != null)
				{
					DisposeResource(zipFile2);
				}
			}
			// The 32-bit counterpart of the move above, with the same failure cases on a missing
			// source or an existing destination.
			MoveFile(Combine(GetAppDirectory(), "UNREADABLE_3171445182"), Combine(GetAppDirectory(), "UNREADABLE_94014111"));
		}
	}

	internal static XmlNodeType AdvanceToContent(XmlReader reader)
	{
		// Skips whitespace, comments and processing instructions, and stops on the next content
		// node or at the end of the document.
		return reader.MoveToContent();
	}

	internal static XmlNodeType GetNodeType(XmlReader reader)
	{
		return reader.NodeType;
	}

	internal static bool HasNodeValue(XmlReader reader)
	{
		return reader.HasValue;
	}

	internal static string GetNodeValue(XmlReader reader)
	{
		return reader.Value;
	}

	/// <summary>
	/// Throws on malformed text. "1.2" gives major 1, minor 2, and build and revision left
	/// undefined (-1).
	/// </summary>
	internal static Version CreateVersion(string text)
	{
		return new Version(text);
	}

	internal static void CloseReader(XmlReader reader)
	{
		reader.Close();
	}

	internal static Assembly GetCurrentAssembly()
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
	/// Negative, zero or positive. Components compare numerically, so 1.2 is less than 1.10, and
	/// 1.2 is less than 1.2.0 because an undefined build (-1) sorts below 0.
	/// </summary>
	internal static int CompareVersions(Version left, Version right)
	{
		return left.CompareTo(right);
	}

	internal static DialogResult ShowMessageBox(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
	{
		return MessageBox.Show(owner, text, caption, buttons, icon);
	}

	internal static void ExitApplication()
	{
		Application.Exit();
	}

	internal static Process GetThisProcess()
	{
		return Process.GetCurrentProcess();
	}

	internal static Version ParseVersionText(string text)
	{
		return Version.Parse(text);
	}

	/// <summary>
	/// Uses the Version inequality operator, which compares component by component and accepts
	/// nulls, so 1.2 and 1.2.0 count as different.
	/// </summary>
	internal static bool VersionsDiffer(Version left, Version right)
	{
		return left != right;
	}

	/// <summary>
	/// Returns at once. The result arrives through the client's DownloadFileCompleted event, whose
	/// UserState carries userToken.
	/// </summary>
	internal static void DownloadFileInBackground(WebClient client, Uri address, string fileName, object userToken)
	{
		client.DownloadFileAsync(address, fileName, userToken);
	}

	/// <summary>
	/// File name and extension only, without the folder.
	/// </summary>
	internal static string GetSafeFileName(OpenFileDialog dialog)
	{
		return dialog.SafeFileName;
	}

	internal static void MoveFile(string sourcePath, string destinationPath)
	{
		File.Move(sourcePath, destinationPath);
	}

	/// <summary>
	/// GDI+ keeps the source file locked while this Bitmap lives. Copying it through CloneAsBitmap
	/// yields an image that no longer depends on the file.
	/// </summary>
	internal static Bitmap LoadBitmap(string path)
	{
		return new Bitmap(path);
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
	/// With detectEncoding true, a byte-order mark at the start of the file selects the encoding.
	/// </summary>
	internal static StreamReader OpenTextReader(string path, bool detectEncoding)
	{
		return new StreamReader(path, detectEncoding);
	}

	internal static string GetMachineName()
	{
		return Environment.MachineName;
	}

	internal static NetworkInterface[] GetNetworkInterfaces()
	{
		return NetworkInterface.GetAllNetworkInterfaces();
	}

	internal static OperationalStatus GetInterfaceStatus(NetworkInterface networkInterface)
	{
		return networkInterface.OperationalStatus;
	}

	internal static IPInterfaceProperties GetInterfaceProperties(NetworkInterface networkInterface)
	{
		return networkInterface.GetIPProperties();
	}

	internal static UnicastIPAddressInformationCollection GetUnicastAddresses(IPInterfaceProperties properties)
	{
		return properties.UnicastAddresses;
	}

	internal static System.Collections.Generic.IEnumerator<UnicastIPAddressInformation> GetUnicastEnumerator(UnicastIPAddressInformationCollection addresses)
	{
		return addresses.GetEnumerator();
	}

	internal static GatewayIPAddressInformationCollection GetGatewayAddresses(IPInterfaceProperties properties)
	{
		return properties.GatewayAddresses;
	}

	internal static System.Collections.Generic.IEnumerator<GatewayIPAddressInformation> GetGatewayEnumerator(GatewayIPAddressInformationCollection addresses)
	{
		return addresses.GetEnumerator();
	}

	internal static IPAddress GetGatewayAddress(GatewayIPAddressInformation information)
	{
		return information.Address;
	}

	internal static IPAddress GetAddressInfoAddress(IPAddressInformation information)
	{
		return information.Address;
	}

	internal static AddressFamily GetAddressFamily(IPAddress address)
	{
		return address.AddressFamily;
	}

	internal static NetworkInterfaceType GetInterfaceType(NetworkInterface networkInterface)
	{
		return networkInterface.NetworkInterfaceType;
	}

	internal static PhysicalAddress GetMacAddress(NetworkInterface networkInterface)
	{
		return networkInterface.GetPhysicalAddress();
	}

	internal static Socket CreateSocket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
	{
		return new Socket(addressFamily, socketType, protocolType);
	}

	internal static void ConnectSocket(Socket socket, string host, int port)
	{
		socket.Connect(host, port);
	}

	internal static EndPoint GetLocalEndPoint(Socket socket)
	{
		// Null until the socket has been bound or connected. After ConnectSocket it holds the
		// local address and port chosen for that connection.
		return socket.LocalEndPoint;
	}

	/// <summary>
	/// Throws ArgumentOutOfRangeException when startIndex exceeds the length; "abc" with 1 and "X"
	/// gives "aXbc".
	/// </summary>
	internal static string InsertText(string text, int startIndex, string value)
	{
		return text.Insert(startIndex, value);
	}

	internal static void SetToolTipText(ToolTip toolTip, Control control, string caption)
	{
		toolTip.SetToolTip(control, caption);
	}

	/// <summary>
	/// The pending download then completes through DownloadFileCompleted with Cancelled set to
	/// true.
	/// </summary>
	internal static void CancelDownload(WebClient client)
	{
		client.CancelAsync();
	}

	/// <summary>
	/// The format uses composite placeholders, so "{0}" is replaced by argument.
	/// </summary>
	internal static void WriteFormattedLine(TextWriter writer, string format, object argument)
	{
		writer.WriteLine(format, argument);
	}

	internal static bool IsChecked(RadioButton radioButton)
	{
		return radioButton.Checked;
	}

	internal static ZipFile OpenZipFile(string path)
	{
		return ZipFile.Read(path);
	}

	internal static System.Collections.Generic.IEnumerator<ZipEntry> GetZipEntryEnumerator(ZipFile zipFile)
	{
		return zipFile.GetEnumerator();
	}

	/// <summary>
	/// Writes the entry under baseDirectory, keeping the folder path stored inside the archive.
	/// </summary>
	internal static void ExtractEntry(ZipEntry entry, string baseDirectory)
	{
		entry.Extract(baseDirectory);
	}

	internal static DirectoryInfo[] GetSubDirectories(DirectoryInfo directory)
	{
		return directory.GetDirectories();
	}

	internal static string GetFileSystemName(FileSystemInfo item)
	{
		return item.Name;
	}

	/// <summary>
	/// Returns the existing folder instead of failing when it already exists.
	/// </summary>
	internal static DirectoryInfo CreateSubDirectory(DirectoryInfo directory, string path)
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

	internal static string CombinePaths(string first, string second)
	{
		return Path.Combine(first, second);
	}

	/// <summary>
	/// Throws if destinationPath exists, because the overwrite flag is not passed. CopyFile below
	/// behaves the same way.
	/// </summary>
	internal static FileInfo CopyFileTo(FileInfo file, string destinationPath)
	{
		return file.CopyTo(destinationPath);
	}

	internal static void CopyFile(string sourcePath, string destinationPath)
	{
		File.Copy(sourcePath, destinationPath);
	}

	internal static string[] FindFiles(string path, string searchPattern)
	{
		return Directory.GetFiles(path, searchPattern);
	}

	internal static ZipFile CreateZipFile()
	{
		return new ZipFile();
	}

	/// <summary>
	/// Adds the folder's contents under directoryInArchive in memory; nothing reaches disk until
	/// the ZipFile is saved.
	/// </summary>
	internal static ZipEntry AddDirectoryToZip(ZipFile zipFile, string directoryOnDisk, string directoryInArchive)
	{
		return zipFile.AddDirectory(directoryOnDisk, directoryInArchive);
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
	/// The value is in milliseconds and applies to the synchronous Send.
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
	/// The framework setter replaces Credentials (true gives the default network credentials, false
	/// clears them), so call this before SetCredentials or the explicit credentials are lost.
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
	/// from and to are parsed as mail addresses, and a malformed one throws FormatException.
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
	/// Opens the named file, which stays open until the attachment or its message is disposed.
	/// </summary>
	internal static Attachment CreateAttachment(string fileName)
	{
		return new Attachment(fileName);
	}

	internal static System.Text.Encoding GetUtf8Encoding()
	{
		return System.Text.Encoding.UTF8;
	}

	internal static void SetBodyEncoding(MailMessage message, System.Text.Encoding encoding)
	{
		message.BodyEncoding = encoding;
	}

	/// <summary>
	/// Blocks until the server accepts the message or the client's Timeout expires.
	/// </summary>
	internal static void SendMailMessage(SmtpClient client, MailMessage message)
	{
		client.Send(message);
	}

	internal static ProcessStartInfo CreateProcessStartInfo(string fileName, string arguments)
	{
		return new ProcessStartInfo(fileName, arguments);
	}

	internal static void DisposeComponent(System.ComponentModel.Component component)
	{
		component.Dispose();
	}

	internal static void CloseComputer(Computer computer)
	{
		computer.Close();
	}

	internal static ToolStrip GetOwnerToolStrip(ToolStripItem item)
	{
		return item.Owner;
	}

	internal static Control GetSourceControl(ContextMenuStrip menu)
	{
		return menu.SourceControl;
	}

	internal static TabPage GetSelectedTab(TabControl tabControl)
	{
		return tabControl.SelectedTab;
	}

	internal static System.ComponentModel.Container CreateComponentContainer()
	{
		return new System.ComponentModel.Container();
	}

	internal static Type ResolveType(RuntimeTypeHandle handle)
	{
		return Type.GetTypeFromHandle(handle);
	}

	/// <summary>
	/// Given the form's Type from ResolveType, this reads the localized resources embedded for that
	/// type.
	/// </summary>
	internal static System.ComponentModel.ComponentResourceManager CreateResourceManager(Type type)
	{
		return new System.ComponentModel.ComponentResourceManager(type);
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
	/// Passing the container ties the menu's disposal to the container's. CreateTimer and
	/// CreateToolTip follow the same rule.
	/// </summary>
	internal static ContextMenuStrip CreateContextMenu(System.ComponentModel.IContainer container)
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

	internal static TableLayoutPanel CreateTableLayout()
	{
		return new TableLayoutPanel();
	}

	internal static Label CreateLabel()
	{
		return new Label();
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

	internal static RichTextBoxPrintCtrl.RichTextBoxPrintCtrl CreatePrintableTextBox()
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

	internal static PerformanceCounter CreatePerformanceCounter()
	{
		return new PerformanceCounter();
	}

	internal static System.Windows.Forms.Timer CreateTimer(System.ComponentModel.IContainer container)
	{
		return new System.Windows.Forms.Timer(container);
	}

	internal static ToolTip CreateToolTip(System.ComponentModel.IContainer container)
	{
		return new ToolTip(container);
	}

	internal static FolderBrowserDialog CreateFolderBrowser()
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
	/// Must be paired with ResumeLayout on the same control. SuspendPanelLayout is identical, and
	/// BeginInitialize likewise needs a matching EndInit.
	/// </summary>
	internal static void SuspendControlLayout(Control control)
	{
		control.SuspendLayout();
	}

	internal static void BeginInitialize(ISupportInitialize component)
	{
		component.BeginInit();
	}

	internal static void SuspendPanelLayout(Control control)
	{
		control.SuspendLayout();
	}

	/// <summary>
	/// For rate-based counters the first call returns 0, because a value needs two samples; later
	/// calls report the change since the previous call.
	/// </summary>
	internal static float ReadNextValue(PerformanceCounter counter)
	{
		return counter.NextValue();
	}

	/// <summary>
	/// Null when the asynchronous operation finished without error.
	/// </summary>
	internal static Exception GetAsyncError(AsyncCompletedEventArgs e)
	{
		return e.Error;
	}

	internal static int GetProgressValue(ProgressBar progressBar)
	{
		return progressBar.Value;
	}

	internal static ManagementObject CreateManagementObject(string path)
	{
		return new ManagementObject(path);
	}

	/// <summary>
	/// Binds to the WMI object at its path and loads its properties now. It throws if the path does
	/// not resolve.
	/// </summary>
	internal static void LoadManagementObject(ManagementObject managementObject)
	{
		managementObject.Get();
	}

	internal static IHardware GetSensorHardware(ISensor sensor)
	{
		return sensor.Hardware;
	}

	/// <summary>
	/// Sensor values are refreshed only by updating their hardware, so call GetSensorHardware and
	/// then this before reading GetSensorValue.
	/// </summary>
	internal static void UpdateHardware(IHardware hardware)
	{
		hardware.Update();
	}

	/// <summary>
	/// Null when the sensor currently has no reading.
	/// </summary>
	internal static float? GetSensorValue(ISensor sensor)
	{
		return sensor.Value;
	}

	internal static Image GetPictureImage(PictureBox pictureBox)
	{
		return pictureBox.Image;
	}

	internal static string GetToolTipText(ToolTip toolTip, Control control)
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
	/// Redirection also requires UseShellExecute to be false before StartProcess. GetStandardInput
	/// is only usable after a start with redirection.
	/// </summary>
	internal static void SetRedirectStandardInput(ProcessStartInfo startInfo, bool redirect)
	{
		startInfo.RedirectStandardInput = redirect;
	}

	internal static bool StartProcess(Process process)
	{
		return process.Start();
	}

	internal static StreamWriter GetStandardInput(Process process)
	{
		return process.StandardInput;
	}

	/// <summary>
	/// The password is applied when this entry is later extracted or written.
	/// </summary>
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
	/// A read-only file cannot be deleted this way, and a DirectoryInfo must be empty, so
	/// attributes may need clearing with SetFileAttributes first.
	/// </summary>
	internal static void DeleteFileSystemItem(FileSystemInfo item)
	{
		item.Delete();
	}

	/// <summary>
	/// Replaces %NAME% tokens with environment values and leaves unknown variables unchanged.
	/// </summary>
	internal static string ExpandEnvironmentPath(string path)
	{
		return Environment.ExpandEnvironmentVariables(path);
	}
}
