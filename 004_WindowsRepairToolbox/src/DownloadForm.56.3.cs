/*
 * Refreshes the download form's speed, progress bar, percentage and size labels from each
 * WebClient progress event.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void downloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Average speed since the stopwatch started, not the current rate; e.g. 2,048,000 bytes
        // after 4 seconds gives 2000 KB / 4 = "500.00 KB/s".
        speedLabel.Text = string.Format("Speed: {0} KB/s", (e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + "%";
        sizeLabel.Text = string.Format("Downloaded: ({0} / {1}) MBs", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
        totalBytes = e.TotalBytesToReceive;
    }
}
