/*
 * Downloads a file from a server and reacts to how the download ends, all within one form. The
 * start handler checks for two files beside the executable and asks the server where its redirect
 * points. Depending on that check and a user prompt, it either starts a local program or downloads
 * the file into the startup folder. The progress handler updates the speed, percent and size
 * labels, and saves totalBytes. The completion handler compares the saved file's length with
 * totalBytes to choose between continuing, retrying or failing. When isBusy2 is set, errors are
 * added to logText and a button is clicked instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Resets the stopwatch, start button and progress bar first, so every outcome below begins
	/// from an idle display.
	/// </summary>
	private void OnDownloadCompleted38(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetControlEnabled(startButton2, true);
			SetProgressValue(progressBar, 0);
			// On cancellation the message shown depends on connectivity, and in both cases any
			// partly written file in targetFolder under the startup path is deleted.
			if (IsCancelled(e))
			{
				if (IsInternetAvailable())
				{
					ShowMessage(Module.bx<string>(335480823u));
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1529621858u), targetFolder));
					}
				}
				else
				{
					ShowMessage(Module.bx<string>(982121366u));
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), targetFolder));
					}
				}
				if (isBusy2)
				{
					ResetDisplay();
				}
			}
			SetControlText(bytesLabel, Module.bx<string>(2184809037u));
			SetControlText(speedLabel, Module.bz<string>(977685612u));
			SetControlText(percentLabel, Module.bz<string>(2327165145u));
			if (isBusy2)
			{
				SetControlText(statusGroup, Module.bv<string>(4146872061u));
			}
			else
			{
				SetControlText(statusGroup, Module.bu<string>(2382046906u));
			}
			if (!IsCancelled(e))
			{
				// totalBytes was last set by the progress handler, so success means the file on
				// disk is exactly the announced size; 1,000,000 on disk against 1,000,000
				// announced starts the background worker.
				if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4115462781u), targetFolder))) == totalBytes)
				{
					SetProgressValue(progressBar, 100);
					SetControlText(statusGroup, Module.bx<string>(2359500004u));
					BackgroundWorker backgroundWorker = CreateBackgroundWorker();
					AddDoWorkHandler(backgroundWorker, RunProcessWatch);
					AddWorkerCompletedHandler(backgroundWorker, OnBackupCompleted3);
					StartWorkerAsync(backgroundWorker);
				}
				else if (counter47 < 2)
				{
					// counter47 goes from 0 to 1 and from 1 to 2, so the download is restarted at
					// most twice before the failure branches below run.
					counter47++;
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(892677320u), targetFolder)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2141807781u), targetFolder));
					}
					SetControlText(statusGroup, Module.bz<string>(454581434u));
					SetControlEnabled(startButton2, true);
					RestartDownload();
					SetControlEnabled(startButton2, false);
				}
				else if (!isBusy2)
				{
					// Once retries are used up in interactive mode, the error dialog is shown and
					// counter47 goes back to 0, so a later manual start gets two fresh retries.
					ShowMessageWithOptions(Module.bz<string>(2219978755u), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					counter47 = 0;
					SetProgressValue(progressBar, 0);
					SetControlEnabled(startButton2, true);
					SetControlText(bytesLabel, Module.bw<string>(3906266664u));
					SetControlText(speedLabel, Module.bv<string>(2976502188u));
					SetControlText(percentLabel, Module.bz<string>(2327165145u));
					if (!isBusy2)
					{
						SetControlText(statusGroup, Module.bu<string>(2382046906u));
					}
					else
					{
						SetControlText(statusGroup, Module.bu<string>(2177644840u));
					}
				}
				else
				{
					// In busy mode, the final failure is logged and startButton4 is clicked, and
					// the method returns at once.
					SetControlEnabled(startButton2, true);
					SetControlText(statusGroup, Module.bz<string>(3497605929u));
					logText = JoinThreeStrings(logText, Module.bv<string>(1328272731u), GetNewLine());
					ClickButton(startButton4);
					return;
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception also releases webClient and restores the idle labels, so the user can
			// press start again.
			webClient = null;
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			else
			{
				SetControlEnabled(startButton2, true);
				logText = JoinThreeStrings(logText, Module.bx<string>(3642715155u), GetNewLine());
				ClickButton(startButton4);
			}
			SetControlEnabled(startButton2, true);
			SetProgressValue(progressBar, 0);
			SetControlText(bytesLabel, Module.bw<string>(3906266664u));
			SetControlText(speedLabel, Module.bw<string>(984818023u));
			SetControlText(percentLabel, Module.bw<string>(3635302000u));
			if (!isBusy2)
			{
				SetControlText(statusGroup, Module.bv<string>(499459183u));
			}
			else
			{
				SetControlText(statusGroup, Module.bx<string>(2196024341u));
			}
		}
	}

	/// <summary>
	/// Refuses to start while a download is running, then disables startButton4 until one of the
	/// branches below enables it again.
	/// </summary>
	private void OnStartClick7(object sender, EventArgs e)
	{
		try
		{
			bool flag = false;
			if (IsDownloading())
			{
				ShowMessageWithOptions(Module.bx<string>(692629954u), Module.bz<string>(2035623930u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(startButton4, false);
			LoadConfig(Module.bz<string>(1836216884u));
			// The update check runs only when both files exist beside the executable; otherwise
			// control goes straight to the download path.
			if (FileExists(CombinePaths(GetStartupPath(), Module.bz<string>(1868372801u))) && FileExists(CombinePaths(GetStartupPath(), Module.bz<string>(1771905050u))))
			{
				if (IsInternetAvailable())
				{
					webClient = CreateWebClient();
					WebClient client = webClient;
					try
					{
						string text = string.Empty;
						// Auto-redirect is turned off so the response keeps its redirect header,
						// and one header value is read and closed before matching it against a
						// pattern.
						HttpWebRequest httpWebRequest = (HttpWebRequest)CreateWebRequest(sourceUrl2);
						SetAllowAutoRedirect(httpWebRequest, false);
						HttpWebResponse httpWebResponse = (HttpWebResponse)GetWebResponse(httpWebRequest);
						text = GetNameValueItem(GetResponseHeaders(httpWebResponse), Module.bw<string>(941744811u));
						CloseWebResponse(httpWebResponse);
						if (IsMatchSuccess(MatchRegex(CreateRegex(Module.bw<string>(3592228788u)), text)))
						{
							// flag stays false when offline, when the request throws, or when the
							// header does not match, which sends control to the else branch below.
							flag = CheckRemoteFile(CombinePaths(GetStartupPath(), Module.bx<string>(3277920792u)), text);
						}
					}
					finally
					{
						if (client != null)
						{
							DisposeResource(client);
						}
					}
					webClient = null;
				}
				if (flag)
				{
					if (!isBusy2)
					{
						DialogResult dialogResult = ShowMessageWithOptions(JoinFourStrings(Module.bw<string>(196772682u), GetNewLine(), GetNewLine(), Module.bw<string>(2461043327u)), Module.bu<string>(3833811487u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						// No rewrites the first line of one file to point at the startup path,
						// writes it out, and starts a local program.
						if (dialogResult == DialogResult.No)
						{
							string[] array = ReadAllFileLines(CombinePaths(GetStartupPath(), Module.bz<string>(1868372801u)));
							array[0] = JoinThreeStrings(Module.bw<string>(3209092114u), GetStartupPath(), Module.bz<string>(3315389066u));
							WriteAllFileLines(CombinePaths(GetStartupPath(), Module.bv<string>(1891992597u)), array);
							SetControlEnabled(startButton4, true);
							ProcessStartInfo processStartInfo = CreateProcessStartInfo();
							SetWindowStyle(processStartInfo, ProcessWindowStyle.Normal);
							SetProcessFileName(processStartInfo, CombinePaths(GetStartupPath(), Module.bw<string>(225404152u)));
							StartProcess(processStartInfo);
							return;
						}
						// Any answer other than Yes or No, such as Cancel, simply re-enables the
						// button.
						if (dialogResult != DialogResult.Yes)
						{
							SetControlEnabled(startButton4, true);
							return;
						}
						// Yes deletes two files and falls through to the fresh download below.
						DeleteFile(CombinePaths(GetStartupPath(), Module.bw<string>(2489674797u)));
						DeleteFile(CombinePaths(GetStartupPath(), Module.bw<string>(225404152u)));
					}
				}
				else
				{
					// In busy mode the cancel button is clicked instead of starting a local
					// program.
					if (isBusy2)
					{
						SetControlEnabled(startButton4, true);
						ClickButton(cancelButton6);
						return;
					}
					string[] lines = ReadAllFileLines(CombinePaths(GetStartupPath(), Module.bu<string>(1631311536u)));
					lines[0] = JoinThreeStrings(Module.bv<string>(3028393999u), GetStartupPath(), Module.bw<string>(4115462781u));
					WriteAllFileLines(CombinePaths(GetStartupPath(), Module.bx<string>(842347645u)), lines);
					SetControlEnabled(startButton4, true);
					ProcessStartInfo processStartInfo2 = CreateProcessStartInfo();
					SetWindowStyle(processStartInfo2, ProcessWindowStyle.Normal);
					SetProcessFileName(processStartInfo2, CombinePaths(GetStartupPath(), Module.bv<string>(1891992597u)));
					StartProcess(processStartInfo2);
					return;
				}
			}
			// If the source URL cannot be fetched, a dialog is shown in interactive mode, or the
			// error is logged and cancel is clicked in busy mode.
			if (!TryFetchContent(sourceUrl2))
			{
				if (!isBusy2)
				{
					ShowMessageFull(JoinFourStrings(Module.bx<string>(1414956571u), GetNewLine(), GetNewLine(), Module.bx<string>(1198347407u)), Module.bx<string>(473983210u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bv<string>(2333428605u));
					SetControlEnabled(startButton4, true);
					return;
				}
				SetControlEnabled(startButton4, true);
				logText = JoinThreeStrings(logText, Module.bu<string>(762444701u), GetNewLine());
				ClickButton(cancelButton6);
				return;
			}
			if (!DirectoryExists(tempFilePath))
			{
				// Ensures tempFilePath exists before a download is started.
				EnsureDirectory(tempFilePath);
			}
			webClient = CreateWebClient();
			WebClient downloadClient = webClient;
			try
			{
				HttpWebRequest request = (HttpWebRequest)CreateWebRequest(sourceUrl2);
				SetAllowAutoRedirect(request, false);
				HttpWebResponse response = (HttpWebResponse)GetWebResponse(request);
				string location = GetNameValueItem(GetResponseHeaders(response), Module.bu<string>(1089043u));
				CloseWebResponse(response);
				// The same redirect-header check as above; the matched text becomes
				// BackupFileName, and the download goes to the startup path joined with that name.
				Match match = MatchRegex(CreateRegex(Module.bu<string>(2737507964u)), location);
				if (IsMatchSuccess(match))
				{
					BackupFileName = ConvertToText(match);
					AddDownloadFileCompletedHandler(webClient, ResetForm);
					AddDownloadProgressHandler(webClient, OnDownloadProgressChanged30);
					// The stopwatch starts just before the asynchronous download so the progress
					// handler's speed is measured from this point.
					StartStopwatch(stopwatch);
					StartDownloadFile(webClient, CreateUri(location), JoinThreeStrings(GetStartupPath(), Module.bz<string>(3315389066u), BackupFileName));
				}
			}
			finally
			{
				if (downloadClient != null)
				{
					DisposeResource(downloadClient);
				}
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			else
			{
				SetControlEnabled(startButton4, true);
				logText = JoinThreeStrings(logText, Module.bx<string>(175575232u), GetNewLine());
				ClickButton(cancelButton6);
			}
			SetControlEnabled(startButton4, true);
		}
	}

	private void OnDownloadProgressChanged30(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is the bytes received divided by 1024 and by the elapsed seconds; 2,048,000 bytes
		// after 4 seconds gives 500.
		speedLabel.Text = string.Format(Module.bw<string>(1585910014u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage + Module.bv<string>(3750532851u);
		// Both counts are divided by 1024 twice, so 5,242,880 bytes shows as 5.
		bytesLabel.Text = string.Format(Module.bv<string>(1849062456u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bv<string>(354771150u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bv<string>(354771150u)));
		// Stored on every progress event so the completion handler can check the final file length
		// against it.
		totalBytes = e.TotalBytesToReceive;
	}
}
