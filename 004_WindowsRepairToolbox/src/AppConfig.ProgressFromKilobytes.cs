/*
 * Shows download progress on the form's labels and progress bar, and keeps the server-reported
 * total size in a field for later checking.
 */
using System.Drawing.Imaging;
using System.Management;
using System.Media;
using System.Net;
using System.Security.Principal;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	private void HandleDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Kilobytes received so far, divided by stopwatch seconds for the speed: 2048 KB after 4 s
		// shows 512.
		double kilobytesReceived = e.BytesReceived / 1024.0;
		this.speedLabel2.Text = string.Format(Module.bp<string>(1227641500u), (kilobytesReceived / this.downloadStopwatch.Elapsed.TotalSeconds).ToString(Module.bn<string>(1461781903u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3286988182u);
		// Received and total bytes are each divided by 1024 twice to give megabytes.
		this.bytesLabel2.Text = string.Format(Module.bo<string>(122632570u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(3720916945u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bm<string>(2349373817u)));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
