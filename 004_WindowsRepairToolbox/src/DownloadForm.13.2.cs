/*
 * Handles downloading, checking and retrying one file for the form, and the start button that
 * begins it. The start handler prepares the folder under the startup path, asks whether to replace
 * an existing copy, then hands a new web client the progress and completion handlers and starts
 * the shared stopwatch. The progress handlers update the speed, percent and size labels, and they
 * record the expected size in totalBytes. The completion handler compares that size with the file
 * on disk, then either starts a background extraction, retries, or reports failure. When isBusy is
 * set, failures are written to logText and another button is clicked instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadProgress2(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is total bytes received divided by 1024 and then by the stopwatch's elapsed
		// seconds. For example, 512000 bytes after 2 s gives 500 / 2 = 250. Right after the
		// stopwatch starts, the elapsed time is near zero, so the first values can be very large.
		this.speedLabel2.Text = string.Format(Module.bn<string>(3960945674U), (this.GetBytesReceived(e) / 1024.0 / this.GetStopwatchElapsed(this.stopwatch).TotalSeconds).ToString(Module.br<string>(1136619260U)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bo<string>(4159853616U);
		this.bytesLabel2.Text = string.Format(Module.bp<string>(1415911092U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553U)));
		// The completion handler reads this to check the downloaded file's length.
		this.totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted11(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch is reset so the next download's speed is measured from zero.
			this.ResetStopwatch(this.stopwatch);
			// Clearing the client lets a later start click pass the HasWebClient check.
			this.webClient = null;
			// This branch covers a cancelled transfer with no connection. It removes the partial
			// file, clears the labels and re-enables closing the form.
			if (this.IsDownloadCancelled(e) && !this.IsInternetAvailable())
			{
				this.ShowMessageBox(Module.bo<string>(1449536266U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(2393168903U))))
				{
					this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(1861700324U)));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bn<string>(3327349861U));
				this.SetControlText(this.speedLabel2, Module.bq<string>(2276774881U));
				this.SetControlText(this.percentLabel2, Module.bo<string>(714427400U));
				this.SetControlText(this.messageLabel, "");
				if (this.isBusy)
				{
					this.ResetUi();
				}
				this.SetControlEnabled(this.closeButton4, true);
				return;
			}
			// This branch covers a cancelled transfer while the connection is still up. It shows a
			// different message, but the cleanup matches the branch above.
			if (this.IsDownloadCancelled(e))
			{
				if (this.IsInternetAvailable())
				{
					this.ShowMessageBox(Module.bp<string>(886434179U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(3921332875U))))
					{
						this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(1861700324U)));
					}
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.bytesLabel2, Module.br<string>(2422875169U));
					this.SetControlText(this.speedLabel2, Module.bn<string>(992591537U));
					this.SetControlText(this.percentLabel2, Module.bn<string>(2462748266U));
					this.SetControlText(this.messageLabel, "");
					if (this.isBusy)
					{
						this.ResetUi();
					}
					this.SetControlEnabled(this.closeButton4, true);
					return;
				}
			}
			else
			{
				// A negative totalBytes means the size was not reported, so the check is skipped.
				// Otherwise the file on disk must be exactly the reported size before it is
				// extracted.
				if (this.totalBytes < 0 || this.GetFileLength(this.CreateFileInfo(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(1861700324U)))) == this.totalBytes)
				{
					if (!this.isBusy)
					{
						this.SetControlText(this.statusLabel4, Module.bq<string>(3301381075U));
					}
					BackgroundWorker worker = this.CreateWorker();
					// The extraction handler is created once and cached in HandlerCache, so later
					// completions reuse the same delegate.
					this.AddDoWorkHandler(worker, HandlerCache.BackgroundJobHandler09 ?? (HandlerCache.BackgroundJobHandler09 = new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveFromSource)));
					this.AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnVerifyCompleted));
					this.RunWorkerAsync(worker);
					return;
				}
				// Each retry increments retryCount15. It goes 0→1 on the first mismatch and 1→2 on
				// the second; a third mismatch finds 2, which is not less than 2, so the code
				// falls through to the failure path.
				if (this.retryCount15 < 2)
				{
					this.retryCount15++;
					if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(137200906U))))
					{
						this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(182415157U)), true);
					}
					this.SetControlText(this.messageLabel, Module.bn<string>(4000943819U));
					// The close button is enabled only for the programmatic click, then disabled
					// again.
					this.SetControlEnabled(this.closeButton4, true);
					this.ClickButton(this.closeButton4);
					this.SetControlEnabled(this.closeButton4, false);
					return;
				}
				// Once retries run out, the folder is removed before the failure is reported
				// below.
				if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(403035661U))))
				{
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(403035661U)), true);
				}
			}
			// Any path that did not return above is treated as a failure. In busy mode the failure
			// is appended to logText and startButton3 is clicked; otherwise an error dialog is
			// shown.
			if (this.isBusy)
			{
				this.SetControlEnabled(this.closeButton4, true);
				this.SetControlText(this.messageLabel, "");
				this.logText = this.ConcatThreeStrings(this.logText, Module.bo<string>(2405455144U), this.GetNewLine());
				this.ClickButton(this.startButton3);
			}
			else
			{
				this.ShowMessageBox(Module.bp<string>(3506886522U), Module.bn<string>(2271122967U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// Resetting the counter gives the next download a fresh retry allowance.
			this.retryCount15 = 0;
			this.SetProgressValue(this.progressBar2, 0);
			this.SetControlText(this.bytesLabel2, Module.bp<string>(356957266U));
			this.SetControlText(this.speedLabel2, Module.br<string>(269765845U));
			this.SetControlText(this.percentLabel2, Module.bo<string>(714427400U));
			this.SetControlText(this.messageLabel, "");
			this.SetControlEnabled(this.closeButton4, true);
		}
		catch (Exception ex)
		{
			// An exception also clears the client so a new download can start. Only the non-busy
			// path resets the counter and labels here.
			this.webClient = null;
			if (this.isBusy)
			{
				this.SetControlEnabled(this.closeButton4, true);
				this.logText = this.ConcatThreeStrings(this.logText, Module.bp<string>(697908625U), this.GetNewLine());
				this.ClickButton(this.startButton3);
			}
			else
			{
				this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.retryCount15 = 0;
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bo<string>(2494356615U));
				this.SetControlText(this.speedLabel2, Module.bp<string>(3926238014U));
				this.SetControlText(this.percentLabel2, Module.bq<string>(1855218488U));
				this.SetControlText(this.messageLabel, "");
				this.SetControlEnabled(this.closeButton4, true);
			}
		}
	}

	private void OnStartButtonClick2(object sender, EventArgs e)
	{
		try
		{
			// An existing web client means a download is still in progress, so a second one is
			// refused.
			if (this.HasWebClient())
			{
				this.ShowMessageBox(Module.bp<string>(1579900957U), Module.bp<string>(520947131U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.afb();
			// When needsCleanup is set in busy mode, this click only resets the UI and clears the
			// flag. If ResetUi throws, the error is shown and the normal start continues.
			if (this.isBusy && this.needsCleanup)
			{
				try
				{
					this.ResetUi();
					this.needsCleanup = false;
					return;
				}
				catch (Exception ex)
				{
					this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			this.LoadServerSetting(Module.bn<string>(2680393348U));
			// In busy mode, a matching installDirectory2 skips the download and moves on through
			// ToggleButton30.
			if (this.isBusy && this.StringEquals(DownloadForm.installDirectory2, Module.bo<string>(3919553673U)))
			{
				this.ClickButton(this.ToggleButton30);
				return;
			}
			// The start button stays disabled until a path below re-enables it or a download
			// begins.
			this.SetControlEnabled(this.startButton3, false);
			this.LoadConfigFields(Module.bq<string>(3796556157U));
			if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(546579231U))))
			{
				if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bq<string>(777601378U), this.fileName)))
				{
					// If the remote file is not newer, the existing local copy is used. In busy
					// mode the flow moves on; otherwise the file is launched.
					if (!this.IsRemoteFileNewer(this.ConcatThreeStrings(this.GetStartupPath(), Module.bq<string>(777601378U), this.fileName), this.downloadUrl))
					{
						this.SetControlEnabled(this.startButton3, true);
						if (this.isBusy)
						{
							this.ClickButton(this.ToggleButton30);
						}
						else
						{
							this.LaunchFile(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(3710516504U)), this.fileName);
						}
						return;
					}
					// Only an interactive run asks the user. No launches the existing copy, Cancel
					// or closing the dialog aborts, and Yes clears the folder. Busy or paused runs
					// always clear it without asking.
					if (!this.isBusy && !this.isPaused)
					{
						DialogResult dialogResult = this.ShowMessageBox(this.ConcatFourStrings(Module.bo<string>(3275739841U), this.GetNewLine(), this.GetNewLine(), Module.bq<string>(2743704626U)), Module.bo<string>(3012302718U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (dialogResult == DialogResult.No)
						{
							this.SetControlEnabled(this.startButton3, true);
							this.LaunchFile(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(2783596507U)), this.fileName);
							return;
						}
						if (dialogResult != DialogResult.Yes)
						{
							this.SetControlEnabled(this.startButton3, true);
							return;
						}
						this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(3168602125U)), true);
						this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(546579231U)));
					}
					else
					{
						this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(3168602125U)), true);
						this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(1070901295U)));
					}
				}
				else
				{
					// The folder exists but the expected file is missing, so the folder is
					// recreated empty.
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(546579231U)), true);
					this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(3168602125U)));
				}
			}
			else
			{
				this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(3857005408U)));
			}
			// The download only proceeds when DownloadFile reports success for the URL; otherwise
			// the failure is logged or shown.
			if (this.DownloadFile(this.downloadUrl))
			{
				using (this.webClient = this.CreateWebClient())
				{
					// Completion goes to OnDownloadCompleted12 and progress goes to
					// OnDownloadProgressUpdate. The stopwatch starts just before the transfer so
					// the speed figures measure from this point.
					this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted12));
					this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressUpdate));
					this.StartStopwatch(this.stopwatch);
					this.StartFileDownload(this.webClient, this.CreateUri(this.downloadUrl), this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(1722266853U)));
				}
			}
			else if (this.isBusy)
			{
				this.SetControlEnabled(this.startButton3, true);
				this.logText = this.ConcatThreeStrings(this.logText, Module.bo<string>(4162247179U), this.GetNewLine());
				this.ClickButton(this.ToggleButton30);
			}
			else
			{
				this.ShowMessageBoxFull(this.ConcatFourStrings(Module.bp<string>(2502291622U), this.GetNewLine(), this.GetNewLine(), Module.bq<string>(4053747157U)), Module.bn<string>(2271122967U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.br<string>(3887048862U));
				this.SetControlEnabled(this.startButton3, true);
			}
		}
		catch (Exception ex2)
		{
			// Clearing the client lets the next click start again. The start button is re-enabled
			// on both paths.
			this.webClient = null;
			if (this.isBusy)
			{
				this.SetControlEnabled(this.startButton3, true);
				this.logText = this.ConcatThreeStrings(this.logText, Module.bq<string>(2110330585U), this.GetNewLine());
				this.ClickButton(this.ToggleButton30);
			}
			else
			{
				this.ShowMessageBox(this.GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			this.SetControlEnabled(this.startButton3, true);
		}
	}

	/// <summary>
	/// Same calculation as OnDownloadProgress2, with its own format strings; this is the progress
	/// handler attached by the start button. Sizes are shown in megabytes, so 5242880 bytes is 5.
	/// </summary>
	private void OnDownloadProgressUpdate(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel2.Text = string.Format(Module.bo<string>(3516039784U), (this.GetBytesReceived(e) / 1024.0 / this.GetStopwatchElapsed(this.stopwatch).TotalSeconds).ToString(Module.br<string>(1136619260U)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2386625858U);
		this.bytesLabel2.Text = string.Format(Module.bp<string>(1415911092U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(2088198914U)));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
