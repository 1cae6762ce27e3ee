/*
 * A Windows Forms window that lists tools in a sorted list box, selects the first tool whose name
 * starts with what is typed in a search box, and launches the chosen tool. The search box shows
 * placeholder text in light gray, cleared on focus and restored when focus leaves it empty. Return
 * in either box, a double-click or the run button all go to RunSelectedTool. LaunchTool writes two
 * lines to a file beside the executable, closes it, and only then starts a program from the same
 * directory. The static wrappers at the end hold the single framework calls the handlers use.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;
public partial class MainForm : Form
{
  /// <summary>
  /// Built by plain string concatenation, so no path separator is added between the startup path
  /// and the Module.bp value.
  /// </summary>
  private string toolsFolder = MainForm.GetStartupPath() + Module.bp<string>(905850288U);
  /// <summary>
  /// Lowercased search text. It keeps its last value while the box holds the placeholder from
  /// Module.br(1479089479U).
  /// </summary>
  private string searchText;
  private IContainer components;
  private ListBox toolListBox;
  private GroupBox descriptionGroupBox;
  private TextBox searchTextBox;
  private RichTextBox descriptionRichTextBox;
  private Button runButton;
  private Button openFolderButton;

  public MainForm()
  {
    this.InitializeComponent();
  }

  /// <summary>
  /// Resolves the tool path, records it in a file, then starts a separate program rather than the
  /// tool itself.
  /// </summary>
  private void LaunchTool(string relativePath)
  {
    // Path.Combine drops toolsFolder if relativePath is rooted.
    string toolPath = MainForm.CombinePath(this.toolsFolder, relativePath);
    // The false argument makes StreamWriter overwrite the file, so each launch leaves only the two
    // lines written here.
    StreamWriter writer = MainForm.CreateWriter(MainForm.GetStartupPath() + Module.bp<string>(143290425U), false);
    try
    {
      MainForm.WriteLineTo(writer, Module.bq<string>(1956421716U) + this.toolsFolder);
      MainForm.WriteLineTo(writer, Module.bq<string>(814279213U) + toolPath + Module.bn<string>(1285867309U));
      // The writer is closed before the process starts, so the file is flushed when the program
      // reads it. The finally block still disposes it if a write throws.
      MainForm.CloseWriter(writer);
    }
    finally
    {
      if (writer != null)
        MainForm.DisposeResource(writer);
    }
    ProcessStartInfo startInfo = MainForm.CreateStartInfo();
    MainForm.SetWindowStyle(startInfo, ProcessWindowStyle.Normal);
    // The program path is built from the startup path, not from toolPath.
    MainForm.SetFileName(startInfo, MainForm.GetStartupPath() + Module.bq<string>(2092850219U));
    MainForm.StartProcess(startInfo);
  }

  private void SearchTextBox_Enter(object sender, EventArgs e)
  {
    // Clears the box only when its text equals the Module.bo(49249526U) value, so typed text
    // survives refocusing.
    if (!(MainForm.GetControlText(this.searchTextBox) == Module.bo<string>(49249526U)))
      return;
    MainForm.SetControlText(this.searchTextBox, "");
    MainForm.SetForeColor(this.searchTextBox, Color.Black);
  }

  private void SearchTextBox_Leave(object sender, EventArgs e)
  {
    // Restores the gray placeholder only when the box is empty on leaving.
    if (MainForm.GetLength(MainForm.GetControlText(this.searchTextBox)) != 0)
      return;
    MainForm.SetControlText(this.searchTextBox, Module.br<string>(1479089479U));
    MainForm.SetForeColor(this.searchTextBox, Color.LightGray);
  }

  private void SearchTextBox_KeyDown(object sender, KeyEventArgs e)
  {
    // Return does not return early. The Down check below simply fails for it.
    if (MainForm.GetKeyCode(e) == Keys.Return)
      this.RunSelectedTool();
    if (MainForm.GetKeyCode(e) != Keys.Down)
      return;
    // Suppressing the key stops the text box from also handling Down before focus moves to the
    // list.
    MainForm.SetSuppressKeyPress(e, true);
    MainForm.SetHandled(e, true);
    MainForm.FocusControl(this.toolListBox);
  }

  private void SearchTextBox_TextChanged(object sender, EventArgs e)
  {
    try
    {
      // Placeholder text is skipped so it is never used as a search. Example: typing "AB" sets
      // searchText to "ab".
      if (MainForm.NotEqual(MainForm.GetControlText(this.searchTextBox), Module.br<string>(1479089479U)))
        this.searchText = MainForm.ToLowerText(MainForm.GetControlText(this.searchTextBox));
      // Items are checked in list order, which is alphabetical because Sorted is set. The first
      // item whose lowercased text starts with searchText is chosen. An empty searchText matches
      // every item, so the first item is selected.
      string match = MainForm.GetItems(this.toolListBox).Cast<object>().Select(item => item.ToString()).Where(this.MatchesSearchText).FirstOrDefault();
      // With no match, the current selection stays as it is.
      if (MainForm.IsEmptyText(match))
        return;
      MainForm.SetSelectedItem(this.toolListBox, match);
    }
    catch (Exception ex)
    {
      // Any exception while searching is shown in a message box instead of propagating out of the
      // event.
      MainForm.ShowErrorBox(MainForm.GetErrorMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }
  }

  private void RunButton_Click(object sender, EventArgs e)
  {
    this.RunSelectedTool();
  }

  private void ToolListBox_MouseDoubleClick(object sender, MouseEventArgs e)
  {
    this.RunSelectedTool();
  }

  private void ToolListBox_KeyDown(object sender, KeyEventArgs e)
  {
    if (MainForm.GetKeyCode(e) == Keys.Return)
      this.RunSelectedTool();
    // Escape hands focus back to the search box, the reverse of Down there.
    if (MainForm.GetKeyCode(e) != Keys.Escape)
      return;
    MainForm.FocusControl(this.searchTextBox);
  }

  private void DescriptionRichTextBox_LinkClicked(object sender, LinkClickedEventArgs e)
  {
    // The clicked link text goes straight to Process.Start.
    MainForm.OpenTarget(MainForm.GetLinkText(e));
  }

  private void OpenFolderButton_Click(object sender, EventArgs e)
  {
    try
    {
      // Concat inserts no separator between the startup path and the Module.bq value.
      MainForm.OpenTarget(MainForm.Concat(MainForm.GetStartupPath(), Module.bq<string>(2720167000U)));
    }
    catch (Exception ex)
    {
      MainForm.ShowErrorBox(MainForm.GetErrorMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }
  }

  private void MainForm_Shown(object sender, EventArgs e)
  {
    try
    {
      // The handler is added here as well as in InitializeComponent.
      MainForm.AddSelectionHandler(this.toolListBox, new EventHandler(this.ToolListBox_SelectedIndexChanged));
      // The count guard is needed because SetSelected(0) on an empty list throws
      // ArgumentOutOfRangeException. Selecting item 0 raises SelectedIndexChanged.
      if (MainForm.GetCount(MainForm.GetItems(this.toolListBox)) > 0)
        MainForm.SetItemSelected(this.toolListBox, 0, true);
    }
    catch (Exception ex)
    {
      MainForm.ShowErrorBox(MainForm.GetErrorMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      // Only managed components are released when disposing is true. Both paths reach
      // base.Dispose.
      if (this.components != null)
        MainForm.DisposeResource(this.components);
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// Items are added before Sorted is set, and setting Sorted sorts the items already present.
  /// Layout is suspended on the group box and form while properties are set, then resumed.
  /// IntegralHeight is turned off at the end so the list keeps its exact 271-pixel height.
  /// </summary>
  private void InitializeComponent()
  {
    ComponentResourceManager resources = MainForm.CreateResourceManager(MainForm.GetTypeOf(typeof (MainForm).TypeHandle));
    this.toolListBox = MainForm.CreateListBox();
    this.descriptionGroupBox = MainForm.CreateGroupBox();
    this.descriptionRichTextBox = MainForm.CreateRichTextBox();
    this.searchTextBox = MainForm.CreateTextBox();
    this.runButton = MainForm.CreateButton();
    MainForm.SuspendGroupLayout(this.descriptionGroupBox);
    MainForm.SuspendFormLayout(this);
    MainForm.SetAllowDrop(this.toolListBox, true);
    MainForm.AddItems(MainForm.GetItems(this.toolListBox), new object[]
    {
      Module.bn<string>(2586770371U),
      Module.bq<string>(1699558330U),
      Module.bo<string>(3902235905U),
      Module.bq<string>(92168357U),
      Module.bo<string>(3081611949U),
      Module.bp<string>(4253109147U),
      Module.br<string>(2427987957U),
      Module.bq<string>(2748005708U),
      Module.bn<string>(1876000860U),
      Module.bq<string>(2715272758U),
      Module.bo<string>(3380012876U),
      Module.bo<string>(1216541935U),
      Module.bo<string>(395917979U),
      Module.bp<string>(119477763U),
      Module.bo<string>(3081526322U),
      Module.bq<string>(1599870013U),
      Module.bn<string>(2618242815U),
      Module.br<string>(103066012U),
      Module.bp<string>(45639838U),
      Module.bq<string>(616392046U),
      Module.bo<string>(3347952663U),
      Module.bn<string>(3876795934U),
      Module.bp<string>(3801036520U),
      Module.br<string>(4119656333U),
      Module.bo<string>(1770653923U),
      Module.bq<string>(157634257U),
      Module.br<string>(2528366346U),
      Module.bo<string>(2644597398U),
      Module.bo<string>(1823973442U),
      Module.br<string>(286783032U),
      Module.bq<string>(2156826652U),
      Module.bp<string>(2610584643U),
      Module.bn<string>(2238316446U),
      Module.bp<string>(659048377U),
      Module.bo<string>(1237801241U),
      Module.bn<string>(3018776742U),
      Module.bq<string>(2877448041U),
      Module.bn<string>(3460525785U),
      Module.bp<string>(1554148554U),
      Module.bq<string>(615399068U),
      Module.bn<string>(4240986081U),
      Module.bo<string>(4221810511U),
      Module.bp<string>(2426543592U),
      Module.bp<string>(3838509244U),
      Module.br<string>(3098567232U),
      Module.bo<string>(2218212500U),
      Module.br<string>(480585254U),
      Module.bn<string>(113876024U),
      Module.bq<string>(24716501U),
      Module.br<string>(1786774798U),
      Module.bp<string>(2211859848U),
      Module.bo<string>(1653385232U),
      Module.bq<string>(1172355707U),
      Module.bo<string>(2964257631U),
      Module.bo<string>(3454506074U),
      Module.br<string>(3282284252U),
      Module.bn<string>(4036785062U),
      Module.br<string>(1560475814U),
      Module.bq<string>(2654771748U),
      Module.bp<string>(2857203496U),
      Module.bo<string>(822474131U),
      Module.bq<string>(1048374753U),
      Module.br<string>(66086938U),
      Module.br<string>(1188559462U),
      Module.bq<string>(2786200037U),
      Module.br<string>(2589408961U),
      Module.bq<string>(917442953U),
      Module.br<string>(2868906514U),
      Module.bo<string>(2367798285U),
      Module.br<string>(1650653457U),
      Module.br<string>(3145042333U),
      Module.bp<string>(3529682375U),
      Module.br<string>(4264153123U)
    });
    MainForm.SetFormattingEnabled(this.toolListBox, true);
    this.toolListBox.Location = new Point(8, 41);
    this.toolListBox.Margin = new Padding(2, 2, 2, 2);
    this.toolListBox.Name = Module.bp<string>(1487325553U);
    this.toolListBox.ScrollAlwaysVisible = true;
    this.toolListBox.Size = new Size(211, 271);
    this.toolListBox.Sorted = true;
    this.toolListBox.TabIndex = 0;
    this.toolListBox.SelectedIndexChanged += new EventHandler(this.ToolListBox_SelectedIndexChanged);
    this.toolListBox.KeyDown += new KeyEventHandler(this.ToolListBox_KeyDown);
    this.toolListBox.MouseDoubleClick += new MouseEventHandler(this.ToolListBox_MouseDoubleClick);
    this.descriptionGroupBox.Controls.Add(this.descriptionRichTextBox);
    this.descriptionGroupBox.Location = new Point(231, 35);
    this.descriptionGroupBox.Margin = new Padding(2, 2, 2, 2);
    this.descriptionGroupBox.Name = Module.bn<string>(4029286818U);
    this.descriptionGroupBox.Padding = new Padding(2, 2, 2, 2);
    this.descriptionGroupBox.Size = new Size(377, 276);
    this.descriptionGroupBox.TabIndex = 1;
    this.descriptionGroupBox.TabStop = false;
    this.descriptionRichTextBox.BackColor = SystemColors.Control;
    this.descriptionRichTextBox.BorderStyle = BorderStyle.None;
    this.descriptionRichTextBox.Dock = DockStyle.Fill;
    this.descriptionRichTextBox.Location = new Point(2, 15);
    this.descriptionRichTextBox.Margin = new Padding(2, 2, 2, 2);
    this.descriptionRichTextBox.Name = Module.bn<string>(2799209368U);
    this.descriptionRichTextBox.ReadOnly = true;
    this.descriptionRichTextBox.Size = new Size(373, 259);
    this.descriptionRichTextBox.TabIndex = 0;
    this.descriptionRichTextBox.Text = "";
    this.descriptionRichTextBox.LinkClicked += new LinkClickedEventHandler(this.DescriptionRichTextBox_LinkClicked);
    this.searchTextBox.ForeColor = Color.LightGray;
    this.searchTextBox.Location = new Point(8, 14);
    this.searchTextBox.Margin = new Padding(2, 2, 2, 2);
    this.searchTextBox.Name = Module.bq<string>(3450788817U);
    this.searchTextBox.Size = new Size(211, 20);
    this.searchTextBox.TabIndex = 2;
    this.searchTextBox.Text = Module.bq<string>(2452380856U);
    this.searchTextBox.TextChanged += new EventHandler(this.SearchTextBox_TextChanged);
    this.searchTextBox.Enter += new EventHandler(this.SearchTextBox_Enter);
    this.searchTextBox.KeyDown += new KeyEventHandler(this.SearchTextBox_KeyDown);
    this.searchTextBox.Leave += new EventHandler(this.SearchTextBox_Leave);
    this.runButton.Location = new Point(8, 315);
    this.runButton.Margin = new Padding(2, 2, 2, 2);
    this.runButton.Name = Module.bo<string>(2496210391U);
    this.runButton.Size = new Size(210, 25);
    this.runButton.TabIndex = 3;
    this.runButton.Text = Module.bp<string>(2322247867U);
    this.runButton.UseVisualStyleBackColor = true;
    this.runButton.Click += new EventHandler(this.RunButton_Click);
    this.openFolderButton = MainForm.CreateButton();
    this.openFolderButton.Location = new Point(518, 315);
    this.openFolderButton.Margin = new Padding(2, 2, 2, 2);
    this.openFolderButton.Name = Module.bq<string>(3712155928U);
    this.openFolderButton.Size = new Size(90, 25);
    this.openFolderButton.TabIndex = 4;
    this.openFolderButton.Text = Module.bq<string>(925386777U);
    this.openFolderButton.UseVisualStyleBackColor = true;
    this.openFolderButton.Click += new EventHandler(this.OpenFolderButton_Click);
    this.AutoScaleDimensions = new SizeF(6f, 13f);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.ClientSize = new Size(616, 345);
    this.Controls.Add(this.toolListBox);
    this.Controls.Add(this.descriptionGroupBox);
    this.Controls.Add(this.openFolderButton);
    this.Controls.Add(this.runButton);
    this.Controls.Add(this.searchTextBox);
    this.FormBorderStyle = FormBorderStyle.Fixed3D;
    this.Icon = (Icon) resources.GetObject(Module.bn<string>(1522675599U));
    this.Margin = new Padding(2, 2, 2, 2);
    this.Name = Module.bq<string>(2433584922U);
    StartPosition = FormStartPosition.CenterParent;
    Text = Module.bo<string>(3380783519U);
    Shown += new EventHandler(this.MainForm_Shown);
    MainForm.SetIntegralHeight(this.toolListBox, false);
    this.descriptionGroupBox.ResumeLayout(false);
    this.ResumeLayout(false);
    this.PerformLayout();
  }

  /// <summary>
  /// Predicate for the search query. It lowercases each item the same way searchText was
  /// lowercased.
  /// </summary>
  private bool MatchesSearchText(string item)
  {
    return MainForm.StartsWithText(MainForm.ToLowerText(item), this.searchText);
  }

  /// <summary>
  /// Directory of the executable, which every file and program path here starts from.
  /// </summary>
  internal static string GetStartupPath()
  {
    return Application.StartupPath;
  }

  internal static string Concat(string first, string second)
  {
    return first + second;
  }

  internal static string CombinePath(string first, string second)
  {
    return Path.Combine(first, second);
  }

  /// <summary>
  /// The second argument chooses append over overwrite.
  /// </summary>
  internal static StreamWriter CreateWriter(string path, bool append)
  {
    return new StreamWriter(path, append);
  }

  internal static void WriteLineTo(TextWriter writer, string line)
  {
    writer.WriteLine(line);
  }

  internal static string Concat3(string first, string second, string third)
  {
    return first + second + third;
  }

  internal static void CloseWriter(TextWriter writer)
  {
    writer.Close();
  }

  internal static void DisposeResource(IDisposable resource)
  {
    resource.Dispose();
  }

  internal static ProcessStartInfo CreateStartInfo()
  {
    return new ProcessStartInfo();
  }

  internal static void SetWindowStyle(ProcessStartInfo startInfo, ProcessWindowStyle style)
  {
    startInfo.WindowStyle = style;
  }

  internal static void SetFileName(ProcessStartInfo startInfo, string fileName)
  {
    startInfo.FileName = fileName;
  }

  /// <summary>
  /// Returns the started Process. LaunchTool discards it and does not wait for it.
  /// </summary>
  internal static Process StartProcess(ProcessStartInfo startInfo)
  {
    return Process.Start(startInfo);
  }

  internal static object GetSelectedItem(ListBox listBox)
  {
    return listBox.SelectedItem;
  }

  internal static string ReadItemText(ListControl listControl, object item)
  {
    return listControl.GetItemText(item);
  }

  internal static bool AreEqual(string first, string second)
  {
    return first == second;
  }

  internal static bool IsOS64Bit()
  {
    return Environment.Is64BitOperatingSystem;
  }

  internal static DialogResult ShowMessage(string text)
  {
    return MessageBox.Show(text);
  }

  internal static Process StartProcessWithArgs(string fileName, string arguments)
  {
    return Process.Start(fileName, arguments);
  }

  internal static string GetErrorMessage(Exception exception)
  {
    return exception.Message;
  }

  internal static DialogResult ShowErrorBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
  {
    return MessageBox.Show(text, caption, buttons, icon, defaultButton);
  }

  internal static string GetControlText(Control control)
  {
    return control.Text;
  }

  internal static void SetControlText(Control control, string text)
  {
    control.Text = text;
  }

  internal static void SetForeColor(Control control, Color color)
  {
    control.ForeColor = color;
  }

  internal static int GetLength(string text)
  {
    return text.Length;
  }

  internal static Keys GetKeyCode(KeyEventArgs e)
  {
    return e.KeyCode;
  }

  internal static void SetSuppressKeyPress(KeyEventArgs e, bool value)
  {
    e.SuppressKeyPress = value;
  }

  internal static void SetHandled(KeyEventArgs e, bool value)
  {
    e.Handled = value;
  }

  internal static bool FocusControl(Control control)
  {
    return control.Focus();
  }

  internal static bool NotEqual(string first, string second)
  {
    return first != second;
  }

  internal static ListBox.ObjectCollection GetItems(ListBox listBox)
  {
    return listBox.Items;
  }

  internal static bool IsEmptyText(string text)
  {
    return string.IsNullOrEmpty(text);
  }

  internal static void SetSelectedItem(ListBox listBox, object item)
  {
    listBox.SelectedItem = item;
  }

  internal static string GetNewLine()
  {
    return Environment.NewLine;
  }

  internal static string ConcatLines(string[] parts)
  {
    return string.Concat(parts);
  }

  internal static string GetLinkText(LinkClickedEventArgs e)
  {
    return e.LinkText;
  }

  /// <summary>
  /// Passes the string straight to Process.Start, used both for clicked links and the tool folder.
  /// </summary>
  internal static Process OpenTarget(string target)
  {
    return Process.Start(target);
  }

  /// <summary>
  /// Each call adds another subscription, so a handler added twice runs twice per change.
  /// </summary>
  internal static void AddSelectionHandler(ListBox listBox, EventHandler handler)
  {
    listBox.SelectedIndexChanged += handler;
  }

  internal static int GetCount(ListBox.ObjectCollection items)
  {
    return items.Count;
  }

  /// <summary>
  /// Throws if index is outside the item range.
  /// </summary>
  internal static void SetItemSelected(ListBox listBox, int index, bool value)
  {
    listBox.SetSelected(index, value);
  }

  internal static Type GetTypeOf(RuntimeTypeHandle handle)
  {
    return Type.GetTypeFromHandle(handle);
  }

  internal static ComponentResourceManager CreateResourceManager(Type type)
  {
    return new ComponentResourceManager(type);
  }

  internal static ListBox CreateListBox()
  {
    return new ListBox();
  }

  internal static GroupBox CreateGroupBox()
  {
    return new GroupBox();
  }

  internal static RichTextBox CreateRichTextBox()
  {
    return new RichTextBox();
  }

  internal static TextBox CreateTextBox()
  {
    return new TextBox();
  }

  internal static Button CreateButton()
  {
    return new Button();
  }

  internal static void SuspendGroupLayout(Control control)
  {
    control.SuspendLayout();
  }

  internal static void SuspendFormLayout(Control control)
  {
    control.SuspendLayout();
  }

  internal static void SetAllowDrop(Control control, bool value)
  {
    control.AllowDrop = value;
  }

  internal static void SetFormattingEnabled(ListControl listControl, bool value)
  {
    listControl.FormattingEnabled = value;
  }

  internal static void SetIntegralHeight(ListBox listBox, bool value)
  {
    listBox.IntegralHeight = value;
  }

  internal static void AddItems(ListBox.ObjectCollection items, object[] values)
  {
    items.AddRange(values);
  }

  /// <summary>
  /// Invariant lowercasing, so the result does not depend on the current culture.
  /// </summary>
  internal static string ToLowerText(string text)
  {
    return text.ToLowerInvariant();
  }

  internal static bool StartsWithText(string text, string prefix)
  {
    // string.StartsWith(string) compares using the current culture.
    return text.StartsWith(prefix);
  }
}
