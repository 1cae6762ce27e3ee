/*
 * Downloads a file into a folder under the startup path, then either launches it or unpacks it
 * once the download finishes. The click handler compares the local folder and file against the
 * remote size, may ask the user whether to download again, and starts an asynchronous WebClient
 * download whose progress and completion events feed the two handlers below. Shared fields carry
 * state between them: stopwatch times the transfer for the speed label, totalBytes holds the
 * expected size checked at completion, and retryCount32 limits re-downloads. When isBusy2 is set,
 * many failure paths append to logText and click browseButton2 instead of showing a message box.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.ComponentModel;


public partial class DownloadForm : Form
{
	/// <summary>
	/// Returns at once with a warning when IsClientActive is true; otherwise it decides whether a
	/// new download is needed and starts it.
	/// </summary>
	private void OnDownloadClick4(object sender, EventArgs e)
	{
		DialogResult answer;
		DialogResult answer64;

		try
		{
			if (IsClientActive())
			{
				ShowMessage(Module.bv<string>(230741972u), Module.bw<string>(1495708732u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			PrepareDownload();

			// When isBusy2 and isInstallPending are both set, the click only resets the interface
			// and clears the pending flag. If that reset throws, the message is shown and the
			// click goes on into the normal download path.
			if (isBusy2 && isInstallPending)
			{
				try
				{
					ResetInterface();
					isInstallPending = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}

			LoadGlobalSetting(Module.bt<string>(1360188453u));

			// If isBusy2 is set and installPath matches a string from Module, the download is
			// skipped and browseButton2 is clicked instead.
			if (isBusy2 && StringsEqual(installPath, Module.bt<string>(1650662051u)))
			{
				ClickButton(browseButton2);
				return;
			}

			// browseButton stays disabled while the checks and the download start run; each branch
			// that stops before starting the download enables it again.
			SetControlEnabled(browseButton, false);

			// The 64-bit and 32-bit branches follow the same sequence and differ only in which
			// settings XML is loaded and which strings build the paths.
			if (Is64BitOs())
			{
				LoadSettingsFromXml(Module.bu<string>(2029217986u));

				// Four cases follow. With no folder, it is created. A folder without the file is
				// wiped and recreated. If the file is present and the remote copy is not larger,
				// the local copy is launched, or browseButton2 is clicked under isBusy2. Otherwise
				// the folder is wiped without asking under isBusy2 or isPaused, or only after the
				// user answers Yes.
				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bt<string>(1021498383u))))
				{
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bs<string>(993579914u)));
				}
				else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(2284585461u), fileName)))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(3819134509u)), true);
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(293906678u)));
				}
				else if (!IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(4285136066u), fileName), downloadUrl))
				{
					SetControlEnabled(browseButton, true);

					if (isBusy2)
					{
						ClickButton(browseButton2);
						return;
					}

					LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bu<string>(293906678u)), fileName);
					return;
				}
				else if (isBusy2 || isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(4289282857u)), true);
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(4289282857u)));
				}
				else
				{
					// Yes downloads again, No runs the existing local file, and Cancel or any
					// other result only enables the button again.
					answer64 = ShowMessage(ConcatFourStrings(Module.bw<string>(2548537028u), GetNewLine(), GetNewLine(), Module.bv<string>(1570564510u)), Module.bu<string>(3037549820u), MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

					if (answer64 == DialogResult.No)
					{
						SetControlEnabled(browseButton, true);
						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(4289282857u)), fileName);
						return;
					}

					if (answer64 != DialogResult.Yes)
					{
						SetControlEnabled(browseButton, true);
						return;
					}

					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bt<string>(1021498383u)), true);
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(293906678u)));
				}
			}
			else
			{
				// Same decision sequence as the 64-bit branch, using the other settings XML.
				LoadSettingsFromXml(Module.bs<string>(1342077348u));

				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bv<string>(4289282857u))))
				{
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bs<string>(993579914u)));
				}
				else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2794779351u), fileName)))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(293906678u)), true);
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bw<string>(3819134509u)));
				}
				else if (!IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(4285136066u), fileName), downloadUrl))
				{
					SetControlEnabled(browseButton, true);

					if (isBusy2)
					{
						ClickButton(browseButton2);
						return;
					}

					LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(4289282857u)), fileName);
					return;
				}
				else if (isBusy2 || isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(293906678u)), true);
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bw<string>(3819134509u)));
				}
				else
				{
					answer = ShowMessage(ConcatFourStrings(Module.bv<string>(2034126694u), GetNewLine(), GetNewLine(), Module.bt<string>(1137595290u)), Module.bv<string>(404415395u), MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

					if (answer == DialogResult.No)
					{
						SetControlEnabled(browseButton, true);
						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(4289282857u)), fileName);
						return;
					}

					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(browseButton, true);
						return;
					}

					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(293906678u)), true);
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bw<string>(3819134509u)));
				}
			}

			// When TryDownloadFile returns false for downloadUrl, no download starts; the failure
			// is logged under isBusy2 or shown in a message box otherwise.
			if (!TryDownloadFile(downloadUrl))
			{
				if (isBusy2)
				{
					SetControlEnabled(browseButton, true);
					logText = ConcatThreeStrings(logText, Module.bw<string>(3819120555u), GetNewLine());
					ClickButton(browseButton2);
					return;
				}

				ShowMessageWithOptions(ConcatFourStrings(Module.bt<string>(631447056u), GetNewLine(), GetNewLine(), Module.bt<string>(3541297840u)), Module.bw<string>(3031670019u), MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bv<string>(1600740067u));
				SetControlEnabled(browseButton, true);
				return;
			}

			// webClient is set back to null by the completion handler and the catch blocks, and
			// the retry path tests it for null before enabling browseButton.
			webClient = CreateWebClient();
			WebClient client = webClient;

			try
			{
				// Handlers are attached and the stopwatch is started before the asynchronous call,
				// so the first progress event already has an elapsed time to divide by.
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted28));
				AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged27));
				StartStopwatch(stopwatch);
				DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bs<string>(3530193311u)));
			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}

		catch (Exception on)
		{
			// Any exception in the click path clears webClient and enables browseButton. The
			// message goes to a box, or to logText followed by a browseButton2 click, depending on
			// isBusy2.
			webClient = null;

			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(on), "", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetControlEnabled(browseButton, true);
				logText = ConcatThreeStrings(logText, Module.bt<string>(1022756297u), GetNewLine());
				ClickButton(browseButton2);
			}

			SetControlEnabled(browseButton, true);
		}
	}

	/// <summary>
	/// Updates the progress display from each WebClient progress event and records the expected
	/// total size.
	/// </summary>
	private void OnDownloadProgressChanged27(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is the bytes received divided by 1024 and by the elapsed seconds, giving kilobytes
		// per second; for example, 2,097,152 bytes after 4 seconds gives 512.
		speedLabel.Text = string.Format(Module.bu<string>(2306430742u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2399409939u)));

		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bt<string>(2210687370u);
		// Received and total sizes are shown in megabytes: 5,242,880 bytes / 1024 / 1024 = 5.
		statusLabel.Text = string.Format(Module.bw<string>(96742812u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bw<string>(975062149u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bu<string>(2946098334u)));
		// totalBytes is overwritten on every event, so the completion handler compares the file
		// size with the last reported total.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Handles the end of the asynchronous download in three cases: cancelled with no internet,
	/// cancelled with internet, or finished.
	/// </summary>
	private void OnDownloadCompleted28(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			webClient = null;

			// Cancelled with no reachable internet: an error is shown, the downloaded file is
			// deleted if present, and the progress and labels are reset.
			if (IsAsyncCancelled(e) && !CanReachInternet())
			{
				ShowMessage(Module.bs<string>(3501402624u), "", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

				if (FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(2187956072u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bw<string>(2187956072u)));
				}

				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bu<string>(2946147615u));
				SetControlText(speedLabel, Module.bt<string>(2239868836u));
				SetControlText(percentLabel, Module.bs<string>(718597002u));
				SetControlText(messageLabel, "");

				if (isBusy2)
				{
					ResetInterface();
				}

				SetControlEnabled(browseButton, true);
			}
			else if (IsAsyncCancelled(e))
			{
				// Cancelled while the internet is reachable: the same cleanup runs, but the
				// message uses an information icon.
				ShowMessage(Module.bu<string>(2489235152u), "", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

				if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(3530193311u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bw<string>(2187956072u)));
				}

				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bs<string>(360872741u));
				SetControlText(speedLabel, Module.bs<string>(42642713u));
				SetControlText(percentLabel, Module.bw<string>(251061805u));
				SetControlText(messageLabel, "");

				if (isBusy2)
				{
					ResetInterface();
				}

				SetControlEnabled(browseButton, true);
			}
			else if (!IsAsyncCancelled(e))
			{
				// A finished transfer counts as complete only when the file size on disk equals
				// totalBytes. Then a BackgroundWorker runs UnpackEntries from HandlerCache off the
				// UI thread, and OnExportCompleted receives the result.
				if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bw<string>(2187956072u)))) == totalBytes)
				{
					if (!isBusy2)
					{
						SetControlText(statusLabel2, Module.bu<string>(2671990281u));
					}

					BackgroundWorker worker = CreateWorker();
					// The DoWork delegate is created once and cached in
					// HandlerCache.WorkHandler20, and later workers reuse it.
					AddDoWorkHandler(worker, HandlerCache.WorkHandler20 ?? (HandlerCache.WorkHandler20 = new DoWorkEventHandler(HandlerCache.Instance.UnpackEntries)));
					AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExportCompleted));
					StartWorker(worker);
				}
				else if (retryCount32 < 2)
				{
					// A size mismatch is retried at most twice: retryCount32 goes from 0 to 1 to
					// 2, and the third mismatch falls to the else branch.
					retryCount32++;

					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bu<string>(293906678u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(4289282857u)), true);
					}

					SetControlText(messageLabel, Module.bv<string>(1792700073u));
					SetControlEnabled(browseButton, true);
					// browseButton is enabled just long enough to be clicked from code; afterwards
					// it stays enabled only when webClient is still null.
					ClickButton(browseButton);
					SetControlEnabled(browseButton, webClient == null);
				}
				else
				{
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bv<string>(4289282857u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(4289282857u)), true);
					}

					if (!isBusy2)
					{
						ShowMessage(Module.bv<string>(3223759064u), Module.bw<string>(3031670019u), MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					else
					{
						SetControlEnabled(browseButton, true);
						SetControlText(messageLabel, "");
						logText = ConcatThreeStrings(logText, Module.bw<string>(3819120555u), GetNewLine());
						ClickButton(browseButton2);
					}

					// After giving up, retryCount32 returns to 0, so the next manual attempt again
					// gets two retries.
					retryCount32 = 0;
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bs<string>(360872741u));
					SetControlText(speedLabel, Module.bs<string>(42642713u));
					SetControlText(percentLabel, Module.bs<string>(718597002u));
					SetControlText(messageLabel, "");
					SetControlEnabled(browseButton, true);
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception here clears webClient, resets the progress display and enables
			// browseButton; retryCount32 is reset only when isBusy2 is false.
			webClient = null;

			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount32 = 0;
			}
			else
			{
				SetControlEnabled(browseButton, true);
				logText = ConcatThreeStrings(logText, Module.bt<string>(1022756297u), GetNewLine());
				ClickButton(browseButton2);
			}

			SetProgressBarValue(progressBar, 0);
			SetControlText(statusLabel, Module.bu<string>(2946147615u));
			SetControlText(speedLabel, Module.bv<string>(2992627556u));
			SetControlText(percentLabel, Module.bw<string>(251061805u));
			SetControlText(messageLabel, "");
			SetControlEnabled(browseButton, true);
		}
	}
}
