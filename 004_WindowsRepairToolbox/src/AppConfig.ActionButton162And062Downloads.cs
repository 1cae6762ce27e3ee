/*
 * Runs the download-and-launch flow for an external tool behind ActionButton062, and handles a
 * finished download tied to ActionButton162; both share one set of progress labels.
 * OnActionButton062Click checks the tool folder and compares the installed tool against a version
 * scraped from downloadUrl. It then either launches the existing copy or starts an asynchronous
 * download, which OnActionButton062DownloadProgress reports. That progress handler writes
 * totalBytes, and DownloadCompleted compares it with the file on disk to choose between
 * extraction, a retry or giving up. When isBusy is set, failures are appended to sessionLog and
 * the flow moves on by clicking another button instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	/// <summary>
	/// Clears the stopwatch and webClient first, so that a retry click or a HasWebClient check
	/// afterwards sees no download in progress. A cancellation while offline only re-enables the
	/// button and leaves the partial file and labels as they are.
	/// </summary>
	private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			downloadStopwatch.Reset();
			webClient = null;
			if (e.Cancelled)
			{
				if (!IsInternetAvailable())
				{
					ActionButton162.Enabled = true;
					return;
				}
				MessageBox.Show(Module.bp<string>(1449971122u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (File.Exists(JoinStrings(GetStartupPath(), Module.bp<string>(3835433516u))))
				{
					File.Delete(JoinStrings(GetStartupPath(), Module.bq<string>(2701192317u)));
				}
				progressBar2.Value = 0;
				bytesLabel2.Text = Module.bq<string>(536491620u);
				speedLabel2.Text = Module.bp<string>(2562673335u);
				percentLabel2.Text = Module.bq<string>(1390021869u);
				messageLabel.Text = "";
				if (isBusy)
				{
					ResetInterface();
				}
				ActionButton162.Enabled = true;
				return;
			}

			// The download counts as complete only when the file length equals totalBytes, the
			// last TotalBytesToReceive reported by the progress handler. For example, 40,000,000
			// bytes on disk against 52,428,800 expected falls through to the retry path. If the
			// file is missing, FileInfo.Length throws and the catch block handles it.
			if (new FileInfo(JoinStrings(GetStartupPath(), Module.bo<string>(2615485369u))).Length == totalBytes)
			{
				ActionButton162Retries = 0;
				if (!isBusy)
				{
					statusLabel5.Text = Module.bm<string>(2621869730u);
				}
				// Extraction runs on a worker thread, and HandleExtractCompleted takes over when
				// it finishes. The retry counter was reset above because the download succeeded.
				BackgroundWorker worker = new BackgroundWorker();
				worker.DoWork += new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveFiles);
				worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(HandleExtractCompleted);
				worker.RunWorkerAsync();
				return;
			}

			// With the counter at 0 and then 1, a size mismatch re-clicks the button twice; a
			// third mismatch gives up below. The button is enabled before PerformClick because a
			// disabled button does not raise Click. It is disabled again if the click started a
			// new download.
			if (ActionButton162Retries < 2)
			{
				ActionButton162Retries++;
				if (Directory.Exists(JoinStrings(GetStartupPath(), Module.bp<string>(3190255971u))))
				{
					Directory.Delete(JoinStrings(GetStartupPath(), Module.bm<string>(746010700u)), true);
				}
				messageLabel.Text = Module.bp<string>(74478954u);
				ActionButton162.Enabled = true;
				ActionButton162.PerformClick();
				if (HasWebClient())
				{
					ActionButton162.Enabled = false;
				}
				return;
			}

			if (Directory.Exists(JoinStrings(GetStartupPath(), Module.bp<string>(3190255971u))))
			{
				Directory.Delete(JoinStrings(GetStartupPath(), Module.bn<string>(4145931317u)), true);
			}
			// Giving up: in busy mode the failure is logged and the chain continues with
			// ActionButton062; otherwise an error dialog is shown.
			if (isBusy)
			{
				ActionButton162.Enabled = true;
				messageLabel.Text = "";
				sessionLog = string.Concat(sessionLog, Module.bm<string>(3675624580u), Environment.NewLine);
				ActionButton062.PerformClick();
			}
			else
			{
				MessageBox.Show(Module.bm<string>(2750061764u), Module.bn<string>(1681154561u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			ActionButton162Retries = 0;
			progressBar2.Value = 0;
			bytesLabel2.Text = Module.bp<string>(1182964755u);
			speedLabel2.Text = Module.bm<string>(3354273200u);
			percentLabel2.Text = Module.bo<string>(2442420873u);
			messageLabel.Text = "";
			ActionButton162.Enabled = true;
		}
		catch (Exception ex)
		{
			webClient = null;
			if (!isBusy)
			{
				MessageBox.Show(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ActionButton162Retries = 0;
				progressBar2.Value = 0;
				bytesLabel2.Text = Module.bo<string>(1242992748u);
				speedLabel2.Text = Module.bn<string>(3275398497u);
				percentLabel2.Text = Module.bm<string>(521238993u);
				messageLabel.Text = "";
				ActionButton162.Enabled = true;
			}
			else
			{
				ActionButton162.Enabled = true;
				sessionLog = string.Concat(sessionLog, Module.bo<string>(410566836u), Environment.NewLine);
				ActionButton062.PerformClick();
			}
		}
	}

	private void OnActionButton062Click(object sender, EventArgs e)
	{
		bool isOutdated = false;
		WebClient client;
		try
		{
			// Refuses to start while another download is still active.
			if (HasWebClient())
			{
				MessageBox.Show(Module.bm<string>(1330105179u), Module.bp<string>(737251408u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// LoadSetting fills settingValue. In busy mode, a matching value skips this tool
			// entirely by clicking closeButton7.
			LoadSetting(Module.bp<string>(1861548754u));
			if (isBusy && settingValue == Module.bq<string>(1411761389u))
			{
				closeButton7.PerformClick();
				return;
			}
			ActionButton062.Enabled = false;
			ReadConfig(Module.bo<string>(1143051580u));

			// Three cases: no folder creates it and downloads; a folder without the tool file is
			// recreated and downloads; a folder with the tool goes to the version check.
			if (!Directory.Exists(JoinStrings(GetStartupPath(), Module.bm<string>(3400254816u))))
			{
				Directory.CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(3400254816u)));
			}
			else if (!File.Exists(string.Concat(GetStartupPath(), Module.bm<string>(839716522u), toolFileName)))
			{
				Directory.Delete(JoinStrings(GetStartupPath(), Module.bq<string>(2509979960u)), true);
				Directory.CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(1752845617u)));
			}
			else
			{
				// The version is checked only when online. Offline, isOutdated stays false, so the
				// installed copy is launched without comparison. The first regex match on the page
				// is taken as the latest version.
				if (IsInternetAvailable())
				{
					webClient = client = new WebClient();
					using (client)
					{
						string page = string.Empty;
						page = webClient.DownloadString(downloadUrl);
						Match version = new Regex(Module.bp<string>(719656499u)).Match(page);
						if (version.Success)
						{
							string latestVersion = version.ToString();
							isOutdated = IsFileOutdated(string.Concat(GetStartupPath(), Module.bn<string>(3061263855u), toolFileName), latestVersion);
						}
					}
					webClient = null;
				}

				if (!isOutdated)
				{
					ActionButton062.Enabled = true;
					if (isBusy)
					{
						closeButton7.PerformClick();
						return;
					}
					LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(1645796784u)), toolFileName);
					return;
				}

				// For an outdated tool, busy mode replaces it silently. Interactively, Yes
				// replaces it, No launches the existing copy with a config chosen by OS bitness,
				// and Cancel just re-enables the button.
				if (isBusy)
				{
					Directory.Delete(JoinStrings(GetStartupPath(), Module.bm<string>(3400254816u)), true);
					Directory.CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(1752845617u)));
				}
				else
				{
					DialogResult answer = MessageBox.Show(string.Concat(Module.bn<string>(916399215u), Environment.NewLine, Environment.NewLine, Module.bo<string>(3476248803u)), Module.bm<string>(1066230819u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						if (Environment.Is64BitOperatingSystem)
						{
							ReadConfig(Module.bp<string>(3901921582u));
							ActionButton062.Enabled = true;
							LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(2509979960u)), toolFileName);
						}
						else
						{
							ReadConfig(Module.bp<string>(3790756771u));
							ActionButton062.Enabled = true;
							LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(1645796784u)), toolFileName);
						}
						return;
					}
					if (answer != DialogResult.Yes)
					{
						ActionButton062.Enabled = true;
						return;
					}
					Directory.Delete(JoinStrings(GetStartupPath(), Module.bm<string>(3400254816u)), true);
					Directory.CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(3400254816u)));
				}
			}

			// When DownloadFile reports failure, interactive mode shows an error, while busy mode
			// logs the failure and moves on through closeButton7.
			if (!DownloadFile(downloadUrl))
			{
				if (!isBusy)
				{
					MessageBox.Show(string.Concat(Module.bp<string>(1841845639u), Environment.NewLine, Environment.NewLine, Module.bm<string>(3166861556u)), Module.bp<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bq<string>(1977509655u));
					ActionButton062.Enabled = true;
					return;
				}
				ActionButton062.Enabled = true;
				sessionLog = string.Concat(sessionLog, Module.bm<string>(2003289039u), Environment.NewLine);
				closeButton7.PerformClick();
				return;
			}

			string downloadPage = string.Empty;
			// The page is fetched again, and the first regex match is used as the file address.
			// The stopwatch starts just before DownloadFileAsync, so the progress handler measures
			// speed from this point. If nothing matches, webClient is cleared and the button is
			// re-enabled without downloading.
			webClient = client = new WebClient();
			using (client)
			{
				downloadPage = webClient.DownloadString(downloadUrl);
				Match link = new Regex(Module.bq<string>(2619244164u)).Match(downloadPage);
				if (link.Success)
				{
					string address = link.ToString();
					webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnActionButton062DownloadCompleted);
					webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnActionButton062DownloadProgress);
					downloadStopwatch.Start();
					webClient.DownloadFileAsync(new Uri(address), JoinStrings(GetStartupPath(), Module.bq<string>(2940304108u)));
				}
				else
				{
					webClient = null;
					ActionButton062.Enabled = true;
				}
			}
		}
		catch (Exception ex)
		{
			// In busy mode the error is logged and the flow continues through closeButton7 rather
			// than showing a dialog.
			webClient = null;
			if (isBusy)
			{
				ActionButton062.Enabled = true;
				sessionLog = string.Concat(sessionLog, Module.bo<string>(849172695u), Environment.NewLine);
				closeButton7.PerformClick();
			}
			else
			{
				MessageBox.Show(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			ActionButton062.Enabled = true;
		}
	}

	/// <summary>
	/// Speed is kilobytes received divided by elapsed seconds. For example, 2,097,152 bytes after 4
	/// s gives 2048 / 4 = 512. Sizes are shown in megabytes, so the same byte count displays as
	/// 2.0.
	/// </summary>
	private void OnActionButton062DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.bq<string>(4141824973u), (e.BytesReceived / 1024.0 / downloadStopwatch.Elapsed.TotalSeconds).ToString(Module.bn<string>(1461781903u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + Module.bm<string>(1380091907u);
		bytesLabel2.Text = string.Format(Module.bm<string>(3811306906u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(249954954u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(3720916945u)));
		// Stored for the length check in DownloadCompleted. WebClient reports -1 when the server
		// sends no length, and then no file size can match.
		totalBytes = e.TotalBytesToReceive;
	}
}
