/*
 * Unpacks downloaded zip archives in BackgroundWorker DoWork handlers, then, in completion
 * handlers, cleans up and either starts the unpacked program or passes control to another button.
 * Each DoWork handler builds the archive path from the startup folder and fileName2, checks every
 * entry with EnsureEntryWithinFolder before extracting it, disposes the enumerator and the zip in
 * finally blocks, and then moves one file. The completion handlers delete the archive when it
 * exists and reset the shared progress bar and labels. The isBusy2 flag decides whether an outcome
 * is shown to the user or appended to logText while a button click carries on.
 */
using System;
using System.Collections.Generic;
using Ionic.Zip;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler that pairs Button96 with cancelButton4. On success it removes the
	/// archive, touches the unpacked folder and launches or clicks on. On failure it logs or shows
	/// the error. Every path ends by zeroing progressBar2 and resetting the byte, speed, percent
	/// and message labels.
	/// </summary>
	private void OnArchiveWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// A null result from GetError is treated as success. An exception raised during the
		// worker's run is reported through these event arguments rather than thrown here.
		if (GetError(e) == null)
		{
			// Anything thrown while cleaning up or launching is caught below and handled like a
			// worker error.
			try
			{
				// The 64-bit and 32-bit branches run the same steps, each with its own lookup keys
				// for paths, arguments and label texts.
				if (Is64BitSystem())
				{
					LoadConfig(Module.bx<string>(1279641133u));
					SetControlEnabled(Button96, true);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3846220147u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(1221704062u), fileName2));
					}
					TouchFiles(CombinePaths(GetStartupPath(), Module.bw<string>(19520080u)));
					// With isBusy2 set, nothing is launched. Control is handed to cancelButton4
					// through ClickButton instead.
					if (isBusy2)
					{
						ClickButton(cancelButton4);
					}
					else
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(425163197u)), Module.bu<string>(2788329609u));
					}
					// The status label is written only when no follow-on click was made.
					if (!isBusy2)
					{
						SetControlText(statusLabel, Module.bu<string>(97591829u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
					SetControlText(speedLabel2, Module.bw<string>(984818023u));
					SetControlText(percentLabel2, Module.bx<string>(4014005381u));
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfig(Module.bx<string>(2208127856u));
					SetControlEnabled(Button96, true);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(1221704062u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1919462774u), fileName2));
					}
					TouchFiles(CombinePaths(GetStartupPath(), Module.bv<string>(2596496557u)));
					if (isBusy2)
					{
						ClickButton(cancelButton4);
					}
					else
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(468425576u)), Module.bx<string>(4027258265u));
					}
					if (!isBusy2)
					{
						SetControlText(statusLabel, Module.bv<string>(3795488722u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
					SetControlText(speedLabel2, Module.bu<string>(4017749183u));
					SetControlText(percentLabel2, Module.bw<string>(3635302000u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// In isBusy2 mode a failure becomes one logText line ending in a newline, and
				// cancelButton4 is still clicked, so no message box interrupts the sequence.
				if (isBusy2)
				{
					SetControlEnabled(Button96, true);
					logText = JoinThreeStrings(logText, Module.bu<string>(1538784945u), GetNewLine());
					ClickButton(cancelButton4);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel, Module.bv<string>(3795488722u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
				SetControlText(speedLabel2, Module.bw<string>(984818023u));
				SetControlText(percentLabel2, Module.bw<string>(3635302000u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			// This branch repeats the catch block's handling for an error reported by the worker,
			// and also re-enables Button96 at the end.
			if (isBusy2)
			{
				SetControlEnabled(Button96, true);
				logText = JoinThreeStrings(logText, Module.bv<string>(796495606u), GetNewLine());
				ClickButton(cancelButton4);
			}
			else
			{
				ShowMessage(GetExceptionMessage(GetError(e)));
			}
			if (!isBusy2)
			{
				SetControlText(statusLabel, Module.bw<string>(2628595181u));
			}
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bz<string>(2412914257u));
			SetControlText(speedLabel2, Module.bz<string>(977685612u));
			SetControlText(percentLabel2, Module.bw<string>(3635302000u));
			SetControlText(messageLabel, "");
			SetControlEnabled(Button96, true);
		}
	}

	/// <summary>
	/// DoWork handler that reads the archive at the startup folder plus a segment and fileName2. It
	/// extracts every entry into a subfolder of the startup folder and then moves a file. An
	/// exception at any point skips the remaining steps, including the move.
	/// </summary>
	private void ExtractArchive4(object sender, DoWorkEventArgs e)
	{
		if (Is64BitSystem())
		{
			LoadConfig(Module.bw<string>(3542060712u));
			string text = JoinThreeStrings(GetStartupPath(), Module.bz<string>(1916621091u), fileName2);
			string targetDir = CombinePaths(GetStartupPath(), Module.bw<string>(1259094732u));
			// The zip stays open for the whole loop and is closed only in the outer finally.
			ZipFile zip = ReadZipFile(text);
			try
			{
				IEnumerator<ZipEntry> enumerator = GetZipEntries(zip);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						// Each entry is checked before it is written. An entry resolving outside
						// targetDir throws and halts extraction, and entries already written stay
						// on disk.
						EnsureEntryWithinFolder(enumerator.Current, targetDir);
						ExtractEntry(enumerator.Current, targetDir);
					}
				}
				finally
				{
					// These nested finally blocks dispose the enumerator first and then the zip,
					// even when an entry fails.
					if (enumerator != null)
					{
						DisposeResource(enumerator);
					}
				}
			}
			finally
			{
				if ((object)zip != null)
				{
					DisposeResource(zip);
				}
			}
			// This move is reached only after every entry has been extracted.
			MoveFile(CombinePaths(GetStartupPath(), Module.bv<string>(1873203913u)), CombinePaths(GetStartupPath(), Module.bx<string>(2541191922u)));
		}
		else
		{
			LoadConfig(Module.bx<string>(2713845309u));
			string text2 = JoinThreeStrings(GetStartupPath(), Module.bw<string>(4277096706u), fileName2);
			string targetDir2 = CombinePaths(GetStartupPath(), Module.bu<string>(1444803588u));
			ZipFile zip2 = ReadZipFile(text2);
			try
			{
				IEnumerator<ZipEntry> enumerator2 = GetZipEntries(zip2);
				try
				{
					while (MoveNextEntry(enumerator2))
					{
						EnsureEntryWithinFolder(enumerator2.Current, targetDir2);
						ExtractEntry(enumerator2.Current, targetDir2);
					}
				}
				finally
				{
					if (enumerator2 != null)
					{
						DisposeResource(enumerator2);
					}
				}
			}
			finally
			{
				if ((object)zip2 != null)
				{
					DisposeResource(zip2);
				}
			}
			MoveFile(CombinePaths(GetStartupPath(), Module.bw<string>(3771616500u)), CombinePaths(GetStartupPath(), Module.bw<string>(1348553201u)));
		}
	}

	/// <summary>
	/// Completion handler mirroring OnArchiveWorkCompleted, with cancelButton4 enabled and
	/// Button101 clicked instead. It passes targetFolder as the installer's second argument.
	/// </summary>
	private void OnExtractWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitSystem())
				{
					LoadConfig(Module.bu<string>(3384029792u));
					SetControlEnabled(cancelButton4, true);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1916621091u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4277096706u), fileName2));
					}
					TouchFiles(CombinePaths(GetStartupPath(), Module.bx<string>(2117534441u)));
					// As in the other handler, isBusy2 swaps launching for a click, here on
					// Button101.
					if (isBusy2)
					{
						ClickButton(Button101);
					}
					else
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(1980932925u)), targetFolder);
					}
					if (!isBusy2)
					{
						SetControlText(statusLabel, Module.bx<string>(4229465176u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
					SetControlText(speedLabel2, Module.bw<string>(984818023u));
					SetControlText(percentLabel2, Module.bz<string>(2327165145u));
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfig(Module.bv<string>(1797170645u));
					SetControlEnabled(cancelButton4, true);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1501091703u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1501091703u), fileName2));
					}
					TouchFiles(CombinePaths(GetStartupPath(), Module.bz<string>(1980932925u)));
					if (isBusy2)
					{
						ClickButton(Button101);
					}
					else
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(1980932925u)), targetFolder);
					}
					if (!isBusy2)
					{
						SetControlText(statusLabel, Module.bz<string>(1941322970u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
					SetControlText(speedLabel2, Module.bw<string>(984818023u));
					SetControlText(percentLabel2, Module.bv<string>(735065229u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// Failure in isBusy2 mode is logged and the sequence continues through Button101.
				if (isBusy2)
				{
					SetControlEnabled(cancelButton4, true);
					logText = JoinThreeStrings(logText, Module.bw<string>(717165404u), GetNewLine());
					ClickButton(Button101);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel, Module.bz<string>(1941322970u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
				SetControlText(speedLabel2, Module.bv<string>(2976502188u));
				SetControlText(percentLabel2, Module.bw<string>(3635302000u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			if (isBusy2)
			{
				SetControlEnabled(cancelButton4, true);
				logText = JoinThreeStrings(logText, Module.bw<string>(717165404u), GetNewLine());
				ClickButton(Button101);
			}
			else
			{
				ShowMessage(GetExceptionMessage(GetError(e)));
			}
			if (!isBusy2)
			{
				SetControlText(statusLabel, Module.bx<string>(4229465176u));
			}
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
			SetControlText(speedLabel2, Module.bu<string>(4017749183u));
			SetControlText(percentLabel2, Module.bu<string>(3292230584u));
			SetControlText(messageLabel, "");
			// cancelButton4 is enabled again at the very end of the error path, after the labels
			// are reset.
			SetControlEnabled(cancelButton4, true);
		}
	}

	/// <summary>
	/// DoWork handler with the same open, check, extract, dispose and move sequence as
	/// ExtractArchive4, using its own keys.
	/// </summary>
	private void ExtractAllEntries2(object sender, DoWorkEventArgs e)
	{
		if (Is64BitSystem())
		{
			LoadConfig(Module.bw<string>(795023402u));
			string text = JoinThreeStrings(GetStartupPath(), Module.bz<string>(1945570065u), fileName2);
			string targetDir = CombinePaths(GetStartupPath(), Module.bv<string>(1952121661u));
			ZipFile zip = ReadZipFile(text);
			try
			{
				IEnumerator<ZipEntry> enumerator = GetZipEntries(zip);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						EnsureEntryWithinFolder(enumerator.Current, targetDir);
						ExtractEntry(enumerator.Current, targetDir);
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
				if ((object)zip != null)
				{
					DisposeResource(zip);
				}
			}
			MoveFile(CombinePaths(GetStartupPath(), Module.bz<string>(3739916360u)), CombinePaths(GetStartupPath(), Module.bu<string>(469492239u)));
			// The early return stops the 64-bit path from also running the 32-bit block below.
			return;
		}
		LoadConfig(Module.bx<string>(3246956741u));
		string text2 = JoinThreeStrings(GetStartupPath(), Module.bv<string>(4254700549u), fileName2);
		string targetDir2 = CombinePaths(GetStartupPath(), Module.bw<string>(1564373408u));
		ZipFile zip2 = ReadZipFile(text2);
		try
		{
			IEnumerator<ZipEntry> enumerator2 = GetZipEntries(zip2);
			try
			{
				while (MoveNextEntry(enumerator2))
				{
					EnsureEntryWithinFolder(enumerator2.Current, targetDir2);
					ExtractEntry(enumerator2.Current, targetDir2);
				}
			}
			finally
			{
				if (enumerator2 != null)
				{
					DisposeResource(enumerator2);
				}
			}
		}
		finally
		{
			if ((object)zip2 != null)
			{
				DisposeResource(zip2);
			}
		}
		MoveFile(CombinePaths(GetStartupPath(), Module.bu<string>(2825233331u)), CombinePaths(GetStartupPath(), Module.bw<string>(787928538u)));
	}

	/// <summary>
	/// Throws IOException when an entry's name would resolve outside targetDir, through ".."
	/// segments or a rooted name. Otherwise it returns without effect, so callers must invoke it
	/// before extracting each entry.
	/// </summary>
	private static void EnsureEntryWithinFolder(ZipEntry entry, string targetDir)
	{
		string root = Path.GetFullPath(targetDir);
		// Without the trailing separator a sibling folder sharing the prefix would pass. Root
		// C:\App\Tools\ rejects C:\App\ToolsOld\a.txt, but bare C:\App\Tools would accept it.
		if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			root += Path.DirectorySeparatorChar;
		}
		// GetFullPath collapses "." and "..". With targetDir C:\App\Tools and entry "..\run.exe"
		// the destination is C:\App\run.exe, which fails the test below. A rooted entry name makes
		// Path.Combine return that name unchanged, which also fails.
		string destination = Path.GetFullPath(Path.Combine(targetDir, entry.FileName));
		// Ordinal, case-insensitive comparison matches how Windows paths treat letter case.
		if (!destination.StartsWith(root, StringComparison.OrdinalIgnoreCase))
		{
			throw new IOException("Archive entry '" + entry.FileName + "' lies outside the target folder.");
		}
	}
}
