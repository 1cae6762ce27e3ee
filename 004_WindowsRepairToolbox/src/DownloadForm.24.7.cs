/*
 * Downloads a file with WebClient into a folder under the startup path, shows speed, percent and
 * megabytes while it runs, and checks the result when it ends. HandleStartClick prepares folders,
 * asks what to do when the target already exists, then attaches OnDownloadProgressChanged15 and
 * OnDownloadCompleted16 and starts the async transfer. The progress handler records the expected
 * size in totalBytes, and the completion handler compares the saved file's length against it. A
 * mismatch triggers up to two new attempts counted in TimeoutMs; a match hands the file to a
 * BackgroundWorker running ExtractSecondArchive. When isBusy is set, failures are appended to
 * logText and ToolButtonTwelve is clicked instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private bool isBusy;

	/// <summary>
	/// The last TotalBytesToReceive seen in a progress event; the completion handler compares the
	/// saved file's length with it.
	/// </summary>
	private long totalBytes;

	/// <summary>
	/// Set when a download starts and set back to null on completion or on any caught exception.
	/// </summary>
	private WebClient webClient;

	/// <summary>
	/// Counts automatic retries after a size mismatch: it goes 0 to 1 to 2, and on the third
	/// mismatch it is reset to 0 and the download is abandoned.
	/// </summary>
	private int TimeoutMs;

	private Label bytesLabel2;

	private Label speedLabel2;

	private Label percentLabel2;

	private ProgressBar progressBar2;

	private Label statusLabel;

	private Button startButton8;

	private Button ToolButtonTwelve;

	private Label messageLabel;

	/// <summary>
	/// Started just before the transfer so the speed shown covers only download time; reset on
	/// completion.
	/// </summary>
	private Stopwatch stopwatch;

	private string sourceUrl;

	private string targetPath;

	private string fileName;

	private string logText;

	private void HandleStartClick(object sender, EventArgs e)
	{
		DialogResult dialogResult = default(DialogResult);
		try
		{
			if (HasWebClient())
			{
				ShowMessageWithDefaultButton(Module.bs<string>(2171574989u), Module.bs<string>(539719851u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// The button stays disabled while a download is in flight; each early return below
			// re-enables it first.
			SetControlEnabled(startButton8, false);
			LoadConfigXml(Module.bu<string>(1902085082u));
			if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bu<string>(543940151u))))
			{
				CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(543940151u)));
			}
			// An existing target gives Yes/No/Cancel: No launches the existing target and stops,
			// Cancel or any other result just stops, and only Yes clears the folder recursively
			// and recreates it before downloading.
			if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(2136304832u), targetPath)))
			{
				dialogResult = ShowMessageWithDefaultButton(Module.bv<string>(167657971u), Module.bw<string>(3726997666u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dialogResult == DialogResult.No)
				{
					SetControlEnabled(startButton8, true);
					LaunchProcess(ConcatText(GetStartupPath(), Module.bv<string>(1821871561u)), targetPath);
					return;
				}
				if (dialogResult != DialogResult.Yes)
				{
					SetControlEnabled(startButton8, true);
					return;
				}
				DeleteDirectory(ConcatText(GetStartupPath(), Module.bw<string>(2800881378u)), true);
				CreateDirectory(ConcatText(GetStartupPath(), Module.bv<string>(1821871561u)));
			}
			// When DownloadFile returns false, no transfer starts and the failure is reported or
			// logged depending on isBusy.
			if (!DownloadFile(sourceUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(startButton8, true);
					logText = ConcatThreeStrings(logText, Module.bw<string>(4130034470u), GetNewLine());
					ClickButton(ToolButtonTwelve);
				}
				else
				{
					ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(700010921u), GetNewLine(), GetNewLine(), Module.bs<string>(2927640104u)), Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, Module.bs<string>(3562883650u));
					SetControlEnabled(startButton8, true);
				}
				return;
			}
			// The field and the local refer to the same client, so the completion handler can
			// clear the field while the finally block uses the local.
			WebClient client = webClient = CreateWebClient();
			try
			{
				// Both handlers are attached before DownloadFileAsync is called, so progress and
				// completion events reach this form.
				AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted16);
				AddDownloadProgressHandler(webClient, OnDownloadProgressChanged15);
				StartStopwatch(stopwatch);
				DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bv<string>(4098841347u), fileName));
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
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(startButton8, true);
				logText = ConcatThreeStrings(logText, Module.bu<string>(3445812603u), GetNewLine());
				ClickButton(ToolButtonTwelve);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
				SetControlEnabled(startButton8, true);
			}
		}
	}

	private void OnDownloadProgressChanged15(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB per second: for example 2,048,000 bytes after 4 seconds gives 2000 KB / 4 =
		// 500.
		speedLabel2.Text = string.Format(Module.bt<string>(3730659438u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2474567553u)));
		progressBar2.Value = e.ProgressPercentage;
		Label label = percentLabel2;
		int percent = e.ProgressPercentage;
		label.Text = percent.ToString() + Module.bs<string>(2527899218u);
		// Bytes are shown as megabytes; for example 5,242,880 bytes becomes 5.0.
		bytesLabel2.Text = string.Format(Module.bs<string>(135154892u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(3875014911u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bv<string>(4236196385u)));
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted16(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			webClient = null;
			if (!IsCancelled(e))
			{
				// A length that differs from the size reported during progress counts as an
				// incomplete download.
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(4098841347u), fileName))) != totalBytes)
				{
					if (TimeoutMs < 2)
					{
						TimeoutMs++;
						if (DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(102370889u))))
						{
							DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(102370889u)), true);
						}
						// startButton8 is enabled, clicked and disabled again so that another
						// attempt runs without leaving the button available.
						SetControlText(messageLabel, Module.bt<string>(3050795266u));
						SetControlEnabled(startButton8, true);
						ClickButton(startButton8);
						SetControlEnabled(startButton8, false);
					}
					else
					{
						// Retries are used up, so the counter and all progress labels are reset
						// before the button is re-enabled.
						if (isBusy)
						{
							SetControlEnabled(startButton8, true);
							logText = ConcatThreeStrings(logText, Module.bs<string>(28805542u), GetNewLine());
							ClickButton(ToolButtonTwelve);
						}
						else
						{
							ShowMessageWithDefaultButton(Module.bt<string>(3204460088u), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
						TimeoutMs = 0;
						SetProgressValue(progressBar2, 0);
						SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
						SetControlText(speedLabel2, Module.bu<string>(3038667837u));
						SetControlText(percentLabel2, Module.bu<string>(2562652918u));
						SetControlText(messageLabel, "");
						SetControlEnabled(startButton8, true);
					}
				}
				else
				{
					// The archive is handled on a BackgroundWorker so the form stays responsive;
					// OnSecondExtractCompleted handles the end of that work.
					SetControlText(statusLabel, Module.bt<string>(789996197u));
					BackgroundWorker backgroundWorker = CreateBackgroundWorker();
					AddDoWorkHandler(backgroundWorker, ExtractSecondArchive);
					AddRunWorkerCompletedHandler(backgroundWorker, OnSecondExtractCompleted);
					RunWorkerAsync(backgroundWorker);
				}
			}
			else if (!IsInternetAvailable())
			{
				// A cancelled download with no connection: the partial file is removed, and the
				// labels are reset only when that file was found.
				ShowMessage(Module.bw<string>(1770887436u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1660660680u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(985005157u), fileName));
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bu<string>(542910478u));
					SetControlText(speedLabel2, Module.bu<string>(3038667837u));
					SetControlText(percentLabel2, Module.bu<string>(2562652918u));
				}
				SetControlEnabled(startButton8, true);
			}
			else if (IsInternetAvailable())
			{
				// A cancelled download while the connection is up: the partial file is deleted,
				// the whole display is reset, and ResetRecordingState runs when isBusy is set.
				ShowMessage(Module.bw<string>(3444269899u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(985005157u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(985005157u), fileName));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
				SetControlText(speedLabel2, Module.bw<string>(933747176u));
				SetControlText(percentLabel2, Module.bt<string>(1241430882u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetRecordingState();
				}
				SetControlEnabled(startButton8, true);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(startButton8, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(28805542u), GetNewLine());
				ClickButton(ToolButtonTwelve);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			SetControlEnabled(startButton8, true);
		}
	}

	/// <summary>
	/// Creates a new DownloadOptions instance and passes it to ShowControl.
	/// </summary>
	private void OpenOptions(object sender, EventArgs e)
	{
		ShowControl(new DownloadOptions());
	}
}
