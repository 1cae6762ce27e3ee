/*
 * Runs a file download for the form. A click handler decides whether an existing copy under the
 * startup folder can be run as is or must be replaced, then starts an asynchronous WebClient
 * download. A progress handler updates the speed, size and percent labels and records the expected
 * byte total. A completion handler compares the file on disk with that total and then starts a
 * background worker, retries through a button click, or reports failure. The isBusy flag switches
 * many outcomes between an unattended mode, which appends to logText and clicks another button to
 * move on, and an interactive mode that shows message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Handles a finished or cancelled download. The non-cancelled path trusts a download only when
	/// the size on disk equals totalBytes, which OnDownloadProgressChanged recorded last.
	/// </summary>
	private void OnFileDownloaded(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.stopwatch);
			// Clearing webClient lets the HasWebClient guard in OnDownloadClick accept a new
			// download.
			this.webClient = null;
			if (!this.IsCancelled(e))
			{
				// For example, a 5,242,880-byte file passes only if the last progress event
				// reported 5,242,880 total bytes. Any other size, including a reported total of -1
				// for an unknown length, goes to the retry branch.
				if (this.GetFileSize(this.CreateFileInfo(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3903473815u)))) == this.totalBytes)
				{
					// The status text is set only in interactive mode.
					if (!this.isBusy)
					{
						this.SetControlText(this.statusLabel, Module.ca<string>(3883629452u));
					}
					BackgroundWorker backgroundWorker = this.CreateWorker();
					// The DoWork delegate is cached in a static field, so it is created once and
					// reused by every later worker.
					this.AddDoWorkHandler(backgroundWorker, HandlerCache.WorkHandler03 ?? (HandlerCache.WorkHandler03 = new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveOrFallback)));
					this.AddCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.HandleCheckCompleted));
					this.StartWorker(backgroundWorker);
				}
				else if (this.Counter06 < 2)
				{
					// Starting from 0, the first two size mismatches raise the counter to 1 and
					// then 2 and retry. A third mismatch falls through to the give-up branch
					// below.
					this.Counter06++;
					// Removes a directory under the startup path before the retry download.
					if (this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(3158187224u))))
					{
						this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(912805048u)), true);
					}
					this.SetControlText(this.messageLabel, Module.bz<string>(2541324617u));
					// The button is enabled only for the simulated click and disabled again
					// afterwards, so the retry runs while the user cannot press it.
					this.SetControlEnabled(this.downloadButton2, true);
					this.ClickButton(this.downloadButton2);
					this.SetControlEnabled(this.downloadButton2, false);
				}
				else
				{
					// Retries are used up. Unattended mode logs the failure and moves on through
					// actionButton, while interactive mode shows an error box.
					if (this.isBusy)
					{
						this.SetControlEnabled(this.downloadButton2, true);
						this.SetControlText(this.messageLabel, "");
						this.logText = this.JoinThreeStrings(this.logText, Module.cc<string>(3965967042u), this.GetNewLine());
						this.ClickButton(this.actionButton);
					}
					else
					{
						this.ShowMessageBox(Module.bx<string>(3082317747u), Module.bx<string>(2590038124u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					// Resetting the counter gives the next manual download a fresh two retries.
					// The progress bar and labels are also cleared.
					this.Counter06 = 0;
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.sizeLabel, Module.cb<string>(2179062197u));
					this.SetControlText(this.speedLabel2, Module.bz<string>(2578376930u));
					this.SetControlText(this.percentLabel2, Module.cb<string>(244013389u));
					this.SetControlText(this.messageLabel, "");
					this.SetControlEnabled(this.downloadButton2, true);
				}
			}
			else if (!this.IsInternetAvailable())
			{
				// The download was cancelled and no connection is available, so an error box is
				// shown.
				this.ShowMessageBox(Module.bz<string>(3711818974u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				// Checks for a file under the startup path and, if it exists, deletes a file there
				// so a partial download does not remain.
				if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3903473815u))))
				{
					this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(76806417u)));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.sizeLabel, Module.ca<string>(3478696107u));
				this.SetControlText(this.speedLabel2, Module.ca<string>(1615238766u));
				this.SetControlText(this.percentLabel2, Module.ca<string>(561648115u));
				this.SetControlText(this.messageLabel, "");
				if (this.isBusy)
				{
					this.ResetStatusLabels();
				}
				this.SetControlEnabled(this.downloadButton2, true);
			}
			else if (this.IsInternetAvailable())
			{
				// The download was cancelled while a connection is available, so an information
				// box is shown instead.
				this.ShowMessageBox(Module.cb<string>(1057995475u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(3710329576u))))
				{
					this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(76806417u)));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.sizeLabel, Module.ca<string>(3478696107u));
				this.SetControlText(this.speedLabel2, Module.ca<string>(1615238766u));
				this.SetControlText(this.percentLabel2, Module.cc<string>(3525926197u));
			}
		}
		catch (Exception ex)
		{
			// Any exception above ends the download attempt. Clearing webClient keeps the guard
			// from blocking the next click.
			this.webClient = null;
			if (this.isBusy)
			{
				this.SetControlEnabled(this.downloadButton2, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.ca<string>(3726239838u), this.GetNewLine());
				this.ClickButton(this.actionButton);
			}
			else
			{
				this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			this.SetControlEnabled(this.downloadButton2, true);
		}
	}

	/// <summary>
	/// Handles the download button. It picks a configuration by OS bitness, then works down a
	/// ladder: create a missing directory, rebuild a directory that lacks the target file, run an
	/// up-to-date copy, or replace an outdated one silently or after asking.
	/// </summary>
	private void OnDownloadClick(object sender, EventArgs e)
	{
		try
		{
			// Only one download at a time. While webClient is set, the click shows a message and
			// changes nothing.
			if (this.HasWebClient())
			{
				this.ShowMessageBox(Module.bz<string>(89556823u), Module.bx<string>(691040174u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// Every exit below except a started download enables actionButton again.
			this.SetControlEnabled(this.actionButton, false);
			DialogResult dialogResult;
			// Both branches follow the same ladder. Only the configuration key and the resource
			// keys differ.
			if (this.Is64BitOs())
			{
				this.LoadConfig(Module.cb<string>(2925747343u));
				if (!this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3273845864u))))
				{
					this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(1159712468u)));
				}
				else if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1522236150u), this.targetPath)))
				{
					this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(2770442844u)), true);
					this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3273845864u)));
				}
				else if (!this.NeedsUpdate(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1522236150u), this.targetPath), this.sourceUrl))
				{
					// The local copy needs no update. Unattended mode continues through
					// ListActionButton, and interactive mode runs the existing file.
					this.SetControlEnabled(this.actionButton, true);
					if (this.isBusy)
					{
						this.ClickButton(this.ListActionButton);
					}
					else
					{
						this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3102998776u)), this.targetPath);
					}
					return;
				}
				else if (this.isBusy)
				{
					// Unattended mode replaces an outdated copy without asking.
					this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(464536309u)), true);
					this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3273845864u)));
				}
				else
				{
					// Yes replaces the copy, No runs the existing file, and Cancel aborts.
					dialogResult = this.ShowMessageBox(this.JoinFourStrings(Module.cb<string>(209356714u), this.GetNewLine(), this.GetNewLine(), Module.ca<string>(319834039u)), Module.bx<string>(4086567808u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						this.SetControlEnabled(this.actionButton, true);
						this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3102998776u)), this.targetPath);
						return;
					}
					// Any result other than Yes or No, such as Cancel or closing the box, aborts
					// and enables the button again.
					if (dialogResult != DialogResult.Yes)
					{
						this.SetControlEnabled(this.actionButton, true);
						return;
					}
					this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(464536309u)), true);
					this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(1159712468u)));
				}
			}
			else
			{
				// Configuration for a 32-bit OS, with the same ladder as above.
				this.LoadConfig(Module.bz<string>(1855203155u));
				if (!this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(2770442844u))))
				{
					this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(1159712468u)));
				}
				else if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1522236150u), this.targetPath)))
				{
					this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(464536309u)), true);
					this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(1159712468u)));
				}
				else if (!this.NeedsUpdate(this.JoinThreeStrings(this.GetStartupPath(), Module.cb<string>(3970042906u), this.targetPath), this.sourceUrl))
				{
					this.SetControlEnabled(this.actionButton, true);
					if (this.isBusy)
					{
						this.ClickButton(this.ListActionButton);
					}
					else
					{
						this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(464536309u)), this.targetPath);
					}
					return;
				}
				else if (this.isBusy)
				{
					this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(464536309u)), true);
					this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3273845864u)));
				}
				else
				{
					dialogResult = this.ShowMessageBox(this.JoinFourStrings(Module.ca<string>(4017321402u), this.GetNewLine(), this.GetNewLine(), Module.ca<string>(319834039u)), Module.cb<string>(3571456281u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						this.SetControlEnabled(this.actionButton, true);
						this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(464536309u)), this.targetPath);
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						this.SetControlEnabled(this.actionButton, true);
						return;
					}
					this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3273845864u)), true);
					this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(464536309u)));
				}
			}
			// A false result stops here, before any WebClient is created.
			if (!this.DownloadFile(this.sourceUrl))
			{
				if (this.isBusy)
				{
					this.SetControlEnabled(this.actionButton, true);
					this.logText = this.JoinThreeStrings(this.logText, Module.ca<string>(3580309534u), this.GetNewLine());
					this.ClickButton(this.ListActionButton);
				}
				else
				{
					this.ShowMessageWithOptions(this.JoinFourStrings(Module.cb<string>(4142533662u), this.GetNewLine(), this.GetNewLine(), Module.cc<string>(3684825448u)), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bz<string>(2874291622u));
					this.SetControlEnabled(this.actionButton, true);
				}
				return;
			}
			// Storing the client in the field marks a download as in progress for the guard at the
			// top.
			WebClient client = this.webClient = this.CreateWebClient();
			try
			{
				this.AddDownloadCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnWorkerCompleted));
				this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged));
				// The stopwatch starts just before the request, so the speed shown is measured
				// from this point.
				this.StartStopwatch(this.stopwatch);
				this.DownloadFileAsyncTo(this.webClient, this.CreateUri(this.sourceUrl), this.JoinPaths(this.GetStartupPath(), Module.cb<string>(2736447751u)));
			}
			finally
			{
				// The finally block disposes the client once the calls that start the download
				// return.
				if (client != null)
				{
					this.DisposeResource(client);
				}
			}
		}
		catch (Exception ex)
		{
			// Clears webClient so a failed attempt does not block the next click.
			this.webClient = null;
			if (this.isBusy)
			{
				this.SetControlEnabled(this.actionButton, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bz<string>(1064821842u), this.GetNewLine());
				this.ClickButton(this.ListActionButton);
			}
			else
			{
				this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.SetControlEnabled(this.actionButton, true);
			}
		}
	}

	/// <summary>
	/// Updates the labels and the progress bar, and records the total length that the completion
	/// check compares against.
	/// </summary>
	private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		// Shows speed in KiB per second. For example, 2,097,152 bytes after 4 seconds is 2048 KiB
		// / 4 = 512. The math uses double, so an elapsed time of zero gives Infinity rather than
		// an exception.
		this.speedLabel2.Text = string.Format(Module.bx<string>(1873102082u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.cc<string>(2156875135u)));
		// Shows sizes in MiB. For example, 5,242,880 bytes received of 10,485,760 shows 5 of 10,
		// formatted by the resource string.
		this.sizeLabel.Text = string.Format(Module.ca<string>(1857052842u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ca<string>(2747524224u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ca<string>(2747524224u)));
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.cc<string>(2782623254u);
		this.progressBar2.Value = e.ProgressPercentage;
		// Overwritten on every event, so the completion check uses the last reported total.
		this.totalBytes = e.TotalBytesToReceive;
	}
}
