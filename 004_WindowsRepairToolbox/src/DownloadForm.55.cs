/*
 * Runs a background extraction of a bundled hardware-info archive and handles the completion of
 * three background jobs, each working on a different folder under the startup path. Each
 * completion handler checks the job's async error, then clears an old output file and calls
 * TouchFiles. It then either launches a result or hands off to a follow-up button. The shared
 * isBusy2 flag picks the mode: when false, errors appear in message boxes and statusLabel2 is
 * updated; when true, errors are appended to logText and ClickButton is called on the next button
 * instead. Every path ends by resetting the progress bar and filling the status labels.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Button = System.Windows.Forms.Button;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Chooses the mode in every handler below: true appends errors to logText and calls
	/// ClickButton on a follow-up button; false shows message boxes, launches the result and
	/// updates statusLabel2.
	/// </summary>
	private bool isBusy2;

	private Button cancelButton23;

	private Label statusLabel;

	private Label speedLabel;

	private Label percentLabel;

	private ProgressBar progressBar;

	private Label statusLabel2;

	private Button cancelButton4;

	private Button retryButton;

	private Button actionButton4;

	private Label messageLabel;

	/// <summary>
	/// Passed as the second argument to LaunchExecutable by the extraction and finalize handlers;
	/// the cancel handler passes "/ok" instead.
	/// </summary>
	private string fileName;

	/// <summary>
	/// Grows across handlers; each append adds a marker string followed by GetNewLine(), so entries
	/// from successive jobs stay on separate lines.
	/// </summary>
	private string logText;

	/// <summary>
	/// Runs as a BackgroundWorker DoWork handler, so it makes no control calls. Any exception it
	/// throws is not caught here and reaches the completed handler through the event's Error
	/// property.
	/// </summary>
	private void ExtractArchiveInBackground(object sender, DoWorkEventArgs e)
	{
		// Both branches extract the same Hardware_Info_Utilities.zip into \Hardware_Info\; they
		// differ only in the string passed to LoadSettingsFromXml.
		if (Is64BitOs())
		{
			LoadSettingsFromXml("Included_Files/cfps_x64.zip");
			// Windows accepts both '/' and '\' as separators, so the mixed separators here and on
			// the next line still form usable paths.
			string text = ConcatStrings(GetStartupPath(), "/Included_Files/Hardware_Info_Utilities.zip");
			string text2 = ConcatStrings(GetStartupPath(), "\\Hardware_Info\\");
			ZipFile zipFile = ReadZipFile(text);
			try
			{
				// A hand-written equivalent of foreach: the nested finally blocks dispose the
				// enumerator first and then the ZipFile, even if ExtractEntry throws partway
				// through.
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
		}
		else
		{
			LoadSettingsFromXml("/Included_Files/CPU_Intel_x86.zip");
			string text3 = ConcatStrings(GetStartupPath(), "/Included_Files/Hardware_Info_Utilities.zip");
			string text4 = ConcatStrings(GetStartupPath(), "\\Hardware_Info\\");
			ZipFile zipFile2 = ReadZipFile(text3);
			try
			{
				IEnumerator<ZipEntry> enumerator2 = GetZipEntries(zipFile2);
				try
				{
					while (MoveNextItem(enumerator2))
					{
						ExtractEntry(enumerator2.Current, text4);
					}
				}
				finally
				{
					if (enumerator2 != null)
					{
						DisposeObject(enumerator2);
					}
				}
			}
			finally
			{
				if (zipFile2 != null)
				{
					DisposeObject(zipFile2);
				}
			}
		}
	}

	/// <summary>
	/// Completion handler. A null GetAsyncError(e) means the worker finished without an exception,
	/// and only then is the extracted output used.
	/// </summary>
	private void OnExtractionFinished(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				if (Is64BitOs())
				{
					// The 64-bit and 32-bit branches do the same steps; only the string given to
					// LoadSettingsFromXml differs, and the isBusy2 test is written the other way
					// round with the same outcome.
					LoadSettingsFromXml("\\Hardware_Info\\cpu_64.exe");
					SetControlEnabled(cancelButton23, true);
					// Removes any Hardware_Info.html left from an earlier run before TouchFiles is
					// called on the folder.
					if (FileExists(ConcatStrings(GetStartupPath(), "\\Hardware_Info\\Hardware_Info.html")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), "\\Hardware_Info\\Hardware_Info.html"));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), "\\Hardware_Info\\"));
					if (!isBusy2)
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), "\\Hardware_Info\\Hardware_Info.html"), fileName);
					}
					else
					{
						ClickButton(retryButton);
					}
					if (!isBusy2)
					{
						SetControlText(statusLabel2, "Complete");
					}
					// The bar is reset to 0 on success and failure alike, so a later job starts
					// from empty.
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, "Hardware_Info");
					SetControlText(speedLabel, "Complete");
					SetControlText(percentLabel, "Complete");
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadSettingsFromXml("/Included_Files/cpu_info_x86.exe");
					SetControlEnabled(cancelButton23, true);
					if (FileExists(ConcatStrings(GetStartupPath(), "\\Hardware_Info\\Hardware_Info.html")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), "\\Hardware_Info\\Hardware_Info.html"));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), "\\Hardware_Info\\"));
					if (isBusy2)
					{
						ClickButton(retryButton);
					}
					else
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), "\\Hardware_Info\\Hardware_Info.html"), fileName);
					}
					if (!isBusy2)
					{
						SetControlText(statusLabel2, "Complete");
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, "Hardware_Info");
					SetControlText(speedLabel, "Complete");
					SetControlText(percentLabel, "Complete");
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				if (!isBusy2)
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetControlEnabled(cancelButton23, true);
					// In chained mode the failure is only logged, and retryButton is still clicked
					// so the sequence goes on.
					logText = ConcatThreeStrings(logText, "Hardware_Info_Error: ", GetNewLine());
					ClickButton(retryButton);
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel2, "Incomplete/Cancelled");
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, "Hardware_Info");
				SetControlText(speedLabel, "Incomplete");
				SetControlText(percentLabel, "Incomplete/Cancelled");
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			// The worker itself failed. In chained mode this is recorded in logText under a
			// section marker; otherwise the exception message is shown.
			if (isBusy2)
			{
				SetControlEnabled(cancelButton23, true);
				logText = ConcatThreeStrings(logText, "\r~`~`~Hardware_Info~`~`~\r", GetNewLine());
				ClickButton(retryButton);
			}
			else
			{
				ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			if (!isBusy2)
			{
				SetControlText(statusLabel2, "Incomplete/Cancelled");
			}
			SetProgressBarValue(progressBar, 0);
			SetControlText(statusLabel, "Incomplete Cancelled");
			SetControlText(speedLabel, "Complete");
			SetControlText(percentLabel, "Complete");
			SetControlText(messageLabel, "");
			// Enables cancelButton23 again here because the chained branch above is the only other
			// place this path enables it; without this line the non-chained case would leave the
			// button as it was.
			SetControlEnabled(cancelButton23, true);
		}
	}

	/// <summary>
	/// Same pattern as the extraction handler but for the RiVA_TUNER folder: it enables retryButton
	/// and chains to cancelButton4. In normal mode it runs dibcon.exe with "/ok" instead of
	/// fileName.
	/// </summary>
	private void OnCancelFinished(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				SetControlEnabled(retryButton, true);
				// Clears output.txt from a previous run before TouchFiles is called on dibcon.exe.
				if (FileExists(ConcatStrings(GetStartupPath(), "\\RiVA_TUNER\\output.txt")))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), "\\RiVA_TUNER\\output.txt"));
				}
				TouchFiles(ConcatStrings(GetStartupPath(), "\\RiVA_TUNER\\dibcon.exe"));
				if (isBusy2)
				{
					ClickButton(cancelButton4);
				}
				else
				{
					LaunchExecutable(ConcatStrings(GetStartupPath(), "\\RiVA_TUNER\\dibcon.exe"), "/ok");
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel2, "Complete");
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, "Hardware_Info");
				SetControlText(speedLabel, "Complete");
				SetControlText(percentLabel, "Complete");
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (!isBusy2)
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetControlEnabled(retryButton, true);
					// The same error text is logged here and in the worker-error branch, so a
					// chained run records one entry whichever side failed.
					logText = ConcatThreeStrings(logText, "\rRiVA_STATS\rError - Screen Artifacts Test Failed - Re-run Test or Try Again Later\r", GetNewLine());
					ClickButton(cancelButton4);
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel2, "Incomplete/Cancelled");
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, "Hardware_Info");
				SetControlText(speedLabel, "Complete");
				SetControlText(percentLabel, "Failed");
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			if (isBusy2)
			{
				SetControlEnabled(retryButton, true);
				logText = ConcatThreeStrings(logText, "\rRiVA_STATS\rError - Screen Artifacts Test Failed - Re-run Test or Try Again Later\r", GetNewLine());
				ClickButton(cancelButton4);
			}
			else
			{
				ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			if (!isBusy2)
			{
				SetControlText(statusLabel2, "Incomplete/Cancelled");
			}
			SetProgressBarValue(progressBar, 0);
			SetControlText(statusLabel, "Hardware_Info");
			SetControlText(speedLabel, "Incomplete");
			SetControlText(percentLabel, "Failed");
			SetControlText(messageLabel, "");
			// Enables retryButton for the non-chained case too, which the branch above covers only
			// when isBusy2 is set.
			SetControlEnabled(retryButton, true);
		}
	}

	/// <summary>
	/// Handles the job that uses the \Software folder. On success it clears and touches output.txt,
	/// then launches that file with fileName or, in chained mode, clicks actionButton4.
	/// </summary>
	private void OnFinalizeFinished(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				if (Is64BitOs())
				{
					LoadSettingsFromXml("\\Software\\devcon_x64.exe");
					SetControlEnabled(cancelButton4, true);
					if (FileExists(ConcatStrings(GetStartupPath(), "\\Software\\output.txt")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), "\\Software\\output.txt"));
					}
					// output.txt is deleted just above and then passed to TouchFiles before
					// LaunchExecutable opens it, so the launch is given a freshly touched file.
					TouchFiles(ConcatStrings(GetStartupPath(), "\\Software\\output.txt"));
					if (isBusy2)
					{
						ClickButton(actionButton4);
					}
					else
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), "\\Software\\output.txt"), fileName);
					}
					if (!isBusy2)
					{
						SetControlText(statusLabel2, "Complete");
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, "Hardware_Info");
					SetControlText(speedLabel, "Complete");
					SetControlText(percentLabel, "Complete");
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadSettingsFromXml("\\Software\\devcon_x86.exe");
					SetControlEnabled(cancelButton4, true);
					if (FileExists(ConcatStrings(GetStartupPath(), "\\Software\\output.txt")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), "\\Software\\output.txt"));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), "\\Software\\output.txt"));
					if (isBusy2)
					{
						ClickButton(actionButton4);
					}
					else
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), "\\Software\\output.txt"), fileName);
					}
					if (!isBusy2)
					{
						SetControlText(statusLabel2, "Complete");
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, "Hardware_Info");
					SetControlText(speedLabel, "Complete");
					SetControlText(percentLabel, "Incomplete/Cancelled");
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				if (!isBusy2)
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetControlEnabled(cancelButton4, true);
					// Chained-mode failures are logged under a "Display Devices" marker before
					// control moves to actionButton4.
					logText = ConcatThreeStrings(logText, "\r~`~`~Display Devices~`~`~\r", GetNewLine());
					ClickButton(actionButton4);
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel2, "Incomplete/Cancelled");
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, "Incomplete Cancelled");
				SetControlText(speedLabel, "Incomplete");
				SetControlText(percentLabel, "Failed");
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			if (isBusy2)
			{
				SetControlEnabled(cancelButton4, true);
				logText = ConcatThreeStrings(logText, "\r~`~`~Display Devices~`~`~\r", GetNewLine());
				ClickButton(actionButton4);
			}
			else
			{
				ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			if (!isBusy2)
			{
				SetControlText(statusLabel2, "Incomplete/Cancelled");
			}
			SetProgressBarValue(progressBar, 0);
			SetControlText(statusLabel, "Display_Devices");
			SetControlText(speedLabel, "Incomplete");
			SetControlText(percentLabel, "Complete");
			SetControlText(messageLabel, "");
			// Enables cancelButton4 again regardless of mode, since the branch above enables it
			// only when isBusy2 is true.
			SetControlEnabled(cancelButton4, true);
		}
	}
}
