/*
 * Refreshes the download window's speed, progress bar, percent and size labels on each progress
 * event, then stores the expected total size.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
    private void OnDownloadProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is kilobytes per elapsed stopwatch second: 2,048,000 bytes after 4 seconds gives
        // 2000 KB / 4 = 500.
        speedLabel.Text = string.Format(Module.bv<string>(3050085641u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bs<string>(2098618993u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bv<string>(43978638u);
        // Received and total sizes are shown in megabytes, dividing bytes by 1024 twice.
        statusLabel.Text = string.Format(Module.bu<string>(296025761u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(2946098334u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bw<string>(975062149u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
