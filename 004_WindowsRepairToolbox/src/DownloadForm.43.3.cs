/*
 * Updates the download form's speed, progress bar, percentage and size labels on each progress
 * event and stores the total size in totalBytes.
 */
using System.Net;
using System.Windows.Forms;
using Module = LDFkpMQEZwdnHAdwpegdyxWhCpXoNW.Module;

#pragma warning disable CA1416

public partial class DownloadForm : Form
{
    private void OnDownloadProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bif(e) divided by 1024, then by the stopwatch's elapsed seconds, so 2048 over 2
        // seconds gives 1. Zero elapsed seconds gives infinity or NaN, not an exception.
        speedLabel3.Text = string.Format(Module.br<string>(42121179u),
            (bif(e) / 1024.0 / big(stopwatch).TotalSeconds).ToString(Module.bn<string>(4042620944u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage + Module.br<string>(2142521594u);
        // Both counts are divided by 1024 twice, so 5,242,880 bytes shows as 5.
        bytesLabel.Text = string.Format(Module.bo<string>(3353673095u),
            (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661u)),
            (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(2989800290u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
