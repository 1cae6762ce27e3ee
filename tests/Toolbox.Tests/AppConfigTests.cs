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
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        private readonly List<string> tools = new List<string>();

        public AppConfigTests()
        {
            CountdownForm.IsCountdownActive = false;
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
    }
}
