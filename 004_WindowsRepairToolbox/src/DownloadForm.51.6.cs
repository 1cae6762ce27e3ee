/*
 * Unpacks zip archives into folders under the application's startup directory from
 * BackgroundWorker DoWork handlers, then finishes each step in a matching RunWorkerCompleted
 * handler that resets the progress labels and deletes the archive. Every entry goes through
 * ExtractEntry, whose IOException, like any other exception thrown in DoWork, reaches the
 * completed handler as e.Error. The handlers share fileName2 (the archive name), targetFolder and
 * isBusy2. When isBusy2 is false, errors appear in message boxes and the installer is launched.
 * When it is true, errors are appended to logText and a button's PerformClick starts the next step
 * in the chain.
 */
using System;
using Ionic.Zip;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Drawing.Design;
using RichTextBoxPrintCtrl;
using System.Management;
using System.Diagnostics;
using System.Net.Security;
using Microsoft.Win32;
using System.Threading;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Rejects any entry whose resolved path would land outside extractFolder, then extracts it.
    /// The exception stops the caller's loop, so entries already extracted stay on disk.
    /// </summary>
    private static void ExtractEntry(ZipEntry entry, string extractFolder)
    {
        // An empty or null folder means the current directory. Trailing separators are trimmed so
        // that "C:\app\tmp\" and "C:\app\tmp" compare equal.
        string baseFull = Path.GetFullPath(string.IsNullOrEmpty(extractFolder) ? "." : extractFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        // Path.Combine returns the entry name unchanged when it is rooted. GetFullPath collapses
        // "..", so an entry "..\x.dll" under C:\app\tmp resolves to C:\app\x.dll and fails the
        // check below.
        string target = Path.GetFullPath(Path.Combine(baseFull, entry.FileName)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        // The separator is appended before StartsWith so that a sibling such as C:\app\tmp2 does
        // not pass as being inside C:\app\tmp. Equality alone admits an entry that resolves to the
        // folder itself. The comparison ignores case to match Windows paths.
        if (!string.Equals(target, baseFull, StringComparison.OrdinalIgnoreCase) &&
            !target.StartsWith(baseFull + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
        {
            throw new IOException("Archive entry points outside the extraction folder: " + entry.FileName);
        }

        // The untrimmed extractFolder is passed here; the trimmed form is used only for the check.
        entry.Extract(extractFolder);
    }

    /// <summary>
    /// Runs on the worker thread. It reads the whole archive and extracts every entry, and
    /// disposing the ZipFile releases the archive so the completed handler can delete it.
    /// </summary>
    void ExtractArchive7(object sender, DoWorkEventArgs e)
    {
        string archivePath = Application.StartupPath + Module.bv<string>(1602616531u) + fileName2;
        string extractFolder = Application.StartupPath + Module.bu<string>(1312803023u);
        using (ZipFile zip = ZipFile.Read(archivePath))
        {
            foreach (ZipEntry entry in zip)
            {
                ExtractEntry(entry, extractFolder);
            }
        }
    }

    /// <summary>
    /// Only e.Error separates success from failure. A failure inside the success path is caught and
    /// reported the same way, but with a different set of label texts.
    /// </summary>
    void OnExtractCompleted8(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                Button86.Enabled = true;
                if (File.Exists(Application.StartupPath + Module.bw<string>(3906737438u) + fileName2))
                {
                    File.Delete(Application.StartupPath + Module.bv<string>(1602616531u) + fileName2);
                }

                TouchFiles(Application.StartupPath + Module.bx<string>(2218576914u));
                // In interactive mode the extracted installer is started with targetFolder. In
                // chained mode, clicking Button68 moves on to the next task instead.
                if (isBusy2 == false)
                {
                    LaunchInstaller(Application.StartupPath + Module.bu<string>(372262070u), targetFolder);
                }
                else
                {
                    Button68.PerformClick();
                }

                if (isBusy2 == false)
                {
                    statusLabel.Text = Module.bv<string>(3795488722u);
                }

                // All branches return the progress bar and labels to their idle state so that the
                // next download starts from zero.
                progressBar2.Value = 0;
                bytesLabel2.Text = Module.bv<string>(2727453637u);
                speedLabel2.Text = Module.bx<string>(3407628578u);
                percentLabel2.Text = Module.bv<string>(735065229u);
                messageLabel.Text = Module.bv<string>(3816176521u);
            }
            catch (Exception ex)
            {
                if (isBusy2 == false)
                {
                    MessageBox.Show(ex.Message);
                }
                else
                {
                    Button86.Enabled = true;
                    // In chained mode, the failure is logged and the chain still continues through
                    // Button68 rather than stopping.
                    logText = logText + Module.bz<string>(2510422160u) + Environment.NewLine;
                    Button68.PerformClick();
                }

                if (isBusy2 == false)
                {
                    statusLabel.Text = Module.bv<string>(3795488722u);
                }

                progressBar2.Value = 0;
                bytesLabel2.Text = Module.bz<string>(2412914257u);
                speedLabel2.Text = Module.bu<string>(4017749183u);
                percentLabel2.Text = Module.bz<string>(2327165145u);
                messageLabel.Text = Module.bv<string>(3816176521u);
            }
        }
        else
        {
            // The worker threw, possibly partway through extraction, so the archive is not deleted
            // on this path. Button86 is re-enabled so the user can retry.
            if (isBusy2 == false)
            {
                MessageBox.Show(e.Error.Message);
            }
            else
            {
                Button86.Enabled = true;
                logText = logText + Module.bz<string>(2510422160u) + Environment.NewLine;
                Button68.PerformClick();
            }

            if (isBusy2 == false)
            {
                statusLabel.Text = Module.bx<string>(4229465176u);
            }

            progressBar2.Value = 0;
            bytesLabel2.Text = Module.bw<string>(3906266664u);
            speedLabel2.Text = Module.bu<string>(4017749183u);
            percentLabel2.Text = Module.bv<string>(735065229u);
            messageLabel.Text = Module.bv<string>(3816176521u);
            Button86.Enabled = true;
        }
    }

    /// <summary>
    /// The choice between the two branches depends on Is64BitSystem. Each branch loads its own
    /// configuration key, extracts to its own folder, and then moves the same source path to a
    /// destination chosen for that architecture.
    /// </summary>
    void InstallFiles(object sender, DoWorkEventArgs e)
    {
        if (Is64BitSystem())
        {
            LoadConfig(Module.bx<string>(1745477969u));
            string archivePath = Application.StartupPath + Module.bv<string>(4027479277u) + fileName2;
            string extractFolder = Application.StartupPath + Module.bx<string>(2968297510u);
            using (ZipFile zip = ZipFile.Read(archivePath))
            {
                foreach (ZipEntry entry in zip)
                {
                    ExtractEntry(entry, extractFolder);
                }
            }

            // The move runs only after the using block has closed the archive and every entry has
            // been extracted. It fails if extraction threw.
            MoveFile(Application.StartupPath + Module.bw<string>(1890482529u), Application.StartupPath + Module.bx<string>(3917421191u));
        }
        else
        {
            LoadConfig(Module.bv<string>(1786042318u));
            string archivePath = Application.StartupPath + Module.bw<string>(1701629456u) + fileName2;
            string extractFolder = Application.StartupPath + Module.bz<string>(3313251104u);
            using (ZipFile zip = ZipFile.Read(archivePath))
            {
                foreach (ZipEntry entry in zip)
                {
                    ExtractEntry(entry, extractFolder);
                }
            }

            MoveFile(Application.StartupPath + Module.bw<string>(1890482529u), Application.StartupPath + Module.bw<string>(3843321182u));
        }
    }

    /// <summary>
    /// Repeats the completion logic for InstallFiles, but uses Button68 as the re-enabled control
    /// and Button109 as the next step in the chain. Is64BitSystem is evaluated again here to pick
    /// the matching configuration.
    /// </summary>
    void OnInstallCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                if (Is64BitSystem())
                {
                    LoadConfig(Module.bz<string>(3259657909u));
                    Button68.Enabled = true;
                    if (File.Exists(Application.StartupPath + Module.bz<string>(3216783353u) + fileName2))
                    {
                        File.Delete(Application.StartupPath + Module.bw<string>(1701629456u) + fileName2);
                    }

                    TouchFiles(Application.StartupPath + Module.bv<string>(977754736u));
                    // Here the chained case is tested first. In the 32-bit branch, the status text
                    // set afterward uses a different key from the one in the 64-bit branch.
                    if (isBusy2 == true)
                    {
                        Button109.PerformClick();
                    }
                    else
                    {
                        LaunchInstaller(Application.StartupPath + Module.bw<string>(1334111459u), targetFolder);
                    }

                    if (isBusy2 == false)
                    {
                        statusLabel.Text = Module.bu<string>(97591829u);
                    }

                    progressBar2.Value = 0;
                    bytesLabel2.Text = Module.bv<string>(2727453637u);
                    speedLabel2.Text = Module.bw<string>(984818023u);
                    percentLabel2.Text = Module.bz<string>(2327165145u);
                    messageLabel.Text = Module.bv<string>(3816176521u);
                }
                else
                {
                    LoadConfig(Module.bu<string>(4183792761u));
                    Button68.Enabled = true;
                    if (File.Exists(Application.StartupPath + Module.bz<string>(3216783353u) + fileName2))
                    {
                        File.Delete(Application.StartupPath + Module.bw<string>(1701629456u) + fileName2);
                    }

                    TouchFiles(Application.StartupPath + Module.bv<string>(977754736u));
                    if (isBusy2 == true)
                    {
                        Button109.PerformClick();
                    }
                    else
                    {
                        LaunchInstaller(Application.StartupPath + Module.bw<string>(1334111459u), targetFolder);
                    }

                    if (isBusy2 == false)
                    {
                        statusLabel.Text = Module.bx<string>(4229465176u);
                    }

                    progressBar2.Value = 0;
                    bytesLabel2.Text = Module.bv<string>(2727453637u);
                    speedLabel2.Text = Module.bw<string>(984818023u);
                    percentLabel2.Text = Module.bv<string>(735065229u);
                    messageLabel.Text = Module.bv<string>(3816176521u);
                }
            }
            catch (Exception ex)
            {
                if (isBusy2 == false)
                {
                    MessageBox.Show(ex.Message);
                }
                else
                {
                    // A caught failure still re-enables Button68 and advances the chain, so one
                    // failed step does not halt the remaining steps.
                    Button68.Enabled = true;
                    logText = logText + Module.bu<string>(3803114932u) + Environment.NewLine;
                    Button109.PerformClick();
                }

                if (isBusy2 == false)
                {
                    statusLabel.Text = Module.bu<string>(97591829u);
                }

                progressBar2.Value = 0;
                bytesLabel2.Text = Module.bw<string>(3906266664u);
                speedLabel2.Text = Module.bw<string>(984818023u);
                percentLabel2.Text = Module.bu<string>(3292230584u);
                messageLabel.Text = Module.bv<string>(3816176521u);
            }
        }
        else
        {
            if (isBusy2 == false)
            {
                MessageBox.Show(e.Error.Message);
            }
            else
            {
                Button68.Enabled = true;
                logText = logText + Module.bx<string>(2938099705u) + Environment.NewLine;
                Button109.PerformClick();
            }

            if (isBusy2 == false)
            {
                statusLabel.Text = Module.bu<string>(97591829u);
            }

            progressBar2.Value = 0;
            bytesLabel2.Text = Module.bv<string>(2727453637u);
            speedLabel2.Text = Module.bz<string>(977685612u);
            percentLabel2.Text = Module.bv<string>(735065229u);
            messageLabel.Text = Module.bv<string>(3816176521u);
            Button68.Enabled = true;
        }
    }

    /// <summary>
    /// Runs fully on the worker thread. It extracts, relocates the matching files, starts a
    /// process, feeds it commands, and blocks until a watched process exits, and only then moves
    /// the extracted directories. The completed handler therefore fires only after all of these
    /// steps are done.
    /// </summary>
    void CleanOldVersions(object sender, DoWorkEventArgs e)
    {
        Process process = null;
        string archivePath = Application.StartupPath + Module.bv<string>(4224347569u) + fileName2;
        string extractFolder = Application.StartupPath + Module.bw<string>(1197090798u);
        using (ZipFile zip = ZipFile.Read(archivePath))
        {
            foreach (ZipEntry entry in zip)
            {
                ExtractEntry(entry, extractFolder);
            }
        }

        // GetFiles filters the folder by a search pattern, and each match is then moved
        // individually.
        FileInfo[] files = (new DirectoryInfo(Application.StartupPath + Module.bu<string>(1389229542u))).GetFiles(Module.bw<string>(1289390538u));
        for (int i = 0; i < files.Length; i++)
        {
            FileInfo file = files[i];
            MoveFile(Application.StartupPath + Module.bv<string>(4224347569u) + file, Application.StartupPath + Module.bw<string>(1656908535u));
        }

        // The third argument allows overwriting, so an existing copy at the destination does not
        // abort the step.
        CopyFile(Application.StartupPath + Module.bv<string>(417650361u), Application.StartupPath + Module.bu<string>(3241748219u), true);
        process = new Process();
        process.StartInfo.FileName = Module.bx<string>(2968036352u);
        process.StartInfo.CreateNoWindow = true;
        // UseShellExecute must be false for standard input and output to be redirected. Redirected
        // input is how the commands below reach the process.
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.RedirectStandardInput = true;
        process.Start();
        // The lines are written in order: first a line containing the startup path, then a second
        // command.
        process.StandardInput.WriteLine(Module.bx<string>(588278567u) + Application.StartupPath + Module.bz<string>(3581217079u));
        process.StandardInput.WriteLine(Module.bz<string>(2411874105u));
        // The one-second pause gives the started work time to appear before the first
        // IsProcessRunning check. Without it, the loop could see nothing running and exit at once.
        Thread.Sleep(1000);

        // Polls until the named process is gone, checking about every two seconds. If that process
        // never ends, this loop never exits.
        while (IsProcessRunning(Module.bz<string>(2655109372u)))
        {
            DateTime start = DateTime.Now;
            while (true)
            {
                DateTime now = DateTime.Now;
                TimeSpan elapsed = now.Subtract(start);
                // For example, with start at 10:00:00.000, the loop breaks once now reaches
                // 10:00:02.000. Because the limit is two seconds, the Seconds component cannot
                // wrap past a minute before the break.
                if (elapsed.Seconds >= 2)
                {
                    break;
                }

                // Sleeping one millisecond keeps the wait from spinning the CPU at full speed.
                Thread.Sleep(1);
            }
        }

        // Close releases the process handle and redirected streams but does not terminate the
        // process.
        process.Close();
        DirectoryInfo extractedInfo = new DirectoryInfo(Application.StartupPath + Module.bw<string>(1197090798u));
        // Only directories at the top level that match the pattern are moved. Nested matches are
        // left in place.
        DirectoryInfo[] directories = extractedInfo.GetDirectories(Module.bw<string>(3011731855u), SearchOption.TopDirectoryOnly);
        for (int i = 0; i < directories.Length; i++)
        {
            DirectoryInfo directory = directories[i];
            Directory.Move(Application.StartupPath + Module.bv<string>(4224347569u) + directory, Application.StartupPath + Module.bu<string>(520362707u));
        }
    }
}
