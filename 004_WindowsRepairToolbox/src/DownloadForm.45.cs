/*
 * Runs a file download and its follow-up work from a WinForms form. StartUpdate4 asks the user to
 * confirm, then checks a download folder under the startup path. It may reuse a file already
 * there: it writes a script, runs it hidden and appends the log it produces to Editor. Otherwise
 * it clears the folder, posts form data and starts an asynchronous WebClient download. The
 * progress handlers share the stopwatch with the download start. The completion handler resets the
 * stopwatch and webClient, then either reports a cancellation or hands extraction to a
 * BackgroundWorker. When isBusy2 is set, several branches skip prompts and click
 * UnderlineToolButton or call ResetInterface.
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
	/// Speed is bytes received, divided by 1024, divided by the stopwatch's elapsed seconds. For
	/// example, 2,048,000 bytes after 4 seconds shows 500. At zero elapsed seconds the double
	/// division gives infinity rather than throwing.
	/// </summary>
	private void ReportDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bt<string>(1539050991u), ((double)GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bs<string>(2098618993u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bs<string>(67003243u);
		// Both sizes are shown in megabytes. For example, 5,242,880 bytes becomes 5 before
		// formatting.
		statusLabel.Text = string.Format(Module.bv<string>(3414419902u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bv<string>(749163905u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bu<string>(2946098334u)));
	}

	private void HandleDownloadCompleted6(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Resetting the stopwatch makes the next download's speed figure start from zero, not
			// from this run's total.
			ResetStopwatch(stopwatch);
			webClient = null;
			// A cancel with no reachable internet is reported with an error icon. A cancel while
			// online uses an information icon. Both branches then clear the labels the same way.
			if (IsAsyncCancelled(e) && !CanReachInternet())
			{
				ShowMessage(Module.bs<string>(3501402624u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bt<string>(2800523112u));
				SetControlText(speedLabel, Module.bs<string>(42642713u));
				SetControlText(percentLabel, Module.bt<string>(1729317903u));
				SetControlText(messageLabel, "");
				// The interface is only reset in busy mode. Interactive use just gets the labels
				// cleared.
				if (isBusy2)
				{
					ResetInterface();
				}
				// Re-enabling BoldToolButton lets the user start again after a cancel.
				SetToolStripItemEnabled(BoldToolButton, true);
			}
			else if (IsAsyncCancelled(e) && CanReachInternet())
			{
				ShowMessage(Module.bv<string>(3242045647u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bs<string>(360872741u));
				SetControlText(speedLabel, Module.bv<string>(2992627556u));
				SetControlText(percentLabel, Module.bv<string>(3663837993u));
				SetControlText(messageLabel, "");
				if (isBusy2)
				{
					ResetInterface();
				}
				SetToolStripItemEnabled(BoldToolButton, true);
			}
			else if (!IsAsyncCancelled(e))
			{
				if (e.Error != null)
				{
					// Rethrowing the download error sends a failed download into the catch below,
					// which shows the message and restores the buttons.
					throw e.Error;
				}
				BackgroundWorker worker = CreateWorker();
				// The DoWork delegate is created once and kept in a static cache field, so later
				// downloads reuse the same handler.
				AddDoWorkHandler(worker, HandlerCache.WorkHandler26 ?? (HandlerCache.WorkHandler26 = HandlerCache.Instance.ExtractAndMoveArchive));
				AddWorkerCompletedHandler(worker, OnPatchCompleted);
				// Extraction runs off the UI thread. OnPatchCompleted continues the flow when it
				// finishes.
				StartWorker(worker);
			}
		}
		catch (Exception ex)
		{
			// Clearing webClient here as well means a failed completion leaves no client reference
			// behind.
			webClient = null;
			ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetToolStripItemEnabled(BoldToolButton, true);
			if (isBusy2)
			{
				ResetInterface();
			}
		}
	}

	private void StartUpdate4(object sender, EventArgs e)
	{
		// The confirmation only appears when not in busy mode. confirmPending stays true after OK,
		// so later calls skip the prompt.
		if (!isBusy2 && !confirmPending)
		{
			confirmPending = true;
			if (ShowMessage(ConcatFourStrings(Module.bu<string>(3946742332u), GetNewLine(), GetNewLine(), Module.bu<string>(382894114u)), Module.bu<string>(3307025459u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
			{
				// Clearing the flag on Cancel makes the next click ask again.
				confirmPending = false;
				return;
			}
		}
		try
		{
			// A download already in progress blocks a second start.
			if (IsClientActive())
			{
				ShowMessage(Module.bs<string>(2112275977u), Module.bv<string>(1573162846u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadGlobalSetting(Module.bv<string>(2902493809u));
			// In busy mode a matching installPath skips the whole download and passes control to
			// UnderlineToolButton.
			if (isBusy2 && StringsEqual(installPath, Module.bw<string>(386617025u)))
			{
				ClickToolStripItem(UnderlineToolButton);
				return;
			}
			// ItalicToolButton stays disabled while the update runs. Each early return after this
			// point, and the catch, re-enables it.
			SetToolStripItemEnabled(ItalicToolButton, false);
			// A missing folder is created and the flow falls through to a fresh download.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(2693186481u))))
			{
				CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(3668494675u)));
			}
			else
			{
				LoadSettingsFromXml(Module.bt<string>(3330821156u));
				// If the folder exists but lacks fileName, it is wiped and recreated so the
				// download starts from an empty folder.
				if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1738496397u), fileName)))
				{
					Directory.Delete(Application.StartupPath + Module.bw<string>(1994669386u), true);
					Directory.CreateDirectory(Application.StartupPath + Module.bt<string>(157162412u));
				}
				else if (!IsRemoteSizeLargerPosted(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2960433792u), fileName), downloadUrl, Module.bw<string>(488979094u), Module.bu<string>(2480413853u), Module.bt<string>(3100597361u)))
				{
					// Reached when IsRemoteSizeLargerPosted returns false for the existing file.
					// The local copy is then processed instead of downloaded again.
					ItalicToolButton.Enabled = true;
					if (isBusy2)
					{
						UnderlineToolButton.PerformClick();
						return;
					}
					// The script has two lines: a command with the folder path, then fileName
					// combined with the startup path.
					StreamWriter scriptWriter = new StreamWriter(Application.StartupPath + Module.bv<string>(3278815275u), false);
					try
					{
						scriptWriter.WriteLine(Module.bw<string>(2601878283u) + Application.StartupPath + Module.bt<string>(157162412u));
						scriptWriter.WriteLine(fileName + Module.bv<string>(3700607621u) + Application.StartupPath + Module.bw<string>(4234455005u));
						scriptWriter.Close();
					}
					finally
					{
						if (scriptWriter != null)
						{
							((IDisposable)scriptWriter).Dispose();
						}
					}
					Process scriptProcess = Process.Start(new ProcessStartInfo
					{
						WindowStyle = ProcessWindowStyle.Hidden,
						FileName = Application.StartupPath + Module.bt<string>(2730209997u)
					});
					// Polls in roughly 2-second slices, pumping UI events, until the output file
					// appears. Polling also stops if the process has exited. A null process keeps
					// the loop waiting for the file alone.
					while (!File.Exists(Application.StartupPath + Module.bu<string>(1018323540u)) && (scriptProcess == null || !scriptProcess.HasExited))
					{
						DateTime waitStart = DateTime.Now;
						DateTime now = DateTime.Now;
						TimeSpan elapsed = now.Subtract(waitStart);
						while (elapsed.Seconds < 2)
						{
							Application.DoEvents();
							Thread.Sleep(1);
							now = DateTime.Now;
							elapsed = now.Subtract(waitStart);
						}
					}
					// If the process exited without writing the file, the throw lands in the catch
					// below, which shows the path as the error.
					if (!File.Exists(Application.StartupPath + Module.bu<string>(1018323540u)))
					{
						throw new FileNotFoundException(Application.StartupPath + Module.bu<string>(1018323540u));
					}
					// Waits until the file is no longer locked, so the read does not collide with
					// the process still writing it.
					while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bu<string>(1018323540u))))
					{
						DateTime waitStart = DateTime.Now;
						DateTime now = DateTime.Now;
						TimeSpan elapsed = now.Subtract(waitStart);
						while (elapsed.Seconds < 2)
						{
							Application.DoEvents();
							Thread.Sleep(1);
							now = DateTime.Now;
							elapsed = now.Subtract(waitStart);
						}
					}
					// The log is appended to Editor after a newline and a heading line, keeping
					// earlier text.
					StreamReader logReader = new StreamReader(Application.StartupPath + Module.bt<string>(2920476909u));
					try
					{
						Editor.Text += Environment.NewLine;
						Editor.Text += Module.bw<string>(3732558241u);
						Editor.Text = Editor.Text + Environment.NewLine + logReader.ReadToEnd();
						logReader.Close();
					}
					finally
					{
						if (logReader != null)
						{
							((IDisposable)logReader).Dispose();
						}
					}
					return;
				}
				else if (isBusy2 || isPaused)
				{
					// In busy or paused mode the existing folder is discarded without asking, and
					// a fresh download follows.
					Directory.Delete(Application.StartupPath + Module.bu<string>(3668494675u), true);
					Directory.CreateDirectory(Application.StartupPath + Module.bs<string>(2693186481u));
				}
				else
				{
					// No reuses the existing file through the script. Yes deletes the folder and
					// downloads again. Cancel re-enables the button and stops.
					DialogResult answer = ShowMessage(ConcatFourStrings(Module.bu<string>(3128952025u), GetNewLine(), GetNewLine(), Module.bs<string>(1843444283u)), Module.bs<string>(321378508u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetToolStripItemEnabled(ItalicToolButton, true);
						StreamWriter writer = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bs<string>(1378495972u)), false);
						try
						{
							WriteTextLine(writer, ConcatThreeStrings(Module.bt<string>(342860329u), GetStartupPath(), Module.bu<string>(3668494675u)));
							WriteTextLine(writer, ConcatFourStrings(fileName, Module.bv<string>(3700607621u), GetStartupPath(), Module.bs<string>(3208887674u)));
							CloseTextWriter(writer);
						}
						finally
						{
							if (writer != null)
							{
								DisposeObject(writer);
							}
						}
						ProcessStartInfo processStartInfo = CreateProcessStartInfo();
						SetProcessWindowStyle(processStartInfo, ProcessWindowStyle.Hidden);
						SetProcessFileName(processStartInfo, ConcatStrings(GetStartupPath(), Module.bu<string>(3576993908u)));
						StartProcess(processStartInfo);
						// Unlike the earlier wait, this loop has no process-exit check. It only
						// ends once the output file exists.
						while (!File.Exists(Application.StartupPath + Module.bv<string>(3892567627u)))
						{
							DateTime waitStart = DateTime.Now;
							DateTime now = DateTime.Now;
							TimeSpan elapsed = now.Subtract(waitStart);
							while (elapsed.Seconds < 2)
							{
								ProcessEvents();
								SleepThread(1);
								now = DateTime.Now;
								elapsed = now.Subtract(waitStart);
							}
						}
						while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bv<string>(3892567627u))))
						{
							DateTime waitStart = DateTime.Now;
							DateTime now = DateTime.Now;
							TimeSpan elapsed = now.Subtract(waitStart);
							while (elapsed.Seconds < 2)
							{
								Application.DoEvents();
								Thread.Sleep(1);
								now = DateTime.Now;
								elapsed = now.Subtract(waitStart);
							}
						}
						// Same log append as the other reuse path, read from this branch's output
						// file.
						StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bw<string>(1975919567u));
						try
						{
							Editor.Text += Environment.NewLine;
							Editor.Text += Module.bw<string>(3732558241u);
							Editor.Text = Editor.Text + Environment.NewLine + streamReader.ReadToEnd();
							streamReader.Close();
						}
						finally
						{
							if (streamReader != null)
							{
								((IDisposable)streamReader).Dispose();
							}
						}
						return;
					}
					if (answer != DialogResult.Yes)
					{
						ItalicToolButton.Enabled = true;
						return;
					}
					// After Yes, the folder is recreated empty so the download writes into a clean
					// directory.
					Directory.Delete(Application.StartupPath + Module.bs<string>(2693186481u), true);
					Directory.CreateDirectory(Application.StartupPath + Module.bu<string>(3668494675u));
				}
			}
			LoadSettingsFromXml(Module.bt<string>(3330821156u));
			// If PostFormData fails, busy mode records a line in logText and moves on through
			// UnderlineToolButton. Interactive mode shows an error box instead.
			if (!PostFormData(Module.bw<string>(488979094u), Module.bu<string>(195802257u)))
			{
				if (isBusy2)
				{
					ItalicToolButton.Enabled = true;
					logText = logText + Module.bw<string>(1474022803u) + Environment.NewLine;
					UnderlineToolButton.PerformClick();
				}
				else
				{
					MessageBox.Show(Module.bw<string>(1867796910u) + Environment.NewLine + Environment.NewLine + Module.bs<string>(1794045949u), Module.bu<string>(1940329112u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bw<string>(2130238560u));
					ItalicToolButton.Enabled = true;
				}
				return;
			}
			LoadSettingsFromXml(Module.bs<string>(2056726425u));
			// The using statement assigns the webClient field, so the completion handler and the
			// catch see the same instance.
			using (webClient = new WebClient())
			{
				webClient.Credentials = new NetworkCredential(Module.bw<string>(287065480u), Module.bt<string>(3100597361u));
				webClient.Headers.Add(Module.bw<string>(1462529535u), Module.bu<string>(568606103u));
				webClient.Headers.Add(Module.bu<string>(2579011084u), requestHeaderValue);
				webClient.Headers.Add(Module.bu<string>(111693640u), Module.bs<string>(1102036341u));
				// Completion goes to OnWorkCompleted3 and progress to RefreshDownloadProgress.
				// Both are attached before the download starts.
				webClient.DownloadFileCompleted += OnWorkCompleted3;
				webClient.DownloadProgressChanged += RefreshDownloadProgress;
				// The stopwatch starts right before the async call, so the speed in
				// RefreshDownloadProgress measures only this download.
				stopwatch.Start();
				webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bt<string>(1568944562u));
			}
		}
		catch (Exception ex)
		{
			// Any exception before or during setup clears webClient, resets busy mode, shows the
			// message and re-enables ItalicToolButton.
			webClient = null;
			if (isBusy2)
			{
				ResetInterface();
			}
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ItalicToolButton.Enabled = true;
		}
	}

	/// <summary>
	/// Same calculation as ReportDownloadProgress: KB per second from the shared stopwatch, plus
	/// percent and megabyte totals. Only the format strings differ.
	/// </summary>
	private void RefreshDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bu<string>(2306430742u), ((double)GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(990786988u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bs<string>(67003243u);
		statusLabel.Text = string.Format(Module.bs<string>(3143678363u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bw<string>(975062149u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bu<string>(2946098334u)));
	}
}
