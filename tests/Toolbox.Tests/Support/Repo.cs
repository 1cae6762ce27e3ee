using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

// Windows Forms under Mono keeps one message queue per thread: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Toolbox.Tests
{
    /// <summary>Paths of the checkout, the programs' start as a process, and the strings.txt setting.</summary>
    internal static class Repo
    {
        public static readonly string Root = FindRoot();

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Directory.Build.props")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }

        public static string Stubs => Path.Combine(Root, "stubs");

        /// <summary>
        /// The program's folder (Application.StartupPath) when its code runs inside the tests: the
        /// test host's folder. Its files are read and written there.
        /// </summary>
        public static string ProgramDir => System.Windows.Forms.Application.StartupPath;

        public static string Output(string project, string exe)
        {
            string config = AppDomain.CurrentDomain.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
            return Path.Combine(Root, project, "bin", config, "net48", exe);
        }

        /// <summary>
        /// Starts an exe under mono with stubs/ first on PATH, types the input a line at a time as a
        /// user would (what a line starts gets time to start) and waits for the end.
        /// </summary>
        public static (int ExitCode, string Output) RunMono(string exe, string input, string workDir = null, int timeoutMs = 60000)
        {
            var info = new ProcessStartInfo("mono", "\"" + exe + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = workDir ?? Path.GetDirectoryName(exe),
            };
            info.EnvironmentVariables["PATH"] = Stubs + ":" + Environment.GetEnvironmentVariable("PATH");
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                foreach (string line in input.Split('\n').Where(line => line.Length > 0 || input.Length == 0))
                {
                    process.StandardInput.WriteLine(line);
                    process.StandardInput.Flush();
                    System.Threading.Thread.Sleep(400);
                }
                process.StandardInput.Close();
                Assert.True(process.WaitForExit(timeoutMs), "the program did not end");
                return (process.ExitCode, output.Result + error.Result);
            }
        }

        /// <summary>Writes a script (its first line names what runs it) and makes it executable.</summary>
        public static void WriteExecutable(string path, string text)
        {
            File.WriteAllText(path, text);
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }

        /// <summary>Removes each file or folder (with what it holds) that is there.</summary>
        public static void Remove(IEnumerable<string> paths)
        {
            foreach (string path in paths)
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
        }

        /// <summary>
        /// While it lives, the programs that the code starts by name are found through stubs/ (first
        /// on PATH), and the stand-ins log each start to a file of its own (STUBS_LOG).
        /// </summary>
        public sealed class StubsOnPath : IDisposable
        {
            private readonly string path = Environment.GetEnvironmentVariable("PATH");
            public readonly string Log = Path.GetTempFileName();

            public StubsOnPath()
            {
                Environment.SetEnvironmentVariable("PATH", Stubs + ":" + path);
                Environment.SetEnvironmentVariable("STUBS_LOG", Log);
            }

            /// <summary>What the stand-ins of the programs that were started have logged.</summary>
            public string[] Started() => File.ReadAllLines(Log);

            public void Dispose()
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("STUBS_LOG", null);
                File.Delete(Log);
            }
        }

        /// <summary>
        /// Writes strings.txt beside the program (here the test's folder) and makes Module read it
        /// again on its next call.
        /// </summary>
        public static void WriteStrings(IDictionary<uint, string> values)
        {
            File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "strings.txt"),
                values.Select(pair => pair.Key + "=" + pair.Value));
            typeof(Module).GetField("strings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
