/*
 * Runs two download flows on this form and handles what happens when they finish. A click either
 * warns that a download is already running or, depending on whether the system is 64-bit, picks
 * one of two near-identical starters. Each starter asks for a folder, checks that sourceUrl2 can
 * be reached, reads that page, takes the file URL from a regular-expression match and starts an
 * asynchronous download. Progress handlers update the labels and record the expected size in
 * totalBytes. Completion handlers compare that size against the file on disk, then either go on to
 * the next step or retry through a programmatic button click, counted by counter34 or counter35.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler for a download saved under the startup path as fileName2. When isBusy2 is
	/// set, failures are appended to logText and Button63 is clicked instead of showing a message
	/// box.
	/// </summary>
	private void OnCheckCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Timing and the shared client reference are cleared first, so a retry triggered
			// further down starts from fresh state.
			ResetStopwatch(stopwatch);
			webClient = null;
			// A cancelled download gets one of two messages, depending on whether the internet is
			// reachable. Both branches delete the partial file and reset the labels.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bu<string>(1791826507u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1420947346u), fileName2)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3067791388u), fileName2));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bz<string>(2412914257u));
				SetControlText(speedLabel2, Module.bu<string>(4017749183u));
				SetControlText(percentLabel2, Module.bu<string>(3292230584u));
				SetControlText(messageLabel, "");
				if (isBusy2)
				{
					ResetDisplay();
				}
				SetControlEnabled(Button76, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bv<string>(236968127u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(4049883452u), fileName2)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1420947346u), fileName2));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
				SetControlText(speedLabel2, Module.bv<string>(2976502188u));
				SetControlText(percentLabel2, Module.bv<string>(735065229u));
				SetControlText(messageLabel, "");
				if (isBusy2)
				{
					ResetDisplay();
				}
				SetControlEnabled(Button76, true);
			}
			// A download that ended with an error is not cancelled, so it also reaches the size
			// check below.
			if (!IsCancelled(e))
			{
				// The file counts as complete only if its length equals totalBytes as last
				// reported by a progress event. For example, 10,485,760 bytes on disk against a
				// reported 10,485,760 passes.
				if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bw<string>(3928509431u), fileName2))) == totalBytes)
				{
					if (!isBusy2)
					{
						SetControlText(statusLabel, Module.bx<string>(2154611232u));
					}
					// Extraction runs on a BackgroundWorker so the UI thread is not blocked:
					// ExtractArchive6 does the work and OnCreateCompleted runs afterwards.
					BackgroundWorker worker = CreateBackgroundWorker();
					AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchive6));
					AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCreateCompleted));
					StartWorkerAsync(worker);
				}
				else if (counter34 < 2)
				{
					// Allows two retries. Mismatches seen with counter34 at 0 and at 1 retry; a
					// third mismatch, with the counter at 2, falls through to the failure branch.
					counter34++;
					// The retry removes a whole directory under the startup path, recursively, not
					// just the downloaded file.
					if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bv<string>(4045402617u))))
					{
						DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(4045402617u)), true);
					}
					SetControlText(messageLabel, Module.bw<string>(2168777444u));
					// Button76 is enabled only so the click can go through, then disabled again
					// while the new attempt runs.
					SetControlEnabled(Button76, true);
					ClickButton(Button76);
					SetControlEnabled(Button76, false);
				}
				else
				{
					if (!isBusy2)
					{
						ShowMessageWithOptions(Module.bz<string>(2219978755u), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					else
					{
						SetControlEnabled(Button76, true);
						SetControlText(messageLabel, "");
						logText = JoinThreeStrings(logText, Module.bx<string>(218259675u), GetNewLine());
						ClickButton(Button63);
					}
					// Resetting the counter gives the next run its full two retries again.
					counter34 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bz<string>(2412914257u));
					SetControlText(speedLabel2, Module.bv<string>(2976502188u));
					SetControlText(percentLabel2, Module.bx<string>(4014005381u));
					SetControlText(messageLabel, "");
					SetControlEnabled(Button76, true);
				}
			}
		}
		catch (Exception ex)
		{
			// On an exception, Button76 is re-enabled on both the isBusy2 and the message-box
			// paths.
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(Button76, true);
				logText = JoinThreeStrings(logText, Module.bv<string>(3988741523u), GetNewLine());
				ClickButton(Button63);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			SetControlEnabled(Button76, true);
		}
	}

	/// <summary>
	/// Entry point for a download click. It refuses to start while a download is in progress,
	/// otherwise it picks the starter by processor bitness.
	/// </summary>
	private void OnDownloadClick7(object sender, EventArgs e)
	{
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithOptions(Module.bz<string>(3160012044u), Module.bz<string>(2035623930u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			else if (Is64BitSystem())
			{
				PromptAndDownload();
			}
			else
			{
				StartDownload4();
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	/// <summary>
	/// Starter used on systems that are not 64-bit. Button70 stays disabled from here until a
	/// completion, failure or cancel path enables it again.
	/// </summary>
	private void StartDownload4()
	{
		WebClient client = null;
		string downloadUrl = null;
		try
		{
			SetControlEnabled(Button70, false);
			// A dialog result other than OK or Cancel keeps the previous targetFolder2 and carries
			// on.
			DialogResult dialogResult = ShowDialogBox(FolderBrowserDialog2);
			if (dialogResult == DialogResult.OK)
			{
				targetFolder2 = GetSelectedPath(FolderBrowserDialog2);
			}
			else if (dialogResult == DialogResult.Cancel)
			{
				SetControlEnabled(Button70, true);
				SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
				SetControlText(speedLabel2, Module.bv<string>(2976502188u));
				SetControlText(percentLabel2, Module.bu<string>(3292230584u));
				SetControlText(messageLabel, "");
				return;
			}
			// Here the config is loaded after the folder choice, whereas PromptAndDownload loads
			// it before showing the dialog.
			LoadConfig(Module.bu<string>(1254658725u));
			if (!TryFetchContent(sourceUrl2))
			{
				ShowMessageFull(JoinFourStrings(Module.bu<string>(26305814u), GetNewLine(), GetNewLine(), Module.bv<string>(2682645287u)), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bv<string>(2616734075u));
				SetControlEnabled(Button70, true);
				return;
			}
			string content = string.Empty;
			// The local and the webClient field point to the same client. The completion handler
			// and the catch clear the field.
			webClient = client = CreateWebClient();
			try
			{
				content = DownloadText(webClient, sourceUrl2);
				// The whole text of the first regex match over the downloaded page becomes the
				// download URL.
				Match match = MatchRegex(CreateRegex(Module.bx<string>(4178630413u)), content);
				if (IsMatchSuccess(match))
				{
					downloadUrl = ConvertToText(match);
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted28));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged22));
					StartStopwatch(stopwatch);
					// The file goes to targetFolder2 joined with targetFolder, the same path
					// OnDownloadCompleted28 later checks, deletes or launches.
					StartDownloadFile(webClient, CreateUri(downloadUrl), JoinThreeStrings(targetFolder2, Module.bz<string>(2477226091u), targetFolder));
				}
				else
				{
					// With no match there is nothing to download, so the field is cleared and the
					// button is re-enabled.
					webClient = null;
					SetControlEnabled(Button70, true);
				}
			}
			finally
			{
				if (client != null)
				{
					DisposeResource(client);
				}
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(Button70, true);
		}
	}

	private void OnDownloadProgressChanged22(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s is bytes received / 1024 / elapsed seconds. For example, 3,072,000 bytes
		// after 6 s gives 500. This is double arithmetic, so zero elapsed time yields Infinity or
		// NaN rather than throwing.
		speedLabel2.Text = string.Format(Module.bw<string>(1585910014u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
		// Sizes are shown in MB, so 15,728,640 bytes / 1024 / 1024 = 15.
		bytesLabel2.Text = string.Format(Module.bv<string>(1849062456u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bx<string>(365678628u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bz<string>(2016324614u)));
		// totalBytes is overwritten on every report, and the last value is what the completion
		// handler compares against the file length.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Completion handler for the download started by StartDownload4. Its structure matches
	/// OnCheckCompleted but uses Button70 and counter35.
	/// </summary>
	private void OnDownloadCompleted28(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar2, 0);
			SetControlEnabled(Button70, true);
			// Each cancel branch shows its own message, then deletes the partial file if it
			// exists.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bz<string>(591814608u));
				if (FileExists(JoinThreeStrings(targetFolder2, Module.bw<string>(3772087274u), targetFolder)))
				{
					DeleteFile(JoinThreeStrings(targetFolder2, Module.bx<string>(1535747791u), targetFolder));
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bu<string>(175133834u));
				if (FileExists(JoinThreeStrings(targetFolder2, Module.bv<string>(1251085671u), targetFolder)))
				{
					DeleteFile(JoinThreeStrings(targetFolder2, Module.bx<string>(1535747791u), targetFolder));
				}
			}
			SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
			SetControlText(speedLabel2, Module.bw<string>(984818023u));
			SetControlText(percentLabel2, Module.bz<string>(2327165145u));
			SetControlText(messageLabel, "");
			if (!IsCancelled(e))
			{
				// On a size match, cancelRequested is set and the installer is launched from the
				// chosen folder with the downloaded file name.
				if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(targetFolder2, Module.bu<string>(3058198626u), targetFolder))) == totalBytes)
				{
					cancelRequested = true;
					SetControlEnabled(Button70, true);
					LaunchInstaller(targetFolder2, targetFolder);
				}
				else if (counter35 < 2)
				{
					// Same two-retry scheme as counter34, but here only the partial file is
					// deleted before retrying.
					counter35++;
					if (FileExists(JoinThreeStrings(targetFolder2, Module.bz<string>(2477226091u), targetFolder)))
					{
						DeleteFile(JoinThreeStrings(targetFolder2, Module.bv<string>(1251085671u), targetFolder));
					}
					SetControlText(messageLabel, Module.bu<string>(1442621439u));
					SetControlEnabled(Button70, true);
					// Clicking Button70 runs its handler again, which starts the next attempt.
					ClickButton(Button70);
				}
				else
				{
					// Third mismatch: report the failure, reset the counter and restore the idle
					// labels.
					ShowMessageWithOptions(Module.bz<string>(2219978755u), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					counter35 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlEnabled(Button70, true);
					SetControlText(bytesLabel2, Module.bw<string>(3906266664u));
					SetControlText(speedLabel2, Module.bx<string>(3407628578u));
					SetControlText(percentLabel2, Module.bv<string>(735065229u));
					SetControlText(messageLabel, "");
				}
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(Button70, true);
		}
	}

	/// <summary>
	/// Starter used on 64-bit systems. It follows StartDownload4 step for step, apart from the
	/// config key, the regex pattern and the handlers it attaches.
	/// </summary>
	private void PromptAndDownload()
	{
		try
		{
			SetControlEnabled(Button70, false);
			// The config is loaded before the folder dialog, so it is loaded even if the user then
			// cancels.
			LoadConfig(Module.bz<string>(3731278025u));
			DialogResult dialogResult = ShowDialogBox(FolderBrowserDialog2);
			if (dialogResult == DialogResult.OK)
			{
				targetFolder2 = GetSelectedPath(FolderBrowserDialog2);
			}
			else if (dialogResult == DialogResult.Cancel)
			{
				SetControlEnabled(Button70, true);
				SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
				SetControlText(speedLabel2, Module.bv<string>(2976502188u));
				SetControlText(percentLabel2, Module.bu<string>(3292230584u));
				SetControlText(messageLabel, "");
				return;
			}
			if (!TryFetchContent(sourceUrl2))
			{
				ShowMessageFull(JoinFourStrings(Module.bw<string>(906724638u), GetNewLine(), GetNewLine(), Module.bx<string>(1198347407u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(2632848774u));
				SetControlEnabled(Button70, true);
				return;
			}
			string content = string.Empty;
			WebClient client = CreateWebClient();
			webClient = client;
			try
			{
				content = DownloadText(webClient, sourceUrl2);
				Match match = MatchRegex(CreateRegex(Module.bv<string>(2249882501u)), content);
				if (IsMatchSuccess(match))
				{
					string downloadUrl = ConvertToText(match);
					// This flow reports through OnFileDownloadCompleted and
					// OnDownloadProgressReport instead of the handlers used by StartDownload4.
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnFileDownloadCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressReport));
					StartStopwatch(stopwatch);
					StartDownloadFile(webClient, CreateUri(downloadUrl), JoinThreeStrings(targetFolder2, Module.bz<string>(2477226091u), targetFolder));
				}
				else
				{
					webClient = null;
					SetControlEnabled(Button70, true);
				}
			}
			finally
			{
				if (client != null)
				{
					DisposeResource(client);
				}
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(Button70, true);
		}
	}

	/// <summary>
	/// Same speed, percent and MB arithmetic as OnDownloadProgressChanged22, but with its own
	/// format strings.
	/// </summary>
	private void OnDownloadProgressReport(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.bz<string>(3494427815u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bx<string>(76570339u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bv<string>(3750532851u);
		bytesLabel2.Text = string.Format(Module.bw<string>(1953428011u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bx<string>(365678628u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bx<string>(365678628u)));
		// This is the last reported total, which OnFileDownloadCompleted can compare against the
		// file length.
		totalBytes = e.TotalBytesToReceive;
	}
}
