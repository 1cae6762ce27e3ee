/*
 * Runs the extraction jobs. Each DoWork handler opens one zip archive under the startup folder and
 * walks its entries. An entry is written into the target folder only when its resolved path stays
 * inside that folder. The handler then disposes the entry enumerator and the archive. A few
 * handlers then move every subdirectory of a folder, and in one case files matching two patterns,
 * to fixed places under the startup folder, but only after the archive is closed. Paths are
 * rebuilt from the startup path on every call, so the handlers share no state, and an exception at
 * any step leaves the later steps undone.
 */
#pragma warning disable CS0108
#pragma warning disable CS8632
#pragma warning disable CA1416
#pragma warning disable CA1031
#pragma warning disable CA1305
#pragma warning disable CA1001
#pragma warning disable CA1861
#pragma warning disable CA1303
#pragma warning disable CA1834

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    private sealed partial class HandlerCache
    {
        /// <summary>
        /// Returns true only when entryName, resolved against folderPath, names folderPath itself
        /// or something below it. For example, with folder C:\App\X, the entry "..\Y\a.txt"
        /// resolves to C:\App\Y\a.txt and is rejected. A rooted entry such as "C:\Windows\a.txt" is
        /// also rejected, because Path.Combine returns a rooted second argument unchanged.
        /// </summary>
        private static bool IsWithinFolder(string folderPath, string entryName)
        {
            // GetFullPath collapses "." and ".." segments, so both sides of the final prefix test
            // are compared in resolved form.
            string basePath = Path.GetFullPath(folderPath);
            // Ending the base with a separator stops a sibling that shares the prefix from
            // passing. Without it, C:\App\X would accept C:\App\XY\a.txt.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            // An entry name holding characters that are invalid in a path makes GetFullPath throw.
            // That exception leaves this method and the calling handler, and no later entries are
            // processed.
            string targetPath = Path.GetFullPath(Path.Combine(basePath, entryName));
            // Windows paths are not case-sensitive, so the prefix test ignores case. An empty
            // entry name resolves to the base itself, which ends with the separator, and so
            // returns true.
            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Extracts one archive and then makes three sweeps. It moves each subdirectory of one
        /// folder, and then, from a second folder, the files matching each of two patterns. The
        /// sweeps start only after the archive and the enumerator are disposed. If extraction
        /// throws, nothing is moved.
        /// </summary>
        internal void ExtractArchiveWithFileSweep(object sender, DoWorkEventArgs e)
        {
            // Both paths are built fresh from the startup path on each run, so nothing here
            // depends on an earlier handler having run.
            string archivePath = ConcatPaths(GetStartupPath(), Module.bq<string>(597518388u));
            string extractPath = ConcatPaths(GetStartupPath(), Module.bo<string>(605108196u));

            // The archive is opened before the try, so a failure to open it throws straight out of
            // the handler with nothing to dispose.
            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                // The enumerator gets its own try/finally inside the archive's. It is therefore
                // always disposed before the archive, even when an extraction throws partway
                // through.
                IEnumerator<ZipEntry> entries = GetZipEntries(archive);
                try
                {
                    // Entries are handled in the order the enumerator yields them. Entries
                    // extracted before a failure stay on disk.
                    while (MoveNextEntry(entries))
                    {
                        ZipEntry entry = entries.Current;
                        // An entry that resolves outside the target folder is skipped without any
                        // error, and the loop goes on with the next one.
                        if (IsWithinFolder(extractPath, entry.FileName))
                        {
                            ExtractEntry(entry, extractPath);
                        }
                    }
                }
                finally
                {
                    // These null checks mirror a using block. A null enumerator or archive is
                    // simply not disposed.
                    if (entries != null)
                    {
                        DisposeResource(entries);
                    }
                }
            }
            finally
            {
                if (archive != null)
                {
                    DisposeResource(archive);
                }
            }

            // The subdirectories are listed once, at this point. A folder that appears while the
            // loop runs is not moved.
            DirectoryInfo[] directories = GetSubdirectories(CreateDirectoryInfo(ConcatPaths(GetStartupPath(), Module.br<string>(2135049035u))));
            for (int i = 0; i < directories.Length; i++)
            {
                DirectoryInfo directory = directories[i];
                // The source path is rebuilt by joining the startup path, a fixed segment and the
                // directory's string form. A null element would pass null as the last segment. The
                // destination is the same for every directory in the loop.
                MoveDirectory(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(321830316u), directory == null ? null : ObjectToString(directory)), ConcatPaths(GetStartupPath(), Module.bo<string>(378168778u)));
            }

            // One DirectoryInfo serves both file sweeps. Each sweep lists the folder again, so the
            // second sweep sees the folder as the first one left it.
            DirectoryInfo folder = CreateDirectoryInfo(ConcatPaths(GetStartupPath(), Module.bq<string>(1629854046u)));

            // The first pattern's matches go to one destination. Each source path is rebuilt the
            // same way as in the directory sweep above.
            FileInfo[] files = GetFilesMatching(folder, Module.br<string>(4260443473u));
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo file = files[i];
                MoveFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(2596161138u), file == null ? null : ObjectToString(file)), ConcatPaths(GetStartupPath(), Module.bp<string>(1186302525u)));
            }

            // The second pattern is matched after the first batch has moved, so a file that
            // matched the first pattern is no longer in the folder here.
            files = GetFilesMatching(folder, Module.bn<string>(2458750582u));
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo file = files[i];
                MoveFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2813088661u), file == null ? null : ObjectToString(file)), ConcatPaths(GetStartupPath(), Module.bp<string>(2170329504u)));
            }
        }

        /// <summary>
        /// Extraction only. It uses the same open, filter, extract and dispose sequence as the
        /// other handlers, with its own archive and target folder and no moving step afterward.
        /// </summary>
        internal void UnpackNotifyDismissButtonArchive(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bq<string>(1722205320u));
            string extractPath = ConcatPaths(GetStartupPath(), Module.bq<string>(4076793016u));

            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(archive);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ZipEntry entry = entries.Current;
                        if (IsWithinFolder(extractPath, entry.FileName))
                        {
                            ExtractEntry(entry, extractPath);
                        }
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
                if (archive != null)
                {
                    DisposeResource(archive);
                }
            }
        }

        /// <summary>
        /// Extraction only. Despite the name, the only entries skipped are those that resolve
        /// outside the target folder.
        /// </summary>
        internal void UnpackInstallButtonArchive(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bo<string>(545724880u));
            string extractPath = ConcatPaths(GetStartupPath(), Module.bp<string>(2580009846u));

            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(archive);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ZipEntry entry = entries.Current;
                        if (IsWithinFolder(extractPath, entry.FileName))
                        {
                            ExtractEntry(entry, extractPath);
                        }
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
                if (archive != null)
                {
                    DisposeResource(archive);
                }
            }
        }

        /// <summary>
        /// Extraction only. Every entry that passes the containment check is written, and entries
        /// that fail it are dropped silently, as in the other handlers.
        /// </summary>
        internal void ExtractArchiveAll(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bo<string>(3732641890u));
            string extractPath = ConcatPaths(GetStartupPath(), Module.bp<string>(3829438393u));

            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(archive);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ZipEntry entry = entries.Current;
                        if (IsWithinFolder(extractPath, entry.FileName))
                        {
                            ExtractEntry(entry, extractPath);
                        }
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
                if (archive != null)
                {
                    DisposeResource(archive);
                }
            }
        }

        /// <summary>
        /// Extraction only. There is no existence check before opening, so a missing archive
        /// surfaces as an exception from OpenZipFile.
        /// </summary>
        internal void UnpackCloseButtonArchive(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bo<string>(18139369u));
            string extractPath = ConcatPaths(GetStartupPath(), Module.bo<string>(2094591835u));

            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(archive);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ZipEntry entry = entries.Current;
                        if (IsWithinFolder(extractPath, entry.FileName))
                        {
                            ExtractEntry(entry, extractPath);
                        }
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
                if (archive != null)
                {
                    DisposeResource(archive);
                }
            }
        }

        /// <summary>
        /// Extracts its archive, then moves each subdirectory of a folder to one shared
        /// destination. The moves start only after the archive and the enumerator are closed.
        /// </summary>
        internal void ExtractArchiveThenDirectories(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bq<string>(243073265u));
            string extractPath = ConcatPaths(GetStartupPath(), Module.bn<string>(3120513819u));

            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(archive);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ZipEntry entry = entries.Current;
                        if (IsWithinFolder(extractPath, entry.FileName))
                        {
                            ExtractEntry(entry, extractPath);
                        }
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
                if (archive != null)
                {
                    DisposeResource(archive);
                }
            }

            // The subdirectory list is taken once, after extraction. It therefore includes folders
            // the archive has just produced, if the two paths overlap.
            DirectoryInfo[] directories = GetSubdirectories(CreateDirectoryInfo(ConcatPaths(GetStartupPath(), Module.bp<string>(3282756738u))));
            for (int i = 0; i < directories.Length; i++)
            {
                DirectoryInfo directory = directories[i];
                // The source is rebuilt from a fixed segment plus the directory's string form.
                // Every directory in the loop goes to the same destination path.
                MoveDirectory(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(675932206u), directory == null ? null : ObjectToString(directory)), ConcatPaths(GetStartupPath(), Module.bq<string>(2882950605u)));
            }
        }

        /// <summary>
        /// Extraction only. There is no condition beyond the per-entry containment check.
        /// </summary>
        internal void UnpackStartButtonArchive(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.br<string>(1458539528u));
            string extractPath = ConcatPaths(GetStartupPath(), Module.bo<string>(1968636492u));

            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(archive);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ZipEntry entry = entries.Current;
                        if (IsWithinFolder(extractPath, entry.FileName))
                        {
                            ExtractEntry(entry, extractPath);
                        }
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
                if (archive != null)
                {
                    DisposeResource(archive);
                }
            }
        }

        /// <summary>
        /// Has the same shape as ExtractArchiveThenDirectories, with its own archive, target,
        /// scanned folder and destination. An extraction failure prevents any directory move.
        /// </summary>
        internal void ExtractArchiveThenDirectoriesAlt(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bp<string>(3830786243u));
            string extractPath = ConcatPaths(GetStartupPath(), Module.bn<string>(1490165960u));

            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(archive);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ZipEntry entry = entries.Current;
                        if (IsWithinFolder(extractPath, entry.FileName))
                        {
                            ExtractEntry(entry, extractPath);
                        }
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
                if (archive != null)
                {
                    DisposeResource(archive);
                }
            }

            // The listing happens after both disposals, so the archive file is no longer held open
            // when the moves run.
            DirectoryInfo[] directories = GetSubdirectories(CreateDirectoryInfo(ConcatPaths(GetStartupPath(), Module.br<string>(1826047574u))));
            for (int i = 0; i < directories.Length; i++)
            {
                DirectoryInfo directory = directories[i];
                // All subdirectories are moved to the single destination built here. A failing
                // move throws out of the loop, and the directories after it stay in place.
                MoveDirectory(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3288058386u), directory == null ? null : ObjectToString(directory)), ConcatPaths(GetStartupPath(), Module.bn<string>(3245430825u)));
            }
        }

        /// <summary>
        /// Extraction only. Entries are processed in the enumerator's forward order, not reversed.
        /// </summary>
        internal void UnpackCloseButton5Archive(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bo<string>(4003542262u));
            string extractPath = ConcatPaths(GetStartupPath(), Module.bq<string>(3926560231u));

            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(archive);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ZipEntry entry = entries.Current;
                        if (IsWithinFolder(extractPath, entry.FileName))
                        {
                            ExtractEntry(entry, extractPath);
                        }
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
                if (archive != null)
                {
                    DisposeResource(archive);
                }
            }
        }

        /// <summary>
        /// Extraction only. It behaves the same as the other extract-only handlers, differing only
        /// in its archive and target paths.
        /// </summary>
        internal void ExtractStartButton9Archive(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bn<string>(3492811285u));
            string extractPath = ConcatPaths(GetStartupPath(), Module.bq<string>(1840065757u));

            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(archive);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ZipEntry entry = entries.Current;
                        if (IsWithinFolder(extractPath, entry.FileName))
                        {
                            ExtractEntry(entry, extractPath);
                        }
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
                if (archive != null)
                {
                    DisposeResource(archive);
                }
            }
        }

        /// <summary>
        /// Extraction only. The containment check is the only check applied to each entry before it
        /// is written.
        /// </summary>
        internal void ExtractArchiveChecked(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bn<string>(3641239561u));
            string extractPath = ConcatPaths(GetStartupPath(), Module.bq<string>(563773403u));

            ZipFile archive = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(archive);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ZipEntry entry = entries.Current;
                        if (IsWithinFolder(extractPath, entry.FileName))
                        {
                            ExtractEntry(entry, extractPath);
                        }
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
                if (archive != null)
                {
                    DisposeResource(archive);
                }
            }
        }
    }
}
