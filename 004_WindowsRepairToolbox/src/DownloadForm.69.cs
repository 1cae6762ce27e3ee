/*
 * Handlers for background work that unpacks a zip archive and for the completion of that kind of
 * work; their argument types are those of BackgroundWorker's DoWork and RunWorkerCompleted events.
 * ExtractArchive4 opens an archive under the startup path with DotNetZip, writes every entry to a
 * target path and then moves a file. Any exception it throws reaches a completion handler through
 * GetError(e). Each completion handler then takes one of two paths. On success it re-enables a
 * toggle button, deletes a file if present, touches a directory's files and launches a file; on
 * failure it shows the error. Both paths blank the status, bytes, speed, percent and message
 * labels and set progressBar2 to 0, so the form returns to idle either way.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Re-enables ToggleButton13 inside the try on success, and only after the reset on the error
	/// path.
	/// </summary>
	private void OnUnpackCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// A null error means the worker returned without throwing, so the follow-up file steps
		// run.
		if (GetError(e) == null)
		{
			try
			{
				// The OS bitness check picks a branch; each branch loads config, re-enables the
				// button, removes an existing file, touches a directory and launches a file with
				// the shared fileName field.
				if (Is64BitOperatingSystem())
				{
					LoadConfigFields("");
					SetControlEnabled(ToggleButton13, true);
					// Checking existence first means DeleteFile is only called when the file is
					// there.
					if (FileExists(ConcatStrings(GetStartupPath(), "")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), ""));
					}
					TouchFilesInDirectory(ConcatStrings(GetStartupPath(), ""));
					LaunchFile(ConcatStrings(GetStartupPath(), ""), fileName);
					// Resets the progress display to its idle state once the launch call has
					// returned.
					SetControlText(statusLabel4, "");
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, "");
					SetControlText(speedLabel2, "");
					SetControlText(percentLabel2, "");
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfigFields("");
					SetControlEnabled(ToggleButton13, true);
					if (FileExists(ConcatStrings(GetStartupPath(), "")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), ""));
					}
					TouchFilesInDirectory(ConcatStrings(GetStartupPath(), ""));
					LaunchFile(ConcatStrings(GetStartupPath(), ""), fileName);
					SetControlText(statusLabel4, "");
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, "");
					SetControlText(speedLabel2, "");
					SetControlText(percentLabel2, "");
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// Exceptions from the follow-up steps go to an OK message box with a Hand icon,
				// and the display is then reset so the form stays usable.
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetControlText(statusLabel4, "");
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, "");
				SetControlText(speedLabel2, "");
				SetControlText(percentLabel2, "");
				SetControlText(messageLabel, "");
			}
			// Returning here keeps the error path below from also running.
			return;
		}
		// Error path: shows the worker's exception message, resets the display and re-enables the
		// button last.
		ShowMessage(GetExceptionMessage(GetError(e)));
		SetControlText(statusLabel4, "");
		SetProgressValue(progressBar2, 0);
		SetControlText(bytesLabel2, "");
		SetControlText(speedLabel2, "");
		SetControlText(percentLabel2, "");
		SetControlText(messageLabel, "");
		SetControlEnabled(ToggleButton13, true);
	}

	/// <summary>
	/// Same flow as OnUnpackCompleted for ToggleButton26, but with no OS branch.
	/// </summary>
	private void OnInstallCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetControlEnabled(ToggleButton26, true);
				if (FileExists(ConcatStrings(GetStartupPath(), "")))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), ""));
				}
				TouchFilesInDirectory(ConcatStrings(GetStartupPath(), ""));
				LaunchFile(ConcatStrings(GetStartupPath(), ""), fileName);
				SetControlText(statusLabel4, "");
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, "");
				SetControlText(speedLabel2, "");
				SetControlText(percentLabel2, "");
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetControlText(statusLabel4, "");
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, "");
				SetControlText(speedLabel2, "");
				SetControlText(percentLabel2, "");
				SetControlText(messageLabel, "");
			}
			return;
		}
		ShowMessage(GetExceptionMessage(GetError(e)));
		SetControlText(statusLabel4, "");
		SetProgressValue(progressBar2, 0);
		SetControlText(bytesLabel2, "");
		SetControlText(speedLabel2, "");
		// Only this error path writes to logText, appending a string and a newline, so each
		// failure adds one line.
		logText = ConcatThreeStrings(logText, "", GetNewLine());
		SetControlText(percentLabel2, "");
		SetControlText(messageLabel, "");
		SetControlEnabled(ToggleButton26, true);
	}

	/// <summary>
	/// Any exception here propagates out of the handler and becomes the error its completion
	/// handler reads.
	/// </summary>
	private void ExtractArchive4(object sender, DoWorkEventArgs e)
	{
		if (Is64BitOperatingSystem())
		{
			LoadConfigFields("dpinst.exe ran");
			string path = ConcatStrings(GetStartupPath(), "driver");
			// On 64-bit systems entries go to the "DriversFromBundleM.zip" path; the other branch
			// uses a different target.
			string text = ConcatStrings(GetStartupPath(), "DriversFromBundleM.zip");
			ZipFile zip = OpenZipFile(path);
			try
			{
				// The nested try/finally blocks dispose the enumerator and then the archive even
				// when an extraction throws.
				IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zip);
				try
				{
					while (MoveNextItem(enumerator))
					{
						ExtractEntry(enumerator.Current, text);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeObject(enumerator);
					}
				}
			}
			finally
			{
				if (zip != null)
				{
					DisposeObject(zip);
				}
			}
			// The move runs only after every entry has been extracted; the return skips the second
			// branch.
			MoveFile(ConcatStrings(GetStartupPath(), ""), ConcatStrings(GetStartupPath(), ""));
			return;
		}
		// Branch for systems that are not 64-bit; same extraction loop with its own target path.
		LoadConfigFields("Missing 'driver' directory");
		string archivePath = ConcatStrings(GetStartupPath(), "driver");
		string targetPath = ConcatStrings(GetStartupPath(), "");
		ZipFile archive = OpenZipFile(archivePath);
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(archive);
			try
			{
				while (MoveNextItem(entries))
				{
					ExtractEntry(entries.Current, targetPath);
				}
			}
			finally
			{
				if (entries != null)
				{
					DisposeObject(entries);
				}
			}
		}
		finally
		{
			if (archive != null)
			{
				DisposeObject(archive);
			}
		}
		MoveFile(ConcatStrings(GetStartupPath(), ""), ConcatStrings(GetStartupPath(), ""));
	}

	/// <summary>
	/// Completion handler with the same shape, controlling ToggleButton18.
	/// </summary>
	private void OnFinalizeCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitOperatingSystem())
				{
					LoadConfigFields("dpinst.exe ran");
					SetControlEnabled(ToggleButton18, true);
					if (FileExists(ConcatStrings(GetStartupPath(), "driver\\last_use.txt")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), ""));
					}
					TouchFilesInDirectory(ConcatStrings(GetStartupPath(), "DriversFromBundleM.zip"));
					// Unlike the other handlers, this one passes an empty string rather than
					// fileName as the second argument.
					LaunchFile(ConcatStrings(GetStartupPath(), ""), "");
					SetControlText(statusLabel4, "");
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, "");
					SetControlText(speedLabel2, "");
					SetControlText(percentLabel2, "");
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfigFields("Missing 'driver' directory");
					SetControlEnabled(ToggleButton18, true);
					if (FileExists(ConcatStrings(GetStartupPath(), "")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), "driver"));
					}
					TouchFilesInDirectory(ConcatStrings(GetStartupPath(), ""));
					LaunchFile(ConcatStrings(GetStartupPath(), ""), "");
					SetControlText(statusLabel4, "");
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, "");
					SetControlText(speedLabel2, "");
					SetControlText(percentLabel2, "");
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetControlText(statusLabel4, "");
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, "");
				SetControlText(speedLabel2, "");
				SetControlText(percentLabel2, "");
				SetControlText(messageLabel, "");
			}
			return;
		}
		// Error path; ToggleButton18 is re-enabled only after the display is cleared.
		ShowMessage(GetExceptionMessage(GetError(e)));
		SetControlText(statusLabel4, "");
		SetProgressValue(progressBar2, 0);
		SetControlText(bytesLabel2, "");
		SetControlText(speedLabel2, "");
		SetControlText(percentLabel2, "");
		SetControlText(messageLabel, "");
		SetControlEnabled(ToggleButton18, true);
	}
}
