/*
 * Downloads, checks and unpacks a tool chosen by OS bitness into a folder under the startup path,
 * with a Windows Forms progress display. OnStartButton9Click prepares or reuses the folder, asks
 * whether to download again when the installed file is outdated, and checks the URL with
 * DownloadFile. It then starts an asynchronous WebClient download whose progress handler records
 * totalBytes. OnOpenButtonDownloadCompleted compares the file on disk with totalBytes and either
 * retries, extracts on a background worker, or resets the UI. When isBusy is set, failures are
 * appended to logText and another button is clicked so the sequence moves on without a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{



	/// <summary>
	/// Counts the retries made after a size mismatch. It is reset to zero on success, after giving
	/// up, and after an exception while isBusy is false.
	/// </summary>
	private int openButtonRetries;






	/// <summary>
	/// Clicked in code to continue after a failure when isBusy is set. It is disabled while its own
	/// click handler works so that a second click cannot start a parallel run.
	/// </summary>
	private Button startButton9;


	private Button openButton;

	private Button closeButton;


	/// <summary>
	/// Runs when a download finishes, whether it completed, was cancelled or failed. The result is
	/// judged by comparing the size of the file on disk with totalBytes, not by the event alone.
	/// </summary>
	private void OnOpenButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// webClient is cleared before any branch, so the retry click below starts with no
			// client held.
			ResetStopwatch(downloadStopwatch);
			webClient = null;
			if (!IsCancelled(e))
			{
				// totalBytes is the TotalBytesToReceive last recorded by the progress handler. A
				// different length on disk means the file is truncated or incomplete.
				if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bq<string>(2740432188u)))) != totalBytes)
				{
					// Allows two retries. On the first mismatch the counter goes from 0 to 1 and
					// on the second from 1 to 2; a third mismatch falls through and gives up.
					if (openButtonRetries < 2)
					{
						openButtonRetries++;
						if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(3010094914u))))
						{
							DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2805355756u)), true);
						}
						SetControlText(messageLabel, Module.bq<string>(3621278488u));
						SetEnabled(openButton, enabled: true);
						// The button is enabled and clicked in code to rerun the download. If that
						// started a new client, the button is disabled again so the user cannot
						// start a second download alongside it.
						PerformButtonClick(openButton);
						if (HasWebClient())
						{
							SetEnabled(openButton, enabled: false);
						}
						return;
					}
					if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bq<string>(2269326653u))))
					{
						DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(319341433u)), true);
					}
					// In a busy run the failure is only logged and startButton9 is clicked to
					// carry on; otherwise the user sees an error box.
					if (isBusy)
					{
						SetEnabled(openButton, enabled: true);
						SetControlText(messageLabel, string.Empty);
						logText = JoinThreeStrings(logText, Module.bn<string>(3793222630u), GetNewLine());
						PerformButtonClick(startButton9);
					}
					else
					{
						ShowMessageBoxWithDefault(Module.bm<string>(2750061764u), Module.bp<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					// The counter and the progress widgets are reset so that the next attempt
					// starts from a clean state.
					openButtonRetries = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
					SetControlText(speedLabel2, Module.bm<string>(3354273200u));
					SetControlText(percentLabel2, Module.bn<string>(26204178u));
					SetControlText(messageLabel, string.Empty);
					SetEnabled(openButton, enabled: true);
					return;
				}
				openButtonRetries = 0;
				if (!isBusy)
				{
					SetControlText(statusLabel5, Module.bn<string>(2302606423u));
				}
				// Extraction runs on a BackgroundWorker to keep the UI thread responsive. The
				// DoWork delegate is kept in a static cache field, so it is created once and
				// reused on later downloads, and OnSaveCompleted runs after extraction.
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, HandlerCache.CachedUnzipOpenButtonArchive ?? (HandlerCache.CachedUnzipOpenButtonArchive = new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveToAppFolder)));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSaveCompleted));
				StartWorkerAsync(worker);
				return;
			}
			// A cancelled or failed transfer is reported with one of two messages, chosen by
			// whether the internet is reachable. In both cases the partial file is deleted and the
			// labels are reset.
			if (!IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bq<string>(454543467u), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinStrings(GetStartupPath(), Module.bo<string>(1863378868u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.bm<string>(3231828868u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bp<string>(1182964755u));
				SetControlText(speedLabel2, Module.bm<string>(3354273200u));
				SetControlText(percentLabel2, Module.bo<string>(2442420873u));
				SetControlText(messageLabel, string.Empty);
				if (isBusy)
				{
					ResetInterface();
				}
				SetEnabled(openButton, enabled: true);
			}
			else if (IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bq<string>(236015059u), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(2740432188u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(1863378868u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
				SetControlText(speedLabel2, Module.bp<string>(2562673335u));
				SetControlText(percentLabel2, Module.bq<string>(1390021869u));
				SetControlText(messageLabel, string.Empty);
				if (isBusy)
				{
					ResetInterface();
				}
				SetEnabled(openButton, enabled: true);
			}
		}
		catch (Exception ex)
		{
			// In a busy run an exception is logged and startButton9 is clicked so the sequence
			// continues. Otherwise the exception message is shown and the UI is reset.
			webClient = null;
			if (isBusy)
			{
				SetEnabled(openButton, enabled: true);
				logText = JoinThreeStrings(logText, Module.bn<string>(3793222630u), GetNewLine());
				PerformButtonClick(startButton9);
			}
			else
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				openButtonRetries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
				SetControlText(speedLabel2, Module.bp<string>(2562673335u));
				SetControlText(percentLabel2, Module.bn<string>(26204178u));
				SetControlText(messageLabel, string.Empty);
				SetEnabled(openButton, enabled: true);
				PerformButtonClick(startButton9);
			}
		}
	}

	/// <summary>
	/// Entry point for downloading or launching the tool. Every early return re-enables
	/// startButton9, which is disabled below.
	/// </summary>
	private void OnStartButton9Click(object sender, EventArgs e)
	{
		try
		{
			// Only one download may run at a time, so the click is refused while a client is held.
			if (HasWebClient())
			{
				ShowMessageBoxWithDefault(Module.bp<string>(3118497390u), Module.bn<string>(3270590430u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// LoadSetting fills settingValue. During a busy run a matching value skips this tool
			// by clicking closeButton.
			LoadSetting(Module.bn<string>(2697649187u));
			if (isBusy && StringEquals(settingValue, Module.bo<string>(2149927561u)))
			{
				PerformButtonClick(closeButton);
				return;
			}
			SetEnabled(startButton9, enabled: false);
			// Decides the folder state for 32-bit systems. A missing folder is created; an
			// existing folder without the file is recreated; an up-to-date file is launched, or
			// skipped when busy. An outdated file is replaced silently when busy, or the user is
			// asked: Yes downloads again, No launches the existing copy, Cancel stops.
			if (!Is64BitOperatingSystem())
			{
				ReadConfig(Module.bq<string>(2713116137u));
				if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(2110283743u))))
				{
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(2576535882u)));
				}
				else if (!FileExists(JoinStrings(GetStartupPath(), Module.bm<string>(2011390660u))))
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(4052190458u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(3486484250u)));
				}
				else if (!IsFileOutdated(JoinStrings(GetStartupPath(), Module.bn<string>(2343650653u)), downloadUrl))
				{
					if (isBusy)
					{
						SetEnabled(startButton9, enabled: true);
						PerformButtonClick(closeButton);
						return;
					}
					SetEnabled(startButton9, enabled: true);
					LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(3486484250u)), Module.bo<string>(714681168u));
					return;
				}
				else if (isBusy)
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(2576535882u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(2110283743u)));
				}
				else
				{
					DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bo<string>(768585066u), GetNewLine(), GetNewLine(), Module.bo<string>(3476248803u)), Module.bm<string>(1066230819u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetEnabled(startButton9, enabled: true);
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(3486484250u)), Module.bn<string>(2679276817u));
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetEnabled(startButton9, enabled: true);
						return;
					}
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(3486484250u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(2576535882u)));
				}
			}
			else
			{
				// Same decision for 64-bit systems, with the same branches as the 32-bit case.
				ReadConfig(Module.bm<string>(4236728251u));
				if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(3486484250u))))
				{
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(4052190458u)));
				}
				else if (!FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(3491682884u))))
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(2110283743u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(2110283743u)));
				}
				else if (!IsFileOutdated(JoinStrings(GetStartupPath(), Module.bn<string>(3491682884u)), downloadUrl))
				{
					if (!isBusy)
					{
						SetEnabled(startButton9, enabled: true);
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(2576535882u)), Module.bm<string>(3685988723u));
						return;
					}
					SetEnabled(startButton9, enabled: true);
					PerformButtonClick(closeButton);
					return;
				}
				else if (isBusy)
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(2110283743u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(3486484250u)));
				}
				else
				{
					DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bp<string>(1382428953u), GetNewLine(), GetNewLine(), Module.bo<string>(3476248803u)), Module.bn<string>(663370088u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetEnabled(startButton9, enabled: true);
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bn<string>(2110283743u)), Module.bn<string>(2932305944u));
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetEnabled(startButton9, enabled: true);
						return;
					}
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(4206875657u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(4052190458u)));
				}
			}
			// ReadConfig is called again with a key chosen by bitness before downloadUrl is
			// tested. DownloadFile returning false ends the click with an error box, or with a log
			// entry and a closeButton click when busy.
			if (Is64BitOperatingSystem())
			{
				ReadConfig(Module.bn<string>(2261053616u));
				if (!DownloadFile(downloadUrl))
				{
					if (!isBusy)
					{
						ShowMessageBoxExtended(JoinFourStrings(Module.bq<string>(1862668920u), GetNewLine(), GetNewLine(), Module.bq<string>(4278405228u)), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(2416854497u));
						SetEnabled(startButton9, enabled: true);
						return;
					}
					SetEnabled(startButton9, enabled: true);
					logText = JoinThreeStrings(logText, Module.bq<string>(3865966810u), GetNewLine());
					PerformButtonClick(closeButton);
					return;
				}
			}
			else
			{
				ReadConfig(Module.bo<string>(1008560053u));
				if (!DownloadFile(downloadUrl))
				{
					if (isBusy)
					{
						SetEnabled(startButton9, enabled: true);
						logText = JoinThreeStrings(logText, Module.bq<string>(3865966810u), GetNewLine());
						PerformButtonClick(closeButton);
						return;
					}
					ShowMessageBoxExtended(JoinFourStrings(Module.bo<string>(2991337456u), GetNewLine(), GetNewLine(), Module.bo<string>(783513668u)), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(2416854497u));
					SetEnabled(startButton9, enabled: true);
					return;
				}
			}
			// The completed and progress handlers are attached before the download starts, so no
			// event is missed. The stopwatch is started here because the progress handler divides
			// by its elapsed time.
			if (!Is64BitOperatingSystem())
			{
				ReadConfig(Module.bp<string>(1402781752u));
				using (webClient = CreateWebClient())
				{
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnStartButton9DownloadCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnStartButton9DownloadProgress));
					StartStopwatch(downloadStopwatch);
					StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.bm<string>(455751749u)));
				}
			}
			else
			{
				ReadConfig(Module.bq<string>(1996166143u));
				using (webClient = CreateWebClient())
				{
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnStartButton9DownloadCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnStartButton9DownloadProgress));
					StartStopwatch(downloadStopwatch);
					StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.bq<string>(1032215553u)));
				}
			}
		}
		catch (Exception ex)
		{
			// webClient is cleared so that the check at the top of this method does not block the
			// next click.
			webClient = null;
			if (isBusy)
			{
				SetEnabled(startButton9, enabled: true);
				logText = JoinThreeStrings(logText, Module.bp<string>(449812665u), GetNewLine());
				PerformButtonClick(closeButton);
			}
			else
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetEnabled(startButton9, enabled: true);
			}
		}
	}

	/// <summary>
	/// Speed is kilobytes received divided by elapsed seconds. For example, 2,097,152 bytes after 4
	/// s gives 2048 / 4 = 512.
	/// </summary>
	private void OnStartButton9DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.bm<string>(58457585u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bp<string>(2068391673u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(859132360u);
		// Sizes are shown in megabytes; for example, 5,242,880 bytes becomes 5.
		bytesLabel2.Text = string.Format(Module.bq<string>(2134287914u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(3987058660u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(249954954u)));
		// Kept so that the completion check can compare the total against the length of the file
		// on disk.
		totalBytes = e.TotalBytesToReceive;
	}
}
