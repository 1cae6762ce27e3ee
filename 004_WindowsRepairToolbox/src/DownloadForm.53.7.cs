/*
 * Gives DownloadForm a layer of static helpers, each forwarding one call or property access to the
 * framework or a library: XML and version reading, file, folder and zip handling, SMTP mail,
 * rich-text formatting, dialogs, control and timer construction, processes, performance counters,
 * hardware sensors and WMI. Four nested classes add small behaviours. WindowCloser shows a message
 * box that a timer closes by its caption, and TemperatureConverter turns Celsius into Fahrenheit.
 * DelegateCache keeps one shared instance with static delegate slots and string-matching
 * predicates, and AutoSaveState hides the form's battery label on a timer tick. Ordering rules
 * come from the wrapped APIs, such as setting up an SmtpClient before sending or starting a
 * process before writing to its input.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Media;
using System.Net.Sockets;
using System.Drawing.Printing;
using System.Management;
using System.Net.Mail;
using OpenHardwareMonitor.Hardware;
using AForge.Video.DirectShow;
using RichTextBoxPrintCtrl;
using Ionic.Zip;
using System.Collections;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Shows a modal message box that closes itself after a delay. A one-shot thread-pool timer is
    /// armed before the box is shown, because MessageBox.Show blocks the calling thread until the
    /// box is dismissed. When the timer fires, its callback finds the box by caption and sends it a
    /// close message. Instances are created only through ShowAutoCloseMessage.
    /// </summary>
    private class WindowCloser
    {
        /// <summary>
        /// Kept so that the callback can dispose the same timer that invoked it.
        /// </summary>
        private System.Threading.Timer closeTimer;
        /// <summary>
        /// Passed to MessageBox.Show as the caption and later to FindWindow as the window name, so
        /// it must match the box's title exactly.
        /// </summary>
        private string windowTitle;

        /// <summary>
        /// Message code 16 is WM_CLOSE. The box reacts as if the user had closed it, so
        /// MessageBox.Show returns inside the constructor.
        /// </summary>
        private const int WmClose = 16;

        /// <summary>
        /// With a null class name, FindWindow matches any top-level window whose title equals
        /// lpWindowName, and it returns IntPtr.Zero when none does.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// SendMessage is synchronous: the callback waits on its thread-pool thread until the box's
        /// thread has handled the message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Order matters here: the timer must start before ShowInfoMessage, because that call does
        /// not return until the box closes. With a timeout of 3000, the box closes about three
        /// seconds after it appears unless the user closes it first.
        /// </summary>
        private WindowCloser(string text, string caption, int timeout)
        {
            this.windowTitle = caption;
            // dueTime is the timeout in milliseconds, and a period of -1 disables repetition, so
            // the callback fires at most once.
            this.closeTimer = CreateCloseTimer(new System.Threading.TimerCallback(CloseTargetWindow), null, timeout, -1);
            ShowInfoMessage(text, caption);
        }

        /// <summary>
        /// Blocks the caller until the box is closed, either by the user or by the timer. The new
        /// instance is not stored, because the timer holds its callback.
        /// </summary>
        public static void ShowAutoCloseMessage(string text, string caption, int timeout)
        {
            new DownloadForm.WindowCloser(text, caption, timeout);
        }

        /// <summary>
        /// Runs on a thread-pool thread once the timeout elapses. If no window has the caption,
        /// nothing is sent, but the timer is still disposed.
        /// </summary>
        private void CloseTargetWindow(object state)
        {
            IntPtr handle = FindWindow(null, this.windowTitle);
            if (handle != IntPtr.Zero)
            {
                SendMessage(handle, WmClose, IntPtr.Zero, IntPtr.Zero);
            }
            DisposeTimer(this.closeTimer);
        }

        internal static System.Threading.Timer CreateCloseTimer(System.Threading.TimerCallback callback, object state, int dueTime, int period)
        {
            return new System.Threading.Timer(callback, state, dueTime, period);
        }

        internal static DialogResult ShowInfoMessage(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        internal static void DisposeTimer(System.Threading.Timer timer)
        {
            timer.Dispose();
        }
    }

    private static class TemperatureConverter
    {
        /// <summary>
        /// Fahrenheit = 1.8 × Celsius + 32. For example, 100 gives 212, 0 gives 32, and -40 gives
        /// -40.
        /// </summary>
        public static double CelsiusToFahrenheit(double celsius)
        {
            return 1.8 * celsius + 32.0;
        }
    }

    /// <summary>
    /// This helper and the XML helpers after it add no checks, so a null reader throws
    /// NullReferenceException.
    /// </summary>
    internal static XmlNodeType GetXmlNodeType(XmlReader reader)
    {
        return reader.NodeType;
    }

    internal static bool XmlHasValue(XmlReader reader)
    {
        return reader.HasValue;
    }

    internal static string GetXmlValue(XmlReader reader)
    {
        return reader.Value;
    }

    /// <summary>
    /// The Version constructor needs two to four numeric components, so "1.2.3" works but "1" or
    /// "1.x" throws.
    /// </summary>
    internal static Version CreateVersion(string version)
    {
        return new Version(version);
    }

    internal static void CloseXmlReader(XmlReader reader)
    {
        reader.Close();
    }

    internal static Assembly GetRunningAssembly()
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

    /// <summary>
    /// Returns a negative, zero or positive number. For example, 1.2.0 against 1.10 is negative,
    /// because components are compared as numbers, not as text.
    /// </summary>
    internal static int CompareVersions(Version version, Version other)
    {
        return version.CompareTo(other);
    }

    internal static DialogResult ShowMessageBox(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        return MessageBox.Show(owner, text, caption, buttons, icon);
    }

    internal static void ExitApplication()
    {
        Application.Exit();
    }

    /// <summary>
    /// Version.Parse follows the same format rules as the constructor and throws on null or
    /// malformed text.
    /// </summary>
    internal static Version ParseVersionText(string version)
    {
        return Version.Parse(version);
    }

    /// <summary>
    /// The != operator compares component values, not references. Two separately parsed "2.0.1"
    /// values therefore do not differ, but "2.0" and "2.0.0" do, because a missing build number is
    /// -1.
    /// </summary>
    internal static bool VersionsDiffer(Version version, Version other)
    {
        return version != other;
    }

    /// <summary>
    /// DownloadFileAsync returns at once. Completion, error or cancellation is reported through the
    /// client's DownloadFileCompleted event, whose error GetAsyncError reads, and userToken comes
    /// back there as UserState.
    /// </summary>
    internal static void DownloadFileInBackground(WebClient client, Uri address, string fileName, object userToken)
    {
        client.DownloadFileAsync(address, fileName, userToken);
    }

    internal static void WriteFormattedLine(TextWriter writer, string format, object arg)
    {
        writer.WriteLine(format, arg);
    }

    internal static Keys GetKeyCode(KeyEventArgs e)
    {
        return e.KeyCode;
    }

    internal static string GetSelectedFileName(FileDialog dialog)
    {
        return dialog.FileName;
    }

    internal static string GetSafeFileName(OpenFileDialog dialog)
    {
        return dialog.SafeFileName;
    }

    /// <summary>
    /// When overwrite is false, an existing destination raises IOException; when it is true, the
    /// destination is replaced.
    /// </summary>
    internal static void CopyFileOverwrite(string source, string destination, bool overwrite)
    {
        System.IO.File.Copy(source, destination, overwrite);
    }

    /// <summary>
    /// File.Move throws IOException if the destination already exists.
    /// </summary>
    internal static void MoveFile(string source, string destination)
    {
        System.IO.File.Move(source, destination);
    }

    /// <summary>
    /// A Bitmap built from a path keeps the file locked until the bitmap is disposed.
    /// </summary>
    internal static Bitmap LoadBitmap(string fileName)
    {
        return new Bitmap(fileName);
    }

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
    /// With detectEncoding set to true, the reader honours a byte order mark at the start of the
    /// file and falls back to UTF-8 otherwise.
    /// </summary>
    internal static StreamReader OpenTextReader(string path, bool detectEncoding)
    {
        return new StreamReader(path, detectEncoding);
    }

    internal static DialogResult ShowFormDialog(Form form)
    {
        return form.ShowDialog();
    }

    internal static void SaveRichText(RichTextBox box, string path, RichTextBoxStreamType type)
    {
        box.SaveFile(path, type);
    }

    /// <summary>
    /// CancelAsync only requests cancellation. The completed event still fires, with Cancelled set.
    /// </summary>
    internal static void CancelDownload(WebClient client)
    {
        client.CancelAsync();
    }

    internal static bool IsControlEnabled(Control control)
    {
        return control.Enabled;
    }

    internal static bool IsRadioChecked(RadioButton radio)
    {
        return radio.Checked;
    }

    /// <summary>
    /// ZipFile.Read opens an existing archive, and the returned ZipFile should be disposed when
    /// finished.
    /// </summary>
    internal static ZipFile OpenZipFile(string fileName)
    {
        return ZipFile.Read(fileName);
    }

    internal static IEnumerator<ZipEntry> GetZipEntries(ZipFile zip)
    {
        return zip.GetEnumerator();
    }

    internal static void ExtractZipEntry(ZipEntry entry, string baseDirectory)
    {
        entry.Extract(baseDirectory);
    }

    /// <summary>
    /// Takes the non-generic IEnumerator, so it can also advance the enumerator from GetZipEntries.
    /// It returns false once it moves past the last item.
    /// </summary>
    internal static bool MoveToNextItem(IEnumerator enumerator)
    {
        return enumerator.MoveNext();
    }

    internal static DirectoryInfo[] GetSubdirectories(DirectoryInfo directory)
    {
        return directory.GetDirectories();
    }

    internal static string GetEntryName(FileSystemInfo info)
    {
        return info.Name;
    }

    internal static DirectoryInfo CreateChildDirectory(DirectoryInfo directory, string path)
    {
        return directory.CreateSubdirectory(path);
    }

    internal static FileInfo[] GetFilesInDirectory(DirectoryInfo directory)
    {
        return directory.GetFiles();
    }

    internal static string GetFullPath(FileSystemInfo info)
    {
        return info.FullName;
    }

    /// <summary>
    /// If second is rooted, Path.Combine returns second alone. Otherwise it joins the two with a
    /// separator, so "C:\a" and "b.txt" give "C:\a\b.txt".
    /// </summary>
    internal static string CombinePaths(string first, string second)
    {
        return Path.Combine(first, second);
    }

    /// <summary>
    /// FileInfo.CopyTo without an overwrite flag throws IOException when the destination exists,
    /// and CopyFile below behaves the same for plain paths.
    /// </summary>
    internal static FileInfo CopyFileTo(FileInfo file, string destination)
    {
        return file.CopyTo(destination);
    }

    internal static void CopyFile(string source, string destination)
    {
        System.IO.File.Copy(source, destination);
    }

    internal static DirectoryInfo OpenDirectory(string path)
    {
        return new DirectoryInfo(path);
    }

    /// <summary>
    /// Collects every match into an array before returning, unlike EnumerateFilePaths further down,
    /// which yields paths lazily.
    /// </summary>
    internal static string[] FindFiles(string path, string pattern)
    {
        return System.IO.Directory.GetFiles(path, pattern);
    }

    internal static string GetFileNameOnly(string path)
    {
        return Path.GetFileName(path);
    }

    internal static ZipFile CreateZipFile()
    {
        return new ZipFile();
    }

    /// <summary>
    /// directoryPathInArchive sets the folder under which the directory's contents appear inside
    /// the archive.
    /// </summary>
    internal static ZipEntry AddDirectoryToZip(ZipFile zip, string directory, string directoryPathInArchive)
    {
        return zip.AddDirectory(directory, directoryPathInArchive);
    }

    internal static string ReadAllText(TextReader reader)
    {
        return reader.ReadToEnd();
    }

    /// <summary>
    /// The SMTP helpers below configure one SmtpClient, which SendMailMessage then uses.
    /// </summary>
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
    /// SmtpClient.Timeout is in milliseconds.
    /// </summary>
    internal static void SetSmtpTimeout(SmtpClient client, int timeout)
    {
        client.Timeout = timeout;
    }

    internal static void SetSmtpDeliveryMethod(SmtpClient client, SmtpDeliveryMethod method)
    {
        client.DeliveryMethod = method;
    }

    /// <summary>
    /// Setting UseDefaultCredentials replaces the client's Credentials: with the default network
    /// credentials when true, and with null when false. Call it before SetSmtpCredentials, or the
    /// explicit credentials are lost.
    /// </summary>
    internal static void SetUseDefaultCredentials(SmtpClient client, bool value)
    {
        client.UseDefaultCredentials = value;
    }

    internal static NetworkCredential CreateNetworkCredential(string userName, string password)
    {
        return new NetworkCredential(userName, password);
    }

    internal static void SetSmtpCredentials(SmtpClient client, ICredentialsByHost credentials)
    {
        client.Credentials = credentials;
    }

    /// <summary>
    /// The MailMessage constructor with string addresses throws if the sender or recipient address
    /// is empty or malformed.
    /// </summary>
    internal static MailMessage CreateMailMessage(string from, string to, string subject, string body)
    {
        return new MailMessage(from, to, subject, body);
    }

    internal static AttachmentCollection GetMailAttachments(MailMessage message)
    {
        return message.Attachments;
    }

    internal static Attachment CreateAttachment(string fileName)
    {
        return new Attachment(fileName);
    }

    internal static Encoding GetUtf8Encoding()
    {
        return Encoding.UTF8;
    }

    internal static void SetMailBodyEncoding(MailMessage message, Encoding encoding)
    {
        message.BodyEncoding = encoding;
    }

    /// <summary>
    /// Send is synchronous and throws SmtpException if delivery fails.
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

    internal static void CloseComputer(Computer computer)
    {
        computer.Close();
    }

    /// <summary>
    /// File.Create truncates an existing file. The caller owns the returned open stream and must
    /// dispose it.
    /// </summary>
    internal static FileStream CreateFileStream(string path)
    {
        return System.IO.File.Create(path);
    }

    internal static Process GetThisProcess()
    {
        return Process.GetCurrentProcess();
    }

    internal static SaveFileDialog CreateSaveFileDialog()
    {
        return new SaveFileDialog();
    }

    internal static void SetFileDialogFilter(FileDialog dialog, string filter)
    {
        dialog.Filter = filter;
    }

    internal static void SetFileDialogFilterIndex(FileDialog dialog, int index)
    {
        dialog.FilterIndex = index;
    }

    internal static void SetOverwritePrompt(SaveFileDialog dialog, bool value)
    {
        dialog.OverwritePrompt = value;
    }

    internal static void ClickToolStripItem(ToolStripItem item)
    {
        item.PerformClick();
    }

    internal static System.Windows.Forms.Timer CreateTimer()
    {
        return new System.Windows.Forms.Timer();
    }

    /// <summary>
    /// Interval is in milliseconds and must be greater than zero.
    /// </summary>
    internal static void SetTimerInterval(System.Windows.Forms.Timer timer, int interval)
    {
        timer.Interval = interval;
    }

    /// <summary>
    /// Tick handlers run on the UI thread, so they can touch controls directly.
    /// </summary>
    internal static void AddTimerTickHandler(System.Windows.Forms.Timer timer, EventHandler handler)
    {
        timer.Tick += handler;
    }

    internal static OpenFileDialog CreateOpenFileDialog()
    {
        return new OpenFileDialog();
    }

    internal static void LoadRichTextFile(RichTextBox box, string path, RichTextBoxStreamType type)
    {
        box.LoadFile(path, type);
    }

    /// <summary>
    /// SelectionFont is null when the selection spans more than one font, so callers that read its
    /// family, size or style must check for null.
    /// </summary>
    internal static Font GetSelectionFont(RichTextBox box)
    {
        return box.SelectionFont;
    }

    internal static object GetSelectedComboItem(ToolStripComboBox comboBox)
    {
        return comboBox.SelectedItem;
    }

    /// <summary>
    /// Convert.ToSingle uses the current culture. It returns 0 for a null string and throws
    /// FormatException for text that is not a number.
    /// </summary>
    internal static float ParseFloat(string value)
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

    /// <summary>
    /// Fonts are immutable, so changing the size means building a new Font. For example, take the
    /// selection font's family, a size of 12 and its current style.
    /// </summary>
    internal static Font CreateFont(FontFamily family, float size, FontStyle style)
    {
        return new Font(family, size, style);
    }

    internal static void SetSelectionFont(RichTextBox box, Font font)
    {
        box.SelectionFont = font;
    }

    internal static DialogResult ShowMessage(string text, string caption)
    {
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

    internal static string GetToolStripItemName(ToolStripItem item)
    {
        return item.Name;
    }

    /// <summary>
    /// A culture-sensitive search that returns -1 when value is absent and 0 when value is empty.
    /// </summary>
    internal static int IndexOfText(string text, string value)
    {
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

    internal static void SetToolStripButtonChecked(ToolStripButton button, bool value)
    {
        button.Checked = value;
    }

    internal static bool IsToolStripButtonChecked(ToolStripButton button)
    {
        return button.Checked;
    }

    internal static void SetSelectionBullet(RichTextBox box, bool value)
    {
        box.SelectionBullet = value;
    }

    internal static int GetSelectionIndent(RichTextBox box)
    {
        return box.SelectionIndent;
    }

    internal static void SetSelectionIndent(RichTextBox box, int indent)
    {
        box.SelectionIndent = indent;
    }

    internal static void SetFileDialogTitle(FileDialog dialog, string title)
    {
        dialog.Title = title;
    }

    internal static void SetDefaultExtension(FileDialog dialog, string extension)
    {
        dialog.DefaultExt = extension;
    }

    /// <summary>
    /// Image.FromFile keeps the file locked until the image is disposed.
    /// </summary>
    internal static Image LoadImageFromFile(string fileName)
    {
        return Image.FromFile(fileName);
    }

    /// <summary>
    /// Clipboard access requires an STA thread, which a WinForms UI thread is.
    /// </summary>
    internal static void SetClipboardData(object data)
    {
        Clipboard.SetDataObject(data);
    }

    internal static DataFormats.Format GetDataFormat(string format)
    {
        return DataFormats.GetFormat(format);
    }

    /// <summary>
    /// Pair this with PasteFormat: checking first avoids pasting clipboard data the box cannot
    /// accept.
    /// </summary>
    internal static bool CanPasteFormat(RichTextBox box, DataFormats.Format format)
    {
        return box.CanPaste(format);
    }

    internal static void PasteFormat(RichTextBox box, DataFormats.Format format)
    {
        box.Paste(format);
    }

    internal static void SetToolStripItemEnabled(ToolStripItem item, bool value)
    {
        item.Enabled = value;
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

    internal static bool IsSelectionBullet(RichTextBox box)
    {
        return box.SelectionBullet;
    }

    /// <summary>
    /// Returns null when the current element has no attribute with that name.
    /// </summary>
    internal static string GetXmlAttribute2(XmlReader reader, string name)
    {
        return reader.GetAttribute(name);
    }

    internal static ListBox.ObjectCollection GetListBoxItems(ListBox listBox)
    {
        return listBox.Items;
    }

    internal static bool ListContainsItem(ListBox.ObjectCollection items, object item)
    {
        return items.Contains(item);
    }

    /// <summary>
    /// Advances to the next element with the given name. If it returns false, the reader has
    /// reached the end of the input.
    /// </summary>
    internal static bool ReadToXmlElement(XmlReader reader, string name)
    {
        return reader.ReadToFollowing(name);
    }

    /// <summary>
    /// The results are enumerated lazily, so access errors can surface during iteration rather than
    /// at this call.
    /// </summary>
    internal static IEnumerable<string> EnumerateFilePaths(string path, string pattern, SearchOption option)
    {
        return System.IO.Directory.EnumerateFiles(path, pattern, option);
    }

    internal static object GetListBoxSelectedItem(ListBox listBox)
    {
        return listBox.SelectedItem;
    }

    internal static string GetListItemText(ListControl control, object item)
    {
        return control.GetItemText(item);
    }

    /// <summary>
    /// Returns null for a root path such as "C:\".
    /// </summary>
    internal static string GetDirectoryPath(string path)
    {
        return Path.GetDirectoryName(path);
    }

    internal static System.ComponentModel.Container CreateComponentContainer()
    {
        return new System.ComponentModel.Container();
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

    internal static LinkLabel CreateLinkLabel()
    {
        return new LinkLabel();
    }

    internal static CheckBox CreateCheckBox()
    {
        return new CheckBox();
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

    internal static TextBox CreateTextBox()
    {
        return new TextBox();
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
    /// A timer or tooltip created with a container is disposed together with that container.
    /// </summary>
    internal static System.Windows.Forms.Timer CreateTimerInContainer(System.ComponentModel.IContainer container)
    {
        return new System.Windows.Forms.Timer(container);
    }

    internal static ToolTip CreateToolTip(System.ComponentModel.IContainer container)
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

    /// <summary>
    /// Makes the same call as SuspendLayoutOfControl. Each suspend must be paired with a later
    /// ResumeLayout, just as BeginInitialization must be paired with EndInit.
    /// </summary>
    internal static void SuspendControlLayout(Control control)
    {
        control.SuspendLayout();
    }

    internal static void BeginInitialization(System.ComponentModel.ISupportInitialize component)
    {
        component.BeginInit();
    }

    internal static void SuspendLayoutOfControl(Control control)
    {
        control.SuspendLayout();
    }

    /// <summary>
    /// Null when the operation finished without an error; a cancelled download reports Cancelled
    /// rather than an error.
    /// </summary>
    internal static Exception GetAsyncError(AsyncCompletedEventArgs e)
    {
        return e.Error;
    }

    internal static Process CreateProcess()
    {
        return new Process();
    }

    internal static ProcessStartInfo GetProcessStartInfo(Process process)
    {
        return process.StartInfo;
    }

    /// <summary>
    /// Redirecting input requires UseShellExecute to be false before StartProcess. GetStandardInput
    /// is usable only after a successful start with redirection turned on.
    /// </summary>
    internal static void SetRedirectStandardInput(ProcessStartInfo startInfo, bool value)
    {
        startInfo.RedirectStandardInput = value;
    }

    internal static bool StartProcess(Process process)
    {
        return process.Start();
    }

    internal static StreamWriter GetStandardInput(Process process)
    {
        return process.StandardInput;
    }

    internal static FileInfo[] GetFilesWithPattern(DirectoryInfo directory, string pattern, SearchOption option)
    {
        return directory.GetFiles(pattern, option);
    }

    internal static FileAttributes GetFileAttributes(FileSystemInfo info)
    {
        return info.Attributes;
    }

    internal static void SetFileAttributes(FileSystemInfo info, FileAttributes attributes)
    {
        info.Attributes = attributes;
    }

    /// <summary>
    /// For rate counters, the first NextValue call returns 0, so a meaningful reading needs a
    /// second call after an interval.
    /// </summary>
    internal static float ReadNextCounterValue(PerformanceCounter counter)
    {
        return counter.NextValue();
    }

    internal static int GetProgressValue(ProgressBar progressBar)
    {
        return progressBar.Value;
    }

    internal static IHardware GetSensorHardware(ISensor sensor)
    {
        return sensor.Hardware;
    }

    /// <summary>
    /// Refreshes the readings of the hardware's sensors; call it before GetSensorValue to get a
    /// current value.
    /// </summary>
    internal static void UpdateHardware(IHardware hardware)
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

    internal static Image GetPictureBoxImage(PictureBox pictureBox)
    {
        return pictureBox.Image;
    }

    internal static string GetToolTipText(ToolTip toolTip, Control control)
    {
        return toolTip.GetToolTip(control);
    }

    internal static bool IsToolStripItemEnabled(ToolStripItem item)
    {
        return item.Enabled;
    }

    internal static ManagementObject CreateManagementObject(string path)
    {
        return new ManagementObject(path);
    }

    /// <summary>
    /// Get binds the object to the WMI instance at the path and loads its properties. It throws if
    /// the path names no instance.
    /// </summary>
    internal static void RefreshManagementObject(ManagementObject managementObject)
    {
        managementObject.Get();
    }

    /// <summary>
    /// Unknown %NAME% tokens are left unchanged.
    /// </summary>
    internal static string ExpandEnvironmentPath(string path)
    {
        return Environment.ExpandEnvironmentVariables(path);
    }

    /// <summary>
    /// The password must be set on an entry before that entry is extracted.
    /// </summary>
    internal static void SetZipPassword(ZipEntry entry, string password)
    {
        entry.Password = password;
    }

    /// <summary>
    /// Holds one shared instance and static Func slots for string predicates and a WMI reader. Its
    /// instance methods supply the predicate bodies and match names against fixed strings from
    /// Module.
    /// </summary>
    [Serializable]
    private sealed class DelegateCache
    {
        /// <summary>
        /// Created once, in the static constructor, before any member of the class is first used.
        /// </summary>
        public static readonly DownloadForm.DelegateCache Instance;

        public static Func<string, bool> CachedNameFilter1;

        public static Func<string, bool> CachedNameFilter2;

        public static Func<string, bool> CachedNameFilter3;

        public static Func<string, bool> CachedNameFilter4;

        public static Func<string, bool> CachedNameFilter5;

        public static Func<string, bool> CachedNameFilter6;

        public static Func<string, bool> CachedNameFilter7;

        public static Func<string, bool> CachedNameFilter8;

        /// <summary>
        /// Has the signature of ReadRangePair below: it takes a WMI object and returns a pair of
        /// doubles.
        /// </summary>
        public static Func<ManagementObject, MemoryInfo<double, double>> CachedSensorReader;

        public static Func<string, bool> CachedNameFilter9;

        public static Func<string, bool> CachedNameFilter10;

        static DelegateCache()
        {
            Instance = new DownloadForm.DelegateCache();
        }

        /// <summary>
        /// An exact, case-sensitive ordinal match through AreEqual. MatchesFirstNameAlt compares
        /// against the same string.
        /// </summary>
        internal bool MatchesFirstName(string name)
        {
            return AreEqual(name, Module.bv<string>(2788702790u));
        }

        internal bool MatchesSecondName(string name)
        {
            return AreEqual(name, Module.bu<string>(2651376464u));
        }

        internal bool MatchesThirdName(string name)
        {
            return AreEqual(name, Module.bw<string>(382295211u));
        }

        internal bool MatchesFourthName(string name)
        {
            return AreEqual(name, Module.bt<string>(1186564728u));
        }

        internal bool MatchesFifthName(string name)
        {
            return AreEqual(name, Module.bs<string>(3285278679u));
        }

        internal bool MatchesFirstNameAlt(string name)
        {
            return AreEqual(name, Module.bv<string>(2788702790u));
        }

        internal bool MatchesFourthNameAlt(string name)
        {
            return AreEqual(name, Module.bt<string>(1186564728u));
        }

        internal bool MatchesSecondNameAlt(string name)
        {
            return AreEqual(name, Module.bu<string>(2651376464u));
        }

        /// <summary>
        /// Reads two properties of the WMI object, converts each with ToString, and parses each as
        /// a double in the current culture. A missing or null property throws
        /// NullReferenceException in ToText, and non-numeric text throws FormatException.
        /// </summary>
        internal MemoryInfo<double, double> ReadRangePair(ManagementObject managementObject)
        {
            return new MemoryInfo<double, double>(double.Parse(ToText(GetProperty(managementObject, Module.bv<string>(1779704035u)))), double.Parse(ToText(GetProperty(managementObject, Module.bv<string>(3366081085u)))));
        }

        /// <summary>
        /// True when the name ends with any one of seven fixed suffixes, ignoring case; the checks
        /// stop at the first match. A null name throws NullReferenceException.
        /// </summary>
        internal bool IsSupportedSensorName(string name)
        {
            return EndsWithIgnoreCase(name, Module.bu<string>(2395894048u), StringComparison.OrdinalIgnoreCase)
                || EndsWithIgnoreCase(name, Module.bv<string>(339084820u), StringComparison.OrdinalIgnoreCase)
                || EndsWithIgnoreCase(name, Module.bu<string>(456884459u), StringComparison.OrdinalIgnoreCase)
                || EndsWithIgnoreCase(name, Module.bv<string>(2529730514u), StringComparison.OrdinalIgnoreCase)
                || EndsWithIgnoreCase(name, Module.bw<string>(2991040889u), StringComparison.OrdinalIgnoreCase)
                || EndsWithIgnoreCase(name, Module.bu<string>(15819453u), StringComparison.OrdinalIgnoreCase)
                || EndsWithIgnoreCase(name, Module.bu<string>(1594496887u), StringComparison.OrdinalIgnoreCase);
        }

        internal bool MatchesThirdNameAlt(string name)
        {
            return AreEqual(name, Module.bw<string>(382295211u));
        }

        /// <summary>
        /// String == compares ordinally and case-sensitively. Two nulls are equal, and null never
        /// equals a non-null string.
        /// </summary>
        internal static bool AreEqual(string first, string second)
        {
            return first == second;
        }

        internal static object GetProperty(ManagementBaseObject managementObject, string propertyName)
        {
            return managementObject[propertyName];
        }

        internal static string ToText(object value)
        {
            return value.ToString();
        }

        /// <summary>
        /// The comparison comes from the caller, so case is ignored only when the caller passes an
        /// ignore-case comparison, as IsSupportedSensorName does.
        /// </summary>
        internal static bool EndsWithIgnoreCase(string text, string suffix, StringComparison comparison)
        {
            return text.EndsWith(suffix, comparison);
        }
    }

    /// <summary>
    /// Holds what the tick handler needs: the form whose BatteryLabel gets hidden and the timer
    /// that fires the handler. Both fields must be set before the timer starts, or the tick throws
    /// NullReferenceException.
    /// </summary>
    private sealed class AutoSaveState
    {
        public System.Windows.Forms.Timer HideTimer;

        public DownloadForm Host;

        public AutoSaveState()
        {
        }

        /// <summary>
        /// Hides the label and then stops the timer, so the label disappears once, one interval
        /// after the timer starts.
        /// </summary>
        internal void OnHideTimerTick(object sender, EventArgs e)
        {
            SetControlVisible(this.Host.BatteryLabel, false);
            StopTimer(this.HideTimer);
        }

        internal static void SetControlVisible(Control control, bool visible)
        {
            control.Visible = visible;
        }

        internal static void StopTimer(System.Windows.Forms.Timer timer)
        {
            timer.Stop();
        }
    }
}
