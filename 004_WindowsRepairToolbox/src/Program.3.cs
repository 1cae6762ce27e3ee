/*
 * Keeps a local copy of one DLL current and supplies file, folder, registry and text helpers for
 * the form. DownloadUpdate checks whether the server's copy is newer than the local one, deletes
 * the stale file and starts an asynchronous download. The download handlers share totalBytes,
 * stopwatch and webClient with it. When the download completes, the file is deleted if its size is
 * wrong, or its write time is set to now so the next freshness check treats it as current. The
 * remote checks share isBusy: they show an error box only when no operation is running.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

public partial class DownloadForm : Form
{
	/// <summary>
	/// If the DLL exists and the server copy is not newer, or the remote check fails, the method
	/// returns and keeps the local file. Otherwise the file loses its attributes so read-only
	/// copies can be deleted, and a fresh async download is started. If DownloadFile returns false,
	/// nothing is downloaded. Any exception clears webClient so the form does not treat a download
	/// as active.
	/// </summary>
	private void DownloadUpdate()
    {
        WebClient client = null;
        try
        {
            if (File.Exists(Path.Combine(Application.StartupPath, "BootSectorUpdates.dll")))
            {
                if (!IsRemoteFileNewer(Path.Combine(Application.StartupPath, "BootSectorUpdates.dll"), "https://dl.dell.com/FOLDER07347410M/1/BootSectorUpdates.dll"))
                {
                    return;
                }
                File.SetAttributes(Path.Combine(Application.StartupPath, "BootSectorUpdates.dll"), FileAttributes.Normal);
                File.Delete(Path.Combine(Application.StartupPath, "BootSectorUpdates.dll"));
            }

            if (!DownloadFile("https://dl.dell.com/FOLDER07347410M/1/BootSectorUpdates.dll"))
            {
                return;
            }

            webClient = client = new WebClient();
            try
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged);
                stopwatch.Start();
                webClient.DownloadFileAsync(new Uri("https://dl.dell.com/FOLDER07347410M/1/BootSectorUpdates.dll"), Path.Combine(Application.StartupPath, "BootSectorUpdates.dll"));
            }
            finally
            {
                if (client != null)
                {
                    ((IDisposable)client).Dispose();
                }
            }
        }
        catch (Exception)
        {
            webClient = null;
        }
    }
	
	/// <summary>
	/// Records the size the server reported for use by OnDownloadCompleted. This stays -1 when the
	/// server sends no length.
	/// </summary>
	private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// webClient is cleared first so the form stops treating a download as active even if the file
    /// checks throw. A length mismatch means the file is partial, or that the size was unknown
    /// (-1), and the file is removed. A match stamps the file with the current time, which is what
    /// IsRemoteFileNewer later compares against the server's Last-Modified.
    /// </summary>
    private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            stopwatch.Reset();
            webClient = null;
            if (new FileInfo(Path.Combine(Application.StartupPath, "BootSectorUpdates.dll")).Length != totalBytes)
            {
                File.SetAttributes(Path.Combine(Application.StartupPath, "BootSectorUpdates.dll"), FileAttributes.Normal);
                File.Delete(Path.Combine(Application.StartupPath, "BootSectorUpdates.dll"));
            }
            else
            {
                File.SetLastWriteTime(Path.Combine(Application.StartupPath, "BootSectorUpdates.dll"), DateTime.Now);
            }
        }
        catch (Exception)
        {
            webClient = null;
        }
    }

    // Function to extract the string between two delimiters
    public static string ExtractBetween(string source, string first, string end)
    {
        // Both delimiters must occur somewhere or the result is empty. Example: source "a[xy]b",
        // first "[", end "]" gives a = 1 + 1 = 2, and b = 4 - 2 = 2, which returns "xy".
        if(source.Contains(first) && source.Contains(end))
        {
            int a = source.IndexOf(first, 0) + first.Length;
            int b = source.IndexOf(end, a) - a;
            // Negative when end appears only before first, because IndexOf then returns -1.
            if (b < 0)
            {
                return "";
            }
            return source.Substring(a, b);
        }
        return "";
    }
	
	/// <summary>
	/// Returns the form to idle. Clearing isBusy re-enables the connection error boxes in the
	/// remote checks.
	/// </summary>
	private void ResetUi()
    {
        isBusy = false;
        statusLabel4.Text = "";
        statusGroup.Text = "Status";
        ApplyStartupState();
        applyButton.Text = "Copy Selected";
        applyButton.Enabled = true;
        toolTip.Active = true;
    }

    /// <summary>
    /// Sets every file's write time to now, including files in nested folders; the folders' own
    /// times are left unchanged.
    /// </summary>
    private void TouchFilesInDirectory(string FolderName)
    {
        int i = 0;
        FileInfo[] d = new DirectoryInfo(FolderName).GetFiles("*.*", SearchOption.AllDirectories); //Searches in subfolders recursively.
        while (i < d.Length)
        {
          d[i].LastWriteTime = DateTime.Now;
          i++;
        }
    }

	/// <summary>
	/// Returns true only when the network is up, the local file exists and the server's
	/// Last-Modified is later than the local write time. Every other case and any exception return
	/// false, so callers keep the local file.
	/// </summary>
	private bool IsRemoteFileNewer(string localPath, string url)
	{
		bool result;
		try
		{
			if(!IsInternetAvailable())
			{
				return false;
			}
			FileInfo d = new FileInfo(localPath);
			if(!d.Exists)
			{
				return false;
			}
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = "GET";
			// The timeout is in milliseconds, so this is 5 seconds before GetResponse throws and
			// the catch reports no connection.
			request.Timeout = 5000;
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			{
				result = response.LastModified > d.LastWriteTime;
			}
		}
		catch (Exception ex)
		{
			// The message is suppressed while an operation is running, so only idle-time checks
			// interrupt the user.
			if(isBusy == false)
			{
				MessageBox.Show("There is no connection to the internet:" + Environment.NewLine + Environment.NewLine + "Please check your network connection and try again." + Environment.NewLine + Environment.NewLine + "Error: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Performs the same Last-Modified comparison as IsRemoteFileNewer, but also sends the form's
	/// userAgent and the given referer.
	/// </summary>
	private bool SubmitData(string localPath, string url, string referer)
	{
		bool result;
		try
		{
			if(!IsInternetAvailable())
			{
				return false;
			}
			FileInfo d = new FileInfo(localPath);
			if(!d.Exists)
			{
				return false;
			}
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = "GET";
			request.Timeout = 5000;
			request.UserAgent = userAgent;
			request.Referer = referer;
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			{
				result = response.LastModified > d.LastWriteTime;
			}
		}
		catch (Exception ex)
		{
			if(isBusy == false)
			{
				MessageBox.Show("There is no connection to the internet:" + Environment.NewLine + Environment.NewLine + "Please check your network connection and try again." + Environment.NewLine + Environment.NewLine + "Error: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			result = false;
		}
		return result;
	}
	
	/// <summary>
	/// Performs the same comparison as SubmitData, adding network credentials built from user and
	/// pass for servers that challenge for them.
	/// </summary>
	private bool SubmitForm(string localPath, string url, string referer, string user, string pass)
	{
		bool result;
		try
		{
			if(!IsInternetAvailable())
			{
				return false;
			}
			FileInfo d = new FileInfo(localPath);
			if(!d.Exists)
			{
				return false;
			}
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = "GET";
			request.Timeout = 5000;
			request.UserAgent = userAgent;
			request.Referer = referer;
			request.Credentials = new NetworkCredential(user, pass);
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			{
				result = response.LastModified > d.LastWriteTime;
			}
		}
		catch (Exception ex)
		{
			if(isBusy == false)
			{
				MessageBox.Show("There is no connection to the internet:" + Environment.NewLine + Environment.NewLine + "Please check your network connection and try again." + Environment.NewLine + Environment.NewLine + "Error: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			result = false;
		}
		return result;
	}
	
	/// <summary>
	/// Compares sizes instead of dates. A server that omits Content-Length reports -1, which never
	/// equals a real file length, so the result is true.
	/// </summary>
	private bool IsRemoteFileDifferent(string localPath, string url)
	{
		bool result;
		try
		{
			if(!IsInternetAvailable())
			{
				return false;
			}
			FileInfo d = new FileInfo(localPath);
			if(!d.Exists)
			{
				return false;
			}
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = "GET";
			request.Timeout = 5000;
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			{
				result = response.ContentLength != d.Length;
			}
		}
		catch (Exception ex)
		{
			if(isBusy == false)
			{
				MessageBox.Show("There is no connection to the internet:" + Environment.NewLine + Environment.NewLine + "Please check your network connection and try again." + Environment.NewLine + Environment.NewLine + "Error: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			result = false;
		}
		return result;
	}
	
	/// <summary>
	/// Counts both files and subfolders, so a folder holding only an empty subfolder is not empty.
	/// </summary>
	public bool IsDirectoryEmpty(string path)
	{
		return !Directory.EnumerateFileSystemEntries(path).Any();
	}
	
	/// <summary>
	/// Always leaves an empty directory at path, whether or not it existed before.
	/// </summary>
	internal void DeletePath(string path)
	{
		if(Directory.Exists(path))
		{
			DeleteDirectoryRecursive(path);
			Directory.CreateDirectory(path);
			return;
		}
		Directory.CreateDirectory(path);
	}
	
	/// <summary>
	/// Example: 1500 becomes 1.5.
	/// </summary>
	public static double MillisecondsToSeconds(double ivalue)
    {
        TimeSpan newTimeSpan = TimeSpan.FromMilliseconds(ivalue);
	    return newTimeSpan.TotalSeconds;
    }
	
	public static bool RegistryValueExists(string hive, string keyPath, string valueName)
	{
		RegistryKey key;
		string hiveName = hive.ToUpper();
		if(hiveName == "HKEY_LOCAL_MACHINE")
		{
			key = Registry.LocalMachine.OpenSubKey(keyPath, false);
		}
		else if(hiveName == "HKEY_CURRENT_USER")
		{
			key = Registry.CurrentUser.OpenSubKey(keyPath, false);
		}
		else
		{
			throw new InvalidOperationException("Unsupported registry hive.");
		}
		using (key)
		{
			return key != null && key.GetValue(valueName) != null;
		}
	}
	
	/// <summary>
	/// Deletes the deepest folders first, then the folder itself.
	/// </summary>
	public static void DeleteDirectoryRecursive(string target_dir)
    {
        string[] subDirs = Directory.GetDirectories(target_dir);
        for (int i = 0; i < subDirs.Length; i++)
        {
            DeleteDirectoryRecursive(subDirs[i]);
        }
        try
        {
            // The short pause gives the system a moment between deletions. If the delete fails
            // with an IO or access error, it is tried once more, and a second failure propagates
            // to the caller.
            Thread.Sleep(3);
            Directory.Delete(target_dir, true);
        }
        catch(IOException)
        {
            Directory.Delete(target_dir, true);
        }
        catch(UnauthorizedAccessException)
        {
            Directory.Delete(target_dir, true);
        }
    }
	
	/// <summary>
	/// Deletes the folder tree under folderpath but skips the two excluded subfolders and never
	/// deletes the boot sector data files root itself. The paths are compared as exact strings, so
	/// they must be built the same way as the Path.Combine values for a match.
	/// </summary>
	private void CleanDirectory(string folderpath)
	{
		string[] subFolders = Directory.GetDirectories(folderpath);
		for(int i = 0; i < subFolders.Length; i++)
		{
			string subFolder = subFolders[i];
			if(subFolder != Path.Combine(Application.StartupPath, "boot sector data files\\old stuff") && subFolder != Path.Combine(Application.StartupPath, "Two Fish Images"))
			{
				CleanDirectory(subFolder);
			}
		}
		if(folderpath != Path.Combine(Application.StartupPath, "boot sector data files"))
		{
			try
			{
				Thread.Sleep(3);
				Directory.Delete(folderpath, true);
			}
			catch(IOException)
			{
				Directory.Delete(folderpath, true);
			}
			catch(UnauthorizedAccessException)
			{
				Directory.Delete(folderpath, true);
			}
		}
	}
}
