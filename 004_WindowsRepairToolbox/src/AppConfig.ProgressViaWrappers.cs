/*
 * Handles download progress events by refreshing the speed, percentage and size labels and the
 * progress bar, and records the expected total byte count in a shared field.
 */
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    private void OnDownloadProgressChanged15(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by the stopwatch's elapsed seconds, so
        // 2,048,000 bytes after 4 seconds gives 500 KB/s.
        speedLabel2.Text = string.Format(Module.bp<string>(1227641500u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bm<string>(1264526538u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(859132360u);
        // Both counts are divided by 1024 twice to give megabytes.
        bytesLabel2.Text = string.Format(Module.bm<string>(3811306906u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(399911365u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bn<string>(249954954u)));
        // Overwritten on every event, so it holds the latest reported total.
        totalBytes = e.TotalBytesToReceive;
    }
}
