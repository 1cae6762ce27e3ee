/*
 * Runs one file download in a Windows Forms window. The start handler checks the target folder and
 * a freshness test to choose between downloading, reusing the existing copy or asking the user,
 * then starts an asynchronous WebClient download. Each progress event updates the labels and
 * stores the expected size in totalBytes, and the completion handler compares that size with the
 * file on disk. A complete file goes to a background worker, a short file leads to a retry through
 * cancelButton7, and a cancel or an error resets the labels. When isBusy is set, failures are
 * appended to logText and another button is clicked instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// When true, the handlers skip dialogs and prompts, append failures to logText and move on by
	/// clicking another button; when false they show message boxes.
	/// </summary>
	private bool isBusy;
	/// <summary>
	/// Set by each progress event from TotalBytesToReceive and read on completion to decide whether
	/// the downloaded file is whole.
	/// </summary>
	private long totalBytes;
	/// <summary>
	/// Created for each download in OnStartButtonClick and set to null when the download finishes
	/// or an exception is caught.
	/// </summary>
	private WebClient webClient;
	// Counts how many times the download has been retried
	private int Counter13;
	private Label statusLabel;
	private Button cancelButton7;
	private Button cancelButton8;
	private Label messageLabel;
	/// <summary>
	/// Started just before the download and reset on completion; its elapsed seconds are the
	/// divisor for the speed label.
	/// </summary>
	private Stopwatch stopwatch;
	private string sourceUrl;
	private string targetPath;
	/// <summary>
	/// Accumulates failure lines, each ended with Environment.NewLine.
	/// </summary>
	private string logText;

	// Runs when the download has finished, was cancelled or failed
	private void OnDownloadFinished(object sender, AsyncCompletedEventArgs e)
	{
		try {
			// Reset first so the next download's speed is measured from zero elapsed time.
			stopwatch.Reset();
			webClient = null;
			// Cancelled completions are split by whether the internet is reachable; both branches
			// clear the labels and differ mainly in the message shown.
			if (e.Cancelled && !IsInternetAvailable())
			{
				// The connection was lost while downloading
				MessageBox.Show(Module.cc<string>(1555670254u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (File.Exists(JoinPaths(Application.StartupPath, Module.cb<string>(3524146782u)))) {
					File.Delete(JoinPaths(Application.StartupPath, Module.ca<string>(3434379230u)));
				}
				progressBar2.Value = 0;
				sizeLabel.Text = Module.bz<string>(3368758243u);
				speedLabel2.Text = Module.ca<string>(1615238766u);
				percentLabel2.Text = Module.bz<string>(2692730507u);
				messageLabel.Text = "";
				if (isBusy) {
					ResetStatusLabels();
				}
				cancelButton7.Enabled = true;
			}
			else if (e.Cancelled && IsInternetAvailable())
			{
				// The user cancelled the download
				MessageBox.Show(Module.bx<string>(1870294334u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (File.Exists(JoinPaths(Application.StartupPath, Module.bx<string>(3657906087u)))) {
					File.Delete(JoinPaths(Application.StartupPath, Module.cb<string>(3524146782u)));
				}
				progressBar2.Value = 0;
				sizeLabel.Text = Module.bx<string>(4005143116u);
				speedLabel2.Text = Module.bx<string>(2927891607u);
				percentLabel2.Text = Module.cc<string>(3525926197u);
				messageLabel.Text = "";
				if (isBusy) {
					ResetStatusLabels();
				}
				cancelButton7.Enabled = true;
			}

			// A non-cancelled completion is judged only by comparing the length on disk with the
			// last size reported during progress.
			if (!e.Cancelled)
			{
				// If progress reported 5,242,880 bytes and the file holds 5,242,880, the file is
				// complete; a file of 4,000,000 bytes falls through to the retry branch.
				if (new FileInfo(JoinPaths(Application.StartupPath, Module.cb<string>(3524146782u))).Length == totalBytes)
				{
					// The file was downloaded completely
					if (!isBusy) {
						statusLabel.Text = Module.bx<string>(790235077u);
					}
					// The follow-up work runs off the UI thread, and OnVerifyCompleted continues
					// once it ends.
					BackgroundWorker worker = new BackgroundWorker();
					worker.DoWork += HandlerCache.Instance.ExtractArchiveOrCompressSource;
					worker.RunWorkerCompleted += OnVerifyCompleted;
					worker.RunWorkerAsync();
				}
				else if (Counter13 < 2)
				{
					// The file did not get downloaded fully, so retry
					Counter13++;
					// Counter13 goes 0 to 1 to 2 across short results, so two retries are allowed;
					// the third short result reaches the final branch, which sets it back to 0.
					if (Directory.Exists(JoinPaths(Application.StartupPath, Module.bz<string>(1266570409u)))) {
						Directory.Delete(JoinPaths(Application.StartupPath, Module.bz<string>(1266570409u)), true);
					}
					messageLabel.Text = Module.cc<string>(2572688640u);
					// PerformClick raises Click only on an enabled button, so the button is
					// enabled for the click and disabled again afterwards.
					cancelButton7.Enabled = true;
					cancelButton7.PerformClick();
					ResetStatusLabels();
					cancelButton7.Enabled = false;
				}
				else
				{
					// The download failed again after retrying
					if (isBusy) {
						cancelButton7.Enabled = true;
						messageLabel.Text = "";
						// Busy mode records the failure and moves on through cancelButton8 instead
						// of showing a dialog.
						logText = string.Concat(logText, Module.cc<string>(3054231861u), Environment.NewLine);
						cancelButton8.PerformClick();
					} else {
						MessageBox.Show(Module.bz<string>(570481174u), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					// Cleared so the next download gets its full retry allowance again.
					Counter13 = 0;
					progressBar2.Value = 0;
					sizeLabel.Text = Module.bz<string>(3368758243u);
					speedLabel2.Text = Module.cb<string>(2527160718u);
					percentLabel2.Text = Module.cb<string>(244013389u);
					messageLabel.Text = "";
					cancelButton7.Enabled = true;
				}
			}

		} catch (Exception exc) {
			// An exception anywhere in completion handling is reported with the same busy or
			// interactive split as the final failure branch.
			webClient = null;
			if (isBusy) {
				cancelButton7.Enabled = true;
				logText = string.Concat(logText, Module.ca<string>(841659891u), Environment.NewLine);
				cancelButton8.PerformClick();
			} else {
				MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			cancelButton7.Enabled = true;
		}
	}

	// Prepares the target folder and starts the download
	private void OnStartButtonClick(object sender, EventArgs e)
	{
		try {
			// A second start is refused while HasWebClient returns true.
			if (HasWebClient()) {
				MessageBox.Show(Module.cc<string>(2817015377u), Module.bz<string>(2564960613u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// Stays disabled while a download runs; every early return and failure path in this
			// method enables it again.
			cancelButton8.Enabled = false;
			LoadConfig(Module.ca<string>(2376968809u));

			// The folder state picks the outcome: a missing folder is created, a folder without
			// the target file is recreated, a stale copy is replaced or asked about, and a current
			// copy is reused.
			if (!Directory.Exists(JoinPaths(Application.StartupPath, Module.ca<string>(2296364117u))))
			{
				Directory.CreateDirectory(JoinPaths(Application.StartupPath, Module.bx<string>(2740696214u)));
			}
			else if (!File.Exists(string.Concat(Application.StartupPath, Module.cc<string>(3247365286u), targetPath)))
			{
				Directory.Delete(JoinPaths(Application.StartupPath, Module.cc<string>(3655594691u)), true);
				Directory.CreateDirectory(JoinPaths(Application.StartupPath, Module.bx<string>(2740696214u)));
			}
			else if (NeedsUpdate(string.Concat(Application.StartupPath, Module.bx<string>(3812332227u), targetPath), sourceUrl))
			{
				// In busy mode a stale copy is replaced without asking.
				if (isBusy) {
					Directory.Delete(JoinPaths(Application.StartupPath, Module.ca<string>(2296364117u)), true);
					Directory.CreateDirectory(JoinPaths(Application.StartupPath, Module.cb<string>(2290551627u)));
				} else {
					// Ask whether the existing copy should be replaced
					DialogResult answer = MessageBox.Show(string.Concat(Module.bx<string>(1768291683u), Environment.NewLine, Environment.NewLine, Module.bx<string>(4069721320u)), Module.bx<string>(4086567808u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					// No runs the existing copy as it is; any answer other than Yes or No returns
					// without downloading.
					if (answer == DialogResult.No) {
						cancelButton8.Enabled = true;
						RunProcess(JoinPaths(Application.StartupPath, Module.bz<string>(3792442829u)), targetPath);
						return;
					}
					if (answer != DialogResult.Yes) {
						cancelButton8.Enabled = true;
						return;
					}
					Directory.Delete(JoinPaths(Application.StartupPath, Module.cc<string>(3655594691u)), true);
					Directory.CreateDirectory(JoinPaths(Application.StartupPath, Module.cc<string>(3655594691u)));
				}
			}
			else
			{
				// The existing copy is up to date
				if (!isBusy) {
					cancelButton8.Enabled = true;
					RunProcess(JoinPaths(Application.StartupPath, Module.bx<string>(2707003238u)), targetPath);
				}
				cancelButton8.Enabled = true;
				// A current copy skips the download and clicks cancelButton5 to continue.
				cancelButton5.PerformClick();
				return;
			}

			// A false result from DownloadFile stops here, before any WebClient is created.
			if (!DownloadFile(sourceUrl)) {
				if (isBusy) {
					cancelButton8.Enabled = true;
					logText = string.Concat(logText, Module.bx<string>(2095995424u), Environment.NewLine);
					cancelButton5.PerformClick();
				} else {
					MessageBox.Show(string.Concat(Module.bx<string>(1366783719u), Environment.NewLine, Environment.NewLine, Module.bx<string>(854813281u)), Module.cc<string>(457911901u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bx<string>(574962204u));
					cancelButton8.Enabled = true;
				}
				return;
			}

			// The handlers are attached and the stopwatch is started before DownloadFileAsync, so
			// progress and completion are measured from the real start.
			webClient = new WebClient();
			webClient.DownloadFileCompleted += OnDownloadFinished;
			webClient.DownloadProgressChanged += OnDownloadProgressChanged8;
			stopwatch.Start();
			webClient.DownloadFileAsync(new Uri(sourceUrl), JoinPaths(Application.StartupPath, Module.cb<string>(319745545u)));

		} catch (Exception exc) {
			webClient = null;
			if (isBusy) {
				cancelButton8.Enabled = true;
				logText = string.Concat(logText, Module.cc<string>(3922041932u), Environment.NewLine);
				cancelButton5.PerformClick();
			} else {
				MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			cancelButton8.Enabled = true;
		}
	}

	// Shows the speed, percentage and size of the running download
	private void OnDownloadProgressChanged8(object sender, DownloadProgressChangedEventArgs e)
	{
		// Average speed in KB per second since the start: 2,097,152 bytes after 4 seconds gives
		// 2048 / 4 = 512.
		speedLabel2.Text = string.Format(Module.cc<string>(330982039u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bz<string>(1515716921u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1532440851u);
		// Sizes are shown in MiB, so 5,242,880 bytes becomes 5 before formatting.
		sizeLabel.Text = string.Format(Module.bx<string>(2947545843u), (e.BytesReceived / 1024d / 1024d).ToString(Module.cc<string>(4146828848u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.cb<string>(556354636u)));
		// Stored on every event so the completion handler can check the final file length against
		// it.
		totalBytes = e.TotalBytesToReceive;
	}
}
