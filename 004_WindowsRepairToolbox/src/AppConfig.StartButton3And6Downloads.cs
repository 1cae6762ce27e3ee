/*
 * Downloads a configured file over WebClient, checks it, and then either launches it or passes
 * control to the next step. The startButton3 completion handler and the startButton6 click handler
 * share the webClient field, the download stopwatch and totalBytes, which OnProgressChanged writes
 * on each progress event. When isBusy is set, the handlers run without dialogs: they append to
 * logText and chain to the next step by clicking startButton6 or closeButton3. When isBusy is
 * clear, results are shown to the user in message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	/// <summary>
	/// Handles the end of the startButton3 download. A size mismatch is retried at most twice;
	/// after that the handler gives up, and it otherwise launches the file or moves on to
	/// startButton6.
	/// </summary>
	private void OnStartButton3DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// HasWebClient reports on this field, so it must be cleared before any retry or
			// chained click, because startButton6 refuses to start while a client is recorded.
			this.webClient = null;
			ResetStopwatch(downloadStopwatch);
			SetProgressValue(this.progressBar, 0);
			SetEnabled(this.startButton3, true);
			// A cancelled transfer shows a message whose wording and icon depend on whether the
			// internet is reachable. Either way, the partial file is deleted and the interface is
			// reset if a batch is running.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bp<string>(1761654234u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), fileName)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), fileName));
				}
				if (this.isBusy)
				{
					ResetInterface();
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bq<string>(236015059u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), fileName)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bp<string>(916283230u), fileName));
				}
				if (this.isBusy)
				{
					ResetInterface();
				}
			}
			SetControlText(this.bytesLabel, Module.bq<string>(536491620u));
			SetControlText(this.speedLabel, Module.bo<string>(1745737952u));
			SetControlText(this.percentLabel, Module.bn<string>(26204178u));
			if (!this.isBusy)
			{
				SetControlText(this.statusGroup, Module.bq<string>(981822620u));
			}
			else
			{
				SetControlText(this.statusGroup, Module.bm<string>(1537113848u));
			}
			// Cancelled downloads stop here, after the labels are reset, so the size check below
			// only runs for transfers that completed.
			if (IsCancelled(e))
			{
				return;
			}
			// The size on disk is compared with totalBytes, which is the last TotalBytesToReceive
			// seen by OnProgressChanged.
			if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), fileName))) != this.totalBytes)
			{
				// Example: a first mismatch moves the retry count from 0 to 1 and a second from 1
				// to 2; a third mismatch fails this test, so the handler gives up and resets the
				// count to 0.
				if (this.startButton3Retries < 2)
				{
					this.startButton3Retries++;
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), fileName)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), fileName));
					}
					SetControlText(this.statusGroup, Module.bn<string>(2513652794u));
					SetEnabled(this.startButton3, true);
					// The retry works by clicking startButton3 again after deleting the bad file.
					// If that click started a new client, the button is disabled again so it
					// cannot be clicked twice.
					PerformButtonClick(this.startButton3);
					if (HasWebClient())
					{
						SetEnabled(this.startButton3, false);
					}
					return;
				}
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), fileName)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), fileName));
				}
				if (!this.isBusy)
				{
					ShowMessageBoxWithDefault(Module.bq<string>(3172297852u), Module.bq<string>(3767289064u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetEnabled(this.startButton3, true);
					SetControlText(this.statusGroup, Module.bq<string>(3251548352u));
					// In batch mode a failed download is only logged, and the sequence continues
					// with startButton6 instead of stopping.
					logText = JoinThreeStrings(logText, Module.bq<string>(3791136704u), GetNewLine());
					PerformButtonClick(this.startButton6);
				}
				this.startButton3Retries = 0;
				SetProgressValue(this.progressBar, 0);
				SetEnabled(this.startButton3, true);
				SetControlText(this.bytesLabel, Module.bp<string>(1182964755u));
				SetControlText(this.speedLabel, Module.bo<string>(1745737952u));
				SetControlText(this.percentLabel, Module.bm<string>(521238993u));
				if (!this.isBusy)
				{
					SetControlText(this.statusGroup, Module.bo<string>(1483101844u));
				}
				else
				{
					SetControlText(this.statusGroup, Module.bm<string>(1537113848u));
				}
			}
			else if (!this.isBusy)
			{
				this.startButton3Retries = 0;
				LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(2095473509u)), fileName);
			}
			else
			{
				this.startButton3Retries = 0;
				PerformButtonClick(this.startButton6);
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			// Exceptions are treated like a final failure: a dialog in interactive mode, or a log
			// entry and a chain to startButton6 in batch mode.
			if (!this.isBusy)
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.startButton3Retries = 0;
				SetProgressValue(this.progressBar, 0);
				SetEnabled(this.startButton3, true);
				SetControlText(this.bytesLabel, Module.bo<string>(1242992748u));
				SetControlText(this.speedLabel, Module.bq<string>(3950612616u));
				SetControlText(this.percentLabel, Module.bn<string>(26204178u));
				SetControlText(this.statusGroup, Module.bq<string>(981822620u));
			}
			else
			{
				SetEnabled(this.startButton3, true);
				logText = JoinThreeStrings(logText, Module.bo<string>(3804275720u), GetNewLine());
				PerformButtonClick(this.startButton6);
			}
		}
	}

	/// <summary>
	/// Downloads or reuses a file chosen by operating-system bitness. In batch mode every early
	/// exit hands control on to closeButton3.
	/// </summary>
	private void OnStartButton6Click(object sender, EventArgs e)
	{
		try
		{
			// Only one transfer may run at a time, because the completion and progress handlers
			// share state.
			if (HasWebClient())
			{
				ShowMessageBoxWithDefault(Module.bp<string>(3118497390u), Module.bo<string>(4137129901u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadSetting(Module.bm<string>(1098974441u));
			// In batch mode, a matching value from LoadSetting skips this step entirely.
			if (this.isBusy && StringEquals(settingValue, Module.bo<string>(2149927561u)))
			{
				PerformButtonClick(this.closeButton3);
				return;
			}
			// The button stays disabled while the step runs. Every early return below re-enables
			// it, but the path that starts a download does not.
			SetEnabled(this.startButton6, false);
			if (Is64BitOperatingSystem())
			{
				ReadConfig(Module.bp<string>(697115917u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), fileName)))
				{
					// An existing file that is not outdated is reused without downloading. It is
					// launched interactively, or the batch moves on to closeButton3.
					if (!IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), fileName), downloadUrl))
					{
						SetEnabled(this.startButton6, true);
						if (!this.isBusy)
						{
							LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(3195080134u)), fileName);
						}
						else
						{
							PerformButtonClick(this.closeButton3);
						}
						return;
					}
					if (!this.isBusy)
					{
						// Yes deletes the old file and downloads again, No launches the existing
						// file, and Cancel or closing the dialog just re-enables the button. In
						// batch mode no prompt is shown and execution falls through to the
						// download without deleting the file.
						DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bo<string>(768585066u), GetNewLine(), GetNewLine(), Module.bm<string>(3070281883u)), Module.bn<string>(663370088u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetEnabled(this.startButton6, true);
							LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(2095473509u)), fileName);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetEnabled(this.startButton6, true);
							return;
						}
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), fileName));
					}
				}
			}
			else
			{
				// This is the 32-bit counterpart of the branch above, using different
				// configuration keys and the same reuse, prompt and download rules.
				ReadConfig(Module.bq<string>(1974812002u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), fileName)))
				{
					if (!IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bp<string>(916283230u), fileName), downloadUrl))
					{
						SetEnabled(this.startButton6, true);
						if (this.isBusy)
						{
							PerformButtonClick(this.closeButton3);
						}
						else
						{
							LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(3195080134u)), fileName);
						}
						return;
					}
					if (!this.isBusy)
					{
						DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bp<string>(1382428953u), GetNewLine(), GetNewLine(), Module.bm<string>(3070281883u)), Module.bm<string>(1066230819u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetEnabled(this.startButton6, true);
							LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(3195080134u)), fileName);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetEnabled(this.startButton6, true);
							return;
						}
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bp<string>(916283230u), fileName));
					}
				}
			}
			// DownloadFile is tested with downloadUrl before the transfer starts. On failure,
			// batch mode logs and moves on to closeButton3, and interactive mode shows an error.
			if (!DownloadFile(downloadUrl))
			{
				if (this.isBusy)
				{
					SetEnabled(this.startButton6, true);
					logText = JoinThreeStrings(logText, Module.bo<string>(2137904214u), GetNewLine());
					PerformButtonClick(this.closeButton3);
				}
				else
				{
					ShowMessageBoxExtended(JoinFourStrings(Module.bp<string>(1841845639u), GetNewLine(), GetNewLine(), Module.bn<string>(1149766125u)), Module.bq<string>(3767289064u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bn<string>(159461579u));
					SetEnabled(this.startButton6, true);
				}
				return;
			}
			// The output directory is created if missing, so later steps can write into it.
			if (!DirectoryExists(outputPath))
			{
				CreateDirectory(outputPath);
			}
			if (Is64BitOperatingSystem())
			{
				ReadConfig(Module.bq<string>(3627240398u));
				// The new client is stored in webClient as well as the local variable, because
				// HasWebClient and the completion handlers check that field.
				using (WebClient client = this.webClient = CreateWebClient())
				{
					AddNameValue(GetHeaders(this.webClient), Module.bn<string>(3592222342u), Module.bm<string>(1627854422u));
					AddNameValue(GetHeaders(this.webClient), Module.bo<string>(2352849261u), targetPath);
					// Both handlers are attached before StartDownloadFile so no progress or
					// completion event is missed. The order in which they are attached does not
					// matter.
					AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnStartButton6DownloadCompleted));
					AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnProgressChanged));
					// The stopwatch must run before the first progress event, because
					// OnProgressChanged divides by its elapsed time.
					StartStopwatch(downloadStopwatch);
					StartDownloadFile(this.webClient, CreateUri(downloadUrl), JoinThreeStrings(GetStartupPath(), Module.bp<string>(916283230u), fileName));
				}
			}
			else
			{
				ReadConfig(Module.bo<string>(1635159010u));
				using (WebClient client = this.webClient = CreateWebClient())
				{
					AddNameValue(GetHeaders(this.webClient), Module.bq<string>(3452576409u), Module.bp<string>(88182293u));
					AddNameValue(GetHeaders(this.webClient), Module.bp<string>(3270447376u), targetPath);
					AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnProgressChanged));
					AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnStartButton6DownloadCompleted));
					StartStopwatch(downloadStopwatch);
					StartDownloadFile(this.webClient, CreateUri(downloadUrl), JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), fileName));
				}
			}
		}
		catch (Exception ex)
		{
			// Clearing the field lets a later click start a new download after a failure.
			this.webClient = null;
			if (!this.isBusy)
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetEnabled(this.startButton6, true);
			}
			else
			{
				SetEnabled(this.startButton6, true);
				logText = JoinThreeStrings(logText, Module.bp<string>(3456533077u), GetNewLine());
				PerformButtonClick(this.closeButton3);
				SetEnabled(this.startButton6, true);
			}
		}
	}

	/// <summary>
	/// Updates the speed, percent and size labels and the progress bar from each WebClient progress
	/// event. It also records the expected total size, which the completion handler checks.
	/// </summary>
	private void OnProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is kilobytes per second over the whole transfer. Example: 2,097,152 bytes after 4
		// seconds gives 2048 / 4 = 512.
		this.speedLabel.Text = string.Format(Module.bo<string>(2715426537u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bm<string>(1264526538u)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bq<string>(1923648311u);
		// The size label shows megabytes. Example: 5,242,880 bytes gives 5,242,880 / 1024 / 1024 =
		// 5.
		this.bytesLabel.Text = string.Format(Module.bp<string>(804793577u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bn<string>(249954954u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bm<string>(2349373817u)));
		// This value is the reference that OnStartButton3DownloadCompleted compares with the file
		// length on disk.
		this.totalBytes = e.TotalBytesToReceive;
	}
}
