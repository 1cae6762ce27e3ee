using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using OpenHardwareMonitor.Hardware;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>
    /// The main window's other jobs, each run from its controls in the window as the
    /// program opens it (DownloadFormTests' way: from the loading window, with that test's files
    /// and names in place), on data that the test makes under the names that strings.txt gives.
    /// </summary>
    public class DownloadJobsTests : IDisposable
    {
        /// <summary>The window's own files and names, as its build's tests set them.</summary>
        private readonly DownloadFormTests window = new DownloadFormTests();
        private readonly Dictionary<uint, string> names = new Dictionary<uint, string>(DownloadFormTests.Names);
        private readonly List<string> made = new List<string>();
        private readonly List<XElement> tools = new List<XElement>();

        /// <summary>The programs that the window starts are found through stubs/, which log each start.</summary>
        private readonly Repo.StubsOnPath stubs = new Repo.StubsOnPath();

        public void Dispose()
        {
            window.Dispose();
            stubs.Dispose();
            Repo.Remove(made);
        }

        /// <summary>Writes strings.txt with the window's names and this test's, and the tools list.</summary>
        private void Strings() => DownloadFormTests.WriteStringsAndTools(names, tools);

        /// <summary>An entry of the tools list (LoadConfig): its address, file, process and archive names.</summary>
        private void Tool(string name, string url, string file, string process = null, string archive = null)
        {
            names[4026856979u] = "process";
            names[4087739513u] = "archive";
            tools.Add(new XElement("tool", new XAttribute("name", name), new XAttribute("url", url ?? ""), new XAttribute("file", file ?? ""),
                new XAttribute("process", process ?? ""), new XAttribute("archive", archive ?? "")));
        }

        /// <summary>What the stand-ins of the programs that the window started have logged.</summary>
        private string[] Started() => stubs.Started();

        /// <summary>
        /// The process that the repair run waits for, as the README's tools list names it: the copy
        /// of the shell under which stubs/cmd runs a script's lines.
        /// </summary>
        private const string ScriptProcess = "cmd-shell";

        /// <summary>
        /// A batch script that the run writes and starts by the name given (joined to the program's
        /// folder with a backslash): on Windows that one file, here two, since Mono starts the name
        /// with the backslash turned into a slash, where the README's start links stubs/bat. Returns
        /// the file that the run writes.
        /// </summary>
        private string Batch(string name)
        {
            Link("bat", "/" + name);
            return Beside("\\" + name);
        }

        /// <summary>Links a stand-in of stubs/ under a name after the program's folder, as the README's start does.</summary>
        private void Link(string stub, string name) =>
            System.Diagnostics.Process.Start("ln", "-sf \"" + Repo.Stubs + "/" + stub + "\" \"" + Beside(name) + "\"").WaitForExit();

        /// <summary>A file or folder named as the code names it after the program's folder, removed after the test.</summary>
        private string Beside(string name)
        {
            made.Add(Repo.ProgramDir + name);
            return Repo.ProgramDir + name;
        }

        /// <summary>A processor temperature sensor whose reading the test sets.</summary>
        private sealed class Sensor : ISensor, IHardware
        {
            public volatile float Reading;
            public string Name => "CPU";
            public SensorType SensorType => SensorType.Temperature;
            public HardwareType HardwareType => HardwareType.CPU;
            public IHardware Hardware => this;
            public ISensor[] Sensors => new ISensor[] { this };
            public float? Value => Reading;
            public void Update()
            {
            }
        }

        [Fact]
        public void TheNotesEditorSetsStyleSizeFontColourAndAlignmentOpensAnImageAndStampsTheTime()
        {
            // Each editor button's handler tells what to do from the button's name (hidden parts).
            names[100210081u] = "Bold";
            names[527430165u] = "Italic";
            names[4253477840u] = "Underline";
            names[3346358031u] = "AlignLeft";
            names[3098448930u] = "AlignCenter";
            names[475286047u] = "AlignRight";
            names[2862566999u] = "Bullet";
            names[2524522143u] = "Number";
            Strings();
            // A file that is no image, as a user might pick one.
            string picked = Beside(DownloadFormTests.Prefix + "picture.bmp");
            File.WriteAllText(picked, "not a picture");
            var windows = new List<Form>();
            using (var dialogs = AppConfigTests.Answering(windows, picked, new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif, 20f), System.Drawing.Color.Red))
            {
                DownloadForm form = DownloadFormTests.OpenFromTheStartChain();
                RichTextBox notes = Ui.Field<RichTextBox>(form, "logBox");
                notes.Text = "checked the disk";
                notes.SelectAll();
                ToolStripButton Button(string name) => Ui.Field<ToolStripButton>(form, name);

                Button("BoldToolButton").PerformClick();
                Button("ItalicToolButton").PerformClick();
                Button("UnderlineToolButton").PerformClick();
                Assert.Equal(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline, notes.SelectionFont.Style);
                Button("BoldToolButton").PerformClick();
                Assert.Equal(System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline, notes.SelectionFont.Style);

                // The size typed in the size box; a size that is no number gets its message.
                ToolStripComboBox size = Ui.Field<ToolStripComboBox>(form, "ZoomToolComboBox");
                size.Text = "14";
                Assert.Equal(14f, notes.SelectionFont.Size);
                int messages = dialogs.Messages.Count;
                size.Text = "big";
                Assert.True(Ui.PumpUntil(() => dialogs.Messages.Count > messages));
                Assert.Equal(14f, notes.SelectionFont.Size);

                // The font and colour dialogs, answered with a 20-point serif font and red.
                Button("UndoToolButton").PerformClick();
                Assert.Equal(20f, notes.SelectionFont.Size);
                Assert.Equal(System.Drawing.FontFamily.GenericSerif.Name, notes.SelectionFont.FontFamily.Name);
                Button("ColorToolButton").PerformClick();
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), notes.SelectionColor.ToArgb());

                // Alignment: one alignment button checked at a time.
                Button("AlignCenterToolButton").PerformClick();
                Assert.Equal(HorizontalAlignment.Center, notes.SelectionAlignment);
                Assert.Equal(new[] { false, true, false }, new[] { "AlignLeftToolButton", "AlignCenterToolButton", "AlignRightToolButton" }.Select(name => Button(name).Checked));

                // Opening a picture: this file is none, so its message shows and the notes stay.
                messages = dialogs.Messages.Count;
                Ui.Field<ToolStripButton>(form, "OpenToolButton").PerformClick();
                Assert.True(Ui.PumpUntil(() => dialogs.Messages.Count > messages));
                Assert.Equal("The image could not be loaded.", dialogs.Messages.Last());
                Assert.Equal("checked the disk", notes.Text);

                // The time stamp: two new lines, the date and time, and a colon.
                Ui.Raise(Ui.Field<Label>(form, "TitleLabel"), "OnClick", EventArgs.Empty);
                Assert.StartsWith("checked the disk\n\n" + DateTime.Now.ToShortDateString(), notes.Text.Replace("\r", ""));
                Assert.EndsWith(": ", notes.Text);
                Assert.Empty(windows);
            }
        }

        [Fact]
        public void TheExtraToolsListIsFilledSearchedDownloadsOrStartsTheChosenEntryAndReloads()
        {
            string list = DownloadFormTests.Prefix + "extra.xml";
            string downloads = DownloadFormTests.Prefix + "downloads";
            names[3754280432u] = list;                     // the list's file (LoadEntries), its entries
            names[942418803u] = "entry";
            names[1042655958u] = "name";
            foreach (uint id in new[] { 3115527035u, 2511684637u, 2847324158u, 4251836102u })
            {
                names[id] = "get: ";                       // the mark of an entry to download
            }
            names[4139733169u] = list;                     // a download needs the list's file
            names[133133258u] = DownloadFormTests.Prefix + "none";   // no earlier download to ask about
            names[1068451311u] = downloads;                // the download, and the folder it starts from
            names[477423254u] = downloads + "/";
            names[2903541692u] = downloads;
            names[3525895763u] = ScreensTests.ToStub("") + "/";  // what it starts: stubs/ + the entry's file
            names[2552483048u] = "";                       // every file of the tools' folder is listed
            using (var server = new LoopbackServer())
            {
                server.Put("alpha", "the alpha tool");
                Tool("Alpha", server.Url("alpha"), "tool");
                Tool("Beta", server.Url("beta"), "tool");
                Strings();
                Beside(list);
                Beside(downloads);
                string folder = DownloadFormTests.ProgramFile(308326786u);
                using (var dialogs = new Ui.Dialogs(DialogResult.OK))
                {
                    DownloadForm form = DownloadFormTests.OpenFromTheStartChain();
                    int messages = dialogs.Messages.Count;
                    ListBox entries = Ui.Field<ListBox>(form, "EntryListBox");
                    Assert.Empty(entries.Items);

                    // The list's file and a tool in the tools' folder (named as the stand-in it is
                    // started through) arrive: the refresh button reloads the list with them.
                    File.WriteAllText(Repo.ProgramDir + list, "<list><tool><entry name=\"Alpha\" /><entry name=\"Beta\" /></tool></list>");
                    File.WriteAllText(folder + "/tool", "");
                    Button refresh = Ui.Field<Button>(form, "NetworkPingButton");
                    refresh.PerformClick();
                    Assert.Equal(new[] { "get: Alpha", "get: Beta", "tool" }, entries.Items.Cast<object>().Select(item => item.ToString()));
                    Assert.True(refresh.Enabled);

                    // The search selects the first entry that starts with the text; a search that
                    // matches nothing leaves the choice as it is.
                    TextBox search = Ui.Field<TextBox>(form, "searchBox");
                    search.Text = "get: b";
                    Assert.Equal("get: Beta", entries.SelectedItem);
                    search.Text = "nothing";
                    Assert.Equal("get: Beta", entries.SelectedItem);

                    // Each click acts once. Beta's address answers nothing: the code says so once
                    // and fetches nothing.
                    Ui.ClickItem(entries, 1);
                    Assert.Equal(messages + 1, dialogs.Messages.Count);
                    Assert.True(Ui.Field<Button>(form, "ListAddButton").Enabled);

                    // Clicked, an entry to download is fetched into the downloads folder and started.
                    Ui.ClickItem(entries, 0);
                    Assert.True(Ui.PumpUntil(() => Started().Length == 1));
                    Assert.Equal("tool  (in " + Repo.ProgramDir + downloads + ")", Started()[0]);
                    Assert.Equal("the alpha tool", File.ReadAllText(Repo.ProgramDir + downloads + "/tool"));
                    Assert.Contains("GET /alpha", server.Requests);

                    // A tool of the folder, clicked or chosen with Enter, is started there.
                    Ui.ClickItem(entries, 2);
                    Assert.True(Ui.PumpUntil(() => Started().Length == 2));
                    entries.SelectedItem = "tool";
                    Ui.Raise(entries, "OnKeyDown", new KeyEventArgs(Keys.Return));
                    Assert.True(Ui.PumpUntil(() => Started().Length == 3));
                    Assert.Equal(new[] { "tool  (in " + folder + ")", "tool  (in " + folder + ")" }, Started().Skip(1));

                    // With an entry chosen, the refresh reloads the list, with what the file now holds.
                    File.WriteAllText(Repo.ProgramDir + list, "<list><tool><entry name=\"Alpha\" /><entry name=\"Gamma\" /></tool></list>");
                    refresh.PerformClick();
                    Assert.Equal(new[] { "get: Alpha", "get: Gamma", "tool" }, entries.Items.Cast<object>().Select(item => item.ToString()));
                    Assert.Equal(messages + 1, dialogs.Messages.Count);
                }
            }
        }

        [Fact]
        public void TheNetworkReportTellsWhatThisMachineAnswersAndFallsBackWhereWmiAnswersNothing()
        {
            // This machine's own address on an adapter that is up (else loopback, which Mono
            // reports in no known state): the code asks which local address reaches the address it
            // names, and reports that adapter.
            var adapter = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                .Where(item => item.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
                .Select(item => new { Item = item, Address = item.GetIPProperties().UnicastAddresses.Select(unicast => unicast.Address).FirstOrDefault(address => address.AddressFamily == AddressFamily.InterNetwork) })
                .FirstOrDefault(item => item.Address != null);
            names[785780528u] = adapter != null ? adapter.Address.ToString() : "127.0.0.1";
            names[1507989214u] = "Machine: ";
            names[3987316932u] = "cmd";                    // the programs it asks: the command stand-in
            names[3947609071u] = "/c ver";
            names[2225952227u] = "Output: ";
            names[1306177328u] = "cmd";
            names[2991968942u] = "/c nslookup Server";
            names[1414531402u] = "Server";
            names[1149129834u] = "*";                      // how an adapter's entry is put together and taken apart
            names[2555819188u] = "~";
            names[3428314381u] = "#";
            names[1240507254u] = "~";
            names[3068825175u] = "#";
            names[580701897u] = "*";
            names[2825249876u] = "Gateway: ";
            names[4126145833u] = "Address: ";
            names[3691671727u] = ":";
            names[2663959949u] = "MAC: ";
            Strings();
            using (new Ui.Dialogs(DialogResult.OK))
            {
                DownloadForm form = DownloadFormTests.OpenFromTheStartChain();
                Ui.Field<Button>(form, "WifiScanButton").PerformClick();
                string report = Ui.Field<ToolTip>(form, "toolTip").GetToolTip(Ui.Field<Label>(form, "CpuTempLabel"));
                Assert.Contains("Machine: " + Environment.MachineName, report);
                Assert.Contains("Output: cmd /c ver", report);
                Assert.Contains("cmd /c nslookup Server", report);
                Assert.Equal(new[] { "cmd /c ver", "cmd /c nslookup Server" }, Started().Skip(Started().Length - 2));
                if (adapter != null)
                {
                    string mac = adapter.Item.GetPhysicalAddress().ToString();
                    Assert.Contains("Address: " + adapter.Address, report);
                    Assert.Contains("Gateway: " + string.Join("", adapter.Item.GetIPProperties().GatewayAddresses.Select(gateway => gateway.Address.ToString()).Reverse().Take(1)), report);
                    Assert.Contains("MAC: " + string.Join(":", Enumerable.Range(0, mac.Length / 2).Select(pair => mac.Substring(2 * pair, 2))), report);
                }
                // What the load asks WMI for (the machine's identity and domain, its system
                // folder and routing) is empty here: each part has its fallback text.
                foreach (uint fallback in new[] { 557558077u, 1949569600u, 1859887173u, 3186622525u })
                {
                    Assert.Contains("<string " + fallback + ">", report);
                }
            }
        }

        /// <summary>
        /// The repair run's last stage zips its report from its folder (DownloadForm.RepairRunStagedRepair.cs, with or without its
        /// own box ticked): the folder, and the report's name.
        /// </summary>
        private void ReportFolder()
        {
            Directory.CreateDirectory(Beside("<unreadable ArchiveSourceFolder>"));
            Beside("<unreadable ArchiveFileName>");
        }

        /// <summary>Asserts that a log, read without carriage returns, matches the pattern, in which {time} stands for a time of day.</summary>
        private static void LogMatches(string pattern, string file) =>
            Assert.Matches(pattern.Replace("{time}", @"\d{1,2}:\d{2}( [AP]M)?"), File.ReadAllText(file).Replace("\r", ""));

        /// <summary>Clicks the repair run's button and waits for the run to end, when the button is enabled again.</summary>
        private static void Run(DownloadForm form)
        {
            Button run = Ui.Field<Button>(form, "InstallUpdateButton");
            run.PerformClick();
            Assert.True(Ui.PumpUntil(() => run.Enabled, 60000), "the run did not end");
        }

        [Fact]
        public void TheTickedComponentsAreFetchedOneAfterTheOtherAndLoggedTheUntickedSkipped()
        {
            names[3024142926u] = "component";                         // DownloadForm.RepairRunAutoUpdateDownload.cs's component: its entry
            foreach (uint id in new[] { 4126131547u, 9221059u, 2819021288u })
            {
                names[id] = DownloadFormTests.Prefix + "patch-";        // its first download
            }
            foreach (uint id in new[] { 1228032724u, 1171322151u, 53056365u })
            {
                names[id] = DownloadFormTests.Prefix + "main-";         // its second download
            }
            names[3327840770u] = DownloadFormTests.Prefix + "patched";  // where each is unpacked
            names[1311437247u] = DownloadFormTests.Prefix + "installed";
            names[1706600367u] = DownloadFormTests.Prefix + "patch.log";
            names[511749914u] = "patched {0}";
            names[2081709085u] = DownloadFormTests.Prefix + "run.log";  // the run's log, with its times
            names[2083943926u] = "started {0}";
            names[2613700699u] = "finished {0}";
            using (var server = new LoopbackServer())
            {
                server.Put("sound.bin", "the sound component");
                server.Put("component.zip", LoopbackServer.Zip(new Dictionary<string, string> { ["part.txt"] = "the component" }));
                server.Put("setup.zip", LoopbackServer.Zip(new Dictionary<string, string> { ["setup.txt"] = "the setup" }));
                Tool("Download progress: 0", server.Url("sound.bin"), "sound.bin");      // DownloadForm.RepairRunEnableSoundDownloads.cs's component
                Tool("component", server.Url("component.zip"), "", DownloadFormTests.Prefix + "none", "component.zip");
                Tool("Downloading Update", server.Url("setup.zip"), "", null, "setup.zip"); // DownloadForm.RepairRunCleanupDownloadAndSetup.cs's, not ticked
                Strings();
                // DownloadForm.RepairRunEnableSoundDownloads.cs's downloads: both go to this file.
                string sound = Path.GetFullPath("C:\\Windows_Repair_Toolbox\\Resources\\sound.bin");   // not joined to the folder
                made.Add(sound);
                string soundLog = Beside("\\Log.txt");
                foreach (string name in new[] { "patch-component.zip", "main-component.zip", "patched", "installed", "patch.log", "run.log" })
                {
                    Beside(DownloadFormTests.Prefix + name);
                }
                ReportFolder();
                using (var dialogs = new Ui.Dialogs(DialogResult.OK))
                {
                    DownloadForm form = DownloadFormTests.OpenFromTheStartChain();
                    int messages = dialogs.Messages.Count;

                    // None ticked: the run goes through to its end and fetches nothing.
                    Run(form);
                    Assert.Empty(server.Requests);

                    Ui.Field<CheckBox>(form, "EnableSoundCheckBox").Checked = true;
                    Ui.Field<CheckBox>(form, "AutoUpdateCheckBox").Checked = true;
                    Run(form);
                    // DownloadForm.RepairRunEnableSoundDownloads.cs's component twice (its check, then the file itself), DownloadForm.RepairRunAutoUpdateDownload.cs's twice (the
                    // patch, then the component), in that order; DownloadForm.RepairRunCleanupDownloadAndSetup.cs's, not ticked, not at all.
                    Assert.Equal(new[] { "GET /sound.bin", "GET /sound.bin", "GET /component.zip", "GET /component.zip" }, server.Requests.Where(request => request.StartsWith("GET")));
                    Assert.Equal("the sound component", File.ReadAllText(sound));
                    Assert.Equal("the component", File.ReadAllText(Repo.ProgramDir + DownloadFormTests.Prefix + "patched/part.txt"));
                    Assert.Equal("the component", File.ReadAllText(Repo.ProgramDir + DownloadFormTests.Prefix + "installed/part.txt"));
                    // The times, in each component's log.
                    LogMatches("^Download started: {time}\nDownload completed: {time}\n\n$", soundLog);
                    LogMatches("^patched {time}\n\n$", Repo.ProgramDir + DownloadFormTests.Prefix + "patch.log");
                    LogMatches("^started {time}\nfinished {time}\n\n$", Repo.ProgramDir + DownloadFormTests.Prefix + "run.log");
                    Assert.Equal(messages, dialogs.Messages.Count);
                }
            }
        }

        [Fact]
        public void TheStagedRepairRunsItsStagesInOrderAndZipsItsReport()
        {
            foreach (string key in new[] { "<unreadable ConfigWait64>", "<unreadable ConfigLight32>", "<unreadable ConfigFinish32>" })
            {
                Tool(key, null, "", ScriptProcess);             // the download script's process, waited for
            }
            using (var server = new LoopbackServer())
            {
                // The stage's component, fetched first (DownloadForm.RepairRunCleanupDownloadAndSetup.cs, on the same box).
                server.Put("setup.zip", LoopbackServer.Zip(new Dictionary<string, string> { ["setup.txt"] = "the setup" }));
                Tool("Downloading Update", server.Url("setup.zip"), "", null, "setup.zip");
                Strings();
                foreach (string name in new[] { "\\PRISALOR_GO-tmp\\setup.zip", "\\PRISALOR_GO-installer", "\\PRISALOR_GO-logfile(Network).txt", "\\PRISALOR_GO-logfile(startup check).txt" })
                {
                    Beside(name);
                }
                // The download script that the component brought (the stage only starts it), run
                // through stubs/cmd by its first line as the README says, and the mark it leaves
                // when its downloads are all done.
                string aria = Beside("/Restart_Aria.cmd");
                Repo.WriteExecutable(aria, "#!" + Repo.Stubs + "/cmd\ntool --input aria_download_files.txt\r\n");
                File.WriteAllText(Beside("\\aria_download_queue_all_good_form.txt"), "");
                string list = Beside("\\aria_download_files.txt");
                string stamps = Beside("\\Files_Windows_Repair_Toolbox_success_form.txt");
                // What the stage copies, what its report is made of, the work folder it clears.
                File.WriteAllText(Beside("<unreadable OptionalFileA>"), "");
                File.WriteAllText(Beside("<unreadable CopySourceA>"), "copied file");
                string copy = Beside("<unreadable CopyTargetA>");
                string shortcuts = Beside("<unreadable ShortcutListFileName>");
                ReportFolder();
                File.WriteAllText(Repo.ProgramDir + "<unreadable ArchiveSourceFolder>/DISM.log", "the image is healthy");
                Directory.CreateDirectory(Beside("<unreadable WorkFolderCheck>"));
                string work = Beside("<unreadable WorkFolderDelete>");
                Directory.CreateDirectory(work);
                using (var dialogs = new Ui.Dialogs(DialogResult.OK))
                {
                    DownloadForm form = DownloadFormTests.OpenFromTheStartChain();
                    int messages = dialogs.Messages.Count;
                    Ui.Field<CheckBox>(form, "cleanupCheckBox").Checked = true;
                    Run(form);
                    Assert.Equal(messages, dialogs.Messages.Count);

                    // In order: the component fetched, unpacked and logged; the download list
                    // (empty, with no theme chosen); the download script started through the command
                    // stand-in and waited for; the stage's start and end times; the copies.
                    Assert.Equal("the setup", File.ReadAllText(Repo.ProgramDir + "\\PRISALOR_GO-installer/setup.txt"));
                    Assert.Equal("", File.ReadAllText(list));
                    Assert.Equal(new[] { "cmd " + aria, "tool --input aria_download_files.txt (in " + Environment.CurrentDirectory + ")" }, Started());
                    string[] times = File.ReadAllLines(stamps);
                    Assert.Equal(3, times.Length);
                    Assert.Equal("<unreadable StartedLogFormat>", times[0]);
                    Assert.StartsWith("Windows Repair Toolbox ", times[1]);
                    Assert.Equal(new[] { "<unreadable ShortcutListHeader>", "<unreadable ShortcutListFormat>" }, File.ReadAllLines(shortcuts));
                    Assert.Equal("copied file", File.ReadAllText(copy));
                    Assert.Equal(100, Ui.Field<ProgressBar>(form, "progressBar").Value);
                    // The report: the folder's logs under the report's folder name, with the time
                    // in its comment; the work folder cleared.
                    using (var report = Ionic.Zip.ZipFile.Read(Repo.ProgramDir + "<unreadable ArchiveFileName>"))
                    {
                        Assert.Equal(new[] { "<unreadable ArchiveFolderName>/DISM.log" }, report.Entries.Where(entry => !entry.IsDirectory).Select(entry => entry.FileName));
                        Assert.StartsWith("<unreadable ArchiveCommentPrefix>", report.Comment);
                    }
                    Assert.False(Directory.Exists(work));

                    // With a theme chosen, the list's second line names the system drive, which
                    // Mono leaves empty: the stage says so and the run stops there.
                    Ui.Field<CheckBox>(form, "cleanupCheckBox").Checked = true;
                    Ui.Field<RadioButton>(form, "LightThemeRadioButton").Checked = true;
                    File.Delete(copy);
                    Run(form);
                    Assert.Equal(messages + 1, dialogs.Messages.Count);
                    Assert.Equal(2, Started().Length);
                    Assert.False(File.Exists(copy));
                }
            }
        }

        [Fact]
        public void TheUpdatePackageIsFetchedUnpackedAndInstalledThenTheUpdateCheckFetchesWhatItsPageLinks()
        {
            string own = DownloadFormTests.Prefix.Substring(1);
            names[1461988586u] = "package";                              // the package's entry
            names[1564646129u] = "package";
            names[983508382u] = DownloadFormTests.Prefix + "download-";  // where it is fetched
            names[3050643973u] = DownloadFormTests.Prefix + "download-";
            names[2083969439u] = DownloadFormTests.Prefix + "download-";
            names[1307565318u] = DownloadFormTests.Prefix + "download-";
            names[1868320194u] = DownloadFormTests.Prefix + "package";   // where it is unpacked
            names[2886109109u] = "\\" + own + "install.bat";            // the script that installs it
            names[3664012358u] = "CD /D ";
            names[1166725039u] = " setup.exe /S";
            names[55742271u] = DownloadFormTests.Prefix + "update.log";  // the logs, with their times
            names[578656457u] = "fetched {0}";
            names[2812593348u] = "checking {0}";
            names[561905972u] = DownloadFormTests.Prefix + "install.log";
            names[1186370502u] = "installing {0}";
            names[1372367239u] = "page";                                 // the update check: its page and link
            names[496206514u] = "http://127\\.0\\.0\\.1:[0-9]+/update\\.bin";
            names[1043420107u] = "C:\\Windows_Repair_Toolbox\\Resources\\";
            using (var server = new LoopbackServer())
            {
                server.Put("package.zip", LoopbackServer.Zip(new Dictionary<string, string> { ["setup.exe"] = "the setup" }));
                server.Put("page.html", "<a href=\"" + server.Url("update.bin") + "\">the update</a>");
                server.Put("update.bin", "the update");
                Tool("package", server.Url("package.zip"), "tool", ScriptProcess, "package.zip");
                Tool("page", server.Url("page.html"), "update.bin");
                // The setup's second instance (DownloadForm.RepairRunCleanupDownloadAndSetup.cs ApplyUpdate, on the same box): its script's
                // program and the process it waits for.
                Tool("running auto input", null, "tool");
                Tool("Waiting for setup (64-bit)", null, "", ScriptProcess);
                Tool("Waiting for setup (32-bit)", null, "", ScriptProcess);
                Strings();
                string install = Batch(own + "install.bat");
                string check = Batch("securitycheck.bat");
                string answers = Beside("\\autoinputtmpsco.bat");
                string fetched = Beside("C:\\Windows_Repair_Toolbox\\Resources\\update.bin");
                foreach (string name in new[] { DownloadFormTests.Prefix + "download-package.zip", DownloadFormTests.Prefix + "package", DownloadFormTests.Prefix + "update.log", DownloadFormTests.Prefix + "install.log", "\\Log.txt", "\\PRISALOR_GO-logfile(Network).txt" })
                {
                    Beside(name);
                }
                ReportFolder();
                using (var dialogs = new Ui.Dialogs(DialogResult.OK))
                {
                    DownloadForm form = DownloadFormTests.OpenFromTheStartChain();
                    int messages = dialogs.Messages.Count;
                    Ui.Field<CheckBox>(form, "NotifyOnUpdateCheckBox").Checked = true;
                    Run(form);
                    Assert.Equal(messages, dialogs.Messages.Count);

                    // The package, then the page, then what the page links, in that order.
                    Assert.Equal(new[] { "GET /package.zip", "GET /page.html", "GET /update.bin" }, server.Requests.Where(request => request.StartsWith("GET")));
                    // The package unpacked, its install script written and started through the
                    // command stand-in, which started the setup from the package's folder.
                    string package = Repo.ProgramDir + DownloadFormTests.Prefix + "package";
                    Assert.Equal("the setup", File.ReadAllText(package + "/setup.exe"));
                    Assert.Equal(new[] { "CD /D " + package, "tool setup.exe /S" }, File.ReadAllLines(install));
                    Assert.Equal("the update", File.ReadAllText(fetched));
                    // Then the setup's second instance, with its own scripts.
                    Assert.Equal(new[] { "cd " + Repo.ProgramDir + "\\PRISALOR_GO-tmp", "tool \"" + Repo.ProgramDir + "\\PRISALOR_GO-tmp\" \"" + answers + "\"" }, File.ReadAllLines(check));
                    Assert.Equal(new[]
                    {
                        "cmd /c " + install,
                        "tool setup.exe /S (in " + package + ")",
                        "cmd /c " + check,
                        "tool \"" + Repo.ProgramDir + "\\PRISALOR_GO-tmp\" \"" + answers + "\" (in " + Environment.CurrentDirectory + ")",
                    }, Started());
                    // The times in the logs.
                    LogMatches("^fetched {time}\n\nchecking {time}\n$", Repo.ProgramDir + DownloadFormTests.Prefix + "update.log");
                    LogMatches("^installing {time}\n$", Repo.ProgramDir + DownloadFormTests.Prefix + "install.log");
                    LogMatches("^Download completed: {time}\n\n$", Repo.ProgramDir + "\\Log.txt");

                    // A package that arrives short is fetched again twice, then the run stops with
                    // its message, installing nothing.
                    server.PutTruncated("package.zip", LoopbackServer.Zip(new Dictionary<string, string> { ["setup.exe"] = "the setup" }));
                    Run(form);
                    Assert.Equal(messages + 1, dialogs.Messages.Count);
                    Assert.Equal(4, server.Gets("package.zip"));
                    Assert.Equal(4, Started().Length);
                }
            }
        }

        [Fact]
        public void TheRepairScriptsAreWrittenStartedThroughTheStandInsAndStampedInTheRunLog()
        {
            // Each step's entry of the tools list: no prefix before its command, and the process
            // that the step waits for.
            foreach (string step in new[] { "Checked 2C : Advanced Repairs", "Checked 2B : Check Disk (64-bit)", "Checked 2B : Check Disk (32-bit)", "Checked 2F : Adware fighters" })
            {
                Tool(step, null, "", ScriptProcess);
            }
            Strings();
            string dism = Batch("Advanced_File_Repair_DISM.bat");
            string chkdsk = Batch("Advanced_Disk_Repair_Chkdsk.bat");
            string adware = Batch("Scan_Adware_Fixer.bat");
            string runLog = Beside("\\2.log");
            // The adware fixer, a tool in the program's folder: the tool stand-in.
            Link("tool", "/Adware_Fixer.exe");
            // Windows' own check-disk log, which the check disk's step copies to the logs.
            string windows = Repo.ProgramDir + DownloadFormTests.Prefix + "windows";
            Environment.SetEnvironmentVariable("WINDIR", windows);
            File.WriteAllText(Beside(DownloadFormTests.Prefix + "windows\\autochk.log"), "volume is clean");
            string copied = Beside("\\Logs\\autochk.log");
            ReportFolder();
            // Other processes start and end on the machine while the run waits for its own.
            var others = System.Diagnostics.Process.Start("sh", "-c \"while :; do sleep 0.01; done\"");
            try
            {
                using (var dialogs = new Ui.Dialogs(DialogResult.OK))
                {
                    DownloadForm form = DownloadFormTests.OpenFromTheStartChain();
                    int messages = dialogs.Messages.Count;
                    foreach (string box in new[] { "RunTaskCheckBox", "PrimaryCheckBox", "NotifyOnAlarmCheckBox" })
                    {
                        Ui.Field<CheckBox>(form, box).Checked = true;
                    }
                    Ui.Field<RadioButton>(form, "FirstOptionRadio").Checked = true;
                    Button run = Ui.Field<Button>(form, "InstallUpdateButton");
                    run.PerformClick();

                    // The three scripts, each started through the command stand-in, which ran the
                    // repair programs' stand-ins and the adware fixer from the program's folder.
                    string folder = Repo.ProgramDir;
                    Assert.Equal(new[] { "CD /D \"" + folder + "\"", " DISM.exe /Online /Cleanup-Image /RestoreHealth /LogPath:\"" + folder + "\\Logs\\DISM.log\"" }, File.ReadAllLines(dism));
                    Assert.Equal(new[] { "CD /D \"" + folder + "\"", Environment.Is64BitOperatingSystem ? " C:\\Windows\\Sysnative\\chkdsk.exe %SystemDrive% /f" : " C:\\Windows\\System32\\chkdsk.exe %SystemDrive% /f" }, File.ReadAllLines(chkdsk));
                    Assert.Equal(new[] { "CD /D \"" + folder + "\"", " Adware_Fixer.exe /S /LOG=\"" + folder + "\\Adware_Fixer.log\"" }, File.ReadAllLines(adware));
                    Assert.Equal(new[]
                    {
                        "cmd /c " + dism,
                        "DISM.exe /Online /Cleanup-Image /RestoreHealth /LogPath:\"" + folder + "\\Logs\\DISM.log\"",
                        "cmd /c " + chkdsk,
                        "chkdsk.exe %SystemDrive% /f",
                        "cmd /c " + adware,
                        "tool /S /LOG=\"" + folder + "\\Adware_Fixer.log\" (in " + folder + ")",
                    }, Started());
                    // Each step's start and end in the run's log, in order; Windows' check-disk
                    // log copied to the logs.
                    string[] stamps = File.ReadAllLines(runLog);
                    Assert.Equal(9, stamps.Length);
                    Assert.Equal(new[] { "2C - Restore system files (DISM + SFC)", "2C - Restore system files (DISM + SFC)", "", "2B - Check Disk, Advanced repairs", "2B - Check Disk, Advanced repairs", "", "2F - Adware removal scans", "2F - Adware removal scans", "" },
                        stamps.Select(line => line.Split(new[] { ": " }, StringSplitOptions.None)[0]));
                    Assert.Equal("volume is clean", File.ReadAllText(copied));
                    // The run went on to its end, where the window is ready again.
                    Assert.True(run.Enabled);
                    Assert.Equal("", Ui.Field<GroupBox>(form, "statusGroup").Text);
                    Assert.Equal(messages, dialogs.Messages.Count);

                    // Run again without the first step: the check-disk log already in the logs is
                    // replaced by the new one, and the run goes on through the adware scan.
                    File.WriteAllText(windows + "\\autochk.log", "volume checked again");
                    Ui.Field<CheckBox>(form, "RunTaskCheckBox").Checked = false;
                    run.PerformClick();
                    Assert.Equal(messages, dialogs.Messages.Count);
                    Assert.Equal(new[] { "cmd /c " + chkdsk, "chkdsk.exe %SystemDrive% /f", "cmd /c " + adware, "tool /S /LOG=\"" + folder + "\\Adware_Fixer.log\" (in " + folder + ")" }, Started().Skip(6));
                    Assert.Equal(15, File.ReadAllLines(runLog).Length);
                    Assert.Equal("volume checked again", File.ReadAllText(copied));
                    Assert.True(run.Enabled);
                }
            }
            finally
            {
                others.Kill();
                Environment.SetEnvironmentVariable("WINDIR", null);
            }
        }

        [Fact]
        public void TheMonitorKeepsReadingTheCheckBoxesStopAndStartItAndTheProbeFollowsTheConnection()
        {
            // The connection probe's two hosts, pointed at this machine.
            names[3395141940u] = "127.0.0.1";
            names[1025049964u] = "127.0.0.1";
            Strings();
            using (new Ui.Dialogs(DialogResult.OK))
            {
                DownloadForm form = DownloadFormTests.OpenFromTheStartChain();
                // The processor temperature, from a sensor that reads 64.9 °C: shown whole, under
                // the alert's threshold; at 65 °C the alert's image shows.
                var sensor = new Sensor { Reading = 64.9f };
                Ui.SetField(form, "cpuSensor", sensor);
                Label temperature = Ui.Field<Label>(form, "VoltageLabel");
                PictureBox alert = Ui.Field<PictureBox>(form, "GraphPictureBox");
                Assert.True(Ui.PumpUntil(() => temperature.Text == "64°C"), temperature.Text);
                Assert.Null(alert.Image);
                sensor.Reading = 65f;
                Assert.True(Ui.PumpUntil(() => temperature.Text == "65°C"), temperature.Text);
                Assert.NotNull(alert.Image);

                // Its check box off: the timer stops and the reading is cleared; on again, it reads.
                CheckBox temperatureOn = Ui.Field<CheckBox>(form, "SmoothLinesCheckBox");
                temperatureOn.Checked = false;
                Assert.False(Ui.Field<Timer>(form, "AlertTimer").Enabled);
                Assert.Equal("", temperature.Text);
                Assert.Null(alert.Image);
                sensor.Reading = 40f;
                Ui.Pump(1500);
                Assert.Equal("", temperature.Text);
                temperatureOn.Checked = true;
                Assert.True(Ui.PumpUntil(() => temperature.Text == "40°C"), temperature.Text);
                Assert.Null(alert.Image);

                // The processor's use, from its performance counter, goes on being read.
                Label cpu = Ui.Field<Label>(form, "MemoryLabel");
                Assert.True(Ui.PumpUntil(() => cpu.Text.EndsWith(" %")), cpu.Text);
                Ui.Field<CheckBox>(form, "ShowPointsCheckBox").Checked = false;
                Assert.False(Ui.Field<Timer>(form, "SensorPollTimer").Enabled);
                Assert.Equal("", cpu.Text);
                Ui.Field<CheckBox>(form, "ShowPointsCheckBox").Checked = true;
                Assert.True(Ui.PumpUntil(() => cpu.Text.EndsWith(" %")), cpu.Text);

                // Memory and disk come from WMI, which answers nothing here: each failed reading
                // stopped its timer and cleared its check box.
                foreach (var reading in new[] { ("memoryFailed", "UiRefreshTimer", "ShowLegendCheckBox"), ("diskFailed", "AlarmCheckTimer", "DiskEnabledCheckBox") })
                {
                    Assert.True(Ui.Field<bool>(form, reading.Item1), reading.Item1);
                    Assert.False(Ui.Field<Timer>(form, reading.Item2).Enabled, reading.Item2);
                    Assert.False(Ui.Field<CheckBox>(form, reading.Item3).Checked, reading.Item3);
                }

                // The connection probe: online while this machine answers on port 80.
                Label status = Ui.Field<Label>(form, "statusLabel2");
                using (LoopbackServer.ListenOnPort80())
                {
                    Assert.True(Ui.PumpUntil(() => status.Text == "Download complete"), status.Text);
                    Assert.Equal("Ready", Ui.Field<Label>(form, "SeriesLabel").Text);
                }
                Assert.True(Ui.PumpUntil(() => status.Text == "Download canceled"), status.Text);
            }
        }
    }
}
