/*
 * Reacts to background work that finishes and extracts a downloaded zip archive beside the
 * application. ExtractEntries2 runs as worker DoWork code: it picks paths by whether the OS is
 * 64-bit, opens the archive, and checks every entry with IsWithinFolder before extracting it. The
 * three completion handlers share one pattern. On success they delete a file if it exists, touch a
 * path, and then either click a cancel button (when isBusy2 is set) or launch an executable. On
 * failure they either append to logText and click that button, or show the error. Every branch
 * ends by resetting the progress bar and labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler. It deletes a stale file under the startup folder, touches another, and
	/// then either clicks cancelButton9 or launches an executable with fileName as its argument. It
	/// always resets the progress UI afterward.
	/// </summary>
	private void OnExtractCompleted4(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				// Re-enables closeButton2 first, so the form can still be closed if a later step
				// throws into the catch below.
				SetControlEnabled(closeButton2, true);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(365669077u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bw<string>(1208672951u)));
				}
				TouchFiles(ConcatStrings(GetStartupPath(), Module.bw<string>(3230703339u)));
				// With isBusy2 set, nothing is launched; the cancelButton9 click is the only
				// follow-up action here.
				if (isBusy2)
				{
					ClickButton(cancelButton9);
				}
				else
				{
					LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(3230703339u)), fileName);
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel2, Module.bw<string>(392461337u));
				}
				// Clears progress and blanks messageLabel so a finished run leaves no stale
				// percentage or speed on screen.
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bu<string>(2946147615u));
				SetControlText(speedLabel, Module.bt<string>(2239868836u));
				SetControlText(percentLabel, Module.bs<string>(718597002u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				// A failure in the steps above is handled like a worker error. A busy run logs it
				// and moves on through the button click; otherwise a modal error box stops here.
				if (isBusy2)
				{
					SetControlEnabled(closeButton2, true);
					// Appends one entry plus a newline, so logText grows one line per failure and
					// earlier entries are kept.
					logText = ConcatThreeStrings(logText, Module.bs<string>(3317588443u), GetNewLine());
					ClickButton(cancelButton9);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel2, Module.bu<string>(826451426u));
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bs<string>(360872741u));
				SetControlText(speedLabel, Module.bu<string>(478830171u));
				SetControlText(percentLabel, Module.bt<string>(1729317903u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			// The worker itself reported an error, so no file or launch step runs; only the error
			// report and UI reset happen.
			if (isBusy2)
			{
				SetControlEnabled(closeButton2, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(3317588443u), GetNewLine());
				ClickButton(cancelButton9);
			}
			else
			{
				ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			if (!isBusy2)
			{
				SetControlText(statusLabel2, Module.bs<string>(3869463918u));
			}
			SetProgressBarValue(progressBar, 0);
			SetControlText(statusLabel, Module.bw<string>(3136968198u));
			SetControlText(speedLabel, Module.bw<string>(3638864962u));
			SetControlText(percentLabel, Module.bs<string>(718597002u));
			SetControlText(messageLabel, "");
			// closeButton2 is enabled on every path out of this handler, including the non-busy
			// error path, which skips the earlier enable.
			SetControlEnabled(closeButton2, true);
		}
	}

	/// <summary>
	/// Same completion pattern as OnExtractCompleted4, but it toggles cancelButton9, clicks
	/// cancelButton16, and passes a fixed argument to the launched executable instead of fileName.
	/// </summary>
	private void OnCompressCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				// The 64-bit and 32-bit branches have the same step order and differ only in the
				// paths and texts they use.
				if (Is64BitOs())
				{
					SetControlEnabled(cancelButton9, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(732253986u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bw<string>(2019207701u)));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bv<string>(3388240080u)));
					if (isBusy2)
					{
						ClickButton(cancelButton16);
					}
					else
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bu<string>(2212958735u)), Module.bu<string>(1205168992u));
					}
					if (!isBusy2)
					{
						SetControlText(statusLabel2, Module.bs<string>(3869463918u));
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bs<string>(360872741u));
					SetControlText(speedLabel, Module.bv<string>(2992627556u));
					SetControlText(percentLabel, Module.bu<string>(4042727670u));
					SetControlText(messageLabel, "");
				}
				else
				{
					SetControlEnabled(cancelButton9, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(839658734u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bs<string>(732253986u)));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bt<string>(3764519960u)));
					if (isBusy2)
					{
						ClickButton(cancelButton16);
					}
					else
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(3388240080u)), Module.bs<string>(3196829580u));
					}
					if (!isBusy2)
					{
						SetControlText(statusLabel2, Module.bt<string>(184540155u));
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bv<string>(1842166688u));
					SetControlText(speedLabel, Module.bv<string>(2992627556u));
					SetControlText(percentLabel, Module.bv<string>(3663837993u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// The error entry is written to logText before the click, so whatever the click
				// triggers already sees it.
				if (isBusy2)
				{
					SetControlEnabled(cancelButton9, true);
					logText = ConcatThreeStrings(logText, Module.bu<string>(2027640994u), GetNewLine());
					ClickButton(cancelButton16);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel2, Module.bs<string>(3869463918u));
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bw<string>(3136968198u));
				SetControlText(speedLabel, Module.bu<string>(478830171u));
				SetControlText(percentLabel, Module.bt<string>(1729317903u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			if (isBusy2)
			{
				SetControlEnabled(cancelButton9, true);
				logText = ConcatThreeStrings(logText, Module.bw<string>(1517310937u), GetNewLine());
				ClickButton(cancelButton16);
			}
			else
			{
				ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			if (!isBusy2)
			{
				SetControlText(statusLabel2, Module.bt<string>(184540155u));
			}
			SetProgressBarValue(progressBar, 0);
			SetControlText(statusLabel, Module.bt<string>(2800523112u));
			SetControlText(speedLabel, Module.bu<string>(478830171u));
			SetControlText(percentLabel, Module.bu<string>(4042727670u));
			SetControlText(messageLabel, "");
			// Ensures cancelButton9 is enabled even when the non-busy path only showed a message.
			SetControlEnabled(cancelButton9, true);
		}
	}

	/// <summary>
	/// DoWork body: it runs off the UI thread. An exception thrown here ends the work and reaches
	/// the RunWorkerCompleted handler as the worker's error rather than crashing the form.
	/// </summary>
	private void ExtractEntries2(object sender, DoWorkEventArgs e)
	{
		if (Is64BitOs())
		{
			// Settings are loaded before the paths are built. The archive path is the startup path
			// plus a folder segment plus archiveFileName; the target is a second folder under the
			// startup path.
			LoadSettingsFromXml(Module.bt<string>(796306244u));
			string text = ConcatThreeStrings(GetStartupPath(), Module.bv<string>(2000250095u), archiveFileName);
			string text2 = ConcatStrings(GetStartupPath(), Module.bs<string>(4057397495u));
			// The using blocks dispose the enumerator and the ZipFile even when the entry check
			// throws partway through.
			using (ZipFile zipFile = ReadZipFile(text))
			{
				using (IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile))
				{
					while (MoveNextItem(enumerator))
					{
						// Each entry is checked before it is written. Entries extracted before a
						// rejected one stay on disk, and no later entry is processed.
						if (!IsWithinFolder(text2, enumerator.Current.FileName))
						{
							throw new IOException("Archive entry '" + enumerator.Current.FileName + "' lies outside the target folder.");
						}
						ExtractEntry(enumerator.Current, text2);
					}
				}
			}
			return;
		}
		// The 32-bit branch mirrors the 64-bit one, using its own settings file, archive folder
		// and target folder.
		LoadSettingsFromXml(Module.bs<string>(3712530773u));
		string text3 = ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3306877616u), archiveFileName);
		string text4 = ConcatStrings(GetStartupPath(), Module.bw<string>(595745328u));
		using (ZipFile zipFile2 = ReadZipFile(text3))
		{
			using (IEnumerator<ZipEntry> enumerator2 = GetZipEntries(zipFile2))
			{
				while (MoveNextItem(enumerator2))
				{
					if (!IsWithinFolder(text4, enumerator2.Current.FileName))
					{
						throw new IOException("Archive entry '" + enumerator2.Current.FileName + "' lies outside the target folder.");
					}
					ExtractEntry(enumerator2.Current, text4);
				}
			}
		}
	}

	/// <summary>
	/// Returns true when entryName, resolved against folder, is the folder itself or lies below it.
	/// A null or empty folder means the current directory, and a null entry name resolves to the
	/// folder itself.
	/// </summary>
	private static bool IsWithinFolder(string folder, string entryName)
	{
		string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
		// Path.Combine returns entryName alone when it is rooted, so an absolute entry such as
		// "C:\Windows\x.dll" resolves outside the root and is rejected. GetFullPath also folds
		// ".." segments: with root "C:\App\out", "..\x.txt" becomes "C:\App\x.txt".
		string target = Path.GetFullPath(Path.Combine(root + Path.DirectorySeparatorChar, entryName ?? "")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
		// Adding the separator to the prefix stops "C:\App\outside\a" from matching root
		// "C:\App\out". "sub/a.txt" gives "C:\App\out\sub\a.txt", which matches. The comparison
		// ignores case, as Windows paths do.
		return string.Equals(target, root, StringComparison.OrdinalIgnoreCase)
			|| target.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Completion handler that reloads settings, deletes the downloaded archive if present, touches
	/// the target folder, and then either clicks cancelButton12 or launches an executable with
	/// fileName. Unlike the other two handlers, it sets statusLabel2 whether or not isBusy2 is set.
	/// </summary>
	private void OnVerifyCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				if (Is64BitOs())
				{
					LoadSettingsFromXml(Module.bv<string>(1750832004u));
					SetControlEnabled(cancelButton16, true);
					// The archive path is rebuilt exactly as the 64-bit extraction built it:
					// startup path, folder segment, archiveFileName.
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3739741193u), archiveFileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3739741193u), archiveFileName));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bu<string>(2944077813u)));
					if (isBusy2)
					{
						ClickButton(cancelButton12);
					}
					else
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(128817482u)), fileName);
					}
					SetControlText(statusLabel2, Module.bv<string>(2576523037u));
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bt<string>(2800523112u));
					SetControlText(speedLabel, Module.bw<string>(3638864962u));
					SetControlText(percentLabel, Module.bt<string>(1729317903u));
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadSettingsFromXml(Module.bv<string>(907247312u));
					SetControlEnabled(cancelButton16, true);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3306877616u), archiveFileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3739741193u), archiveFileName));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bw<string>(595745328u)));
					if (isBusy2)
					{
						ClickButton(cancelButton12);
					}
					else
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(2553151182u)), fileName);
					}
					SetControlText(statusLabel2, Module.bv<string>(2576523037u));
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bv<string>(1842166688u));
					SetControlText(speedLabel, Module.bw<string>(3638864962u));
					SetControlText(percentLabel, Module.bw<string>(251061805u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				if (isBusy2)
				{
					SetControlEnabled(cancelButton16, true);
					logText = ConcatThreeStrings(logText, Module.bv<string>(1156665403u), GetNewLine());
					ClickButton(cancelButton12);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				SetControlText(statusLabel2, Module.bt<string>(184540155u));
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bu<string>(2946147615u));
				SetControlText(speedLabel, Module.bw<string>(3638864962u));
				SetControlText(percentLabel, Module.bv<string>(3663837993u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			if (isBusy2)
			{
				SetControlEnabled(cancelButton16, true);
				logText = ConcatThreeStrings(logText, Module.bv<string>(1156665403u), GetNewLine());
				ClickButton(cancelButton12);
			}
			else
			{
				ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			SetControlText(statusLabel2, Module.bs<string>(3869463918u));
			SetProgressBarValue(progressBar, 0);
			SetControlText(statusLabel, Module.bw<string>(3136968198u));
			SetControlText(speedLabel, Module.bu<string>(478830171u));
			SetControlText(percentLabel, Module.bt<string>(1729317903u));
			SetControlText(messageLabel, "");
			// Leaves cancelButton16 enabled after a worker error whichever way the error was
			// reported.
			SetControlEnabled(cancelButton16, true);
		}
	}
}
