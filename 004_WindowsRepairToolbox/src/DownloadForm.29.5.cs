/*
 * Runs two download flows from a Windows Forms dialog and reports progress and outcome in its
 * labels. One fetches a file from sourceUrl into a folder under the startup path. The other first
 * asks the server where sourceUrl points and only downloads when that address matches a pattern.
 * Both use the webClient field to mark a transfer in progress and the stopwatch for speed. isBusy
 * selects unattended mode, where errors are appended to logText and a button is clicked to pass
 * control on instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Disables startButton2, loads settings and checks the source with DownloadFile before
	/// starting an async transfer; the result is handled by OnDownloadCompleted36, which can call
	/// this method again to retry.
	/// </summary>
	private void DownloadUpdate2()
	{
		try
		{
			// Returning early keeps a second transfer from starting while another is under way.
			if (this.HasWebClient())
			{
				this.ShowMessageBox(Module.cb<string>(3731355809u), Module.bz<string>(2564960613u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			this.SetControlEnabled(this.startButton2, false);
			this.LoadConfig(Module.bz<string>(274062670u));
			if (!this.DownloadFile(this.sourceUrl))
			{
				// In unattended mode the failure is logged rather than shown, and clicking
				// startButton4 moves on to the next step so the run keeps going.
				if (this.isBusy)
				{
					this.SetControlEnabled(this.startButton2, true);
					this.logText = this.JoinThreeStrings(this.logText, Module.bz<string>(1293151137u), this.GetNewLine());
					this.ClickButton(this.startButton4);
					return;
				}

				this.ShowMessageWithOptions(this.JoinFourStrings(Module.bx<string>(1366783719u), this.GetNewLine(), this.GetNewLine(), Module.bx<string>(854813281u)), Module.cc<string>(457911901u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bz<string>(4111615658u));
				this.SetControlEnabled(this.startButton2, true);
				return;
			}

			// The configPath folder is created if missing before the transfer starts.
			if (!this.DirectoryExists(configPath))
			{
				this.EnsureDirectory(configPath);
			}

			WebClient client;
			// Storing the client in webClient marks a transfer as running; the completion handler
			// and the catch block set the field back to null.
			this.webClient = client = this.CreateWebClient();
			try
			{
				this.AddDownloadCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted36));
				this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged34));
				// The stopwatch starts just before the transfer, so the progress handler's speed
				// figure covers only download time.
				this.StartStopwatch(this.stopwatch);
				this.DownloadFileAsyncTo(this.webClient, this.CreateUri(this.sourceUrl), this.JoinThreeStrings(this.GetStartupPath(), Module.cc<string>(2625988788u), this.targetPath));
			}
			finally
			{
				if (client != null)
				{
					this.DisposeResource(client);
				}
			}
		}
		catch (Exception ex)
		{
			// Clearing webClient lets a later attempt pass the guard at the top after a failure.
			this.webClient = null;
			if (!this.isBusy)
			{
				this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				this.SetControlEnabled(this.startButton2, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.cc<string>(1682442167u), this.GetNewLine());
				this.ClickButton(this.startButton4);
			}

			// The button is re-enabled in both modes so the user can try again.
			this.SetControlEnabled(this.startButton2, true);
		}
	}

	/// <summary>
	/// Refreshes speed, percentage and size labels on each progress event and records the expected
	/// total size for the completion check.
	/// </summary>
	private void OnDownloadProgressChanged34(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is kilobytes received divided by elapsed seconds: 2,048,000 bytes after 4 seconds
		// gives 2000 / 4 = 500.
		this.speedLabel.Text = string.Format(Module.cc<string>(330982039u), (object)(this.GetBytesReceived(e) / 1024d / this.GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.bx<string>(59296874u)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.ca<string>(1772238858u);
		// Sizes are shown in megabytes; for example, 5,242,880 bytes becomes 5.
		this.bytesLabel.Text = string.Format(Module.cc<string>(3330370038u), (object)(e.BytesReceived / 1024d / 1024d).ToString(Module.cb<string>(556354636u)), (object)(e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.cb<string>(556354636u)));
		// The last reported total is kept so OnDownloadCompleted36 can compare it with the size of
		// the file on disk.
		this.totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Resets the UI after a transfer, then decides between verifying, retrying or reporting
	/// failure, based on whether the saved file has the expected size.
	/// </summary>
	private void OnDownloadCompleted36(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.webClient = null;
			this.ResetStopwatch(this.stopwatch);
			this.SetControlEnabled(this.startButton2, true);
			this.SetProgressValue(this.progressBar, 0);
			// Cancelled transfers get a different message depending on whether the connection is
			// still up; in both cases the partial file is removed.
			if (this.IsCancelled(e) && !this.IsInternetAvailable())
			{
				this.ShowMessageBox(Module.ca<string>(2018262226u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.ca<string>(7743740u), this.targetPath)))
				{
					this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(3676600021u), this.targetPath));
				}

				if (this.isBusy)
				{
					this.ResetStatusLabels();
				}
			}
			else if (this.IsCancelled(e) && this.IsInternetAvailable())
			{
				this.ShowMessageBox(Module.bx<string>(1870294334u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.ca<string>(7743740u), this.targetPath)))
				{
					this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1498348248u), this.targetPath));
				}

				if (this.isBusy)
				{
					this.ResetStatusLabels();
				}
			}

			// Labels are reset whatever the outcome, before the outcome is examined.
			this.SetControlText(this.bytesLabel, Module.bx<string>(4005143116u));
			this.SetControlText(this.speedLabel, Module.cc<string>(3934155602u));
			this.SetControlText(this.percentLabel, Module.ca<string>(561648115u));
			if (this.isBusy)
			{
				this.SetControlText(this.statusGroup, Module.cb<string>(4002744767u));
			}
			else
			{
				this.SetControlText(this.statusGroup, Module.bz<string>(99776502u));
			}

			// A cancelled transfer stops here after cleanup, with no size check or retry.
			if (this.IsCancelled(e))
			{
				return;
			}

			// The download counts as complete only if the file on disk has exactly the byte count
			// last reported by the progress handler. A file of 5,242,880 bytes against a reported
			// total of 5,242,880 passes, and the file is then handed to RunBackgroundWork on a
			// background worker.
			if (this.GetFileSize(this.CreateFileInfo(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1498348248u), this.targetPath))) == this.totalBytes)
			{
				this.SetProgressValue(this.progressBar, 100);
				this.SetControlText(this.statusGroup, Module.bz<string>(3465869100u));
				BackgroundWorker worker = this.CreateWorker();
				this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.RunBackgroundWork));
				this.AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnVerifyCompleted3));
				this.StartWorker(worker);
			}
			else if (this.Counter50 < 2)
			{
				// Counter50 caps retries: it goes from 0 to 1 to 2, so at most two further
				// downloads follow the first one. On the next mismatch the else branch reports
				// failure.
				this.Counter50++;
				if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(3676600021u), this.targetPath)))
				{
					this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(3676600021u), this.targetPath));
				}

				this.SetControlText(this.statusGroup, Module.bz<string>(3008454792u));
				this.SetControlEnabled(this.startButton2, true);
				// The method is re-entered from the completion handler. If it started a new
				// transfer, webClient is set again and the button stays disabled while it runs.
				this.DownloadUpdate2();
				if (this.webClient != null)
				{
					this.SetControlEnabled(this.startButton2, false);
				}
			}
			else
			{
				if (this.isBusy)
				{
					this.SetControlEnabled(this.startButton2, true);
					this.SetControlText(this.statusGroup, Module.bx<string>(3597059354u));
					this.logText = this.JoinThreeStrings(this.logText, Module.cb<string>(3464246055u), this.GetNewLine());
					this.ClickButton(this.startButton4);
				}
				else
				{
					this.ShowMessageBox(Module.ca<string>(3718600298u), Module.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}

				// Resetting Counter50 gives a later start its full set of retries.
				this.Counter50 = 0;
				this.SetProgressValue(this.progressBar, 0);
				this.SetControlEnabled(this.startButton2, true);
				this.SetControlText(this.bytesLabel, Module.bx<string>(4005143116u));
				this.SetControlText(this.speedLabel, Module.cb<string>(2527160718u));
				this.SetControlText(this.percentLabel, Module.cc<string>(3525926197u));
				if (this.isBusy)
				{
					this.SetControlText(this.statusGroup, Module.bz<string>(1256224777u));
				}
				else
				{
					this.SetControlText(this.statusGroup, Module.cc<string>(3738441494u));
				}
			}
		}
		catch (Exception ex)
		{
			// Errors during completion handling are reported like start-up errors, and every label
			// and the progress bar are returned to their idle state.
			this.webClient = null;
			if (!this.isBusy)
			{
				this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				this.SetControlEnabled(this.startButton2, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.cb<string>(3464246055u), this.GetNewLine());
				this.ClickButton(this.startButton4);
			}

			this.SetControlEnabled(this.startButton2, true);
			this.SetProgressValue(this.progressBar, 0);
			this.SetControlText(this.bytesLabel, Module.cb<string>(2179062197u));
			this.SetControlText(this.speedLabel, Module.bx<string>(2927891607u));
			this.SetControlText(this.percentLabel, Module.bx<string>(3999527620u));
			if (!this.isBusy)
			{
				this.SetControlText(this.statusGroup, Module.bz<string>(99776502u));
			}
			else
			{
				this.SetControlText(this.statusGroup, Module.cc<string>(2112634127u));
			}
		}
	}

	/// <summary>
	/// Checks whether a newer package is available and either launches a local file or downloads
	/// the package, which is saved under a name taken from the server's redirect address.
	/// </summary>
	private void OnUpdateClicked(object sender, EventArgs e)
	{
		try
		{
			if (this.HasWebClient())
			{
				this.ShowMessageBox(Module.ca<string>(1585811447u), Module.cc<string>(84074619u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			this.SetControlEnabled(this.startButton4, false);
			this.LoadConfig(Module.bz<string>(970277858u));
			// The version check runs only when both files exist under the startup path. If either
			// is missing, control falls through to the download.
			if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2399998404u))) && this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(3907327116u))))
			{
				// needsUpdate stays false when offline, so an offline click takes the no-update
				// path.
				bool needsUpdate = false;
				if (this.IsInternetAvailable())
				{
					WebClient checkClient;
					this.webClient = checkClient = this.CreateWebClient();
					try
					{
						HttpWebRequest request = (HttpWebRequest)this.CreateWebRequest(this.sourceUrl);
						// Redirects are not followed, so the header holding the target address is
						// read from the first response without fetching the body.
						this.SetAllowAutoRedirect(request, false);
						HttpWebResponse response = (HttpWebResponse)this.GetWebResponse(request);
						string location = this.GetNameValue(this.GetResponseHeaders(response), Module.bz<string>(3933377134u));
						this.CloseResponse(response);
						// NeedsUpdate is consulted only when the header value matches the pattern;
						// otherwise needsUpdate stays false.
						if (this.IsSuccess(this.MatchText(this.CreateRegex(Module.bx<string>(2560040040u)), location)))
						{
							needsUpdate = this.NeedsUpdate(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(1523542916u)), location);
						}
					}
					finally
					{
						if (checkClient != null)
						{
							this.DisposeResource(checkClient);
						}
					}

					// webClient is cleared after the check, so the download stage below can claim
					// it again.
					this.webClient = null;
				}

				if (!needsUpdate)
				{
					// In unattended mode there is nothing to update, so clicking closeButton5 ends
					// the step.
					if (this.isBusy)
					{
						this.SetControlEnabled(this.startButton4, true);
						this.ClickButton(this.closeButton5);
						return;
					}

					string[] restoredLines = this.ReadAllLinesOf(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(585345779u)));
					restoredLines[0] = this.JoinThreeStrings(Module.cc<string>(3567112675u), this.GetStartupPath(), Module.ca<string>(7743740u));
					this.WriteAllLinesTo(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2399998404u)), restoredLines);
					this.SetControlEnabled(this.startButton4, true);
					ProcessStartInfo startInfo = this.CreateStartInfo();
					this.SetWindowStyle(startInfo, ProcessWindowStyle.Normal);
					this.SetFileName(startInfo, this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3428488781u)));
					this.StartProcess(startInfo);
					return;
				}

				if (!this.isBusy)
				{
					// In this prompt, No launches the existing files, Yes removes two of them and
					// goes on to download, and any other answer just re-enables the button.
					DialogResult answer = this.ShowMessageBox(this.JoinFourStrings(Module.cb<string>(209356714u), this.GetNewLine(), this.GetNewLine(), Module.bz<string>(3587371671u)), Module.bz<string>(1320487583u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						string[] lines = this.ReadAllLinesOf(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3428488781u)));
						lines[0] = this.JoinThreeStrings(Module.bz<string>(3859398461u), this.GetStartupPath(), Module.ca<string>(7743740u));
						this.WriteAllLinesTo(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(1084631435u)), lines);
						this.SetControlEnabled(this.startButton4, true);
						ProcessStartInfo startInfo = this.CreateStartInfo();
						this.SetWindowStyle(startInfo, ProcessWindowStyle.Normal);
						this.SetFileName(startInfo, this.JoinPaths(this.GetStartupPath(), Module.bz<string>(1084631435u)));
						this.StartProcess(startInfo);
						return;
					}

					// Cancel, or closing the dialog, leaves everything as it was.
					if (answer != DialogResult.Yes)
					{
						this.SetControlEnabled(this.startButton4, true);
						return;
					}

					// Deleting these files before the download ensures the new package does not
					// sit beside stale copies.
					this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(3907327116u)));
					this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3428488781u)));
				}
			}

			// Same source check as in DownloadUpdate2, but in unattended mode the chain continues
			// with closeButton5.
			if (!this.DownloadFile(this.sourceUrl))
			{
				if (this.isBusy)
				{
					this.SetControlEnabled(this.startButton4, true);
					this.logText = this.JoinThreeStrings(this.logText, Module.cc<string>(1450229100u), this.GetNewLine());
					this.ClickButton(this.closeButton5);
					return;
				}

				this.ShowMessageWithOptions(this.JoinFourStrings(Module.bx<string>(1366783719u), this.GetNewLine(), this.GetNewLine(), Module.bz<string>(3244310940u)), Module.cb<string>(4173034325u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bx<string>(2574078780u));
				this.SetControlEnabled(this.startButton4, true);
				return;
			}

			if (!this.DirectoryExists(configPath))
			{
				this.EnsureDirectory(configPath);
			}

			WebClient client;
			this.webClient = client = this.CreateWebClient();
			try
			{
				HttpWebRequest request = (HttpWebRequest)this.CreateWebRequest(this.sourceUrl);
				this.SetAllowAutoRedirect(request, false);
				HttpWebResponse response = (HttpWebResponse)this.GetWebResponse(request);
				string location = this.GetNameValue(this.GetResponseHeaders(response), Module.ca<string>(2364378658u));
				this.CloseResponse(response);
				// If the address does not match the pattern, no download is started.
				Match match = this.MatchText(this.CreateRegex(Module.bx<string>(2560040040u)), location);
				if (this.IsSuccess(match))
				{
					// The matched text becomes the file name under the startup path and is also
					// kept in ValueText13.
					this.ValueText13 = this.ObjectToText(match);
					this.AddDownloadCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted37));
					this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged35));
					this.StartStopwatch(this.stopwatch);
					this.DownloadFileAsyncTo(this.webClient, this.CreateUri(location), this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1498348248u), this.ValueText13));
				}
			}
			finally
			{
				if (client != null)
				{
					this.DisposeResource(client);
				}
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (!this.isBusy)
			{
				this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				this.SetControlEnabled(this.startButton4, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.cb<string>(3008875712u), this.GetNewLine());
				this.ClickButton(this.closeButton5);
			}

			this.SetControlEnabled(this.startButton4, true);
		}
	}
}
