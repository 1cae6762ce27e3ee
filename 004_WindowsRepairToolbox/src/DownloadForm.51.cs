using System;
using System.Diagnostics;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs when the main window closes. Steps in order: kill the slideshow processes, save the
    /// open notes file, stop the camera preview, kill the helper processes (only when no task is
    /// running), close the sensors, then end the process. Any exception that escapes a step ends up
    /// in the outer catch, which kills this process. So closing never leaves the app running.
    /// </summary>
    private void HandleFormClosing(object sender, FormClosingEventArgs e)
    {
        try
        {
            Process[] processes;
            // Each process group is killed inside its own try. A process that has already exited
            // or cannot be opened then skips only its own group. If no process matches a name, the
            // array is empty and nothing happens.
            try
            {
                processes = GetProcessesByName("slideshow");
                for (int i = 0; i < processes.Length; i++)
                {
                    KillProcess(processes[i]);
                }
            }
            catch (Exception exception)
            {
            }
            try
            {
                // Only the variant matching the OS bitness is looked up. The other name is never
                // searched for here.
                if (Is64BitOs())
                {
                    processes = GetProcessesByName("slideshow(64BIT)");
                    for (int i = 0; i < processes.Length; i++)
                    {
                        KillProcess(processes[i]);
                    }
                }
                else
                {
                    processes = GetProcessesByName("slideshow(32BIT)");
                    for (int i = 0; i < processes.Length; i++)
                    {
                        KillProcess(processes[i]);
                    }
                }
            }
            catch (Exception exception2)
            {
            }
            // The file is saved only if a path is set and the file is not locked. A failed save
            // shows a message and the close carries on.
            if (StringsDiffer(CurrentFilePath, "") && !IsFileLocked(CreateFileInfo(CurrentFilePath)))
            {
                try
                {
                    SaveRichTextFile(Editor, CurrentFilePath, RichTextBoxStreamType.RichText);
                }
                catch (Exception ex)
                {
                    ShowSimpleMessage(ConcatStrings("Could not save the file: ", GetExceptionMessage(ex)));
                }
            }
            try
            {
                if (videoSource != null)
                {
                    // The preview is cleared and the start button re-enabled only if capture was
                    // actually running. A null source skips all of this.
                    if (IsVideoCaptureRunning(videoSource))
                    {
                        StopVideoCapture(videoSource);
                        SetPictureBoxImage(previewBox, null);
                        SetControlEnabled(startButton7, true);
                    }
                }
            }
            catch (Exception ex2)
            {
                ShowMessage(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            // Both launch and cancel being disabled is read as "no task running". Only then are
            // the helpers stopped. If either button is enabled, the helpers are left alive.
            if (!GetControlEnabled(launchButton) && !GetControlEnabled(cancelButton10))
            {
                // The cancel flag is raised and the controls refreshed before any helper is
                // killed.
                CancelRequested = true;
                RefreshControlStates();
                try
                {
                    processes = GetProcessesByName("RTBootLoader");
                    for (int i = 0; i < processes.Length; i++)
                    {
                        KillProcess(processes[i]);
                    }
                }
                catch (Exception exception3)
                {
                }
                try
                {
                    processes = GetProcessesByName("PROCESS_NAME_2");
                    for (int i = 0; i < processes.Length; i++)
                    {
                        KillProcess(processes[i]);
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    if (Is64BitOs())
                    {
                        processes = GetProcessesByName("RTBootLoader(64BIT)");
                        for (int i = 0; i < processes.Length; i++)
                        {
                            KillProcess(processes[i]);
                        }
                    }
                    else
                    {
                        processes = GetProcessesByName("RTBootLoader(32BIT)");
                        for (int i = 0; i < processes.Length; i++)
                        {
                            KillProcess(processes[i]);
                        }
                    }
                }
                catch (Exception exception4)
                {
                }
                try
                {
                    processes = GetProcessesByName("WindowsRepairToolbox_MainTemperatureMonitoringHelper32");
                    for (int i = 0; i < processes.Length; i++)
                    {
                        KillProcess(processes[i]);
                    }
                }
                catch (Exception exception5)
                {
                }
                try
                {
                    processes = GetProcessesByName("WindowsRepairToolbox_KeyboardHook");
                    for (int i = 0; i < processes.Length; i++)
                    {
                        KillProcess(processes[i]);
                    }
                }
                catch (Exception exception7)
                {
                }
                try
                {
                    processes = GetProcessesByName("WindowsRepairToolbox_KeyboardHook(aMD)");
                    for (int i = 0; i < processes.Length; i++)
                    {
                        KillProcess(processes[i]);
                    }
                }
                catch (Exception exception8)
                {
                }
                try
                {
                    processes = GetProcessesByName("PROCESS_NAME_7");
                    for (int i = 0; i < processes.Length; i++)
                    {
                        KillProcess(processes[i]);
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    processes = GetProcessesByName("PROCESS_NAME_8");
                    for (int i = 0; i < processes.Length; i++)
                    {
                        KillProcess(processes[i]);
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    if (Is64BitOs())
                    {
                        processes = GetProcessesByName("WindowsRepairToolbox_MainTemperatureMonitoringHelper64(aMD)");
                        for (int i = 0; i < processes.Length; i++)
                        {
                            KillProcess(processes[i]);
                        }
                    }
                    else
                    {
                        processes = GetProcessesByName("WindowsRepairToolbox_MainTemperatureMonitoringHelper32");
                        for (int i = 0; i < processes.Length; i++)
                        {
                            KillProcess(processes[i]);
                        }
                    }
                }
                catch (Exception exception6)
                {
                }
                try
                {
                    if (Is64BitOs())
                    {
                        processes = GetProcessesByName("PROCESS_NAME_10_64");
                        for (int i = 0; i < processes.Length; i++)
                        {
                            KillProcess(processes[i]);
                        }
                    }
                    else
                    {
                        processes = GetProcessesByName("PROCESS_NAME_10_32");
                        for (int i = 0; i < processes.Length; i++)
                        {
                            KillProcess(processes[i]);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            try
            {
                // The sensors are closed last, after the helpers are gone. A failure here is
                // shown, but the exit still goes ahead.
                if (hardwareMonitor != null)
                {
                    CloseHardwareComputer(hardwareMonitor);
                }
            }
            catch (Exception ex3)
            {
                ShowMessage(GetExceptionMessage(ex3), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            // When isBusy2 is set, the process kills itself at once instead of going through
            // ExitApplication.
            if (isBusy2)
            {
                KillProcess(GetCurrentProcess());
            }
            else
            {
                ExitApplication();
            }
        }
        catch (Exception)
        {
            // Last resort. Whatever failed above, the process is still ended.
            KillProcess(GetCurrentProcess());
        }
    }
}
