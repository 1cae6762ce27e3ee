/*
 * Background-worker handlers that run the form's download follow-up steps: a DoWork method runs an
 * external tool or unpacks a zip archive off the UI thread, and the matching RunWorkerCompleted
 * handler cleans up files, launches the next program and resets the progress labels. Each
 * completion handler branches on isBusy2. When it is set, a failure is appended to logText and the
 * next step is triggered by clicking a form button instead of showing a dialog. When it is clear,
 * the user gets a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs when the backup worker ends. e.Error is checked first, so a failed worker skips the
	/// cleanup and launch steps entirely and only resets the UI.
	/// </summary>
	private void OnBackupCompleted3(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				// The existence check and the delete build their paths from different string keys,
				// and only the delete acts on the file.
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder));
				}
				SetLastWriteTime(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetPath), DateTime.Now);
				// When isBusy2 is set, the next step is chained by clicking startButton4 rather
				// than starting the installer here.
				if (isBusy2)
				{
					ClickButton(startButton4);
				}
				else
				{
					LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(2682989365u)), targetPath);
				}
				SetControlEnabled(startButton2, true);
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bw<string>(3906266664u));
				SetControlText(speedLabel, Module.bz<string>(977685612u));
				SetControlText(percentLabel, Module.bx<string>(4014005381u));
				if (isBusy2)
				{
					SetControlText(statusGroup, Module.bw<string>(3206015456u));
				}
				else
				{
					SetControlText(statusGroup, Module.bw<string>(3460655282u));
				}
			}
			catch (Exception ex)
			{
				// An exception from the delete, timestamp or launch calls is reported the same way
				// as a worker error, so startButton2 is re-enabled on every path.
				if (isBusy2)
				{
					SetControlEnabled(startButton2, true);
					logText = JoinThreeStrings(logText, Module.bv<string>(1328272731u), GetNewLine());
					ClickButton(startButton4);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				SetControlEnabled(startButton2, true);
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bv<string>(2727453637u));
				SetControlText(speedLabel, Module.bv<string>(2976502188u));
				SetControlText(percentLabel, Module.bu<string>(3292230584u));
				if (isBusy2)
				{
					SetControlText(statusGroup, Module.bv<string>(4146872061u));
				}
				else
				{
					SetControlText(statusGroup, Module.bw<string>(3460655282u));
				}
			}
			return;
		}
		// Only reached when the worker itself failed, since the success branch returns above.
		if (isBusy2)
		{
			SetControlEnabled(startButton2, true);
			logText = JoinThreeStrings(logText, Module.bv<string>(1328272731u), GetNewLine());
			ClickButton(startButton4);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		SetControlEnabled(startButton2, true);
		SetProgressValue(progressBar, 0);
		SetControlText(bytesLabel, Module.bv<string>(2727453637u));
		SetControlText(speedLabel, Module.bz<string>(977685612u));
		SetControlText(percentLabel, Module.bx<string>(4014005381u));
		if (isBusy2)
		{
			SetControlText(statusGroup, Module.bu<string>(2177644840u));
		}
		else
		{
			SetControlText(statusGroup, Module.bv<string>(499459183u));
		}
	}

	/// <summary>
	/// Copies a file within the startup folder, overwriting any existing copy. It then drives a
	/// hidden console process by writing two command lines to its standard input, waits for a named
	/// process to exit, and finally writes a two-line file. OnRestoreCompleted2 later starts that
	/// file by the same name key.
	/// </summary>
	private void RunAndLogProcess(object sender, DoWorkEventArgs e)
	{
		CopyFile(CombinePaths(GetStartupPath(), Module.bx<string>(794943761u)), CombinePaths(GetStartupPath(), Module.bx<string>(500610943u)), true);
		Process process = CreateProcess();
		SetProcessFileName(GetStartInfo(process), Module.bw<string>(3515328965u));
		SetCreateNoWindow(GetStartInfo(process), true);
		SetUseShellExecute(GetStartInfo(process), false);
		SetRedirectStandardOutput(GetStartInfo(process), true);
		SetRedirectStandardInput(GetStartInfo(process), true);
		StartProcess(process);
		// Output is redirected, so asynchronous reading is started before any input is written.
		process.BeginOutputReadLine();
		WriteTextLine(GetStandardInput(process), JoinThreeStrings(Module.bu<string>(283033114u), GetStartupPath(), Module.bw<string>(4215092772u)));
		WriteTextLine(GetStandardInput(process), CombinePaths(Module.bv<string>(3161665257u), BackupFileName));
		// The fixed five-second pause gives the commands time to start the watched process before
		// polling begins.
		SleepThread(5000);
		DateTime startTime = DateTime.Now;
		while (true)
		{
			DateTime now = DateTime.Now;
			TimeSpan elapsed = now.Subtract(startTime);
			// Seconds is only the seconds component of the span, but startTime is reset after each
			// check, so the span stays near two seconds. The effect is a poll every two seconds,
			// with 1 ms sleeps in between to avoid a hot spin.
			if (elapsed.Seconds >= 2)
			{
				if (!IsProcessRunning(Module.bx<string>(822598898u)))
				{
					break;
				}
				startTime = DateTime.Now;
			}
			else
			{
				SleepThread(1);
			}
		}
		// Close releases the Process handle without ending the child.
		process.Close();
		// The false argument overwrites the file rather than appending to it.
		using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.bu<string>(1631311536u), false))
		{
			streamWriter.WriteLine(Module.bw<string>(3209092114u) + Application.StartupPath + Module.bz<string>(3315389066u));
			// The second line is targetFolder, the same field OnBackupCompleted3 and
			// OnExtractCompleted9 use in their path and installer calls.
			streamWriter.WriteLine(targetFolder);
			streamWriter.Close();
		}
	}

	/// <summary>
	/// Runs when the restore worker ends. It mirrors OnBackupCompleted3 but uses BackupFileName,
	/// chains through cancelButton6 and re-enables startButton4.
	/// </summary>
	private void OnRestoreCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), BackupFileName)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1529621858u), BackupFileName));
				}
				SetLastWriteTime(CombinePaths(GetStartupPath(), Module.bu<string>(345929813u)), DateTime.Now);
				if (isBusy2)
				{
					ClickButton(cancelButton6);
				}
				else
				{
					// Outside isBusy2, it starts the file written at the end of RunAndLogProcess,
					// in a normal visible window.
					ProcessStartInfo processStartInfo = CreateProcessStartInfo();
					SetWindowStyle(processStartInfo, ProcessWindowStyle.Normal);
					SetProcessFileName(processStartInfo, CombinePaths(GetStartupPath(), Module.bu<string>(1631311536u)));
					StartProcess(processStartInfo);
				}
				SetControlEnabled(startButton4, true);
				if (isBusy2)
				{
					SetControlText(statusGroup, Module.bv<string>(4146872061u));
				}
				else
				{
					SetControlText(statusGroup, Module.bv<string>(499459183u));
				}
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bu<string>(2042685920u));
				SetControlText(speedLabel, Module.bv<string>(2976502188u));
				SetControlText(percentLabel, Module.bv<string>(735065229u));
			}
			catch (Exception ex)
			{
				// In isBusy2 mode an exception is only logged and the chain continues, so a batch
				// run is not stopped by a dialog.
				if (isBusy2)
				{
					SetControlEnabled(startButton4, true);
					logText = JoinThreeStrings(logText, Module.bu<string>(762444701u), GetNewLine());
					ClickButton(cancelButton6);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				SetControlEnabled(startButton4, true);
				if (isBusy2)
				{
					SetControlText(statusGroup, Module.bz<string>(3497605929u));
				}
				else
				{
					SetControlText(statusGroup, Module.bu<string>(2382046906u));
				}
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bz<string>(2412914257u));
				SetControlText(speedLabel, Module.bv<string>(2976502188u));
				SetControlText(percentLabel, Module.bw<string>(3635302000u));
			}
			return;
		}
		if (isBusy2)
		{
			SetControlEnabled(startButton4, true);
			logText = JoinThreeStrings(logText, Module.bx<string>(175575232u), GetNewLine());
			ClickButton(cancelButton6);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		SetControlEnabled(startButton4, true);
		if (isBusy2)
		{
			SetControlText(statusGroup, Module.bu<string>(2177644840u));
		}
		else
		{
			SetControlText(statusGroup, Module.bw<string>(3460655282u));
		}
		SetProgressValue(progressBar, 0);
		SetControlText(bytesLabel, Module.bz<string>(2412914257u));
		SetControlText(speedLabel, Module.bv<string>(2976502188u));
		SetControlText(percentLabel, Module.bx<string>(4014005381u));
	}

	/// <summary>
	/// Opens the archive named by fileName2 in the startup folder and extracts every entry into a
	/// fixed subfolder. The nested finally blocks are the expanded form of foreach and using: the
	/// enumerator and then the ZipFile are disposed even if an extraction throws. The exception
	/// itself still propagates and arrives as e.Error in OnExtractCompleted9.
	/// </summary>
	private void ExtractArchive9(object sender, DoWorkEventArgs e)
	{
		string archivePath = JoinThreeStrings(GetStartupPath(), Module.bx<string>(1010281591u), fileName2);
		string destination = CombinePaths(GetStartupPath(), Module.bv<string>(60768u));
		ZipFile zipFile = ReadZipFile(archivePath);
		try
		{
			IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
			try
			{
				while (MoveNextEntry(enumerator))
				{
					ExtractEntry(enumerator.Current, destination);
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

	private void OnExtractCompleted9(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetControlEnabled(Button75, true);
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1000735807u), fileName2)))
				{
					// The delete uses the same path key that ExtractArchive9 read the archive
					// from, so the downloaded zip is removed after it has been unpacked.
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1010281591u), fileName2));
				}
				// Timestamps are refreshed before launching, so the launched program sees the
				// current write time.
				TouchFiles(CombinePaths(GetStartupPath(), Module.bu<string>(1834986219u)));
				LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(1691637983u)), targetFolder);
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bz<string>(2412914257u));
				SetControlText(speedLabel, Module.bz<string>(977685612u));
				SetControlText(percentLabel, Module.bv<string>(735065229u));
				SetControlText(statusGroup, Module.bu<string>(2382046906u));
			}
			catch (Exception ex)
			{
				ShowMessage(GetExceptionMessage(ex));
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bv<string>(2727453637u));
				SetControlText(speedLabel, Module.bx<string>(3407628578u));
				SetControlText(percentLabel, Module.bx<string>(4014005381u));
				SetControlText(statusGroup, Module.bu<string>(2382046906u));
			}
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
			SetProgressValue(progressBar, 0);
			SetControlText(bytesLabel, Module.bv<string>(2727453637u));
			SetControlText(speedLabel, Module.bx<string>(3407628578u));
			SetControlText(percentLabel, Module.bv<string>(735065229u));
			SetControlText(statusGroup, Module.bz<string>(3077469875u));
			SetControlEnabled(Button75, true);
		}
	}

	/// <summary>
	/// Same open, extract-all and dispose sequence as ExtractArchive9, using a different archive
	/// prefix and a different destination folder under the startup path.
	/// </summary>
	private void ExtractPackage(object sender, DoWorkEventArgs e)
	{
		string archivePath = JoinThreeStrings(GetStartupPath(), Module.bw<string>(1222174836u), fileName2);
		string destination = CombinePaths(GetStartupPath(), Module.bx<string>(3853716667u));
		ZipFile zipFile = ReadZipFile(archivePath);
		try
		{
			IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
			try
			{
				while (MoveNextEntry(enumerator))
				{
					ExtractEntry(enumerator.Current, destination);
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
