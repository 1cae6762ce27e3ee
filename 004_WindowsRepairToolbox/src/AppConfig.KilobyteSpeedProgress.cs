/*
 * Reports a WebClient download in the form: each progress event recomputes the speed in KB/s and
 * the received and total MB, shows the percentage on a label and the progress bar, and records the
 * reported total size in totalBytes.
 */
using Ionic.Zip;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Overwritten on every progress event with the size the transfer reports.
    /// </summary>
    private int retryCount56;

    private void OnDownloadProgressChanged41(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is kilobytes received divided by the elapsed seconds, so 2,048,000 bytes after 4
        // seconds gives 2000 / 4 = 500 KB/s.
        this.speedLabel.Text = string.Format(Module.bm<string>(58457585u), (e.BytesReceived / 1024.0 / GetElapsed(this.downloadStopwatch).TotalSeconds).ToString(Module.bm<string>(1264526538u)));
        this.bytesLabel.Text = string.Format(Module.bo<string>(122632570u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(249954954u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(3987058660u)));
        this.totalBytes = e.TotalBytesToReceive;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bo<string>(2824217579u);
        this.progressBar.Value = e.ProgressPercentage;
    }
}
