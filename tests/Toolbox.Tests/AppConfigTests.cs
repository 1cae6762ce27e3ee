using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>
    /// The toolbox window AppConfig, opened as the agreement window opens it after the login, with
    /// its settings file and tool catalogue in the program's folder and its downloads served by a
    /// loopback server; its buttons clicked as a user would.
    /// </summary>
    public class AppConfigTests : IDisposable
    {
        /// <summary>
        /// The start of the names of this run's own files in the program's folder, which other
        /// runs of the tests on this machine share.
        /// </summary>
        private static readonly string Own = "AppConfigTests" + Process.GetCurrentProcess().Id;

        private const uint SettingsFile = 461945573u;
        private const uint Catalogue = 736170991u;
        private const uint AgreementMarker = 179193041u;

        /// <summary>The hidden names that every test points at this machine.</summary>
        private readonly Dictionary<uint, string> names = new Dictionary<uint, string>
        {
            [SettingsFile] = "/" + Own + ".settings",       // the start's settings file (DownloadForm.LoadGlobalSetting)
            [1056635232u] = "setting",
            [458957236u] = "name",
            [45277806u] = "value",
            [Catalogue] = "/" + Own + ".catalogue",         // the tool catalogue (ReadConfig)
            [3755959675u] = "tool",
            [1630606498u] = "name",
            [2795160567u] = "url",
            [1911253594u] = "file",
            [AgreementMarker] = "/" + Own + ".agreed",
            [790224884u] = "title",                            // the title setting, as the load reads it
            [4228626630u] = "version",                         // the catalogue entry whose file is the version
        };

        private readonly List<string> made = new List<string>();
        private readonly string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        private readonly bool hadDesktop = Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        private readonly List<string> tools = new List<string>();

        /// <summary>The programs that the window starts by name are found through stubs/ (stubs/tool).</summary>
        private readonly Repo.StubsOnPath stubs = new Repo.StubsOnPath();

        public AppConfigTests()
        {
            CountdownForm.IsCountdownActive = false;
            // The connection check (two hosts on port 80) asks this machine, where nothing answers.
            names[3395141940u] = "127.0.0.1";
            names[1025049964u] = "127.0.0.1";
        }

        public void Dispose()
        {
            Ui.DisposeOpenForms();
            Repo.Remove(made);
            Repo.WriteStrings(new Dictionary<uint, string>());
            stubs.Dispose();
            if (!hadDesktop && Directory.Exists(desktop))
            {
                Directory.Delete(desktop, true);
            }
        }

        /// <summary>What the stand-ins of the programs that the window started have logged.</summary>
        private string[] Started() => stubs.Started();

        /// <summary>Points the hidden names at one file or folder under the program's folder, removed after the test.</summary>
        private string Name(string relative, params uint[] ids)
        {
            foreach (uint id in ids)
            {
                names[id] = "/" + relative;
            }
            string full = Repo.ProgramDir + "/" + relative;
            made.Add(full.TrimEnd('/'));
            return full;
        }

        /// <summary>A file or folder under the program's folder by its hidden name, removed after the test.</summary>
        private string ProgramPath(uint id) => Beside(names[id]);

        private void Tool(string name, string url, string file) =>
            tools.Add(new System.Xml.Linq.XElement("tool", new System.Xml.Linq.XAttribute("name", name), new System.Xml.Linq.XAttribute("url", url), new System.Xml.Linq.XAttribute("file", file)).ToString());

        /// <summary>
        /// Writes strings.txt, the settings file and the tool catalogue, then opens the window as
        /// the agreement window does once accepted, and waits for its load to end.
        /// </summary>
        private AppConfig Open(Ui.Dialogs dialogs)
        {
            Repo.WriteStrings(names);
            File.WriteAllText(ProgramPath(SettingsFile), "<settings>\n"
                + string.Concat(settings.Select(pair => "  <setting name=\"" + pair.Key + "\" value=\"" + pair.Value + "\" />\n"))
                + "</settings>\n");
            File.WriteAllText(ProgramPath(Catalogue), "<tools>\n" + string.Join("\n", tools) + "\n</tools>\n");
            ProgramPath(AgreementMarker);
            var agreement = new AgreementForm();
            agreement.Show();
            Ui.Field<Button>(agreement, "acceptButton").PerformClick();
            AppConfig window = Ui.OpenForms.OfType<AppConfig>().Single();
            Assert.True(Ui.PumpUntil(() => window.Visible && !agreement.Visible));
            return window;
        }

        // Tool ActionButton142 (AppConfig.ActionButton142Download OnInstallClick, its download AppConfig.CloseButton2Download
        // OnActionButton142DownloadCompleted): a program fetched into the \Apps folder, which the completion
        // names under a hidden name.
        [Fact]
        public void ActionButton142DownloadsItsProgramOnceAndStartsIt()
        {
            using (IDisposable online = LoopbackServer.ListenOnPort80())
            using (var server = new LoopbackServer())
            {
                server.Put("app", "the program");
                Tool("Download", server.Url("app"), "tool");
                names[2358504803u] = "\\Apps";
                Beside("\\Apps");
                string file = Beside("\\Apps\\tool");
                Directory.CreateDirectory(Beside("/Apps"));
                using (var dialogs = new Ui.Dialogs(DialogResult.OK))
                {
                    Button tool = Ui.Field<Button>(Open(dialogs), "ActionButton142");
                    tool.PerformClick();
                    Assert.True(Ui.PumpUntil(() => Started().Length == 1));
                    Assert.Equal("tool  (in " + Repo.ProgramDir + "/Apps)", Started()[0]);
                    Assert.Equal("the program", File.ReadAllText(file));
                    // The check that it can be opened, then the one download.
                    Assert.Equal(2, server.Gets("app"));
                    Assert.True(tool.Enabled);
                }
            }
        }

        [Fact]
        public void OpensFromTheAgreementWithAllItsControlsAndRunsItsLoad()
        {
            settings["title"] = "Toolbox under test";
            Tool("version", "", "1.2.3.4");
            using (var dialogs = new Ui.Dialogs(DialogResult.OK))
            {
                AppConfig window = Open(dialogs);

                // Every control that the code uses is there, named as its field, on the window.
                var missing = new List<string>();
                foreach (FieldInfo field in typeof(AppConfig).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(window);
                    if (typeof(Control).IsAssignableFrom(field.FieldType))
                    {
                        var control = (Control)value;
                        if (control == null || control.Name != field.Name || control.FindForm() != window)
                        {
                            missing.Add(field.Name);
                        }
                    }
                    else if (typeof(ToolStripItem).IsAssignableFrom(field.FieldType))
                    {
                        var item = (ToolStripItem)value;
                        if (item == null || item.Name != field.Name || item.Owner == null || item.Owner.FindForm() != window)
                        {
                            missing.Add(field.Name);
                        }
                    }
                }
                // The one button field that no code uses is left out.
                Assert.Equal(new[] { "startButton12" }, missing);
                Assert.Equal(new[] { "downloadTab", "progressTab", "logTab", "resultsPage" },
                    Ui.Field<TabControl>(window, "mainTabs").TabPages.Cast<TabPage>().Select(page => page.Name));

                // The load restored the saved title and read the version from the catalogue.
                Assert.Equal("Toolbox under test", window.Text);
                Assert.Equal("Toolbox under test", Ui.Field<TextBox>(window, "statusBox").Text);
                Assert.Equal("1.2.3.4", Ui.Field<Label>(window, "versionLabel2").Text);
            }
        }

        // Tool ActionButton162 (AppConfig.ActionButton162Download HandleStartClick, its download AppConfig.ActionButton162And062Downloads
        // DownloadCompleted, unpacked by HandlerCache.ExtractArchiveFiles, started by AppConfig.ActionButtonUnzipCompletions
        // HandleExtractCompleted): the hidden names of its folder, of a file in it, and of its archive.
        private static readonly uint[] Folder162 = { 304497876u, 746010700u, 4147116628u, 1689062908u, 3190255971u, 4145931317u, 2919720725u };
        private static readonly uint[] InFolder162 = { 3880110261u, 1203044406u };
        private static readonly uint[] Archive162 = { 2615485369u, 3835433516u, 2701192317u, 1903615490u };

        // Tool closeButton2 (AppConfig.CloseButton2Download OnCloseButton2Click, its download AppConfig.ActionButton202Download OnCloseButton2DownloadCompleted): a setup fetched into its folder.
        private static readonly uint[] FolderSetup = { 2739921793u, 842959858u, 1872223154u, 2066581191u, 2692532754u };
        private static readonly uint[] InFolderSetup = { 3696782450u, 48016140u, 3047878391u, 4099116691u, 3058786479u };

        private const string ToolArchive = "t162.zip";

        /// <summary>Tool ActionButton162 in the catalogue (its archive holds the tool), its files under the program's folder.</summary>
        private string Tool162(LoopbackServer server)
        {
            names[2091732835u] = "t162";
            Tool("t162", server.Url(ToolArchive), "tool");
            Name(Own + ".t162/", InFolder162);
            Name(Own + ".t162.zip", Archive162);
            return Name(Own + ".t162", Folder162);
        }

        private static byte[] ToolZip() => LoopbackServer.Zip(new Dictionary<string, string> { ["tool"] = "the tool" });

        /// <summary>Opens the window and clicks tool ActionButton162, which gives only the message given, starts nothing and is enabled again.</summary>
        private void Tool162GivesOnly(string message)
        {
            using (var dialogs = new Ui.Dialogs(text => DialogResult.OK))
            {
                AppConfig window = Open(dialogs);
                int messages = dialogs.Messages.Count;
                Button tool162 = Ui.Field<Button>(window, "ActionButton162");
                tool162.PerformClick();
                Assert.True(Ui.PumpUntil(() => dialogs.Messages.Count > messages));
                Assert.Equal(new[] { message }, dialogs.Messages.Skip(messages));
                Assert.Empty(Started());
                Assert.True(tool162.Enabled);
            }
        }

        [Fact]
        public void ToolButtonsDownloadUnpackAndStartTheirToolsAndStartAToolThatIsThereWithoutDownload()
        {
            using (var server = new LoopbackServer())
            {
                server.Put(ToolArchive, ToolZip());
                server.Put("setup", "the setup");
                string folder162 = Tool162(server);
                names[310661401u] = "setup";
                Tool("setup", server.Url("setup"), "tool");
                Name(Own + ".setup/", InFolderSetup);
                string folderSetup = Name(Own + ".setup", FolderSetup);
                using (var dialogs = new Ui.Dialogs(text => DialogResult.Yes))
                {
                    AppConfig window = Open(dialogs);
                    int messages = dialogs.Messages.Count;

                    // The archive is fetched (after the check that it can be opened), unpacked
                    // into the tool's folder, and the tool started from there.
                    Button tool162 = Ui.Field<Button>(window, "ActionButton162");
                    tool162.PerformClick();
                    Assert.True(Ui.PumpUntil(() => Started().Length == 1));
                    Assert.Equal("tool  (in " + folder162 + ")", Started()[0]);
                    Assert.Equal("the tool", File.ReadAllText(folder162 + "/tool"));
                    Assert.False(File.Exists(Repo.ProgramDir + "/" + Own + ".t162.zip"));
                    Assert.Equal(2, server.Gets(ToolArchive));
                    Assert.True(tool162.Enabled);

                    // Another tool: its setup is fetched into its folder and started (after the
                    // question whether to go on, answered yes).
                    Button setup = Ui.Field<Button>(window, "closeButton2");
                    setup.PerformClick();
                    Assert.True(Ui.PumpUntil(() => Started().Length == 2));
                    Assert.Equal("tool  (in " + folderSetup + ")", Started()[1]);
                    Assert.Equal("the setup", File.ReadAllText(folderSetup + "/tool"));
                    Assert.True(setup.Enabled);

                    // The unpacked tool is there and the server has nothing newer: it is started
                    // again without a download.
                    tool162.PerformClick();
                    Assert.True(Ui.PumpUntil(() => Started().Length == 3));
                    Assert.Equal("tool  (in " + folder162 + ")", Started()[2]);
                    Assert.Equal(2, server.Gets(ToolArchive));
                    Assert.Equal(messages + 1, dialogs.Messages.Count);
                }
            }
        }

        [Fact]
        public void ADownloadShortOfItsAnnouncedSizeIsFetchedTwiceMoreThenGivenUp()
        {
            using (var server = new LoopbackServer())
            {
                // Each download is cut short of the size the server announces.
                server.PutTruncated(ToolArchive, ToolZip());
                Tool162(server);
                Tool162GivesOnly("<string 2750061764>");
                Assert.Equal(6, server.Gets(ToolArchive));
            }
        }

        [Fact]
        public void WithNoServerAToolButtonGivesItsMessage()
        {
            names[2091732835u] = "t162";
            Tool("t162", LoopbackServer.UrlOfAStoppedServer(ToolArchive), "tool");
            Name(Own + ".t162", Folder162);
            Tool162GivesOnly("<string 1862668920>" + Environment.NewLine + Environment.NewLine + "<string 4278405228>");
        }

        // The two tools of AppConfig.StartButtonAndCancelButton6Downloads name their files in plain text, after
        // the program's folder with the backslash as a separator: one name here, but a separator
        // where a program is started, so the programs they start stand in a Tools folder.

        /// <summary>Puts a stand-in under the name that a tool of AppConfig.TabLayoutAndActionButton112 starts it by in the Tools folder.</summary>
        private void InTools(string name, string stub)
        {
            Directory.CreateDirectory(Beside("/Tools"));
            Repo.WriteExecutable(Repo.ProgramDir + "/Tools/" + name, File.ReadAllText(Path.Combine(Repo.Stubs, stub)));
        }

        [Fact]
        public void CancelButton6DownloadsItsArchiveUnpacksItIntoToolsAndStartsItsTool()
        {
            using (var server = new LoopbackServer())
            {
                server.Put("Tool.zip", ToolZip());
                Tool("Download", server.Url("Tool.zip"), "");
                Beside("\\Downloads");
                Beside("\\Downloads\\Tool.zip");
                string unpacked = Beside("\\Tools");
                InTools("Tool.exe", "tool");
                using (var dialogs = new Ui.Dialogs(DialogResult.OK))
                {
                    Button tool = Ui.Field<Button>(Open(dialogs), "cancelButton6");
                    tool.PerformClick();
                    Assert.True(Ui.PumpUntil(() => Started().Length == 1));
                    Assert.Equal("tool  (in " + Repo.ProgramDir + "/Tools)", Started()[0]);
                    Assert.Equal("the tool", File.ReadAllText(unpacked + "/tool"));
                    Assert.True(tool.Enabled);
                }
            }
        }

        // Tool startButton9 (AppConfig.StartButton9Download, its download AppConfig.CloseButtonDownload, unpacked
        // by ExtractPstArchive, started by OnUnzipCompleted): an archive fetched as PFFiles\PFOST.pst,
        // unpacked into the folder PFFiles\PFOST_repair.pst.
        [Fact]
        public void StartButton9UnpacksItsArchiveIntoTheRepairFolderAndStartsItsToolThere()
        {
            using (var server = new LoopbackServer())
            {
                server.Put("pst.zip", LoopbackServer.Zip(new Dictionary<string, string> { ["data.txt"] = "the data" }));
                names[4236728251u] = names[2261053616u] = names[1996166143u] = "pst";
                Tool("pst", server.Url("pst.zip"), "");
                Tool("Config64", "", "tool");
                Name(Own + ".pst", 3486484250u, 4052190458u);
                string archive = Beside(names[1032215553u] = names[4284426734u] = "\\PFFiles\\PFOST.pst");
                string unpacked = Beside("\\PFFiles\\PFOST_repair.pst");
                // The folder that Mono starts the tool in (it turns the backslashes into separators).
                Directory.CreateDirectory(Beside("/PFFiles") + "/PFOST_repair.pst");
                using (var dialogs = new Ui.Dialogs(DialogResult.OK))
                {
                    AppConfig window = Open(dialogs);
                    int messages = dialogs.Messages.Count;
                    Button tool = Ui.Field<Button>(window, "startButton9");
                    tool.PerformClick();
                    Assert.True(Ui.PumpUntil(() => Started().Length == 1 || dialogs.Messages.Count > messages));
                    Assert.Equal(new[] { "tool  (in " + Repo.ProgramDir + "/PFFiles/PFOST_repair.pst)" }, Started());
                    Assert.Equal("the data", File.ReadAllText(unpacked + "/data.txt"));
                    Assert.False(File.Exists(archive));
                    Assert.Equal(messages, dialogs.Messages.Count);
                    Assert.True(tool.Enabled);
                }
            }
        }

        [Fact]
        public void StartButtonDownloadsItsFileAndStartsItThroughTheLauncher()
        {
            using (var server = new LoopbackServer())
            {
                server.Put("launched", "the file");
                Tool("Launch", server.Url("launched"), Own + ".launched");
                Beside("\\Downloads");
                string file = Beside("\\Downloads\\" + Own + ".launched");
                InTools("Launcher.exe", "launcher");
                using (var dialogs = new Ui.Dialogs(DialogResult.OK))
                {
                    Button tool = Ui.Field<Button>(Open(dialogs), "startButton");
                    tool.PerformClick();
                    Assert.True(Ui.PumpUntil(() => Started().Length == 1));
                    Assert.StartsWith("launcher " + Own + ".launched (in ", Started()[0]);
                    Assert.Equal("the file", File.ReadAllText(file));
                    Assert.True(tool.Enabled);
                }
            }
        }

        [Fact]
        public void TabsLayOutTheSharedPanelsAndLinksAndHelpersStartThroughTheStandIns()
        {
            names[2375587326u] = "tool";                         // the link's address (AppConfig.TabLayoutAndActionButton112)
            names[2391350321u] = "tool";                         // the helper that AppConfig.ActionButton42Download starts
            names[1940927133u] = "/validate";                    // and its arguments
            names[1259403524u] = "tool";                         // the script that Win10Scripts starts
            using (var dialogs = new Ui.Dialogs(text => DialogResult.OK))
            {
                AppConfig window = Open(dialogs);
                int messages = dialogs.Messages.Count;
                var tabs = Ui.Field<TabControl>(window, "mainTabs");
                Control step = Ui.Field<Label>(window, "stepLabel");
                Control status = Ui.Field<GroupBox>(window, "statusGroup");

                // The step label and the panels follow the selected tab; the download's progress
                // only onto the second and third.
                tabs.SelectedIndex = 1;
                Assert.Same(tabs.TabPages[1], step.Parent);
                Assert.Same(tabs.TabPages[1], status.Parent);
                tabs.SelectedIndex = 3;
                Assert.Same(tabs.TabPages[3], step.Parent);
                Assert.Same(tabs.TabPages[1], status.Parent);
                tabs.SelectedIndex = 2;
                Assert.Same(tabs.TabPages[2], status.Parent);

                // The link and the two helper buttons start what their hidden names name.
                Ui.ClickLink(Ui.Field<LinkLabel>(window, "linkLabel"));
                Ui.Field<Button>(window, "ActionButton12").PerformClick();
                Ui.Field<Button>(window, "ActionButton19").PerformClick();
                Assert.True(Ui.PumpUntil(() => Started().Length == 3));
                Assert.Equal(new[] { "tool  (in ", "tool  (in ", "tool /validate (in " }, Started().Select(line => line.Substring(0, line.IndexOf("(in ") + 4)).OrderBy(line => line, StringComparer.Ordinal));
                Assert.Equal(messages, dialogs.Messages.Count);
            }
        }

        /// <summary>
        /// Answers message boxes with OK and the file, font and colour dialogs (Mono's CommonDialog
        /// window) with OK, a file dialog with the file given (cancelled without one), a font or
        /// colour dialog with the font or colour given; other modal windows are recorded and closed.
        /// </summary>
        internal static Ui.Dialogs Answering(List<Form> windows, string file = null, System.Drawing.Font font = null, System.Drawing.Color? color = null) =>
            new Ui.Dialogs(text => DialogResult.OK, modal =>
            {
                if (modal.GetType().FullName != "System.Windows.Forms.CommonDialog+DialogForm")
                {
                    windows.Add(modal);
                    // Closed once this answer has returned, so that what its closing shows is answered too.
                    modal.BeginInvoke((Action)modal.Close);
                    return;
                }
                object owner = Ui.Field<CommonDialog>(modal, "owner");
                if (owner is FileDialog && file == null)
                {
                    modal.DialogResult = DialogResult.Cancel;
                    return;
                }
                if (owner is FileDialog dialog)
                {
                    // The dialog checks its starting folder (the desktop) when it is answered.
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = file;
                    var open = (Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                    // Clicked once this answer has returned, so that what the click opens is answered too.
                    modal.BeginInvoke((Action)(() => open.PerformClick()));
                    return;
                }
                if (owner is FontDialog fontDialog)
                {
                    fontDialog.Font = font;
                }
                if (owner is ColorDialog colorDialog)
                {
                    colorDialog.Color = color.Value;
                }
                modal.DialogResult = DialogResult.OK;
            });

        [Fact]
        public void SystemMonitorShowsItsReadingsAgainOnEachTickAndSwitchesOffAMonitorWhoseReadingFails()
        {
            using (var dialogs = new Ui.Dialogs(DialogResult.OK))
            {
                AppConfig window = Open(dialogs);
                // The processor load, through its counter: the gauge and its label; the timer reads it again.
                var cpuGauge = Ui.Field<ProgressBar>(window, "CounterSensor");
                Label cpu = Ui.Field<Label>(window, "cpuLabel");
                Assert.True(Ui.PumpUntil(() => cpu.Text == cpuGauge.Value + "%"));
                cpu.Text = "";
                Assert.True(Ui.PumpUntil(() => cpu.Text == cpuGauge.Value + "%"));
                Assert.True(Ui.Field<Timer>(window, "cpuTimer").Enabled);

                // The temperature, through the sensors' stand-in: in Celsius, then in Fahrenheit.
                var temperatureGauge = Ui.Field<ProgressBar>(window, "temperatureGauge");
                Label temperature = Ui.Field<Label>(window, "temperatureLabel");
                Assert.True(Ui.PumpUntil(() => temperature.Text == temperatureGauge.Value + "°C"));
                Ui.Field<CheckBox>(window, "unitCheck").Checked = true;
                Assert.True(Ui.PumpUntil(() => temperature.Text == (int)(1.8 * temperatureGauge.Value + 32) + "°F"));
                Assert.Equal("Fahrenheit", Ui.Field<Label>(window, "temperatureNoteLabel").Text);

                // The memory reading asks WMI, which answers nothing here: that monitor is switched
                // off, its box cleared, with the message its code gives.
                Assert.False(Ui.Field<CheckBox>(window, "memoryCheck").Checked);
                Assert.False(Ui.Field<Timer>(window, "memoryTimer").Enabled);
                Assert.Contains(dialogs.Messages, text => text.StartsWith("There was a problem reading the Memory usage of this PC."));
            }
        }

        [Fact]
        public void ConnectionMonitorReportsTheConnectionUpThenDown()
        {
            using (IDisposable listener = LoopbackServer.ListenOnPort80())
            using (var dialogs = new Ui.Dialogs(DialogResult.OK))
            {
                AppConfig window = Open(dialogs);
                Label title = Ui.Field<Label>(window, "titleLabel");
                // Up: the connection's title.
                Assert.True(Ui.PumpUntil(() => title.Text == "<string 35395310>"));
                // Down: the other title, and the buttons are enabled again for the next try.
                listener.Dispose();
                Ui.Field<Button>(window, "runButton").Enabled = false;
                Assert.True(Ui.PumpUntil(() => title.Text == "<string 1562704316>"));
                Assert.True(Ui.Field<Button>(window, "runButton").Enabled);
            }
        }

        [Fact]
        public void NotesEditorOpensSavesAndStylesItsText()
        {
            string rtf = Name(Own + ".notes.rtf");
            var windows = new List<Form>();
            using (var dialogs = Answering(windows, rtf, new System.Drawing.Font("DejaVu Sans", 14f), System.Drawing.Color.Red))
            {
                AppConfig window = Open(dialogs);
                int messages = dialogs.Messages.Count;
                RichTextBox notes = Ui.Field<RichTextBox>(window, "richTextBox");
                Func<string, ToolStripItem> item = name => Ui.Field<ToolStrip>(window, "editorStrip").Items[name];
                notes.Text = "repair notes";
                notes.SelectAll();

                // Font and colour from their dialogs, then bold, italic and underline toggled on.
                item("fontButton").PerformClick();
                Assert.Equal(14f, notes.SelectionFont.Size);
                item("colorButton").PerformClick();
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), notes.SelectionColor.ToArgb());
                item("BoldButton").PerformClick();
                item("ItalicButton").PerformClick();
                item("UnderlineButton").PerformClick();
                Assert.Equal(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline, notes.SelectionFont.Style);
                item("BoldButton").PerformClick();
                Assert.False(notes.SelectionFont.Bold);

                // Saved as RTF, then opened again.
                item("saveFileButton").PerformClick();
                Assert.StartsWith("{\\rtf", File.ReadAllText(rtf));
                notes.Clear();
                item("openFileButton").PerformClick();
                Assert.Equal("repair notes", notes.Text.TrimEnd());
                notes.SelectAll();
                Assert.True(notes.SelectionFont.Italic);

                // A size that is no number is refused with its message.
                var size = (ToolStripComboBox)item("fontSizeBox");
                size.Text = "big";
                Ui.Raise(size.Control, "OnLeave", EventArgs.Empty);
                Assert.Equal(new[] { "Conversion from string \"big\" to type 'Single' is not valid." }, dialogs.Messages.Skip(messages));
                Assert.Empty(windows);
            }
        }

        /// <summary>The value of a setting in the settings file.</summary>
        private string Setting(string name) =>
            System.Xml.Linq.XDocument.Load(Repo.ProgramDir + names[SettingsFile]).Root.Elements("setting").Single(e => (string)e.Attribute("name") == name).Attribute("value").Value;

        [Fact]
        public void LoadReadsTheUpdateFeedAndStartsTheUpdaterForANewerVersionThenGoesNoFurther()
        {
            using (var server = new LoopbackServer())
            using (var exits = new Ui.ExitWatch())
            {
                exits.Show();
                server.Put("status", "up");
                server.Put("update.xml", "<update><version>99.0.0.0</version><notes>new</notes></update>");
                server.Put("patch.xml", "<patch><version>2.0</version><notes>patch</notes></patch>");
                names[4074628786u] = server.Url("status");            // the update server's status and its host
                names[206155247u] = "127.0.0.1";
                names[2933956819u] = server.Url("update.xml");        // the update feed: root, version and notes
                names[1308844474u] = "update";
                names[4175639617u] = "version";
                names[3017991252u] = "notes";
                Name(Own + ".updater", 2220570454u);          // the updater, started by name
                File.WriteAllText(Repo.ProgramDir + names[2220570454u], "");
                names[3036488355u] = "tool";
                names[2925366675u] = server.Url("status");            // the patch feed, read the same way
                names[2726067640u] = server.Url("patch.xml");
                names[1636592111u] = "patch";
                names[3896751272u] = "version";
                names[2672987719u] = "notes";
                names[1384680358u] = "patch";                         // the patch version that is installed
                Tool("patch", "", "2.0");
                using (var dialogs = new Ui.Dialogs(text => DialogResult.Yes))
                {
                    Open(dialogs);
                    // The feed's version is newer than the program's: asked, and answered yes, the
                    // updater is started and the program asked to end, with no further read.
                    Assert.Contains("<string 2470482378>" + Environment.NewLine + Environment.NewLine + "<string 2286669027>", dialogs.Messages);
                    Assert.Equal(new[] { "tool  (in " + Repo.ProgramDir + ")" }, Started());
                    Assert.Equal(1, exits.Requests);
                    Assert.Equal(new[] { "GET /update.xml" }, server.Requests.Where(request => request.EndsWith(".xml")));
                }
            }
        }

        [Fact]
        public void PathAndTitleBoxesAreSavedAndTheLogoIsPicked()
        {
            settings["path"] = "old path";
            settings["title"] = "old title";
            string picture = Name(Own + ".logo.png");
            new System.Drawing.Bitmap(4, 4).Save(picture, System.Drawing.Imaging.ImageFormat.Png);
            // The logo's folder and files, as the code names them after the program's folder (with backslashes).
            string images = Repo.ProgramDir + "\\Images";
            foreach (string name in new[] { images + "\\" + Own + ".logo.png", images + "\\logo.png", images + "\\logo.ico", images })
            {
                made.Add(name);
            }
            File.Copy(Path.Combine(Repo.Root, "004_WindowsRepairToolbox", "Resources", "blank.ico"), images + "\\logo.ico");
            var windows = new List<Form>();
            using (var dialogs = Answering(windows, picture))
            {
                AppConfig window = Open(dialogs);
                int messages = dialogs.Messages.Count;
                TextBox path = Ui.Field<TextBox>(window, "pathBox");
                path.Text = "D:\\Tools";
                Ui.Raise(path, "OnLeave", EventArgs.Empty);
                Assert.Equal("D:\\Tools", Setting("path"));
                // An empty box gets its grey hint back, and the setting stays.
                path.Text = "";
                Ui.Raise(path, "OnLeave", EventArgs.Empty);
                Assert.Equal("Path...", path.Text);
                Assert.Equal(System.Drawing.Color.LightGray, path.ForeColor);
                Assert.Equal("D:\\Tools", Setting("path"));

                TextBox title = Ui.Field<TextBox>(window, "statusBox");
                title.Text = "Bench toolbox";
                Assert.Equal("Bench toolbox", window.Text);
                Ui.Raise(title, "OnLeave", EventArgs.Empty);
                Assert.Equal("Bench toolbox", Setting("title"));

                // The logo: the picked picture is copied beside the program as logo.png and shown.
                Ui.Field<Button>(window, "ActionButton14").PerformClick();
                Assert.True(Ui.PumpUntil(() => Ui.Field<PictureBox>(window, "logoBox").Image != null));
                Assert.True(File.Exists(images + "\\logo.png"));
                Assert.False(File.Exists(images + "\\" + Own + ".logo.png"));
                Assert.Equal(messages, dialogs.Messages.Count);
            }
        }

        [Fact]
        public void SettingsPageAppliesItsOptionsResetsAndOpensItsScreensAndLinks()
        {
            names[182539094u] = "autostart";                      // the option's setting, as checked
            names[1471827986u] = "on";
            names[192688099u] = "autostart";                      // and as unchecked
            names[3214235376u] = "off";
            settings["autostart"] = "off";
            Name(Own + ".backup", 3887488982u, 3120268611u);     // the backup marker
            names[1335968844u] = "ask";
            names[85311065u] = "marked";
            Name(Own + ".password", 3111441230u);                // the input dialog's password file, without a password
            names[3400505314u] = "no password";
            string icon = Name(Own + ".ico", 1041464649u);        // the icon that the reset sets
            names[2375587326u] = "tool";                                  // the homepage, the support page
            names[815074521u] = "tool";                                   // and what the reset starts
            names[3316393205u] = "tool";
            names[2725110438u] = "Zip files (*.zip)|*.zip";              // the restore screen's file filter
            var windows = new List<Form>();
            using (var dialogs = Answering(windows))
            {
                AppConfig window = Open(dialogs);
                int messages = dialogs.Messages.Count;
                CheckBox autoStart = Ui.Field<CheckBox>(window, "autoStartCheck");

                // The backup option: without its marker file the error is shown; with the marker
                // asking for it, the input dialog opens, and left empty the option is cleared.
                CheckBox backup = Ui.Field<CheckBox>(window, "backupCheck");
                backup.Checked = true;
                Assert.Single(dialogs.Messages.Skip(messages));
                Assert.Contains(Own + ".backup", dialogs.Messages.Last());
                backup.Checked = false;
                File.WriteAllText(Repo.ProgramDir + names[3111441230u], "no password\n");
                File.WriteAllText(Repo.ProgramDir + names[3887488982u], "ask\n");
                backup.Checked = true;
                Assert.IsType<InputDialog>(windows.Single());
                Assert.True(Ui.PumpUntil(() => !backup.Checked));

                // The reset: without the icon file it stops at once with its message; with it,
                // the title setting is reset and both options cleared.
                autoStart.Checked = true;
                messages = dialogs.Messages.Count;
                Ui.Field<Button>(window, "ActionButton15").PerformClick();
                Assert.Single(dialogs.Messages.Skip(messages));
                Assert.True(autoStart.Checked);
                settings["title"] = "";
                File.Copy(Path.Combine(Repo.Root, "004_WindowsRepairToolbox", "Resources", "blank.ico"), icon);
                Ui.Field<Button>(window, "ActionButton15").PerformClick();
                Assert.False(autoStart.Checked);
                Assert.Equal("<string 3217979545>", window.Text);

                // The about and help buttons open the backup and restore screens; the reset's
                // question answered OK starts what it names; the two links open their pages.
                Ui.Field<Button>(window, "ActionButton16").PerformClick();
                Ui.Field<Button>(window, "ActionButton17").PerformClick();
                Assert.Equal(new[] { typeof(InputDialog), typeof(BackupForm), typeof(HelpForm) }, windows.Select(form => form.GetType()));
                Ui.Field<Button>(window, "ActionButton18").PerformClick();
                Ui.ClickLink(Ui.Field<LinkLabel>(window, "homepageLink"));
                Ui.ClickLink(Ui.Field<LinkLabel>(window, "supportLink"));
                Assert.True(Ui.PumpUntil(() => Started().Length == 3));
            }
        }

        [Fact]
        public void AutoStartOptionRemovesTheResultsPageAndAStartWithItOnOpensWithoutThatPage()
        {
            names[192688099u] = "autostart";                      // the option's setting, as the load reads it and as unticked
            names[1411761389u] = "on";
            names[3214235376u] = "off";
            names[182539094u] = "autostart";                      // and as ticked
            names[1471827986u] = "on";
            settings["autostart"] = "on";
            using (var dialogs = new Ui.Dialogs(DialogResult.OK))
            {
                AppConfig window = Open(dialogs);
                var tabs = Ui.Field<TabControl>(window, "mainTabs");
                TabPage results = Ui.Field<TabPage>(window, "resultsPage");
                CheckBox autoStart = Ui.Field<CheckBox>(window, "autoStartCheck");
                // Started with the setting on: the window opens without the results page, the box ticked.
                Assert.DoesNotContain(results, tabs.TabPages.Cast<TabPage>());
                Assert.True(autoStart.Checked);

                // On its page, shown, a click clears the box: the page is back and the setting
                // off; a click again ticks it: the page is gone and the setting on.
                tabs.SelectedTab = Ui.Field<TabPage>(window, "progressTab");
                Assert.True(autoStart.Visible);
                Ui.Raise(autoStart, "OnClick", EventArgs.Empty);
                Assert.Contains(results, tabs.TabPages.Cast<TabPage>());
                Assert.Equal("off", Setting("autostart"));
                Ui.Raise(autoStart, "OnClick", EventArgs.Empty);
                Assert.True(autoStart.Checked);
                Assert.DoesNotContain(results, tabs.TabPages.Cast<TabPage>());
                Assert.Equal("on", Setting("autostart"));
            }
        }

        /// <summary>A file named as the code names it after the program's folder, removed after the test.</summary>
        private string Beside(string name)
        {
            made.Add(Repo.ProgramDir + name);
            return Repo.ProgramDir + name;
        }

        [Fact]
        public void ImageRepairRunsItsScriptThroughTheCommandStandInAndShowsItsLog()
        {
            // The repair's data, and the Windows script it starts: here a script that the cmd
            // stand-in runs (the program is started by its path with the backslash as a separator).
            File.WriteAllBytes(Beside("\\glassassure-data.zip"), LoopbackServer.Zip(new Dictionary<string, string> { ["data.txt"] = "data" }));
            Beside("\\glassassure-data");
            string script = Beside("/bitscli_x64.cmd");
            Repo.WriteExecutable(script, "#!" + Repo.Stubs + "/cmd\n");
            string image = Beside("\\install.wim");
            string output = Beside("\\bitscli_download_out.txt");
            Beside("\\install.esd");
            using (var dialogs = new Ui.Dialogs(DialogResult.OK))
            {
                AppConfig window = Open(dialogs);
                // What the script does on Windows: the image arrives, and its log grows.
                var work = new System.Threading.Thread(() =>
                {
                    while (!File.Exists(stubs.Log) || !File.ReadAllText(stubs.Log).Contains("bitscli_x64.cmd"))
                    {
                        System.Threading.Thread.Sleep(50);
                    }
                    File.WriteAllText(image, "image");
                    File.AppendAllText(output, new string('.', 10001) + "\nimage downloaded\n");
                });
                work.Start();
                ToolStripItem button = Ui.Field<ToolStripItem>(window, "ToolBarButton03");
                button.PerformClick();
                RichTextBox notes = Ui.Field<RichTextBox>(window, "richTextBox");
                Assert.True(Ui.PumpUntil(() => notes.Text.Contains("image downloaded")));
                Assert.Equal("data", File.ReadAllText(Repo.ProgramDir + "\\glassassure-data/data.txt"));
                Assert.Equal(new[] { "cmd " + script }, Started());
                Assert.True(button.Enabled);
                work.Join();
            }
        }

        [Fact]
        public void DiagnosticsReportFetchesItsToolRunsTheReportScriptAndShowsItsReport()
        {
            using (var server = new LoopbackServer())
            {
                Tool("Diagnostics_Troubleshooting_Toolbox", server.Url("diagtool"), "diagtool");
                Beside("/diag");
                Beside("/Diag.txt");
                string report = Beside("/zofderhjrt.ng");
                // The report's Windows script: here one that makes the report from what the
                // window wrote for it and the tool it fetched.
                string script = Beside("/R.bat");
                Repo.WriteExecutable(script, "#!/bin/sh\ncd \"$(dirname \"$0\")\"\ncat Diag.txt diag/diagtool > zofderhjrt.ng\n");
                using (var dialogs = new Ui.Dialogs(DialogResult.OK))
                {
                    AppConfig window = Open(dialogs);
                    ToolStripItem button = Ui.Field<ToolStripItem>(window, "launchButton");
                    RichTextBox notes = Ui.Field<RichTextBox>(window, "richTextBox");
                    Label reportLabel = Ui.Field<Label>(window, "speedLabel2");

                    // The tool is not on the server: the download's error is shown, no report made.
                    int messages = dialogs.Messages.Count;
                    button.PerformClick();
                    Assert.False(button.Enabled);
                    Assert.True(Ui.PumpUntil(() => dialogs.Messages.Count > messages));
                    Assert.True(button.Enabled);
                    Assert.False(File.Exists(report));
                    Assert.Equal("Report: Failed", reportLabel.Text);

                    server.Put("diagtool", "the diagnostics tool");
                    button.PerformClick();
                    Assert.True(Ui.PumpUntil(() => notes.Text.Contains("the diagnostics tool")));
                    Assert.Contains("Path=" + Repo.ProgramDir + ";", notes.Text);
                    Assert.Contains("diagtool=" + Repo.ProgramDir + "\\diag", notes.Text);
                    Assert.True(button.Enabled);
                    Assert.Equal("", reportLabel.Text);
                    Assert.Equal(messages + 1, dialogs.Messages.Count);
                }
            }
        }

        [Fact]
        public void CleanersRemoveTheToolsFoldersStepByStepAndStopAtAMissingOne()
        {
            string[] folders =
            {
                Repo.ProgramDir + "\\Output\\Farbar\\recovery\\", Repo.ProgramDir + "\\RK\\", Repo.ProgramDir + "\\RKu\\",
                Repo.ProgramDir + "\\Output\\FSS\\", Repo.ProgramDir + "\\Output\\GooredMBAM\\",
            };
            made.AddRange(folders);
            Beside("\\service");
            Beside("\\logs");
            using (var dialogs = new Ui.Dialogs(DialogResult.No))
            {
                AppConfig window = Open(dialogs);
                int messages = dialogs.Messages.Count;
                Button cleaners = Ui.Field<Button>(window, "HelpButton");
                foreach (string folder in folders)
                {
                    Directory.CreateDirectory(folder);
                }
                cleaners.PerformClick();
                Assert.True(Ui.PumpUntil(() => dialogs.Messages.Count > messages));
                Assert.Equal(new[] { "All items are clean" }, dialogs.Messages.Skip(messages));
                Assert.DoesNotContain(folders, Directory.Exists);
                Assert.Equal("Cleaners", cleaners.Text);
                Assert.True(cleaners.Enabled);

                // A tool whose folder is not there stops the cleaners with its message.
                messages = dialogs.Messages.Count;
                cleaners.PerformClick();
                Assert.True(Ui.PumpUntil(() => dialogs.Messages.Count > messages));
                Assert.StartsWith("Exit.\r\n\r\nJunkware Removal Tool has stopped.", dialogs.Messages.Last());
            }
        }

        /// <summary>
        /// Points the load's update and patch feeds at the server (the update feed gives an older
        /// version than the program's), with patch version 2.0 installed, and the address that the
        /// patch download names in plain text too.
        /// </summary>
        private void PatchFeeds(LoopbackServer server)
        {
            server.Put("status", "up");
            server.Put("update.xml", "<update><version>0.0.0.1</version><notes>old</notes></update>");
            server.Answer("https://update.example/");
            names[4074628786u] = server.Url("status");
            names[206155247u] = "127.0.0.1";
            names[2933956819u] = server.Url("update.xml");
            names[1308844474u] = "update";
            names[4175639617u] = "version";
            names[3017991252u] = "notes";
            names[2925366675u] = server.Url("status");
            names[2726067640u] = server.Url("patch.xml");
            names[1636592111u] = "patch";
            names[3896751272u] = "version";
            names[2672987719u] = "notes";
            names[1384680358u] = "patch";
            Tool("patch", "", "2.0");
            Beside("\\patch.zip");
        }

        [Fact]
        public void APatchDownloadThatFailsIsReportedNotAnnouncedAsDone()
        {
            using (var server = new LoopbackServer())
            {
                // A newer patch, whose archive the server does not have.
                PatchFeeds(server);
                server.Put("patch.xml", "<patch><version>3.0</version><notes>patch</notes></patch>");
                using (var dialogs = new Ui.Dialogs(text => DialogResult.OK))
                {
                    Open(dialogs);
                    Assert.True(Ui.PumpUntil(() => dialogs.Messages.Any(message => message.Contains("404") || message == "The patch was downloaded.")));
                    Assert.DoesNotContain("The patch was downloaded.", dialogs.Messages);
                    Assert.Contains(dialogs.Messages, message => message.Contains("404"));
                }
            }
        }

        [Fact]
        public void APatchFeedThatCannotBeReadFetchesNoPatch()
        {
            using (var server = new LoopbackServer())
            {
                // The patch feed is missing: the update feed's version is no patch version.
                PatchFeeds(server);
                using (var dialogs = new Ui.Dialogs(text => DialogResult.OK))
                {
                    Open(dialogs);
                    Assert.Equal(1, server.Gets("patch.xml"));
                    Ui.PumpUntil(() => server.Gets("patch.zip") > 0, 2000);
                    Assert.Equal(0, server.Gets("patch.zip"));
                }
            }
        }

        [Fact]
        public void AnUpdaterThatCannotStartLeavesTheProgramRunning()
        {
            using (var server = new LoopbackServer())
            using (var exits = new Ui.ExitWatch())
            {
                exits.Show();
                PatchFeeds(server);
                server.Put("update.xml", "<update><version>99.0.0.0</version><notes>new</notes></update>");
                Name(Own + ".updater", 2220570454u);
                File.WriteAllText(Repo.ProgramDir + names[2220570454u], "");
                names[3036488355u] = Own + ".no-such-updater";
                using (var dialogs = new Ui.Dialogs(text => DialogResult.Yes))
                {
                    Open(dialogs);
                    // Answered yes, the updater fails to start: its error shows, the program stays
                    // and its load goes on to the patch feed.
                    Assert.Contains("Cannot find the specified file", dialogs.Messages);
                    Assert.Equal(0, exits.Requests);
                    Assert.Equal(new[] { "GET /update.xml", "GET /patch.xml" }, server.Requests.Where(request => request.EndsWith(".xml")));
                }
            }
        }

        [Fact]
        public void ADownloadPageWithNoLinkGivesItsToolButtonBack()
        {
            using (var server = new LoopbackServer())
            {
                server.Put("t062", "a page with no download link");
                names[1143051580u] = "t062";
                Tool("t062", server.Url("t062"), "tool");
                Name(Own + ".t062", 3400254816u, 2509979960u, 1752845617u);
                using (var dialogs = new Ui.Dialogs(text => DialogResult.OK))
                {
                    AppConfig window = Open(dialogs);
                    int messages = dialogs.Messages.Count;
                    Button tool = Ui.Field<Button>(window, "ActionButton062");
                    tool.PerformClick();
                    Assert.True(tool.Enabled);
                    // Clicked again, it reads the page again: no download is left in progress.
                    tool.PerformClick();
                    Assert.Equal(4, server.Gets("t062"));
                    Assert.Equal(messages, dialogs.Messages.Count);
                }
            }
        }
    }
}
