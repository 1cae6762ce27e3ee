using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using static Module;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Background install step: copies a helper file, runs setup commands through a hidden shell,
    /// waits for the helper to exit, logs times, writes and runs a launcher batch, then waits for
    /// the installed tool to start and exit.
    /// </summary>
    private void RunInstallWork(object sender, DoWorkEventArgs e)
    {
        DateTime lastSeen, now, waitStart, checkStart;
        TimeSpan elapsed;
        CopyFile(CombinePaths(GetStartupPath(), bx<string>(3220450973u)), CombinePaths(GetStartupPath(), bu<string>(2231376017u)), true);
        Process process = CreateProcess();
        SetProcessFileName(GetStartInfo(process), bx<string>(2968036352u));
        SetCreateNoWindow(GetStartInfo(process), true);
        SetUseShellExecute(GetStartInfo(process), false);
        SetRedirectStandardOutput(GetStartInfo(process), true);
        SetRedirectStandardInput(GetStartInfo(process), true);
        StartProcess(process);
        // Commands go to the shell through redirected standard input, which needs UseShellExecute
        // false, set above.
        WriteTextLine(GetStandardInput(process), JoinThreeStrings(bu<string>(283033114u), GetStartupPath(), bz<string>(3157874082u)));
        WriteTextLine(GetStandardInput(process), CombinePaths(bx<string>(1723430484u), targetFolder));
        lastSeen = DateTime.Now;
        while (true)
        {
            now = DateTime.Now;
            elapsed = now.Subtract(lastSeen);
            // Seconds is the seconds part of the span, not the total. For the first two seconds
            // after lastSeen the UI is pumped. After that the helper is checked, and each sighting
            // restarts the two-second window, so the loop ends only when a check finds the helper
            // gone. If it exits at 5.3s, checks at about 2s and 4s see it, and the one near 6s
            // breaks.
            if (elapsed.Seconds < 2)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            else if (IsProcessRunning(bx<string>(3026272417u)))
            {
                lastSeen = DateTime.Now;
            }
            else
            {
                break;
            }
        }
        // Close releases this object's resources; it does not stop the shell process.
        process.Close();
        if (File.Exists(Application.StartupPath + bx<string>(709069787u) + targetFolder))
        {
            File.Delete(Application.StartupPath + bu<string>(3076868950u) + targetFolder);
        }
        // Append mode keeps earlier entries; the time fills the format placeholder in the line.
        var startLog = new StreamWriter(Application.StartupPath + bw<string>(1028362009u), true);
        try
        {
            now = DateTime.Now;
            startLog.WriteLine(bv<string>(1269444980u), now.ToShortTimeString());
            startLog.Close();
        }
        finally
        {
            if (startLog != null) { ((IDisposable)startLog).Dispose(); }
        }
        Invoke((MethodInvoker)(() =>
        {
            progressBar.Value = 100;
            statusGroup.Text = bx<string>(2639813692u);
        }));
        var installLog = new StreamWriter(Application.StartupPath + bu<string>(586896321u), true);
        try
        {
            now = DateTime.Now;
            installLog.WriteLine(bu<string>(1326672123u), now.ToShortTimeString());
            installLog.Close();
        }
        finally
        {
            if (installLog != null) { ((IDisposable)installLog).Dispose(); }
        }
        if (Environment.Is64BitOperatingSystem)
        {
            // Overwrite mode, so each run writes a fresh launcher with only these two lines.
            var batch64 = new StreamWriter(Application.StartupPath + bz<string>(115918568u), false);
            try
            {
                batch64.WriteLine(bu<string>(283033114u) + Application.StartupPath + bz<string>(1464271462u));
                batch64.WriteLine(bw<string>(1498115881u));
                batch64.Close();
            }
            finally
            {
                if (batch64 != null) { ((IDisposable)batch64).Dispose(); }
            }
        }
        else
        {
            var batch32 = new StreamWriter(Application.StartupPath + bx<string>(2619681822u), false);
            try
            {
                batch32.WriteLine(bx<string>(588278567u) + Application.StartupPath + bu<string>(3283792445u));
                batch32.WriteLine(bx<string>(2961923612u));
                batch32.Close();
            }
            finally
            {
                if (batch32 != null) { ((IDisposable)batch32).Dispose(); }
            }
        }
        // The launcher is started without waiting; the loops below follow the installed tool
        // instead.
        Process.Start(new ProcessStartInfo()
        {
            WindowStyle = ProcessWindowStyle.Hidden,
            FileName = Application.StartupPath + bu<string>(2576216787u)
        });
        // Waits for the tool to appear, checking about once a second. There is no timeout, so this
        // never returns if the tool never starts.
        while (!IsProcessRunning(targetPath))
        {
            waitStart = DateTime.Now;
            // Both times are read back to back, so elapsed starts near zero and the inner loop
            // runs about one second.
            now = DateTime.Now;
            elapsed = now.Subtract(waitStart);
            while (elapsed.Seconds < 1)
            {
                Application.DoEvents();
                Thread.Sleep(1);
                now = DateTime.Now;
                elapsed = now.Subtract(waitStart);
            }
        }
        // Once the tool is up, waits for it to exit, checking about every two seconds.
        while (IsProcessRunning(targetPath))
        {
            checkStart = DateTime.Now;
            now = DateTime.Now;
            elapsed = now.Subtract(checkStart);
            while (elapsed.Seconds < 2)
            {
                Application.DoEvents();
                Thread.Sleep(1);
                now = DateTime.Now;
                elapsed = now.Subtract(checkStart);
            }
        }
        var finishLog = new StreamWriter(Application.StartupPath + bx<string>(2340639468u), true);
        try
        {
            now = DateTime.Now;
            finishLog.WriteLine(bx<string>(1729038136u), now.ToShortTimeString());
            // A blank line closes this run's block in the log.
            finishLog.WriteLine("");
            finishLog.Close();
        }
        finally
        {
            if (finishLog != null) { ((IDisposable)finishLog).Dispose(); }
        }
    }

    /// <summary>
    /// Runs after the install worker. On success it moves on to resolving the download link. A
    /// worker error, or an exception from that call, is shown and then apc runs.
    /// </summary>
    private void OnInstallCompleted2(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                ResolveDownloadLink();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                apc();
            }
        }
        else
        {
            ShowMessage(GetExceptionMessage(GetError(e)));
            apc();
        }
    }

    /// <summary>
    /// Same shell-and-wait pattern as the install step, but built from the backup file name and a
    /// different helper, ending with one log entry.
    /// </summary>
    private void RunUninstallWork(object sender, DoWorkEventArgs e)
    {
        DateTime lastSeen, now;
        TimeSpan elapsed;
        CopyFile(CombinePaths(GetStartupPath(), bx<string>(794943761u)), CombinePaths(GetStartupPath(), bu<string>(3144857330u)), true);
        Process process = CreateProcess();
        SetProcessFileName(GetStartInfo(process), bx<string>(2968036352u));
        SetCreateNoWindow(GetStartInfo(process), true);
        SetUseShellExecute(GetStartInfo(process), false);
        SetRedirectStandardOutput(GetStartInfo(process), true);
        SetRedirectStandardInput(GetStartInfo(process), true);
        StartProcess(process);
        WriteTextLine(GetStandardInput(process), JoinThreeStrings(bz<string>(2704426643u), GetStartupPath(), bz<string>(1185586848u)));
        WriteTextLine(GetStandardInput(process), CombinePaths(bx<string>(480479073u), BackupFileName));
        lastSeen = DateTime.Now;
        while (true)
        {
            now = DateTime.Now;
            elapsed = now.Subtract(lastSeen);
            // Same two-second window rule as the install wait: it ends only when a check finds the
            // helper gone.
            if (elapsed.Seconds < 2)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            else if (IsProcessRunning(bz<string>(2655109372u)))
            {
                lastSeen = DateTime.Now;
            }
            else
            {
                break;
            }
        }
        process.Close();
        if (File.Exists(Application.StartupPath + bx<string>(1557029030u) + BackupFileName))
        {
            File.Delete(Application.StartupPath + bu<string>(385064507u) + BackupFileName);
        }
        var uninstallLog = new StreamWriter(Application.StartupPath + bu<string>(586896321u), true);
        try
        {
            now = DateTime.Now;
            uninstallLog.WriteLine(bw<string>(3974188527u), now.ToShortTimeString());
            uninstallLog.WriteLine("");
            uninstallLog.Close();
        }
        finally
        {
            if (uninstallLog != null) { ((IDisposable)uninstallLog).Dispose(); }
        }
    }

    /// <summary>
    /// On success it starts the next download. Any error is shown, then apc runs.
    /// </summary>
    private void OnUninstallCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                StartDownload7();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                apc();
            }
        }
        else
        {
            ShowMessage(GetExceptionMessage(GetError(e)));
            apc();
        }
    }

    /// <summary>
    /// Picks the config, archive and extract folder by bitness. Both branches follow the same
    /// steps: load, extract all entries, then move one file.
    /// </summary>
    private void ExtractArchiveWork2(object sender, DoWorkEventArgs e)
    {
        if (Is64BitSystem())
        {
            LoadConfig(bu<string>(4202026159u));
            string archivePath = JoinThreeStrings(GetStartupPath(), bu<string>(2576556067u), fileName2);
            string extractFolder = CombinePaths(GetStartupPath(), bv<string>(163108110u));
            // The archive is disposed before the move below, so its file handle is closed by then.
            using (var zip = ReadZipFile(archivePath))
            {
                // Each entry is extracted in enumeration order into the same folder.
                using (var entries = GetZipEntries(zip))
                    while (MoveNextEntry(entries))
                        ExtractEntry(entries.Current, extractFolder);
            }

            MoveFile(CombinePaths(GetStartupPath(), bx<string>(4144479413u)), CombinePaths(GetStartupPath(), bx<string>(4134413478u)));
        }
        else
        {
            LoadConfig(bv<string>(706013562u));
            string archivePath = JoinThreeStrings(GetStartupPath(), bz<string>(894132120u), fileName2);
            string extractFolder = CombinePaths(GetStartupPath(), bx<string>(703584100u));
            using (var zip = ReadZipFile(archivePath))
            {
                using (var entries = GetZipEntries(zip))
                    while (MoveNextEntry(entries))
                        ExtractEntry(entries.Current, extractFolder);
            }
            MoveFile(CombinePaths(GetStartupPath(), bw<string>(4226457856u)), CombinePaths(GetStartupPath(), bz<string>(3703455690u)));
        }
    }
}
