/*
 * Extracts downloaded repair archives into folders under the startup path and updates the form
 * when each extraction ends. Each Run...Work method builds the archive path from GetStartupPath(),
 * a fixed archive name and fileName2. It then checks every entry with EnsureEntryInFolder before
 * extracting it, and disposes the enumerator and the archive in finally blocks. The matching
 * completion handlers share isBusy2, logText and the progress and status controls. On success they
 * delete the archive, pass the folder to TouchFiles, and then either call LaunchInstaller or click
 * another button. When isBusy2 is set they click Button69, Button2 and cancelButton3 in turn, and
 * each re-enables the button the handler before it clicks.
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
    /// Its DoWork signature lets it run off the UI thread, so it touches no controls; everything
    /// visible is left to OnExtractCompleted2. Only the archive that matches the Is64BitSystem
    /// result is read, and the x64 and x86 branches differ only in their names.
    /// </summary>
    private void RunPrimaryExtractWork(object sender, DoWorkEventArgs e)
    {
        if (Is64BitSystem())
        {
            LoadConfig("START:  Downloading the 64-bit installer files...");
            // The archive path is the startup path, the archive name and fileName2 passed in that
            // order. The extraction folder is the archive name without ".zip" under the same
            // startup path.
            string zipPath = JoinThreeStrings(GetStartupPath(), "Repair_Windows_Installer_x64.zip", fileName2);
            string folder = CombinePaths(GetStartupPath(), "Repair_Windows_Installer_x64");
            ZipFile zip = ReadZipFile(zipPath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(zip);
                try
                {
                    // Entries are checked and extracted one at a time. If any entry throws, the
                    // loop stops and entries already written stay on disk, while the finally
                    // blocks still dispose the enumerator and then the archive.
                    while (MoveNextEntry(entries))
                    {
                        // The containment check must come before ExtractEntry, so an entry that
                        // resolves outside the folder throws before anything is written for it.
                        EnsureEntryInFolder(entries.Current, folder);
                        ExtractEntry(entries.Current, folder);
                    }
                }
                finally
                {
                    // The null checks keep the finally blocks from calling DisposeResource on
                    // nothing if GetZipEntries or ReadZipFile returned null.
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
        else
        {
            LoadConfig("START:  Downloading the 32-bit installer files...");
            string zipPath2 = JoinThreeStrings(GetStartupPath(), "Repair_Windows_Installer_x86.zip", fileName2);
            string folder2 = CombinePaths(GetStartupPath(), "Repair_Windows_Installer_x86");
            ZipFile zip2 = ReadZipFile(zipPath2);
            try
            {
                IEnumerator<ZipEntry> entries2 = GetZipEntries(zip2);
                try
                {
                    while (MoveNextEntry(entries2))
                    {
                        EnsureEntryInFolder(entries2.Current, folder2);
                        ExtractEntry(entries2.Current, folder2);
                    }
                }
                finally
                {
                    if (entries2 != null)
                    {
                        DisposeResource(entries2);
                    }
                }
            }
            finally
            {
                if (zip2 != null)
                {
                    DisposeResource(zip2);
                }
            }
        }
    }

    /// <summary>
    /// Runs after RunPrimaryExtractWork and picks the same x64 or x86 names from Is64BitSystem, so
    /// both methods must agree on that result. Errors from the worker and errors raised while
    /// finishing up here take separate paths, but both end with progressBar2 at 0 and the labels
    /// reset.
    /// </summary>
    private void OnExtractCompleted2(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            // This try also covers DeleteFile, TouchFiles, LaunchInstaller and ClickButton, so a
            // failure in any of them lands in the catch below rather than escaping the handler.
            try
            {
                if (Is64BitSystem())
                {
                    LoadConfig("DONE");
                    SetControlEnabled(Button60, enabled: true);
                    // The archive is deleted only if it is still present, so a missing archive
                    // does not raise an error. The extracted folder is kept and handed to
                    // TouchFiles.
                    if (FileExists(JoinThreeStrings(GetStartupPath(), "Repair_Windows_Installer_x64.zip", fileName2)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), "Repair_Windows_Installer_x64.zip", fileName2));
                    }
                    TouchFiles(CombinePaths(GetStartupPath(), "Repair_Windows_Installer_x64"));
                    // With isBusy2 set, the next stage starts by clicking Button69 and no
                    // installer is launched. With isBusy2 clear, LaunchInstaller gets the
                    // extracted folder and targetFolder, and the user is sent to the help link.
                    if (isBusy2)
                    {
                        ClickButton(Button69);
                    }
                    else
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), "Repair_Windows_Installer_x64"), targetFolder);
                    }
                    if (!isBusy2)
                    {
                        SetControlText(statusLabel, "See the \"More Information\" link below for details.");
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "Windows Installer repaired.");
                    SetControlText(speedLabel2, "Windows Installer file downloads completed.");
                    SetControlText(percentLabel2, "Windows Installer file downloads completed.");
                    SetControlText(messageLabel, "");
                }
                else
                {
                    LoadConfig("DONE");
                    SetControlEnabled(Button60, enabled: true);
                    if (FileExists(JoinThreeStrings(GetStartupPath(), "Repair_Windows_Installer_x86.zip", fileName2)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), "Repair_Windows_Installer_x86.zip", fileName2));
                    }
                    TouchFiles(CombinePaths(GetStartupPath(), "Repair_Windows_Installer_x86"));
                    if (!isBusy2)
                    {
                        LaunchInstaller(CombinePaths(GetStartupPath(), "Repair_Windows_Installer_x86"), targetFolder);
                    }
                    else
                    {
                        ClickButton(Button69);
                    }
                    if (!isBusy2)
                    {
                        SetControlText(statusLabel, "See the \"More Information\" link below for details.");
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "Windows Installer repaired.");
                    SetControlText(speedLabel2, "Windows Installer file downloads completed.");
                    SetControlText(percentLabel2, "Windows Installer file downloads completed.");
                    SetControlText(messageLabel, "");
                }
                // Returning here keeps a successful run from falling through into the error block
                // below, which would overwrite the success texts.
                return;
            }
            catch (Exception ex)
            {
                if (isBusy2)
                {
                    SetControlEnabled(Button60, enabled: true);
                    // With isBusy2 set, a failure is recorded only as a header line in logText and
                    // the chain still moves on to Button69. With isBusy2 clear, a message box
                    // shows the exception text and the chain stops.
                    logText = JoinThreeStrings(logText, "\r\nDOWNLOAD ERROR:  ", GetNewLine());
                    ClickButton(Button69);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
                if (!isBusy2)
                {
                    SetControlText(statusLabel, "ERROR:  The Windows Installer file repairs are not complete.");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
                return;
            }
        }
        // Reached only when GetError(e) is non-null, meaning the worker itself failed, for example
        // on an entry rejected by EnsureEntryInFolder.
        if (isBusy2)
        {
            SetControlEnabled(Button60, enabled: true);
            logText = JoinThreeStrings(logText, "\r\nDOWNLOAD ERROR:  ", GetNewLine());
            ClickButton(Button69);
            SetControlText(speedLabel2, "");
            SetControlText(percentLabel2, "");
        }
        else
        {
            ShowMessage(GetExceptionMessage(GetError(e)));
        }
        // Unlike the catch path above, the error status is written whatever isBusy2 holds.
        // Button60 is enabled again at the end, so the user can retry after the failure.
        SetControlText(statusLabel, "ERROR:  The Windows Installer file repairs are not complete.");
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, "Windows Installer repair did NOT complete.");
        SetControlText(speedLabel2, "");
        SetControlText(percentLabel2, "");
        SetControlText(messageLabel, "");
        SetControlEnabled(Button60, enabled: true);
    }

    /// <summary>
    /// Has the same extraction loop as RunPrimaryExtractWork but always reads the Package(s)
    /// archive, with no 32-bit or 64-bit choice. Its result is handled by OnBulkExtractCompleted.
    /// </summary>
    private void RunBulkExtractWork(object sender, DoWorkEventArgs e)
    {
        string zipPath = JoinThreeStrings(GetStartupPath(), "Repair_Windows_Installer_Package(s).zip", fileName2);
        string folder = CombinePaths(GetStartupPath(), "Repair_Windows_Installer_Package(s)");
        ZipFile zip = ReadZipFile(zipPath);
        try
        {
            IEnumerator<ZipEntry> entries = GetZipEntries(zip);
            try
            {
                while (MoveNextEntry(entries))
                {
                    EnsureEntryInFolder(entries.Current, folder);
                    ExtractEntry(entries.Current, folder);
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
    /// Re-enables Button69, the button the primary handler clicks, on both success and failure, so
    /// that step can be run again. Button2 is the next link in the chain when isBusy2 is set.
    /// </summary>
    private void OnBulkExtractCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                SetControlEnabled(Button69, enabled: true);
                if (FileExists(JoinThreeStrings(GetStartupPath(), "Repair_Windows_Installer_Package(s).zip", fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), "Repair_Windows_Installer_Package(s).zip", fileName2));
                }
                TouchFiles(CombinePaths(GetStartupPath(), "Repair_Windows_Installer_Package(s)"));
                // When isBusy2 is clear the folder goes to LaunchInstaller. The label texts that
                // follow tell the user to install the extracted packages manually, even though
                // this branch has reported success.
                if (!isBusy2)
                {
                    LaunchInstaller(CombinePaths(GetStartupPath(), "Repair_Windows_Installer_Package(s)"), targetFolder);
                }
                else
                {
                    ClickButton(Button2);
                }
                if (!isBusy2)
                {
                    SetControlText(statusLabel, "The original installer file(s) have been extracted to Repair_Windows_Installer_Package(s).");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "Windows Installer Repairs Complete!");
                SetControlText(speedLabel2, "Software package repair was NOT completed!");
                SetControlText(percentLabel2, "Manually install the software in the Repair_Windows_Installer_Package(s) folder.");
                SetControlText(messageLabel, "");
                return;
            }
            catch (Exception ex)
            {
                // Same split as the primary handler: with isBusy2 set, logText gets a header with
                // no exception text and Button2 is clicked; without it, the user sees a message
                // box.
                if (isBusy2)
                {
                    SetControlEnabled(Button69, enabled: true);
                    logText = JoinThreeStrings(logText, "\r\nINSTALLER PACKAGE(S) DOWNLOAD ERROR:  ", GetNewLine());
                    ClickButton(Button2);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
                if (!isBusy2)
                {
                    SetControlText(statusLabel, "ERROR:  The package repairs did NOT complete.");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "Windows Installer repair did NOT complete.");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
                return;
            }
        }
        // Worker failure path. The status text is written only when isBusy2 is clear, and Button69
        // is enabled once more at the end whichever branch ran.
        if (isBusy2)
        {
            SetControlEnabled(Button69, enabled: true);
            logText = JoinThreeStrings(logText, "\r\nINSTALLER PACKAGE(S) DOWNLOAD ERROR:  ", GetNewLine());
            ClickButton(Button2);
        }
        else
        {
            ShowMessage(GetExceptionMessage(GetError(e)));
        }
        if (!isBusy2)
        {
            SetControlText(statusLabel, "ERROR:  The package repairs did NOT complete.");
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, "Windows Installer repair did NOT complete.");
        SetControlText(speedLabel2, "");
        SetControlText(percentLabel2, "");
        SetControlText(messageLabel, "");
        SetControlEnabled(Button69, enabled: true);
    }

    /// <summary>
    /// Extracts the WUP Package(s) archive the same way as the other workers, so each of its
    /// entries must pass EnsureEntryInFolder too. Its result goes to OnSecondaryExtractCompleted.
    /// </summary>
    private void RunSecondaryExtractWork(object sender, DoWorkEventArgs e)
    {
        string zipPath = JoinThreeStrings(GetStartupPath(), "Repair_Windows_Installer_WUP_Package(s).zip", fileName2);
        string folder = CombinePaths(GetStartupPath(), "Repair_Windows_Installer_WUP_Package(s)");
        ZipFile zip = ReadZipFile(zipPath);
        try
        {
            IEnumerator<ZipEntry> entries = GetZipEntries(zip);
            try
            {
                while (MoveNextEntry(entries))
                {
                    EnsureEntryInFolder(entries.Current, folder);
                    ExtractEntry(entries.Current, folder);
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
    /// The last handler in the chain. It re-enables Button2, the button the bulk handler clicks,
    /// and with isBusy2 set it moves on to cancelButton3 rather than to another extraction.
    /// </summary>
    private void OnSecondaryExtractCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                SetControlEnabled(Button2, enabled: true);
                if (FileExists(JoinThreeStrings(GetStartupPath(), "Repair_Windows_Installer_WUP_Package(s).zip", fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), "Repair_Windows_Installer_WUP_Package(s).zip", fileName2));
                }
                TouchFiles(CombinePaths(GetStartupPath(), "Repair_Windows_Installer_WUP_Package(s)"));
                if (!isBusy2)
                {
                    LaunchInstaller(CombinePaths(GetStartupPath(), "Repair_Windows_Installer_WUP_Package(s)"), targetFolder);
                }
                else
                {
                    ClickButton(cancelButton3);
                }
                if (!isBusy2)
                {
                    SetControlText(statusLabel, "Installer files extracted to Repair_Windows_Installer_WUP_Package(s) folder.");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "Windows Update Package Installer Repairs Complete!");
                SetControlText(speedLabel2, "Windows Update Packages have been extracted!");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
                return;
            }
            catch (Exception ex)
            {
                // An exception raised after a successful extraction, for example from DeleteFile
                // or LaunchInstaller, is reported here. When isBusy2 is set it is logged as a WUP
                // download error.
                if (isBusy2)
                {
                    SetControlEnabled(Button2, enabled: true);
                    logText = JoinThreeStrings(logText, "\r\nWUP PACKAGE(S) DOWNLOAD ERROR:  ", GetNewLine());
                    ClickButton(cancelButton3);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
                if (!isBusy2)
                {
                    SetControlText(statusLabel, "ERROR:  The package repairs did NOT complete.");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "Windows Update Package Installer repair did NOT complete.");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
                return;
            }
        }
        // The worker's own error is shown in a message box only when isBusy2 is clear. Otherwise
        // it appears only as a header in logText before cancelButton3 is clicked.
        if (isBusy2)
        {
            SetControlEnabled(Button2, enabled: true);
            logText = JoinThreeStrings(logText, "\r\nWUP PACKAGE(S) DOWNLOAD ERROR:  ", GetNewLine());
            ClickButton(cancelButton3);
        }
        else
        {
            ShowMessage(GetExceptionMessage(GetError(e)));
        }
        if (!isBusy2)
        {
            SetControlText(statusLabel, "ERROR:  The package repairs did NOT complete.");
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, "Windows Update Package Installer repair did NOT complete.");
        SetControlText(speedLabel2, "");
        SetControlText(percentLabel2, "");
        SetControlText(messageLabel, "");
        SetControlEnabled(Button2, enabled: true);
    }

    /// <summary>
    /// Throws unless the entry's resolved path lies inside folder, and returns nothing on success.
    /// The workers call it before each ExtractEntry.
    /// </summary>
    private static void EnsureEntryInFolder(ZipEntry entry, string folder)
    {
        // The folder is resolved to a full path, stripped of any trailing separators and given
        // exactly one. Without that final separator, a sibling such as
        // "C:\App\Repair_Windows_Installer_x86_old\a.msi" would still match the prefix
        // "C:\App\Repair_Windows_Installer_x86".
        string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        // GetFullPath collapses ".." segments, so folder "C:\App\Pkg" and entry "..\x.dll" resolve
        // to "C:\App\x.dll". If the entry name is rooted, Path.Combine returns it unchanged and it
        // is tested as it stands.
        string target = Path.GetFullPath(Path.Combine(baseFull, entry.FileName));
        // The comparison ignores case, matching the case-insensitive file system. With base
        // "C:\App\Pkg\", entry "sub\a.msi" gives "C:\App\Pkg\sub\a.msi" and passes, while
        // "C:\App\x.dll" fails.
        if (!target.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
        {
            // The throw ends the worker's loop. The finally blocks release the archive, and the
            // completed handler then sees the error through GetError(e).
            throw new InvalidDataException("Zip entry \"" + entry.FileName + "\" points outside the extraction folder.");
        }
    }
}
