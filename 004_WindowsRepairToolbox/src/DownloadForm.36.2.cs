/*
 * Runs one file download for the form. The start handler first checks whether a copy saved under
 * the startup path can be reused. If not, it prepares a directory and starts an asynchronous
 * WebClient download, whose progress handler updates the speed, size and percent labels and
 * records the expected total size. OnDownloadCompleted32 compares the saved file's length with
 * that total: a match starts a BackgroundWorker job, and otherwise the download is retried up to
 * two times before the labels are reset. When isBusy is set, failures are appended to logText and
 * control passes on by clicking a button instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadCompleted32(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch and webClient are cleared before any branch runs, so every outcome,
			// including the exception path, leaves no client referenced.
			ResetStopwatch(stopwatch);
			webClient = null;
			// A cancelled download with no internet connection is final: the partial file is
			// deleted, the widgets are reset and ToggleButton38 is re-enabled with no retry. A
			// cancellation while the connection is up skips the size check below and goes to the
			// retry logic.
			if (IsDownloadCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bn<string>(3068303400u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3701877663u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3991624911u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
				SetControlText(speedLabel2, Module.bo<string>(2517493795u));
				SetControlText(percentLabel2, Module.bq<string>(1855218488u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetUi();
				}
				SetControlEnabled(ToggleButton38, enable: true);
				return;
			}
			if (!IsDownloadCancelled(e))
			{
				// The download counts as good only when the file's length equals totalBytes, the
				// last TotalBytesToReceive that OnDownloadProgressChanged28 stored. For example,
				// 10,485,760 reported and 10,485,760 on disk starts the worker, while a shorter
				// file falls through to the retry.
				if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(2847324075u)))) == totalBytes)
				{
					if (!isBusy)
					{
						SetControlText(statusLabel4, Module.br<string>(823132639u));
					}
					BackgroundWorker backgroundWorker = CreateWorker();
					// The DoWork delegate is built once and cached in
					// HandlerCache.BackgroundJobHandler25, so later completions reuse the same
					// instance. HandleStepCompleted runs when the job ends.
					DoWorkEventHandler doWorkEventHandler = HandlerCache.BackgroundJobHandler25;
					if (doWorkEventHandler == null)
					{
						doWorkEventHandler = HandlerCache.Instance.RestoreBackup;
						HandlerCache.BackgroundJobHandler25 = doWorkEventHandler;
					}
					AddDoWorkHandler(backgroundWorker, doWorkEventHandler);
					AddRunWorkerCompletedHandler(backgroundWorker, HandleStepCompleted);
					RunWorkerAsync(backgroundWorker);
					return;
				}
			}
			// Allows at most two automatic retries. The counter goes from 0 to 1 on the first
			// failure and from 1 to 2 on the second, and each time the directory is deleted if
			// present and ToggleButton38 is clicked. A third failure finds the counter at 2 and
			// reaches the final failure path.
			if (retryCount37 < 2)
			{
				retryCount37++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(4225976130u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3753084562u)), disabled: true);
				}
				SetControlText(messageLabel, Module.bq<string>(4146120732u));
				// ToggleButton38 is enabled only around the click and left disabled afterward.
				SetControlEnabled(ToggleButton38, enable: true);
				ClickButton(ToggleButton38);
				SetControlEnabled(ToggleButton38, enable: false);
				return;
			}
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(4225976130u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3753084562u)), disabled: true);
			}
			// In busy mode the failure is logged and handed on by clicking cancelButton5;
			// interactively, a message box reports it.
			if (isBusy)
			{
				SetControlEnabled(ToggleButton38, enable: true);
				SetControlText(messageLabel, "");
				logText = ConcatThreeStrings(logText, Module.bn<string>(967189416u), GetNewLine());
				ClickButton(cancelButton5);
			}
			else
			{
				ShowMessageBox(Module.bp<string>(3506886522u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// Clearing retryCount37 gives the next attempt a fresh two retries.
			retryCount37 = 0;
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
			SetControlText(speedLabel2, Module.br<string>(269765845u));
			SetControlText(percentLabel2, Module.bq<string>(1855218488u));
			SetControlText(messageLabel, "");
			SetControlEnabled(ToggleButton38, enable: true);
		}
		catch (Exception ex)
		{
			webClient = null;
			// In busy mode an exception is logged and passed on through cancelButton5, returning
			// early and leaving the labels and the retry counter untouched.
			if (isBusy)
			{
				SetControlEnabled(ToggleButton38, enable: true);
				logText = ConcatThreeStrings(logText, Module.br<string>(2086832542u), GetNewLine());
				ClickButton(cancelButton5);
				return;
			}
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			retryCount37 = 0;
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.br<string>(2422875169u));
			SetControlText(speedLabel2, Module.bn<string>(992591537u));
			SetControlText(percentLabel2, Module.bq<string>(1855218488u));
			SetControlText(messageLabel, "");
			SetControlEnabled(ToggleButton38, enable: true);
		}
	}

	private void OnStartClicked6(object sender, EventArgs e)
	{
		try
		{
			// Only one download runs at a time, so an existing client ends the click with a
			// warning.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bq<string>(1696411756u), Module.bq<string>(4293810142u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			afb();
			// When isBusy and needsCleanup are both set, this click only resets the UI and clears
			// the flag. If ResetUi throws, the error is shown and setup continues.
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
			LoadServerSetting(Module.bq<string>(3513424739u));
			if (isBusy && StringEquals(installDirectory2, Module.bp<string>(395453548u)))
			{
				ClickButton(startButton7);
				return;
			}
			// cancelButton5 stays disabled during setup, and every exit below re-enables it except
			// a successful download start.
			SetControlEnabled(cancelButton5, enable: false);
			LoadConfigFields(Module.br<string>(1051208847u));
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1559561313u))))
			{
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(92428112u), fileName)))
				{
					// The local copy is reused when IsRemoteFileNewer returns false: busy mode
					// moves on through startButton7, and interactive mode launches the copy.
					if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1161195967u), fileName), downloadUrl))
					{
						SetControlEnabled(cancelButton5, enable: true);
						if (isBusy)
						{
							ClickButton(startButton7);
						}
						else
						{
							LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2104584804u)), fileName);
						}
						return;
					}
					// Busy or paused runs replace the directory without asking. Otherwise the user
					// chooses: No launches the existing copy, Cancel or closing the dialog aborts,
					// and Yes clears the directory before the download.
					if (isBusy || isPaused)
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2104584804u)), disabled: true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(27335815u)));
					}
					else
					{
						DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bn<string>(4279413668u)), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (dialogResult == DialogResult.No)
						{
							SetControlEnabled(cancelButton5, enable: true);
							LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2104584804u)), fileName);
							return;
						}
						if (dialogResult != DialogResult.Yes)
						{
							SetControlEnabled(cancelButton5, enable: true);
							return;
						}
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(27335815u)), disabled: true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1559561313u)));
					}
				}
				else
				{
					// A directory without the expected file is deleted and created afresh.
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3080962483u)), disabled: true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2104584804u)));
				}
			}
			else
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1559561313u)));
			}
			// When DownloadFile returns false, setup stops here: busy mode logs the failure and
			// clicks startButton7, and interactive mode shows an error.
			if (!DownloadFile(downloadUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(cancelButton5, enable: true);
					logText = ConcatThreeStrings(logText, Module.br<string>(203755666u), GetNewLine());
					ClickButton(startButton7);
				}
				else
				{
					ShowMessageBox(ConcatFourStrings(Module.bp<string>(2502291622u), GetNewLine(), GetNewLine(), Module.bo<string>(552847099u)), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					SetControlEnabled(cancelButton5, enable: true);
				}
				return;
			}
			using (WebClient client = CreateWebClient())
			{
				// The client is stored in webClient so the guard above sees it. The handlers are
				// attached before the stopwatch starts, so speed is measured from the moment the
				// download begins.
				webClient = client;
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnWorkerCompleted3));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged28));
				StartStopwatch(stopwatch);
				StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bn<string>(3673156917u)));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			// After an exception, busy mode logs it and clicks startButton7 while interactive mode
			// shows the message; cancelButton5 is re-enabled in both cases.
			if (isBusy)
			{
				SetControlEnabled(cancelButton5, enable: true);
				logText = ConcatThreeStrings(logText, Module.bp<string>(2406545399u), GetNewLine());
				ClickButton(startButton7);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(cancelButton5, enable: true);
		}
	}

	private void OnDownloadProgressChanged28(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s is bytes received divided by elapsed seconds. For example, 2,097,152 bytes
		// after 4 s gives 2048 / 4 = 512.
		speedLabel2.Text = string.Format(Module.br<string>(3973011888u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bp<string>(3671370869u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + Module.bp<string>(3338598073u);
		// Both sizes are shown in megabytes, so 5,242,880 of 10,485,760 bytes becomes 5 and 10
		// before formatting.
		bytesLabel2.Text = string.Format(Module.bo<string>(723735502u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(2161507952u)));
		// totalBytes keeps the latest reported total for the length check in
		// OnDownloadCompleted32.
		totalBytes = e.TotalBytesToReceive;
	}
}
