/*
 * Handles the end of three background workers that run as a chain. Each handler first checks
 * whether the worker reported an error. On success it clears and recreates a helper file, then
 * acts on isBusy: when set, it clicks the next button in the chain; when clear, it starts the
 * helper or shows a dialog itself. Failures are appended to logText when isBusy is set, so the
 * chain still moves on; otherwise they are shown to the user. Every path ends by resetting
 * progressBar2 to zero and rewriting the status labels.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs when the check worker finishes and hands off to CloseButton. The 64-bit test only
	/// chooses the configuration caption and the label texts; the file preparation and the handoff
	/// are the same in both branches.
	/// </summary>
	private void OnCheckCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// A null error means the worker finished normally. Any reported error skips the file
		// preparation and falls through to the error reporting at the end of the method.
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitSystem())
				{
					this.LoadConfig("Running SFC Command");
					// Enabled before any step that can throw, so cancelButton6 is usable again
					// even if the file steps fail.
					SetControlEnabled(this.cancelButton6, true);
					// Any existing file at this path is deleted before TouchFiles runs on the same
					// path, so TouchFiles never meets a file left from an earlier run.
					if (FileExists(ConcatStrings(GetStartupPath(), "")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), ""));
					}
					this.TouchFiles(ConcatStrings(GetStartupPath(), ""));
					// When isBusy is true, no process is started here; clicking CloseButton runs
					// that button's handler and moves on to the next step. When it is false, the
					// helper is launched with no arguments.
					if (this.isBusy)
					{
						ClickButton(this.CloseButton);
					}
					else
					{
						this.LaunchInstaller(ConcatStrings(GetStartupPath(), ""), "");
					}
					// statusLabel2 is only rewritten when isBusy is false; otherwise this method
					// leaves it unchanged.
					if (!this.isBusy)
					{
						SetControlText(this.statusLabel2, "System File Checker");
					}
					// Progress goes back to zero on every path, so the next step starts with an
					// empty bar.
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.statusLabel, "SFC Scan Complete");
					SetControlText(this.speedLabel2, "");
					SetControlText(this.percentLabel2, "CHKDSK Scan Done");
				}
				else
				{
					this.LoadConfig("Running SFC Command (After CBS Servicing Update Installed)");
					SetControlEnabled(this.cancelButton6, true);
					if (FileExists(ConcatStrings(GetStartupPath(), "")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), ""));
					}
					this.TouchFiles(ConcatStrings(GetStartupPath(), ""));
					if (this.isBusy)
					{
						ClickButton(this.CloseButton);
					}
					else
					{
						this.LaunchInstaller(ConcatStrings(GetStartupPath(), ""), "");
					}
					if (!this.isBusy)
					{
						SetControlText(this.statusLabel2, "Check Disk Scan Required");
					}
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.statusLabel, "Running SFC Command");
					SetControlText(this.speedLabel2, "");
					SetControlText(this.percentLabel2, "DISM Scan Running");
				}
				// Cleared only after the try succeeds; the catch clears it separately.
				SetControlText(this.messageLabel, "");
			}
			catch (Exception ex)
			{
				// An exception from the file steps or the launch ends up here. When isBusy is
				// true, the error is logged and CloseButton is still clicked, so the sequence
				// continues. Otherwise the exception message appears in a message box with an
				// error icon.
				if (this.isBusy)
				{
					SetControlEnabled(this.cancelButton6, true);
					// JoinThree appends the message and a newline to logText, so entries build up
					// one per line.
					this.logText = ConcatThreeStrings(this.logText, "Error: Invalid Output From SFC Process", GetNewLine());
					ClickButton(this.CloseButton);
				}
				else
				{
					SetControlEnabled(this.cancelButton6, true);
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (!this.isBusy)
				{
					SetControlText(this.statusLabel2, "System File Checker");
				}
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.statusLabel, "SFC Scan Complete");
				SetControlText(this.speedLabel2, "");
				SetControlText(this.percentLabel2, "DISM Scan Running");
				SetControlText(this.messageLabel, "");
			}
			// Returning here keeps the worker-error handling below from running after a success or
			// after a caught exception.
			return;
		}
		// Reached only when the worker reported an error. When isBusy is true, a permission error
		// is logged and the chain still moves on through CloseButton; otherwise the worker's error
		// is shown through ShowMessage.
		if (this.isBusy)
		{
			SetControlEnabled(this.cancelButton6, true);
			this.logText = ConcatThreeStrings(this.logText, "Error: Not Ran. No Permission.", GetNewLine());
			ClickButton(this.CloseButton);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		if (!this.isBusy)
		{
			SetControlText(this.statusLabel2, "System File Checker");
		}
		SetProgressValue(this.progressBar2, 0);
		SetControlText(this.statusLabel, "SFC Scan Complete");
		SetControlText(this.speedLabel2, "DISM Scan Complete");
		SetControlText(this.percentLabel2, "DISM Scan Running");
		SetControlText(this.messageLabel, "");
		// Enabled again at the end, so on the isBusy path it is set twice, which changes nothing
		// further.
		SetControlEnabled(this.cancelButton6, true);
	}

	/// <summary>
	/// Same shape as OnCheckCompleted, but it guards cancelButton5, hands off to installButton and
	/// passes fileName2 when it launches the helper itself.
	/// </summary>
	private void OnCancelButton5Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitSystem())
				{
					this.LoadConfig("Running DISM Command");
					SetControlEnabled(this.cancelButton5, true);
					if (FileExists(ConcatStrings(GetStartupPath(), "")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), ""));
					}
					this.TouchFiles(ConcatStrings(GetStartupPath(), ""));
					if (this.isBusy)
					{
						ClickButton(this.installButton);
					}
					else
					{
						// fileName2 is the only argument the helper receives here, unlike the
						// argument-less launch in the check step.
						this.LaunchInstaller(ConcatStrings(GetStartupPath(), ""), this.fileName2);
					}
					if (!this.isBusy)
					{
						SetControlText(this.statusLabel2, "DISM");
					}
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.statusLabel, "SFC Scan Complete");
					SetControlText(this.speedLabel2, "DISM Scan Complete");
					SetControlText(this.percentLabel2, "DISM Scan Running");
				}
				else
				{
					this.LoadConfig("Running DISM Command");
					SetControlEnabled(this.cancelButton5, true);
					if (FileExists(ConcatStrings(GetStartupPath(), "")))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), ""));
					}
					this.TouchFiles(ConcatStrings(GetStartupPath(), ""));
					if (this.isBusy)
					{
						ClickButton(this.installButton);
					}
					else
					{
						this.LaunchInstaller(ConcatStrings(GetStartupPath(), ""), this.fileName2);
					}
					if (!this.isBusy)
					{
						SetControlText(this.statusLabel2, "Check Disk Scan Required");
					}
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.statusLabel, "SFC Scan Complete");
					SetControlText(this.speedLabel2, "No Scan Required");
					SetControlText(this.percentLabel2, "DISM Scan Running");
				}
				SetControlText(this.messageLabel, "");
			}
			catch (Exception ex)
			{
				// Mirrors the success path's handoff: when isBusy is true, the failure is logged
				// and installButton is still clicked.
				if (this.isBusy)
				{
					SetControlEnabled(this.cancelButton5, true);
					this.logText = ConcatThreeStrings(this.logText, "Error: Invalid Output From SFC Process", GetNewLine());
					ClickButton(this.installButton);
				}
				else
				{
					SetControlEnabled(this.cancelButton5, true);
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (!this.isBusy)
				{
					SetControlText(this.statusLabel2, "DISM");
				}
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.statusLabel, "SFC Scan Complete");
				SetControlText(this.speedLabel2, "No Scan Required");
				SetControlText(this.percentLabel2, "DISM Scan Running");
				SetControlText(this.messageLabel, "");
			}
			return;
		}
		// Worker error: when isBusy is true it is logged and control passes to installButton;
		// otherwise the error is shown through ShowMessage.
		if (this.isBusy)
		{
			SetControlEnabled(this.cancelButton5, true);
			this.logText = ConcatThreeStrings(this.logText, "Error: Not Ran. No Permission.", GetNewLine());
			ClickButton(this.installButton);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		if (!this.isBusy)
		{
			SetControlText(this.statusLabel2, "Check Disk Scan Required");
		}
		SetProgressValue(this.progressBar2, 0);
		SetControlText(this.statusLabel, "Running SFC Command");
		SetControlText(this.speedLabel2, "DISM Scan Complete");
		SetControlText(this.percentLabel2, "DISM Scan Running");
		SetControlText(this.messageLabel, "");
		SetControlEnabled(this.cancelButton5, true);
	}

	/// <summary>
	/// Last handler in the chain. It prepares the helper file the same way, but starts no process:
	/// it clicks startButton2 when isBusy is true, or shows a MainForm4 when it is false.
	/// </summary>
	private void OnInstallCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				// installButton is re-enabled first, so it works again whether the steps below
				// succeed or throw.
				SetControlEnabled(this.installButton, true);
				if (FileExists(ConcatStrings(GetStartupPath(), "")))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), ""));
				}
				this.TouchFiles(ConcatStrings(GetStartupPath(), ""));
				if (this.isBusy)
				{
					ClickButton(this.startButton2);
				}
				else
				{
					// A new dialog is created on each call, so no state carries over between runs.
					// CenterParent positions it relative to this form.
					MainForm4 progressDialog = new MainForm4();
					SetStartPosition(progressDialog, FormStartPosition.CenterParent);
					ShowDialogForm(progressDialog);
					DisposeObject(progressDialog);
				}
				if (!this.isBusy)
				{
					SetControlText(this.statusLabel2, "Check Disk Scan Required");
				}
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.statusLabel, "SFC Scan Done");
				SetControlText(this.speedLabel2, "DISM Scan Done");
				SetControlText(this.percentLabel2, "CHKDSK Scan Done");
				SetControlText(this.messageLabel, "");
			}
			catch (Exception ex)
			{
				// When isBusy is true, a failure while showing the result window is logged and
				// startButton2 is still clicked, so the chain is not stopped.
				if (this.isBusy)
				{
					this.logText = ConcatThreeStrings(this.logText, "Error while showing Check Disk Result Window", GetNewLine());
					ClickButton(this.startButton2);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (!this.isBusy)
				{
					SetControlText(this.statusLabel2, "Check Disk Scan Required");
				}
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.statusLabel, "SFC Scan Done");
				SetControlText(this.speedLabel2, "DISM Scan Done");
				SetControlText(this.percentLabel2, "DISM Scan Running");
				SetControlText(this.messageLabel, "");
				// Enabled again here because the exception may have been thrown before the
				// matching step in the try finished.
				SetControlEnabled(this.installButton, true);
			}
			return;
		}
		// Worker error: when isBusy is true, the same result-window message is logged and
		// startButton2 is clicked; otherwise the worker's error is shown through ShowMessage.
		if (this.isBusy)
		{
			SetControlEnabled(this.installButton, true);
			this.logText = ConcatThreeStrings(this.logText, "Error while showing Check Disk Result Window", GetNewLine());
			ClickButton(this.startButton2);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}
		if (!this.isBusy)
		{
			SetControlText(this.statusLabel2, "Check Disk Scan Required");
		}
		SetProgressValue(this.progressBar2, 0);
		SetControlText(this.statusLabel, "SFC Scan Complete");
		SetControlText(this.speedLabel2, "DISM Scan Done");
		SetControlText(this.percentLabel2, "CHKDSK Scan Done");
		SetControlText(this.messageLabel, "");
		SetControlEnabled(this.installButton, true);
	}
}
