/*
 * Shuts the program down when the download form closes. HandleFormClosing runs a fixed sequence of
 * steps: it ends helper processes found by name, saves the log box to importPath, and stops the
 * camera capture. Only when startButton4 and cancelButton6 are both disabled does it set
 * stopRequested and end a longer list of helper processes. It then closes hardwareComputer and
 * ends the program, either through ExitApplication() or, while isBusy is set or after an error
 * escapes, by killing its own process. Each step has its own try block, so a failure in one does
 * not skip the steps after it.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
    private void HandleFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
        // The outer try catches whatever the inner blocks let through, such as a failure in
        // IsFileLocked, CreateFileInfo or the button checks, and sends it to the force-end at the
        // bottom, so closing does not stop halfway.
        try
        {
            // Each lookup-and-kill block has its own try with an empty catch: if a process has
            // already exited or cannot be ended, the error is dropped and the remaining steps
            // still run.
            try
            {
                Process[] processes = GetProcessesByName(Module.br<string>(658363721u));
                // An empty array from GetProcessesByName skips the loop, so a helper that is not
                // running costs nothing.
                for (int index = 0; index < processes.Length; index++)
                {
                    // TryKillProcess is called once per match, so several running instances of the
                    // same helper are all ended, one after another.
                    TryKillProcess(processes[index]);
                }
            }
            catch (System.Exception)
            {
            }
            try
            {
                // The process name to stop depends on Is64BitSystem(), so only one of the two variants is
                // looked up and stopped.
                if (Is64BitSystem())
                {
                    Process[] processes = GetProcessesByName(Module.bp<string>(1658502587u));
                    for (int index = 0; index < processes.Length; index++)
                    {
                        TryKillProcess(processes[index]);
                    }
                }
                else
                {
                    Process[] processes = GetProcessesByName(Module.br<string>(105814462u));
                    for (int index = 0; index < processes.Length; index++)
                    {
                        TryKillProcess(processes[index]);
                    }
                }
            }
            catch (System.Exception)
            {
            }
            // The log is saved only when importPath is not empty and the file is not locked by
            // another handle. Writing into a locked file would throw or leave a partial file.
            if (StringNotEquals(importPath, "") && !IsFileLocked(CreateFileInfo(importPath)))
            {
                try
                {
                    // The log box is written to importPath with its formatting, in the RichText
                    // stream format.
                    SaveRichTextFile(logBox, importPath, System.Windows.Forms.RichTextBoxStreamType.RichText);
                }
                catch (System.Exception ex)
                {
                    // A save failure is reported in a message made of a fixed prefix and the
                    // exception text. Closing then goes on with the capture step, so a bad log
                    // path does not block the rest of the cleanup.
                    ShowMessage(ConcatStrings(Module.br<string>(2521580949u), GetExceptionMessage(ex)));
                }
            }
            try
            {
                if (captureDevice != null)
                {
                    // The loop checks IsCaptureRunning again after each stop and leaves only once
                    // the device reports that it is not running. Each pass also clears the camera
                    // picture and re-enables cancelButton3. If capture was not running to begin
                    // with, the loop breaks at once and leaves those controls untouched.
                    while (true)
                    {
                        if (IsCaptureRunning(captureDevice))
                        {
                            StopVideoCapture(captureDevice);
                            SetPictureImage(CameraPictureBox, null);
                            SetControlEnabled(cancelButton3, true);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure while stopping the capture is shown in a message box with an empty
                // caption and the Hand icon. Closing then continues with the next step.
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            // The larger cleanup runs only when neither startButton4 nor cancelButton6 passes bhi.
            // It sets stopRequested and calls RefreshButtonStates() before stopping the remaining helper processes.
            if (!IsControlEnabled(startButton4) && !IsControlEnabled(cancelButton6))
            {
                stopRequested = true;
                RefreshButtonStates();
                try
                {
                    // The blocks below all follow the same pattern: one process name per block,
                    // every match ended, errors dropped. The order of the blocks is the order in
                    // which the helpers are stopped.
                    Process[] processes = GetProcessesByName(Module.bq<string>(2949227730u));
                    for (int index = 0; index < processes.Length; index++)
                    {
                        TryKillProcess(processes[index]);
                    }
                }
                catch (System.Exception)
                {
                }
                try
                {
                    Process[] processes = GetProcessesByName(Module.bn<string>(3411151635u));
                    for (int index = 0; index < processes.Length; index++)
                    {
                        TryKillProcess(processes[index]);
                    }
                }
                catch (System.Exception)
                {
                }
                try
                {
                    // As in the earlier pair, only one of the two name variants is looked up per
                    // run. On a 64-bit system, processes with the other variant's name are left
                    // running if any exist.
                    if (Is64BitSystem())
                    {
                        Process[] processes = GetProcessesByName(Module.bp<string>(2920493917u));
                        for (int index = 0; index < processes.Length; index++)
                        {
                            TryKillProcess(processes[index]);
                        }
                    }
                    else
                    {
                        Process[] processes = GetProcessesByName(Module.bq<string>(589596842u));
                        for (int index = 0; index < processes.Length; index++)
                        {
                            TryKillProcess(processes[index]);
                        }
                    }
                }
                catch (System.Exception)
                {
                }
                try
                {
                    Process[] processes = GetProcessesByName(Module.bq<string>(1348876369u));
                    for (int index = 0; index < processes.Length; index++)
                    {
                        TryKillProcess(processes[index]);
                    }
                }
                catch (System.Exception)
                {
                }
                try
                {
                    Process[] processes = GetProcessesByName(Module.br<string>(2640373338u));
                    for (int index = 0; index < processes.Length; index++)
                    {
                        TryKillProcess(processes[index]);
                    }
                }
                catch (System.Exception)
                {
                }
                try
                {
                    Process[] processes = GetProcessesByName(Module.bo<string>(2003790796u));
                    for (int index = 0; index < processes.Length; index++)
                    {
                        TryKillProcess(processes[index]);
                    }
                }
                catch (System.Exception)
                {
                }
                try
                {
                    Process[] processes = GetProcessesByName(Module.bp<string>(3449816503u));
                    for (int index = 0; index < processes.Length; index++)
                    {
                        TryKillProcess(processes[index]);
                    }
                }
                catch (System.Exception)
                {
                }
                try
                {
                    Process[] processes = GetProcessesByName(Module.bp<string>(1407208722u));
                    for (int index = 0; index < processes.Length; index++)
                    {
                        TryKillProcess(processes[index]);
                    }
                }
                catch (System.Exception)
                {
                }
                // As above, the process name picked here depends on Is64BitSystem().
                try
                {
                    if (Is64BitSystem())
                    {
                        Process[] processes = GetProcessesByName(Module.bq<string>(1749723392u));
                        for (int index = 0; index < processes.Length; index++)
                        {
                            TryKillProcess(processes[index]);
                        }
                    }
                    else
                    {
                        Process[] processes = GetProcessesByName(Module.bn<string>(2044393541u));
                        for (int index = 0; index < processes.Length; index++)
                        {
                            TryKillProcess(processes[index]);
                        }
                    }
                }
                catch (System.Exception)
                {
                }
                try
                {
                    // This is another architecture pair with the same rule: exactly one lookup
                    // runs, chosen by Is64BitSystem().
                    if (Is64BitSystem())
                    {
                        Process[] processes = GetProcessesByName(Module.bp<string>(148698318u));
                        for (int index = 0; index < processes.Length; index++)
                        {
                            TryKillProcess(processes[index]);
                        }
                    }
                    else
                    {
                        Process[] processes = GetProcessesByName(Module.bo<string>(564775567u));
                        for (int index = 0; index < processes.Length; index++)
                        {
                            TryKillProcess(processes[index]);
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }
            try
            {
                // The null check lets closing go on when hardwareComputer was never set. A failure
                // in CloseComputer is reported the same way as a failure in the capture step.
                if (hardwareComputer != null)
                {
                    CloseComputer(hardwareComputer);
                }
            }
            catch (System.Exception ex)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            // While isBusy is set, the current process is force-ended instead of going through the
            // normal exit in ExitApplication(). The same force-end is the fallback in the outer catch.
            if (isBusy)
            {
                // On this path ExitApplication() is not called and the handler stays attached to
                // FormClosing; the program ends through its own process handle.
                KillProcess(GetCurrentProcess());
            }
            else
            {
                // ExitApplication raises FormClosing again on every open form, this one included:
                // the handler unhooks itself first, so the cleanup runs once and the program ends.
                FormClosing -= HandleFormClosing;
                // This is reached only when isBusy is false, after every cleanup step above has
                // run or failed on its own.
                ExitApplication();
            }
        }
        catch (System.Exception)
        {
            // This is also reached when ExitApplication() throws. No message is shown here, unlike
            // the capture and hardware steps, which report their errors before continuing.
            KillProcess(GetCurrentProcess());
        }
    }
}
