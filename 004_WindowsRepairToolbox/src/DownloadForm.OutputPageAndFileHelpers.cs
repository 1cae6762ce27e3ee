/*
 * Keeps a local settings\output.html under the startup folder up to date, and provides file,
 * folder and registry helpers for the download window. DownloadUpdate uses an HTTP HEAD check to
 * decide whether to fetch, deletes the stale copy and starts an asynchronous download. Progress
 * events record the announced size in totalBytes, and the completion handler compares that size
 * with the written file, deleting the file on a mismatch. The field webClient is cleared on
 * completion or failure, and downloadTimer runs from the start of the download until it completes.
 * The HEAD helpers share isBusy: their error boxes stay hidden while it is set, and ShowIdleState
 * clears it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;
using Microsoft.Win32;
using Color = System.Drawing.Color;
using System.Security.Cryptography;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Download the file if there is a newer one on the server
	/// </summary>
	private void DownloadUpdate()
	{
		try
		{
			// An existing copy is replaced only if the server copy is newer. A missing copy is
			// downloaded only if TryFetchContent returns true.
			if (File.Exists(Application.StartupPath + @"\settings\output.html"))
			{
				if (!IsDownloadNeeded(Application.StartupPath + @"\settings\output.html", "https://update.example/output.html"))
					return;

				// in case it's set read-only from another run
				File.SetAttributes(Application.StartupPath + @"\settings\output.html", FileAttributes.Normal);
				File.Delete(Application.StartupPath + @"\settings\output.html");
			}
			else if (!TryFetchContent("https://update.example/"))
			{
				return;
			}

			// The handlers are attached before the request starts. downloadTimer starts just
			// before the request and is reset in OnDownloadCompleted.
			using (webClient = new WebClient())
			{
				// Specify that the OnDownloadCompleted method gets called
				// when the download completes.
				webClient.DownloadFileCompleted +=
					new AsyncCompletedEventHandler(OnDownloadCompleted);
				// Specify a progress notification handler.
				webClient.DownloadProgressChanged +=
					new DownloadProgressChangedEventHandler(OnDownloadProgressChanged);

				downloadTimer.Start();
				webClient.DownloadFileAsync(
					new System.Uri("https://update.example/output.html"),
					Application.StartupPath + @"\settings\output.html");
			}
		}
		catch (Exception)
		{
			// Any failure here, including one from the header check or from deleting the file,
			// leaves webClient null and no download under way.
			webClient = null;
		}
	}

	// callback for download progress
	private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		// Each progress event overwrites totalBytes with the size the server announced, and
		// OnDownloadCompleted reads the last value.
		totalBytes = e.TotalBytesToReceive;
	}

	// callback for download completed
	private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			downloadTimer.Reset();
			webClient = null;

			// Example: if 20,000 bytes were announced but 12,000 are on disk, the file is deleted.
			// At 20,000 bytes it is kept and stamped with the current time, so a later
			// IsDownloadNeeded compares the server's Last-Modified against the moment of download.
			if (new FileInfo(Application.StartupPath + @"\settings\output.html").Length != totalBytes)
			{
				// remove an incomplete download
				File.SetAttributes(Application.StartupPath + @"\settings\output.html", FileAttributes.Normal);
				File.Delete(Application.StartupPath + @"\settings\output.html");
			}
			else
			{
				// the download is complete, just update the date
				File.SetLastWriteTime(Application.StartupPath + @"\settings\output.html", DateTime.Now);
			}
		}
		catch (Exception)
		{
			webClient = null;
		}
	}

	/// <summary>
	/// Return the text between two markers
	/// </summary>
	public static string ExtractBetween(string source, string start, string end)
	{
		// Example: source "a[b]c" with start "[" and end "]" gives startIndex 2 and endIndex 3,
		// and returns "b". Only the first start marker counts, and the end marker is searched for
		// after it. If either marker is absent, the result is an empty string.
		if (source.Contains(start) && source.Contains(end))
		{
			int startIndex = source.IndexOf(start, 0) + start.Length;
			int endIndex = source.IndexOf(end, startIndex);
			if (endIndex < 0)
				return "";
			return source.Substring(startIndex, endIndex - startIndex);
		}

		return "";
	}

	/// <summary>
	/// reset the window to its idle state
	/// </summary>
	private void ShowIdleState()
	{
		// Clearing isBusy lets the HEAD check methods show their error message boxes again.
		isBusy = false;

		statusLabel2.Text = "";
		statusGroup.Text = "";
		RefreshButtonStates();
		AdapterRestartButton.Text = "Cancel";
		AdapterRestartButton.Enabled = true;

		toolTip.Active = true;
	}

	/// <summary>
	/// update file's last write time
	/// </summary>
	/// <param name="startDir"></param>
	private void TouchFiles(string startDir)
	{
		// the files
		var directory = new DirectoryInfo(startDir);
		// The search covers all subfolders, and every .log file found gets the current time as its
		// last write time.
		FileInfo[] logFiles = directory.GetFiles(@"*.log", SearchOption.AllDirectories);

		for (int i = 0; i < logFiles.Length; i++)
		{
			File.SetLastWriteTime(logFiles[i].FullName, DateTime.Now);
		}
	}

	/// <summary>
	/// determines if the remote file is newer than the local one
	/// </summary>
	private bool IsDownloadNeeded(string file, string url)
	{
		// Returns true only when the local file exists, the connection is available and the
		// server's Last-Modified is later than the local write time. Every other case, including a
		// failed request, returns false.
		try
		{
			// no need to go any further if there is no internet connection
			if (!IsInternetAvailable())
			{
				return false;
			}

			var fi = new FileInfo(file);

			if (fi.Exists)
			{
				var request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "HEAD";
				// HEAD fetches only the response headers, and the request gives up after five
				// seconds.
				request.Timeout = 5000;

				using (var response = (HttpWebResponse)request.GetResponse())
				{
					if (response.LastModified > fi.LastWriteTime)
						return true;
					else
						return false;
				}
			}
			else
				return false;
		}
		catch (Exception ex)
		{
			// Errors reach the user only while the window is idle. While isBusy is set, they are
			// dropped silently.
			if (!isBusy)
				MessageBox.Show("An error occurred. Try again." + Environment.NewLine + Environment.NewLine +
								"Check your internet connection." + Environment.NewLine + Environment.NewLine +
								"Details: " + ex.Message,
								"",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error,
								MessageBoxDefaultButton.Button1);
			return false;
		}
	}

	/// <summary>
	/// determines if the remote file is newer, sending a referer
	/// </summary>
	private bool IsDownloadNeededWithReferer(string file, string url, string referer)
	{
		// Works like IsDownloadNeeded, except that the request also sends requestCookie as its
		// user agent and the given referer.
		try
		{
			if (!IsInternetAvailable())
			{
				return false;
			}

			var fi = new FileInfo(file);

			if (fi.Exists)
			{
				var request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "HEAD";
				request.Timeout = 5000;
				request.UserAgent = requestCookie;
				request.Referer = referer;

				using (var response = (HttpWebResponse)request.GetResponse())
				{
					if (response.LastModified > fi.LastWriteTime)
						return true;
					else
						return false;
				}
			}
			else
				return false;
		}
		catch (Exception ex)
		{
			if (!isBusy)
				MessageBox.Show("Could not reach the server." + Environment.NewLine + Environment.NewLine +
								"Check your internet connection." + Environment.NewLine + Environment.NewLine +
								"Details: " + ex.Message,
								"",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error,
								MessageBoxDefaultButton.Button1);
			return false;
		}
	}

	/// <summary>
	/// determines if the remote file is newer, sending a referer and credentials
	/// </summary>
	private bool IsDownloadNeededWithCredentials(string file, string url, string referer, string user, string password)
	{
		// Works like IsDownloadNeededWithReferer, and also sends user and password as network credentials with
		// the HEAD request.
		try
		{
			if (!IsInternetAvailable())
			{
				return false;
			}

			var fi = new FileInfo(file);

			if (fi.Exists)
			{
				var request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "HEAD";
				request.Timeout = 5000;
				request.UserAgent = requestCookie;
				request.Referer = referer;
				request.Credentials = new NetworkCredential(user, password);

				using (var response = (HttpWebResponse)request.GetResponse())
				{
					if (response.LastModified > fi.LastWriteTime)
						return true;
					else
						return false;
				}
			}
			else
				return false;
		}
		catch (Exception ex)
		{
			if (!isBusy)
				MessageBox.Show("An error occurred. Try again." + Environment.NewLine + Environment.NewLine +
								"Check your internet connection." + Environment.NewLine + Environment.NewLine +
								"Error: " + ex.Message,
								"",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error,
								MessageBoxDefaultButton.Button1);
			return false;
		}
	}

	/// <summary>
	/// determines if the remote file differs in size from the local one
	/// </summary>
	private bool IsRemoteVersionDifferent(string file, string url)
	{
		// Compares size instead of date: returns true when the server's Content-Length differs
		// from the local file length. A missing file, no connection or a failed request all give
		// false.
		try
		{
			if (!IsInternetAvailable())
			{
				return false;
			}

			var fi = new FileInfo(file);

			if (fi.Exists)
			{
				var request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "HEAD";
				request.Timeout = 5000;

				using (var response = (HttpWebResponse)request.GetResponse())
				{
					if (response.ContentLength != fi.Length)
						return true;
					else
						return false;
				}
			}
			else
				return false;
		}
		catch (Exception ex)
		{
			if (!isBusy)
				MessageBox.Show("Could not reach the server." + Environment.NewLine + Environment.NewLine +
								"Check your internet connection." + Environment.NewLine + Environment.NewLine +
								"Error: " + ex.Message,
								"",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error,
								MessageBoxDefaultButton.Button1);
			return false;
		}
	}

	/// <summary>
	/// Check if a directory has no files or subdirectories
	/// </summary>
	public bool IsDirectoryEmpty(string path)
	{
		// EnumerateFileSystemEntries is lazy, so Any stops at the first entry instead of listing
		// the whole directory.
		return !Directory.EnumerateFileSystemEntries(path).Any();
	}

	/// <summary>
	/// delete the folder if it exists and create it empty
	/// </summary>
	/// <param name="path"></param>
	internal void DeleteTarget(string path)
	{
		// Whether or not path existed before, the result is an empty folder at path.
		if (Directory.Exists(path))
		{
			DeleteDirectoryRecursive(path);
		}

		Directory.CreateDirectory(path);
	}

	/// <summary>
	/// convert milliseconds to seconds
	/// </summary>
	public static double MillisecondsToSeconds(double milliseconds)
	{
		// Example: 1500 gives 1.5.
		return TimeSpan.FromMilliseconds(milliseconds).TotalSeconds;
	}

	/// <summary>
	/// check if a registry value exists
	/// </summary>
	/// <param name="key_name"></param>
	/// <param name="sub_key_name"></param>
	/// <param name="value_name"></param>
	/// <returns></returns>
	public static bool RegistryKeyExists(string key_name, string sub_key_name, string value_name)
	{
		RegistryKey registryKey = null;
		// Matching the hive name is case-insensitive. Only the local machine and current user
		// hives are accepted, and any other name throws.
		string hiveName = key_name.ToUpper();

		if (hiveName == "HKEY_LOCAL_MACHINE")
		{
			registryKey = Registry.LocalMachine.OpenSubKey(sub_key_name, false);
		}
		else if (hiveName == "HKEY_CURRENT_USER")
		{
			registryKey = Registry.CurrentUser.OpenSubKey(sub_key_name, false);
		}
		else
		{
			throw new InvalidOperationException("Unrecognized RegistryKey ");
		}

		// The subkey is opened read-only. A missing subkey leaves registryKey null and a missing value
		// reads as null, so both cases return false.
		using (registryKey)
		{
			return registryKey?.GetValue(value_name) != null;
		}
	}

	/// <summary>
	/// delete a folder with all its subfolders
	/// </summary>
	/// <param name="path"></param>
	public static void DeleteDirectoryRecursive(string path)
	{
		// Subfolders are deleted depth-first, before their parent.
		string[] dirs = System.IO.Directory.GetDirectories(path);

		for (int i = 0; i < dirs.Length; i++)
		{
			DeleteDirectoryRecursive(dirs[i]);
		}

		// After a short pause the delete is tried once. On an IO or access error it is retried
		// immediately, and a second failure propagates to the caller.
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

	/// <summary>
	/// clean subdirectories
	/// </summary>
	/// <param name="path"></param>
	private void ClearFolderContents(string path)
	{
		// Example: if Downloads holds Custom, Portable and Temp, Temp is deleted, Custom and
		// Portable are kept, and Downloads itself stays. Paths are matched by exact string
		// comparison with the startup path.
		string[] dirs = System.IO.Directory.GetDirectories(path);

		for (int i = 0; i < dirs.Length; i++)
		{
			string dir = dirs[i];
			if (dir != Application.StartupPath + @"\Downloads\Custom" && dir != Application.StartupPath + @"\Downloads\Portable")
			{
				ClearFolderContents(dir);
			}
		}

		// The Downloads root is never deleted, and files lying directly in it are not touched.
		if (path != Application.StartupPath + @"\Downloads")
		{
			// Uses the same single-retry deletion as DeleteDirectoryRecursive.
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
