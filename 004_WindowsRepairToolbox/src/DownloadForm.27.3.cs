/*
 * Handles the progress and completion events of an asynchronous web download on a form. Each
 * progress event updates the speed, percentage and megabyte labels and saves the expected size in
 * totalBytes. The completion handler then checks the saved file's length against that size. A
 * cancelled download resets the labels; a size mismatch deletes a folder and restarts through
 * startButton a limited number of times. A matching size starts a BackgroundWorker that runs
 * ZipDoWork and then OnCompressCompleted.
 */
using System;
using System.IO;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadProgressChanged21(object sender, System.Net.DownloadProgressChangedEventArgs e)
	{
		// Speed is the average over the whole download, not the current rate: 2,048,000 bytes
		// after 4 seconds gives 2000 / 4 = 500.00 Kb/s.
		speedLabel3.Text = string.Format("{0} Kb/s", ((double)e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + "%";
		bytesLabel.Text = string.Format("Downloading {0} MB's / {1} MB's", ((double)e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
		// The completion handler compares the downloaded file's length with this last reported
		// total.
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted24(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
	{
		try
		{
			stopwatch.Stop();
			webClient = null;
			// Both cancelled branches reset the same labels and differ only in the message shown,
			// which depends on the connectivity check.
			if (e.Cancelled && !HasInternetConnection())
			{
				MessageBox.Show(Module.bo<string>(484282250u), "Belnono's Windows Repair Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (File.Exists(Path.Combine(Directory.GetCurrentDirectory(), Module.bo<string>(2032176103u))))
				{
					File.Delete(Path.Combine(Directory.GetCurrentDirectory(), Module.bn<string>(4028364294u)));
				}
				progressBar2.Value = 0;
				bytesLabel.Text = "Elapsed time: 00:00:00";
				speedLabel3.Text = "0 Kb/s";
				percentLabel2.Text = "0%";
				messageLabel.Text = "";
				if (isBusy)
				{
					ResetState();
				}
				startButton.Enabled = true;
			}
			else if (e.Cancelled && HasInternetConnection())
			{
				MessageBox.Show(Module.bq<string>(1553332236u), "Belnono's Windows Repair Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (File.Exists(Path.Combine(Directory.GetCurrentDirectory(), "Disable_OneDrive_[Windows_10-8.1_ONLY].exe_")))
				{
					File.Delete(Path.Combine(Directory.GetCurrentDirectory(), Module.bo<string>(2032176103u)));
				}
				progressBar2.Value = 0;
				bytesLabel.Text = "Elapsed time: 00:00:00";
				speedLabel3.Text = "0 Kb/s";
				percentLabel2.Text = "0%";
				messageLabel.Text = "";
				if (isBusy)
				{
					ResetState();
				}
				startButton.Enabled = true;
			}
			// Only a finished, uncancelled download gets its size checked.
			if (!e.Cancelled)
			{
				if (new FileInfo(Path.Combine(Directory.GetCurrentDirectory(), Module.bo<string>(2032176103u))).Length != totalBytes)
				{
					// If the counter starts at 0, this allows two automatic restarts; once it
					// reaches 2 the handler gives up and sets it back to 0.
					if (maxHistoryPoints < 2)
					{
						maxHistoryPoints++;
						if (Directory.Exists(Path.Combine(Directory.GetCurrentDirectory(), Module.br<string>(430160247u))))
						{
							Directory.Delete(Path.Combine(Directory.GetCurrentDirectory(), Module.br<string>(430160247u)), true);
						}
						messageLabel.Text = Module.bq<string>(4112042517u);
						// The button is enabled just for the click, because PerformClick does
						// nothing on a disabled button. It is disabled again while the restarted
						// download runs.
						startButton.Enabled = true;
						startButton.PerformClick();
						startButton.Enabled = false;
					}
					else
					{
						if (Directory.Exists(Path.Combine(Directory.GetCurrentDirectory(), Module.br<string>(430160247u))))
						{
							Directory.Delete(Path.Combine(Directory.GetCurrentDirectory(), Module.bq<string>(3043017558u)), true);
						}
						// When isBusy is set, no dialog is shown; control moves on by clicking
						// actionButton2.
						if (!isBusy)
						{
							MessageBox.Show("An error has ocurred while trying to download the files!", "Belnono's Windows Repair Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
						else
						{
							startButton.Enabled = true;
							messageLabel.Text = "";
							// The log text's placeholder character is turned into line breaks
							// before the next action reads it.
							logText = logText.Replace("☐", Environment.NewLine);
							actionButton2.PerformClick();
						}
						maxHistoryPoints = 0;
						progressBar2.Value = 0;
						bytesLabel.Text = "Elapsed time: 00:00:00";
						speedLabel3.Text = "0 Kb/s";
						percentLabel2.Text = "0%";
						messageLabel.Text = "";
						startButton.Enabled = true;
					}
				}
				else
				{
					if (!isBusy)
					{
						statusLabel2.Text = "ErrorCode: 0x0";
					}
					// Sizes match, so ZipDoWork runs off the UI thread and OnCompressCompleted
					// runs when it finishes.
					System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
					worker.DoWork += ZipDoWork;
					worker.RunWorkerCompleted += OnCompressCompleted;
					worker.RunWorkerAsync();
				}
			}
		}
		catch (Exception ex)
		{
			// Reached, for example, when FileInfo.Length throws because the downloaded file does
			// not exist.
			webClient = null;
			if (!isBusy)
			{
				MessageBox.Show(ex.Message, "Belnono's Windows Repair Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				maxHistoryPoints = 0;
				progressBar2.Value = 0;
				bytesLabel.Text = "Elapsed time: 00:00:00";
				speedLabel3.Text = "Peak: 0 Kb/s";
				percentLabel2.Text = "Current: 0%";
				messageLabel.Text = "";
				startButton.Enabled = true;
			}
			else
			{
				startButton.Enabled = true;
				logText = logText.Replace("✔️", Environment.NewLine);
				actionButton2.PerformClick();
			}
		}
	}
}
