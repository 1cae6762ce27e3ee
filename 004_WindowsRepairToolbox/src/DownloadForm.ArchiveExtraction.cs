public partial class DownloadForm : System.Windows.Forms.Form
{
    private sealed partial class HandlerCache
    {
        internal void ExtractAllEntries(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bo<string>(881359554u));
            string targetPath = ConcatPaths(GetStartupPath(), Module.br<string>(497023774u));
            Ionic.Zip.ZipFile zip = OpenZipFile(archivePath);
            try
            {
                System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(zip);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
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

        internal void ExtractThenMoveDirectories(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bo<string>(3914989758u));
            string targetPath = ConcatPaths(GetStartupPath(), Module.bo<string>(2560379772u));
            Ionic.Zip.ZipFile zip = OpenZipFile(archivePath);
            try
            {
                System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(zip);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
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
            System.IO.DirectoryInfo[] directories = GetSubdirectories(CreateDirectoryInfo(ConcatPaths(GetStartupPath(), Module.bn<string>(1638624361u))));
            for (int index = 0; index < directories.Length; index++)
            {
                System.IO.DirectoryInfo directory = directories[index];
                MoveDirectory(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4190385925u), (directory != null) ? ObjectToString(directory) : null), ConcatPaths(GetStartupPath(), Module.br<string>(447573986u)));
            }
            MoveFile(ConcatPaths(GetStartupPath(), Module.br<string>(739708936u)), ConcatPaths(GetStartupPath(), Module.bp<string>(2698412687u)));
        }

        internal void UnpackStartButton7Archive(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bp<string>(1136853666u));
            string targetPath = ConcatPaths(GetStartupPath(), Module.bp<string>(268068376u));
            Ionic.Zip.ZipFile zip = OpenZipFile(archivePath);
            try
            {
                System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(zip);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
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
            System.IO.DirectoryInfo[] directories = GetSubdirectories(CreateDirectoryInfo(ConcatPaths(GetStartupPath(), Module.br<string>(2112088627u))));
            for (int index = 0; index < directories.Length; index++)
            {
                System.IO.DirectoryInfo directory = directories[index];
                MoveDirectory(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(710974850u), (directory != null) ? ObjectToString(directory) : null), ConcatPaths(GetStartupPath(), Module.bo<string>(2577009263u)));
            }
            MoveFile(ConcatPaths(GetStartupPath(), Module.br<string>(739708936u)), ConcatPaths(GetStartupPath(), Module.br<string>(4233671057u)));
        }

        internal void UnpackPortScanButtonArchive(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bq<string>(3735426404u));
            string targetPath = ConcatPaths(GetStartupPath(), Module.bq<string>(872042889u));
            Ionic.Zip.ZipFile zip = OpenZipFile(archivePath);
            try
            {
                System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(zip);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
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

        internal void UnpackStopButtonArchive(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (Is64BitSystem())
            {
                string archivePath = ConcatPaths(GetStartupPath(), Module.bp<string>(3199272087u));
                string targetPath = ConcatPaths(GetStartupPath(), Module.br<string>(4138371212u));
                Ionic.Zip.ZipFile zip = OpenZipFile(archivePath);
                try
                {
                    System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(zip);
                    try
                    {
                        while (MoveNextEntry(entries))
                        {
                            ExtractEntry(entries.Current, targetPath);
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
                MoveFile(ConcatPaths(GetStartupPath(), Module.bo<string>(18824028u)), ConcatPaths(GetStartupPath(), Module.bo<string>(2203341154u)));
                return;
            }
            string fallbackArchivePath = ConcatPaths(GetStartupPath(), Module.br<string>(3489456650u));
            string fallbackTargetPath = ConcatPaths(GetStartupPath(), Module.bo<string>(1388171717u));
            Ionic.Zip.ZipFile fallbackZip = OpenZipFile(fallbackArchivePath);
            try
            {
                System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(fallbackZip);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, fallbackTargetPath);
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
                if (fallbackZip != null)
                {
                    DisposeResource(fallbackZip);
                }
            }
            MoveFile(ConcatPaths(GetStartupPath(), Module.bn<string>(1737817545u)), ConcatPaths(GetStartupPath(), Module.br<string>(3924811114u)));
        }

        internal void UnpackLogOffButtonArchive(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bo<string>(3035716615u));
            string targetPath = ConcatPaths(GetStartupPath(), Module.bo<string>(2651292471u));
            Ionic.Zip.ZipFile zip = OpenZipFile(archivePath);
            try
            {
                System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(zip);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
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

        internal void UnpackCancelButton11Archive(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bq<string>(2148551196u));
            string targetPath = ConcatPaths(GetStartupPath(), Module.bo<string>(3762910081u));
            Ionic.Zip.ZipFile zip = OpenZipFile(archivePath);
            try
            {
                System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(zip);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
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

        internal void ExtractBackupEntries(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.br<string>(2733620521u));
            string targetPath = ConcatPaths(GetStartupPath(), Module.br<string>(2449790598u));
            Ionic.Zip.ZipFile zip = OpenZipFile(archivePath);
            try
            {
                System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(zip);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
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

        internal void ExtractSelectedEntries(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bp<string>(1029330637u));
            string targetPath = ConcatPaths(GetStartupPath(), Module.br<string>(3582403847u));
            Ionic.Zip.ZipFile zip = OpenZipFile(archivePath);
            try
            {
                System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(zip);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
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

        internal void UnpackNotifyMuteButtonArchive(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.br<string>(515491163u));
            string targetPath = ConcatPaths(GetStartupPath(), Module.bq<string>(1746341846u));
            Ionic.Zip.ZipFile zip = OpenZipFile(archivePath);
            try
            {
                System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(zip);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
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

        internal void ExtractOverwriteEntries(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bn<string>(1075602433u));
            string targetPath = ConcatPaths(GetStartupPath(), Module.br<string>(2376274837u));
            Ionic.Zip.ZipFile zip = OpenZipFile(archivePath);
            try
            {
                System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(zip);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, targetPath);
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

        internal void ExtractProtectedEntries(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string archivePath = ConcatPaths(GetStartupPath(), Module.bn<string>(1264084218u));
            string targetPath = ConcatPaths(GetStartupPath(), Module.br<string>(3220565144u));
            Ionic.Zip.ZipFile zip = OpenZipFile(archivePath);
            try
            {
                System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> entries = GetZipEntries(zip);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        Ionic.Zip.ZipEntry entry = entries.Current;
                        SetEntryPassword(entry, Module.bo<string>(2393562392u));
                        ExtractEntry(entry, targetPath);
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
    }
}
