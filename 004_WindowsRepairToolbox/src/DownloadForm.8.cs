/*
 * Handles the end of an asynchronous download: a cancelled download gets a message chosen by
 * whether the internet is reachable, and the partial file is removed. A finished download whose
 * size differs from the expected byte count is retried by clicking the install button again, up to
 * a limit. A complete file starts a background worker that extracts the selected entries, and
 * OnInstallCompleted2 is called when that worker finishes. Every failure path returns the progress
 * bar, labels and install button to their idle state.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadCompleted6(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			webClient = null;

			// After a cancellation, both branches delete the partial file and reset the interface;
			// they differ only in the message shown and its icon.
			if (IsAsyncCancelled(e))
			{
				if (!CanReachInternet())
				{
					ShowMessage(Module.bv<string>(327371559u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

					if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(1113569663u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bs<string>(3254533125u)));
					}

					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bv<string>(1842166688u));
					SetControlText(speedLabel, Module.bu<string>(478830171u));
					SetControlText(percentLabel, Module.bv<string>(3663837993u));
					SetControlText(messageLabel, "");

					if (isBusy2)
					{
						ResetInterface();
					}

					SetControlEnabled(installButton, true);
				}
				else if (CanReachInternet())
				{
					ShowMessage(Module.bw<string>(502010187u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

					if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(1113569663u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bw<string>(2929252134u)));
					}

					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bt<string>(2800523112u));
					SetControlText(speedLabel, Module.bt<string>(2239868836u));
					SetControlText(percentLabel, Module.bv<string>(3663837993u));
					SetControlText(messageLabel, "");

					if (isBusy2)
					{
						ResetInterface();
					}

					SetControlEnabled(installButton, true);
				}

				return;
			}

			// A size that differs from totalBytes means the file on disk is incomplete or corrupt.
			if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bt<string>(324454280u)))) != totalBytes)
			{
				// The counter starts at 0, so the first two mismatches retry (0→1, 1→2) and the
				// third one falls through to the failure path.
				if (retryCount9 < 2)
				{
					retryCount9++;

					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(3699673234u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bs<string>(3699673234u)), true);
					}

					SetControlText(messageLabel, Module.bw<string>(796190887u));
					// The button is enabled before the click that restarts the download, then
					// disabled again while that retry runs.
					SetControlEnabled(installButton, true);
					ClickButton(installButton);
					SetControlEnabled(installButton, false);
					return;
				}

				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bt<string>(3243822567u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(3214566657u)), true);
				}

				// When isBusy2 is set, the failure is appended to logText and handled through the
				// cancel button as well as the message below.
				if (isBusy2)
				{
					SetControlEnabled(installButton, true);
					SetControlText(messageLabel, "");
					logText = ConcatThreeStrings(logText, Module.bv<string>(963307998u), GetNewLine());
					ClickButton(cancelButton);
				}

				ShowMessage(Module.bw<string>(2643726270u), Module.bw<string>(3031670019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				// Resetting the counter gives the next manual install a fresh set of retries.
				retryCount9 = 0;
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bw<string>(3136968198u));
				SetControlText(speedLabel, Module.bw<string>(3638864962u));
				SetControlText(percentLabel, Module.bt<string>(1729317903u));
				SetControlText(messageLabel, "");
				SetControlEnabled(installButton, true);
				return;
			}

			if (!isBusy2)
			{
				SetControlText(statusLabel2, Module.bu<string>(2671990281u));
			}

			BackgroundWorker worker = CreateWorker();
			// The delegate is stored in a static field, so it is created once and reused on later
			// completions.
			AddDoWorkHandler(worker, HandlerCache.WorkHandler06 ?? (HandlerCache.WorkHandler06 = new DoWorkEventHandler(HandlerCache.Instance.ExtractSelectedEntries)));
			AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnInstallCompleted2));
			StartWorker(worker);
		}
		catch (Exception ex)
		{
			webClient = null;

			// In the busy case no message box is shown and the retry counter is left as it is; the
			// error goes only to logText.
			if (isBusy2)
			{
				SetControlEnabled(installButton, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(3610780667u), GetNewLine());
				ClickButton(cancelButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount9 = 0;
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bv<string>(1842166688u));
				SetControlText(speedLabel, Module.bw<string>(3638864962u));
				SetControlText(percentLabel, Module.bt<string>(1729317903u));
				SetControlText(messageLabel, "");
				SetControlEnabled(installButton, true);
			}
		}
	}
}
