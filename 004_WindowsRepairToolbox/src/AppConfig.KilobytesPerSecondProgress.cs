/*
 * Reflects each download progress event on the second set of labels and progress bar, and keeps
 * the reported total size in totalBytes.
 */
using System;
using System.Net;
using System.Windows.Forms;
using Microsoft.VisualBasic;

public partial class AppConfig : Form
{
    private void OnDownloadProgress6(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is averaged over the whole download: 512000 bytes after 4 seconds gives 125.00
        // kb/s.
        speedLabel2.Text = string.Format("{0} kb/s", (e.BytesReceived / 1024d / downloadStopwatch.Elapsed.TotalSeconds).ToString("0.00"));

        while (progressBar2.Value != e.ProgressPercentage)
        {
            progressBar2.Value = e.ProgressPercentage;
        }

        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        bytesLabel2.Text = String.Format("{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));

        totalBytes = e.TotalBytesToReceive;
    }
}
