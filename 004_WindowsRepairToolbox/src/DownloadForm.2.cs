/*
 * Helpers for the download form: checking whether a local file differs from an online copy,
 * emptying and recreating folders, reading the registry, and small text and time conversions. Each
 * online check first calls CanReachInternet and confirms the local file exists. It then sends a
 * HEAD request, or a GET for the hash check, and compares the response's Last-Modified date,
 * length or SHA-256 hash with the local file. Every check returns false on failure and shows an
 * error box only while isBusy2 is false, which ResetInterface sets. The deletion helpers recurse
 * bottom-up and retry a failed delete once.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Returns the text after the first startMarker up to the next endMarker, or "" when either
	/// marker is missing. Example: text "a[bc]d" with "[" and "]" gives start 2 and end 4, so
	/// Substring(2, 2) returns "bc".
	/// </summary>
	public static string ExtractBetween(string text, string startMarker, string endMarker)
	{
		if (text.Contains(startMarker) && text.Contains(endMarker))
		{
			int start = text.IndexOf(startMarker) + startMarker.Length;
			// The search starts after the start marker, so an end marker that occurs only earlier
			// gives -1 even though Contains passed.
			int end = text.IndexOf(endMarker, start);
			if (end < 0)
			{
				return "";
			}
			return text.Substring(start, end - start);
		}
		return "";
	}

	/// <summary>
	/// Returns the form to its idle state after an operation.
	/// </summary>
	private void ResetInterface()
	{
		// Clearing this flag lets the online checks below show their error message boxes again.
		isBusy2 = false;
		statusLabel2.Text = "";
		statusGroup.Text = "Windows Repair Toolbox by Jordan Sample";
		LoadLayout();
		stopButton.Text = "Check for Online Updates";
		stopButton.Enabled = true;
		toolTip.Active = true;
	}

	/// <summary>
	/// Sets the last-write time of every *.cache file under path, in all subfolders, to now.
	/// </summary>
	private void TouchFiles(string path)
	{
		FileInfo[] files = new DirectoryInfo(path).GetFiles("*.cache", SearchOption.AllDirectories);
		for (int i = 0; i < files.Length; i++)
		{
			// The Last-Modified checks below then report an update for such a file only if the
			// server's date is later than this moment.
			files[i].LastWriteTime = DateTime.Now;
		}
	}

	/// <summary>
	/// Returns true when the server's Last-Modified date is later than the local file's last-write
	/// time.
	/// </summary>
	private bool IsRemoteSizeLarger(string localPath, string url)
	{
		bool result;
		try
		{
			// A missing connection or a missing local file returns false without showing any
			// message.
			if (!CanReachInternet())
			{
				return false;
			}
			FileInfo fileInfo = new FileInfo(localPath);
			if (!fileInfo.Exists)
			{
				return false;
			}
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			httpWebRequest.Method = "HEAD";
			// The timeout is in milliseconds, so GetResponse waits at most 5 seconds.
			httpWebRequest.Timeout = 5000;
			using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
			{
				result = httpWebResponse.LastModified > fileInfo.LastWriteTime;
			}
		}
		catch (Exception ex)
		{
			// While isBusy2 is true, errors are not shown and the method just returns false.
			if (!isBusy2)
			{
				MessageBox.Show("An error occurred while checking the online file." + Environment.NewLine + Environment.NewLine + "Please check your internet connection and try again." + Environment.NewLine + Environment.NewLine + "Exception Message: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Same Last-Modified comparison, but it also sends requestHeaderValue as the User-Agent and
	/// the given Referer.
	/// </summary>
	private bool IsRemoteSizeLargerWithHeader(string localPath, string url, string referer)
	{
		bool result;
		try
		{
			if (!CanReachInternet())
			{
				return false;
			}
			FileInfo fileInfo = new FileInfo(localPath);
			if (!fileInfo.Exists)
			{
				return false;
			}
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			httpWebRequest.Method = "HEAD";
			httpWebRequest.Timeout = 5000;
			httpWebRequest.UserAgent = requestHeaderValue;
			httpWebRequest.Referer = referer;
			using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
			{
				result = httpWebResponse.LastModified > fileInfo.LastWriteTime;
			}
		}
		catch (Exception ex)
		{
			if (!isBusy2)
			{
				MessageBox.Show("An error occurred while checking the online file." + Environment.NewLine + Environment.NewLine + "Please check your internet connection and try again." + Environment.NewLine + Environment.NewLine + "Exception Message: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Produces the hash as 64 lowercase hex characters with the dashes from BitConverter removed.
	/// </summary>
	private string ComputeSha256Hex(byte[] data)
	{
		using (SHA256 sha = SHA256.Create())
		{
			return BitConverter.ToString(sha.ComputeHash(data)).Replace("-", "").ToLower();
		}
	}

	/// <summary>
	/// Returns true when the SHA-256 of the downloaded content differs from that of the local file.
	/// </summary>
	private bool CompareRemoteHash(string localPath, string url, string referer)
	{
		bool result;
		try
		{
			if (!CanReachInternet())
			{
				return false;
			}
			if (!File.Exists(localPath))
			{
				return false;
			}
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			httpWebRequest.Method = "GET";
			httpWebRequest.Timeout = 5000;
			// Timeout covers getting the response (5 s), while ReadWriteTimeout limits each read
			// of the body (30 s).
			httpWebRequest.ReadWriteTimeout = 30000;
			httpWebRequest.UserAgent = requestHeaderValue;
			httpWebRequest.Referer = referer;
			using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
			using (Stream stream = httpWebResponse.GetResponseStream())
			{
				if (stream == null)
				{
					throw new Exception("The hash is empty! aborting.");
				}
				using (MemoryStream memoryStream = new MemoryStream())
				{
					// The whole remote file is buffered in memory before hashing, and the local
					// file is read in full as well.
					stream.CopyTo(memoryStream);
					byte[] remoteBytes = memoryStream.ToArray();
					string remoteHash = ComputeSha256Hex(remoteBytes);
					byte[] localBytes = File.ReadAllBytes(localPath);
					string localHash = ComputeSha256Hex(localBytes);
					result = remoteHash != localHash;
				}
			}
		}
		catch (WebException ex) when (ex.Status == WebExceptionStatus.Timeout)
		{
			MessageBox.Show("Request timed out. Would you like to try again?", "Timeout", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			result = false;
		}
		catch (Exception ex2)
		{
			if (!isBusy2)
			{
				MessageBox.Show("An error occurred while checking the online file." + Environment.NewLine + Environment.NewLine + "Please check your internet connection and try again." + Environment.NewLine + Environment.NewLine + "Exception Message: " + ex2.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Same Last-Modified comparison as IsRemoteSizeLargerWithHeader, with a NetworkCredential
	/// built from userName and password added.
	/// </summary>
	private bool IsRemoteSizeLargerPosted(string localPath, string url, string referer, string userName, string password)
	{
		bool result;
		try
		{
			if (!CanReachInternet())
			{
				return false;
			}
			FileInfo fileInfo = new FileInfo(localPath);
			if (!fileInfo.Exists)
			{
				return false;
			}
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			httpWebRequest.Method = "HEAD";
			httpWebRequest.Timeout = 5000;
			httpWebRequest.UserAgent = requestHeaderValue;
			httpWebRequest.Referer = referer;
			httpWebRequest.Credentials = new NetworkCredential(userName, password);
			using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
			{
				result = httpWebResponse.LastModified > fileInfo.LastWriteTime;
			}
		}
		catch (Exception ex)
		{
			if (!isBusy2)
			{
				MessageBox.Show("An error occurred while checking the online file." + Environment.NewLine + Environment.NewLine + "Please check your internet connection and try again." + Environment.NewLine + Environment.NewLine + "Exception Message: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns true when the server's Content-Length differs from the local file's size in bytes.
	/// </summary>
	private bool CheckRemoteModifiedDate(string localPath, string url)
	{
		bool result;
		try
		{
			if (!CanReachInternet())
			{
				return false;
			}
			FileInfo fileInfo = new FileInfo(localPath);
			if (!fileInfo.Exists)
			{
				return false;
			}
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			httpWebRequest.Method = "HEAD";
			httpWebRequest.Timeout = 5000;
			using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
			{
				result = httpWebResponse.ContentLength != fileInfo.Length;
			}
		}
		catch (Exception ex)
		{
			if (!isBusy2)
			{
				MessageBox.Show("An error occurred while checking the online file." + Environment.NewLine + Environment.NewLine + "Please check your internet connection and try again." + Environment.NewLine + Environment.NewLine + "Exception Message: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			result = false;
		}
		return result;
	}

	public bool IsDirectoryEmpty(string path)
	{
		// Any stops at the first entry, so large folders are not fully listed; a missing path
		// throws.
		return !Directory.EnumerateFileSystemEntries(path).Any();
	}

	/// <summary>
	/// The folder always ends up existing and empty: an existing tree is deleted first and then
	/// recreated.
	/// </summary>
	internal void DeleteFolderIfExists(string path)
	{
		if (Directory.Exists(path))
		{
			DeleteDirectoryTree(path);
			Directory.CreateDirectory(path);
			return;
		}
		Directory.CreateDirectory(path);
	}

	/// <summary>
	/// Example: 1500 ms becomes 1.5 seconds.
	/// </summary>
	public static double MillisecondsToSeconds(double milliseconds)
	{
		return TimeSpan.FromMilliseconds(milliseconds).TotalSeconds;
	}

	/// <summary>
	/// Returns true only if the key opens and has a value with that name; the hive name is matched
	/// case-insensitively and only HKLM and HKCU are accepted.
	/// </summary>
	public static bool RegistryValueExists(string hive, string subKey, string valueName)
	{
		RegistryKey registryKey;
		string text = hive.ToUpper();
		if (text == "HKLM")
		{
			// Keys are opened read-only, and a missing key gives null rather than an exception.
			registryKey = Registry.LocalMachine.OpenSubKey(subKey, false);
		}
		else if (text == "HKCU")
		{
			registryKey = Registry.CurrentUser.OpenSubKey(subKey, false);
		}
		else
		{
			throw new InvalidOperationException("Unsupported registry hive.");
		}
		// A using block on a null key is allowed, so the missing-key case reaches the null check.
		using (registryKey)
		{
			return registryKey != null && registryKey.GetValue(valueName) != null;
		}
	}

	/// <summary>
	/// Deletes subfolders deepest-first, then the folder itself.
	/// </summary>
	public static void DeleteDirectoryTree(string path)
	{
		string[] directories = Directory.GetDirectories(path);
		for (int i = 0; i < directories.Length; i++)
		{
			DeleteDirectoryTree(directories[i]);
		}
		try
		{
			Thread.Sleep(3);
			Directory.Delete(path, true);
		}
		catch (IOException)
		{
			// The delete is retried once; a second failure propagates to the caller.
			Directory.Delete(path, true);
		}
		catch (UnauthorizedAccessException)
		{
			Directory.Delete(path, true);
		}
	}

	/// <summary>
	/// Walks the tree bottom-up, deleting each folder except the Downloads folder under the startup
	/// path and not descending into the Installer and Tools folders there.
	/// </summary>
	private void DeleteMatchingFolders(string path)
	{
		string[] directories = Directory.GetDirectories(path);
		for (int i = 0; i < directories.Length; i++)
		{
			string directory = directories[i];
			// These are exact string comparisons with the startup path, so a path that differs in
			// case or separators does not match.
			if (directory != Application.StartupPath + "\\Installer" && directory != Application.StartupPath + "\\Tools")
			{
				DeleteMatchingFolders(directory);
			}
		}
		if (path != Application.StartupPath + "\\Downloads")
		{
			try
			{
				Thread.Sleep(3);
				Directory.Delete(path, true);
			}
			catch (IOException)
			{
				Directory.Delete(path, true);
			}
			catch (UnauthorizedAccessException)
			{
				Directory.Delete(path, true);
			}
		}
	}
}
