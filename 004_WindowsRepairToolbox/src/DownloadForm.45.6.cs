/*
 * Background-worker handlers that unpack downloaded zip archives into folders under the startup
 * path, then update the progress UI and move on to the next step. The DoWork handlers
 * (ExtractEntries, RunExtraction) open an archive whose path is built from the startup path, a
 * looked-up string and fileName2. They extract every entry into a destination folder, disposing
 * the enumerator and then the archive in nested finally blocks. Each completed handler checks the
 * worker's error, deletes the archive, calls TouchFiles on a folder, and then either launches an
 * installer with targetFolder or, when isBusy2 is set, clicks the next button in the chain
 * (Button66, Button67, then Button60). In that chained mode, failures are appended to logText
 * instead of being shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler for an extraction worker, run after DoWork returns or throws. A clean run
	/// goes through the try block. Any exception from the follow-up steps (config load, delete,
	/// touch, launch) is handled by the catch, which leaves the UI in the same reset state.
	/// </summary>
	private void OnExtractCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// A null error means the DoWork handler finished without throwing; otherwise control skips
		// to the error path below.
		if (GetError(e) == null)
		{
			try
			{
				// Both branches do the same steps and differ only in the looked-up config and path
				// strings, so a change to one branch usually belongs in the other too.
				if (Is64BitSystem())
				{
					LoadConfig(Module.bw<string>(97142691u));
					// Button35 is enabled here and again in the catch, so it comes back whether or
					// not the later steps throw.
					SetControlEnabled(Button35, true);
					// The existence check keeps DeleteFile from being called when the archive is
					// already gone.
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3322929591u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(2127839342u), fileName2));
					}
					TouchFiles(CombinePaths(GetStartupPath(), Module.bz<string>(1898419585u)));
					// When isBusy2 is set, clicking Button66 hands control to that button's
					// handler instead of launching an installer.
					if (isBusy2)
					{
						ClickButton(Button66);
					}
					else
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(3404804664u)), targetFolder);
					}
					// Progress bar and transfer labels are reset only in chained mode, ready for
					// the next step's download.
					if (isBusy2)
					{
						SetProgressValue(progressBar2, 0);
						SetControlText(bytesLabel2, Module.bz<string>(2412914257u));
						SetControlText(speedLabel2, Module.bw<string>(984818023u));
						SetControlText(percentLabel2, Module.bz<string>(2327165145u));
					}
					SetControlText(statusLabel, Module.bw<string>(2628595181u));
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfig(Module.bw<string>(1392803348u));
					SetControlEnabled(Button35, true);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1729421259u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1729421259u), fileName2));
					}
					TouchFiles(CombinePaths(GetStartupPath(), Module.bw<string>(3404804664u)));
					if (isBusy2)
					{
						ClickButton(Button66);
					}
					else
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(556120277u)), targetFolder);
					}
					if (isBusy2)
					{
						SetProgressValue(progressBar2, 0);
						SetControlText(bytesLabel2, Module.bz<string>(2412914257u));
						SetControlText(speedLabel2, Module.bx<string>(3407628578u));
						SetControlText(percentLabel2, Module.bu<string>(3292230584u));
					}
					SetControlText(statusLabel, Module.bx<string>(4229465176u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// In chained mode the error is logged rather than shown and the chain still
				// advances through Button66, so one failed step does not halt the later ones.
				if (isBusy2)
				{
					logText = JoinThreeStrings(logText, Module.bx<string>(2932108930u), GetNewLine());
					ClickButton(Button66);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				SetControlEnabled(Button35, true);
				if (isBusy2)
				{
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
					SetControlText(speedLabel2, Module.bw<string>(984818023u));
					SetControlText(percentLabel2, Module.bz<string>(2327165145u));
				}
				SetControlText(statusLabel, Module.bw<string>(2628595181u));
				SetControlText(messageLabel, "");
			}
			return;
		}
		// Worker failure path: the exception raised inside DoWork reaches this handler through the
		// completion arguments.
		if (isBusy2)
		{
			// In chained mode Button35 is re-enabled before the click that starts the next step.
			// In the other mode it is enabled further down, after the labels are reset.
			SetControlEnabled(Button35, true);
			logText = JoinThreeStrings(logText, Module.bv<string>(1115359308u), GetNewLine());
			ClickButton(Button66);
			SetProgressValue(progressBar2, 0);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
		SetControlText(speedLabel2, Module.bu<string>(4017749183u));
		SetControlText(percentLabel2, Module.bx<string>(4014005381u));
		SetControlText(messageLabel, "");
		if (!isBusy2)
		{
			SetControlEnabled(Button35, true);
		}
		SetControlText(statusLabel, Module.bw<string>(2628595181u));
	}

	/// <summary>
	/// DoWork handler that extracts every entry of one archive into a folder under the startup
	/// path. It runs on the worker thread, and any exception it throws is passed to the completed
	/// handler instead of being caught here.
	/// </summary>
	private void ExtractEntries(object sender, DoWorkEventArgs e)
	{
		string zipPath = JoinThreeStrings(GetStartupPath(), Module.bz<string>(2529750305u), fileName2);
		string destination = CombinePaths(GetStartupPath(), Module.bw<string>(788634699u));
		// If reading the archive throws, neither finally block has been entered, so nothing is
		// disposed and the error goes straight to the completed handler.
		ZipFile zip = ReadZipFile(zipPath);
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(zip);
			try
			{
				// Entries are written one at a time. A failure part-way through leaves the earlier
				// entries on disk and still disposes both resources.
				while (MoveNextEntry(entries))
				{
					ExtractEntry(entries.Current, destination);
				}
			}
			finally
			{
				// Null checks guard disposal so a failed enumerator setup does not raise a second
				// exception that would hide the first.
				if (entries != null)
				{
					DisposeResource(entries);
				}
			}
		}
		finally
		{
			if (zip != null)
			{
				DisposeResource(zip);
			}
		}
	}

	/// <summary>
	/// Completion handler for the step that follows Button66. It has no bitness branch: it
	/// re-enables Button66 and either launches an installer or clicks Button67 to continue the
	/// chain.
	/// </summary>
	private void OnCleanupCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetControlEnabled(Button66, true);
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(2240011352u), fileName2)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(2240011352u), fileName2));
				}
				TouchFiles(CombinePaths(GetStartupPath(), Module.bz<string>(2626218056u)));
				if (isBusy2)
				{
					ClickButton(Button67);
				}
				else
				{
					LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(33502773u)), targetFolder);
				}
				if (isBusy2)
				{
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
					SetControlText(speedLabel2, Module.bu<string>(4017749183u));
					SetControlText(percentLabel2, Module.bz<string>(2327165145u));
				}
				SetControlText(statusLabel, Module.bw<string>(2628595181u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (isBusy2)
				{
					logText = JoinThreeStrings(logText, Module.bz<string>(4029290784u), GetNewLine());
					ClickButton(Button67);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				SetControlEnabled(Button66, true);
				if (isBusy2)
				{
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
				}
				// Unlike the success path, the catch resets the speed, percent and status labels
				// in both modes, and only the progress bar and byte label depend on isBusy2.
				SetControlText(speedLabel2, Module.bz<string>(977685612u));
				SetControlText(percentLabel2, Module.bv<string>(735065229u));
				SetControlText(messageLabel, "");
				SetControlText(statusLabel, Module.bz<string>(1941322970u));
			}
			return;
		}
		if (isBusy2)
		{
			SetControlEnabled(Button66, true);
			logText = JoinThreeStrings(logText, Module.bw<string>(2143458019u), GetNewLine());
			ClickButton(Button67);
			SetProgressValue(progressBar2, 0);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		SetControlText(bytesLabel2, Module.bz<string>(2412914257u));
		SetControlText(speedLabel2, Module.bu<string>(4017749183u));
		SetControlText(percentLabel2, Module.bw<string>(3635302000u));
		SetControlText(messageLabel, "");
		if (!isBusy2)
		{
			SetControlEnabled(Button66, true);
		}
		SetControlText(statusLabel, Module.bv<string>(3795488722u));
	}

	/// <summary>
	/// DoWork handler that picks the archive, destination and config by bitness, extracts all
	/// entries, and then moves one path to another under the startup folder.
	/// </summary>
	private void RunExtraction(object sender, DoWorkEventArgs e)
	{
		string destination;
		ZipFile zip;
		IEnumerator<ZipEntry> entries;
		if (Is64BitSystem())
		{
			LoadConfig(Module.bz<string>(1491111303u));
			string zipPath = JoinThreeStrings(GetStartupPath(), Module.bx<string>(569418031u), fileName2);
			destination = CombinePaths(GetStartupPath(), Module.bz<string>(4265100842u));
			zip = ReadZipFile(zipPath);
			try
			{
				entries = GetZipEntries(zip);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, destination);
					}
				}
				finally
				{
					if (entries != null)
					{
						DisposeResource(entries);
					}
				}
			}
			finally
			{
				if (zip != null)
				{
					DisposeResource(zip);
				}
			}
			// The move runs after both finally blocks, so it is skipped when extraction throws,
			// and the archive is already closed by the time it runs.
			MoveFile(CombinePaths(GetStartupPath(), Module.bz<string>(538250242u)), CombinePaths(GetStartupPath(), Module.bz<string>(3322958420u)));
			return;
		}
		// 32-bit path: it repeats the 64-bit sequence with different looked-up strings.
		LoadConfig(Module.bv<string>(966190440u));
		string zipPath32 = JoinThreeStrings(GetStartupPath(), Module.bu<string>(202193474u), fileName2);
		destination = CombinePaths(GetStartupPath(), Module.bw<string>(3921885341u));
		zip = ReadZipFile(zipPath32);
		try
		{
			entries = GetZipEntries(zip);
			try
			{
				while (MoveNextEntry(entries))
				{
					ExtractEntry(entries.Current, destination);
				}
			}
			finally
			{
				if (entries != null)
				{
					DisposeResource(entries);
				}
			}
		}
		finally
		{
			if (zip != null)
			{
				DisposeResource(zip);
			}
		}
		// As in the 64-bit branch, this move runs only after a complete extraction.
		MoveFile(CombinePaths(GetStartupPath(), Module.bw<string>(2357630517u)), CombinePaths(GetStartupPath(), Module.bu<string>(3855003240u)));
	}

	/// <summary>
	/// Completion handler for the rebuild worker. It re-enables Button67 and either launches an
	/// installer or clicks Button60. The 64-bit and 32-bit branches repeat the extract handler's
	/// steps with their own strings.
	/// </summary>
	private void OnRebuildCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitSystem())
				{
					LoadConfig(Module.bv<string>(3893631123u));
					SetControlEnabled(Button67, true);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4289403338u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4289403338u), fileName2));
					}
					TouchFiles(CombinePaths(GetStartupPath(), Module.bz<string>(4265100842u)));
					if (isBusy2)
					{
						ClickButton(Button60);
					}
					else
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(3025123048u)), targetFolder);
					}
					if (isBusy2)
					{
						SetProgressValue(progressBar2, 0);
						SetControlText(bytesLabel2, Module.bz<string>(2412914257u));
						SetControlText(speedLabel2, Module.bw<string>(984818023u));
						SetControlText(percentLabel2, Module.bx<string>(4014005381u));
					}
					SetControlText(statusLabel, Module.bw<string>(2628595181u));
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfig(Module.bw<string>(246705371u));
					SetControlEnabled(Button67, true);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(202193474u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(202193474u), fileName2));
					}
					TouchFiles(CombinePaths(GetStartupPath(), Module.bu<string>(238030533u)));
					if (isBusy2)
					{
						ClickButton(Button60);
					}
					else
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(238030533u)), targetFolder);
					}
					if (isBusy2)
					{
						SetProgressValue(progressBar2, 0);
						SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
						SetControlText(speedLabel2, Module.bx<string>(3407628578u));
						SetControlText(percentLabel2, Module.bx<string>(4014005381u));
					}
					SetControlText(statusLabel, Module.bx<string>(4229465176u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// Chained-mode errors are logged and the chain continues to Button60, matching the
				// other handlers.
				if (isBusy2)
				{
					logText = JoinThreeStrings(logText, Module.bu<string>(475360126u), GetNewLine());
					ClickButton(Button60);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				SetControlEnabled(Button67, true);
				if (isBusy2)
				{
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
				}
				SetControlText(speedLabel2, Module.bv<string>(2976502188u));
				SetControlText(percentLabel2, Module.bx<string>(4014005381u));
				SetControlText(statusLabel, Module.bw<string>(2628595181u));
				SetControlText(messageLabel, "");
			}
			return;
		}
		// Here the byte label is reset only in chained mode, while the speed and percent labels
		// below are reset in both modes.
		if (isBusy2)
		{
			SetControlEnabled(Button67, true);
			logText = JoinThreeStrings(logText, Module.bv<string>(2211433195u), GetNewLine());
			ClickButton(Button60);
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		SetControlText(speedLabel2, Module.bx<string>(3407628578u));
		SetControlText(percentLabel2, Module.bv<string>(735065229u));
		SetControlText(messageLabel, "");
		// Outside chained mode, Button67 is enabled only after the message box, which blocks until
		// it is dismissed, and after the labels are cleared.
		if (!isBusy2)
		{
			SetControlEnabled(Button67, true);
		}
		SetControlText(statusLabel, Module.bu<string>(97591829u));
	}
}
