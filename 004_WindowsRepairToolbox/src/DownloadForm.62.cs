/*
 * Gives the form a flat set of static one-line helpers, each forwarding to a single .NET,
 * WinForms, networking, DotNetZip, MailKit/MimeKit or LibreHardwareMonitor member, so callers pass
 * the target object as the first argument instead of calling the member on it. The helpers do no
 * null checks of their own. Any null, format or I/O error comes straight from the wrapped member.
 * Several helpers only work in sequence: mail connect, authenticate, send and disconnect; process
 * start info, then start, then standard input; BodyBuilder setup, then building and assigning the
 * body. The nested classes add a Fahrenheit conversion, static delegate slots with zip-extraction
 * workers, and a message box that closes itself after a delay.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using BCrypt.Net;
using Ionic.Zip;
using LibreHardwareMonitor.Hardware;
using Microsoft.VisualBasic;
using MimeKit;
using RichTextBoxPrintCtrl;
using System.Runtime.Versioning;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Environment.Exit ends the process at once with the given code. Unlike ExitApplication below,
    /// it does not wait for open forms to close.
    /// </summary>
    internal static void ExitProcess(int exitCode)
    {
        Environment.Exit(exitCode);
    }

    internal static Version ParseVersion(string? text)
    {
        return Version.Parse(text);
    }

    /// <summary>
    /// Version overloads != to compare component by component, so 1.2.0 and 1.2.0 are equal even as
    /// separate objects. Two nulls count as equal; one null against a version counts as different.
    /// </summary>
    internal static bool IsVersionDifferent(Version? first, Version? second)
    {
        return first != second;
    }

    /// <summary>
    /// DownloadFileAsync returns before the file is written. Completion or failure arrives later
    /// through the client's DownloadFileCompleted event, and userToken comes back as that event's
    /// UserState.
    /// </summary>
    internal static void StartFileDownload(WebClient? client, Uri? address, string? fileName, object? userToken)
    {
        client.DownloadFileAsync(address, fileName, userToken);
    }

    /// <summary>
    /// SafeFileName holds only the name and extension of the chosen file, with no folder, so
    /// "C:\a\b.txt" yields "b.txt".
    /// </summary>
    internal static string? GetSelectedFileName(OpenFileDialog? dialog)
    {
        return dialog.SafeFileName;
    }

    /// <summary>
    /// This two-argument File.Move throws IOException when the destination already exists.
    /// </summary>
    internal static void MoveFile(string? source, string? destination)
    {
        File.Move(source, destination);
    }

    /// <summary>
    /// The Bitmap constructor keeps the file open and locked for as long as the bitmap lives.
    /// </summary>
    internal static Bitmap? LoadBitmapFromFile(string? fileName)
    {
        return new Bitmap(fileName);
    }

    /// <summary>
    /// Copying through new Bitmap(image) yields an independent bitmap, so the source can be
    /// disposed and its file released while the copy stays usable.
    /// </summary>
    internal static Bitmap? CloneBitmap(Image? image)
    {
        return new Bitmap(image);
    }

    internal static void RemoveTabPage(TabControl.TabPageCollection? pages, TabPage? page)
    {
        pages.Remove(page);
    }

    internal static void AddTabPage(TabControl.TabPageCollection? pages, TabPage? page)
    {
        pages.Add(page);
    }

    /// <summary>
    /// With detectEncoding true, the reader checks the file's byte order mark to choose UTF-8,
    /// UTF-16 or UTF-32.
    /// </summary>
    internal static StreamReader? OpenStreamReader(string? path, bool detectEncoding)
    {
        return new StreamReader(path, detectEncoding);
    }

    internal static string? GetMachineName()
    {
        return Environment.MachineName;
    }

    internal static NetworkInterface[] GetNetworkInterfaces()
    {
        // Returns a snapshot of the adapters at call time. Later adapter changes are not reflected
        // in the array.
        return NetworkInterface.GetAllNetworkInterfaces();
    }

    internal static OperationalStatus GetOperationalStatus(NetworkInterface? networkInterface)
    {
        return networkInterface.OperationalStatus;
    }

    internal static IPInterfaceProperties? GetIpProperties(NetworkInterface? networkInterface)
    {
        return networkInterface.GetIPProperties();
    }

    internal static UnicastIPAddressInformationCollection? GetUnicastAddresses(IPInterfaceProperties? properties)
    {
        return properties.UnicastAddresses;
    }

    internal static IEnumerator<UnicastIPAddressInformation> GetUnicastEnumerator(UnicastIPAddressInformationCollection? addresses)
    {
        return addresses.GetEnumerator();
    }

    internal static GatewayIPAddressInformationCollection? GetGatewayAddresses(IPInterfaceProperties? properties)
    {
        return properties.GatewayAddresses;
    }

    internal static IEnumerator<GatewayIPAddressInformation> GetGatewayEnumerator(GatewayIPAddressInformationCollection? addresses)
    {
        return addresses.GetEnumerator();
    }

    internal static IPAddress? GetGatewayAddress(GatewayIPAddressInformation? gateway)
    {
        return gateway.Address;
    }

    internal static IPAddress? GetIpAddressInfo(IPAddressInformation? information)
    {
        return information.Address;
    }

    internal static AddressFamily GetAddressFamily(IPAddress? address)
    {
        return address.AddressFamily;
    }

    internal static NetworkInterfaceType GetInterfaceType(NetworkInterface? networkInterface)
    {
        return networkInterface.NetworkInterfaceType;
    }

    /// <summary>
    /// For loopback and some tunnel adapters the physical address has no bytes.
    /// </summary>
    internal static PhysicalAddress? GetPhysicalAddress(NetworkInterface? networkInterface)
    {
        return networkInterface.GetPhysicalAddress();
    }

    internal static Socket? CreateSocket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
    {
        return new Socket(addressFamily, socketType, protocolType);
    }

    /// <summary>
    /// Connect with a host name resolves it through DNS first. Only after a successful connect does
    /// LocalEndPoint report the local address and port the OS chose for that route.
    /// </summary>
    internal static void ConnectSocket(Socket? socket, string? host, int port)
    {
        socket.Connect(host, port);
    }

    internal static EndPoint? GetLocalEndPoint(Socket? socket)
    {
        return socket.LocalEndPoint;
    }

    internal static string[] SplitText(string? text, char[]? separators)
    {
        // A null or empty separator array splits on whitespace. Adjacent separators yield empty
        // entries, so "a,,b" split on ',' gives "a", "" and "b".
        return text.Split(separators);
    }

    internal static string InsertText(string? text, int startIndex, string? value)
    {
        // startIndex must lie between 0 and the text's length, or ArgumentOutOfRangeException is
        // thrown. For example, "abc" with index 1 and "X" gives "aXbc".
        return text.Insert(startIndex, value);
    }

    internal static void SetToolTipText(ToolTip? toolTip, Control? control, string? caption)
    {
        toolTip.SetToolTip(control, caption);
    }

    internal static void CancelDownload(WebClient? client)
    {
        // CancelAsync only requests the stop. The completion event still fires, with Cancelled set
        // to true.
        client.CancelAsync();
    }

    internal static void WriteFormattedLine(TextWriter? writer, string? format, object? argument)
    {
        // The format uses composite placeholders, so "Size: {0}" with 12 writes "Size: 12".
        writer.WriteLine(format, argument);
    }

    internal static bool IsRadioChecked(RadioButton? radioButton)
    {
        return radioButton.Checked;
    }

    /// <summary>
    /// The returned ZipFile holds the archive open until it is disposed.
    /// </summary>
    internal static ZipFile? ReadZipFile(string? fileName)
    {
        return ZipFile.Read(fileName);
    }

    internal static IEnumerator<ZipEntry>? GetZipEntries(ZipFile? zipFile)
    {
        return zipFile.GetEnumerator();
    }

    internal static void ExtractEntry(ZipEntry? entry, string? baseDirectory)
    {
        entry.Extract(baseDirectory);
    }

    internal static DirectoryInfo[] GetSubdirectories(DirectoryInfo? directory)
    {
        return directory.GetDirectories();
    }

    internal static string? GetName2(FileSystemInfo? info)
    {
        return info.Name;
    }

    /// <summary>
    /// CreateSubdirectory returns the existing directory instead of throwing when it already
    /// exists.
    /// </summary>
    internal static DirectoryInfo? CreateChildDirectory(DirectoryInfo? directory, string? path)
    {
        return directory.CreateSubdirectory(path);
    }

    internal static FileInfo[] GetFilesInDirectory(DirectoryInfo? directory)
    {
        return directory.GetFiles();
    }

    internal static string? GetFullPath(FileSystemInfo? info)
    {
        return info.FullName;
    }

    /// <summary>
    /// This CopyTo overload refuses to overwrite and throws IOException if the destination exists.
    /// The same holds for CopyFile below.
    /// </summary>
    internal static FileInfo? CopyFileTo(FileInfo? file, string? destination)
    {
        return file.CopyTo(destination);
    }

    internal static void CopyFile(string? source, string? destination)
    {
        File.Copy(source, destination);
    }

    internal static string[] GetFilePaths(string? path, string? searchPattern)
    {
        return Directory.GetFiles(path, searchPattern);
    }

    internal static ZipFile CreateZipFile()
    {
        return new ZipFile();
    }

    /// <summary>
    /// AddDirectory adds the folder's files and subfolders recursively, storing them under
    /// pathInArchive inside the archive.
    /// </summary>
    internal static ZipEntry? AddDirectoryToZip(ZipFile? zipFile, string? directory, string? pathInArchive)
    {
        return zipFile.AddDirectory(directory, pathInArchive);
    }

    internal static StreamReader? OpenTextFile(string? path)
    {
        return new StreamReader(path);
    }

    internal static string? ReadAllText(TextReader? reader)
    {
        return reader.ReadToEnd();
    }

    internal static MailKit.Net.Smtp.SmtpClient CreateSmtpClient()
    {
        return new MailKit.Net.Smtp.SmtpClient();
    }

    /// <summary>
    /// Must run before AuthenticateMailService and SendMail. MailKit rejects those calls on an
    /// unconnected client.
    /// </summary>
    internal static void ConnectToMailServer(MailKit.MailService? service, string? host, int port, bool useSsl, CancellationToken cancellationToken)
    {
        service.Connect(host, port, useSsl, cancellationToken);
    }

    internal static void AuthenticateMailService(MailKit.MailService? service, string? userName, string? password, CancellationToken cancellationToken)
    {
        service.Authenticate(userName, password, cancellationToken);
    }

    internal static MimeMessage CreateMimeMessage()
    {
        return new MimeMessage();
    }

    internal static InternetAddressList? GetFromList(MimeMessage? message)
    {
        return message.From;
    }

    internal static MailboxAddress CreateMailbox(string? name, string? address)
    {
        return new MailboxAddress(name, address);
    }

    internal static void AddRecipient(InternetAddressList? list, InternetAddress? address)
    {
        list.Add(address);
    }

    internal static InternetAddressList? GetToList(MimeMessage? message)
    {
        return message.To;
    }

    internal static void SetSubject(MimeMessage? message, string? subject)
    {
        message.Subject = subject;
    }

    internal static BodyBuilder CreateBodyBuilder()
    {
        return new BodyBuilder();
    }

    internal static void SetTextBody(BodyBuilder? builder, string? text)
    {
        builder.TextBody = text;
    }

    internal static AttachmentCollection? GetAttachments(BodyBuilder? builder)
    {
        return builder.Attachments;
    }

    /// <summary>
    /// Attachments.Add reads the file from disk and picks its MIME type from the file extension.
    /// </summary>
    internal static MimeEntity AddAttachment(AttachmentCollection? attachments, string? fileName, CancellationToken cancellationToken)
    {
        return attachments.Add(fileName, cancellationToken);
    }

    /// <summary>
    /// ToMessageBody packs the text body and any attachments into one entity; with attachments
    /// present the result is a multipart structure.
    /// </summary>
    internal static MimeEntity BuildMessageBody(BodyBuilder? builder)
    {
        return builder.ToMessageBody();
    }

    internal static void SetMessageBody(MimeMessage? message, MimeEntity body)
    {
        message.Body = body;
    }

    /// <summary>
    /// Send returns the server's final response text for the message. The message's body must
    /// already be assigned through SetMessageBody.
    /// </summary>
    internal static string SendMail(MailKit.MailTransport? transport, MimeMessage? message, CancellationToken cancellationToken, MailKit.ITransferProgress? progress)
    {
        return transport.Send(message, cancellationToken, progress);
    }

    /// <summary>
    /// Passing quit as true sends the protocol's QUIT command before the connection is closed.
    /// </summary>
    internal static void DisconnectMailService(MailKit.MailService? service, bool quit, CancellationToken cancellationToken)
    {
        service.Disconnect(quit, cancellationToken);
    }

    internal static ProcessStartInfo? CreateProcessStartInfo(string? fileName, string? arguments)
    {
        return new ProcessStartInfo(fileName, arguments);
    }

    internal static void DisposeComponent(Component? component)
    {
        component.Dispose();
    }

    /// <summary>
    /// Application.Exit closes the message loops after the forms handle their closing events, in
    /// contrast to the immediate ExitProcess above.
    /// </summary>
    internal static void ExitApplication()
    {
        Application.Exit();
    }

    internal static Process? GetCurrentProcess()
    {
        return Process.GetCurrentProcess();
    }

    /// <summary>
    /// Close releases the sensors and drivers that the LibreHardwareMonitor Computer opened.
    /// </summary>
    internal static void CloseHardwareComputer(Computer? computer)
    {
        computer.Close();
    }

    internal static ToolStrip? GetOwnerToolStrip(ToolStripItem? item)
    {
        return item.Owner;
    }

    /// <summary>
    /// SourceControl is the control the context menu was opened over, which lets one menu handler
    /// serve several controls.
    /// </summary>
    internal static Control GetSourceControl(ContextMenuStrip? menu)
    {
        return menu.SourceControl;
    }

    internal static TabPage GetSelectedTab(TabControl? tabControl)
    {
        return tabControl.SelectedTab;
    }

    internal void SetActiveControl(Control? control)
    {
        ActiveControl = control;
    }

    internal static Container CreateContainer()
    {
        return new Container();
    }

    internal static Type? GetTypeFromHandle(RuntimeTypeHandle handle)
    {
        return Type.GetTypeFromHandle(handle);
    }

    internal static ComponentResourceManager? CreateResourceManager(Type? type)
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
    /// Components created with a container are disposed when that container is disposed, tying
    /// their lifetime to the form's components. The same applies to CreateTimer and CreateToolTip.
    /// </summary>
    internal static ContextMenuStrip? CreateContextMenu(IContainer? container)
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

    internal static LinkLabel CreateLinkLabel()
    {
        return new LinkLabel();
    }

    internal static ProgressBar CreateProgressBar()
    {
        return new ProgressBar();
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

    internal static RichTextBoxPrintCtrl.RichTextBoxPrintCtrl CreatePrintControl()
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

    internal static System.Windows.Forms.Timer CreateTimer(IContainer? container)
    {
        return new System.Windows.Forms.Timer(container);
    }

    internal static ToolTip CreateToolTip(IContainer? container)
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

    internal static PrintDocument CreatePrintDocument()
    {
        return new PrintDocument();
    }

    /// <summary>
    /// Each SuspendLayout call needs a matching ResumeLayout. SuspendLayoutOfControl below does the
    /// same thing.
    /// </summary>
    internal static void SuspendControlLayout(Control? control)
    {
        control.SuspendLayout();
    }

    /// <summary>
    /// Must be matched by EndInit once the component's properties are set.
    /// </summary>
    internal static void BeginInit(ISupportInitialize? component)
    {
        component.BeginInit();
    }

    internal static void SuspendLayoutOfControl(Control? control)
    {
        control.SuspendLayout();
    }

    /// <summary>
    /// Rate-based counters return 0 on the first NextValue call, because a rate needs two samples,
    /// so a meaningful value appears only from the second call on.
    /// </summary>
    internal static float GetNextValue(PerformanceCounter? counter)
    {
        return counter.NextValue();
    }

    /// <summary>
    /// Error is null when the asynchronous operation succeeded or was cancelled.
    /// </summary>
    internal static Exception? GetAsyncError(AsyncCompletedEventArgs? e)
    {
        return e.Error;
    }

    internal static int GetProgressValue(ProgressBar? progressBar)
    {
        return progressBar.Value;
    }

    internal static ManagementObject CreateManagementObject(string? path)
    {
        return new ManagementObject(path);
    }

    /// <summary>
    /// Get binds the object to its WMI path and loads its properties, and throws if the path names
    /// no object.
    /// </summary>
    internal static void LoadManagementObject(ManagementObject? managementObject)
    {
        managementObject.Get();
    }

    internal static IHardware GetSensorHardware(ISensor? sensor)
    {
        return sensor.Hardware;
    }

    /// <summary>
    /// Sensor values change only after their hardware is updated, so this call should come before
    /// GetSensorValue.
    /// </summary>
    internal static void UpdateHardware(IHardware? hardware)
    {
        hardware.Update();
    }

    /// <summary>
    /// Value is null when the sensor has no current reading.
    /// </summary>
    internal static float? GetSensorValue(ISensor? sensor)
    {
        return sensor.Value;
    }

    internal static Image? GetPictureImage(PictureBox? pictureBox)
    {
        return pictureBox.Image;
    }

    internal static string? GetToolTipText(ToolTip? toolTip, Control? control)
    {
        return toolTip.GetToolTip(control);
    }

    internal static Process? CreateProcess()
    {
        return new Process();
    }

    internal static ProcessStartInfo? GetStartInfo(Process? process)
    {
        return process.StartInfo;
    }

    internal static void SetRedirectStandardInput(ProcessStartInfo? startInfo, bool redirect)
    {
        startInfo.RedirectStandardInput = redirect;
    }

    internal static bool StartProcess(Process? process)
    {
        return process.Start();
    }

    /// <summary>
    /// StandardInput exists only if RedirectStandardInput was set to true before StartProcess.
    /// Redirection also needs UseShellExecute to be false.
    /// </summary>
    internal static StreamWriter? GetStandardInput(Process? process)
    {
        return process.StandardInput;
    }

    internal static void SetLastWriteTime(string? path, DateTime lastWriteTime)
    {
        File.SetLastWriteTime(path, lastWriteTime);
    }

    /// <summary>
    /// The password must be set on an entry before that entry is extracted.
    /// </summary>
    internal static void SetZipPassword(ZipEntry? entry, string? password)
    {
        entry.Password = password;
    }

    internal static FileAttributes GetAttributes(FileSystemInfo? info)
    {
        return info.Attributes;
    }

    internal static void SetAttributes(FileSystemInfo? info, FileAttributes attributes)
    {
        info.Attributes = attributes;
    }

    /// <summary>
    /// Deleting a file marked ReadOnly throws UnauthorizedAccessException, so clearing that flag
    /// with SetAttributes must come first. A directory must also be empty for this parameterless
    /// Delete to succeed.
    /// </summary>
    internal static void DeleteFileSystemInfo(FileSystemInfo? info)
    {
        info.Delete();
    }

    /// <summary>
    /// Expands %NAME% tokens and leaves unknown ones as they are, so "%TEMP%\x" becomes the temp
    /// folder path plus "\x".
    /// </summary>
    internal static string ExpandEnvironmentPath(string? path)
    {
        return Environment.ExpandEnvironmentVariables(path);
    }

    private static class Temperature
    {
        public static double ConvertCelsiusToFahrenheit(double celsius)
        {
            // Multiplies by 9/5 and adds 32. For example, 100 °C gives 212, 0 gives 32, and -40
            // gives -40.
            return 1.8 * celsius + 32.0;
        }
    }

    [Serializable]
    private sealed partial class HandlerCache
    {
        /// <summary>
        /// One shared instance whose methods can be bound into the static delegate fields below.
        /// </summary>
        public static readonly HandlerCache Instance = new HandlerCache();

        /// <summary>
        /// The static delegate fields below all start as null.
        /// </summary>
        public static Func<ManagementObject, MemorySnapshot<double, double>>? ReadSensorPairSelector;

        public static DoWorkEventHandler? WorkHandler01;

        public static DoWorkEventHandler? WorkHandler02;

        public static DoWorkEventHandler? WorkHandler03;

        public static DoWorkEventHandler? WorkHandler04;

        public static DoWorkEventHandler? WorkHandler05;

        public static DoWorkEventHandler? WorkHandler06;

        public static DoWorkEventHandler? WorkHandler07;

        public static DoWorkEventHandler? WorkHandler08;

        public static DoWorkEventHandler? WorkHandler09;

        public static DoWorkEventHandler? WorkHandler10;

        public static DoWorkEventHandler? WorkHandler11;

        public static DoWorkEventHandler? WorkHandler12;

        public static DoWorkEventHandler? WorkHandler13;

        public static DoWorkEventHandler? WorkHandler14;

        public static DoWorkEventHandler? WorkHandler15;

        public static DoWorkEventHandler? WorkHandler16;

        public static DoWorkEventHandler? WorkHandler17;

        public static DoWorkEventHandler? WorkHandler18;

        public static DoWorkEventHandler? WorkHandler19;

        public static DoWorkEventHandler? WorkHandler20;

        public static DoWorkEventHandler? WorkHandler21;

        public static DoWorkEventHandler? WorkHandler22;

        public static DoWorkEventHandler? WorkHandler23;

        public static DoWorkEventHandler? WorkHandler24;

        public static DoWorkEventHandler? WorkHandler25;

        public static Func<object?, string?>? SelectTextSelector;

        public static Func<string, bool>? FilterPredicate;

        public static DoWorkEventHandler? WorkHandler26;

        public static DoWorkEventHandler? WorkHandler27;

        internal MemorySnapshot<double, double> ReadSensorPair(ManagementObject? managementObject)
        {
            // Reads the two WMI projection properties and parses each as a double. double.Parse
            // uses the current culture and throws FormatException on non-numeric text, so a value
            // like "1,5" reads differently depending on locale.
            return new MemorySnapshot<double, double>(double.Parse(ObjectToText(GetWmiProperty(managementObject, "OneMinuteThresholdProjection"))), double.Parse(ObjectToText(GetWmiProperty(managementObject, "FiveMinuteThresholdProjection"))));
        }

        /// <summary>
        /// Matches DoWorkEventHandler, so it can run as a BackgroundWorker's DoWork on a worker
        /// thread. It unpacks every entry of the Configs zip into the Temp folder under the startup
        /// path. The using declarations dispose the enumerator first and then the archive when the
        /// method ends.
        /// </summary>
        internal void ExtractArchiveEntries(object? sender, DoWorkEventArgs? e)
        {
            string? archivePath = ConcatPaths(GetStartupPath(), "Configs\\CleanmgrConfig.zip");
            string? targetDirectory = ConcatPaths(GetStartupPath(), "Temp");
            using ZipFile zipFile = OpenZipFile(archivePath);
            using IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile);
            // Entries are extracted one at a time in archive order, and an extraction error stops
            // the loop and propagates out of the handler.
            while (MoveNextEntry(enumerator))
            {
                ExtractEntry(enumerator.Current, targetDirectory);
            }
        }

        /// <summary>
        /// Same flow as ExtractArchiveEntries, but reads a different archive from Configs into the
        /// same Temp folder.
        /// </summary>
        internal void ExtractArchiveEntriesNegated(object? sender, DoWorkEventArgs? e)
        {
            string? archivePath = ConcatPaths(GetStartupPath(), "Configs\\6tunedWin10.zip");
            string? targetDirectory = ConcatPaths(GetStartupPath(), "Temp");
            using ZipFile zipFile = OpenZipFile(archivePath);
            using IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile);
            while (MoveNextEntry(enumerator))
            {
                ExtractEntry(enumerator.Current, targetDirectory);
            }
        }

        /// <summary>
        /// Same flow again with the sound scheme archive, so all three workers write into one
        /// shared Temp folder.
        /// </summary>
        internal void ExtractArchiveEntriesAlt(object? sender, DoWorkEventArgs? e)
        {
            string? archivePath = ConcatPaths(GetStartupPath(), "Configs\\SoundScheme.zip");
            string? targetDirectory = ConcatPaths(GetStartupPath(), "Temp");
            using ZipFile zipFile = OpenZipFile(archivePath);
            using IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile);
            while (MoveNextEntry(enumerator))
            {
                ExtractEntry(enumerator.Current, targetDirectory);
            }
        }
    }

    /// <summary>
    /// Shows a message box and closes it automatically after a delay, by finding its window by
    /// title and sending it a close message.
    /// </summary>
    private class WindowCloser
    {
        /// <summary>
        /// Held in a field so PollWindow can dispose the same timer after it fires.
        /// </summary>
        private System.Threading.Timer? pollTimer;

        private string? windowTitle;

        /// <summary>
        /// 16 is the Win32 WM_CLOSE message code, the same value PollWindow sends.
        /// </summary>
        private const int WmClose = 16;

        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        private static extern IntPtr FindWindow(string? lpClassName, string? lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        private WindowCloser(string? message, string? title, int delay)
        {
            windowTitle = title;
            // The timer must start before ShowMessage because MessageBox.Show blocks until the box
            // closes. Timeout.Infinite as the period makes it fire once, delay milliseconds later,
            // on a thread-pool thread.
            pollTimer = CreatePollTimer(PollWindow, null, delay, Timeout.Infinite);
            ShowMessage(message, title);
        }

        public static void StartWatching(string? message, string? title, int delay)
        {
            // The constructor does all the work, including the blocking message box, so the
            // instance itself is not kept.
            _ = new WindowCloser(message, title, delay);
        }

        private void PollWindow(object? state)
        {
            // A null class name lets FindWindow match any top-level window whose title equals
            // windowTitle.
            IntPtr handle = FindWindow(null, windowTitle);
            // If no window is found because the user already closed the box, nothing is sent, but
            // the timer is still disposed.
            if (handle != IntPtr.Zero)
            {
                SendMessage(handle, 16u, IntPtr.Zero, IntPtr.Zero);
            }

            DisposeTimer(pollTimer);
        }

        internal static System.Threading.Timer CreatePollTimer(TimerCallback? callback, object? state, int dueTime, int period)
        {
            return new System.Threading.Timer(callback, state, dueTime, period);
        }

        internal static DialogResult ShowMessage(string? text, string? caption)
        {
            return MessageBox.Show(text, caption);
        }

        internal static void DisposeTimer(System.Threading.Timer? timer)
        {
            timer.Dispose();
        }
    }
}
