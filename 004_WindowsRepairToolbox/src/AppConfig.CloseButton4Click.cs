/*
 * Handles the start click by picking one of two download routines, then turns each WebClient
 * progress event into a kilobytes-per-second rate, megabytes received out of the total, and a
 * percentage, shown on the labels and the progress bar.
 */
#pragma warning disable 1591
using System;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    private int retryCount18;
    private Button startButton11;
    private Button cancelButton14;

    private void OnCloseButton4Click(object sender, EventArgs e)
    {
        if (Is64BitOperatingSystem())
        {
            StartCloseButton4Download(sender, e);
        }
        else
        {
            StartCloseButton4Download(sender, e);
        }
    }

    private void OnDownloadProgressChanged10(
        object sender, DownloadProgressChangedEventArgs e)
    {
        // The rate is bytes received divided by 1024, then by the stopwatch's elapsed seconds. For
        // example, 2,048,000 bytes after 4 seconds gives 500 KB/s.
        speedLabel2.Text = string.Format(FetchString(4009204615u), 
            (e.BytesReceived / 1024d / CdnStopwatch.Elapsed.TotalSeconds
            ).ToString(FetchString(4067868556u)));
        // Both counts are divided by 1024 twice, so 5,242,880 bytes shows as 5 MB.
        bytesLabel2.Text = string.Format(FetchString(3896339920u), 
            (e.BytesReceived / 1024d / 1024d).ToString(FetchString(4127346644u)), 
            (e.TotalBytesToReceive / 1024d / 1024d
            ).ToString(FetchString(4136113696u)));
        percentLabel2.Text = e.ProgressPercentage.ToString() + 
            FetchString(1940710628u);
        // This is overwritten on every event, so it holds the last reported total.
        totalBytes = e.TotalBytesToReceive;
        progressBar2.Value = e.ProgressPercentage;
    }
}
