/*
 * Handles the end of an asynchronous download, plus several button handlers that each wrap one
 * call in a try/catch. OnDownloadCompleted27 clears webClient and then takes one of four paths. If
 * bih(e) is true, it splits on HasInternetConnection. If the length matches totalBytes, it starts
 * a BackgroundWorker. Once marginLeft reaches 2, it resets the form. Otherwise it counts one more
 * mismatch and acts on cancelButton8. The isBusy flag decides whether failures go to bcj or are
 * appended to logText and followed by bic(actionButton11). Every handler passes caught exceptions
 * through bci to bcj.
 */
using ns1;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
public partial class DownloadForm : Form
{
	/// <summary>
	/// When true, failure paths write to logText and call bic(actionButton11) instead of calling
	/// bcj, and the bih(e) branches also call ResetState.
	/// </summary>
	private bool isBusy;

	/// <summary>
	/// Expected length; only an exact match with bdr(bdq(...)) of the downloaded path leads to the
	/// BackgroundWorker step.
	/// </summary>
	private long totalBytes;

	private WebClient webClient;

	/// <summary>
	/// Counts completions whose length did not match totalBytes. The first two take it from 0 to 1
	/// to 2, and the third sees 2 and resets it to 0.
	/// </summary>
	private int marginLeft;

	private Label bytesLabel;

	private Label speedLabel3;

	private Label percentLabel2;

	private ProgressBar progressBar2;

	private Label statusLabel2;

	private Button actionButton11;

	private Label messageLabel;

	private Button cancelButton8;

	private Stopwatch stopwatch;

	private string logText;

	private void OnDownloadCompleted27(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Runs before any branching, so stopwatch is handled on every outcome. If it throws,
			// the catch block still clears webClient.
			bdp(stopwatch);
			webClient = null;
			// Checked before the length comparison, so a true bih(e) result skips the size check
			// entirely.
			if (bih(e))
			{
				if (!HasInternetConnection())
				{
					bcj(ns0.bn<string>(2501140739u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (bco(bdd(bdc(), ns0.bq<string>(78382473u))))
					{
						bcp(bdd(bdc(), ns0.br<string>(1917820054u)));
					}
					bii(progressBar2, 0);
					bbw(bytesLabel, ns0.bo<string>(502520193u));
					bbw(speedLabel3, ns0.bp<string>(4051408322u));
					bbw(percentLabel2, ns0.bp<string>(1589297073u));
					bbw(messageLabel, "");
					if (isBusy)
					{
						ResetState();
					}
					bdx(cancelButton8, b: true);
				}
				else
				{
					bcj(ns0.bo<string>(338378706u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (bco(bdd(bdc(), ns0.br<string>(1917820054u))))
					{
						bcp(bdd(bdc(), ns0.bo<string>(2191929503u)));
					}
					bii(progressBar2, 0);
					bbw(bytesLabel, ns0.bp<string>(175944494u));
					bbw(speedLabel3, ns0.bp<string>(4051408322u));
					bbw(percentLabel2, ns0.bp<string>(1589297073u));
					bbw(messageLabel, "");
					if (isBusy)
					{
						ResetState();
					}
					bdx(cancelButton8, b: true);
				}
			}
			else if (bdr(bdq(bdd(bdc(), ns0.br<string>(1917820054u)))) == totalBytes)
			{
				if (!isBusy)
				{
					bbw(statusLabel2, ns0.br<string>(2952976438u));
				}
				BackgroundWorker backgroundWorker = bcq();
				backgroundWorker.DoWork += DelegateCache.FileFilters.PurgeEntriesWork;
				backgroundWorker.RunWorkerCompleted += OnRestoreCompleted;
				bct(backgroundWorker);
			}
			else if (marginLeft >= 2)
			{
				if (bcm(bdd(bdc(), ns0.bq<string>(3616161093u))))
				{
					bcn(bdd(bdc(), ns0.bp<string>(3784472768u)), true);
				}
				if (isBusy)
				{
					bdx(cancelButton8, b: true);
					bbw(messageLabel, "");
					logText = bfp(logText, ns0.bn<string>(3821756285u), bbu());
					bic(actionButton11);
				}
				else
				{
					bcj(ns0.br<string>(3204633172u), ns0.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				// Resetting the counter here lets the next mismatch sequence start again from
				// zero.
				marginLeft = 0;
				bii(progressBar2, 0);
				bbw(bytesLabel, ns0.bq<string>(176105111u));
				bbw(speedLabel3, ns0.br<string>(3851750488u));
				bbw(percentLabel2, ns0.bo<string>(1928096644u));
				bbw(messageLabel, "");
				bdx(cancelButton8, b: true);
			}
			else
			{
				marginLeft++;
				if (bcm(bdd(bdc(), ns0.bo<string>(3537423715u))))
				{
					bcn(bdd(bdc(), ns0.bp<string>(3784472768u)), true);
				}
				bbw(messageLabel, ns0.bo<string>(2210167446u));
				// cancelButton8 is enabled just before bic is called on it and disabled right
				// after, so the call acts on an enabled button but leaves it disabled.
				bdx(cancelButton8, b: true);
				bic(cancelButton8);
				bdx(cancelButton8, b: false);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				bdx(cancelButton8, b: true);
				// In busy mode the exception is not shown; a line is appended to logText with
				// bbu() and then bic(actionButton11) is called.
				logText = bfp(logText, ns0.bq<string>(4038364722u), bbu());
				bic(actionButton11);
			}
			else
			{
				bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				marginLeft = 0;
				bii(progressBar2, 0);
				bbw(bytesLabel, ns0.bn<string>(106565336u));
				bbw(speedLabel3, ns0.bp<string>(4051408322u));
				bbw(percentLabel2, ns0.br<string>(3761873083u));
				bbw(messageLabel, "");
				bdx(cancelButton8, b: true);
			}
		}
	}

	private void OnConvertClick(object sender, EventArgs e)
	{
		try
		{
			RunInstaller(bdd(bdc(), ns0.bp<string>(1656367395u)), ns0.br<string>(1450457548u));
		}
		catch (Exception ex)
		{
			bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnExtractClick(object sender, EventArgs e)
	{
		try
		{
			RunInstaller(bdd(bdc(), ns0.bq<string>(2348703928u)), ns0.bq<string>(4284040336u));
		}
		catch (Exception ex)
		{
			bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnInstallClick(object sender, EventArgs e)
	{
		try
		{
			bhw(ns0.bo<string>(2866047799u));
		}
		catch (Exception ex)
		{
			bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnUpdateClick3(object sender, EventArgs e)
	{
		try
		{
			bhw(ns0.bn<string>(3508606530u));
		}
		catch (Exception ex)
		{
			bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnCheckUpdatesClick(object sender, EventArgs e)
	{
		try
		{
			// The result of CheckRegistryInstallState selects which of two strings is passed to
			// bhw.
			if (CheckRegistryInstallState())
			{
				bhw(ns0.bo<string>(4291624250u));
			}
			else
			{
				bhw(ns0.bp<string>(1391706102u));
			}
		}
		catch (Exception ex)
		{
			bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnLaunchClick(object sender, EventArgs e)
	{
		try
		{
			// On Windows XP only bcj is called, with an exclamation icon; bir runs only on other
			// systems.
			if (IsWindowsXp())
			{
				bcj(ns0.bn<string>(2095542049u), ns0.br<string>(577867620u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			else
			{
				bir(ns0.bq<string>(1805330204u), ns0.bn<string>(3014423020u));
			}
		}
		catch (Exception ex)
		{
			bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}
}
