/*
 * Collects small static helpers for DownloadForm, each of which makes one call into the .NET
 * framework, WinForms, networking, mail, DotNetZip or OpenHardwareMonitor and returns the result
 * unchanged. The helpers keep no state of their own, so every value travels through their
 * arguments and return values. Two nested classes add behaviour of their own: LevelConverter turns
 * Celsius into Fahrenheit, and FileTransfer shows a message box that a one-shot timer later closes
 * by finding its window title. HandlerCache holds one shared instance and a set of static delegate
 * slots. It also parses two WMI properties into a numeric pair and extracts every entry of a zip
 * archive, using nested try/finally blocks that release the entry enumerator and then the archive,
 * even when an extraction throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Ionic.Zip;
using OpenHardwareMonitor.Hardware;

public partial class DownloadForm : Form
{
    internal static System.Version GetAssemblyVersion(System.Reflection.AssemblyName assemblyName)
    {
        return assemblyName.Version;
    }

    /// <summary>
    /// Returns a negative number, zero or a positive number for first earlier than, equal to or
    /// later than second. A null second counts as smaller, so the result is positive. Missing parts
    /// count as -1, so 1.2 sorts before 1.2.0.
    /// </summary>
    internal static int CompareVersions(System.Version first, System.Version second)
    {
        return first.CompareTo(second);
    }

    internal static DialogResult ShowMessageBox(IWin32Window owner, String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        return MessageBox.Show(owner, text, caption, buttons, icon);
    }

    internal static void ExitApplication()
    {
        Application.Exit();
    }

    internal static Process GetCurrentProcess()
    {
        return Process.GetCurrentProcess();
    }

    /// <summary>
    /// Version.Parse needs two to four dot-separated numbers: "1.2" parses with Build and Revision
    /// set to -1, while "1" throws ArgumentException. Non-numeric parts throw FormatException.
    /// </summary>
    internal static Version ParseVersion2(String text)
    {
        return Version.Parse(text);
    }

    /// <summary>
    /// The != operator compares the four components by value and accepts nulls, so two nulls count
    /// as equal. Parsed "1.2" and "1.2.0" count as different, because their Build values are -1 and
    /// 0.
    /// </summary>
    internal static Boolean IsVersionDifferent(Version first, Version second)
    {
        return first != second;
    }

    /// <summary>
    /// Returns at once while the download runs in the background. The outcome arrives through the
    /// client's DownloadFileCompleted event, which hands userToken back as UserState, so a handler
    /// can tell several downloads apart.
    /// </summary>
    internal static void DownloadFileAsync(WebClient client, Uri address, String fileName, Object userToken)
    {
        client.DownloadFileAsync(address, fileName, userToken);
    }

    internal static void SetForeColor(Control control, Color color)
    {
        control.ForeColor = color;
    }

    internal static void WriteLineFormatted(TextWriter writer, String format, Object arg)
    {
        writer.WriteLine(format, arg);
    }

    internal static Keys GetKeyCode(KeyEventArgs e)
    {
        return e.KeyCode;
    }

    internal static Boolean FocusControl(Control control)
    {
        return control.Focus();
    }

    internal static void SetSuppressKeyPress(KeyEventArgs e, Boolean value)
    {
        e.SuppressKeyPress = value;
    }

    internal static void SetKeyHandled(KeyEventArgs e, Boolean value)
    {
        e.Handled = value;
    }

    internal static String GetFileName(FileDialog dialog)
    {
        return dialog.FileName;
    }

    internal static String GetSafeFileName(OpenFileDialog dialog)
    {
        return dialog.SafeFileName;
    }

    /// <summary>
    /// With overwrite false, an existing destination makes File.Copy throw IOException instead of
    /// replacing the file.
    /// </summary>
    internal static void CopyFile(String source, String destination, Boolean overwrite)
    {
        File.Copy(source, destination, overwrite);
    }

    /// <summary>
    /// File.Move throws IOException when the destination already exists, and the source is gone
    /// only after the move succeeds.
    /// </summary>
    internal static void MoveFile(String source, String destination)
    {
        File.Move(source, destination);
    }

    /// <summary>
    /// A Bitmap built from a path keeps that file locked until the bitmap is disposed, so the file
    /// can't be replaced or deleted while the image is in use.
    /// </summary>
    internal static Bitmap CreateBitmapFromPath(String path)
    {
        return new Bitmap(path);
    }

    /// <summary>
    /// Builds a new bitmap with its own pixel data from the given image, so the copy stays valid
    /// after the source is disposed.
    /// </summary>
    internal static Bitmap CloneBitmap(Image image)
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
    /// With detectEncoding true, the reader picks the encoding from a byte-order mark, and falls
    /// back to UTF-8 when there is none.
    /// </summary>
    internal static StreamReader OpenStreamReader(String path, Boolean detectEncoding)
    {
        return new StreamReader(path, detectEncoding);
    }

    internal static DialogResult ShowDialogForm(Form form)
    {
        return form.ShowDialog();
    }

    internal static String GetMachineName()
    {
        return Environment.MachineName;
    }

    internal static NetworkInterface[] GetNetworkInterfaces()
    {
        return NetworkInterface.GetAllNetworkInterfaces();
    }

    internal static OperationalStatus GetOperationalStatus(NetworkInterface networkInterface)
    {
        return networkInterface.OperationalStatus;
    }

    internal static IPInterfaceProperties GetIPProperties(NetworkInterface networkInterface)
    {
        return networkInterface.GetIPProperties();
    }

    internal static UnicastIPAddressInformationCollection GetUnicastAddresses(IPInterfaceProperties properties)
    {
        return properties.UnicastAddresses;
    }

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

    /// <summary>
    /// Works on the non-generic IEnumerator, so the typed unicast and gateway enumerators above can
    /// be stepped through it. It returns false once the collection is exhausted.
    /// </summary>
    internal static Boolean MoveNext(IEnumerator enumerator)
    {
        return enumerator.MoveNext();
    }

    internal static IPAddress GetAddress(IPAddressInformation information)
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

    internal static PhysicalAddress GetPhysicalAddress(NetworkInterface networkInterface)
    {
        return networkInterface.GetPhysicalAddress();
    }

    /// <summary>
    /// String.Concat treats null elements as empty text, so a null in the array adds nothing rather
    /// than throwing.
    /// </summary>
    internal static String ConcatStrings(Object[] values)
    {
        return String.Concat(values);
    }

    internal static Socket CreateSocket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
    {
        return new Socket(addressFamily, socketType, protocolType);
    }

    /// <summary>
    /// Connect blocks until the connection succeeds or throws SocketException. It resolves host
    /// through DNS first when host is a name.
    /// </summary>
    internal static void ConnectSocket(Socket socket, String host, Int32 port)
    {
        socket.Connect(host, port);
    }

    /// <summary>
    /// Before the socket is bound or connected this is null. After ConnectSocket it holds the local
    /// address and port that the OS chose for that route.
    /// </summary>
    internal static EndPoint GetLocalEndPoint(Socket socket)
    {
        return socket.LocalEndPoint;
    }

    internal static Boolean IsNullOrEmpty(String text)
    {
        return String.IsNullOrEmpty(text);
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException when index is negative or greater than the text's length.
    /// An index equal to the length appends value.
    /// </summary>
    internal static String InsertText(String text, Int32 index, String value)
    {
        return text.Insert(index, value);
    }

    internal static void SetToolTipText(ToolTip toolTip, Control control, String caption)
    {
        toolTip.SetToolTip(control, caption);
    }

    internal static void SaveRichText(RichTextBox box, String path, RichTextBoxStreamType fileType)
    {
        box.SaveFile(path, fileType);
    }

    /// <summary>
    /// The pending download stops, and DownloadFileCompleted still fires, with Cancelled set to
    /// true.
    /// </summary>
    internal static void CancelDownload(WebClient client)
    {
        client.CancelAsync();
    }

    internal static Boolean IsChecked(RadioButton button)
    {
        return button.Checked;
    }

    /// <summary>
    /// Throws when the file isn't a readable zip archive. The returned ZipFile keeps the archive
    /// open until it is disposed.
    /// </summary>
    internal static ZipFile OpenZipFile(String path)
    {
        return ZipFile.Read(path);
    }

    internal static IEnumerator<ZipEntry> GetZipEntryEnumerator(ZipFile zip)
    {
        return zip.GetEnumerator();
    }

    internal static void ExtractZipEntry(ZipEntry entry, String baseDirectory)
    {
        entry.Extract(baseDirectory);
    }

    internal static DirectoryInfo[] GetSubdirectories(DirectoryInfo directory)
    {
        return directory.GetDirectories();
    }

    internal static String GetName2(FileSystemInfo info)
    {
        return info.Name;
    }

    /// <summary>
    /// When the subdirectory already exists, it is returned without error.
    /// </summary>
    internal static DirectoryInfo CreateSubdirectory(DirectoryInfo directory, String path)
    {
        return directory.CreateSubdirectory(path);
    }

    internal static FileInfo[] GetFiles(DirectoryInfo directory)
    {
        return directory.GetFiles();
    }

    internal static String GetFullName(FileSystemInfo info)
    {
        return info.FullName;
    }

    /// <summary>
    /// When second is rooted, first is ignored: combining "C:\\a" with "D:\\b" gives "D:\\b".
    /// </summary>
    internal static String CombinePath(String first, String second)
    {
        return Path.Combine(first, second);
    }

    /// <summary>
    /// FileInfo.CopyTo without an overwrite flag throws IOException when the destination exists, as
    /// does CopyFileTo below.
    /// </summary>
    internal static FileInfo CopyFileInfo(FileInfo file, String destination)
    {
        return file.CopyTo(destination);
    }

    internal static void CopyFileTo(String source, String destination)
    {
        File.Copy(source, destination);
    }

    /// <summary>
    /// A pattern with a three-letter extension also matches longer extensions: "*.txt" finds
    /// "a.txte" too.
    /// </summary>
    internal static String[] GetFilesInFolder(String path, String searchPattern)
    {
        return Directory.GetFiles(path, searchPattern);
    }

    internal static String GetFileNameFromPath(String path)
    {
        return Path.GetFileName(path);
    }

    internal static ZipFile CreateZipFile()
    {
        return new ZipFile();
    }

    /// <summary>
    /// Places the directory's contents under pathInArchive inside the archive. Nothing is written
    /// to disk until the ZipFile is saved.
    /// </summary>
    internal static ZipEntry AddDirectoryToZip(ZipFile zip, String directory, String pathInArchive)
    {
        return zip.AddDirectory(directory, pathInArchive);
    }

    internal static StreamReader OpenTextReader(String path)
    {
        return new StreamReader(path);
    }

    internal static String ReadAllText(TextReader reader)
    {
        return reader.ReadToEnd();
    }

    internal static SmtpClient CreateSmtpClient()
    {
        return new SmtpClient();
    }

    internal static void SetPort(SmtpClient client, Int32 port)
    {
        client.Port = port;
    }

    internal static void SetHost(SmtpClient client, String host)
    {
        client.Host = host;
    }

    /// <summary>
    /// The timeout is in milliseconds and applies to each synchronous Send.
    /// </summary>
    internal static void SetTimeout(SmtpClient client, Int32 timeout)
    {
        client.Timeout = timeout;
    }

    internal static void SetDeliveryMethod(SmtpClient client, SmtpDeliveryMethod method)
    {
        client.DeliveryMethod = method;
    }

    /// <summary>
    /// Setting UseDefaultCredentials replaces any credentials set before it, so SetCredentials must
    /// come after this call for explicit credentials to survive.
    /// </summary>
    internal static void SetUseDefaultCredentials(SmtpClient client, Boolean value)
    {
        client.UseDefaultCredentials = value;
    }

    internal static void SetCredentials(SmtpClient client, ICredentialsByHost credentials)
    {
        client.Credentials = credentials;
    }

    /// <summary>
    /// Both addresses are parsed here, and an address that is malformed throws FormatException
    /// before any mail is built.
    /// </summary>
    internal static MailMessage CreateMailMessage(String from, String to, String subject, String body)
    {
        return new MailMessage(from, to, subject, body);
    }

    internal static AttachmentCollection GetAttachments(MailMessage message)
    {
        return message.Attachments;
    }

    /// <summary>
    /// The attachment opens the file, which stays open until the attachment or its message is
    /// disposed.
    /// </summary>
    internal static Attachment CreateAttachment(String fileName)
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
    /// Sends synchronously and throws SmtpException when the server rejects the message or can't be
    /// reached.
    /// </summary>
    internal static void SendMail(SmtpClient client, MailMessage message)
    {
        client.Send(message);
    }

    internal static ProcessStartInfo CreateProcessStartInfo(String fileName, String arguments)
    {
        return new ProcessStartInfo(fileName, arguments);
    }

    internal static void DisposeComponent(Component component)
    {
        component.Dispose();
    }

    internal static void CloseComputer(Computer computer)
    {
        computer.Close();
    }

    internal static SaveFileDialog CreateSaveFileDialog()
    {
        return new SaveFileDialog();
    }

    internal static void SetFilter(FileDialog dialog, String filter)
    {
        dialog.Filter = filter;
    }

    internal static void SetFilterIndex(FileDialog dialog, Int32 index)
    {
        dialog.FilterIndex = index;
    }

    internal static void SetOverwritePrompt(SaveFileDialog dialog, Boolean value)
    {
        dialog.OverwritePrompt = value;
    }

    /// <summary>
    /// A WinForms timer raises Tick on the UI thread and stays stopped until it is started. Its
    /// interval is in milliseconds and must be above zero.
    /// </summary>
    internal static Timer CreateTimer()
    {
        return new Timer();
    }

    internal static void SetTimerInterval(Timer timer, Int32 interval)
    {
        timer.Interval = interval;
    }

    /// <summary>
    /// Each call adds another subscription, so adding the same handler twice runs it twice per
    /// tick.
    /// </summary>
    internal static void AddTimerTick(Timer timer, EventHandler handler)
    {
        timer.Tick += handler;
    }

    internal static OpenFileDialog CreateOpenFileDialog()
    {
        return new OpenFileDialog();
    }

    /// <summary>
    /// With RichText as the stream type, a file that isn't valid RTF throws ArgumentException.
    /// </summary>
    internal static void LoadRichText(RichTextBox box, String path, RichTextBoxStreamType fileType)
    {
        box.LoadFile(path, fileType);
    }

    /// <summary>
    /// Returns null when the selection spans more than one font, so callers must check before
    /// reading its family, size or style.
    /// </summary>
    internal static Font GetSelectionFont(RichTextBox box)
    {
        return box.SelectionFont;
    }

    internal static Object GetComboSelectedItem(ToolStripComboBox comboBox)
    {
        return comboBox.SelectedItem;
    }

    /// <summary>
    /// Parses with the current culture's decimal separator, so "10.5" can fail where a comma is
    /// expected. A null string returns 0.
    /// </summary>
    internal static Single ParseSingle(String text)
    {
        return Convert.ToSingle(text);
    }

    internal static FontFamily GetFontFamily(Font font)
    {
        return font.FontFamily;
    }

    internal static FontStyle GetFontStyle(Font font)
    {
        return font.Style;
    }

    internal static Font CreateFont(FontFamily family, Single size, FontStyle style)
    {
        return new Font(family, size, style);
    }

    internal static void SetSelectionFont(RichTextBox box, Font font)
    {
        box.SelectionFont = font;
    }

    internal static DialogResult ShowMessage(String text, String caption)
    {
        return MessageBox.Show(text, caption);
    }

    internal static String GetItemText(ToolStripItem item)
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

    internal static Color GetSelectionColor(RichTextBox box)
    {
        return box.SelectionColor;
    }

    internal static void SetDialogColor(ColorDialog dialog, Color color)
    {
        dialog.Color = color;
    }

    internal static Color GetDialogColor(ColorDialog dialog)
    {
        return dialog.Color;
    }

    internal static void SetSelectionColor(RichTextBox box, Color color)
    {
        box.SelectionColor = color;
    }

    internal static String GetItemName(ToolStripItem item)
    {
        return item.Name;
    }

    /// <summary>
    /// Uses a culture-sensitive comparison. It returns -1 when value is absent and 0 when value is
    /// empty.
    /// </summary>
    internal static Int32 IndexOfText(String text, String value)
    {
        return text.IndexOf(value);
    }

    internal static Single GetFontSize(Font font)
    {
        return font.Size;
    }

    internal static void SetSelectionAlignment(RichTextBox box, HorizontalAlignment alignment)
    {
        box.SelectionAlignment = alignment;
    }

    internal static void SetButtonChecked(ToolStripButton button, Boolean value)
    {
        button.Checked = value;
    }

    internal static Boolean IsButtonChecked(ToolStripButton button)
    {
        return button.Checked;
    }

    internal static void SetSelectionBullet(RichTextBox box, Boolean value)
    {
        box.SelectionBullet = value;
    }

    internal static Int32 GetSelectionIndent(RichTextBox box)
    {
        return box.SelectionIndent;
    }

    internal static void SetSelectionIndent(RichTextBox box, Int32 indent)
    {
        box.SelectionIndent = indent;
    }

    internal static void SetDialogTitle(FileDialog dialog, String title)
    {
        dialog.Title = title;
    }

    internal static void SetDefaultExtension(FileDialog dialog, String extension)
    {
        dialog.DefaultExt = extension;
    }

    internal static Image LoadImageFromFile(String path)
    {
        return Image.FromFile(path);
    }

    /// <summary>
    /// The clipboard can be set only from a single-threaded apartment thread, such as the WinForms
    /// UI thread.
    /// </summary>
    internal static void SetClipboardData(Object data)
    {
        Clipboard.SetDataObject(data);
    }

    internal static DataFormats.Format GetClipboardFormat(String format)
    {
        return DataFormats.GetFormat(format);
    }

    internal static Boolean CanPaste(RichTextBox box, DataFormats.Format format)
    {
        return box.CanPaste(format);
    }

    internal static void PasteFormat(RichTextBox box, DataFormats.Format format)
    {
        box.Paste(format);
    }

    internal static void SetItemEnabled(ToolStripItem item, Boolean value)
    {
        item.Enabled = value;
    }

    internal static Boolean IsBold(Font font)
    {
        return font.Bold;
    }

    internal static Boolean IsItalic(Font font)
    {
        return font.Italic;
    }

    internal static Boolean IsUnderline(Font font)
    {
        return font.Underline;
    }

    internal static HorizontalAlignment GetSelectionAlignment(RichTextBox box)
    {
        return box.SelectionAlignment;
    }

    internal static Boolean IsSelectionBullet(RichTextBox box)
    {
        return box.SelectionBullet;
    }

    internal static Object GetListSelectedItem(ListBox listBox)
    {
        return listBox.SelectedItem;
    }

    /// <summary>
    /// Returns the text that the control displays for item, applying DisplayMember and formatting
    /// rather than calling ToString alone.
    /// </summary>
    internal static String GetListItemText(ListControl control, Object item)
    {
        return control.GetItemText(item);
    }

    internal static ListBox.ObjectCollection GetListItems(ListBox listBox)
    {
        return listBox.Items;
    }

    internal static void SetListSelectedItem(ListBox listBox, Object item)
    {
        listBox.SelectedItem = item;
    }

    /// <summary>
    /// Returns null when the current node has no attribute of that name.
    /// </summary>
    internal static String GetXmlAttribute(XmlReader reader, String name)
    {
        return reader.GetAttribute(name);
    }

    internal static Boolean ContainsItem(ListBox.ObjectCollection items, Object item)
    {
        return items.Contains(item);
    }

    /// <summary>
    /// The data source must be an IList or an IListSource. While it is set, the ListBox's Items
    /// collection can't be edited directly.
    /// </summary>
    internal static void SetDataSource(ListControl control, Object dataSource)
    {
        control.DataSource = dataSource;
    }

    /// <summary>
    /// Moves forward to the next element with that name. When none follows, it returns false and
    /// leaves the reader at the end of the document.
    /// </summary>
    internal static Boolean ReadToFollowingElement(XmlReader reader, String name)
    {
        return reader.ReadToFollowing(name);
    }

    /// <summary>
    /// The files are found lazily as the sequence is read, so access errors in subfolders show up
    /// during enumeration rather than in this call.
    /// </summary>
    internal static IEnumerable<String> EnumerateFilePaths(String path, String searchPattern, SearchOption option)
    {
        return Directory.EnumerateFiles(path, searchPattern, option);
    }

    /// <summary>
    /// Returns null for a root path such as "C:\\".
    /// </summary>
    internal static String GetDirectoryPath(String path)
    {
        return Path.GetDirectoryName(path);
    }

    internal static Container CreateContainer()
    {
        return new Container();
    }

    internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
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

    internal static CheckBox CreateCheckBox()
    {
        return new CheckBox();
    }

    internal static LinkLabel CreateLinkLabel()
    {
        return new LinkLabel();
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

    internal static RichTextBoxPrintCtrl.RichTextBoxPrintCtrl CreatePrintCtrl()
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

    /// <summary>
    /// A timer created with a container is disposed together with that container, as is the tooltip
    /// below.
    /// </summary>
    internal static Timer CreateContainerTimer(IContainer container)
    {
        return new Timer(container);
    }

    internal static ToolTip CreateContainerToolTip(IContainer container)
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

    internal static PrintDocument CreatePrintDocument()
    {
        return new PrintDocument();
    }

    internal static void SuspendControlLayout(Control control)
    {
        control.SuspendLayout();
    }

    internal static void BeginInit(ISupportInitialize component)
    {
        component.BeginInit();
    }

    internal static void SuspendContainerLayout(Control control)
    {
        control.SuspendLayout();
    }

    /// <summary>
    /// For rate counters, the first call returns 0, because a value needs two samples. A useful
    /// reading needs a second call after a delay.
    /// </summary>
    internal static float GetNextValue(PerformanceCounter counter)
    {
        return counter.NextValue();
    }

    /// <summary>
    /// Null when the asynchronous operation finished without an exception.
    /// </summary>
    internal static Exception GetError(AsyncCompletedEventArgs e)
    {
        return e.Error;
    }

    internal static Int32 GetProgressValue(ProgressBar progressBar)
    {
        return progressBar.Value;
    }

    internal static IHardware GetSensorHardware(ISensor sensor)
    {
        return sensor.Hardware;
    }

    /// <summary>
    /// A sensor's Value stays at its last reading until its hardware is updated, so this call comes
    /// before GetSensorValue.
    /// </summary>
    internal static void UpdateHardware(IHardware hardware)
    {
        hardware.Update();
    }

    /// <summary>
    /// Null when the sensor has no reading.
    /// </summary>
    internal static Single? GetSensorValue(ISensor sensor)
    {
        return sensor.Value;
    }

    internal static Image GetPictureImage(PictureBox pictureBox)
    {
        return pictureBox.Image;
    }

    internal static String GetToolTipText(ToolTip toolTip, Control control)
    {
        return toolTip.GetToolTip(control);
    }

    internal static Boolean IsItemEnabled(ToolStripItem item)
    {
        return item.Enabled;
    }

    internal static ManagementObject CreateManagementObject(String path)
    {
        return new ManagementObject(path);
    }

    /// <summary>
    /// The object loads its properties only here, and this call throws ManagementException when the
    /// path matches no instance.
    /// </summary>
    internal static void GetManagementObject(ManagementObject managementObject)
    {
        managementObject.Get();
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
    /// Redirection takes effect only when UseShellExecute is false; otherwise Start throws
    /// InvalidOperationException.
    /// </summary>
    internal static void SetRedirectStandardInput(ProcessStartInfo startInfo, Boolean value)
    {
        startInfo.RedirectStandardInput = value;
    }

    internal static Boolean StartProcess(Process process)
    {
        return process.Start();
    }

    /// <summary>
    /// Only valid after the process has started with standard input redirected. Anything written
    /// here is read by the child as console input.
    /// </summary>
    internal static StreamWriter GetStandardInput(Process process)
    {
        return process.StandardInput;
    }

    internal static void SetLastWriteTime(String path, DateTime lastWriteTime)
    {
        File.SetLastWriteTime(path, lastWriteTime);
    }

    internal static FileAttributes GetAttributes(FileSystemInfo info)
    {
        return info.Attributes;
    }

    internal static void SetAttributes(FileSystemInfo info, FileAttributes attributes)
    {
        info.Attributes = attributes;
    }

    /// <summary>
    /// Names that match no variable stay as written, so "%NOPE%\\x" comes back unchanged.
    /// </summary>
    internal static String ExpandEnvironmentVariables(String text)
    {
        return Environment.ExpandEnvironmentVariables(text);
    }

    /// <summary>
    /// The password is used when this entry is extracted, so it has to be set before
    /// ExtractZipEntry is called for the entry.
    /// </summary>
    internal static void SetZipPassword(ZipEntry entry, String password)
    {
        entry.Password = password;
    }

    /// <summary>
    /// Uses a culture-sensitive comparison, and any text starts with an empty value.
    /// </summary>
    internal static Boolean StartsWithText(String text, String value)
    {
        return text.StartsWith(value);
    }

    private static class LevelConverter
    {
        /// <summary>
        /// Applies F = 1.8 × C + 32: for example, 25 °C gives 45 + 32 = 77 °F, 100 °C gives 212 °F,
        /// and -40 maps to -40.
        /// </summary>
        public static double CelsiusToFahrenheit(double celsius)
        {
            return 1.8 * celsius + 32.0;
        }
    }

    /// <summary>
    /// Shows a message box that closes itself after a delay. The instance exists only to keep the
    /// window title and timer together for the timer's callback.
    /// </summary>
    private class FileTransfer
    {
        private System.Threading.Timer closeTimer;
        private String targetTitle;
        /// <summary>
        /// This is the Win32 WM_CLOSE message, which asks a window to close as if the user had
        /// dismissed it.
        /// </summary>
        private const Int32 CloseMessage = 16;

        private FileTransfer(String text, String caption, Int32 timeout)
        {
            targetTitle = caption;
            // The timer is started before the box is shown, because MessageBox.Show blocks until
            // the box closes. The timeout is in milliseconds, and a period of -1 makes the timer
            // fire once only.
            closeTimer = CreateCallbackTimer(new System.Threading.TimerCallback(CloseTargetWindow), null, timeout, -1);
            ShowWindowMessage(text, caption);
        }

        /// <summary>
        /// Returns only after the box has closed, either by the timer or by the user, because the
        /// constructor blocks inside MessageBox.Show.
        /// </summary>
        public static void CloseWindowAfterDelay(String text, String caption, Int32 timeout)
        {
            new FileTransfer(text, caption, timeout);
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        private static extern IntPtr FindWindow(String className, String windowName);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr handle, UInt32 message, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Runs on a thread-pool thread when the timer fires. FindWindow with a null class matches
        /// a top-level window whose title equals the caption exactly.
        /// </summary>
        private void CloseTargetWindow(Object state)
        {
            IntPtr handle = FindWindow(null, targetTitle);

            // When the user has already closed the box, or it has not appeared yet, no window
            // matches and nothing is sent. Either way, the timer is still disposed below.
            if (handle != IntPtr.Zero)
            {
                // SendMessage waits until the target window's thread has handled the close
                // request.
                SendMessage(handle, CloseMessage, IntPtr.Zero, IntPtr.Zero);
            }
            DisposeTimer(closeTimer);
        }

        internal static System.Threading.Timer CreateCallbackTimer(System.Threading.TimerCallback callback, Object state, Int32 dueTime, Int32 period)
        {
            return new System.Threading.Timer(callback, state, dueTime, period);
        }

        internal static DialogResult ShowWindowMessage(String text, String caption)
        {
            return MessageBox.Show(text, caption);
        }

        internal static void DisposeTimer(System.Threading.Timer timer)
        {
            timer.Dispose();
        }
    }

    [Serializable]
    private sealed partial class HandlerCache
    {
        /// <summary>
        /// One instance shared through this static field, whose methods can serve as the delegates
        /// stored in the static slots below.
        /// </summary>
        public static readonly HandlerCache Instance = new HandlerCache();
        public static Func<ManagementObject, ResultPair<double, double>> ReadValuePairFunc;
        /// <summary>
        /// Static delegate slots shared across the program, each null until a handler is stored in
        /// it. Their DoWorkEventHandler type fits a BackgroundWorker's DoWork event.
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
        public static Func<Object, String> ObjectToText;
        public static Func<String, Boolean> IsNonEmptyText;

        public HandlerCache()
        {
        }

        /// <summary>
        /// Reads two WMI properties in order, turns each into text and parses it with Double.Parse
        /// under the current culture. Text that isn't a number throws, so a pair is built only when
        /// both values parse.
        /// </summary>
        internal ResultPair<double, double> ReadValuePair(ManagementObject managementObject)
        {
            return new ResultPair<double, double>(Double.Parse(ToStringValue(GetWmiProperty(managementObject, Module.cb<String>(1746611516u)))),
                                                  Double.Parse(ToStringValue(GetWmiProperty(managementObject, Module.cc<String>(317130930u)))));
        }

        /// <summary>
        /// Matches the DoWorkEventHandler signature, so it can run as a BackgroundWorker's DoWork
        /// handler, where any exception thrown here reaches the completed event's Error. Neither
        /// argument is used.
        /// </summary>
        internal void ExtractZipEntries(Object sender, DoWorkEventArgs e)
        {
            // Both paths are built from GetAppDirectory's result. If the second part is rooted,
            // CombinePath ignores the first.
            String zipPath = CombinePath(GetAppDirectory(), Module.bz<String>(2026796497u));
            String targetPath = CombinePath(GetAppDirectory(), Module.cb<String>(4078353731u));

            // Opened before the try block: if opening throws, there is no archive to dispose, and
            // the error goes straight to the caller.
            ZipFile zip = OpenZipFile(zipPath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEnumerator(zip);
                try
                {
                    // Entries are extracted one at a time in archive order, and the first entry
                    // that fails stops the loop, leaving earlier entries on disk.
                    while (AdvanceEnumerator(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
                    }
                }
                finally
                {
                    // The enumerator is released first and the archive in the outer finally, so
                    // the archive outlives everything that reads from it.
                    if (entries != null)
                    {
                        DisposeResource(entries);
                    }
                }
            }
            finally
            {
                if (zip != null)
                {
                    DisposeResource(zip);
                }
            }
        }
    }
}
