/*
 * Gathers one-line static wrappers over framework and library calls that the main window uses for
 * webcam capture, rich-text editing, file, font and colour dialogs, version checks, network
 * details, zip archives, mail, hardware sensors and processes. Each wrapper performs exactly one
 * call or property access and returns its result unchanged, so callers keep all ordering, null
 * checks and error handling. Two nested helpers hold state: WindowCloser pairs a blocking message
 * box with a one-shot thread timer that closes the box by its title, and HandlerCache keeps static
 * delegate fields beside a shared instance whose methods read a pair of management values and
 * unpack a zip archive on a background worker.
 */
using System;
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
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using AForge.Video;
using AForge.Video.DirectShow;
using Ionic.Zip;

public partial class AppConfig : Form
{
    // Webcam
    internal static void AddNewFrameHandler(VideoCaptureDevice device, NewFrameEventHandler handler)
    {
        // Subscribing adds to any handlers already attached, so adding the same handler twice
        // makes it run twice per frame; AForge raises NewFrame from its own capture thread, not
        // the UI thread.
        device.NewFrame += handler;
    }

    internal static void StartCapture(VideoCaptureDevice device)
    {
        // Attach frame handlers with AddNewFrameHandler before starting, or the first frames
        // arrive with no subscriber.
        device.Start();
    }

    internal static Bitmap GetFrame(NewFrameEventArgs args)
    {
        // Returns the bitmap the device raised with the event; use CloneImage when a copy the
        // caller owns is needed beyond the handler.
        return args.Frame;
    }

    internal static object CloneImage(Image image)
    {
        // Image.Clone returns object, so callers must cast back to Image or Bitmap; the copy is
        // separate from the source and whoever keeps it must dispose it.
        return image.Clone();
    }

    internal static void SetPictureBoxImage(PictureBox pictureBox, Image image)
    {
        // Assigning a new image does not dispose the one shown before, so a caller replacing
        // frames should dispose the old one itself.
        pictureBox.Image = image;
    }

    internal static bool IsCaptureRunning(VideoCaptureDevice device)
    {
        return device.IsRunning;
    }

    internal static void StopCapture(VideoCaptureDevice device)
    {
        // Stop waits for the capture thread to end, so it should not be called from a NewFrame
        // handler running on that same thread.
        device.Stop();
    }

    // Dialogs and rich text
    internal static SaveFileDialog CreateSaveFileDialog()
    {
        return new SaveFileDialog();
    }

    internal static void SetFileDialogFilter(FileDialog dialog, string filter)
    {
        dialog.Filter = filter;
    }

    internal static void SetFilterIndex(FileDialog dialog, int index)
    {
        dialog.FilterIndex = index;
    }

    internal static void SetOverwritePrompt(SaveFileDialog dialog, bool value)
    {
        // When true, picking an existing file asks the user before the dialog returns OK, so
        // SaveRichText may then replace it without a further check.
        dialog.OverwritePrompt = value;
    }

    internal static string GetFileName(FileDialog dialog)
    {
        return dialog.FileName;
    }

    internal static void SaveRichText(RichTextBox box, string path, RichTextBoxStreamType streamType)
    {
        // Writes the whole content of the box in the given stream type, for example RichText to
        // keep formatting or PlainText for bare text; an existing file at the path is replaced.
        box.SaveFile(path, streamType);
    }

    internal static void PerformToolStripItemClick(ToolStripItem item)
    {
        // Raises the item's Click event as if the user had clicked it, so the same handler runs
        // when it is triggered from code.
        item.PerformClick();
    }

    internal static Timer CreateTimer()
    {
        // A Windows Forms timer, whose Tick runs on the UI thread through the message loop, unlike
        // the thread-pool timer that WindowCloser uses.
        return new Timer();
    }

    internal static void SetTimerInterval(Timer timer, int interval)
    {
        // Interval is in milliseconds and must be at least 1 or the setter throws; for example
        // 1000 gives one Tick per second.
        timer.Interval = interval;
    }

    internal static void AddTimerTickHandler(Timer timer, EventHandler handler)
    {
        // Handlers accumulate, so adding the same handler on every call makes each Tick run it
        // several times.
        timer.Tick += handler;
    }

    internal static void StartTimer(Timer timer)
    {
        timer.Start();
    }

    internal static OpenFileDialog CreateOpenFileDialog()
    {
        return new OpenFileDialog();
    }

    internal static void LoadRichText(RichTextBox box, string path, RichTextBoxStreamType streamType)
    {
        // LoadFile replaces the entire content of the box; with the RichText stream type the file
        // must hold valid RTF or the call throws.
        box.LoadFile(path, streamType);
    }

    internal static Font GetSelectionFont(RichTextBox box)
    {
        // SelectionFont is null when the selection spans more than one font, so callers must check
        // before reading its family, size or style.
        return box.SelectionFont;
    }

    internal static object GetSelectedComboItem(ToolStripComboBox comboBox)
    {
        // SelectedItem is null when nothing is chosen in the combo box.
        return comboBox.SelectedItem;
    }

    internal static float ParseFloat(string text)
    {
        // Convert.ToSingle uses the current culture, so "10.5" parses as 10.5 where the decimal
        // mark is a point but can misread or throw under a comma culture; null text gives 0.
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

    internal static Font CreateFont(FontFamily family, float size, FontStyle style)
    {
        // Font is immutable, so a style or size change always builds a new one; for example family
        // Arial, size 12 and FontStyle.Bold gives a 12-point bold Arial, and the caller owns and
        // should dispose it.
        return new Font(family, size, style);
    }

    internal static void SetSelectionFont(RichTextBox box, Font font)
    {
        // Applies to the selected text only, or to text typed at the caret when nothing is
        // selected.
        box.SelectionFont = font;
    }

    internal static DialogResult ShowMessage(string text, string caption)
    {
        // Blocks the calling thread until the user closes the box.
        return MessageBox.Show(text, caption);
    }

    internal static string GetItemText(ToolStripItem item)
    {
        return item.Text;
    }

    internal static FontDialog CreateFontDialog()
    {
        return new FontDialog();
    }

    internal static void SetFontDialogFont(FontDialog dialog, Font font)
    {
        // Seeds the dialog with the current font so it opens on that font; read GetFontDialogFont
        // only after ShowDialog has returned OK.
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
        // Returns Color.Empty when the selection holds more than one colour, so check for that
        // before seeding the colour dialog.
        return box.SelectionColor;
    }

    internal static void SetColorDialogColor(ColorDialog dialog, Color color)
    {
        dialog.Color = color;
    }

    internal static Color GetColorDialogColor(ColorDialog dialog)
    {
        return dialog.Color;
    }

    internal static void SetSelectionColor(RichTextBox box, Color color)
    {
        box.SelectionColor = color;
    }

    internal static string GetItemName(ToolStripItem item)
    {
        return item.Name;
    }

    internal static int IndexOfText(string text, string value)
    {
        // Uses a culture-sensitive comparison and returns -1 when value does not occur in text.
        return text.IndexOf(value);
    }

    internal static float GetFontSize(Font font)
    {
        return font.Size;
    }

    internal static void SetSelectionAlignment(RichTextBox box, HorizontalAlignment alignment)
    {
        box.SelectionAlignment = alignment;
    }

    internal static void SetButtonChecked(ToolStripButton button, bool value)
    {
        button.Checked = value;
    }

    internal static bool IsButtonChecked(ToolStripButton button)
    {
        return button.Checked;
    }

    internal static void SetSelectionBullet(RichTextBox box, bool value)
    {
        // Adds or removes bullets on every paragraph that the selection touches.
        box.SelectionBullet = value;
    }

    internal static int GetSelectionIndent(RichTextBox box)
    {
        // The indent is measured in pixels from the left edge of the box.
        return box.SelectionIndent;
    }

    internal static void SetSelectionIndent(RichTextBox box, int indent)
    {
        box.SelectionIndent = indent;
    }

    internal static void SetDialogTitle(FileDialog dialog, string title)
    {
        dialog.Title = title;
    }

    internal static void SetDefaultExtension(FileDialog dialog, string extension)
    {
        dialog.DefaultExt = extension;
    }

    internal static Image LoadImageFile(string path)
    {
        // Image.FromFile keeps the file locked until the image is disposed; CreateBitmapFromImage
        // gives a copy that lets the file be released.
        return Image.FromFile(path);
    }

    internal static void SetClipboardData(object data)
    {
        // Without the copy flag the data leaves the clipboard when the application exits; the call
        // must come from a single-threaded apartment thread, such as the UI thread.
        Clipboard.SetDataObject(data);
    }

    internal static DataFormats.Format GetDataFormat(string format)
    {
        return DataFormats.GetFormat(format);
    }

    internal static bool CanPasteFormat(RichTextBox box, DataFormats.Format format)
    {
        // Tells whether the clipboard holds data the box can paste in this format, the check to
        // make before PasteFormat.
        return box.CanPaste(format);
    }

    internal static void PasteFormat(RichTextBox box, DataFormats.Format format)
    {
        box.Paste(format);
    }

    internal static bool IsFontBold(Font font)
    {
        return font.Bold;
    }

    internal static bool IsFontItalic(Font font)
    {
        return font.Italic;
    }

    internal static bool IsFontUnderlined(Font font)
    {
        return font.Underline;
    }

    internal static HorizontalAlignment GetSelectionAlignment(RichTextBox box)
    {
        return box.SelectionAlignment;
    }

    internal static bool GetSelectionBullet(RichTextBox box)
    {
        return box.SelectionBullet;
    }

    internal static void SetCancel(CancelEventArgs args, bool value)
    {
        // Setting Cancel to true inside a cancellable event such as FormClosing stops the pending
        // action, for example keeping the form open.
        args.Cancel = value;
    }

    internal static void SetStartPosition(Form form, FormStartPosition position)
    {
        form.StartPosition = position;
    }

    internal static DialogResult ShowFormDialog(Form form)
    {
        // ShowDialog blocks until the form closes and returns the DialogResult it closed with.
        return form.ShowDialog();
    }

    internal static bool IsCheckBoxChecked(CheckBox checkBox)
    {
        return checkBox.Checked;
    }

    internal static void StopTimer(Timer timer)
    {
        timer.Stop();
    }

    internal static Icon LoadIcon(string path)
    {
        // Reads the icon file at once and throws if it is missing or not a valid icon.
        return new Icon(path);
    }

    internal static void SetFormIcon(Form form, Icon icon)
    {
        form.Icon = icon;
    }

    internal static void RefreshControl(Control control)
    {
        // Refresh invalidates and repaints immediately, so the control updates even while the UI
        // thread is busy in a long handler.
        control.Refresh();
    }

    internal static void RestartApplication()
    {
        // Closes the running instance and starts a new one with the same command line.
        Application.Restart();
    }

    // Version check
    internal static XmlTextReader CreateXmlTextReader(string url)
    {
        // The reader opens the URL on its first read, not here, and must be closed with
        // CloseXmlReader to release the connection.
        return new XmlTextReader(url);
    }

    internal static XmlNodeType MoveToXmlContent(XmlReader reader)
    {
        // Skips whitespace, comments and processing instructions to the next content node and
        // returns its type, so callers can check for Element or Text next.
        return reader.MoveToContent();
    }

    internal static XmlNodeType GetXmlNodeType(XmlReader reader)
    {
        return reader.NodeType;
    }

    internal static bool XmlReaderHasValue(XmlReader reader)
    {
        // True for nodes that carry text, such as Text, CDATA and attributes, and false for
        // element nodes.
        return reader.HasValue;
    }

    internal static string GetXmlValue(XmlReader reader)
    {
        return reader.Value;
    }

    internal static Version CreateVersion(string version)
    {
        // Needs two to four dot-separated numbers, for example "3.0.1", and throws on any other
        // form.
        return new Version(version);
    }

    internal static void CloseXmlReader(XmlReader reader)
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

    internal static int CompareVersions(Version first, Version second)
    {
        // Returns negative, zero or positive; for example 3.0 against 3.0.1 is negative, because
        // an unset build number counts as lower than any set one.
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

    internal static Process GetCurrentProcessHandle()
    {
        return Process.GetCurrentProcess();
    }

    internal static Version ParseVersionString(string version)
    {
        // Accepts the same forms as the Version constructor and throws on malformed text.
        return Version.Parse(version);
    }

    internal static bool AreVersionsDifferent(Version first, Version second)
    {
        // The operator compares every part, so 3.0 and 3.0.0 count as different.
        return first != second;
    }

    internal static void DownloadFileInBackground(WebClient client, Uri address, string fileName, object userToken)
    {
        // Returns at once; completion arrives through the client's DownloadFileCompleted event,
        // whose error GetAsyncError reads and which CancelDownload ends early. A WebClient runs
        // one asynchronous operation at a time, so a second start while busy throws.
        client.DownloadFileAsync(address, fileName, userToken);
    }

    internal static string GetSafeFileName(OpenFileDialog dialog)
    {
        // SafeFileName is the name of the chosen file without its folder.
        return dialog.SafeFileName;
    }

    internal static void MoveFile(string source, string destination)
    {
        // File.Move throws when the destination already exists; it never overwrites.
        File.Move(source, destination);
    }

    internal static Bitmap CreateBitmapFromFile(string path)
    {
        // Like Image.FromFile, the bitmap keeps its file locked for its whole lifetime.
        return new Bitmap(path);
    }

    internal static Bitmap CreateBitmapFromImage(Image image)
    {
        // Draws the image into a new bitmap that no longer depends on the source, so the source
        // and its file can then be disposed.
        return new Bitmap(image);
    }

    internal static void RemoveTabPage(TabControl.TabPageCollection pages, TabPage page)
    {
        // Removing a page hides it without disposing it, which is what lets AddTabPage show the
        // same page again.
        pages.Remove(page);
    }

    internal static void AddTabPage(TabControl.TabPageCollection pages, TabPage page)
    {
        // Adds the page after the existing pages, so a page removed and added back moves to the
        // end.
        pages.Add(page);
    }

    internal static StreamReader CreateStreamReader(string path, bool detectEncoding)
    {
        // With detectEncoding true the reader looks for a byte order mark and reads as UTF-8 when
        // none is found.
        return new StreamReader(path, detectEncoding);
    }

    // Network
    internal static string GetMachineName()
    {
        return Environment.MachineName;
    }

    internal static NetworkInterface[] GetNetworkInterfaces()
    {
        // Lists every adapter, including loopback and tunnel adapters; callers narrow the list
        // with GetOperationalStatus and GetInterfaceType.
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

    internal static IEnumerator<UnicastIPAddressInformation> GetUnicastAddressEnumerator(UnicastIPAddressInformationCollection addresses)
    {
        // The enumerator must be advanced with MoveNext before Current is read, and should be
        // disposed after use.
        return addresses.GetEnumerator();
    }

    internal static GatewayIPAddressInformationCollection GetGatewayAddresses(IPInterfaceProperties properties)
    {
        return properties.GatewayAddresses;
    }

    internal static IEnumerator<GatewayIPAddressInformation> GetGatewayAddressEnumerator(GatewayIPAddressInformationCollection addresses)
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
        // InterNetwork marks an IPv4 address and InterNetworkV6 an IPv6 one, which is how callers
        // tell the two apart among an adapter's unicast addresses.
        return address.AddressFamily;
    }

    internal static NetworkInterfaceType GetInterfaceType(NetworkInterface networkInterface)
    {
        return networkInterface.NetworkInterfaceType;
    }

    internal static PhysicalAddress GetPhysicalAddress(NetworkInterface networkInterface)
    {
        // ToString on the result gives the hardware address as hex digits with no separators,
        // which InsertText can then split up.
        return networkInterface.GetPhysicalAddress();
    }

    internal static Socket CreateSocket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
    {
        // With a datagram socket, ConnectSocket sends no packet but still makes the system choose
        // the local address used for that destination, which GetLocalEndPoint then reports.
        return new Socket(addressFamily, socketType, protocolType);
    }

    internal static void ConnectSocket(Socket socket, string host, int port)
    {
        socket.Connect(host, port);
    }

    internal static EndPoint GetLocalEndPoint(Socket socket)
    {
        // LocalEndPoint is null until the socket is bound or connected; cast it to IPEndPoint to
        // read the address.
        return socket.LocalEndPoint;
    }

    internal static string InsertText(string text, int index, string value)
    {
        // Returns a new string; for example "ABCD" with index 2 and value "-" gives "AB-CD". The
        // index must lie between 0 and the text length or it throws.
        return text.Insert(index, value);
    }

    internal static void SetToolTipText(ToolTip toolTip, Control control, string text)
    {
        toolTip.SetToolTip(control, text);
    }

    internal static void CancelDownload(WebClient client)
    {
        // The completed event still fires after cancelling, with its Cancelled flag set.
        client.CancelAsync();
    }

    internal static void WriteLineFormatted(TextWriter writer, string format, object arg)
    {
        // Writes format with {0} replaced by arg, followed by a line end.
        writer.WriteLine(format, arg);
    }

    internal static bool IsRadioButtonChecked(RadioButton radioButton)
    {
        return radioButton.Checked;
    }

    // Files and archives
    internal static ZipFile OpenZipFile(string path)
    {
        // Throws if the file is missing or not a zip archive; the returned ZipFile must be
        // disposed, as ExtractZipArchive does in its finally block.
        return ZipFile.Read(path);
    }

    internal static IEnumerator<ZipEntry> GetZipEntryEnumerator(ZipFile zip)
    {
        return zip.GetEnumerator();
    }

    internal static void ExtractZipEntry(ZipEntry entry, string directory)
    {
        // Writes the entry under directory using the path stored in the archive; by default an
        // existing file at that place makes the call throw.
        entry.Extract(directory);
    }

    internal static DirectoryInfo[] GetSubdirectories(DirectoryInfo directory)
    {
        return directory.GetDirectories();
    }

    internal static string GetFileSystemName(FileSystemInfo info)
    {
        return info.Name;
    }

    internal static DirectoryInfo CreateSubdirectory(DirectoryInfo directory, string path)
    {
        // Returns the subfolder, creating it and any missing parents first; an existing folder is
        // returned as it is.
        return directory.CreateSubdirectory(path);
    }

    internal static FileInfo[] GetDirectoryFiles(DirectoryInfo directory)
    {
        return directory.GetFiles();
    }

    internal static string GetFullName(FileSystemInfo info)
    {
        return info.FullName;
    }

    internal static string CombinePaths(string first, string second)
    {
        return Path.Combine(first, second);
    }

    internal static FileInfo CopyFileTo(FileInfo file, string destination)
    {
        // Does not overwrite; it throws when the destination file already exists, as does
        // CopyFile.
        return file.CopyTo(destination);
    }

    internal static void CopyFile(string source, string destination)
    {
        File.Copy(source, destination);
    }

    internal static string[] GetFilesMatching(string path, string searchPattern)
    {
        // Returns paths of matching files in that folder only, not in its subfolders, for a
        // pattern such as "*.txt".
        return Directory.GetFiles(path, searchPattern);
    }

    internal static ZipFile CreateZipFile()
    {
        return new ZipFile();
    }

    internal static ZipEntry AddZipDirectory(ZipFile zip, string directory, string pathInArchive)
    {
        // Adds the folder with all of its contents under pathInArchive; nothing reaches disk until
        // the ZipFile is saved.
        return zip.AddDirectory(directory, pathInArchive);
    }

    internal static StreamReader OpenTextFile(string path)
    {
        return new StreamReader(path);
    }

    internal static string ReadAllText(TextReader reader)
    {
        // Reads from the current position to the end in one string, so large files are held whole
        // in memory.
        return reader.ReadToEnd();
    }

    // Mail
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

    internal static void SetSmtpTimeout(SmtpClient client, int timeout)
    {
        // The timeout is in milliseconds and applies only to the synchronous Send used by
        // SendMailMessage.
        client.Timeout = timeout;
    }

    internal static void SetSmtpDeliveryMethod(SmtpClient client, SmtpDeliveryMethod method)
    {
        client.DeliveryMethod = method;
    }

    internal static void SetUseDefaultCredentials(SmtpClient client, bool value)
    {
        // Call this before SetSmtpCredentials, because setting UseDefaultCredentials replaces any
        // credentials already assigned.
        client.UseDefaultCredentials = value;
    }

    internal static void SetSmtpCredentials(SmtpClient client, ICredentialsByHost credentials)
    {
        client.Credentials = credentials;
    }

    internal static MailMessage CreateMailMessage(string from, string to, string subject, string body)
    {
        // Both addresses must be well formed or the constructor throws.
        return new MailMessage(from, to, subject, body);
    }

    internal static AttachmentCollection GetMailAttachments(MailMessage message)
    {
        return message.Attachments;
    }

    internal static Attachment CreateAttachment(string path)
    {
        // The attachment opens the file and keeps it open until the attachment or its message is
        // disposed.
        return new Attachment(path);
    }

    internal static Encoding GetUtf8Encoding()
    {
        return Encoding.UTF8;
    }

    internal static void SetMailBodyEncoding(MailMessage message, Encoding encoding)
    {
        message.BodyEncoding = encoding;
    }

    internal static void SendMailMessage(SmtpClient client, MailMessage message)
    {
        // Blocks until the server accepts the message or the timeout passes, and throws
        // SmtpException on failure.
        client.Send(message);
    }

    internal static ProcessStartInfo CreateProcessStartInfo(string fileName, string arguments)
    {
        // The arguments go out as a single command line, so paths containing spaces need their own
        // quotes.
        return new ProcessStartInfo(fileName, arguments);
    }

    internal static void DisposeComponent(Component component)
    {
        component.Dispose();
    }

    internal static void CloseHardwareComputer(OpenHardwareMonitor.Hardware.Computer computer)
    {
        computer.Close();
    }

    // Designer
    internal static Container CreateContainer()
    {
        // Components created with CreateTimerInContainer and CreateToolTipInContainer register
        // here, so disposing the container disposes them too.
        return new Container();
    }

    internal static Type ResolveTypeFromHandle(RuntimeTypeHandle handle)
    {
        // Turns a typeof handle back into the Type that CreateResourceManager needs.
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

    internal static RichTextBoxPrintCtrl.RichTextBoxPrintCtrl CreateRichTextBoxPrintCtrl()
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
        // A counter created empty needs its category, counter and instance names set before
        // GetNextCounterValue is called.
        return new PerformanceCounter();
    }

    internal static Timer CreateTimerInContainer(IContainer container)
    {
        // Passing the container registers the timer so it is disposed together with the form's
        // components.
        return new Timer(container);
    }

    internal static ToolTip CreateToolTipInContainer(IContainer container)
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
        // Each suspend needs a matching ResumeLayout once the controls are configured, or layout
        // stays suspended.
        control.SuspendLayout();
    }

    internal static void BeginInitialization(ISupportInitialize component)
    {
        // Must be matched by EndInit after the component's properties are set.
        component.BeginInit();
    }

    internal static void SuspendFormLayout(Control control)
    {
        control.SuspendLayout();
    }

    // Monitoring
    internal static float GetNextCounterValue(PerformanceCounter counter)
    {
        // The first reading of a rate counter such as processor time is 0, because it needs two
        // samples; each later call reports the change since the call before.
        return counter.NextValue();
    }

    internal static Exception GetAsyncError(AsyncCompletedEventArgs args)
    {
        // Error is null when the operation finished without error.
        return args.Error;
    }

    internal static int GetProgressValue(ProgressBar progressBar)
    {
        return progressBar.Value;
    }

    internal static ManagementObject CreateManagementObject(string path)
    {
        return new ManagementObject(path);
    }

    internal static void LoadManagementObject(ManagementObject managementObject)
    {
        // Loads the object's properties from WMI and throws when the path names no existing
        // object.
        managementObject.Get();
    }

    internal static OpenHardwareMonitor.Hardware.IHardware GetSensorHardware(OpenHardwareMonitor.Hardware.ISensor sensor)
    {
        return sensor.Hardware;
    }

    internal static void UpdateHardware(OpenHardwareMonitor.Hardware.IHardware hardware)
    {
        // Refreshes the sensors of that hardware; read GetSensorValue after it, or the value is
        // from the earlier update.
        hardware.Update();
    }

    internal static float? GetSensorValue(OpenHardwareMonitor.Hardware.ISensor sensor)
    {
        // The value is null when the sensor has no reading.
        return sensor.Value;
    }

    internal static Image GetPictureBoxImage(PictureBox pictureBox)
    {
        return pictureBox.Image;
    }

    internal static string GetToolTipText(ToolTip toolTip, Control control)
    {
        return toolTip.GetToolTip(control);
    }

    // Processes
    internal static Process CreateProcess()
    {
        return new Process();
    }

    internal static ProcessStartInfo GetProcessStartInfo(Process process)
    {
        return process.StartInfo;
    }

    internal static void SetRedirectStandardInput(ProcessStartInfo startInfo, bool value)
    {
        // Set this before StartProcess; redirection also needs UseShellExecute to be false, or
        // starting throws.
        startInfo.RedirectStandardInput = value;
    }

    internal static bool StartProcess(Process process)
    {
        return process.Start();
    }

    internal static StreamWriter GetProcessStandardInput(Process process)
    {
        // The writer exists only once the process has started with its input redirected.
        return process.StandardInput;
    }

    internal static bool StartsWithText(string text, string value)
    {
        // Uses a culture-sensitive comparison.
        return text.StartsWith(value);
    }

    internal static void SetZipEntryPassword(ZipEntry entry, string password)
    {
        // The password is used when the entry is extracted, so set it before ExtractZipEntry for
        // encrypted entries.
        entry.Password = password;
    }

    internal static FileAttributes GetFileAttributes(FileSystemInfo info)
    {
        return info.Attributes;
    }

    internal static void SetFileAttributes(FileSystemInfo info, FileAttributes attributes)
    {
        // Setting attributes without ReadOnly lets DeleteFileSystemInfo remove a file that would
        // otherwise refuse deletion.
        info.Attributes = attributes;
    }

    internal static void DeleteFileSystemInfo(FileSystemInfo info)
    {
        // For a DirectoryInfo this only succeeds when the folder is empty; a read-only file throws
        // instead of being deleted.
        info.Delete();
    }

    internal static string ExpandEnvironmentPath(string path)
    {
        // Replaces each %NAME% with that variable's value, for example %windir% with the Windows
        // folder; unknown names stay as written.
        return Environment.ExpandEnvironmentVariables(path);
    }

    private static class LoadLevels
    {
        public static double ConvertCelsiusToFahrenheit(double celsius)
        {
            // Multiplies by 9/5 and adds 32: 0 gives 32, 100 gives 212, and -40 gives -40.
            return 1.8 * celsius + 32d;
        }
    }

    // Shows a message box that is closed automatically after a timeout.
    private class WindowCloser
    {
        /// <summary>
        /// Kept in a field so the timer stays referenced until its own callback disposes it.
        /// </summary>
        private System.Threading.Timer closeTimer;
        /// <summary>
        /// The caption doubles as the window title that FindWindow searches for.
        /// </summary>
        private string windowTitle;
        /// <summary>
        /// The Win32 window-close message, sent to the box to shut it.
        /// </summary>
        private const int WmClose = 16;

        /// <summary>
        /// With a null class name, FindWindow matches a top-level window whose title equals the
        /// given text exactly.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        private static extern IntPtr FindWindow(string className, string windowName);

        /// <summary>
        /// SendMessage waits until the target window has processed the message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr handle, uint message, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The timer starts before the box is shown because MessageBox.Show blocks this thread
        /// until the box closes; the callback runs on a thread-pool thread after timeout
        /// milliseconds and, with a period of -1, only once. For example, a timeout of 3000 closes
        /// the box about three seconds after it opens.
        /// </summary>
        private WindowCloser(string text, string caption, int timeout)
        {
            windowTitle = caption;
            closeTimer = CreateCallbackTimer(new System.Threading.TimerCallback(CloseTargetWindow), null, timeout, -1);
            ShowErrorMessage(text, caption);
        }

        public static void RunCloser(string text, string caption, int timeout)
        {
            // The instance is not kept; the constructor does all the work and returns only after
            // the box closes, by the user or by the timer.
            new WindowCloser(text, caption, timeout);
        }

        private void CloseTargetWindow(object state)
        {
            IntPtr handle = FindWindow(null, windowTitle);
            // When the user has already closed the box, no window is found and nothing is sent.
            if (handle != IntPtr.Zero)
            {
                SendMessage(handle, WmClose, IntPtr.Zero, IntPtr.Zero);
            }
            // Disposed either way, since the timer has run its single callback.
            DisposeTimer(closeTimer);
        }

        internal static System.Threading.Timer CreateCallbackTimer(System.Threading.TimerCallback callback, object state, int dueTime, int period)
        {
            // dueTime and period are in milliseconds; a period of -1 makes the timer fire once.
            return new System.Threading.Timer(callback, state, dueTime, period);
        }

        internal static DialogResult ShowErrorMessage(string text, string caption)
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
        /// Static delegate slot whose signature matches ReadValuePair.
        /// </summary>
        public static Func<ManagementObject, MemoryInfo<double, double>> ReadingSelector;
        /// <summary>
        /// Slots typed as BackgroundWorker DoWork handlers, the signature ExtractZipArchive has.
        /// </summary>
        public static DoWorkEventHandler DoWorkHandler01;
        public static DoWorkEventHandler DoWorkHandler02;
        public static DoWorkEventHandler DoWorkHandler03;
        public static DoWorkEventHandler CachedUnzipCancelButton13Archive;
        public static DoWorkEventHandler CachedUnzipStartButton7Archive;
        public static DoWorkEventHandler DoWorkHandler06;
        public static DoWorkEventHandler CachedUnzipCancelButton5Archive;
        public static DoWorkEventHandler DoWorkHandler08;
        public static DoWorkEventHandler DoWorkHandler09;
        public static DoWorkEventHandler DoWorkHandler10;
        public static DoWorkEventHandler CachedUnzipCancelButtonArchive;
        public static DoWorkEventHandler DoWorkHandler12;
        public static DoWorkEventHandler DoWorkHandler13;
        public static DoWorkEventHandler CachedUnzipStartButton11Archive;
        public static DoWorkEventHandler DoWorkHandler15;
        public static DoWorkEventHandler CachedUnzipCancelButton3Archive;
        public static DoWorkEventHandler DoWorkHandler17;
        public static DoWorkEventHandler DoWorkHandler18;
        public static DoWorkEventHandler CachedUnzipActionButton38Archive;
        public static DoWorkEventHandler DoWorkHandler20;
        public static DoWorkEventHandler DoWorkHandler21;
        public static DoWorkEventHandler DoWorkHandler22;
        public static DoWorkEventHandler DoWorkHandler23;
        public static DoWorkEventHandler CachedUnzipOpenButtonArchive;
        public static DoWorkEventHandler CachedApplyUpdatePackage;
        public static DoWorkEventHandler DoWorkHandler26;
        public static DoWorkEventHandler CachedUnzipStartButton2Archive;
        public static DoWorkEventHandler DoWorkHandler28;
        public static Func<object, string> ObjectToStringSelector;
        public static Func<string, bool> StringPredicate;
        public static DoWorkEventHandler DoWorkHandler29;
        public static DoWorkEventHandler DoWorkHandler30;
        /// <summary>
        /// Single shared instance, created when the class is first used.
        /// </summary>
        public static readonly HandlerCache Instance = new HandlerCache();

        public HandlerCache()
        {
        }

        /// <summary>
        /// Each of the two property values, as a string, goes through double.Parse, which uses the
        /// current culture and throws on null or non-numeric text, so the first value fills the
        /// first slot and the second the second.
        /// </summary>
        internal MemoryInfo<double, double> ReadValuePair(ManagementObject managementObject)
        {
            return new MemoryInfo<double, double>(
                double.Parse(ObjectToString(GetManagementProperty(managementObject, ""))),
                double.Parse(ObjectToString(GetManagementProperty(managementObject, ""))));
        }

        /// <summary>
        /// Has the DoWork signature, so it runs on a BackgroundWorker thread and must not touch
        /// controls; an exception thrown here reaches the worker's RunWorkerCompleted event as its
        /// Error.
        /// </summary>
        internal void ExtractZipArchive(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), "");
            string targetPath = Concatenate(GetStartupPath(), "");
            // If opening throws, neither try block has been entered, so nothing needs disposing.
            ZipFile zip = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEnumerator(zip);
                try
                {
                    // Extracts entries one at a time in archive order; a failure on one entry ends
                    // the loop and leaves earlier entries on disk.
                    while (AdvanceEnumerator(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
                    }
                }
                finally
                {
                    // The nested finally blocks dispose the enumerator and then the archive even
                    // when an extraction throws, so the zip file is always released.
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
