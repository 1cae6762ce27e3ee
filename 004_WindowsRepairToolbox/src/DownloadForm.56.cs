/*
 * Runs the completion steps and a background job for a form that carries out a download, extract
 * and install sequence in the application's startup folder. Each of the three RunWorkerCompleted
 * handlers checks the error from GetAsyncError, deletes a file beside the executable if it exists,
 * and calls TouchFiles on another path. It then either launches an executable or, when isBusy2 is
 * set, clicks the button for the next step so the steps chain without user input. Every branch of
 * these handlers ends by resetting progressBar to 0 and rewriting the status, speed, percent and
 * message labels. RunUpdateWork is a DoWork body: it starts a program, waits for a named process
 * to exit, and renames a file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs when the download worker finishes. In busy mode it triggers the next step through
	/// cancelButton21, and it appends failures to logText instead of showing a dialog.
	/// </summary>
	private void OnDownloadCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				// The OS check only selects which startup-folder names, launch arguments and label
				// texts are used. Both branches run the same steps in the same order.
				if (Is64BitOs())
				{
					SetControlEnabled(startButton3, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(1504363568u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bw<string>(1504363568u)));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bw<string>(3876824113u)));
					if (isBusy2)
					{
						ClickButton(cancelButton21);
					}
					else
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(1769903743u)), Module.bs<string>(4170528421u));
					}
					if (!isBusy2)
					{
						SetControlText(statusLabel2, Module.bt<string>(184540155u));
					}
					// This reset runs after either a launch or a chained click, so the progress
					// bar always returns to 0 on the success path.
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bs<string>(360872741u));
					SetControlText(speedLabel, Module.bt<string>(2239868836u));
					SetControlText(percentLabel, Module.bt<string>(1729317903u));
					SetControlText(messageLabel, "");
				}
				else
				{
					SetControlEnabled(startButton3, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(1703676663u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bu<string>(113911285u)));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bt<string>(440551187u)));
					if (!isBusy2)
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(1464435101u)), Module.bu<string>(1301844264u));
					}
					else
					{
						ClickButton(cancelButton21);
					}
					if (!isBusy2)
					{
						SetControlText(statusLabel2, Module.bv<string>(2576523037u));
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bw<string>(3136968198u));
					SetControlText(speedLabel, Module.bt<string>(2239868836u));
					SetControlText(percentLabel, Module.bv<string>(3663837993u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// Any exception from the file or launch calls lands here. Outside busy mode the
				// user sees a dialog. In busy mode the handler appends a line and a newline to
				// logText and still clicks cancelButton21, so one failed step does not stop the
				// sequence.
				if (!isBusy2)
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetControlEnabled(startButton3, true);
					logText = ConcatThreeStrings(logText, Module.bu<string>(3495004374u), GetNewLine());
					ClickButton(cancelButton21);
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel2, Module.bt<string>(184540155u));
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bw<string>(3136968198u));
				SetControlText(speedLabel, Module.bw<string>(3638864962u));
				SetControlText(percentLabel, Module.bt<string>(1729317903u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			// A failure inside the worker arrives through the event args rather than as an
			// exception. It is handled like the catch block: a dialog outside busy mode, or a log
			// entry and a chained click inside it.
			if (!isBusy2)
			{
				ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			else
			{
				SetControlEnabled(startButton3, true);
				logText = ConcatThreeStrings(logText, Module.bt<string>(4202787759u), GetNewLine());
				ClickButton(cancelButton21);
			}
			if (!isBusy2)
			{
				SetControlText(statusLabel2, Module.bv<string>(2576523037u));
			}
			SetProgressBarValue(progressBar, 0);
			SetControlText(statusLabel, Module.bv<string>(1842166688u));
			SetControlText(speedLabel, Module.bt<string>(2239868836u));
			SetControlText(percentLabel, Module.bv<string>(3663837993u));
			SetControlText(messageLabel, "");
			// startButton3 ends enabled in both the dialog case and the busy case.
			SetControlEnabled(startButton3, true);
		}
	}

	/// <summary>
	/// Runs when extraction finishes and follows the download handler's pattern without an OS
	/// split. It enables cancelButton21, forwards fileName to the launched executable, and chains
	/// to installButton in busy mode.
	/// </summary>
	private void OnExtractCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				SetControlEnabled(cancelButton21, true);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(8027149u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bs<string>(2377354788u)));
				}
				TouchFiles(ConcatStrings(GetStartupPath(), Module.bw<string>(614495147u)));
				if (!isBusy2)
				{
					// fileName is passed unchanged as the launch argument, so it has to hold its
					// value by the time this handler runs.
					LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(1711304600u)), fileName);
				}
				else
				{
					ClickButton(installButton);
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel2, Module.bt<string>(184540155u));
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bs<string>(360872741u));
				SetControlText(speedLabel, Module.bw<string>(3638864962u));
				SetControlText(percentLabel, Module.bu<string>(4042727670u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				// Uses the same failure rule as the download handler, but the busy path continues
				// the chain with installButton.
				if (!isBusy2)
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetControlEnabled(cancelButton21, true);
					logText = ConcatThreeStrings(logText, Module.bw<string>(2035105134u), GetNewLine());
					ClickButton(installButton);
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel2, Module.bu<string>(826451426u));
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bs<string>(360872741u));
				SetControlText(speedLabel, Module.bv<string>(2992627556u));
				SetControlText(percentLabel, Module.bt<string>(1729317903u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			if (!isBusy2)
			{
				ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			else
			{
				// cancelButton21 is enabled before the chained click on installButton and again at
				// the end of this branch.
				SetControlEnabled(cancelButton21, true);
				logText = ConcatThreeStrings(logText, Module.bu<string>(2581130167u), GetNewLine());
				ClickButton(installButton);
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
			SetControlEnabled(cancelButton21, true);
		}
	}

	/// <summary>
	/// Last handler in the chain: it enables installButton and, in busy mode, clicks cancelButton
	/// instead of launching. Outside busy mode it forwards fileName to the launched program.
	/// </summary>
	private void OnInstallCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				SetControlEnabled(installButton, true);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(2929252134u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bv<string>(595174464u)));
				}
				TouchFiles(ConcatStrings(GetStartupPath(), Module.bs<string>(3699673234u)));
				if (!isBusy2)
				{
					LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(1367340293u)), fileName);
				}
				else
				{
					ClickButton(cancelButton);
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel2, Module.bw<string>(392461337u));
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bt<string>(2800523112u));
				SetControlText(speedLabel, Module.bu<string>(478830171u));
				SetControlText(percentLabel, Module.bv<string>(3663837993u));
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
					// In busy mode a failed install is logged and the chain still moves on through
					// cancelButton.
					SetControlEnabled(installButton, true);
					logText = ConcatThreeStrings(logText, Module.bt<string>(4072770650u), GetNewLine());
					ClickButton(cancelButton);
				}
				if (!isBusy2)
				{
					SetControlText(statusLabel2, Module.bs<string>(3869463918u));
				}
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bv<string>(1842166688u));
				SetControlText(speedLabel, Module.bt<string>(2239868836u));
				SetControlText(percentLabel, Module.bv<string>(3663837993u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			if (!isBusy2)
			{
				ShowSimpleMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			else
			{
				SetControlEnabled(installButton, true);
				logText = ConcatThreeStrings(logText, Module.bu<string>(4043269761u), GetNewLine());
				ClickButton(cancelButton);
			}
			if (!isBusy2)
			{
				SetControlText(statusLabel2, Module.bu<string>(826451426u));
			}
			SetProgressBarValue(progressBar, 0);
			SetControlText(statusLabel, Module.bt<string>(2800523112u));
			SetControlText(speedLabel, Module.bt<string>(2239868836u));
			SetControlText(percentLabel, Module.bv<string>(3663837993u));
			SetControlText(messageLabel, "");
			SetControlEnabled(installButton, true);
		}
	}

	/// <summary>
	/// As a DoWork handler this runs off the UI thread. Any exception here, including one from
	/// File.Move, reaches the completed handler as the event's error instead of propagating.
	/// </summary>
	private void RunUpdateWork(object sender, DoWorkEventArgs e)
	{
		if (Is64BitOs())
		{
			RunWithArguments(ConcatStrings(GetStartupPath(), Module.bt<string>(2312780927u)), Module.bt<string>(1305848707u), Module.bv<string>(4244106670u));
			// Polls until no process with the given name is running. Each pass of the inner loop
			// waits at least one full second, calling ProcessEvents and sleeping 1 ms between time
			// checks.
			while (IsProcessRunning(Module.bt<string>(3037914878u)))
			{
				DateTime start = DateTime.Now;
				DateTime now = DateTime.Now;
				// Seconds is the whole-second part of the elapsed time. With start at 0.2 s, the
				// loop exits at the first check at or after 1.2 s, which holds while each wait
				// stays under a minute.
				while (now.Subtract(start).Seconds < 1)
				{
					ProcessEvents();
					SleepThread(1);
					now = DateTime.Now;
				}
			}
			// The rename happens only after the process has exited. File.Move throws if the source
			// is missing or the destination already exists, and the work then ends with an error.
			File.Move(Application.StartupPath + Module.bv<string>(1828268764u), Application.StartupPath + Module.bs<string>(3175544659u));
		}
		else
		{
			// Same sequence as the 64-bit branch with different arguments, calling
			// Application.DoEvents and Thread.Sleep directly instead of the wrappers.
			RunWithArguments(Application.StartupPath + Module.bt<string>(2312780927u), Module.bv<string>(582477477u), Module.bw<string>(199202559u));
			while (IsProcessRunning(Module.bt<string>(3037914878u)))
			{
				DateTime start = DateTime.Now;
				DateTime now = DateTime.Now;
				while (now.Subtract(start).Seconds < 1)
				{
					Application.DoEvents();
					Thread.Sleep(1);
					now = DateTime.Now;
				}
			}
			File.Move(Application.StartupPath + Module.bs<string>(2554773409u), Application.StartupPath + Module.bs<string>(1781865684u));
		}
	}
}
