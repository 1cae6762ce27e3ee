/*
 * Two download flows driven by button clicks, run either by hand or in the "run all" mode that
 * isBusy marks. In that mode, failures are appended to logText and the next section's button is
 * clicked instead of showing dialogs. StartDownload checks whether the local copy is current,
 * scrapes a download link from downloadUrl2 with a regex and starts an asynchronous WebClient
 * download. The progress handler shows speed, percent and size, and records totalBytes.
 * OnForumButtonDownloadCompleted compares that total with the saved file's length to decide
 * whether to retry, give up or hand the file to a background unpack.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler for the ForumButton download, with three outcomes: cancelled, saved
	/// length differing from the expected size, or a complete file that goes on to unpacking.
	/// </summary>
	private void OnForumButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch drives the speed figure, so it is reset before any outcome. Clearing
			// webClient lets IsDownloading no longer see this transfer.
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				// A cancel with no connection is reported with an error icon; a cancel while
				// online gets an information icon. Both remove the partial file and reset the
				// progress labels.
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.bp<string>(2930243915U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2245961112U))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(356837919U)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.bo<string>(278914302U));
					SetControlText(speedLabel2, Module.bq<string>(1867163510U));
				}
				else
				{
					ShowMessageBox(Module.bn<string>(3275971376U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2245961112U))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3149823228U)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.bp<string>(2680720866U));
					SetControlText(speedLabel2, Module.br<string>(2350961781U));
				}
				SetControlText(percentLabel2, Module.bq<string>(2505309687U));
				SetControlText(messageLabel, "");
				// In run-all mode a cancel ends the batch, so the form is returned to its idle
				// display.
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(ForumButton, true);
			}
			else if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(3149823228U)))) != totalBytes)
			{
				// Retry counter: the values 0 and 1 each give one more attempt, so a third
				// mismatch in a row lands in the give-up branch.
				if (ForumButtonRetries < 2)
				{
					ForumButtonRetries++;
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(2064991487U))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(800142136U)), true);
					}
					SetControlText(messageLabel, Module.bn<string>(2083848939U));
					SetControlEnabled(ForumButton, true);
					// Re-clicking the button restarts StartDownload-style handling. If a download
					// actually began, the button is disabled again so it cannot be started twice.
					ClickButton(ForumButton);
					if (IsDownloading())
					{
						SetControlEnabled(ForumButton, false);
					}
				}
				else
				{
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(943157128U))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(800142136U)), true);
					}
					// When giving up by hand the user sees an error. In run-all mode the failure
					// is logged and closeButton4 is clicked to carry on with the next step.
					if (!isBusy)
					{
						ShowMessageBox(Module.bn<string>(995374915U), Module.bn<string>(2859014547U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					else
					{
						SetControlEnabled(ForumButton, true);
						SetControlText(messageLabel, "");
						logText = ConcatThreeStrings(logText, Module.bq<string>(3228219175U), GetNewLine());
						ClickButton(closeButton4);
					}
					// The counter is reset so a later manual click gets its full two retries
					// again.
					ForumButtonRetries = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.br<string>(3798316593U));
					SetControlText(speedLabel2, Module.bq<string>(1867163510U));
					SetControlText(percentLabel2, Module.bn<string>(2861317474U));
					SetControlText(messageLabel, "");
					SetControlEnabled(ForumButton, true);
				}
			}
			else
			{
				// The size matched, so the archive is unpacked on a BackgroundWorker to keep the
				// UI thread free, and OnExtractCompleted picks up when it ends.
				ForumButtonRetries = 0;
				if (!isBusy)
				{
					SetControlText(statusLabel2, Module.bo<string>(3765270276U));
				}
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, HandlerCache.Instance.UnpackForumButtonArchive);
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractCompleted));
				RunWorkerAsync(worker);
			}
		}
		catch (Exception ex)
		{
			// Any exception is handled like a final failure: a dialog and a UI reset by hand, or a
			// log line and a move on to closeButton4 in run-all mode.
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ForumButtonRetries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.br<string>(3798316593U));
				SetControlText(speedLabel2, Module.bp<string>(3118066190U));
				SetControlText(percentLabel2, Module.br<string>(2712800484U));
				SetControlText(messageLabel, "");
				SetControlEnabled(ForumButton, true);
			}
			else
			{
				SetControlEnabled(ForumButton, true);
				logText = ConcatThreeStrings(logText, Module.bo<string>(2631672189U), GetNewLine());
				ClickButton(closeButton4);
			}
		}
	}

	/// <summary>
	/// Click handler that decides whether to reuse, replace or fetch the installer, then starts the
	/// asynchronous download.
	/// </summary>
	private void StartDownload(object sender, EventArgs e)
	{
		try
		{
			// Only one WebClient transfer at a time is allowed; a second click while one runs just
			// warns.
			if (IsDownloading())
			{
				ShowMessageBox(Module.bn<string>(1509011126U), Module.br<string>(2177511638U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			PauseDuringRunAll();
			// A pending stop request in run-all mode is consumed here and ends the batch before
			// any work starts.
			if (isBusy && runAllStopRequested)
			{
				try
				{
					ShowIdleState();
					runAllStopRequested = false;
					return;
				}
				catch (Exception retryException)
				{
					ShowMessageBox(GetExceptionMessage(retryException), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			// In run-all mode, a matching setting value skips this section by clicking
			// DonateButton.
			LoadGlobalSetting(Module.bo<string>(2390463475U));
			if (isBusy && StringEquals(settingValue, Module.bo<string>(3348794279U)))
			{
				ClickButton(DonateButton);
				return;
			}
			// closeButton4 stays disabled until a branch below re-enables it or the download
			// finishes.
			SetControlEnabled(closeButton4, false);
			LoadConfig(Module.bq<string>(3472175871U));
			WebClient client;
			// Missing folder: create it. Folder without the expected file: wipe and recreate it.
			// Otherwise the existing file is checked for a newer online version.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2206277882U))))
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2206277882U)));
			}
			else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(3384374409U), fileName2)))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3008614958U)), true);
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2206277882U)));
			}
			else
			{
				// Without a connection, or without a version match on the page, updateNeeded stays
				// false and the local copy is reused.
				bool updateNeeded = false;
				if (IsInternetAvailable())
				{
					client = CreateWebClient();
					webClient = client;
					try
					{
						string page = DownloadText(webClient, downloadUrl2);
						Match versionMatch = MatchRegex(CreateRegex(Module.bn<string>(1332284976U)), page);
						if (IsGroupSuccess(versionMatch))
						{
							string latestVersion = ObjectToText(versionMatch);
							updateNeeded = IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1317455833U), fileName2), latestVersion);
						}
					}
					finally
					{
						if (client != null)
						{
							DisposeObject(client);
						}
					}
					webClient = null;
				}
				// No update needed: run the local installer by hand, or just move on to
				// DonateButton in run-all mode.
				if (!updateNeeded)
				{
					if (!isBusy)
					{
						SetControlEnabled(closeButton4, true);
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(858862477U)), fileName2);
					}
					else
					{
						SetControlEnabled(closeButton4, true);
						ClickButton(DonateButton);
					}
					return;
				}
				// Run-all or paused mode replaces the old copy without asking. Otherwise the user
				// is given a Yes/No/Cancel prompt.
				if (isBusy || isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(858862477U)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3008614958U)));
				}
				else
				{
					DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bo<string>(1492723116U), GetNewLine(), GetNewLine(), Module.bn<string>(1963688412U)), Module.bo<string>(2326882239U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					// No means keep the old copy. A config is loaded according to Is64BitSystem,
					// then the existing installer is launched.
					if (answer == DialogResult.No)
					{
						if (!Is64BitSystem())
						{
							LoadConfig(Module.bp<string>(666844653U));
						}
						else
						{
							LoadConfig(Module.br<string>(2439415959U));
						}
						SetControlEnabled(closeButton4, true);
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(2833109975U)), fileName2);
						return;
					}
					// Any answer other than Yes or No, such as Cancel or closing the dialog,
					// aborts and gives the button back.
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(closeButton4, true);
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3641616118U)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2833109975U)));
				}
			}
			// Both a failed reachability check and a page with no matching link end in
			// OnStartDownloadSourceUnavailable.
			if (!TryFetchContent(downloadUrl2))
			{
				OnStartDownloadSourceUnavailable();
				return;
			}
			client = CreateWebClient();
			webClient = client;
			try
			{
				string page = DownloadText(webClient, downloadUrl2);
				Match urlMatch = MatchRegex(CreateRegex(Module.bo<string>(2580576587U)), page);
				if (IsGroupSuccess(urlMatch))
				{
					string url = ObjectToText(urlMatch);
					// These handlers receive the async completion and progress events. The
					// stopwatch starts just before the transfer so speed is measured from its
					// start.
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCloseButton4DownloadCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCloseButton4DownloadProgress));
					StartStopwatch(downloadTimer);
					StartFileDownload(webClient, CreateUri(url), ConcatStrings(GetStartupPath(), Module.bp<string>(2291011099U)));
				}
				else
				{
					webClient = null;
					OnStartDownloadSourceUnavailable();
				}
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
			// Errors clear webClient so IsDownloading will not block the next attempt.
			// closeButton4 is re-enabled in every case.
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				logText = ConcatThreeStrings(logText, Module.bo<string>(3212136964U), GetNewLine());
				ClickButton(DonateButton);
			}
			SetControlEnabled(closeButton4, true);
		}
	}

	/// <summary>
	/// StartDownload's answer when its download page cannot be fetched or holds no download link:
	/// in the "run all" mode it logs the failure and goes on to the next section, else it says so;
	/// either way the section's button is given back.
	/// </summary>
	private void OnStartDownloadSourceUnavailable()
	{
		if (isBusy)
		{
			SetControlEnabled(closeButton4, true);
			logText = ConcatThreeStrings(logText, Module.bn<string>(246174129U), GetNewLine());
			ClickButton(DonateButton);
		}
		else
		{
			ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(2489110383U), GetNewLine(), GetNewLine(), Module.br<string>(3021801945U)), Module.bo<string>(4080762198U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.br<string>(1474512751U));
			SetControlEnabled(closeButton4, true);
		}
	}

	/// <summary>
	/// Progress handler that updates the speed, bar, percent and size labels.
	/// </summary>
	private void OnCloseButton4DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes / 1024 / elapsed seconds; for example, 2,097,152 bytes after 4 s gives
		// 512. At zero elapsed seconds, double division gives Infinity or NaN rather than
		// throwing.
		speedLabel2.Text = string.Format(Module.bp<string>(2446169685U), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bq<string>(2813363220U)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2701163688U);
		// Sizes are shown in MiB; for example, 5,242,880 bytes becomes 5.
		statusLabel.Text = string.Format(Module.br<string>(27157939U), (e.BytesReceived / 1024d / 1024d).ToString(Module.bn<string>(818678890U)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(2427289781U)));
		// totalBytes is kept as the expected size that the completion handler compares with the
		// saved file's length.
		totalBytes = e.TotalBytesToReceive;
	}
}
