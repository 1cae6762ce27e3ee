/*
 * Runs a download on a Windows Forms window and reacts to how it ends. The start handler chooses
 * between DownloadAndInstall and BeginUpdate2. DownloadAndInstall checks the current state, may
 * ask the user whether to reuse a file that is already there, then wires a WebClient to completion
 * and progress handlers and starts the transfer. The progress handler fills the speed, percent and
 * size labels and records the expected total in totalBytes. The completion handler compares a size
 * value with totalBytes and counts mismatches in progressValue. isBusy picks between appending to
 * logText and calling bic on buttons, or showing message boxes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private bool isBusy;

	private bool isPaused;

	/// <summary>
	/// Last TotalBytesToReceive reported by the progress handler; the completion handler compares
	/// it with a value derived from a path.
	/// </summary>
	private long totalBytes;

	private WebClient webClient;

	private Stopwatch stopwatch;

	private string downloadUrl2;

	private string fileName;

	/// <summary>
	/// Static, so it is shared by every DownloadForm instance; the static constructor sets it to
	/// empty.
	/// </summary>
	private static string targetPath;

	public static string sourceUrl;

	private string logText = string.Empty;

	/// <summary>
	/// Counts size mismatches in the completion handler; it goes back to 0 once the failure branch
	/// runs or an exception is caught.
	/// </summary>
	private int progressValue;

	/// <summary>
	/// When this and isBusy are both set, DownloadAndInstall calls ResetState, clears this flag and
	/// returns without downloading.
	/// </summary>
	private bool resumePending;

	private Button startButton3;

	private ProgressBar progressBar;

	private GroupBox statusGroup;

	private Label percentLabel;

	private Label sizeLabel;

	private Label speedLabel;

	private Button SearchButtonAcy;

	private Button cancelButton10;

	private void OnDownloadCompleted50(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Drops the client reference first, so it is already cleared even if a later step
			// throws.
			webClient = null;
			bdp(stopwatch);
			bii(progressBar, 0);
			bdx(startButton3, true);
			if (bih(e) && !HasInternetConnection())
			{
				bcj(Module.br<string>(3510216349u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (bco(bdd(bdc(), Module.bp<string>(3030034897u))))
				{
					bcp(bdd(bdc(), Module.bq<string>(3720504778u)));
				}
			}
			else if (bih(e) && HasInternetConnection())
			{
				bcj(Module.bq<string>(1553332236u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (bco(bdd(bdc(), Module.bn<string>(2936775189u))))
				{
					bcp(bdd(bdc(), Module.bn<string>(2936775189u)));
				}
			}
			bbw(sizeLabel, Module.bq<string>(176105111u));
			bbw(speedLabel, Module.bo<string>(971633029u));
			bbw(percentLabel, Module.bq<string>(205874922u));
			if (!isBusy)
			{
				bbw(statusGroup, Module.bo<string>(3732967406u));
			}
			else
			{
				bbw(statusGroup, Module.br<string>(2054587924u));
			}
			// When bih(e) holds, only the labels above are reset; the size check and the installer
			// step run only otherwise.
			if (bih(e))
			{
				return;
			}
			// The value produced by bdr is compared with the total recorded by the progress
			// handler; a difference takes the mismatch path.
			if (bdr(bdq(bdd(bdc(), Module.bo<string>(2567110244u)))) != totalBytes)
			{
				// With progressValue at 0 the first mismatch makes it 1 and the second makes it 2;
				// a third mismatch fails this test and falls through to the failure branch below.
				if (progressValue < 2)
				{
					progressValue++;
					if (bco(bdd(bdc(), Module.bq<string>(3720504778u))))
					{
						bcp(bdd(bdc(), Module.bn<string>(2936775189u)));
					}
					bbw(statusGroup, Module.br<string>(1835364163u));
					bdx(startButton3, true);
					bic(startButton3);
					bdx(startButton3, false);
					return;
				}
				if (bco(bdd(bdc(), Module.bp<string>(3030034897u))))
				{
					bcp(bdd(bdc(), Module.bo<string>(2567110244u)));
				}
				if (isBusy)
				{
					bdx(startButton3, true);
					bbw(statusGroup, Module.bp<string>(3009333366u));
					logText = bfp(logText, Module.bo<string>(3170333553u), bbu());
					bic(SearchButtonAcy);
				}
				else
				{
					bcj(Module.bn<string>(3294761808u), Module.br<string>(2268349961u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				// Resets the mismatch count so the next run starts again from zero.
				progressValue = 0;
				bii(progressBar, 0);
				bdx(startButton3, true);
				bbw(sizeLabel, Module.br<string>(3923652412u));
				bbw(speedLabel, Module.bo<string>(971633029u));
				bbw(percentLabel, Module.bn<string>(3113728053u));
				if (!isBusy)
				{
					bbw(statusGroup, Module.bq<string>(4256361376u));
				}
				else
				{
					bbw(statusGroup, Module.bp<string>(3009333366u));
				}
			}
			else if (isBusy)
			{
				bic(SearchButtonAcy);
			}
			else
			{
				RunInstaller(bdd(bdc(), Module.br<string>(3042066716u)), Module.bo<string>(1576227528u));
			}
		}
		catch (Exception ex)
		{
			// On any exception the client reference is dropped, then the busy or interactive path
			// reports the error.
			webClient = null;
			if (isBusy)
			{
				bdx(startButton3, true);
				logText = bfp(logText, Module.bq<string>(359851559u), bbu());
				bic(SearchButtonAcy);
			}
			else
			{
				bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				progressValue = 0;
				bii(progressBar, 0);
				bdx(startButton3, true);
				bbw(statusGroup, Module.bn<string>(3786170111u));
				bbw(sizeLabel, Module.bp<string>(175944494u));
				bbw(speedLabel, Module.bo<string>(971633029u));
				bbw(percentLabel, Module.bq<string>(205874922u));
			}
		}
	}

	/// <summary>
	/// Branches on bdf(); any exception from either path is shown in a message box, not passed on.
	/// </summary>
	private void OnStartClicked7(object sender, EventArgs e)
	{
		try
		{
			if (bdf())
			{
				DownloadAndInstall();
			}
			else
			{
				BeginUpdate2();
			}
		}
		catch (Exception ex)
		{
			bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void DownloadAndInstall()
	{
		try
		{
			// Refuses to start a second transfer while IsDownloading reports one in progress.
			if (IsDownloading())
			{
				bcj(Module.bp<string>(3986612261u), Module.bo<string>(3444862810u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			UpdateElapsedTimer();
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
			ReadVersionInfo(Module.bp<string>(1562840355u));
			if (isBusy)
			{
				if (bes(sourceUrl, Module.br<string>(2895146470u)))
				{
					bdx(SearchButtonAcy, true);
					return;
				}
			}
			else if (bex(bin(statusGroup), Module.br<string>(954565594u)) && !isBusy)
			{
				// Any answer other than OK returns before SearchButtonAcy is disabled.
				if (bcj(bid(Module.bn<string>(941703608u), bbu(), bbu(), Module.bp<string>(1430184514u)), Module.bq<string>(1611677086u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) != DialogResult.OK)
				{
					return;
				}
			}
			// Disabled while the download is prepared; each early return below enables it again
			// through bdx.
			bdx(SearchButtonAcy, false);
			LoadConfig(Module.bp<string>(4002114881u));
			if (bco(bfp(bdc(), Module.bn<string>(2291213069u), fileName)))
			{
				// When IsDownloadNeeded returns false, the existing file is reused: busy mode
				// passes cancelButton10 to bic, otherwise RunInstaller gets fileName.
				if (!IsDownloadNeeded(bfp(bdc(), Module.bp<string>(3084015929u), fileName), downloadUrl2))
				{
					if (isBusy)
					{
						bdx(SearchButtonAcy, true);
						bic(cancelButton10);
						return;
					}
					bdx(SearchButtonAcy, true);
					RunInstaller(bdd(bdc(), Module.br<string>(3042066716u)), fileName);
					return;
				}
				if (!isBusy && !isPaused)
				{
					// Only in interactive, unpaused mode. Yes falls through to bcp and a fresh
					// download, No runs the installer on the existing file, and any other answer
					// returns.
					DialogResult dialogResult = bcj(bid(Module.bn<string>(3183214102u), bbu(), bbu(), Module.bo<string>(2023674446u)), Module.bp<string>(1479477955u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						bdx(SearchButtonAcy, true);
						RunInstaller(bdd(bdc(), Module.bq<string>(4074456887u)), fileName);
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						bdx(SearchButtonAcy, true);
						return;
					}
				}
				bcp(bfp(bdc(), Module.bn<string>(2291213069u), fileName));
			}
			// If TryDownloadData fails, the method returns before any WebClient is created.
			if (!TryDownloadData(downloadUrl2))
			{
				if (isBusy)
				{
					bdx(SearchButtonAcy, true);
					logText = bfp(logText, Module.bo<string>(847395403u), bbu());
					bic(cancelButton10);
					return;
				}
				bie(bid(Module.bq<string>(266609316u), bbu(), bbu(), Module.bq<string>(838558079u)), Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, Module.bq<string>(501183488u));
				bdx(SearchButtonAcy, true);
				return;
			}
			if (!bcm(targetPath))
			{
				beq(targetPath);
			}
			using (webClient = bdh())
			{
				bdi(webClient, OnDownloadCompleted51);
				bdj(webClient, OnDownloadProgressChanged50);
				// The progress handler divides by this stopwatch's elapsed seconds to get its
				// speed figure.
				bdk(stopwatch);
				bdm(webClient, bdl(downloadUrl2), bfp(bdc(), Module.bo<string>(3852542428u), fileName));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				bdx(SearchButtonAcy, true);
				logText = bfp(logText, Module.bp<string>(700996696u), bbu());
				bic(cancelButton10);
			}
			else
			{
				bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				bdx(SearchButtonAcy, true);
			}
		}
	}

	private void OnDownloadProgressChanged50(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bif(e) / 1024 over elapsed seconds; for example 2,048,000 over 4 s gives 2000 /
		// 4 = 500.
		speedLabel.Text = string.Format(Module.bp<string>(2528236625u), (bif(e) / 1024.0 / big(stopwatch).TotalSeconds).ToString(Module.bq<string>(3340416975u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4166454557u);
		// Bytes become megabytes by dividing by 1024 twice; for example 5,242,880 becomes 5.
		sizeLabel.Text = string.Format(Module.bo<string>(3353673095u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(2989800290u)));
		// Recorded here so the completion handler can run its size check.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Gives both static strings a non-null starting value before any instance is used.
	/// </summary>
	static DownloadForm()
	{
		targetPath = string.Empty;
		sourceUrl = string.Empty;
	}
}
