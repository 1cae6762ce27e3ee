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
    /// The start-up (program.2.cs): Program.Main, run in the test host through the program's entry
    /// point with its data files in the program's folder, and the windows it opens, clicked as a
    /// user would. A window that exits the program calls Application.Exit: a watch window, the
    /// first open form, records each such call and cancels it, so the test host goes on.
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
            DownloadForm.installPath = null;
        }

        public void Dispose()
        {
            Ui.DisposeOpenForms();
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
                RunMain(
                    () =>
                    {
                        CountdownForm countdown = Shown<CountdownForm>();
                        if (countdown == null || Ui.Field<Button>(countdown, "primaryButton").Text != "Start in 0 s")
                        {
                            return false;
                        }
                        Click(countdown, "primaryButton");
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
        }

        [Fact]
        public void LiteStartFromTheCountdownsSecondButton()
        {
            WriteDataFiles("no password", "accepted");
            using (new Ui.Dialogs(DialogResult.OK))
            {
                RunMain(
                    WhenShown<CountdownForm>(countdown => Click(countdown, "secondaryButton")),
                    () => Shown<DownloadForm>() != null && Shown<ProgressForm>() == null && CountdownForm.IsCountdownActive);
            }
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
