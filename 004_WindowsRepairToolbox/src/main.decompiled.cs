/*
 * Handles the end of an asynchronous WebClient download on this form. It stops the stopwatch,
 * drops the client, then takes one of four paths. A cancellation with no internet, or one while
 * online, shows a message, deletes a file under the startup path and resets the progress controls.
 * A saved file whose size differs from totalBytes is retried through cancelButton9 a limited
 * number of times. A matching file starts a BackgroundWorker that finishes in
 * OnCompressCompleted2. When isBusy2 is set, failures are appended to logText and cancelButton16
 * is clicked instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;
using gZGpaxfFTDMJreSGVDzLMDXzfyju;

public partial class DownloadForm : Form
{
	private void HandleDownloadCompleted3(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.stopwatch);
			this.webClient = null;
			// Offline cancellation is tested first, so the next branch only sees cancellations
			// while the internet is reachable.
			if (IsAsyncCancelled(e) && !CanReachInternet())
			{
				ShowMessage(Module.bu<string>(1392605816u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				// The existence check and the delete each read their file name from a separate
				// string key.
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(1026530039u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bu<string>(839658734u)));
				}
				SetProgressBarValue(this.progressBar, 0);
				SetControlText(this.statusLabel, Module.bu<string>(2946147615u));
				SetControlText(this.speedLabel, Module.bt<string>(2239868836u));
				SetControlText(this.percentLabel, Module.bt<string>(1729317903u));
				SetControlText(this.messageLabel, "");
				if (this.isBusy2)
				{
					this.ResetInterface();
				}
				SetControlEnabled(this.cancelButton9, true);
			}
			else if (IsAsyncCancelled(e))
			{
				if (CanReachInternet())
				{
					ShowMessage(Module.bu<string>(2489235152u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(839658734u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bw<string>(2019207701u)));
					}
					SetProgressBarValue(this.progressBar, 0);
					SetControlText(this.statusLabel, Module.bu<string>(2946147615u));
					SetControlText(this.speedLabel, Module.bt<string>(2239868836u));
					SetControlText(this.percentLabel, Module.bv<string>(3663837993u));
					SetControlText(this.messageLabel, "");
					if (this.isBusy2)
					{
						this.ResetInterface();
					}
					SetControlEnabled(this.cancelButton9, true);
				}
			}
			else if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bv<string>(1040450065u)))) != this.totalBytes)
			{
				// The counter starts at 0, so mismatches at 0 and 1 retry (two retries), and a
				// mismatch at 2 gives up and resets the counter to 0.
				if (this.retryCount19 < 2)
				{
					this.retryCount19++;
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(1908775765u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(3858074294u)), true);
					}
					SetControlText(this.messageLabel, Module.bt<string>(95488399u));
					// The button is enabled only around the programmatic click, which restarts
					// through its own handler, and is disabled afterwards so the user cannot press
					// it during the retry.
					SetControlEnabled(this.cancelButton9, true);
					ClickButton(this.cancelButton9);
					SetControlEnabled(this.cancelButton9, false);
				}
				else
				{
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(3858074294u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bt<string>(3764519960u)), true);
					}
					if (this.isBusy2)
					{
						SetControlEnabled(this.cancelButton9, true);
						SetControlText(this.messageLabel, "");
						this.logText = ConcatThreeStrings(this.logText, Module.bw<string>(1517310937u), GetNewLine());
						ClickButton(this.cancelButton16);
					}
					else
					{
						ShowMessage(Module.bs<string>(676826605u), Module.bv<string>(1558773767u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					this.retryCount19 = 0;
					SetProgressBarValue(this.progressBar, 0);
					SetControlText(this.statusLabel, Module.bu<string>(2946147615u));
				}
			}
			else
			{
				if (!this.isBusy2)
				{
					SetControlText(this.statusLabel2, Module.bw<string>(1380329524u));
				}
				// The follow-up work runs off the UI thread. Its handler delegate is created once
				// and then reused from HandlerCache.WorkHandler13.
				BackgroundWorker backgroundWorker = CreateWorker();
				AddDoWorkHandler(backgroundWorker, HandlerCache.WorkHandler13 ?? (HandlerCache.WorkHandler13 = new DoWorkEventHandler(HandlerCache.Instance.CollectFilesFromDirectory)));
				AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnCompressCompleted2));
				StartWorker(backgroundWorker);
			}
		}
		catch (Exception ex)
		{
			// Any exception in the steps above ends here. In busy mode it is logged and the flow
			// moves on through cancelButton16; otherwise the message is shown and the retry
			// counter and progress controls are reset.
			this.webClient = null;
			if (this.isBusy2)
			{
				SetControlEnabled(this.cancelButton9, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bv<string>(196865373u), GetNewLine());
				ClickButton(this.cancelButton16);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.retryCount19 = 0;
				SetProgressBarValue(this.progressBar, 0);
				SetControlText(this.statusLabel, Module.bw<string>(3136968198u));
				SetControlText(this.speedLabel, Module.bw<string>(3638864962u));
				SetControlText(this.percentLabel, Module.bv<string>(3663837993u));
				SetControlText(this.messageLabel, "");
				SetControlEnabled(this.cancelButton9, true);
			}
		}
	}

	private bool isBusy2;

	/// <summary>
	/// Expected download size in bytes, compared against the saved file's length.
	/// </summary>
	private long totalBytes;

	private WebClient webClient;

	/// <summary>
	/// Kept across completions so size-mismatch retries can be counted; set back to 0 on giving up
	/// or on an error outside busy mode.
	/// </summary>
	private int retryCount19;

	private Label statusLabel;

	private Label speedLabel;

	private Label percentLabel;

	private ProgressBar progressBar;

	private Label statusLabel2;

	private Label messageLabel;

	private Button cancelButton9;

	private Button cancelButton16;

	private Stopwatch stopwatch;

	private string logText;
}
