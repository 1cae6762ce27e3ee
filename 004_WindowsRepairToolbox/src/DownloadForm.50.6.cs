/*
 * Finishes downloaded tool packages: two background-worker DoWork methods unpack a zip from the
 * startup folder into a subfolder, and three completion handlers react once a worker is done. Each
 * extraction checks every entry's resolved path with EntryStaysInFolder and throws before writing
 * anything that would land outside the target folder. On success a completion handler loads a
 * config chosen by Is64BitSystem, re-enables its button, deletes the archive if it is still there,
 * touches the extracted files, then either launches the installer or, when isBusy2 is set, clicks
 * the next button to continue a chained run. On failure, chained runs append a line to logText and
 * still move on, while interactive runs show the exception message. Every path ends by resetting
 * the shared progress bar and its labels.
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
	/// Runs after a worker finishes. A null GetError(e) means the work completed without throwing.
	/// The 64-bit and 32-bit branches follow the same steps and differ only in the keys passed to
	/// Module.
	/// </summary>
	private void OnExtractCompleted5(object sender, RunWorkerCompletedEventArgs e)
	{
		if (this.GetError(e) == null)
		{
			try
			{
				if (this.Is64BitSystem())
				{
					// The config loads before any file work, and Button101 is re-enabled straight
					// after, so the user can start again even if a later step throws.
					this.LoadConfig(Module.bz<string>(1830871979u));
					this.SetControlEnabled(this.Button101, true);
					// Deletes the archive, whose path is built from the startup path, a segment
					// and fileName2, so a later download does not find a stale file under the same
					// name.
					if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(4254700549u), this.fileName2)))
					{
						this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bw<string>(1293408744u), this.fileName2));
					}
					// Touches the files of the extracted folder before anything is launched from
					// it.
					this.TouchFiles(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(3281271016u)));
					// isBusy2 marks a chained run. Clicking Button100 hands control to the next
					// step instead of starting the installer, and the status label below is left
					// for that chain to manage.
					if (this.isBusy2)
					{
						this.ClickButton(this.Button100);
					}
					else
					{
						this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(3281271016u)), this.targetFolder);
					}
					if (!this.isBusy2)
					{
						this.SetControlText(this.statusLabel, Module.bz<string>(1941322970u));
					}
					// The progress bar and labels are reset in both modes, so the next download
					// starts from an idle display.
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.bytesLabel2, Module.bz<string>(2412914257u));
					this.SetControlText(this.speedLabel2, Module.bz<string>(977685612u));
					this.SetControlText(this.percentLabel2, Module.bz<string>(2327165145u));
					this.SetControlText(this.messageLabel, "");
				}
				else
				{
					this.LoadConfig(Module.bx<string>(3246956741u));
					this.SetControlEnabled(this.Button101, true);
					if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1945570065u), this.fileName2)))
					{
						this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(4254700549u), this.fileName2));
					}
					this.TouchFiles(this.CombinePaths(this.GetStartupPath(), Module.bv<string>(1952121661u)));
					if (this.isBusy2)
					{
						this.ClickButton(this.Button100);
					}
					else
					{
						this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(1564373408u)), this.targetFolder);
					}
					if (!this.isBusy2)
					{
						this.SetControlText(this.statusLabel, Module.bx<string>(4229465176u));
					}
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.bytesLabel2, Module.bu<string>(2042685920u));
					this.SetControlText(this.speedLabel2, Module.bw<string>(984818023u));
					this.SetControlText(this.percentLabel2, Module.bx<string>(4014005381u));
					this.SetControlText(this.messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// Something in the cleanup or launch steps threw. A chained run records it in
				// logText and continues with Button100, so one failing package does not halt the
				// sequence. An interactive run reports the error instead.
				if (this.isBusy2)
				{
					this.SetControlEnabled(this.Button101, true);
					this.logText = this.JoinThreeStrings(this.logText, Module.bz<string>(3284330959u), this.GetNewLine());
					this.ClickButton(this.Button100);
				}
				else
				{
					this.ShowMessage(this.GetExceptionMessage(ex));
					this.SetControlEnabled(this.Button101, true);
				}
				if (!this.isBusy2)
				{
					this.SetControlText(this.statusLabel, Module.bw<string>(2628595181u));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bu<string>(2042685920u));
				this.SetControlText(this.speedLabel2, Module.bx<string>(3407628578u));
				this.SetControlText(this.percentLabel2, Module.bv<string>(735065229u));
				this.SetControlText(this.messageLabel, "");
			}
		}
		else
		{
			// The worker itself failed, for example on a bad archive or an entry rejected by
			// EntryStaysInFolder. The same split between chained and interactive modes applies.
			// Button101 is enabled again at the end of this branch.
			if (this.isBusy2)
			{
				this.SetControlEnabled(this.Button101, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bu<string>(3352945134u), this.GetNewLine());
				this.ClickButton(this.Button100);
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
			this.SetControlText(this.bytesLabel2, Module.bw<string>(3906266664u));
			this.SetControlText(this.speedLabel2, Module.bu<string>(4017749183u));
			this.SetControlText(this.percentLabel2, Module.bx<string>(4014005381u));
			this.SetControlText(this.messageLabel, "");
			this.SetControlEnabled(this.Button101, true);
		}
	}

	/// <summary>
	/// DoWork handler that runs on the worker thread. It opens the archive named by fileName2 and
	/// extracts each entry into a folder under the startup path. A BackgroundWorker passes any
	/// exception thrown here to the completed handler through Error, which is how rejected entries
	/// reach the error branch.
	/// </summary>
	private void ExtractEntries2(object sender, DoWorkEventArgs e)
	{
		string zipPath = this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(720790179u), this.fileName2);
		string extractFolder = this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3691623392u));
		ZipFile zip = this.ReadZipFile(zipPath);
		try
		{
			IEnumerator<ZipEntry> entries = this.GetZipEntries(zip);
			try
			{
				while (this.MoveNextEntry(entries))
				{
					// The check runs before each extraction. Throwing stops the loop, but entries
					// already extracted stay on disk.
					if (!EntryStaysInFolder(extractFolder, entries.Current.FileName))
					{
						throw new InvalidDataException("Archive entry path points outside the extraction folder: " + entries.Current.FileName);
					}
					this.ExtractEntry(entries.Current, extractFolder);
				}
			}
			finally
			{
				if (entries != null)
				{
					this.DisposeResource(entries);
				}
			}
		}
		finally
		{
			if (zip != null)
			{
				this.DisposeResource(zip);
			}
		}
	}

	/// <summary>
	/// Same completion flow as OnExtractCompleted5, but it re-enables Button100 and continues a
	/// chained run through cancelButton8.
	/// </summary>
	private void OnScanCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (this.GetError(e) == null)
		{
			try
			{
				if (this.Is64BitSystem())
				{
					this.LoadConfig(Module.bx<string>(2570118393u));
					this.SetControlEnabled(this.Button100, true);
					if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bw<string>(2414658070u), this.fileName2)))
					{
						this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bw<string>(2414658070u), this.fileName2));
					}
					this.TouchFiles(this.CombinePaths(this.GetStartupPath(), Module.bv<string>(711359741u)));
					if (this.isBusy2)
					{
						this.ClickButton(this.cancelButton8);
					}
					else
					{
						this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(1337232917u)), this.targetFolder);
					}
					if (!this.isBusy2)
					{
						this.SetControlText(this.statusLabel, Module.bx<string>(4229465176u));
					}
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.bytesLabel2, Module.bz<string>(2412914257u));
					this.SetControlText(this.speedLabel2, Module.bz<string>(977685612u));
					this.SetControlText(this.percentLabel2, Module.bu<string>(3292230584u));
					this.SetControlText(this.messageLabel, "");
				}
				else
				{
					this.LoadConfig(Module.bu<string>(4257649028u));
					this.SetControlEnabled(this.Button100, true);
					if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(1209456843u), this.fileName2)))
					{
						this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(1209456843u), this.fileName2));
					}
					this.TouchFiles(this.CombinePaths(this.GetStartupPath(), Module.bv<string>(711359741u)));
					if (this.isBusy2)
					{
						this.ClickButton(this.cancelButton8);
					}
					else
					{
						this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3691623392u)), this.targetFolder);
					}
					if (!this.isBusy2)
					{
						this.SetControlText(this.statusLabel, Module.bu<string>(97591829u));
					}
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.bytesLabel2, Module.bv<string>(2727453637u));
					this.SetControlText(this.speedLabel2, Module.bv<string>(2976502188u));
					this.SetControlText(this.percentLabel2, Module.bv<string>(735065229u));
					this.SetControlText(this.messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				if (this.isBusy2)
				{
					this.SetControlEnabled(this.Button100, true);
					// The log line is added before the click, so the next step in the chain
					// already sees it in logText.
					this.logText = this.JoinThreeStrings(this.logText, Module.bx<string>(700658309u), this.GetNewLine());
					this.ClickButton(this.cancelButton8);
				}
				else
				{
					this.ShowMessage(this.GetExceptionMessage(ex));
				}
				if (!this.isBusy2)
				{
					this.SetControlText(this.statusLabel, Module.bu<string>(97591829u));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bz<string>(2412914257u));
				this.SetControlText(this.speedLabel2, Module.bz<string>(977685612u));
				this.SetControlText(this.percentLabel2, Module.bw<string>(3635302000u));
				this.SetControlText(this.messageLabel, "");
			}
		}
		else
		{
			if (this.isBusy2)
			{
				this.SetControlEnabled(this.Button100, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bx<string>(700658309u), this.GetNewLine());
				this.ClickButton(this.cancelButton8);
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
			this.SetControlText(this.bytesLabel2, Module.bw<string>(3906266664u));
			this.SetControlText(this.speedLabel2, Module.bw<string>(984818023u));
			this.SetControlText(this.percentLabel2, Module.bv<string>(735065229u));
			this.SetControlText(this.messageLabel, "");
			this.SetControlEnabled(this.Button100, true);
		}
	}

	/// <summary>
	/// The same extraction as ExtractEntries2, using different keys for the archive segment and the
	/// target folder.
	/// </summary>
	private void ExtractEntriesFallback(object sender, DoWorkEventArgs e)
	{
		string zipPath = this.JoinThreeStrings(this.GetStartupPath(), Module.bw<string>(3862958065u), this.fileName2);
		string extractFolder = this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3887806716u));
		ZipFile zip = this.ReadZipFile(zipPath);
		try
		{
			IEnumerator<ZipEntry> entries = this.GetZipEntries(zip);
			try
			{
				while (this.MoveNextEntry(entries))
				{
					if (!EntryStaysInFolder(extractFolder, entries.Current.FileName))
					{
						throw new InvalidDataException("Archive entry path points outside the extraction folder: " + entries.Current.FileName);
					}
					this.ExtractEntry(entries.Current, extractFolder);
				}
			}
			finally
			{
				if (entries != null)
				{
					this.DisposeResource(entries);
				}
			}
		}
		finally
		{
			if (zip != null)
			{
				this.DisposeResource(zip);
			}
		}
	}

	/// <summary>
	/// Returns true only if the entry would be written inside folder once its path is fully
	/// resolved.
	/// </summary>
	private static bool EntryStaysInFolder(string folder, string entryName)
	{
		// The root gets a trailing separator so that a sibling such as C:\App\ToolsX\a.exe does
		// not pass as a prefix match of C:\App\Tools.
		string root = Path.GetFullPath(folder);
		if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			root += Path.DirectorySeparatorChar;
		}
		// GetFullPath collapses ".." segments. For example, with root C:\App\Tools\ and the entry
		// "..\x.exe", the result is C:\App\x.exe, which fails the prefix test. If the entry name
		// is rooted, Path.Combine returns it unchanged, so an absolute path outside the root also
		// fails.
		string target = Path.GetFullPath(Path.Combine(root, entryName));
		// The comparison ignores case, matching how Windows treats path names.
		return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Same completion flow again, this time re-enabling Button95 and continuing a chained run
	/// through retryButton2.
	/// </summary>
	private void OnCheckCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (this.GetError(e) == null)
		{
			try
			{
				if (this.Is64BitSystem())
				{
					this.LoadConfig(Module.bz<string>(2759117648u));
					this.SetControlEnabled(this.Button95, true);
					// The existence check and the delete are given separate keys to Module for the
					// middle path segment.
					if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bu<string>(1749782281u), this.fileName2)))
					{
						this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bw<string>(3862958065u), this.fileName2));
					}
					this.TouchFiles(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3887806716u)));
					if (this.isBusy2)
					{
						this.ClickButton(this.retryButton2);
					}
					else
					{
						this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(3943926959u)), this.targetFolder);
					}
					if (!this.isBusy2)
					{
						this.SetControlText(this.statusLabel, Module.bu<string>(97591829u));
					}
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.bytesLabel2, Module.bv<string>(2727453637u));
					this.SetControlText(this.speedLabel2, Module.bv<string>(2976502188u));
					this.SetControlText(this.percentLabel2, Module.bv<string>(735065229u));
					this.SetControlText(this.messageLabel, "");
				}
				else
				{
					this.LoadConfig(Module.bz<string>(2759117648u));
					this.SetControlEnabled(this.Button95, true);
					if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(378765086u), this.fileName2)))
					{
						this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(1661763540u), this.fileName2));
					}
					this.TouchFiles(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3887806716u)));
					if (this.isBusy2)
					{
						this.ClickButton(this.retryButton2);
					}
					else
					{
						this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bv<string>(3643281259u)), this.targetFolder);
					}
					if (!this.isBusy2)
					{
						this.SetControlText(this.statusLabel, Module.bz<string>(1941322970u));
					}
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.bytesLabel2, Module.bx<string>(2184809037u));
					this.SetControlText(this.speedLabel2, Module.bx<string>(3407628578u));
					this.SetControlText(this.percentLabel2, Module.bx<string>(4014005381u));
					this.SetControlText(this.messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// A chained run logs the failure and clicks retryButton2. Button95 is enabled on
				// this path, while the interactive path only shows the message.
				if (this.isBusy2)
				{
					this.SetControlEnabled(this.Button95, true);
					this.logText = this.JoinThreeStrings(this.logText, Module.bw<string>(985053410u), this.GetNewLine());
					this.ClickButton(this.retryButton2);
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
				this.SetControlText(this.bytesLabel2, Module.bw<string>(3906266664u));
				this.SetControlText(this.speedLabel2, Module.bv<string>(2976502188u));
				this.SetControlText(this.percentLabel2, Module.bx<string>(4014005381u));
				this.SetControlText(this.messageLabel, "");
			}
		}
		else
		{
			if (this.isBusy2)
			{
				this.SetControlEnabled(this.Button95, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bw<string>(985053410u), this.GetNewLine());
				this.ClickButton(this.retryButton2);
			}
			else
			{
				this.ShowMessage(this.GetExceptionMessage(this.GetError(e)));
			}
			if (!this.isBusy2)
			{
				this.SetControlText(this.statusLabel, Module.bu<string>(97591829u));
			}
			this.SetProgressValue(this.progressBar2, 0);
			this.SetControlText(this.bytesLabel2, Module.bv<string>(2727453637u));
			this.SetControlText(this.speedLabel2, Module.bx<string>(3407628578u));
			this.SetControlText(this.percentLabel2, Module.bz<string>(2327165145u));
			this.SetControlText(this.messageLabel, "");
			// Button95 is enabled last, after the display reset, so the user can start again only
			// once the labels show the idle state.
			this.SetControlEnabled(this.Button95, true);
		}
	}
}
