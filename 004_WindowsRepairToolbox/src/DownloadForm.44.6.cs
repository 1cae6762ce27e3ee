/*
 * Runs a download-then-extract workflow for the form, reporting progress as it goes. The toolbar
 * handler asks for confirmation and refuses if a download is already running. It prepares a folder
 * under the startup path, may ask whether to keep an existing file, and then starts an
 * asynchronous WebClient download. The progress handlers turn the download events into speed,
 * percent and megabyte labels, timed by the shared stopwatch. The completion handlers reset that
 * stopwatch, null the webClient field, and either restore the controls after a cancellation or
 * hand extraction to a BackgroundWorker.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Speed in KB/s is bytes received divided by 1024 and by the stopwatch's elapsed seconds:
	/// 2,097,152 bytes after 4 s gives 512. The stopwatch must already be running, because with
	/// zero elapsed seconds the double division yields Infinity or NaN rather than throwing.
	/// </summary>
	private void ReportDownloadProgress3(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel2.Text = string.Format(Module.bu<string>(578118902u), (object)(this.GetBytesReceived(e) / 1024d / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bx<string>(76570339u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bv<string>(3750532851u);
		// Bytes become megabytes by dividing by 1024 twice, so 5,242,880 becomes 5. When the
		// server sends no length, WebClient reports TotalBytesToReceive as -1, which shows as a
		// tiny negative total.
		this.bytesLabel2.Text = string.Format(Module.bv<string>(1849062456u), (object)(e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(613955961u)), (object)(e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bz<string>(2016324614u)));
	}

	/// <summary>
	/// Handles completion of the download tied to RunButton. A cancellation takes one of two
	/// branches depending on connectivity, and the branches differ only in the message and percent
	/// text. A download that was not cancelled is passed to ExtractArchive11 on a worker thread.
	/// </summary>
	private void ProcessDownloadCompletion(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch is reset here so that the next download's speed is measured from zero
			// rather than from this run's elapsed time.
			this.ResetStopwatch(this.stopwatch);
			this.webClient = null;
			if (this.IsCancelled(e) && !this.IsInternetAvailable())
			{
				this.ShowMessage(Module.bu<string>(1791826507u));
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bx<string>(2184809037u));
				this.SetControlText(this.speedLabel2, Module.bu<string>(4017749183u));
				this.SetControlText(this.percentLabel2, Module.bu<string>(3292230584u));
				this.SetControlText(this.messageLabel, "");
				// ResetDisplay runs only while the isBusy2 flag is set.
				if (this.isBusy2)
				{
					this.ResetDisplay();
				}
				this.SetItemEnabled(this.RunButton, true);
			}
			else if (this.IsCancelled(e) && this.IsInternetAvailable())
			{
				this.ShowMessage(Module.bv<string>(236968127u));
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bx<string>(2184809037u));
				this.SetControlText(this.speedLabel2, Module.bu<string>(4017749183u));
				this.SetControlText(this.percentLabel2, Module.bz<string>(2327165145u));
				this.SetControlText(this.messageLabel, "");
				if (this.isBusy2)
				{
					this.ResetDisplay();
				}
				this.SetItemEnabled(this.RunButton, true);
			}
			else if (!this.IsCancelled(e))
			{
				// Extraction runs on the worker's thread, so the form stays responsive.
				// OnWorkCompleted then runs when ExtractArchive11 finishes.
				BackgroundWorker worker = this.CreateBackgroundWorker();
				this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractArchive11));
				this.AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnWorkCompleted));
				this.StartWorkerAsync(worker);
			}
		}
		catch (Exception ex)
		{
			// Any failure gets the same cleanup as a cancellation: the client reference is
			// dropped, the error text is shown and RunButton is enabled again.
			this.webClient = null;
			this.ShowMessage(this.GetExceptionMessage(ex));
			this.SetItemEnabled(this.RunButton, true);
			if (this.isBusy2)
			{
				this.ResetDisplay();
			}
		}
	}

	private void RunUpdateWorkflow(object sender, EventArgs e)
	{
		// isClosing becomes true before the prompt is answered, so the confirmation appears only
		// on the first click, even if that click was cancelled.
		if (!this.isClosing)
		{
			this.isClosing = true;
			if (this.ShowMessageWithOptions(Module.bv<string>(1910492833u), Module.bu<string>(2766022370u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
			{
				return;
			}
		}
		try
		{
			if (this.IsDownloading())
			{
				this.ShowMessageWithOptions(Module.bx<string>(692629954u), Module.bw<string>(371184013u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// Every early exit below turns this button back on. On a successful start it stays off
			// until a completion handler or the worker re-enables it.
			this.SetItemEnabled(this.ToolStripButton20, false);
			// If the folder is missing, it is created and control falls straight through to the
			// fresh download at the bottom.
			if (!this.DirectoryExists(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(2235286985u))))
			{
				this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bz<string>(1001318510u)));
			}
			else
			{
				this.LoadConfig(Module.bv<string>(1374093946u));
				// If the expected file is absent, the folder is deleted recursively and recreated
				// empty before downloading.
				if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(4095421072u), this.targetFolder)))
				{
					Directory.Delete(Application.StartupPath + Module.bx<string>(3499110204u), true);
					Directory.CreateDirectory(Application.StartupPath + Module.bu<string>(3064745073u));
				}
				else
				{
					// When this check returns false, the method writes a script, runs it hidden,
					// waits for its log and shows that log instead of downloading.
					if (!this.DownloadFileWithRetry(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(4095421072u), this.targetFolder), this.sourceUrl2, Module.bw<string>(3705358973u), Module.bz<string>(1868459288u), Module.bx<string>(749072369u)))
					{
						this.ToolStripButton20.Enabled = true;
						// The writer is opened with append set to false, so each run overwrites
						// the previous script.
						using (StreamWriter scriptWriter = new StreamWriter(Application.StartupPath + Module.bx<string>(3156868414u), false))
						{
							scriptWriter.WriteLine(Module.bv<string>(3028393999u) + Application.StartupPath + Module.bw<string>(2235286985u));
							scriptWriter.WriteLine(this.targetFolder + Module.bx<string>(728940499u) + Application.StartupPath + Module.bv<string>(3239717661u));
							scriptWriter.Close();
						}
						Process scriptProcess = Process.Start(new ProcessStartInfo
						{
							WindowStyle = ProcessWindowStyle.Hidden,
							FileName = Application.StartupPath + Module.bw<string>(1534565003u)
						});
						// Waits until the log file appears. A null process never counts as exited,
						// so in that case only the file's appearance ends the wait.
						while (!File.Exists(Application.StartupPath + Module.bw<string>(3798835648u)) && (scriptProcess == null || !scriptProcess.HasExited))
						{
							DateTime waitStart = DateTime.Now;
							TimeSpan waited = DateTime.Now.Subtract(waitStart);
							// TimeSpan.Seconds is the seconds component, which reaches 2 after two
							// seconds here, so each outer pass pauses about two seconds.
							while (waited.Seconds < 2)
							{
								Thread.Sleep(1);
								waited = DateTime.Now.Subtract(waitStart);
							}
						}
						// Waits again until the log is no longer locked, so the reader below can
						// open it while the script is still finishing its writes.
						while (this.IsFileLocked(new FileInfo(Application.StartupPath + Module.bx<string>(64588789u))) && (scriptProcess == null || !scriptProcess.HasExited))
						{
							DateTime waitStart = DateTime.Now;
							TimeSpan waited = DateTime.Now.Subtract(waitStart);
							while (waited.Seconds < 2)
							{
								Thread.Sleep(1);
								waited = DateTime.Now.Subtract(waitStart);
							}
						}
						using (StreamReader logReader = new StreamReader(Application.StartupPath + Module.bw<string>(3798835648u)))
						{
							this.outputBox.Text += Environment.NewLine;
							this.outputBox.Text += Module.bz<string>(25922361u);
							this.outputBox.Text = this.outputBox.Text + Environment.NewLine + logReader.ReadToEnd();
							logReader.Close();
						}
						return;
					}
					// Three-way choice: No runs the script path, Yes wipes the folder and
					// downloads fresh, and Cancel or closing the box restores the button and
					// stops.
					DialogResult keepChoice = this.ShowMessageWithOptions(this.JoinFourStrings(Module.bx<string>(2471496623u), this.GetNewLine(), this.GetNewLine(), Module.bx<string>(612102474u)), Module.bx<string>(2441298818u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (keepChoice == DialogResult.No)
					{
						this.SetItemEnabled(this.ToolStripButton20, true);
						// Same script-and-log sequence as above, built through the wrapper
						// helpers. The try/finally disposes the writer even if a write throws.
						StreamWriter scriptWriter = this.CreateStreamWriter(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(1534565003u)), false);
						try
						{
							this.WriteTextLine(scriptWriter, this.JoinThreeStrings(Module.bu<string>(283033114u), this.GetStartupPath(), Module.bz<string>(1001318510u)));
							this.WriteTextLine(scriptWriter, this.JoinFourStrings(this.targetFolder, Module.bv<string>(1518781979u), this.GetStartupPath(), Module.bv<string>(3239717661u)));
							this.CloseWriter(scriptWriter);
						}
						finally
						{
							if (scriptWriter != null)
							{
								this.DisposeResource(scriptWriter);
							}
						}
						ProcessStartInfo startInfo = this.CreateProcessStartInfo();
						this.SetWindowStyle(startInfo, ProcessWindowStyle.Hidden);
						this.SetProcessFileName(startInfo, this.CombinePaths(this.GetStartupPath(), Module.bx<string>(3156868414u)));
						Process scriptProcess = Process.Start(startInfo);
						while (!File.Exists(Application.StartupPath + Module.bu<string>(771900680u)) && (scriptProcess == null || !scriptProcess.HasExited))
						{
							DateTime waitStart = DateTime.Now;
							TimeSpan waited = DateTime.Now.Subtract(waitStart);
							while (waited.Seconds < 2)
							{
								this.SleepThread(1);
								waited = DateTime.Now.Subtract(waitStart);
							}
						}
						while (this.IsFileLocked(new FileInfo(Application.StartupPath + Module.bx<string>(64588789u))) && (scriptProcess == null || !scriptProcess.HasExited))
						{
							DateTime waitStart = DateTime.Now;
							TimeSpan waited = DateTime.Now.Subtract(waitStart);
							while (waited.Seconds < 2)
							{
								Thread.Sleep(1);
								waited = DateTime.Now.Subtract(waitStart);
							}
						}
						using (StreamReader logReader = new StreamReader(Application.StartupPath + Module.bx<string>(64588789u)))
						{
							this.outputBox.Text += Environment.NewLine;
							this.outputBox.Text += Module.bv<string>(3549908141u);
							this.outputBox.Text = this.outputBox.Text + Environment.NewLine + logReader.ReadToEnd();
							logReader.Close();
						}
						return;
					}
					// Any result other than Yes or No, such as Cancel, ends the workflow here.
					if (keepChoice != DialogResult.Yes)
					{
						this.ToolStripButton20.Enabled = true;
						return;
					}
					// Yes empties the folder so the new download starts without the old contents.
					Directory.Delete(Application.StartupPath + Module.bz<string>(1001318510u), true);
					Directory.CreateDirectory(Application.StartupPath + Module.bw<string>(2235286985u));
				}
			}
			this.LoadConfig(Module.bu<string>(2818638061u));
			// If this preliminary download fails, an error box is shown and the main download is
			// never started.
			if (!this.TryDownloadToFile(Module.bz<string>(2361516682u), Module.bu<string>(2039000182u)))
			{
				MessageBox.Show(Module.bz<string>(228449863u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(2682645287u), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bu<string>(1188415568u));
				this.ToolStripButton20.Enabled = true;
				return;
			}
			this.LoadConfig(Module.bx<string>(3773311152u));
			WebClient client;
			// The client is stored in the field as well as the local, so the completion handlers
			// and the catch block can set the field back to null.
			this.webClient = client = new WebClient();
			using (client)
			{
				this.webClient.Credentials = new NetworkCredential(Module.bw<string>(70646331u), Module.bx<string>(749072369u));
				this.webClient.Headers.Add(Module.bx<string>(3981386873u), Module.bz<string>(4276888462u));
				this.webClient.Headers.Add(Module.bz<string>(1395712533u), userAgent);
				this.webClient.Headers.Add(Module.bv<string>(3872816709u), Module.bz<string>(2361516682u));
				// Both handlers are attached before DownloadFileAsync, so no progress or
				// completion event is missed.
				this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnDownloadFileCompleted4);
				this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.HandleDownloadProgress3);
				// The stopwatch starts immediately before the transfer, which gives
				// HandleDownloadProgress3 a nonzero elapsed time to divide by.
				this.stopwatch.Start();
				// The destination is the startup path, then a folder segment, then fileName2. The
				// completion handler uses the same pieces to find and delete a partial file.
				this.webClient.DownloadFileAsync(new Uri(this.sourceUrl2), Application.StartupPath + Module.bx<string>(4095421072u) + this.fileName2);
			}
		}
		catch (Exception exception)
		{
			// Clearing the field and re-enabling the button lets the user retry after a setup or
			// start failure.
			this.webClient = null;
			MessageBox.Show(exception.Message);
			this.ToolStripButton20.Enabled = true;
		}
	}

	/// <summary>
	/// Same speed, percent and megabyte calculation as ReportDownloadProgress3, applied to the
	/// download started by RunUpdateWorkflow with its own format strings.
	/// </summary>
	private void HandleDownloadProgress3(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel2.Text = string.Format(Module.bz<string>(3494427815u), (object)(this.GetBytesReceived(e) / 1024d / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
		this.bytesLabel2.Text = string.Format(Module.bv<string>(1849062456u), (object)(e.BytesReceived / 1024d / 1024d).ToString(Module.bx<string>(365678628u)), (object)(e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bv<string>(354771150u)));
	}

	/// <summary>
	/// Completion for the download started by RunUpdateWorkflow. On cancellation it also deletes
	/// the partially written file and re-enables ToolStripButton20. On success it runs
	/// ExtractEntries3 on a worker, and UpdateWorkerCompleted follows.
	/// </summary>
	private void OnDownloadFileCompleted4(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.stopwatch);
			this.webClient = null;
			if (this.IsCancelled(e) && !this.IsInternetAvailable())
			{
				this.ShowMessage(Module.bv<string>(4151641344u));
				// Removing the partial file keeps a later run from finding a half-written download
				// in the folder.
				if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(2447265794u), this.fileName2)))
				{
					this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(4095421072u), this.fileName2));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bv<string>(2727453637u));
				this.SetControlText(this.speedLabel2, Module.bv<string>(2976502188u));
				this.SetControlText(this.percentLabel2, Module.bz<string>(2327165145u));
				this.SetControlText(this.messageLabel, "");
				this.SetItemEnabled(this.ToolStripButton20, true);
			}
			else if (this.IsCancelled(e) && this.IsInternetAvailable())
			{
				this.ShowMessage(Module.bv<string>(236968127u));
				if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(2447265794u), this.fileName2)))
				{
					this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(2447265794u), this.fileName2));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bx<string>(2184809037u));
				this.SetControlText(this.speedLabel2, Module.bw<string>(984818023u));
				this.SetControlText(this.percentLabel2, Module.bw<string>(3635302000u));
				this.SetControlText(this.messageLabel, "");
				this.SetItemEnabled(this.ToolStripButton20, true);
			}
			else if (!this.IsCancelled(e))
			{
				// The worker's handlers are attached before it starts, so UpdateWorkerCompleted
				// runs when extraction finishes.
				BackgroundWorker worker = this.CreateBackgroundWorker();
				this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractEntries3));
				this.AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.UpdateWorkerCompleted));
				this.StartWorkerAsync(worker);
			}
		}
		catch (Exception ex)
		{
			// Any exception here re-enables ToolStripButton20, so the workflow can be started
			// again.
			this.webClient = null;
			this.ShowMessage(this.GetExceptionMessage(ex));
			this.SetItemEnabled(this.ToolStripButton20, true);
		}
	}
}
