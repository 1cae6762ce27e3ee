/*
 * Downloads, checks and launches an external tool kept in a folder under the application's startup
 * path. The start click exits early in some cases: when IsServicePackInstalled is true, when a
 * download is already running, or when a setting says to skip. Otherwise it prepares the tool
 * folder and, when online, compares the installed executable with a version matched by a regex on
 * a download page. A second regex takes the file link from that page, and a WebClient downloads it
 * asynchronously while the progress handler updates the labels and stores totalBytes. The
 * completion handler compares the saved file's length with totalBytes, then either extracts the
 * file on a background worker or retries a limited number of times. When isBusy is set, failures
 * are appended to logText and the next button is clicked instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	/// <summary>
	/// Speed in KB/s is bytes received divided by 1024 and then by the seconds elapsed on
	/// downloadStopwatch. For example, 2,048,000 bytes after 4 s shows 500. These are double
	/// divisions, so zero elapsed time gives an infinite or NaN value rather than an exception.
	/// </summary>
	private void OnDownloadProgressChanged8(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.bm<string>(58457585u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bo<string>(3006266058u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + Module.bm<string>(1380091907u);
		bytesLabel2.Text = string.Format(Module.bm<string>(3811306906u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(3987058660u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bm<string>(2349373817u)));
		// The last reported total is kept so the completion handler can check the saved file's
		// length against it.
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnCloseButton6DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch is reset so the next download's speed is measured from zero.
			ResetStopwatch(downloadStopwatch);
			// The client is cleared first, so every branch below, including the error path, runs
			// with no active client recorded.
			webClient = null;
			// Both cancellation branches delete the partial file and reset the labels. They differ
			// only in the message and icon, chosen by whether the internet is reachable.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bo<string>(2327551103u), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(2345614228u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.bn<string>(2122128250u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bp<string>(1182964755u));
				SetControlText(speedLabel2, Module.bm<string>(3354273200u));
				SetControlText(percentLabel2, Module.bo<string>(2442420873u));
				SetControlText(messageLabel, string.Empty);
				if (isBusy)
				{
					ResetInterface();
				}
				SetEnabled(closeButton6, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bq<string>(236015059u), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinStrings(GetStartupPath(), Module.bo<string>(1310171457u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.bm<string>(2043522953u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
				SetControlText(speedLabel2, Module.bp<string>(2562673335u));
				SetControlText(percentLabel2, Module.bm<string>(521238993u));
				SetControlText(messageLabel, string.Empty);
				if (isBusy)
				{
					ResetInterface();
				}
				SetEnabled(closeButton6, true);
			}
			// Any cancellation stops here, after the branches above, so the length check never
			// runs on a cancelled download.
			if (IsCancelled(e))
			{
				return;
			}
			// The download counts as complete only when the file's length on disk equals the last
			// reported total. For example, 10,485,760 bytes reported and 10,485,760 bytes on disk
			// leads to extraction.
			if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bp<string>(2345614228u)))) == totalBytes)
			{
				closeButton6Retries = 0;
				if (!isBusy)
				{
					SetControlText(statusLabel5, Module.bo<string>(855117314u));
				}
				// Extraction runs on a BackgroundWorker to keep the UI thread free, and
				// OnRepairCompleted handles its result.
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, HandlerCache.Instance.ExtractWithConditionalSource);
				AddRunWorkerCompletedHandler(worker, OnRepairCompleted);
				StartWorkerAsync(worker);
			}
			else if (closeButton6Retries >= 2)
			{
				if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(3469440973u))))
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(3469440973u)), true);
				}
				// In busy mode the failure is logged and control moves on through actionButton
				// instead of showing a dialog.
				if (isBusy)
				{
					SetEnabled(closeButton6, true);
					SetControlText(messageLabel, string.Empty);
					logText = JoinThreeStrings(logText, Module.bm<string>(399925922u), GetNewLine());
					PerformButtonClick(actionButton);
				}
				else
				{
					ShowMessageBoxWithDefault(Module.bo<string>(4159522804u), Module.bm<string>(1927957584u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				closeButton6Retries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bp<string>(1182964755u));
				SetControlText(speedLabel2, Module.bm<string>(3354273200u));
				SetControlText(percentLabel2, Module.bp<string>(3675375548u));
				SetControlText(messageLabel, string.Empty);
				SetEnabled(closeButton6, true);
			}
			else
			{
				// The folder is removed before closeButton6's click handler is raised again. The
				// button is disabled afterwards if that click left a client in place.
				closeButton6Retries++;
				if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(3469440973u))))
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(656754660u)), true);
				}
				SetControlText(messageLabel, Module.bn<string>(2691121324u));
				SetEnabled(closeButton6, true);
				PerformButtonClick(closeButton6);
				if (HasWebClient())
				{
					SetEnabled(closeButton6, false);
				}
			}
		}
		catch (Exception ex)
		{
			// In busy mode an exception is logged and the sequence continues. Otherwise the
			// message is shown and the counter and labels are reset.
			webClient = null;
			if (isBusy)
			{
				SetEnabled(closeButton6, true);
				logText = JoinThreeStrings(logText, Module.bq<string>(3280791298u), GetNewLine());
				PerformButtonClick(actionButton);
			}
			else
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				closeButton6Retries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
				SetControlText(speedLabel2, Module.bm<string>(3354273200u));
				SetControlText(percentLabel2, Module.bn<string>(26204178u));
				SetControlText(messageLabel, string.Empty);
				SetEnabled(closeButton6, true);
			}
		}
	}

	private void OnStartButtonClick2(object sender, EventArgs e)
	{
		try
		{
			// When this check is true the tool is skipped: busy mode moves on to startButton5, and
			// otherwise a warning is shown.
			if (IsServicePackInstalled())
			{
				if (isBusy)
				{
					PerformButtonClick(startButton5);
				}
				else
				{
					ShowMessageBoxWithDefault(Module.bq<string>(242362348u), Module.bm<string>(4061943272u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				}
				return;
			}
			// A non-null client means a download is still running, so a second one is refused.
			if (HasWebClient())
			{
				ShowMessageBoxWithDefault(Module.bo<string>(4022260131u), Module.bn<string>(3270590430u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadSetting(Module.bo<string>(210550391u));
			// In busy mode a specific setting value skips this tool entirely. This return comes
			// before actionButton is disabled.
			if (isBusy && StringEquals(settingValue, Module.bq<string>(1411761389u)))
			{
				PerformButtonClick(startButton5);
				return;
			}
			SetEnabled(actionButton, false);
			ReadConfig(Module.bo<string>(210550391u));
			// Three cases: if the folder is missing it is created. If the folder exists without
			// the executable it is emptied by deletion and re-creation. Otherwise the installed
			// version is checked.
			if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bp<string>(1459458049u))))
			{
				CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(1309722183u)));
			}
			else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bn<string>(336930109u), executableName)))
			{
				DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(2537916722u)), true);
				CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(2537916722u)));
			}
			else
			{
				bool isOutdated = false;
				// When offline, isOutdated stays false, so the installed executable is used
				// without a version check.
				if (IsInternetAvailable())
				{
					webClient = CreateWebClient();
					using (WebClient client = webClient)
					{
						string page = DownloadString(webClient, downloadPageUrl);
						Match versionMatch = MatchRegex(CreateRegex(Module.bm<string>(2262546958u)), page);
						// If the regex fails to match, isOutdated stays false and the existing
						// executable is kept.
						if (IsSuccess(versionMatch))
						{
							string latestVersion = ObjectToString(versionMatch);
							isOutdated = IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2557108636u), executableName), latestVersion);
						}
					}
					// The using block has already disposed the client, and clearing the field lets
					// later checks see no active download.
					webClient = null;
				}
				if (!isOutdated)
				{
					SetEnabled(actionButton, true);
					if (isBusy)
					{
						PerformButtonClick(startButton5);
					}
					else
					{
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(2537916722u)), executableName);
					}
					return;
				}
				if (isBusy)
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(296994450u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(296994450u)));
				}
				else
				{
					// Yes re-downloads into a fresh folder, No launches the installed copy, and
					// Cancel aborts; both No and Cancel re-enable actionButton.
					DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bn<string>(916399215u), GetNewLine(), GetNewLine(), Module.bp<string>(3718998190u)), Module.bq<string>(3315610775u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetEnabled(actionButton, true);
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(296994450u)), executableName);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetEnabled(actionButton, true);
						return;
					}
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(1459458049u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(628417138u)));
				}
			}
			// A false result is reported and no download is attempted.
			if (!DownloadFile(downloadPageUrl))
			{
				if (isBusy)
				{
					SetEnabled(actionButton, true);
					logText = JoinThreeStrings(logText, Module.bo<string>(46603987u), GetNewLine());
					PerformButtonClick(startButton5);
				}
				else
				{
					ShowMessageBoxExtended(JoinFourStrings(Module.bm<string>(3954999456u), GetNewLine(), GetNewLine(), Module.bm<string>(3166861556u)), Module.bm<string>(1927957584u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(549349191u));
					SetEnabled(actionButton, true);
				}
				return;
			}
			webClient = CreateWebClient();
			using (WebClient client = webClient)
			{
				string page = DownloadString(webClient, downloadPageUrl);
				// The link regex runs on a fresh fetch of the same page. With no match, the throw
				// below sends control to the catch block, which reports the failure.
				Match linkMatch = MatchRegex(CreateRegex(Module.bn<string>(2540351451u)), page);
				if (IsSuccess(linkMatch))
				{
					string downloadLink = ObjectToString(linkMatch);
					// Both handlers are attached before the download starts, so no progress or
					// completion event is missed.
					AddDownloadFileCompletedHandler(webClient, OnActionButtonDownloadCompleted);
					AddDownloadProgressHandler(webClient, HandleDownloadProgress3);
					// The stopwatch starts just before the transfer, so the speed shown excludes
					// the page fetch and regex work.
					StartStopwatch(downloadStopwatch);
					StartDownloadFile(webClient, CreateUri(downloadLink), JoinStrings(GetStartupPath(), Module.bo<string>(2057584803u)));
				}
				else
				{
					throw new InvalidOperationException();
				}
			}
		}
		catch (Exception ex)
		{
			// Clearing the field lets a later start click proceed, and actionButton is re-enabled
			// below on both the busy and interactive paths.
			webClient = null;
			if (isBusy)
			{
				SetEnabled(actionButton, true);
				logText = JoinThreeStrings(logText, Module.bm<string>(2171714987u), GetNewLine());
				PerformButtonClick(startButton5);
			}
			else
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetEnabled(actionButton, true);
		}
	}

	/// <summary>
	/// Same calculation as the other progress handler, and this is the one attached to the download
	/// started above. totalBytes set here is what the completion handler compares against.
	/// </summary>
	private void HandleDownloadProgress3(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.bo<string>(2715426537u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bq<string>(564193050u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + Module.bp<string>(3286988182u);
		bytesLabel2.Text = string.Format(Module.bn<string>(1183852543u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bm<string>(2349373817u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bm<string>(2349373817u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
