/*
 * Two click-started download flows, each of which checks for a local copy under the startup
 * folder, decides whether to reuse it, replace it or fetch it, and then starts an asynchronous
 * WebClient download that reports speed, percentage and size on shared labels. OnDownloadClick is
 * paired with OnDownloadProgressChanged2 and OnDownloadCompleted2, and OnCancelClick with
 * OnSecondaryProgressChanged and OnDownloadCompleted3. Both flows share webClient, stopwatch and
 * totalBytes: a flow sets webClient and starts the stopwatch, the progress handler records
 * totalBytes, and completion compares the file length with it. When isBusy is true, failures are
 * appended to logText and a button is clicked programmatically instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// When true, the flows avoid interactive prompts and instead click cancelButton10 or
	/// cancelButton4 after finishing or failing.
	/// </summary>
	private bool isBusy;

	/// <summary>
	/// Holds the last TotalBytesToReceive seen by a progress handler. Completion treats the
	/// download as complete only when the file length equals this value, so the value -1, which
	/// WebClient reports for an unknown size, never counts as complete.
	/// </summary>
	private long totalBytes;

	/// <summary>
	/// Refers to the client of the running download; it is assigned before the start and set to
	/// null by the completion handler and by the error paths.
	/// </summary>
	private WebClient webClient;

	/// <summary>
	/// Counts incomplete downloads in the first flow. Values 0 and 1 cause a retry, and 2 or more
	/// stops retrying.
	/// </summary>
	private int Counter03;

	private Button cancelButton4;

	private Label sizeLabel;

	private Label speedLabel2;

	private Label percentLabel2;

	private ProgressBar progressBar2;

	private Button cancelButton10;

	private Label messageLabel;

	private Button closeButton3;

	/// <summary>
	/// Started just before each download and reset on completion, so the speed shown is measured
	/// from the start of the request.
	/// </summary>
	private Stopwatch stopwatch;

	/// <summary>
	/// Used three ways: by the DownloadFile gate, as the freshness reference for NeedsUpdate, and
	/// as the download URI.
	/// </summary>
	private string sourceUrl;

	/// <summary>
	/// Used in the second flow both as the last part of the local file path and as the argument
	/// passed to RunProcess.
	/// </summary>
	private string targetPath;

	/// <summary>
	/// Accumulates one line per busy-mode failure, and each line ends with a newline.
	/// </summary>
	private string logText;

	/// <summary>
	/// Disables closeButton3 for the whole operation and re-enables it on every early exit. After
	/// the asynchronous start it stays disabled until OnDownloadCompleted2 runs.
	/// </summary>
	private void OnDownloadClick(object sender, EventArgs e)
	{
		try
		{
			// While the named process is running, nothing is downloaded: busy mode hands off to
			// cancelButton10, and interactive mode shows a message.
			if (this.IsProcessRunning(Module.ca<string>(1770718495u)))
			{
				if (this.isBusy)
				{
					this.ClickButton(this.cancelButton10);
					return;
				}
				this.ShowMessageBox(Module.bz<string>(4085160883u), Module.cb<string>(3617726777u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				return;
			}
			if (this.HasWebClient())
			{
				this.ShowMessageBox(Module.cc<string>(2817015377u), Module.bx<string>(691040174u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.SetControlEnabled(this.closeButton3, false);
			this.LoadConfig(Module.cc<string>(895687961u));
			// Decision chain: a missing folder is created and then downloaded into; a folder
			// without the expected file is wiped and recreated; a present file that NeedsUpdate
			// does not flag is run directly; in any other case the user is asked, or in busy mode
			// the folder is silently wiped.
			if (!this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(1783037853u))))
			{
				this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(1783037853u)));
			}
			else if (!this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(355190337u))))
			{
				this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(1783037853u)), true);
				this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(525853973u)));
			}
			else if (!this.NeedsUpdate(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(1222051015u)), this.sourceUrl))
			{
				this.SetControlEnabled(this.closeButton3, true);
				if (!this.isBusy)
				{
					this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(1544183499u)), Module.cb<string>(100984293u));
				}
				else
				{
					this.ClickButton(this.cancelButton10);
				}
				return;
			}
			else if (!this.isBusy)
			{
				// Yes wipes the folder and downloads again, No runs the existing copy, and Cancel
				// (or closing the box) only re-enables the close button.
				DialogResult answer = this.ShowMessageBox(this.JoinFourStrings(Module.bz<string>(3355341926u), this.GetNewLine(), this.GetNewLine(), Module.cc<string>(2460137233u)), Module.ca<string>(481043423u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (answer == DialogResult.No)
				{
					this.SetControlEnabled(this.closeButton3, true);
					this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(3892833196u)), Module.ca<string>(3083312187u));
					return;
				}
				if (answer != DialogResult.Yes)
				{
					this.SetControlEnabled(this.closeButton3, true);
					return;
				}
				this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(1783037853u)), true);
				this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(3892833196u)));
			}
			else
			{
				this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(1783037853u)), true);
				this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(1935952963u)));
			}
			// A false result aborts before any WebClient exists, so the completion handler never
			// runs for this attempt.
			if (!this.DownloadFile(this.sourceUrl))
			{
				if (!this.isBusy)
				{
					this.ShowMessageWithOptions(this.JoinFourStrings(Module.ca<string>(2996588318u), this.GetNewLine(), this.GetNewLine(), Module.bx<string>(854813281u)), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.cc<string>(2386823417u));
					this.SetControlEnabled(this.closeButton3, true);
				}
				else
				{
					this.SetControlEnabled(this.closeButton3, true);
					this.logText = this.JoinThreeStrings(this.logText, Module.cc<string>(1162135202u), this.GetNewLine());
					this.ClickButton(this.cancelButton10);
				}
				return;
			}
			WebClient client;
			this.webClient = (client = this.CreateWebClient());
			try
			{
				// The handlers are attached before the download starts so that no early progress
				// or completion event is missed.
				this.AddDownloadCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted2));
				this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged2));
				this.StartStopwatch(this.stopwatch);
				this.DownloadFileAsyncTo(this.webClient, this.CreateUri(this.sourceUrl), this.JoinPaths(this.GetStartupPath(), Module.cc<string>(2599496663u)));
			}
			finally
			{
				if (client != null)
				{
					this.DisposeResource(client);
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception from the checks, the directory work or the start reaches this point,
			// and the exception message is shown with no caption.
			this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.SetControlEnabled(this.closeButton3, true);
		}
	}

	/// <summary>
	/// Speed is received bytes / 1024 / elapsed seconds. For example, 2,097,152 bytes after 4 s
	/// gives 512 in kilobytes per second. Sizes are shown in megabytes: 5,242,880 bytes is shown as
	/// 5.
	/// </summary>
	private void OnDownloadProgressChanged2(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel2.Text = string.Format(Module.cc<string>(330982039u), ((double)this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.cc<string>(2156875135u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.cc<string>(2782623254u);
		this.sizeLabel.Text = string.Format(Module.cb<string>(709896954u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bz<string>(2807084084u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bz<string>(2807084084u)));
		// Stored on every event so that the completion handler sees the last reported total.
		this.totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Cleared first so that a new download can start even if later steps throw.
			this.webClient = null;
			this.ResetStopwatch(this.stopwatch);
			this.SetProgressValue(this.progressBar2, 0);
			this.SetControlEnabled(this.closeButton3, true);
			// For a cancelled download the message depends on whether the internet is available,
			// and in both branches any partial file is deleted.
			if (this.IsCancelled(e))
			{
				if (this.IsInternetAvailable())
				{
					this.ShowMessageBox(Module.cc<string>(3455035115u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(355190337u))))
					{
						this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(3651364801u)));
					}
				}
				else
				{
					this.ShowMessageBox(Module.ca<string>(2018262226u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(3651364801u))))
					{
						this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(2599496663u)));
					}
				}
				if (this.isBusy)
				{
					this.ResetStatusLabels();
				}
			}
			// The labels are reset for every outcome, and then a cancelled download stops here.
			this.SetControlText(this.sizeLabel, Module.ca<string>(3478696107u));
			this.SetControlText(this.speedLabel2, Module.bz<string>(2578376930u));
			this.SetControlText(this.percentLabel2, Module.cc<string>(3525926197u));
			this.SetControlText(this.messageLabel, "");
			if (this.IsCancelled(e))
			{
				return;
			}
			// The download counts as complete only when the byte counts match exactly. For
			// example, a 10,485,760-byte file with totalBytes 10,485,760 is run (or handed off in
			// busy mode), while 10,000,000 falls through to the retry logic.
			if (this.GetFileSize(this.CreateFileInfo(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(1738330178u)))) == this.totalBytes)
			{
				this.SetControlEnabled(this.closeButton3, true);
				if (!this.isBusy)
				{
					this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(1935952963u)), Module.bz<string>(3288008435u));
				}
				else
				{
					this.ClickButton(this.cancelButton10);
				}
			}
			else if (this.Counter03 >= 2)
			{
				if (this.isBusy)
				{
					this.SetControlEnabled(this.closeButton3, true);
					this.SetControlText(this.messageLabel, "");
					this.logText = this.JoinThreeStrings(this.logText, Module.cb<string>(449082814u), this.GetNewLine());
					this.ClickButton(this.cancelButton10);
				}
				else
				{
					this.ShowMessageBox(Module.ca<string>(3718600298u), Module.cb<string>(4173034325u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					this.Counter03 = 0;
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlEnabled(this.closeButton3, true);
					this.SetControlText(this.sizeLabel, Module.bz<string>(3368758243u));
					this.SetControlText(this.speedLabel2, Module.ca<string>(1615238766u));
					this.SetControlText(this.percentLabel2, Module.bx<string>(3999527620u));
					this.SetControlText(this.messageLabel, "");
				}
			}
			else
			{
				// The counter is incremented before the retry, which gives two automatic retries
				// in total. The folder is removed so that the next attempt starts clean.
				this.Counter03++;
				if (this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(1935952963u))))
				{
					this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(525853973u)), true);
				}
				this.SetControlText(this.messageLabel, Module.cc<string>(1499473525u));
				// closeButton3 is enabled only for the programmatic click and then disabled again.
				this.SetControlEnabled(this.closeButton3, true);
				this.ClickButton(this.closeButton3);
				this.SetControlEnabled(this.closeButton3, false);
			}
		}
		catch (Exception ex)
		{
			// webClient is cleared here as well, because an exception may skip the assignment at
			// the top of the try block.
			this.webClient = null;
			if (this.isBusy)
			{
				this.SetControlEnabled(this.closeButton3, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bx<string>(2826812679u), this.GetNewLine());
				this.ClickButton(this.cancelButton10);
			}
			else
			{
				this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			this.SetControlEnabled(this.closeButton3, true);
		}
	}

	/// <summary>
	/// Mirrors OnDownloadClick for a second tool. cancelButton10 plays the role of the disabled
	/// button, cancelButton4 is the busy-mode hand-off, and the file checked and run is located by
	/// targetPath.
	/// </summary>
	private void OnCancelClick(object sender, EventArgs e)
	{
		try
		{
			if (this.HasWebClient())
			{
				this.ShowMessageBox(Module.bz<string>(89556823u), Module.cb<string>(557455235u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.SetControlEnabled(this.cancelButton10, false);
			this.LoadConfig(Module.bz<string>(2403460997u));
			if (!this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(3061500063u))))
			{
				this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4134992953u)));
			}
			else if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.cc<string>(2103259089u), this.targetPath)))
			{
				this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(1699021706u)), true);
				this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4134992953u)));
			}
			else if (!this.NeedsUpdate(this.JoinThreeStrings(this.GetStartupPath(), Module.cc<string>(2103259089u), this.targetPath), this.sourceUrl))
			{
				this.SetControlEnabled(this.cancelButton10, true);
				if (!this.isBusy)
				{
					this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2787504207u)), this.targetPath);
				}
				else
				{
					this.ClickButton(this.cancelButton4);
				}
				return;
			}
			else if (!this.isBusy)
			{
				// Yes re-downloads, No runs the existing copy with targetPath as the argument, and
				// any other answer only re-enables cancelButton10.
				DialogResult answer = this.ShowMessageBox(this.JoinFourStrings(Module.bz<string>(3355341926u), this.GetNewLine(), this.GetNewLine(), Module.bz<string>(3587371671u)), Module.bx<string>(4086567808u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (answer == DialogResult.No)
				{
					this.SetControlEnabled(this.cancelButton10, true);
					this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2787504207u)), this.targetPath);
					return;
				}
				if (answer != DialogResult.Yes)
				{
					this.SetControlEnabled(this.cancelButton10, true);
					return;
				}
				this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(1699021706u)), true);
				this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(1457621103u)));
			}
			else
			{
				this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(1699021706u)), true);
				this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(1457621103u)));
			}
			// When the gate fails, the attempt stops before any client is created: interactive
			// mode reports the failure, and busy mode logs it and hands off.
			if (!this.DownloadFile(this.sourceUrl))
			{
				if (!this.isBusy)
				{
					this.ShowMessageWithOptions(this.JoinFourStrings(Module.cc<string>(3596659330u), this.GetNewLine(), this.GetNewLine(), Module.bx<string>(854813281u)), Module.cb<string>(4173034325u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.cb<string>(3274884867u));
					this.SetControlEnabled(this.cancelButton10, true);
				}
				else
				{
					this.SetControlEnabled(this.cancelButton10, true);
					this.logText = this.JoinThreeStrings(this.logText, Module.ca<string>(2757073649u), this.GetNewLine());
					this.ClickButton(this.cancelButton4);
				}
				return;
			}
			WebClient client;
			this.webClient = (client = this.CreateWebClient());
			try
			{
				// OnDownloadCompleted3 receives the completion of this flow, and progress goes to
				// OnSecondaryProgressChanged.
				this.AddDownloadCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted3));
				this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnSecondaryProgressChanged));
				this.StartStopwatch(this.stopwatch);
				this.DownloadFileAsyncTo(this.webClient, this.CreateUri(this.sourceUrl), this.JoinPaths(this.GetStartupPath(), Module.cb<string>(24213134u)));
			}
			finally
			{
				if (client != null)
				{
					this.DisposeResource(client);
				}
			}
		}
		catch (Exception ex)
		{
			// webClient is cleared so that a later click is not blocked, and busy mode logs the
			// failure and moves on through cancelButton4 instead of showing a dialog.
			this.webClient = null;
			if (this.isBusy)
			{
				this.SetControlEnabled(this.cancelButton10, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bz<string>(593991217u), this.GetNewLine());
				this.ClickButton(this.cancelButton4);
			}
			else
			{
				this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.SetControlEnabled(this.cancelButton10, true);
			}
		}
	}

	/// <summary>
	/// Uses the same arithmetic as OnDownloadProgressChanged2, differing only in format strings. It
	/// also updates totalBytes, which the second flow's completion handler is expected to compare
	/// against.
	/// </summary>
	private void OnSecondaryProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel2.Text = string.Format(Module.cc<string>(330982039u), ((double)this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.cb<string>(4069980111u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.cc<string>(2782623254u);
		this.sizeLabel.Text = string.Format(Module.cc<string>(3330370038u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848u)));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
