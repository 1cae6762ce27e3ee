using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class AppConfig : Form
{
    private sealed partial class HandlerCache
    {
        internal void ExtractArchiveEntriesFirst(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), Module.bn<string>(3483865174u));
            string targetFolder = Concatenate(GetStartupPath(), Module.bq<string>(2379746994u));
            ZipFile zipFile = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEnumerator(zipFile);
                try
                {
                    while (AdvanceEnumerator(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetFolder);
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

        internal void ExtractArchiveEntriesSecond(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), Module.bn<string>(502124183u));
            string targetFolder = Concatenate(GetStartupPath(), Module.bp<string>(3304583091u));
            ZipFile zipFile = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEnumerator(zipFile);
                try
                {
                    while (AdvanceEnumerator(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetFolder);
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

        internal void UnzipStartButton11Archive(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), Module.bp<string>(3884326673u));
            string targetFolder = Concatenate(GetStartupPath(), Module.bq<string>(2878168580u));
            ZipFile zipFile = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEnumerator(zipFile);
                try
                {
                    while (AdvanceEnumerator(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetFolder);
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

        internal void PrepareAndExtractEntries(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), Module.bm<string>(3145613338u));
            string targetFolder = Concatenate(GetStartupPath(), Module.bm<string>(763865135u));
            ZipFile zipFile = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEnumerator(zipFile);
                try
                {
                    while (AdvanceEnumerator(enumerator))
                    {
                        ZipEntry zipEntry = enumerator.Current;
                        SetEntryPassword(zipEntry, Module.bp<string>(4290388525u));
                        ExtractEntry(zipEntry, targetFolder);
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

        internal void ExtractAndMoveFoldersAndFiles(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), Module.bm<string>(3148487189u));
            string targetFolder = Concatenate(GetStartupPath(), Module.bm<string>(2779411603u));
            ZipFile zipFile = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEnumerator(zipFile);
                try
                {
                    while (AdvanceEnumerator(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetFolder);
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

            DirectoryInfo[] directories = GetSubdirectories(CreateDirectoryInfo(Concatenate(GetStartupPath(), Module.bn<string>(4197881528u))));
            for (int index = 0; index < directories.Length; index++)
            {
                DirectoryInfo directoryInfo = directories[index];
                MoveDirectory(Concatenate3(GetStartupPath(), Module.bm<string>(1503484706u), (directoryInfo != null) ? ObjectToString(directoryInfo) : null), Concatenate(GetStartupPath(), Module.bp<string>(4110143446u)));
            }

            DirectoryInfo folder = CreateDirectoryInfo(Concatenate(GetStartupPath(), Module.bq<string>(671530359u)));
            FileInfo[] files = GetFilesInDirectory(folder, Module.bq<string>(2930896716u));
            for (int index = 0; index < files.Length; index++)
            {
                FileInfo fileInfo = files[index];
                MoveFile(Concatenate3(GetStartupPath(), Module.bo<string>(3606717720u), (fileInfo != null) ? ObjectToString(fileInfo) : null), Concatenate(GetStartupPath(), Module.bm<string>(3051907516u)));
            }

            files = GetFilesInDirectory(folder, Module.bq<string>(2131998569u));
            for (int index = 0; index < files.Length; index++)
            {
                FileInfo fileInfo = files[index];
                MoveFile(Concatenate3(GetStartupPath(), Module.bm<string>(1685148648u), (fileInfo != null) ? ObjectToString(fileInfo) : null), Concatenate(GetStartupPath(), Module.bo<string>(2081095061u)));
            }
        }

        internal void ExtractArchiveEntriesFourth(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), Module.bo<string>(1148727981u));
            string targetFolder = Concatenate(GetStartupPath(), Module.bm<string>(1984914672u));
            ZipFile zipFile = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEnumerator(zipFile);
                try
                {
                    while (AdvanceEnumerator(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetFolder);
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

        internal void ExtractArchiveEntriesFifth(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), Module.bp<string>(2244261186u));
            string targetFolder = Concatenate(GetStartupPath(), Module.bn<string>(714890350u));
            ZipFile zipFile = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEnumerator(zipFile);
                try
                {
                    while (AdvanceEnumerator(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetFolder);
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

        internal void UnzipActionButton38Archive(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), Module.bn<string>(1094219066u));
            string targetFolder = Concatenate(GetStartupPath(), Module.bn<string>(1244988939u));
            ZipFile zipFile = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEnumerator(zipFile);
                try
                {
                    while (AdvanceEnumerator(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetFolder);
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

        internal void ExtractAndMoveFolders(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), Module.bn<string>(3268362057u));
            string targetFolder = Concatenate(GetStartupPath(), Module.bq<string>(3574149812u));
            ZipFile zipFile = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEnumerator(zipFile);
                try
                {
                    while (AdvanceEnumerator(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetFolder);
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

            DirectoryInfo[] directories = GetSubdirectories(CreateDirectoryInfo(Concatenate(GetStartupPath(), Module.bq<string>(3574149812u))));
            for (int index = 0; index < directories.Length; index++)
            {
                DirectoryInfo directoryInfo = directories[index];
                MoveDirectory(Concatenate3(GetStartupPath(), Module.bm<string>(595164996u), (directoryInfo != null) ? ObjectToString(directoryInfo) : null), Concatenate(GetStartupPath(), Module.bq<string>(2802567716u)));
            }
        }

        internal void UnzipDownloadButtonArchive(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), Module.bo<string>(1826057363u));
            string targetFolder = Concatenate(GetStartupPath(), Module.bp<string>(2268180713u));
            ZipFile zipFile = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEnumerator(zipFile);
                try
                {
                    while (AdvanceEnumerator(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetFolder);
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

        internal void ExtractArchiveEntriesEighth(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), Module.bq<string>(3266169825u));
            string targetFolder = Concatenate(GetStartupPath(), Module.bo<string>(2580935010u));
            ZipFile zipFile = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEnumerator(zipFile);
                try
                {
                    while (AdvanceEnumerator(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetFolder);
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

        internal void UnzipStartButton8Archive(object sender, DoWorkEventArgs e)
        {
            string archivePath = Concatenate(GetStartupPath(), Module.bq<string>(1948266709u));
            string targetFolder = Concatenate(GetStartupPath(), Module.bn<string>(52824207u));
            ZipFile zipFile = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> enumerator = GetZipEnumerator(zipFile);
                try
                {
                    while (AdvanceEnumerator(enumerator))
                    {
                        ExtractEntry(enumerator.Current, targetFolder);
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
