/*
 * Refreshes a download form's progress bar and labels on each progress event, and stores the
 * reported total size in a field.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadProgressChanged41(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is KB per second over the stopwatch's whole elapsed time, so 2,048,000 bytes after
		// 4 seconds shows 500.
		speedLabel2.Text = string.Format(Module.bu<string>(2306430742u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(592865034u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + Module.bw<string>(3909989356u);
		// Sizes are in MB, so 5,242,880 bytes shows as 5.
		sizeLabel.Text = string.Format(Module.bv<string>(3414419902u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bw<string>(975062149u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bs<string>(1831264018u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
