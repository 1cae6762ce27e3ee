/*
 * Refreshes the download dialog's speed, progress bar, percentage and size labels on each progress
 * event, and records the expected total size in totalBytes.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadProgressChanged31(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is received bytes over 1024 over stopwatch seconds, so 2,048,000 bytes after 4
        // seconds gives 500.
        speedLabel.Text = string.Format(Module.bs<string>(2467724074u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bs<string>(2098618993u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bu<string>(3859381169u);
        // Both sizes are divided by 1024 twice, so 5,242,880 bytes becomes 5.
        statusLabel.Text = string.Format(Module.bv<string>(3846802054u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bs<string>(1831264018u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bw<string>(975062149u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
