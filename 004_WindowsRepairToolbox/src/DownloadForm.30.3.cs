/*
 * Refreshes the download form's rate, percent and size displays from each progress event and keeps
 * the latest total byte count.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void ReportDownloadProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
        // Bytes are divided by 1024 and by elapsed seconds, so 2048 bytes after 2 s gives 1.
        speedLabel3.Text = string.Format(Module.bq<string>(3652253258u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bn<string>(4042620944u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
        // Both sizes are divided by 1024 twice, so 3145728 bytes shows as 3.
        bytesLabel.Text = string.Format(Module.bp<string>(2063710100u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bp<string>(4106317881u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(2989800290u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
