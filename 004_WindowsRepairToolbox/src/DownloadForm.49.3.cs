/*
 * Responds to a download's progress events by refreshing the form's speed, percentage and size
 * displays, and keeps the reported total size in a field.
 */
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadProgressChanged47(object sender, DownloadProgressChangedEventArgs e)
	{
		// Rate divides bif(e) by 1024, then by the elapsed seconds from big(stopwatch).
		speedLabel.Text = string.Format(Module.bn<string>(294455189u), (bif(e) / 1024.0 / big(stopwatch).TotalSeconds).ToString(Module.bp<string>(2376597238u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
		// Byte counts are shown in megabytes, for example 5,242,880 / 1024 / 1024 = 5.0.
		sizeLabel.Text = string.Format(Module.bp<string>(2063710100u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(2989800290u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
