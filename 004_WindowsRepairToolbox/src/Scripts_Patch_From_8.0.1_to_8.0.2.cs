/*
 * Refreshes the second set of speed, progress and size labels on each download progress event, and
 * stores the reported total size.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadProgressChanged29(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is GetBytesReceived's count over 1024, divided by the stopwatch's elapsed seconds,
		// e.g. 2,048,000 bytes after 2 s gives 1000.
		speedLabel2.Text = string.Format(Module.bu<string>(3213417402u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(4288602207u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bs<string>(2527899218u);
		// Dividing by 1024 twice gives megabytes, e.g. 5,242,880 bytes shows as 5.
		bytesLabel2.Text = string.Format(Module.bs<string>(135154892u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bt<string>(421087313u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bv<string>(4236196385u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
