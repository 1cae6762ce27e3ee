/*
 * Handles the download button and the progress and completion events of asynchronous file
 * downloads into folders under the application's startup path. DownloadButtonClick picks a
 * download routine by operating-system bitness. StartDownload configures a WebClient and hands the
 * result to DownloadCompleted, which, like Download3Completed, either cleans up after a
 * cancellation, accepts the file, retries, or gives up. The shared webClient field is set while a
 * download is active and cleared on completion or error, and totalBytes, written during progress,
 * is compared with the saved file's length. The isBusy flag switches between message boxes and an
 * unattended mode that appends to logText and clicks buttons to continue.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler tied to progressBar2 and cancelButton: it handles cancellation first,
	/// then checks the file size and retries or reports failure.
	/// </summary>
	private void Download3Completed(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			// Clearing webClient here lets DownloadButtonClick accept a new download, since it
			// refuses while HasWebClient is true.
			webClient = null;
			// The two cancellation branches differ only in the message chosen by connectivity;
			// both delete the partial file and reset the progress display.
			if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bv<string>(1441282047u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(794518803u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(794518803u), fileName));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
				SetControlText(speedLabel2, Module.bv<string>(4096091595u));
				SetControlText(percentLabel2, Module.bw<string>(4170348049u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetRecordingState();
				}
				SetControlEnabled(cancelButton, true);
			}
			else if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bt<string>(346322648u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(794518803u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(4023514860u), fileName));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
				SetControlText(speedLabel2, Module.bt<string>(2046252179u));
				SetControlText(percentLabel2, Module.bw<string>(4170348049u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetRecordingState();
				}
				SetControlEnabled(cancelButton, true);
			}
			// The size check and retry logic apply only to downloads that ended on their own, so
			// nothing further runs after a cancellation.
			if (IsCancelled(e))
			{
				return;
			}
			// A download counts as complete only when the file on disk is exactly totalBytes long;
			// for example, 10,485,760 bytes against a reported 10,485,760 passes, while a
			// truncated file falls to the retry branches.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(2627419607u), fileName))) == totalBytes)
			{
				SetControlText(statusLabel, Module.bw<string>(1536822118u));
				SetControlText(percentLabel2, Module.bt<string>(1241430882u));
				// The counting runs on a BackgroundWorker, and CountEntriesCompleted continues
				// once CountEntriesWork has finished.
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(CountEntriesWork));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(CountEntriesCompleted));
				RunWorkerAsync(worker);
			}
			else if (RetryCount2 < 2)
			{
				// RetryCount2 goes 0 to 1 to 2, allowing two retries; a third size mismatch falls
				// through to the failure branches.
				RetryCount2++;
				if (DirectoryExists(ConcatText(GetStartupPath(), Module.bv<string>(137864329u))))
				{
					DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(1230001778u)), true);
				}
				SetControlText(messageLabel, Module.bv<string>(914781157u));
				// cancelButton is enabled only for the programmatic click and disabled again right
				// after it.
				SetControlEnabled(cancelButton, true);
				ClickButton(cancelButton);
				SetControlEnabled(cancelButton, false);
			}
			else if (!isBusy)
			{
				ShowMessageWithDefaultButton(Module.bt<string>(3204460088u), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				// Resetting the counter gives the next manual attempt its two retries again.
				RetryCount2 = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
				SetControlText(speedLabel2, Module.bw<string>(933747176u));
				SetControlText(messageLabel, "");
			}
			else
			{
				SetControlEnabled(cancelButton, true);
				// In busy mode the failure is appended to logText instead of shown, and clicking
				// OpenFileBrowseButton moves the sequence on.
				logText = ConcatThreeStrings(logText, Module.bs<string>(3893113936u), GetNewLine());
				ClickButton(OpenFileBrowseButton);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (!isBusy)
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			else
			{
				SetControlEnabled(cancelButton, true);
				logText = ConcatThreeStrings(logText, Module.bt<string>(1067329347u), GetNewLine());
				ClickButton(OpenFileBrowseButton);
			}
			SetControlEnabled(cancelButton, true);
		}
	}

	/// <summary>
	/// Only one download may run at a time: while a WebClient is still assigned, the click just
	/// shows a warning.
	/// </summary>
	private void DownloadButtonClick(object sender, EventArgs e)
	{
		try
		{
			if (HasWebClient())
			{
				ShowMessageWithDefaultButton(Module.bs<string>(2171574989u), Module.bt<string>(4287903332u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// 64-bit systems use StartDownload3; all others use StartDownload.
			if (Is64BitOperatingSystem())
			{
				StartDownload3();
			}
			else
			{
				StartDownload();
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	/// <summary>
	/// Prepares the target folder, resolves an existing file with the user, checks the source with
	/// DownloadWithHeader, then starts the asynchronous download whose outcome DownloadCompleted
	/// handles.
	/// </summary>
	private void StartDownload()
	{
		try
		{
			if (HasWebClient())
			{
				ShowMessageWithDefaultButton(Module.bt<string>(1963726378u), Module.bs<string>(539719851u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// The browse button stays disabled while this runs; every early return and error path
			// enables it again.
			SetControlEnabled(OpenFileBrowseButton, false);
			LoadConfigXml(Module.bw<string>(3107491341u));
			if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(2916788208u))))
			{
				CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(2916788208u)));
			}
			if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2202253848u), targetPath)))
			{
				// Yes clears and recreates the folder and downloads anew, No launches the existing
				// file without downloading, and Cancel or closing the dialog aborts.
				DialogResult answer = ShowMessageWithDefaultButton(Module.bu<string>(4084714389u), Module.bu<string>(2366237303u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (answer == DialogResult.No)
				{
					SetControlEnabled(OpenFileBrowseButton, true);
					LaunchProcess(ConcatText(GetStartupPath(), Module.bw<string>(1581892339u)), targetPath);
					return;
				}
				if (answer != DialogResult.Yes)
				{
					SetControlEnabled(OpenFileBrowseButton, true);
					return;
				}
				DeleteDirectory(ConcatText(GetStartupPath(), Module.bv<string>(1869999214u)), true);
				CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(1581892339u)));
			}
			// When DownloadWithHeader returns false, no WebClient is created, and the failure is
			// either shown or logged before CloseButton2 is clicked.
			if (!DownloadWithHeader(sourceUrl, Module.bt<string>(50889632u)))
			{
				if (!isBusy)
				{
					ShowMessageWithOptions(ConcatFourStrings(Module.bu<string>(3468899818u), GetNewLine(), GetNewLine(), Module.bw<string>(35105312u)), Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(68234435u));
					SetControlEnabled(OpenFileBrowseButton, true);
				}
				else
				{
					SetControlEnabled(OpenFileBrowseButton, true);
					logText = ConcatThreeStrings(logText, Module.bu<string>(742806604u), GetNewLine());
					ClickButton(CloseButton2);
				}
				return;
			}
			WebClient client;
			// The local copy is what the finally block disposes, regardless of later changes to
			// the webClient field.
			webClient = client = CreateWebClient();
			try
			{
				AddNameValue(GetWebHeaders(webClient), Module.bt<string>(3838536393u), Module.bu<string>(1697287280u));
				AddNameValue(GetWebHeaders(webClient), Module.bv<string>(4169734721u), userAgent);
				AddNameValue(GetWebHeaders(webClient), Module.bv<string>(3565466077u), Module.bu<string>(1880419032u));
				// Both handlers are attached before DownloadFileAsync, so progress and completion
				// events reach this form from the first update.
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(DownloadCompleted));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(DownloadProgressChanged));
				// The stopwatch starts just before the transfer, so the elapsed time used for
				// speed covers only the download.
				StartStopwatch(stopwatch);
				DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2202253848u), targetPath));
			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}
		catch (Exception ex)
		{
			// Clearing webClient on any failure keeps the one-download check from blocking the
			// next attempt.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(OpenFileBrowseButton, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(1675132899u), GetNewLine());
				ClickButton(CloseButton2);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
				SetControlEnabled(OpenFileBrowseButton, true);
			}
		}
	}

	private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s is bytes received divided by 1024 and by elapsed seconds; for example,
		// 2,048,000 bytes after 4 seconds gives 500.
		speedLabel2.Text = string.Format(Module.bu<string>(3213417402u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(4288602207u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bt<string>(1135621673u);
		// Storing the reported total on every update gives the completion handlers the expected
		// file size.
		totalBytes = e.TotalBytesToReceive;
		// Sizes are shown in megabytes as bytes divided by 1024 twice; 5,242,880 bytes shows as 5.
		bytesLabel2.Text = string.Format(Module.bv<string>(1959226599u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bw<string>(2619968794u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bv<string>(4236196385u)));
	}

	/// <summary>
	/// Follows the same order as Download3Completed but uses OpenFileBrowseButton and AttemptCount,
	/// and on success launches the downloaded file or, in busy mode, clicks CloseButton2.
	/// </summary>
	private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar2, 0);
			SetControlEnabled(OpenFileBrowseButton, true);
			if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bt<string>(1669582159u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2202253848u), targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(3687432631u), targetPath));
				}
				if (isBusy)
				{
					ResetRecordingState();
				}
			}
			else if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bt<string>(346322648u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(4155643888u), targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(4155643888u), targetPath));
				}
				if (isBusy)
				{
					ResetRecordingState();
				}
			}
			// These labels are reset after every completion, whether or not it was cancelled.
			SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
			SetControlText(speedLabel2, Module.bs<string>(3939600832u));
			SetControlText(percentLabel2, Module.bw<string>(4170348049u));
			SetControlText(messageLabel, "");
			if (IsCancelled(e))
			{
				return;
			}
			// Success means the saved file's length equals totalBytes from the last progress
			// update.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(3687432631u), targetPath))) == totalBytes)
			{
				SetControlEnabled(OpenFileBrowseButton, true);
				if (!isBusy)
				{
					LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(2135901448u)), targetPath);
				}
				else
				{
					ClickButton(CloseButton2);
				}
			}
			else if (AttemptCount < 2)
			{
				// AttemptCount allows two retries, counting from 0 to 2, before the failure
				// branches run.
				AttemptCount++;
				if (DirectoryExists(ConcatText(GetStartupPath(), Module.bw<string>(1581892339u))))
				{
					DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(2165654255u)), true);
				}
				SetControlText(messageLabel, Module.bs<string>(1620094518u));
				SetControlEnabled(OpenFileBrowseButton, true);
				// The button is enabled just long enough for the programmatic click, then disabled
				// again.
				ClickButton(OpenFileBrowseButton);
				SetControlEnabled(OpenFileBrowseButton, false);
			}
			else if (isBusy)
			{
				SetControlEnabled(OpenFileBrowseButton, true);
				logText = ConcatThreeStrings(logText, Module.bu<string>(742806604u), GetNewLine());
				ClickButton(CloseButton2);
			}
			else
			{
				ShowMessageWithDefaultButton(Module.bv<string>(1673363974u), Module.bv<string>(4036657852u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				// The counter is reset so a later manual attempt starts with a full set of
				// retries.
				AttemptCount = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bu<string>(542910478u));
				SetControlText(speedLabel2, Module.bu<string>(3038667837u));
				SetControlText(percentLabel2, Module.bs<string>(4265007045u));
				SetControlText(messageLabel, "");
			}
		}
		catch (Exception ex)
		{
			// Errors are shown in interactive mode or logged in busy mode, and the browse button
			// is enabled again either way.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(OpenFileBrowseButton, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(1675132899u), GetNewLine());
				ClickButton(CloseButton2);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
				SetControlEnabled(OpenFileBrowseButton, true);
			}
		}
	}
}
