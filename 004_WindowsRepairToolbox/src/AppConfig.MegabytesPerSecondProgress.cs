/*
 * Refreshes the download's speed, progress bar, percentage and size labels on each progress event,
 * and records the expected total size.
 */
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	private void OnDownloadProgressChanged14(object sender, DownloadProgressChangedEventArgs e)
	{
		// This is an average since stopWatch started, so that watch must already be running.
		double speed = ((e.BytesReceived / 1024d / 1024d) / stopWatch.Elapsed.TotalSeconds);
		speedLabel2.Text = string.Format("Speed: {0} MB/s", speed.ToString("0.00"));

		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + "%";
		bytesLabel2.Text = string.Format("Downloaded {0} MB / {1} MB",
            (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
		// Overwritten on every event, so the last event's total is the one kept.
		totalBytes = e.TotalBytesToReceive;
	}
}
