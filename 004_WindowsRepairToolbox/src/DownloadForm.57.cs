/*
 * Finishes three kinds of background work on a download form and runs one such job, which extracts
 * a zip archive. Each completion handler first checks whether the work reported an error, then in
 * most branches picks paths by OS bitness, then checks the shared isBusy2 flag. When isBusy2 is
 * clear, the handler launches a program under the startup folder or shows an error dialog. When it
 * is set, the handler logs to the shared logText and clicks another button instead. Every branch
 * ends by zeroing progressBar and resetting statusLabel, speedLabel, percentLabel and
 * messageLabel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs when its background job ends, so it executes on the UI thread. The success path is
	/// wrapped in try/catch, so a failing file operation or launch is reported the same way as an
	/// error from the background work.
	/// </summary>
	private void OnExtractCompleted3(object sender, RunWorkerCompletedEventArgs e)
	{
		// A null error means the background work finished without throwing; a thrown exception
		// would be reported here instead.
		if (GetAsyncError(e) == null)
		{
			try
			{
				// The two bitness branches make the same sequence of calls and differ only in the
				// path and argument keys they pass.
				if (Is64BitOs())
				{
					SetControlEnabled(cancelButton, true);
					// The file is deleted only when it exists, so a missing file does not throw
					// and divert control into the catch block.
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(3015291563u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bv<string>(1860551502u)));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bs<string>(3859926330u)));
					// When isBusy2 is set, nothing is launched and no status text is written;
					// control passes on by clicking cancelButton2.
					if (!isBusy2)
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(2312780927u)), Module.bw<string>(699561498u));
						SetControlText(statusLabel2, Module.bw<string>(392461337u));
					}
					else
					{
						ClickButton(cancelButton2);
					}
					// The progress and label resets come after the launch, so if the launch
					// throws, the catch block performs these resets instead.
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bt<string>(2800523112u));
					SetControlText(speedLabel, Module.bt<string>(2239868836u));
					SetControlText(percentLabel, Module.bv<string>(3663837993u));
					SetControlText(messageLabel, "");
				}
				else
				{
					// cancelButton is re-enabled before any file work, so it is usable even if a
					// later step throws.
					SetControlEnabled(cancelButton, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(1175582154u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bs<string>(3015291563u)));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bt<string>(2312780927u)));
					if (!isBusy2)
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(2650927005u)), Module.bs<string>(3452004290u));
						SetControlText(statusLabel2, Module.bt<string>(184540155u));
					}
					else
					{
						ClickButton(cancelButton2);
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bs<string>(360872741u));
					SetControlText(speedLabel, Module.bw<string>(3638864962u));
					SetControlText(percentLabel, Module.bw<string>(251061805u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// The error handling mirrors the isBusy2 split: with the flag set, the error goes
				// to logText and the chain continues; otherwise the user sees a message box.
				if (isBusy2)
				{
					SetControlEnabled(cancelButton, true);
					// ConcatThreeStrings appends a message and a newline, so each logged failure
					// takes its own line in logText.
					logText = ConcatThreeStrings(logText, Module.bt<string>(144333828u), GetNewLine());
					ClickButton(cancelButton2);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					SetControlText(statusLabel2, Module.bv<string>(2576523037u));
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bu<string>(2946147615u));
				SetControlText(speedLabel, Module.bt<string>(2239868836u));
				SetControlText(percentLabel, Module.bu<string>(4042727670u));
				SetControlText(messageLabel, "");
			}
			// The return keeps the success path from falling through into the background-error
			// handling below.
			return;
		}
		// Reached only when the background work reported an error; the isBusy2 split matches the
		// catch block above.
		if (isBusy2)
		{
			SetControlEnabled(cancelButton, true);
			logText = ConcatThreeStrings(logText, Module.bw<string>(3990735266u), GetNewLine());
			ClickButton(cancelButton2);
		}
		else
		{
			// The error's message is shown in a simple dialog, unlike the catch block, which
			// passes an explicit caption, buttons and icon.
			ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
			SetControlText(statusLabel2, Module.bu<string>(826451426u));
		}
		SetProgressBarValue(progressBar, 0);
		SetControlText(statusLabel, Module.bt<string>(2800523112u));
		SetControlText(speedLabel, Module.bu<string>(478830171u));
		SetControlText(percentLabel, Module.bt<string>(1729317903u));
		SetControlText(messageLabel, "");
		// cancelButton is enabled again here as well as in the isBusy2 branch, so it ends up
		// enabled on both branches.
		SetControlEnabled(cancelButton, true);
	}

	/// <summary>
	/// Follows the same structure as OnExtractCompleted3, but enables cancelButton2 and, when
	/// isBusy2 is set, continues by clicking closeButton5.
	/// </summary>
	private void OnCompressCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				if (Is64BitOs())
				{
					// The button is enabled before the file steps run, so a failure in them still
					// leaves it enabled.
					SetControlEnabled(cancelButton2, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(930617410u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bu<string>(930617410u)));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bw<string>(3403772151u)));
					if (!isBusy2)
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(14316719u)), Module.bw<string>(4097459638u));
						SetControlText(statusLabel2, Module.bv<string>(2576523037u));
					}
					else
					{
						// Clicking closeButton5 passes control on without launching anything, as
						// the extract handler does with cancelButton2.
						ClickButton(closeButton5);
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bv<string>(1842166688u));
					SetControlText(speedLabel, Module.bv<string>(2992627556u));
					SetControlText(percentLabel, Module.bv<string>(3663837993u));
					SetControlText(messageLabel, "");
				}
				else
				{
					SetControlEnabled(cancelButton2, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(1993243193u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bv<string>(192967869u)));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bu<string>(3218284428u)));
					if (!isBusy2)
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(3219140301u)), Module.bw<string>(3373459294u));
						SetControlText(statusLabel2, Module.bs<string>(3869463918u));
					}
					else
					{
						ClickButton(closeButton5);
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bt<string>(2800523112u));
					SetControlText(speedLabel, Module.bw<string>(3638864962u));
					SetControlText(percentLabel, Module.bw<string>(251061805u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				if (isBusy2)
				{
					SetControlEnabled(cancelButton2, true);
					logText = ConcatThreeStrings(logText, Module.bw<string>(4126304440u), GetNewLine());
					ClickButton(closeButton5);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					SetControlText(statusLabel2, Module.bw<string>(392461337u));
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bw<string>(3136968198u));
				SetControlText(speedLabel, Module.bw<string>(3638864962u));
				SetControlText(percentLabel, Module.bt<string>(1729317903u));
				SetControlText(messageLabel, "");
			}
			return;
		}
		// An error from the background work is logged when isBusy2 is set; otherwise it is shown
		// to the user.
		if (isBusy2)
		{
			SetControlEnabled(cancelButton2, true);
			logText = ConcatThreeStrings(logText, Module.bv<string>(2398559186u), GetNewLine());
			ClickButton(closeButton5);
		}
		else
		{
			ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
			SetControlText(statusLabel2, Module.bv<string>(2576523037u));
		}
		SetProgressBarValue(progressBar, 0);
		SetControlText(statusLabel, Module.bv<string>(1842166688u));
		SetControlText(speedLabel, Module.bv<string>(2992627556u));
		SetControlText(percentLabel, Module.bs<string>(718597002u));
		SetControlText(messageLabel, "");
		SetControlEnabled(cancelButton2, true);
	}

	/// <summary>
	/// Unlike the other two handlers, this one has no bitness branch, and it passes the fileName
	/// field as the launch argument instead of a fixed string.
	/// </summary>
	private void OnTestCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				SetControlEnabled(closeButton3, true);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(2757971576u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bt<string>(4249663169u)));
				}
				TouchFiles(ConcatStrings(GetStartupPath(), Module.bw<string>(1647133477u)));
				// The condition is written the other way round here: a set isBusy2 clicks
				// cancelButton8, and a clear one launches the program.
				if (isBusy2)
				{
					ClickButton(cancelButton8);
				}
				else
				{
					// fileName is read at completion time, so its value then is what reaches the
					// launched program.
					LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(4199559826u)), fileName);
					SetControlText(statusLabel2, Module.bs<string>(3869463918u));
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bt<string>(2800523112u));
				SetControlText(speedLabel, Module.bs<string>(42642713u));
				SetControlText(percentLabel, Module.bv<string>(3663837993u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (isBusy2)
				{
					SetControlEnabled(closeButton3, true);
					logText = ConcatThreeStrings(logText, Module.bt<string>(2567700341u), GetNewLine());
					ClickButton(cancelButton8);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					SetControlText(statusLabel2, Module.bw<string>(392461337u));
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bu<string>(2946147615u));
				SetControlText(speedLabel, Module.bt<string>(2239868836u));
				SetControlText(percentLabel, Module.bt<string>(1729317903u));
				SetControlText(messageLabel, "");
			}
			return;
		}
		// Same error split as the other handlers; when isBusy2 is set, closeButton3 is enabled in
		// this branch and again after the resets.
		if (isBusy2)
		{
			SetControlEnabled(closeButton3, true);
			logText = ConcatThreeStrings(logText, Module.bu<string>(3945953836u), GetNewLine());
			ClickButton(cancelButton8);
		}
		else
		{
			ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
			SetControlText(statusLabel2, Module.bs<string>(3869463918u));
		}
		SetProgressBarValue(progressBar, 0);
		SetControlText(statusLabel, Module.bw<string>(3136968198u));
		SetControlText(speedLabel, Module.bt<string>(2239868836u));
		SetControlText(percentLabel, Module.bu<string>(4042727670u));
		SetControlText(messageLabel, "");
		SetControlEnabled(closeButton3, true);
	}

	/// <summary>
	/// Runs on a BackgroundWorker thread, so an exception escaping here is reported through the
	/// Error property of the completion event rather than thrown on the UI.
	/// </summary>
	private void ExtractEntries(object sender, DoWorkEventArgs e)
	{
		// The 32-bit path comes first and returns early; the 64-bit path below repeats the same
		// steps with different keys.
		if (!Is64BitOs())
		{
			// Settings are loaded before the archive is opened, so they are applied before any
			// extraction starts.
			LoadSettingsFromXml(Module.bv<string>(3761864979u));
			string text3 = ConcatStrings(GetStartupPath(), Module.bv<string>(444984296u));
			string text4 = ConcatStrings(GetStartupPath(), Module.bs<string>(517372954u));
			// text3 is the archive path and text4 is the folder each entry is extracted into.
			ZipFile zipFile2 = ReadZipFile(text3);
			try
			{
				// The entries are enumerated by hand, and the enumerator is disposed in finally so
				// it is released even when an entry fails to extract.
				IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile2);
				try
				{
					while (MoveNextItem(enumerator))
					{
						ExtractEntry(enumerator.Current, text4);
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
				// The archive is disposed even when extraction throws, which releases its file
				// before the error reaches the completion handler.
				if (zipFile2 != null)
				{
					DisposeObject(zipFile2);
				}
			}
			// The move runs only after every entry has been extracted; if extraction throws, the
			// move is skipped.
			MoveFile(ConcatStrings(GetStartupPath(), Module.bw<string>(1704892851u)), ConcatStrings(GetStartupPath(), Module.bv<string>(1825277504u)));
			return;
		}
		// The 64-bit settings and archive paths are used from here on.
		LoadSettingsFromXml(Module.bs<string>(938829807u));
		string text = ConcatStrings(GetStartupPath(), Module.bt<string>(385333040u));
		string text2 = ConcatStrings(GetStartupPath(), Module.bv<string>(301191737u));
		ZipFile zipFile = ReadZipFile(text);
		try
		{
			IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
			try
			{
				while (MoveNextItem(enumerator))
				{
					ExtractEntry(enumerator.Current, text2);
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
			if (zipFile != null)
			{
				DisposeObject(zipFile);
			}
		}
		// As in the 32-bit branch, this move runs only after all entries are extracted and the
		// archive has been disposed.
		MoveFile(ConcatStrings(GetStartupPath(), Module.bt<string>(3458405585u)), ConcatStrings(GetStartupPath(), Module.bt<string>(144962785u)));
	}
}
