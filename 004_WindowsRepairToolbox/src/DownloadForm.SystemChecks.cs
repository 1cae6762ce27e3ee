/*
 * Holds standalone checks used by the download window and a routine that turns its disabled
 * buttons back on. The static checks read the system: the OS version, values under HKLM registry
 * keys, the first object returned by a management query, and the names of running processes. None
 * of them share state, so they can be called in any order. IsFileLocked tries an exclusive open to
 * learn whether a file is in use.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Windows.Forms;
using Microsoft.Win32;

public partial class DownloadForm : Form
	{
		/// <summary>
		/// Returns true only on the NT platform with version 6.2 or a later 6.x minor. For example,
		/// 6.3 gives true, while 6.1 gives false, and so does 10.0 because its major is not 6. Any
		/// non-NT platform returns false without looking at the version.
		/// </summary>
		private static bool IsWindows8Or81()
		{
            OperatingSystem os = Environment.OSVersion;
			if (os.Platform == PlatformID.Win32NT)
			{
				return ((os.Version.Major == 6) && (os.Version.Minor >= 2));
			}
			return false;
		}

		/// <summary>
		/// Opens the HKLM subkey named by GetCurrentVersion and compares its GetProductName value
		/// as text against GetValue. A missing subkey or a mismatch yields false. A match yields
		/// the opposite of HasVmRegistryEntries, so the result is true only when the value matches
		/// and that second check fails.
		/// </summary>
		private static bool HasSuspiciousRegistryKeys()
		{
			RegistryKey key = Registry.LocalMachine;
            key = key.OpenSubKey(GetCurrentVersion());
			if (key == null)
			{
			    return false;
			}
            using (key)
            if (StringEquals(ObjectToText(key.GetValue(GetProductName())), GetValue()))
            {
			    return !HasVmRegistryEntries();
            }
			return false;
		}

		/// <summary>
		/// All five conditions must hold for true: the subkey opens, both RegistryKeyExists calls
		/// succeed, and both values read from the subkey match their expected text. They are
		/// checked in order, stopping at the first failure.
		/// </summary>
		private static bool HasVmRegistryEntries()
		{
			RegistryKey key = Registry.LocalMachine;
            key = key.OpenSubKey(GetSServerProductOptions());
			if (key == null)
			{
			    return false;
			}
            using (key)
            {
			if (!RegistryKeyExists(GetSServerKeyRoot(), GetSServerProductOptions(), GetSServerKeyName()))
			{
			    return false;
			}
			if (!RegistryKeyExists(GetSServerAltRoot(), GetSServerAltPath(), GetSServerAltName()))
			{
			    return false;
			}
            // Both values are fetched before either comparison, and each is turned into text by
            // ObjectToText before StringEquals sees it.
            object serverValue = key.GetValue(GetSServerValueName());
            object systemType = key.GetValue(GetSServerSystemType());

            if (!StringEquals(ObjectToText(serverValue), GetSServerValue()))
            {
			    return false;
			}
			return StringEquals(ObjectToText(systemType), GetSServerSystemValue());
            }
		}

		/// <summary>
		/// Runs the disk query and returns the chosen property of the first object only, converted
		/// to text. If the query yields no objects, the result stays the empty string.
		/// </summary>
		private static string GetWmiPropertyValue()
		{
			string serial = string.Empty;
			ManagementObjectSearcher searcher = CreateManagementSearcher(GetDiskQuery());
			ManagementObjectCollection results = GetManagementObjects(searcher);
			ManagementObjectCollection.ManagementObjectEnumerator disks = GetManagementEnumerator(results);
			try
			{
				while (MoveNextManagement(disks))
				{
					serial = ObjectToText(GetManagementProperty((ManagementObject)GetManagementCurrent(disks), GetDiskProperty()));
					// Leaving after the first object means later results are never read.
					break;
				}
			}
			finally
			{
				// The finally disposes the enumerator even when reading the property throws, so
				// the query's resources are released on every path.
				if (disks != null)
				{
					DisposeObject(disks);
				}
				DisposeObject(results);
				DisposeObject(searcher);
			}
			return serial;
		}

		/// <summary>
		/// Walks the process list and returns true at the first process whose name passes
		/// StringContains with the given text. An empty list, or no match, returns false. A process
		/// that has ended since the listing has no name to read and is passed over.
		/// </summary>
		private static bool IsProcessRunning(string processName)
		{
			Process[] processes = GetAllProcesses();
			for (int i = 0; i < processes.Length; i++)
			{
				try
				{
					if (StringContains(GetProcessName(processes[i]), processName))
					{
						return true;
					}
				}
				catch (InvalidOperationException)
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Opens the file for reading with FileShare.None, which fails while any other handle has
		/// it open. Any IOException, including subclasses such as FileNotFoundException, is
		/// reported as locked. Other exception types are not caught and reach the caller. The
		/// answer holds only for the moment of the call.
		/// </summary>
		protected virtual bool IsFileLocked(FileInfo inFile)
		{
			FileStream stream = null;
			try
			{
				stream = OpenFileStream(inFile, FileMode.Open, FileAccess.Read, FileShare.None);
			}
			catch (IOException)
			{
				return true;
			}
			finally
			{
				// A successful open is closed right away, so the check itself never keeps the file
				// held.
				if (stream != null)
				{
					CloseStream(stream);
				}
			}
			return false;
		}

		/// <summary>
		/// Runs the update for each button group in a fixed sequence, each call handling its own
		/// set of controls.
		/// </summary>
		private void RefreshButtonStates()
		{
			UpdateButtonStates();
			UpdateMainButtonStates();
			UpdateSecondaryButtonStates();
			UpdateTertiaryButtonStates();
			UpdateToolStripButtonStates();
		}

		/// <summary>
		/// Enables every listed button that is currently disabled and leaves enabled ones alone. It
		/// never disables anything, so calling it again has no further effect. The checks are
		/// independent, so their order does not matter.
		/// </summary>
		private void UpdateButtonStates()
		{
	        if (!IsControlEnabled(retryButton2))
	        {
	            SetControlEnabled(retryButton2, true);
	        }
	        if (!IsControlEnabled(MinimizeButton))
	        {
	            SetControlEnabled(MinimizeButton, true);
	        }
	        if (!IsControlEnabled(startButton7))
	        {
	            SetControlEnabled(startButton7, true);
	        }
	        if (!IsControlEnabled(DonateButton))
	        {
	            SetControlEnabled(DonateButton, true);
	        }
	        if (!IsControlEnabled(closeButton4))
	        {
	            SetControlEnabled(closeButton4, true);
	        }
	        if (!IsControlEnabled(TrayButton))
	        {
	            SetControlEnabled(TrayButton, true);
	        }
	        if (!IsControlEnabled(StartButton))
	        {
	            SetControlEnabled(StartButton, true);
	        }
	        // ActionButton here and actionButton further down are separate fields that differ only
	        // in case, so each needs its own entry.
	        if (!IsControlEnabled(ActionButton))
	        {
	            SetControlEnabled(ActionButton, true);
	        }
	        if (!IsControlEnabled(cancelButton4))
	        {
	            SetControlEnabled(cancelButton4, true);
	        }
	        if (!IsControlEnabled(LatencyTestButton))
	        {
	            SetControlEnabled(LatencyTestButton, true);
	        }
	        if (!IsControlEnabled(BandwidthTestButton))
	        {
	            SetControlEnabled(BandwidthTestButton, true);
	        }
	        if (!IsControlEnabled(closeButton3))
	        {
	            SetControlEnabled(closeButton3, true);
	        }
	        if (!IsControlEnabled(ListMoveDownButton))
	        {
	            SetControlEnabled(ListMoveDownButton, true);
	        }
	        if (!IsControlEnabled(LockButton))
	        {
	            SetControlEnabled(LockButton, true);
	        }
	        if (!IsControlEnabled(CameraSnapshotButton))
	        {
	            SetControlEnabled(CameraSnapshotButton, true);
	        }
	        if (!IsControlEnabled(ListFilterButton))
	        {
	            SetControlEnabled(ListFilterButton, true);
	        }
	        if (!IsControlEnabled(ShutdownSnoozeButton))
	        {
	            SetControlEnabled(ShutdownSnoozeButton, true);
	        }
	        if (!IsControlEnabled(ForumButton))
	        {
	            SetControlEnabled(ForumButton, true);
	        }
	        if (!IsControlEnabled(cancelButton6))
	        {
	            SetControlEnabled(cancelButton6, true);
	        }
	        if (!IsControlEnabled(installButton))
	        {
	            SetControlEnabled(installButton, true);
	        }
	        if (!IsControlEnabled(startButton2))
	        {
	            SetControlEnabled(startButton2, true);
	        }
	        if (!IsControlEnabled(closeButton5))
	        {
	            SetControlEnabled(closeButton5, true);
	        }
	        if (!IsControlEnabled(ReportBugButton))
	        {
	            SetControlEnabled(ReportBugButton, true);
	        }
	        if (!IsControlEnabled(SleepButton))
	        {
	            SetControlEnabled(SleepButton, true);
	        }
	        if (!IsControlEnabled(NotifyCloseButton))
	        {
	            SetControlEnabled(NotifyCloseButton, true);
	        }
	        if (!IsControlEnabled(ShutdownConfirmButton))
	        {
	            SetControlEnabled(ShutdownConfirmButton, true);
	        }
	        if (!IsControlEnabled(ListMoveUpButton))
	        {
	            SetControlEnabled(ListMoveUpButton, true);
	        }
	        if (!IsControlEnabled(ShutdownDelayButton))
	        {
	            SetControlEnabled(ShutdownDelayButton, true);
	        }
	        if (!IsControlEnabled(LogOffButton))
	        {
	            SetControlEnabled(LogOffButton, true);
	        }
	        if (!IsControlEnabled(ListSortButton))
	        {
	            SetControlEnabled(ListSortButton, true);
	        }
	        if (!IsControlEnabled(ShutdownClearButton))
	        {
	            SetControlEnabled(ShutdownClearButton, true);
	        }
	        // closeButton and CloseButton below are likewise two distinct fields.
	        if (!IsControlEnabled(closeButton))
	        {
	            SetControlEnabled(closeButton, true);
	        }
	        if (!IsControlEnabled(CloseButton))
	        {
	            SetControlEnabled(CloseButton, true);
	        }
	        if (!IsControlEnabled(cancelButton2))
	        {
	            SetControlEnabled(cancelButton2, true);
	        }
	        if (!IsControlEnabled(cancelButton13))
	        {
	            SetControlEnabled(cancelButton13, true);
	        }
	        if (!IsControlEnabled(AlarmTestButton))
	        {
	            SetControlEnabled(AlarmTestButton, true);
	        }
	        if (!IsControlEnabled(PortScanButton))
	        {
	            SetControlEnabled(PortScanButton, true);
	        }
	        if (!IsControlEnabled(startButton9))
	        {
	            SetControlEnabled(startButton9, true);
	        }
	        if (!IsControlEnabled(startButton5))
	        {
	            SetControlEnabled(startButton5, true);
	        }
	        if (!IsControlEnabled(WikiButton))
	        {
	            SetControlEnabled(WikiButton, true);
	        }
	        if (!IsControlEnabled(startButton4))
	        {
	            SetControlEnabled(startButton4, true);
	        }
	        if (!IsControlEnabled(cancelButton3))
	        {
	            SetControlEnabled(cancelButton3, true);
	        }
	        if (!IsControlEnabled(ShutdownScheduleButton))
	        {
	            SetControlEnabled(ShutdownScheduleButton, true);
	        }
	        if (!IsControlEnabled(ShareButton))
	        {
	            SetControlEnabled(ShareButton, true);
	        }
	        if (!IsControlEnabled(NotifyMuteButton))
	        {
	            SetControlEnabled(NotifyMuteButton, true);
	        }
	        if (!IsControlEnabled(SpeedTestButton))
	        {
	            SetControlEnabled(SpeedTestButton, true);
	        }
	        if (!IsControlEnabled(ShutdownHistoryButton))
	        {
	            SetControlEnabled(ShutdownHistoryButton, true);
	        }
	        if (!IsControlEnabled(retryButton))
	        {
	            SetControlEnabled(retryButton, true);
	        }
	        if (!IsControlEnabled(cancelButton7))
	        {
	            SetControlEnabled(cancelButton7, true);
	        }
	        if (!IsControlEnabled(cancelButton11))
	        {
	            SetControlEnabled(cancelButton11, true);
	        }
	        if (!IsControlEnabled(actionButton))
	        {
	            SetControlEnabled(actionButton, true);
	        }
	        if (!IsControlEnabled(cancelButton5))
	        {
	            SetControlEnabled(cancelButton5, true);
	        }
	        if (!IsControlEnabled(startButton8))
	        {
	            SetControlEnabled(startButton8, true);
	        }
	        if (!IsControlEnabled(ExportButton))
	        {
	            SetControlEnabled(ExportButton, true);
	        }
	        // stopButton is the last control covered. A button added to the form is re-enabled
	        // here only if it gets its own check.
	        if (!IsControlEnabled(stopButton))
	        {
	            SetControlEnabled(stopButton, true);
	        }
		}
	}
