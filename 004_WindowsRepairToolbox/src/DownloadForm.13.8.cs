/*
 * Runs three download flows on this form. Each starts from a button handler that refuses to run
 * while a download is active, prepares a target location, checks that sourceUrl can be opened and
 * then starts an asynchronous WebClient download. Progress handlers turn each progress event into
 * speed, percent and size text and record TotalBytesToReceive in totalBytes. Completion handlers
 * compare the saved file's length with totalBytes and re-click their button to retry, counting
 * attempts in buttonIndex32 or buttonIndex33. The flows share webClient, stopwatch, totalBytes and
 * the progress labels, so only one can run at a time.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Downloads into a folder under the startup path, or offers to run the copy already there. In
	/// that prompt, Yes wipes the folder and downloads again, No launches the existing file chosen
	/// by Is64BitSystem, and Cancel only re-enables the button.
	/// </summary>
	private void DownloadButtonClick(object sender, EventArgs e)
	{
		try
		{
			// This guard keeps a second download from overwriting the shared webClient, stopwatch
			// and totalBytes; the button state is left as it is.
			if (IsDownloading())
			{
				ShowMessageWithDefault(Module.ResolveStatus<string>(548848069u), Module.ResolveCaption<string>(1343655212u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// Every early return below and the catch turn the button back on. The completion
			// handler re-enables it on cancellation, on giving up and before a retry.
			SetControlEnabled(buttonMiscBrowse, false);
			ReadPrimaryConfig(Module.ResolveFormat<string>(1251271267u));
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2987403503u))))
			{
				// An existing copy counts only when both files are present; if either is missing,
				// the folder is reused without asking.
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(248654470u), fileName)) && FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(1018462716u), fileName)))
				{
					DialogResult dialogResult = ShowMessageWithDefault(Module.ResolvePath<string>(3537048058u), Module.ResolveStatus<string>(1966256330u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						SetControlEnabled(buttonMiscBrowse, true);
						if (Is64BitSystem())
						{
							LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(248654470u), fileName));
						}
						else
						{
							LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(928617370u), fileName));
						}
						return;
					}
					// Cancel, or closing the box, reaches this branch and leaves the folder
					// untouched.
					if (dialogResult != DialogResult.Yes)
					{
						SetControlEnabled(buttonMiscBrowse, true);
						return;
					}
					// Yes deletes the folder recursively and recreates it, so the new download
					// starts in an empty location.
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(1718631876u)), true);
					CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(3437343012u)));
				}
			}
			else
			{
				CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2987403503u)));
			}
			// Checked before any WebClient exists, so an unreachable source is reported and the
			// button restored before a transfer begins.
			if (!CanOpenUrl(sourceUrl))
			{
				ShowMessageFull(ConcatFourStrings(Module.ResolveCaption<string>(1563477834u), GetNewLine(), GetNewLine(), Module.ResolveFormat<string>(318701451u)), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveText<string>(853639786u));
				SetControlEnabled(buttonMiscBrowse, true);
				return;
			}
			// Both handlers are attached and the stopwatch is started before the asynchronous
			// call, so every progress event has an elapsed time to divide by.
			using (webClient = CreateWebClient())
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadCompleted2));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(UpdateDownloadProgress));
				StartStopwatch(stopwatch);
				DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(3246091743u), fileName2));
			}
		}
		catch (Exception ex)
		{
			// Dropping the reference and re-enabling the button return the form to idle after a
			// failure in any step above.
			webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(buttonMiscBrowse, true);
		}
	}

	/// <summary>
	/// Speed is bytes received / 1024 / elapsed seconds, giving KB per second; 2,048,000 bytes
	/// after 4 s shows 500. Because the operands are doubles, a zero elapsed time gives infinity,
	/// not an exception. Sizes are bytes / 1024 / 1024, so 5,242,880 of 10,485,760 bytes reads as 5
	/// of 10.
	/// </summary>
	private void UpdateDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.ResolveText<string>(896419619u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveText<string>(198162067u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolvePath<string>(2468855064u);
		sizeLabel2.Text = string.Format(Module.ResolveText<string>(143667108u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveStatus<string>(3311442182u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveStatus<string>(3311442182u)));
		// The completion handler reads this to decide whether the file arrived whole.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// A cancelled download is reported with one of two messages, depending on
	/// HasInternetConnection, before the labels and button are reset. A finished download is
	/// accepted only when the file length equals totalBytes. It then runs CompressEntries on a
	/// BackgroundWorker, with OnRepairCompleted3 on completion.
	/// </summary>
	private void HandleDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			webClient = null;
			if (IsCancelled(e) && !HasInternetConnection())
			{
				ShowMessage(Module.ResolvePath<string>(2651502666u));
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel2, Module.ResolveCaption<string>(1811476046u));
				SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
				SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
				SetControlText(statusLabel, "");
				SetControlEnabled(buttonMiscBrowse, true);
			}
			else if (IsCancelled(e) && HasInternetConnection())
			{
				ShowMessage(Module.ResolveStatus<string>(4048887543u));
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel2, Module.ResolveFormat<string>(701045232u));
				SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
				SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
				SetControlText(statusLabel, "");
				SetControlEnabled(buttonMiscBrowse, true);
			}
			else if (!IsCancelled(e))
			{
				// totalBytes is the last value a progress event stored. If no progress event
				// fired, it still holds what an earlier download or the field's initial value left
				// there.
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(49447513u), fileName2))) == totalBytes)
				{
					BackgroundWorker worker = CreateBackgroundWorker();
					AddDoWorkHandler(worker, new DoWorkEventHandler(CompressEntries));
					AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnRepairCompleted3));
					RunWorkerAsyncNow(worker);
				}
				else if (buttonIndex32 >= 2)
				{
					// The counter goes 0 to 1 to 2 across two retries, so the third mismatch lands
					// here. It reports the failure and resets the counter for the next manual
					// attempt.
					ShowMessageWithDefault(Module.ResolveText<string>(3001376265u), Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					buttonIndex32 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel2, Module.ResolveCaption<string>(1811476046u));
					SetControlText(speedLabel2, Module.ResolveStatus<string>(1391431720u));
					SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
					SetControlText(statusLabel, "");
					SetControlEnabled(buttonMiscBrowse, true);
				}
				else
				{
					// The attempt is counted before the re-click, so a nested completion sees the
					// new count. The folder is deleted first so the retry starts clean.
					buttonIndex32++;
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(592284978u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(592284978u)), true);
					}
					SetControlText(statusLabel, Module.ResolveCaption<string>(3448795945u));
					SetControlEnabled(buttonMiscBrowse, true);
					PerformButtonClick(buttonMiscBrowse);
					// If the re-click started a new download, the button is disabled again;
					// otherwise it stays enabled for the user.
					if (IsDownloading())
					{
						SetControlEnabled(buttonMiscBrowse, false);
					}
				}
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(buttonMiscBrowse, true);
		}
	}

	/// <summary>
	/// Like DownloadButtonClick, but the user picks the target folder. Its path is kept in
	/// pendingLogText, which HandleTransferCompleted later uses to check, delete or launch the
	/// file.
	/// </summary>
	private void BrowseButtonClick(object sender, EventArgs e)
	{
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithDefault(Module.ResolveStatus<string>(548848069u), Module.ResolveStatus<string>(2698788375u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(browseButton4, false);
			ReadPrimaryConfig(Module.ResolveText<string>(2736030263u));
			// OK stores the chosen folder and Cancel resets the labels and returns. Any other
			// result continues with whatever pendingLogText already holds.
			DialogResult dialogResult = ShowCommonDialog(folderBrowseDialog1);
			if (dialogResult == DialogResult.OK)
			{
				pendingLogText = GetSelectedFolderPath(folderBrowseDialog1);
			}
			else if (dialogResult == DialogResult.Cancel)
			{
				SetControlEnabled(browseButton4, true);
				SetControlText(sizeLabel2, Module.ResolveFormat<string>(701045232u));
				SetControlText(speedLabel2, Module.ResolveText<string>(2778810096u));
				SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
				SetControlText(statusLabel, "");
				return;
			}
			if (!CanOpenUrl(sourceUrl))
			{
				ShowMessageFull(ConcatFourStrings(Module.ResolvePath<string>(1525175787u), GetNewLine(), GetNewLine(), Module.ResolveFormat<string>(318701451u)), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolvePath<string>(2449202265u));
				SetControlEnabled(browseButton4, true);
				return;
			}
			using (webClient = CreateWebClient())
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleTransferCompleted));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(UpdateProgressDisplay));
				StartStopwatch(stopwatch);
				// The file lands in the user's folder rather than under the startup path, and
				// progress and completion go to this flow's own handlers.
				DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(pendingLogText, Module.ResolveText<string>(4238985750u), fileName));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(browseButton4, true);
		}
	}

	/// <summary>
	/// Uses the same arithmetic as UpdateDownloadProgress, with this flow's own format strings for
	/// the percent and size text.
	/// </summary>
	private void UpdateProgressDisplay(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.ResolveText<string>(896419619u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveText<string>(198162067u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveStatus<string>(1051450270u);
		sizeLabel2.Text = string.Format(Module.ResolveText<string>(143667108u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveCaption<string>(4074506123u)));
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Unlike HandleDownloadCompleted2, this resets the stopwatch, progress bar, button and labels
	/// for every outcome before looking at the result.
	/// </summary>
	private void HandleTransferCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar2, 0);
			SetControlEnabled(browseButton4, true);
			if (IsCancelled(e) && !HasInternetConnection())
			{
				ShowMessage(Module.ResolveFormat<string>(1000069815u));
			}
			else if (IsCancelled(e) && HasInternetConnection())
			{
				ShowMessage(Module.ResolveFormat<string>(2263131682u));
			}
			SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
			SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
			SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
			SetControlText(statusLabel, "");
			if (!IsCancelled(e))
			{
				// A length that differs from totalBytes means the file is incomplete. Up to two
				// retries follow, with buttonIndex33 going 0 to 1 and then 1 to 2. Each retry
				// deletes the partial file and re-clicks browseButton4; a third mismatch reports
				// the failure and resets the counter.
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(pendingLogText, Module.ResolveCaption<string>(207966855u), fileName))) != totalBytes)
				{
					if (buttonIndex33 < 2)
					{
						buttonIndex33++;
						if (FileExists(ConcatThreeStrings(pendingLogText, Module.ResolvePath<string>(3963019668u), fileName)))
						{
							DeleteFile(ConcatThreeStrings(pendingLogText, Module.ResolvePath<string>(3963019668u), fileName));
						}
						SetControlText(statusLabel, Module.ResolveFormat<string>(4092775247u));
						SetControlEnabled(browseButton4, true);
						PerformButtonClick(browseButton4);
					}
					else
					{
						ShowMessageWithDefault(Module.ResolveStatus<string>(1788895631u), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						buttonIndex33 = 0;
						SetProgressValue(progressBar2, 0);
						SetControlEnabled(browseButton4, true);
						SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
						SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
						SetControlText(percentLabel2, Module.ResolvePath<string>(1004925599u));
						SetControlText(statusLabel, "");
					}
				}
				else
				{
					// Reached when the saved file's length matches totalBytes. Choosing OK on the
					// prompt launches the downloaded file from the chosen folder.
					downloadFailed = true;
					SetControlEnabled(browseButton4, true);
					if (ShowMessageWithDefault(Module.ResolveCaption<string>(1862139088u), Module.ResolveCaption<string>(2752699812u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK)
					{
						LaunchProcess(ConcatThreeStrings(pendingLogText, Module.ResolveFormat<string>(2152967665u), fileName));
					}
				}
			}
		}
		catch (Exception ex)
		{
			// webClient was already cleared at the top, so only the message and the button need
			// handling here.
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(browseButton4, true);
		}
	}

	/// <summary>
	/// Follows the same pattern as DownloadButtonClick for a folder under the startup path that is
	/// judged by a single file. A missing folder is created. If the file exists, the prompt offers
	/// No to launch it, Yes to recreate the folder, and Cancel to stop. Completion goes to
	/// RetryDownload and progress to ShowDownloadProgress.
	/// </summary>
	private void TransferButtonClick(object sender, EventArgs e)
	{
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithDefault(Module.ResolveStatus<string>(548848069u), Module.ResolvePath<string>(2715133849u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(browseButton, false);
			ReadPrimaryConfig(Module.ResolveStatus<string>(13811310u));
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(956519310u))))
			{
				CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(1594098140u)));
			}
			else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(2115633690u), fileName)))
			{
				DialogResult dialogResult = ShowMessageWithDefault(Module.ResolvePath<string>(3537048058u), Module.ResolveText<string>(1939985182u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dialogResult == DialogResult.No)
				{
					SetControlEnabled(browseButton, true);
					LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(2115633690u), fileName));
					return;
				}
				if (dialogResult != DialogResult.Yes)
				{
					SetControlEnabled(browseButton, true);
					return;
				}
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(1594098140u)), true);
				CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(3476971535u)));
			}
			// As in the other flows, an unreachable source stops here with the button re-enabled.
			if (!CanOpenUrl(sourceUrl))
			{
				ShowMessageFull(ConcatFourStrings(Module.ResolveCaption<string>(1563477834u), GetNewLine(), GetNewLine(), Module.ResolveFormat<string>(318701451u)), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolvePath<string>(193799858u));
				SetControlEnabled(browseButton, true);
				return;
			}
			using (webClient = CreateWebClient())
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(RetryDownload));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(ShowDownloadProgress));
				StartStopwatch(stopwatch);
				DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(2115633690u), fileName2));
			}
		}
		catch (Exception ex)
		{
			// Any failure while preparing or starting the download clears webClient and restores
			// browseButton, so a later click can try again.
			webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(browseButton, true);
		}
	}
}
