/*
 * Runs a single-file download inside a WinForms form. The start handler checks whether a local
 * copy already exists and is current. It then asks the user, or proceeds without asking when
 * isBusy is set, and starts an asynchronous WebClient download to a path under the startup folder.
 * Progress handlers turn each progress event into speed, percentage and megabyte labels, and
 * record the expected size in totalBytes. A completion handler compares the saved file's length
 * with totalBytes, restarts the download up to twice on a mismatch, and on success starts a
 * BackgroundWorker. When isBusy is set, failures are appended to logText and a button is clicked
 * instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadProgressChanged35(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB per second is the bytes received divided by 1024 and by the stopwatch's
		// elapsed seconds; for example, 512000 bytes after 2 s gives 250. This is double division,
		// so an event at zero elapsed time yields infinity or NaN rather than an exception.
		speedLabel.Text = string.Format(Module.ca<string>(74200193u), (object)(GetBytesReceived(e) / 1024.0 / GetElapsed(stopwatch).TotalSeconds).ToString(Module.bx<string>(59296874u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bz<string>(4236692726u);
		// Both values are shown in megabytes, so 3145728 bytes becomes 3. WebClient reports
		// TotalBytesToReceive as -1 when the server gives no length.
		bytesLabel.Text = string.Format(Module.ca<string>(1857052842u), (object)(e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bx<string>(815504809u)), (object)(e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.cb<string>(556354636u)));
		// The last reported total is kept for the file-size check after completion. A -1 here
		// makes that check fail.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Chooses one of three outcomes: cancelled without connectivity, cancelled with connectivity,
	/// or finished. The first two reset the same labels and differ in message and icon.
	/// </summary>
	private void OnDownloadCompleted37(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Drops the client reference before any branch runs, so later code sees no active
			// download.
			webClient = null;
			ResetStopwatch(stopwatch);
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bx<string>(2964392331u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				// Removes the partial file so the next start does not treat it as an existing copy
				// and go down the update-check path.
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.ca<string>(7743740u), ValueText13)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.cb<string>(1406155592u), ValueText13));
				}
				SetControlEnabled(startButton4, true);
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.cc<string>(1005658685u));
				SetControlText(speedLabel, Module.bx<string>(2927891607u));
				SetControlText(percentLabel, Module.cc<string>(3525926197u));
				if (isBusy)
				{
					SetControlText(statusGroup, Module.bz<string>(1256224777u));
				}
				else
				{
					SetControlText(statusGroup, Module.bx<string>(1352744979u));
				}
				// The isBusy test is repeated here. In that mode the status labels are also reset
				// after the status text is set.
				if (isBusy)
				{
					ResetStatusLabels();
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.cb<string>(1057995475u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3676600021u), ValueText13)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.cb<string>(1406155592u), ValueText13));
				}
				SetControlEnabled(startButton4, true);
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bx<string>(4005143116u));
				SetControlText(speedLabel, Module.cb<string>(2527160718u));
				SetControlText(percentLabel, Module.bz<string>(2692730507u));
				if (isBusy)
				{
					SetControlText(statusGroup, Module.bz<string>(1256224777u));
				}
				else
				{
					SetControlText(statusGroup, Module.cb<string>(3599878938u));
				}
				if (isBusy)
				{
					ResetStatusLabels();
				}
			}
			else if (!IsCancelled(e))
			{
				// A finished download counts as good only when the saved file's length equals
				// totalBytes from the last progress event.
				if (GetFileSize(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.cb<string>(1406155592u), ValueText13))) != totalBytes)
				{
					// Counter51 values 0 and 1 allow a restart, so there are at most two automatic
					// retries. A third mismatch falls through to the failure path, which sets the
					// counter back to 0.
					if (Counter51 < 2)
					{
						Counter51++;
						if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cc<string>(2625988788u), ValueText13)))
						{
							DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1498348248u), ValueText13));
						}
						SetControlText(statusGroup, Module.ca<string>(825249970u));
						SetControlEnabled(startButton4, true);
						// The start button is enabled just for this click and disabled again, so
						// the user cannot begin a second download while the retry runs.
						ClickButton(startButton4);
						SetControlEnabled(startButton4, false);
						// Returning here skips the failure reset below, leaving the retried
						// download's state untouched.
						return;
					}
					if (isBusy)
					{
						SetControlEnabled(startButton4, true);
						SetControlText(statusGroup, Module.ca<string>(2814759721u));
						logText = JoinThreeStrings(logText, Module.cb<string>(3008875712u), GetNewLine());
						ClickButton(closeButton5);
					}
					else
					{
						ShowMessageBox(Module.bz<string>(570481174u), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					Counter51 = 0;
					SetControlEnabled(startButton4, true);
					if (isBusy)
					{
						SetControlText(statusGroup, Module.ca<string>(2814759721u));
					}
					else
					{
						SetControlText(statusGroup, Module.bz<string>(99776502u));
					}
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.bz<string>(3368758243u));
					SetControlText(speedLabel, Module.bx<string>(2927891607u));
					SetControlText(percentLabel, Module.cb<string>(244013389u));
				}
				else
				{
					// On success the bar is forced to 100. The follow-up work runs on a
					// BackgroundWorker, with MonitorProcessAndLog as its work and
					// OnLaunchCompleted as its completion.
					SetProgressValue(progressBar, 100);
					SetControlText(statusGroup, Module.cc<string>(3420485043u));
					BackgroundWorker worker = CreateWorker();
					AddDoWorkHandler(worker, MonitorProcessAndLog);
					AddCompletedHandler(worker, OnLaunchCompleted);
					StartWorker(worker);
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception leaves the form in the same reset state as a failed download, with the
			// start button enabled again.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(startButton4, true);
				logText = JoinThreeStrings(logText, Module.bx<string>(3648522541u), GetNewLine());
				ClickButton(closeButton5);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(startButton4, true);
			if (isBusy)
			{
				SetControlText(statusGroup, Module.bx<string>(3597059354u));
			}
			else
			{
				SetControlText(statusGroup, Module.bz<string>(99776502u));
			}
			SetProgressValue(progressBar, 0);
			SetControlText(bytesLabel, Module.cc<string>(1005658685u));
			SetControlText(speedLabel, Module.cb<string>(2527160718u));
			SetControlText(percentLabel, Module.bx<string>(3999527620u));
		}
	}

	/// <summary>
	/// Every exit path re-enables closeButton5, which is disabled while this handler decides what
	/// to do.
	/// </summary>
	private void HandleStartClick4(object sender, EventArgs e)
	{
		try
		{
			// Refuses to start while a web client is still held.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bz<string>(89556823u), Module.bx<string>(691040174u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(closeButton5, false);
			LoadConfig(Module.bz<string>(2820122542u));
			if (FileExists(JoinThreeStrings(GetStartupPath(), Module.ca<string>(7743740u), targetPath)))
			{
				// When a copy exists and NeedsUpdate reports a change, interactive mode asks the
				// user. Yes re-downloads, No runs the existing copy, and any other answer aborts.
				if (NeedsUpdate(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1498348248u), targetPath), sourceUrl))
				{
					if (!isBusy)
					{
						DialogResult dialogResult = ShowMessageBox(JoinFourStrings(Module.bx<string>(1768291683u), GetNewLine(), GetNewLine(), Module.cc<string>(2460137233u)), Module.cb<string>(3571456281u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (dialogResult == DialogResult.No)
						{
							SetControlEnabled(closeButton5, true);
							RunProcess(JoinPaths(GetStartupPath(), Module.bx<string>(2593733016u)), targetPath);
							return;
						}
						if (dialogResult != DialogResult.Yes)
						{
							SetControlEnabled(closeButton5, true);
							return;
						}
					}
					// Reached after Yes, or directly when isBusy is set. The old copy is deleted
					// so the new download starts from an empty path.
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.cb<string>(1406155592u), targetPath));
				}
				else
				{
					// An up-to-date copy is not downloaded again. Busy mode clicks the cancel
					// button; interactive mode runs the copy.
					if (isBusy)
					{
						SetControlEnabled(closeButton5, true);
						ClickButton(cancelButton14);
					}
					else
					{
						SetControlEnabled(closeButton5, true);
						RunProcess(JoinPaths(GetStartupPath(), Module.bx<string>(2593733016u)), targetPath);
					}
					return;
				}
			}
			// The download starts only when DownloadFile(sourceUrl) returns true. Otherwise the
			// failure is logged or shown.
			if (DownloadFile(sourceUrl))
			{
				if (!DirectoryExists(configPath))
				{
					EnsureDirectory(configPath);
				}
				using (webClient = CreateWebClient())
				{
					// Both handlers are attached before the download starts, so no event is
					// missed. The stopwatch starts just before, because the speed figure divides
					// by its elapsed time.
					AddDownloadCompletedHandler(webClient, OnDownloadCompleted38);
					AddDownloadProgressHandler(webClient, OnDownloadProgressUpdated);
					StartStopwatch(stopwatch);
					DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinThreeStrings(GetStartupPath(), Module.ca<string>(7743740u), targetPath));
				}
			}
			else if (isBusy)
			{
				SetControlEnabled(closeButton5, true);
				logText = JoinThreeStrings(logText, Module.ca<string>(579616124u), GetNewLine());
				ClickButton(cancelButton14);
			}
			else
			{
				ShowMessageWithOptions(JoinFourStrings(Module.cb<string>(4142533662u), GetNewLine(), GetNewLine(), Module.bz<string>(3244310940u)), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bz<string>(667592031u));
				SetControlEnabled(closeButton5, true);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(closeButton5, true);
				logText = JoinThreeStrings(logText, Module.cb<string>(4094185160u), GetNewLine());
				ClickButton(cancelButton14);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(closeButton5, true);
		}
	}

	/// <summary>
	/// Uses the same formulas as the other progress handler. This is the one attached by the start
	/// handler, and the totalBytes it stores feeds the size check.
	/// </summary>
	private void OnDownloadProgressUpdated(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bz<string>(3378851969u), (object)(GetBytesReceived(e) / 1024.0 / GetElapsed(stopwatch).TotalSeconds).ToString(Module.ca<string>(2760503897u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bz<string>(4236692726u);
		bytesLabel.Text = string.Format(Module.ca<string>(1857052842u), (object)(e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bz<string>(2807084084u)), (object)(e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ca<string>(2747524224u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
