/*
 * Finishes the form's background compression, extraction and verification jobs, and also holds the
 * extraction work itself and a prefix filter test. ExtractArchive runs as a BackgroundWorker
 * DoWork body: it opens a zip archive with Ionic.Zip and extracts every entry into a folder under
 * the startup path, and any exception it throws reaches a completion handler through the event
 * args. Each completion handler branches on GetAsyncError. On success it loads settings,
 * re-enables a button, deletes a file if present, may launch an executable and resets the progress
 * controls; on failure it reports the error and resets the same controls. The isBusy2 flag makes
 * the compression handler log to logText and click ExportListButton instead of showing dialogs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs when the compression worker finishes. Three outcomes reset progressBar2 and the size,
    /// speed and percent labels: the worker succeeded, the worker succeeded but the follow-up steps
    /// threw, or the worker itself failed.
    /// </summary>
    private void OnCompressionCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // A null error means the worker body returned normally; only then are the follow-up file
        // and launch steps attempted.
        if (GetAsyncError(e) == null)
        {
            try
            {
                // The 64-bit and other branches do the same sequence of steps but pass different
                // lookup keys, so each OS kind gets its own settings, files and executable.
                if (Is64BitOs())
                {
                    LoadSettingsFromXml(Module.bu<string>(1572009837u));
                    SetControlEnabled(CleanButton, true);
                    // The target is built from the startup path, a looked-up segment and
                    // archiveFileName, so any earlier file under that name is removed before the
                    // next step runs.
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3399659689u), archiveFileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3357320498u), archiveFileName));
                    }
                    TouchFiles(ConcatStrings(GetStartupPath(), Module.bt<string>(531240370u)));
                    // When isBusy2 is clear, an executable is launched with fileName as its
                    // argument; otherwise ExportListButton is clicked in code, so its own click
                    // handler runs instead of the launch.
                    if (!isBusy2)
                    {
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(3890315907u)), fileName);
                    }
                    else
                    {
                        ClickButton(ExportListButton);
                    }
                    // Clears the progress display so the next job starts from zero.
                    SetProgressBarValue(progressBar2, 0);
                    SetControlText(sizeLabel, Module.bu<string>(2946147615u));
                    SetControlText(speedLabel2, Module.bs<string>(42642713u));
                    SetControlText(percentLabel2, Module.bt<string>(1729317903u));
                    // The status text differs with isBusy2; the else branch below tests the flag
                    // the other way round but picks text the same way.
                    if (!isBusy2)
                    {
                        SetControlText(statusGroup, Module.bw<string>(2138935258u));
                    }
                    else
                    {
                        SetControlText(statusGroup, Module.bt<string>(2655244739u));
                    }
                }
                else
                {
                    LoadSettingsFromXml(Module.bw<string>(4036903694u));
                    SetControlEnabled(CleanButton, true);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(2317617846u), archiveFileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(363826179u), archiveFileName));
                    }
                    TouchFiles(ConcatStrings(GetStartupPath(), Module.bs<string>(3890315907u)));
                    if (!isBusy2)
                    {
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(531240370u)), fileName);
                    }
                    else
                    {
                        ClickButton(ExportListButton);
                    }
                    SetProgressBarValue(progressBar2, 0);
                    SetControlText(sizeLabel, Module.bt<string>(2800523112u));
                    SetControlText(speedLabel2, Module.bv<string>(2992627556u));
                    SetControlText(percentLabel2, Module.bu<string>(4042727670u));
                    if (isBusy2)
                    {
                        SetControlText(statusGroup, Module.bs<string>(459547238u));
                    }
                    else
                    {
                        SetControlText(statusGroup, Module.bv<string>(2545954556u));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in the follow-up steps are handled like a worker failure. With isBusy2
                // set, a line is appended to logText and ExportListButton is clicked; without it,
                // a modal error dialog is shown.
                if (isBusy2)
                {
                    SetControlEnabled(CleanButton, true);
                    logText = ConcatThreeStrings(logText, Module.bt<string>(2706605996u), GetNewLine());
                    ClickButton(ExportListButton);
                }
                else
                {
                    // The dialog shows only the exception message, with an empty caption and a
                    // stop icon.
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                SetProgressBarValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.bs<string>(360872741u));
                SetControlText(speedLabel2, Module.bt<string>(2239868836u));
                SetControlText(percentLabel2, Module.bu<string>(4042727670u));
                if (isBusy2)
                {
                    SetControlText(statusGroup, Module.bu<string>(1755750586u));
                }
                else
                {
                    SetControlText(statusGroup, Module.bv<string>(2545954556u));
                }
            }
            // Returning here keeps the success path from falling into the worker-failure handling
            // below.
            return;
        }
        // The worker itself threw. When isBusy2 is set, the error is recorded in logText and not
        // shown to the user, and ExportListButton is clicked as on the catch path above.
        if (isBusy2)
        {
            SetControlEnabled(CleanButton, true);
            logText = ConcatThreeStrings(logText, Module.bt<string>(2706605996u), GetNewLine());
            ClickButton(ExportListButton);
        }
        else
        {
            // GetAsyncError is read again here to get the exception the worker raised.
            ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
        }
        SetProgressBarValue(progressBar2, 0);
        SetControlText(sizeLabel, Module.bs<string>(360872741u));
        SetControlText(speedLabel2, Module.bw<string>(3638864962u));
        SetControlText(percentLabel2, Module.bw<string>(251061805u));
        // Both branches re-enable CleanButton, so it is enabled after a failed run whatever
        // isBusy2 holds.
        if (!isBusy2)
        {
            SetControlText(statusGroup, Module.bv<string>(2545954556u));
            SetControlEnabled(CleanButton, true);
        }
        else
        {
            SetControlText(statusGroup, Module.bv<string>(3712300133u));
            SetControlEnabled(CleanButton, true);
        }
    }

    /// <summary>
    /// Runs when the extraction worker finishes. It follows the same shape as the compression
    /// handler but has no isBusy2 mode: every failure is shown in a dialog, and BackupButton is the
    /// button re-enabled.
    /// </summary>
    private void OnExtractionCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // Both branches check one file and delete it if present, touch another, and launch
                // an executable with fileName. Each branch uses its own keys for these steps.
                if (Is64BitOs())
                {
                    LoadSettingsFromXml(Module.bu<string>(2029217986u));
                    // BackupButton is enabled before the file steps, so an exception thrown later
                    // in this block leaves it enabled.
                    SetControlEnabled(BackupButton, true);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bv<string>(2693742850u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bu<string>(3034445117u)));
                    }
                    TouchFiles(ConcatStrings(GetStartupPath(), Module.bt<string>(1021498383u)));
                    LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bu<string>(293906678u)), fileName);
                    SetProgressBarValue(progressBar2, 0);
                    SetControlText(sizeLabel, Module.bt<string>(2800523112u));
                    SetControlText(speedLabel2, Module.bv<string>(2992627556u));
                    SetControlText(percentLabel2, Module.bt<string>(1729317903u));
                    SetControlText(statusGroup, Module.bw<string>(2138935258u));
                }
                else
                {
                    LoadSettingsFromXml(Module.bs<string>(1342077348u));
                    SetControlEnabled(BackupButton, true);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(2187956072u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bu<string>(3034445117u)));
                    }
                    TouchFiles(ConcatStrings(GetStartupPath(), Module.bw<string>(3819134509u)));
                    LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(4289282857u)), fileName);
                    SetProgressBarValue(progressBar2, 0);
                    SetControlText(sizeLabel, Module.bw<string>(3136968198u));
                    SetControlText(speedLabel2, Module.bu<string>(478830171u));
                    SetControlText(percentLabel2, Module.bv<string>(3663837993u));
                    SetControlText(statusGroup, Module.bv<string>(2545954556u));
                }
            }
            catch (Exception ex)
            {
                // Follow-up failures get a stop-icon dialog, and the progress display is reset to
                // idle.
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetProgressBarValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.bu<string>(2946147615u));
                SetControlText(speedLabel2, Module.bu<string>(478830171u));
                SetControlText(percentLabel2, Module.bv<string>(3663837993u));
                SetControlText(statusGroup, Module.bw<string>(2138935258u));
            }
            return;
        }
        // The worker's own exception is reported. BackupButton is then re-enabled, so the user can
        // retry.
        ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
        SetProgressBarValue(progressBar2, 0);
        SetControlText(sizeLabel, Module.bw<string>(3136968198u));
        SetControlText(speedLabel2, Module.bt<string>(2239868836u));
        SetControlText(percentLabel2, Module.bv<string>(3663837993u));
        SetControlText(statusGroup, Module.bw<string>(2138935258u));
        SetControlEnabled(BackupButton, true);
    }

    /// <summary>
    /// Returns true when the ToLowerText2 form of text starts with filter. Whether mixed-case text
    /// matches therefore depends on the case filter is stored in.
    /// </summary>
    private bool MatchesFilter(string text)
    {
        return StringStartsWith(ToLowerText2(text), filter);
    }

    /// <summary>
    /// Runs as a BackgroundWorker DoWork body, so it executes off the UI thread and does not update
    /// controls directly.
    /// </summary>
    private void ExtractArchive(object sender, DoWorkEventArgs e)
    {
        // Settings are loaded first, before the archive and destination paths are built from the
        // startup path.
        LoadSettingsFromXml(Module.bu<string>(1026208500u));
        string text = ConcatStrings(GetStartupPath(), Module.bv<string>(3665137161u));
        string text2 = ConcatStrings(GetStartupPath(), Module.bw<string>(1338495491u));
        // Reading the archive happens outside both try blocks, so if it throws there is nothing
        // yet to dispose and the exception goes straight to the worker's completion handler.
        ZipFile zipFile = ReadZipFile(text);
        try
        {
            // The enumerator and the ZipFile each get their own finally block, so the enumerator
            // is disposed first and the archive second, even when an extraction throws partway
            // through.
            IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
            try
            {
                while (MoveNextItem(enumerator))
                {
                    // Every entry goes into the same destination folder, in the order the archive
                    // lists them.
                    ExtractEntry(enumerator.Current, text2);
                }
            }
            finally
            {
                // The null checks guard against the helpers returning null, so disposal never
                // throws from inside the finally blocks.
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

    /// <summary>
    /// Runs when the verification worker finishes. It drives actionButton, progressBar and the
    /// first set of labels, not the second set used by the other two handlers.
    /// </summary>
    private void OnVerifyCompleted2(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                LoadSettingsFromXml(Module.bu<string>(1026208500u));
                SetControlEnabled(actionButton, true);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(3061186287u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bs<string>(3575838762u)));
                }
                // Unlike the other handlers, the executable's argument here is a fixed looked-up
                // string and not fileName.
                LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bu<string>(1207928728u)), Module.bv<string>(60966053u));
                SetControlText(actionButton, Module.bv<string>(2710533803u));
                // StepTwentyOneCheckBox is checked on both the success and catch paths, but not
                // when the worker itself failed.
                SetCheckBoxChecked(StepTwentyOneCheckBox, true);
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bs<string>(360872741u));
                SetControlText(speedLabel, Module.bu<string>(478830171u));
                SetControlText(percentLabel, Module.bu<string>(4042727670u));
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlText(actionButton, Module.bt<string>(1910696269u));
                SetControlEnabled(actionButton, true);
                SetCheckBoxChecked(StepTwentyOneCheckBox, true);
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bw<string>(3136968198u));
                SetControlText(speedLabel, Module.bt<string>(2239868836u));
                SetControlText(percentLabel, Module.bv<string>(3663837993u));
            }
            return;
        }
        // Worker failure shows only the message, resets progress and re-enables actionButton with
        // new text; the step checkbox is left as it was.
        ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
        SetProgressBarValue(progressBar, 0);
        SetControlText(statusLabel, Module.bu<string>(2946147615u));
        SetControlText(speedLabel, Module.bt<string>(2239868836u));
        SetControlText(percentLabel, Module.bv<string>(3663837993u));
        SetControlEnabled(actionButton, true);
        SetControlText(actionButton, Module.bu<string>(1026208500u));
    }
}
