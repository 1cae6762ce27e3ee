/*
 * Runs the completion and extraction steps behind the download form: three worker methods open a
 * zip archive from under the startup folder and extract each entry, and three completion handlers
 * react to the outcome. Every entry goes through ExtractEntryInto, which rejects entries whose
 * resolved path leaves the chosen folder before extracting. Each completion handler deletes the
 * archive it finds, then either hands the next button to ClickButton when isBusy is set or starts
 * a program via LaunchProcess. On an error, the handler either logs a line and continues the chain
 * or shows the error, and then resets the progress and status labels. The fields fileName,
 * targetPath, isBusy, logText and LastMessage are shared by all of them, so fileName must be set
 * before a worker runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler that ends in cancelButton5 and closeButton; when isBusy is set it uses
    /// closeButton to continue instead of launching anything.
    /// </summary>
    private void HandleExtractCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // A null error means extraction finished, but the cleanup below can still throw, so it has
        // its own catch that mirrors the error branch.
        if (GetAsyncError(e) == null)
        {
            try
            {
                // Re-enabled first so the button is usable even if a later step throws into the
                // catch.
                SetControlEnabled(this.cancelButton5, true);
                if (ContainsText(this.fileName, Module.bt<string>(2755872098u)))
                {
                    this.LastMessage = ReplaceText(this.fileName, Module.bt<string>(2755872098u), "");
                }
                else
                {
                    this.LastMessage = this.fileName;
                }
                // The archive is deleted only if it still exists, which avoids an error when it
                // was already removed.
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(416172872u), this.fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1200180423u), this.fileName));
                }
                // With isBusy set, control moves on to the next step through closeButton rather
                // than starting a program, so several steps can run without the user.
                if (this.isBusy)
                {
                    ClickButton(this.closeButton);
                }
                else
                {
                    // The path is the startup folder, a prefix, and LastMessage without its
                    // extension; targetPath is passed as the second argument.
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(198313024u), GetFileNameWithoutExtension(this.LastMessage)), this.targetPath);
                }
                // Success leaves the status and counter labels in their resting state with the bar
                // at zero and messageLabel blank.
                SetControlText(this.statusLabel, Module.bv<string>(347794699u));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(this.speedLabel2, Module.bv<string>(4096091595u));
                SetControlText(this.percentLabel2, Module.bs<string>(4265007045u));
                SetControlText(this.messageLabel, "");
            }
            catch (Exception ex)
            {
                // In unattended mode a failure is written to logText and the chain still goes on,
                // so one bad step does not stop the later ones; otherwise the user sees the
                // exception message.
                if (this.isBusy)
                {
                    SetControlEnabled(this.cancelButton5, true);
                    // logText grows by one line, ending in a newline, for each failure recorded
                    // this way.
                    this.logText = ConcatThreeStrings(this.logText, Module.bv<string>(4246127599u), GetNewLine());
                    ClickButton(this.closeButton);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
                SetControlText(this.statusLabel, Module.bu<string>(4146478717u));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(this.speedLabel2, Module.bw<string>(933747176u));
                SetControlText(this.percentLabel2, Module.bu<string>(2562652918u));
                SetControlText(this.messageLabel, "");
            }
        }
        else
        {
            // The worker itself failed here; the handling matches the catch above except that the
            // error comes from the event arguments.
            if (this.isBusy)
            {
                SetControlEnabled(this.cancelButton5, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bu<string>(3019452625u), GetNewLine());
                ClickButton(this.closeButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            }
            SetControlText(this.statusLabel, Module.bu<string>(4146478717u));
            SetProgressValue(this.progressBar2, 0);
            SetControlText(this.bytesLabel2, Module.bw<string>(1266035449u));
            SetControlText(this.speedLabel2, Module.bs<string>(3939600832u));
            SetControlText(this.percentLabel2, Module.bt<string>(1241430882u));
            SetControlText(this.messageLabel, "");
            SetControlEnabled(this.cancelButton5, true);
        }
    }

    /// <summary>
    /// Worker body that extracts every entry of the downloaded archive into a folder under the
    /// startup path. If this runs as a BackgroundWorker DoWork handler, any exception here,
    /// including a rejected entry, reaches the completion handler through
    /// RunWorkerCompletedEventArgs.Error.
    /// </summary>
    private void ExtractEntries2(object sender, DoWorkEventArgs e)
    {
        string text = ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3982315488u), this.fileName);
        string text2 = ConcatText(GetStartupPath(), Module.bv<string>(4019698717u));
        // The archive is opened before the try, so a failure to open it skips both finally blocks.
        ZipFile zipFile = OpenZipFile(text);
        try
        {
            // The enumerator and the archive are each disposed in their own finally block, as a
            // foreach inside a using would do. They are released even when one entry throws
            // partway through, and entries extracted before the failure stay on disk.
            IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
            try
            {
                while (MoveToNextItem(enumerator))
                {
                    ExtractEntryInto(enumerator.Current, text2);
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

    /// <summary>
    /// Completion handler that pairs with closeButton; it moves on through PrintSetupButton, or
    /// starts a fixed program under the startup folder.
    /// </summary>
    private void HandleZipCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // closeButton is re-enabled before the cleanup so the form can still be closed if
                // a later step throws.
                SetControlEnabled(this.closeButton, true);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3982315488u), this.fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(2005850811u), this.fileName));
                }
                // In unattended mode the next step is reached through PrintSetupButton.
                if (this.isBusy)
                {
                    ClickButton(this.PrintSetupButton);
                }
                else
                {
                    // The launched path does not depend on fileName, unlike the launch in
                    // HandleExtractCompleted.
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bt<string>(1138468368u)), this.targetPath);
                }
                SetControlText(this.statusLabel, Module.bw<string>(297177768u));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bv<string>(2914444656u));
                SetControlText(this.speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(this.percentLabel2, Module.bw<string>(4170348049u));
                SetControlText(this.messageLabel, "");
            }
            catch (Exception ex)
            {
                if (this.isBusy)
                {
                    SetControlEnabled(this.closeButton, true);
                    this.logText = ConcatThreeStrings(this.logText, Module.bv<string>(933268709u), GetNewLine());
                    ClickButton(this.PrintSetupButton);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
                SetControlText(this.statusLabel, Module.bs<string>(1096461824u));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(this.speedLabel2, Module.bv<string>(4096091595u));
                SetControlText(this.percentLabel2, Module.bw<string>(4170348049u));
                SetControlText(this.messageLabel, "");
            }
            // The early return keeps the error handling below for the case where the worker itself
            // failed.
            return;
        }
        // Worker failure: either log and continue the chain, or show the error, then reset the
        // labels.
        if (this.isBusy)
        {
            SetControlEnabled(this.closeButton, true);
            this.logText = ConcatThreeStrings(this.logText, Module.bw<string>(1735064142u), GetNewLine());
            ClickButton(this.PrintSetupButton);
        }
        else
        {
            ShowMessage(GetExceptionMessage(GetAsyncError(e)));
        }
        SetControlText(this.statusLabel, Module.bu<string>(4146478717u));
        SetProgressValue(this.progressBar2, 0);
        SetControlText(this.bytesLabel2, Module.bv<string>(2914444656u));
        SetControlText(this.speedLabel2, Module.bw<string>(933747176u));
        SetControlText(this.percentLabel2, Module.bw<string>(4170348049u));
        SetControlText(this.messageLabel, "");
        // Re-enabled after the resets so the button comes back on the interactive path too.
        SetControlEnabled(this.closeButton, true);
    }

    /// <summary>
    /// Same extraction sequence as ExtractEntries2, but with its own archive prefix and destination
    /// folder.
    /// </summary>
    private void ZipEntries(object sender, DoWorkEventArgs e)
    {
        string text = ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2453966743u), this.fileName);
        string text2 = ConcatText(GetStartupPath(), Module.bv<string>(2638513245u));
        ZipFile zipFile = OpenZipFile(text);
        try
        {
            IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
            try
            {
                while (MoveToNextItem(enumerator))
                {
                    // Each entry is checked by ExtractEntryInto, so one entry pointing outside the
                    // folder stops the loop with an IOException.
                    ExtractEntryInto(enumerator.Current, text2);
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

    /// <summary>
    /// Completion handler for the step that ends in PrintSetupButton; it continues through
    /// cancelButton3 when isBusy is set.
    /// </summary>
    private void HandleVerifyCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // PrintSetupButton is re-enabled before the file work so that an exception below
                // does not leave it disabled.
                SetControlEnabled(this.PrintSetupButton, true);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(4198346940u), this.fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2228888489u), this.fileName));
                }
                // cancelButton3 continues the unattended chain.
                if (this.isBusy)
                {
                    ClickButton(this.cancelButton3);
                }
                else
                {
                    // Starts a fixed program under the startup folder and passes targetPath as the
                    // second argument.
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(1787823483u)), this.targetPath);
                }
                SetControlText(this.statusLabel, Module.bv<string>(347794699u));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(this.speedLabel2, Module.bt<string>(2046252179u));
                SetControlText(this.percentLabel2, Module.bw<string>(4170348049u));
                SetControlText(this.messageLabel, "");
            }
            catch (Exception ex)
            {
                // A cleanup failure is logged and the chain continues in unattended mode;
                // interactively, the message is shown.
                if (this.isBusy)
                {
                    SetControlEnabled(this.PrintSetupButton, true);
                    this.logText = ConcatThreeStrings(this.logText, Module.bv<string>(2897485521u), GetNewLine());
                    ClickButton(this.cancelButton3);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
                SetControlText(this.statusLabel, Module.bw<string>(297177768u));
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(this.speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(this.percentLabel2, Module.bt<string>(1241430882u));
                SetControlText(this.messageLabel, "");
            }
        }
        else
        {
            // The worker failed; the handling matches the catch above but reads the error from the
            // event arguments.
            if (this.isBusy)
            {
                SetControlEnabled(this.PrintSetupButton, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bw<string>(3716852682u), GetNewLine());
                ClickButton(this.cancelButton3);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            }
            SetControlText(this.statusLabel, Module.bs<string>(1096461824u));
            SetProgressValue(this.progressBar2, 0);
            SetControlText(this.bytesLabel2, Module.bw<string>(1266035449u));
            SetControlText(this.speedLabel2, Module.bv<string>(4096091595u));
            SetControlText(this.percentLabel2, Module.bu<string>(2562652918u));
            SetControlText(this.messageLabel, "");
            SetControlEnabled(this.PrintSetupButton, true);
        }
    }

    /// <summary>
    /// Extracts one entry, but only when its resolved destination stays inside folder; otherwise it
    /// throws IOException before anything is written.
    /// </summary>
    private void ExtractEntryInto(ZipEntry entry, string folder)
    {
        // GetFullPath resolves relative segments, so the comparison below works on real locations,
        // not on raw text.
        string baseDir = Path.GetFullPath(folder);
        // The trailing separator prevents a prefix match against a sibling folder: a base of
        // C:\app\out would otherwise accept C:\app\out2\x.txt.
        if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            baseDir += Path.DirectorySeparatorChar;
        }
        // An entry name such as ..\..\evil.exe resolves here to a path above baseDir, which then
        // fails the StartsWith check.
        string target = Path.GetFullPath(Path.Combine(baseDir, entry.FileName));
        // The comparison ignores case because Windows paths are case-insensitive, so a difference
        // only in letter case is not rejected.
        if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
        {
            throw new IOException("Archive entry lies outside the extraction folder: " + entry.FileName);
        }
        // The original folder is passed, not the normalised baseDir; the check above has already
        // established where the entry will land.
        ExtractZipEntry(entry, folder);
    }

    /// <summary>
    /// Worker that loads one of two configuration files and extracts the archive into one of two
    /// folders, depending on whether the operating system is 64-bit.
    /// </summary>
    private void ProcessArchive(object sender, DoWorkEventArgs e)
    {
        // Both branches open the same archive path and differ only in the configuration loaded and
        // in the destination folder.
        if (Is64BitOperatingSystem())
        {
            LoadConfigXml(Module.bw<string>(942994103u));
            // The configuration is loaded before the archive is opened, so a failure to load it
            // stops the extraction.
            string path = ConcatThreeStrings(GetStartupPath(), Module.bs<string>(553095409u), this.fileName);
            string folder1 = ConcatText(GetStartupPath(), Module.bv<string>(4237571261u));
            ZipFile zipFile = OpenZipFile(path);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
                try
                {
                    while (MoveToNextItem(enumerator))
                    {
                        ExtractEntryInto(enumerator.Current, folder1);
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
            return;
        }
        // For a 32-bit system, the same extraction loop runs with a second configuration and
        // folder.
        LoadConfigXml(Module.bu<string>(3484243027u));
        string path2 = ConcatThreeStrings(GetStartupPath(), Module.bs<string>(553095409u), this.fileName);
        string folder2 = ConcatText(GetStartupPath(), Module.bu<string>(2741912667u));
        ZipFile zipFile2 = OpenZipFile(path2);
        try
        {
            IEnumerator<ZipEntry> enumerator2 = GetZipEntries(zipFile2);
            try
            {
                while (MoveToNextItem(enumerator2))
                {
                    ExtractEntryInto(enumerator2.Current, folder2);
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
