/*
 * Handlers that run after, or as, the background work that installs, updates or repairs a helper
 * component, each picking the 32- or 64-bit path from Is64BitOperatingSystem. The work handler
 * starts a helper program, pumps window messages until that program exits, then moves a file into
 * place. Each completion handler removes a stale file, refreshes files under the startup folder,
 * then either launches a follow-up program or, while isBusy is set, clicks the next button to
 * chain the next step. Failures are shown in a message box when idle, or appended to logText when
 * chaining, and every path ends by zeroing progressBar2 and rewriting the status labels.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Runs when the install work ends: e carries any error the work threw, and that decides
    /// between the cleanup-and-launch path and the failure path.
    /// </summary>
    private void OnInstallCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // A null error means the work finished, but the follow-up steps below can still throw and
        // land in the catch.
        if (GetAsyncError(e) == null)
        {
            try
            {
                // cancelButton5 is re-enabled first on the success path; the failure paths
                // re-enable it only when isBusy is set.
                SetEnabled(this.cancelButton5, true);
                // The existence check keeps the delete from being attempted when the file is
                // already gone.
                if (FileExists(JoinStrings(GetStartupPath(), "")))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), ""));
                }

                // Runs after the delete, so the refresh works on the folder without the removed
                // file.
                TouchFilesRecursive(JoinStrings(GetStartupPath(), ""));
                // While isBusy is set, the chain moves on by clicking cancelButton12 and no
                // process is started; otherwise the follow-up program is launched with fileName as its
                // argument.
                if (this.isBusy)
                {
                    PerformButtonClick(this.cancelButton12);
                }
                else
                {
                    LaunchProcess(JoinStrings(GetStartupPath(), ""), this.fileName);
                }

                // The status label is left alone while chaining, so an unattended run does not
                // overwrite it.
                if (!this.isBusy)
                {
                    SetControlText(this.statusLabel5, "Incremental update completed successfully.");
                }

                // Progress and the detail labels are reset on every outcome so the next run starts
                // from zero.
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, "Incremental update completed successfully.");
                SetControlText(this.speedLabel2, "Incremental update completed successfully.");
                SetControlText(this.percentLabel2, "Incremental update completed successfully.");
                SetControlText(this.messageLabel, "");
            }
            catch (Exception ex)
            {
                // An idle user sees the error in a modal box; a chained run must not block, so it
                // logs to logText and keeps going.
                if (!this.isBusy)
                {
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetEnabled(this.cancelButton5, true);
                    // Each failure adds one line to logText, so a chain of several steps builds up a
                    // multi-line log.
                    this.logText = JoinThreeStrings(this.logText, "", GetNewLine());
                    PerformButtonClick(this.cancelButton12);
                }

                if (!this.isBusy)
                {
                    SetControlText(this.statusLabel5, "");
                }

                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, "Click Scan/Download Database to start.");
                SetControlText(this.speedLabel2, "No database information found.");
                SetControlText(this.percentLabel2, "You need to scan & download the database before using this tool.");
                SetControlText(this.messageLabel, "");
            }
        }
        else
        {
            // The work itself failed, so no file cleanup or launch is tried; the reporting and
            // label reset match the catch above.
            if (!this.isBusy)
            {
                ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            }
            else
            {
                SetEnabled(this.cancelButton5, true);
                this.logText = JoinThreeStrings(this.logText, "", GetNewLine());
                PerformButtonClick(this.cancelButton12);
            }

            if (!this.isBusy)
            {
                SetControlText(this.statusLabel5, "");
            }

            SetProgressValue(this.progressBar2, 0);
            SetControlText(this.bytesLabel2, "Click Scan/Download Database to start.");
            SetControlText(this.speedLabel2, "No database information found.");
            SetControlText(this.percentLabel2, "You need to scan & download the database before using this tool.");
            SetControlText(this.messageLabel, "");
        }
    }

    /// <summary>
    /// Runs on the worker side: starts the helper for the detected bitness, blocks until it exits,
    /// then moves its output file; an exception here ends the work and reaches the completion
    /// handler as its error.
    /// </summary>
    private void OnInstallWork(object sender, DoWorkEventArgs e)
    {
        System.DateTime waitStart;
        System.DateTime now;
        TimeSpan timeSpan;
        // The 64-bit branch goes through the wrapper helpers and returns early; the 32-bit branch
        // below calls Application and Thread directly.
        if (Is64BitOperatingSystem())
        {
            LaunchProcessWithArgs(JoinStrings(GetStartupPath(), ""), "", "");
            // Rechecks the helper once about every second and leaves when it is no longer running.
            while (IsProcessRunning(""))
            {
                waitStart = DateTime.Now;
                now = DateTime.Now;
                timeSpan = now.Subtract(waitStart);
                // TimeSpan.Seconds is the whole-seconds part, so the loop exits once one full
                // second has passed; for example, after 999 ms Seconds is 0 and it keeps looping,
                // after 1000 ms it is 1 and it stops.
                while (timeSpan.Seconds < 1)
                {
                    ProcessEvents();
                    SleepThread(1);
                    now = DateTime.Now;
                    timeSpan = now.Subtract(waitStart);
                }
            }

            // File.Move throws if the destination already exists or the source is missing, which
            // sends the work to the error path.
            File.Move(Application.StartupPath + "", Application.StartupPath + "");
            return;
        }

        // 32-bit path: same launch, wait and move sequence as the 64-bit one above.
        LaunchProcessWithArgs(Application.StartupPath + "", "", "");
        while (IsProcessRunning(""))
        {
            waitStart = DateTime.Now;
            now = DateTime.Now;
            timeSpan = now.Subtract(waitStart);
            while (timeSpan.Seconds < 1)
            {
                Application.DoEvents();
                Thread.Sleep(1);
                now = DateTime.Now;
                timeSpan = now.Subtract(waitStart);
            }
        }

        File.Move(Application.StartupPath + "", Application.StartupPath + "");
    }

    /// <summary>
    /// Completion of the update work; the shape matches the install handler, but cancelButton12 is
    /// enabled and closeButton6 is the next button in the chain.
    /// </summary>
    private void OnUpdateCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // The 64-bit success path ends with its own return, so the 32-bit steps below
                // never run after it.
                if (Is64BitOperatingSystem())
                {
                    SetEnabled(this.cancelButton12, true);
                    if (FileExists(JoinStrings(GetStartupPath(), "")))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), ""));
                    }

                    TouchFilesRecursive(JoinStrings(GetStartupPath(), ""));
                    if (this.isBusy)
                    {
                        PerformButtonClick(this.closeButton6);
                    }
                    else
                    {
                        // Unlike the install handler, the follow-up program gets a literal
                        // argument rather than fileName.
                        LaunchProcess(JoinStrings(GetStartupPath(), ""), "");
                    }

                    if (!this.isBusy)
                    {
                        SetControlText(this.statusLabel5, "Database successfully scanned.");
                    }

                    SetProgressValue(this.progressBar2, 0);
                    SetControlText(this.bytesLabel2, "Database successfully scanned.");
                    SetControlText(this.speedLabel2, "Database successfully scanned.");
                    SetControlText(this.percentLabel2, "Database successfully scanned.");
                    SetControlText(this.messageLabel, "");
                    return;
                }

                // 32-bit path: same steps as above, with the isBusy test inverted but the same
                // result, a launch when idle and a chained click when busy.
                SetEnabled(this.cancelButton12, true);
                if (FileExists(JoinStrings(GetStartupPath(), "")))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), ""));
                }

                TouchFilesRecursive(JoinStrings(GetStartupPath(), ""));
                if (!this.isBusy)
                {
                    LaunchProcess(JoinStrings(GetStartupPath(), ""), "");
                }
                else
                {
                    PerformButtonClick(this.closeButton6);
                }

                if (!this.isBusy)
                {
                    SetControlText(this.statusLabel5, "Database successfully scanned and downloaded.");
                }

                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, "Database successfully scanned and downloaded.");
                SetControlText(this.speedLabel2, "Database successfully scanned and downloaded.");
                SetControlText(this.percentLabel2, "Database successfully scanned and downloaded.");
                SetControlText(this.messageLabel, "");
            }
            catch (Exception ex)
            {
                // Errors from the delete, refresh or launch land here, after any earlier
                // success-path steps have already run.
                if (!this.isBusy)
                {
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetEnabled(this.cancelButton12, true);
                    // The logged line carries the download-failure text, so an unattended run
                    // records which step failed.
                    this.logText = JoinThreeStrings(this.logText, "Database failed to download.", GetNewLine());
                    PerformButtonClick(this.closeButton6);
                }

                if (!this.isBusy)
                {
                    SetControlText(this.statusLabel5, "Database failed to download.");
                }

                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, "Database failed to download.");
                SetControlText(this.speedLabel2, "Scanning database failed.");
                SetControlText(this.percentLabel2, "Downloading database failed.");
                SetControlText(this.messageLabel, "");
            }

            // Keeps a handled success or catch from reaching the work-error reporting below.
            return;
        }

        // Reached only when the update work itself threw; the reporting matches the catch above.
        if (!this.isBusy)
        {
            ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
        }
        else
        {
            SetEnabled(this.cancelButton12, true);
            this.logText = JoinThreeStrings(this.logText, "Database failed to download.", GetNewLine());
            PerformButtonClick(this.closeButton6);
        }

        if (!this.isBusy)
        {
            SetControlText(this.statusLabel5, "Database failed to download.");
        }

        SetProgressValue(this.progressBar2, 0);
        SetControlText(this.bytesLabel2, "Database failed to download.");
        SetControlText(this.speedLabel2, "Scanning database failed.");
        SetControlText(this.percentLabel2, "Downloading database failed.");
        SetControlText(this.messageLabel, "");
    }

    /// <summary>
    /// Completion of the repair work; closeButton6 is enabled and actionButton is the next button clicked
    /// while chaining.
    /// </summary>
    private void OnRepairCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // As in the update handler, the 64-bit success path returns early and the 32-bit
                // path repeats the same steps with their own label texts.
                if (Is64BitOperatingSystem())
                {
                    SetEnabled(this.closeButton6, true);
                    if (FileExists(JoinStrings(GetStartupPath(), "")))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), ""));
                    }

                    TouchFilesRecursive(JoinStrings(GetStartupPath(), ""));
                    if (this.isBusy)
                    {
                        PerformButtonClick(this.actionButton);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), ""), "");
                    }

                    if (!this.isBusy)
                    {
                        SetControlText(this.statusLabel5, "Database download complete...");
                    }

                    SetProgressValue(this.progressBar2, 0);
                    SetControlText(this.bytesLabel2, "Database file has been locked.");
                    SetControlText(this.speedLabel2, "Database file has been locked.");
                    SetControlText(this.percentLabel2, "Database file has been locked.");
                    SetControlText(this.messageLabel, "");
                    // Without this return the 32-bit cleanup would run a second time.
                    return;
                }

                // 32-bit path: the delete comes before the refresh and launch, the same order as
                // above.
                SetEnabled(this.closeButton6, true);
                if (FileExists(JoinStrings(GetStartupPath(), "")))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), ""));
                }

                TouchFilesRecursive(JoinStrings(GetStartupPath(), ""));
                if (!this.isBusy)
                {
                    LaunchProcess(JoinStrings(GetStartupPath(), ""), "");
                }
                else
                {
                    PerformButtonClick(this.actionButton);
                }

                if (!this.isBusy)
                {
                    SetControlText(this.statusLabel5, "Database download complete...");
                }

                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, "Database file not locked.");
                SetControlText(this.speedLabel2, "Database file not locked.");
                SetControlText(this.percentLabel2, "Database file not locked.");
                SetControlText(this.messageLabel, "");
            }
            catch (Exception ex)
            {
                // A failure in any success-path step is reported here, either in a dialog or as a
                // line added to logText.
                if (!this.isBusy)
                {
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetEnabled(this.closeButton6, true);
                    this.logText = JoinThreeStrings(this.logText, "Database file is not locked.", GetNewLine());
                    PerformButtonClick(this.actionButton);
                }

                if (!this.isBusy)
                {
                    SetControlText(this.statusLabel5, "Database not locked.");
                }

                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, "Database file is not locked (file remains unlocked).");
                SetControlText(this.speedLabel2, "Database file is not locked (file remains unlocked).");
                SetControlText(this.percentLabel2, "Database file is not locked (file remains unlocked).");
                SetControlText(this.messageLabel, "");
            }

            // Keeps the success and catch paths from falling through to the work-error branch.
            return;
        }

        // The repair work threw: report or log it, click actionButton when chaining, then reset progress
        // and labels like the catch above.
        if (!this.isBusy)
        {
            ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
        }
        else
        {
            SetEnabled(this.closeButton6, true);
            this.logText = JoinThreeStrings(this.logText, "Database file is not locked.", GetNewLine());
            PerformButtonClick(this.actionButton);
        }

        if (!this.isBusy)
        {
            SetControlText(this.statusLabel5, "Database not locked.");
        }

        SetProgressValue(this.progressBar2, 0);
        SetControlText(this.bytesLabel2, "Database file is not locked (file remains unlocked).");
        SetControlText(this.speedLabel2, "Database file is not locked (file remains unlocked).");
        SetControlText(this.percentLabel2, "Database file is not locked (file remains unlocked).");
        SetControlText(this.messageLabel, "");
    }
}
