/*
 * Downloads a package next to the program, checks it, and then installs or unpacks it. The click
 * handler looks at the OS, any running download and a global setting. It then compares a version
 * found on a web page with the local copy and decides whether to launch the existing installer,
 * ask the user, or start an async download. The progress handler updates the speed, percent and
 * size labels and stores totalBytes. The completion handler compares the downloaded file's length
 * with totalBytes, retries or gives up, and on a match unpacks on a BackgroundWorker. When isBusy
 * is set, failures are appended to logText and the next step is triggered by clicking another
 * button instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnStopButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.downloadTimer);
			this.webClient = null;
			// A cancelled download takes one of two branches depending on whether the internet is
			// reachable. Each branch shows its own message, deletes the file under the startup
			// path if present, resets the progress bar and status, and re-enables stopButton.
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.bo<string>(1467175315u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3199272087u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(3489456650u)));
					}
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.statusLabel, Module.bn<string>(2653990523u));
					SetControlText(this.speedLabel2, Module.bp<string>(3118066190u));
					SetControlText(this.percentLabel2, Module.bp<string>(1649964981u));
					SetControlText(this.messageLabel, "");
					if (this.isBusy)
					{
						this.ShowIdleState();
					}
					SetControlEnabled(this.stopButton, true);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1823691463u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3199272087u)));
					}
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.statusLabel, Module.bp<string>(2680720866u));
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.statusLabel, Module.bp<string>(2680720866u));
					SetControlEnabled(this.stopButton, true);
				}
				return;
			}
			// A length that differs from totalBytes counts as a failed download. totalBytes is the
			// field that OnLogOffButtonDownloadProgress sets from each progress report.
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bo<string>(1823691463u)))) != this.totalBytes)
			{
				// Allows up to two retries: a first mismatch moves the count from 0 to 1 and a
				// second from 1 to 2, both clicking stopButton again. A third mismatch finds 2,
				// gives up and resets the count to 0.
				if (this.stopButtonRetries < 2)
				{
					this.stopButtonRetries++;
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(4138371212u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2140531327u)), true);
					}
					SetControlText(this.messageLabel, Module.bq<string>(4141321759u));
					SetControlEnabled(this.stopButton, true);
					// stopButton is enabled just before the simulated click and disabled again
					// only if a download is then running.
					ClickButton(this.stopButton);
					if (this.IsDownloading())
					{
						SetControlEnabled(this.stopButton, false);
					}
					return;
				}
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2251152506u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2140531327u)), true);
				}
				// Outside isBusy the failure is shown in a dialog; in isBusy mode it is logged and
				// LogOffButton is clicked so the sequence moves on.
				if (!this.isBusy)
				{
					ShowMessageBox(Module.bq<string>(368737618u), Module.bo<string>(4080762198u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetControlEnabled(this.stopButton, true);
					SetControlText(this.messageLabel, "");
					this.logText = ConcatThreeStrings(this.logText, Module.br<string>(1486134473u), GetNewLine());
					ClickButton(this.LogOffButton);
				}
				this.stopButtonRetries = 0;
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.statusLabel, Module.bp<string>(2680720866u));
				SetControlText(this.speedLabel2, Module.br<string>(2350961781u));
				SetControlText(this.percentLabel2, Module.bp<string>(1649964981u));
				SetControlText(this.messageLabel, "");
				SetControlEnabled(this.stopButton, true);
				return;
			}
			if (!this.isBusy)
			{
				SetControlText(this.statusLabel2, Module.br<string>(2109735979u));
			}
			// A matching length clears the retry count so a later download starts with two fresh
			// retries.
			this.stopButtonRetries = 0;
			BackgroundWorker backgroundWorker = CreateBackgroundWorker();
			// The DoWork delegate is created once, cached in HandlerCache, and reused by later
			// workers.
			AddDoWorkHandler(backgroundWorker, HandlerCache.CachedUnpackStopButtonArchive ?? (HandlerCache.CachedUnpackStopButtonArchive = new DoWorkEventHandler(HandlerCache.Instance.UnpackStopButtonArchive)));
			AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnStopButtonUnpacked));
			RunWorkerAsync(backgroundWorker);
		}
		catch (Exception ex)
		{
			this.webClient = null;
			// In isBusy mode an exception is logged and the sequence continues through
			// LogOffButton rather than stopping on a dialog.
			if (this.isBusy)
			{
				SetControlEnabled(this.stopButton, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bq<string>(3381197234u), GetNewLine());
				ClickButton(this.LogOffButton);
				return;
			}
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.stopButtonRetries = 0;
			SetProgressValue(this.progressBar2, 0);
			SetControlText(this.statusLabel, Module.bo<string>(278914302u));
			SetControlText(this.speedLabel2, Module.bn<string>(67114927u));
			SetControlText(this.percentLabel2, Module.bo<string>(4093824365u));
			SetControlText(this.messageLabel, "");
			SetControlEnabled(this.stopButton, true);
		}
	}

	private void OnLogOffButtonClick(object sender, EventArgs e)
	{
		try
		{
			this.PauseDuringRunAll();
			// A stop request during isBusy only returns the form to idle and clears the flag. If
			// that throws, the error is shown and the normal click flow continues below.
			if (this.isBusy && this.runAllStopRequested)
			{
				try
				{
					this.ShowIdleState();
					this.runAllStopRequested = false;
					return;
				}
				catch (Exception innerEx)
				{
					ShowMessageBox(GetExceptionMessage(innerEx), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			// On Windows XP or 2003 nothing is downloaded. Outside isBusy a warning is shown; in
			// isBusy mode cancelButton11 is clicked to skip this step.
			if (IsWindowsXpOr2003())
			{
				if (!this.isBusy)
				{
					ShowMessageBox(Module.bo<string>(1546232976u), Module.bp<string>(3494617391u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					return;
				}
				ClickButton(this.cancelButton11);
				return;
			}
			// Only one download may run at a time, so a click during an active download just shows
			// a warning.
			if (this.IsDownloading())
			{
				ShowMessageBox(Module.bp<string>(1930338417u), Module.bn<string>(1035428424u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadGlobalSetting(Module.br<string>(1780126758u));
			// In isBusy mode, a global setting equal to the compared value skips this step through
			// cancelButton11.
			if (this.isBusy && StringEquals(DownloadForm.settingValue, Module.bn<string>(2267664620u)))
			{
				ClickButton(this.cancelButton11);
				return;
			}
			// The button stays disabled while work runs, and each early return below re-enables
			// it.
			SetControlEnabled(this.LogOffButton, false);
			this.LoadConfig(Module.bn<string>(3294876792u));
			// A missing folder is created. A folder without the expected file is recreated empty.
			// In both cases the download starts without a version check.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(2932242202u))))
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2651292471u)));
			}
			else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(419134906u), this.fileName2)))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2932242202u)), true);
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1158637543u)));
			}
			else
			{
				// Stays false when there is no internet or the regex finds no version, so the
				// existing local copy is then treated as current.
				bool needed = false;
				if (IsInternetAvailable())
				{
					WebClient client = CreateWebClient();
					this.webClient = client;
					try
					{
						string page = string.Empty;
						page = DownloadText(this.webClient, this.downloadUrl2);
						Match versionMatch = MatchRegex(CreateRegex(Module.bp<string>(1419040404u)), page);
						if (IsGroupSuccess(versionMatch))
						{
							string version = ObjectToText(versionMatch);
							needed = this.IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(2814951810u), this.fileName2), version);
						}
					}
					finally
					{
						if (client != null)
						{
							DisposeObject(client);
						}
					}
					this.webClient = null;
				}
				// With a current copy, isBusy mode skips on through cancelButton11, and
				// interactive mode launches the existing installer.
				if (!needed)
				{
					if (this.isBusy)
					{
						SetControlEnabled(this.LogOffButton, true);
						ClickButton(this.cancelButton11);
						return;
					}
					SetControlEnabled(this.LogOffButton, true);
					this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(78930812u)), this.fileName2);
					return;
				}
				// In isBusy or paused mode there is no prompt and the folder is wiped for a fresh
				// download.
				if (this.isBusy || this.isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2651292471u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1158637543u)));
				}
				else
				{
					DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.bq<string>(2361508181u)), Module.bp<string>(743517295u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					// In the prompt, No launches the existing copy, Cancel or closing the dialog
					// only re-enables the button, and Yes wipes the folder and continues to the
					// download.
					if (answer == DialogResult.No)
					{
						SetControlEnabled(this.LogOffButton, true);
						this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(2932242202u)), this.fileName2);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(this.LogOffButton, true);
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1158637543u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1158637543u)));
				}
			}
			// If the download page cannot be fetched, the same logging or dialog path as a failed
			// regex match is used.
			if (!TryFetchContent(this.downloadUrl2))
			{
				if (this.isBusy)
				{
					SetControlEnabled(this.LogOffButton, true);
					this.logText = ConcatThreeStrings(this.logText, Module.bp<string>(388284519u), GetNewLine());
					ClickButton(this.cancelButton11);
					return;
				}
				ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(2489110383u), GetNewLine(), GetNewLine(), Module.bp<string>(852853626u)), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(660978251u));
				SetControlEnabled(this.LogOffButton, true);
				return;
			}
			string downloadPage = string.Empty;
			WebClient downloader = CreateWebClient();
			this.webClient = downloader;
			try
			{
				downloadPage = DownloadText(this.webClient, this.downloadUrl2);
				// The file URL is taken from the download page by regex. Only a successful match
				// wires the handlers, starts downloadTimer and begins the async download into the
				// startup path.
				Match urlMatch = MatchRegex(CreateRegex(Module.bn<string>(3650692269u)), downloadPage);
				if (IsGroupSuccess(urlMatch))
				{
					string fileUrl = ObjectToText(urlMatch);
					AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnLogOffButtonDownloadCompleted));
					AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnLogOffButtonDownloadProgress));
					StartStopwatch(this.downloadTimer);
					StartFileDownload(this.webClient, CreateUri(fileUrl), ConcatStrings(GetStartupPath(), Module.bq<string>(1488581861u)));
				}
				else
				{
					this.webClient = null;
					SetControlEnabled(this.LogOffButton, true);
					if (this.isBusy)
					{
						this.logText = ConcatThreeStrings(this.logText, Module.bp<string>(388284519u), GetNewLine());
						ClickButton(this.cancelButton11);
						return;
					}
					ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(2489110383u), GetNewLine(), GetNewLine(), Module.bp<string>(852853626u)), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(660978251u));
				}
			}
			finally
			{
				if (downloader != null)
				{
					DisposeObject(downloader);
				}
			}
		}
		catch (Exception ex)
		{
			// webClient is cleared so later checks do not see a download from the failed attempt.
			this.webClient = null;
			if (this.isBusy)
			{
				SetControlEnabled(this.LogOffButton, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bn<string>(2979235324u), GetNewLine());
				ClickButton(this.cancelButton11);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(this.LogOffButton, true);
		}
	}

	private void OnLogOffButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received divided by 1024 and by elapsed seconds. For example, 2,048,000
		// bytes after 4 s gives 2000 / 4 = 500. Because the math is in double, zero elapsed time
		// gives infinity instead of throwing.
		this.speedLabel2.Text = string.Format(Module.br<string>(3960286532u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.downloadTimer).TotalSeconds).ToString(Module.bq<string>(2813363220u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2701163688u);
		// Sizes are bytes divided by 1024 twice, so 5,242,880 bytes shows as 5.
		this.statusLabel.Text = string.Format(Module.bp<string>(3695598232u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(2427289781u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(2995383324u)));
		// Refreshed on every report, so after the last report it holds the server's total that
		// completion checks compare against.
		this.totalBytes = e.TotalBytesToReceive;
	}
}
