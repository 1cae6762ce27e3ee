using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>
    /// The start-up (Program.StartupAndCountdown.cs): Program.Main, run in the test host through the program's entry
    /// point with its data files in the program's folder, and the windows it opens, clicked as a
    /// user would. A window that exits the program calls Application.Exit: a watch window, the
    /// first open form, records each such call and cancels it, so the test host goes on. Where the
    /// program's end is the job (the main window closed, an update taken), the program runs as a
    /// process and its windows are reached through the display (Ui.Screen).
    /// </summary>
    public class StartTests : IDisposable
    {
        private const uint RequiredFile = 386787313u;
        private const uint PasswordFile = 3565257387u;
        private const uint SettingsFile = 461945573u;
        private const uint AgreementMarker = 3887037729u;

        /// <summary>The hidden names that the start-up reads, pointed at this machine.</summary>
        private static readonly Dictionary<uint, string> Names = new Dictionary<uint, string>
        {
            [RequiredFile] = "/StartTests.required",
            [PasswordFile] = "/StartTests.password",
            [3570758716u] = "/StartTests.password",            // the password file, as LoginForm reads it
            [3400505314u] = "no password",                     // the first line that means no password
            [SettingsFile] = "/StartTests.settings",
            [1056635232u] = "setting",                         // the settings file's elements
            [458957236u] = "name",
            [45277806u] = "value",
            [83150140u] = "notice",                            // the notice setting as Main reads it
            [2842314910u] = "notice",                          // and as NoticeForm writes it
            [386540908u] = "accepted",                         // its value once accepted, as Main compares it
            [1395587449u] = "accepted",                        // and as NoticeForm writes it
            [AgreementMarker] = "/StartTests.agreed",          // the agreement's marker, as LoginForm checks it
            [179193041u] = "/StartTests.agreed",               // and as AgreementForm creates it
            [2112632238u] = "wrong password",
            [2428540602u] = "Start in ",                       // the countdown's button: "Start in 5 s", ...
            [2163431943u] = " s",
        };

        private Ui.ExitWatch exits;

        public StartTests()
        {
            Repo.WriteStrings(Names);
            CountdownForm.IsCountdownActive = false;
            DownloadForm.settingValue = null;
        }

        public void Dispose()
        {
            Ui.DisposeOpenForms();
            Repo.Remove(new[] { Path.GetDirectoryName(Run) });
            foreach (uint id in new[] { RequiredFile, PasswordFile, SettingsFile, AgreementMarker })
            {
                File.Delete(ProgramFile(id));
            }
            Repo.WriteStrings(new Dictionary<uint, string>());
        }

        private static string ProgramFile(uint id) => Repo.ProgramDir + Names[id];

        /// <summary>The data files as the program ships them, with the password file's first line and the notice setting given.</summary>
        private static void WriteDataFiles(string passwordLine, string noticeSetting)
        {
            File.WriteAllText(ProgramFile(RequiredFile), "");
            File.WriteAllText(ProgramFile(PasswordFile), passwordLine == null ? "" : passwordLine + "\n");
            File.WriteAllText(ProgramFile(SettingsFile),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<settings>\n  <setting name=\"notice\" value=\"" + noticeSetting + "\" />\n</settings>\n");
        }

        /// <summary>
        /// Runs the program's Main, with a new exit watch. Each step is tried in its message loop
        /// until it answers true; after the last one, a failed assertion or 30 s, every window is
        /// closed and the loop ends.
        /// </summary>
        private void RunMain(params Func<bool>[] steps)
        {
            exits = new Ui.ExitWatch();
            exits.Show();
            int next = 0;
            bool busy = false;
            ExceptionDispatchInfo failure = null;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // A step that opens a message box runs a loop of its own, in which this timer
                    // ticks again: the step is not tried twice.
                    if (busy)
                    {
                        return;
                    }
                    busy = true;
                    try
                    {
                        while (next < steps.Length && steps[next]())
                        {
                            next++;
                        }
                    }
                    catch (Exception ex)
                    {
                        failure = ExceptionDispatchInfo.Capture(ex);
                    }
                    busy = false;
                    if (failure != null || next == steps.Length || watch.ElapsedMilliseconds > 30000)
                    {
                        timer.Stop();
                        Application.ExitThread();
                    }
                };
                timer.Start();
                typeof(CountdownForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            failure?.Throw();
            Assert.True(next == steps.Length, "the start stopped before step " + (next + 1));
        }

        private static T Shown<T>() where T : Form => Ui.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible);

        /// <summary>The exit requests made before the last WhenShown step acted.</summary>
        private int exitsBefore;

        /// <summary>
        /// A step that waits for a window of that type to show, notes the exit requests so far
        /// (exitsBefore), then does what it is given with the window.
        /// </summary>
        private Func<bool> WhenShown<T>(Action<T> act) where T : Form => () =>
        {
            T form = Shown<T>();
            if (form == null)
            {
                return false;
            }
            exitsBefore = exits.Requests;
            act(form);
            return true;
        };

        private static void Click(Form form, string button) => Ui.Field<Button>(form, button).PerformClick();

        /// <summary>Types the password into the login window and clicks its OK button.</summary>
        private static void LogIn(string password)
        {
            LoginForm login = Shown<LoginForm>();
            Ui.Field<TextBox>(login, "passwordTextBox").Text = password;
            Click(login, "okButton");
        }

        /// <summary>A password file as the set-password dialog writes it (a low cost keeps the test fast).</summary>
        private static string PasswordHash(string password) => PasswordHasher.HashWithSalt(password, PasswordHasher.GenerateSalt(4));

        [Fact]
        public void StartWithoutPasswordCountsDownThenLoadsTheMainWindow()
        {
            WriteDataFiles("no password", "accepted");
            bool loaded = false;
            using (new Ui.Dialogs(DialogResult.OK))
            {
                RunMain(
                    () => Shown<CountdownForm>() != null,
                    () =>
                    {
                        // The main window's load shows message boxes, whose loops this step runs in:
                        // the step ends once the load is over and the loading window has hidden.
                        if (Shown<DownloadForm>() == null || Shown<ProgressForm>() != null)
                        {
                            return false;
                        }
                        // The loading window opened the main window and hid; so did the countdown.
                        loaded = Ui.OpenForms.Any(form => form is ProgressForm && !form.Visible) && Shown<CountdownForm>() == null;
                        return true;
                    });
            }
            Assert.True(loaded);
            Assert.False(CountdownForm.IsCountdownActive);
        }

        [Fact]
        public void TheCountdownsButtonClickedAtItsLastSecondOpensOneMainWindow()
        {
            WriteDataFiles("no password", "accepted");
            // The load's messages are read for a fifth of a second each, so the load lasts more than a
            // second.
            using (new Ui.Dialogs(text => { System.Threading.Thread.Sleep(200); return DialogResult.OK; }))
            {
                // Clicked when it shows 0, a second before the countdown would click it.
                ClickAtTheLastSecondAndSeeOneMainWindow("primaryButton", () => { });
            }
        }

        /// <summary>
        /// Runs Main, clicks the countdown's button when it shows 0 (after the step given) and waits
        /// until the load is over, with one main window open.
        /// </summary>
        private void ClickAtTheLastSecondAndSeeOneMainWindow(string button, Action beforeTheClick)
        {
            RunMain(
                () =>
                {
                    CountdownForm countdown = Shown<CountdownForm>();
                    if (countdown == null || Ui.Field<Button>(countdown, "primaryButton").Text != "Start in 0 s")
                    {
                        return false;
                    }
                    beforeTheClick();
                    Click(countdown, button);
                    return true;
                },
                () =>
                {
                    if (Shown<DownloadForm>() == null || Shown<ProgressForm>() != null)
                    {
                        return false;
                    }
                    Assert.Single(Ui.OpenForms.OfType<DownloadForm>());
                    return true;
                });
        }

        [Fact]
        public void LiteStartFromTheCountdownsSecondButton()
        {
            WriteDataFiles("no password", "accepted");
            // Clicked when it shows 0, a second before the countdown's last tick clicks the start
            // button. The load's first message is answered once that second is over, so the tick
            // comes during the load with the countdown shown (while a message is open, the
            // countdown is disabled and the tick's click does nothing).
            var clicked = new System.Diagnostics.Stopwatch();
            using (new Ui.Dialogs(text =>
            {
                while (clicked.IsRunning && clicked.ElapsedMilliseconds < 1100)
                {
                    System.Threading.Thread.Sleep(10);
                }
                return DialogResult.OK;
            }))
            {
                ClickAtTheLastSecondAndSeeOneMainWindow("secondaryButton", clicked.Start);
            }
            Assert.True(CountdownForm.IsCountdownActive);
        }

        [Fact]
        public void LoginRefusesAWrongPasswordAndTheRightOneGoesThroughTheAgreement()
        {
            WriteDataFiles(PasswordHash("secret"), "accepted");
            using (var dialogs = new Ui.Dialogs(DialogResult.OK))
            {
                RunMain(
                    WhenShown<LoginForm>(login => LogIn("guess")),
                    () =>
                    {
                        // Refused: the message, then the program exits.
                        Assert.Contains("wrong password", dialogs.Messages);
                        Assert.Equal(exitsBefore + 1, exits.Requests);
                        Assert.Null(Shown<AgreementForm>());
                        LogIn("secret");
                        return true;
                    },
                    // The agreement's marker is missing: the agreement comes first.
                    WhenShown<AgreementForm>(agreement =>
                    {
                        Assert.Null(Shown<LoginForm>());
                        Click(agreement, "acceptButton");
                    }),
                    () => Shown<AppConfig>() != null && Shown<AgreementForm>() == null);
            }
            Assert.True(File.Exists(ProgramFile(AgreementMarker)));
        }

        [Fact]
        public void LoginWithTheAgreementDoneOpensAppConfigAndADeclinedAgreementExits()
        {
            WriteDataFiles(PasswordHash("secret"), "accepted");
            File.WriteAllText(ProgramFile(AgreementMarker), "");
            using (new Ui.Dialogs(DialogResult.OK))
            {
                RunMain(
                    WhenShown<LoginForm>(login => LogIn("secret")),
                    () => Shown<AppConfig>() != null && Shown<AgreementForm>() == null);

                File.Delete(ProgramFile(AgreementMarker));
                RunMain(
                    WhenShown<LoginForm>(login => LogIn("secret")),
                    WhenShown<AgreementForm>(agreement => Click(agreement, "declineButton")),
                    () => exits.Requests == exitsBefore + 1 && Shown<AppConfig>() == null);
            }
            Assert.False(File.Exists(ProgramFile(AgreementMarker)));
        }

        [Fact]
        public void NoticeAcceptedIsStoredAndTheCountdownFollows()
        {
            WriteDataFiles("no password", "ask");
            using (new Ui.Dialogs(DialogResult.OK))
            {
                RunMain(
                    WhenShown<NoticeForm>(notice =>
                    {
                        Assert.Null(Shown<CountdownForm>());
                        Click(notice, "acceptButton");
                    }),
                    () => Shown<CountdownForm>() != null && Shown<NoticeForm>() == null);
            }
            Assert.Contains("<setting name=\"notice\" value=\"accepted\" />", File.ReadAllText(ProgramFile(SettingsFile)));
        }

        [Fact]
        public void NoticeDeclinedExits()
        {
            WriteDataFiles("no password", "ask");
            using (new Ui.Dialogs(DialogResult.OK))
            {
                RunMain(
                    WhenShown<NoticeForm>(notice => Click(notice, "exitButton")),
                    () => exits.Requests == exitsBefore + 1 && Shown<CountdownForm>() == null);
            }
            Assert.Contains("value=\"ask\"", File.ReadAllText(ProgramFile(SettingsFile)));
        }

        [Fact]
        public void WithoutTheRequiredFileTheProgramEndsSilently()
        {
            // The program's exe alone in a folder: its libraries come from the exe itself.
            string folder = Path.Combine(Path.GetTempPath(), "StartTests" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(folder);
            try
            {
                string exe = Path.Combine(folder, "WindowsRepairToolbox.exe");
                File.Copy(Repo.Output("004_WindowsRepairToolbox", "WindowsRepairToolbox.exe"), exe);
                var run = Repo.RunMono(exe, "");
                Assert.Equal((0, ""), run);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The folder of the program run as a process, laid out as the README's start lays it out.</summary>
        private static readonly string Run = Path.Combine(Path.GetTempPath(), "StartTests" + System.Diagnostics.Process.GetCurrentProcess().Id, "net48");

        /// <summary>
        /// Starts the program as a process as the README's start does: its data files copied beside
        /// its folder under the names it asks for, the programs it starts found through the caller's
        /// StubsOnPath. strings.txt gives the names that the test needs and those by which the
        /// settings accept the notice and title the main window "Toolbox here".
        /// </summary>
        private static System.Diagnostics.Process StartAsAProcess(IDictionary<uint, string> names)
        {
            Directory.CreateDirectory(Run);
            File.Copy(Repo.Output("004_WindowsRepairToolbox", "WindowsRepairToolbox.exe"), Run + "/WindowsRepairToolbox.exe", true);
            foreach (string file in Directory.GetFiles(Path.Combine(Repo.Root, "004_WindowsRepairToolbox", "data")))
            {
                File.Copy(file, Run + Path.GetFileName(file), true);
            }
            File.WriteAllText(Run + "<string " + SettingsFile + ">",
                "<settings>\n  <setting name=\"notice\" value=\"accepted\" />\n  <setting name=\"title\" value=\"Toolbox here\" />\n</settings>\n");
            File.WriteAllLines(Run + "/strings.txt", new[] { 1056635232u, 458957236u, 45277806u, 83150140u, 386540908u }
                .Select(id => id + "=" + Names[id]).Append("903542387=title").Concat(names.Select(pair => pair.Key + "=" + pair.Value)));
            var info = new System.Diagnostics.ProcessStartInfo("mono", "\"" + Run + "/WindowsRepairToolbox.exe\"") { UseShellExecute = false };
            info.EnvironmentVariables["MONO_WINFORMS_XIM_STYLE"] = "disabled";
            return System.Diagnostics.Process.Start(info);
        }

        /// <summary>
        /// Answers each dialog of the program with Enter (its default button) until the step finds
        /// what it waits for among the shown windows or the program has ended; false after a minute.
        /// </summary>
        private static bool AnswerDialogsUntil(System.Diagnostics.Process program, Func<Ui.Screen.Window[], bool> found)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 60000)
            {
                Ui.Screen.Window[] shown = Ui.Screen.Shown();
                if (program.HasExited || found(shown))
                {
                    return true;
                }
                foreach (Ui.Screen.Window dialog in shown.Where(window => window.Dialog))
                {
                    Ui.Screen.Enter(dialog.Id);
                }
                System.Threading.Thread.Sleep(500);
            }
            return false;
        }

        private static void EndIfRunning(System.Diagnostics.Process process)
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
        }

        [Fact]
        public void ClosingTheMainWindowEndsItsHelpersAndThenTheProgram()
        {
            // A helper under the name that the closing ends.
            string helper = "st" + System.Diagnostics.Process.GetCurrentProcess().Id;
            Directory.CreateDirectory(Run);
            File.Copy("/bin/sleep", Run + "/" + helper, true);
            using (new Repo.StubsOnPath())
            using (System.Diagnostics.Process running = System.Diagnostics.Process.Start(Run + "/" + helper, "60"))
            using (System.Diagnostics.Process program = StartAsAProcess(new Dictionary<uint, string> { [658363721u] = helper }))
            {
                try
                {
                    Ui.Screen.Window main = default;
                    Assert.True(AnswerDialogsUntil(program, shown => (main = shown.FirstOrDefault(window => window.Title == "Toolbox here")).Title != null));
                    Assert.False(program.HasExited, "the program ended before its main window showed");
                    Ui.Screen.Close(main.Id);
                    Assert.True(running.WaitForExit(20000), "the helper still runs");
                    Assert.True(program.WaitForExit(20000), "the program did not end");
                }
                finally
                {
                    EndIfRunning(program);
                    EndIfRunning(running);
                }
            }
        }

        [Fact]
        public void TakingTheUpdateThatTheLoadOffersStartsTheUpdaterAndEndsTheProgram()
        {
            using (var server = new LoopbackServer())
            using (var stubs = new Repo.StubsOnPath())
            {
                // The program's feed: a version above this one.
                server.Put("feed.xml", "<update><version>99.0</version></update>", "text/xml");
                var names = new Dictionary<uint, string>
                {
                    [3864822035u] = server.Url("feed.xml"),         // the feed, checked (HEAD, its type) and read
                    [2037396542u] = server.Url("feed.xml"),
                    [4195691276u] = "HEAD",
                    [1916165139u] = "text/xml",
                    [1374191476u] = "update",
                    [1476017023u] = "version",
                    [2424851260u] = "/updater",                     // the updater, beside the program, started by name
                    [1843558010u] = "tool",
                };
                Directory.CreateDirectory(Run);
                File.WriteAllText(Run + "/updater", "");
                using (System.Diagnostics.Process program = StartAsAProcess(names))
                {
                    try
                    {
                        // Enter takes the offer (Yes) and answers the other messages.
                        Assert.True(AnswerDialogsUntil(program, shown => false), "the program did not end");
                        Assert.Equal(new[] { "tool  (in " + Run + ")" }, stubs.Started());
                    }
                    finally
                    {
                        EndIfRunning(program);
                    }
                }
            }
        }

        [Fact]
        public void RestoreFromTheToolboxsHelpButtonEndsThisInstanceAndLeavesANewOne()
        {
            // The login takes the empty password; the agreement is done, so the toolbox window follows.
            Directory.CreateDirectory(Run);
            File.WriteAllText(Run + Names[PasswordFile], PasswordHash("") + "\n");
            File.WriteAllText(Run + Names[AgreementMarker], "");
            string zip = Path.GetDirectoryName(Run) + "/restore.zip";
            File.WriteAllBytes(zip, LoopbackServer.Zip(new Dictionary<string, string> { ["Tools/new.txt"] = "new" }));
            var names = new Dictionary<uint, string>
            {
                [PasswordFile] = Names[PasswordFile], [3570758716u] = Names[3570758716u], [AgreementMarker] = Names[AgreementMarker],
                [4118231235u] = "Log in",                           // the login window's OK button
                [955981029u] = "restore.zip",                       // the one archive the restore takes
                [2725110438u] = "Zip (*.zip)|*.zip",                // its file dialog's filter and title
                [3294328987u] = "Restore from",
            };
            // The program's instances: the processes that run its exe in its folder.
            System.Diagnostics.Process[] Instances() => System.Diagnostics.Process.GetProcesses().Where(process =>
            {
                try
                {
                    return File.ReadAllText("/proc/" + process.Id + "/cmdline").Contains(Run + "/WindowsRepairToolbox.exe");
                }
                catch (IOException)
                {
                    return false;
                }
            }).ToArray();
            // The windows shown before the program starts are not its own: an in-process test leaves
            // a toolbox window of an unloaded application domain.
            IntPtr[] others = Ui.Screen.Shown().Select(window => window.Id).ToArray();
            Ui.Screen.Window[] Own(Ui.Screen.Window[] shown) => shown.Where(window => !others.Contains(window.Id)).ToArray();
            using (new Repo.StubsOnPath())
            using (System.Diagnostics.Process program = StartAsAProcess(names))
            {
                try
                {
                    Ui.Screen.Window files = default;
                    Assert.True(AnswerDialogsUntil(program, shown => Own(shown).Any(window => Ui.Screen.Click(window.Id, "Log in"))), "no login window");
                    // The help button, once the toolbox window's load has shown its messages.
                    Assert.True(AnswerDialogsUntil(program, shown => Own(shown).All(window => !window.Dialog) && Own(shown).Any(window => Ui.Screen.Click(window.Id, "ActionButton17"))), "no toolbox window");
                    Assert.True(AnswerDialogsUntil(program, shown => (files = shown.FirstOrDefault(window => window.Title == "Restore from")).Title != null), "no file dialog");
                    Assert.False(program.HasExited, "the program ended before the restore's file dialog showed");
                    Ui.Screen.Type(files.Id, zip + "\r");
                    // The restore's message answered, this instance ends and the new one is left.
                    Assert.True(AnswerDialogsUntil(program, shown => false), "the first instance did not end");
                    Assert.Single(Instances());
                }
                finally
                {
                    foreach (System.Diagnostics.Process instance in Instances().Append(program))
                    {
                        EndIfRunning(instance);
                    }
                }
            }
        }

        [Fact]
        public void AnEmptyPasswordFileAsksForAPasswordThatNothingMatches()
        {
            WriteDataFiles(null, "accepted");
            using (var dialogs = new Ui.Dialogs(DialogResult.OK))
            {
                RunMain(
                    WhenShown<LoginForm>(login => LogIn("")),
                    () => dialogs.Messages.Count == 1 && exits.Requests == exitsBefore + 1 && Shown<AppConfig>() == null && Shown<AgreementForm>() == null);
            }
        }
    }
}
