/*
 * Helpers for the download form that read one property from a WMI query, test whether any running
 * process name contains a given text, and test whether a file can be opened exclusively; they
 * share no state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Windows.Forms;
using wTfGKtmQssdXyRIrtOvzYEXMHUcl;

public partial class DownloadForm : Form
{
	private static string ReadWmiValue()
	{
		string result = string.Empty;
		ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementObjectSearcher(Module.bw<string>(3446964070u)).Get().GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				// Each match overwrites result, so the value comes from the last object returned,
				// or stays empty when the query returns none.
				result = Convert.ToString(((ManagementObject)enumerator.Current)[Module.bw<string>(3508465674u)]);
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		return result;
	}

	private static bool IsProcessRunning(string processName)
	{
		Process[] processes = Process.GetProcesses();
		for (int num = 0; num < processes.Length; num++)
		{
			// A case-sensitive substring test, so "note" also matches "notepad".
			if (processes[num].ProcessName.Contains(processName))
			{
				return true;
			}
		}
		return false;
	}

	protected virtual bool IsFileLocked(FileInfo fileName)
	{
		FileStream fileStream = null;
		try
		{
			fileStream = fileName.Open(FileMode.Open, FileAccess.Read, FileShare.None);
		}
		catch (IOException)
		{
			// A missing file also lands here, since FileNotFoundException derives from
			// IOException.
			return true;
		}
		finally
		{
			if (fileStream != null)
			{
				// Closing the handle keeps the check itself from leaving the file locked.
				fileStream.Dispose();
			}
		}
		return false;
	}
}
