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
    /// The main window DownloadForm (DownloadForm.FieldsAndSetup.cs with series 4), opened as the start chain opens it: the
    /// loading window ProgressForm shows it. Its data files lie in the program's folder under names
    /// that strings.txt gives; every message box that its load shows is answered OK. A window that
    /// ends the program calls Application.Exit: a watch window records and cancels each such call.
    /// </summary>
    public class DownloadFormTests : IDisposable
    {
        // The program's folder is shared by every test run on this machine: this run's files carry
        // its process id.
        internal static readonly string Prefix = "/DownloadFormTests." + Process.GetCurrentProcess().Id + ".";

        /// <summary>The hidden names that the window's load and close read, pointed at this machine.</summary>
        internal static readonly Dictionary<uint, string> Names = new Dictionary<uint, string>
        {
            [461945573u] = Prefix + "settings",        // the settings file (LoadGlobalSetting)
            [1056635232u] = "setting",
            [458957236u] = "name",
            [45277806u] = "value",
            [903542387u] = "title",                    // the saved window title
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
        };

        internal Ui.ExitWatch exits;

        public DownloadFormTests()
        {
            Repo.WriteStrings(Names);
            CountdownForm.IsCountdownActive = false;
            File.WriteAllText(ProgramFile(461945573u), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<settings />\n");
            File.WriteAllText(ProgramFile(736170991u), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<tools />\n");
            Directory.CreateDirectory(ProgramFile(308326786u));
            File.WriteAllText(ProgramFile(358806235u), "\n");
            // The helper tool prints one line and ends, as a scan with nothing to report.
            Repo.WriteExecutable(ProgramFile(693680115u), "#!/bin/sh\necho scanned\n");
            exits = new Ui.ExitWatch();
            exits.Show();
        }

        public void Dispose()
        {
            Ui.DisposeOpenForms();
            foreach (uint id in new[] { 461945573u, 736170991u, 358806235u, 693680115u })
            {
                File.Delete(ProgramFile(id));
            }
            Directory.Delete(ProgramFile(308326786u), true);
            Repo.WriteStrings(new Dictionary<uint, string>());
        }

        internal static string ProgramFile(uint id) => Repo.ProgramDir + Names[id];

        /// <summary>Writes strings.txt with the names given (the window's and a test's own) and the tools list (LoadConfig) with the tools given.</summary>
        internal static void WriteStringsAndTools(IDictionary<uint, string> names, IEnumerable<System.Xml.Linq.XElement> tools)
        {
            Repo.WriteStrings(names);
            File.WriteAllText(ProgramFile(736170991u), new System.Xml.Linq.XElement("tools", tools).ToString());
        }

        /// <summary>
        /// Shows the loading window as the countdown does; its Shown handler creates the main window
        /// and shows it, which runs the load. Returns the main window once the loading window has
        /// hidden itself.
        /// </summary>
        internal static DownloadForm OpenFromTheStartChain()
        {
            var loading = new ProgressForm();
            loading.Show();
            Assert.True(Ui.PumpUntil(() => !loading.Visible && Ui.OpenForms.OfType<DownloadForm>().Any(form => form.Visible), 60000), "the main window did not open");
            return Ui.OpenForms.OfType<DownloadForm>().Single();
        }

        [Fact]
        public void TheStartChainOpensTheWindowAndItsLoadRuns()
        {
            File.WriteAllText(ProgramFile(461945573u), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<settings>\n  <setting name=\"title\" value=\"Toolbox here\" />\n</settings>\n");
            using (new Ui.Dialogs(DialogResult.OK))
            {
                DownloadForm form = OpenFromTheStartChain();
                // The load went through to its end, with the saved title read back.
                Assert.Equal(100, ProgressForm.ProgressValue);
                Assert.Equal("Toolbox here", form.Text);
                Assert.Equal("Toolbox here", Ui.Find<TextBox>(form, "FilterTextBox").Text);
                // Each monitor's worker ran: a reading that failed (WMI answers nothing here) set
                // its flag and stopped its timer; one that worked left its timer running.
                Assert.True(Ui.PumpUntil(() => new[] { "cpuWorker", "memoryWorker", "loadWorker", "temperatureWorker", "diskWorker" }.All(name => Ui.Field<BackgroundWorker>(form, name) == null || !Ui.Field<BackgroundWorker>(form, name).IsBusy)));
                Ui.Pump(300);
                foreach (var pair in new[] { ("cpuFailed", "SensorPollTimer"), ("memoryFailed", "UiRefreshTimer"), ("loadFailed", "ClockTimer"), ("diskFailed", "AlarmCheckTimer"), ("temperatureFailed", "AlertTimer") })
                {
                    Assert.True(Ui.Field<bool>(form, pair.Item1) != Ui.Field<Timer>(form, pair.Item2).Enabled, pair.Item1);
                }
                Assert.True(Ui.Field<bool>(form, "memoryFailed"));
                Assert.True(Ui.Field<Timer>(form, "ShutdownTimer").Enabled);
                Assert.True(Ui.Field<Timer>(form, "AutoStartTimer").Enabled);
            }
        }

        [Fact]
        public void ClosingSavesTheNotesAndStopsTheCameraAndTheSensors()
        {
            // The notes open in a file, the camera running. (StartTests closes the window of the
            // program run as a process, which ends its helpers and then the program.)
            string notes = Repo.ProgramDir + Prefix + "notes.rtf";
            File.WriteAllText(notes, "");
            using (new Ui.Dialogs(DialogResult.OK))
            {
                try
                {
                    DownloadForm form = OpenFromTheStartChain();
                    Ui.SetField(form, "importPath", notes);
                    Ui.Field<RichTextBox>(form, "logBox").Text = "checked the disk";
                    var camera = new AForge.Video.DirectShow.VideoCaptureDevice("/dev/video0");
                    camera.Start();
                    Ui.SetField(form, "captureDevice", camera);
                    var sensors = Ui.Field<OpenHardwareMonitor.Hardware.Computer>(form, "hardwareComputer");
                    Assert.NotEmpty(sensors.Hardware);

                    form.Close();
                    Assert.Contains("checked the disk", File.ReadAllText(notes));
                    Assert.StartsWith("{\\rtf", File.ReadAllText(notes));
                    Assert.False(camera.IsRunning);
                    Assert.Empty(sensors.Hardware);
                }
                finally
                {
                    File.Delete(notes);
                }
            }
        }

        [Fact]
        public void ThePrintButtonShowsThePrintDialogAndThePagesGoThroughTheLog()
        {
            int dialogsShown = 0;
            using (new Ui.Dialogs(text => DialogResult.OK, modal => { dialogsShown++; modal.DialogResult = DialogResult.OK; }))
            {
                DownloadForm form = OpenFromTheStartChain();
                RichTextBox log = Ui.Field<RichTextBox>(form, "logBox");
                log.Text = string.Join("\n", Enumerable.Range(1, 130).Select(line => "log line " + line));
                ToolStripButton print = Ui.Field<ToolStripButton>(form, "PrintToolButton");
                Assert.Contains(print, Ui.Field<ToolStrip>(form, "MainToolStrip").Items.Cast<ToolStripItem>());

                // The button shows the print dialog; confirmed, it sends the log to the printer,
                // which this machine has none of.
                Assert.Throws<InvalidPrinterException>(() => print.PerformClick());
                Assert.Equal(1, dialogsShown);

                // The print job's pages, drawn as Mono prints them: on the PostScript page that its
                // printing makes through libgdiplus (Letter, 300 dpi, margins of an inch), one
                // Graphics for the job, each page saved in turn. Every line of the log is on a page.
                PrintDocument job = Ui.Field<PrintDocument>(form, "PrintJob");
                Type printing = typeof(PrintDocument).Assembly.GetType("System.Drawing.Printing.PrintingServicesUnix");
                const BindingFlags native = BindingFlags.NonPublic | BindingFlags.Static;
                string file = Path.GetTempFileName();
                object[] context = { file, 612, 792, 300.0, 300.0, IntPtr.Zero };
                printing.GetMethod("GdipGetPostScriptGraphicsContext", native).Invoke(null, context);
                using (var graphics = System.Drawing.Graphics.FromHdc((IntPtr)context[5]))
                {
                    Ui.Raise(job, "OnBeginPrint", new PrintEventArgs());
                    PrintPageEventArgs e;
                    int pages = 0;
                    do
                    {
                        e = new PrintPageEventArgs(graphics, new System.Drawing.Rectangle(100, 100, 650, 900), new System.Drawing.Rectangle(0, 0, 850, 1100), job.DefaultPageSettings);
                        Ui.Raise(job, "OnPrintPage", e);
                        printing.GetMethod("GdipGetPostScriptSavePage", native).Invoke(null, new[] { context[5] });
                    } while (e.HasMorePages && ++pages < 100);
                }
                // Each line shown on a page is one text run, [(l)5(o)-24(g )43(l)...]TJ: its strings.
                string[] printed = File.ReadLines(file).Where(line => line.EndsWith("TJ"))
                    .Select(line => string.Concat(System.Text.RegularExpressions.Regex.Matches(line, @"\((.*?)\)").Cast<System.Text.RegularExpressions.Match>().Select(run => run.Groups[1].Value))).ToArray();
                File.Delete(file);
                Assert.Equal(log.Lines, printed);
            }
        }

        [Fact]
        public void EveryControlTheCodeUsesIsCreatedAndEveryHandlerIsWired()
        {
            Type window = typeof(DownloadForm);
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase[] methods = window.GetNestedTypes(BindingFlags.NonPublic).Append(window)
                .SelectMany(type => type.GetMethods(all).Cast<MethodBase>().Concat(type.GetConstructors(all)))
                .Where(method => method.GetMethodBody() != null).ToArray();
            MethodInfo layout = window.GetMethod("InitializeComponent", BindingFlags.NonPublic | BindingFlags.Instance);
            // The fields that the code reads (ldfld, ldflda) and the methods that it makes delegates
            // of (ldftn), from the IL of every method but the layout's own.
            var read = new HashSet<FieldInfo>();
            var wired = new HashSet<MethodBase>();
            foreach (MethodBase method in methods)
            {
                byte[] il = method.GetMethodBody().GetILAsByteArray();
                for (int i = 0; i + 4 < il.Length; i++)
                {
                    bool field = il[i] == 0x7B || il[i] == 0x7C;
                    bool function = il[i] == 0xFE && il[i + 1] == 0x06 && i + 5 < il.Length;
                    if (!field && !function)
                    {
                        continue;
                    }
                    int token = BitConverter.ToInt32(il, function ? i + 2 : i + 1);
                    try
                    {
                        if (field && (token >> 24) == 0x04 && method != layout)
                        {
                            read.Add(window.Module.ResolveField(token));
                        }
                        else if (function && (token >> 24) == 0x06)
                        {
                            wired.Add(window.Module.ResolveMethod(token));
                        }
                    }
                    catch (ArgumentException)
                    {
                        // Bytes inside another instruction's operand.
                    }
                }
            }
            DownloadForm form;
            using (new Ui.Dialogs(DialogResult.OK))
            {
                form = new DownloadForm();
            }
            // What a layout creates: controls, toolbar items, timers, tooltips, dialogs, the print
            // job, the performance counters.
            var layoutTypes = new[] { typeof(Control), typeof(ToolStripItem), typeof(Timer), typeof(ToolTip), typeof(CommonDialog), typeof(PrintDocument), typeof(PerformanceCounter) };
            string[] missing = read
                .Where(field => field.DeclaringType == window && layoutTypes.Any(type => type.IsAssignableFrom(field.FieldType)))
                .Where(field => field.GetValue(form) == null)
                .Select(field => field.Name).ToArray();
            Assert.True(missing.Length == 0, string.Join(", ", missing));
            // Every handler of the window's controls (the signatures of Click, Load, FormClosing,
            // LinkClicked, MouseDown and KeyDown) is made a delegate of somewhere.
            var events = new[] { typeof(EventArgs), typeof(FormClosingEventArgs), typeof(LinkLabelLinkClickedEventArgs), typeof(MouseEventArgs), typeof(KeyEventArgs) };
            string[] unwired = methods
                .Where(method => method.DeclaringType == window && method.GetParameters().Length == 2
                    && method.GetParameters()[0].ParameterType == typeof(object) && events.Contains(method.GetParameters()[1].ParameterType))
                .Where(method => !wired.Contains(method))
                .Select(method => method.Name).ToArray();
            Assert.True(unwired.Length == 0, string.Join(", ", unwired));
            form.Dispose();
        }
    }
}
