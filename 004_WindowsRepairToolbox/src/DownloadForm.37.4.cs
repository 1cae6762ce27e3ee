/*
 * Holds the fields of a partial Windows Forms class: state flags, a byte count, a WebClient, a
 * Stopwatch and the controls it shows.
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
	/// Static, so every instance of the form shares this one value.
	/// </summary>
	public static string installPath;
	private int frequencyMhz;
	private bool isRetryPending;
	private Label statusLabel;
	private Label speedLabel2;
	private Label percentLabel2;
	private ProgressBar progressBar2;
	private Label statusLabel2;
	private Button actionButton;
	private Label messageLabel;
	private Button ListMoveDownButton;
	private Button SpeedTestButton;
	private Stopwatch downloadTimer;
	private string downloadUrl2;
	private string logText;
}
