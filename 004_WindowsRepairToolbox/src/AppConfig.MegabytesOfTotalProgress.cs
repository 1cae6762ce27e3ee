/*
 * Refreshes the download window on each progress event and stores the reported total size in a
 * shared field.
 */
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Runs once per progress event, so totalBytes keeps the most recent total reported.
    /// </summary>
    private void OnDownloadProgressChanged16(object sender, DownloadProgressChangedEventArgs e)
    {
        // display the download speed
        speedLabel2.Text = string.Format("Download Speed: {0} MB/s", (GetBytesReceived(e) / 1024d / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString("0.00"));

        // for progress bar and percentage downloaded
        progressBar2.Value = e.ProgressPercentage;
        // Text and bar share ProgressPercentage, so 42 gives bar value 42 and "42%".
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";

        // assigns more readable value from download event
        bytesLabel2.Text = string.Format("Downloaded: {0} MB of {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));

        // keep the count for the bytes to be downloaded
        totalBytes = e.TotalBytesToReceive;
    }
}
