/*
 * Downloads one archive with a WebClient into a folder under the startup path, shows its progress,
 * and on completion checks the file size before extracting it on a BackgroundWorker. The click
 * handler decides whether a download is needed at all: it creates or rebuilds the folder, launches
 * an up-to-date local copy, or asks whether to replace an older one. The progress handler records
 * the expected size in totalBytes, which the completion handler compares with the file on disk.
 * webClient being non-null marks a download in progress. While isBusy is set, failures append a
 * line to logText and click another button instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using THWJciHAWyDgBdmTHDHSEdSTthXDb;
using Ionic.Zip;
using Microsoft.VisualBasic.CompilerServices;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Handles the end of a download: cancelled, complete (size matches), short but retryable, or
	/// short after the retries are used up. Each outcome leaves startButton13 usable again.
	/// </summary>
	private void OnDownloadCompleted7(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			webClient = null;
			// On cancellation, the message depends on whether the internet is reachable. Either
			// way, the partial file is removed and the progress labels are cleared.
			if (IsDownloadCancelled(e))
			{
				if (IsInternetAvailable())
				{
					ShowMessageBox(Module.bp<string>(886434179U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(4240033185U))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(4240033185U)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bn<string>(3327349861U));
					SetControlText(speedLabel2, Module.bn<string>(992591537U));
					SetControlText(percentLabel2, Module.bp<string>(3154865585U));
					SetControlText(messageLabel, "");
				}
				else
				{
					ShowMessageBox(Module.bp<string>(402643147U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(4061384721U))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(697317221U)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bo<string>(2494356615U));
					SetControlText(speedLabel2, Module.bq<string>(2276774881U));
					SetControlText(percentLabel2, Module.br<string>(4018017296U));
					SetControlText(messageLabel, "");
				}
				// In busy mode, the form is also reset so the next cancelled run starts clean.
				if (isBusy)
				{
					ResetUi();
				}
				SetControlEnabled(startButton13, true);
				return;
			}
			// totalBytes holds the size reported by the last progress event. A file of exactly
			// that length counts as complete; any other length is treated as a failed transfer.
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(697317221U)))) == totalBytes)
			{
				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bo<string>(4062403961U));
				}
				BackgroundWorker worker = CreateWorker();
				// The DoWork delegate is cached in HandlerCache, so repeated completions reuse one
				// delegate instead of allocating a new one.
				AddDoWorkHandler(worker, HandlerCache.BackgroundJobHandler06 ?? (HandlerCache.BackgroundJobHandler06 = new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveWithSubfolderPack)));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleRepairCompleted));
				RunWorkerAsync(worker);
			}
			else if (retryCount10 < 2)
			{
				retryCount10++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(86142432U))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(4080147265U)), true);
				}
				// The start button is enabled just long enough to click it, which starts a fresh
				// attempt. It is then disabled while that attempt runs.
				SetControlText(messageLabel, Module.bo<string>(3734836192U));
				SetControlEnabled(startButton13, true);
				ClickButton(startButton13);
				SetControlEnabled(startButton13, false);
			}
			else
			{
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2422551512U))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(814326938U)), true);
				}
				if (isBusy)
				{
					SetControlEnabled(startButton13, true);
					SetControlText(messageLabel, "");
					logText = ConcatThreeStrings(logText, Module.br<string>(1745743503U), GetNewLine());
					ClickButton(launchButton);
				}
				else
				{
					ShowMessageBox(Module.br<string>(1916564329U), Module.bo<string>(2356787221U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				// The count is cleared here so a later manual start gets its full two retries
				// again.
				retryCount10 = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bn<string>(3327349861U));
				SetControlText(speedLabel2, Module.bo<string>(2517493795U));
				SetControlText(percentLabel2, Module.bn<string>(2462748266U));
				SetControlText(messageLabel, "");
				SetControlEnabled(startButton13, true);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(startButton13, true);
				logText = ConcatThreeStrings(logText, Module.bn<string>(1212257515U), GetNewLine());
				ClickButton(launchButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount10 = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bp<string>(356957266U));
				SetControlText(speedLabel2, Module.bq<string>(2276774881U));
				SetControlText(percentLabel2, Module.bn<string>(2462748266U));
				SetControlText(messageLabel, "");
				SetControlEnabled(startButton13, true);
			}
		}
	}

	private void OnDownloadClicked(object sender, EventArgs e)
	{
		DialogResult dialogResult = DialogResult.None;
		try
		{
			// Refuses a second download while one is still running.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bp<string>(1579900957U), Module.bo<string>(233827514U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			afb();
			// One-shot cleanup for busy mode. The flag is cleared after a successful reset. If
			// ResetUi throws, the error is shown and the method continues with the download steps.
			if (isBusy && needsCleanup)
			{
				try
				{
					ResetUi();
					needsCleanup = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadServerSetting(Module.bp<string>(1029768334U));
			// In busy mode, a matching install setting skips this step and moves straight on to
			// startButton14.
			if (isBusy && StringEquals(installDirectory2, Module.br<string>(1006203439U)))
			{
				ClickButton(startButton14);
				return;
			}
			SetControlEnabled(launchButton, false);
			LoadConfigFields(Module.bo<string>(2218344100U));
			// There are four cases. With no folder, it is created and the file is downloaded. With
			// a folder but no file, the folder is rebuilt and the file downloaded. With a local
			// file older than the remote one, the folder is rebuilt, or the user is asked first
			// outside busy or paused mode. Otherwise the local copy is current and is launched.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(223285120U))))
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1494536591U)));
			}
			else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(190076386U), fileName)))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1447922751U)), true);
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3879399291U)));
			}
			else if (IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(2284412445U), fileName), downloadUrl))
			{
				if (isBusy || isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2020291309U)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3879399291U)));
				}
				else
				{
					// Yes rebuilds the folder and downloads. No launches the existing file.
					// Cancel, or closing the box, returns with the launch button re-enabled.
					dialogResult = ShowMessageBox(ConcatFourStrings(Module.bn<string>(3183806291U), GetNewLine(), GetNewLine(), Module.bp<string>(3428980871U)), Module.bp<string>(585386671U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						SetControlEnabled(launchButton, true);
						LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(1494536591U)), fileName);
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						SetControlEnabled(launchButton, true);
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3879399291U)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1447922751U)));
				}
			}
			else
			{
				SetControlEnabled(launchButton, true);
				if (isBusy)
				{
					ClickButton(startButton14);
				}
				else
				{
					LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(1494536591U)), fileName);
				}
				return;
			}
			// A false result stops here without creating a client. Busy mode logs the failure and
			// moves on; otherwise the user sees an error.
			if (!DownloadFile(downloadUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(launchButton, true);
					logText = ConcatThreeStrings(logText, Module.bq<string>(3993324693U), GetNewLine());
					ClickButton(startButton14);
				}
				else
				{
					ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(2502291622U), GetNewLine(), GetNewLine(), Module.bp<string>(3625190506U)), Module.bn<string>(2271122967U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(392140525U));
					SetControlEnabled(launchButton, true);
				}
				return;
			}
			// The client is stored in the field so the guard at the top of this method sees a
			// download in progress.
			WebClient client = webClient = CreateWebClient();
			try
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(DownloadCompleted3));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged7));
				// The stopwatch starts before the transfer so the progress handler can divide by
				// elapsed time.
				StartStopwatch(stopwatch);
				StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bn<string>(1890510927U)));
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
				SetControlEnabled(launchButton, true);
				logText = ConcatThreeStrings(logText, Module.bq<string>(3993324693U), GetNewLine());
				ClickButton(startButton14);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(launchButton, true);
		}
	}

	private void OnDownloadProgressChanged7(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes / 1024 / elapsed seconds. For example, 2,048,000 bytes after 4 s gives
		// 2000 / 4 = 500.
		speedLabel2.Text = string.Format(Module.bq<string>(100932888U), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bp<string>(3671370869U)));
		progressBar2.Value = e.ProgressPercentage;
		Label label = percentLabel2;
		int progressPercentage = e.ProgressPercentage;
		label.Text = progressPercentage.ToString() + Module.bq<string>(963252592U);
		// Both sizes are shown in megabytes. For example, 5,242,880 bytes / 1024 / 1024 = 5.
		bytesLabel2.Text = string.Format(Module.bq<string>(1410975419U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(2161507952U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944U)));
		// This is overwritten on every event. If no event fires, the value from an earlier
		// download remains for the size check.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// When set, the form runs without prompts: errors go to logText and the flow continues by
	/// clicking other buttons.
	/// </summary>
	private bool isBusy;

	private bool isPaused;

	/// <summary>
	/// The expected size of the current download, taken from progress events.
	/// </summary>
	private long totalBytes;

	private WebClient webClient;

	public static string installDirectory2;

	/// <summary>
	/// Counts automatic retries after a short download; it never exceeds 2.
	/// </summary>
	private int retryCount10;

	/// <summary>
	/// Requests a one-time ResetUi on the next click while busy.
	/// </summary>
	private bool needsCleanup;

	private Label bytesLabel2;

	private Label speedLabel2;

	private Label percentLabel2;

	private ProgressBar progressBar2;

	private Label statusLabel4;

	private Button startButton13;

	private Button startButton14;

	private Label messageLabel;

	private Button launchButton;

	private Stopwatch stopwatch;

	private string downloadUrl;

	private string fileName;

	/// <summary>
	/// Accumulates one line per failure noted in busy mode.
	/// </summary>
	private string logText;
}
