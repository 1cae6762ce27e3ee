/*
 * Runs the form's downloads: button handlers check for a download already running, prepare a
 * folder under the startup path and start an asynchronous WebClient download. Progress handlers
 * update the speed, percent and size labels and store the expected total in totalBytes. Completion
 * handlers reset the stopwatch and clear webClient, then compare the downloaded file's length on
 * disk with totalBytes. A match launches the file or lists the archive on a BackgroundWorker; a
 * mismatch re-clicks the start button, with a counter field capping the retries. The fields
 * webClient, stopwatch, totalBytes, fileName and fileName2 are shared between the starting
 * handlers and these callbacks.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion callback for the download saved under fileName: it resets the UI, reports a
	/// cancellation, and then either launches the finished file or retries by clicking
	/// buttonPreview again.
	/// </summary>
	private void HandleDownloadFinished2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The client reference is cleared before anything else, so it is gone on every path,
			// including cancellation and the catch block.
			this.webClient = null;
			this.ResetStopwatch(this.stopwatch);
			this.SetProgressValue(this.progressBar2, 0);
			this.SetControlEnabled(this.buttonPreview, true);
			// For a cancelled download, HasInternetConnection decides which of the two messages is
			// shown.
			if (this.IsCancelled(e))
			{
				if (!this.HasInternetConnection())
				{
					this.ShowMessage(Module.ResolveCaption<string>(2039751345u));
				}
				else
				{
					this.ShowMessage(Module.ResolvePath<string>(944043065u));
				}
			}
			this.SetControlText(this.sizeLabel2, Module.ResolveFormat<string>(701045232u));
			this.SetControlText(this.speedLabel2, Module.ResolveFormat<string>(601370371u));
			this.SetControlText(this.percentLabel2, Module.ResolveCaption<string>(2262391526u));
			this.SetControlText(this.statusLabel, "");
			// This second check comes after the labels are reset, so a cancelled download stops
			// here without the size check or a retry.
			if (this.IsCancelled(e))
			{
				return;
			}
			// The download counts as complete only when the file's length equals the last
			// TotalBytesToReceive seen by a progress event. For example, if the last event
			// reported 5,000,000 bytes and the file holds 5,000,000 bytes, the file is launched.
			if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveCaption<string>(4085829379u), this.fileName))) == this.totalBytes)
			{
				this.SetControlEnabled(this.buttonPreview, true);
				this.LaunchProcess(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveStatus<string>(660377006u), this.fileName));
				return;
			}
			// attempts counts retries. At 0 or 1 the handler retries, and at 2 it shows the error
			// and resets to 0, so one file gets at most three downloads.
			if (this.attempts >= 2)
			{
				this.ShowMessageWithDefault(Module.ResolveFormat<string>(385664986u), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.attempts = 0;
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlEnabled(this.buttonPreview, true);
				this.SetControlText(this.sizeLabel2, Module.ResolveFormat<string>(701045232u));
				this.SetControlText(this.speedLabel2, Module.ResolveStatus<string>(1391431720u));
				this.SetControlText(this.percentLabel2, Module.ResolveStatus<string>(318918225u));
				this.SetControlText(this.statusLabel, "");
				return;
			}
			// The count is raised before the re-click, so the completion of the retried download
			// sees the new value.
			this.attempts++;
			// If the checked folder exists, a folder under the startup path is deleted recursively
			// before the download is tried again.
			if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolveStatus<string>(2297888479u))))
			{
				this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolveText<string>(47916377u)), true);
			}
			this.SetControlText(this.statusLabel, Module.ResolveText<string>(4052070621u));
			this.SetControlEnabled(this.buttonPreview, true);
			// Button.PerformClick raises Click only when the button is enabled and visible, so it
			// is enabled just for the click. It is then disabled while the retried download runs.
			this.PerformButtonClick(this.buttonPreview);
			this.SetControlEnabled(this.buttonPreview, false);
		}
		catch (Exception ex)
		{
			// Any exception is shown as a message, and the button is re-enabled so the user can
			// try again.
			this.ShowMessage(this.GetExceptionMessage(ex));
			this.SetControlEnabled(this.buttonPreview, true);
		}
	}

	/// <summary>
	/// When a download is already running, it only re-enables buttonNotesReplace. Otherwise it
	/// shows a two-part message box and calls ReadPrimaryConfig, with the button disabled in
	/// between.
	/// </summary>
	private void StartDownload2(object sender, EventArgs e)
	{
		try
		{
			if (this.IsDownloading())
			{
				this.SetControlEnabled(this.buttonNotesReplace, true);
				return;
			}
			this.SetControlEnabled(this.buttonNotesReplace, false);
			// The two message parts are joined with two newlines, which leaves one blank line
			// between them.
			this.ShowMessageFull(this.ConcatFourStrings(Module.ResolveCaption<string>(1563477834u), this.GetNewLine(), this.GetNewLine(), Module.ResolvePath<string>(337966374u)), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveCaption<string>(951961491u));
			this.ReadPrimaryConfig(Module.ResolveStatus<string>(1282857445u));
			this.SetControlEnabled(this.buttonNotesReplace, true);
		}
		catch (Exception ex)
		{
			this.webClient = null;
			this.ShowMessage(this.GetExceptionMessage(ex));
			this.SetControlEnabled(this.buttonNotesReplace, true);
		}
	}

	/// <summary>
	/// Progress callback shared by the downloads that register it. It refreshes the labels and
	/// records the total size that the completion handlers check against.
	/// </summary>
	private void OnDownloadProgressChanged20(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s is bytes received / 1024 / elapsed seconds. For example, 2,048,000 bytes
		// after 4 seconds gives 500. The stopwatch must be started before the download for this to
		// be correct.
		this.speedLabel2.Text = string.Format(Module.ResolvePath<string>(3960477147u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.ResolveFormat<string>(3567853148u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveStatus<string>(1051450270u);
		// Sizes are shown in megabytes, so 5,242,880 bytes received displays as 5.
		this.sizeLabel2.Text = string.Format(Module.ResolvePath<string>(2407972530u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveCaption<string>(4074506123u)));
		// Overwritten on every event, so the completion handler compares the file against the last
		// reported total.
		this.totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Completion callback for the download saved under fileName2. It follows the same cancel,
	/// size-check and retry pattern, but uses buttonIndex5 as its retry counter, re-clicks
	/// buttonNotesReplace, and on success lists the archive instead of launching a file.
	/// </summary>
	private void OnDownloadCompleted23(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.stopwatch);
			this.webClient = null;
			// Both cancellation branches reset the progress bar and labels and re-enable the
			// button. Only the message and label texts differ by connectivity.
			if (this.IsCancelled(e))
			{
				if (!this.HasInternetConnection())
				{
					this.ShowMessage(Module.ResolveCaption<string>(2039751345u));
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.sizeLabel2, Module.ResolveText<string>(3925255183u));
					this.SetControlText(this.speedLabel2, Module.ResolveCaption<string>(3167040045u));
					this.SetControlText(this.percentLabel2, Module.ResolveCaption<string>(2262391526u));
				}
				else
				{
					this.ShowMessage(Module.ResolvePath<string>(944043065u));
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.sizeLabel2, Module.ResolveText<string>(3925255183u));
					this.SetControlText(this.speedLabel2, Module.ResolveStatus<string>(1391431720u));
					this.SetControlText(this.percentLabel2, Module.ResolveStatus<string>(318918225u));
				}
				this.SetControlText(this.statusLabel, "");
				this.SetControlEnabled(this.buttonNotesReplace, true);
				return;
			}
			if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolvePath<string>(3224183313u), this.fileName2))) != this.totalBytes)
			{
				// Same limit as attempts: two retries, then an error box and a reset of the
				// counter to 0.
				if (this.buttonIndex5 >= 2)
				{
					this.ShowMessageWithDefault(Module.ResolveStatus<string>(1788895631u), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					this.buttonIndex5 = 0;
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.sizeLabel2, Module.ResolveCaption<string>(1811476046u));
					this.SetControlText(this.speedLabel2, Module.ResolveStatus<string>(1391431720u));
					this.SetControlText(this.percentLabel2, Module.ResolveText<string>(3343629079u));
					this.SetControlText(this.statusLabel, "");
					this.SetControlEnabled(this.buttonNotesReplace, true);
					return;
				}
				this.buttonIndex5++;
				if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolveFormat<string>(806586600u))))
				{
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolveText<string>(390169191u)), true);
				}
				this.SetControlText(this.statusLabel, Module.ResolveStatus<string>(2795577364u));
				this.SetControlEnabled(this.buttonNotesReplace, true);
				this.PerformButtonClick(this.buttonNotesReplace);
				this.SetControlEnabled(this.buttonNotesReplace, false);
				return;
			}
			// When the sizes match, ListArchiveDoWork runs off the UI thread and
			// ListArchiveCompleted handles the result when it finishes.
			BackgroundWorker backgroundWorker = this.CreateBackgroundWorker();
			this.AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(this.ListArchiveDoWork));
			this.AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.ListArchiveCompleted));
			this.RunWorkerAsyncNow(backgroundWorker);
		}
		catch (Exception ex)
		{
			this.webClient = null;
			this.ShowMessage(this.GetExceptionMessage(ex));
			this.SetControlEnabled(this.buttonNotesReplace, true);
		}
	}

	/// <summary>
	/// Starts the download into fileName2. It refuses while another download is running, prepares
	/// the target folder (separately for 64-bit and other systems), lets the user reuse an existing
	/// file, checks that sourceUrl can be opened, and then downloads with OnDownloadCompleted24 and
	/// UpdateDownloadProgress4.
	/// </summary>
	private void InstallUpdate(object sender, EventArgs e)
	{
		try
		{
			if (this.IsDownloading())
			{
				this.ShowMessageWithDefault(Module.ResolveStatus<string>(548848069u), Module.ResolveStatus<string>(2698788375u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// CreateButton stays disabled for the whole operation. It is re-enabled on each early
			// return and in the catch block.
			this.SetControlEnabled(this.CreateButton, false);
			if (!this.Is64BitSystem())
			{
				this.ReadPrimaryConfig(Module.ResolvePath<string>(2524034172u));
				if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolveFormat<string>(2327013451u))))
				{
					if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveFormat<string>(3365421660u), this.fileName)))
					{
						// No launches the file that is already there. Cancel, or closing the box,
						// just returns. Yes deletes and recreates the folder, then continues to a
						// new download.
						DialogResult dialogResult = this.ShowMessageWithDefault(Module.ResolveText<string>(3839182780u), Module.ResolveCaption<string>(4277423391u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (dialogResult == DialogResult.No)
						{
							this.SetControlEnabled(this.CreateButton, true);
							this.LaunchProcess(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveStatus<string>(3983055781u), this.fileName));
							return;
						}
						if (dialogResult != DialogResult.Yes)
						{
							this.SetControlEnabled(this.CreateButton, true);
							return;
						}
						this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolveText<string>(2375439192u)), true);
						this.CreateDirectoryAt(this.ConcatStrings(this.GetStartupPath(), Module.ResolveCaption<string>(946326373u)));
					}
				}
				else
				{
					// When the folder is missing, it is created so the download has a place to
					// write to.
					this.CreateDirectoryAt(this.ConcatStrings(this.GetStartupPath(), Module.ResolveText<string>(2375439192u)));
				}
			}
			else
			{
				this.ReadPrimaryConfig(Module.ResolveCaption<string>(3885729670u));
				if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolvePath<string>(1976091366u))))
				{
					if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveFormat<string>(3365421660u), this.fileName)))
					{
						DialogResult dialogResult2 = this.ShowMessageWithDefault(Module.ResolveText<string>(3839182780u), Module.ResolveStatus<string>(1966256330u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (dialogResult2 == DialogResult.No)
						{
							this.SetControlEnabled(this.CreateButton, true);
							this.LaunchProcess(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveText<string>(4206389907u), this.fileName));
							return;
						}
						if (dialogResult2 != DialogResult.Yes)
						{
							this.SetControlEnabled(this.CreateButton, true);
							return;
						}
						this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.ResolveFormat<string>(2327013451u)), true);
						this.CreateDirectoryAt(this.ConcatStrings(this.GetStartupPath(), Module.ResolveFormat<string>(2327013451u)));
					}
				}
				else
				{
					this.CreateDirectoryAt(this.ConcatStrings(this.GetStartupPath(), Module.ResolveCaption<string>(946326373u)));
				}
			}
			if (this.Is64BitSystem())
			{
				this.ReadPrimaryConfig(Module.ResolveStatus<string>(2853059825u));
				// sourceUrl is checked after ReadPrimaryConfig. If CanOpenUrl fails, the error is
				// shown and nothing is downloaded.
				if (!this.CanOpenUrl(this.sourceUrl))
				{
					this.ShowMessageFull(this.ConcatFourStrings(Module.ResolveStatus<string>(3943749253u), this.GetNewLine(), this.GetNewLine(), Module.ResolveStatus<string>(951225296u)), Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveText<string>(3008505058u));
					this.SetControlEnabled(this.CreateButton, true);
					return;
				}
			}
			else
			{
				this.ReadPrimaryConfig(Module.ResolvePath<string>(2524034172u));
				if (!this.CanOpenUrl(this.sourceUrl))
				{
					this.ShowMessageFull(this.ConcatFourStrings(Module.ResolveFormat<string>(2437177468u), this.GetNewLine(), this.GetNewLine(), Module.ResolveFormat<string>(318701451u)), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolvePath<string>(2889329376u));
					this.SetControlEnabled(this.CreateButton, true);
					return;
				}
			}
			if (this.Is64BitSystem())
			{
				this.ReadPrimaryConfig(Module.ResolvePath<string>(2067415167u));
				// The new client is stored in the field, which IsDownloading and the completion
				// handlers work with. The handlers are attached and the stopwatch is started
				// before DownloadFileAsyncToPath, so the first progress event already has a
				// running timer.
				WebClient client = this.webClient = this.CreateWebClient();
				try
				{
					this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted24));
					this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.UpdateDownloadProgress4));
					this.StartStopwatch(this.stopwatch);
					this.DownloadFileAsyncToPath(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveStatus<string>(3983055781u), this.fileName2));
				}
				finally
				{
					if (client != null)
					{
						this.DisposeResource(client);
					}
				}
			}
			else
			{
				this.ReadPrimaryConfig(Module.ResolveStatus<string>(1780546330u));
				WebClient client2 = this.webClient = this.CreateWebClient();
				try
				{
					this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted24));
					this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.UpdateDownloadProgress4));
					this.StartStopwatch(this.stopwatch);
					this.DownloadFileAsyncToPath(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveCaption<string>(267135594u), this.fileName2));
				}
				finally
				{
					if (client2 != null)
					{
						this.DisposeResource(client2);
					}
				}
			}
		}
		catch (Exception ex)
		{
			// Clearing webClient on failure keeps a broken client from remaining in the field that
			// the other handlers use.
			this.webClient = null;
			this.ShowMessage(this.GetExceptionMessage(ex));
			this.SetControlEnabled(this.CreateButton, true);
		}
	}
}
