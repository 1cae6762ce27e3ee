/*
 * Two download-progress handlers refresh the same second set of controls: speed in kilobytes per
 * second from received bytes over stopwatch time, bar and percent from the reported percentage,
 * and received and total size in megabytes. Each also stores the total size in totalBytes.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadProgress7(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by elapsed seconds, e.g. 2,097,152 bytes
        // over 4 seconds gives 512.
        speedLabel2.Text = string.Format(Module.ResolvePath<string>(3960477147u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveText<string>(198162067u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveStatus<string>(1051450270u);
        sizeLabel2.Text = string.Format(Module.ResolveFormat<string>(3417570415u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveFormat<string>(2678186789u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveStatus<string>(3311442182u)));
        // totalBytes is overwritten on every event, so it holds the most recently reported total.
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnUpdateProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
        // Same calculation as OnDownloadProgress7; only the resolved format strings differ.
        speedLabel2.Text = string.Format(Module.ResolvePath<string>(3960477147u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolvePath<string>(3296266571u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveStatus<string>(1051450270u);
        sizeLabel2.Text = string.Format(Module.ResolveCaption<string>(1588835865u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveStatus<string>(3311442182u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
