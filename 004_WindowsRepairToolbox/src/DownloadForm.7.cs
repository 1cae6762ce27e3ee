/*
 * Runs a user-started download of a tool package into a folder under the application's startup
 * path, then reports the download's progress on the form. RunDownloadWorkflow first handles the
 * blocking and busy-mode early exits. It then reconciles any existing copy of the package,
 * choosing the 64-bit or other variant of each path and setting. Finally it starts an asynchronous
 * WebClient download whose progress events drive OnDownloadProgressChanged4. The stopwatch started
 * just before the download is what the progress handler uses to compute speed.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void RunDownloadWorkflow(object sender, EventArgs e)
	{
		try
		{
			// An active client blocks the whole workflow; this exit happens before the start
			// button is touched, so nothing needs re-enabling.
			if (IsClientActive())
			{
				ShowMessage(Module.bt<string>(3531151380u), Module.bw<string>(1495708732u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			ajd();
			// In busy mode with an install pending, the interface is reset and the flag cleared
			// instead of downloading. If the reset throws, the error is shown and the workflow
			// carries on below rather than returning.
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
			LoadGlobalSetting(Module.bt<string>(1209878424u));
			// In busy mode, a matching installPath hands control to the cancel button and stops
			// here.
			if (isBusy2 && StringsEqual(installPath, Module.bw<string>(386617025u)))
			{
				ClickButton(cancelButton21);
				return;
			}
			// The start button stays disabled for the rest of the run. Every later early return
			// and the catch block re-enable it, so only a started download leaves it off.
			SetControlEnabled(startButton3, false);
			if (Is64BitOs())
			{
				LoadSettingsFromXml(Module.bs<string>(3970781092u));
				// An existing folder is reconciled before downloading. If the marker file is
				// missing, the folder is rebuilt. If the remote file is not larger than the local
				// one, the local copy counts as current.
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bv<string>(4058151349u))))
				{
					if (!FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(3652551064u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(4058151349u)), true);
						CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(2395812426u)));
					}
					else if (!IsRemoteSizeLarger(ConcatStrings(GetStartupPath(), Module.bs<string>(3652551064u)), downloadUrl))
					{
						SetControlEnabled(startButton3, true);
						// In busy mode a current copy is not launched; the cancel button is
						// clicked instead.
						if (isBusy2)
						{
							ClickButton(cancelButton21);
						}
						else
						{
							LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(1506205498u)), Module.bu<string>(3312347807u));
						}
						return;
					}
					else if (isBusy2 || isPaused)
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(2395812426u)), true);
						CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(2395812426u)));
					}
					else
					{
						DialogResult answer = ShowMessage(ConcatFourStrings(Module.bt<string>(1388740962u), GetNewLine(), GetNewLine(), Module.bw<string>(754398716u)), Module.bt<string>(4051848773u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						// No launches the existing copy and skips the download. Cancel, or any
						// answer other than Yes, re-enables the button and stops. Yes falls
						// through to rebuild the folder.
						if (answer == DialogResult.No)
						{
							SetControlEnabled(startButton3, true);
							LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(1506205498u)), Module.bu<string>(3312347807u));
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(startButton3, true);
							return;
						}
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(4058151349u)), true);
						CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bs<string>(359396022u)));
					}
				}
				else
				{
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(2395812426u)));
				}
			}
			else
			{
				LoadSettingsFromXml(Module.bt<string>(3872357278u));
				// Same reconciliation as the 64-bit branch, using the other set of paths and
				// strings.
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(3876824113u))))
				{
					if (!FileExists(ConcatStrings(GetStartupPath(), Module.bv<string>(2803265886u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(4058151349u)), true);
						CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bu<string>(2395812426u)));
					}
					else if (!IsRemoteSizeLarger(ConcatStrings(GetStartupPath(), Module.bs<string>(909239675u)), downloadUrl))
					{
						SetControlEnabled(startButton3, true);
						if (isBusy2)
						{
							ClickButton(cancelButton21);
						}
						else
						{
							LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bu<string>(1758756727u)), Module.bs<string>(3492297968u));
						}
						return;
					}
					else if (isBusy2 || isPaused)
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bt<string>(440551187u)), true);
						CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bs<string>(359396022u)));
					}
					else
					{
						DialogResult answer = ShowMessage(ConcatFourStrings(Module.bs<string>(281884275u), GetNewLine(), GetNewLine(), Module.bw<string>(754398716u)), Module.bt<string>(4051848773u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(startButton3, true);
							LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(1464435101u)), Module.bt<string>(4292847985u));
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(startButton3, true);
							return;
						}
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(3876824113u)), true);
						CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bs<string>(359396022u)));
					}
				}
				else
				{
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bs<string>(359396022u)));
				}
			}
			if (Is64BitOs())
			{
				LoadSettingsFromXml(Module.bv<string>(252926059u));
				// A failed TryDownloadFile stops the workflow before the asynchronous download
				// starts. Busy mode appends a line to logText and clicks cancel instead of showing
				// a dialog.
				if (!TryDownloadFile(downloadUrl))
				{
					if (isBusy2)
					{
						SetControlEnabled(startButton3, true);
						logText = ConcatThreeStrings(logText, Module.bw<string>(3888373197u), GetNewLine());
						ClickButton(cancelButton21);
					}
					else
					{
						ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(3332844317u), GetNewLine(), GetNewLine(), Module.bw<string>(1573588302u)), Module.bv<string>(1558773767u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bs<string>(867469278u));
						SetControlEnabled(startButton3, true);
					}
					return;
				}
			}
			else
			{
				LoadSettingsFromXml(Module.bv<string>(1652805018u));
				// Same failure handling as the 64-bit branch, with the other message strings.
				if (!TryDownloadFile(downloadUrl))
				{
					if (isBusy2)
					{
						SetControlEnabled(startButton3, true);
						logText = ConcatThreeStrings(logText, Module.bv<string>(1212726089u), GetNewLine());
						ClickButton(cancelButton21);
					}
					else
					{
						ShowMessageWithOptions(ConcatFourStrings(Module.bu<string>(660156151u), GetNewLine(), GetNewLine(), Module.bw<string>(1573588302u)), Module.bs<string>(3446774688u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bw<string>(95302665u));
						SetControlEnabled(startButton3, true);
					}
					return;
				}
			}
			if (!Is64BitOs())
			{
				LoadSettingsFromXml(Module.bw<string>(1175535616u));
				using (WebClient client = CreateWebClient())
				{
					// The field keeps the client that the asynchronous download runs on. The catch
					// block clears it if anything in the workflow throws.
					webClient = client;
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnUpdateCheckCompleted));
					AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged4));
					// The stopwatch starts right before the download, so elapsed time in the
					// progress handler covers only the transfer.
					StartStopwatch(stopwatch);
					DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bv<string>(733475658u)));
				}
			}
			else
			{
				LoadSettingsFromXml(Module.bs<string>(3970781092u));
				using (WebClient client = CreateWebClient())
				{
					webClient = client;
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnUpdateCheckCompleted));
					AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged4));
					StartStopwatch(stopwatch);
					DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bt<string>(2010273998u)));
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception ends the run. Busy mode logs and cancels, while interactive mode shows
			// the exception text. The start button is re-enabled in both cases.
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(startButton3, true);
				logText = ConcatThreeStrings(logText, Module.bv<string>(1212726089u), GetNewLine());
				ClickButton(cancelButton21);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(startButton3, true);
		}
	}

	/// <summary>
	/// Updates the speed, percentage and size labels from each progress event.
	/// </summary>
	private void OnDownloadProgressChanged4(object sender, DownloadProgressChangedEventArgs e)
	{
		double elapsedSeconds = GetElapsedTime(stopwatch).TotalSeconds;
		// The speed is skipped while no time has elapsed, to avoid dividing by zero. For example,
		// 2,097,152 bytes after 4 seconds gives 2048 KB / 4 = 512 KB/s.
		if (elapsedSeconds > 0)
		{
			speedLabel.Text = string.Format(Module.bt<string>(1539050991u), (GetBytesReceived(e) / 1024d / elapsedSeconds).ToString(Module.bt<string>(3198834028u)));
		}
		// ProgressPercentage feeds both the bar and the percent label.
		progressBar.Value = e.ProgressPercentage;
		Label label = percentLabel;
		int percentage = e.ProgressPercentage;
		label.Text = percentage.ToString() + Module.bt<string>(2210687370u);
		// Sizes are shown in megabytes. For example, 5,242,880 bytes received of 10,485,760 gives
		// 5 and 10.
		statusLabel.Text = string.Format(Module.bs<string>(3143678363u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(2946098334u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bv<string>(749163905u)));
		// Records the most recently reported total size of the download.
		totalBytes = e.TotalBytesToReceive;
	}
}
