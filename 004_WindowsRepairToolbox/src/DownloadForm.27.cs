/*
 * Downloads a package into the application's startup folder with a WebClient and then hands it to
 * a background extraction step, reporting progress on the form. The start handler prepares the
 * working folder, decides whether to reuse an existing copy or launch it, and starts an
 * asynchronous download. The progress handler updates the labels and records the expected byte
 * count in totalBytes. The completion handler compares the saved file's size against that count to
 * start extraction, retry or reset the interface. The isBusy2 flag switches every handler between
 * an unattended mode, which appends to logText and clicks buttons, and an interactive mode, which
 * shows message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs after an asynchronous download ends, whether it completed, was cancelled or failed.
	/// </summary>
	private void OnDownloadCompleted30(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Resets the stopwatch so the next download's speed readout starts from zero elapsed
			// time.
			ResetStopwatch(stopwatch);
			webClient = null;
			// A cancelled download removes any partial file and resets the progress widgets. The
			// message and its icon differ depending on whether the internet is reachable.
			if (IsAsyncCancelled(e))
			{
				if (!CanReachInternet())
				{
					ShowMessage(Module.bt<string>(3871728321u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(3492195357u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bu<string>(3492195357u)));
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bs<string>(360872741u));
					SetControlText(speedLabel, Module.bs<string>(42642713u));
					SetControlText(percentLabel, Module.bv<string>(3663837993u));
					SetControlText(messageLabel, "");
					if (isBusy2)
					{
						ResetInterface();
					}
					SetControlEnabled(actionButton3, true);
				}
				else if (CanReachInternet())
				{
					ShowMessage(Module.bv<string>(3242045647u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(3492195357u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bt<string>(3796217254u)));
					}
					SetProgressBarValue(progressBar, 0);
					SetControlText(statusLabel, Module.bu<string>(2946147615u));
					SetControlText(speedLabel, Module.bt<string>(2239868836u));
					SetControlText(percentLabel, Module.bt<string>(1729317903u));
					SetControlText(messageLabel, "");
					if (isBusy2)
					{
						ResetInterface();
					}
					SetControlEnabled(actionButton3, true);
				}
				return;
			}
			// totalBytes is written only by the progress handler, so if no progress event fired
			// this compares against the value left from an earlier download.
			if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bs<string>(2889180927u)))) == totalBytes)
			{
				if (!isBusy2)
				{
					SetControlText(statusLabel2, Module.bt<string>(4202158802u));
				}
				// Extraction runs on a BackgroundWorker so the UI thread stays responsive, and
				// OnCompressCompleted3 takes over when it finishes.
				BackgroundWorker backgroundWorker = CreateWorker();
				AddDoWorkHandler(backgroundWorker, DoExtractWork);
				AddWorkerCompletedHandler(backgroundWorker, OnCompressCompleted3);
				StartWorker(backgroundWorker);
			}
			else if (retryCount34 < 2)
			{
				retryCount34++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(1033074147u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(2352695382u)), true);
				}
				SetControlText(messageLabel, Module.bv<string>(2599711599u));
				// The action button is enabled only around the simulated click and disabled again
				// afterwards.
				SetControlEnabled(actionButton3, true);
				ClickButton(actionButton3);
				SetControlEnabled(actionButton3, false);
			}
			else
			{
				// Only unattended mode with the target folder missing logs the failure and clicks
				// the cancel button. Every other case shows an error box.
				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bv<string>(2352695382u))) && isBusy2)
				{
					SetControlEnabled(actionButton3, true);
					SetControlText(messageLabel, "");
					logText = ConcatThreeStrings(logText, Module.bw<string>(3481637767u), GetNewLine());
					ClickButton(cancelButton14);
				}
				else
				{
					ShowMessage(Module.bw<string>(2643726270u), Module.bs<string>(3446774688u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				retryCount34 = 0;
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bt<string>(2800523112u));
				SetControlText(speedLabel, Module.bu<string>(478830171u));
				SetControlText(percentLabel, Module.bt<string>(1729317903u));
				SetControlText(messageLabel, "");
				SetControlEnabled(actionButton3, true);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(actionButton3, true);
				logText = ConcatThreeStrings(logText, Module.bu<string>(2120472348u), GetNewLine());
				ClickButton(cancelButton14);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount34 = 0;
				SetProgressBarValue(progressBar, 0);
				SetControlText(statusLabel, Module.bw<string>(3136968198u));
				SetControlText(speedLabel, Module.bw<string>(3638864962u));
				SetControlText(percentLabel, Module.bv<string>(3663837993u));
				SetControlText(messageLabel, "");
				SetControlEnabled(actionButton3, true);
			}
		}
	}

	/// <summary>
	/// Starts or reuses the download and refuses to run while a client is already active.
	/// </summary>
	private void OnStartClick4(object sender, EventArgs e)
	{
		try
		{
			if (IsClientActive())
			{
				ShowMessage(Module.bs<string>(2112275977u), Module.bs<string>(2987977595u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			PrepareDownload();
			// In unattended mode, a pending install only resets the interface and clears the flag.
			// If that reset throws, the error is shown and setup continues.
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
			LoadGlobalSetting(Module.bs<string>(1649048727u));
			if (isBusy2 && StringsEqual(installPath, Module.bw<string>(386617025u)))
			{
				ClickButton(closeButton4);
				return;
			}
			// The cancel button is disabled while setup runs and re-enabled on the exit paths
			// below.
			SetControlEnabled(cancelButton14, false);
			LoadSettingsFromXml(Module.bs<string>(1649048727u));
			// When the working folder is missing, it is created, the close button is clicked, and
			// control still falls through to start the download.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(5874011u))))
			{
				CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(2334408799u)));
				ClickButton(closeButton4);
			}
			else
			{
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bs<string>(2452468200u))))
				{
					// If the remote file is not larger than the local copy, the existing copy is
					// used: unattended mode closes, and interactive mode launches the executable.
					if (!IsRemoteSizeLarger(ConcatStrings(GetStartupPath(), Module.bu<string>(2578419712u)), downloadUrl))
					{
						SetControlEnabled(cancelButton14, true);
						if (isBusy2)
						{
							ClickButton(closeButton4);
						}
						else
						{
							LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(3195606095u)), Module.bv<string>(4057048643u));
						}
						return;
					}
					// Unattended or paused runs wipe and recreate the folder without asking.
					if (isBusy2 || isPaused)
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(5874011u)), true);
						CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bt<string>(2423134073u)));
					}
					else
					{
						// Yes replaces the copy, No launches the existing one, and Cancel or
						// closing the box aborts.
						DialogResult dialogResult = ShowMessage(ConcatFourStrings(Module.bv<string>(2034126694u), GetNewLine(), GetNewLine(), Module.bv<string>(1570564510u)), Module.bv<string>(404415395u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (dialogResult == DialogResult.No)
						{
							SetControlEnabled(cancelButton14, true);
							LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(3804376778u)), Module.bt<string>(1793970405u));
							return;
						}
						if (dialogResult != DialogResult.Yes)
						{
							SetControlEnabled(cancelButton14, true);
							return;
						}
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(2334408799u)), true);
						CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(2334408799u)));
					}
				}
				else
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(569049632u)), true);
					CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(2334408799u)));
				}
				// A failed pre-download check stops here, before any WebClient is created.
				if (!TryDownloadFile(downloadUrl))
				{
					if (isBusy2)
					{
						SetControlEnabled(cancelButton14, true);
						logText = ConcatThreeStrings(logText, Module.bt<string>(1003092334u), GetNewLine());
						ClickButton(closeButton4);
					}
					else
					{
						ShowMessageWithOptions(ConcatFourStrings(Module.bv<string>(4157379272u), GetNewLine(), GetNewLine(), Module.bw<string>(1573588302u)), Module.bu<string>(1940329112u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(4146508360u));
						SetControlEnabled(cancelButton14, true);
					}
					return;
				}
			}
			// The client is stored in webClient so the other handlers can see it. The download
			// handlers are attached and the stopwatch started before the asynchronous download
			// begins.
			using (WebClient client = webClient = CreateWebClient())
			{
				AddDownloadFileCompletedHandler(webClient, OnDownloadWorkCompleted);
				AddDownloadProgressChangedHandler(webClient, OnDownloadProgressChanged30);
				StartStopwatch(stopwatch);
				DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bu<string>(2669674074u)));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(cancelButton14, true);
				logText = ConcatThreeStrings(logText, Module.bv<string>(2522667763u), GetNewLine());
				ClickButton(closeButton4);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// The cancel button is re-enabled in both the unattended and the interactive error
			// branches.
			SetControlEnabled(cancelButton14, true);
		}
	}

	private void OnDownloadProgressChanged30(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received divided by 1024 and by elapsed seconds. For example, 2,097,152
		// bytes after 4 s gives 512 KB/s.
		speedLabel.Text = string.Format(Module.bv<string>(3050085641u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(990786988u)));
		progressBar.Value = e.ProgressPercentage;
		// Stored for the completion handler's size comparison.
		totalBytes = e.TotalBytesToReceive;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bu<string>(3859381169u);
		// Both sizes are shown in mebibytes. For example, 5,242,880 bytes becomes 5.
		statusLabel.Text = string.Format(Module.bw<string>(96742812u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bt<string>(417742439u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bs<string>(1831264018u)));
	}
}
