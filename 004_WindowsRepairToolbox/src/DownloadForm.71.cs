/*
 * Unpacks zip archives located under the application path and, for some of them, moves the
 * extracted folders or files into place. Each method has the (object, DoWorkEventArgs) shape of a
 * BackgroundWorker DoWork handler but never reads sender or e, so it reports no progress, result
 * or cancellation. Every method follows the same steps: build the archive path and target folder
 * from GetAppPath, open the archive, and pass each entry to ExtractEntry. Some methods then move
 * directories or a file. These later moves run only after the archive has been released, and they
 * are skipped if extraction throws.
 */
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
        /// Extracts one archive, then moves every subdirectory of a folder under the application
        /// path to a single destination, and finally moves one file. The moves take their names
        /// from Module lookups that are separate from the extraction paths, so they only find
        /// something if the extraction or earlier work created it.
        /// </summary>
        internal void PackSubfoldersAfterExtract(object sender, DoWorkEventArgs e)
        {
            // Both paths are rooted at GetAppPath, so the whole operation depends on where the
            // application runs, not on the current directory.
            string archivePath = ConcatPaths(GetAppPath(), Module.br<string>(697317221u));
            string targetPath = ConcatPaths(GetAppPath(), Module.br<string>(86142432u));
            // If OpenZip throws, the try is never entered, so nothing is extracted and none of the
            // later moves run.
            ZipFile zipFile = OpenZip(archivePath);
            try
            {
                // Entries are walked with an explicit enumerator instead of foreach so that the
                // enumerator and the zip file can each be released in their own finally, the
                // enumerator first.
                IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
                try
                {
                    // An archive with no entries ends the loop at once; the directory and file
                    // moves below still run.
                    while (MoveNextEntry(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetPath);
                    }
                }
                finally
                {
                    // The enumerator is released before the ZipFile it reads from, because the
                    // outer finally runs only after this one completes.
                    if (enumerator != null)
                    {
                        DisposeResource(enumerator);
                    }
                }
            }
            finally
            {
                // The archive handle is released even when an entry fails to extract. The
                // exception then propagates and skips every step after this block.
                if (zipFile != null)
                {
                    DisposeResource(zipFile);
                }
            }
            // The subdirectory list is fetched once, before any move. Folders created during the
            // loop are not picked up, and folders moved away are not looked up again.
            DirectoryInfo[] array = GetSubdirectories(CreateDirectoryInfo(ConcatPaths(GetAppPath(), Module.bn<string>(814326938u))));
            // Example: with three subdirectories, i takes the values 0, 1 and 2, and MoveDirectory
            // is called three times, each time with the same destination.
            for (int i = 0; i < array.Length; i++)
            {
                DirectoryInfo directoryInfo = array[i];
                // The source is built from three parts: the app path, a fixed segment and the
                // subdirectory's string form. A null array element would produce a null third part
                // rather than throw here.
                MoveDirectory(JoinThreeParts(GetAppPath(), Module.bo<string>(275428557u), (directoryInfo != null) ? ObjectToString(directoryInfo) : null), ConcatPaths(GetAppPath(), Module.bn<string>(4268073864u)));
            }
            // This runs only after the loop has finished without an exception, so a failed
            // directory move leaves this file where it was.
            MoveFile(ConcatPaths(GetAppPath(), Module.bq<string>(866991986u)), ConcatPaths(GetAppPath(), Module.bn<string>(522580344u)));
        }

        /// <summary>
        /// Follows the same steps as PackSubfoldersAfterExtract, with different archive, target,
        /// folder and file names: extract everything, move each subdirectory of one folder to one
        /// destination, then move one file.
        /// </summary>
        internal void ExtractArchiveWithSubfolderPack(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetAppPath(), Module.bn<string>(4240033185u));
            string targetPath = ConcatPaths(GetAppPath(), Module.bq<string>(1038950184u));
            ZipFile zipFile = OpenZip(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
                try
                {
                    while (MoveNextEntry(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetPath);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeResource(enumerator);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    DisposeResource(zipFile);
                }
            }
            // As above, the directory is listed once, and an empty list skips straight to the file
            // move.
            DirectoryInfo[] array = GetSubdirectories(CreateDirectoryInfo(ConcatPaths(GetAppPath(), Module.bp<string>(4080147265u))));
            for (int i = 0; i < array.Length; i++)
            {
                DirectoryInfo directoryInfo = array[i];
                MoveDirectory(JoinThreeParts(GetAppPath(), Module.br<string>(286223515u), (directoryInfo != null) ? ObjectToString(directoryInfo) : null), ConcatPaths(GetAppPath(), Module.bp<string>(3987786539u)));
            }
            // The file move comes last and depends on the extraction and all directory moves
            // having succeeded.
            MoveFile(ConcatPaths(GetAppPath(), Module.bp<string>(118104519u)), ConcatPaths(GetAppPath(), Module.bo<string>(1104112211u)));
        }

        /// <summary>
        /// Only extracts, with no moves afterward. Once the method returns, the target folder holds
        /// whatever ExtractEntry wrote for each entry.
        /// </summary>
        internal void ExtractArchiveOnly(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetAppPath(), Module.bq<string>(3581032735u));
            string targetPath = ConcatPaths(GetAppPath(), Module.br<string>(3879399291u));
            ZipFile zipFile = OpenZip(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
                try
                {
                    while (MoveNextEntry(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetPath);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeResource(enumerator);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    DisposeResource(zipFile);
                }
            }
        }

        /// <summary>
        /// Chooses between two sets of paths based on Is64BitSystem. Both branches read the same
        /// archive (the same lookup key) but extract to different target folders and move different
        /// files.
        /// </summary>
        internal void ExtractArchiveAndPackSubfolders(object sender, DoWorkEventArgs e)
        {
            // The check runs once, before anything is opened, so a single call never mixes the two
            // path sets.
            if (Is64BitSystem())
            {
                string archivePath = ConcatPaths(GetAppPath(), Module.bp<string>(3810330563u));
                string targetPath = ConcatPaths(GetAppPath(), Module.bo<string>(3926848171u));
                ZipFile zipFile = OpenZip(archivePath);
                try
                {
                    IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
                    try
                    {
                        while (MoveNextEntry(enumerator))
                        {
                            ExtractEntry(enumerator.Current, targetPath);
                        }
                    }
                    finally
                    {
                        if (enumerator != null)
                        {
                            DisposeResource(enumerator);
                        }
                    }
                }
                finally
                {
                    if (zipFile != null)
                    {
                        DisposeResource(zipFile);
                    }
                }
                // In the 64-bit branch, the file move follows the extraction and is skipped if
                // extraction throws.
                MoveFile(ConcatPaths(GetAppPath(), Module.br<string>(1379655205u)), ConcatPaths(GetAppPath(), Module.bq<string>(2692546597u)));
                // The early return keeps the second extraction below from also running on 64-bit
                // systems.
                return;
            }
            // The non-64-bit path reopens the same archive, using the key from the 64-bit branch,
            // and extracts it to another target.
            string archivePath2 = ConcatPaths(GetAppPath(), Module.bp<string>(3810330563u));
            string targetPath2 = ConcatPaths(GetAppPath(), Module.bn<string>(3112343337u));
            ZipFile zipFile2 = OpenZip(archivePath2);
            try
            {
                IEnumerator<ZipEntry> enumerator2 = GetZipEntries(zipFile2);
                try
                {
                    while (MoveNextEntry(enumerator2))
                    {
                        ExtractEntry(enumerator2.Current, targetPath2);
                    }
                }
                finally
                {
                    if (enumerator2 != null)
                    {
                        DisposeResource(enumerator2);
                    }
                }
            }
            finally
            {
                if (zipFile2 != null)
                {
                    DisposeResource(zipFile2);
                }
            }
            // The file moved here differs from the one moved in the 64-bit branch, so each branch
            // leaves a different file in place.
            MoveFile(ConcatPaths(GetAppPath(), Module.bq<string>(3031490641u)), ConcatPaths(GetAppPath(), Module.br<string>(188403222u)));
        }

        /// <summary>
        /// Extracts one archive into one target folder with no moves afterward. If an entry fails,
        /// entries already written stay on disk and the rest are not attempted.
        /// </summary>
        internal void ExtractArchiveFromSource(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetAppPath(), Module.bq<string>(3921332875u));
            string targetPath = ConcatPaths(GetAppPath(), Module.bo<string>(2502904799u));
            ZipFile zipFile = OpenZip(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
                try
                {
                    while (MoveNextEntry(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetPath);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeResource(enumerator);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    DisposeResource(zipFile);
                }
            }
        }

        /// <summary>
        /// Follows the same steps as ExtractArchiveFromSource, with its own archive and target, and
        /// performs no moves.
        /// </summary>
        internal void ExtractArchiveToTarget(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetAppPath(), Module.bo<string>(2692029447u));
            string targetPath = ConcatPaths(GetAppPath(), Module.br<string>(1944166747u));
            ZipFile zipFile = OpenZip(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
                try
                {
                    while (MoveNextEntry(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetPath);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeResource(enumerator);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    DisposeResource(zipFile);
                }
            }
        }

        /// <summary>
        /// Extracts one archive into one target folder with no moves. Both resources are released
        /// in reverse order of acquisition whether or not extraction succeeds.
        /// </summary>
        internal void ExtractArchiveEntries(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetAppPath(), Module.br<string>(831780832u));
            string targetPath = ConcatPaths(GetAppPath(), Module.br<string>(360275972u));
            ZipFile zipFile = OpenZip(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
                try
                {
                    while (MoveNextEntry(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetPath);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeResource(enumerator);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    DisposeResource(zipFile);
                }
            }
        }

        /// <summary>
        /// Follows the same extract-only steps with a different archive and target. sender and e
        /// are ignored, so callers get no result through the event arguments.
        /// </summary>
        internal void ExtractArchiveFiles(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetAppPath(), Module.bo<string>(4028704993u));
            string targetPath = ConcatPaths(GetAppPath(), Module.br<string>(1431204958u));
            ZipFile zipFile = OpenZip(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
                try
                {
                    while (MoveNextEntry(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetPath);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeResource(enumerator);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    DisposeResource(zipFile);
                }
            }
        }

        /// <summary>
        /// Follows the same extract-only steps with another archive and target folder. The only
        /// results are the files written to disk.
        /// </summary>
        internal void ExtractArchiveDirectory(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetAppPath(), Module.bp<string>(3560256484u));
            string targetPath = ConcatPaths(GetAppPath(), Module.bn<string>(4064407144u));
            ZipFile zipFile = OpenZip(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
                try
                {
                    while (MoveNextEntry(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetPath);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeResource(enumerator);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    DisposeResource(zipFile);
                }
            }
        }

        /// <summary>
        /// Differs from the other extract-only methods by calling SetZipPassword on each entry
        /// before extracting it, using a value from a Module lookup.
        /// </summary>
        internal void ExtractArchiveWithEntryLog(object sender, DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetAppPath(), Module.bo<string>(2211429561u));
            string targetPath = ConcatPaths(GetAppPath(), Module.bo<string>(3996259711u));
            ZipFile zipFile = OpenZip(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
                try
                {
                    while (MoveNextEntry(enumerator))
                    {
                        ZipEntry current = enumerator.Current;
                        // The password is set again on every entry, immediately before that entry
                        // is extracted, so each entry is read with the same value.
                        SetZipPassword(current, Module.br<string>(3555267233u));
                        ExtractEntry(current, targetPath);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeResource(enumerator);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    DisposeResource(zipFile);
                }
            }
        }
    }
}
