/*
 * Handles a downloaded tool package in this form: starting the download for closeButton7, showing
 * its progress, and handling the finish of ActionButton062's download. The handlers share the
 * webClient, downloadStopwatch, totalBytes, isBusy and logText fields. Progress events store the
 * expected size in totalBytes, and the completion handler compares the saved file against it. When
 * isBusy is set, errors are appended to logText and control passes on by simulating clicks on
 * closeButton7 or cancelButton13. Otherwise the user sees a message box and the button is
 * re-enabled for another try.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	/// <summary>
	/// Runs when ActionButton062's download ends, whether it was cancelled, complete or short. A
	/// complete file is extracted on a background worker. A short file triggers an automatic retry,
	/// and after the retries run out the download is abandoned.
	/// </summary>
	private void OnActionButton062DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Resets the timer so the next download's speed figure does not include time from this
			// one.
			ResetStopwatch(downloadStopwatch);
			// Drops the shared client reference now that this transfer is over, including the
			// cancelled paths that return early.
			webClient = null;
			// On cancellation the outcome depends on whether the internet is reachable: each case
			// shows a different message, then removes the partial file and clears the progress
			// display.
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBoxWithDefault(Module.bp<string>(1761654234u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinStrings(GetStartupPath(), Module.bm<string>(723019892u))))
					{
						DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(4059581636u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
					SetControlText(speedLabel2, Module.bn<string>(3275398497u));
					SetControlText(percentLabel2, Module.bm<string>(521238993u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ResetInterface();
					}
					SetEnabled(ActionButton062, true);
					return;
				}
				if (IsInternetAvailable())
				{
					ShowMessageBoxWithDefault(Module.bm<string>(3169735407u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(2940304108u))))
					{
						DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(4059581636u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
					SetControlText(speedLabel2, Module.bq<string>(3950612616u));
					SetControlText(percentLabel2, Module.bp<string>(3675375548u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ResetInterface();
					}
					SetEnabled(ActionButton062, true);
				}
				return;
			}
			// The download counts as complete only if the file's length equals totalBytes, the
			// last TotalBytesToReceive a progress event recorded. For example, 10,485,760 bytes on
			// disk against an expected 10,485,760 passes, while 9,000,000 bytes leads to a retry.
			if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bp<string>(2809976587u)))) == totalBytes)
			{
				// A successful file resets the retry counter, so a later download again gets its
				// full number of retries.
				ActionButton062Retries = 0;
				if (!isBusy)
				{
					SetControlText(statusLabel5, Module.bp<string>(1716977489u));
				}
				// Extraction runs on a BackgroundWorker so the UI thread stays responsive.
				// HandleUpdateCompleted then takes over once ExtractArchives returns.
				BackgroundWorker backgroundWorker = CreateBackgroundWorker();
				AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(ExtractArchives));
				AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(HandleUpdateCompleted));
				StartWorkerAsync(backgroundWorker);
				return;
			}
			// Allows two automatic retries: the counter goes 0 to 1 and then 1 to 2, and a third
			// failure reaches the give-up path below.
			if (ActionButton062Retries < 2)
			{
				ActionButton062Retries++;
				// Removes any partly extracted folder so the retry starts from a clean directory.
				if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(1752845617u))))
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(2509979960u)), true);
				}
				SetControlText(messageLabel, Module.bq<string>(2141405961u));
				// The button is enabled first because a disabled WinForms button ignores
				// PerformClick, so the simulated click would not restart the download.
				SetEnabled(ActionButton062, true);
				PerformButtonClick(ActionButton062);
				// If the simulated click started a new client, the button is disabled again so the
				// user cannot start a second parallel download.
				if (HasWebClient())
				{
					SetEnabled(ActionButton062, false);
				}
				return;
			}
			if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bp<string>(875498055u))))
			{
				DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(3400254816u)), true);
			}
			// With isBusy set, the failure goes into logText and closeButton7's handler runs next
			// instead of showing a dialog.
			if (isBusy)
			{
				SetEnabled(ActionButton062, true);
				SetControlText(messageLabel, "");
				logText = JoinThreeStrings(logText, Module.bo<string>(849172695u), GetNewLine());
				PerformButtonClick(closeButton7);
			}
			else
			{
				ShowMessageBoxWithDefault(Module.bn<string>(2312222557u), Module.bn<string>(1681154561u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetEnabled(ActionButton062, true);
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
			SetControlText(speedLabel2, Module.bq<string>(3950612616u));
			SetControlText(percentLabel2, Module.bp<string>(3675375548u));
			SetControlText(messageLabel, "");
			if (isBusy)
			{
				ResetInterface();
			}
			SetEnabled(ActionButton062, true);
		}
		catch (Exception ex)
		{
			// Clears the client reference on any exception so a later download is not blocked by a
			// stale transfer.
			webClient = null;
			if (isBusy)
			{
				SetEnabled(ActionButton062, true);
				logText = JoinThreeStrings(logText, Module.bp<string>(3388666066u), GetNewLine());
				PerformButtonClick(closeButton7);
			}
			else
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				// In interactive mode the retry counter is also reset here, so the user's next
				// attempt gets two fresh retries.
				ActionButton062Retries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
				SetControlText(speedLabel2, Module.bn<string>(3275398497u));
				SetControlText(percentLabel2, Module.bp<string>(3675375548u));
				SetControlText(messageLabel, "");
				SetEnabled(ActionButton062, true);
			}
		}
	}

	/// <summary>
	/// Prepares the target folder under the startup path, which differs between 64-bit and 32-bit
	/// systems. It then checks the download source and starts an asynchronous download into that
	/// folder.
	/// </summary>
	private void OnCloseButton7Click(object sender, EventArgs e)
	{
		try
		{
			// Refuses to start while a download client is still present, so two transfers never
			// share the webClient field.
			if (HasWebClient())
			{
				ShowMessageBoxWithDefault(Module.bm<string>(1330105179u), Module.bo<string>(4137129901u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadSetting(Module.bp<string>(1438700831u));
			// With isBusy set and the loaded setting matching the expected value, this step is
			// skipped by handing control to cancelButton13.
			if (isBusy && StringEquals(settingValue, Module.bq<string>(1411761389u)))
			{
				PerformButtonClick(cancelButton13);
				return;
			}
			// The button stays disabled while the step runs. Each early return below re-enables it
			// first.
			SetEnabled(closeButton7, false);
			if (Is64BitOperatingSystem())
			{
				ReadConfig(Module.bm<string>(4103919776u));
				// Chooses among four cases. A missing folder is created. A folder without its
				// expected file is recreated. A folder whose file is not outdated compared with
				// downloadUrl is launched, or skipped when busy. An outdated folder is recreated
				// silently when busy, or the user is asked what to do.
				if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(2587147847u))))
				{
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(2587147847u)));
				}
				else if (!FileExists(JoinStrings(GetStartupPath(), Module.bo<string>(497099084u))))
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(3919381983u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2765299842u)));
				}
				else if (!IsFileOutdated(JoinStrings(GetStartupPath(), Module.bp<string>(3722160499u)), downloadUrl))
				{
					if (isBusy)
					{
						SetEnabled(closeButton7, true);
						PerformButtonClick(cancelButton13);
						return;
					}
					SetEnabled(closeButton7, true);
					LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(2765299842u)), Module.bo<string>(2199272413u));
					return;
				}
				else if (isBusy)
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(2587147847u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(2587147847u)));
				}
				else
				{
					DialogResult dialogResult = ShowMessageBoxWithDefault(JoinFourStrings(Module.bq<string>(488592186u), GetNewLine(), GetNewLine(), Module.bn<string>(2409673744u)), Module.bm<string>(1066230819u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					// No launches the existing copy without downloading.
					if (dialogResult == DialogResult.No)
					{
						SetEnabled(closeButton7, true);
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(2765299842u)), Module.bo<string>(2199272413u));
						return;
					}
					// Any answer other than Yes, including closing the dialog, which YesNoCancel
					// reports as Cancel, leaves the step with nothing changed.
					if (dialogResult != DialogResult.Yes)
					{
						SetEnabled(closeButton7, true);
						return;
					}
					// Yes wipes the old folder so the new download does not mix with stale files.
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2765299842u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(3919381983u)));
				}
			}
			else
			{
				ReadConfig(Module.bq<string>(3411409643u));
				if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bp<string>(2765299842u))))
				{
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(3143860892u)));
				}
				else if (!FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(1677033094u))))
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2765299842u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(3629938051u)));
				}
				else if (!IsFileOutdated(JoinStrings(GetStartupPath(), Module.bq<string>(1677033094u)), downloadUrl))
				{
					if (isBusy)
					{
						SetEnabled(closeButton7, true);
						PerformButtonClick(cancelButton13);
						return;
					}
					SetEnabled(closeButton7, true);
					LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(3919381983u)), Module.bn<string>(4262614772u));
					return;
				}
				else if (isBusy)
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(3143860892u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(3919381983u)));
				}
				else
				{
					DialogResult dialogResult = ShowMessageBoxWithDefault(JoinFourStrings(Module.bp<string>(1382428953u), GetNewLine(), GetNewLine(), Module.bm<string>(3070281883u)), Module.bo<string>(2370817227u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						SetEnabled(closeButton7, true);
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(3919381983u)), Module.bn<string>(2282944206u));
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						SetEnabled(closeButton7, true);
						return;
					}
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2765299842u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2765299842u)));
				}
			}
			if (Is64BitOperatingSystem())
			{
				ReadConfig(Module.bp<string>(3878002055u));
				// The URL is checked with DownloadFile before a client is created. A false result
				// means an interactive error dialog, or a logged failure and a jump to
				// cancelButton13 when busy.
				if (!DownloadFile(downloadUrl))
				{
					if (!isBusy)
					{
						ShowMessageBoxExtended(JoinFourStrings(Module.bn<string>(2123418097u), GetNewLine(), GetNewLine(), Module.bq<string>(4278405228u)), Module.bm<string>(1927957584u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(1452079328u));
						SetEnabled(closeButton7, true);
						return;
					}
					SetEnabled(closeButton7, true);
					logText = JoinThreeStrings(logText, Module.bo<string>(1423521545u), GetNewLine());
					PerformButtonClick(cancelButton13);
					return;
				}
			}
			else
			{
				ReadConfig(Module.bn<string>(415149028u));
				if (!DownloadFile(downloadUrl))
				{
					if (!isBusy)
					{
						ShowMessageBoxExtended(JoinFourStrings(Module.bo<string>(2991337456u), GetNewLine(), GetNewLine(), Module.bm<string>(3166861556u)), Module.bn<string>(1681154561u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(1452079328u));
						SetEnabled(closeButton7, true);
						return;
					}
					SetEnabled(closeButton7, true);
					logText = JoinThreeStrings(logText, Module.bm<string>(2372364625u), GetNewLine());
					PerformButtonClick(cancelButton13);
					return;
				}
			}
			if (Is64BitOperatingSystem())
			{
				ReadConfig(Module.bp<string>(3878002055u));
				// The client is stored in the shared webClient field so the progress and
				// completion handlers and the guard above can see it.
				WebClient client = webClient = CreateWebClient();
				try
				{
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCloseButton7DownloadCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCloseButton7DownloadProgress));
					// The stopwatch starts just before the transfer so the speed in the progress
					// handler is measured from this point.
					StartStopwatch(downloadStopwatch);
					StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.bo<string>(338963190u)));
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
			}
			else
			{
				ReadConfig(Module.bn<string>(415149028u));
				WebClient client = webClient = CreateWebClient();
				try
				{
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCloseButton7DownloadCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCloseButton7DownloadProgress));
					StartStopwatch(downloadStopwatch);
					StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.bm<string>(1092095478u)));
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
			}
		}
		catch (Exception ex)
		{
			// Clears the client reference so a failed start does not block the next attempt.
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetEnabled(closeButton7, true);
			}
			else
			{
				SetEnabled(closeButton7, true);
				logText = JoinThreeStrings(logText, Module.bm<string>(2372364625u), GetNewLine());
				PerformButtonClick(cancelButton13);
			}
		}
	}

	/// <summary>
	/// Updates the second progress bar and its labels on each download progress event.
	/// </summary>
	private void OnCloseButton7DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s is bytes received divided by 1024 and then by elapsed seconds. For
		// example, 2,097,152 bytes after 4 seconds is 2048 / 4 = 512. At zero elapsed seconds,
		// double division gives infinity rather than throwing.
		speedLabel2.Text = string.Format(Module.bq<string>(4141824973u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bn<string>(1461781903u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bm<string>(1380091907u);
		// Sizes are shown in megabytes. For example, 5,242,880 bytes divided by 1024 twice is 5.
		bytesLabel2.Text = string.Format(Module.bo<string>(122632570u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(3720916945u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(3987058660u)));
		// Records the expected size so the completion check can compare it with the file on disk.
		totalBytes = e.TotalBytesToReceive;
	}




	/// <summary>
	/// Number of automatic restarts already used for ActionButton062's current download. It is
	/// capped at 2 and reset on success or on an interactive exception.
	/// </summary>
	private int ActionButton062Retries;

	private Button ActionButton062;






	/// <summary>
	/// Clicked programmatically to skip or abandon the step when isBusy is set.
	/// </summary>
	private Button cancelButton13;

	/// <summary>
	/// Its click handler starts the download above. ActionButton062's completion handler also
	/// clicks it to pass control on when busy.
	/// </summary>
	private Button closeButton7;


}
