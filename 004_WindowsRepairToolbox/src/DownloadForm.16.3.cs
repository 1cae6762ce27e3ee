/*
 * Shows the progress of a WebClient download on a form: each progress event updates the speed,
 * percent, megabyte and progress-bar readouts, and stores the expected total size in a shared
 * field.
 */
using System.Windows.Forms;
using System.Net;
using System.Diagnostics;

public partial class DownloadForm : Form
{
	private Label speedLabel3;

	private Label bytesLabel;

	private Label percentLabel2;

	private ProgressBar progressBar2;

	private Button cancelButton21;

	private Button actionButton3;

	private bool isBusy;

	private bool isPaused;

	private long totalBytes;

	/// <summary>
	/// Must be running before progress events arrive, since its elapsed seconds divide the bytes
	/// received to give the speed.
	/// </summary>
	private Stopwatch stopwatch;

	private WebClient webClient;

	public static string sourceUrl;

	private bool resumePending;

	private string downloadUrl2;

	private string logText;

	private void OnDownloadProgressChanged11(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s, for example 2,048,000 bytes after 4 seconds gives 2000 / 4 = 500.
		speedLabel3.Text = string.Format(Module.bp<string>(2528236625u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bp<string>(2376597238u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
		// Byte counts become megabytes by dividing by 1024 twice, so 5,242,880 gives 5.
		bytesLabel.Text = string.Format(Module.bn<string>(3788945318u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(3672494300u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(4106317881u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
