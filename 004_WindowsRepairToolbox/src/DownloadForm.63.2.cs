/*
 * Reacts to an asynchronous WebClient download. Progress events refresh the speed, percent and
 * size labels. On completion, success starts a background archive step, while cancellation or
 * failure shows a message, resets state if busy and re-enables the toolbar button.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadProgressChanged60(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is the average since the stopwatch started, not the current rate: 10 MB received
		// after 4 s shows 2.50MB/s.
		speedLabel3.Text = string.Format("{0}MB/s", ((double)e.BytesReceived / 1024.0 / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + "%";
		bytesLabel.Text = string.Format("{0}MB / {1}MB", ((double)e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
	}

	private void OnDownloadCompleted61(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			stopwatch.Stop();
			webClient = null;
			if (!e.Cancelled && e.Error != null)
			{
				// Rethrowing sends the failure into the catch below, which shows the full
				// exception text.
				throw e.Error;
			}
			if (!e.Cancelled)
			{
				BackgroundWorker backgroundWorker = new BackgroundWorker();
				backgroundWorker.DoWork += RunArchiveWork;
				backgroundWorker.RunWorkerCompleted += OnArchiveCompleted;
				backgroundWorker.RunWorkerAsync();
				// The early return means the reset steps below run only when the download was
				// cancelled.
				return;
			}
			MessageBox.Show("Download cancelled", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			progressBar2.Value = 0;
			bytesLabel.Text = "N/A";
			speedLabel3.Text = "0";
			percentLabel2.Text = "N/A";
			messageLabel.Text = "";
			if (isBusy)
			{
				ResetState();
			}
			ToolbarButtonTwo.Enabled = true;
		}
		catch (Exception ex)
		{
			webClient = null;
			MessageBox.Show(ex.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			ToolbarButtonTwo.Enabled = true;
			if (isBusy)
			{
				ResetState();
			}
		}
	}
}
