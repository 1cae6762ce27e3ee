/*
 * Refreshes the form's speed, progress bar, percentage and size labels each time a download
 * reports progress, and keeps the reported total size.
 */
using System.Net;
using System.Windows.Forms;
using System.Reflection;
using System.Management;
public partial class DownloadForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Speed is kilobytes received over the stopwatch's elapsed seconds, so the stopwatch must
        /// be running from the download's start: 2048 bytes after 2 s gives 1.
        /// </summary>
        private void OnDownloadProgressChanged17(object sender, DownloadProgressChangedEventArgs e)
        {
            // Recalculate
            speedLabel3.Text = string.Format(Module.bn<string>(294455189u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bo<string>(773072441u)));
            progressBar2.Value = e.ProgressPercentage;
            percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(2926760424u);
            // Byte counts are divided twice by 1024, so 5242880 bytes shows as 5 megabytes.
            bytesLabel.Text = string.Format(Module.bp<string>(2063710100u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(2989800290u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(4106317881u)));
            totalBytes = e.TotalBytesToReceive;
        }
    }
