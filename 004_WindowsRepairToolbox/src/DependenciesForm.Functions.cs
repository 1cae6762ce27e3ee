using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Checks Whether the Remote File is Newer than the Local File
    /// </summary>
    /// <param Name="FilePath">The Local File Path</param>
    /// <param Name="URL">The File Link (URL)</param>
    /// <param Name="Referer">The Referer Sent to the Server</param>
    /// <param Name="UserName">The User Name for the Server</param>
    /// <param Name="Password">The Password for the Server</param>
    /// <returns>True When the Remote File is Newer</returns>
    private bool DownloadFileWithRetry(string FilePath, string URL, string Referer, string UserName, string Password)
    {
        try
        {
            // Offline, or with no local file, the answer is false, meaning no update is reported.
            if (!IsInternetAvailable())
            {
                return false;
            }

            FileInfo LocalFile = new FileInfo(FilePath);
            if (!LocalFile.Exists)
            {
                return false;
            }

            HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(URL);
            Request.Method = Module.bw<string>(4195691276u);
            Request.Timeout = 5000;
            Request.UserAgent = userAgent;
            Request.Referer = Referer;
            Request.Credentials = new NetworkCredential(UserName, Password);
            using (HttpWebResponse Response = (HttpWebResponse)Request.GetResponse())
            {
                // Any change to the local file after the server's last-modified time makes this
                // false, so a newer local copy is never replaced.
                return Response.LastModified > LocalFile.LastWriteTime;
            }
        }
        catch (Exception ex)
        {
            // The error box is suppressed while the busy flag is set; false is still returned.
            if (!isBusy2)
            {
                MessageBox.Show(string.Concat(new string[] { Module.bu<string>(26305814u), Environment.NewLine, Environment.NewLine, Module.bx<string>(2597512372u), Environment.NewLine, Environment.NewLine, Module.bu<string>(2346209847u), ex.Message }), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            return false;
        }
    }

    /// <summary>
    /// Checks Whether the Remote File Size Differs from the Local File
    /// </summary>
    /// <param Name="FilePath">The Local File Path</param>
    /// <param Name="URL">The File Link (URL)</param>
    /// <returns>True When the Sizes Differ</returns>
    private bool RemoteFileChanged(string FilePath, string URL)
    {
        try
        {
            if (!IsInternetAvailable())
            {
                return false;
            }

            FileInfo LocalFile = new FileInfo(FilePath);
            if (!LocalFile.Exists)
            {
                return false;
            }

            HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(URL);
            Request.Method = Module.bx<string>(798513833u);
            Request.Timeout = 5000;
            using (HttpWebResponse Response = (HttpWebResponse)Request.GetResponse())
            {
                // A server that omits Content-Length reports -1, which never equals a real file
                // length, so such files always count as changed.
                return Response.ContentLength != LocalFile.Length;
            }
        }
        catch (Exception ex)
        {
            if (!isBusy2)
            {
                MessageBox.Show(string.Concat(new string[] { Module.bu<string>(26305814u), Environment.NewLine, Environment.NewLine, Module.bu<string>(1858020841u), Environment.NewLine, Environment.NewLine, Module.bz<string>(2895253012u), ex.Message }), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            return false;
        }
    }

    /// <summary>
    /// Checks if a Directory Has No Files or Sub-Directories
    /// </summary>
    /// <param Name="DirectoryPath">The Directory to Check</param>
    /// <returns>True or False</returns>
    public bool IsDirectoryEmpty(string DirectoryPath)
    {
        // Throws when the directory does not exist rather than reporting it as empty.
        return !Directory.EnumerateFileSystemEntries(DirectoryPath).Any();
    }

    /// <summary>
    /// Removes a Directory If It Exists and Creates It Again
    /// </summary>
    /// <param Name="DirectoryPath">The Directory to Recreate</param>
    internal void RemoveDirectoryTree(string DirectoryPath)
    {
        if (Directory.Exists(DirectoryPath))
        {
            // An existing tree is removed first so the folder is recreated empty.
            DeleteEntry(DirectoryPath);
        }
        Directory.CreateDirectory(DirectoryPath);
    }

    /// <summary>
    /// Converts Milliseconds to Seconds
    /// </summary>
    public static double MillisecondsToSeconds(double Milliseconds)
    {
        return TimeSpan.FromMilliseconds(Milliseconds).TotalSeconds;
    }

    /// <summary>
    /// Checks if a Registry Value Exists
    /// </summary>
    /// <param Name="Hive">The Registry Hive Name</param>
    /// <param Name="KeyPath">The Registry Key Path</param>
    /// <param Name="ValueName">The Registry Value Name</param>
    /// <returns>True or False</returns>
    public static bool RegistryKeyExists(string Hive, string KeyPath, string ValueName)
    {
        RegistryKey RKey;
        // The hive name is compared in upper case, so any letter case is accepted; an unknown hive
        // throws instead of returning false.
        string HiveName = Hive.ToUpper();
        if (HiveName == Module.bx<string>(738118223u))
        {
            RKey = Registry.LocalMachine.OpenSubKey(KeyPath, false);
        }
        else if (HiveName == Module.bx<string>(3183757305u))
        {
            RKey = Registry.CurrentUser.OpenSubKey(KeyPath, false);
        }
        else
        {
            throw new InvalidOperationException(Module.bv<string>(433836419u));
        }
        // A missing key and a missing value both give false.
        using (RKey)
        {
            return RKey != null && RKey.GetValue(ValueName) != null;
        }
    }

    /// <summary>
    /// Deletes a Directory and All of its Sub-Directories
    /// </summary>
    /// <param Name="DirectoryPath">The Directory to Delete</param>
    public static void DeleteEntry(string DirectoryPath)
    {
        string[] Directories = Directory.GetDirectories(DirectoryPath);
        for (int I = 0; I < Directories.Length; I++)
        {
            // Children are deleted depth first before the parent, so each Directory.Delete call
            // meets a smaller tree.
            DeleteEntry(Directories[I]);
        }

        try
        {
            Thread.Sleep(3);
            // A failed delete is retried once; a second failure is not caught and reaches the
            // caller.
            Directory.Delete(DirectoryPath, true);
        }
        catch (IOException)
        {
            Directory.Delete(DirectoryPath, true);
        }
        catch (UnauthorizedAccessException)
        {
            Directory.Delete(DirectoryPath, true);
        }
    }

    /// <summary>
    /// Deletes a Directory Tree, Leaving the Toolbox's Own Folders in Place
    /// </summary>
    /// <param Name="DirectoryPath">The Directory to Delete</param>
    private void DeleteEntryTree(string DirectoryPath)
    {
        string[] Directories = Directory.GetDirectories(DirectoryPath);
        for (int I = 0; I < Directories.Length; I++)
        {
            string SubDir = Directories[I];
            // The excluded folder and everything under it is skipped, so it survives the parent's
            // recursive delete only if the parent delete itself fails or is skipped.
            if (SubDir != CombinePaths(Application.StartupPath, Module.bz<string>(2649793296u)))
            {
                DeleteEntryTree(SubDir);
            }
        }

        // The root excluded here is left in place, while its other sub-directories were already
        // removed above.
        if (DirectoryPath != CombinePaths(Application.StartupPath, Module.bu<string>(1799876543u)))
        {
            try
            {
                Thread.Sleep(3);
                Directory.Delete(DirectoryPath, true);
            }
            catch (IOException)
            {
                Directory.Delete(DirectoryPath, true);
            }
            catch (UnauthorizedAccessException)
            {
                Directory.Delete(DirectoryPath, true);
            }
        }
    }

    /// <summary>
    /// Runs the Helper Tool and Reads its Output Into the Download Settings
    /// </summary>
    private void ReadProcessOutput()
    {
        try
        {
            ProcessStartInfo StartInfo = new ProcessStartInfo();
            StartInfo.FileName = CombinePaths(Application.StartupPath, Module.bu<string>(693680115u));
            string Drive = Path.GetPathRoot(Environment.SystemDirectory);
            // Path.GetPathRoot returns the root with a trailing separator, so removing the last
            // character turns a root like C:\ into C: before it is joined to the argument.
            Drive = Drive.Remove(Drive.Length - 1, 1);
            StartInfo.Arguments = CombinePaths(Module.bv<string>(2369563733u), Drive);
            StartInfo.UseShellExecute = false;
            StartInfo.RedirectStandardOutput = true;

            using (Process Proc = Process.Start(StartInfo))
            {
                using (StreamReader Reader = Proc.StandardOutput)
                {
                    // Each matching line overwrites the field, so when several lines match, the
                    // last one wins.
                    while ((currentLine = Reader.ReadLine()) != null)
                    {
                        if (currentLine.Contains(Module.bv<string>(1871466631u)))
                        {
                            sourceUrl = currentLine;
                        }
                        if (currentLine.Contains(Module.bx<string>(2516984892u)))
                        {
                            targetVersion = currentLine;
                        }
                        if (currentLine.Contains(Module.bw<string>(3382797284u)))
                        {
                            installArguments = currentLine;
                        }
                        if (currentLine.Contains(Module.bw<string>(461348643u)))
                        {
                            // Once set, this stays true for the rest of the run; nothing in this
                            // loop clears it.
                            isRecording = true;
                        }
                        if (currentLine.Contains(Module.bz<string>(1685115786u)))
                        {
                            productName = currentLine;
                        }
                        if (currentLine.Contains(Module.bx<string>(1870344349u)))
                        {
                            // Only the text after the last space is kept; a line ending in a space
                            // yields an empty name.
                            string LastWord = currentLine.Split(new char[] { ' ' }).Last();
                            fileName = LastWord;
                        }
                        if (currentLine.Contains(Module.bu<string>(966846767u)))
                        {
                            string LastWord = currentLine.Split(new char[] { ' ' }).Last();
                            archiveName = LastWord;
                        }
                        // This flag is rewritten on every line, so after the loop it reflects the
                        // final line of output only.
                        if (!currentLine.Contains(Module.bw<string>(2862639949u)))
                        {
                            flag3 = true;
                        }
                        else
                        {
                            flag3 = false;
                        }
                    }
                    // The output is read to the end before closing, so the tool must have finished
                    // writing for the loop to exit.
                    Reader.Close();
                }
                Proc.Close();
            }
        }
        catch (ThreadAbortException)
        {
            Process[] Processes = Process.GetProcessesByName(Module.bv<string>(3868335874u));
            for (int I = 0; I < Processes.Length; I++)
            {
                try
                {
                    Processes[I].Kill();
                }
                catch (Exception) { }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Reads a Unix Timestamp from the Registry of a Machine
    /// </summary>
    /// <param Name="MachineName">The Machine to Read From</param>
    /// <returns>The Stored Date, or DateTime.MinValue</returns>
    private static DateTime ReadRegistryTimestamp(string MachineName)
    {
        // Registry holds seconds since the Unix epoch; a stored 86400 gives 2 January 1970.
        DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        long lngFileTime;

        using (RegistryKey BaseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, MachineName))
        using (RegistryKey RSubKey = BaseKey.OpenSubKey(Module.bx<string>(4031716548u), false))
        {
            if (RSubKey != null)
            {
                lngFileTime = ConvertToLong(ConvertToText(RSubKey.GetValue(Module.bz<string>(2487944730u))));
                return dtDateTime.AddSeconds(lngFileTime);
            }
            else
            {
                return DateTime.MinValue;
            }
        }
    }

    /// <summary>
    /// Checks Whether a Download Client Exists
    /// </summary>
    /// <returns></returns>
    private bool IsDownloading()
    {
        if (webClient != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Confirms Update Server Connection Exists
    /// </summary>
    /// <returns>Returns True / False</returns>
    private static bool IsInternetAvailable()
    {
        // Two hosts are tried on port 80; reaching either counts as online, and failure of both
        // gives false.
        bool Reachable = false;
        try 
        {
            // Only opening the connection matters; it is closed at once.
            using (TcpClient TC = new TcpClient(Module.bx<string>(3395141940u), 80))
                Reachable = true;
        }
        catch
        {
            try
            {
                using (TcpClient TC = new TcpClient(Module.bw<string>(1025049964u), 80))
                    Reachable = true;
            }
            catch
            {
                Reachable = false;
            }
        }
        return Reachable;
    }

    /// <summary>
    /// Checks if Remote Site Exists
    /// </summary>
    /// <param Name="URL">The File Link (URL)</param>
    /// <returns>True or False</returns>
    private bool IsUrlReachable(string URL)
    {
        try
        {
            WebRequest WR = WebRequest.Create(new Uri(URL));
            WR.Method = Module.bw<string>(4195691276u);
            WR.Timeout = 15000;
            using (WebResponse W = WR.GetResponse())
            {
                // Only an exact match on the content type counts; a type carrying extra parameters
                // fails.
                if (W.ContentType == Module.bu<string>(1916165139u))
                    return true;
                return false;
            }
        }
        catch
        {
            // Any failure, including a timeout after 15 seconds, is reported as unreachable.
            return false;
        }
    }

    /// <summary>
    /// Checks if an XML Document Can Be Loaded
    /// </summary>
    /// <param Name="Location">The Document Path or Link</param>
    /// <returns>True or False</returns>
    private bool TryRegisterComponent(string Location)
    {
        bool Loaded;
        try
        {
            XmlDocument Document = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            Document.XmlResolver = null;
            // The document is loaded only to prove it parses; it is then discarded.
            Document.Load(Location);
            Loaded = true;
        }
        catch
        {
            Loaded = false;
        }
        return Loaded;
    }

    /// <summary>
    /// Checks if a Remote File Can Be Opened
    /// </summary>
    /// <param Name="URL">The File Link (URL)</param>
    /// <returns>True or False</returns>
    private static bool TryFetchContent(string URL)
    {
        try
        {
            using (WebClient Client = new WebClient())
            {
                using (Stream S = Client.OpenRead(URL))
                {
                    S.Close();
                    return true;
                }
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Starts an Installer from its Working Directory
    /// </summary>
    /// <param Name="WorkingDirectory">The Working Directory</param>
    /// <param Name="FileName">The Installer to Start</param>
    private void LaunchInstaller(string WorkingDirectory, string FileName)
    {
        // The replacement runs only when the path contains the marker text, and every occurrence
        // of the searched text is replaced.
        if (WorkingDirectory.Contains(Module.bv<string>(4239668283u)))
        {
            WorkingDirectory = WorkingDirectory.Replace(Module.bw<string>(2766086616u), Module.bx<string>(1535747791u));
        }
        ProcessStartInfo StartInfo = new ProcessStartInfo();
        StartInfo.WorkingDirectory = WorkingDirectory;
        StartInfo.FileName = FileName;
        // The shell starts the file, and the call does not wait for the installer to exit.
        Process.Start(StartInfo);
    }

    /// <summary>
    /// Checks if a Remote File Can Be Opened with the Toolbox's Request Headers
    /// </summary>
    /// <param Name="URL">The File Link (URL)</param>
    /// <param Name="HeaderValue">The Value of the Last Request Header</param>
    /// <returns>True or False</returns>
    private static bool TryDownloadToFile(string URL, string HeaderValue)
    {
        try
        {
            using (WebClient Client = new WebClient())
            {
                Client.Headers.Add(Module.bw<string>(483120636u), Module.bw<string>(2977888617u));
                Client.Headers.Add(Module.bx<string>(1515615921u), userAgent);
                Client.Headers.Add(Module.bw<string>(56439976u), HeaderValue);
                // Opening the stream is enough to prove the file is reachable; nothing is read or
                // saved.
                using (Stream S = Client.OpenRead(URL))
                {
                    return true;
                }
            }
        }
        catch
        {
            return false;
        }
    }
}
