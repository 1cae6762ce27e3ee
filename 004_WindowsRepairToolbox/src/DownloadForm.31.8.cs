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
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Ionic.Zip;
using OpenHardwareMonitor.Hardware;
#pragma warning disable CA1416

public partial class DownloadForm : Form
{
    // Read a data sample from a PerformanceCounter.
    internal static float ReadCounterValue(PerformanceCounter counter) => counter.NextValue();

    // Define a static method to call the Value property.
    internal static int GetProgressValue(ProgressBar progressBar) => progressBar.Value;

    // Define a static method to call the Hardware property.
    internal static IHardware GetSensorHardware(ISensor sensor) => sensor.Hardware;

    // Define a static method to call the Update method.
    internal static void RefreshHardware(IHardware hardware) => hardware.Update();

    // Define a static method to call the Value property.
    internal static float? GetSensorValue(ISensor sensor) => sensor.Value;

    // Define a static method to call the CancelAsync method.
    internal static void CancelDownload(WebClient client) => client.CancelAsync();

    // Define a static method to call the Enabled property.
    internal static bool IsControlEnabled(Control control) => control.Enabled;

    // Define a static method to call the Enabled property.
    internal static void SetItemEnabled(ToolStripItem item, bool enabled) => item.Enabled = enabled;

    // Define a static method to call the ManagementObject constructor.
    internal static ManagementObject CreateManagementObject(string path) => new ManagementObject(path);

    // Define a static method to call the Get method.
    internal static void FetchManagementObject(ManagementObject managementObject) => managementObject.Get();

    // Define a static method to call the SaveFile method.
    internal static void SaveRichText(RichTextBox richTextBox, string path, RichTextBoxStreamType streamType) => richTextBox.SaveFile(path, streamType);

    // Define a static method to call the Checked property.
    internal static bool IsRadioChecked(RadioButton radioButton) => radioButton.Checked;

    // Define a static method to call the ZipFile.Read method.
    internal static ZipFile OpenZipFile(string path) => ZipFile.Read(path);

    // Define a static method to call the GetEnumerator method.
    internal static IEnumerator<ZipEntry> GetZipEntries(ZipFile zip) => zip.GetEnumerator();

    // Define a static method to call the Extract method.
    internal static void ExtractZipEntry(ZipEntry entry, string directory) => entry.Extract(directory);

    // Define a static method to call the MoveNext method.
    internal static bool MoveNextEntry(IEnumerator enumerator) => enumerator.MoveNext();

    // Define a static method to call the GetDirectories method.
    internal static DirectoryInfo[] GetSubDirectories(DirectoryInfo directory) => directory.GetDirectories();

    // Define a static method to call the Name property.
    internal static string GetInfoName(FileSystemInfo info) => info.Name;

    // Define a static method to call the CreateSubdirectory method.
    internal static DirectoryInfo CreateSubFolder(DirectoryInfo directory, string name) => directory.CreateSubdirectory(name);

    // Define a static method to call the GetFiles method.
    internal static FileInfo[] GetFilesInFolder(DirectoryInfo directory) => directory.GetFiles();

    // Define a static method to call the FullName property.
    internal static string GetFullPath(FileSystemInfo info) => info.FullName;

    // Define a static method to call the Combine method.
    internal static string CombinePaths(string first, string second) => Path.Combine(first, second);

    // Define a static method to call the CopyTo method.
    internal static FileInfo CopyFileInfo(FileInfo file, string destination) => file.CopyTo(destination);

    // Define a static method to call the Copy method.
    internal static void CopyFile(string source, string destination) => File.Copy(source, destination);

    // Define a static method to call the DirectoryInfo constructor.
    internal static DirectoryInfo CreateDirectoryInfo(string path) => new DirectoryInfo(path);

    // Define a static method to call the GetFiles method.
    internal static string[] FindFiles(string path, string pattern) => Directory.GetFiles(path, pattern);

    // Define a static method to call the GetFileName method.
    internal static string GetFileNameOnly(string path) => Path.GetFileName(path);

    // Define a static method to call the ZipFile constructor.
    internal static ZipFile CreateZipFile() => new ZipFile();

    // Define a static method to call the AddDirectory method.
    internal static ZipEntry AddFolderToZip(ZipFile zip, string directory, string pathInArchive) => zip.AddDirectory(directory, pathInArchive);

    // Define a static method to call the SmtpClient constructor.
    internal static SmtpClient CreateSmtpClient() => new SmtpClient();

    // Define a static method to call the Port property.
    internal static void SetSmtpPort(SmtpClient client, int port) => client.Port = port;

    // Define a static method to call the Host property.
    internal static void SetSmtpHost(SmtpClient client, string host) => client.Host = host;

    // Define a static method to call the Timeout property.
    internal static void SetSmtpTimeout(SmtpClient client, int timeout) => client.Timeout = timeout;

    // Define a static method to call the DeliveryMethod property.
    internal static void SetSmtpDeliveryMethod(SmtpClient client, SmtpDeliveryMethod method) => client.DeliveryMethod = method;

    // Define a static method to call the UseDefaultCredentials property.
    internal static void SetUseDefaultCredentials(SmtpClient client, bool useDefault) => client.UseDefaultCredentials = useDefault;

    // Define a static method to call the NetworkCredential constructor.
    internal static NetworkCredential CreateNetworkCredential(string userName, string password) => new NetworkCredential(userName, password);

    // Define a static method to call the Credentials property.
    internal static void SetSmtpCredentials(SmtpClient client, ICredentialsByHost credentials) => client.Credentials = credentials;

    // Define a static method to call the MailMessage constructor.
    internal static MailMessage CreateMailMessage(string from, string to, string subject, string body) => new MailMessage(from, to, subject, body);

    // Define a static method to call the Attachments property.
    internal static AttachmentCollection GetMailAttachments(MailMessage message) => message.Attachments;

    // Define a static method to call the Attachment constructor.
    internal static Attachment CreateAttachment(string path) => new Attachment(path);

    // Define a static method to call the UTF8 property.
    internal static Encoding GetUtf8Encoding() => Encoding.UTF8;

    // Define a static method to call the BodyEncoding property.
    internal static void SetMailBodyEncoding(MailMessage message, Encoding encoding) => message.BodyEncoding = encoding;

    // Define a static method to call the Send method.
    internal static void SendMailMessage(SmtpClient client, MailMessage message) => client.Send(message);

    // Define a static method to call the ProcessStartInfo constructor.
    internal static ProcessStartInfo CreateProcessStartInfo(string fileName, string arguments) => new ProcessStartInfo(fileName, arguments);

    // Define a static method to call the Dispose method.
    internal static void DisposeComponent(Component component) => component.Dispose();

    // Define a static method to call the Close method.
    internal static void CloseComputer(Computer computer) => computer.Close();

    // Define a static method to call the File.Create method.
    internal static FileStream CreateFileStream(string path) => File.Create(path);

    // Define a static method to call the Process.GetCurrentProcess method.
    internal static Process GetThisProcess() => Process.GetCurrentProcess();

    // Define a static method to call the SaveFileDialog constructor.
    internal static SaveFileDialog CreateSaveFileDialog() => new SaveFileDialog();

    // Define a static method to call the Filter property.
    internal static void SetFileFilter(FileDialog dialog, string filter) => dialog.Filter = filter;

    // Define a static method to call the FilterIndex property.
    internal static void SetFileFilterIndex(FileDialog dialog, int index) => dialog.FilterIndex = index;

    // Define a static method to call the OverwritePrompt property.
    internal static void SetOverwritePrompt(SaveFileDialog dialog, bool prompt) => dialog.OverwritePrompt = prompt;

    // Define a static method to call the OpenFileDialog constructor.
    internal static OpenFileDialog CreateOpenFileDialog() => new OpenFileDialog();

    // Define a static method to call the LoadFile method.
    internal static void LoadRichText(RichTextBox richTextBox, string path, RichTextBoxStreamType streamType) => richTextBox.LoadFile(path, streamType);

    // Define a static method to call the SelectionFont property.
    internal static Font GetSelectionFont(RichTextBox richTextBox) => richTextBox.SelectionFont;

    // Define a static method to call the SelectedItem property.
    internal static object GetSelectedComboItem(ToolStripComboBox comboBox) => comboBox.SelectedItem;

    // Define a static method to call the ToSingle method.
    internal static float ParseFloat(string text) => Convert.ToSingle(text);

    // Define a static method to call the FontFamily property.
    internal static FontFamily GetFontFamily(Font font) => font.FontFamily;

    // Define a static method to call the Style property.
    internal static FontStyle GetFontStyle(Font font) => font.Style;

    // Define a static method to call the Font constructor.
    internal static Font CreateFont(FontFamily family, float size, FontStyle style) => new Font(family, size, style);

    // Define a static method to call the SelectionFont property.
    internal static void SetSelectionFont(RichTextBox richTextBox, Font font) => richTextBox.SelectionFont = font;

    // Define a static method to call the Show method.
    internal static DialogResult ShowMessage(string text, string caption) => MessageBox.Show(text, caption);

    // Define a static method to call the Text property.
    internal static string GetItemCaption(ToolStripItem item) => item.Text;

    // Define a static method to call the FontDialog constructor.
    internal static FontDialog CreateFontDialog() => new FontDialog();

    // Define a static method to call the Font property.
    internal static void SetDialogFont(FontDialog dialog, Font font) => dialog.Font = font;

    // Define a static method to call the FontDialog.Font property.
    internal static Font GetDialogFont(FontDialog dialog) => dialog.Font;

    // Define a static method to call the ColorDialog constructor.
    internal static ColorDialog CreateColorDialog() => new ColorDialog();

    // Define a static method to call the SelectionColor property.
    internal static Color GetSelectionColor(RichTextBox richTextBox) => richTextBox.SelectionColor;

    // Define a static method to call the Color property.
    internal static void SetDialogColor(ColorDialog dialog, Color color) => dialog.Color = color;

    // Define a static method to call the ColorDialog.Color property.
    internal static Color GetDialogColor(ColorDialog dialog) => dialog.Color;

    // Define a static method to call the SelectionColor property.
    internal static void SetSelectionColor(RichTextBox richTextBox, Color color) => richTextBox.SelectionColor = color;

    // Define a static method to call the Name property.
    internal static string GetControlName(ToolStripItem item) => item.Name;

    // Define a static method to call the IndexOf method.
    internal static int FindTextIndex(string text, string value) => text.IndexOf(value);

    // Define a static method to call the Size property.
    internal static float GetFontSize(Font font) => font.Size;

    // Define a static method to call the SelectionAlignment property.
    internal static void SetSelectionAlignment(RichTextBox richTextBox, HorizontalAlignment alignment) => richTextBox.SelectionAlignment = alignment;

    // Define a static method to call the Checked property.
    internal static void SetButtonChecked(ToolStripButton button, bool isChecked) => button.Checked = isChecked;

    // Define a static method to call the Checked property.
    internal static bool IsButtonChecked(ToolStripButton button) => button.Checked;

    // Define a static method to call the SelectionBullet property.
    internal static void SetSelectionBullet(RichTextBox richTextBox, bool bullet) => richTextBox.SelectionBullet = bullet;

    // Define a static method to call the SelectionIndent property.
    internal static int GetSelectionIndent(RichTextBox richTextBox) => richTextBox.SelectionIndent;

    // Define a static method to call the SelectionIndent property.
    internal static void SetSelectionIndent(RichTextBox richTextBox, int indent) => richTextBox.SelectionIndent = indent;

    // Define a static method to call the Title property.
    internal static void SetDialogTitle(FileDialog dialog, string title) => dialog.Title = title;

    // Define a static method to call the DefaultExt property.
    internal static void SetDefaultExtension(FileDialog dialog, string extension) => dialog.DefaultExt = extension;

    // Define a static method to call the Image.FromFile method.
    internal static Image LoadImageFile(string path) => Image.FromFile(path);

    // Define a static method to call the SetDataObject method.
    internal static void SetClipboardData(object data) => Clipboard.SetDataObject(data);

    // Define a static method to call the GetFormat method.
    internal static DataFormats.Format GetDataFormat(string format) => DataFormats.GetFormat(format);

    // Define a static method to call the CanPaste method.
    internal static bool CanPasteFormat(RichTextBox richTextBox, DataFormats.Format format) => richTextBox.CanPaste(format);

    // Define a static method to call the Paste method.
    internal static void PasteFormat(RichTextBox richTextBox, DataFormats.Format format) => richTextBox.Paste(format);

    // Define a static method to call the Font.Bold property.
    internal static bool IsFontBold(Font font) => font.Bold;

    // Define a static method to call the Font.Italic property.
    internal static bool IsFontItalic(Font font) => font.Italic;

    // Define a static method to call the Font.Underline property.
    internal static bool IsFontUnderlined(Font font) => font.Underline;

    // Define a static method to call the SelectionAlignment property.
    internal static HorizontalAlignment GetSelectionAlignment(RichTextBox richTextBox) => richTextBox.SelectionAlignment;

    // Define a static method to call the SelectionBullet property.
    internal static bool IsSelectionBullet(RichTextBox richTextBox) => richTextBox.SelectionBullet;

    // Define a static method to call the GetAttribute method.
    internal static string GetXmlAttribute2(XmlReader reader, string name) => reader.GetAttribute(name);

    // Define a static method to call the ReadToFollowing method.
    internal static bool ReadXmlToElement(XmlReader reader, string name) => reader.ReadToFollowing(name);

    // Define a static method to call the SelectedItem property.
    internal static object GetSelectedListItem(ListBox listBox) => listBox.SelectedItem;

    // Define a static method to call the GetItemText method.
    internal static string GetListItemText(ListControl listControl, object item) => listControl.GetItemText(item);

    // Define a static method to call the Container constructor.
    internal static Container CreateComponentContainer() => new Container();

    // Define a static method to call the GetTypeFromHandle method.
    internal static Type ResolveType(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);

    // Define a static method to call the ComponentResourceManager constructor.
    internal static ComponentResourceManager CreateResourceManager(Type type) => new ComponentResourceManager(type);

    // Define a static method to call the GroupBox constructor.
    internal static GroupBox CreateGroupBox() => new GroupBox();

    // Define a static method to call the Button constructor.
    internal static Button CreateButton2() => new Button();

    // Define a static method to call the TabControl constructor.
    internal static TabControl CreateTabControl() => new TabControl();

    // Define a static method to call the TabPage constructor.
    internal static TabPage CreateTabPage() => new TabPage();

    // Define a static method to call the Label constructor.
    internal static Label CreateLabel() => new Label();

    // Define a static method to call the TableLayoutPanel constructor.
    internal static TableLayoutPanel CreateTableLayoutPanel() => new TableLayoutPanel();

    // Define a static method to call the PictureBox constructor.
    internal static PictureBox CreatePictureBox() => new PictureBox();

    // Define a static method to call the ProgressBar constructor.
    internal static ProgressBar CreateProgressBar() => new ProgressBar();

    // Define a static method to call the LinkLabel constructor.
    internal static LinkLabel CreateLinkLabel() => new LinkLabel();

    // Define a static method to call the CheckBox constructor.
    internal static CheckBox CreateCheckBox() => new CheckBox();

    // Define a static method to call the ListBox constructor.
    internal static ListBox CreateListBox() => new ListBox();

    // Define a static method to call the ComboBox constructor.
    internal static ComboBox CreateComboBox() => new ComboBox();

    // Define a static method to call the RichTextBoxPrintCtrl constructor.
    internal static RichTextBoxPrintCtrl.RichTextBoxPrintCtrl CreatePrintControl() => new RichTextBoxPrintCtrl.RichTextBoxPrintCtrl();

    // Define a static method to call the ToolStrip constructor.
    internal static ToolStrip CreateToolStrip() => new ToolStrip();

    // Define a static method to call the ToolStripButton constructor.
    internal static ToolStripButton CreateToolStripButton() => new ToolStripButton();

    // Define a static method to call the ToolStripSeparator constructor.
    internal static ToolStripSeparator CreateToolStripSeparator() => new ToolStripSeparator();

    // Define a static method to call the ToolStripComboBox constructor.
    internal static ToolStripComboBox CreateToolStripComboBox() => new ToolStripComboBox();

    // Define a static method to call the TextBox constructor.
    internal static TextBox CreateTextBox() => new TextBox();

    // Define a static method to call the Panel constructor.
    internal static Panel CreatePanel() => new Panel();

    // Define a static method to call the RadioButton constructor.
    internal static RadioButton CreateRadioButton() => new RadioButton();

    // Define a static method to call the RichTextBox constructor.
    internal static RichTextBox CreateRichTextBox() => new RichTextBox();

    // Define a static method to call the PerformanceCounter constructor.
    internal static PerformanceCounter CreatePerformanceCounter() => new PerformanceCounter();

    // Define a static method to call the Timer constructor.
    internal static System.Windows.Forms.Timer CreateTimer(IContainer container) => new System.Windows.Forms.Timer(container);

    // Define a static method to call the ToolTip constructor.
    internal static ToolTip CreateToolTip(IContainer container) => new ToolTip(container);

    // Define a static method to call the FolderBrowserDialog constructor.
    internal static FolderBrowserDialog CreateFolderBrowserDialog() => new FolderBrowserDialog();

    // Define a static method to call the PrintDialog constructor.
    internal static PrintDialog CreatePrintDialog() => new PrintDialog();

    // Define a static method to call the PrintDocument constructor.
    internal static PrintDocument CreatePrintDocument() => new PrintDocument();

    // Define a static method to call the SuspendLayout method.
    internal static void SuspendControlLayout(Control control) => control.SuspendLayout();

    // Define a static method to call the BeginInit method.
    internal static void BeginInitialize(ISupportInitialize component) => component.BeginInit();

    // Define a static method to call the SuspendLayout method.
    internal static void SuspendContainerLayout(Control control) => control.SuspendLayout();

    // Define a static method to call the Error property.
    internal static Exception GetAsyncError(AsyncCompletedEventArgs e) => e.Error;

    // Define a static method to call the Process.Process constructor.
    internal static Process CreateProcess() => new Process();

    // Define a static method to call the Process.StartInfo property.
    internal static ProcessStartInfo GetProcessStartInfo(Process process) => process.StartInfo;

    // Define a static method to call the RedirectStandardInput property.
    internal static void SetRedirectStandardInput(ProcessStartInfo startInfo, bool redirect) => startInfo.RedirectStandardInput = redirect;

    // Define a static method to call the Process.Start method.
    internal static bool StartProcess(Process process) => process.Start();

    // Define a static method to call the StandardInput property.
    internal static StreamWriter GetProcessInput(Process process) => process.StandardInput;

    // Define a static method to call the Password property.
    internal static void SetZipPassword(ZipEntry entry, string password) => entry.Password = password;

    /// <summary>
    /// Linear Celsius-to-Fahrenheit conversion, F = 1.8 × C + 32. For example, 0 gives 32, 100
    /// gives 212, and -40 gives -40, the point where both scales agree. The input is a double and
    /// there is no range check, so any value, including NaN, passes straight through.
    /// </summary>
    private static class UnitConverter
    {
        // Convert a Celsius temperature to Fahrenheit.
        public static double ConvertCelsiusToFahrenheit(double celsius) => 1.8 * celsius + 32;
    }

    /// <summary>
    /// Shows a message box and closes it from a thread-pool timer after a set time. The callback
    /// finds the box by its title and posts a close message to it. Both Win32 calls are declared
    /// below for that purpose.
    /// </summary>
    private class WindowMessenger
    {
        /// <summary>
        /// Holds the one-shot timer so that the callback can dispose it after it fires.
        /// </summary>
        private System.Threading.Timer messageTimer;
        /// <summary>
        /// The title used as the only search key when the timer looks for the message box window.
        /// It is the same caption that is shown on the box.
        /// </summary>
        private string windowTitle;
        /// <summary>
        /// This is the window message id passed to SendMessage. The value 16 is WM_CLOSE in the
        /// Win32 API, the same message a window gets when its close button is pressed.
        /// </summary>
        private const int CloseMessage = 16;

        // Define a static method to call the FindWindow method.
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        private static extern IntPtr FindWindow(string className, string windowName);

        // Define a static method to call the SendMessage method.
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Builds a notifier whose message box closes itself after delay milliseconds. The
        /// constructor does not return until the box is gone, whether the user dismissed it or the
        /// timer closed it. The delay value goes straight to the System.Threading.Timer as its
        /// due time. Timeout.Infinite (-1) means the timer never fires, so the box waits for the
        /// user. Any other negative value makes the timer throw before any box is shown.
        /// </summary>
        private WindowMessenger(string text, string caption, int delay)
        {
            // The title is stored before the timer is created because the callback reads it. The
            // callback runs on a thread-pool thread and can start as soon as the timer exists.
            this.windowTitle = caption;

            // Set up a timer to be called in delay milliseconds
            this.messageTimer = CreateCallbackTimer(this.SendCloseToWindow, null, Timeout.Infinite, Timeout.Infinite);
            this.messageTimer.Change(delay, Timeout.Infinite);

            // MessageBox.Show blocks this thread until the box closes, so the timer has to be
            // armed before this call. Created afterwards, it would only start counting once the
            // user had already closed the box. With a very short delay, the callback can run
            // before the box exists. It then finds no window, sends nothing and disposes the
            // timer, leaving the box open for the user.
            ShowDialogMessage(text, caption);
        }

        /// <summary>
        /// Public entry point for the notifier. The new instance is discarded, because all the work
        /// happens inside the constructor. The call blocks the caller until the box is closed. The
        /// DialogResult is not kept, so the caller cannot tell a user dismissal from a timed close.
        /// </summary>
        public static void StartNotifier(string text, string caption, int delay) => new WindowMessenger(text,
            caption, delay);

        // Define a method to be called when the timer elapses
        private void SendCloseToWindow(object state)
        {
            // A null class name makes FindWindow match on the window title alone. Any top-level
            // window whose caption equals this text qualifies, not only the box this instance
            // opened. The caption therefore needs to be distinct from other open windows while the
            // box is up.
            IntPtr window = FindWindow(null, this.windowTitle);

            // FindWindow returns zero when no window matches. That happens when the user has
            // already closed the box, or when the timer fired before the box appeared. In either
            // case nothing is sent.
            if (window != IntPtr.Zero)
            {
                // SendMessage is synchronous, so this pool thread waits until the message box has
                // processed the close message. Once it has, the MessageBox.Show call still
                // blocking in the constructor returns.
                SendMessage(window, WindowMessenger.CloseMessage, IntPtr.Zero, IntPtr.Zero);
            }
            // The timer was scheduled with a period of Timeout.Infinite, so it fires only once.
            // Disposing it here releases it on every path, whether or not a window was found.
            DisposeTimer(this.messageTimer);
        }

        // Define a static method to call the Timer constructor.
        internal static System.Threading.Timer CreateCallbackTimer(TimerCallback callback, object state, int dueTime, int period) => new System.Threading.Timer(callback, state, dueTime, period);

        // Define a static method to call the Show method.
        internal static DialogResult ShowDialogMessage(string text, string caption) => MessageBox.Show(text, caption);

        // Define a static method to call the Dispose method.
        internal static void DisposeTimer(System.Threading.Timer timer) => timer.Dispose();
    }
}
