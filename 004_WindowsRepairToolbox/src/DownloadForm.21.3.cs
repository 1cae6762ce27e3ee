/*
 * Updates the download form's progress bar and labels from WebClient progress events, working out
 * speed from bytes received and a shared stopwatch, and holds the form's download state.
 */
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadProgressChanged15(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received in kilobytes divided by elapsed seconds, so 2,048,000 bytes
		// after 2 seconds gives 1000.
		this.speedLabel3.Text = string.Format(Module.bq<string>(3652253258U), (e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.bq<string>(3340416975U)));
		this.progressBar2.Value = e.ProgressPercentage;
		// Both counts are shown in megabytes, so 5,242,880 bytes shows as 5.
		this.bytesLabel.Text = string.Format(Module.bn<string>(3788945318U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661U)));
		// Keeps the latest reported total size.
		this.totalBytes = e.TotalBytesToReceive;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.br<string>(2142521594U);
	}

	private bool isBusy;

	private bool isPaused;

	private long totalBytes;

	private WebClient webClient;

	public static string sourceUrl;

	private bool resumePending;

	private Label bytesLabel;

	private Label speedLabel3;

	private Label percentLabel2;

	private ProgressBar progressBar2;

	private Button closeButton2;

	private Button actionButton4;

	private Stopwatch stopwatch;

	private string downloadUrl2;

	private string logText;
}
