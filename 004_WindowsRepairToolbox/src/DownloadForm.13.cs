/*
 * Handles the end of an asynchronous download and decides what to do next from the outcome. A
 * cancelled download shows a message chosen by whether the internet can be reached, deletes the
 * file under the startup path and resets the progress controls. If the file on disk matches the
 * expected byte count, a background worker is started and OnTestCompleted handles its completion.
 * On a size mismatch it deletes a directory and clicks closeButton3 in code, up to two times,
 * before giving up. isBusy2 selects between logging and clicking cancelButton8, or showing a
 * message box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadCompleted11(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Clearing the stopwatch and webClient before any branching means every exit,
			// including the early returns, leaves no client reference behind.
			ResetStopwatch(stopwatch);
			webClient = null;
			// The cancelled path always returns, so the size check below runs only for downloads
			// that were not cancelled.
			if (IsAsyncCancelled(e))
			{
				if (!CanReachInternet())
				{
					ShowMessage(Module.bw<string>(1226010531u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(4249663169u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bu<string>(2757971576u)));
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bv<string>(1842166688u));
					SetControlText(speedLabel, Module.bt<string>(2239868836u));
					SetControlText(percentLabel, Module.bs<string>(718597002u));
					SetControlText(messageLabel, "");
					// ResetInterface runs only while isBusy2 is set.
					if (isBusy2)
					{
						ResetInterface();
					}
					SetControlEnabled(closeButton3, true);
					return;
				}
				if (CanReachInternet())
				{
					ShowMessage(Module.bs<string>(2388735608u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(3363911168u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bs<string>(3363911168u)));
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bw<string>(3136968198u));
					SetControlText(speedLabel, Module.bt<string>(2239868836u));
					SetControlText(percentLabel, Module.bt<string>(1729317903u));
					SetControlText(messageLabel, "");
					if (isBusy2)
					{
						ResetInterface();
					}
					SetControlEnabled(closeButton3, true);
				}
				return;
			}
			// The file length must equal totalBytes exactly. For example, with totalBytes 1000, a
			// 1000-byte file starts the worker, while a 999-byte file falls through to the retry
			// counter.
			if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bt<string>(4249663169u)))) == totalBytes)
			{
				if (!isBusy2)
				{
					SetControlText(statusLabel2, Module.bw<string>(1380329524u));
				}
				BackgroundWorker worker = CreateWorker();
				// The handler delegate is created on first use and stored in
				// HandlerCache.WorkHandler08, so later calls reuse the same instance.
				AddDoWorkHandler(worker, HandlerCache.WorkHandler08 ?? (HandlerCache.WorkHandler08 = new DoWorkEventHandler(HandlerCache.Instance.ExtractUnmatchedEntries)));
				AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnTestCompleted));
				StartWorker(worker);
				return;
			}
			// Counts 0 and 1 take this branch and are incremented. A third mismatch, with the
			// count at 2, reaches the give-up branch below, which resets it to 0.
			if (retryCount14 < 2)
			{
				retryCount14++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bv<string>(3828319009u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(1647133477u)), true);
				}
				SetControlText(messageLabel, Module.bv<string>(693103219u));
				SetControlEnabled(closeButton3, true);
				// closeButton3 is enabled only around this programmatic click and is left disabled
				// afterwards.
				ClickButton(closeButton3);
				SetControlEnabled(closeButton3, false);
				return;
			}
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bv<string>(3828319009u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bt<string>(3434089479u)), true);
			}
			// In isBusy2 mode the failure is appended to logText and handed to cancelButton8
			// instead of being shown in a dialog.
			if (isBusy2)
			{
				SetControlEnabled(closeButton3, true);
				SetControlText(messageLabel, "");
				logText = ConcatThreeStrings(logText, Module.bv<string>(79350867u), GetNewLine());
				ClickButton(cancelButton8);
			}
			else
			{
				ShowMessage(Module.bs<string>(676826605u), Module.bt<string>(3191832353u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// Resetting the counter gives the next download a fresh allowance of two attempts.
			retryCount14 = 0;
			SetProgressBarValue(progressBar, 0);
			SetControlText(statusLabel, Module.bw<string>(3136968198u));
			SetControlText(speedLabel, Module.bv<string>(2992627556u));
			SetControlText(percentLabel, Module.bv<string>(3663837993u));
			SetControlText(messageLabel, "");
			SetControlEnabled(closeButton3, true);
		}
		catch (Exception ex)
		{
			// webClient is cleared again because the exception may have been thrown before the
			// line in the try block was reached.
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(closeButton3, true);
				logText = ConcatThreeStrings(logText, Module.bv<string>(79350867u), GetNewLine());
				ClickButton(cancelButton8);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount14 = 0;
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bw<string>(3136968198u));
				SetControlText(speedLabel, Module.bv<string>(2992627556u));
				SetControlText(percentLabel, Module.bu<string>(4042727670u));
				SetControlText(messageLabel, "");
				SetControlEnabled(closeButton3, true);
			}
		}
	}
}
