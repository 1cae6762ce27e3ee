/*
 * Downloads a file with a WebClient to a path built from the startup path and fileName, shows
 * speed, size and percent while it runs, and afterwards launches it, retries or reports failure.
 * The start handler checks preconditions, handles a local copy already on disk, then starts the
 * asynchronous transfer. The progress handler fills the labels and stores the expected size in
 * totalBytes, which DownloadCompleted2 compares with the file on disk. The isBusy2 flag switches
 * between interactive message boxes and a batch mode that appends to logText and moves on by
 * clicking startButton or cancelButton18.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs when a transfer ends, whether finished, cancelled or failed. It first puts the form
	/// back into an idle state, then checks the file and picks the next step.
	/// </summary>
	private void DownloadCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Clearing the client reference marks that no transfer is running before any branch
			// below runs. The catch block clears it again for the same reason.
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressBarValue(progressBar2, 0);
			SetControlEnabled(launchButton, true);
			// A cancelled transfer gets one of two messages, depending on whether the internet is
			// reachable. In both cases the partial file is deleted, and in batch mode the
			// interface is reset.
			if (IsAsyncCancelled(e) && !CanReachInternet())
			{
				ShowMessage(Module.bt<string>(3871728321u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2722099339u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName));
				}

				if (isBusy2)
				{
					ResetInterface();
				}
			}
			else if (IsAsyncCancelled(e) && CanReachInternet())
			{
				ShowMessage(Module.bw<string>(502010187u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName));
				}

				if (isBusy2)
				{
					ResetInterface();
				}
			}

			SetControlText(sizeLabel, Module.bu<string>(2946147615u));
			SetControlText(speedLabel2, Module.bv<string>(2992627556u));
			SetControlText(percentLabel2, Module.bs<string>(718597002u));
			if (!isBusy2)
			{
				SetControlText(statusGroup, Module.bv<string>(2545954556u));
			}
			else
			{
				SetControlText(statusGroup, Module.bv<string>(3712300133u));
			}

			// A cancelled transfer stops here, after the labels are reset, so the size check and
			// launch below run only for transfers that ended on their own.
			if (IsAsyncCancelled(e))
			{
				return;
			}

			// totalBytes comes from the last progress event. A negative value, which WebClient
			// reports as -1 when no length is known, skips the check. A file on disk whose size
			// differs from it counts as a broken download.
			if (totalBytes >= 0 && GetFileSize(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName))) != totalBytes)
			{
				// The counter starts at 0. The first two mismatches raise it to 1 and 2 and retry,
				// and the third gives up, so a file gets at most three attempts before the counter
				// goes back to 0.
				if (retryCount40 >= 2)
				{
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2722099339u), fileName));
					}

					if (!isBusy2)
					{
						ShowMessage(Module.bw<string>(2643726270u), Module.bu<string>(1940329112u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					else
					{
						// In batch mode the failure is only logged, and the next step is triggered
						// through startButton instead of a message box.
						SetControlEnabled(launchButton, true);
						SetControlText(statusGroup, Module.bs<string>(459547238u));
						logText = ConcatThreeStrings(logText, Module.bv<string>(2026429917u), GetNewLine());
						ClickButton(startButton);
					}

					retryCount40 = 0;
					SetProgressBarValue(progressBar2, 0);
					SetControlEnabled(launchButton, true);
					SetControlText(sizeLabel, Module.bu<string>(2946147615u));
					SetControlText(speedLabel2, Module.bv<string>(2992627556u));
					SetControlText(percentLabel2, Module.bw<string>(251061805u));
					if (isBusy2)
					{
						SetControlText(statusGroup, Module.bw<string>(2177861089u));
					}
					else
					{
						SetControlText(statusGroup, Module.bt<string>(2123142972u));
					}
				}
				else
				{
					// The broken file is deleted before the retry, so the next attempt does not
					// find a stale copy.
					retryCount40++;
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), fileName));
					}

					SetControlText(statusGroup, Module.bw<string>(3035990460u));
					// launchButton is enabled only for the programmatic click and disabled right
					// after it, so the user cannot press it while the retry runs.
					SetControlEnabled(launchButton, true);
					ClickButton(launchButton);
					SetControlEnabled(launchButton, false);
				}
			}
			else if (isBusy2)
			{
				ClickButton(startButton);
			}
			else
			{
				LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bu<string>(3583203314u)), fileName);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount40 = 0;
				SetProgressBarValue(progressBar2, 0);
				SetControlEnabled(launchButton, true);
				SetControlText(sizeLabel, Module.bt<string>(2800523112u));
				SetControlText(speedLabel2, Module.bw<string>(3638864962u));
				SetControlText(percentLabel2, Module.bu<string>(4042727670u));
				SetControlText(statusGroup, Module.bu<string>(386097379u));
			}
			else
			{
				SetControlEnabled(launchButton, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(3477042094u), GetNewLine());
				ClickButton(startButton);
			}
		}
	}

	/// <summary>
	/// Checks preconditions, loads the settings for 64-bit or other systems, deals with any local
	/// copy, then starts the asynchronous transfer. startButton stays disabled from its disable
	/// step until some branch enables it again.
	/// </summary>
	private void StartButtonClick2(object sender, EventArgs e)
	{
		try
		{
			// Nothing starts while IsClientActive reports a client in use.
			if (IsClientActive())
			{
				ShowMessage(Module.bu<string>(2672088843u), Module.bv<string>(1573162846u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			ajd();
			// In batch mode a pending install flag is used up here: the interface is reset and
			// nothing is downloaded. If the reset throws, the error is shown and the method goes
			// on with a normal start.
			if (isBusy2 && isInstallPending)
			{
				try
				{
					ResetInterface();
					isInstallPending = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}

			LoadGlobalSetting(Module.bw<string>(3118204425u));
			// In batch mode this item is skipped through cancelButton18 when installPath matches
			// the configured value.
			if (isBusy2 && StringsEqual(installPath, Module.bs<string>(1925508358u)))
			{
				ClickButton(cancelButton18);
				return;
			}

			SetControlEnabled(startButton, false);
			// Both branches follow the same steps and differ only in their settings key and path
			// strings.
			if (Is64BitOs())
			{
				LoadSettingsFromXml(Module.bt<string>(2966011257u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), fileName)))
				{
					// When the server copy is not larger than the local file, the local file is
					// reused. It is launched in interactive mode, or skipped through
					// cancelButton18 in batch mode.
					if (!IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2722099339u), fileName), downloadUrl))
					{
						SetControlEnabled(startButton, true);
						if (isBusy2)
						{
							ClickButton(cancelButton18);
							return;
						}

						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(623187467u)), fileName);
						return;
					}

					// Only an interactive, unpaused run asks the user. No launches the existing
					// file, Cancel or closing the dialog changes nothing, and Yes deletes the file
					// and goes on to download. In batch or paused mode the download goes ahead
					// with no prompt and no delete.
					if (!isBusy2 && !isPaused)
					{
						DialogResult answer = ShowMessage(ConcatFourStrings(Module.bt<string>(1388740962u), GetNewLine(), GetNewLine(), Module.bu<string>(1303076289u)), Module.bw<string>(164527399u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(startButton, true);
							LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(3000835134u)), fileName);
							return;
						}

						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(startButton, true);
							return;
						}

						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1024483665u), fileName));
					}
				}
			}
			else
			{
				LoadSettingsFromXml(Module.bw<string>(3894119831u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1024483665u), fileName)))
				{
					if (!IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662u), fileName), downloadUrl))
					{
						SetControlEnabled(startButton, true);
						if (isBusy2)
						{
							ClickButton(cancelButton18);
							return;
						}

						LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(3560810797u)), fileName);
						return;
					}

					if (!isBusy2 && !isPaused)
					{
						DialogResult answer = ShowMessage(ConcatFourStrings(Module.bu<string>(3128952025u), GetNewLine(), GetNewLine(), Module.bu<string>(1303076289u)), Module.bv<string>(404415395u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(startButton, true);
							LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(2852826665u)), fileName);
							return;
						}

						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(startButton, true);
							return;
						}

						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName));
					}
				}
			}

			// TryDownloadFile is checked before any folder or client is created. On failure,
			// interactive mode shows a message with options, and batch mode logs the failure and
			// cancels the item.
			if (!TryDownloadFile(downloadUrl))
			{
				if (!isBusy2)
				{
					ShowMessageWithOptions(ConcatFourStrings(Module.bv<string>(4157379272u), GetNewLine(), GetNewLine(), Module.bt<string>(3541297840u)), Module.bw<string>(3031670019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bs<string>(574954328u));
					SetControlEnabled(startButton, true);
					return;
				}

				SetControlEnabled(startButton, true);
				logText = ConcatThreeStrings(logText, Module.bv<string>(1222016727u), GetNewLine());
				ClickButton(cancelButton18);
				return;
			}

			if (!DirectoryExists(installerPath))
			{
				CreateDirectoryPath(installerPath);
			}

			if (Is64BitOs())
			{
				LoadSettingsFromXml(Module.bt<string>(2966011257u));
				// The client is stored in the webClient field as well as the local variable. Both
				// handlers are attached before the transfer starts, so no event is missed. The
				// stopwatch starts just before the request, so speed is measured from that point.
				WebClient client = webClient = CreateWebClient();
				try
				{
					AddNameValue(GetWebClientHeaders(webClient), Module.bu<string>(1939343492u), Module.bw<string>(1588003726u));
					AddNameValue(GetWebClientHeaders(webClient), Module.bu<string>(2579011084u), requestHeaderValue);
					AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted31);
					AddDownloadProgressChangedHandler(webClient, DownloadProgressChanged);
					StartStopwatch(stopwatch);
					DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662u), fileName));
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
				LoadSettingsFromXml(Module.bs<string>(1529644412u));
				WebClient client = webClient = CreateWebClient();
				try
				{
					AddNameValue(GetWebClientHeaders(webClient), Module.bv<string>(3640256507u), Module.bu<string>(568606103u));
					AddNameValue(GetWebClientHeaders(webClient), Module.bs<string>(1539670684u), requestHeaderValue);
					AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted31);
					AddDownloadProgressChangedHandler(webClient, DownloadProgressChanged);
					StartStopwatch(stopwatch);
					DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), fileName));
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
		catch (Exception ex)
		{
			// In both modes startButton ends up enabled so the user can try again. Batch mode also
			// logs the error and cancels the item.
			webClient = null;
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetControlEnabled(startButton, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(1211414384u), GetNewLine());
				ClickButton(cancelButton18);
			}

			SetControlEnabled(startButton, true);
		}
	}

	private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received divided by elapsed seconds, shown in KB/s. For example,
		// 2,048,000 bytes after 4 s gives 2000 / 4 = 500. The division is done in double, so a
		// zero elapsed time yields infinity or NaN instead of throwing.
		speedLabel2.Text = string.Format(Module.bw<string>(4266235917u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bt<string>(3198834028u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bv<string>(43978638u);
		// Sizes are shown in MB; for example, 5,242,880 bytes / 1024 / 1024 = 5.
		sizeLabel.Text = string.Format(Module.bs<string>(3143678363u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bs<string>(1831264018u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bs<string>(1831264018u)));
		// Stored for the size check in DownloadCompleted2. It holds only the value from the most
		// recent progress event.
		totalBytes = e.TotalBytesToReceive;
	}
}
