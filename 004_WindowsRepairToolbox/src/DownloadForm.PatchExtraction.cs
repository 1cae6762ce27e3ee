/*
 * Unpacks downloaded archives and arranges their contents under the application's startup folder,
 * using handlers shaped like BackgroundWorker DoWork events that ignore their sender and
 * arguments. Every path is the startup folder joined to a string from Module, so that folder is
 * the state all methods share. ExtractZipEntries runs the longest chain: it extracts an archive,
 * moves matching files, copies one file, drives a hidden command process and waits on a named
 * process, then moves matching folders. The patch methods pick their archive and target by whether
 * Windows is 64-bit. Two small helpers test text against file endings or an endpoint's address.
 */
using Ionic.Zip;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private sealed partial class HandlerCache
    {
        /// <summary>
        /// Each step depends on the one before it: the file moves need the extracted files, and the
        /// folder moves run only after the wait loop ends, so an exception in any step skips
        /// everything after it.
        /// </summary>
        internal void ExtractZipEntries(object sender, DoWorkEventArgs e)
        {
            // Paths are built by plain string concatenation, not Path.Combine.
            using (var zip = ZipFile.Read(Application.StartupPath + Module.bq<string>(724771331u)))
            using (var enumerator = zip.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Entries are extracted one at a time into the same target folder, keeping
                    // their stored relative paths.
                    enumerator.Current.Extract(Application.StartupPath + Module.bn<string>(2833079850u));
                }
            }

            // GetFiles uses the second Module string as a search pattern over the top folder only,
            // so only matching names are moved.
            var files =
                new DirectoryInfo(Application.StartupPath + Module.br<string>(3514628188u)).GetFiles(Module.bp<string>(1573340845u));
            for (var fileIndex = 0; fileIndex < files.Length; fileIndex++)
            {
                var fileInfo = files[fileIndex];
                File.Move(Application.StartupPath + Module.bp<string>(2822769392u) + fileInfo,
                    Application.StartupPath + Module.br<string>(2739572900u));
            }

            // The third argument true lets the copy overwrite an existing destination file instead
            // of throwing.
            File.Copy(Application.StartupPath + Module.bq<string>(1830025392u),
                Application.StartupPath + Module.br<string>(2257121296u), true);

            // Hiding the window, skipping shell execute and redirecting input lets the commands
            // below be written straight into the process.
            var process = new Process();
            process.StartInfo.FileName = Module.bn<string>(1568030301u);
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardInput = true;
            process.Start();
            process.BeginOutputReadLine();
            var standardInput = process.StandardInput;
            // Two command lines go to the process's standard input; the first ends with the same
            // folder string the files were just moved out of.
            standardInput.WriteLine(Module.bp<string>(4114786283u) + Application.StartupPath + Module.br<string>(3514628188u));
            standardInput.WriteLine(Module.bp<string>(3962861608u));
            // The one-second pause gives those commands time to start before the process check
            // below.
            Thread.Sleep(1000);

            // Blocks this worker until IsProcessRunning returns false for the name; each pass
            // spins about two seconds in 1 ms sleeps, so the check runs roughly every two seconds.
            // TimeSpan.Seconds is only the seconds component, which equals whole elapsed seconds
            // while the span stays under a minute.
            while (IsProcessRunning(Module.bp<string>(2008848614u)))
            {
                var startTime = DateTime.Now;
                var currentTime = DateTime.Now;
                while (currentTime.Subtract(startTime).Seconds < 2)
                {
                    Thread.Sleep(1);
                    currentTime = DateTime.Now;
                }
            }

            // Close frees the Process object's resources; it does not end the started process.
            process.Close();
            var directoryInfoRoot = new DirectoryInfo(Application.StartupPath + Module.bp<string>(846507069u));
            // Only top-level folders matching the pattern are moved, each by Directory.Move to the
            // same target path.
            var directories = directoryInfoRoot.GetDirectories(Module.bq<string>(3866442271u), SearchOption.TopDirectoryOnly);
            for (var directoryIndex = 0; directoryIndex < directories.Length; directoryIndex++)
            {
                var directoryInfo = directories[directoryIndex];
                Directory.Move(Application.StartupPath + Module.bo<string>(1079346036u) + directoryInfo,
                    Application.StartupPath + Module.bp<string>(1645872925u));
            }
        }

        internal void ExtractZipFile(object sender, DoWorkEventArgs e)
        {
            using (var zip = ZipFile.Read(Application.StartupPath + Module.bn<string>(1075572308u)))
            using (var enumerator = zip.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Extract(Application.StartupPath + Module.bo<string>(2069044034u));
                }
            }
        }

        internal void UnpackStartButton4Archive(object sender, DoWorkEventArgs e)
        {
            using (var zip = ZipFile.Read(Application.StartupPath + Module.bp<string>(3317674928u)))
            using (var enumerator = zip.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Extract(Application.StartupPath + Module.bo<string>(3180661644u));
                }
            }
        }

        internal void ExtractZipFileAlt(object sender, DoWorkEventArgs e)
        {
            using (var zip = ZipFile.Read(Application.StartupPath + Module.bo<string>(2789733448u)))
            using (var enumerator = zip.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Extract(Application.StartupPath + Module.bn<string>(3297209844u));
                }
            }
        }

        internal string GetStringValue(object value)
        {
            // Throws NullReferenceException when value is null.
            return value.ToString();
        }

        /// <summary>
        /// Checks the end of the name against seven endings with ordinal, case-insensitive matching
        /// and returns true at the first hit; a name differing from an ending only in letter case
        /// still matches, and a null name throws.
        /// </summary>
        internal bool HasSkippedExtension(string fileName)
        {
            if (fileName.EndsWith(Module.bq<string>(1952003740u), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (fileName.EndsWith(Module.bo<string>(3808186290u), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (fileName.EndsWith(Module.bq<string>(4160476562u), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (fileName.EndsWith(Module.bp<string>(3416179953u), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (fileName.EndsWith(Module.bq<string>(3694386328u), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (fileName.EndsWith(Module.bp<string>(2760161967u), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return fileName.EndsWith(Module.bo<string>(1256396981u), StringComparison.OrdinalIgnoreCase);
        }

        internal void ApplyX64Patch(object sender, DoWorkEventArgs e)
        {
            // Environment.Is64BitOperatingSystem reports on Windows, not on this process, so a
            // 32-bit process on 64-bit Windows still takes this branch. Both branches read the
            // same archive and differ only in target folder and in the file moved afterwards.
            if (Environment.Is64BitOperatingSystem)
            {
                using (var zip = ZipFile.Read(Application.StartupPath + Module.br<string>(2964259407u)))
                using (var enumerator = zip.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        enumerator.Current.Extract(Application.StartupPath + Module.bo<string>(3958428242u));
                    }
                }

                // File.Move in .NET Framework has no overwrite option and throws IOException when
                // the destination already exists.
                File.Move(Application.StartupPath + Module.bq<string>(2712128265u),
                    Application.StartupPath + Module.bp<string>(3113557188u));
            }
            else
            {
                using (var zip = ZipFile.Read(Application.StartupPath + Module.br<string>(2964259407u)))
                using (var enumerator = zip.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        enumerator.Current.Extract(Application.StartupPath + Module.br<string>(3346776629u));
                    }
                }

                File.Move(Application.StartupPath + Module.br<string>(1580541030u),
                    Application.StartupPath + Module.br<string>(746130049u));
            }
        }

        internal void ApplyX86Patch(object sender, DoWorkEventArgs e)
        {
            // Unlike ApplyX64Patch, each branch reads its own archive, and every entry gets a
            // password before it is extracted.
            if (Environment.Is64BitOperatingSystem)
            {
                using (var zip = ZipFile.Read(Application.StartupPath + Module.bq<string>(1482366535u)))
                using (var enumerator = zip.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var current = enumerator.Current;
                        // The password is set on each entry right before its Extract, so it covers
                        // that entry's decryption; both branches use the same Module string.
                        current.Password = Module.bn<string>(1935721913u);
                        current.Extract(Application.StartupPath + Module.bo<string>(1156511909u));
                    }
                }

                File.Move(Application.StartupPath + Module.bn<string>(4027836589u),
                    Application.StartupPath + Module.bq<string>(2034592717u));
            }
            else
            {
                using (var zip = ZipFile.Read(Application.StartupPath + Module.bp<string>(4286313093u)))
                using (var enumerator = zip.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var current = enumerator.Current;
                        current.Password = Module.bn<string>(1935721913u);
                        current.Extract(Application.StartupPath + Module.br<string>(3367455148u));
                    }
                }

                File.Move(Application.StartupPath + Module.bp<string>(3869403796u),
                    Application.StartupPath + Module.bo<string>(3242513281u));
            }
        }
    }

    private sealed class AddressFilter
    {
        /// <summary>
        /// Must be set before MatchesRemoteAddress is called, or the call throws.
        /// </summary>
        public IPEndPoint RemoteEndPoint;

        /// <summary>
        /// Only the address is used, not the port: its text form, dotted for IPv4, followed by a
        /// fixed suffix must appear somewhere in text, and a null text throws.
        /// </summary>
        internal bool MatchesRemoteAddress(string text)
        {
            return text.Contains(RemoteEndPoint.Address.ToString() + Module.br<string>(580701897u));
        }
    }
}
