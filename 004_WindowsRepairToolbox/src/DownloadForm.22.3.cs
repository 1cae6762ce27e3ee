/*
 * Refreshes the download dialog's speed, progress bar, percentage and megabyte labels on each
 * progress event, and keeps the latest expected total size.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadProgressChanged16(object sender, DownloadProgressChangedEventArgs e)
    {
        // Average kilobytes per second since the stopwatch started; e.g. 2,048,000 bytes after 2
        // seconds gives 1,000.0.
        this.speedLabel3.Text = string.Format(bh.Decrypt("2b+MBoshdcg59VvXg1S+DBEQO4sL1gUR8rab96YgKos=", "qD/ztzsB1{s"), (object)(e.BytesReceived / 1024d / this.stopwatch.Elapsed.TotalSeconds).ToString("N1"));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        // Bytes divided by 1024 twice; e.g. 5,242,880 bytes shows 5.00.
        this.bytesLabel.Text = string.Format("Downloaded: {0} MB's / {1} MB's", (object)(e.BytesReceived / 1024d / 1024d).ToString("N2"), (object)(e.TotalBytesToReceive / 1024d / 1024d).ToString("N2"));

        this.totalBytes = e.TotalBytesToReceive;
    }
}
