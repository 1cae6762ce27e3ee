/*
 * Extracts zip archives kept under the application's startup folder on background workers, then
 * starts a program from that folder and resets the second progress bar and its labels. Each method
 * taking DoWorkEventArgs opens the archive named by the shared field fileName2, walks its entries,
 * and passes each entry to ExtractEntryInto. ExtractEntryInto resolves where the entry would land
 * and throws if that is outside the target folder. The methods taking RunWorkerCompletedEventArgs
 * branch on e.Error. With no error they enable a button, launch the file named by fileName and
 * reset the labels; with an error they show the message, reset the labels and enable the button
 * last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using System.Net.NetworkInformation;
using System.Management;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Resolves the entry's final path before extracting it. It throws an IOException instead of
    /// writing when that path does not lie under targetFolder.
    /// </summary>
    private void ExtractEntryInto(ZipEntry entry, string targetFolder)
    {
        // GetFullPath makes the folder absolute and normalised, so the prefix comparison below
        // compares like with like.
        string root = Path.GetFullPath(targetFolder);
        // The trailing separator keeps a sibling folder from matching as a prefix. Without it, a
        // root of C:\App\tools would accept C:\App\tools2\x.exe, because that string starts with
        // C:\App\tools.
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        // Combine followed by GetFullPath collapses any ".." segments in the entry name. Under
        // C:\App\tools\, the name ..\..\x.exe resolves to C:\x.exe and fails the check below. If
        // the entry name is itself a rooted path, Combine returns that path, and the check still
        // judges it.
        string destination = Path.GetFullPath(Path.Combine(root, entry.FileName));
        // The comparison ignores case because Windows paths do. Resolved paths that differ only in
        // letter case count as inside the folder.
        if (!destination.StartsWith(root, StringComparison.OrdinalIgnoreCase))
        {
            // This exception ends the calling loop, so entries extracted before it stay on disk.
            // When thrown inside a DoWork handler, it reaches the worker's completed handler as
            // e.Error.
            throw new IOException("Archive entry lies outside the extraction folder: " + entry.FileName);
        }
        // Extraction receives the caller's targetFolder, not the separator-terminated root used
        // only for the check.
        ExtractZipEntry(entry, targetFolder);
    }
    /// <summary>
    /// Handles the end of a background run; e.Error is null when the DoWork handler returned
    /// without throwing.
    /// </summary>
    private void ExtractCompleted2(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                // The button is enabled before the launch. If LaunchProcess throws, the catch
                // below leaves the button enabled without enabling it again.
                SetControlEnabled(buttonMiscRefresh, true);
                // The launched path is the startup path, then a resolved segment, then fileName.
                // It depends on fileName being set before the worker finishes.
                LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(2279243860u), fileName));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveText<string>(3925255183u));
                SetControlText(speedLabel2, Module.ResolveText<string>(2778810096u));
                SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
                SetControlText(statusLabel, "");
            }
            catch (Exception ex)
            {
                // Only exceptions from the launch and label updates in the try block land here;
                // the labels are reset to resolved texts either way.
                ShowMessage(GetExceptionMessage(ex));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveText<string>(3925255183u));
                SetControlText(speedLabel2, Module.ResolveText<string>(2778810096u));
                SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
                SetControlText(statusLabel, "");
            }
        }
        else
        {
            // e.Error carries whatever the DoWork handler threw, such as the IOException from
            // ExtractEntryInto for an entry that resolves outside its folder.
            ShowMessage(GetExceptionMessage(e.Error));
            SetProgressValue(progressBar2, 0);
            SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
            SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
            SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
            SetControlText(statusLabel, "");
            // In this branch the button is enabled only after the labels are reset, and no process
            // is launched.
            SetControlEnabled(buttonMiscRefresh, true);
        }
    }

    /// <summary>
    /// Runs on the worker thread and touches no controls. Any exception, including one from a
    /// single bad entry, ends the loop and surfaces through the completed handler.
    /// </summary>
    private void ExtractWork2(object sender, DoWorkEventArgs e)
    {
        // The archive is expected at the startup path plus a resolved segment plus fileName2. If
        // the file is missing or unreadable, OpenZipFile's failure ends the work before any entry
        // is touched.
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(4128969248u), fileName2);
        string targetFolder = ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(442827292u));
        ZipFile zip = OpenZipFile(archivePath);
        try
        {
            // Entries are read through an explicit enumerator so that it can be disposed in the
            // inner finally, ahead of the archive.
            IEnumerator<ZipEntry> entries = GetZipEntries(zip);
            try
            {
                while (MoveNextEntry(entries))
                {
                    // Entries are extracted one by one in enumeration order; there is no rollback
                    // if a later entry fails.
                    ExtractEntryInto(entries.Current, targetFolder);
                }
            }
            finally
            {
                // The inner finally runs first, so the enumerator is released before the archive
                // it reads from.
                if (entries != null)
                {
                    DisposeResource(entries);
                }
            }
        }
        finally
        {
            // The outer finally disposes the archive even when enumeration or extraction threw.
            if (zip != null)
            {
                DisposeResource(zip);
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as ExtractCompleted2 and also enables buttonMiscRefresh, but
    /// launches from a different resolved path segment and shows different label texts.
    /// </summary>
    private void ValidateCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                // Enabling before the launch means a failed launch still leaves buttonMiscRefresh
                // usable.
                SetControlEnabled(buttonMiscRefresh, true);
                LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(288774866u), fileName));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
                SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
                SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
                SetControlText(statusLabel, "");
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
                SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
                SetControlText(statusLabel, "");
            }
        }
        else
        {
            // Reports the worker's exception and resets the progress bar. buttonMiscRefresh is
            // re-enabled after the labels.
            ShowMessage(GetExceptionMessage(e.Error));
            SetProgressValue(progressBar2, 0);
            SetControlText(sizeLabel2, Module.ResolveText<string>(3925255183u));
            SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
            SetControlText(percentLabel2, Module.ResolveCaption<string>(2262391526u));
            SetControlText(statusLabel, "");
            SetControlEnabled(buttonMiscRefresh, true);
        }
    }

    /// <summary>
    /// Uses the same open, iterate, check and dispose sequence as ExtractWork2, with its own
    /// resolved archive and folder segments.
    /// </summary>
    private void ValidateWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(396535273u), fileName2);
        string targetFolder = ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2548585343u));
        ZipFile zip = OpenZipFile(archivePath);
        try
        {
            IEnumerator<ZipEntry> entries = GetZipEntries(zip);
            try
            {
                while (MoveNextEntry(entries))
                {
                    // Each entry passes through the folder check, so one entry that resolves
                    // outside the folder stops the whole run.
                    ExtractEntryInto(entries.Current, targetFolder);
                }
            }
            finally
            {
                if (entries != null)
                {
                    DisposeResource(entries);
                }
            }
        }
        finally
        {
            if (zip != null)
            {
                DisposeResource(zip);
            }
        }
    }

    /// <summary>
    /// Like the other completed handlers, but the control it re-enables is buttonMiscClose.
    /// </summary>
    private void TestCompleted2(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                SetControlEnabled(buttonMiscClose, true);
                // A throw from LaunchProcess skips the progress reset here, and the catch below
                // repeats that reset with its own texts.
                LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(318313575u), fileName));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
                SetControlText(percentLabel2, Module.ResolveCaption<string>(2262391526u));
                SetControlText(statusLabel, "");
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                SetControlText(speedLabel2, Module.ResolveText<string>(2778810096u));
                SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
                SetControlText(statusLabel, "");
            }
        }
        else
        {
            // Error branch: the message is shown first, then the labels are reset, then
            // buttonMiscClose is enabled.
            ShowMessage(GetExceptionMessage(e.Error));
            SetProgressValue(progressBar2, 0);
            SetControlText(sizeLabel2, Module.ResolveFormat<string>(701045232u));
            SetControlText(speedLabel2, Module.ResolveStatus<string>(1391431720u));
            SetControlText(percentLabel2, Module.ResolveCaption<string>(2262391526u));
            SetControlText(statusLabel, "");
            SetControlEnabled(buttonMiscClose, true);
        }
    }

    /// <summary>
    /// Uses the same extraction loop as the other DoWork handlers, reading fileName2 from its own
    /// resolved archive segment.
    /// </summary>
    private void TestWork2(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(3152899230u), fileName2);
        string targetFolder = ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(3345984231u));
        ZipFile zip = OpenZipFile(archivePath);
        try
        {
            IEnumerator<ZipEntry> entries = GetZipEntries(zip);
            try
            {
                while (MoveNextEntry(entries))
                {
                    ExtractEntryInto(entries.Current, targetFolder);
                }
            }
            finally
            {
                if (entries != null)
                {
                    DisposeResource(entries);
                }
            }
        }
        finally
        {
            if (zip != null)
            {
                DisposeResource(zip);
            }
        }
    }

    /// <summary>
    /// This is the only handler here that reads a configuration value before launching.
    /// Is64BitSystem picks which config key and which launch path segment are used.
    /// </summary>
    private void SetupValidationCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                // The two branches differ only in the resolved strings passed to ReadPrimaryConfig
                // and LaunchProcess and in the label texts.
                if (Is64BitSystem())
                {
                    // ReadPrimaryConfig runs before the button is enabled. If it throws, the catch
                    // enables buttonUptimeReset and nothing is launched.
                    ReadPrimaryConfig(Module.ResolveText<string>(3167410677u));
                    SetControlEnabled(buttonUptimeReset, true);
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(1344257214u), fileName));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel2, Module.ResolveText<string>(3925255183u));
                    SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
                    SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
                    SetControlText(statusLabel, "");
                }
                else
                {
                    // Same order as the 64-bit branch: read config, enable the button, launch,
                    // then reset.
                    ReadPrimaryConfig(Module.ResolvePath<string>(3700042861u));
                    SetControlEnabled(buttonUptimeReset, true);
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(2754874182u), fileName));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel2, Module.ResolveFormat<string>(701045232u));
                    SetControlText(speedLabel2, Module.ResolveStatus<string>(1391431720u));
                    SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
                    SetControlText(statusLabel, "");
                }
            }
            catch (Exception ex)
            {
                // Unlike the other completed handlers, this catch also enables buttonUptimeReset,
                // because a ReadPrimaryConfig failure happens before the try block enables it.
                ShowMessage(GetExceptionMessage(ex));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveCaption<string>(1811476046u));
                SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
                SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
                SetControlText(statusLabel, "");
                SetControlEnabled(buttonUptimeReset, true);
            }
        }
        else
        {
            // A failed DoWork skips the config read and the launch entirely.
            ShowMessage(GetExceptionMessage(e.Error));
            SetProgressValue(progressBar2, 0);
            SetControlText(sizeLabel2, Module.ResolveText<string>(3925255183u));
            SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
            SetControlText(percentLabel2, Module.ResolveCaption<string>(2262391526u));
            SetControlText(statusLabel, "");
            SetControlEnabled(buttonUptimeReset, true);
        }
    }

    /// <summary>
    /// Uses the same extraction loop as the other DoWork handlers, with resolved segments of its
    /// own for the archive and target folder.
    /// </summary>
    private void SetupValidationWork(object sender, DoWorkEventArgs e)
    {
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(393737125u), fileName2);
        string targetFolder = ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(1194796888u));
        ZipFile zip = OpenZipFile(archivePath);
        try
        {
            IEnumerator<ZipEntry> entries = GetZipEntries(zip);
            try
            {
                while (MoveNextEntry(entries))
                {
                    ExtractEntryInto(entries.Current, targetFolder);
                }
            }
            finally
            {
                if (entries != null)
                {
                    DisposeResource(entries);
                }
            }
        }
        finally
        {
            if (zip != null)
            {
                DisposeResource(zip);
            }
        }
    }

    /// <summary>
    /// Re-enables buttonCpuRefresh and launches from its own resolved path segment; otherwise it
    /// follows the shared completed-handler pattern.
    /// </summary>
    private void OpenFolderCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                // Enabled before the launch, so the catch does not need to enable
                // buttonCpuRefresh.
                SetControlEnabled(buttonCpuRefresh, true);
                LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(1087591197u), fileName));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                SetControlText(speedLabel2, Module.ResolveStatus<string>(1391431720u));
                SetControlText(percentLabel2, Module.ResolveCaption<string>(2262391526u));
                SetControlText(statusLabel, "");
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                SetControlText(speedLabel2, Module.ResolveText<string>(2778810096u));
                SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
                SetControlText(statusLabel, "");
            }
        }
        else
        {
            // The worker's exception is shown, the labels are reset, and buttonCpuRefresh is
            // enabled last.
            ShowMessage(GetExceptionMessage(e.Error));
            SetProgressValue(progressBar2, 0);
            SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
            SetControlText(speedLabel2, Module.ResolveStatus<string>(1391431720u));
            SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
            SetControlText(statusLabel, "");
            SetControlEnabled(buttonCpuRefresh, true);
        }
    }

    /// <summary>
    /// Uses the same open, iterate and dispose sequence, with resolved segments of its own for the
    /// archive and target folder.
    /// </summary>
    private void OpenFolderWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(2274800610u), fileName2);
        string targetFolder = ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(3623537623u));
        ZipFile zip = OpenZipFile(archivePath);
        try
        {
            IEnumerator<ZipEntry> entries = GetZipEntries(zip);
            try
            {
                while (MoveNextEntry(entries))
                {
                    ExtractEntryInto(entries.Current, targetFolder);
                }
            }
            finally
            {
                if (entries != null)
                {
                    DisposeResource(entries);
                }
            }
        }
        finally
        {
            if (zip != null)
            {
                DisposeResource(zip);
            }
        }
    }

    /// <summary>
    /// Follows the shared completed-handler pattern, re-enabling buttonLogScrollDown.
    /// </summary>
    private void StopCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                // If LaunchProcess throws after this, buttonLogScrollDown stays enabled and the
                // catch only resets the labels.
                SetControlEnabled(buttonLogScrollDown, true);
                LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(3653957087u), fileName));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
                SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
                SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
                SetControlText(statusLabel, "");
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
                SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
                SetControlText(statusLabel, "");
            }
        }
        else
        {
            // Error branch: reports e.Error, resets the progress bar and labels, then enables
            // buttonLogScrollDown.
            ShowMessage(GetExceptionMessage(e.Error));
            SetProgressValue(progressBar2, 0);
            SetControlText(sizeLabel2, Module.ResolveText<string>(3925255183u));
            SetControlText(speedLabel2, Module.ResolveStatus<string>(1391431720u));
            SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
            SetControlText(statusLabel, "");
            SetControlEnabled(buttonLogScrollDown, true);
        }
    }

    /// <summary>
    /// Uses the same extraction loop as the other DoWork handlers, with resolved segments of its
    /// own for the archive and target folder.
    /// </summary>
    private void StopWork(object sender, DoWorkEventArgs e)
    {
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(3079301476u), fileName2);
        string targetFolder = ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(465022612u));
        ZipFile zip = OpenZipFile(archivePath);
        try
        {
            IEnumerator<ZipEntry> entries = GetZipEntries(zip);
            try
            {
                while (MoveNextEntry(entries))
                {
                    // Any entry that resolves outside targetFolder throws here and ends the loop,
                    // leaving earlier entries extracted.
                    ExtractEntryInto(entries.Current, targetFolder);
                }
            }
            finally
            {
                if (entries != null)
                {
                    DisposeResource(entries);
                }
            }
        }
        finally
        {
            // The archive is disposed whether the loop finished or threw.
            if (zip != null)
            {
                DisposeResource(zip);
            }
        }
    }
}
