/*
 * Refreshes the second download's speed, progress bar, percentage and megabyte labels from each
 * WebClient progress event, and records the expected total size in a shared field.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadProgressChanged8(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received over the stopwatch's elapsed seconds, in kilobytes per second;
		// 2,048,000 bytes after 4 seconds gives 500.
		speedLabel2.Text = string.Format(Module.bp<string>(1219701457u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bq<string>(3859283540u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2386625858u);
		// Both counts are divided by 1024 twice, so 5,242,880 bytes shows as 5 megabytes.
		bytesLabel2.Text = string.Format(Module.br<string>(1329443479u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(2161507952u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
