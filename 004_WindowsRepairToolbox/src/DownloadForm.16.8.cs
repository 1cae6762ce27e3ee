/*
 * Downloads files over WebClient behind two buttons, shows live speed, percent and size while each
 * runs, and then checks each result by comparing the file length on disk with the last byte total
 * reported. The PrimaryButton path reads the redirect Location header and downloads from it,
 * naming the file from a regex match on that header. After a size-checked download it starts a
 * BackgroundWorker. The RetryButton path downloads from sourceUrl, and when the size matches it
 * chains a second download through BeginDownload3. Both paths share the webClient, stopwatch and
 * totalBytes fields and a separate retry counter each, and on a size mismatch they retry by
 * re-clicking their own button.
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
	/// Click handler for the primary download. It returns early without touching the button if a
	/// download is already in progress, and it re-enables PrimaryButton on every early exit and on
	/// any exception.
	/// </summary>
	private void OnLaunchClicked2(object sender, EventArgs e)
	{
		DialogResult intAnswer = default(DialogResult);
		WebClient myWebClient = null;
		Match match = null;
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithDefault(Module.ResolveFormat<string>(277041852u), Module.ResolvePath<string>(2715133849u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// The button is disabled here, so each branch below that ends the attempt must
			// re-enable it.
			SetControlEnabled(PrimaryButton, false);
			ReadPrimaryConfig(Module.ResolveFormat<string>(3879854603u));
			// If the target already exists, Yes deletes it and downloads again, No runs the
			// existing file instead, and Cancel or closing the dialog only restores the button.
			if (FileExists(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2473732383u))))
			{
				intAnswer = ShowMessageWithDefault(Module.ResolveCaption<string>(1566295393u), Module.ResolveCaption<string>(4277423391u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (intAnswer == DialogResult.No)
				{
					SetControlEnabled(PrimaryButton, true);
					ProcessStartInfo startInfo = CreateProcessStartInfo();
					SetWindowStyle(startInfo, ProcessWindowStyle.Normal);
					SetProcessFileName(startInfo, ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2473732383u)));
					StartProcess(startInfo);
					return;
				}
				if (intAnswer != DialogResult.Yes)
				{
					SetControlEnabled(PrimaryButton, true);
					return;
				}
				DeleteFile(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2825903326u)));
			}
			// A failed reachability check stops the attempt before any directory is created or
			// client allocated.
			if (!CanOpenUrl(sourceUrl))
			{
				ShowMessageFull(ConcatFourStrings(Module.ResolvePath<string>(1525175787u), GetNewLine(), GetNewLine(), Module.ResolveFormat<string>(318701451u)), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ResolveStatus<string>(626979802u));
				SetControlEnabled(PrimaryButton, true);
				return;
			}
			if (!DirectoryExists(fallbackText))
			{
				CreateDirectoryAt(fallbackText);
			}
			// Storing the client in the shared webClient field marks a download as active; the
			// completion and exception paths set the field back to null.
			webClient = myWebClient = CreateWebClient();
			try
			{
				HttpWebRequest request = (HttpWebRequest)CreateWebRequest(sourceUrl);
				// With automatic redirects off, the response keeps the redirect's Location header
				// instead of the final page, so the real file address can be read from it.
				SetAllowAutoRedirect(request, false);
				WebResponse response = GetWebResponse(request);
				string strLocation = GetHeaderValue(GetResponseHeaders(response), Module.ResolvePath<string>(1212929426u));
				CloseWebResponse(response);
				// The regex runs against the Location value. Its match supplies the local file
				// name, and the Location value itself is the download URL.
				match = MatchRegex(CreateRegex(Module.ResolveFormat<string>(1986032244u)), strLocation);
				if (IsGroupSuccessful(match))
				{
					fileName3 = ObjectToText(match);
					// Handlers are attached before the async download begins so that no progress
					// or completion event is missed.
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted12));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(ReportProgress));
					StartStopwatch(stopwatch);
					DownloadFileAsyncToPath(webClient, CreateUri(strLocation), ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(3257395706u), fileName3));
				}
			}
			finally
			{
				if (myWebClient != null) DisposeResource(myWebClient);
			}
		}
		catch (Exception exc)
		{
			// Clearing the field on failure lets a later click pass the in-progress check.
			webClient = null;
			ShowMessage(GetExceptionMessage(exc));
			SetControlEnabled(PrimaryButton, true);
		}
	}

	/// <summary>
	/// Progress callback for the primary download; it refreshes all three labels and the bar, and
	/// records the expected size for the completion check.
	/// </summary>
	private void ReportProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received divided by 1024 and by the elapsed seconds, e.g. 512000 bytes
		// after 2 s gives 500 / 2 = 250. The arithmetic is in double, so a zero elapsed time
		// produces Infinity rather than an exception.
		speedLabel.Text = string.Format(Module.ResolveText<string>(896419619u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveFormat<string>(3567853148u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolveCaption<string>(3623590643u);
		// Both sizes are shown in megabytes, e.g. 3145728 bytes / 1024 / 1024 = 3.
		sizeLabel.Text = string.Format(Module.ResolveCaption<string>(1588835865u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)));
		// totalBytes holds the last reported total, which the completion handler compares with the
		// saved file's length.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Completion of the primary download. The outcome is cancelled, size matches, retries
	/// exhausted, or retry again.
	/// </summary>
	private void OnDownloadCompleted12(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			// On cancellation the UI is reset in the same way whether or not a connection is
			// present; only the message shown differs.
			if (IsCancelled(e))
			{
				if (!HasInternetConnection())
				{
					ShowMessage(Module.ResolveStatus<string>(2746444204u));
					SetControlEnabled(PrimaryButton, true);
					SetProgressValue(progressBar, 0);
					SetControlText(sizeLabel, Module.ResolveText<string>(3925255183u));
					SetControlText(speedLabel, Module.ResolvePath<string>(3016797870u));
					SetControlText(percentLabel, Module.ResolvePath<string>(1004925599u));
					SetControlText(statusGroup, Module.ResolveStatus<string>(714904805u));
				}
				else if (HasInternetConnection())
				{
					ShowMessage(Module.ResolveCaption<string>(227636748u));
					SetControlEnabled(PrimaryButton, true);
					SetProgressValue(progressBar, 0);
					SetControlText(sizeLabel, Module.ResolvePath<string>(3108121671u));
					SetControlText(speedLabel, Module.ResolveStatus<string>(1391431720u));
					SetControlText(percentLabel, Module.ResolveText<string>(3343629079u));
					SetControlText(statusGroup, Module.ResolveStatus<string>(714904805u));
				}
			}
			else if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(3296647759u), fileName3))) == totalBytes)
			{
				// A length equal to the reported total counts as a complete download, and the
				// follow-up work runs on a BackgroundWorker so the form stays responsive.
				SetProgressValue(progressBar, 100);
				SetControlText(statusGroup, Module.ResolvePath<string>(1395577028u));
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(RunLaunchWork));
				AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnLaunchCompleted));
				RunWorkerAsyncNow(worker);
			}
			else if (attemptCount7 >= 2)
			{
				// The counter starts at 0 and is incremented on each mismatch, so two automatic
				// retries (0→1, 1→2) happen, and the third mismatch lands here and resets it to 0
				// for the next manual attempt.
				ShowMessageWithDefault(Module.ResolveFormat<string>(385664986u), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				attemptCount7 = 0;
				SetControlEnabled(PrimaryButton, true);
				SetControlText(statusGroup, Module.ResolveStatus<string>(714904805u));
				SetProgressValue(progressBar, 0);
				SetControlText(sizeLabel, Module.ResolveFormat<string>(701045232u));
				SetControlText(speedLabel, Module.ResolveFormat<string>(601370371u));
				SetControlText(percentLabel, Module.ResolveCaption<string>(2262391526u));
			}
			else
			{
				attemptCount7++;
				// The partial file is removed before the retry so it is not taken for an existing
				// download.
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(2833738012u), fileName3)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(2833738012u), fileName3));
				}
				SetControlText(statusGroup, Module.ResolveCaption<string>(746067604u));
				// PerformClick does nothing on a disabled button, so the button is enabled just
				// long enough to re-run the click handler and then disabled again.
				SetControlEnabled(PrimaryButton, true);
				PerformButtonClick(PrimaryButton);
				SetControlEnabled(PrimaryButton, false);
			}
		}
		catch (Exception ex)
		{
			// Any failure clears the active client and restores the button and labels to their
			// idle state.
			webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(PrimaryButton, true);
			SetControlText(statusGroup, Module.ResolvePath<string>(1524763531u));
			SetProgressValue(progressBar, 0);
			SetControlText(sizeLabel, Module.ResolvePath<string>(3108121671u));
			SetControlText(speedLabel, Module.ResolveCaption<string>(3167040045u));
			SetControlText(percentLabel, Module.ResolveCaption<string>(2262391526u));
		}
	}

	/// <summary>
	/// Refuses to start on Windows XP or Vista and shows a warning instead; otherwise it starts the
	/// RetryButton download.
	/// </summary>
	private void OnDownloadClicked(object sender, EventArgs e)
	{
		if (IsWindowsXp() || IsWindowsVista())
		{
			ShowMessageWithDefault(Module.ResolveFormat<string>(166580810u), Module.ResolveFormat<string>(680066920u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			return;
		}
		StartDownload4();
	}

	/// <summary>
	/// Starts the first RetryButton download. It follows the same in-progress, existing-file and
	/// reachability checks as the primary path, but downloads straight from sourceUrl with no
	/// redirect lookup.
	/// </summary>
	private void StartDownload4()
	{
		DialogResult intAnswer = default(DialogResult);
		WebClient myWebClient = null;
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithDefault(Module.ResolveCaption<string>(2251121290u), Module.ResolvePath<string>(2715133849u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(RetryButton, false);
			ReadPrimaryConfig(Module.ResolveFormat<string>(1545673201u));
			// The existing-file check and the No branch both use FourthConfigValue as the file
			// name, while the download below saves under fileName.
			if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(3009625673u), FourthConfigValue)))
			{
				intAnswer = ShowMessageWithDefault(Module.ResolveStatus<string>(721295452u), Module.ResolveText<string>(1939985182u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (intAnswer == DialogResult.No)
				{
					SetControlEnabled(RetryButton, true);
					LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(3257395706u), FourthConfigValue));
					return;
				}
				if (intAnswer != DialogResult.Yes)
				{
					SetControlEnabled(RetryButton, true);
					return;
				}
				DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(3296647759u), FourthConfigValue));
			}
			// The config is read a second time here, after the existing-file prompt and before
			// sourceUrl is checked and used.
			ReadPrimaryConfig(Module.ResolveFormat<string>(2468050886u));
			if (!CanOpenUrl(sourceUrl))
			{
				ShowMessageFull(ConcatFourStrings(Module.ResolveStatus<string>(3943749253u), GetNewLine(), GetNewLine(), Module.ResolvePath<string>(337966374u)), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ResolveCaption<string>(740432486u));
				SetControlEnabled(RetryButton, true);
				return;
			}
			if (!DirectoryExists(fallbackText))
			{
				CreateDirectoryAt(fallbackText);
			}
			webClient = myWebClient = CreateWebClient();
			try
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnFileDownloadCompleted));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(ReportFileProgress));
				StartStopwatch(stopwatch);
				DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(4177361998u), fileName));
			}
			finally
			{
				if (myWebClient != null) DisposeResource(myWebClient);
			}
		}
		catch (Exception exc)
		{
			webClient = null;
			ShowMessage(GetExceptionMessage(exc));
			SetControlEnabled(RetryButton, true);
		}
	}

	/// <summary>
	/// Progress callback for the RetryButton download; it uses the same speed and megabyte
	/// arithmetic as ReportProgress and also updates totalBytes.
	/// </summary>
	private void ReportFileProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.ResolveFormat<string>(842379692u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveCaption<string>(2679496298u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolveFormat<string>(800720093u);
		sizeLabel.Text = string.Format(Module.ResolveCaption<string>(1588835865u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveText<string>(485919922u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveText<string>(485919922u)));
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Completion of the first RetryButton download. The bar, button and labels are reset before
	/// the outcome is examined, so every branch starts from an idle UI.
	/// </summary>
	private void OnFileDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			SetControlEnabled(RetryButton, true);
			if (IsCancelled(e))
			{
				if (!HasInternetConnection())
				{
					ShowMessage(Module.ResolveFormat<string>(1000069815u));
				}
				else if (HasInternetConnection())
				{
					ShowMessage(Module.ResolvePath<string>(944043065u));
				}
			}
			SetControlText(sizeLabel, Module.ResolvePath<string>(3108121671u));
			SetControlText(speedLabel, Module.ResolveText<string>(2778810096u));
			SetControlText(percentLabel, Module.ResolveText<string>(3343629079u));
			SetControlText(statusGroup, Module.ResolveStatus<string>(714904805u));
			// Cancellation ends processing here, after the message and the UI reset.
			if (IsCancelled(e))
			{
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(3296647759u), fileName))) == totalBytes)
			{
				// A length match chains straight into the second download.
				BeginDownload3();
			}
			else if (buttonIndex53 < 2)
			{
				// Same retry scheme as the primary path: retries happen while the counter is below
				// 2, so there are at most two before giving up.
				buttonIndex53++;
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(3257395706u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(2833738012u), fileName));
				}
				SetControlText(statusGroup, Module.ResolveCaption<string>(1416805706u));
				SetControlEnabled(RetryButton, true);
				// The button is enabled so PerformClick takes effect, then disabled while the
				// retry runs.
				PerformButtonClick(RetryButton);
				SetControlEnabled(RetryButton, false);
			}
			else
			{
				// Retries are exhausted, so the counter returns to 0 and the UI shows its failed
				// state.
				ShowMessageWithDefault(Module.ResolvePath<string>(1674633473u), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				buttonIndex53 = 0;
				SetProgressValue(progressBar, 0);
				SetControlEnabled(RetryButton, true);
				SetControlText(sizeLabel, Module.ResolveCaption<string>(1811476046u));
				SetControlText(speedLabel, Module.ResolveCaption<string>(3167040045u));
				SetControlText(percentLabel, Module.ResolvePath<string>(1004925599u));
				SetControlText(statusGroup, Module.ResolveCaption<string>(1484533162u));
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(RetryButton, true);
		}
	}

	/// <summary>
	/// Second download in the RetryButton chain, called once the first file's size checks out. It
	/// repeats the in-progress and reachability guards, re-reads the config, and attaches its own
	/// handlers.
	/// </summary>
	private void BeginDownload3()
	{
		WebClient myWebClient = null;
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithDefault(Module.ResolveText<string>(1665979251u), Module.ResolveStatus<string>(2698788375u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(RetryButton, false);
			ReadPrimaryConfig(Module.ResolvePath<string>(908516756u));
			if (!CanOpenUrl(sourceUrl))
			{
				ShowMessageFull(ConcatFourStrings(Module.ResolveFormat<string>(2437177468u), GetNewLine(), GetNewLine(), Module.ResolveText<string>(1016106264u)), Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ResolveFormat<string>(789933912u));
				SetControlEnabled(RetryButton, true);
				return;
			}
			if (!DirectoryExists(fallbackText))
			{
				CreateDirectoryAt(fallbackText);
			}
			webClient = myWebClient = CreateWebClient();
			try
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted13));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(UpdateProgressDisplay3));
				StartStopwatch(stopwatch);
				// The target path is built from fileName under the startup path, using the same
				// resolved segment as the existing-file check in StartDownload4.
				DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(3009625673u), fileName));
			}
			finally
			{
				if (myWebClient != null) DisposeResource(myWebClient);
			}
		}
		catch (Exception exc)
		{
			webClient = null;
			ShowMessage(GetExceptionMessage(exc));
			SetControlEnabled(RetryButton, true);
		}
	}
}
