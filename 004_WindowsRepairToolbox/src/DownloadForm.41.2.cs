/*
 * Refreshes the download window's speed, progress bar, percentage and size labels on each progress
 * event, and stores the expected total size in totalBytes.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadProgressChanged34(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received over 1024 over the stopwatch's elapsed seconds; 2,048,000 bytes
		// after 10 seconds shows 200.
		speedLabel.Text = string.Format(Module.bp<string>(1219701457u), (object)(GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bq<string>(3859283540u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage + Module.bo<string>(4159853616u);
		// Both sizes are divided by 1024 twice to show megabytes.
		bytesLabel.Text = string.Format(Module.bo<string>(381578737u), (object)(e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u)), (object)(e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
