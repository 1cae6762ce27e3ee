/*
 * Downloads a file next to the program and then runs it or hands off to the next step.
 * OnCloseButton3Click decides whether a download is needed, and StartCloseButton3FirstDownload
 * checks any existing copy before starting an asynchronous WebClient download. The progress
 * handler updates the labels and records totalBytes, and OnStartButton6DownloadCompleted compares
 * the size on disk with that value to decide whether to retry, launch or fail. The isBusy flag
 * switches between interactive message boxes and an unattended mode that appends to logText and
 * clicks closeButton3 or closeButton5. The methods share webClient, downloadStopwatch, totalBytes
 * and startButton6Retries.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	/// <summary>
	/// Clears webClient, the stopwatch and the progress bar first, so every path below starts from
	/// an idle state.
	/// </summary>
	private void OnStartButton6DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.webClient = null;
			ResetStopwatch(this.downloadStopwatch);
			SetProgressValue(this.progressBar, 0);
			SetEnabled(this.startButton6, true);
			if (IsCancelled(e))
			{
				// Only connectivity chooses the message here, because the else-if below repeats
				// the IsCancelled test that is already true. Both branches delete the partial
				// file.
				if (!IsInternetAvailable())
				{
					ShowMessageBoxWithDefault(Module.bn<string>(2565251684u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), this.downloadFileName)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), this.downloadFileName));
					}
					if (this.isBusy)
					{
						ResetInterface();
					}
				}
				else if (IsCancelled(e) && IsInternetAvailable())
				{
					ShowMessageBoxWithDefault(Module.bp<string>(1449971122u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), this.downloadFileName)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), this.downloadFileName));
					}
					if (this.isBusy)
					{
						ResetInterface();
					}
				}
			}
			else if (this.isBusy)
			{
				ResetInterface();
			}
			SetControlText(this.bytesLabel, Module.bp<string>(1182964755u));
			SetControlText(this.speedLabel, Module.bq<string>(3950612616u));
			SetControlText(this.percentLabel, Module.bo<string>(2442420873u));
			if (!this.isBusy)
			{
				SetControlText(this.statusGroup, Module.bq<string>(981822620u));
			}
			else
			{
				SetControlText(this.statusGroup, Module.bo<string>(1620230408u));
			}
			// A cancelled download stops here, after the labels are reset, so it never reaches the
			// size check, a retry or a launch.
			if (IsCancelled(e))
			{
				return;
			}
			// Compares the file's length on disk with totalBytes from the progress handler. For
			// example, 4,200,000 bytes on disk against 5,000,000 expected counts as a failed
			// download.
			if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), this.downloadFileName))) != this.totalBytes)
			{
				// A count of 0 or 1 triggers a retry and is incremented, which allows two retries.
				// On a third mismatch the count is 2, so the code falls through to the failure
				// handling.
				if (this.startButton6Retries < 2)
				{
					this.startButton6Retries++;
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), this.downloadFileName)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), this.downloadFileName));
					}
					// startButton6 is enabled before it is clicked. If a web client exists after
					// the click, the button is disabled again while that download runs.
					SetControlText(this.statusGroup, Module.bp<string>(1186451906u));
					SetEnabled(this.startButton6, true);
					PerformButtonClick(this.startButton6);
					if (HasWebClient())
					{
						SetEnabled(this.startButton6, false);
					}
					return;
				}
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), this.downloadFileName)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2282021231u), this.downloadFileName));
				}
				// With no retries left, interactive mode shows an error. Busy mode logs the
				// failure and moves on through closeButton3.
				if (!this.isBusy)
				{
					ShowMessageBoxWithDefault(Module.bm<string>(2750061764u), Module.bn<string>(1681154561u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetEnabled(this.startButton6, true);
					SetControlText(this.statusGroup, Module.bq<string>(3251548352u));
					this.logText = JoinThreeStrings(this.logText, Module.bn<string>(830713907u), GetNewLine());
					PerformButtonClick(this.closeButton3);
				}
				// Resets the count so the next attempt again gets two retries.
				this.startButton6Retries = 0;
				SetProgressValue(this.progressBar, 0);
				SetEnabled(this.startButton6, true);
				SetControlText(this.bytesLabel, Module.bo<string>(1242992748u));
				SetControlText(this.speedLabel, Module.bp<string>(2562673335u));
				SetControlText(this.percentLabel, Module.bp<string>(3675375548u));
				if (this.isBusy)
				{
					SetControlText(this.statusGroup, Module.bq<string>(3251548352u));
				}
				else
				{
					SetControlText(this.statusGroup, Module.bn<string>(1787791933u));
				}
			}
			else if (!this.isBusy)
			{
				this.startButton6Retries = 0;
				LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(3195080134u)), this.downloadFileName);
			}
			else
			{
				this.startButton6Retries = 0;
				PerformButtonClick(this.closeButton3);
			}
		}
		catch (Exception ex)
		{
			// Any exception clears webClient. The user sees the message only when not busy; busy
			// mode logs it and continues.
			this.webClient = null;
			if (!this.isBusy)
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.startButton6Retries = 0;
				SetProgressValue(this.progressBar, 0);
				SetEnabled(this.startButton6, true);
				SetControlText(this.bytesLabel, Module.bo<string>(1242992748u));
				SetControlText(this.speedLabel, Module.bo<string>(1745737952u));
				SetControlText(this.percentLabel, Module.bq<string>(1390021869u));
				SetControlText(this.statusGroup, Module.bn<string>(1787791933u));
			}
			else
			{
				SetEnabled(this.startButton6, true);
				this.logText = JoinThreeStrings(this.logText, Module.bn<string>(830713907u), GetNewLine());
				PerformButtonClick(this.closeButton3);
			}
		}
	}
	private void OnCloseButton3Click(object sender, EventArgs e)
	{
		// A download starts only when both IsServicePackInstalled and IsWindowsVistaExact return
		// false. Otherwise busy mode skips to closeButton5 and interactive mode shows a warning.
		if (!IsServicePackInstalled() && !IsWindowsVistaExact())
		{
			this.StartCloseButton3FirstDownload();
			return;
		}
		if (this.isBusy)
		{
			PerformButtonClick(this.closeButton5);
			return;
		}
		ShowMessageBoxWithDefault(Module.bm<string>(3147355928u), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
	}
	private void StartCloseButton3FirstDownload()
	{
		try
		{
			// Allows one download at a time. An existing web client triggers a warning and an
			// early return.
			if (HasWebClient())
			{
				ShowMessageBoxWithDefault(Module.bq<string>(3431607647u), Module.bm<string>(2888617941u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadSetting(Module.bo<string>(2193193685u));
			// In busy mode, a loaded settingValue equal to this string skips the download and
			// moves on.
			if (this.isBusy && StringEquals(settingValue, Module.bo<string>(2149927561u)))
			{
				PerformButtonClick(this.closeButton5);
				return;
			}
			// Stays disabled during the checks. Every early return and the catch enable it again,
			// while the path that starts a download leaves it disabled.
			SetEnabled(this.closeButton3, false);
			ReadConfig(Module.bn<string>(3864913686u));
			if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bp<string>(916283230u), this.programFileName)))
			{
				// A copy that is not outdated is launched when interactive, or skipped past when
				// busy.
				if (!IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), this.programFileName), this.downloadUrl))
				{
					SetEnabled(this.closeButton3, true);
					if (!this.isBusy)
					{
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(2200073078u)), this.programFileName);
					}
					else
					{
						PerformButtonClick(this.closeButton5);
					}
					return;
				}
				// For an outdated copy, No runs the old file, Cancel returns, and Yes deletes it
				// before downloading again. Busy mode asks nothing and downloads without deleting
				// first.
				if (!this.isBusy)
				{
					DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bo<string>(768585066u), GetNewLine(), GetNewLine(), Module.bq<string>(2222968735u)), Module.bq<string>(3315610775u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetEnabled(this.closeButton3, true);
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(2200073078u)), this.programFileName);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetEnabled(this.closeButton3, true);
						return;
					}
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2282021231u), this.programFileName));
				}
			}
			ReadConfig(Module.bn<string>(242058616u));
			// A false result from DownloadFile counts as a failure and stops here. Busy mode logs
			// it and moves on to closeButton5.
			if (!DownloadFile(this.downloadUrl))
			{
				if (!this.isBusy)
				{
					ShowMessageBoxExtended(JoinFourStrings(Module.bm<string>(3954999456u), GetNewLine(), GetNewLine(), Module.bq<string>(4278405228u)), Module.bm<string>(1927957584u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(1491951718u));
					SetEnabled(this.closeButton3, true);
				}
				else
				{
					SetEnabled(this.closeButton3, true);
					this.logText = JoinThreeStrings(this.logText, Module.bp<string>(1922037044u), GetNewLine());
					PerformButtonClick(this.closeButton5);
				}
				return;
			}
			if (!DirectoryExists(outputPath))
			{
				CreateDirectory(outputPath);
			}
			// Completion goes to OnDownloadStopped and progress to
			// OnCloseButton3FirstDownloadProgress. The stopwatch starts just before the download,
			// so the speed is measured from this point.
			using (this.webClient = CreateWebClient())
			{
				AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadStopped));
				AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnCloseButton3FirstDownloadProgress));
				StartStopwatch(this.downloadStopwatch);
				StartDownloadFile(this.webClient, CreateUri(this.downloadUrl), JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), this.downloadFileName));
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (!this.isBusy)
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetEnabled(this.closeButton3, true);
				this.logText = JoinThreeStrings(this.logText, Module.bp<string>(1922037044u), GetNewLine());
				PerformButtonClick(this.closeButton5);
			}
			// Runs after either branch, so closeButton3 is always enabled again after an
			// exception.
			SetEnabled(this.closeButton3, true);
		}
	}
	private void OnCloseButton3FirstDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// The speed is bytes received / 1024 / elapsed seconds. For example, 2,048,000 bytes after
		// 4 s shows 500 KB/s.
		this.speedLabel.Text = string.Format(Module.bm<string>(58457585u), (GetBytesReceived(e) / 1024d / GetElapsed(this.downloadStopwatch).TotalSeconds).ToString(Module.bo<string>(3006266058u)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bo<string>(2824217579u);
		// Divides by 1024 twice, so 3,145,728 bytes is shown as 3 MB.
		this.bytesLabel.Text = string.Format(Module.bm<string>(3811306906u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bn<string>(249954954u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bn<string>(249954954u)));
		// Updated on every progress event so the completion handler can compare it with the final
		// file size.
		this.totalBytes = e.TotalBytesToReceive;
	}
}
