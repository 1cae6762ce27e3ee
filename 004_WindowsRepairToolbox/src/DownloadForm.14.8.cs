/*
 * Downloads a file whose link is scraped from a web page, shows live progress, checks the saved
 * size and then either launches the file or retries. OnStartClick2 picks BrowseAndStart or
 * StartDownload3 by system bitness. Each asks for a target folder, fetches the page at sourceUrl,
 * takes the link from a regex match and starts an asynchronous download into archiveName. Progress
 * handlers update the labels and keep totalBytes current, and the completion handlers compare the
 * file on disk with that value. The shared fields webClient, stopwatch, totalBytes and the retry
 * counters link these steps.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Runs when the transfer that writes fileName2 under the startup path finishes. It checks the
	/// saved size against totalBytes, retries through DownloadButton up to two times, or passes the
	/// file on to a background worker.
	/// </summary>
	private void OnVerifyCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch is reset before any branch, so the next download's speed figures start
			// from zero.
			ResetStopwatch(stopwatch);
			webClient = null;

			// On cancel, the message depends on HasInternetConnection, but both branches clear the
			// progress labels and turn DownloadButton back on.
			if (IsCancelled(e))
			{
				if (HasInternetConnection())
				{
					ShowMessage(Module.ResolveText<string>(2026057585u));
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
					SetControlText(speedLabel2, Module.ResolveText<string>(2778810096u));
					SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
				}
				else
				{
					ShowMessage(Module.ResolvePath<string>(2651502666u));
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
					SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
					SetControlText(percentLabel2, Module.ResolvePath<string>(1004925599u));
				}

				SetControlText(statusLabel, "");
				SetControlEnabled(DownloadButton, true);
				return;
			}

			// totalBytes was last set by a progress handler, so a file that is shorter or longer
			// than the reported total counts as a failed download.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(2233158619u), fileName2))) != totalBytes)
			{
				// The counter starts at 0, so mismatches one and two retry and the third gives up.
				// RetryCount goes back to 0 so a later manual attempt gets two retries again.
				if (RetryCount >= 2)
				{
					ShowMessageWithDefault(Module.ResolveCaption<string>(1580383188u), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					RetryCount = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel2, Module.ResolveCaption<string>(1811476046u));
					SetControlText(speedLabel2, Module.ResolveText<string>(2778810096u));
					SetControlText(percentLabel2, Module.ResolvePath<string>(1004925599u));
					SetControlText(statusLabel, "");
					SetControlEnabled(DownloadButton, true);
					return;
				}

				// The count is raised before the retry starts, so the next completion sees the new
				// value.
				RetryCount++;

				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2130448470u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(3426646285u)), true);
				}

				// DownloadButton is enabled only for the programmatic click so that the click can
				// fire, then disabled again while the repeat download runs.
				SetControlText(statusLabel, Module.ResolveCaption<string>(3925122476u));
				SetControlEnabled(DownloadButton, true);
				PerformButtonClick(DownloadButton);
				SetControlEnabled(DownloadButton, false);
				return;
			}

			// Once the size matches, the next step runs in a BackgroundWorker, so its DoWork runs
			// off the UI thread and its completion handler takes over.
			BackgroundWorker worker = CreateBackgroundWorker();
			AddDoWorkHandler(worker, new DoWorkEventHandler(VerifyWorker_DoWork));
			AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(VerifyWorker_Completed));
			RunWorkerAsyncNow(worker);
		}
		catch (Exception Ex)
		{
			// The catch clears webClient and turns the button back on, leaving the form usable
			// after an error.
			webClient = null;
			ShowMessage(GetExceptionMessage(Ex));
			SetControlEnabled(DownloadButton, true);
		}
	}

	/// <summary>
	/// Start handler for the second download. It blocks a new start while IsDownloading reports an
	/// active transfer.
	/// </summary>
	private void OnStartClick2(object sender, EventArgs e)
	{
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithDefault(Module.ResolvePath<string>(3871901995u), Module.ResolvePath<string>(2715133849u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			// Non-64-bit systems go through BrowseAndStart and 64-bit systems through
			// StartDownload3. The two use different config keys, regexes and completion handlers.
			if (!Is64BitSystem())
			{
				BrowseAndStart();
			}
			else
			{
				StartDownload3();
			}
		}
		catch (Exception Ex)
		{
			ShowMessage(GetExceptionMessage(Ex));
		}
	}

	/// <summary>
	/// Asks for a target folder, then reads config, checks sourceUrl, scrapes the download link
	/// from the page and starts an asynchronous download handled by OnDownloadFinished3.
	/// </summary>
	private void BrowseAndStart()
	{
		try
		{
			SetControlEnabled(buttonNotesClose, false);

			// Cancel restores the labels and stops. OK stores the chosen folder. Any other result
			// leaves archiveName at its earlier value and goes on.
			DialogResult res = ShowCommonDialog(folderBrowseDialog2);
			if (res != DialogResult.OK)
			{
				if (res == DialogResult.Cancel)
				{
					SetControlEnabled(buttonNotesClose, true);
					SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
					SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
					SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
					SetControlText(statusLabel, "");
					return;
				}
			}
			else
			{
				archiveName = GetSelectedFolderPath(folderBrowseDialog2);
			}

			// Here the config is read after the folder prompt and before sourceUrl is checked.
			ReadPrimaryConfig(Module.ResolveCaption<string>(3696847177u));

			// If sourceUrl can't be opened, the user sees an error and buttonNotesClose is enabled
			// again without creating a client.
			if (!CanOpenUrl(sourceUrl))
			{
				ShowMessageFull(ConcatFourStrings(Module.ResolvePath<string>(1525175787u), GetNewLine(), GetNewLine(), Module.ResolveCaption<string>(4046330533u)), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ResolveText<string>(261316955u));
				SetControlEnabled(buttonNotesClose, true);
				return;
			}

			string HTMLCode;
			HTMLCode = string.Empty;

			// The client is stored in webClient so the other handlers can see that a transfer is
			// active.
			WebClient client = CreateWebClient();
			webClient = client;
			try
			{
				//Load webpage
				HTMLCode = DownloadStringFrom(webClient, sourceUrl);

				// The whole matched text, not a capture group, becomes the download URL. The two
				// ifs below are mutually exclusive.
				Match regexMatch = MatchRegex(CreateRegex(Module.ResolveText<string>(4278204724u)), HTMLCode);
				if (!IsGroupSuccessful(regexMatch))
				{
					webClient = null;
					ShowMessageFull(ConcatFourStrings(Module.ResolvePath<string>(1525175787u), GetNewLine(), GetNewLine(), Module.ResolveCaption<string>(4046330533u)), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ResolveText<string>(261316955u));
					SetControlEnabled(buttonNotesClose, true);
				}
				if (IsGroupSuccessful(regexMatch))
				{
					string downloadUrl = ObjectToText(regexMatch);

					// Handlers are attached before the stopwatch starts and the download begins,
					// so the first progress event finds a running timer.
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadFinished3));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress2));
					StartStopwatch(stopwatch);

					DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatThreeStrings(archiveName, Module.ResolveFormat<string>(2152967665u), fileName));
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
		catch (Exception Ex)
		{
			webClient = null;
			ShowMessage(GetExceptionMessage(Ex));
			SetControlEnabled(buttonNotesClose, true);
		}
	}

	/// <summary>
	/// Progress for BrowseAndStart downloads. Speed is bytes / 1024 / seconds, so 2,048,000 bytes
	/// after 4 s gives 500 KB/s.
	/// </summary>
	private void OnDownloadProgress2(object senderCode, DownloadProgressChangedEventArgs de)
	{
		speedLabel2.Text = string.Format(Module.ResolveCaption<string>(233271866u), (GetBytesReceived(de) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveCaption<string>(2679496298u)));
		progressBar2.Value = de.ProgressPercentage;
		percentLabel2.Text = de.ProgressPercentage.ToString() + Module.ResolveFormat<string>(800720093u);
		// Sizes are shown in MB: 5,242,880 bytes / 1024 / 1024 = 5.
		sizeLabel2.Text = string.Format(Module.ResolveFormat<string>(3417570415u), (de.BytesReceived / 1024d / 1024d).ToString(Module.ResolveCaption<string>(4074506123u)), (de.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveText<string>(485919922u)));
		// Stored on every event for the size check after completion. If the server reports no
		// length, WebClient gives -1 here.
		totalBytes = de.TotalBytesToReceive;
	}

	/// <summary>
	/// Finishes a BrowseAndStart download: resets the UI, then launches the file if its size
	/// matches totalBytes, otherwise deletes it and retries.
	/// </summary>
	private void OnDownloadFinished3(object senderCode, AsyncCompletedEventArgs delec)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar2, 0);
			SetControlEnabled(buttonNotesClose, true);

			// Only on cancel is the message chosen by connectivity. The labels below are reset on
			// both paths.
			if (IsCancelled(delec))
			{
				if (!HasInternetConnection())
				{
					ShowMessage(Module.ResolveStatus<string>(2746444204u));
				}
				else
				{
					ShowMessage(Module.ResolvePath<string>(944043065u));
				}
			}

			SetControlText(sizeLabel2, Module.ResolveFormat<string>(701045232u));
			SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
			SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
			SetControlText(statusLabel, "");

			// A cancelled transfer stops after the UI reset, with no size check or retry.
			if (IsCancelled(delec))
			{
				return;
			}

			// On a size match, completed is set and the file at archiveName plus fileName is
			// started as a process.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(archiveName, Module.ResolveStatus<string>(1545703170u), fileName))) == totalBytes)
			{
				completed = true;
				SetControlEnabled(buttonNotesClose, true);
				LaunchProcess(ConcatThreeStrings(archiveName, Module.ResolveText<string>(4238985750u), fileName));
				return;
			}

			// buttonIndex38 counts retries like RetryCount does: up to two repeats, then an error
			// and a reset to 0 on the third mismatch.
			if (buttonIndex38 < 2)
			{
				buttonIndex38++;

				// The partial file is removed before the repeat so the new download starts fresh
				// at that path.
				if (FileExists(ConcatThreeStrings(archiveName, Module.ResolveFormat<string>(2152967665u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(archiveName, Module.ResolveFormat<string>(2152967665u), fileName));
				}

				// The status text shows the retry, and buttonNotesClose is enabled so that its
				// programmatic click can fire.
				SetControlText(statusLabel, Module.ResolvePath<string>(3876987037u));
				SetControlEnabled(buttonNotesClose, true);
				PerformButtonClick(buttonNotesClose);
				return;
			}

			// Retries are used up, so the counter and every label return to their idle state.
			ShowMessageWithDefault(Module.ResolvePath<string>(1674633473u), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			buttonIndex38 = 0;
			SetProgressValue(progressBar2, 0);
			SetControlEnabled(buttonNotesClose, true);
			SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
			SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
			SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
			SetControlText(statusLabel, "");
		}
		catch (Exception Ex)
		{
			ShowMessage(GetExceptionMessage(Ex));
			SetControlEnabled(buttonNotesClose, true);
		}
	}

	/// <summary>
	/// The 64-bit path. It works like BrowseAndStart but reads a different config key before the
	/// folder prompt, uses its own regex and messages, and sends completion to OnCheckCompleted2.
	/// </summary>
	private void StartDownload3()
	{
		try
		{
			SetControlEnabled(buttonNotesClose, false);
			ReadPrimaryConfig(Module.ResolveStatus<string>(2198144828u));

			// Cancel restores the idle labels. Any result other than OK or Cancel keeps the
			// earlier archiveName.
			DialogResult res = ShowCommonDialog(folderBrowseDialog2);
			if (res != DialogResult.OK)
			{
				if (res == DialogResult.Cancel)
				{
					SetControlEnabled(buttonNotesClose, true);
					SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
					SetControlText(speedLabel2, Module.ResolveText<string>(2778810096u));
					SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
					SetControlText(statusLabel, "");
					return;
				}
			}
			else
			{
				archiveName = GetSelectedFolderPath(folderBrowseDialog2);
			}

			if (!CanOpenUrl(sourceUrl))
			{
				ShowMessageFull(ConcatFourStrings(Module.ResolveText<string>(2453364403u), GetNewLine(), GetNewLine(), Module.ResolveFormat<string>(318701451u)), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ResolveFormat<string>(1673733764u));
				SetControlEnabled(buttonNotesClose, true);
				return;
			}

			string HTMLCode;
			HTMLCode = string.Empty;

			WebClient client = CreateWebClient();
			webClient = client;
			try
			{
				//Load webpage
				HTMLCode = DownloadStringFrom(webClient, sourceUrl);

				// If nothing matches, an error is shown and no download starts.
				Match regexMatch = MatchRegex(CreateRegex(Module.ResolveStatus<string>(2354374932u)), HTMLCode);
				if (!IsGroupSuccessful(regexMatch))
				{
					webClient = null;
					ShowMessageFull(ConcatFourStrings(Module.ResolveText<string>(2453364403u), GetNewLine(), GetNewLine(), Module.ResolveFormat<string>(318701451u)), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ResolveFormat<string>(1673733764u));
					SetControlEnabled(buttonNotesClose, true);
				}
				if (IsGroupSuccessful(regexMatch))
				{
					string downloadUrl = ObjectToText(regexMatch);

					// Progress goes to OnTransferProgress, which also updates totalBytes for the
					// completion check.
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCheckCompleted2));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnTransferProgress));
					StartStopwatch(stopwatch);

					DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatThreeStrings(archiveName, Module.ResolveFormat<string>(2152967665u), fileName));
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
		catch (Exception Ex)
		{
			webClient = null;
			ShowMessage(GetExceptionMessage(Ex));
			SetControlEnabled(buttonNotesClose, true);
		}
	}

	/// <summary>
	/// Same arithmetic as OnDownloadProgress2, with its own format strings, for StartDownload3
	/// downloads.
	/// </summary>
	private void OnTransferProgress(object senderCode, DownloadProgressChangedEventArgs de)
	{
		speedLabel2.Text = string.Format(Module.ResolveCaption<string>(233271866u), (GetBytesReceived(de) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveText<string>(198162067u)));
		progressBar2.Value = de.ProgressPercentage;
		percentLabel2.Text = de.ProgressPercentage.ToString() + Module.ResolvePath<string>(2468855064u);
		sizeLabel2.Text = string.Format(Module.ResolveStatus<string>(486452292u), (de.BytesReceived / 1024d / 1024d).ToString(Module.ResolveStatus<string>(3311442182u)), (de.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveText<string>(485919922u)));
		// The last value stored before completion is the size the finished file must match.
		totalBytes = de.TotalBytesToReceive;
	}
}
