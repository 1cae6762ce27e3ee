/*
 * Finishes a chain of background tasks for a download form and unpacks a zip archive that has been
 * downloaded. Three RunWorkerCompleted handlers follow the same pattern. On success each one
 * enables a button, deletes a file under the startup folder if it exists, touches files there,
 * then either clicks the next button (when isBusy2 is set) or launches an executable with
 * fileName. Each then resets the progress bar and labels. On error the isBusy2 mode appends a line
 * to logText and clicks on, while the other mode shows a message box. ExtractEntries3 is the
 * DoWork side, and it extracts entries only after checking their paths with IsEntryInsideFolder.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Selects the unattended mode. When true, the handlers click a button instead of launching an
    /// executable, record errors in logText instead of showing dialogs, and leave statusLabel2
    /// unchanged.
    /// </summary>
    private bool isBusy2;

    /// <summary>
    /// OnFinalizeCompleted re-enables this button, and OnScanCompleted clicks it in unattended
    /// mode.
    /// </summary>
    private Button startButton5;

    private Label statusLabel;

    private Label speedLabel;

    private Label percentLabel;

    private ProgressBar progressBar;

    private Label statusLabel2;

    private Label messageLabel;

    /// <summary>
    /// OnArchiveCompleted re-enables this button on every outcome.
    /// </summary>
    private Button startButton2;

    /// <summary>
    /// OnScanCompleted re-enables this button, and OnArchiveCompleted clicks it in unattended mode.
    /// </summary>
    private Button cancelButton13;

    /// <summary>
    /// Clicked by OnFinalizeCompleted in unattended mode.
    /// </summary>
    private Button actionButton5;

    /// <summary>
    /// Passed as the second argument to LaunchExecutable by all three completion handlers.
    /// </summary>
    private string fileName;

    /// <summary>
    /// Appended to the startup path to name the archive that ExtractEntries3 reads and
    /// OnFinalizeCompleted deletes.
    /// </summary>
    private string archiveFileName;

    /// <summary>
    /// Collects one line per failure in unattended mode, each ending with GetNewLine().
    /// </summary>
    private string logText;

    /// <summary>
    /// Both success branches run the same steps and differ only in the strings they pass, chosen by
    /// whether the OS is 64-bit. Errors raised during those steps go to the catch, which resets the
    /// UI as the worker-error path does.
    /// </summary>
    private void OnArchiveCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // The settings load comes first, so a failure there skips the launch and goes
                // straight to the catch.
                if (Is64BitOs())
                {
                    LoadSettingsFromXml(Module.bs<string>(3837164690u));
                    SetControlEnabled(startButton2, true);
                    // The delete runs only when the checked file exists, so a missing file is not
                    // an error here.
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(2870971615u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bw<string>(145749672u)));
                    }
                    TouchFiles(ConcatStrings(GetStartupPath(), Module.bu<string>(2852675608u)));
                    // In unattended mode the handler clicks cancelButton13 rather than starting a
                    // process, so the launch happens only in interactive use.
                    if (isBusy2)
                    {
                        ClickButton(cancelButton13);
                    }
                    else
                    {
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(2394764655u)), fileName);
                    }
                    if (!isBusy2)
                    {
                        SetControlText(statusLabel2, Module.bs<string>(3869463918u));
                    }
                    // The labels and progress bar are cleared after either branch, so the next run
                    // starts from zero.
                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, Module.bv<string>(1842166688u));
                    SetControlText(speedLabel, Module.bu<string>(478830171u));
                    SetControlText(percentLabel, Module.bt<string>(1729317903u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    LoadSettingsFromXml(Module.bw<string>(1003892997u));
                    SetControlEnabled(startButton2, true);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(2870971615u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bv<string>(871973314u)));
                    }
                    TouchFiles(ConcatStrings(GetStartupPath(), Module.bt<string>(2973641889u)));
                    if (isBusy2)
                    {
                        ClickButton(cancelButton13);
                    }
                    else
                    {
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(3659027020u)), fileName);
                    }
                    if (!isBusy2)
                    {
                        SetControlText(statusLabel2, Module.bw<string>(392461337u));
                    }
                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, Module.bt<string>(2800523112u));
                    SetControlText(speedLabel, Module.bv<string>(2992627556u));
                    SetControlText(percentLabel, Module.bs<string>(718597002u));
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                // Unattended failures are logged and the chain goes on by clicking the next
                // button. Interactive failures show the exception text in an error dialog.
                if (isBusy2)
                {
                    SetControlEnabled(startButton2, true);
                    logText = ConcatThreeStrings(logText, Module.bt<string>(3189862334u), GetNewLine());
                    ClickButton(cancelButton13);
                }
                else
                {
                    SetControlEnabled(startButton2, true);
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy2)
                {
                    SetControlText(statusLabel2, Module.bu<string>(826451426u));
                }
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bs<string>(360872741u));
                SetControlText(speedLabel, Module.bs<string>(42642713u));
                SetControlText(percentLabel, Module.bs<string>(718597002u));
                SetControlText(messageLabel, "");
            }
            // The return keeps the success path from falling into the worker-error handling below.
            return;
        }
        // Reached only when the background work itself failed. GetAsyncError(e) supplies the
        // exception that the worker raised.
        if (isBusy2)
        {
            SetControlEnabled(startButton2, true);
            logText = ConcatThreeStrings(logText, Module.bu<string>(3579408677u), GetNewLine());
            ClickButton(cancelButton13);
        }
        else
        {
            ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
        }
        if (!isBusy2)
        {
            SetControlText(statusLabel2, Module.bw<string>(392461337u));
        }
        SetProgressBarValue(progressBar, 0);
        SetControlText(statusLabel, Module.bu<string>(2946147615u));
        SetControlText(speedLabel, Module.bt<string>(2239868836u));
        SetControlText(percentLabel, Module.bv<string>(3663837993u));
        SetControlText(messageLabel, "");
        // startButton2 is re-enabled here again, so the interactive branch also gets it back.
        SetControlEnabled(startButton2, true);
    }

    /// <summary>
    /// Follows the same pattern as OnArchiveCompleted, but it enables cancelButton13 and, in
    /// unattended mode, clicks startButton5.
    /// </summary>
    private void OnScanCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // The button is enabled before the file steps, so it is usable even if a later
                // step throws.
                SetControlEnabled(cancelButton13, true);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(3250112137u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bs<string>(3066166616u)));
                }
                TouchFiles(ConcatStrings(GetStartupPath(), Module.bu<string>(1573241862u)));
                // In unattended mode this click takes the place of launching the executable.
                if (isBusy2)
                {
                    ClickButton(startButton5);
                }
                else
                {
                    LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(4015627098u)), fileName);
                }
                if (!isBusy2)
                {
                    SetControlText(statusLabel2, Module.bw<string>(392461337u));
                }
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bv<string>(1842166688u));
                SetControlText(speedLabel, Module.bu<string>(478830171u));
                SetControlText(percentLabel, Module.bw<string>(251061805u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                if (isBusy2)
                {
                    SetControlEnabled(cancelButton13, true);
                    logText = ConcatThreeStrings(logText, Module.bu<string>(3671747221u), GetNewLine());
                    ClickButton(startButton5);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy2)
                {
                    SetControlText(statusLabel2, Module.bv<string>(2576523037u));
                }
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bt<string>(2800523112u));
                SetControlText(speedLabel, Module.bs<string>(42642713u));
                SetControlText(percentLabel, Module.bs<string>(718597002u));
                SetControlText(messageLabel, "");
            }
            return;
        }
        if (isBusy2)
        {
            SetControlEnabled(cancelButton13, true);
            logText = ConcatThreeStrings(logText, Module.bv<string>(719184810u), GetNewLine());
            ClickButton(startButton5);
        }
        else
        {
            ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
        }
        if (!isBusy2)
        {
            SetControlText(statusLabel2, Module.bu<string>(826451426u));
        }
        SetProgressBarValue(progressBar, 0);
        SetControlText(statusLabel, Module.bs<string>(360872741u));
        SetControlText(speedLabel, Module.bu<string>(478830171u));
        SetControlText(percentLabel, Module.bw<string>(251061805u));
        SetControlText(messageLabel, "");
        SetControlEnabled(cancelButton13, true);
    }

    /// <summary>
    /// Runs on the worker thread. An exception thrown here reaches the completion handler as
    /// e.Error, as BackgroundWorker does. The archive path is the startup path, a fixed segment and
    /// archiveFileName, and the target is a fixed folder under the startup path.
    /// </summary>
    private void ExtractEntries3(object sender, DoWorkEventArgs e)
    {
        string text = ConcatThreeStrings(GetStartupPath(), Module.bt<string>(186806539u), archiveFileName);
        string text2 = ConcatStrings(GetStartupPath(), Module.bw<string>(1879332040u));
        // The archive is opened before the try, so if opening fails there is nothing to dispose.
        ZipFile val = ReadZipFile(text);
        try
        {
            IEnumerator<ZipEntry> enumerator = GetZipEntries(val);
            try
            {
                while (MoveNextItem(enumerator))
                {
                    // The first entry that resolves outside the target stops the loop. Entries
                    // before it have already been extracted and stay on disk.
                    if (!IsEntryInsideFolder(text2, enumerator.Current))
                    {
                        throw new InvalidDataException("Archive entry points outside the extraction folder: " + enumerator.Current.FileName);
                    }
                    ExtractEntry(enumerator.Current, text2);
                }
            }
            finally
            {
                // The enumerator is disposed before the zip file, in the reverse order of
                // acquisition.
                if (enumerator != null)
                {
                    DisposeObject(enumerator);
                }
            }
        }
        finally
        {
            if ((object)val != null)
            {
                DisposeObject(val);
            }
        }
    }

    /// <summary>
    /// Resolves both paths to absolute form and accepts the entry only if its target starts with
    /// the base folder plus a separator. For example, base C:\app\out becomes C:\app\out\, and
    /// entry ..\x.txt resolves to C:\app\x.txt, which fails the check.
    /// </summary>
    private static bool IsEntryInsideFolder(string baseDir, ZipEntry entry)
    {
        string baseFull = Path.GetFullPath(baseDir);
        // The trailing separator stops a sibling such as C:\app\outside\f from matching the prefix
        // C:\app\out.
        if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            baseFull += Path.DirectorySeparatorChar;
        }
        // GetFullPath collapses any .. segments in the entry name, so the prefix test sees the
        // real target.
        string target = Path.GetFullPath(Path.Combine(baseFull, entry.FileName));
        // The comparison ignores case because Windows file paths are case-insensitive.
        return target.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Follows the same pattern, but it enables startButton5, deletes the archive named by
    /// archiveFileName, and in unattended mode clicks actionButton5.
    /// </summary>
    private void OnFinalizeCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetControlEnabled(startButton5, true);
                // The archive is removed after use, and an archive that is already gone is skipped
                // without error.
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1736442925u), archiveFileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2030211902u), archiveFileName));
                }
                TouchFiles(ConcatStrings(GetStartupPath(), Module.bu<string>(2669821917u)));
                // Unattended runs click actionButton5 here, while interactive runs launch the
                // executable with fileName.
                if (isBusy2)
                {
                    ClickButton(actionButton5);
                }
                else
                {
                    LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(3481070394u)), fileName);
                }
                if (!isBusy2)
                {
                    SetControlText(statusLabel2, Module.bt<string>(184540155u));
                }
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bs<string>(360872741u));
                SetControlText(speedLabel, Module.bu<string>(478830171u));
                SetControlText(percentLabel, Module.bu<string>(4042727670u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                if (isBusy2)
                {
                    SetControlEnabled(startButton5, true);
                    logText = ConcatThreeStrings(logText, Module.bs<string>(2148694601u), GetNewLine());
                    ClickButton(actionButton5);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy2)
                {
                    SetControlText(statusLabel2, Module.bw<string>(392461337u));
                }
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bs<string>(360872741u));
                SetControlText(speedLabel, Module.bs<string>(42642713u));
                SetControlText(percentLabel, Module.bv<string>(3663837993u));
                SetControlText(messageLabel, "");
            }
            return;
        }
        if (isBusy2)
        {
            SetControlEnabled(startButton5, true);
            logText = ConcatThreeStrings(logText, Module.bs<string>(2148694601u), GetNewLine());
            ClickButton(actionButton5);
        }
        else
        {
            ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
        }
        if (!isBusy2)
        {
            SetControlText(statusLabel2, Module.bs<string>(3869463918u));
        }
        SetProgressBarValue(progressBar, 0);
        SetControlText(statusLabel, Module.bv<string>(1842166688u));
        SetControlText(speedLabel, Module.bt<string>(2239868836u));
        SetControlText(percentLabel, Module.bv<string>(3663837993u));
        SetControlText(messageLabel, "");
        // startButton5 is enabled at the end of the error path, so the user can retry after a
        // failed worker.
        SetControlEnabled(startButton5, true);
    }
}
