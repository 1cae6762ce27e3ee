/*
 * Fetches a tool into a folder under the application's startup path, then launches or extracts it.
 * OnUpdateClicked chooses between launching the local copy, refreshing it or downloading it. To
 * decide, it reads the page at downloadUrl and compares a size taken from it by regex with the
 * local file. It then starts an asynchronous file download whose progress
 * OnDownloadProgressChanged11 reports and records in totalBytes. OnDownloadCompleted15 compares
 * the saved file against totalBytes to pick extraction, a retry or failure. When isBusy2 is set,
 * prompts are skipped, failures are appended to logText, and a simulated button click moves the
 * flow on.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Checks the outcome in a fixed order: cancellation first, then a size match, then up to two
	/// retries, and finally failure.
	/// </summary>
	private void OnDownloadCompleted15(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Resetting the stopwatch lets the next download's speed figures start from zero, and
			// clearing webClient marks that no client is in use.
			ResetStopwatch(this.stopwatch);
			this.webClient = null;
			if (IsAsyncCancelled(e))
			{
				// A cancellation with no connectivity also deletes the partly written file, so a
				// later check cannot find a truncated copy.
				if (!CanReachInternet())
				{
					ShowMessage(Module.bu<string>(1392605816U), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(3916830430U))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bt<string>(2497933035U)));
					}
				}
				this.progressBar.Value = 0;
				this.statusLabel.Text = Module.bt<string>(2800523112U);
				this.speedLabel.Text = Module.bu<string>(478830171U);
				this.percentLabel.Text = Module.bw<string>(251061805U);
				this.messageLabel.Text = string.Empty;
				if (this.isBusy2)
				{
					this.ResetInterface();
				}
				this.cancelButton6.Enabled = true;
				return;
			}
			// totalBytes holds the last TotalBytesToReceive reported during progress, so equal
			// sizes mean the whole file arrived.
			if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bs<string>(3916830430U)))) == this.totalBytes)
			{
				if (!this.isBusy2)
				{
					this.statusLabel2.Text = Module.bu<string>(2671990281U);
				}
				BackgroundWorker worker = CreateWorker();
				// The work handler delegate is created once and cached in a static field, so later
				// completions reuse it.
				AddDoWorkHandler(worker, DownloadForm.HandlerCache.WorkHandler11 ?? (DownloadForm.HandlerCache.WorkHandler11 = new DoWorkEventHandler(DownloadForm.HandlerCache.Instance.ExtractConditionalEntries)));
				AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.HandleExtractCompleted));
				StartWorker(worker);
				return;
			}
			// Allows two retries: a first mismatch raises the count to 1 and a second to 2. A
			// third mismatch reaches the failure path, which resets the count to 0.
			if (this.retryCount17 < 2)
			{
				this.retryCount17++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bv<string>(2659571558U))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(1821642436U)), true);
				}
				this.messageLabel.Text = Module.bt<string>(725909981U);
				// The button is enabled only for the simulated click and disabled again right
				// after.
				this.cancelButton6.Enabled = true;
				ClickButton(this.cancelButton6);
				this.cancelButton6.Enabled = false;
				return;
			}
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bu<string>(3675098329U))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(1821642436U)), true);
			}
			// Unattended runs log the failure and close through closeButton2, while interactive
			// runs show a message instead.
			if (this.isBusy2)
			{
				this.cancelButton6.Enabled = true;
				this.messageLabel.Text = string.Empty;
				this.logText = ConcatThreeStrings(this.logText, Module.bt<string>(956133776U), GetNewLine());
				ClickButton(this.closeButton2);
			}
			if (!this.isBusy2)
			{
				ShowMessage(Module.bu<string>(2398818567U), Module.bv<string>(1558773767U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// Resetting the counter gives the next download its two retries again.
			this.retryCount17 = 0;
			this.progressBar.Value = 0;
			this.statusLabel.Text = Module.bv<string>(1842166688U);
			this.speedLabel.Text = Module.bt<string>(2239868836U);
			this.percentLabel.Text = Module.bs<string>(718597002U);
			this.messageLabel.Text = string.Empty;
			this.cancelButton6.Enabled = true;
		}
		catch (Exception ex)
		{
			// Any exception clears the client. Interactive runs also reset the progress display
			// the same way the failure path does.
			this.webClient = null;
			if (this.isBusy2)
			{
				this.cancelButton6.Enabled = true;
				this.logText = ConcatThreeStrings(this.logText, Module.bw<string>(988009518U), GetNewLine());
				ClickButton(this.closeButton2);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.retryCount17 = 0;
				this.progressBar.Value = 0;
				this.statusLabel.Text = Module.bv<string>(1842166688U);
				this.speedLabel.Text = Module.bs<string>(42642713U);
				this.percentLabel.Text = Module.bw<string>(251061805U);
				this.messageLabel.Text = string.Empty;
				this.cancelButton6.Enabled = true;
			}
		}
	}

	/// <summary>
	/// Every branch that ends without starting a download re-enables closeButton2, except when the
	/// click is forwarded to cancelButton9 or a client is already active.
	/// </summary>
	private void OnUpdateClicked(object sender, EventArgs e)
	{
		// The confirmation is skipped when messageLabel already shows one particular text or the
		// run is unattended. Choosing Cancel ends the handler before any work starts.
		if (StringsDiffer(this.messageLabel.Text, Module.bu<string>(2667407148U)))
		{
			if (!this.isBusy2)
			{
				if (ShowMessage(ConcatFourStrings(Module.bt<string>(2037485445U), GetNewLine(), GetNewLine(), Module.bv<string>(2036823261U)), Module.bt<string>(1156547148U), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
				{
					this.closeButton2.Enabled = true;
					return;
				}
			}
		}
		try
		{
			// Returns early while another client is active, so two transfers never overlap.
			if (IsClientActive())
			{
				ShowMessage(Module.bv<string>(230741972U), Module.bs<string>(2987977595U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.ajd();
			if (this.isBusy2 && this.isInstallPending)
			{
				try
				{
					this.ResetInterface();
					this.isInstallPending = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessage(GetExceptionMessage(ex), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			this.LoadGlobalSetting(Module.bv<string>(237237812U));
			// In unattended mode, a matching installPath skips the whole download and moves on
			// through cancelButton9.
			if (this.isBusy2 && StringsEqual(DownloadForm.installPath, Module.bu<string>(751854042U)))
			{
				ClickButton(this.cancelButton9);
				return;
			}
			this.closeButton2.Enabled = false;
			this.LoadSettingsFromXml(Module.bt<string>(839491060U));
			// A missing folder is created, and a folder without the file is recreated; both then
			// fall through to the download. Only when the file is present is an update check made.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bu<string>(476711088U))))
			{
				CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bs<string>(914591448U)));
			}
			else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(4190042323U), this.fileName)))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bt<string>(3904683529U)), true);
				CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bt<string>(3904683529U)));
			}
			else
			{
				// Without connectivity updateAvailable stays false, so the local copy is used
				// unchecked.
				bool updateAvailable = false;
				if (CanReachInternet())
				{
					using (WebClient client = this.webClient = CreateWebClient())
					{
						string text = string.Empty;
						text = DownloadStringContent(this.webClient, this.downloadUrl);
						Match match = MatchRegex(CreateRegex(Module.bw<string>(1823096537U)), text);
						if (IsGroupSuccess(match))
						{
							string remoteSize = ObjectToString(match);
							// The regex match text is handed to IsRemoteSizeLarger together with
							// the local file path, and its result alone decides whether to
							// refresh.
							updateAvailable = this.IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2959864182U), this.fileName), remoteSize);
						}
					}
					this.webClient = null;
				}
				if (!updateAvailable)
				{
					this.closeButton2.Enabled = true;
					if (!this.isBusy2)
					{
						this.LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(186275567U)), this.fileName);
					}
					else
					{
						ClickButton(this.cancelButton9);
					}
					return;
				}
				// Unattended or paused runs refresh the folder silently instead of asking.
				if (this.isBusy2 || this.isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(186275567U)), true);
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(186275567U)));
				}
				else
				{
					// Yes clears the folder and downloads again, No launches the existing copy,
					// and Cancel stops with nothing changed.
					DialogResult answer = ShowMessage(ConcatFourStrings(Module.bv<string>(2034126694U), GetNewLine(), GetNewLine(), Module.bt<string>(1137595290U)), Module.bu<string>(3037549820U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						this.closeButton2.Enabled = true;
						this.LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(914591448U)), this.fileName);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						this.closeButton2.Enabled = true;
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(3230703339U)), true);
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bt<string>(3904683529U)));
				}
			}
			if (!this.TryDownloadFile(this.downloadUrl))
			{
				if (!this.isBusy2)
				{
					ShowMessageWithOptions(ConcatFourStrings(Module.bt<string>(631447056U), GetNewLine(), GetNewLine(), Module.bu<string>(1484106583U)), Module.bv<string>(1558773767U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bs<string>(2005174098U));
					this.closeButton2.Enabled = true;
				}
				else
				{
					this.closeButton2.Enabled = true;
					this.logText = ConcatThreeStrings(this.logText, Module.bv<string>(331367294U), GetNewLine());
					ClickButton(this.cancelButton9);
				}
				return;
			}
			string page = string.Empty;
			// The page is fetched a second time to find the file link. Both handlers are attached
			// before the asynchronous download starts, and the stopwatch is started so the speed
			// calculation has an elapsed time.
			using (WebClient downloadClient = this.webClient = CreateWebClient())
			{
				page = DownloadStringContent(this.webClient, this.downloadUrl);
				Match linkMatch = MatchRegex(CreateRegex(Module.bt<string>(3982081467U)), page);
				if (IsGroupSuccess(linkMatch))
				{
					string link = ObjectToString(linkMatch);
					AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted16));
					AddDownloadProgressChangedHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged11));
					StartStopwatch(this.stopwatch);
					DownloadFileAsyncToPath(this.webClient, CreateUri(link), ConcatStrings(GetStartupPath(), Module.bv<string>(695701555U)));
				}
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (!this.isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.closeButton2.Enabled = true;
			}
			else
			{
				this.closeButton2.Enabled = true;
				this.logText = ConcatThreeStrings(this.logText, Module.bt<string>(3118837114U), GetNewLine());
				ClickButton(this.cancelButton9);
			}
		}
	}

	/// <summary>
	/// Speed is bytes divided by 1024 and then by elapsed seconds. For example, 2,048,000 bytes
	/// after 4 seconds shows 500 KB/s.
	/// </summary>
	private void OnDownloadProgressChanged11(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format(Module.bu<string>(2306430742U), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bu<string>(2399409939U)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bv<string>(43978638U);
		// Sizes are shown in megabytes. For example, 5,242,880 bytes divides down to 5.
		this.statusLabel.Text = string.Format(Module.bt<string>(838233146U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bw<string>(975062149U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bt<string>(417742439U)));
		// Stored so the completion handler can compare the saved file's length against the
		// expected total.
		this.totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// When true, dialogs are skipped and outcomes are written to logText, with simulated clicks
	/// moving the flow on.
	/// </summary>
	private bool isBusy2;

	private bool isPaused;

	private long totalBytes;

	/// <summary>
	/// Set while a client is in use and cleared on completion or error.
	/// </summary>
	private WebClient webClient;

	public static string installPath;

	/// <summary>
	/// Counts size-mismatch retries. It ranges from 0 to 2 and is reset after a final failure.
	/// </summary>
	private int retryCount17;

	private bool isInstallPending;

	private Label statusLabel;

	private Label speedLabel;

	private Label percentLabel;

	private ProgressBar progressBar;

	private Label statusLabel2;

	private Button cancelButton6;

	private Button closeButton2;

	private Label messageLabel;

	private Button cancelButton9;

	private Stopwatch stopwatch;

	private string downloadUrl;

	private string fileName;

	private string logText;
}
