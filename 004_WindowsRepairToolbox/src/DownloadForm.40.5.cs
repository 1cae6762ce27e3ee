/*
 * Drives a chain of file downloads for the form. Each step starts an asynchronous WebClient
 * download into the application's startup folder. A progress handler updates the speed, percent
 * and size labels and stores the expected byte count in the shared totalBytes field. A completion
 * handler then compares the saved file's length with that count, deleting the file and rerunning
 * its step on a mismatch, with a per-step counter limiting the retries. Successful steps write a
 * timestamped line to a file in the startup folder and pass control to the next step. Exceptions
 * are shown in a message box, and ResetControlStates restores the controls.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler for the download whose file name is ValueText13: it handles cancellation,
	/// verifies the file size and retries through StartUpdateCheck, or on success starts the
	/// background cleanup.
	/// </summary>
	private void OnInstallerCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.stopwatch);
			// On cancellation the message and icon depend on connectivity, but both branches
			// delete the partial file, re-enable the start button and reset the progress labels,
			// so the user can start again.
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.bz<string>(3711818974u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cc<string>(3173103776u), this.ValueText13)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.ca<string>(638395312u), this.ValueText13));
					}
					SetControlEnabled(this.startButton4, true);
					SetProgressValue(this.progressBar, 0);
					SetControlText(this.bytesLabel, Module.cc<string>(1005658685u));
					SetControlText(this.speedLabel, Module.cb<string>(2527160718u));
					SetControlText(this.percentLabel, Module.ca<string>(561648115u));
					SetControlText(this.statusGroup, Module.bx<string>(1352744979u));
				}
				else
				{
					ShowMessageBox(Module.ca<string>(4288562797u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cb<string>(4207629404u), this.ValueText13)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.cb<string>(4207629404u), this.ValueText13));
					}
					SetControlEnabled(this.startButton4, true);
					SetProgressValue(this.progressBar, 0);
					SetControlText(this.bytesLabel, Module.cb<string>(2179062197u));
					SetControlText(this.speedLabel, Module.ca<string>(1615238766u));
					SetControlText(this.percentLabel, Module.bz<string>(2692730507u));
					SetControlText(this.statusGroup, Module.cb<string>(3599878938u));
				}
				return;
			}
			// Compares against totalBytes, which every progress event overwrites, so it holds the
			// total reported by the most recent event. Unlike OnDownloadFinished3, there is no
			// guard for a negative total here.
			if (GetFileSize(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1608176889u), this.ValueText13))) != this.totalBytes)
			{
				// Retry trace: with Counter74 at 0, a mismatch raises it to 1 and retries, and at
				// 1 it goes to 2 and retries again. A third mismatch at 2 shows the error and
				// resets the counter to 0, allowing three attempts in all.
				if (this.Counter74 >= 2)
				{
					MessageBox.Show(Module.cb<string>(3305385530u), Module.cb<string>(4173034325u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					this.Counter74 = 0;
					this.startButton4.Enabled = true;
					this.progressBar.Value = 0;
					this.bytesLabel.Text = Module.bx<string>(4005143116u);
					this.speedLabel.Text = Module.ca<string>(1615238766u);
					this.percentLabel.Text = Module.ca<string>(561648115u);
					this.statusGroup.Text = Module.bx<string>(1352744979u);
					this.ResetControlStates();
				}
				else
				{
					this.Counter74++;
					if (File.Exists(Application.StartupPath + Module.bx<string>(1608176889u) + this.ValueText13))
					{
						File.Delete(Application.StartupPath + Module.cb<string>(4207629404u) + this.ValueText13);
					}
					this.statusGroup.Text = Module.ca<string>(964633850u);
					this.StartUpdateCheck();
				}
				return;
			}
			// Reached only when the file length equals totalBytes; the bar is forced to 100
			// because the last progress event may not have reported it.
			SetProgressValue(this.progressBar, 100);
			SetControlText(this.statusGroup, Module.cc<string>(3420485043u));
			using (StreamWriter streamWriter = CreateStreamWriter(JoinPaths(GetStartupPath(), Module.ca<string>(2238288523u)), true))
			{
				streamWriter.WriteLine(Module.bx<string>(3751448915u), DateTime.Now.ToShortTimeString());
				streamWriter.Close();
			}
			// The cleanup runs off the UI thread, and its result arrives in OnCleanupCompleted6.
			BackgroundWorker backgroundWorker = new BackgroundWorker();
			backgroundWorker.DoWork += this.CleanupWork;
			backgroundWorker.RunWorkerCompleted += this.OnCleanupCompleted6;
			backgroundWorker.RunWorkerAsync();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.ResetControlStates();
		}
	}

	/// <summary>
	/// Starts the download step into targetPath when DeleteAfterCheckBox is checked; otherwise it
	/// skips straight to the step that follows it.
	/// </summary>
	private void StartDownload7()
	{
		try
		{
			if (IsChecked(this.DeleteAfterCheckBox))
			{
				// The status text is replaced only when it differs from the compared value.
				if (AreDifferent(GetControlText(this.statusGroup), Module.cb<string>(1964580149u)))
				{
					SetControlText(this.statusGroup, Module.cc<string>(2960430530u));
				}
				using (StreamWriter streamWriter = CreateStreamWriter(JoinPaths(GetStartupPath(), Module.bz<string>(506596227u)), true))
				{
					streamWriter.WriteLine(Module.bx<string>(3554906555u), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				this.LoadConfig(Module.bx<string>(1443480059u));
				using (this.webClient = new WebClient())
				{
					this.webClient.DownloadFileCompleted += this.OnDownloadFinished3;
					this.webClient.DownloadProgressChanged += this.OnDownloadProgress12;
					this.stopwatch.Start();
					// DownloadFileAsync returns at once. The outcome arrives in
					// OnDownloadFinished3, which can call this method again to retry.
					this.webClient.DownloadFileAsync(new Uri(this.sourceUrl), Application.StartupPath + Module.bx<string>(3566137547u) + this.targetPath);
					return;
				}
			}
			// Same choice OnDownloadFinished3 makes after a verified download, so skipping this
			// step leads to the same next step.
			if (this.CleanupCheckBox.Checked)
			{
				this.CloseProcessesAndDownload();
			}
			else
			{
				this.StartDownload8();
			}
		}
		catch (Exception ex)
		{
			// Clears the field so it no longer refers to the client whose setup failed.
			this.webClient = null;
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.ResetControlStates();
		}
	}

	private void OnDownloadProgress12(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s is received bytes over elapsed seconds. For example, 2,048,000 bytes after
		// 4 s gives 2000 / 4 = 500. At zero elapsed time the double division gives infinity or NaN
		// rather than throwing.
		this.speedLabel.Text = string.Format(Module.ca<string>(74200193u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.cc<string>(2156875135u)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.cb<string>(1807859226u);
		this.bytesLabel.Text = string.Format(Module.cc<string>(3330370038u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bx<string>(815504809u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ca<string>(2747524224u)));
		// Saved for the completion handler's size check.
		this.totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Completion handler for the targetPath download: it resets the stopwatch and bar, handles
	/// cancellation, verifies the size with up to two retries via StartDownload7, then logs and
	/// moves to the next step.
	/// </summary>
	private void OnDownloadFinished3(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.stopwatch);
			SetProgressValue(this.progressBar, 0);
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.ca<string>(2018262226u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cc<string>(3774466606u), this.targetPath)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(818620062u), this.targetPath));
					}
				}
				else
				{
					ShowMessageBox(Module.cb<string>(1057995475u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.ca<string>(85621778u), this.targetPath)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(818620062u), this.targetPath));
					}
				}
			}
			// The labels are reset whether the download was cancelled or finished.
			SetControlText(this.bytesLabel, Module.cb<string>(2179062197u));
			SetControlText(this.speedLabel, Module.cb<string>(2527160718u));
			SetControlText(this.percentLabel, Module.ca<string>(561648115u));
			SetControlText(this.statusGroup, Module.cb<string>(3599878938u));
			if (IsCancelled(e))
			{
				return;
			}
			// A negative totalBytes skips the size check entirely and counts as success.
			if (this.totalBytes >= 0 && GetFileSize(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3566137547u), this.targetPath))) != this.totalBytes)
			{
				// Counter75 follows the same count as Counter74: two retries, then the error on
				// the third mismatch and a reset to 0.
				if (this.Counter75 >= 2)
				{
					MessageBox.Show(Module.bx<string>(3082317747u), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					this.Counter75 = 0;
					this.progressBar.Value = 0;
					this.bytesLabel.Text = Module.cc<string>(1005658685u);
					this.speedLabel.Text = Module.bz<string>(2578376930u);
					this.percentLabel.Text = Module.ca<string>(561648115u);
					this.statusGroup.Text = Module.bx<string>(1352744979u);
					this.ResetControlStates();
				}
				else
				{
					this.Counter75++;
					if (File.Exists(Application.StartupPath + Module.ca<string>(85621778u) + this.targetPath))
					{
						File.Delete(Application.StartupPath + Module.bz<string>(818620062u) + this.targetPath);
					}
					this.statusGroup.Text = Module.bz<string>(3829117283u);
					this.StartDownload7();
				}
				return;
			}
			// The success entry is followed by an empty line.
			using (StreamWriter streamWriter = CreateStreamWriter(JoinPaths(GetStartupPath(), Module.ca<string>(2238288523u)), true))
			{
				streamWriter.WriteLine(Module.cb<string>(2160052163u), DateTime.Now.ToShortTimeString());
				streamWriter.WriteLine("");
				streamWriter.Close();
			}
			if (this.CleanupCheckBox.Checked)
			{
				this.CloseProcessesAndDownload();
			}
			else
			{
				this.StartDownload8();
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.ResetControlStates();
		}
	}

	/// <summary>
	/// Loads settings, ends the named processes, then downloads into fileName, with
	/// OnVerifyCompleted handling the result.
	/// </summary>
	private void CloseProcessesAndDownload()
	{
		try
		{
			this.LoadConfig(Module.bx<string>(2799658922u));
			Process[] processName = this.GetProcessesNamed(Module.bz<string>(3506369957u));
			// Every process in the returned array is killed before the download starts; an empty
			// array simply skips the loop.
			for (int i = 0; i < processName.Length; i++)
			{
				this.KillProcess(processName[i]);
			}
			if (this.AreDifferent(this.GetControlText(this.statusGroup), Module.cc<string>(2745334550u)))
			{
				this.SetControlText(this.statusGroup, Module.bz<string>(2533923717u));
			}
			using (StreamWriter streamWriter = CreateStreamWriter(JoinPaths(GetStartupPath(), Module.cc<string>(2853672285u)), true))
			{
				streamWriter.WriteLine(Module.bx<string>(286651304u), DateTime.Now.ToShortTimeString());
				streamWriter.Close();
			}
			using (this.webClient = new WebClient())
			{
				this.webClient.DownloadFileCompleted += this.OnVerifyCompleted;
				this.webClient.DownloadProgressChanged += this.OnArchiveDownloadProgress;
				this.stopwatch.Start();
				// Progress for this download goes to OnArchiveDownloadProgress, which also updates
				// totalBytes for the size check.
				this.webClient.DownloadFileAsync(new Uri(this.sourceUrl), Application.StartupPath + Module.bz<string>(4088231568u) + this.fileName);
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.ResetControlStates();
		}
	}

	/// <summary>
	/// Uses the same KB/s and MB arithmetic as OnDownloadProgress12 and likewise overwrites
	/// totalBytes on each event.
	/// </summary>
	private void OnArchiveDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format(Module.cb<string>(2025519879u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.ca<string>(2760503897u)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.cc<string>(2782623254u);
		this.bytesLabel.Text = string.Format(Module.ca<string>(1857052842u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848u)));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
