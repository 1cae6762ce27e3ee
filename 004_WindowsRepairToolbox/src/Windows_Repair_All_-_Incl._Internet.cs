/*
 * Downloads a file into a folder under the startup path, shows its progress on the form, and when
 * it finishes either extracts it in the background or starts the click handler again. The click
 * handler chooses a config and a folder by whether the OS is 64-bit, can reuse or wipe an existing
 * copy, checks sourceUrl through DownloadFile, and then starts an asynchronous WebClient transfer.
 * The progress handler stores totalBytes, and the completion handler compares the saved file's
 * length against it. The handlers share webClient, stopwatch, totalBytes, DelayMs and isBusy; when
 * isBusy is set, failures go to logText and OpenFilePrevButton is clicked instead of showing a
 * dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// ToolButtonTwelve is disabled while the work runs and re-enabled on each return path and in
	/// the catch, so the user can try again after a stop or an error.
	/// </summary>
	private void DownloadButton_Click(object sender, EventArgs e)
	{
		try
		{
			// When HasWebClient reports true, a warning is shown and the handler returns before
			// the button is disabled or any folder is touched.
			if (HasWebClient())
			{
				ShowMessageWithDefaultButton(Module.bt<string>(1963726378u), Module.bt<string>(4287903332u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(ToolButtonTwelve, false);
			// The 32-bit and 64-bit branches do the same steps but load their own config and use
			// their own folder keys.
			if (!Is64BitOperatingSystem())
			{
				LoadConfigXml(Module.bv<string>(3726654630u));
				if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bs<string>(244134993u))))
				{
					CreateDirectory(ConcatText(GetStartupPath(), Module.bs<string>(244134993u)));
				}
				else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(1185814133u), targetPath)))
				{
					// With Yes/No/Cancel, No re-enables the button, launches targetPath from the
					// existing folder and stops; Cancel or closing the dialog only re-enables and
					// stops; Yes deletes the folder recursively, recreates it, and goes on to
					// download.
					DialogResult answer = ShowMessageWithDefaultButton(Module.bs<string>(2386904440u), Module.bt<string>(2603496073u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetControlEnabled(ToolButtonTwelve, true);
						LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(244134993u)), targetPath);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(ToolButtonTwelve, true);
						return;
					}
					DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(244134993u)), true);
					CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(1975113158u)));
				}
			}
			else
			{
				LoadConfigXml(Module.bv<string>(2167167929u));
				if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bv<string>(3348814868u))))
				{
					CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(3674742989u)));
				}
				else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(1185814133u), targetPath)))
				{
					DialogResult answer = ShowMessageWithDefaultButton(Module.bt<string>(4197616395u), Module.bs<string>(4289127410u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetControlEnabled(ToolButtonTwelve, true);
						LaunchProcess(ConcatText(GetStartupPath(), Module.bt<string>(1975113158u)), targetPath);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(ToolButtonTwelve, true);
						return;
					}
					DeleteDirectory(ConcatText(GetStartupPath(), Module.bw<string>(3674742989u)), true);
					CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(3674742989u)));
				}
			}
			// When DownloadFile(sourceUrl) returns false, the handler stops before any WebClient
			// is created and reports the failure either to the log (isBusy) or in an error dialog.
			if (!Is64BitOperatingSystem())
			{
				LoadConfigXml(Module.bt<string>(2171209304u));
				if (!DownloadFile(sourceUrl))
				{
					if (!isBusy)
					{
						ShowMessageWithOptions(ConcatFourStrings(Module.bv<string>(1122876028u), GetNewLine(), GetNewLine(), Module.bs<string>(2927640104u)), Module.bv<string>(4036657852u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bs<string>(3613097958u));
						SetControlEnabled(ToolButtonTwelve, true);
					}
					else
					{
						SetControlEnabled(ToolButtonTwelve, true);
						logText = ConcatThreeStrings(logText, Module.bs<string>(3668136339u), GetNewLine());
						ClickButton(OpenFilePrevButton);
					}
					return;
				}
			}
			else
			{
				LoadConfigXml(Module.bv<string>(2167167929u));
				if (!DownloadFile(sourceUrl))
				{
					if (isBusy)
					{
						SetControlEnabled(ToolButtonTwelve, true);
						logText = ConcatThreeStrings(logText, Module.bv<string>(3812978722u), GetNewLine());
						ClickButton(OpenFilePrevButton);
					}
					else
					{
						ShowMessageWithOptions(ConcatFourStrings(Module.bu<string>(3468899818u), GetNewLine(), GetNewLine(), Module.bu<string>(3318267141u)), Module.bv<string>(4036657852u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bt<string>(2614882853u));
						SetControlEnabled(ToolButtonTwelve, true);
					}
					return;
				}
			}
			if (!Is64BitOperatingSystem())
			{
				LoadConfigXml(Module.bu<string>(3340962864u));
				// The stopwatch starts just before the transfer is queued because the progress
				// handler divides the bytes received by its elapsed time.
				using (webClient = CreateWebClient())
				{
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted17));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged16));
					StartStopwatch(stopwatch);
					// The target is the startup path, then a folder key, then fileName, which is
					// the path the completion handler later measures and deletes.
					DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2679365355u), fileName));
				}
			}
			else
			{
				LoadConfigXml(Module.bs<string>(1060062562u));
				using (webClient = CreateWebClient())
				{
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted17));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged16));
					StartStopwatch(stopwatch);
					DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3108389398u), fileName));
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception clears webClient and re-enables the button; in isBusy mode the failure
			// goes to logText and OpenFilePrevButton is clicked, otherwise the exception message
			// is shown.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(ToolButtonTwelve, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(3668136339u), GetNewLine());
				ClickButton(OpenFilePrevButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			SetControlEnabled(ToolButtonTwelve, true);
		}
	}

	/// <summary>
	/// Speed is bytes divided by 1024 and then by elapsed seconds, so 2,097,152 bytes after 4
	/// seconds shows 512; the sizes are in MB, so 5,242,880 bytes shows 5.
	/// </summary>
	private void OnDownloadProgressChanged16(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.bu<string>(3213417402u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(4173042220u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(4010623490u);
		bytesLabel2.Text = string.Format(Module.bv<string>(1959226599u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bv<string>(4236196385u)));
		// Stored on every event, so the completion handler has the size reported by the last
		// progress update.
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted17(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Resetting here makes the next download's speed start from zero elapsed time.
			ResetStopwatch(stopwatch);
			webClient = null;
			// Both cancellation branches show a different message depending on internet
			// availability, delete any partial file, reset the progress controls, call
			// ResetRecordingState in isBusy mode, and re-enable the button.
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessage(Module.bv<string>(1441282047u));
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2679365355u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(354361997u), fileName));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
					SetControlText(speedLabel2, Module.bt<string>(2046252179u));
					SetControlText(percentLabel2, Module.bu<string>(2562652918u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ResetRecordingState();
					}
					SetControlEnabled(ToolButtonTwelve, true);
				}
				else if (IsInternetAvailable())
				{
					ShowMessage(Module.bv<string>(982771238u));
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(569541206u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(354361997u), fileName));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
					SetControlText(speedLabel2, Module.bs<string>(3939600832u));
					SetControlText(percentLabel2, Module.bt<string>(1241430882u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ResetRecordingState();
					}
					SetControlEnabled(ToolButtonTwelve, true);
				}
				return;
			}
			// A file whose length equals totalBytes counts as complete; ExtractAllArchives then
			// runs on a BackgroundWorker so the form stays responsive, and OnAllExtractCompleted
			// handles the result.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(354361997u), fileName))) == totalBytes)
			{
				SetControlText(statusLabel, Module.bv<string>(1560149533u));
				BackgroundWorker backgroundWorker = CreateBackgroundWorker();
				AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(ExtractAllArchives));
				AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnAllExtractCompleted));
				RunWorkerAsync(backgroundWorker);
				return;
			}
			// A length mismatch triggers a retry while DelayMs is 0 or 1, so there are at most two
			// automatic retries; on a third mismatch DelayMs is 2, so the failure is reported.
			if (DelayMs < 2)
			{
				DelayMs++;
				if (DirectoryExists(ConcatText(GetStartupPath(), Module.bu<string>(4177309938u))))
				{
					DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(244134993u)), true);
				}
				SetControlText(messageLabel, Module.bt<string>(1095527196u));
				SetControlEnabled(ToolButtonTwelve, true);
				// The button is enabled only around ClickButton, which starts DownloadButton_Click
				// again for the retry, and is disabled right after.
				ClickButton(ToolButtonTwelve);
				SetControlEnabled(ToolButtonTwelve, false);
				return;
			}
			// After the retries are used up, the failure is shown in a dialog, or in isBusy mode
			// it is logged and OpenFilePrevButton is clicked.
			if (!isBusy)
			{
				ShowMessageWithDefaultButton(Module.bv<string>(1673363974u), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetControlEnabled(ToolButtonTwelve, true);
				logText = ConcatThreeStrings(logText, Module.bw<string>(659368279u), GetNewLine());
				ClickButton(OpenFilePrevButton);
			}
			// Resetting the counter gives a later download its two retries again.
			DelayMs = 0;
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bu<string>(542910478u));
			SetControlText(speedLabel2, Module.bu<string>(3038667837u));
			SetControlText(percentLabel2, Module.bu<string>(2562652918u));
			SetControlText(messageLabel, "");
			SetControlEnabled(ToolButtonTwelve, true);
		}
		catch (Exception ex)
		{
			// Same recovery as the click handler's catch, so a fault in completion handling still
			// leaves the button usable.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(ToolButtonTwelve, true);
				logText = ConcatThreeStrings(logText, Module.bw<string>(659368279u), GetNewLine());
				ClickButton(OpenFilePrevButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			SetControlEnabled(ToolButtonTwelve, true);
		}
	}
}
