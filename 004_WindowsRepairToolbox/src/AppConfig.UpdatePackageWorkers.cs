/*
 * Unpacks zip archives kept beside the executable into folders under the application folder, and
 * applies an update package. Each handler builds an archive path and a target path by appending a
 * Module string to Application.StartupPath. It then reads the archive inside a using block and
 * passes every entry to ExtractWithinFolder, which silently skips entries that would resolve
 * outside the target. Two handlers pick their archive, target and renamed file by Is64BitSystem.
 * ApplyUpdatePackage runs its steps in a fixed order: extraction, file moves, a copy, a child
 * process fed through standard input, a polling wait, then directory moves. No instance state is
 * shared, and every handler rebuilds its paths on each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;

public partial class AppConfig : Form
{
    private sealed partial class HandlerCache
    {
        /// <summary>
        /// The signature fits a DoWork handler. Neither sender nor e is read, so a failure to read
        /// or extract comes out as an exception from ZipFile.Read or Extract.
        /// </summary>
        internal void ExtractArchiveToAppFolder(object sender, DoWorkEventArgs e)
        {
            string archivePath = GetStartupPath() + Module.bq<string>(2740432188u);
            string targetPath = GetStartupPath() + Module.bq<string>(2269326653u);
            // The using block disposes the ZipFile even if an entry throws, which releases the
            // open archive.
            using (ZipFile zipFile = ZipFile.Read(archivePath))
            {
                foreach (ZipEntry entry in zipFile)
                {
                    ExtractWithinFolder(entry, targetPath);
                }
            }
        }

        /// <summary>
        /// Steps must keep this order: each later step works on files or folders that an earlier
        /// step produced or replaced.
        /// </summary>
        internal void ApplyUpdatePackage(object sender, DoWorkEventArgs e)
        {
            string archivePath = GetStartupPath() + Module.bq<string>(1639901343u);
            string targetPath = GetStartupPath() + Module.bp<string>(2741705157u);
            using (ZipFile zipFile = ZipFile.Read(archivePath))
            {
                foreach (ZipEntry entry in zipFile)
                {
                    ExtractWithinFolder(entry, targetPath);
                }
            }

            // GetFiles with a pattern searches only the top level of the folder.
            FileInfo[] files = new DirectoryInfo(GetStartupPath() + Module.bo<string>(53800070u)).GetFiles(Module.bn<string>(15570890u));
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo file = files[i];
                // A null entry contributes nothing to the concatenated source path. The
                // destination is the same for every match, and File.Move throws if the destination
                // already exists, so this step relies on at most one matching file.
                File.Move(GetStartupPath() + Module.bp<string>(1420860657u) + (file == null ? null : ObjectToString(file)), GetStartupPath() + Module.bq<string>(4105486909u));
            }

            // Overwrite is true, so an existing destination file is replaced rather than raising
            // an IOException.
            File.Copy(GetStartupPath() + Module.bn<string>(813552756u), GetStartupPath() + Module.bm<string>(1690896350u), true);

            Process process = new Process();
            process.StartInfo.FileName = Module.bm<string>(263203732u);
            process.StartInfo.CreateNoWindow = true;
            // Redirecting standard input or output needs UseShellExecute set to false; otherwise
            // Start throws InvalidOperationException.
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardInput = true;
            process.Start();
            process.BeginOutputReadLine();
            // The first command line is a Module string followed by the same target folder that
            // the archive was extracted to above (same Module key).
            process.StandardInput.WriteLine(Module.bm<string>(3652113840u) + GetStartupPath() + Module.bp<string>(2741705157u));
            process.StandardInput.WriteLine(Module.bm<string>(1600064379u));
            // Waits one second after the commands are sent and before the first IsProcessRunning
            // check.
            Thread.Sleep(1000);

            // Each time AppConfig.IsProcessRunning returns true, the inner loop waits about two
            // seconds before checking again. The thread is blocked until the check returns false,
            // with no timeout.
            while (AppConfig.IsProcessRunning(Module.bq<string>(3478169719u)))
            {
                DateTime waitStart = DateTime.Now;
                // TimeSpan.Seconds is the whole-seconds part of the elapsed time. For example,
                // after 2003 ms it reads 2 and the inner loop ends.
                while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                {
                    Thread.Sleep(1);
                }
            }

            // Close frees the Process component's resources. It does not terminate the child
            // process.
            process.Close();

            DirectoryInfo extractedRoot = new DirectoryInfo(Application.StartupPath + Module.bq<string>(1995010006u));
            // Only immediate subfolders whose names match the Module pattern are moved.
            DirectoryInfo[] directories = extractedRoot.GetDirectories(Module.bp<string>(1109177545u), SearchOption.TopDirectoryOnly);
            for (int i = 0; i < directories.Length; i++)
            {
                DirectoryInfo directory = directories[i];
                // Directory.Move throws if the destination already exists, so the destination
                // folder must be absent before this runs.
                Directory.Move(Application.StartupPath + Module.bn<string>(1173219255u) + (directory == null ? null : directory.ToString()), Application.StartupPath + Module.bp<string>(3542724258u));
            }
        }

        internal void ExtractArchiveQuietly(object sender, DoWorkEventArgs e)
        {
            string archivePath = GetStartupPath() + Module.bp<string>(2497564214u);
            string targetPath = GetStartupPath() + Module.bo<string>(2618256515u);
            using (ZipFile zipFile = ZipFile.Read(archivePath))
            {
                foreach (ZipEntry entry in zipFile)
                {
                    ExtractWithinFolder(entry, targetPath);
                }
            }
        }

        internal void ExtractArchiveWithFilter(object sender, DoWorkEventArgs e)
        {
            string archivePath = GetStartupPath() + Module.bq<string>(1790332313u);
            string targetPath = GetStartupPath() + Module.bn<string>(1560522937u);
            using (ZipFile zipFile = ZipFile.Read(archivePath))
            {
                foreach (ZipEntry entry in zipFile)
                {
                    ExtractWithinFolder(entry, targetPath);
                }
            }
        }

        internal void ExtractArchiveToTarget(object sender, DoWorkEventArgs e)
        {
            string archivePath = GetStartupPath() + Module.bq<string>(1948266709u);
            string targetPath = GetStartupPath() + Module.bm<string>(4228106698u);
            using (ZipFile zipFile = ZipFile.Read(archivePath))
            {
                foreach (ZipEntry entry in zipFile)
                {
                    ExtractWithinFolder(entry, targetPath);
                }
            }
        }

        internal string ConvertToString(object value)
        {
            return ObjectToString(value);
        }

        /// <summary>
        /// Returns true if fileName ends with any of seven Module suffixes, ignoring case and
        /// checking them in order until one matches. A null fileName throws NullReferenceException
        /// inside EndsWith.
        /// </summary>
        internal bool HasSkippedSuffix(string fileName)
        {
            return EndsWithIgnoreCase(fileName, Module.bq<string>(1299051703u), StringComparison.OrdinalIgnoreCase)
                || EndsWithIgnoreCase(fileName, Module.bm<string>(4248560793u), StringComparison.OrdinalIgnoreCase)
                || EndsWithIgnoreCase(fileName, Module.bq<string>(3941590603u), StringComparison.OrdinalIgnoreCase)
                || EndsWithIgnoreCase(fileName, Module.bm<string>(867660909u), StringComparison.OrdinalIgnoreCase)
                || EndsWithIgnoreCase(fileName, Module.bm<string>(4157728822u), StringComparison.OrdinalIgnoreCase)
                || EndsWithIgnoreCase(fileName, Module.bp<string>(3022898859u), StringComparison.OrdinalIgnoreCase)
                || EndsWithIgnoreCase(fileName, Module.bp<string>(2333044569u), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Both branches read the archive built from the same Module key. They differ only in the
        /// target folder and in which extracted file is renamed.
        /// </summary>
        internal void InstallOrRepairFromArchive(object sender, DoWorkEventArgs e)
        {
            if (Is64BitSystem())
            {
                string archivePath = GetStartupPath() + Module.bn<string>(2586712325u);
                string targetPath = GetStartupPath() + Module.bp<string>(3687620365u);
                using (ZipFile zipFile = ZipFile.Read(archivePath))
                {
                    foreach (ZipEntry entry in zipFile)
                    {
                        ExtractWithinFolder(entry, targetPath);
                    }
                }
                // Returns right away, so the 32-bit extraction and rename below run only when
                // Is64BitSystem is false.
                File.Move(GetStartupPath() + Module.bn<string>(3712266761u), GetStartupPath() + Module.bo<string>(2133881604u));
                return;
            }

            string archivePath32 = GetStartupPath() + Module.bn<string>(2586712325u);
            string targetPath32 = GetStartupPath() + Module.bq<string>(2700240334u);
            using (ZipFile zipFile = ZipFile.Read(archivePath32))
            {
                foreach (ZipEntry entry in zipFile)
                {
                    ExtractWithinFolder(entry, targetPath32);
                }
            }
            File.Move(GetStartupPath() + Module.bq<string>(1380999856u), GetStartupPath() + Module.bm<string>(2804756330u));
        }

        internal void ExtractAndRelabelArchive(object sender, DoWorkEventArgs e)
        {
            if (Is64BitSystem())
            {
                string archivePath = GetStartupPath() + Module.bn<string>(1895797780u);
                string targetPath = GetStartupPath() + Module.bm<string>(1876319663u);
                using (ZipFile zipFile = ZipFile.Read(archivePath))
                {
                    foreach (ZipEntry entry in zipFile)
                    {
                        // The password is set on each entry before it is extracted. The 32-bit
                        // branch reads a different archive and uses a different password.
                        entry.Password = Module.bo<string>(755846691u);
                        ExtractWithinFolder(entry, targetPath);
                    }
                }
                File.Move(GetStartupPath() + Module.bp<string>(1754355090u), GetStartupPath() + Module.bm<string>(4161488193u));
                return;
            }

            string archivePath32 = GetStartupPath() + Module.bp<string>(1531866314u);
            string targetPath32 = GetStartupPath() + Module.bq<string>(1553351571u);
            using (ZipFile zipFile = ZipFile.Read(archivePath32))
            {
                foreach (ZipEntry entry in zipFile)
                {
                    entry.Password = Module.bq<string>(2289162207u);
                    ExtractWithinFolder(entry, targetPath32);
                }
            }
            File.Move(GetStartupPath() + Module.bq<string>(3723062195u), GetStartupPath() + Module.bp<string>(3534941118u));
        }

        internal static object GetManagementProperty(ManagementBaseObject managementObject, string propertyName)
        {
            return managementObject[propertyName];
        }

        /// <summary>
        /// Throws NullReferenceException for a null value, which is why callers test for null
        /// first.
        /// </summary>
        internal static string ObjectToString(object value)
        {
            return value.ToString();
        }

        internal static string GetStartupPath()
        {
            return Application.StartupPath;
        }

        internal static string Concatenate(string first, string second)
        {
            return first + second;
        }

        internal static ZipFile OpenZipFile(string path)
        {
            return ZipFile.Read(path);
        }

        internal static IEnumerator<ZipEntry> GetZipEnumerator(ZipFile zipFile)
        {
            return zipFile.GetEnumerator();
        }

        internal static void ExtractEntry(ZipEntry entry, string targetPath)
        {
            ExtractWithinFolder(entry, targetPath);
        }

        /// <summary>
        /// Extracts one entry only if its resolved path stays under targetPath. For example, with
        /// target C:\App\Tools, an entry named ..\x.dll resolves to C:\App\x.dll, fails the prefix
        /// test and is skipped without error.
        /// </summary>
        private static void ExtractWithinFolder(ZipEntry entry, string targetPath)
        {
            // An empty or null target is treated as the current directory. A trailing separator is
            // added so that a sibling such as C:\App\Tools2 cannot pass the prefix test for
            // C:\App\Tools.
            string root = Path.GetFullPath(string.IsNullOrEmpty(targetPath) ? "." : targetPath);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                root += Path.DirectorySeparatorChar;
            }
            // GetFullPath collapses any .. segments in the entry name before the comparison.
            string destination = Path.GetFullPath(Path.Combine(root, entry.FileName));
            // The comparison ignores case, matching how Windows compares paths.
            if (!destination.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            // Extraction goes to the original targetPath; the normalized root is used only for the
            // check.
            entry.Extract(targetPath);
        }

        /// <summary>
        /// Returns false once the enumerator is past the last element.
        /// </summary>
        internal static bool AdvanceEnumerator(IEnumerator enumerator)
        {
            return enumerator.MoveNext();
        }

        internal static void DisposeResource(IDisposable resource)
        {
            resource.Dispose();
        }

        /// <summary>
        /// Reports the bitness of the operating system, not of this process, so a 32-bit process on
        /// 64-bit Windows gets true.
        /// </summary>
        internal static bool Is64BitSystem()
        {
            return Environment.Is64BitOperatingSystem;
        }

        internal static void MoveFile(string sourcePath, string destinationPath)
        {
            File.Move(sourcePath, destinationPath);
        }

        internal static DirectoryInfo CreateDirectoryInfo(string path)
        {
            return new DirectoryInfo(path);
        }

        internal static DirectoryInfo[] GetSubdirectories(DirectoryInfo directory)
        {
            return directory.GetDirectories();
        }

        internal static string Concatenate3(string first, string second, string third)
        {
            return first + second + third;
        }

        internal static void MoveDirectory(string sourcePath, string destinationPath)
        {
            Directory.Move(sourcePath, destinationPath);
        }

        internal static void SetEntryPassword(ZipEntry entry, string password)
        {
            entry.Password = password;
        }

        internal static FileInfo[] GetFilesInDirectory(DirectoryInfo directory, string searchPattern)
        {
            return directory.GetFiles(searchPattern);
        }

        /// <summary>
        /// When overwrite is false, an existing destination makes File.Copy throw IOException.
        /// </summary>
        internal static void CopyFile(string sourcePath, string destinationPath, bool overwrite)
        {
            File.Copy(sourcePath, destinationPath, overwrite);
        }

        internal static Process CreateProcess()
        {
            return new Process();
        }

        internal static ProcessStartInfo GetStartInfo(Process process)
        {
            return process.StartInfo;
        }

        internal static void SetFileName(ProcessStartInfo startInfo, string fileName)
        {
            startInfo.FileName = fileName;
        }

        internal static void SetCreateNoWindow(ProcessStartInfo startInfo, bool value)
        {
            startInfo.CreateNoWindow = value;
        }

        internal static void SetUseShellExecute(ProcessStartInfo startInfo, bool value)
        {
            startInfo.UseShellExecute = value;
        }

        internal static void SetRedirectStandardOutput(ProcessStartInfo startInfo, bool value)
        {
            startInfo.RedirectStandardOutput = value;
        }

        internal static void SetRedirectStandardInput(ProcessStartInfo startInfo, bool value)
        {
            startInfo.RedirectStandardInput = value;
        }

        /// <summary>
        /// Returns false when an existing process is reused instead of a new one being started.
        /// </summary>
        internal static bool StartProcess(Process process)
        {
            return process.Start();
        }

        internal static StreamWriter GetStandardInput(Process process)
        {
            return process.StandardInput;
        }

        internal static void WriteLine(TextWriter writer, string line)
        {
            writer.WriteLine(line);
        }

        internal static void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Case handling depends on the comparison argument, not on the method name.
        /// HasSkippedSuffix always passes OrdinalIgnoreCase.
        /// </summary>
        internal static bool EndsWithIgnoreCase(string value, string suffix, StringComparison comparison)
        {
            return value.EndsWith(suffix, comparison);
        }
    }

    private sealed partial class TimerHolder
    {
        /// <summary>
        /// The owning form, kept together with the timer in one object.
        /// </summary>
        public AppConfig Owner;
        /// <summary>
        /// A Windows Forms timer, whose Tick event is raised on the UI thread.
        /// </summary>
        public System.Windows.Forms.Timer HideTimer;
    }
}
