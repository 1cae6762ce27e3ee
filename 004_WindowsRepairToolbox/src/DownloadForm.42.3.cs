/*
 * Declares the fields a download window keeps: busy and paused flags, a byte total, a WebClient
 * and a Stopwatch, plus labels, a progress bar and buttons.
 */
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private bool isBusy;
	private bool isPaused;
	private long totalBytes;
	private WebClient webClient;

	/// <summary>
	/// Static, so every DownloadForm instance shares this one value.
	/// </summary>
	public static string sourceUrl;

	private int columnCount;

	private bool resumePending;

	private Label bytesLabel;

	private Label speedLabel3;

	private Label percentLabel2;

	private ProgressBar progressBar2;

	private Label statusLabel2;

	private Button cancelButton24;

	private Label messageLabel;

	private Button cancelButton2;

	private Stopwatch stopwatch;

	private string downloadUrl2;

	private string fileName;

	private string logText;
}
