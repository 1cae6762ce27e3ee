public partial class DownloadForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Handles the eighth start button. It refuses to start while another download runs and honours
	/// a pending stop request. Then, on 64-bit and 32-bit systems separately, it prepares a folder
	/// under the startup path and either launches what is already there or downloads a new copy. It
	/// checks that downloadUrl2 answers and starts an asynchronous download that reports through
	/// the progress handler below. When isBusy is set, prompts are skipped, and problems are
	/// appended to logText before stopButton is clicked.
	/// </summary>
	private void OnStartButton8Click(object sender, System.EventArgs e)
	{
		try
		{
			// Only one download may run at a time, so a second request just gets a warning and
			// changes nothing.
			if (IsDownloading())
			{
				ShowMessageBox(Module.bn<string>(1509011126u), Module.bq<string>(3859934073u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return;
			}
			// When a stop was requested while busy, the form goes back to its idle state. Clearing
			// the flag lets the next click go through the normal path instead of stopping again.
			PauseDuringRunAll();
			if (isBusy && runAllStopRequested)
			{
				try
				{
					ShowIdleState();
					runAllStopRequested = false;
					return;
				}
				catch (System.Exception ex)
				{
					ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				}
			}
			// LoadGlobalSetting fills settingValue. When busy and that value matches, this step is
			// skipped by clicking stop rather than downloading.
			LoadGlobalSetting(Module.bn<string>(3966333737u));
			if (isBusy && StringEquals(settingValue, Module.br<string>(1203480874u)))
			{
				ClickButton(stopButton);
				return;
			}
			// The button is disabled so it cannot be clicked again during the checks and setup.
			// Every early return below turns it back on, and so does the catch block.
			SetControlEnabled(startButton8, false);
			if (Is64BitSystem())
			{
				LoadConfig(Module.bq<string>(3513292866u));
				// There are four cases. If the folder is missing, it is created and the download
				// follows. If the folder exists but the expected file is absent, the folder is
				// rebuilt empty. If the file exists and IsDownloadNeeded is false, the existing
				// copy is launched, or stop is clicked when busy. Otherwise a newer version
				// exists.
				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(61669310u))))
				{
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(88383520u)));
				}
				else if (!FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1633024477u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(88383520u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(61669310u)));
				}
				else if (!IsDownloadNeeded(ConcatStrings(GetStartupPath(), Module.bp<string>(1652684934u)), downloadUrl2))
				{
					SetControlEnabled(startButton8, true);
					if (isBusy)
					{
						ClickButton(stopButton);
						return;
					}
					LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(61669310u)), Module.bp<string>(1871357596u));
					return;
				}
				else if (isBusy || isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2383328827u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(88383520u)));
				}
				else
				{
					// Yes clears the folder and continues to the download. No launches the
					// existing copy. Cancel, or closing the box, only re-enables the button.
					System.Windows.Forms.DialogResult updateChoice = ShowMessageBox(ConcatFourStrings(Module.bq<string>(3343766244u), GetNewLine(), GetNewLine(), Module.bo<string>(2175379095u)), Module.bq<string>(1551306061u), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					if (updateChoice == System.Windows.Forms.DialogResult.No)
					{
						SetControlEnabled(startButton8, true);
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(2383328827u)), Module.bq<string>(1426798392u));
						return;
					}
					if (updateChoice != System.Windows.Forms.DialogResult.Yes)
					{
						SetControlEnabled(startButton8, true);
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(88383520u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(88383520u)));
				}
			}
			else
			{
				// Same decision sequence as the 64-bit branch, using the 32-bit config and paths.
				LoadConfig(Module.bn<string>(1473653846u));
				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(88383520u))))
				{
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2383328827u)));
				}
				else if (!FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3181745546u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(88383520u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2383328827u)));
				}
				else if (!IsDownloadNeeded(ConcatStrings(GetStartupPath(), Module.bn<string>(3181745546u)), downloadUrl2))
				{
					SetControlEnabled(startButton8, true);
					if (isBusy)
					{
						ClickButton(stopButton);
						return;
					}
					LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(2657589139u)), Module.br<string>(3636346654u));
					return;
				}
				else if (isBusy || isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(88383520u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(61669310u)));
				}
				else
				{
					System.Windows.Forms.DialogResult reinstallChoice = ShowMessageBox(ConcatFourStrings(Module.bq<string>(3343766244u), GetNewLine(), GetNewLine(), Module.bp<string>(1618207943u)), Module.br<string>(3624866450u), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					if (reinstallChoice == System.Windows.Forms.DialogResult.No)
					{
						SetControlEnabled(startButton8, true);
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(61840769u)), Module.br<string>(3636346654u));
						return;
					}
					if (reinstallChoice != System.Windows.Forms.DialogResult.Yes)
					{
						SetControlEnabled(startButton8, true);
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2657589139u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(61669310u)));
				}
			}
			// TryFetchContent runs before any WebClient exists, so an unreachable URL stops here.
			// A busy run logs it and clicks stop; otherwise an error box is shown and the button
			// is re-enabled.
			if (!Is64BitSystem())
			{
				LoadConfig(Module.br<string>(1512411576u));
				if (!TryFetchContent(downloadUrl2))
				{
					if (isBusy)
					{
						SetControlEnabled(startButton8, true);
						logText = ConcatThreeStrings(logText, Module.bn<string>(2658716877u), GetNewLine());
						ClickButton(stopButton);
						return;
					}
					ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(269881678u), GetNewLine(), GetNewLine(), Module.bp<string>(852853626u)), Module.bq<string>(2494976450u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, default(System.Windows.Forms.MessageBoxOptions), Module.bp<string>(668657955u));
					SetControlEnabled(startButton8, true);
					return;
				}
			}
			else
			{
				LoadConfig(Module.br<string>(3951088217u));
				if (!TryFetchContent(downloadUrl2))
				{
					if (isBusy)
					{
						SetControlEnabled(startButton8, true);
						logText = ConcatThreeStrings(logText, Module.bp<string>(3276851380u), GetNewLine());
						ClickButton(stopButton);
						return;
					}
					ShowMessageBoxFull(ConcatFourStrings(Module.br<string>(199502517u), GetNewLine(), GetNewLine(), Module.bp<string>(852853626u)), Module.bo<string>(4080762198u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, default(System.Windows.Forms.MessageBoxOptions), Module.bo<string>(326442580u));
					SetControlEnabled(startButton8, true);
					return;
				}
			}
			// The client is kept both in the local variable and in the webClient field.
			System.Net.WebClient client;
			if (!Is64BitSystem())
			{
				LoadConfig(Module.bq<string>(2531034803u));
				webClient = client = CreateWebClient();
				try
				{
					// Both handlers are attached before StartFileDownload, so completion and
					// progress events raised by the download reach this form.
					AddDownloadFileCompletedHandler(webClient, new System.ComponentModel.AsyncCompletedEventHandler(OnStartButton8DownloadCompleted));
					AddDownloadProgressHandler(webClient, new System.Net.DownloadProgressChangedEventHandler(OnStartButton8DownloadProgress));
					// The stopwatch starts just before the transfer, so the elapsed time used for
					// speed covers only the download.
					StartStopwatch(downloadTimer);
					StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.bn<string>(3023894687u)));
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
			}
			else
			{
				LoadConfig(Module.bn<string>(1996682515u));
				webClient = client = CreateWebClient();
				try
				{
					AddDownloadFileCompletedHandler(webClient, new System.ComponentModel.AsyncCompletedEventHandler(OnStartButton8DownloadCompleted));
					AddDownloadProgressHandler(webClient, new System.Net.DownloadProgressChangedEventHandler(OnStartButton8DownloadProgress));
					StartStopwatch(downloadTimer);
					StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatStrings(GetStartupPath(), Module.bp<string>(3058178718u)));
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
			}
		}
		catch (System.Exception ex)
		{
			// Any exception from the steps above gives the button back. The user sees the message
			// unless busy, in which case the failure text goes into logText and stop is clicked.
			SetControlEnabled(startButton8, true);
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			}
			else
			{
				logText = ConcatThreeStrings(logText, Module.bn<string>(2658716877u), GetNewLine());
				ClickButton(stopButton);
			}
		}
	}
	
	/// <summary>
	/// Runs for each progress event from the client started above and refreshes the speed, bar,
	/// percentage and size displays.
	/// </summary>
	private void OnStartButton8DownloadProgress(object sender, System.Net.DownloadProgressChangedEventArgs e)
	{
		// Speed in KiB per second is bytes received divided by 1024 and by elapsed seconds. For
		// example, 2,048,000 bytes after 4 seconds gives 2048000 / 1024 / 4 = 500.
		speedLabel2.Text = string.Format(Module.bo<string>(2275786637u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.br<string>(2346398003u)));
		// ProgressPercentage is a whole number and goes straight into the bar, so the bar's range
		// must cover the values the client reports.
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + Module.bn<string>(2701163688u);
		// Received and total sizes are shown in MiB. For example, 5,242,880 bytes / 1024 / 1024 =
		// 5 before formatting.
		statusLabel.Text = string.Format(Module.bp<string>(3695598232u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(818678890u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751u)));
		// totalBytes is overwritten on each event with the latest total the client reports.
		totalBytes = e.TotalBytesToReceive;
	}
}
