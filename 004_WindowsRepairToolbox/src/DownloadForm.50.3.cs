/*
 * Declares fields for one part of a partial form: a WebClient, a Stopwatch, counters and text,
 * plus a progress bar, labels and buttons. No logic acts on them in this part.
 */
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private bool isBusy;

	private long totalBytes;

	private WebClient webClient;

	private int retryCount17;

	private ProgressBar progressBar;

	private GroupBox statusGroup;

	private Label percentLabel;

	private Label sizeLabel;

	private Label speedLabel;

	private Button startButton5;

	private Button cancelButton6;

	private Stopwatch stopwatch;

	private string fileName;

	private string logText;
}
