using System;
using System.Collections.Generic;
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
        private const uint SettingsFile = 461945573u;
        private const uint Catalogue = 736170991u;
        private const uint AgreementMarker = 179193041u;

        /// <summary>The hidden names that every test points at this machine.</summary>
        private readonly Dictionary<uint, string> names = new Dictionary<uint, string>
        {
            [SettingsFile] = "/AppConfigTests.settings",       // the start's settings file (DownloadForm.LoadGlobalSetting)
            [1056635232u] = "setting",
            [458957236u] = "name",
            [45277806u] = "value",
            [Catalogue] = "/AppConfigTests.catalogue",         // the tool catalogue (ReadConfig)
            [3755959675u] = "tool",
            [1630606498u] = "name",
            [2795160567u] = "url",
            [1911253594u] = "file",
            [AgreementMarker] = "/AppConfigTests.agreed",
            [790224884u] = "title",                            // the title setting, as the load reads it
            [4228626630u] = "version",                         // the catalogue entry whose file is the version
        };

        private readonly List<string> made = new List<string>();
        private readonly string path = Environment.GetEnvironmentVariable("PATH");
        private readonly string log = Path.GetTempFileName();
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        private readonly List<string> tools = new List<string>();

        public AppConfigTests()
        {
            CountdownForm.IsCountdownActive = false;
            // The programs that the window starts by name are found through stubs/ (stubs/tool).
            Environment.SetEnvironmentVariable("PATH", Repo.Stubs + ":" + path);
            Environment.SetEnvironmentVariable("STUBS_LOG", log);
            // The connection check (two hosts on port 80) asks this machine, where nothing answers.
            names[3395141940u] = "127.0.0.1";
            names[1025049964u] = "127.0.0.1";
        }

        public void Dispose()
        {
            foreach (Form form in Ui.OpenForms)
            {
                form.Dispose();
            }
            foreach (string path in made)
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                else if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            Repo.WriteStrings(new Dictionary<uint, string>());
            Environment.SetEnvironmentVariable("PATH", path);
            Environment.SetEnvironmentVariable("STUBS_LOG", null);
            File.Delete(log);
        }

        /// <summary>What the stand-ins of the programs that the window started have logged.</summary>
        private string[] Started() => File.ReadAllLines(log);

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
        private string ProgramPath(uint id)
        {
            string path = Repo.ProgramDir + names[id];
            made.Add(path);
            return path;
        }

        private void Tool(string name, string url, string file) =>
            tools.Add("  <tool name=\"" + name + "\" url=\"" + url + "\" file=\"" + file + "\" />");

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

        // Tool ActionButton162 (AppConfig.4 HandleStartClick, its download AppConfig.Downloads
        // DownloadCompleted, unpacked by HandlerCache.ExtractArchiveFiles, started by AppConfig.55
        // HandleExtractCompleted): the hidden names of its folder, of a file in it, and of its archive.
        private static readonly uint[] Folder162 = { 304497876u, 746010700u, 4147116628u, 1689062908u, 3190255971u, 4145931317u, 2919720725u };
        private static readonly uint[] InFolder162 = { 3880110261u, 1203044406u };
        private static readonly uint[] Archive162 = { 2615485369u, 3835433516u, 2701192317u, 1903615490u };

        // Tool closeButton2 (AppConfig.28 OnStartClick7, its download AppConfig.29 OnDownloadCompleted30): a setup fetched into its folder.
        private static readonly uint[] FolderSetup = { 2739921793u, 842959858u, 1872223154u, 2066581191u, 2692532754u };
        private static readonly uint[] InFolderSetup = { 3696782450u, 48016140u, 3047878391u, 4099116691u, 3058786479u };

        private const string ToolArchive = "t162.zip";

        /// <summary>Tool ActionButton162 in the catalogue (its archive holds the tool), its files under the program's folder.</summary>
        private string Tool162(LoopbackServer server)
        {
            names[2091732835u] = "t162";
            Tool("t162", server.Url(ToolArchive), "tool");
            Name("AppConfigTests.t162/", InFolder162);
            Name("AppConfigTests.t162.zip", Archive162);
            return Name("AppConfigTests.t162", Folder162);
        }

        private static byte[] ToolZip() => LoopbackServer.Zip(new Dictionary<string, string> { ["tool"] = "the tool" });

        private static int Gets(LoopbackServer server, string file) => server.Requests.Count(request => request == "GET /" + file);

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
                Name("AppConfigTests.setup/", InFolderSetup);
                string folderSetup = Name("AppConfigTests.setup", FolderSetup);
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
                    Assert.False(File.Exists(Repo.ProgramDir + "/AppConfigTests.t162.zip"));
                    Assert.Equal(2, Gets(server, ToolArchive));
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
                    Assert.Equal(2, Gets(server, ToolArchive));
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
                using (var dialogs = new Ui.Dialogs(text => DialogResult.OK))
                {
                    AppConfig window = Open(dialogs);
                    int messages = dialogs.Messages.Count;
                    Button tool162 = Ui.Field<Button>(window, "ActionButton162");
                    tool162.PerformClick();
                    Assert.True(Ui.PumpUntil(() => dialogs.Messages.Count > messages));
                    Assert.Equal(new[] { "<string 2750061764>" }, dialogs.Messages.Skip(messages));
                    Assert.Equal(6, Gets(server, ToolArchive));
                    Assert.Empty(Started());
                    Assert.True(tool162.Enabled);
                }
            }
        }

        [Fact]
        public void WithNoServerAToolButtonGivesItsMessage()
        {
            string url;
            using (var server = new LoopbackServer())
            {
                url = server.Url(ToolArchive);
            }
            names[2091732835u] = "t162";
            Tool("t162", url, "tool");
            Name("AppConfigTests.t162", Folder162);
            using (var dialogs = new Ui.Dialogs(text => DialogResult.OK))
            {
                AppConfig window = Open(dialogs);
                int messages = dialogs.Messages.Count;
                Button tool162 = Ui.Field<Button>(window, "ActionButton162");
                tool162.PerformClick();
                Assert.True(Ui.PumpUntil(() => dialogs.Messages.Count > messages));
                Assert.Equal(new[] { "<string 1862668920>" + Environment.NewLine + Environment.NewLine + "<string 4278405228>" }, dialogs.Messages.Skip(messages));
                Assert.Empty(Started());
                Assert.True(tool162.Enabled);
            }
        }

        [Fact]
        public void ARunGoesFromToolToToolEachClickingTheNextAndEndsAtRunButton()
        {
            using (var server = new LoopbackServer())
            {
                server.Put(ToolArchive, ToolZip());
                server.Put("t04", "the last tool");
                string folder162 = Tool162(server);
                // The next two tools are set to be skipped in a run (their setting holds the skip value).
                names[1411761389u] = "skip";
                names[1861548754u] = "skip062";
                names[1438700831u] = "skip7";
                settings["skip062"] = "skip";
                settings["skip7"] = "skip";
                // Tool ActionButton04 (AppConfig.43), whose download ends the run.
                names[2804301653u] = "t04";
                Tool("t04", server.Url("t04"), "tool");
                Name("AppConfigTests.t04", 2139479066u, 383480778u, 52824207u, 4228106698u, 4184010233u);
                string last = Name("AppConfigTests.t04.download", 1224074772u);
                using (var dialogs = new Ui.Dialogs(text => DialogResult.OK))
                {
                    AppConfig window = Open(dialogs);
                    var clicked = new List<string>();
                    foreach (string name in new[] { "ActionButton162", "ActionButton062", "closeButton7", "cancelButton13", "ActionButton04", "runButton" })
                    {
                        Ui.Field<Button>(window, name).Click += (sender, e) => clicked.Add(name);
                    }
                    // A run is on (nothing in the window turns it on: the run's flag is set as a run sets it).
                    typeof(AppConfig).GetField("isBusy", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window, true);

                    // The first tool is fetched and unpacked, then, instead of being started, it
                    // clicks the next; the next two are skipped, each clicking the next.
                    Ui.Field<Button>(window, "ActionButton162").PerformClick();
                    Assert.True(Ui.PumpUntil(() => clicked.Contains("cancelButton13")));
                    Assert.True(File.Exists(folder162 + "/tool"));
                    Assert.Equal(new[] { "ActionButton062", "ActionButton162", "cancelButton13", "closeButton7" }, clicked.OrderBy(name => name));

                    // The last tool's download ends the run at runButton.
                    Ui.Field<Button>(window, "ActionButton04").PerformClick();
                    Assert.True(Ui.PumpUntil(() => clicked.Contains("runButton")));
                    Assert.Equal("the last tool", File.ReadAllText(last));
                    Assert.Empty(Started());
                }
            }
        }

        [Fact]
        public void TabsLayOutTheSharedPanelsAndLinksAndHelpersStartThroughTheStandIns()
        {
            names[2375587326u] = "tool";                         // the link's address (AppConfig.2)
            names[2391350321u] = "tool";                         // the helper that AppConfig.24 starts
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
                LinkLabel link = Ui.Field<LinkLabel>(window, "linkLabel");
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                Ui.Field<Button>(window, "ActionButton12").PerformClick();
                Ui.Field<Button>(window, "ActionButton19").PerformClick();
                Assert.True(Ui.PumpUntil(() => Started().Length == 3));
                Assert.Equal(new[] { "tool  (in ", "tool  (in ", "tool /validate (in " }, Started().Select(line => line.Substring(0, line.IndexOf("(in ") + 4)).OrderBy(line => line, StringComparer.Ordinal));
                Assert.Equal(messages, dialogs.Messages.Count);
            }
        }
    }
}
