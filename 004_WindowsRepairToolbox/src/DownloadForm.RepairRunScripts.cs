/*
 * Runs three optional repair steps, chosen by checkboxes: a DISM image restore, a Check Disk pass
 * and an adware scan. Each step writes a start stamp to 2.log, sets the progress bar and status
 * text, writes a one-use batch script into the startup folder, and launches it hidden. It then
 * pumps UI messages while it waits for processName to appear and then to disappear, and writes an
 * end stamp. RunDismRestoreStep hands off to RunCheckDiskStep, which hands off to StartCleanup, while
 * RunAdwareScanStep hands off to ExecuteCleanupSequence or RunMaintenance. A skipped step passes
 * straight to its successor, stopRequested halts the chain between steps, and any exception shows
 * a message box and calls ShowIdleState instead of continuing.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.IO;

public partial class DownloadForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Step 2C. It returns nothing, and whether or not its checkbox is set, control ends in
    /// RunCheckDiskStep unless stopRequested is true or an exception occurs.
    /// </summary>
    private void RunDismRestoreStep()
    {
        // Timing locals shared by both wait loops below; they hold nothing between calls.
        DateTime waitStart = default(DateTime);
        TimeSpan duration = default(TimeSpan);
        DateTime pollStart = default(DateTime);
        DateTime now;
        if (GetCheckBoxChecked(RunTaskCheckBox))
        {
            try
            {
                LoadConfig("Checked 2C : Advanced Repairs");
                // The start stamp is written in append mode, so each run adds to 2.log rather than
                // replacing it. The end stamp further down uses the same text, so each step leaves
                // a pair of times.
                StreamWriter startLog = CreateStreamWriter(ConcatStrings(GetStartupPath(), @"\2.log"), true);
                try{
                    startLog.WriteLine("2C - Restore system files (DISM + SFC): " + DateTime.Now.ToShortTimeString());
                    startLog.Close();
                }
                finally {
                    if (startLog != null) startLog.Dispose();
                }
                // Progress values are fixed per step: 20 here, 30 for Check Disk and 60 for the
                // adware scan.
                progressBar.Value = 20;
                statusGroup.Text = "2C - (20%) Copying latest Windows files...";
                // With the append flag false, the script is rewritten from scratch on every run.
                // CD /D changes the drive as well as the folder, so the commands run from the
                // startup folder, and the DISM log lands under its Logs folder.
                StreamWriter scriptWriter= new StreamWriter(Application.StartupPath + @"\Advanced_File_Repair_DISM.bat", false);
                try{
                    scriptWriter.WriteLine("CD /D \"" + Application.StartupPath + "\"");
                    scriptWriter.WriteLine(fileName2 + " DISM.exe /Online /Cleanup-Image /RestoreHealth /LogPath:\"" + Application.StartupPath + "\\Logs\\DISM.log\"");
                    scriptWriter.Close();
                } finally {
                    if (scriptWriter != null) scriptWriter.Dispose();
                }
                // Process.Start returns at once; the code detects completion only by polling for
                // processName below, not by tracking the batch process itself.
                Process launcher = Process.Start(new ProcessStartInfo() { WindowStyle = ProcessWindowStyle.Hidden, FileName = Application.StartupPath + @"\Advanced_File_Repair_DISM.bat" });
                // The first wait re-checks about once a second until processName shows up. This
                // keeps the second loop from finding it absent and exiting before the tool has
                // started.
                while (!IsProcessRunning(processName))
                {
                    bool launcherExited = launcher == null || launcher.HasExited;
                    waitStart = DateTime.Now;
                    now = DateTime.Now;
                    duration = now.Subtract(waitStart);
                    // This is a one-second busy wait. For example, with waitStart at 10:00:00.000,
                    // each pass sleeps at least 1 ms and pumps messages, and the loop ends once
                    // the elapsed whole seconds reach 1, around 10:00:01.000. DoEvents keeps the
                    // form repainting on the UI thread meanwhile.
                    while (duration.Seconds < 1)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                        now = DateTime.Now;
                        duration = now.Subtract(waitStart);
                    }
                    if (launcherExited)
                    {
                        break;
                    }
                }
                // The second wait uses the same pattern with a two-second interval and ends on the
                // first check that finds processName gone.
                while (IsProcessRunning(processName))
                {
                    pollStart = DateTime.Now;
                    now = DateTime.Now;
                    duration = now.Subtract(pollStart);
                    while (duration.Seconds < 2)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                        now = DateTime.Now;
                        duration = now.Subtract(pollStart);
                    }
                }
                // The end stamp is written only if 2.log still exists. The trailing blank line
                // separates this step's pair of stamps from the next step's.
                if (File.Exists(Application.StartupPath + @"\2.log"))
                {
                    StreamWriter endLog = new StreamWriter(Application.StartupPath + @"\2.log", true);
                    try{
                        endLog.WriteLine("2C - Restore system files (DISM + SFC): " + DateTime.Now.ToShortTimeString());
                        endLog.WriteLine("");
                        endLog.Close();
                    }
                    finally {
                        if (endLog != null) endLog.Dispose();
                    }
                }
                // A stop is honoured only here, after the tool has exited, so a request made
                // during the waits still lets the running step finish.
                if (stopRequested)
                {
                    return;
                }
                RunCheckDiskStep();
            }
            catch (Exception ex)
            {
                // Any failure, from file access to process launch, ends the chain here, so
                // RunCheckDiskStep is not called.
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ShowIdleState();
            }
        }
        else
        {
            // When the step is unchecked, control skips straight to the next step but still
            // respects a stop.
            if (stopRequested)
            {
                return;
            }
            RunCheckDiskStep();
        }
        return;
    }

    /// <summary>
    /// Step 2B, Check Disk, follows the same pattern of start stamp, script, launch, wait and end
    /// stamp. It then copies the Windows autochk log and continues with StartCleanup.
    /// </summary>
    private void RunCheckDiskStep()
    {
        DateTime waitStart = default(DateTime);
        TimeSpan duration = default(TimeSpan);
        DateTime pollStart = default(DateTime);
        DateTime now;
        // Holds the expanded autochk.log path, which is used only after the scan.
        string autochkLogPath = default(string);
        if (GetCheckBoxChecked(PrimaryCheckBox))
        {
            try
            {
                StreamWriter startLog = CreateStreamWriter(ConcatStrings(GetStartupPath(), @"\2.log"), true);
                try{
                    startLog.WriteLine("2B - Check Disk, Advanced repairs: " + DateTime.Now.ToShortTimeString());
                    startLog.Close();
                }
                finally {
                    if (startLog != null) startLog.Dispose();
                }
                progressBar.Value = 30;
                statusGroup.Text = "2B - (30%) Performing a Check Disk Scan...";
                StreamWriter scriptWriter= new StreamWriter(Application.StartupPath + @"\Advanced_Disk_Repair_Chkdsk.bat", false);
                try{
                    // The script line depends on OS bitness and the radio choice. On 64-bit
                    // Windows, Sysnative lets a 32-bit process reach the native System32, which
                    // file-system redirection would otherwise send to SysWOW64.
                    if (Environment.Is64BitOperatingSystem)
                    {
                        LoadConfig("Checked 2B : Check Disk (64-bit)");
                        // FirstOptionRadio produces /f, which fixes errors; LargeSizeRadioButton
                        // produces /f /r, which also locates bad sectors. The script keeps
                        // %SystemDrive% as written, and cmd expands it when the script runs.
                        if (FirstOptionRadio.Checked)
                        {
                            scriptWriter.WriteLine("CD /D \"" + Application.StartupPath + "\"");
                            scriptWriter.WriteLine(fileName2 + " C:\\Windows\\Sysnative\\chkdsk.exe %SystemDrive% /f");
                            scriptWriter.Close();
                        }
                        if (LargeSizeRadioButton.Checked)
                        {
                            scriptWriter.WriteLine("CD /D \"" + Application.StartupPath + "\"");
                            scriptWriter.WriteLine(fileName2 + " C:\\Windows\\Sysnative\\chkdsk.exe %SystemDrive% /f /r");
                            scriptWriter.Close();
                        }
                    }
                    else
                    {
                        LoadConfig("Checked 2B : Check Disk (32-bit)");
                        if (FirstOptionRadio.Checked)
                        {
                            scriptWriter.WriteLine("CD /D \"" + Application.StartupPath + "\"");
                            scriptWriter.WriteLine(fileName2 + " C:\\Windows\\System32\\chkdsk.exe %SystemDrive% /f");
                            scriptWriter.Close();
                        }
                        if (LargeSizeRadioButton.Checked)
                        {
                            scriptWriter.WriteLine("CD /D \"" + Application.StartupPath + "\"");
                            scriptWriter.WriteLine(fileName2 + " C:\\Windows\\System32\\chkdsk.exe %SystemDrive% /f /r");
                            scriptWriter.Close();
                        }
                    }
                } finally {
                    if (scriptWriter != null) scriptWriter.Dispose();
                }
                Process launcher = Process.Start(new ProcessStartInfo() { WindowStyle = ProcessWindowStyle.Hidden, FileName = Application.StartupPath + @"\Advanced_Disk_Repair_Chkdsk.bat" });
                while (!IsProcessRunning(processName))
                {
                    bool launcherExited = launcher == null || launcher.HasExited;
                    waitStart = DateTime.Now;
                    now = DateTime.Now;
                    duration = now.Subtract(waitStart);
                    while (duration.Seconds < 1)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                        now = DateTime.Now;
                        duration = now.Subtract(waitStart);
                    }
                    if (launcherExited)
                    {
                        break;
                    }
                }
                while (IsProcessRunning(processName))
                {
                    pollStart = DateTime.Now;
                    now = DateTime.Now;
                    duration = now.Subtract(pollStart);
                    while (duration.Seconds < 2)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                        now = DateTime.Now;
                        duration = now.Subtract(pollStart);
                    }
                }
                if (File.Exists(Application.StartupPath + @"\2.log"))
                {
                    StreamWriter endLog = new StreamWriter(Application.StartupPath + @"\2.log", true);
                    try{
                        endLog.WriteLine("2B - Check Disk, Advanced repairs: " + DateTime.Now.ToShortTimeString());
                        endLog.WriteLine("");
                        endLog.Close();
                    }
                    finally {
                        if (endLog != null) endLog.Dispose();
                    }
                }
                if (stopRequested)
                {
                    return;
                }
                // ExpandEnvironmentVariables replaces %WINDIR% with the Windows folder, giving for
                // example C:\Windows\autochk.log.
                autochkLogPath = Environment.ExpandEnvironmentVariables(@"%WINDIR%\autochk.log");
                if (File.Exists(autochkLogPath))
                {
                    // File.Copy replaces any autochk.log already in Logs, but throws if the Logs
                    // folder does not exist. The catch below handles that exception
                    // and stops the chain before StartCleanup.
                    File.Copy(autochkLogPath, Application.StartupPath + @"\Logs\autochk.log", true);
                }
                StartCleanup();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ShowIdleState();
                return;
            }
        }
        else
        {
            if (stopRequested)
            {
                return;
            }
            StartCleanup();
        }
        return;
    }

    /// <summary>
    /// Step 2F, the adware scan, runs when NotifyOnAlarmCheckBox is checked. Unlike the other steps
    /// it chooses its successor, whether or not the scan ran: ExecuteCleanupSequence when
    /// FourthCheckBox is checked, otherwise RunMaintenance.
    /// </summary>
    private void RunAdwareScanStep()
    {
        DateTime waitStart = default(DateTime);
        TimeSpan duration = default(TimeSpan);
        DateTime pollStart = default(DateTime);
        DateTime now;
        if (GetCheckBoxChecked(NotifyOnAlarmCheckBox))
        {
            try
            {
                LoadConfig("Checked 2F : Adware fighters");
                StreamWriter startLog = CreateStreamWriter(ConcatStrings(GetStartupPath(), @"\2.log"), true);
                try{
                    startLog.WriteLine("2F - Adware removal scans: " + DateTime.Now.ToShortTimeString());
                    startLog.Close();
                }
                finally {
                    if (startLog != null) startLog.Dispose();
                }
                progressBar.Value = 60;
                statusGroup.Text = "2F - (60%) Performing an adware scan...";
                StreamWriter scriptWriter= new StreamWriter(Application.StartupPath + @"\Scan_Adware_Fixer.bat", false);
                try{
                    scriptWriter.WriteLine("CD /D \"" + Application.StartupPath + "\"");
                    // The script passes /S and /LOG unchanged to Adware_Fixer.exe and resolves
                    // that name relative to the startup folder set by CD /D. Its log goes into the
                    // startup folder itself, not into Logs.
                    scriptWriter.WriteLine(fileName2 + " Adware_Fixer.exe /S /LOG=\"" + Application.StartupPath + "\\Adware_Fixer.log\"");
                    scriptWriter.Close();
                } finally {
                    if (scriptWriter != null) scriptWriter.Dispose();
                }
                Process launcher = Process.Start(new ProcessStartInfo() { WindowStyle = ProcessWindowStyle.Hidden, FileName = Application.StartupPath + @"\Scan_Adware_Fixer.bat" });
                while (!IsProcessRunning(processName))
                {
                    bool launcherExited = launcher == null || launcher.HasExited;
                    waitStart = DateTime.Now;
                    now = DateTime.Now;
                    duration = now.Subtract(waitStart);
                    while (duration.Seconds < 1)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                        now = DateTime.Now;
                        duration = now.Subtract(waitStart);
                    }
                    if (launcherExited)
                    {
                        break;
                    }
                }
                while (IsProcessRunning(processName))
                {
                    pollStart = DateTime.Now;
                    now = DateTime.Now;
                    duration = now.Subtract(pollStart);
                    while (duration.Seconds < 2)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                        now = DateTime.Now;
                        duration = now.Subtract(pollStart);
                    }
                }
                if (File.Exists(Application.StartupPath + @"\2.log"))
                {
                    StreamWriter endLog = new StreamWriter(Application.StartupPath + @"\2.log", true);
                    try{
                        endLog.WriteLine("2F - Adware removal scans: " + DateTime.Now.ToShortTimeString());
                        endLog.WriteLine("");
                        endLog.Close();
                    }
                    finally {
                        if (endLog != null) endLog.Dispose();
                    }
                }
                // Each branch checks for a stop before calling its successor, so both paths end
                // the chain the same way.
                if (FourthCheckBox.Checked)
                {
                    if (stopRequested)
                    {
                        return;
                    }
                    ExecuteCleanupSequence();
                }
                else
                {
                    if (stopRequested)
                    {
                        return;
                    }
                    RunMaintenance();
                }
            }
            catch (System.Exception excep)
            {
                // After a failure, neither successor runs.
                MessageBox.Show(excep.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ShowIdleState();
                return;
            }
        }
        else
        {
            // When the scan is skipped, the successor is chosen in the same way as above, reading
            // FourthCheckBox directly.
            if (FourthCheckBox.Checked)
            {
                if (stopRequested)
                {
                    return;
                }
                ExecuteCleanupSequence();
            }
            else
            {
                if (stopRequested)
                {
                    return;
                }
                RunMaintenance();
            }
        }
    }
}
