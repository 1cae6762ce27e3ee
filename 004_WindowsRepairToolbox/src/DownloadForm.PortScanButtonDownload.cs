/*
 * Handles one download-and-install step of the form. A click on PortScanButton checks a local
 * folder and file to decide whether to launch an existing copy, replace it, or start an
 * asynchronous download. The progress callback updates the speed, percent and size labels and
 * records the expected byte count in totalBytes. The completion handler compares the downloaded
 * file's length with that count: on a match it unpacks on a background worker, otherwise it
 * retries by clicking startButton7. When isBusy is set, failures are appended to logText and
 * another button is clicked instead of showing a message box.
 */
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ionic.Zip;
using System.Security.Cryptography;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs when an asynchronous download ends. The first two branches handle cancellation: one
	/// when the internet is unavailable and one otherwise. Both reset the progress widgets and
	/// re-enable startButton7.
	/// </summary>
	private void OnStartButton7DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// downloadTimer also drives the speed figure in the progress handler, so it is reset
			// here before a later download restarts it.
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bp<string>(2930243915u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2781422778u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(374058225u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.bn<string>(2653990523u));
				SetControlText(speedLabel2, Module.bp<string>(3118066190u));
				SetControlText(percentLabel2, Module.bn<string>(2861317474u));
				SetControlText(messageLabel, "");
				// ShowIdleState is only called while isBusy is set.
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(startButton7, true);
			}
			else if (IsCancelled(e))
			{
				ShowMessageBox(Module.bp<string>(3008729859u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(733875643u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(2781422778u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.br<string>(3798316593u));
				SetControlText(speedLabel2, Module.br<string>(2350961781u));
				SetControlText(percentLabel2, Module.bq<string>(2505309687u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(startButton7, true);
			}
			// This is a separate if, not an else. It runs for every non-cancelled completion,
			// including one that ended with an error, because e.Error is never checked. The size
			// comparison below decides the outcome.
			if (!IsCancelled(e))
			{
				// The file is accepted only if its length equals totalBytes, the
				// TotalBytesToReceive stored by the last progress callback. For example, 5,242,880
				// expected but 5,000,000 on disk goes to the retry branch.
				if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(374058225u)))) == totalBytes)
				{
					// A successful download clears the retry count, so the next failure starts
					// again from zero retries.
					startButton7Retries = 0;
					if (!isBusy)
					{
						SetControlText(statusLabel2, Module.bp<string>(2024702880u));
					}
					BackgroundWorker worker = CreateBackgroundWorker();
					// The DoWork delegate is built once and cached in HandlerCache, so later runs
					// reuse the same delegate. OnThirdTaskCompleted runs when the unpacking
					// finishes.
					AddDoWorkHandler(worker, HandlerCache.CachedUnpackStartButton7Archive ?? (HandlerCache.CachedUnpackStartButton7Archive = new DoWorkEventHandler(HandlerCache.Instance.UnpackStartButton7Archive)));
					AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnThirdTaskCompleted));
					RunWorkerAsync(worker);
				}
				else if (startButton7Retries < 2)
				{
					startButton7Retries++;
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2560379772u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3596683540u)), true);
					}
					SetControlText(messageLabel, Module.br<string>(4065961016u));
					// The button is enabled before the programmatic click. It is disabled again if
					// that click started a new download.
					SetControlEnabled(startButton7, true);
					ClickButton(startButton7);
					if (IsDownloading())
					{
						SetControlEnabled(startButton7, false);
					}
				}
				else
				{
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1638624361u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(268068376u)), true);
					}
					// When isBusy is set, the failure is logged and control moves on to
					// PortScanButton instead of showing a dialog.
					if (isBusy)
					{
						SetControlEnabled(startButton7, true);
						SetControlText(messageLabel, "");
						logText = ConcatThreeStrings(logText, Module.bq<string>(3935736784u), GetNewLine());
						ClickButton(PortScanButton);
					}
					else
					{
						ShowMessageBox(Module.br<string>(2398058921u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					startButton7Retries = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.bq<string>(124780922u));
					SetControlText(speedLabel2, Module.bo<string>(2502149522u));
					SetControlText(percentLabel2, Module.bq<string>(2505309687u));
					SetControlText(messageLabel, "");
					SetControlEnabled(startButton7, true);
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception drops the client reference. When isBusy is set, control passes to
			// PortScanButton; otherwise the widgets are reset.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(startButton7, true);
				logText = ConcatThreeStrings(logText, Module.bp<string>(2854477924u), GetNewLine());
				ClickButton(PortScanButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				startButton7Retries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.bp<string>(2680720866u));
				SetControlText(speedLabel2, Module.bp<string>(3118066190u));
				SetControlText(percentLabel2, Module.br<string>(2712800484u));
				SetControlText(messageLabel, "");
				SetControlEnabled(startButton7, true);
			}
		}
	}

	/// <summary>
	/// Click handler. It refuses to run while a download is in progress, honours a pending stop
	/// request, and may skip straight to startButton8 based on a loaded setting.
	/// </summary>
	private void OnPortScanButtonClick(object sender, EventArgs e)
	{
		try
		{
			if (IsDownloading())
			{
				ShowMessageBox(Module.bo<string>(1098804129u), Module.bn<string>(1035428424u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			PauseDuringRunAll();
			if (isBusy && runAllStopRequested)
			{
				try
				{
					ShowIdleState();
					// The flag is cleared so the next click is not treated as another stop.
					runAllStopRequested = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadGlobalSetting(Module.bn<string>(2258242037u));
			// When isBusy is set and the loaded settingValue matches, this step is skipped
			// entirely.
			if (isBusy && StringEquals(settingValue, Module.bq<string>(2301097349u)))
			{
				ClickButton(startButton8);
				return;
			}
			// Every early return below re-enables the button. Once a download starts, it stays
			// disabled.
			SetControlEnabled(PortScanButton, false);
			LoadConfig(Module.br<string>(1218348532u));
			// There are four cases. A missing folder is created. A folder without the file is
			// recreated empty. A file for which IsDownloadNeeded is true gets replaced. Otherwise
			// the existing copy is launched.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(1026572518u))))
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3797681355u)));
			}
			else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2503733405u), fileName2)))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(872042889u)), true);
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(967167416u)));
			}
			else if (IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3704774215u), fileName2), downloadUrl2))
			{
				// When busy or paused, the old copy is replaced without asking.
				if (isBusy || isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1026572518u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2231825683u)));
				}
				else
				{
					// Yes downloads again, No launches the existing copy, and any other result
					// only re-enables the button.
					DialogResult result = ShowMessageBox(ConcatFourStrings(Module.bn<string>(2486717081u), GetNewLine(), GetNewLine(), Module.br<string>(294802362u)), Module.bq<string>(1551306061u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (result == DialogResult.No)
					{
						SetControlEnabled(PortScanButton, true);
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(967167416u)), fileName2);
						return;
					}
					if (result != DialogResult.Yes)
					{
						SetControlEnabled(PortScanButton, true);
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(872042889u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1026572518u)));
				}
			}
			else
			{
				SetControlEnabled(PortScanButton, true);
				if (isBusy)
				{
					ClickButton(startButton8);
					return;
				}
				LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(1026572518u)), fileName2);
				return;
			}
			// The URL is probed before downloading. On failure, a busy run logs the failure and
			// moves to startButton8.
			if (!TryFetchContent(downloadUrl2))
			{
				if (isBusy)
				{
					SetControlEnabled(PortScanButton, true);
					logText = ConcatThreeStrings(logText, Module.bn<string>(2825990319u), GetNewLine());
					ClickButton(startButton8);
					return;
				}
				ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(3030942162u), GetNewLine(), GetNewLine(), Module.bp<string>(852853626u)), Module.bp<string>(561600378u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bp<string>(824723192u));
				SetControlEnabled(PortScanButton, true);
				return;
			}
			// client and webClient hold the same instance. Completion goes to
			// HandleDownloadCompleted and progress to OnPortScanButtonDownloadProgress.
			WebClient client = webClient = CreateWebClient();
			try
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadCompleted));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnPortScanButtonDownloadProgress));
				StartStopwatch(downloadTimer);
				StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.bo<string>(174939436u)));
			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(PortScanButton, true);
				logText = ConcatThreeStrings(logText, Module.br<string>(1538830197u), GetNewLine());
				ClickButton(startButton8);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(PortScanButton, true);
		}
	}

	/// <summary>
	/// Updates the progress widgets for each progress event and keeps totalBytes current for the
	/// completion check.
	/// </summary>
	private void OnPortScanButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// The speed is in kilobytes per second: bytes received / 1024 / elapsed seconds. For
		// example, 2,048,000 bytes after 4 s gives 500.
		speedLabel2.Text = string.Format(Module.bp<string>(2446169685u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4287436633u);
		// Sizes are shown in megabytes; for example, 3,145,728 bytes shows as 3.
		statusLabel.Text = string.Format(Module.bo<string>(1795729404u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(2427289781u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.br<string>(2995383324u)));
		// Overwritten on every event, so the completion handler compares the file against the last
		// reported total.
		totalBytes = e.TotalBytesToReceive;
	}
}
