/*
 * Reacts to the end of background work on a form. One DoWork handler unzips the entries of
 * PFFiles\PFOST.pst into the folder PFFiles\PFOST_repair.pst. Three completion handlers each check
 * the worker's error, delete a file under the startup path if it is present and prepare a target,
 * then either launch it or, when isBusy is set, click another button so the next step starts.
 * Every path, whether it succeeds or fails, ends by zeroing progressBar2 and blanking the text
 * labels. In automatic mode a failure still clicks the next button, so an error never stops the
 * chain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class AppConfig : Form
{
    /// <summary>
    /// When true, the completion handlers never launch a tool, show a message box or write
    /// statusLabel5. They click the next step's button instead, and on failure they also append a
    /// tag to logText.
    /// </summary>
    /// <summary>
    /// These labels, progressBar2 and messageLabel are cleared on every exit from every completion
    /// handler, on success and on failure alike.
    /// </summary>
    /// <summary>
    /// Written only in manual mode: "Done." after a launch, or an error heading after a failure. In
    /// automatic mode it keeps whatever text it already had.
    /// </summary>
    /// <summary>
    /// Re-enabled only by OnStartButton8UnzipCompleted, on both its success and its failure paths.
    /// </summary>
    /// <summary>
    /// Clicked by OnSaveCompleted to continue automatic mode, and re-enabled by OnUnzipCompleted.
    /// </summary>
    /// <summary>
    /// Clicked by OnStartButton8UnzipCompleted to continue automatic mode, and re-enabled by
    /// OnSaveCompleted.
    /// </summary>
    /// <summary>
    /// The step that OnUnzipCompleted clicks next in automatic mode.
    /// </summary>

    /// <summary>
    /// Completion handler that prepares and starts OutlookFileRecover.bat. Its 64- and 32-bit
    /// branches differ only in the key passed to ReadConfig, so a change made to one branch must be
    /// copied to the other.
    /// </summary>
    private void OnStartButton8UnzipCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // A worker failure takes the outer else below. Exceptions thrown while preparing or
        // launching the batch file go to the catch instead.
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (Is64BitOperatingSystem())
                {
                    ReadConfig("Config64");
                    SetEnabled(startButton8, true);
                    // Deletion is attempted only when PFFiles\PFOST_repair.pst exists, so a
                    // missing file is not treated as an error here.
                    if (FileExists(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST_repair.pst")))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST_repair.pst"));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), @"\OutlookFileRecover.bat"));
                    // Manual mode starts the batch file with fileName as its argument. Automatic mode
                    // skips the launch and clicks openButton. That click happens before the
                    // display is cleared below, so the clearing always runs after the next step
                    // has been triggered.
                    if (!isBusy)
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), @"\OutlookFileRecover.bat"), fileName);
                    }
                    else
                    {
                        PerformButtonClick(openButton);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel5, "Done.");
                    }
                    // The reset runs in both modes. A success in automatic mode leaves
                    // statusLabel5 untouched.
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
                else
                {
                    // Same steps as the 64-bit branch; only the Config32 key differs.
                    ReadConfig("Config32");
                    SetEnabled(startButton8, true);
                    if (FileExists(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST_repair.pst")))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST_repair.pst"));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), @"\OutlookFileRecover.bat"));
                    if (!isBusy)
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), @"\OutlookFileRecover.bat"), fileName);
                    }
                    else
                    {
                        PerformButtonClick(openButton);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel5, "Done.");
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                // In manual mode the exception text is shown in an OK box with the Hand icon. In
                // automatic mode startButton8 is re-enabled, the tool name and a newline are
                // appended to logText, and openButton is still clicked so the sequence carries on.
                if (!isBusy)
                {
                    SetEnabled(startButton8, true);
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetEnabled(startButton8, true);
                    logText = JoinThreeStrings(logText, " OutlookFileRecover", GetNewLine());
                    PerformButtonClick(openButton);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel5, "Something unexpected happened:");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            // For a worker failure, manual mode shows the error through ShowMessageText rather
            // than through the message box used for handler exceptions.
            if (!isBusy)
            {
                ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            }
            else
            {
                SetEnabled(startButton8, true);
                logText = JoinThreeStrings(logText, " OutlookFileRecover", GetNewLine());
                PerformButtonClick(openButton);
            }
            if (!isBusy)
            {
                SetControlText(statusLabel5, "Something unexpected happened:");
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, "");
            SetControlText(speedLabel2, "");
            SetControlText(percentLabel2, "");
            SetControlText(messageLabel, "");
            // This runs unconditionally, so after a worker failure the button is usable again in
            // manual mode too.
            SetEnabled(startButton8, true);
        }
    }

    /// <summary>
    /// Follows the same pattern for PFOST_Compress.bat, but with no 64/32-bit split and no
    /// ReadConfig call. It re-enables openButton and passes control on to startButton9.
    /// </summary>
    private void OnSaveCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetEnabled(openButton, true);
                if (FileExists(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST_repair.pst")))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST_repair.pst"));
                }
                TouchFilesRecursive(JoinStrings(GetStartupPath(), @"\PFOST_Compress.bat"));
                // The isBusy test here is the reverse of the one in the other handlers. The
                // automatic-mode click is the if branch, and the launch with fileName is the else
                // branch.
                if (isBusy)
                {
                    PerformButtonClick(startButton9);
                }
                else
                {
                    LaunchProcess(JoinStrings(GetStartupPath(), @"\PFOST_Compress.bat"), fileName);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel5, "Done.");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                if (!isBusy)
                {
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetEnabled(openButton, true);
                    // Failures in this step are appended to logText under their own tag. startButton9
                    // is still clicked afterwards.
                    logText = JoinThreeStrings(logText, " AbbytGitR", GetNewLine());
                    PerformButtonClick(startButton9);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel5, "Something unexpected happened:");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (!isBusy)
            {
                ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            }
            else
            {
                SetEnabled(openButton, true);
                logText = JoinThreeStrings(logText, " AbbytGitR", GetNewLine());
                PerformButtonClick(startButton9);
            }
            if (!isBusy)
            {
                SetControlText(statusLabel5, "Something unexpected happened:");
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, "");
            SetControlText(speedLabel2, "");
            SetControlText(percentLabel2, "");
            SetControlText(messageLabel, "");
            SetEnabled(openButton, true);
        }
    }

    /// <summary>
    /// DoWork handler that touches no form controls. Any exception it throws ends the worker, and
    /// BackgroundWorker hands that exception to the completion handler through
    /// RunWorkerCompletedEventArgs.Error. Both branches run the same steps and differ only in the
    /// config key.
    /// </summary>
    private void ExtractPstArchive(object sender, DoWorkEventArgs e)
    {
        if (Is64BitOperatingSystem())
        {
            ReadConfig("Config64");
            string inputPath = JoinStrings(GetStartupPath(), @"\PFFiles\PFOST.pst");
            string outputPath = JoinStrings(GetStartupPath(), @"\PFFiles\PFOST_repair.pst");
            // The nested using blocks dispose the enumerator before the archive, so PFOST.pst is
            // closed when the worker ends.
            using (ZipFile archive = OpenZipFile(inputPath))
            {
                using (IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(archive))
                {
                    // Every entry is extracted under the same outputPath folder. An archive with
                    // no entries skips the loop.
                    while (MoveNext(entries))
                    {
                        ExtractZipEntry(entries.Current, outputPath);
                    }
                }
            }
        }
        else
        {
            // Mirrors the 64-bit branch step for step.
            ReadConfig("Config32");
            string inputPath = JoinStrings(GetStartupPath(), @"\PFFiles\PFOST.pst");
            string outputPath = JoinStrings(GetStartupPath(), @"\PFFiles\PFOST_repair.pst");
            using (ZipFile archive = OpenZipFile(inputPath))
            {
                using (IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(archive))
                {
                    while (MoveNext(entries))
                    {
                        ExtractZipEntry(entries.Current, outputPath);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Completion handler that deletes PFFiles\PFOST.pst, starts fileName in PFFiles\PFOST_repair.pst,
    /// re-enables startButton9 and, in automatic mode, clicks closeButton next.
    /// </summary>
    private void OnUnzipCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (Is64BitOperatingSystem())
                {
                    ReadConfig("Config64");
                    SetEnabled(startButton9, true);
                    // Here the file that gets deleted is PFOST.pst, not the repair copy that the
                    // other two completion handlers remove.
                    if (FileExists(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST.pst")))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST.pst"));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST_repair.pst"));
                    if (!isBusy)
                    {
                        // Unlike the other handlers, fileName is started from the unpacked folder
                        // rather than from a batch script's path.
                        LaunchProcess(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST_repair.pst"), fileName);
                    }
                    else
                    {
                        PerformButtonClick(closeButton);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel5, "Done.");
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
                else
                {
                    // Identical to the 64-bit branch apart from the Config32 key.
                    ReadConfig("Config32");
                    SetEnabled(startButton9, true);
                    if (FileExists(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST.pst")))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST.pst"));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST_repair.pst"));
                    if (!isBusy)
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), @"\PFFiles\PFOST_repair.pst"), fileName);
                    }
                    else
                    {
                        PerformButtonClick(closeButton);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel5, "Done.");
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                if (!isBusy)
                {
                    SetEnabled(startButton9, true);
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetEnabled(startButton9, true);
                    // This step's failures get their own tag in logText, and closeButton is still
                    // clicked so automatic mode continues.
                    logText = JoinThreeStrings(logText, " AbbtReaa", GetNewLine());
                    PerformButtonClick(closeButton);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel5, "Something unexpected happened:");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (!isBusy)
            {
                // A worker failure in manual mode is reported through ShowMessageText, the same as
                // in the other two handlers.
                ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            }
            else
            {
                SetEnabled(startButton9, true);
                logText = JoinThreeStrings(logText, " AbbtReaa", GetNewLine());
                PerformButtonClick(closeButton);
            }
            if (!isBusy)
            {
                SetControlText(statusLabel5, "Something unexpected happened:");
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, "");
            SetControlText(speedLabel2, "");
            SetControlText(percentLabel2, "");
            SetControlText(messageLabel, "");
            // Re-enabled on every worker failure, which covers manual mode, where the else branch
            // above does not run.
            SetEnabled(startButton9, true);
        }
    }
}
