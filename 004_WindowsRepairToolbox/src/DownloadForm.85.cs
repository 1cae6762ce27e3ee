/*
 * Checks remote files against local copies, clears directories, reads registry values and runs
 * command-line tools whose output fills form fields. Four methods share one pattern. When the
 * internet check passes and the local file exists, they send a web request with a 5000 ms timeout
 * and compare a response header with the local file's timestamp or length. They return false on
 * every other path and show an error dialog on failure unless isBusy is set. The two process
 * runners read redirected output line by line into CurrentStatusText and copy matches into
 * ValueText fields and flags, while the directory helpers delete bottom-up and retry once on IO or
 * access errors.
 */
using Ionic.Zip;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Returns true only when the response's Last-Modified time is later than the local file's last
    /// write time. For example, a remote time of 10:05 against a local write at 10:00 gives true,
    /// and equal times give false. No connection, a missing local file or any exception all give
    /// false, so false does not separate an up-to-date file from a failed check.
    /// </summary>
    private bool NeedsUpdate(string localPath, string url)
    {
        bool result;
        try
        {
            if (IsInternetAvailable())
            {
                FileInfo localFile = CreateFileInfo(localPath);
                // The existence check comes before any request, so a file that is not on disk is
                // reported as false without contacting the server.
                if (CheckExists(localFile))
                {
                    HttpWebRequest request = (HttpWebRequest)CreateWebRequest(url);
                    SetRequestMethod(request, Module.cb<string>(2478812216u));
                    SetRequestTimeout(request, 5000);
                    // A failed request surfaces as an exception here and is handled by the outer
                    // catch, which returns false.
                    HttpWebResponse response = (HttpWebResponse)GetWebResponse(request);
                    try
                    {
                        result = GetLastModified(response) > GetLastWriteTime(localFile);
                    }
                    finally
                    {
                        // Disposing in finally releases the response even when reading its headers
                        // throws.
                        if (response != null)
                        {
                            DisposeResource(response);
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
        }
        catch (Exception exception)
        {
            // Errors are shown in a dialog only while isBusy is false; during busy work they stay
            // silent, and the result is false either way.
            if (!isBusy)
            {
                ShowMessageBox(ConcatStrings(new string[] { Module.ca<string>(2996588318u), GetNewLine(), GetNewLine(), Module.cc<string>(455489167u), GetNewLine(), GetNewLine(), Module.ca<string>(3723940431u), GetExceptionMessage(exception) }), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Makes the same timestamp comparison as NeedsUpdate, adding the SharedValue user agent and
    /// the given referer to the request. Nothing is written to localPath, and the result is true
    /// only when the remote Last-Modified is later than the existing local file's write time.
    /// </summary>
    private bool DownloadFile(string localPath, string url, string referer)
    {
        bool result;
        try
        {
            if (IsInternetAvailable())
            {
                FileInfo localFile = CreateFileInfo(localPath);
                if (CheckExists(localFile))
                {
                    HttpWebRequest request = (HttpWebRequest)CreateWebRequest(url);
                    SetRequestMethod(request, Module.cb<string>(2478812216u));
                    SetRequestTimeout(request, 5000);
                    SetUserAgent(request, SharedValue);
                    SetReferer(request, referer);
                    HttpWebResponse response = (HttpWebResponse)GetWebResponse(request);
                    try
                    {
                        result = GetLastModified(response) > GetLastWriteTime(localFile);
                    }
                    finally
                    {
                        if (response != null)
                        {
                            DisposeResource(response);
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
        }
        catch (Exception exception)
        {
            if (!isBusy)
            {
                ShowMessageBox(ConcatStrings(new string[] { Module.cb<string>(4142533662u), GetNewLine(), GetNewLine(), Module.ca<string>(1939177897u), GetNewLine(), GetNewLine(), Module.cc<string>(2017515705u), GetExceptionMessage(exception) }), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Makes the same timestamp comparison again, with its own request method and a credential
    /// built from userName and password. The local file is only checked for existence and its write
    /// time; its contents are not read or sent.
    /// </summary>
    private bool PostFileUpload(string localPath, string url, string referer, string userName, string password)
    {
        bool result;
        try
        {
            if (IsInternetAvailable())
            {
                FileInfo localFile = CreateFileInfo(localPath);
                if (CheckExists(localFile))
                {
                    HttpWebRequest request = (HttpWebRequest)CreateWebRequest(url);
                    SetRequestMethod(request, Module.ca<string>(3725850316u));
                    SetRequestTimeout(request, 5000);
                    SetUserAgent(request, SharedValue);
                    SetReferer(request, referer);
                    // The credential is attached before GetWebResponse sends the request, since
                    // request settings must be in place before it goes out.
                    SetCredentials(request, CreateCredential(userName, password));
                    HttpWebResponse response = (HttpWebResponse)GetWebResponse(request);
                    try
                    {
                        result = GetLastModified(response) > GetLastWriteTime(localFile);
                    }
                    finally
                    {
                        if (response != null)
                        {
                            DisposeResource(response);
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
        }
        catch (Exception exception)
        {
            if (!isBusy)
            {
                ShowMessageBox(ConcatStrings(new string[] { Module.bx<string>(1366783719u), GetNewLine(), GetNewLine(), Module.bz<string>(5610377u), GetNewLine(), GetNewLine(), Module.bz<string>(452930959u), GetExceptionMessage(exception) }), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Compares sizes instead of timestamps: the result is true when the response's content length
    /// differs from the local file length. For example, 2048 remote bytes against 2000 local bytes
    /// gives true, while equal sizes give false even if the contents differ.
    /// </summary>
    private bool HasChanged(string localPath, string url)
    {
        bool result;
        try
        {
            if (IsInternetAvailable())
            {
                FileInfo localFile = CreateFileInfo(localPath);
                if (CheckExists(localFile))
                {
                    HttpWebRequest request = (HttpWebRequest)CreateWebRequest(url);
                    SetRequestMethod(request, Module.cb<string>(2478812216u));
                    SetRequestTimeout(request, 5000);
                    HttpWebResponse response = (HttpWebResponse)GetWebResponse(request);
                    try
                    {
                        result = GetContentLength(response) != GetFileLength(localFile);
                    }
                    finally
                    {
                        if (response != null)
                        {
                            DisposeResource(response);
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
        }
        catch (Exception exception)
        {
            if (!isBusy)
            {
                ShowMessageBox(ConcatStrings(new string[] { Module.cc<string>(3596659330u), GetNewLine(), GetNewLine(), Module.bz<string>(5610377u), GetNewLine(), GetNewLine(), Module.bz<string>(452930959u), GetExceptionMessage(exception) }), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            result = false;
        }
        return result;
    }

    public bool HasNoEntries(string path)
    {
        // True when EnumerateEntries yields nothing; any single entry makes it false.
        return !Enumerable.Any<string>(EnumerateEntries(path));
    }

    /// <summary>
    /// Both branches end with EnsureDirectory on path. An existing directory is first removed with
    /// DeleteTree, so its former contents are gone afterwards.
    /// </summary>
    internal void RemoveItem(string path)
    {
        if (DirectoryExists(path))
        {
            DeleteTree(path);
            EnsureDirectory(path);
            return;
        }
        EnsureDirectory(path);
    }

    public static double MillisecondsToSeconds(double milliseconds)
    {
        // For example, 1500 gives 1.5 and 250 gives 0.25.
        return TimeSpan.FromMilliseconds(milliseconds).TotalSeconds;
    }

    /// <summary>
    /// ToUpperText makes the hive match ignore case, and any hive name other than the two
    /// recognised ones throws. The key is opened read-only, and the result is true only when the
    /// subkey opens and valueName reads as non-null.
    /// </summary>
    public static bool RegistryKeyExists(string hive, string keyPath, string valueName)
    {
        RegistryKey key;
        string hiveName = ToUpperText(hive);
        if (AreEqual(hiveName, Module.cb<string>(3835449026u)))
        {
            key = OpenRegistrySubKey(Registry.LocalMachine, keyPath, false);
        }
        else if (AreEqual(hiveName, Module.ca<string>(4048269084u)))
        {
            key = OpenRegistrySubKey(Registry.CurrentUser, keyPath, false);
        }
        else
        {
            throw CreateInvalidOperation(Module.cb<string>(2867924622u));
        }
        try
        {
            // A missing subkey leaves key null, which gives false without reading any value.
            return key != null && ReadRegistryValue(key, valueName) != null;
        }
        finally
        {
            if (key != null)
            {
                key.Close();
            }
        }
    }

    /// <summary>
    /// Recurses into each subdirectory before deleting the parent, so removal runs from the deepest
    /// level upward.
    /// </summary>
    public static void DeleteTree(string path)
    {
        string[] subdirectories = GetSubdirectories(path);
        for (int index = 0; index < subdirectories.Length; index++)
        {
            DeleteTree(subdirectories[index]);
        }
        try
        {
            // After Pause(3), the recursive delete runs. An IOException or
            // UnauthorizedAccessException gets one immediate retry without the pause, and a second
            // failure propagates to the caller.
            Pause(3);
            DeleteDirectory(path, true);
        }
        catch (IOException)
        {
            DeleteDirectory(path, true);
        }
        catch (UnauthorizedAccessException)
        {
            DeleteDirectory(path, true);
        }
    }

    private void PurgeDirectory(string path)
    {
        string[] subdirectories = GetSubdirectories(path);
        for (int index = 0; index < subdirectories.Length; index++)
        {
            string subdirectory = subdirectories[index];
            // Subdirectories equal to either of these two startup-folder paths are skipped by the
            // recursion.
            if (AreDifferent(subdirectory, JoinPaths(GetStartupPath(), Module.cc<string>(3987771648u))) && AreDifferent(subdirectory, JoinPaths(GetStartupPath(), Module.cb<string>(615277956u))))
            {
                PurgeDirectory(subdirectory);
            }
        }
        // When path equals this startup-folder path it is not deleted, though its subdirectories
        // were still visited above.
        if (AreDifferent(path, JoinPaths(GetStartupPath(), Module.cb<string>(3092981488u))))
        {
            try
            {
                Pause(3);
                DeleteDirectory(path, true);
            }
            catch (IOException)
            {
                DeleteDirectory(path, true);
            }
            catch (UnauthorizedAccessException)
            {
                DeleteDirectory(path, true);
            }
        }
    }

    /// <summary>
    /// Runs a program from the startup folder with the system drive in its arguments and scans that
    /// program's standard output. Lines containing marker values overwrite ValueText1 to ValueText4
    /// with the whole line, or ValueText5 and ValueText6 with the line's last word. Later matching
    /// lines replace earlier ones, so the last match wins.
    /// </summary>
    private void RunProcessAndCapture()
    {
        try
        {
            ProcessStartInfo startInfo = CreateStartInfo();
            SetFileName(startInfo, JoinPaths(GetStartupPath(), Module.cc<string>(988383649u)));
            // GetRootOf on a system directory such as C:\Windows\system32 gives C:\, and removing
            // its final character leaves C: for the argument.
            string systemDrive = GetRootOf(GetSystemDirectory());
            systemDrive = RemoveRange(systemDrive, GetLength(systemDrive) - 1, 1);
            SetArguments(startInfo, JoinPaths(Module.cc<string>(4056239996u), systemDrive));
            // UseShellExecute must be false for standard output redirection to work.
            SetUseShellExecute(startInfo, false);
            SetRedirectOutput(startInfo, true);
            Process process = StartProcess(startInfo);
            try
            {
                StreamReader reader = GetStandardOutput(process);
                try
                {
                    IsPrimary = true;
                    // Reading ends when ReadLineFrom returns null at the end of the output stream.
                    // Each line read is kept in CurrentStatusText as it arrives.
                    while ((CurrentStatusText = ReadLineFrom(reader)) != null)
                    {
                        if (ContainsText(CurrentStatusText, Module.bx<string>(1473478143u)))
                        {
                            ValueText1 = CurrentStatusText;
                        }
                        if (ContainsText(CurrentStatusText, Module.ca<string>(2180991973u)))
                        {
                            ValueText2 = CurrentStatusText;
                        }
                        if (ContainsText(CurrentStatusText, Module.ca<string>(1856663320u)))
                        {
                            ValueText3 = CurrentStatusText;
                        }
                        if (ContainsText(CurrentStatusText, Module.bx<string>(2559152896u)))
                        {
                            // This method only ever sets IsFirstRun to true and never resets it.
                            IsFirstRun = true;
                        }
                        if (ContainsText(CurrentStatusText, Module.cc<string>(2618878535u)))
                        {
                            ValueText4 = CurrentStatusText;
                        }
                        if (ContainsText(CurrentStatusText, Module.cc<string>(1252408156u)))
                        {
                            // Splitting on spaces and taking the last piece turns a line ending in
                            // "total 42" into "42". A line with no spaces yields the whole line.
                            string lastWord = Enumerable.Last<string>(SplitText(CurrentStatusText, new char[] { ' ' }));
                            ValueText5 = lastWord;
                        }
                        if (ContainsText(CurrentStatusText, Module.cb<string>(820347381u)))
                        {
                            string lastWord = Enumerable.Last<string>(SplitText(CurrentStatusText, new char[] { ' ' }));
                            ValueText6 = lastWord;
                        }
                        // IsPrimary starts true before the loop, and any matching line clears
                        // it for good.
                        if (ContainsText(CurrentStatusText, Module.ca<string>(561258593u)))
                        {
                            IsPrimary = false;
                        }
                    }
                    // The reader is closed before the process is closed; the using-style finally
                    // blocks below dispose both even if reading throws.
                    CloseReader(reader);
                }
                finally
                {
                    if (reader != null)
                    {
                        DisposeResource(reader);
                    }
                }
                CloseProcess(process);
            }
            finally
            {
                if (process != null)
                {
                    DisposeResource(process);
                }
            }
        }
        catch (ThreadAbortException)
        {
            // If the thread is aborted mid-read, every process with the given name is killed. Each
            // kill failure is ignored so that the remaining processes are still tried.
            foreach (Process runningProcess in GetProcessesNamed(Module.bx<string>(379380146u)))
            {
                try
                {
                    KillProcess(runningProcess);
                }
                catch (Exception)
                {
                }
            }
        }
        catch (Exception exception)
        {
            // Any other error is shown with just its exception message.
            ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Does nothing when IsLegacyWindows is true, on Vista, or when the lowercased WMI value
    /// contains either of two markers. Otherwise it runs a hidden process with the system drive as
    /// its argument. It stops at the first output line matching one of two markers and builds
    /// ValueText7 from the system root placed between two fixed parts.
    /// </summary>
    private void RunSecondaryProcess()
    {
        // Every exception is swallowed, so a failure leaves ValueText7 unchanged and shows no
        // message.
        try
        {
            if (!IsLegacyWindows())
            {
                if (IsWindowsVista())
                {
                    return;
                }
                if (ContainsText(ToLowerText(GetWmiValue()), Module.bx<string>(354110414u)))
                {
                    return;
                }
                if (ContainsText(ToLowerText(GetWmiValue()), Module.ca<string>(1935358127u)))
                {
                    return;
                }
                ProcessStartInfo startInfo = CreateStartInfo();
                string systemDrive = GetRootOf(GetSystemDirectory());
                systemDrive = RemoveRange(systemDrive, GetLength(systemDrive) - 1, 1);
                // CreateNoWindow hides the console window, while the output still arrives through
                // the redirect.
                SetCreateNoWindow(startInfo, true);
                SetUseShellExecute(startInfo, false);
                SetFileName(startInfo, Module.cc<string>(3630893504u));
                SetArguments(startInfo, JoinPaths(Module.ca<string>(4042539429u), systemDrive));
                SetRedirectOutput(startInfo, true);
                Process process = StartProcess(startInfo);
                try
                {
                    StreamReader reader = GetStandardOutput(process);
                    try
                    {
                        // A match breaks the loop and leaves the remaining output unread. If no
                        // line matches, ValueText7 keeps whatever value it had before.
                        while ((CurrentStatusText = ReadLineFrom(reader)) != null)
                        {
                            if (ContainsText(CurrentStatusText, Module.bz<string>(2645836374u)))
                            {
                                ValueText7 = JoinThreeStrings(Module.ca<string>(3798815468u), GetRootOf(GetSystemDirectory()), Module.cc<string>(10602854u));
                                break;
                            }
                            if (ContainsText(CurrentStatusText, Module.bx<string>(3549364217u)))
                            {
                                ValueText7 = JoinThreeStrings(Module.bx<string>(3580249445u), GetRootOf(GetSystemDirectory()), Module.bx<string>(1397668947u));
                                break;
                            }
                        }
                        // After a break the reader is still closed here, before the process is
                        // closed.
                        CloseReader(reader);
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            DisposeResource(reader);
                        }
                    }
                    CloseProcess(process);
                }
                finally
                {
                    if (process != null)
                    {
                        DisposeResource(process);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
