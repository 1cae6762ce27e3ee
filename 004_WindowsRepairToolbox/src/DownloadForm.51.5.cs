/*
 * Each worker method opens one driver archive in the application directory and walks its entries.
 * It extracts only the entries whose resolved path stays under that method's target folder, using
 * IsWithinFolder as the shared gate. Every method builds its own paths and disposes its ZipFile
 * through using, so they share no state and need no call order. Two methods also move content
 * after extracting: both move the extracted subfolders, and ExtractDirectoryTree also moves
 * selected files. No method reads its sender or event arguments.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    private sealed partial class HandlerCache
    {
        /// <summary>
        /// Has the BackgroundWorker DoWork signature and extracts hpdrivers.zip into the hpp
        /// folder, which is the same work ExtractEntriesOverwrite and ExtractEntriesRenamed do.
        /// </summary>
        internal void ExtractAllEntries(object sender, DoWorkEventArgs e)
        {
            string output = CombinePath(GetAppDirectory(), "hpdrivers.zip");
            string target = CombinePath(GetAppDirectory(), @"c:\hpp");
            using (ZipFile zipoh = OpenZipFile(output))
            {
                foreach (ZipEntry ziziz in zipoh)
                {
                    // An entry that would resolve outside the target folder is skipped without
                    // stopping the rest of the archive.
                    if (!IsWithinFolder(ziziz, target)) continue;
                    ExtractEntry(ziziz, target);
                }
            }
        }
        /// <summary>
        /// Same as ExtractAllEntries, except that the destination is the hp folder rather than hpp.
        /// </summary>
        internal void ExtractEntriesAlternate(object sender, DoWorkEventArgs e)
        {
        string output = CombinePath(GetAppDirectory(), "hpdrivers.zip");
        string target = CombinePath(GetAppDirectory(), @"c:\hp");
            using (ZipFile zipoh = OpenZipFile(output))
            {
                foreach (ZipEntry ziziz in zipoh)
                {
                    if (!IsWithinFolder(ziziz, target)) continue;
                    ExtractEntry(ziziz, target);
                }
            }
        }
        /// <summary>
        /// Applies no filter beyond IsWithinFolder; it differs from ExtractEntriesFlat only in
        /// setting a password on each entry before extracting it.
        /// </summary>
        internal void ExtractEntriesWithFilter(object sender, DoWorkEventArgs e)
        {
            string output = CombinePath(GetAppDirectory(), "lenovodrivers.zip");
            string target = CombinePath(GetAppDirectory(), @"c:\lenovo");
            using (ZipFile zipoh = OpenZipFile(output))
            {
                foreach (ZipEntry ziziz in zipoh)
                {
                    if (!IsWithinFolder(ziziz, target)) continue;
                    ZipEntry videoocijapakjakakoeosstvoreno = ziziz;
                    // The password is set before ExtractEntry reads the entry's data.
                    SetEntryPassword(videoocijapakjakakoeosstvoreno, "ZIP_PASSWORD_PLACEHOLDER");
                    ExtractEntry(videoocijapakjakakoeosstvoreno, target);
                }
            }
        }
        /// <summary>
        /// Works in three ordered stages, each reading what the previous one wrote: extract
        /// lgdrivers.zip, move the extracted subfolders into one destination, then move files out
        /// of that destination by two patterns.
        /// </summary>
        internal void ExtractDirectoryTree(object sender, DoWorkEventArgs e)
        {
            DirectoryInfo mapaaa;
            string output = CombinePath(GetAppDirectory(), "lgdrivers.zip");
            string target = CombinePath(GetAppDirectory(), @"c:\lgg");
            using (ZipFile zipoh = OpenZipFile(output))
            {
                foreach (ZipEntry ziziz in zipoh)
                {
                    if (!IsWithinFolder(ziziz, target)) continue;
                    ExtractEntry(ziziz, target);
                }
            }

            // The subfolder list is captured once here, after the archive is closed, so the loop
            // moves exactly the folders present after extraction; an empty result means no moves.
            DirectoryInfo[] mapa = GetSubdirectories(CreateDirectoryInfo(CombinePath(GetAppDirectory(), @"c:\lgg")));
            for (int epp = 0; epp < mapa.Length; epp++)
            {
                mapaaa = mapa[epp];
                MoveDirectory(ConcatThree(GetAppDirectory(), "FOLDER_SOURCE_PREFIX", mapaaa), CombinePath(GetAppDirectory(), "FOLDER_DESTINATION"));
            }

            // Read only after every folder move, so the file searches below see the moved-in
            // contents.
            DirectoryInfo destination = CreateDirectoryInfo(CombinePath(GetAppDirectory(), "FOLDER_DESTINATION"));
            FileInfo[] direkt = GetFilesMatching(destination, "*.exe");
            FileInfo kkk;
            for (int i = 0; i < direkt.Length; i++)
            {
                kkk = direkt[i];
                MoveFile(ConcatThree(GetAppDirectory(), "FILE_SOURCE_PREFIX", kkk), CombinePath(GetAppDirectory(), "FILE_DESTINATION"));
            }

            // Runs a fresh search for the second pattern instead of reusing the executable list.
            direkt = GetFilesMatching(destination, "SECOND_FILE_PATTERN");
            for (int i = 0; i < direkt.Length; i++)
            {
                kkk = direkt[i];
                MoveFile(ConcatThree(GetAppDirectory(), "SECOND_FILE_SOURCE_PREFIX", kkk), CombinePath(GetAppDirectory(), "SECOND_FILE_DESTINATION"));
            }
        }
        /// <summary>
        /// Performs only the extraction stage of ExtractDirectoryTree, with no folder or file
        /// moves.
        /// </summary>
        internal void ExtractEntriesToTarget(object sender, DoWorkEventArgs e)
        {
        string output = CombinePath(GetAppDirectory(), "lgdrivers.zip");
        string target = CombinePath(GetAppDirectory(), @"c:\lgg");
            using (ZipFile zipoh = OpenZipFile(output))
            {
                foreach (ZipEntry ziziz in zipoh)
                {
                    if (!IsWithinFolder(ziziz, target)) continue;
                    ExtractEntry(ziziz, target);
                }
            }
        }
        /// <summary>
        /// Extracts oem.zip into the oem folder; this is also the first stage of ExtractFolderTree.
        /// </summary>
        internal void ExtractEntriesByPattern(object sender, DoWorkEventArgs e)
        {
        string output = CombinePath(GetAppDirectory(), "oem.zip");
        string target = CombinePath(GetAppDirectory(), @"c:\oem");
            using (ZipFile zipoh = OpenZipFile(output))
            {
                foreach (ZipEntry ziziz in zipoh)
                {
                    if (!IsWithinFolder(ziziz, target)) continue;
                    ExtractEntry(ziziz, target);
                }
            }
        }
        /// <summary>
        /// Same work as ExtractEntriesIntoSubfolders; nothing here checks for existing files, so
        /// any handling of files already on disk is left to ExtractEntry.
        /// </summary>
        internal void ExtractEntriesSkipExisting(object sender, DoWorkEventArgs e)
        {
        string output = CombinePath(GetAppDirectory(), "toshdrivers.zip");
        string target = CombinePath(GetAppDirectory(), @"C:\toshiba");
            using (ZipFile zipoh = OpenZipFile(output))
            {
                foreach (ZipEntry ziziz in zipoh)
                {
                    if (!IsWithinFolder(ziziz, target)) continue;
                    ExtractEntry(ziziz, target);
                }
            }
        }
        /// <summary>
        /// Extracts oem.zip and then moves each subfolder of the oem folder into one destination;
        /// unlike ExtractDirectoryTree, it moves no files afterwards.
        /// </summary>
        internal void ExtractFolderTree(object sender, DoWorkEventArgs e)
        {
            DirectoryInfo mapaaa;
            string output = CombinePath(GetAppDirectory(), "oem.zip");
            string target = CombinePath(GetAppDirectory(), @"c:\oem");
            using (ZipFile zipoh = OpenZipFile(output))
            {
                foreach (ZipEntry ziziz in zipoh)
                {
                    if (!IsWithinFolder(ziziz, target)) continue;
                    ExtractEntry(ziziz, target);
                }
            }

            DirectoryInfo[] mapa = GetSubdirectories(CreateDirectoryInfo(CombinePath(GetAppDirectory(), @"c:\oem")));
            for (int epp = 0; epp < mapa.Length; epp++)
            {
                mapaaa = mapa[epp];
                MoveDirectory(ConcatThree(GetAppDirectory(), "OEM_FOLDER_SOURCE_PREFIX", mapaaa), CombinePath(GetAppDirectory(), "OEM_FOLDER_DESTINATION"));
            }
        }
        /// <summary>
        /// Same effect as ExtractAllEntries.
        /// </summary>
        internal void ExtractEntriesOverwrite(object sender, DoWorkEventArgs e)
        {
        string output = CombinePath(GetAppDirectory(), "hpdrivers.zip");
        string target = CombinePath(GetAppDirectory(), @"c:\hpp");
            using (ZipFile zipoh = OpenZipFile(output))
            {
                foreach (ZipEntry ziziz in zipoh)
                {
                    if (!IsWithinFolder(ziziz, target)) continue;
                    ExtractEntry(ziziz, target);
                }
            }
        }
        /// <summary>
        /// Extracts toshdrivers.zip into the toshiba folder; the upper-case drive letter causes no
        /// mismatch because IsWithinFolder compares paths without regard to case.
        /// </summary>
        internal void ExtractEntriesIntoSubfolders(object sender, DoWorkEventArgs e)
        {
        string output = CombinePath(GetAppDirectory(), "toshdrivers.zip");
        string target = CombinePath(GetAppDirectory(), @"C:\toshiba");
            using (ZipFile zipoh = OpenZipFile(output))
            {
                foreach (ZipEntry ziziz in zipoh)
                {
                    if (!IsWithinFolder(ziziz, target)) continue;
                    ExtractEntry(ziziz, target);
                }
            }
        }
        /// <summary>
        /// Same effect as ExtractAllEntries; nothing is renamed here.
        /// </summary>
        internal void ExtractEntriesRenamed(object sender, DoWorkEventArgs e)
        {
        string output = CombinePath(GetAppDirectory(), "hpdrivers.zip");
        string target = CombinePath(GetAppDirectory(), @"c:\hpp");
            using (ZipFile zipoh = OpenZipFile(output))
            {
                foreach (ZipEntry ziziz in zipoh)
                {
                    if (!IsWithinFolder(ziziz, target)) continue;
                    ExtractEntry(ziziz, target);
                }
            }
        }
        /// <summary>
        /// Extracts lenovodrivers.zip without the per-entry password that ExtractEntriesWithFilter
        /// sets.
        /// </summary>
        internal void ExtractEntriesFlat(object sender, DoWorkEventArgs e)
        {
            string output = CombinePath(GetAppDirectory(), "lenovodrivers.zip");
            string target = CombinePath(GetAppDirectory(), @"c:\lenovo");
            using (ZipFile zipoh = OpenZipFile(output))
            {
                foreach (ZipEntry ziziz in zipoh)
                {
                    if (!IsWithinFolder(ziziz, target)) continue;
                    ExtractEntry(ziziz, target);
                }
            }
        }
        /// <summary>
        /// Returns true when the entry name, resolved against the folder, lands inside that folder.
        /// For example, with folder c:\hpp the entry drivers/a.inf becomes c:\hpp\drivers\a.inf and
        /// passes, while ..\x.dll becomes c:\x.dll and fails.
        /// </summary>
        private static bool IsWithinFolder(ZipEntry entry, string folder)
        {
            string root = Path.GetFullPath(folder);
            // The trailing separator makes the prefix test stop at folder boundaries; without it,
            // c:\hppx\a.inf would pass for folder c:\hpp.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            // GetFullPath collapses any .. segments, and Path.Combine returns a rooted entry name
            // unchanged, so the prefix test below judges where the entry would really land.
            string dest = Path.GetFullPath(Path.Combine(root, entry.FileName));
            // Compares without regard to case, so C:\Toshiba\ and c:\toshiba\ count as the same
            // root.
            return dest.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
