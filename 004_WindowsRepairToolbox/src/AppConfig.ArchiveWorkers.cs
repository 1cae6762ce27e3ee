/*
 * Unpacks zip archives kept beside the application into working folders, and for some packages
 * moves the unpacked files or subfolders on to other places under the startup path. Every handler
 * has the BackgroundWorker DoWork signature, builds its paths by joining the startup path with
 * fixed values, and passes them to the one shared Extract_Archive routine. Two handlers choose
 * between a 64-bit and a 32-bit archive at run time, and two others move folders after extracting.
 * No state is shared between handlers, and a handler's moves run only after its extraction call
 * has returned.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class AppConfig : Form
{
    private sealed partial class HandlerCache
    {
        // -- Shared archive extraction
        #region Extract_Archive
        private void Extract_Archive(string Archive_Path, string Target_Folder)
        {
            // Opens the archive and hands each entry to ExtractEntry with the same target folder;
            // if opening throws, nothing has been acquired yet and the exception leaves the
            // method.
            ZipFile Archive = OpenZipFile(Archive_Path);
            try
            {
                IEnumerator<ZipEntry> Entries = GetZipEnumerator(Archive);
                try
                {
                    // Loops until the enumerator reports no more entries; an archive with no
                    // entries extracts nothing and still disposes both objects.
                    while (AdvanceEnumerator(Entries) == true)
                    {
                        ExtractEntry(Entries.Current, Target_Folder);
                    }
                }
                finally
                {
                    // The inner finally releases the enumerator before the outer finally releases
                    // the archive it walks. Both are released even if an entry fails to extract.
                    if (Entries != null)
                    {
                        DisposeResource(Entries);
                    }
                }
            }
            finally
            {
                if (Archive != null)
                {
                    DisposeResource(Archive);
                }
            }
        }
        #endregion

        #region ExtractArchiveFiles
        /// <summary>
        /// Runs on a BackgroundWorker thread. It ignores sender and e, sets no Result and checks
        /// for no cancellation, so an exception from extraction ends the work and reaches the
        /// worker's completed event as its Error.
        /// </summary>
        internal void ExtractArchiveFiles(object sender, DoWorkEventArgs e)
        {
            string Archive_Path = Concatenate(GetStartupPath(), Module.bn<string>(1903615490u));
            string Target_Folder = Concatenate(GetStartupPath(), Module.bm<string>(746010700u));
            Extract_Archive(Archive_Path, Target_Folder);
        }
        #endregion

        #region ExtractWithFallback
        internal void ExtractWithFallback(object sender, DoWorkEventArgs e)
        {
            // Exactly one branch runs. On a 64-bit system the x64 archive is unpacked and one file
            // is moved, then the early return skips the x86 branch; otherwise only the x86 archive
            // and its file move run.
            if (Is64BitSystem() == true)
            {
                string Archive_x64 = Concatenate(GetStartupPath(), Module.bq<string>(3220197286u));
                string Target_x64 = Concatenate(GetStartupPath(), Module.bn<string>(3143860892u));
                Extract_Archive(Archive_x64, Target_x64);
                // The move comes after extraction, so it happens only if Extract_Archive did not
                // throw.
                MoveFile(Concatenate(GetStartupPath(), Module.bp<string>(2752730183u)), Concatenate(GetStartupPath(), Module.bm<string>(3828550012u)));
                return;
            }
            string Archive_x86 = Concatenate(GetStartupPath(), Module.bo<string>(338963190u));
            string Target_x86 = Concatenate(GetStartupPath(), Module.bm<string>(3919381983u));
            Extract_Archive(Archive_x86, Target_x86);
            MoveFile(Concatenate(GetStartupPath(), Module.bm<string>(1023460192u)), Concatenate(GetStartupPath(), Module.bq<string>(1677033094u)));
        }
        #endregion

        #region ExtractEntriesOnly
        /// <summary>
        /// Follows the same pattern as ExtractArchiveFiles with a different archive and target, and
        /// does nothing more after unpacking.
        /// </summary>
        internal void ExtractEntriesOnly(object sender, DoWorkEventArgs e)
        {
            string Archive_Path = Concatenate(GetStartupPath(), Module.bn<string>(609621453u));
            string Target_Folder = Concatenate(GetStartupPath(), Module.bm<string>(3930877387u));
            Extract_Archive(Archive_Path, Target_Folder);
        }
        #endregion

        #region ExtractAndListDirectories
        internal void ExtractAndListDirectories(object sender, DoWorkEventArgs e)
        {
            string Archive_Path = Concatenate(GetStartupPath(), Module.bm<string>(2702337558u));
            string Target_Folder = Concatenate(GetStartupPath(), Module.bp<string>(77641263u));
            Extract_Archive(Archive_Path, Target_Folder);

            // After extraction, lists the subdirectories of a folder under the startup path and
            // moves each one, then moves a single file; with no subdirectories the loop is skipped
            // and only the file move runs.
            DirectoryInfo[] Folders = GetSubdirectories(CreateDirectoryInfo(Concatenate(GetStartupPath(), Module.bo<string>(3543427512u))));
            for (int i = 0; i < Folders.Length; i++)
            {
                DirectoryInfo Folder = Folders[i];
                // The folder name comes from ObjectToString on the DirectoryInfo. It is joined
                // after the startup path and a fixed value to rebuild the source path for
                // MoveDirectory.
                string Folder_Name = Folder == null ? null : ObjectToString(Folder);
                MoveDirectory(Concatenate3(GetStartupPath(), Module.bo<string>(1868742568u), Folder_Name), Concatenate(GetStartupPath(), Module.bq<string>(3096311609u)));
            }
            // Runs once after the loop, not once per folder.
            MoveFile(Concatenate(GetStartupPath(), Module.bp<string>(729952264u)), Concatenate(GetStartupPath(), Module.bn<string>(2414051862u)));
        }
        #endregion

        #region CopyDirectoryEntries
        internal void CopyDirectoryEntries(object sender, DoWorkEventArgs e)
        {
            string Archive_Path = Concatenate(GetStartupPath(), Module.bq<string>(317192454u));
            // This target is built from the same value that ExtractAndListDirectories lists at its
            // directory step. The file moved at the end uses the same source value as there, but
            // with a different destination.
            string Target_Folder = Concatenate(GetStartupPath(), Module.bo<string>(3543427512u));
            Extract_Archive(Archive_Path, Target_Folder);

            DirectoryInfo[] Folders = GetSubdirectories(CreateDirectoryInfo(Concatenate(GetStartupPath(), Module.bq<string>(699617168u))));
            for (int i = 0; i < Folders.Length; i++)
            {
                DirectoryInfo Folder = Folders[i];
                string Folder_Name = Folder == null ? null : ObjectToString(Folder);
                MoveDirectory(Concatenate3(GetStartupPath(), Module.bq<string>(1278468320u), Folder_Name), Concatenate(GetStartupPath(), Module.bq<string>(3096311609u)));
            }
            MoveFile(Concatenate(GetStartupPath(), Module.bp<string>(729952264u)), Concatenate(GetStartupPath(), Module.bo<string>(3615031158u)));
        }
        #endregion

        #region ExtractEntriesSilently
        internal void ExtractEntriesSilently(object sender, DoWorkEventArgs e)
        {
            string Archive_Path = Concatenate(GetStartupPath(), Module.bm<string>(3036926932u));
            string Target_Folder = Concatenate(GetStartupPath(), Module.bm<string>(2491935106u));
            Extract_Archive(Archive_Path, Target_Folder);
        }
        #endregion

        #region ExtractWithConditionalSource
        /// <summary>
        /// Makes the same 64-bit or 32-bit choice as ExtractWithFallback, using its own archives,
        /// targets and moved file; the early return keeps the x86 branch from also running.
        /// </summary>
        internal void ExtractWithConditionalSource(object sender, DoWorkEventArgs e)
        {
            if (Is64BitSystem() == true)
            {
                string Archive_x64 = Concatenate(GetStartupPath(), Module.bo<string>(1310171457u));
                string Target_x64 = Concatenate(GetStartupPath(), Module.bq<string>(3663216012u));
                Extract_Archive(Archive_x64, Target_x64);
                MoveFile(Concatenate(GetStartupPath(), Module.bo<string>(1983612338u)), Concatenate(GetStartupPath(), Module.bm<string>(2679346750u)));
                return;
            }
            string Archive_x86 = Concatenate(GetStartupPath(), Module.bm<string>(2043522953u));
            string Target_x86 = Concatenate(GetStartupPath(), Module.bn<string>(3469440973u));
            Extract_Archive(Archive_x86, Target_x86);
            MoveFile(Concatenate(GetStartupPath(), Module.bn<string>(1800769031u)), Concatenate(GetStartupPath(), Module.bm<string>(766127657u)));
        }
        #endregion

        #region ExtractRemainingEntries
        internal void ExtractRemainingEntries(object sender, DoWorkEventArgs e)
        {
            string Archive_Path = Concatenate(GetStartupPath(), Module.bm<string>(2810412635u));
            string Target_Folder = Concatenate(GetStartupPath(), Module.bo<string>(628417138u));
            Extract_Archive(Archive_Path, Target_Folder);
        }
        #endregion

        #region ExtractEntriesToTemp
        internal void ExtractEntriesToTemp(object sender, DoWorkEventArgs e)
        {
            string Archive_Path = Concatenate(GetStartupPath(), Module.bq<string>(2632324121u));
            string Target_Folder = Concatenate(GetStartupPath(), Module.bn<string>(4257376756u));
            Extract_Archive(Archive_Path, Target_Folder);
        }
        #endregion

        #region ExtractEntriesToTarget
        /// <summary>
        /// Like the other single-archive handlers, returns once Extract_Archive has processed every
        /// entry, with no moves afterward.
        /// </summary>
        internal void ExtractEntriesToTarget(object sender, DoWorkEventArgs e)
        {
            string Archive_Path = Concatenate(GetStartupPath(), Module.bm<string>(1544512743u));
            string Target_Folder = Concatenate(GetStartupPath(), Module.bp<string>(102614893u));
            Extract_Archive(Archive_Path, Target_Folder);
        }
        #endregion
    }
}
