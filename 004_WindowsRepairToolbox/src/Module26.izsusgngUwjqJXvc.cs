/*
 * Updates the progress bar and the speed, percent and size labels from each download progress
 * event, and records the total size.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadProgressChanged54(object sender, DownloadProgressChangedEventArgs e)
    {
        // Zero elapsed seconds makes this double division yield infinity or NaN rather than throw.
        speedLabel.Text = string.Format(Module.bn<string>(294455189), (bif(e) / 1024d / big(stopwatch).TotalSeconds).ToString(Module.bq<string>(3340416975)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage + Module.bq<string>(4166454557);
        // Dividing twice by 1024 shows 5,242,880 bytes as 5.
        sizeLabel.Text = string.Format(Module.bo<string>(3353673095), (e.BytesReceived / 1024d / 1024d).ToString(Module.bp<string>(4106317881)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.br<string>(3618069235)));
        totalBytes = e.TotalBytesToReceive;
    }
}
