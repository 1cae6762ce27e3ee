/*
 * Runs the archive extraction for the download form and reacts when each background stage
 * finishes. ExtractEntries2 is a DoWork handler that picks one of two archives by operating-system
 * bitness, checks that each entry stays inside the target folder, extracts it and then moves a
 * file. Any exception it throws reaches the completion handler as the event's error. The three
 * completion handlers share one shape: on success they tidy files and either click another button
 * when isBusy is set or launch a file; on failure they log the error or show it. Both paths reset
 * the shared progress bar and labels, and in busy mode the handlers pass control on by clicking
 * ToggleButton30, installButton or startButton17 in turn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler that has three outcomes: success, an exception thrown while acting on
    /// that success, or an error reported by the background work itself.
    /// </summary>
    private void OnExtractionCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // A null error means the worker finished, but the follow-up steps can still throw, so they
        // run inside their own try and the catch resets the display the same way.
        if (GetError(e) == null)
        {
            try
            {
                // Re-enables startButton3 before any file work, so the button is usable again even
                // if a later step throws.
                SetControlEnabled(startButton3, true);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1722266853u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(2692029447u)));
                }
                TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1070901295u)));
                // With isBusy set, the stage hands off by clicking ToggleButton30 and launches
                // nothing; otherwise a file under the startup path is launched with fileName
                // passed along.
                if (isBusy)
                {
                    ClickButton(ToggleButton30);
                }
                else
                {
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(3864546158u)), fileName);
                }
                // The status label changes only outside busy mode, so a chained stage that is
                // already running keeps its own status text.
                if (!isBusy)
                {
                    SetControlText(statusLabel4, Module.bo<string>(365963673u));
                }
                // Progress goes back to zero and the byte, speed, percent and message labels are
                // rewritten so the next stage starts from an empty display.
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
                SetControlText(speedLabel2, Module.br<string>(269765845u));
                SetControlText(percentLabel2, Module.bq<string>(1855218488u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                // In busy mode the failure is added to logText, followed by a newline, instead of
                // opening a dialog, and the chain still continues through ToggleButton30.
                if (isBusy)
                {
                    SetControlEnabled(startButton3, true);
                    logText = ConcatThreeStrings(logText, Module.bp<string>(2496015110u), GetNewLine());
                    ClickButton(ToggleButton30);
                }
                else
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel4, Module.bp<string>(217654844u));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                SetControlText(percentLabel2, Module.br<string>(4018017296u));
                SetControlText(messageLabel, "");
            }
            return;
        }
        // The worker itself failed: a message is shown interactively, or in busy mode the failure
        // is logged and the chain continues.
        if (!isBusy)
        {
            ShowMessage(GetExceptionMessage(GetError(e)));
        }
        else
        {
            SetControlEnabled(startButton3, true);
            logText = ConcatThreeStrings(logText, Module.br<string>(1209726397u), GetNewLine());
            ClickButton(ToggleButton30);
        }
        if (!isBusy)
        {
            SetControlText(statusLabel4, Module.bo<string>(365963673u));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
        SetControlText(speedLabel2, Module.bn<string>(992591537u));
        SetControlText(percentLabel2, Module.br<string>(4018017296u));
        SetControlText(messageLabel, "");
        // startButton3 is re-enabled at the end of this path as well, so it ends up enabled after
        // every outcome of this handler.
        SetControlEnabled(startButton3, true);
    }

    /// <summary>
    /// Background work that extracts an archive; exceptions are not caught here, so they surface
    /// through the completion handler's error.
    /// </summary>
    private void ExtractEntries2(object sender, DoWorkEventArgs e)
    {
        // The branch chosen by bitness decides the config passed to LoadConfigFields, the archive
        // path and the file moved at the end.
        if (Is64BitOperatingSystem())
        {
            LoadConfigFields(Module.bo<string>(1438974478u));
            string zipPath = ConcatStrings(GetStartupPath(), Module.bn<string>(3854060074u));
            string extractDirectory = ConcatStrings(GetStartupPath(), Module.bq<string>(2779813543u));
            ZipFile zipFile = OpenZipFile(zipPath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile);
                try
                {
                    while (MoveNextItem(enumerator))
                    {
                        // Each entry's target path is validated before it is extracted, so an
                        // entry that resolves outside extractDirectory throws before anything is
                        // written for it.
                        EnsureEntryInsideDirectory(enumerator.Current, extractDirectory);
                        ExtractEntry(enumerator.Current, extractDirectory);
                    }
                }
                finally
                {
                    // The enumerator is disposed in a finally block, so an exception from one
                    // entry still releases it before the archive is disposed.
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
            // The move runs only after both finally blocks have closed the archive, and only if
            // every entry extracted without throwing.
            MoveFile(ConcatStrings(GetStartupPath(), Module.bn<string>(2127129645u)), ConcatStrings(GetStartupPath(), Module.bn<string>(1921891781u)));
            return;
        }
        // The 32-bit branch repeats the same open, validate, extract and dispose sequence, using
        // the same extraction-directory argument as the 64-bit branch.
        LoadConfigFields(Module.bq<string>(4046109593u));
        string zipPath2 = ConcatStrings(GetStartupPath(), Module.bo<string>(2220357704u));
        string extractDirectory2 = ConcatStrings(GetStartupPath(), Module.bq<string>(2779813543u));
        ZipFile zipFile2 = OpenZipFile(zipPath2);
        try
        {
            IEnumerator<ZipEntry> enumerator2 = GetZipEntryEnumerator(zipFile2);
            try
            {
                while (MoveNextItem(enumerator2))
                {
                    EnsureEntryInsideDirectory(enumerator2.Current, extractDirectory2);
                    ExtractEntry(enumerator2.Current, extractDirectory2);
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
        MoveFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2061447210u)), ConcatStrings(GetStartupPath(), Module.bo<string>(3667438256u)));
    }

    /// <summary>
    /// Throws IOException when an entry name would resolve outside directory; otherwise it returns
    /// and has no side effects.
    /// </summary>
    private static void EnsureEntryInsideDirectory(ZipEntry entry, string directory)
    {
        string basePath = System.IO.Path.GetFullPath(directory);
        string separator = System.IO.Path.DirectorySeparatorChar.ToString();
        // The trailing separator keeps a sibling folder from passing the prefix test: base D:\out
        // would otherwise accept D:\outside\a.txt.
        if (!basePath.EndsWith(separator, StringComparison.Ordinal))
        {
            basePath += separator;
        }
        // GetFullPath collapses .. segments, so base D:\out\ with entry ..\x.dll becomes D:\x.dll.
        // A rooted entry name replaces the base in Path.Combine and is judged as it stands.
        string targetPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(basePath, entry.FileName));
        // The comparison ignores case, so D:\OUT\a.txt counts as inside D:\out\.
        if (!targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
        {
            throw new System.IO.IOException("Archive entry points outside the extraction folder: " + entry.FileName);
        }
    }

    /// <summary>
    /// Same three-outcome shape as the extraction handler, but on success the 64-bit and 32-bit
    /// cases use different config keys and paths.
    /// </summary>
    private void OnVerificationCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                if (Is64BitOperatingSystem())
                {
                    LoadConfigFields(Module.bp<string>(3815618111u));
                    // ToggleButton30 is re-enabled at the start of the success path. On failure it
                    // is re-enabled only in busy mode, and again at the end of the error branch.
                    SetControlEnabled(ToggleButton30, true);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(944294352u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3482350833u)));
                    }
                    TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2779813543u)));
                    // With isBusy set, the stage hands off by clicking installButton; otherwise a
                    // file is launched with an argument built from a fixed string.
                    if (isBusy)
                    {
                        ClickButton(installButton);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(1932915395u)), Module.bn<string>(1547342429u));
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel4, Module.bq<string>(698920819u));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                    SetControlText(speedLabel2, Module.bo<string>(2517493795u));
                    SetControlText(percentLabel2, Module.bo<string>(714427400u));
                    SetControlText(messageLabel, "");
                    // Returning here keeps the 32-bit steps below from also running after the
                    // 64-bit branch.
                    return;
                }
                LoadConfigFields(Module.bp<string>(3769932230u));
                SetControlEnabled(ToggleButton30, true);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(944294352u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(2220357704u)));
                }
                TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(172029879u)));
                if (isBusy)
                {
                    ClickButton(installButton);
                }
                else
                {
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(2779813543u)), Module.br<string>(921791648u));
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel4, Module.bn<string>(485388667u));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                SetControlText(speedLabel2, Module.bq<string>(2276774881u));
                SetControlText(percentLabel2, Module.br<string>(4018017296u));
                SetControlText(messageLabel, "");
                return;
            }
            catch (Exception ex)
            {
                // In busy mode a caught exception is logged to logText and the chain still
                // continues through installButton; otherwise a dialog with a stop icon shows its
                // message.
                if (isBusy)
                {
                    SetControlEnabled(ToggleButton30, true);
                    logText = ConcatThreeStrings(logText, Module.bn<string>(2268400454u), GetNewLine());
                    ClickButton(installButton);
                }
                else
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel4, Module.bn<string>(485388667u));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bp<string>(356957266u));
                SetControlText(speedLabel2, Module.bp<string>(3926238014u));
                SetControlText(percentLabel2, Module.bq<string>(1855218488u));
                SetControlText(messageLabel, "");
                return;
            }
        }
        // Worker-reported error: shown outside busy mode, logged in busy mode, after which the
        // same display reset follows.
        if (!isBusy)
        {
            ShowMessage(GetExceptionMessage(GetError(e)));
        }
        else
        {
            SetControlEnabled(ToggleButton30, true);
            logText = ConcatThreeStrings(logText, Module.bn<string>(2268400454u), GetNewLine());
            ClickButton(installButton);
        }
        if (!isBusy)
        {
            SetControlText(statusLabel4, Module.br<string>(585908927u));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
        SetControlText(speedLabel2, Module.bq<string>(2276774881u));
        SetControlText(percentLabel2, Module.bo<string>(714427400u));
        SetControlText(messageLabel, "");
        SetControlEnabled(ToggleButton30, true);
    }

    /// <summary>
    /// Completion handler with the same structure, which re-enables installButton and hands off to
    /// startButton17.
    /// </summary>
    private void OnCopyCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                // installButton is enabled before the file steps, so it is usable even if deletion
                // or launching throws.
                SetControlEnabled(installButton, true);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1806388890u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2090129729u)));
                }
                TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2193193316u)));
                // With isBusy set, the stage continues by clicking startButton17; otherwise a file
                // under the startup path is launched with fileName.
                if (isBusy)
                {
                    ClickButton(startButton17);
                }
                else
                {
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(360275972u)), fileName);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel4, Module.bn<string>(485388667u));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
                SetControlText(speedLabel2, Module.bp<string>(3926238014u));
                SetControlText(percentLabel2, Module.bp<string>(3154865585u));
                SetControlText(messageLabel, "");
                return;
            }
            catch (Exception ex)
            {
                // A caught exception in busy mode is appended to logText and the chain still moves
                // on through startButton17.
                if (isBusy)
                {
                    SetControlEnabled(installButton, true);
                    logText = ConcatThreeStrings(logText, Module.bn<string>(1603423787u), GetNewLine());
                    ClickButton(startButton17);
                }
                else
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel4, Module.bq<string>(698920819u));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bp<string>(356957266u));
                SetControlText(speedLabel2, Module.bp<string>(3926238014u));
                SetControlText(percentLabel2, Module.br<string>(4018017296u));
                SetControlText(messageLabel, "");
                return;
            }
        }
        // A worker-reported error takes this path; the reset below runs whether or not a message
        // was shown.
        if (!isBusy)
        {
            ShowMessage(GetExceptionMessage(GetError(e)));
        }
        else
        {
            SetControlEnabled(installButton, true);
            logText = ConcatThreeStrings(logText, Module.bq<string>(3089563427u), GetNewLine());
            ClickButton(startButton17);
        }
        if (!isBusy)
        {
            SetControlText(statusLabel4, Module.bo<string>(365963673u));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bp<string>(356957266u));
        SetControlText(speedLabel2, Module.br<string>(269765845u));
        SetControlText(percentLabel2, Module.br<string>(4018017296u));
        SetControlText(messageLabel, "");
        // Ends with installButton enabled, matching the other two handlers, which finish by
        // re-enabling their own button.
        SetControlEnabled(installButton, true);
    }
}
