/*
 * Downloads a file and prepares it for extraction: the click handler readies a working folder
 * under the startup path, then either reuses an existing copy through LaunchInstaller or starts an
 * asynchronous WebClient download. The progress and completion handlers update the same labels and
 * progress bar, and they share webClient, stopwatch, totalBytes and counter7. The progress handler
 * records the expected size. The completion handler compares the saved file's length with that
 * size, then either starts a background extraction worker or retries through Button60, at most
 * twice. When isBusy2 is set, failures are appended to logText and Button69 is clicked instead of
 * showing message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadClick3(object sender, EventArgs e)
	{
		try
		{
			// A second click while IsDownloading reports true only shows a warning and leaves
			// Button60 untouched.
			if (IsDownloading())
			{
				ShowMessageWithOptions(Module.bu<string>(501692383u), Module.bx<string>(1268808952u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// Button60 stays disabled for as long as the download runs; each early return below
			// re-enables it first, while the paths that reset the folder fall through to the
			// download.
			SetControlEnabled(Button60, false);
			// The two branches differ only in the keys they pass. Both run the same checks: a
			// missing folder is created, a folder without the expected file is wiped and
			// recreated, and a false result from CheckRemoteFileWithHeader keeps the existing
			// copy. Otherwise the user is asked, or the folder is wiped silently when isBusy2 is
			// set.
			if (Is64BitSystem())
			{
				LoadConfig(Module.bx<string>(3327101098u));
				if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bw<string>(1100066691u))))
				{
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1100066691u)));
				}
				else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(730087934u), targetFolder)))
				{
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2094215622u)), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1100066691u)));
				}
				else if (!CheckRemoteFileWithHeader(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3306969228u), targetFolder), sourceUrl2, Module.bw<string>(2841103343u)))
				{
					SetControlEnabled(Button60, true);
					if (isBusy2)
					{
						ClickButton(Button69);
					}
					else
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(1100066691u)), targetFolder);
					}
					return;
				}
				else if (isBusy2)
				{
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2094215622u)), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1100066691u)));
				}
				else
				{
					// Yes wipes and recreates the folder and goes on to the download, No launches
					// the existing copy, and Cancel or closing the box only re-enables Button60.
					DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bx<string>(2471496623u), GetNewLine(), GetNewLine(), Module.bx<string>(612102474u)), Module.bz<string>(525364812u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetControlEnabled(Button60, true);
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(3686294336u)), targetFolder);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(Button60, true);
						return;
					}
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2094215622u)), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2094215622u)));
				}
			}
			else
			{
				LoadConfig(Module.bu<string>(2566711985u));
				if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(699159899u))))
				{
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1100066691u)));
				}
				else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4118068665u), targetFolder)))
				{
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1100066691u)), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(1407626448u)));
				}
				else if (!CheckRemoteFileWithHeader(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3306969228u), targetFolder), sourceUrl2, Module.bx<string>(2690526490u)))
				{
					SetControlEnabled(Button60, true);
					if (isBusy2)
					{
						ClickButton(Button69);
					}
					else
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(2094215622u)), targetFolder);
					}
					return;
				}
				else if (isBusy2)
				{
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3686294336u)), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(699159899u)));
				}
				else
				{
					DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bu<string>(1240740802u), GetNewLine(), GetNewLine(), Module.bx<string>(612102474u)), Module.bu<string>(3833811487u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetControlEnabled(Button60, true);
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(2094215622u)), targetFolder);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(Button60, true);
						return;
					}
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3686294336u)), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1100066691u)));
				}
			}
			// A false result from TryDownloadToFile stops here, before any WebClient is created.
			if (!TryDownloadToFile(sourceUrl2, Module.bu<string>(9478359u)))
			{
				if (isBusy2)
				{
					SetControlEnabled(Button60, true);
					logText = JoinThreeStrings(logText, Module.bv<string>(1219719826u), GetNewLine());
					ClickButton(Button69);
				}
				else
				{
					ShowMessageFull(JoinFourStrings(Module.bx<string>(1414956571u), GetNewLine(), GetNewLine(), Module.bx<string>(1198347407u)), Module.bv<string>(3632729828u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bv<string>(411432244u));
					SetControlEnabled(Button60, true);
				}
				return;
			}
			// The headers and both handlers are attached, and the stopwatch is started, before
			// StartDownloadFile, so the first progress event can already compute a speed. The
			// transfer then continues asynchronously.
			using (webClient = CreateWebClient())
			{
				AddNameValue(GetClientHeaders(webClient), Module.bu<string>(4236069172u), Module.bx<string>(292796380u));
				AddNameValue(GetClientHeaders(webClient), Module.bu<string>(227798348u), userAgent);
				AddNameValue(GetClientHeaders(webClient), Module.bz<string>(1438587089u), Module.bx<string>(2690526490u));
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted6));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged6));
				StartStopwatch(stopwatch);
				StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bv<string>(4208302438u), fileName2));
			}
		}
		catch (Exception exception)
		{
			// Any exception from the helpers above lands here; webClient is cleared and Button60
			// is re-enabled in both modes.
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(Button60, true);
				logText = JoinThreeStrings(logText, Module.bu<string>(627485781u), GetNewLine());
				ClickButton(Button69);
			}
			else
			{
				ShowMessage(GetExceptionMessage(exception));
			}
			SetControlEnabled(Button60, true);
		}
	}

	private void OnDownloadProgressChanged6(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received / 1024 / elapsed seconds; for example, 2,097,152 bytes after 4 s
		// gives 512. With zero elapsed time, the double division yields infinity or NaN rather
		// than throwing.
		speedLabel2.Text = string.Format(Module.bz<string>(3494427815u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bv<string>(3750532851u);
		// Sizes are shown in megabytes: 5,242,880 bytes / 1024 / 1024 = 5.
		bytesLabel2.Text = string.Format(Module.bz<string>(1994887336u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(613955961u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bz<string>(2016324614u)));
		// totalBytes keeps the last reported size for the length check in OnDownloadCompleted6.
		// TotalBytesToReceive is -1 when the server sends no length, and no file length can match
		// that.
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted6(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Resetting the stopwatch means the next attempt's speed starts from zero elapsed
			// time.
			ResetStopwatch(stopwatch);
			webClient = null;
			// The two cancelled branches differ only in their message and label texts; each
			// deletes the partial file and clears the progress display.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bu<string>(1791826507u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3306969228u), fileName2)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(730087934u), fileName2));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
				SetControlText(speedLabel2, Module.bx<string>(3407628578u));
				SetControlText(percentLabel2, Module.bx<string>(4014005381u));
				SetControlText(messageLabel, "");
				if (isBusy2)
				{
					ResetDisplay();
				}
				SetControlEnabled(Button60, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bu<string>(175133834u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(4208302438u), fileName2)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3306969228u), fileName2));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
				SetControlText(speedLabel2, Module.bu<string>(4017749183u));
				SetControlText(percentLabel2, Module.bx<string>(4014005381u));
				SetControlText(messageLabel, "");
				if (isBusy2)
				{
					ResetDisplay();
				}
				SetControlEnabled(Button60, true);
			}
			// A completion that is not cancelled but carries an error gets no separate handling
			// and goes through the same length check.
			if (!IsCancelled(e))
			{
				// A file whose length equals totalBytes counts as complete and is handed to
				// RunPrimaryExtractWork on a BackgroundWorker, and OnExtractCompleted2 receives
				// the result.
				if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4118068665u), fileName2))) == totalBytes)
				{
					if (!isBusy2)
					{
						SetControlText(statusLabel, Module.bw<string>(3731855333u));
					}
					BackgroundWorker worker = CreateBackgroundWorker();
					AddDoWorkHandler(worker, new DoWorkEventHandler(RunPrimaryExtractWork));
					AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractCompleted2));
					StartWorkerAsync(worker);
				}
				else if (counter7 < 2)
				{
					counter7++;
					if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(2094215622u))))
					{
						DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3686294336u)), true);
					}
					SetControlText(messageLabel, Module.bx<string>(214689603u));
					SetControlEnabled(Button60, true);
					// Button60 is enabled first so the programmatic click is not ignored; if a
					// download has started as a result, the button is disabled again.
					ClickButton(Button60);
					if (IsDownloading())
					{
						SetControlEnabled(Button60, false);
					}
				}
				else
				{
					if (isBusy2)
					{
						SetControlEnabled(Button60, true);
						SetControlText(messageLabel, "");
						logText = JoinThreeStrings(logText, Module.bu<string>(627485781u), GetNewLine());
						ClickButton(Button69);
					}
					else
					{
						ShowMessageWithOptions(Module.bv<string>(857349087u), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					// Resetting counter7 gives the next manual attempt its two retries again.
					counter7 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
					SetControlText(speedLabel2, Module.bw<string>(984818023u));
					SetControlText(percentLabel2, Module.bz<string>(2327165145u));
					SetControlText(messageLabel, "");
					SetControlEnabled(Button60, true);
				}
			}
		}
		catch (Exception exception)
		{
			// Failures in this handler, including those from setting up the extraction worker, are
			// reported the same way as in the click handler.
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(Button60, true);
				logText = JoinThreeStrings(logText, Module.bw<string>(3460890669u), GetNewLine());
				ClickButton(Button69);
			}
			else
			{
				ShowMessage(GetExceptionMessage(exception));
			}
			SetControlEnabled(Button60, true);
		}
	}
}
