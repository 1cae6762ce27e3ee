/*
 * Handles the end of three background jobs for the form: a download/check job, an archive
 * extraction and an install step. ExtractArchiveWork picks an archive and a target folder under
 * the startup path by OS bitness and unpacks every entry with DotNetZip. The completion handlers
 * then update the icon, labels, tooltips, progress bar and buttons. When isBusy2 is set, they log
 * failures to logText and click the next button instead of showing dialogs, so several steps can
 * run one after another. The fields isBusy2, fileName, logText, webClient and checkWorker are
 * shared with the rest of the partial class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for the download/check job. A null from GetAsyncError selects the success
    /// path; any other value skips to the error path at the bottom.
    /// </summary>
    private void OnDownloadCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // The success path ends in an unconditional return, so the error handling below runs only
        // when an error was reported.
        if (GetAsyncError(e) == null)
        {
            try
            {
                // With an update pending, the icon, tooltips and labels are switched to the update
                // state. Each control is written only when its current value differs from the
                // target, so repeated completions leave unchanged controls alone.
                if (hasUpdate)
                {
                    if (GetPictureImage(statusIcon) != AppImages.csk)
                    {
                        SetPictureBoxImage(statusIcon, AppImages.csk);
                    }

                    if (StringsDiffer(GetToolTipText(toolTip, statusIcon), statusText))
                    {
                        SetToolTipText(toolTip, statusIcon, statusText);
                    }

                    // Each label is assigned only when it does not already hold the text it is
                    // compared against. When the compared and assigned text differ, the assignment
                    // repeats on every pass unless the label holds the compared text.
                    if (isBusy2)
                    {
                        // When isBusy2 is set, statusLabel2 gets a different text than in the idle
                        // case.
                        if (StringsDiffer(GetControlText(statusLabel2), "[3712300133]"))
                        {
                            SetControlText(statusLabel2, "[459547238]");
                        }
                    }
                    else if (StringsDiffer(GetControlText(statusLabel2), "[392461337]") && StringsDiffer(GetControlText(statusLabel2), "[1727250518]"))
                    {
                        SetControlText(statusLabel2, "[184540155]");
                    }

                    if (StringsDiffer(GetControlText(statusLabel7), "[423928059]"))
                    {
                        SetControlText(statusLabel7, "[2069710524]");
                    }

                    if (StringsDiffer(GetToolTipText(toolTip, statusLabel7), statusText))
                    {
                        SetToolTipText(toolTip, statusLabel7, statusText);
                    }
                }
                else
                {
                    // With no update, any remaining WebClient is cancelled. The field is then
                    // cleared so later code sees no active download.
                    if (webClient != null)
                    {
                        CancelDownload(webClient);
                        webClient = null;
                    }

                    // A full refresh runs only when both launchButton and cancelButton10 are
                    // disabled and isBusy is false.
                    if (!GetControlEnabled(launchButton) && !GetControlEnabled(cancelButton10) && !isBusy)
                    {
                        RefreshControlStates();
                    }

                    // The icon goes back to the no-update image and both tooltips are cleared to
                    // an empty string.
                    if (GetPictureImage(statusIcon) != AppImages.cso)
                    {
                        SetPictureBoxImage(statusIcon, AppImages.cso);
                    }

                    if (StringsDiffer(GetToolTipText(toolTip, statusIcon), ""))
                    {
                        SetToolTipText(toolTip, statusIcon, "");
                    }

                    if (StringsDiffer(GetControlText(statusLabel2), "[1396254865]") && StringsDiffer(GetControlText(statusLabel2), "[2671990281]"))
                    {
                        SetControlText(statusLabel2, "[3358198899]");
                    }

                    if (StringsDiffer(GetControlText(statusLabel7), "[4271094505]"))
                    {
                        SetControlText(statusLabel7, "[3089109839]");
                    }

                    if (StringsDiffer(GetToolTipText(toolTip, statusLabel7), ""))
                    {
                        SetToolTipText(toolTip, statusLabel7, "");
                    }

                    // These four calls restore button and toolbar states before the
                    // secondary-button check below reads launchButton and cancelButton10 again.
                    EnableMainButtons();
                    SyncToggleButtons();
                    SyncButtonStates();
                    SyncToolStripStates();

                    // This condition is re-evaluated after the sync calls, so button states they
                    // changed count here. For example, if both buttons end up disabled while
                    // isBusy is true, EnableSecondaryButtons is skipped. If isBusy is false, it
                    // always runs.
                    if (GetControlEnabled(launchButton) || GetControlEnabled(cancelButton10) || !isBusy)
                    {
                        EnableSecondaryButtons();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while updating the UI stops the progress timer and drops the worker
                // reference, the same as the error path. It shows the message with a Hand icon and
                // an OK button.
                StopTimer(progressTimer);
                checkWorker = null;
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            return;
        }

        // On a reported error, the timer is stopped and checkWorker cleared before the message is
        // shown, so no further ticks update progress.
        StopTimer(progressTimer);
        checkWorker = null;
        ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
    }

    /// <summary>
    /// Worker body for extraction. Is64BitOs selects one of two sets of settings, archive file and
    /// target folder, all resolved against the startup path. Any exception from reading or
    /// extracting is not caught here. When this runs under a BackgroundWorker, it reaches
    /// OnExtractCompleted as the reported error.
    /// </summary>
    private void ExtractArchiveWork(object sender, DoWorkEventArgs e)
    {
        if (Is64BitOs())
        {
            // The settings load runs before the archive is opened.
            LoadSettingsFromXml("[4141908999]");
            string archivePath = ConcatStrings(GetStartupPath(), "[3104184130]");
            string targetPath = ConcatStrings(GetStartupPath(), "[951102120]");
            // The archive is opened before the try, so a failure to read it leaves nothing to
            // dispose.
            ZipFile zipFile = ReadZipFile(archivePath);

            try
            {
                // The enumerator is driven by hand. The inner finally disposes it even if an entry
                // fails to extract, and the outer finally then disposes the archive, in that
                // order.
                IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
                try
                {
                    while (MoveNextItem(enumerator))
                    {
                        // Each entry is extracted under targetPath. The shown code does not filter
                        // or skip entries.
                        ExtractEntry(enumerator.Current, targetPath);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeObject(enumerator);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    DisposeObject(zipFile);
                }
            }
        }
        else
        {
            // The 32-bit branch repeats the same open, enumerate and dispose steps with its own
            // settings, archive and target paths.
            LoadSettingsFromXml("[3491194497]");
            string archivePath2 = ConcatStrings(GetStartupPath(), "[2470092631]");
            string targetPath2 = ConcatStrings(GetStartupPath(), "[2969659974]");
            ZipFile zipFile2 = ReadZipFile(archivePath2);

            try
            {
                IEnumerator<ZipEntry> enumerator2 = GetZipEntries(zipFile2);
                try
                {
                    while (MoveNextItem(enumerator2))
                    {
                        ExtractEntry(enumerator2.Current, targetPath2);
                    }
                }
                finally
                {
                    if (enumerator2 != null)
                    {
                        DisposeObject(enumerator2);
                    }
                }
            }
            finally
            {
                if (zipFile2 != null)
                {
                    DisposeObject(zipFile2);
                }
            }
        }
    }

    /// <summary>
    /// Completion handler for extraction. On success it reloads settings, re-enables actionButton2,
    /// removes one file if another exists and touches the extracted files. It then either launches
    /// the executable or hands off to startButton8. On any failure it resets the progress display
    /// the same way.
    /// </summary>
    private void OnExtractCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (Is64BitOs())
                {
                    LoadSettingsFromXml("[3202874145]");
                    SetControlEnabled(actionButton2, true);

                    // The file tested and the file deleted are different paths. The delete happens
                    // only when the tested file is present.
                    if (FileExists(ConcatStrings(GetStartupPath(), "[2470092631]")))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), "[1666763150]"));
                    }

                    TouchFiles(ConcatStrings(GetStartupPath(), "[1240106848]"));

                    // When isBusy2 is set, the executable is not launched and startButton8 is
                    // clicked so the next step starts. Otherwise the executable is started with
                    // fileName as its argument.
                    if (!isBusy2)
                    {
                        LaunchExecutable(ConcatStrings(GetStartupPath(), "[1025173599]"), fileName);
                    }
                    else
                    {
                        ClickButton(startButton8);
                    }

                    // statusLabel2 is only updated when isBusy2 is not set, so a chained run keeps
                    // its current status text.
                    if (!isBusy2)
                    {
                        SetControlText(statusLabel2, "[2576523037]");
                    }

                    // The progress bar is reset to 0 and the status, speed and percent labels get
                    // fixed text. The message label is emptied.
                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, "[2800523112]");
                    SetControlText(speedLabel, "[3638864962]");
                    SetControlText(percentLabel, "[3663837993]");
                    SetControlText(messageLabel, "");
                }
                else
                {
                    // The 32-bit branch follows the same order of steps with its own settings and
                    // paths.
                    LoadSettingsFromXml("[3148480]");
                    SetControlEnabled(actionButton2, true);

                    if (FileExists(ConcatStrings(GetStartupPath(), "[2982649205]")))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), "[1666763150]"));
                    }

                    TouchFiles(ConcatStrings(GetStartupPath(), "[1240106848]"));

                    if (!isBusy2)
                    {
                        LaunchExecutable(ConcatStrings(GetStartupPath(), "[1240106848]"), fileName);
                    }
                    else
                    {
                        ClickButton(startButton8);
                    }

                    if (!isBusy2)
                    {
                        SetControlText(statusLabel2, "[184540155]");
                    }

                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, "[3136968198]");
                    SetControlText(speedLabel, "[42642713]");
                    SetControlText(percentLabel, "[4042727670]");
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                // When isBusy2 is set, failures do not interrupt the chain: actionButton2 is
                // re-enabled, a line is appended to logText and startButton8 is clicked. Otherwise
                // the exception message is shown in a dialog.
                if (isBusy2)
                {
                    SetControlEnabled(actionButton2, true);
                    logText = ConcatThreeStrings(logText, "[2854843972]", GetNewLine());
                    ClickButton(startButton8);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                if (!isBusy2)
                {
                    SetControlText(statusLabel2, "[826451426]");
                }

                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, "[2946147615]");
                SetControlText(speedLabel, "[2239868836]");
                SetControlText(percentLabel, "[3663837993]");
                SetControlText(messageLabel, "");
            }
            // The return keeps the error path below from running after a successful or already
            // handled completion.
            return;
        }

        // The reported-error path follows the same chained versus interactive split as the catch
        // block above.
        if (isBusy2)
        {
            SetControlEnabled(actionButton2, true);
            logText = ConcatThreeStrings(logText, "[2854843972]", GetNewLine());
            ClickButton(startButton8);
        }
        else
        {
            ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
        }

        if (!isBusy2)
        {
            SetControlText(statusLabel2, "[3869463918]");
        }

        SetProgressBarValue(progressBar, 0);
        SetControlText(statusLabel, "[2800523112]");
        SetControlText(speedLabel, "[2992627556]");
        SetControlText(percentLabel, "[1729317903]");
        SetControlText(messageLabel, "");
        // actionButton2 is re-enabled last, so it is enabled after a reported error whether or not
        // isBusy2 is set.
        SetControlEnabled(actionButton2, true);
    }

    /// <summary>
    /// Completion handler for the install step. It mirrors OnExtractCompleted, but re-enables
    /// startButton8 and hands off to cancelButton23 when isBusy2 is set. It uses its own file paths
    /// and label texts.
    /// </summary>
    private void OnInstallCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (Is64BitOs())
                {
                    LoadSettingsFromXml("[385190832]");
                    SetControlEnabled(startButton8, true);

                    // As in the extract handler, the existence check and the delete use different
                    // paths.
                    if (FileExists(ConcatStrings(GetStartupPath(), "[1536589680]")))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), "[2586206773]"));
                    }

                    TouchFiles(ConcatStrings(GetStartupPath(), "[4034700638]"));

                    // Starting the executable or clicking cancelButton23 depends only on isBusy2,
                    // so exactly one of them happens per successful completion.
                    if (!isBusy2)
                    {
                        LaunchExecutable(ConcatStrings(GetStartupPath(), "[2578666117]"), fileName);
                    }
                    else
                    {
                        ClickButton(cancelButton23);
                    }

                    if (!isBusy2)
                    {
                        SetControlText(statusLabel2, "[392461337]");
                    }

                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, "[1842166688]");
                    SetControlText(speedLabel, "[2239868836]");
                    SetControlText(percentLabel, "[1729317903]");
                    SetControlText(messageLabel, "");
                }
                else
                {
                    LoadSettingsFromXml("[114305533]");
                    SetControlEnabled(startButton8, true);

                    if (FileExists(ConcatStrings(GetStartupPath(), "[2586206773]")))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), "[3927312982]"));
                    }

                    TouchFiles(ConcatStrings(GetStartupPath(), "[2578666117]"));

                    // The test is written as isBusy2 here rather than !isBusy2, but the outcome is
                    // the same as in the 64-bit branch.
                    if (isBusy2)
                    {
                        ClickButton(cancelButton23);
                    }
                    else
                    {
                        LaunchExecutable(ConcatStrings(GetStartupPath(), "[2275651546]"), fileName);
                    }

                    if (!isBusy2)
                    {
                        SetControlText(statusLabel2, "[826451426]");
                    }

                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, "[1842166688]");
                    SetControlText(speedLabel, "[42642713]");
                    SetControlText(percentLabel, "[251061805]");
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                // A failure during the post-install steps is logged to logText and the chain
                // continues through cancelButton23 when isBusy2 is set. Otherwise it is shown in a
                // dialog.
                if (isBusy2)
                {
                    SetControlEnabled(startButton8, true);
                    logText = ConcatThreeStrings(logText, "[2199911953]", GetNewLine());
                    ClickButton(cancelButton23);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                if (!isBusy2)
                {
                    SetControlText(statusLabel2, "[2576523037]");
                }

                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, "[360872741]");
                SetControlText(speedLabel, "[2992627556]");
                SetControlText(percentLabel, "[718597002]");
                SetControlText(messageLabel, "");
            }
            return;
        }

        // The reported-error path logs a different text than the catch block before clicking
        // cancelButton23.
        if (isBusy2)
        {
            SetControlEnabled(startButton8, true);
            logText = ConcatThreeStrings(logText, "[2016355315]", GetNewLine());
            ClickButton(cancelButton23);
        }
        else
        {
            ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
        }

        if (!isBusy2)
        {
            SetControlText(statusLabel2, "[392461337]");
        }

        SetProgressBarValue(progressBar, 0);
        SetControlText(statusLabel, "[2800523112]");
        SetControlText(speedLabel, "[478830171]");
        SetControlText(percentLabel, "[251061805]");
        SetControlText(messageLabel, "");
        // startButton8 is re-enabled at the end of the error path, matching what the success path
        // does at its start.
        SetControlEnabled(startButton8, true);
    }
}
