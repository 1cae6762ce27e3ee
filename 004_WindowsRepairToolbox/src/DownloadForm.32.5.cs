/*
 * Refreshes the download window's speed, progress bar, percent and megabyte labels on each
 * progress report, and stores the expected total size.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    #region Windows Events
    private void OnDownloadProgress7(object sender, DownloadProgressChangedEventArgs e)
    {
        // Kilobytes received divided by elapsed stopwatch seconds, so 2,048,000 bytes after 2 s
        // shows "1000.00".
        speedLabel.Text = string.Format("Speed: {0} Kb/s", (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString("0.00"));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage + ("%");
        // Received megabytes use two decimals, total megabytes one.
        bytesLabel.Text = string.Format(("Downloaded: {0} Mb / {1} Mb"), (e.BytesReceived / 1024d / 1024d).ToString(("0.00")), (e.TotalBytesToReceive / 1024d / 1024d).ToString(("0.0")));
        totalBytes = e.TotalBytesToReceive;
    }
    #endregion Windows Events

}
