using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>
    /// The main window's tool sections, in the window as the start chain opens it (DownloadFormTests'
    /// way, with its files): each button reads its tool's entry from the tools list, fetches the
    /// archive from a server on this machine, unpacks it into the tool's folder under the program's
    /// folder and starts the tool, which stubs/tool stands in for (it logs each start). Also the "run
    /// all" chain, and the load's settings-file and program updates.
    /// </summary>
    public class DownloadSectionsTests : IDisposable
    {
        private static readonly string Own = "DownloadSectionsTests" + Process.GetCurrentProcess().Id;

        /// <summary>A tool section: its button and the hidden names that its code reads, by what they name.</summary>
        private sealed class Section
        {
            public string Button;
            public uint[] Keys = { };             // the tool's entry in the tools list
            public uint[] Folder = { };           // the tool's folder
            public uint[] InFolder = { };         // the tool's folder, followed by the tool's file name
            public uint[] Archive = { };          // the downloaded archive
            public uint[] ArchiveFolder = { };    // the folder that the archive's name (from the list) follows
            public uint[] Processes = { };        // a program that the section ends first
        }

        // DownloadForm.CloseButton4Download.cs StartDownload (its tool's page, then its archive) → DownloadForm.CloseButton4DownloadCompletion.cs OnCloseButton4DownloadCompleted → UnpackCloseButton4Archive → OnCloseButton4Unpacked
        private static readonly Section CloseButton4 = new Section
        {
            Button = "closeButton4",
            Keys = new[] { 3472175871u },
            Folder = new[] { 2206277882u, 3008614958u, 858862477u, 2833109975u, 3641616118u },
            Archive = new[] { 2291011099u, 1823060867u, 739318u },
        };

        // DownloadForm.DonateButtonDownload.cs HandleStartClick (the tool's entry and folder by the system's bitness)
        private static readonly Section DonateButton = new Section
        {
            Button = "DonateButton",
            Keys = new[] { 2171771536u, 3377900546u },
            Folder = new[] { 1732322604u, 1582539883u, 3317895492u, 3422943456u, 1539672177u },
        };

        // DownloadForm.CloseButtonDownload.cs OnCloseButtonClick → DownloadForm.CloseButtonCompletionAndLinks.cs OnCloseButtonDownloadCompleted → DownloadForm.CheckedZipExtraction.cs UnpackCloseButtonArchive → DownloadForm.StartButton2UnpackCompletions.cs OnCloseButtonUnpacked
        private static readonly Section CloseButton = new Section
        {
            Button = "closeButton",
            Keys = new[] { 2151080517u },
            Folder = new[] { 1330581299u, 2094591835u, 2284332833u, 2764758592u, 614178462u },
            InFolder = new[] { 3758189691u, 3893463105u },
            Archive = new[] { 18139369u, 1959082558u, 2094563513u, 2739149099u, 2741642512u },
        };

        // DownloadForm.NotifyDismissButtonDownload.cs OnNotifyDismissButtonClick → OnNotifyDismissButtonDownloadCompleted → DownloadForm.StartButton2UnpackCompletions.cs UnpackNotifyDismissButtonArchive → OnNotifyDismissButtonUnpacked
        private static readonly Section NotifyDismissButton = new Section
        {
            Button = "NotifyDismissButton",
            Keys = new[] { 3723723580u },
            Folder = new[] { 1867404612u, 197838359u, 2145687437u, 2252000853u, 3132181725u, 3970066310u },
            InFolder = new[] { 1651991504u },
            ArchiveFolder = new[] { 2819021288u, 3299891766u, 4126131547u, 9221059u },
            Processes = new[] { 2843858783u },
        };

        // DownloadForm.StartButton5Download.cs OnUpdateClicked → OnStartButton5DownloadCompleted → UnpackStartButton5Archive → OnStartButton5Unpacked
        private static readonly Section StartButton5 = new Section
        {
            Button = "startButton5",
            Keys = new[] { 3723723580u },
            Folder = new[] { 1867404612u, 2057356606u, 2145687437u, 2252000853u, 3132181725u, 3327840770u },
            InFolder = new[] { 659085904u },
            ArchiveFolder = new[] { 4215751833u },
            Processes = new[] { 1500488360u },
        };

        // DownloadForm.DownloadButtonDownload.cs OnDownloadButtonClick → DownloadForm.DownloadButtonCompletion.cs OnDownloadButtonDownloadCompleted: a program, fetched and started as it is
        private static readonly Section DownloadButton = new Section
        {
            Button = "downloadButton",
            Keys = new[] { 1513550527u, 2472212561u, 251234194u, 2600862819u, 693882384u },
            Folder = new[] { 1178583865u, 1596121449u, 3905238160u, 559146667u },
            InFolder = new[] { 1066752276u, 1412482369u, 1763538268u, 1854818843u, 2521470224u },
        };

        // DownloadForm.ZoomInButtonDownload.cs OnZoomInButtonClick → OnZoomInButtonDownloadCompleted: a program, fetched and started as it is
        private static readonly Section ZoomInButton = new Section
        {
            Button = "ZoomInButton",
            Keys = new[] { 2565730758u },
            Folder = new[] { 738077389u, 1961598892u, 2653076133u, 2646961242u, 3273022175u },
            InFolder = new[] { 3945129290u, 493735339u, 2370393217u, 4158378290u, 1537945262u },
        };

        private readonly DownloadFormTests window = new DownloadFormTests();

        private readonly Dictionary<uint, string> names = new Dictionary<uint, string>(DownloadFormTests.Names)
        {
            [4087739513u] = "archive",      // the tools list's archive and version attributes (LoadConfig)
            [2439612479u] = "version",
            [3395141940u] = "127.0.0.1",    // the connection check: port 80 on this machine
            [1025049964u] = "127.0.0.1",
        };

        private readonly List<XElement> tools = new List<XElement>();
        private readonly List<string> made = new List<string>();
        private readonly bool hadDownloads = Directory.Exists(Repo.ProgramDir + "\\Downloads");

        /// <summary>
        /// This machine is online: something answers on port 80 where the code looks for a
        /// connection (before it compares a tool with the server's copy; offline, the window's
        /// connection monitor cancels the download under way).
        /// </summary>
        private readonly IDisposable online = LoopbackServer.ListenOnPort80();

        /// <summary>The tools that the window starts are found through stubs/ (stubs/tool).</summary>
        private readonly Repo.StubsOnPath stubs = new Repo.StubsOnPath();

        public void Dispose()
        {
            window.Dispose();
            online.Dispose();
            Repo.Remove(made);
            // The folder that DownloadForm.MonitorWorkers.cs names for downloads (DownloadButton's section makes it).
            if (!hadDownloads && Directory.Exists(Repo.ProgramDir + "\\Downloads"))
            {
                Directory.Delete(Repo.ProgramDir + "\\Downloads", true);
            }
            stubs.Dispose();
        }

        /// <summary>What the stand-ins of the programs that the window started have logged.</summary>
        private string[] Started() => stubs.Started();

        private static byte[] ToolZip(string text) => LoopbackServer.Zip(new Dictionary<string, string> { ["tool"] = text });

        /// <summary>Gives each of the hidden names the same value.</summary>
        private void Point(uint[] ids, string value)
        {
            foreach (uint id in ids)
            {
                names[id] = value;
            }
        }

        /// <summary>
        /// Puts the section's tool in the tools list (its file is "tool", its archive "name.zip")
        /// and points the section's hidden names at this run's files under the program's folder.
        /// Returns the tool's folder.
        /// </summary>
        private string Tool(Section section, string name, string url)
        {
            string folder = "/" + Own + "." + name;
            Point(section.Keys, name);
            Point(section.Folder, folder);
            Point(section.InFolder, folder + "/");
            Point(section.Archive, folder + ".zip");
            Point(section.ArchiveFolder, "/" + Own + ".");
            Point(section.Processes, Own + ".none");
            tools.RemoveAll(tool => (string)tool.Attribute("name") == name);
            tools.Add(new XElement("tool", new XAttribute("name", name), new XAttribute("url", url), new XAttribute("file", "tool"),
                new XAttribute("archive", name + ".zip"), new XAttribute("version", "1.0")));
            made.Add(Repo.ProgramDir + folder);
            made.Add(Repo.ProgramDir + folder + ".zip");
            return Repo.ProgramDir + folder;
        }

        /// <summary>Writes strings.txt and the tools list, and opens the window from the start chain.</summary>
        private DownloadForm Open()
        {
            DownloadFormTests.WriteStringsAndTools(names, tools);
            return DownloadFormTests.OpenFromTheStartChain();
        }

        [Fact]
        public void TwoToolButtonsFetchTheirToolsUnpackThemAndStartThem()
        {
            using (var server = new LoopbackServer())
            {
                server.Put("a.zip", ToolZip("the first tool"));
                server.Put("b.zip", ToolZip("the second tool"));
                string first = Tool(CloseButton, "a", server.Url("a.zip"));
                string second = Tool(NotifyDismissButton, "b", server.Url("b.zip"));
                using (new Ui.Dialogs(DialogResult.OK))
                {
                    DownloadForm form = Open();

                    // The archive is fetched (after the check that it can be opened), unpacked
                    // into the tool's folder and removed, and the tool started from its folder.
                    Button closeButton = Ui.Field<Button>(form, "closeButton");
                    closeButton.PerformClick();
                    Assert.True(Ui.PumpUntil(() => Started().Length == 1));
                    Assert.Equal("tool  (in " + first + ")", Started()[0]);
                    Assert.Equal("the first tool", File.ReadAllText(first + "/tool"));
                    Assert.False(File.Exists(first + ".zip"));
                    Assert.Equal(2, server.Gets("a.zip"));
                    Assert.True(closeButton.Enabled);

                    // Another section: its archive under the name that the tools list gives.
                    Button dismiss = Ui.Field<Button>(form, "NotifyDismissButton");
                    dismiss.PerformClick();
                    Assert.True(Ui.PumpUntil(() => Started().Length == 2));
                    Assert.Equal("tool  (in " + second + ")", Started()[1]);
                    Assert.True(File.Exists(second + ".zip"));
                    Assert.Equal("the second tool", File.ReadAllText(second + "/tool"));
                    Assert.Equal(2, server.Gets("b.zip"));
                    Assert.True(dismiss.Enabled);
                }
            }
        }

        [Fact]
        public void AToolThatIsThereAndCurrentStartsWithoutADownloadAndANewerOneIsOfferedFirst()
        {
            using (var server = new LoopbackServer())
            {
                server.Put("a.zip", ToolZip("the first tool"));
                string folder = Tool(CloseButton, "a", server.Url("a.zip"));
                Directory.CreateDirectory(folder);
                File.WriteAllText(folder + "/tool", "the first tool");
                using (var dialogs = new Ui.Dialogs(text => text.StartsWith("<string 2486717081>") ? DialogResult.No : DialogResult.OK))
                {
                    DownloadForm form = Open();
                    Button closeButton = Ui.Field<Button>(form, "closeButton");

                    // The server's copy is older than the one here: started as it is.
                    closeButton.PerformClick();
                    Assert.True(Ui.PumpUntil(() => Started().Length == 1));
                    Assert.Equal("tool  (in " + folder + ")", Started()[0]);
                    Assert.Equal(new[] { "HEAD /a.zip" }, server.Requests);

                    // A newer copy on the server: the question whether to fetch it, answered no,
                    // starts the one here.
                    server.LastModified = DateTime.UtcNow.AddDays(1);
                    closeButton.PerformClick();
                    Assert.True(Ui.PumpUntil(() => Started().Length == 2));
                    Assert.Equal("tool  (in " + folder + ")", Started()[1]);
                    Assert.Contains(dialogs.Messages, text => text == "<string 2486717081>" + Environment.NewLine + Environment.NewLine + "<string 294802362>");
                    Assert.Equal(0, server.Gets("a.zip"));
                    Assert.True(closeButton.Enabled);
                }
            }
        }

        [Fact]
        public void NoServerAShortDownloadAndAnEntryOutsideTheFolderAreReportedAndStartNothing()
        {
            Tool(CloseButton, "a", LoopbackServer.UrlOfAStoppedServer("a.zip"));
            using (var server = new LoopbackServer())
            using (var dialogs = new Ui.Dialogs(DialogResult.OK))
            {
                DownloadForm form = Open();
                Button closeButton = Ui.Field<Button>(form, "closeButton");

                // No server: the message, and the button back.
                int messages = dialogs.Messages.Count;
                closeButton.PerformClick();
                Assert.True(Ui.PumpUntil(() => dialogs.Messages.Count > messages));
                Assert.Equal("<string 2878832694>" + Environment.NewLine + Environment.NewLine + "<string 852853626>", dialogs.Messages.Last());
                Assert.True(closeButton.Enabled);

                // Each download is cut short of the size that the server announces: the tool's
                // folder is removed and the download tried twice more, then the failure reported.
                server.PutTruncated("c.zip", ToolZip("the third tool"));
                string third = Tool(StartButton5, "c", server.Url("c.zip"));
                DownloadFormTests.WriteStringsAndTools(names, tools);
                Button startButton5 = Ui.Field<Button>(form, "startButton5");
                messages = dialogs.Messages.Count;
                startButton5.PerformClick();
                Assert.True(Ui.PumpUntil(() => dialogs.Messages.Count > messages));
                Assert.Equal(new[] { "<string 995374915>" }, dialogs.Messages.Skip(messages));
                Assert.Equal(6, server.Gets("c.zip"));
                Assert.False(Directory.Exists(third));
                Assert.True(startButton5.Enabled);

                // An archive whose entry would land outside the tool's folder: refused.
                server.Put("b.zip", LoopbackServer.Zip(new Dictionary<string, string> { ["../" + Own + ".escape"] = "out" }));
                made.Add(Repo.ProgramDir + "/" + Own + ".escape");
                Tool(NotifyDismissButton, "b", server.Url("b.zip"));
                DownloadFormTests.WriteStringsAndTools(names, tools);
                messages = dialogs.Messages.Count;
                Button dismiss = Ui.Field<Button>(form, "NotifyDismissButton");
                dismiss.PerformClick();
                Assert.True(Ui.PumpUntil(() => dialogs.Messages.Count > messages));
                Assert.Contains("../" + Own + ".escape", dialogs.Messages.Last());
                Assert.False(File.Exists(Repo.ProgramDir + "/" + Own + ".escape"));
                Assert.True(dismiss.Enabled);
                Assert.Empty(Started());
            }
        }

        [Fact]
        public void AProgramCutShortIsRemovedReportedAndNotStarted()
        {
            using (var server = new LoopbackServer())
            using (var dialogs = new Ui.Dialogs(DialogResult.OK))
            {
                server.PutTruncated("z", new byte[1000]);
                string folder = Tool(ZoomInButton, "z", server.Url("z"));
                DownloadForm form = Open();
                Button zoom = Ui.Field<Button>(form, "ZoomInButton");
                int messages = dialogs.Messages.Count;
                zoom.PerformClick();
                Assert.True(Ui.PumpUntil(() => zoom.Enabled && Ui.Field<WebClient>(form, "webClient") == null));
                Ui.Pump(1000);
                Assert.Empty(Started());
                Assert.Equal(new[] { "<string 2878832694>" }, dialogs.Messages.Skip(messages));
                Assert.False(File.Exists(folder + "/tool"));
            }
        }

        [Fact]
        public void ANewerToolThatTheUserTakesIsFetchedAfterOneQuestion()
        {
            using (var server = new LoopbackServer())
            {
                server.Put("d.zip", ToolZip("the new tool"));
                string folder = Tool(DonateButton, "d", server.Url("d.zip"));
                Directory.CreateDirectory(folder);
                File.WriteAllText(folder + "/tool", "the old tool");
                // The 64-bit branch: the tool's file, and the entry and file of its download.
                names[1385470064u] = names[444078497u] = "/" + Own + ".d/tool";
                names[3072243935u] = "d";
                names[409675161u] = "/" + Own + ".d.zip";
                server.LastModified = DateTime.UtcNow.AddDays(1);
                int asked = 0;
                using (new Ui.Dialogs(text => !text.StartsWith("<string 1492723116>") ? DialogResult.OK : ++asked == 1 ? DialogResult.Yes : DialogResult.Cancel))
                {
                    DownloadForm form = Open();
                    Ui.Field<Button>(form, "DonateButton").PerformClick();
                    Assert.True(Ui.PumpUntil(() => server.Gets("d.zip") == 2 && Ui.Field<WebClient>(form, "webClient") == null));
                    Ui.Pump(1000);
                    Assert.Equal(1, asked);
                }
            }
        }

        [Fact]
        public void RunAllStartsFromItsButtonRunsTheSectionsInTurnLogsFailuresAndEscEndsItWithTheReset()
        {
            using (var server = new LoopbackServer())
            {
                // The first section (DownloadForm.ShutdownScheduleButtonDownload.cs) cannot make its tool's folder: a file stands in its place.
                names[2003802171u] = "/" + Own + ".a";
                names[2076434490u] = "/" + Own + ".file";
                File.WriteAllText(Repo.ProgramDir + names[2076434490u], "");
                made.Add(Repo.ProgramDir + names[2076434490u]);
                // The second (DownloadForm.CloseButton4Download.cs) reads its archive's address from its tool's page.
                server.Put("b.html", "get " + server.Url("b.zip") + " here");
                server.Put("b.zip", ToolZip("the second tool"));
                names[2580576587u] = "http://\\S+";
                string second = Tool(CloseButton4, "b", server.Url("b.html"));
                // The third (DownloadForm.DonateButtonDownload.cs) cannot fetch its tool (logged under its 64-bit branch's text).
                Tool(DonateButton, "c", server.Url("gone"));
                // The start's check (CheckPrerequisites): its first setting holds a value it accepts.
                names[4083974173u] = "run";
                names[4209074131u] = "yes";
                File.WriteAllText(DownloadFormTests.ProgramFile(461945573u), "<settings><setting name=\"run\" value=\"yes\" /></settings>");
                using (var dialogs = new Ui.Dialogs(DialogResult.OK))
                {
                    DownloadForm form = Open();
                    int messages = dialogs.Messages.Count;
                    Button run = Ui.Field<Button>(form, "AdapterRestartButton");
                    Button third = Ui.Field<Button>(form, "DonateButton");
                    third.EnabledChanged += (sender, e) =>
                    {
                        if (third.Enabled)
                        {
                            Ui.Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Escape));
                        }
                    };

                    // Asked, then section after section: the first's failure logged, the second
                    // (past ForumButton, whose section is lost) fetched and unpacked, not started,
                    // the third's failure logged; Esc, pressed as the third ends, ends the run at
                    // the next section's click, with the window's reset.
                    run.PerformClick();
                    Assert.True(Ui.PumpUntil(() => run.Enabled));
                    Assert.Equal(new[] { "<string 122076347>" }, dialogs.Messages.Skip(messages));
                    Assert.Equal("<string 1622245783>" + Environment.NewLine + "<string 620115747>" + Environment.NewLine, Ui.Field<string>(form, "logText"));
                    Assert.Equal("the second tool", File.ReadAllText(second + "/tool"));
                    Assert.Equal(1, server.Gets("b.zip"));
                    Assert.Equal(1, server.Gets("gone"));
                    Assert.Empty(Started());
                    Assert.False(Ui.Field<bool>(form, "isBusy"));
                    Assert.False(Ui.Field<bool>(form, "runAllStopRequested"));
                    Assert.Equal("Cancel", run.Text);
                    Assert.True(Ui.Field<ToolTip>(form, "toolTip").Active);
                }
            }
        }

        [Fact]
        public void TheLoadFetchesTheSettingsPageAndKeepsItCurrent()
        {
            // The page's name and address are plain in the code (DownloadForm.OutputPageAndFileHelpers.cs DownloadUpdate).
            string page = Repo.ProgramDir + "\\settings\\output.html";
            made.Add(page);
            using (var server = new LoopbackServer())
            {
                server.Answer("https://update.example/");
                server.Put("", "the update site");
                server.Put("output.html", "the settings page");
                using (new Ui.Dialogs(DialogResult.OK))
                {
                    // Missing: fetched while the window loads.
                    DownloadForm form = Open();
                    Assert.True(Ui.PumpUntil(() => Ui.Field<WebClient>(form, "webClient") == null && File.Exists(page) && File.ReadAllText(page) == "the settings page"));

                    // There, and the server's copy older: kept.
                    server.Put("output.html", "a newer settings page");
                    Update(form);
                    Assert.Equal(1, server.Gets("output.html"));

                    // The server's copy newer: fetched again.
                    server.LastModified = DateTime.UtcNow.AddDays(1);
                    Update(form);
                    Assert.True(Ui.PumpUntil(() => Ui.Field<WebClient>(form, "webClient") == null && File.Exists(page) && File.ReadAllText(page) == "a newer settings page"));

                    // A download cut short of its announced size is removed.
                    server.PutTruncated("output.html", new byte[1000]);
                    server.LastModified = DateTime.UtcNow.AddDays(2);
                    Update(form);
                    Assert.True(Ui.PumpUntil(() => !File.Exists(page) && Ui.Field<WebClient>(form, "webClient") == null));
                    Assert.Equal(3, server.Gets("output.html"));
                }
            }
        }

        private static void Update(DownloadForm form) =>
            typeof(DownloadForm).GetMethod("DownloadUpdate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);

        [Fact]
        public void TheLoadFindsTheProgramCurrentAndFetchesTheNewPackage()
        {
            using (var server = new LoopbackServer())
            {
                // The program's feed: this version (StartTests takes an update that the load offers).
                // The second feed: the package's version, other than the one that the tools list holds.
                server.Put("feed.xml", "<update><version>" + typeof(DownloadForm).Assembly.GetName().Version + "</version></update>", "text/xml");
                server.Put("mirror.xml", "<data><url>" + server.Url("pkg") + "</url><version>2.0</version></data>", "text/xml");
                server.Put("pkg", "the new package");
                names[3864822035u] = names[2037396542u] = server.Url("feed.xml");
                names[1781243515u] = names[3551649710u] = server.Url("mirror.xml");
                names[4195691276u] = "HEAD";                      // how a feed is checked, and the type it must have
                names[1916165139u] = "text/xml";
                names[1374191476u] = "update";                     // the feeds' elements
                names[186845989u] = "url";
                names[1476017023u] = names[649645683u] = "version";
                names[2840329811u] = "data";
                names[1534900408u] = names[1605600133u] = "data";  // the package's version in the tools list
                tools.Add(new XElement("tool", new XAttribute("name", "data"), new XAttribute("version", "1.0")));
                // The package: fetched beside the program, started from its folder.
                Tool(DownloadButton, "pkg", server.Url("pkg"));
                Point(DownloadButton.InFolder, "/" + Own + ".pkg-");
                Point(DownloadButton.Folder, "");
                made.Add(Repo.ProgramDir + "/" + Own + ".pkg-tool");
                using (var dialogs = new Ui.Dialogs(DialogResult.OK))
                {
                    DownloadForm form = Open();
                    // No update offered.
                    Assert.DoesNotContain(dialogs.Messages, text => text.StartsWith("<string 884104774>"));
                    // The version that the tools list holds, read by the load.
                    Assert.Equal("1.0", Ui.Field<Label>(form, "NotifyTitleLabel").Text);
                    // The new package is fetched and started.
                    Assert.True(Ui.PumpUntil(() => Started().Length == 1));
                    Assert.Equal("tool  (in " + Repo.ProgramDir + ")", Started()[0]);
                    Assert.Equal("the new package", File.ReadAllText(Repo.ProgramDir + "/" + Own + ".pkg-tool"));
                    Assert.True(Ui.Field<Button>(form, "downloadButton").Enabled);
                }
            }
        }
    }
}
