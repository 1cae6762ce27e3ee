/*
 * Downloads a tool archive into a folder under the startup path, shows its progress, and reacts
 * when the download ends. StartCloseButton4Download checks the tool folder and executable, then
 * either launches the tool, moves on, or starts an asynchronous download wired to ReportProgress.
 * OnRetryButton2DownloadCompleted compares the saved file with the size that ReportProgress last
 * recorded in totalBytes, then either unzips it on a background worker or retries. In the isBusy
 * mode, errors are appended to logText and the flow moves on by clicking the next button;
 * otherwise they are shown in message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	/// <summary>
	/// Handles the end of the retryButton2 download. A cancelled download clears the partial file
	/// and resets the labels, with a different message depending on whether internet is available;
	/// a finished one is checked for size and then unzipped or retried.
	/// </summary>
	private void OnRetryButton2DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch is reset first so the next download measures its speed from zero.
			ResetStopwatch(stopwatch);
			webClient = null;
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.DecodeString4<string>(1761654234u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinStrings(GetStartupPath(), Module.DecodeString1<string>(1972807939u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.DecodeString1<string>(1972807939u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.DecodeString5<string>(536491620u));
				SetControlText(speedLabel2, Module.DecodeString5<string>(3950612616u));
				SetControlText(percentLabel2, Module.DecodeString2<string>(26204178u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetInterface();
				}
				SetEnabled(retryButton2, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.DecodeString3<string>(1049055031u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinStrings(GetStartupPath(), Module.DecodeString2<string>(832942280u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.DecodeString2<string>(832942280u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.DecodeString2<string>(3163523109u));
				SetControlText(speedLabel2, Module.DecodeString1<string>(3354273200u));
				SetControlText(percentLabel2, Module.DecodeString5<string>(1390021869u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetInterface();
				}
				SetEnabled(retryButton2, true);
			}
			else if (!IsCancelled(e))
			{
				// A complete download is detected by comparing the file's length with totalBytes,
				// the total reported by the last ReportProgress call, so a cut-off file fails this
				// test.
				if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.DecodeString4<string>(1903063190u)))) == totalBytes)
				{
					// The counter is cleared on success so a later download gets a full set of
					// retries.
					retryButton2Retries = 0;
					if (!isBusy)
					{
						SetControlText(statusLabel5, Module.DecodeString3<string>(855117314u));
					}
					// Extraction runs on a background worker so the form stays responsive, and
					// OnRetryButton2UnzipCompleted takes over when it is done.
					BackgroundWorker worker = CreateBackgroundWorker();
					AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractZipArchive));
					AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnRetryButton2UnzipCompleted));
					StartWorkerAsync(worker);
				}
				else if (retryButton2Retries >= 2)
				{
					if (DirectoryExists(JoinStrings(GetStartupPath(), Module.DecodeString3<string>(2100850927u))))
					{
						DeleteDirectory(JoinStrings(GetStartupPath(), Module.DecodeString1<string>(2821908039u)), true);
					}
					if (isBusy)
					{
						SetEnabled(retryButton2, true);
						SetControlText(messageLabel, "");
						logText = JoinThreeStrings(logText, Module.DecodeString3<string>(4011890575u), GetNewLine());
						// In busy mode the failure is only logged, and the flow continues through
						// closeButton4 instead of stopping at a dialog.
						PerformButtonClick(closeButton4);
					}
					else
					{
						ShowMessageBoxWithDefault(Module.DecodeString1<string>(2750061764u), Module.DecodeString2<string>(1681154561u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					retryButton2Retries = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.DecodeString4<string>(1182964755u));
					SetControlText(speedLabel2, Module.DecodeString1<string>(3354273200u));
					SetControlText(percentLabel2, Module.DecodeString2<string>(26204178u));
					SetControlText(messageLabel, "");
					SetEnabled(retryButton2, true);
				}
				else
				{
					// A failed size check counts as one retry; the half-extracted folder is
					// removed before downloading again.
					retryButton2Retries++;
					if (DirectoryExists(JoinStrings(GetStartupPath(), Module.DecodeString5<string>(3902327803u))))
					{
						DeleteDirectory(JoinStrings(GetStartupPath(), Module.DecodeString3<string>(2100850927u)), true);
					}
					SetControlText(messageLabel, Module.DecodeString1<string>(1881975968u));
					SetEnabled(retryButton2, true);
					// The button is enabled before its click is performed so the retry can run. If
					// a web client exists afterwards, a new download is under way and the button
					// is disabled again.
					PerformButtonClick(retryButton2);
					if (HasWebClient())
					{
						SetEnabled(retryButton2, false);
					}
				}
			}
		}
		catch (Exception ex)
		{
			// The client is cleared because the download is over, even when handling it failed.
			webClient = null;
			if (isBusy)
			{
				SetEnabled(retryButton2, true);
				logText = JoinThreeStrings(logText, Module.DecodeString1<string>(2248177703u), GetNewLine());
				PerformButtonClick(closeButton4);
				return;
			}
			ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			retryButton2Retries = 0;
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.DecodeString5<string>(536491620u));
			SetControlText(speedLabel2, Module.DecodeString4<string>(2562673335u));
			SetControlText(percentLabel2, Module.DecodeString4<string>(3675375548u));
			SetControlText(messageLabel, "");
			SetEnabled(retryButton2, true);
		}
	}

	/// <summary>
	/// Decides whether the tool must be downloaded and, if so, starts the download.
	/// </summary>
	private void StartCloseButton4Download(object sender, EventArgs e)
	{
		try
		{
			// Only one download at a time: an existing web client means one is still running.
			if (HasWebClient())
			{
				ShowMessageBoxWithDefault(Module.DecodeString4<string>(3118497390u), Module.DecodeString2<string>(3270590430u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadSetting(Module.DecodeString5<string>(4224929263u));
			// In busy mode, a matching setting skips this tool entirely and goes on to
			// startButton11.
			if (isBusy && StringEquals(settingValue, Module.DecodeString4<string>(1639219132u)))
			{
				PerformButtonClick(startButton11);
				return;
			}
			SetEnabled(closeButton4, false);
			ReadConfig(Module.DecodeString1<string>(542487211u));
			// There are three reasons to download: there is no folder, there is a folder without
			// the executable (rebuilt empty), or the executable is outdated compared with
			// downloadUrl.
			if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.DecodeString2<string>(3634635047u))))
			{
				CreateDirectory(JoinStrings(GetStartupPath(), Module.DecodeString4<string>(2014228001u)));
			}
			else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.DecodeString5<string>(344893884u), executableName)))
			{
				DeleteDirectory(JoinStrings(GetStartupPath(), Module.DecodeString5<string>(2379746994u)), true);
				CreateDirectory(JoinStrings(GetStartupPath(), Module.DecodeString3<string>(2539456786u)));
			}
			else if (IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.DecodeString3<string>(1648836148u), executableName), downloadUrl))
			{
				if (!isBusy)
				{
					// Yes downloads again, No launches the existing copy, and Cancel or closing
					// the dialog does nothing. In busy mode no question is asked and the tool is
					// always downloaded again.
					DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.DecodeString4<string>(1382428953u), GetNewLine(), GetNewLine(), Module.DecodeString2<string>(2409673744u)), Module.DecodeString3<string>(2370817227u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetEnabled(closeButton4, true);
						LaunchProcess(JoinStrings(GetStartupPath(), Module.DecodeString4<string>(2014228001u)), executableName);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetEnabled(closeButton4, true);
						return;
					}
				}
				DeleteDirectory(JoinStrings(GetStartupPath(), Module.DecodeString1<string>(1149572498u)), true);
				CreateDirectory(JoinStrings(GetStartupPath(), Module.DecodeString1<string>(1149572498u)));
			}
			else
			{
				// The tool is current, so it is launched, or in busy mode the flow moves on to the
				// next step.
				SetEnabled(closeButton4, true);
				if (!isBusy)
				{
					LaunchProcess(JoinStrings(GetStartupPath(), Module.DecodeString2<string>(3634635047u)), executableName);
				}
				else
				{
					PerformButtonClick(startButton11);
				}
				return;
			}
			// The download starts only when DownloadFile returns true for the URL; otherwise the
			// failure branch below runs.
			if (DownloadFile(downloadUrl))
			{
				WebClient client;
				webClient = client = CreateWebClient();
				try
				{
					// The completion and progress handlers are attached before the download starts
					// so that no event is missed, and the stopwatch starts at the same moment so
					// that speeds are measured from the start.
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCloseButton4DownloadCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(ReportProgress));
					StartStopwatch(stopwatch);
					StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.DecodeString1<string>(3531320701u)));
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
			// When the download cannot start, busy mode logs this and continues, while interactive
			// mode shows an error and enables the button again.
			if (isBusy)
			{
				SetEnabled(closeButton4, true);
				logText = JoinThreeStrings(logText, Module.DecodeString3<string>(4047692398u), GetNewLine());
				PerformButtonClick(startButton11);
			}
			else
			{
				ShowMessageBoxExtended(JoinFourStrings(Module.DecodeString3<string>(2991337456u), GetNewLine(), GetNewLine(), Module.DecodeString4<string>(2118014091u)), Module.DecodeString4<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.DecodeString5<string>(399525986u));
				SetEnabled(closeButton4, true);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetEnabled(closeButton4, true);
				logText = JoinThreeStrings(logText, Module.DecodeString3<string>(4047692398u), GetNewLine());
				PerformButtonClick(startButton11);
			}
			else
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetEnabled(closeButton4, true);
		}
	}

	/// <summary>
	/// Updates the speed, percentage and size labels. For example, 2,048,000 bytes received after 4
	/// seconds gives 2048000 / 1024 / 4 = 500 per second.
	/// </summary>
	private void ReportProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.DecodeString1<string>(58457585u), (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(Module.DecodeString2<string>(1461781903u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.DecodeString3<string>(2824217579u);
		// Sizes are shown in megabytes: 5,242,880 bytes divided twice by 1024 is 5.
		bytesLabel2.Text = string.Format(Module.DecodeString3<string>(122632570u), (e.BytesReceived / 1024d / 1024d).ToString(Module.DecodeString1<string>(2349373817u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.DecodeString1<string>(2349373817u)));
		// The total is stored on every event so the completion handler can compare it with the
		// length of the saved file.
		totalBytes = e.TotalBytesToReceive;
	}
}
