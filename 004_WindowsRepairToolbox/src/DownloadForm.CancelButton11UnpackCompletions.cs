/*
 * Finishes the download window's background work and hands control to the next step.
 * ExtractEntries is a BackgroundWorker DoWork handler: it opens a zip under the startup folder,
 * extracts every entry and then moves a file. The three completion handlers share one pattern.
 * Each checks the worker's error, re-enables a button, deletes a leftover file if one exists,
 * touches files, and then either launches a process or, while isBusy is set, clicks another button
 * to continue a chain. Each ends by resetting the progress bar and the status labels. The shared
 * fields are isBusy, which picks between chaining and showing errors, and logText, which gains one
 * line per failure while chaining.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    // Events
    private void HandleExtractCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // A null result from GetError is treated as a finished run; anything else goes to the
        // error branch further down, which does no file work at all.
        if (GetError(e) == null)
        {
            try
            {
                // The 64-bit and 32-bit branches run the same steps in the same order. Only the
                // way the isBusy test is written differs, so a change to one branch has to be
                // copied into the other.
                if (Is64BitSystem())
                {
                    LoadConfig("");
                    // cancelButton11 is enabled before any file work, so it is already usable if a
                    // later step throws into the catch block.
                    SetControlEnabled(cancelButton11, true);
                    // The delete happens only when the file exists, so a missing leftover is not
                    // an error here.
                    if (FileExists(ConcatStrings(GetStartupPath(), "")))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), ""));
                    }
                    TouchFiles(ConcatStrings(GetStartupPath(), ""));
                    // While isBusy is set, nothing is launched; ClickButton on cancelButton3
                    // continues the chain instead. Otherwise the tool is started with fileName2 as
                    // the second argument.
                    if (isBusy)
                    {
                        ClickButton(cancelButton3);
                    }
                    else
                    {
                        LaunchInstaller(ConcatStrings(GetStartupPath(), ""), fileName2);
                    }
                    // statusLabel2 is left untouched while isBusy is set. The progress bar and the
                    // other four labels below are reset in every case.
                    if (!isBusy)
                    {
                        SetControlText(statusLabel2, "");
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(statusLabel, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
                else
                {
                    LoadConfig("");
                    SetControlEnabled(cancelButton11, true);
                    if (FileExists(ConcatStrings(GetStartupPath(), "")))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), ""));
                    }
                    TouchFiles(ConcatStrings(GetStartupPath(), ""));
                    if (!isBusy)
                    {
                        LaunchInstaller(ConcatStrings(GetStartupPath(), ""), fileName2);
                    }
                    else
                    {
                        ClickButton(cancelButton3);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel2, "");
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(statusLabel, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception exception)
            {
                // In busy mode the exception is not shown. A line ending in GetNewLine is added to
                // logText and the chain still moves on through cancelButton3, so one failed step
                // does not halt the later ones.
                if (isBusy)
                {
                    SetControlEnabled(cancelButton11, true);
                    logText = ConcatThreeStrings(logText, "", GetNewLine());
                    ClickButton(cancelButton3);
                }
                else
                {
                    SetControlEnabled(cancelButton11, true);
                    // Outside busy mode the exception message is shown in a modal box with an OK
                    // button and the Hand icon; nothing is appended to logText.
                    ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel2, "");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            // The worker-error path mirrors the catch block, with two differences: it reports
            // through ShowMessage instead of ShowMessageBox, and it ends by enabling
            // cancelButton11 whether or not isBusy is set.
            if (isBusy)
            {
                SetControlEnabled(cancelButton11, true);
                logText = ConcatThreeStrings(logText, "", GetNewLine());
                ClickButton(cancelButton3);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetError(e)));
            }
            if (!isBusy)
            {
                SetControlText(statusLabel2, "");
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(statusLabel, "");
            SetControlText(speedLabel2, "");
            SetControlText(percentLabel2, "");
            SetControlText(messageLabel, "");
            // This is the only place in the error path where cancelButton11 is enabled outside
            // busy mode.
            SetControlEnabled(cancelButton11, true);
        }
    }

    /// <summary>
    /// Same completion pattern without the bitness split or LoadConfiguration. It re-enables
    /// cancelButton3, and CameraSnapshotButton is the button clicked to continue the chain.
    /// </summary>
    private void HandleVerifyCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                // cancelButton3 is enabled first, so it stays usable if the file steps below
                // throw.
                SetControlEnabled(cancelButton3, true);
                if (FileExists(ConcatStrings(GetStartupPath(), "")))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), ""));
                }
                TouchFiles(ConcatStrings(GetStartupPath(), ""));
                if (!isBusy)
                {
                    // The tool is launched only outside busy mode, and fileName2 is passed as the
                    // second argument, as in the extract handler.
                    LaunchInstaller(ConcatStrings(GetStartupPath(), ""), fileName2);
                }
                else
                {
                    ClickButton(CameraSnapshotButton);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel2, "");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
            }
            catch (Exception exception)
            {
                if (isBusy)
                {
                    SetControlEnabled(cancelButton3, true);
                    // Busy-mode failures are logged to logText and passed on through
                    // CameraSnapshotButton instead of being shown to the user.
                    logText = ConcatThreeStrings(logText, "", GetNewLine());
                    ClickButton(CameraSnapshotButton);
                }
                else
                {
                    ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel2, "");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (isBusy)
            {
                SetControlEnabled(cancelButton3, true);
                logText = ConcatThreeStrings(logText, "", GetNewLine());
                ClickButton(CameraSnapshotButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetError(e)));
            }
            if (!isBusy)
            {
                SetControlText(statusLabel2, "");
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(statusLabel, "");
            SetControlText(speedLabel2, "");
            SetControlText(percentLabel2, "");
            SetControlText(messageLabel, "");
            // cancelButton3 ends up enabled on this path whether or not a failure was logged.
            SetControlEnabled(cancelButton3, true);
        }
    }

    /// <summary>
    /// Runs on the BackgroundWorker thread. An exception thrown here is handed by BackgroundWorker
    /// to the completed handler as its error, which is why there is no catch block.
    /// </summary>
    private void ExtractEntries(object sender, DoWorkEventArgs e)
    {
        if (Is64BitSystem())
        {
            LoadConfig("");
            // archivePath is the zip that is opened; targetPath is the folder each entry is
            // extracted into.
            string archivePath = ConcatStrings(GetStartupPath(), "");
            string targetPath = ConcatStrings(GetStartupPath(), "");
            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                // The entries are walked by hand. The nested finally blocks dispose the enumerator
                // first and then the archive, so the zip is released even if one entry fails part
                // way through.
                IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(archive);
                try
                {
                    while (MoveNextItem(entries))
                    {
                        // Entries are extracted one at a time in archive order. If one fails, the
                        // remaining entries are not extracted.
                        ExtractEntry(entries.Current, targetPath);
                    }
                }
                finally
                {
                    if (entries != null)
                    {
                        DisposeObject(entries);
                    }
                }
            }
            finally
            {
                if (archive != null)
                {
                    DisposeObject(archive);
                }
            }
            // MoveFile runs only after the archive has been disposed, and only if every entry was
            // extracted; any extraction failure skips it.
            MoveFile(ConcatStrings(GetStartupPath(), ""), ConcatStrings(GetStartupPath(), ""));
        }
        else
        {
            // Same sequence as the 64-bit branch: load the configuration, build the paths, extract
            // all entries, dispose, then move.
            LoadConfig("");
            string archivePath = ConcatStrings(GetStartupPath(), "");
            string targetPath = ConcatStrings(GetStartupPath(), "");
            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(archive);
                try
                {
                    while (MoveNextItem(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
                    }
                }
                finally
                {
                    if (entries != null)
                    {
                        DisposeObject(entries);
                    }
                }
            }
            finally
            {
                if (archive != null)
                {
                    DisposeObject(archive);
                }
            }
            MoveFile(ConcatStrings(GetStartupPath(), ""), ConcatStrings(GetStartupPath(), ""));
        }
    }

    /// <summary>
    /// Same shape as HandleExtractCompleted. Here CameraSnapshotButton is the button re-enabled,
    /// retryButton is the one clicked to continue the chain, and the launched process is not given
    /// fileName2.
    /// </summary>
    private void HandleTestCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                if (Is64BitSystem())
                {
                    LoadConfig("");
                    SetControlEnabled(CameraSnapshotButton, true);
                    if (FileExists(ConcatStrings(GetStartupPath(), "")))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), ""));
                    }
                    TouchFiles(ConcatStrings(GetStartupPath(), ""));
                    // While isBusy is set, retryButton continues the chain and nothing is
                    // launched.
                    if (isBusy)
                    {
                        ClickButton(retryButton);
                    }
                    else
                    {
                        // Unlike the other handlers, fileName2 is not passed as the second
                        // argument here.
                        LaunchInstaller(ConcatStrings(GetStartupPath(), ""), "");
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel2, "");
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(statusLabel, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
                else
                {
                    LoadConfig("");
                    SetControlEnabled(CameraSnapshotButton, true);
                    if (FileExists(ConcatStrings(GetStartupPath(), "")))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), ""));
                    }
                    TouchFiles(ConcatStrings(GetStartupPath(), ""));
                    if (!isBusy)
                    {
                        LaunchInstaller(ConcatStrings(GetStartupPath(), ""), "");
                    }
                    else
                    {
                        ClickButton(retryButton);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel2, "");
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(statusLabel, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception exception)
            {
                // Busy-mode failure: CameraSnapshotButton is enabled again, the failure is
                // recorded in logText, and the chain moves on through retryButton.
                if (isBusy)
                {
                    SetControlEnabled(CameraSnapshotButton, true);
                    logText = ConcatThreeStrings(logText, "", GetNewLine());
                    ClickButton(retryButton);
                }
                else
                {
                    SetControlEnabled(CameraSnapshotButton, true);
                    // Outside busy mode the exception message is shown in a modal box; nothing is
                    // appended to logText.
                    ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel2, "");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(statusLabel, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            // The worker-error path follows the same pattern as the catch block, but reports
            // through ShowMessage.
            if (isBusy)
            {
                SetControlEnabled(CameraSnapshotButton, true);
                logText = ConcatThreeStrings(logText, "", GetNewLine());
                ClickButton(retryButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetError(e)));
            }
            if (!isBusy)
            {
                SetControlText(statusLabel2, "");
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(statusLabel, "");
            SetControlText(speedLabel2, "");
            SetControlText(percentLabel2, "");
            SetControlText(messageLabel, "");
            // CameraSnapshotButton is enabled at the end of the error path in both modes, so it is
            // usable again after a failed test.
            SetControlEnabled(CameraSnapshotButton, true);
        }
    }
}
