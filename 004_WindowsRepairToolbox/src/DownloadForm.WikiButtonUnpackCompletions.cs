/*
 * Four RunWorkerCompleted handlers follow one pattern. If the worker ended without error, each
 * deletes an older marker file if present and calls TouchFiles on a path under the startup folder.
 * In batch mode, when isBusy is set, it clicks the next button; otherwise it launches the
 * downloaded program and shows a status text. If the worker failed or that path threw, batch mode
 * appends a line to logText and still clicks the next button, while interactive mode shows the
 * error. Every path ends by zeroing progressBar2 and resetting the status, speed, percent and
 * message labels. RunBackgroundWork starts a program, waits until a named process is gone, then
 * renames one file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Branches on Is64BitSystem. The two branches differ only in the configuration key and the
	/// Module file names and texts, so a change to the sequence must be made in both. When isBusy
	/// is set, clicking ActionButton starts the following step instead of launching the tool.
	/// </summary>
	private void OnFirstTaskCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// GetError(e) carries the worker's failure. Null means the download finished, so the try
		// block prepares and starts the result.
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitSystem())
				{
					LoadConfig(Module.bq<string>(172329196u));
					SetControlEnabled(WikiButton, true);
					// The checked path and the deleted path are each built from the startup path
					// plus a Module value. When the file is absent, nothing is deleted and the
					// sequence goes on.
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2478833374u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(915087173u)));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bp<string>(2392187571u)));
					// In batch mode, the click passes control to the next step. The label resets
					// below run afterwards on both branches.
					if (isBusy)
					{
						ClickButton(ActionButton);
					}
					else
					{
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(2989341403u)), fileName2);
						SetControlText(statusLabel2, Module.bp<string>(2446218191u));
					}
					// Progress goes back to 0 so the next download starts from an empty bar.
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.br<string>(3798316593u));
					SetControlText(speedLabel2, Module.bp<string>(3118066190u));
					SetControlText(percentLabel2, Module.bp<string>(1649964981u));
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfig(Module.bq<string>(1104509664u));
					SetControlEnabled(WikiButton, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1692578246u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(881359554u)));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bo<string>(2989341403u)));
					if (isBusy)
					{
						ClickButton(ActionButton);
					}
					else
					{
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(868215232u)), fileName2);
						SetControlText(statusLabel2, Module.bq<string>(855571245u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.bp<string>(2680720866u));
					SetControlText(speedLabel2, Module.bq<string>(1867163510u));
					SetControlText(percentLabel2, Module.bp<string>(1649964981u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// Any exception from loading, deleting, touching or launching lands here. In batch
				// mode it is recorded and the chain still advances, so one failed tool does not
				// stop the batch.
				if (isBusy)
				{
					SetControlEnabled(WikiButton, true);
					// JoinThree appends a Module text and a newline to logText, so each failure
					// adds one line.
					logText = ConcatThreeStrings(logText, Module.bp<string>(2588169705u), GetNewLine());
					ClickButton(ActionButton);
				}
				else
				{
					SetControlEnabled(WikiButton, true);
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					SetControlText(statusLabel2, Module.bq<string>(855571245u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.bp<string>(2680720866u));
				SetControlText(speedLabel2, Module.bq<string>(1867163510u));
				SetControlText(percentLabel2, Module.bq<string>(2505309687u));
				SetControlText(messageLabel, "");
			}
			// Returning here keeps the worker-error path below from also running after a
			// successful or caught attempt.
			return;
		}
		// Reached only when the worker itself reported an error. The same batch or interactive
		// split applies, but interactive mode uses ShowMessage rather than ShowMessageBox.
		if (isBusy)
		{
			SetControlEnabled(WikiButton, true);
			logText = ConcatThreeStrings(logText, Module.bq<string>(2208746075u), GetNewLine());
			ClickButton(ActionButton);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
			SetControlText(statusLabel2, Module.br<string>(3157707058u));
		}
		SetProgressValue(progressBar2, 0);
		SetControlText(statusLabel, Module.bq<string>(124780922u));
		SetControlText(speedLabel2, Module.bn<string>(67114927u));
		SetControlText(percentLabel2, Module.bp<string>(1649964981u));
		SetControlText(messageLabel, "");
		// WikiButton is enabled at the end of both error branches, so it is usable again even when
		// nothing was launched.
		SetControlEnabled(WikiButton, true);
	}

	/// <summary>
	/// Same sequence as OnFirstTaskCompleted without the 32/64-bit split. It enables startButton7,
	/// and in batch mode it advances by clicking PortScanButton. The launched program gets a Module
	/// value as its argument rather than fileName2.
	/// </summary>
	private void OnSecondTaskCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetControlEnabled(startButton7, true);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2781422778u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(733875643u)));
				}
				TouchFiles(ConcatStrings(GetStartupPath(), Module.bp<string>(268068376u)));
				if (isBusy)
				{
					ClickButton(PortScanButton);
				}
				else
				{
					LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(447573986u)), Module.br<string>(4018863876u));
					SetControlText(statusLabel2, Module.bn<string>(3316356260u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.bo<string>(278914302u));
				SetControlText(speedLabel2, Module.bo<string>(2502149522u));
				SetControlText(percentLabel2, Module.bn<string>(2861317474u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				// In batch mode the failure is logged and the chain still moves on to
				// PortScanButton, matching the success path.
				if (isBusy)
				{
					SetControlEnabled(startButton7, true);
					logText = ConcatThreeStrings(logText, Module.bn<string>(3636452957u), GetNewLine());
					ClickButton(PortScanButton);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					SetControlText(statusLabel2, Module.bn<string>(3316356260u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.bp<string>(2680720866u));
				SetControlText(speedLabel2, Module.bn<string>(67114927u));
				SetControlText(percentLabel2, Module.br<string>(2712800484u));
				SetControlText(messageLabel, "");
			}
			return;
		}
		// Worker errors take the same split. Only the logged text and the status texts differ from
		// the catch block above.
		if (isBusy)
		{
			SetControlEnabled(startButton7, true);
			logText = ConcatThreeStrings(logText, Module.bo<string>(3360072784u), GetNewLine());
			ClickButton(PortScanButton);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
			SetControlText(statusLabel2, Module.bo<string>(1997859743u));
		}
		SetProgressValue(progressBar2, 0);
		SetControlText(statusLabel, Module.bn<string>(2653990523u));
		SetControlText(speedLabel2, Module.bq<string>(1867163510u));
		SetControlText(percentLabel2, Module.bp<string>(1649964981u));
		SetControlText(messageLabel, "");
		SetControlEnabled(startButton7, true);
	}

	/// <summary>
	/// Mirrors OnSecondTaskCompleted with other file names and texts. It also enables startButton7
	/// and advances to PortScanButton, so in batch mode both handlers lead to the same next step.
	/// </summary>
	private void OnThirdTaskCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetControlEnabled(startButton7, true);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3914989758u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(1136853666u)));
				}
				TouchFiles(ConcatStrings(GetStartupPath(), Module.bo<string>(2560379772u)));
				if (isBusy)
				{
					ClickButton(PortScanButton);
				}
				else
				{
					LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(683629823u)), Module.bq<string>(2215177354u));
					SetControlText(statusLabel2, Module.bq<string>(855571245u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.bn<string>(2653990523u));
				SetControlText(speedLabel2, Module.bp<string>(3118066190u));
				SetControlText(percentLabel2, Module.bo<string>(4093824365u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(startButton7, true);
					logText = ConcatThreeStrings(logText, Module.bp<string>(2854477924u), GetNewLine());
					ClickButton(PortScanButton);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					SetControlText(statusLabel2, Module.bq<string>(855571245u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.bp<string>(2680720866u));
				SetControlText(speedLabel2, Module.bp<string>(3118066190u));
				SetControlText(percentLabel2, Module.bo<string>(4093824365u));
				SetControlText(messageLabel, "");
			}
			return;
		}
		if (isBusy)
		{
			SetControlEnabled(startButton7, true);
			// Logs the same Module text as the catch block, so a worker error and a launch
			// exception give an identical log line here.
			logText = ConcatThreeStrings(logText, Module.bp<string>(2854477924u), GetNewLine());
			ClickButton(PortScanButton);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
			SetControlText(statusLabel2, Module.br<string>(3157707058u));
		}
		SetProgressValue(progressBar2, 0);
		SetControlText(statusLabel, Module.bn<string>(2653990523u));
		SetControlText(speedLabel2, Module.bp<string>(3118066190u));
		SetControlText(percentLabel2, Module.bp<string>(1649964981u));
		SetControlText(messageLabel, "");
		SetControlEnabled(startButton7, true);
	}

	/// <summary>
	/// Enables PortScanButton and in batch mode continues with startButton8. When run alone, it
	/// launches its tool with fileName2 as the argument, as OnFirstTaskCompleted does.
	/// </summary>
	private void OnFourthTaskCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetControlEnabled(PortScanButton, true);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(332701187u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3104907624u)));
				}
				TouchFiles(ConcatStrings(GetStartupPath(), Module.bo<string>(2231825683u)));
				if (isBusy)
				{
					ClickButton(startButton8);
				}
				else
				{
					LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(872042889u)), fileName2);
					SetControlText(statusLabel2, Module.bo<string>(1997859743u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.br<string>(3798316593u));
				SetControlText(speedLabel2, Module.br<string>(2350961781u));
				SetControlText(percentLabel2, Module.bq<string>(2505309687u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(PortScanButton, true);
					logText = ConcatThreeStrings(logText, Module.bp<string>(1043395854u), GetNewLine());
					ClickButton(startButton8);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					SetControlText(statusLabel2, Module.bo<string>(1997859743u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.bo<string>(278914302u));
				SetControlText(speedLabel2, Module.bo<string>(2502149522u));
				SetControlText(percentLabel2, Module.bp<string>(1649964981u));
				SetControlText(messageLabel, "");
			}
			return;
		}
		if (isBusy)
		{
			SetControlEnabled(PortScanButton, true);
			logText = ConcatThreeStrings(logText, Module.br<string>(1538830197u), GetNewLine());
			ClickButton(startButton8);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
			SetControlText(statusLabel2, Module.bn<string>(3316356260u));
		}
		SetProgressValue(progressBar2, 0);
		SetControlText(statusLabel, Module.bp<string>(2680720866u));
		SetControlText(speedLabel2, Module.bp<string>(3118066190u));
		SetControlText(percentLabel2, Module.bp<string>(1649964981u));
		SetControlText(messageLabel, "");
		// PortScanButton is enabled again here, as in the other handlers' error paths.
		SetControlEnabled(PortScanButton, true);
	}

	/// <summary>
	/// Runs as a DoWork handler: it starts a program from the startup folder with two Module
	/// arguments, waits until the named process no longer runs, then moves one file to a new name.
	/// The two branches differ only in the argument and file-name values.
	/// </summary>
	private void RunBackgroundWork(object sender, DoWorkEventArgs e)
	{
		if (Is64BitSystem())
		{
			StartExecutable(ConcatStrings(GetStartupPath(), Module.br<string>(61669310u)), Module.bp<string>(2008872867u), Module.bn<string>(2743851499u));
			// Polls by process name. Each outer pass spends about one second in the inner loop
			// before checking again. If the process never exits, this loop never ends.
			while (IsProcessRunning(Module.bo<string>(203586154u)))
			{
				DateTime start = DateTime.Now;
				// TimeSpan.Seconds is the seconds component (0 to 59), not the total. Against a
				// one-second target it stays below 1 until a full second has passed: 0.999 s gives
				// 0 and 1.000 s gives 1.
				while (DateTime.Now.Subtract(start).Seconds < 1)
				{
					ProcessEvents();
					// The 1 ms sleep per pass keeps the wait from spinning at full speed between
					// ProcessEvents calls.
					SleepThread(1);
				}
			}
			// File.Move throws if the source is missing or the target already exists. Nothing here
			// catches it, so as a DoWork exception it ends the work and appears in the completed
			// event's Error.
			File.Move(Application.StartupPath + Module.br<string>(4007737467u), Application.StartupPath + Module.bo<string>(4115804842u));
		}
		else
		{
			// Builds paths with Application.StartupPath directly, where the other branch uses
			// GetStartupPath. The program started is the same Module value in both branches.
			StartExecutable(Application.StartupPath + Module.br<string>(61669310u), Module.bn<string>(828432848u), Module.bn<string>(3285725334u));
			while (IsProcessRunning(Module.bo<string>(203586154u)))
			{
				DateTime start = DateTime.Now;
				while (DateTime.Now.Subtract(start).Seconds < 1)
				{
					// Calls Application.DoEvents and Thread.Sleep directly, where the 64-bit
					// branch calls ProcessEvents and SleepThread.
					Application.DoEvents();
					Thread.Sleep(1);
				}
			}
			// The renamed file differs from the 64-bit branch, so each branch produces its own
			// target name.
			File.Move(Application.StartupPath + Module.bo<string>(1315203764u), Application.StartupPath + Module.bp<string>(2464768157u));
		}
	}
}
