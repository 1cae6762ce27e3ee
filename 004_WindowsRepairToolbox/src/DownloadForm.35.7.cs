/*
 * Downloads a zip archive to a path under the application's startup folder with WebClient, showing
 * speed, percentage and megabytes on the form as bytes arrive. When a download finishes, the
 * completion handler checks the saved file's length against totalBytes, which the progress
 * handlers last recorded. A match leads to extracting every entry, appending a time-stamped line
 * to a log and moving to the next stage. A mismatch is retried, counted in GammaValue or
 * BacklightValue. The stages are chosen by checkboxes: AlertPopupCheck leads to StartDownload7,
 * AlertSoundCheck to StartFallbackDownload, and otherwise RunInstallTask runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	private void OnUpdateCheckCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Resets the stopwatch so the next download's speed figure is measured from zero
			// elapsed time rather than adding this one's.
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			// A cancelled download is split by connectivity only to pick the message; both
			// branches remove the partly written file when it exists.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bu<string>(3178467489u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3166235470u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3268612200u), fileName));
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bu<string>(4141330352u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1298266515u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1298266515u), fileName));
				}
			}
			// The labels are reset whether or not the download was cancelled, so the form never
			// keeps stale progress text.
			SetControlText(bytesLabel, Module.bv<string>(2914444656u));
			SetControlText(speedLabel, Module.bu<string>(3038667837u));
			SetControlText(percentLabel, Module.bt<string>(1241430882u));
			SetControlText(statusGroup, Module.bu<string>(4289903683u));
			// After a cancellation nothing is checked, extracted or logged.
			if (IsCancelled(e))
			{
				return;
			}
			// totalBytes holds the size from the last progress event, so a short file counts as
			// incomplete. For example, 10,485,760 reported but 9,000,000 on disk takes the retry
			// path.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3166235470u), fileName))) != totalBytes)
			{
				// With the counter at 0, the first and second mismatches take this branch (0→1,
				// 1→2). The third shows the error and resets the counter to 0.
				if (GammaValue < 2)
				{
					GammaValue++;
					if (File.Exists(Application.StartupPath + Module.bv<string>(3166235470u) + fileName))
					{
						File.Delete(Application.StartupPath + Module.bt<string>(1355780176u) + fileName);
					}
					statusGroup.Text = Module.bv<string>(2976474610u);
					KillRunningProcesses();
				}
				else
				{
					MessageBox.Show(Module.bu<string>(357327888u), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					GammaValue = 0;
					progressBar.Value = 0;
					bytesLabel.Text = Module.bw<string>(1266035449u);
					speedLabel.Text = Module.bu<string>(3038667837u);
					percentLabel.Text = Module.bt<string>(1241430882u);
					statusGroup.Text = Module.bw<string>(614929758u);
					// After giving up, the controls return to their starting state so the user can
					// begin again.
					InitializeControls();
				}
				return;
			}
			string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3268612200u), fileName);
			string targetDir = ConcatText(GetStartupPath(), Module.bu<string>(1794784505u));
			// Every entry of the archive is extracted into targetDir, one at a time.
			using (ZipFile archive = OpenZipFile(archivePath))
			{
				using (IEnumerator<ZipEntry> entries = GetZipEntries(archive))
				{
					while (MoveToNextItem(entries))
					{
						ExtractZipEntry(entries.Current, targetDir);
					}
				}
			}
			// The second argument true appends, so each run adds lines to the log instead of
			// replacing it.
			using (StreamWriter log = CreateStreamWriter(ConcatText(GetStartupPath(), Module.bs<string>(1130669823u)), true))
			{
				log.WriteLine(Module.bu<string>(4266816468u), DateTime.Now.ToShortTimeString());
				log.WriteLine("");
				log.Close();
			}
			// Only a complete, extracted archive reaches the next stage.
			StartDownload7();
		}
		catch (Exception ex)
		{
			// Any failure, including a bad archive or a log write, shows its message and resets
			// the controls rather than continuing the chain.
			MessageBox.Show(ex.Message);
			InitializeControls();
		}
	}

	/// <summary>
	/// Starts this stage only when AlertPopupCheck is ticked; otherwise it passes straight to the
	/// fallback download or the install task. This is also the re-entry point for retries from
	/// OnDownloadCompleted31.
	/// </summary>
	private void StartDownload7()
	{
		if (IsCheckBoxChecked(AlertPopupCheck))
		{
			try
			{
				LoadConfigXml(Module.bt<string>(547843083u));
				if (AreStringsDifferent(GetControlText(statusGroup), Module.bu<string>(1691747423u)))
				{
					SetControlText(statusGroup, Module.bv<string>(1336316862u));
				}
				using (StreamWriter log = CreateStreamWriter(ConcatText(GetStartupPath(), Module.bw<string>(10325059u)), true))
				{
					log.WriteLine(Module.bs<string>(1478879996u), DateTime.Now.ToShortTimeString());
					log.Close();
				}
				using (WebClient client = webClient = new WebClient())
				{
					// Both handlers are attached and the stopwatch started before
					// DownloadFileAsync, so the first progress event already has a running clock.
					webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted31);
					webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged26);
					stopwatch.Start();
					webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.bv<string>(1543036857u) + fileName);
				}
			}
			catch (Exception ex)
			{
				// Clearing the field on failure leaves no half-started client for other code to
				// use.
				webClient = null;
				MessageBox.Show(ex.Message);
				InitializeControls();
			}
		}
		else if (AlertSoundCheck.Checked)
		{
			StartFallbackDownload();
		}
		else
		{
			RunInstallTask();
		}
	}

	private void OnDownloadProgressChanged26(object sender, DownloadProgressChangedEventArgs e)
	{
		// Average speed in KB/s is total bytes divided by elapsed seconds. For example, 2,097,152
		// bytes after 4 s gives 2048 / 4 = 512. With zero elapsed seconds the double division
		// yields Infinity rather than throwing.
		speedLabel.Text = string.Format(Module.bt<string>(3730659438u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bs<string>(1934975668u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bw<string>(4010623490u);
		// Bytes are shown in megabytes. For example, 5,242,880 of 10,485,760 bytes gives 5 and 10.
		bytesLabel.Text = string.Format(Module.bs<string>(135154892u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bs<string>(4049677594u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bs<string>(4049677594u)));
		// Stored on every event, so the completion handler compares against the latest reported
		// total.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Follows the same steps as the earlier completion handler but uses BacklightValue. A mismatch
	/// restarts StartDownload7, and success moves on to the AlertSoundCheck stage or the install
	/// task.
	/// </summary>
	private void OnDownloadCompleted31(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bs<string>(1656933268u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(367269209u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3040966738u), fileName));
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bw<string>(3444269899u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3040966738u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3040966738u), fileName));
				}
			}
			SetControlText(bytesLabel, Module.bw<string>(1266035449u));
			SetControlText(speedLabel, Module.bu<string>(3038667837u));
			SetControlText(percentLabel, Module.bv<string>(3087092840u));
			SetControlText(statusGroup, Module.bv<string>(1932182709u));
			if (IsCancelled(e))
			{
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3040966738u), fileName))) != totalBytes)
			{
				if (BacklightValue < 2)
				{
					BacklightValue++;
					if (File.Exists(Application.StartupPath + Module.bs<string>(812718434u) + fileName))
					{
						File.Delete(Application.StartupPath + Module.bw<string>(3040966738u) + fileName);
					}
					statusGroup.Text = Module.bu<string>(1691747423u);
					// The retry goes back through StartDownload7, which checks AlertPopupCheck
					// again before downloading.
					StartDownload7();
				}
				else
				{
					MessageBox.Show(Module.bw<string>(416954091u), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					BacklightValue = 0;
					progressBar.Value = 0;
					bytesLabel.Text = Module.bu<string>(542910478u);
					speedLabel.Text = Module.bu<string>(3038667837u);
					percentLabel.Text = Module.bv<string>(3087092840u);
					statusGroup.Text = Module.bu<string>(4289903683u);
					InitializeControls();
				}
				return;
			}
			string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bu<string>(949417063u), fileName);
			string targetDir = ConcatText(GetStartupPath(), Module.bu<string>(2528094497u));
			using (ZipFile archive = OpenZipFile(archivePath))
			{
				using (IEnumerator<ZipEntry> entries = GetZipEntries(archive))
				{
					while (MoveToNextItem(entries))
					{
						ExtractZipEntry(entries.Current, targetDir);
					}
				}
			}
			using (StreamWriter log = CreateStreamWriter(ConcatText(GetStartupPath(), Module.bt<string>(2520970272u)), true))
			{
				log.WriteLine(Module.bt<string>(1874728238u), DateTime.Now.ToShortTimeString());
				log.WriteLine("");
				log.Close();
			}
			// Chooses the next stage after a successful extraction, matching the else branches of
			// StartDownload7.
			if (AlertSoundCheck.Checked)
			{
				StartFallbackDownload();
			}
			else
			{
				RunInstallTask();
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
			InitializeControls();
		}
	}

	/// <summary>
	/// Runs the same setup as StartDownload7 without a checkbox check of its own. Its completion is
	/// handled by OnUnzipCompleted.
	/// </summary>
	private void StartFallbackDownload()
	{
		try
		{
			LoadConfigXml(Module.bv<string>(3684026481u));
			if (AreStringsDifferent(GetControlText(statusGroup), Module.bw<string>(2887794935u)))
			{
				SetControlText(statusGroup, Module.bu<string>(2026541525u));
			}
			using (StreamWriter log = CreateStreamWriter(ConcatText(GetStartupPath(), Module.bw<string>(10325059u)), true))
			{
				log.WriteLine(Module.bw<string>(1443089448u), DateTime.Now.ToShortTimeString());
				log.Close();
			}
			using (WebClient client = webClient = new WebClient())
			{
				webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnUnzipCompleted);
				webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnFallbackProgressChanged);
				stopwatch.Start();
				webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.bv<string>(4097312930u) + fileName);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			MessageBox.Show(ex.Message);
			InitializeControls();
		}
	}

	/// <summary>
	/// Performs the same speed, percentage and megabyte calculation as OnDownloadProgressChanged26
	/// for the fallback download. It also updates totalBytes for its completion check.
	/// </summary>
	private void OnFallbackProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bt<string>(3730659438u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(4173042220u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bt<string>(1135621673u);
		bytesLabel.Text = string.Format(Module.bw<string>(1893890644u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bw<string>(2619968794u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
