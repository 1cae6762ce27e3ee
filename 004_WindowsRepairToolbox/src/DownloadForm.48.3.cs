/*
 * Runs a file download inside a form and reports its progress and outcome. StartDownload6 checks
 * preconditions, registers handlers on a fresh WebClient and starts the transfer.
 * OnDownloadProgressChanged44 updates the speed, size and percent labels and records the expected
 * byte count in totalBytes. OnDownloadCompleted45 compares that count with the file on disk: it
 * restarts on a match, retries up to twice on a mismatch, and then gives up. The isBusy flag
 * switches every failure report between appending to logText and showing a message box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Resets the client field and the controls first, so every later branch starts from the same
	/// idle display.
	/// </summary>
	private void OnDownloadCompleted45(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			bdp(stopwatch);
			bii(progressBar, 0);
			bdx(cancelButton14, true);
			// The two bih(e) branches differ only in which message is shown and which path is
			// checked. Both still fall through to the label updates below.
			if (bih(e) && !HasInternetConnection())
			{
				bcj(Module.bq<string>(146335300U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (bco(bfp(bdc(), Module.bo<string>(3852542428U), fileName)))
				{
					bcp(bfp(bdc(), Module.bo<string>(3852542428U), fileName));
				}
				if (isBusy)
				{
					ResetState();
				}
			}
			else if (bih(e) && HasInternetConnection())
			{
				bcj(Module.bn<string>(656522699U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (bco(bfp(bdc(), Module.bp<string>(3084015929U), fileName)))
				{
					bcp(bfp(bdc(), Module.bq<string>(2160775778U), fileName));
				}
				if (isBusy)
				{
					ResetState();
				}
			}
			bbw(sizeLabel, Module.bo<string>(502520193U));
			bbw(speedLabel, Module.bn<string>(2438510788U));
			bbw(percentLabel, Module.bn<string>(3113728053U));
			if (isBusy)
			{
				bbw(statusGroup, Module.bn<string>(2367555216U));
			}
			else
			{
				bbw(statusGroup, Module.bn<string>(3786170111U));
			}
			// Once bih(e) holds, nothing below runs, so the size check and the retries are
			// skipped.
			if (bih(e))
			{
				return;
			}
			// totalBytes holds the last TotalBytesToReceive seen by the progress handler. A match
			// starts StartDownload6 again.
			if (bdr(bdq(bfp(bdc(), Module.bn<string>(2291213069U), fileName))) == totalBytes)
			{
				StartDownload6();
				return;
			}
			// Counts 0 and 1 pass, so a mismatch triggers at most two retries. The third mismatch
			// falls through to the give-up path.
			if (retryCount14 < 2)
			{
				retryCount14++;
				if (bco(bfp(bdc(), Module.br<string>(3311698931U), fileName)))
				{
					bcp(bfp(bdc(), Module.bp<string>(3084015929U), fileName));
				}
				bbw(statusGroup, Module.bq<string>(2712264014U));
				bdx(cancelButton14, true);
				bic(cancelButton14);
				bdx(cancelButton14, false);
				return;
			}
			if (bco(bfp(bdc(), Module.bp<string>(3084015929U), fileName)))
			{
				bcp(bfp(bdc(), Module.bn<string>(2291213069U), fileName));
			}
			if (isBusy)
			{
				bdx(cancelButton14, true);
				bbw(statusGroup, Module.bp<string>(3009333366U));
				logText = bfp(logText, Module.bo<string>(3406741217U), bbu());
				bic(cancelButton25);
			}
			else
			{
				bcj(Module.br<string>(3204633172U), Module.bn<string>(4292215679U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// Clears the counter so that the next download gets a fresh set of retries.
			retryCount14 = 0;
			bii(progressBar, 0);
			bdx(cancelButton14, true);
			bbw(sizeLabel, Module.bn<string>(106565336U));
			bbw(speedLabel, Module.bp<string>(4051408322U));
			bbw(percentLabel, Module.bq<string>(205874922U));
			if (!isBusy)
			{
				bbw(statusGroup, Module.bn<string>(3786170111U));
			}
			else
			{
				bbw(statusGroup, Module.bq<string>(3828183887U));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				bdx(cancelButton14, true);
				logText = bfp(logText, Module.bp<string>(1189705678U), bbu());
				bic(cancelButton25);
			}
			else
			{
				bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount14 = 0;
				bii(progressBar, 0);
				bdx(cancelButton14, true);
				bbw(sizeLabel, Module.bo<string>(502520193U));
				bbw(speedLabel, Module.bq<string>(1143773315U));
				bbw(percentLabel, Module.bp<string>(1589297073U));
				bbw(statusGroup, Module.bq<string>(4256361376U));
			}
		}
	}

	private void StartDownload6()
	{
		WebClient client = null;
		try
		{
			// Refuses to start while another transfer is in progress.
			if (IsDownloading())
			{
				bcj(Module.bo<string>(256650760U), Module.br<string>(1803718317U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			UpdateElapsedTimer();
			// In busy mode with a pending resume, the call only resets state and clears the flag,
			// so a later call is needed to actually download.
			if (isBusy && resumePending)
			{
				try
				{
					ResetState();
					resumePending = false;
					return;
				}
				catch (Exception ex)
				{
					bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			bdx(cancelButton14, false);
			LoadConfig(Module.bq<string>(422378111U));
			// If TryDownloadData fails for downloadUrl2, the method stops before any client is
			// created.
			if (!TryDownloadData(downloadUrl2))
			{
				if (isBusy)
				{
					bdx(cancelButton14, true);
					logText = bfp(logText, Module.bq<string>(2377278967U), bbu());
					bic(cancelButton25);
					return;
				}
				bie(bid(Module.bq<string>(266609316U), bbu(), bbu(), Module.bq<string>(838558079U)), Module.bp<string>(2662099131U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, Module.bq<string>(2407048778U));
				bdx(cancelButton14, true);
				return;
			}
			if (!bcm(targetPath))
			{
				beq(targetPath);
			}
			// The field and the local share one instance, so the finally block acts on that client
			// even if the field is cleared elsewhere.
			webClient = client = bdh();
			WebClient webClient3 = client;
			try
			{
				bdi(webClient, new AsyncCompletedEventHandler(OnDownloadFinished));
				bdj(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged44));
				bdk(stopwatch);
				bdm(webClient, bdl(downloadUrl2), bfp(bdc(), Module.bo<string>(3852542428U), fileName));
			}
			finally
			{
				if (webClient3 != null)
				{
					bdn(webClient3);
				}
			}
		}
		catch (Exception ex2)
		{
			webClient = null;
			if (isBusy)
			{
				bdx(cancelButton14, true);
				logText = bfp(logText, Module.bn<string>(1492586040U), bbu());
				bic(cancelButton25);
			}
			else
			{
				bcj(bci(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			bdx(cancelButton14, true);
		}
	}

	private void OnDownloadProgressChanged44(object sender, DownloadProgressChangedEventArgs e)
	{
		// The value divided by 1024 and then by elapsed seconds: 2,048,000 over 4 s gives 500.
		// With zero elapsed seconds, double division yields Infinity or NaN instead of throwing.
		speedLabel.Text = string.Format(Module.br<string>(42121179U), ((double)bif(e) / 1024.0 / big(stopwatch).TotalSeconds).ToString(Module.bq<string>(3340416975U)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4166454557U);
		// Converts bytes to megabytes by dividing by 1024 twice; for example, 5,242,880 becomes
		// 5.0.
		sizeLabel.Text = string.Format(Module.bn<string>(3788945318U), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(2989800290U)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300U)));
		// Saved so that the completion handler can check the downloaded file's size.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Selects quiet handling, which appends to logText and calls bic on cancelButton25, over
	/// message boxes.
	/// </summary>
	private bool isBusy;

	private long totalBytes;

	private WebClient webClient;

	/// <summary>
	/// Static, so it is shared by every instance of the form.
	/// </summary>
	private static string targetPath;

	private int retryCount14;

	private bool resumePending;

	private ProgressBar progressBar;

	private GroupBox statusGroup;

	private Label percentLabel;

	private Label sizeLabel;

	private Label speedLabel;

	private Button cancelButton25;

	private Button cancelButton14;

	private Stopwatch stopwatch;

	private string downloadUrl2;

	private string fileName;

	private string logText;
}
