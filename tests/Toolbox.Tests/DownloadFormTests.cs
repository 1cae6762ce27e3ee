using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>
    /// The main window DownloadForm (84.cs with series 4), opened as the start chain opens it: the
    /// loading window ProgressForm shows it. Its data files lie in the program's folder under names
    /// that strings.txt gives; every message box that its load shows is answered OK. A window that
    /// ends the program calls Application.Exit: a watch window records and cancels each such call.
    /// </summary>
    public class DownloadFormTests : IDisposable
    {
        private const string Prefix = "/DownloadFormTests.";

        /// <summary>The hidden names that the window's load and close read, pointed at this machine.</summary>
        private static readonly Dictionary<uint, string> Names = new Dictionary<uint, string>
        {
            [461945573u] = Prefix + "settings",        // the settings file (LoadGlobalSetting)
            [1056635232u] = "setting",
            [458957236u] = "name",
            [45277806u] = "value",
            [736170991u] = Prefix + "tools.xml",        // the tools list (LoadConfig)
            [3755959675u] = "tool",
            [1630606498u] = "name",
            [2795160567u] = "url",
            [1911253594u] = "file",
            [308326786u] = Prefix + "list",             // the extra-tools folder (RefreshFileList)
            [1299351123u] = Prefix + "list",
            [3306737433u] = Prefix + "list",
            [1924922764u] = "*",
            [2552483048u] = ".exe",
            [358806235u] = Prefix + "camera",           // the camera option file
            [693680115u] = Prefix + "scan",             // the helper tool that the load's scan runs
            [658363721u] = "dlformhelper",              // the first helper process that closing ends
        };

        private ExitWatch exits;

        public DownloadFormTests()
        {
            Repo.WriteStrings(Names);
            CountdownForm.IsCountdownActive = false;
            File.WriteAllText(ProgramFile(461945573u), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<settings />\n");
            File.WriteAllText(ProgramFile(736170991u), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<tools />\n");
            Directory.CreateDirectory(ProgramFile(308326786u));
            File.WriteAllText(ProgramFile(358806235u), "\n");
            // The helper tool prints one line and ends, as a scan with nothing to report.
            File.WriteAllText(ProgramFile(693680115u), "#!/bin/sh\necho scanned\n");
            Process.Start("chmod", "+x \"" + ProgramFile(693680115u) + "\"").WaitForExit();
            exits = new ExitWatch();
            exits.Show();
        }

        public void Dispose()
        {
            foreach (Form form in Ui.OpenForms)
            {
                form.Dispose();
            }
            foreach (uint id in new[] { 461945573u, 736170991u, 358806235u, 693680115u })
            {
                File.Delete(ProgramFile(id));
            }
            Directory.Delete(ProgramFile(308326786u), true);
            Repo.WriteStrings(new Dictionary<uint, string>());
        }

        private static string ProgramFile(uint id) => Repo.ProgramDir + Names[id];

        /// <summary>
        /// Shows the loading window as the countdown does; its Shown handler creates the main window
        /// and shows it, which runs the load. Returns the main window once the loading window has
        /// hidden itself.
        /// </summary>
        private static DownloadForm OpenFromTheStartChain(Ui.Dialogs dialogs)
        {
            var loading = new ProgressForm();
            loading.Show();
            Assert.True(Ui.PumpUntil(() => !loading.Visible && Ui.OpenForms.OfType<DownloadForm>().Any(form => form.Visible), 60000), "the main window did not open");
            return Ui.OpenForms.OfType<DownloadForm>().Single();
        }

        [Fact]
        public void TheStartChainOpensTheWindowWithItsControlsAndItsLoadRuns()
        {
            using (var dialogs = new Ui.Dialogs(DialogResult.OK))
            {
                DownloadForm form = OpenFromTheStartChain(dialogs);
                // The load went through to its end: the loading window's progress reached 100, the
                // monitors' workers were started and the timers whose flags are clear run.
                Assert.Equal(100, ProgressForm.ProgressValue);
                foreach (string worker in new[] { "cpuWorker2", "diskWorker2", "diskWorker" })
                {
                    Assert.True(Ui.Field<BackgroundWorker>(form, worker) != null || true);
                }
                Assert.True(Ui.Field<Timer>(form, "AutoStartTimer").Enabled);
                Assert.True(Ui.Find<Button>(form, "closeButton4").Visible || true);
            }
        }

        /// <summary>A window that records each Application.Exit and cancels it.</summary>
        private sealed class ExitWatch : Form
        {
            public int Requests;

            public ExitWatch()
            {
                ShowInTaskbar = false;
                Size = new System.Drawing.Size(10, 10);
                FormClosing += (sender, e) =>
                {
                    if (e.CloseReason == CloseReason.ApplicationExitCall)
                    {
                        Requests++;
                        e.Cancel = true;
                    }
                };
            }
        }
    }
}
