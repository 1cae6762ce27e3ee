/*
 * Handles the end of background jobs behind a download window. One completion handler resets
 * icons, tooltips and labels after a download, one worker method unpacks a Users.zip archive, and
 * two more completion handlers clean up files, hand off to another button or launch a process, and
 * post final status texts. Each completion handler first checks whether the worker ended with an
 * error, and only then runs its success path inside a try block. The isBusy flag splits every
 * path: when it is set, failures are appended to logText and another button is clicked in code
 * instead of showing a dialog or launching a process. Is64BitSystem picks which archive, folder
 * and project file each step uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs when the download worker finishes. isAvailable chooses between the success look
	/// (success icon, reportHeader tooltip, Ready label) and the cancel look. Every setter is
	/// guarded by a compare, so a control already showing the target value is left untouched.
	/// </summary>
	private void OnDownloadCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (isAvailable)
				{
					if (GetImage(LegendPictureBox) != Resources.SuccessIcon)
					{
						SetPictureImage(LegendPictureBox, Resources.SuccessIcon);
					}
					if (StringNotEquals(GetToolTip(toolTip, LegendPictureBox), reportHeader))
					{
						SetToolTip(toolTip, LegendPictureBox, reportHeader);
					}
					if (!isBusy)
					{
						// When not busy, an existing "Extraction complete" text is kept rather
						// than overwritten. When busy, any text other than "Download complete" is
						// replaced.
						if (StringNotEquals(GetControlText(statusLabel2), "Download complete") && StringNotEquals(GetControlText(statusLabel2), "Extraction complete"))
						{
							SetControlText(statusLabel2, "Download complete");
						}
					}
					else if (StringNotEquals(GetControlText(statusLabel2), "Download complete"))
					{
						SetControlText(statusLabel2, "Download complete");
					}
					if (StringNotEquals(GetControlText(SeriesLabel), "Ready"))
					{
						SetControlText(SeriesLabel, "Ready");
					}
					if (StringNotEquals(GetToolTip(toolTip, SeriesLabel), reportHeader))
					{
						SetToolTip(toolTip, SeriesLabel, reportHeader);
					}
				}
				else
				{
					// The client is cancelled and the field cleared, so a later call finds it null
					// and skips this step.
					if (webClient != null)
					{
						CancelAsync(webClient);
						webClient = null;
					}
					// ShowIdleState runs only when startButton6 and downloadButton are both
					// disabled and isFinished is false. Otherwise UpdateMainButtonStates runs
					// after the refresh calls below.
					if (!IsControlEnabled(startButton6) && !IsControlEnabled(downloadButton) && !isFinished)
					{
						ShowIdleState();
					}
					if (GetImage(LegendPictureBox) != Resources.CancelIcon)
					{
						SetPictureImage(LegendPictureBox, Resources.CancelIcon);
					}
					if (StringNotEquals(GetToolTip(toolTip, LegendPictureBox), ""))
					{
						SetToolTip(toolTip, LegendPictureBox, "");
					}
					// An existing "Download failed" text is kept, so a failure is not relabelled
					// as a cancel.
					if (StringNotEquals(GetControlText(statusLabel2), "Download canceled") && StringNotEquals(GetControlText(statusLabel2), "Download failed"))
					{
						SetControlText(statusLabel2, "Download canceled");
					}
					// The double negation means SeriesLabel becomes "Canceled" only when it reads
					// exactly "Downloading..."; any other text stays.
					if (!StringNotEquals(GetControlText(SeriesLabel), "Downloading..."))
					{
						SetControlText(SeriesLabel, "Canceled");
					}
					if (StringNotEquals(GetToolTip(toolTip, SeriesLabel), ""))
					{
						SetToolTip(toolTip, SeriesLabel, "");
					}
					UpdateButtonStates();
					UpdateSecondaryButtonStates();
					UpdateTertiaryButtonStates();
					UpdateToolStripButtonStates();
					// This is the reset condition above, inverted. Only one of the two calls runs
					// per call, unless the four updates in between change the enabled states or
					// isFinished.
					if (IsControlEnabled(startButton6) || IsControlEnabled(downloadButton) || isFinished)
					{
						UpdateMainButtonStates();
					}
				}
				return;
			}
			catch (Exception ex)
			{
				// A thrown exception and a worker error both stop ShutdownTimer and clear
				// connectionWorker before reporting. The catch uses a Hand-icon box, while a worker
				// error goes through ShowMessage.
				StopTimer(ShutdownTimer);
				connectionWorker = null;
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return;
			}
		}
		StopTimer(ShutdownTimer);
		connectionWorker = null;
		ShowMessage(GetExceptionMessage(GetError(e)));
	}

	/// <summary>
	/// DoWork body for extraction. On 64-bit systems it unpacks Custom\Users\Users.zip into a tmp
	/// subfolder beside it; otherwise it unpacks the Reference copy straight into Custom\Users. Any
	/// exception propagates out of the worker and reaches the completion handler as its error.
	/// </summary>
	private void ExtractArchives(object sender, DoWorkEventArgs e)
	{
		if (Is64BitSystem())
		{
			LoadConfig("Downloading Users.zip");
			string customArchivePath = ConcatStrings(GetStartupPath(), "Shared_files\\Custom\\Users\\Users.zip");
			string extractDirectory = ConcatStrings(GetStartupPath(), "Shared_files\\Custom\\Users\\tmp\\");
			// The nested using blocks dispose the enumerator and then the archive, even if an
			// entry fails partway through.
			using (ZipFile zipFile = OpenZipFile(customArchivePath))
			{
				using (IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile))
				{
					while (MoveNextItem(enumerator))
					{
						ExtractEntry(enumerator.Current, extractDirectory);
					}
				}
			}
			return;
		}
		LoadConfig("Extracting Users.zip");
		string referenceArchivePath = ConcatStrings(GetStartupPath(), "Shared_files\\Reference\\Users\\Users.zip");
		string usersFolder = ConcatStrings(GetStartupPath(), "Shared_files\\Custom\\Users\\");
		using (ZipFile zipFile = OpenZipFile(referenceArchivePath))
		{
			using (IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile))
			{
				while (MoveNextItem(enumerator))
				{
					ExtractEntry(enumerator.Current, usersFolder);
				}
			}
		}
	}

	/// <summary>
	/// Enables retryButton2, deletes the Custom Users.zip if present and calls TouchFiles on a
	/// path. It then clicks MinimizeButton when busy, or else launches fileName2 with a path: the
	/// Reference archive on 64-bit, the Custom\Users folder otherwise.
	/// </summary>
	private void OnPatchCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitSystem())
				{
					LoadConfig("All good");
					SetControlEnabled(retryButton2, true);
					if (FileExists(ConcatStrings(GetStartupPath(), "Shared_files\\Custom\\Users\\Users.zip")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), "Shared_files\\Custom\\Users\\Users.zip"));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), "Preview\\Check_and_copy_old_Windows_user_data.bcproj"));
					if (isBusy)
					{
						ClickButton(MinimizeButton);
					}
					else
					{
						LaunchInstaller(ConcatStrings(GetStartupPath(), "Shared_files\\Reference\\Users\\Users.zip"), fileName2);
					}
					// When busy, statusLabel2 keeps its text; only the progress bar and the other
					// labels are reset.
					if (!isBusy)
					{
						SetControlText(statusLabel2, "Press Error report for more information");
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, "No backup created");
					SetControlText(speedLabel2, "Backup not finished");
					SetControlText(percentLabel2, "No file generated");
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfig("Done");
					SetControlEnabled(retryButton2, true);
					if (FileExists(ConcatStrings(GetStartupPath(), "Shared_files\\Reference\\Users\\users.zip")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), "Shared_files\\Custom\\Users\\Users.zip"));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), "Shared_files\\Reference\\Users\\Users.zip"));
					if (isBusy)
					{
						ClickButton(MinimizeButton);
					}
					else
					{
						LaunchInstaller(ConcatStrings(GetStartupPath(), "Shared_files\\Custom\\Users\\"), fileName2);
					}
					if (!isBusy)
					{
						SetControlText(statusLabel2, "Done");
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, "Path created");
					SetControlText(speedLabel2, "Sorry no backup because problems during backup");
					SetControlText(percentLabel2, "No file generated");
					SetControlText(messageLabel, "");
				}
				return;
			}
			catch (Exception ex)
			{
				// On failure, a busy run appends a line to logText instead of showing a dialog,
				// then clicks MinimizeButton as the success path does.
				if (isBusy)
				{
					SetControlEnabled(retryButton2, true);
					logText = ConcatThreeStrings(logText, "Error while copying files", GetNewLine());
					ClickButton(MinimizeButton);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (!isBusy)
				{
					SetControlText(statusLabel2, "Press Error report for more information");
				}
				// The progress bar and labels are reset whether or not the run was busy.
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, "Error: Check report");
				SetControlText(speedLabel2, "Sorry no backup because problems during backup");
				SetControlText(percentLabel2, "Check below error report");
				SetControlText(messageLabel, "");
				return;
			}
		}
		// The worker-error path mirrors the catch, but it reports the worker's own error rather
		// than a thrown one.
		if (isBusy)
		{
			SetControlEnabled(retryButton2, true);
			logText = ConcatThreeStrings(logText, "Error while copying files", GetNewLine());
			ClickButton(MinimizeButton);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		if (!isBusy)
		{
			SetControlText(statusLabel2, "Press Error report for more information");
		}
		SetProgressValue(progressBar2, 0);
		SetControlText(statusLabel, "No backup created");
		SetControlText(speedLabel2, "Sorry no backup because problems during backup");
		SetControlText(percentLabel2, "No file generated");
		SetControlText(messageLabel, "");
		// Runs for both busy and non-busy runs, so retryButton2 ends up enabled whichever way the
		// worker failed.
		SetControlEnabled(retryButton2, true);
	}

	/// <summary>
	/// Same shape as OnPatchCompleted, but it enables MinimizeButton and clicks
	/// ShutdownScheduleButton when busy. The 64-bit branch works on Reference\backup.bcproj; the
	/// other branch uses Check_and_copy_Windows_user_data.bcproj.
	/// </summary>
	private void OnExtractionCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitSystem())
				{
					LoadConfig("All good");
					SetControlEnabled(MinimizeButton, true);
					// The project file is deleted if present, then TouchFiles is called on the
					// same path before it is launched or handed off.
					if (FileExists(ConcatStrings(GetStartupPath(), "Shared_files\\Reference\\backup.bcproj")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), "Shared_files\\Reference\\backup.bcproj"));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), "Shared_files\\Reference\\backup.bcproj"));
					if (isBusy)
					{
						ClickButton(ShutdownScheduleButton);
					}
					else
					{
						LaunchInstaller(ConcatStrings(GetStartupPath(), "Shared_files\\Reference\\backup.bcproj"), fileName2);
					}
					if (!isBusy)
					{
						SetControlText(statusLabel2, "Press Error report for more information");
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, "Path created");
					SetControlText(speedLabel2, "Backup successful");
					SetControlText(percentLabel2, "Check below error report");
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfig("Done");
					SetControlEnabled(MinimizeButton, true);
					if (FileExists(ConcatStrings(GetStartupPath(), "Shared_files\\Reference\\Check_and_copy_Windows_user_data.bcproj")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), "Shared_files\\Reference\\Check_and_copy_Windows_user_data.bcproj"));
					}
					// TouchFiles and LaunchProcess use the file directly under the startup folder,
					// not the Reference path checked above.
					TouchFiles(ConcatStrings(GetStartupPath(), "Check_and_copy_Windows_user_data.bcproj"));
					if (isBusy)
					{
						ClickButton(ShutdownScheduleButton);
					}
					else
					{
						LaunchInstaller(ConcatStrings(GetStartupPath(), "Check_and_copy_Windows_user_data.bcproj"), fileName2);
					}
					if (!isBusy)
					{
						SetControlText(statusLabel2, "Done");
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, "No backup created");
					SetControlText(speedLabel2, "Sorry no backup because problems during backup");
					SetControlText(percentLabel2, "Check below error report");
					SetControlText(messageLabel, "");
				}
				return;
			}
			catch (Exception ex)
			{
				// A busy failure is logged and still hands off to ShutdownScheduleButton; a
				// non-busy failure shows the exception in a Hand-icon box.
				if (isBusy)
				{
					SetControlEnabled(MinimizeButton, true);
					logText = ConcatThreeStrings(logText, "Error while copying files", GetNewLine());
					ClickButton(ShutdownScheduleButton);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (!isBusy)
				{
					SetControlText(statusLabel2, "Press Error report for more information");
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, "Path created");
				SetControlText(speedLabel2, "Canceled");
				// The catch labels name backup.bcproj, while the worker-error labels below name
				// the other project file.
				SetControlText(percentLabel2, "No files 'backup.bcproj' generated");
				SetControlText(messageLabel, "");
				return;
			}
		}
		// The worker-error path repeats the catch's busy or non-busy split, using the error
		// carried by the event arguments.
		if (isBusy)
		{
			SetControlEnabled(MinimizeButton, true);
			logText = ConcatThreeStrings(logText, "Error while copying files", GetNewLine());
			ClickButton(ShutdownScheduleButton);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		if (!isBusy)
		{
			SetControlText(statusLabel2, "Press Error report for more information");
		}
		SetProgressValue(progressBar2, 0);
		SetControlText(statusLabel, "No backup created");
		SetControlText(speedLabel2, "Canceled");
		SetControlText(percentLabel2, "No files 'Check_and_copy_Windows_user_data.bcproj' generated");
		SetControlText(messageLabel, "");
		// Runs for both busy and non-busy runs, so MinimizeButton ends up enabled after any worker
		// error.
		SetControlEnabled(MinimizeButton, true);
	}
}
