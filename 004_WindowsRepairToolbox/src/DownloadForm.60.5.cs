/*
 * Wraps single framework calls in static one-line helpers, so that each WinForms control, XML
 * reader, version, file, zip, SMTP, process, WMI, performance-counter and hardware-sensor
 * operation the form needs can be made through a static method of DownloadForm. Most helpers pass
 * their arguments through unchanged and return the framework result, so the framework's exceptions
 * and edge cases reach the caller directly. Three nested types add their own behaviour.
 * WindowCloser shows a message box and closes it after a delay. PredicateCache holds string and
 * sensor-property matchers and delegate fields shaped like them. TimerHandler hides one label on
 * the first timer tick and then stops that timer.
 */
using Ionic.Zip;
using OpenHardwareMonitor.Hardware;
using RichTextBoxPrintCtrl;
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
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Timer = System.Windows.Forms.Timer;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Setting Cancel to true inside a cancelable event such as form closing stops that operation.
	/// Passing false lets it go ahead.
	/// </summary>
	internal static void SetCancel(CancelEventArgs argument, bool val)
	{
		argument.Cancel = val;
	}

	/// <summary>
	/// A three-state box in the Indeterminate state also reports Checked as true, so this cannot
	/// tell that state apart from checked.
	/// </summary>
	internal static bool IsChecked(CheckBox argument)
	{
		return argument.Checked;
	}

	/// <summary>
	/// A WinForms timer raises Tick on the UI thread. Calling Start on a timer that is already
	/// running has no further effect.
	/// </summary>
	internal static void StartTimer(Timer argument)
	{
		argument.Start();
	}

	internal static void StopTimer(Timer argument)
	{
		argument.Stop();
	}

	internal static void ClosePerformanceCounter(PerformanceCounter argument)
	{
		argument.Close();
	}

	/// <summary>
	/// Reads the icon from the file at once, so a missing path or a non-icon file throws here
	/// rather than when the icon is shown.
	/// </summary>
	internal static Icon LoadIcon(string argument)
	{
		return new Icon(argument);
	}

	internal static void SetIcon(Form argument, Icon val)
	{
		argument.Icon = val;
	}

	internal static void RefreshControl(Control argument)
	{
		argument.Refresh();
	}

	internal static void RestartApplication()
	{
		Application.Restart();
	}

	/// <summary>
	/// DtdProcessing is set to Ignore before the first Read, so a DOCTYPE is skipped instead of
	/// processed. Any entities declared in it will not be expanded. The argument can be a file path
	/// or a URL.
	/// </summary>
	internal static XmlTextReader CreateXmlTextReader(string argument)
	{
		XmlTextReader reader = new XmlTextReader(argument);
		reader.DtdProcessing = DtdProcessing.Ignore;
		return reader;
	}

	/// <summary>
	/// Skips whitespace, comments and processing instructions and stops on the next content node,
	/// returning its type. At end of input it returns None.
	/// </summary>
	internal static XmlNodeType MoveToContent(XmlReader argument)
	{
		return argument.MoveToContent();
	}

	internal static XmlNodeType GetNodeType(XmlReader argument)
	{
		return argument.NodeType;
	}

	internal static bool HasValue(XmlReader argument)
	{
		return argument.HasValue;
	}

	/// <summary>
	/// Element nodes carry no value, so this returns an empty string for them. Check HasValue first
	/// when that matters.
	/// </summary>
	internal static string GetValue(XmlReader argument)
	{
		return argument.Value;
	}

	/// <summary>
	/// The string needs two to four numeric parts. "1.2" yields Build and Revision of -1, while "1"
	/// or "a.b" throws.
	/// </summary>
	internal static Version NewVersion(string argument)
	{
		return new Version(argument);
	}

	internal static void CloseXmlReader(XmlReader argument)
	{
		argument.Close();
	}

	internal static Assembly GetExecutingAssembly()
	{
		return Assembly.GetExecutingAssembly();
	}

	internal static AssemblyName GetAssemblyName(Assembly argument)
	{
		return argument.GetName();
	}

	internal static Version GetVersion(AssemblyName argument)
	{
		return argument.Version;
	}

	/// <summary>
	/// Returns a negative, zero or positive number. Example: 1.2 against 1.10 compares minor 2 with
	/// 10, so the result is negative. 1.2 against 1.2.0 is also negative, because the missing build
	/// counts as -1, which is below 0. A null second argument gives a positive result.
	/// </summary>
	internal static int CompareVersions(Version argument, Version val)
	{
		return argument.CompareTo(val);
	}

	internal static DialogResult ShowMessageBox(IWin32Window argument, string val, string argument2, MessageBoxButtons argument3, MessageBoxIcon argument4)
	{
		return MessageBox.Show(argument, val, argument2, argument3, argument4);
	}

	internal static void ExitApplication()
	{
		Application.Exit();
	}

	/// <summary>
	/// Accepts the same two-to-four-part form as the Version constructor and throws on anything
	/// else.
	/// </summary>
	internal static Version ParseVersion(string argument)
	{
		return Version.Parse(argument);
	}

	internal static bool AreVersionsDifferent(Version argument, Version obj)
	{
		// Compares component by component, so 1.2 and 1.2.0 count as different because -1 is not
		// 0. Two nulls count as equal.
		return argument != obj;
	}

	/// <summary>
	/// Returns at once. Completion is reported through the client's completion event, with
	/// userToken as its UserState. Starting a second operation on the same client while one is
	/// pending throws.
	/// </summary>
	internal static void DownloadFileAsync(WebClient argument, Uri address, string fileName, object userToken)
	{
		argument.DownloadFileAsync(address, fileName, userToken);
	}

	internal static void SetForeColor(Control argument, Color val)
	{
		argument.ForeColor = val;
	}

	/// <summary>
	/// Each {0} in format is replaced with arg; for example "Size: {0}" with 5 writes "Size: 5"
	/// followed by a newline.
	/// </summary>
	internal static void WriteFormatted(TextWriter argument, string format, object arg)
	{
		argument.WriteLine(format, arg);
	}

	internal static Keys GetKeyCode(KeyEventArgs argument)
	{
		return argument.KeyCode;
	}

	internal static string GetFileName(FileDialog argument)
	{
		return argument.FileName;
	}

	/// <summary>
	/// Returns only the file name with extension, whereas GetFileName returns the full path.
	/// </summary>
	internal static string GetSafeFileName(OpenFileDialog argument)
	{
		return argument.SafeFileName;
	}

	/// <summary>
	/// With overwrite true, an existing destination is replaced; with false, it throws like
	/// CopyFileTo.
	/// </summary>
	internal static void CopyFile(string argument, string destFileName, bool overwrite)
	{
		File.Copy(argument, destFileName, overwrite);
	}

	/// <summary>
	/// Throws if the destination file already exists.
	/// </summary>
	internal static void MoveFile(string argument, string destFileName)
	{
		File.Move(argument, destFileName);
	}

	/// <summary>
	/// The bitmap keeps its source file locked for as long as it lives.
	/// </summary>
	internal static Bitmap LoadBitmap(string argument)
	{
		return new Bitmap(argument);
	}

	/// <summary>
	/// Copies the pixels into a new bitmap, so the source image, and any file it locks, can be
	/// disposed afterwards.
	/// </summary>
	internal static Bitmap CloneBitmap(Image argument)
	{
		return new Bitmap(argument);
	}

	internal static void RemoveTabPage(TabControl.TabPageCollection argument, TabPage item)
	{
		argument.Remove(item);
	}

	/// <summary>
	/// Add appends at the end, so a page that is removed and added again moves to the last tab
	/// position.
	/// </summary>
	internal static void AddTabPage(TabControl.TabPageCollection argument, TabPage val)
	{
		argument.Add(val);
	}

	/// <summary>
	/// With detectEncodingFromByteOrderMarks true, a byte order mark at the start picks the
	/// encoding. Without one, UTF-8 is used.
	/// </summary>
	internal static StreamReader OpenStreamReader(string argument, bool detectEncodingFromByteOrderMarks)
	{
		return new StreamReader(argument, detectEncodingFromByteOrderMarks);
	}

	/// <summary>
	/// Blocks until the form closes and returns the DialogResult it was closed with.
	/// </summary>
	internal static DialogResult ShowDialogForm(Form argument)
	{
		return argument.ShowDialog();
	}

	internal static void SaveRichTextFile(RichTextBox argument, string filename, RichTextBoxStreamType val)
	{
		argument.SaveFile(filename, val);
	}

	/// <summary>
	/// The completion event still fires after cancelling, with Cancelled set to true.
	/// </summary>
	internal static void CancelDownload(WebClient argument)
	{
		argument.CancelAsync();
	}

	internal static bool IsEnabled(Control argument)
	{
		return argument.Enabled;
	}

	internal static bool IsRadioChecked(RadioButton argument)
	{
		return argument.Checked;
	}

	/// <summary>
	/// The returned archive keeps the zip file open until it is disposed.
	/// </summary>
	internal static ZipFile ReadZipFile(string argument)
	{
		return ZipFile.Read(argument);
	}

	internal static IEnumerator<ZipEntry> GetZipEntries(ZipFile argument)
	{
		return argument.GetEnumerator();
	}

	/// <summary>
	/// Writes the entry under directory val, keeping the entry's relative path inside the archive.
	/// </summary>
	internal static void ExtractEntry(ZipEntry argument, string val)
	{
		argument.Extract(val);
	}

	internal static bool MoveNextEntry(IEnumerator argument)
	{
		return argument.MoveNext();
	}

	internal static DirectoryInfo[] GetDirectories(DirectoryInfo argument)
	{
		return argument.GetDirectories();
	}

	internal static string GetName2(FileSystemInfo argument)
	{
		return argument.Name;
	}

	internal static DirectoryInfo CreateSubdirectory(DirectoryInfo argument, string path)
	{
		return argument.CreateSubdirectory(path);
	}

	internal static FileInfo[] GetFiles(DirectoryInfo argument)
	{
		return argument.GetFiles();
	}

	internal static string GetFullName(FileSystemInfo argument)
	{
		return argument.FullName;
	}

	/// <summary>
	/// If path2 is rooted, path1 is dropped: Combine("C:\a", "b") gives "C:\a\b", but
	/// Combine("C:\a", "D:\b") gives "D:\b".
	/// </summary>
	internal static string CombinePath(string path1, string path2)
	{
		return Path.Combine(path1, path2);
	}

	/// <summary>
	/// Does not overwrite, so it throws if a file already exists at val.
	/// </summary>
	internal static FileInfo CopyFileInfo(FileInfo argument, string val)
	{
		return argument.CopyTo(val);
	}

	internal static void CopyFileTo(string argument, string destinationPath)
	{
		File.Copy(argument, destinationPath);
	}

	/// <summary>
	/// Searches only the top folder and returns full paths; for example a pattern of "*.txt"
	/// matches only text files directly inside argument.
	/// </summary>
	internal static string[] GetFilePaths(string argument, string searchPattern)
	{
		return Directory.GetFiles(argument, searchPattern);
	}

	internal static string GetFileNameOf(string argument)
	{
		return Path.GetFileName(argument);
	}

	internal static ZipFile CreateZipFile()
	{
		return new ZipFile();
	}

	/// <summary>
	/// Adds the folder recursively. argument3 is the folder path it gets inside the archive.
	/// </summary>
	internal static ZipEntry AddDirectory(ZipFile argument, string argument2, string argument3)
	{
		return argument.AddDirectory(argument2, argument3);
	}

	internal static string ReadAllText(TextReader argument)
	{
		return argument.ReadToEnd();
	}

	internal static global::System.Net.Mail.SmtpClient CreateSmtpClient()
	{
		return new global::System.Net.Mail.SmtpClient();
	}

	internal static void SetPort(global::System.Net.Mail.SmtpClient argument, int val)
	{
		argument.Port = val;
	}

	internal static void SetHost(global::System.Net.Mail.SmtpClient argument, string val)
	{
		argument.Host = val;
	}

	/// <summary>
	/// The value is in milliseconds. Sending throws once it elapses.
	/// </summary>
	internal static void SetTimeout(global::System.Net.Mail.SmtpClient argument, int val)
	{
		argument.Timeout = val;
	}

	internal static void SetDeliveryMethod(global::System.Net.Mail.SmtpClient argument, global::System.Net.Mail.SmtpDeliveryMethod val)
	{
		argument.DeliveryMethod = val;
	}

	/// <summary>
	/// Setting this property also replaces Credentials, with the default network credentials for
	/// true or null for false. It must therefore be called before SetCredentials, or the
	/// credentials set there are lost.
	/// </summary>
	internal static void SetUseDefaultCredentials(global::System.Net.Mail.SmtpClient argument, bool val)
	{
		argument.UseDefaultCredentials = val;
	}

	internal static void SetCredentials(global::System.Net.Mail.SmtpClient argument, ICredentialsByHost val)
	{
		argument.Credentials = val;
	}

	/// <summary>
	/// Arguments are in the order from, to, subject, body.
	/// </summary>
	internal static global::System.Net.Mail.MailMessage CreateMailMessage(string argument, string argument2, string argument3, string argument4)
	{
		return new global::System.Net.Mail.MailMessage(argument, argument2, argument3, argument4);
	}

	internal static AttachmentCollection GetAttachments(global::System.Net.Mail.MailMessage argument)
	{
		return argument.Attachments;
	}

	/// <summary>
	/// Opens the named file; it stays open until the attachment or its message is disposed.
	/// </summary>
	internal static global::System.Net.Mail.Attachment CreateAttachment(string argument)
	{
		return new global::System.Net.Mail.Attachment(argument);
	}

	internal static Encoding GetUtf8Encoding()
	{
		return Encoding.UTF8;
	}

	internal static void SetBodyEncoding(global::System.Net.Mail.MailMessage argument, Encoding val)
	{
		argument.BodyEncoding = val;
	}

	/// <summary>
	/// Sends synchronously and blocks until done. A server or network failure throws SmtpException.
	/// </summary>
	internal static void SendMail(global::System.Net.Mail.SmtpClient argument, global::System.Net.Mail.MailMessage message)
	{
		argument.Send(message);
	}

	internal static ProcessStartInfo CreateProcessStartInfo(string fileName, string arguments)
	{
		return new ProcessStartInfo(fileName, arguments);
	}

	internal static void DisposeComponent(Component argument)
	{
		argument.Dispose();
	}

	internal static void CloseComputer(OpenHardwareMonitor.Hardware.Computer argument)
	{
		argument.Close();
	}

	/// <summary>
	/// Creates the file or truncates an existing one. The returned stream keeps the file open until
	/// it is disposed.
	/// </summary>
	internal static FileStream CreateFile(string path)
	{
		return File.Create(path);
	}

	internal static Process GetCurrentProcess()
	{
		return Process.GetCurrentProcess();
	}

	internal static SaveFileDialog CreateSaveFileDialog()
	{
		return new SaveFileDialog();
	}

	/// <summary>
	/// The filter is given as pairs of label and pattern, such as "Text|*.txt|All|*.*".
	/// </summary>
	internal static void SetFilter(FileDialog argument, string val)
	{
		argument.Filter = val;
	}

	/// <summary>
	/// The index is 1-based, so 1 selects the first label and pattern pair of the filter.
	/// </summary>
	internal static void SetFilterIndex(FileDialog argument, int val)
	{
		argument.FilterIndex = val;
	}

	internal static void SetOverwritePrompt(SaveFileDialog argument, bool val)
	{
		argument.OverwritePrompt = val;
	}

	internal static Timer CreateTimer()
	{
		return new Timer();
	}

	internal static void SetInterval(Timer argument, int val)
	{
		argument.Interval = val;
	}

	/// <summary>
	/// Handlers stack, so adding the same handler twice makes it run twice per tick.
	/// </summary>
	internal static void AddTimerTick(Timer argument, EventHandler val)
	{
		argument.Tick += val;
	}

	internal static OpenFileDialog CreateOpenFileDialog()
	{
		return new OpenFileDialog();
	}

	internal static void LoadRichTextFile(RichTextBox argument, string path, RichTextBoxStreamType fileType)
	{
		argument.LoadFile(path, fileType);
	}

	/// <summary>
	/// Returns null when the selection spans more than one font, so callers must check before
	/// reading size or style.
	/// </summary>
	internal static Font GetSelectionFont(RichTextBox argument)
	{
		return argument.SelectionFont;
	}

	internal static object GetSelectedItem(ToolStripComboBox argument)
	{
		return argument.SelectedItem;
	}

	/// <summary>
	/// Parses with the current culture, so "10,5" and "10.5" can read differently depending on
	/// regional settings. A null string gives 0.
	/// </summary>
	internal static float ParseSingle(string argument)
	{
		return Convert.ToSingle(argument);
	}

	internal static FontFamily GetFontFamily(Font argument)
	{
		return argument.FontFamily;
	}

	internal static FontStyle GetFontStyle(Font argument)
	{
		return argument.Style;
	}

	/// <summary>
	/// Each call creates a new GDI font object, which holds a system resource until disposed.
	/// </summary>
	internal static Font CreateFont(FontFamily val, float argument, FontStyle val2)
	{
		return new Font(val, argument, val2);
	}

	internal static void SetSelectionFont(RichTextBox argument, Font val)
	{
		argument.SelectionFont = val;
	}

	internal static DialogResult ShowMessage(string argument, string argument2)
	{
		return MessageBox.Show(argument, argument2);
	}

	internal static string GetText(ToolStripItem argument)
	{
		return argument.Text;
	}

	internal static FontDialog CreateFontDialog()
	{
		return new FontDialog();
	}

	internal static void SetDialogFont(FontDialog argument, Font val)
	{
		argument.Font = val;
	}

	internal static Font GetDialogFont(FontDialog argument)
	{
		return argument.Font;
	}

	internal static ColorDialog CreateColorDialog()
	{
		return new ColorDialog();
	}

	internal static Color GetSelectionColor(RichTextBox argument)
	{
		return argument.SelectionColor;
	}

	internal static void SetDialogColor(ColorDialog argument, Color val)
	{
		argument.Color = val;
	}

	internal static Color GetDialogColor(ColorDialog argument)
	{
		return argument.Color;
	}

	internal static void SetSelectionColor(RichTextBox argument, Color val)
	{
		argument.SelectionColor = val;
	}

	internal static string GetItemName(ToolStripItem argument)
	{
		return argument.Name;
	}

	/// <summary>
	/// Returns -1 when the value is absent and 0 when it is empty. The comparison is
	/// culture-sensitive.
	/// </summary>
	internal static int IndexOfText(string argument, string value)
	{
		return argument.IndexOf(value);
	}

	internal static float GetFontSize(Font argument)
	{
		return argument.Size;
	}

	internal static void SetSelectionAlignment(RichTextBox argument, HorizontalAlignment val)
	{
		argument.SelectionAlignment = val;
	}

	internal static void SetButtonChecked(ToolStripButton argument, bool val)
	{
		argument.Checked = val;
	}

	internal static bool IsButtonChecked(ToolStripButton argument)
	{
		return argument.Checked;
	}

	internal static void SetSelectionBullet(RichTextBox argument, bool val)
	{
		argument.SelectionBullet = val;
	}

	internal static int GetSelectionIndent(RichTextBox argument)
	{
		return argument.SelectionIndent;
	}

	internal static void SetSelectionIndent(RichTextBox argument, int val)
	{
		argument.SelectionIndent = val;
	}

	internal static void SetDialogTitle(FileDialog argument, string val)
	{
		argument.Title = val;
	}

	internal static void SetDefaultExt(FileDialog argument, string val)
	{
		argument.DefaultExt = val;
	}

	internal static Image LoadImage(string path)
	{
		return Image.FromFile(path);
	}

	internal static void SetClipboardData(object argument)
	{
		// Without the copy flag, the data is not kept on the clipboard after the application
		// exits.
		Clipboard.SetDataObject(argument);
	}

	internal static DataFormats.Format GetDataFormat(string argument)
	{
		return DataFormats.GetFormat(argument);
	}

	internal static bool CanPasteFormat(RichTextBox argument, DataFormats.Format format)
	{
		return argument.CanPaste(format);
	}

	internal static void PasteFormat(RichTextBox argument, DataFormats.Format format)
	{
		argument.Paste(format);
	}

	internal static void SetItemEnabled(ToolStripItem argument, bool val)
	{
		argument.Enabled = val;
	}

	internal static bool IsBold(Font argument)
	{
		return argument.Bold;
	}

	internal static bool IsItalic(Font argument)
	{
		return argument.Italic;
	}

	internal static bool IsUnderline(Font argument)
	{
		return argument.Underline;
	}

	internal static HorizontalAlignment GetSelectionAlignment(RichTextBox argument)
	{
		return argument.SelectionAlignment;
	}

	internal static bool IsSelectionBullet(RichTextBox argument)
	{
		return argument.SelectionBullet;
	}

	internal static string GetAttribute(XmlReader argument, string name)
	{
		return argument.GetAttribute(name);
	}

	internal static ListBox.ObjectCollection GetItems(ListBox argument)
	{
		return argument.Items;
	}

	/// <summary>
	/// Matches by Equals on the stored objects, not by their displayed text.
	/// </summary>
	internal static bool ContainsItem(ListBox.ObjectCollection argument, object item)
	{
		return argument.Contains(item);
	}

	/// <summary>
	/// Returns false when no such element follows; the reader is then at end of input.
	/// </summary>
	internal static bool ReadToFollowing(XmlReader argument, string argument2)
	{
		return argument.ReadToFollowing(argument2);
	}

	/// <summary>
	/// Lazy, so access errors such as an unreadable subfolder appear while iterating, not at this
	/// call.
	/// </summary>
	internal static IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption)
	{
		return Directory.EnumerateFiles(path, searchPattern, searchOption);
	}

	internal static object GetListSelectedItem(ListBox argument)
	{
		return argument.SelectedItem;
	}

	/// <summary>
	/// Applies the control's DisplayMember and formatting to produce the text shown for the item.
	/// </summary>
	internal static string GetItemText(ListControl argument, object item)
	{
		return argument.GetItemText(item);
	}

	internal static string GetDirectoryName(string argument)
	{
		return Path.GetDirectoryName(argument);
	}

	internal static global::System.ComponentModel.Container CreateContainer()
	{
		return new global::System.ComponentModel.Container();
	}

	internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
	{
		return Type.GetTypeFromHandle(handle);
	}

	internal static global::System.ComponentModel.ComponentResourceManager CreateResourceManager(Type type)
	{
		return new global::System.ComponentModel.ComponentResourceManager(type);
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

	internal static global::System.Windows.Forms.Label CreateLabel()
	{
		return new global::System.Windows.Forms.Label();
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

	internal static Timer CreateTimerIn(global::System.ComponentModel.IContainer container)
	{
		return new Timer(container);
	}

	internal static ToolTip CreateToolTip(global::System.ComponentModel.IContainer container)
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
	/// Must be paired with ResumeLayout, or the control's layout stays suspended.
	/// </summary>
	internal static void SuspendControlLayout(Control argument)
	{
		argument.SuspendLayout();
	}

	/// <summary>
	/// Must be paired with EndInit once the component's properties are set.
	/// </summary>
	internal static void BeginInit(global::System.ComponentModel.ISupportInitialize argument)
	{
		argument.BeginInit();
	}

	internal static void SuspendParentLayout(Control argument)
	{
		argument.SuspendLayout();
	}

	/// <summary>
	/// Null on success. When the download failed, it holds the exception that caused it.
	/// </summary>
	internal static Exception GetError(AsyncCompletedEventArgs obj)
	{
		return obj.Error;
	}

	/// <summary>
	/// Null arguments become empty strings; for example "a", null, 3 gives "a3".
	/// </summary>
	internal static string ConcatenateObjects(object argument, object argument2, object argument3)
	{
		return string.Concat(argument, argument2, argument3);
	}

	/// <summary>
	/// Throws if the destination already exists.
	/// </summary>
	internal static void MoveDirectory(string argument, string destDirectory)
	{
		global::System.IO.Directory.Move(argument, destDirectory);
	}

	/// <summary>
	/// Must be set before ExtractEntry for an encrypted entry, because the password is used when
	/// that entry is extracted.
	/// </summary>
	internal static void SetPassword(ZipEntry argument, string val)
	{
		argument.Password = val;
	}

	internal static FileInfo[] GetFilesMatching(DirectoryInfo argument, string searchPattern)
	{
		return argument.GetFiles(searchPattern);
	}

	internal static Process CreateProcess()
	{
		return new Process();
	}

	internal static ProcessStartInfo GetStartInfo(Process argument)
	{
		return argument.StartInfo;
	}

	internal static void SetRedirectStandardInput(ProcessStartInfo argument, bool val)
	{
		// Only works with UseShellExecute set to false before StartProcess; otherwise
		// GetStandardInput has no stream to return.
		argument.RedirectStandardInput = val;
	}

	internal static bool StartProcess(Process argument)
	{
		return argument.Start();
	}

	internal static global::System.IO.StreamWriter GetStandardInput(Process argument)
	{
		return argument.StandardInput;
	}

	internal static void SetLastWriteTime(string argument, DateTime val)
	{
		File.SetLastWriteTime(argument, val);
	}

	internal static FileAttributes GetAttributes(FileSystemInfo argument)
	{
		return argument.Attributes;
	}

	/// <summary>
	/// Replaces all attribute flags at once, so clearing one flag means writing back the current
	/// value with that flag masked out.
	/// </summary>
	internal static void SetAttributes(FileSystemInfo argument, FileAttributes val)
	{
		argument.Attributes = val;
	}

	/// <summary>
	/// Rate counters need two samples, so the first call returns 0 and later calls give the rate
	/// since the previous call.
	/// </summary>
	internal static float GetNextValue(PerformanceCounter argument)
	{
		return argument.NextValue();
	}

	internal static int GetProgressValue(ProgressBar argument)
	{
		return argument.Value;
	}

	internal static IHardware GetSensorHardware(ISensor argument)
	{
		return argument.Hardware;
	}

	/// <summary>
	/// Sensor values are refreshed only by this call, so read GetSensorValue after it.
	/// </summary>
	internal static void UpdateHardware(IHardware argument)
	{
		argument.Update();
	}

	/// <summary>
	/// Null when the sensor has no reading.
	/// </summary>
	internal static float? GetSensorValue(ISensor argument)
	{
		return argument.Value;
	}

	internal static Image GetImage(PictureBox argument)
	{
		return argument.Image;
	}

	internal static string GetToolTipText(ToolTip argument, Control argument2)
	{
		return argument.GetToolTip(argument2);
	}

	internal static bool IsItemEnabled(ToolStripItem argument)
	{
		return argument.Enabled;
	}

	internal static ManagementObject CreateManagementObject(string argument)
	{
		return new ManagementObject(argument);
	}

	/// <summary>
	/// Binds the object to its WMI path and loads its properties. It throws if no object exists at
	/// that path.
	/// </summary>
	internal static void GetObject(ManagementObject argument)
	{
		argument.Get();
	}

	/// <summary>
	/// Each %NAME% is replaced by that variable's value; names that are not defined stay as
	/// written.
	/// </summary>
	internal static string ExpandEnvironment(string argument)
	{
		return Environment.ExpandEnvironmentVariables(argument);
	}

	private static class TemperatureConverter
	{
		/// <summary>
		/// Multiplies by 1.8 and adds 32, so 100 gives 212, 0 gives 32 and -40 gives -40.
		/// </summary>
		public static double ToFahrenheit(double argument)
		{
			return 1.8 * argument + 32.0;
		}
	}

	/// <summary>
	/// Shows a message box that closes itself after a delay if the user has not closed it.
	/// </summary>
	private class WindowCloser
	{
		/// <summary>
		/// Kept so the callback can dispose the timer after it fires.
		/// </summary>
		private System.Threading.Timer closeTimer;

		private string windowTitle;

		private const int wmClose = 16;

		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr FindWindow(string p0, string p1);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr p0, uint p1, IntPtr p2, IntPtr p3);

		/// <summary>
		/// The timer is armed before the message box, because MessageBox.Show blocks this thread
		/// until the box is dismissed. A period of -1 makes the callback fire once, on a
		/// thread-pool thread, delay milliseconds later. MessageBox.Show takes the body first and
		/// the caption second, so the text argument becomes the caption, which is the window title
		/// that is later searched for.
		/// </summary>
		private WindowCloser(string title, string text, int delay)
		{
			windowTitle = text;
			closeTimer = CreateTimer(CloseTargetWindow, null, delay, -1);
			ShowMessage(title, text);
		}

		/// <summary>
		/// Blocks the caller until the box is closed, either by the user or by the timer.
		/// </summary>
		public static void Launch(string title, string text, int delay)
		{
			new WindowCloser(title, text, delay);
		}

		private void CloseTargetWindow(object state)
		{
			// A null class name matches any top-level window whose caption is exactly windowTitle.
			// If the user has already closed the box, this returns zero and nothing is sent.
			IntPtr intPtr = FindWindow(null, windowTitle);
			if (intPtr != IntPtr.Zero)
			{
				SendMessage(intPtr, 16u, IntPtr.Zero, IntPtr.Zero);
			}
			// Runs whether or not a window was found, so the one-shot timer is always released
			// after its single firing.
			DisposeTimer(closeTimer);
		}

		internal static System.Threading.Timer CreateTimer(TimerCallback argument, object argument2, int argument3, int argument4)
		{
			return new System.Threading.Timer(argument, argument2, argument3, argument4);
		}

		internal static DialogResult ShowMessage(string argument, string argument2)
		{
			return MessageBox.Show(argument, argument2);
		}

		internal static void DisposeTimer(System.Threading.Timer argument)
		{
			argument.Dispose();
		}
	}

	/// <summary>
	/// A single shared instance holds string and sensor matchers. The static delegate fields have
	/// the same shapes as its instance methods. Those fields are not set here; invoking one while
	/// it is null throws NullReferenceException.
	/// </summary>
	[Serializable]
	private sealed class PredicateCache
	{
		public static readonly PredicateCache Instance = new PredicateCache();

		public static Func<string, bool> NameMatcherOne;

		public static Func<string, bool> NameMatcherTwo;

		public static Func<string, bool> NameMatcherThree;

		public static Func<string, bool> NameMatcherFour;

		public static Func<string, bool> NameMatcherFive;

		public static Func<string, bool> NameMatcherSix;

		public static Func<string, bool> NameMatcherSeven;

		public static Func<ManagementObject, MemoryInfo<double, double>> SensorPairReader;

		public static Func<string, bool> NameMatcherEight;

		public static Func<string, bool> NameMatcherNine;

		/// <summary>
		/// An exact, case-sensitive comparison. A null name only matches if the stored string is
		/// null too.
		/// </summary>
		internal bool MatchesFirstName(string name)
		{
			return AreEqualStrings(name, Module.bv<string>(3642127467u));
		}

		internal bool MatchesSecondName(string name)
		{
			return AreEqualStrings(name, Module.bx<string>(981738243u));
		}

		internal bool MatchesThirdName(string name)
		{
			return AreEqualStrings(name, Module.bw<string>(781775222u));
		}

		internal bool MatchesFourthName(string name)
		{
			return AreEqualStrings(name, Module.bz<string>(3992858943u));
		}

		/// <summary>
		/// Compares with the same stored value as MatchesFirstName, so both always return the same
		/// result.
		/// </summary>
		internal bool MatchesFirstNameAlias(string name)
		{
			return AreEqualStrings(name, Module.bv<string>(3642127467u));
		}

		internal bool MatchesSecondNameAlias(string name)
		{
			return AreEqualStrings(name, Module.bx<string>(981738243u));
		}

		/// <summary>
		/// Uses the same stored value as MatchesSixthName, so these two also agree for every input.
		/// </summary>
		internal bool MatchesFifthName(string name)
		{
			return AreEqualStrings(name, Module.bu<string>(3288205566u));
		}

		internal MemoryInfo<double, double> ReadSensorPair(ManagementObject item)
		{
			// Reads two properties from the WMI object, turns each into text and parses it with
			// the current culture. A missing property value fails on ToString, and non-numeric
			// text throws FormatException. For example, values "1024" and "512" give the pair
			// 1024.0 and 512.0.
			return new MemoryInfo<double, double>(double.Parse(ConvertToText(GetPropertyValue(item, Module.bz<string>(1175994848u)))), double.Parse(ConvertToText(GetPropertyValue(item, Module.bv<string>(3205172294u)))));
		}

		internal bool IsSensorNameSupported(string name)
		{
			// Returns true as soon as one suffix matches, ignoring case, and checks the suffixes
			// in the order listed. A null name throws.
			return EndsWithText(name, Module.bz<string>(2504037103u), StringComparison.OrdinalIgnoreCase)
				|| EndsWithText(name, Module.bv<string>(1461832437u), StringComparison.OrdinalIgnoreCase)
				|| EndsWithText(name, Module.bu<string>(1348979362u), StringComparison.OrdinalIgnoreCase)
				|| EndsWithText(name, Module.bv<string>(2458026641u), StringComparison.OrdinalIgnoreCase)
				|| EndsWithText(name, Module.bv<string>(3992645462u), StringComparison.OrdinalIgnoreCase)
				|| EndsWithText(name, Module.bz<string>(1371068312u), StringComparison.OrdinalIgnoreCase)
				|| EndsWithText(name, Module.bx<string>(1422218680u), StringComparison.OrdinalIgnoreCase);
		}

		internal bool MatchesSixthName(string name)
		{
			return AreEqualStrings(name, Module.bu<string>(3288205566u));
		}

		internal static bool AreEqualStrings(string a, string b)
		{
			// String equality here is ordinal and case-sensitive; two nulls are equal and null
			// never equals a non-null string.
			return a == b;
		}

		internal static object GetPropertyValue(ManagementBaseObject argument, string propertyName)
		{
			// Throws if the object has no property of that name; the returned value can be null
			// when the property is empty.
			return argument[propertyName];
		}

		internal static string ConvertToText(object argument)
		{
			return argument.ToString();
		}

		internal static bool EndsWithText(string argument, string argument2, StringComparison argument3)
		{
			return argument.EndsWith(argument2, argument3);
		}
	}

	/// <summary>
	/// Owner and Ticker must be set before OnTick is attached to the timer, because the handler
	/// uses both.
	/// </summary>
	private sealed class TimerHandler
	{
		public Timer Ticker;

		public DownloadForm Owner;

		/// <summary>
		/// Hides the label and stops the timer on the first tick, so the label is hidden once per
		/// Start rather than on every interval.
		/// </summary>
		internal void OnTick(object sender, EventArgs e)
		{
			SetControlVisible(Owner.Label62, false);
			StopTicker(Ticker);
		}

		internal static void SetControlVisible(Control argument, bool val)
		{
			argument.Visible = val;
		}

		internal static void StopTicker(Timer argument)
		{
			argument.Stop();
		}
	}
}
