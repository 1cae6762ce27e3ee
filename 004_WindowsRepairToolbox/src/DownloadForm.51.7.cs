/*
 * Runs disk-space and folder-cleanup work on background workers, then carries on the form's flow
 * from their completion handlers. The free-space DoWork method queries a management object for the
 * system drive and stores a formatted size in the shared CameraName field; its completion handler
 * then copies that text into MaxLabel. The cleanup DoWork methods delete download, tool or
 * configuration paths built from defaultFolder, the startup path or an expanded environment path.
 * Each cleanup completion handler starts one next step, such as RunRecursiveTask or WriteLog. When
 * the worker reports an error, or that next step throws, the handler shows a message and calls
 * InitializeControls to reset the form.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    #region Get Drive Free Space

    /// <summary>
    /// DoWork handler that reads free space on the drive holding the system directory. It touches
    /// no controls and hands its result over only through CameraName, which the completion handler
    /// reads later on the UI thread.
    /// </summary>
    private void ScanDiskSpace(object sender, DoWorkEventArgs e)
    {
        // Builds the query text around the root of the system directory, so the disk being queried
        // follows wherever the system directory lives rather than a fixed drive letter.
        string os_partition = ConcatThreeStrings("<disk query start>", GetPathRoot(GetSystemDirectory()), @"\Windows\Version");

        // The arguments pick one character at index length minus 2 out of the built query string,
        // and the remaining text identifies the management object.
        ManagementObject disk = CreateManagementObject(RemoveSubstring(os_partition, GetStringLength(os_partition) - 2, 1));

        RefreshManagementObject(disk);

        // FreeSpace is turned into text and parsed below. If that parse throws, DoWork ends with
        // the exception, and the completion handler's error branch shows it instead of a size.
        string raw = ConvertToString(GetManagementProperty(disk, "FreeSpace"));
        // Integer division truncates. For 5368709120 bytes, dividing by 1048576 (1024 squared)
        // gives 5120 MB and dividing by 1073741824 (1024 cubed) gives 5 GB. For 2040109465 bytes
        // the results are 1945 MB and 1 GB, so the fraction of a gigabyte is dropped.
        long RawFreeSpaceMB = ParseInt64(raw) / 1048576;
        long RawFreeSpaceGB = ParseInt64(raw) / 1073741824;


        // The switch to gigabytes needs strictly more than 1024 MB. Exactly 1073741824 bytes gives
        // 1024 MB, which fails the test and is shown as "1024 MB". Anything from 1025 MB up is
        // shown in whole GB.
        if (RawFreeSpaceMB > 1024)
        {
            // The drive root comes from Environment.SystemDirectory, so the label names the same
            // drive the query used, for example "5 GB on C:\".
            CameraName = RawFreeSpaceGB + @" GB on " + Path.GetPathRoot(Environment.SystemDirectory);
        }
        else
        {
            CameraName = RawFreeSpaceMB + @" MB on " + Path.GetPathRoot(Environment.SystemDirectory);
        }

        // Clearing the DownloadWorker field from inside the worker does not stop the current run.
        // The worker object still exists and still raises its completion event.
        DownloadWorker = null;
    }

    /// <summary>
    /// Completion handler for the free-space scan. It either shows the result or undoes the
    /// free-space UI state when something fails.
    /// </summary>
    private void OnScanCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // Takes this branch only when the scan worker finished without an exception, so CameraName
        // holds a fresh value.
        if (GetAsyncError(e) == null)
        {
            try
            {
                // CameraName was written on the worker side. Reading it here is only valid because
                // the completion event fires after DoWork has returned.
                SetControlText(MaxLabel, CameraName);
            }
            catch (Exception ex)
            {
                // When the label cannot be updated, the same reset runs as for a worker error.
                // PreviewRefreshTimer is stopped, ComponentOption38 is unchecked and the worker
                // reference is cleared, so the option does not appear active without a result.
                StopTimer(PreviewRefreshTimer);
                SetCheckBoxChecked(ComponentOption38, false);
                DownloadWorker = null;
                // The message places the system drive root in both the text and the title,
                // followed by the exception text. It shows a single OK button with the exclamation
                // icon.
                ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<free space error>", GetPathRoot(GetSystemDirectory()), GetNewLine(), GetNewLine(), "<free space details>", GetNewLine(), GetNewLine(), "<error label>", GetNewLine(), GetExceptionMessage(ex) }), ConcatText(GetPathRoot(GetSystemDirectory()), "<free space title>"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
        else
        {
            // Worker-error branch. It performs the same three resets as the catch block above, in
            // the same order, before the user is told.
            StopTimer(PreviewRefreshTimer);

            SetCheckBoxChecked(ComponentOption38, false);

            DownloadWorker = null;
            // Same message layout as the catch branch, except that the exception shown is the one
            // the worker reported rather than one raised while updating the label.
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<free space error>", GetPathRoot(GetSystemDirectory()), GetNewLine(), GetNewLine(), "<free space details>", GetNewLine(), GetNewLine(), "<error label>", GetNewLine(), GetExceptionMessage(GetAsyncError(e)) }), ConcatText(GetPathRoot(GetSystemDirectory()), "<free space title>"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
    }

    #endregion

    /// <summary>
    /// Delete tool folder
    /// </summary>
    private void LaunchTool(object sender, DoWorkEventArgs e)
    {
        // Deletes the tool folder under the startup path. Any exception thrown here ends the
        // worker with an error, which its completion handler reports.
        DeleteDirectoryTree(ConcatText(GetStartupPath(), "<tool folder>"));
    }

    /// <summary>
    /// Completion handler that moves on to RunRecursiveTask only after a clean finish.
    /// </summary>
    private void OnLaunchCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // Runs only if the worker reported no error. If RunRecursiveTask throws, the catch
                // shows the text and resets the form instead of leaving it half started.
                RunRecursiveTask();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                // InitializeControls comes after the message, so the form is reset once the user
                // has been told what failed.
                InitializeControls();
            }
        }
        else
        {
            // The worker's exception text sits between fixed heading, hint and advice lines. The
            // box uses the Hand icon and a single OK button.
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<error heading>", GetNewLine(), GetNewLine(), "<error text>", GetNewLine(), "<error prefix>", GetExceptionMessage(GetAsyncError(e)), GetNewLine(), GetNewLine(), "<error hint>", GetNewLine(), GetNewLine(), "<error advice>" }), "<error title>", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            InitializeControls();
        }
    }

    /// <summary>
    /// Delete tool folder
    /// </summary>
    private void LaunchSecondaryTool(object sender, DoWorkEventArgs e)
    {
        // Same deletion as LaunchTool, and the same failure path through the worker error.
        DeleteDirectoryTree(ConcatText(GetStartupPath(), "<tool folder>"));
    }

    private void OnSecondaryToolCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // Its next step is also RunRecursiveTask, so both tool-folder workers lead into
                // the same task.
                RunRecursiveTask();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                InitializeControls();
            }
        }
        else
        {
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<error heading>", GetNewLine(), GetNewLine(), "<error text>", GetNewLine(), "<error prefix>", GetExceptionMessage(GetAsyncError(e)), GetNewLine(), GetNewLine(), "<error hint>", GetNewLine(), GetNewLine(), "<error advice>" }), "<error title>", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            InitializeControls();
        }
    }

    /// <summary>
    /// Delete downloaded folder and leftover file
    /// </summary>
    private void ProcessFileBatch(object sender, DoWorkEventArgs e)
    {
        // The download folder sits under defaultFolder, not under the startup path as the tool
        // folders do.
        DeleteDirectoryTree(ConcatText(defaultFolder, "<download folder>"));
        // The leftover file is deleted only when the existence check passes. A missing file is
        // therefore skipped rather than turned into a worker error.
        if (FileExists(ConcatText(GetStartupPath(), "<leftover file>")))
        {
            DeleteFile(ConcatText(GetStartupPath(), "<leftover file to delete>"));
        }
    }

    private void OnFileBatchCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // After the download folder and leftover file are cleared, the flow continues with
                // RunCompressTask.
                RunCompressTask();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                InitializeControls();
            }
        }
        else
        {
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<error heading>", GetNewLine(), GetNewLine(), "<error text>", GetNewLine(), "<error prefix>", GetExceptionMessage(GetAsyncError(e)), GetNewLine(), GetNewLine(), "<error hint>", GetNewLine(), GetNewLine(), "<error advice>" }), "<error title>", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            InitializeControls();
        }
    }

    /// <summary>
    /// Delete downloaded folder and leftover file
    /// </summary>
    private void ProcessDirectoryBatch(object sender, DoWorkEventArgs e)
    {
        // Same cleanup as ProcessFileBatch. Only the completion step that follows differs.
        DeleteDirectoryTree(ConcatText(defaultFolder, "<download folder>"));
        if (FileExists(ConcatText(GetStartupPath(), "<leftover file>")))
        {
            DeleteFile(ConcatText(GetStartupPath(), "<leftover file to delete>"));
        }
    }

    private void OnDirectoryBatchCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // This handler continues with RunLogTask instead of RunCompressTask.
                RunLogTask();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                InitializeControls();
            }
        }
        else
        {
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<error heading>", GetNewLine(), GetNewLine(), "<error text>", GetNewLine(), "<error prefix>", GetExceptionMessage(GetAsyncError(e)), GetNewLine(), GetNewLine(), "<error hint>", GetNewLine(), GetNewLine(), "<error advice>" }), "<error title>", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            InitializeControls();
        }
    }

    /// <summary>
    /// Delete downloaded folder and configuration file
    /// </summary>
    private void LoadConfigFile(object sender, DoWorkEventArgs e)
    {
        DeleteDirectoryTree(ConcatText(defaultFolder, "<download folder>"));
        // The configuration path is resolved through ExpandEnvironmentPath, so it can lie outside
        // both defaultFolder and the startup path.
        string configPath = ExpandEnvironmentPath("<configuration file>");
        if (FileExists(configPath))
        {
            // A failed delete is shown and swallowed. The worker then ends without an error, and
            // its completion handler still starts the next step even though the file may remain.
            try
            {
                DeleteFile(configPath);
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
        }
    }

    private void OnConfigLoadCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // Runs RunAutoCleanTask once the download folder and configuration file have been
                // handled.
                RunAutoCleanTask();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                InitializeControls();
            }
        }
        else
        {
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<error heading>", GetNewLine(), GetNewLine(), "<error text>", GetNewLine(), "<error prefix>", GetExceptionMessage(GetAsyncError(e)), GetNewLine(), GetNewLine(), "<error hint>", GetNewLine(), GetNewLine(), "<error advice>" }), "<error title>", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            InitializeControls();
        }
    }

    /// <summary>
    /// Delete downloaded folder and configuration file
    /// </summary>
    private void RetryConfigLoad(object sender, DoWorkEventArgs e)
    {
        // Repeats LoadConfigFile's steps exactly, including swallowing a failed configuration-file
        // delete.
        DeleteDirectoryTree(ConcatText(defaultFolder, "<download folder>"));
        string configPath = ExpandEnvironmentPath("<configuration file>");
        if (FileExists(configPath))
        {
            try
            {
                DeleteFile(configPath);
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
        }
    }

    private void OnConfigRetryCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // Leads into the same RunAutoCleanTask as OnConfigLoadCompleted.
                RunAutoCleanTask();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                InitializeControls();
            }
        }
        else
        {
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<error heading>", GetNewLine(), GetNewLine(), "<error text>", GetNewLine(), "<error prefix>", GetExceptionMessage(GetAsyncError(e)), GetNewLine(), GetNewLine(), "<error hint>", GetNewLine(), GetNewLine(), "<error advice>" }), "<error title>", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            InitializeControls();
        }
    }

    /// <summary>
    /// Delete downloaded folder
    /// </summary>
    private void ExportReport(object sender, DoWorkEventArgs e)
    {
        // Only the download folder is removed here. No file or tool-folder step follows.
        DeleteDirectoryTree(ConcatText(defaultFolder, "<download folder>"));
    }

    private void OnExportCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // The next step after this cleanup is ValidateTarget. Its exceptions are caught,
                // shown, and followed by a control reset.
                ValidateTarget();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                InitializeControls();
            }
        }
        else
        {
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<error heading>", GetNewLine(), GetNewLine(), "<error text>", GetNewLine(), "<error prefix>", GetExceptionMessage(GetAsyncError(e)), GetNewLine(), GetNewLine(), "<error hint>", GetNewLine(), GetNewLine(), "<error advice>" }), "<error title>", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            InitializeControls();
        }
    }

    /// <summary>
    /// Delete downloaded folder
    /// </summary>
    private void ImportReport(object sender, DoWorkEventArgs e)
    {
        // Same single deletion as ExportReport.
        DeleteDirectoryTree(ConcatText(defaultFolder, "<download folder>"));
    }

    private void OnImportCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // Continues with RunSkipHiddenTask.
                RunSkipHiddenTask();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                InitializeControls();
            }
        }
        else
        {
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<error heading>", GetNewLine(), GetNewLine(), "<error text>", GetNewLine(), "<error prefix>", GetExceptionMessage(GetAsyncError(e)), GetNewLine(), GetNewLine(), "<error hint>", GetNewLine(), GetNewLine(), "<error advice>" }), "<error title>", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            InitializeControls();
        }
    }

    /// <summary>
    /// Delete downloaded folder and tool folder
    /// </summary>
    private void RegisterComponent(object sender, DoWorkEventArgs e)
    {
        // An exception from the download-folder deletion is not caught here, so it becomes the
        // worker error. Only the tool-folder step below is guarded.
        DeleteDirectoryTree(ConcatText(defaultFolder, "<download folder>"));
        // The existence check means an absent tool folder is skipped quietly. The try only catches
        // failures of the delete itself, and those are shown and then ignored.
        if (DirectoryExists(ConcatText(GetStartupPath(), "<tool folder>")))
        {
            try
            {
                DeleteDirectory(ConcatText(GetStartupPath(), "<tool folder to delete>"), true);
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
        }
    }

    private void OnRegisterCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // Starts RunBackgroundTask after both folders have been handled.
                RunBackgroundTask();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                InitializeControls();
            }
        }
        else
        {
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<error heading>", GetNewLine(), GetNewLine(), "<error text>", GetNewLine(), "<error prefix>", GetExceptionMessage(GetAsyncError(e)), GetNewLine(), GetNewLine(), "<error hint>", GetNewLine(), GetNewLine(), "<error advice>" }), "<error title>", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            InitializeControls();
        }
    }

    /// <summary>
    /// Delete tool folder
    /// </summary>
    private void CleanupTempFiles(object sender, DoWorkEventArgs e)
    {
        // Deletes only the tool folder under the startup path, as LaunchTool does.
        DeleteDirectoryTree(ConcatText(GetStartupPath(), "<tool folder>"));
    }

    private void OnCleanupCompleted3(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // Continues with RunConfirmTask.
                RunConfirmTask();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                InitializeControls();
            }
        }
        else
        {
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<error heading>", GetNewLine(), GetNewLine(), "<error text>", GetNewLine(), "<error prefix>", GetExceptionMessage(GetAsyncError(e)), GetNewLine(), GetNewLine(), "<error hint>", GetNewLine(), GetNewLine(), "<error advice>" }), "<error title>", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            InitializeControls();
        }
    }

    /// <summary>
    /// Delete tool folders
    /// </summary>
    private void UnregisterComponent(object sender, DoWorkEventArgs e)
    {
        // This first deletion sits outside the try, so a failure here ends the worker with an
        // error. Problems with the second folder are only shown, and the worker still finishes
        // cleanly.
        DeleteDirectoryTree(ConcatText(GetStartupPath(), "<tool folder>"));
        try
        {
            if (DirectoryExists(ConcatText(GetStartupPath(), "<second tool folder>")))
            {
                DeleteDirectory(ConcatText(GetStartupPath(), "<second tool folder to delete>"), true);
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void OnUnregisterCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // Continues with StartDownload6 once both tool folders have been processed.
                StartDownload6();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                InitializeControls();
            }
        }
        else
        {
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<error heading>", GetNewLine(), GetNewLine(), "<error text>", GetNewLine(), "<error prefix>", GetExceptionMessage(GetAsyncError(e)), GetNewLine(), GetNewLine(), "<error hint>", GetNewLine(), GetNewLine(), "<error advice>" }), "<error title>", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            InitializeControls();
        }
    }

    /// <summary>
    /// Delete tool folder
    /// </summary>
    private void RefreshIndex(object sender, DoWorkEventArgs e)
    {
        // Deletes the tool folder under the startup path before the log step.
        DeleteDirectoryTree(ConcatText(GetStartupPath(), "<tool folder>"));
    }

    private void OnRefreshCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // WriteLog is the next step. An exception from it is shown and followed by
                // InitializeControls, like every other step in this file.
                WriteLog();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                InitializeControls();
            }
        }
        else
        {
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "<error heading>", GetNewLine(), GetNewLine(), "<error text>", GetNewLine(), "<error prefix>", GetExceptionMessage(GetAsyncError(e)), GetNewLine(), GetNewLine(), "<error hint>", GetNewLine(), GetNewLine(), "<error advice>" }), "<error title>", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            InitializeControls();
        }
    }
}
