/*
 * Downloads a file into a folder under the startup path, reports progress, and, once a download
 * completes, checks and unpacks it. OnStartClick6 decides whether the existing folder is kept,
 * reused or wiped, then starts an asynchronous WebClient download wired to progress and completion
 * handlers. OnDownloadProgressChanged29 stores the reported total size in totalBytes, and
 * OnWorkerCompleted3 compares the saved file's length against that value to choose between
 * retrying and extracting. The isBusy flag switches each method between interactive message boxes
 * and a mode that appends to logText and clicks buttons instead.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Clearing webClient first lets a later start click proceed, since OnStartClick6 refuses to
	/// start while a client is held.
	/// </summary>
	private void OnWorkerCompleted3(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			webClient = null;
			if (!IsDownloadCancelled(e))
			{
				// TotalBytesToReceive is -1 when the server sends no length, so the size check
				// runs only when a real total was seen. A file whose length differs from the last
				// reported total counts as a failed download.
				if (totalBytes >= 0 && GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bq<string>(2768018173u)))) != totalBytes)
				{
					// Starting from 0, the first two mismatches bump the count to 1 and 2 and
					// retry; the third reaches this branch, gives up and resets the count to 0.
					if (retryCount38 >= 2)
					{
						if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2104584804u))))
						{
							DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2104584804u)), true);
						}
						// When interactive, the failure is shown in a dialog; otherwise it is
						// appended to logText and startButton7 is clicked instead.
						if (!isBusy)
						{
							MessageBox.Show(Module.bq<string>(1603812165u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
						else
						{
							cancelButton5.Enabled = true;
							messageLabel.Text = "";
							logText = ConcatThreeStrings(logText, Module.br<string>(203755666u), GetNewLine());
							ClickButton(startButton7);
						}
						retryCount38 = 0;
						progressBar2.Value = 0;
						bytesLabel2.Text = Module.bq<string>(4008373805u);
						speedLabel2.Text = Module.bn<string>(992591537u);
						percentLabel2.Text = Module.bo<string>(714427400u);
						messageLabel.Text = "";
						cancelButton5.Enabled = true;
					}
					else
					{
						// A retry wipes the target folder and clicks the cancel button, which is
						// enabled just for that click and disabled again afterward.
						retryCount38++;
						if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(27335815u))))
						{
							DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(27335815u)), true);
						}
						messageLabel.Text = Module.bp<string>(2269487756u);
						cancelButton5.Enabled = true;
						ClickButton(cancelButton5);
						cancelButton5.Enabled = false;
					}
				}
				else
				{
					if (!isBusy)
					{
						statusLabel4.Text = Module.bp<string>(270873052u);
					}
					// A matching size hands off to a background worker that extracts the archive,
					// with HandleRestoreCompleted receiving its result.
					BackgroundWorker backgroundWorker = CreateWorker();
					AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(HandlerCache.Instance.ExtractFirstArchive));
					AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(HandleRestoreCompleted));
					RunWorkerAsync(backgroundWorker);
				}
			}
			else if (IsInternetAvailable())
			{
				// A cancelled download with a network connection gets an information dialog;
				// without a connection the next branch shows an error dialog. Both remove the
				// saved file and reset the progress labels.
				MessageBox.Show(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3673156917u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(4054128130u)));
				}
				progressBar2.Value = 0;
				bytesLabel2.Text = Module.br<string>(2422875169u);
				speedLabel2.Text = Module.bo<string>(2517493795u);
				percentLabel2.Text = Module.bn<string>(2462748266u);
				messageLabel.Text = "";
				if (isBusy)
				{
					ResetUi();
				}
				cancelButton5.Enabled = true;
			}
			else
			{
				MessageBox.Show(Module.br<string>(2935836958u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2768018173u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(1686384273u)));
				}
				progressBar2.Value = 0;
				bytesLabel2.Text = Module.bq<string>(4008373805u);
				speedLabel2.Text = Module.bo<string>(2517493795u);
				percentLabel2.Text = Module.bn<string>(2462748266u);
				messageLabel.Text = "";
				if (isBusy)
				{
					ResetUi();
				}
				cancelButton5.Enabled = true;
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			// Interactive failures show the exception text and reset the retry count and labels;
			// otherwise the failure is logged and startButton7 is clicked.
			if (!isBusy)
			{
				MessageBox.Show(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount38 = 0;
				progressBar2.Value = 0;
				bytesLabel2.Text = Module.br<string>(2422875169u);
				speedLabel2.Text = Module.bq<string>(2276774881u);
				percentLabel2.Text = Module.bq<string>(1855218488u);
				messageLabel.Text = "";
				cancelButton5.Enabled = true;
			}
			else
			{
				cancelButton5.Enabled = true;
				logText = ConcatThreeStrings(logText, Module.br<string>(203755666u), GetNewLine());
				ClickButton(startButton7);
			}
		}
	}

	private void OnStartClick6(object sender, EventArgs e)
	{
		try
		{
			// A held WebClient means a download is still running, so a second one is refused.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bp<string>(1579900957u), Module.bp<string>(520947131u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			PrepareDownload();
			// A pending cleanup request consumes this click: the UI is reset and the flag cleared.
			// If the reset throws, the error is shown and the click carries on normally.
			if (isBusy && needsCleanup)
			{
				try
				{
					ResetUi();
					needsCleanup = false;
					return;
				}
				catch (Exception cleanupException)
				{
					ShowMessageBox(GetExceptionMessage(cleanupException), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadServerSetting(Module.bn<string>(2071498039u));
			if (isBusy && StringEquals(installDirectory2, Module.bq<string>(1759139139u)))
			{
				ClickButton(ToggleButton24);
				return;
			}
			// startButton7 stays disabled for the whole attempt, and every early return below
			// re-enables it.
			SetControlEnabled(startButton7, false);
			LoadConfigFields(Module.br<string>(3193066819u));
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3827106413u))))
			{
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(2790704849u), fileName)))
				{
					// An up-to-date local copy is used as is: it is launched when interactive, or
					// ToggleButton24 is clicked otherwise.
					if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3873247653u), fileName), downloadUrl))
					{
						SetControlEnabled(startButton7, true);
						if (isBusy)
						{
							ClickButton(ToggleButton24);
						}
						else
						{
							LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3433279455u)), fileName);
						}
						return;
					}
					// A newer remote file prompts the user. Any answer except Yes leaves the
					// folder untouched; in busy or paused mode the folder is wiped without asking.
					if (!isBusy && !isPaused)
					{
						DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.br<string>(1396951591u), GetNewLine(), GetNewLine(), Module.bn<string>(4279413668u)), Module.bq<string>(1911935178u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (dialogResult != DialogResult.Yes)
						{
							SetControlEnabled(startButton7, true);
							return;
						}
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1726308645u)), true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(78048914u)));
					}
					else
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2271532999u)), true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(78048914u)));
					}
				}
				else
				{
					// A folder without the expected file is treated as stale and recreated empty.
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3827106413u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1098264801u)));
				}
			}
			else
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2271532999u)));
			}
			// DownloadFile acts as a gate here: only a true result starts the asynchronous
			// transfer. A false result is logged when busy, or shown as an error dialog otherwise.
			if (DownloadFile(downloadUrl))
			{
				WebClient client = webClient = CreateWebClient();
				try
				{
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnWorkCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged29));
					// The stopwatch starts just before the transfer, so the speed computed in the
					// progress handler measures only download time.
					StartStopwatch(stopwatch);
					StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bq<string>(1684842402u)));
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
				return;
			}
			if (isBusy)
			{
				SetControlEnabled(startButton7, true);
				logText = ConcatThreeStrings(logText, Module.bo<string>(1149132885u), GetNewLine());
				ClickButton(ToggleButton24);
			}
			else
			{
				ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(2618590699u), GetNewLine(), GetNewLine(), Module.br<string>(2479131929u)), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(2983541595u));
				SetControlEnabled(startButton7, true);
			}
		}
		catch (Exception ex)
		{
			// Clearing webClient keeps a failed start from blocking the next click.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(startButton7, true);
				logText = ConcatThreeStrings(logText, Module.bo<string>(1149132885u), GetNewLine());
				ClickButton(ToggleButton24);
			}
			else
			{
				MessageBox.Show(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(startButton7, true);
		}
	}

	private void OnDownloadProgressChanged29(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is kilobytes per elapsed second, e.g. 2,097,152 bytes after 4 seconds gives 2048 /
		// 4 = 512.
		speedLabel2.Text = string.Format(Module.bq<string>(100932888u), ((double)GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bq<string>(3859283540u)));
		Label label = percentLabel2;
		int num = e.ProgressPercentage;
		label.Text = num.ToString() + Module.br<string>(3942307000u);
		// Sizes are shown in megabytes, e.g. 5,242,880 bytes becomes 5,242,880 / 1024 / 1024 = 5.
		bytesLabel2.Text = string.Format(Module.bp<string>(1415911092u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u)));
		progressBar2.Value = e.ProgressPercentage;
		// Only the most recently reported total is kept; OnWorkerCompleted3 checks the saved
		// file's length against it.
		totalBytes = e.TotalBytesToReceive;
	}
}
