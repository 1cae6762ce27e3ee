/*
 * Runs archive jobs on background workers and handles their completion for the download form. Each
 * DoWork method opens a zip file under the application's startup folder and extracts every entry
 * into a folder there. The completion handlers then rebuild the archive path from fileName2,
 * delete the archive if it exists and call TouchFiles on a folder. After that they either launch
 * an installer with targetFolder or, while isBusy2 is set, click a button to pass control on.
 * VerifyArchive sets a password on each entry before extracting, and BackupFolder also moves
 * extracted folders and files into place. All of these share fileName2, isBusy2, logText and the
 * progress and label controls, and every completion path resets the progress bar and the bytes,
 * speed, percent and message labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>
	/// GetError(e) splits the outcome three ways: success, an exception thrown by the follow-up
	/// steps (caught below), or an error carried in the worker's completion args. Under isBusy2
	/// each branch ends by clicking cancelButton7 instead of launching or showing a message, and
	/// the two failure branches also append a line to logText.
	/// </summary>
	private void OnBackupCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (this.GetError(e) == null)
		{
			try
			{
				this.SetControlEnabled(this.startButton5, true);
				// The delete runs only when the file exists, so a missing archive does not stop
				// the follow-up steps. Both paths are built by JoinThreeStrings as the startup
				// path, a Module string and fileName2.
				if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bw<string>(159617399u), this.fileName2)))
				{
					this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(1378138812u), this.fileName2));
				}
				this.TouchFiles(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(2530237776u)));
				// While isBusy2 is set the installer is not launched, and the click on
				// cancelButton7 runs that button's handler instead.
				if (this.isBusy2)
				{
					this.ClickButton(this.cancelButton7);
				}
				else
				{
					this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bv<string>(2064142536u)), this.targetFolder);
				}
				// Under isBusy2 the status label is left unchanged; only the progress bar and the
				// other labels below are reset.
				if (!this.isBusy2)
				{
					this.SetControlText(this.statusLabel, Module.bv<string>(3795488722u));
				}
				// These resets run in every branch, so no values from a finished run stay on
				// screen.
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bu<string>(2042685920u));
				this.SetControlText(this.speedLabel2, Module.bx<string>(3407628578u));
				this.SetControlText(this.percentLabel2, Module.bv<string>(735065229u));
				this.SetControlText(this.messageLabel, "");
			}
			catch (Exception ex)
			{
				// Any exception from the delete, TouchFiles or the launch ends up here. When busy,
				// it records a line in logText and moves on through cancelButton7 instead of
				// showing the exception message.
				if (this.isBusy2)
				{
					this.SetControlEnabled(this.startButton5, true);
					this.logText = this.JoinThreeStrings(this.logText, Module.bu<string>(4118325810u), this.GetNewLine());
					this.ClickButton(this.cancelButton7);
				}
				else
				{
					this.ShowMessage(this.GetExceptionMessage(ex));
				}
				if (!this.isBusy2)
				{
					this.SetControlText(this.statusLabel, Module.bv<string>(3795488722u));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bw<string>(3906266664u));
				this.SetControlText(this.speedLabel2, Module.bx<string>(3407628578u));
				this.SetControlText(this.percentLabel2, Module.bz<string>(2327165145u));
				this.SetControlText(this.messageLabel, "");
			}
		}
		else
		{
			// The worker itself failed, so nothing is deleted or launched. startButton5 is enabled
			// again at the end whether or not isBusy2 is set.
			if (this.isBusy2)
			{
				this.SetControlEnabled(this.startButton5, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bx<string>(1267154495u), this.GetNewLine());
				this.ClickButton(this.cancelButton7);
			}
			else
			{
				this.ShowMessage(this.GetExceptionMessage(this.GetError(e)));
			}
			if (!this.isBusy2)
			{
				this.SetControlText(this.statusLabel, Module.bw<string>(2628595181u));
			}
			this.SetProgressValue(this.progressBar2, 0);
			this.SetControlText(this.bytesLabel2, Module.bx<string>(2184809037u));
			this.SetControlText(this.speedLabel2, Module.bu<string>(4017749183u));
			this.SetControlText(this.percentLabel2, Module.bu<string>(3292230584u));
			this.SetControlText(this.messageLabel, "");
			this.SetControlEnabled(this.startButton5, true);
		}
	}

	/// <summary>
	/// Extracts every entry of the archive into one folder under the startup path. The nested
	/// finally blocks dispose the enumerator and then the ZipFile even if an extraction throws.
	/// Such an exception still leaves DoWork, so the worker hands it to the completion handler in
	/// its event args.
	/// </summary>
	private void RestoreArchive(object sender, DoWorkEventArgs e)
	{
		string archivePath = this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(1236956690u), this.fileName2);
		string destination = this.CombinePaths(this.GetStartupPath(), Module.bw<string>(2947122037u));
		ZipFile zipFile = this.ReadZipFile(archivePath);
		try
		{
			IEnumerator<ZipEntry> enumerator = this.GetZipEntries(zipFile);
			try
			{
				while (this.MoveNextEntry(enumerator))
				{
					this.ExtractEntry(enumerator.Current, destination);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					this.DisposeResource(enumerator);
				}
			}
		}
		finally
		{
			if (zipFile != null)
			{
				this.DisposeResource(zipFile);
			}
		}
	}

	/// <summary>
	/// Uses the same three branches as OnBackupCompleted2, with its own Module lookups for the
	/// paths, the status text and the label texts.
	/// </summary>
	private void OnRestoreCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (this.GetError(e) == null)
		{
			try
			{
				this.SetControlEnabled(this.startButton5, true);
				if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(1236956690u), this.fileName2)))
				{
					this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bu<string>(1453581007u), this.fileName2));
				}
				this.TouchFiles(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(3034436621u)));
				if (this.isBusy2)
				{
					this.ClickButton(this.cancelButton7);
				}
				else
				{
					this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(4015567034u)), this.targetFolder);
				}
				if (!this.isBusy2)
				{
					this.SetControlText(this.statusLabel, Module.bw<string>(2628595181u));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bz<string>(2412914257u));
				this.SetControlText(this.speedLabel2, Module.bz<string>(977685612u));
				this.SetControlText(this.percentLabel2, Module.bx<string>(4014005381u));
				this.SetControlText(this.messageLabel, "");
			}
			catch (Exception ex)
			{
				if (this.isBusy2)
				{
					this.SetControlEnabled(this.startButton5, true);
					this.logText = this.JoinThreeStrings(this.logText, Module.bu<string>(4118325810u), this.GetNewLine());
					this.ClickButton(this.cancelButton7);
				}
				else
				{
					this.ShowMessage(this.GetExceptionMessage(ex));
				}
				if (!this.isBusy2)
				{
					this.SetControlText(this.statusLabel, Module.bx<string>(4229465176u));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bx<string>(2184809037u));
				this.SetControlText(this.speedLabel2, Module.bw<string>(984818023u));
				this.SetControlText(this.percentLabel2, Module.bw<string>(3635302000u));
				this.SetControlText(this.messageLabel, "");
			}
		}
		else
		{
			if (this.isBusy2)
			{
				this.SetControlEnabled(this.startButton5, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bw<string>(334028730u), this.GetNewLine());
				this.ClickButton(this.cancelButton7);
			}
			else
			{
				this.ShowMessage(this.GetExceptionMessage(this.GetError(e)));
			}
			if (!this.isBusy2)
			{
				this.SetControlText(this.statusLabel, Module.bx<string>(4229465176u));
			}
			this.SetProgressValue(this.progressBar2, 0);
			this.SetControlText(this.bytesLabel2, Module.bx<string>(2184809037u));
			this.SetControlText(this.speedLabel2, Module.bz<string>(977685612u));
			this.SetControlText(this.percentLabel2, Module.bz<string>(2327165145u));
			this.SetControlText(this.messageLabel, "");
			this.SetControlEnabled(this.startButton5, true);
		}
	}

	/// <summary>
	/// Works like RestoreArchive, except that SetPassword gives each entry a password from a Module
	/// lookup before it is extracted. The password is set per entry inside the loop rather than
	/// once on the ZipFile.
	/// </summary>
	private void VerifyArchive(object sender, DoWorkEventArgs e)
	{
		string archivePath = this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(2552790349u), this.fileName2);
		string destination = this.CombinePaths(this.GetStartupPath(), Module.bu<string>(1494170467u));
		ZipFile zipFile = this.ReadZipFile(archivePath);
		try
		{
			IEnumerator<ZipEntry> enumerator = this.GetZipEntries(zipFile);
			try
			{
				while (this.MoveNextEntry(enumerator))
				{
					ZipEntry entry = enumerator.Current;
					this.SetPassword(entry, Module.bw<string>(2301544512u));
					this.ExtractEntry(entry, destination);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					this.DisposeResource(enumerator);
				}
			}
		}
		finally
		{
			if (zipFile != null)
			{
				this.DisposeResource(zipFile);
			}
		}
	}

	/// <summary>
	/// Follows the same success, caught-failure and worker-failure branches as the other handlers.
	/// Here cancelButton7 is the control that gets enabled and Button96 the one that gets clicked,
	/// where the other handlers use startButton5 and cancelButton7.
	/// </summary>
	private void OnVerifyCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (this.GetError(e) == null)
		{
			try
			{
				this.SetControlEnabled(this.cancelButton7, true);
				if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bu<string>(1458333408u), this.fileName2)))
				{
					this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(2552790349u), this.fileName2));
				}
				this.TouchFiles(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(3179299022u)));
				if (this.isBusy2)
				{
					this.ClickButton(this.Button96);
				}
				else
				{
					this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bz<string>(3866344408u)), this.targetFolder);
				}
				if (!this.isBusy2)
				{
					this.SetControlText(this.statusLabel, Module.bz<string>(1941322970u));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bz<string>(2412914257u));
				this.SetControlText(this.speedLabel2, Module.bv<string>(2976502188u));
				this.SetControlText(this.percentLabel2, Module.bv<string>(735065229u));
				this.SetControlText(this.messageLabel, "");
			}
			catch (Exception ex)
			{
				if (this.isBusy2)
				{
					this.SetControlEnabled(this.cancelButton7, true);
					this.logText = this.JoinThreeStrings(this.logText, Module.bz<string>(931575284u), this.GetNewLine());
					this.ClickButton(this.Button96);
				}
				else
				{
					this.ShowMessage(this.GetExceptionMessage(ex));
				}
				if (!this.isBusy2)
				{
					this.SetControlText(this.statusLabel, Module.bz<string>(1941322970u));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bw<string>(3906266664u));
				this.SetControlText(this.speedLabel2, Module.bu<string>(4017749183u));
				this.SetControlText(this.percentLabel2, Module.bv<string>(735065229u));
				this.SetControlText(this.messageLabel, "");
			}
		}
		else
		{
			if (this.isBusy2)
			{
				this.SetControlEnabled(this.cancelButton7, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bu<string>(387974039u), this.GetNewLine());
				this.ClickButton(this.Button96);
			}
			else
			{
				this.ShowMessage(this.GetExceptionMessage(this.GetError(e)));
			}
			if (!this.isBusy2)
			{
				this.SetControlText(this.statusLabel, Module.bz<string>(1941322970u));
			}
			this.SetProgressValue(this.progressBar2, 0);
			this.SetControlText(this.bytesLabel2, Module.bx<string>(2184809037u));
			this.SetControlText(this.speedLabel2, Module.bv<string>(2976502188u));
			this.SetControlText(this.percentLabel2, Module.bv<string>(735065229u));
			this.SetControlText(this.messageLabel, "");
			this.SetControlEnabled(this.cancelButton7, true);
		}
	}

	/// <summary>
	/// Extracts the archive as RestoreArchive does, then rearranges the result. Subfolders of one
	/// folder are moved into a target folder, and files in that target that match two search
	/// patterns are moved to two further locations. The order matters because the file listing
	/// reads the folder the directories have just been moved into.
	/// </summary>
	private void BackupFolder(object sender, DoWorkEventArgs e)
	{
		string archivePath = this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(4007126395u), this.fileName2);
		string destination = this.CombinePaths(this.GetStartupPath(), Module.bx<string>(3108837477u));
		ZipFile zipFile = this.ReadZipFile(archivePath);
		try
		{
			IEnumerator<ZipEntry> enumerator = this.GetZipEntries(zipFile);
			try
			{
				while (this.MoveNextEntry(enumerator))
				{
					this.ExtractEntry(enumerator.Current, destination);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					this.DisposeResource(enumerator);
				}
			}
		}
		finally
		{
			if (zipFile != null)
			{
				this.DisposeResource(zipFile);
			}
		}
		// The directory list is taken once before any move, so the loop runs over a fixed array
		// even as folders are moved.
		DirectoryInfo[] directories = this.GetDirectories(this.CreateDirectoryInfo(this.CombinePaths(this.GetStartupPath(), Module.bz<string>(3684127545u))));
		for (int i = 0; i < directories.Length; i++)
		{
			DirectoryInfo directory = directories[i];
			// ConcatenateObjects builds each source from the startup path, a Module string and the
			// DirectoryInfo object itself. Every directory is given the same destination path.
			this.MoveDirectory(this.ConcatenateObjects(this.GetStartupPath(), Module.bz<string>(213426471u), directory), this.CombinePaths(this.GetStartupPath(), Module.bu<string>(468425576u)));
		}
		// This uses the same Module lookup as the move destination above, so folder is the place
		// that received the moved directories.
		DirectoryInfo folder = this.CreateDirectoryInfo(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(468425576u)));
		// GetFilesMatching filters the folder by a pattern. When nothing matches, the array is
		// empty and the loop does not run.
		FileInfo[] files = this.GetFilesMatching(folder, Module.bw<string>(18578532u));
		for (int j = 0; j < files.Length; j++)
		{
			FileInfo file = files[j];
			this.MoveFile(this.ConcatenateObjects(this.GetStartupPath(), Module.bw<string>(2030579848u), file), this.CombinePaths(this.GetStartupPath(), Module.bu<string>(2098648069u)));
		}
		// The listing is repeated on the same folder with a second pattern, after the first batch
		// has been moved, and its matches go to a different destination lookup.
		files = this.GetFilesMatching(folder, Module.bv<string>(627961158u));
		for (int k = 0; k < files.Length; k++)
		{
			FileInfo file2 = files[k];
			this.MoveFile(this.ConcatenateObjects(this.GetStartupPath(), Module.bx<string>(1954946989u), file2), this.CombinePaths(this.GetStartupPath(), Module.bx<string>(2492394739u)));
		}
	}
}
