/*
 * Finishes one file download and starts another, driving the download window's labels, progress
 * bar and buttons. OnInstallClicked checks state, prepares a folder under the startup path, and
 * either runs an existing installer or starts an asynchronous WebClient download wired to
 * OnDownloadProgressChanged29 and OnDownloadCompleted29. The progress handler shows speed,
 * percentage and megabytes and stores the reported total size in totalBytes. OnDownloadCompleted28
 * clears the client, resets the display, removes partial files on cancellation, and on a size
 * mismatch retries using the marginBottom counter. When isBusy is set, errors go to logText and a
 * button click instead of a message box.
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
	/// Runs after an asynchronous download ends. A cancelled download stops early; a complete file
	/// (its length equals totalBytes) goes to the installer; any other result counts as a failed
	/// attempt.
	/// </summary>
	private void OnDownloadCompleted28(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			stopwatch.Stop();
			progressBar2.Value = 0;
			closeButton4.Enabled = true;
			// Both cancelled branches delete the partial file and reset state when busy. Only the
			// message and icon differ, depending on whether a connection is available.
			if (e.Cancelled && !HasInternetConnection())
			{
				MessageBox.Show(Module.bo<string>(484282250u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (File.Exists(Application.StartupPath + Module.bp<string>(1377410147u) + fileName))
				{
					File.Delete(Application.StartupPath + Module.bp<string>(1377410147u) + fileName);
				}
				if (isBusy)
				{
					ResetState();
				}
			}
			else if (e.Cancelled && HasInternetConnection())
			{
				MessageBox.Show(Module.bn<string>(656522699u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (File.Exists(Application.StartupPath + Module.bq<string>(4253971832u) + fileName))
				{
					File.Delete(Application.StartupPath + Module.bp<string>(1377410147u) + fileName);
				}
				if (isBusy)
				{
					ResetState();
				}
			}
			// The labels are reset for every outcome, including cancellation, before the early
			// return below.
			bytesLabel.Text = Module.bn<string>(106565336u);
			speedLabel3.Text = Module.br<string>(3851750488u);
			percentLabel2.Text = Module.br<string>(3761873083u);
			messageLabel.Text = "";
			if (e.Cancelled)
			{
				return;
			}
			// FileInfo.Length throws if the file is missing, so that case ends in the catch block
			// rather than the retry logic.
			if (new FileInfo(Application.StartupPath + Module.bq<string>(4253971832u) + fileName).Length == totalBytes)
			{
				closeButton4.Enabled = true;
				if (isBusy)
				{
					cancelButton12.PerformClick();
				}
				else
				{
					RunInstaller(Application.StartupPath + Module.bp<string>(4104043620u), fileName);
				}
				return;
			}
			// marginBottom counts failed attempts. Starting from 0, the first two failures raise
			// it to 1 and then 2 and retry. The third failure finds 2, gives up, and resets the
			// counter to 0.
			if (marginBottom >= 2)
			{
				if (Directory.Exists(Application.StartupPath + Module.br<string>(124577070u)))
				{
					Directory.Delete(Application.StartupPath + Module.bo<string>(2130085207u), true);
				}
				if (isBusy)
				{
					closeButton4.Enabled = true;
					messageLabel.Text = "";
					logText = logText + Module.bq<string>(3829677352u) + Environment.NewLine;
					cancelButton12.PerformClick();
				}
				else
				{
					MessageBox.Show(Module.bq<string>(1158807567u), Module.br<string>(2268349961u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				marginBottom = 0;
				progressBar2.Value = 0;
				bytesLabel.Text = Module.bq<string>(176105111u);
				speedLabel3.Text = Module.bp<string>(4051408322u);
				percentLabel2.Text = Module.bq<string>(205874922u);
				messageLabel.Text = "";
				closeButton4.Enabled = true;
			}
			else
			{
				marginBottom++;
				if (Directory.Exists(Application.StartupPath + Module.bn<string>(319104374u)))
				{
					Directory.Delete(Application.StartupPath + Module.bn<string>(319104374u), true);
				}
				messageLabel.Text = Module.br<string>(3281611284u);
				// PerformClick only raises Click while the button is enabled, so the button is
				// enabled just for this click and disabled again afterwards.
				closeButton4.Enabled = true;
				closeButton4.PerformClick();
				closeButton4.Enabled = false;
			}
		}
		catch (Exception ex)
		{
			// In busy mode the error is appended to logText and the flow moves on through
			// cancelButton12; otherwise the user sees the exception text and the display is reset.
			webClient = null;
			if (isBusy)
			{
				closeButton4.Enabled = true;
				logText = logText + Module.br<string>(2221057905u) + Environment.NewLine;
				cancelButton12.PerformClick();
			}
			else
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				marginBottom = 0;
				progressBar2.Value = 0;
				bytesLabel.Text = Module.bq<string>(176105111u);
				speedLabel3.Text = Module.bp<string>(4051408322u);
				percentLabel2.Text = Module.bp<string>(1589297073u);
				messageLabel.Text = "";
				closeButton4.Enabled = true;
			}
		}
	}

	private void OnInstallClicked(object sender, EventArgs e)
	{
		// The text of messageLabel acts as a state flag here. Yes starts a process and stops,
		// Cancel stops, and No falls through to the normal download path.
		if (messageLabel.Text == Module.bn<string>(2338280686u) && !isBusy)
		{
			DialogResult answer = MessageBox.Show(string.Concat(Module.bq<string>(2229325991u), Environment.NewLine, Environment.NewLine, Module.br<string>(1502038665u), Environment.NewLine, Environment.NewLine, Module.bo<string>(4169032331u), Environment.NewLine, Module.bq<string>(3167224384u)), Module.br<string>(64000185u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			if (answer == DialogResult.Yes)
			{
				cancelButton12.Enabled = true;
				try
				{
					Process.Start(Module.bo<string>(3549627864u), Module.bo<string>(1167587798u));
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				return;
			}
			if (answer == DialogResult.Cancel)
			{
				cancelButton12.Enabled = true;
				return;
			}
		}
		try
		{
			// Refuses to start a second download while one is still running.
			if (IsDownloading())
			{
				MessageBox.Show(Module.bq<string>(1121520630u), Module.bn<string>(3371103955u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			UpdateElapsedTimer();
			// A pending resume in busy mode only resets state and clears the flag; no download
			// starts on this click.
			if (isBusy && resumePending)
			{
				try
				{
					ResetState();
					resumePending = false;
					return;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			ReadVersionInfo(Module.bp<string>(449285624u));
			if (isBusy && sourceUrl.Contains(Module.br<string>(2895146470u)))
			{
				cancelButton16.PerformClick();
				return;
			}
			cancelButton12.Enabled = false;
			LoadConfig(Module.bo<string>(3336120747u));
			// A missing folder is created, and a folder lacking the expected file is recreated. A
			// folder that IsDownloadNeeded rejects is silently recreated when busy or paused.
			// Otherwise the user chooses: No runs the existing installer, Yes recreates the
			// folder, and Cancel or closing the dialog stops.
			if (!Directory.Exists(Application.StartupPath + Module.br<string>(4257765037u)))
			{
				Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(1222428903u));
			}
			else if (!File.Exists(Application.StartupPath + Module.br<string>(441485286u)))
			{
				Directory.Delete(Application.StartupPath + Module.bn<string>(3326267091u), true);
				Directory.CreateDirectory(Application.StartupPath + Module.br<string>(4257765037u));
			}
			else if (IsDownloadNeeded(Application.StartupPath + Module.br<string>(441485286u), downloadUrl2))
			{
				if (isBusy || isPaused)
				{
					Directory.Delete(Application.StartupPath + Module.br<string>(4257765037u), true);
					Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(3555661658u));
				}
				else
				{
					DialogResult choice = MessageBox.Show(Module.br<string>(1390282254u) + Environment.NewLine + Environment.NewLine + Module.br<string>(1156601001u), Module.br<string>(437581761u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (choice == DialogResult.No)
					{
						cancelButton12.Enabled = true;
						RunInstaller(Application.StartupPath + Module.bp<string>(1222428903u), Module.bo<string>(837248039u));
						return;
					}
					if (choice != DialogResult.Yes)
					{
						cancelButton12.Enabled = true;
						return;
					}
					Directory.Delete(Application.StartupPath + Module.br<string>(4257765037u), true);
					Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(3555661658u));
				}
			}
			else
			{
				cancelButton12.Enabled = true;
				if (!isBusy)
				{
					RunInstaller(Application.StartupPath + Module.br<string>(4257765037u), Module.bn<string>(3707977826u));
					return;
				}
				cancelButton16.PerformClick();
				return;
			}
			// TryDownloadData is checked before any file transfer begins; on failure the user is
			// told, or in busy mode the failure is logged.
			if (!TryDownloadData(downloadUrl2))
			{
				if (!isBusy)
				{
					MessageBox.Show(Module.bp<string>(1162042295u) + Environment.NewLine + Environment.NewLine + Module.bq<string>(838558079u), Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(2262824490u));
					cancelButton12.Enabled = true;
					return;
				}
				cancelButton12.Enabled = true;
				logText = logText + Module.bp<string>(3977932424u) + Environment.NewLine;
				cancelButton16.PerformClick();
				return;
			}
			using (webClient = new WebClient())
			{
				// Both handlers are attached before DownloadFileAsync so that no progress or
				// completion event is missed, and the stopwatch starts just before the transfer so
				// the speed calculation covers only it.
				webClient.DownloadFileCompleted += OnDownloadCompleted29;
				webClient.DownloadProgressChanged += OnDownloadProgressChanged29;
				stopwatch.Start();
				webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.bq<string>(658744441u));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				cancelButton12.Enabled = true;
				logText = logText + Module.bn<string>(3453757746u) + Environment.NewLine;
				cancelButton16.PerformClick();
			}
			else
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			cancelButton12.Enabled = true;
		}
	}

	private void OnDownloadProgressChanged29(object sender, DownloadProgressChangedEventArgs e)
	{
		// The speed is the bytes received divided by 1024 and by the elapsed seconds; for example,
		// 2,097,152 bytes after 4 seconds gives 512.
		speedLabel3.Text = string.Format(Module.bp<string>(2528236625u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bq<string>(3340416975u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.br<string>(2142521594u);
		// Sizes are converted to megabytes by dividing by 1024 twice, so 2,097,152 bytes shows as
		// 2.
		bytesLabel.Text = string.Format(Module.bn<string>(3788945318u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(2989800290u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.br<string>(3618069235u)));
		// totalBytes keeps the server's reported size so the completion handler can compare it
		// with the file length on disk.
		totalBytes = e.TotalBytesToReceive;
	}
}
