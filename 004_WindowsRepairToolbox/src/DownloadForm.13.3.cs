/*
 * Handles the end of an asynchronous transfer and picks one of four outcomes. When bih(e) is true,
 * it shows a message whose text and icon depend on HasInternetConnection, resets the progress UI
 * and returns. When the value read through bdr for the file under bdc() equals totalBytes, it
 * hands off to a BackgroundWorker whose completion goes to OnDownloadCompleted2. Otherwise
 * fanSpeedReading counts passes back through cancelButton9, until a final failure path resets the
 * counter and the UI. isBusy chooses between logging to logText and showing a message box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadCompleted13(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			bdp(stopwatch);
			// webClient is dropped right after bdp, so every later branch, including the early
			// returns, sees no client.
			webClient = null;
			// Both sub-branches below run the same cleanup and differ only in message text, icon
			// and label strings; ResetState runs only when isBusy.
			if (bih(e))
			{
				if (!HasInternetConnection())
				{
					bcj(Module.bp<string>(3477062679u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (bco(bdd(bdc(), Module.bo<string>(2223331707u))))
					{
						bcp(bdd(bdc(), Module.bn<string>(3408920882u)));
					}
					bii(progressBar2, 0);
					bbw(bytesLabel, Module.br<string>(3923652412u));
					bbw(speedLabel3, Module.bn<string>(2438510788u));
					bbw(percentLabel2, Module.bn<string>(3113728053u));
					bbw(messageLabel, "");
					if (isBusy)
					{
						ResetState();
					}
					bdx(cancelButton9, flag: true);
				}
				else if (HasInternetConnection())
				{
					bcj(Module.bo<string>(338378706u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (bco(bdd(bdc(), Module.bo<string>(2223331707u))))
					{
						bcp(bdd(bdc(), Module.bn<string>(3408920882u)));
					}
					bii(progressBar2, 0);
					bbw(bytesLabel, Module.bn<string>(106565336u));
					bbw(speedLabel3, Module.bn<string>(2438510788u));
					bbw(percentLabel2, Module.bo<string>(1928096644u));
					bbw(messageLabel, "");
					if (isBusy)
					{
						ResetState();
					}
					bdx(cancelButton9, flag: true);
				}
				return;
			}
			// Only an exact match with totalBytes goes on to extraction; any other value falls
			// through to the counter check below.
			if (bdr(bdq(bdd(bdc(), Module.bn<string>(3408920882u)))) == totalBytes)
			{
				if (!isBusy)
				{
					bbw(statusLabel2, Module.bq<string>(1099267945u));
				}
				BackgroundWorker backgroundWorker = bcq();
				// The DoWork delegate is built once and cached in DelegateCache.bsm, so later
				// completions reuse that instance.
				bcr(backgroundWorker, DelegateCache.bsm ?? (DelegateCache.bsm = new DoWorkEventHandler(DelegateCache.FileFilters.ExtractEntriesSkippingExisting)));
				bcs(backgroundWorker, OnDownloadCompleted2);
				bct(backgroundWorker);
				return;
			}
			// Counter values 0 and 1 take this branch and increment it, so the third mismatch in a
			// row (value 2) falls through to the failure path.
			if (fanSpeedReading < 2)
			{
				fanSpeedReading++;
				if (bcm(bdd(bdc(), Module.bq<string>(3846205069u))))
				{
					bcn(bdd(bdc(), Module.bq<string>(3846205069u)), flag: true);
				}
				bbw(messageLabel, Module.bo<string>(797755256u));
				bdx(cancelButton9, flag: true);
				// cancelButton9 is enabled only for the bic call and is disabled again right
				// after.
				bic(cancelButton9);
				bdx(cancelButton9, flag: false);
				return;
			}
			if (bcm(bdd(bdc(), Module.bp<string>(3126625656u))))
			{
				bcn(bdd(bdc(), Module.br<string>(2353536714u)), flag: true);
			}
			// In busy mode the outcome is appended to logText and control moves to cancelButton20
			// instead of a message box.
			if (isBusy)
			{
				bdx(cancelButton9, flag: true);
				bbw(messageLabel, "");
				logText = bfp(logText, Module.br<string>(2571973348u), bbu());
				bic(cancelButton20);
			}
			else
			{
				bcj(Module.bp<string>(2692965302u), Module.bn<string>(4292215679u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// Resetting here gives the next transfer two fresh passes.
			fanSpeedReading = 0;
			bii(progressBar2, 0);
			bbw(bytesLabel, Module.bq<string>(176105111u));
			bbw(speedLabel3, Module.br<string>(3851750488u));
			bbw(percentLabel2, Module.bp<string>(1589297073u));
			bbw(messageLabel, "");
			bdx(cancelButton9, flag: true);
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				bdx(cancelButton9, flag: true);
				logText = bfp(logText, Module.br<string>(2571973348u), bbu());
				bic(cancelButton20);
			}
			else
			{
				// Only outside busy mode does an exception reset the counter and the progress UI;
				// the busy path leaves them as they are.
				bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				fanSpeedReading = 0;
				bii(progressBar2, 0);
				bbw(bytesLabel, Module.br<string>(3923652412u));
				bbw(speedLabel3, Module.bq<string>(1143773315u));
				bbw(percentLabel2, Module.bp<string>(1589297073u));
				bbw(messageLabel, "");
				bdx(cancelButton9, flag: true);
			}
		}
	}
}
