partial class DownloadForm
{
    /// <summary>
    /// When set, the handlers log to logText and click buttons instead of showing message boxes.
    /// </summary>
    private bool isBusy;
    private bool isPaused;
    /// <summary>
    /// Expected size from the last progress event, checked against the finished file.
    /// </summary>
    private long totalBytes;
    private System.Net.WebClient webClient;
    public static string installDirectory2;
    /// <summary>
    /// Size-mismatch retries so far; at 2 the download is abandoned.
    /// </summary>
    private int retryCount30;
    private bool needsCleanup;
    private System.Windows.Forms.Button startButton6;
    private System.Windows.Forms.Label bytesLabel2;
    private System.Windows.Forms.Label speedLabel2;
    private System.Windows.Forms.Label percentLabel2;
    private System.Windows.Forms.ProgressBar progressBar2;
    private System.Windows.Forms.Label messageLabel;
    private System.Windows.Forms.Button ToggleButton44;
    private System.Windows.Forms.Button ToggleButton53;
    private System.Diagnostics.Stopwatch stopwatch;
    private string downloadUrl;
    private string fileName;
    private string logText;
}
