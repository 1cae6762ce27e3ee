/*
 * Handles the end of an asynchronous download on the form. A cancelled download tells the user and
 * resets the progress display. A completed file whose length equals totalBytes goes to a
 * background worker for extraction. A size mismatch restarts the download up to two times by
 * clicking the launch button. After that it removes a directory and either shows an error or, when
 * isBusy is set, appends to logText and clicks startButton14 to move on.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void DownloadCompleted3(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			// Cleared before any branch runs, so every exit path, including the catch, leaves no
			// client held.
			webClient = null;
			// Both inner branches reset the same controls and differ only in the message and icon,
			// chosen by connectivity; the branch then returns without checking the file.
			if (IsDownloadCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.bp<string>(402643147u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(139645149u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(139645149u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.br<string>(2422875169u));
					SetControlText(speedLabel2, Module.bq<string>(2276774881u));
					SetControlText(percentLabel2, Module.bq<string>(1855218488u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ResetUi();
					}
					SetControlEnabled(launchButton, true);
				}
				else if (IsInternetAvailable())
				{
					ShowMessageBox(Module.bn<string>(3442852752u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1890510927u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(3581032735u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
					SetControlText(speedLabel2, Module.br<string>(269765845u));
					SetControlText(percentLabel2, Module.bq<string>(1855218488u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ResetUi();
					}
					SetControlEnabled(launchButton, true);
				}
				return;
			}

			// Only an exact byte match counts as complete; for example, totalBytes 1000 with a
			// 998-byte file falls through to the retry logic.
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bq<string>(3581032735u)))) == totalBytes)
			{
				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bq<string>(3301381075u));
				}
				// Extraction runs off the UI thread, and HandleUninstallCompleted takes over when
				// the worker finishes.
				BackgroundWorker worker = CreateWorker();
				AddDoWorkHandler(worker, HandlerCache.Instance.ExtractArchiveOnly);
				AddRunWorkerCompletedHandler(worker, HandleUninstallCompleted);
				RunWorkerAsync(worker);
				return;
			}

			// Counter values 0 and 1 pass this check (0 to 1, then 1 to 2), so two restarts happen
			// before giving up.
			if (retryCount11 < 2)
			{
				retryCount11++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1447922751u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2020291309u)), true);
				}
				SetControlText(messageLabel, Module.bn<string>(1169452902u));
				SetControlEnabled(launchButton, true);
				// The launch button is enabled only around the programmatic click, then disabled
				// again while the restarted download runs.
				ClickButton(launchButton);
				SetControlEnabled(launchButton, false);
				return;
			}

			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(3879399291u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1494536591u)), true);
			}
			// isBusy selects between an interactive dialog and unattended logging that continues
			// the sequence.
			if (!isBusy)
			{
				ShowMessageBox(Module.bq<string>(1603812165u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetControlEnabled(launchButton, true);
				SetControlText(messageLabel, "");
				logText = ConcatThreeStrings(logText, Module.bo<string>(4021410495u), GetNewLine());
				ClickButton(startButton14);
			}
			// Resetting here lets the next download start with a full set of retries.
			retryCount11 = 0;
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
			SetControlText(speedLabel2, Module.bo<string>(2517493795u));
			SetControlText(percentLabel2, Module.bo<string>(714427400u));
			SetControlText(messageLabel, "");
			SetControlEnabled(launchButton, true);
		}
		catch (Exception ex)
		{
			// On an exception, isBusy again decides between a dialog with a UI reset and logging
			// followed by continuing.
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount11 = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.br<string>(2422875169u));
				SetControlText(speedLabel2, Module.bq<string>(2276774881u));
				SetControlText(percentLabel2, Module.bo<string>(714427400u));
				SetControlText(messageLabel, "");
				SetControlEnabled(launchButton, true);
			}
			else
			{
				SetControlEnabled(launchButton, true);
				logText = ConcatThreeStrings(logText, Module.bo<string>(4021410495u), GetNewLine());
				ClickButton(startButton14);
			}
		}
	}
}
