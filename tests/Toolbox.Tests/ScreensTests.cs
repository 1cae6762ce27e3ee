using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>The other screens (backup, restore, checklist, input dialog, tools browser...), opened as the program opens them.</summary>
    public class ScreensTests : IDisposable
    {
        private readonly List<string> made = new List<string>();

        /// <summary>A folder under the program's folder (or elsewhere), removed after the test.</summary>
        private string Folder(string path)
        {
            string full = Path.IsPathRooted(path) ? path : Path.Combine(Repo.ProgramDir, path);
            if (Directory.Exists(full))
            {
                Directory.Delete(full, true);
            }
            Directory.CreateDirectory(full);
            made.Add(full);
            return full;
        }

        public void Dispose()
        {
            Repo.Remove(made);
            Ui.DisposeOpenForms();
            Repo.WriteStrings(new Dictionary<uint, string>());
            Environment.SetEnvironmentVariable("STUBS_LOG", null);
        }

        /// <summary>
        /// The toolbox window AppConfig, opened as the agreement window opens it (new, shown), once
        /// its load has ended; what the load shows on this machine is answered and not kept.
        /// </summary>
        private static AppConfig OpenToolbox()
        {
            var window = new AppConfig();
            using (new Ui.Dialogs(DialogResult.OK))
            {
                window.Show();
                Assert.True(Ui.PumpUntil(() => window.Visible));
                Ui.Pump(1000);
            }
            return window;
        }

        /// <summary>
        /// Answers the folder and file dialogs (Mono's CommonDialog window) as given, and message
        /// boxes with OK. Answered OK, a folder dialog chooses the path given, a file dialog the
        /// file given (else the name it was given).
        /// </summary>
        private static Ui.Dialogs CommonDialogs(DialogResult answer, string path = null) =>
            new Ui.Dialogs(text => DialogResult.OK, modal =>
            {
                if (modal.GetType().FullName != "System.Windows.Forms.CommonDialog+DialogForm")
                {
                    return;
                }
                var dialog = Ui.Field<CommonDialog>(modal, "owner");
                if (answer == DialogResult.OK && dialog is FileDialog file)
                {
                    file.FileName = path ?? file.FileName;
                    // Closed as its Open button closes it: without the close handler that answers Cancel.
                    typeof(FileDialog).GetField("disable_form_closed_event", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(file, true);
                }
                if (answer == DialogResult.OK && dialog is FolderBrowserDialog folder && path != null)
                {
                    folder.SelectedPath = path;
                }
                modal.DialogResult = answer;
            });

        /// <summary>A name that, put after the program's folder, leads to the stand-in in stubs/.</summary>
        internal static string ToStub(string name) =>
            string.Concat(Enumerable.Repeat("/..", Repo.ProgramDir.Split('/').Count(part => part.Length > 0))) + Path.Combine(Repo.Stubs, name);

        private static string[] ZipEntries(string zip)
        {
            using (var archive = new ZipArchive(File.OpenRead(zip), ZipArchiveMode.Read))
            {
                return archive.Entries.Select(entry => entry.FullName).Where(name => !name.EndsWith("/")).OrderBy(name => name).ToArray();
            }
        }

        // Backup (the toolbox's ActionButton16, AppConfig.SettingsActions ShowBackupDialog: new BackupForm().ShowDialog()):
        // the tool folder is copied to a temporary folder, then the data folder and that copy are
        // zipped into the chosen folder.
        [Fact]
        public void BackupZipsTheDataIntoTheChosenFolder()
        {
            string data = Folder("screens-data");
            File.WriteAllText(Path.Combine(data, "settings.xml"), "<settings />");
            string tool = Folder("screens-tool");
            File.WriteAllText(Path.Combine(tool, "tool.ini"), "a=1");
            Directory.CreateDirectory(Path.Combine(tool, "sub"));
            File.WriteAllText(Path.Combine(tool, "sub", "log.txt"), "log");
            string target = Folder(Path.Combine(Path.GetTempPath(), "screens-backup-target"));
            Repo.WriteStrings(new Dictionary<uint, string>
            {
                [1574087240u] = "/screens-tool", [2085986582u] = "/screens-tool",
                [317955860u] = "/screens-tool-copy", [3198688795u] = "/screens-tool-copy", [1780335388u] = "/screens-tool-copy", [2476701999u] = "/screens-tool-copy",
                [653436139u] = "/screens-data", [3441832553u] = "/screens-data",
                [2531374897u] = "/backup.zip", [970488333u] = "/backup.zip",
            });
            made.Add(Path.Combine(Repo.ProgramDir, "screens-tool-copy"));

            Button backup = Ui.Field<Button>(OpenToolbox(), "ActionButton16");

            // Cancelling the folder choice closes the window and writes nothing.
            using (var dialogs = CommonDialogs(DialogResult.Cancel))
            {
                backup.PerformClick();
                Assert.Empty(dialogs.Messages);
            }
            Assert.Empty(Directory.GetFileSystemEntries(target));
            Assert.False(Directory.Exists(Path.Combine(Repo.ProgramDir, "screens-tool-copy")));

            using (var dialogs = CommonDialogs(DialogResult.OK, target))
            {
                backup.PerformClick();
                Assert.Contains(dialogs.Messages, text => text.Contains(target));
            }
            Assert.Equal(new[] { "settings.xml", "sub/log.txt", "tool.ini" }, ZipEntries(Path.Combine(target, "backup.zip")));
            Assert.False(Directory.Exists(Path.Combine(Repo.ProgramDir, "screens-tool-copy")));
        }

        // Checklist of nine lists (DownloadForm.55.2 ShowAboutDialog, a left-out version, opens it
        // as new CheckListForm() shown modal): the ticks are loaded from the settings XML on open and
        // saved into it on close; the two links at the bottom tick and untick all.
        [Fact]
        public void ChecklistLoadsTicksAndSavesThemOnClose()
        {
            // The loader reads StartupPath\Data\Settings.xml through a URI, where the backslash is a
            // separator; the saver's file names are hidden.
            string settings = Path.Combine(Folder("Data"), "Settings.xml");
            File.WriteAllText(settings, "<Settings><Setting Name=\"GetWindowsProductKey\" Value=\"disable\" /><Setting Name=\"GetOfficeProductKey\" Value=\"enable\" /></Settings>");
            var strings = new Dictionary<uint, string>
            {
                [2901833388u] = "/Data/Settings.xml", [1606386677u] = "/Data/Settings.xml", [2615426024u] = "//Setting",
                [2465810790u] = "GetWindowsProductKey", [95627865u] = "Windows key",
                [320906715u] = "Value", [3929478906u] = "Value", [3637720132u] = "enable", [3432539185u] = "disable",
            };
            foreach (uint key in new[] { 1678614721u, 1322565239u, 2369540854u, 2875480136u, 3001968713u })
            {
                strings[key] = "Name";
            }
            Repo.WriteStrings(strings);

            // Opens the checklist as its opener does, notes the first two ticks of the first list,
            // clicks the link and closes the window.
            bool[] OpenAndClick(string link)
            {
                bool[] loaded = null;
                using (var dialogs = new Ui.Dialogs(text => DialogResult.OK, modal =>
                {
                    var list = Ui.Field<CheckedListBox>(modal, "FirstList");
                    loaded = new[] { list.GetItemChecked(0), list.GetItemChecked(1) };
                    Ui.ClickLink(Ui.Field<LinkLabel>(modal, link));
                    // Closed after this handler returns, so that the timer answers what closing shows.
                    modal.BeginInvoke((Action)modal.Close);
                }))
                {
                    var form = new CheckListForm();
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog();
                    Assert.Empty(dialogs.Messages);
                }
                return loaded;
            }
            string Saved() => System.Xml.Linq.XDocument.Load(settings).Descendants("Setting")
                .First(node => (string)node.Attribute("Name") == "GetWindowsProductKey").Attribute("Value").Value;

            // Opened: the Windows key is unticked, the Office key ticked; tick all, close: saved as enabled.
            Assert.Equal(new[] { false, true }, OpenAndClick("checkEveryListLink"));
            Assert.Equal("enable", Saved());
            // Opened again: the Windows key is ticked now; untick all, close: saved as disabled.
            Assert.True(OpenAndClick("uncheckEveryListLink")[0]);
            Assert.Equal("disable", Saved());
        }

        // Portable-tools browser (the main window's installButton, DownloadForm.InstallButtonDownload OnInstallButtonClick,
        // opens it once the browser's folder holds its file and no newer one can be fetched):
        // typing selects the first tool that starts with the text; the Run button, Enter in the
        // search box and a double-click in the list each write the tool's script beside the program
        // and start the launcher there.
        [Fact]
        public void ToolsBrowserFindsAToolAndStartsItThroughTheLauncher()
        {
            string log = Path.Combine(Folder(Path.Combine(Path.GetTempPath(), "screens-launcher")), "log.txt");
            string script = Path.Combine(Repo.ProgramDir, "screens-launch.txt");
            made.Add(script);
            string tools = Folder("screens-tools");
            File.WriteAllText(Path.Combine(tools, "browser.exe"), "");
            string settings = Path.Combine(Repo.ProgramDir, "screens-settings.xml");
            string catalogue = Path.Combine(Repo.ProgramDir, "screens-catalogue.xml");
            made.Add(settings);
            made.Add(catalogue);
            File.WriteAllText(settings, "<settings />");
            File.WriteAllText(catalogue, "<tools><tool name=\"browser\" url=\"http://127.0.0.1:9/browser.exe\" file=\"/browser.exe\" /></tools>");
            Environment.SetEnvironmentVariable("STUBS_LOG", log);
            Repo.WriteStrings(new Dictionary<uint, string>
            {
                // What OnInstallButtonClick reads: the settings file, the tool catalogue and its entry
                // for the browser, the browser's folder and file.
                [461945573u] = "/screens-settings.xml", [1056635232u] = "setting", [458957236u] = "name", [45277806u] = "value",
                [736170991u] = "/screens-catalogue.xml", [3755959675u] = "tool", [1630606498u] = "name", [2795160567u] = "url", [1911253594u] = "file",
                [469049217u] = "browser", [434686039u] = "/screens-tools", [3938573207u] = "/screens-tools", [1077935485u] = "/screens-tools",
                [1678841306u] = "Autoruns", [1163569540u] = "HWiNFO", [4060617217u] = "HWMonitor",
                [3976422694u] = "/screens-tools", [3262732081u] = "/screens-launch.txt",
                [876767619u] = "cd ", [2393487329u] = "start ", [920636191u] = " /run",
                [831109085u] = ToStub("launcher"),
            });
            var main = new DownloadForm();
            using (new Ui.Dialogs(DialogResult.OK))
            {
                // As the loading window opens it; what its load shows on this machine is answered.
                main.Show();
                Assert.True(Ui.PumpUntil(() => main.Visible));
                Ui.Pump(1000);
            }

            var selected = new List<object>();
            using (var dialogs = new Ui.Dialogs(text => DialogResult.OK, modal =>
            {
                if (!(modal is MainForm4))
                {
                    return;
                }
                var search = Ui.Field<TextBox>(modal, "searchTextBox");
                var list = Ui.Field<ListBox>(modal, "toolListBox");
                search.Text = "hwm";
                selected.Add(list.SelectedItem);
                Ui.Field<Button>(modal, "runButton").PerformClick();
                Ui.Raise(search, "OnKeyDown", new KeyEventArgs(Keys.Return));
                search.Text = "AU";
                selected.Add(list.SelectedItem);
                Ui.Raise(list, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                modal.BeginInvoke((Action)modal.Close);
            }))
            {
                Ui.Field<Button>(main, "installButton").PerformClick();
                Assert.Empty(dialogs.Messages);
            }
            Assert.Equal(new object[] { "HWMonitor", "Autoruns" }, selected);
            Assert.True(Ui.PumpUntil(() => File.Exists(log) && File.ReadAllLines(log).Length == 3, 10000));
            Assert.Equal(new[] { "cd " + Repo.ProgramDir + "/screens-tools", "start " + Repo.ProgramDir + "/screens-tools/Autoruns /run" }, File.ReadAllLines(script));
        }

        /// <summary>
        /// Opens the restore window in an application domain of its own, where the program has no
        /// entry assembly: there Application.Restart, which ends a good restore, throws instead of
        /// starting the test host again (the window then shows that error and closes).
        /// </summary>
        public sealed class RestoreRun : MarshalByRefObject
        {
            public string[] Open(string zip)
            {
                // The toolbox's ActionButton17, AppConfig.SettingsActions ShowOptions: new HelpForm().ShowDialog().
                Button restore = Ui.Field<Button>(OpenToolbox(), "ActionButton17");
                using (var dialogs = CommonDialogs(DialogResult.OK, zip))
                {
                    restore.PerformClick();
                    return dialogs.Messages.ToArray();
                }
            }
        }

        // Restore (the window AppConfig.SettingsActions ShowOptions opens as HelpForm): the chosen zip is
        // unzipped under the program's folder, skipping entries that would land outside it, the
        // unzipped tools folder takes the place of the old one, and the settings the user had are
        // carried over into the new settings file.
        [Fact]
        public void RestoreUnzipsSwapsTheFolderAndKeepsTheSettings()
        {
            string source = Folder(Path.Combine(Path.GetTempPath(), "screens-restore-source"));
            string zip = Path.Combine(source, "restore.zip");
            File.WriteAllBytes(zip, LoopbackServer.Zip(new Dictionary<string, string>
            {
                ["Tools/new.txt"] = "new",
                ["settings.xml"] = "<Settings><Setting Name=\"Theme\" Value=\"light\" /><Setting Name=\"Added\" Value=\"1\" /></Settings>",
                ["../screens-escaped.txt"] = "outside",
            }));
            made.Add(Path.Combine(Repo.ProgramDir, "screens-escaped.txt"));
            Folder("screens-restore");
            string live = Folder("screens-tools-live");
            File.WriteAllText(Path.Combine(live, "old.txt"), "old");
            File.SetAttributes(Path.Combine(live, "old.txt"), FileAttributes.ReadOnly);
            string settings = Path.Combine(Repo.ProgramDir, "screens-settings.xml");
            made.Add(settings);
            File.WriteAllText(settings, "<Settings><Setting Name=\"Theme\" Value=\"dark\" /></Settings>");
            made.Add(Path.Combine(Repo.ProgramDir, "screens-made-a"));
            made.Add(Path.Combine(Repo.ProgramDir, "screens-made-b"));
            Repo.WriteStrings(new Dictionary<uint, string>
            {
                [955981029u] = "restore.zip", [2725110438u] = "Zip (*.zip)|*.zip", [2000801378u] = "/screens-restore", [1297757835u] = "Restored",
                [3048262350u] = "/screens-made-a", [2188272485u] = "/screens-made-a", [2430168001u] = "/screens-made-b", [2620224344u] = "/screens-made-b",
                [1347099839u] = "/screens-restore/Tools", [2217964141u] = "/screens-restore/Tools", [1388749407u] = "*",
                [2384482120u] = "/screens-tools-live", [1328092295u] = "/screens-tools-live", [972550487u] = "/screens-tools-live",
                // The settings file: the one the program reads (DownloadForm.LoadGlobalSetting) and the new one from the zip.
                [461945573u] = "/screens-settings.xml", [1792566758u] = "/screens-settings.xml", [1122059324u] = "/screens-settings.xml", [2729794356u] = "/screens-settings.xml",
                [233573186u] = "/screens-restore/settings.xml", [618595405u] = "/screens-restore/settings.xml", [2458264084u] = "/screens-restore/settings.xml",
                [1056635232u] = "Setting", [458957236u] = "Name", [45277806u] = "Value",
                [2842314910u] = "Theme", [1518684088u] = "Theme",
            });

            AppDomain domain = AppDomain.CreateDomain("restore", null, AppDomain.CurrentDomain.SetupInformation);
            string[] messages;
            try
            {
                var run = (RestoreRun)domain.CreateInstanceAndUnwrap(typeof(RestoreRun).Assembly.FullName, typeof(RestoreRun).FullName);
                messages = run.Open(zip);
            }
            finally
            {
                AppDomain.Unload(domain);
            }

            Assert.Equal("Restored", messages[0]);
            Assert.Contains("Restart", messages[1]);
            Assert.Equal(new[] { "new.txt" }, Directory.GetFiles(live).Select(Path.GetFileName).ToArray());
            Assert.False(Directory.Exists(Path.Combine(Repo.ProgramDir, "screens-restore", "Tools")));
            Assert.False(File.Exists(Path.Combine(Repo.ProgramDir, "screens-escaped.txt")));
            var kept = System.Xml.Linq.XDocument.Load(settings).Descendants("Setting").Select(node => (string)node.Attribute("Name") + "=" + (string)node.Attribute("Value"));
            Assert.Equal(new[] { "Theme=dark", "Added=1" }, kept);
        }

        // Input dialog (ticking the toolbox's backupCheck runs AppConfig.SettingsActions ExportData, which opens
        // InputDialog while the password file still holds the no-password marker, and unticks the
        // option when the dialog's box comes back empty): closing before the password is typed twice
        // unticks it; typing it twice writes its hash into the password file and keeps it ticked.
        [Fact]
        public void InputDialogAnswersEmptyUntilThePasswordIsSet()
        {
            string passwordFile = Path.Combine(Repo.ProgramDir, "screens-password.txt");
            made.Add(passwordFile);
            File.WriteAllText(passwordFile, "no password\n");
            Repo.WriteStrings(new Dictionary<uint, string>
            {
                // The password file as ExportData, the dialog and the start's Program.Main name it,
                // and its no-password marker.
                [3887488982u] = "/screens-password.txt", [3120268611u] = "/screens-password.txt",
                [3565257387u] = "/screens-password.txt", [3111441230u] = "/screens-password.txt",
                [1335968844u] = "no password", [85311065u] = "no password", [3400505314u] = "no password",
            });
            CheckBox option = Ui.Field<CheckBox>(OpenToolbox(), "backupCheck");

            bool Answer(params string[] typed)
            {
                using (var dialogs = new Ui.Dialogs(text => DialogResult.OK, modal =>
                {
                    var box = Ui.Field<TextBox>(modal, "PasswordBox");
                    foreach (string text in typed)
                    {
                        box.Text = text;
                        Ui.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
                    }
                    if (modal.Visible)
                    {
                        Ui.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Escape));
                    }
                }))
                {
                    option.Checked = true;
                    Assert.Empty(dialogs.Messages);
                    return option.Checked;
                }
            }

            Assert.False(Answer("secret"));
            Assert.Equal("no password", File.ReadAllLines(passwordFile)[0]);
            Assert.True(Answer("secret", "secret"));
            Assert.True(PasswordHasher.Verify("secret", File.ReadAllLines(passwordFile)[0]));
        }
    }
}
