/*
 * Download-completion, progress and start handlers for a form that fetches a file into a folder
 * under the application's startup path with a WebClient. BeginDownload3 starts the transfer and
 * registers UpdateProgress and HandleDownloadCompleted3. UpdateProgress records the expected size
 * in totalBytes. On completion, that size is compared with the file on disk to decide between
 * success, a retry and giving up. The fields isBusy, logText, MinimumValue, MaximumValue,
 * webClient and the stopwatch are shared between the handlers. When isBusy is set, failures go to
 * logText and control moves on by clicking another button instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler built like HandleDownloadCompleted3, but its retry counter is
	/// MinimumValue and its retries go through cancelButton4.
	/// </summary>
	private void ResetDownloadState(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.webClient = null;
			ResetStopwatch(this.stopwatch);
			SetProgressValue(this.progressBar, 0);
			SetControlEnabled(this.cancelButton4, true);
			// A cancelled transfer gets one of two messages, depending on whether the internet is
			// available. In both cases the partial file is deleted and busy-mode state is reset.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bv<string>(1441282047u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2750683493u), this.targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2750683493u), this.targetPath));
				}
				if (this.isBusy)
				{
					ResetRecordingState();
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bt<string>(346322648u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2630493398u), this.targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3292410178u), this.targetPath));
				}
				if (this.isBusy)
				{
					ResetRecordingState();
				}
			}
			SetControlText(this.bytesLabel, Module.bw<string>(1266035449u));
			SetControlText(this.speedLabel, Module.bt<string>(2046252179u));
			SetControlText(this.percentLabel, Module.bv<string>(3087092840u));
			SetControlText(this.statusGroup, Module.bs<string>(283604494u));
			// Success means the file on disk has the byte count last reported by UpdateProgress.
			// Anything else is a retry or a failure.
			if (!IsCancelled(e))
			{
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3292410178u), this.targetPath))) == this.totalBytes)
				{
					SetControlText(this.statusGroup, Module.bt<string>(2095396589u));
					if (this.isBusy)
					{
						// In busy mode the next step starts by clicking startButton2. Otherwise
						// the downloaded file is launched.
						ClickButton(this.startButton2);
					}
					else
					{
						LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(2405980988u)), this.targetPath);
					}
				}
				else if (this.MinimumValue >= 2)
				{
					if (this.isBusy)
					{
						SetControlEnabled(this.cancelButton4, true);
						this.logText = ConcatThreeStrings(this.logText, Module.bw<string>(1316227655u), GetNewLine());
						ClickButton(this.startButton2);
					}
					else
					{
						ShowMessageWithDefaultButton(Module.bu<string>(357327888u), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					this.MinimumValue = 0;
					SetProgressValue(this.progressBar, 0);
					SetControlEnabled(this.cancelButton4, true);
					SetControlText(this.bytesLabel, Module.bt<string>(1955965242u));
					SetControlText(this.speedLabel, Module.bs<string>(3939600832u));
					SetControlText(this.percentLabel, Module.bw<string>(4170348049u));
					SetControlText(this.statusGroup, Module.bs<string>(283604494u));
				}
				else
				{
					// The partial file is deleted before the retry. The button is enabled only
					// long enough to be clicked, then disabled again.
					this.MinimumValue++;
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3292410178u), this.targetPath)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(372696008u), this.targetPath));
					}
					SetControlText(this.statusGroup, Module.bv<string>(1506215294u));
					SetControlEnabled(this.cancelButton4, true);
					ClickButton(this.cancelButton4);
					SetControlEnabled(this.cancelButton4, false);
				}
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (this.isBusy)
			{
				SetControlEnabled(this.cancelButton4, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bu<string>(3047441516u), GetNewLine());
				ClickButton(this.startButton2);
				SetControlEnabled(this.cancelButton4, true);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
				SetControlEnabled(this.cancelButton4, true);
			}
		}
	}

	/// <summary>
	/// Speed is kilobytes per second over the stopwatch's elapsed time; 2,097,152 bytes after 4 s
	/// gives 2048 / 4 = 512. With zero elapsed time the double division yields infinity or NaN
	/// rather than throwing.
	/// </summary>
	private void UpdateProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format(Module.bv<string>(777579660u), (e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.bw<string>(4173042220u)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bv<string>(4063548201u);
		// Received and total sizes are shown in megabytes; 5,242,880 bytes is 5.
		this.bytesLabel.Text = string.Format(Module.bw<string>(1893890644u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bt<string>(421087313u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bv<string>(4236196385u)));
		// Saved so the completion handler can compare it with the length of the file written to
		// disk.
		this.totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Completion handler for the transfer started by BeginDownload3. A verified file chains
	/// straight into StartDownload4, and MaximumValue counts retries.
	/// </summary>
	private void HandleDownloadCompleted3(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.webClient = null;
			ResetStopwatch(this.stopwatch);
			SetProgressValue(this.progressBar, 0);
			SetControlEnabled(this.startButton2, true);
			// Cancellation is handled before the labels are reset. The partial file is removed so
			// a later run does not find a stale copy.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bu<string>(3178467489u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2750683493u), this.targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2750683493u), this.targetPath));
				}
				if (this.isBusy)
				{
					ResetRecordingState();
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bu<string>(4141330352u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2750683493u), this.targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2750683493u), this.targetPath));
				}
				if (this.isBusy)
				{
					ResetRecordingState();
				}
			}
			SetControlText(this.bytesLabel, Module.bt<string>(1955965242u));
			SetControlText(this.speedLabel, Module.bw<string>(933747176u));
			SetControlText(this.percentLabel, Module.bv<string>(3087092840u));
			SetControlText(this.statusGroup, Module.bu<string>(4289903683u));
			// A cancelled transfer skips verification entirely.
			if (!IsCancelled(e))
			{
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3292410178u), this.targetPath))) == this.totalBytes)
				{
					StartDownload4();
				}
				else if (this.MaximumValue >= 2)
				{
					if (this.isBusy)
					{
						SetControlEnabled(this.startButton2, true);
						this.logText = ConcatThreeStrings(this.logText, Module.bw<string>(1390568414u), GetNewLine());
						ClickButton(this.startButton6);
					}
					else
					{
						ShowMessageWithDefaultButton(Module.bt<string>(3204460088u), Module.bv<string>(4036657852u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					this.MaximumValue = 0;
					SetProgressValue(this.progressBar, 0);
					SetControlEnabled(this.startButton2, true);
					SetControlText(this.bytesLabel, Module.bt<string>(1955965242u));
					SetControlText(this.speedLabel, Module.bu<string>(3038667837u));
					SetControlText(this.percentLabel, Module.bt<string>(1241430882u));
					SetControlText(this.statusGroup, Module.bv<string>(1932182709u));
				}
				else
				{
					// Below the limit, the partial file is deleted and the download is
					// re-triggered by clicking startButton2 while it is briefly enabled.
					this.MaximumValue++;
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2750683493u), this.targetPath)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2630493398u), this.targetPath));
					}
					SetControlText(this.statusGroup, Module.bt<string>(2719644012u));
					SetControlEnabled(this.startButton2, true);
					ClickButton(this.startButton2);
					SetControlEnabled(this.startButton2, false);
				}
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (this.isBusy)
			{
				SetControlEnabled(this.startButton2, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bw<string>(1390568414u), GetNewLine());
				ClickButton(this.startButton6);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
				SetControlEnabled(this.startButton2, true);
			}
		}
	}

	/// <summary>
	/// The download is refused when either OS check returns true. In busy mode the refusal just
	/// passes control on by clicking startButton6.
	/// </summary>
	private void HandleStartClick3(object sender, EventArgs e)
	{
		if (IsWindowsXpOrLater() || IsWindowsVista())
		{
			if (this.isBusy)
			{
				ClickButton(this.startButton6);
			}
			else
			{
				ShowMessageWithDefaultButton(Module.bt<string>(2613834803u), Module.bs<string>(2122237598u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}
		else
		{
			BeginDownload3();
		}
	}

	/// <summary>
	/// Starts one asynchronous download unless a client is already held. The start button stays
	/// disabled until a completion or failure path re-enables it.
	/// </summary>
	private void BeginDownload3()
	{
		try
		{
			// Guard against starting a second transfer while one is running.
			if (HasWebClient())
			{
				ShowMessageWithDefaultButton(Module.bw<string>(1512041865u), Module.bt<string>(4287903332u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(this.startButton2, false);
			LoadConfigXml(Module.bw<string>(1722856687u));
			if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3292410178u), this.EmptyTextK)))
			{
				// If the file is already present: Yes deletes it and downloads again, No launches
				// the existing copy, and Cancel or closing the dialog stops with the button
				// re-enabled.
				DialogResult answer = ShowMessageWithDefaultButton(Module.bt<string>(4197616395u), Module.bw<string>(3726997666u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (answer == DialogResult.No)
				{
					SetControlEnabled(this.startButton2, true);
					LaunchProcess(ConcatText(GetStartupPath(), Module.bw<string>(73356420u)), this.EmptyTextK);
					return;
				}
				if (answer != DialogResult.Yes)
				{
					SetControlEnabled(this.startButton2, true);
					return;
				}
				DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3292410178u), this.EmptyTextK));
			}
			LoadConfigXml(Module.bw<string>(2116646564u));
			// The address in sourceUrl is checked through DownloadFile before any client is
			// created. On failure, busy mode logs and moves on, while interactive mode shows a
			// detailed error.
			if (!DownloadFile(this.sourceUrl))
			{
				if (this.isBusy)
				{
					SetControlEnabled(this.startButton2, true);
					this.logText = ConcatThreeStrings(this.logText, Module.bw<string>(1390568414u), GetNewLine());
					ClickButton(this.startButton6);
				}
				else
				{
					ShowMessageWithOptions(ConcatFourStrings(Module.bt<string>(2332635262u), GetNewLine(), GetNewLine(), Module.bs<string>(2927640104u)), Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bt<string>(1643961904u));
					SetControlEnabled(this.startButton2, true);
				}
				return;
			}
			// The target folder is created if missing so the asynchronous write has somewhere to
			// go.
			if (!DirectoryExists(defaultFolder))
			{
				CreateDirectory(defaultFolder);
			}
			WebClient client;
			this.webClient = (client = CreateWebClient());
			try
			{
				// The handlers are registered and the stopwatch started before DownloadFileAsync,
				// so the first progress event already has a running timer for the speed
				// calculation.
				AddDownloadFileCompletedHandler(this.webClient, HandleDownloadCompleted3);
				AddDownloadProgressHandler(this.webClient, UpdateProgress);
				StartStopwatch(this.stopwatch);
				DownloadFileAsync(this.webClient, CreateUri(this.sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1328168753u), this.targetPath));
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
			this.webClient = null;
			if (this.isBusy)
			{
				SetControlEnabled(this.startButton2, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bs<string>(1704954254u), GetNewLine());
				ClickButton(this.startButton6);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
				SetControlEnabled(this.startButton2, true);
			}
		}
	}
}
