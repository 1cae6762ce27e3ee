/*
 * Finishes the background download and unzip steps. Each step then either launches the program it
 * produced or, while a batch run is active, moves on by clicking the next step's button.
 * ExtractEntries runs on the worker thread and opens one archive, chosen by the OS's bitness. It
 * extracts every entry into a folder under the startup path. The three completion handlers run on
 * the UI thread. Each re-enables a button, clears the progress and text labels, and sends any
 * error to logText when isBusy is true or to a message box when it is false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler for a BackgroundWorker. GetError(e) is null only when the worker finished
	/// without throwing. The success branch returns early, so the code after it runs only on worker
	/// failure.
	/// </summary>
	private void OnOpenCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				// Re-enabling comes first, so the button is usable again even if a later file step
				// throws into the catch.
				SetControlEnabled(ToggleButton16, true);
				// The file is deleted only when the checked path exists, so a rerun with nothing
				// left to delete does not throw here.
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(1904989672u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(3077504131u)));
				}
				TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(139120708u)));
				// With isBusy true, clicking startButton11 hands control to the next step instead
				// of opening the result. With it false, the file named by fileName is launched
				// from the startup folder.
				if (isBusy)
				{
					ClickButton(startButton11);
				}
				else
				{
					LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(3669071901u)), fileName);
				}
				// The status label is left as it is while a batch run is in progress.
				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bq<string>(698920819u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
				SetControlText(speedLabel2, Module.br<string>(269765845u));
				SetControlText(percentLabel2, Module.bo<string>(714427400u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				// Exceptions from the file or launch steps land here. In batch mode the failure is
				// logged and the chain still advances, so one failed step does not stop the run.
				if (isBusy)
				{
					SetControlEnabled(ToggleButton16, true);
					// logText grows by one line per failure: the old text, a message, then a
					// newline.
					logText = ConcatThreeStrings(logText, Module.bq<string>(373173000u), GetNewLine());
					ClickButton(startButton11);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.br<string>(585908927u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bp<string>(356957266u));
				SetControlText(speedLabel2, Module.bo<string>(2517493795u));
				SetControlText(percentLabel2, Module.bp<string>(3154865585u));
				SetControlText(messageLabel, "");
			}
			return;
		}
		// Worker-failure path. It matches the catch above but reports the worker's own exception.
		if (isBusy)
		{
			SetControlEnabled(ToggleButton16, true);
			logText = ConcatThreeStrings(logText, Module.bp<string>(1950675553u), GetNewLine());
			ClickButton(startButton11);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		if (!isBusy)
		{
			SetControlText(statusLabel4, Module.bo<string>(365963673u));
		}
		SetProgressValue(progressBar2, 0);
		SetControlText(bytesLabel2, Module.bp<string>(356957266u));
		SetControlText(speedLabel2, Module.bo<string>(2517493795u));
		SetControlText(percentLabel2, Module.bq<string>(1855218488u));
		SetControlText(messageLabel, "");
		// In interactive mode nothing above re-enabled the button, so this line restores it. In
		// batch mode it repeats the earlier call.
		SetControlEnabled(ToggleButton16, true);
	}

	/// <summary>
	/// DoWork handler. It touches no controls because it runs off the UI thread. An exception from
	/// opening the archive or from any entry ends the loop. That exception reaches the completion
	/// handler through e.Error.
	/// </summary>
	private void ExtractEntries(object sender, DoWorkEventArgs e)
	{
		if (Is64BitOperatingSystem())
		{
			// Config fields are loaded before the paths are built, and each bitness branch passes
			// a different key.
			LoadConfigFields(Module.bn<string>(200772175u));
			string zipFile0 = ConcatStrings(GetStartupPath(), Module.bo<string>(4146024538u));
			string extractDir0 = ConcatStrings(GetStartupPath(), Module.br<string>(3265175334u));
			ZipFile zip0 = OpenZipFile(zipFile0);
			try
			{
				// Entries are extracted one at a time in the archive's enumeration order.
				IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zip0);
				try
				{
					while (MoveNextItem(enumerator))
					{
						ExtractEntry(enumerator.Current, extractDir0);
					}
				}
				finally
				{
					// The finally blocks dispose the enumerator before the zip, even when an
					// extraction throws, so the archive is not left open.
					if (enumerator != null)
					{
						DisposeObject(enumerator);
					}
				}
			}
			finally
			{
				if (zip0 != null)
				{
					DisposeObject(zip0);
				}
			}
			// Without this return, the 32-bit branch would also run and extract a second archive.
			return;
		}
		// Fallback for a 32-bit OS. It uses the same steps with a different config key, archive
		// and destination.
		LoadConfigFields(Module.bq<string>(1295689152u));
		string zipFile1 = ConcatStrings(GetStartupPath(), Module.bp<string>(2407534363u));
		string extractDir1 = ConcatStrings(GetStartupPath(), Module.bo<string>(217224914u));
		ZipFile zip1 = OpenZipFile(zipFile1);
		try
		{
			IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zip1);
			try
			{
				while (MoveNextItem(enumerator))
				{
					ExtractEntry(enumerator.Current, extractDir1);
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
			if (zip1 != null)
			{
				DisposeObject(zip1);
			}
		}
	}

	/// <summary>
	/// Completion handler for extraction. Each success branch loads its own config for the bitness,
	/// re-enables startButton11 and, in batch mode, advances by clicking ToggleButton17.
	/// </summary>
	private void OnExtractCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitOperatingSystem())
				{
					LoadConfigFields(Module.bo<string>(3101204189u));
					SetControlEnabled(startButton11, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(4051894270u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(4146024538u)));
					}
					// The touched folder uses the same constant in both bitness branches.
					TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(217224914u)));
					if (isBusy)
					{
						ClickButton(ToggleButton17);
					}
					else
					{
						// fileName is passed as the second argument, as in OnOpenCompleted.
						LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(217224914u)), fileName);
					}
					if (!isBusy)
					{
						SetControlText(statusLabel4, Module.bq<string>(698920819u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bp<string>(356957266u));
					SetControlText(speedLabel2, Module.bp<string>(3926238014u));
					SetControlText(percentLabel2, Module.bo<string>(714427400u));
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfigFields(Module.br<string>(3669225384u));
					SetControlEnabled(startButton11, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(4146024538u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2407534363u)));
					}
					TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(217224914u)));
					if (isBusy)
					{
						ClickButton(ToggleButton17);
					}
					else
					{
						LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(3265175334u)), fileName);
					}
					if (!isBusy)
					{
						SetControlText(statusLabel4, Module.br<string>(585908927u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
					SetControlText(speedLabel2, Module.br<string>(269765845u));
					SetControlText(percentLabel2, Module.bn<string>(2462748266u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// A failure while finishing extraction is logged, and the chain still moves on to
				// ToggleButton17.
				if (isBusy)
				{
					SetControlEnabled(startButton11, true);
					logText = ConcatThreeStrings(logText, Module.br<string>(1903262431u), GetNewLine());
					ClickButton(ToggleButton17);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bn<string>(485388667u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
				SetControlText(speedLabel2, Module.bq<string>(2276774881u));
				SetControlText(percentLabel2, Module.bp<string>(3154865585u));
				SetControlText(messageLabel, "");
			}
			return;
		}
		// Worker-failure path, covering a bad or missing archive and any entry that failed to
		// extract.
		if (isBusy)
		{
			SetControlEnabled(startButton11, true);
			logText = ConcatThreeStrings(logText, Module.bp<string>(1969429212u), GetNewLine());
			ClickButton(ToggleButton17);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		if (!isBusy)
		{
			SetControlText(statusLabel4, Module.bn<string>(485388667u));
		}
		SetProgressValue(progressBar2, 0);
		SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
		SetControlText(speedLabel2, Module.bq<string>(2276774881u));
		SetControlText(percentLabel2, Module.bn<string>(2462748266u));
		SetControlText(messageLabel, "");
		// This is the only place that re-enables startButton11 after a worker failure in
		// interactive mode.
		SetControlEnabled(startButton11, true);
	}

	/// <summary>
	/// Completion handler for the save step. The next batch step is closeButton5.
	/// </summary>
	private void OnSaveCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitOperatingSystem())
				{
					SetControlEnabled(ToggleButton17, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(121766677u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(2304524717u)));
					}
					// The 64-bit and 32-bit branches touch and launch from different
					// startup-folder paths.
					TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2747862432u)));
					if (isBusy)
					{
						ClickButton(closeButton5);
					}
					else
					{
						// The launch argument is a fixed Module string, not fileName. It also
						// differs between the two bitness branches.
						LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(74891080u)), Module.bn<string>(2707114748u));
					}
					if (!isBusy)
					{
						SetControlText(statusLabel4, Module.bq<string>(698920819u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
					SetControlText(speedLabel2, Module.bo<string>(2517493795u));
					SetControlText(percentLabel2, Module.bp<string>(3154865585u));
					SetControlText(messageLabel, "");
				}
				else
				{
					SetControlEnabled(ToggleButton17, true);
					// In this branch the existence check and the delete use the same path.
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(121766677u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(121766677u)));
					}
					TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3596356233u)));
					if (isBusy)
					{
						ClickButton(closeButton5);
					}
					else
					{
						LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(882922240u)), Module.bo<string>(1894423580u));
					}
					if (!isBusy)
					{
						SetControlText(statusLabel4, Module.br<string>(585908927u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
					SetControlText(speedLabel2, Module.bn<string>(992591537u));
					SetControlText(percentLabel2, Module.br<string>(4018017296u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// In batch mode the error is logged and closeButton5 is still clicked, so the run
				// continues past a failed save.
				if (isBusy)
				{
					SetControlEnabled(ToggleButton17, true);
					logText = ConcatThreeStrings(logText, Module.bq<string>(2252235318u), GetNewLine());
					ClickButton(closeButton5);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.br<string>(585908927u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.br<string>(2422875169u));
				SetControlText(speedLabel2, Module.br<string>(269765845u));
				SetControlText(percentLabel2, Module.br<string>(4018017296u));
				SetControlText(messageLabel, "");
			}
			return;
		}
		// Worker-failure path. In batch mode the failure is appended to logText before the chain
		// advances.
		if (isBusy)
		{
			SetControlEnabled(ToggleButton17, true);
			logText = ConcatThreeStrings(logText, Module.bp<string>(1499104291u), GetNewLine());
			ClickButton(closeButton5);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		if (!isBusy)
		{
			SetControlText(statusLabel4, Module.bq<string>(698920819u));
		}
		SetProgressValue(progressBar2, 0);
		SetControlText(bytesLabel2, Module.bp<string>(356957266u));
		SetControlText(speedLabel2, Module.bn<string>(992591537u));
		SetControlText(percentLabel2, Module.br<string>(4018017296u));
		SetControlText(messageLabel, "");
		// Final re-enable. It matters in interactive mode, where the branch above does not touch
		// ToggleButton17.
		SetControlEnabled(ToggleButton17, true);
	}
}
