/*
 * Downloads a tool archive into a folder under the startup path, shows its progress and then
 * extracts it on a background worker. A click decides whether to reuse, replace or fetch the file.
 * It then starts an asynchronous WebClient download whose progress and completion handlers update
 * the labels. The completion handler checks the size, retries, and then extracts or resets. The
 * fields webClient, stopwatch, totalBytes and retryCount36 are shared across these calls. When
 * isBusy is set, failures are appended to logText and ToggleButton18 is clicked instead of showing
 * dialogs.
 */
using System;
using System.Drawing.Imaging;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using System.Net;
using System.Media;
using System.Management;

using Microsoft.Win32;
using Ionic.Zip;
using LibreHardwareMonitor;
using LibreHardwareMonitor.Hardware;

using AForge.Video;
using AForge.Video.DirectShow;

using Microsoft.VisualBasic;
using System.ComponentModel;

public partial class DownloadForm : Form
{
	private void OnActionButtonClick(object @as, EventArgs by)
	{
		DialogResult result;
		try
		{
			// Don't start a second download while one is running
			if (HasWebClient())
			{
				ShowMessageBox(Module.bo<string>(2416016932u), Module.bo<string>(233827514u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			InitializeDownload();
			// When isBusy and needsCleanup are both set, this click only resets the UI and clears
			// the flag. If that reset throws, the error is shown and the normal flow below still
			// runs.
			if (isBusy && needsCleanup)
			{
				try
				{
					ResetUi();

					needsCleanup = false;
					return;
				}
				catch (Exception integracionAPIexc1)
				{
					ShowMessageBox(GetExceptionMessage(integracionAPIexc1), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}

			LoadServerSetting(Module.br<string>(1062460199u));
			if (isBusy && StringEquals(installDirectory2, Module.bo<string>(3919553673u)))
			{
				ClickButton(ToggleButton18);
				return;
			}
			// ToggleButton26 stays disabled from here on. Each early return below turns it back
			// on, and a started download leaves it off until the completion handler runs.
			SetControlEnabled(ToggleButton26, false);
			LoadConfigFields(Module.br<string>(1062460199u));

			// Folder handling has five cases. A missing folder is created. A folder lacking
			// fileName is wiped and recreated. If the remote file is not newer, the existing copy
			// is launched. When busy or paused, the folder is replaced without asking. Otherwise
			// the user is asked.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(1577472534u))))
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2967328995u)));
			}
			else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1870032714u), fileName)))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2967328995u)), true);
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3340008944u)));
			}
			else if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1433675787u), fileName), downloadUrl))
			{
				SetControlEnabled(ToggleButton26, true);
				if (isBusy)
				{
					ClickButton(ToggleButton18);
					return;
				}
				LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(1853151340u)), fileName);
				return;
			}
			else if (isBusy || isPaused)
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1577472534u)), true);
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3340008944u)));
			}
			else
			{
				result = ShowMessageBox(ConcatFourStrings(Module.br<string>(1396951591u), GetNewLine(), GetNewLine(), Module.bo<string>(71867254u)), Module.bn<string>(2406666908u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				// Yes falls through to replace the folder and download. No launches the existing
				// copy. Cancel or closing the dialog returns with nothing changed.
				if (result == DialogResult.No)
				{
					SetControlEnabled(ToggleButton26, true);
					LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(3452347226u)), fileName);
					return;
				}
				if (result != DialogResult.Yes)
				{
					SetControlEnabled(ToggleButton26, true);
					return;
				}
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3340008944u)), true);
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1577472534u)));
			}

			// A false result here stops before any WebClient is created, so no handlers or
			// stopwatch are started.
			if (!DownloadFile(downloadUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(ToggleButton26, true);
					logText = ConcatThreeStrings(logText, Module.bo<string>(66966319u), GetNewLine());
					ClickButton(ToggleButton18);
					return;
				}
				ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(115948521u), GetNewLine(), GetNewLine(), Module.bp<string>(3625190506u)), Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bn<string>(323573078u));
				SetControlEnabled(ToggleButton26, true);
				return;
			}

			// The field webClient keeps the client while the download runs. The completion handler
			// and both catch blocks set it back to null.
			WebClient client = webClient = CreateWebClient();
			try
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted30));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged25));

				// The stopwatch is started before the download begins so that the progress handler
				// can divide bytes by elapsed seconds.
				StartStopwatch(stopwatch);

				StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bn<string>(2052776268u)));
			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}
		catch (Exception integracionAPIexc)
		{
			// Clearing the field means it does not keep pointing at a client whose start failed.
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(integracionAPIexc), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetControlEnabled(ToggleButton26, true);
				logText = ConcatThreeStrings(logText, Module.br<string>(752522057u), GetNewLine());
				ClickButton(ToggleButton18);
			}
			SetControlEnabled(ToggleButton26, true);
		}
	}

    private void OnDownloadProgressChanged25(object @as, DownloadProgressChangedEventArgs by)
    {
        // Speed is in kilobytes per second, for example 2,097,152 bytes after 4 s gives 2048 / 4 =
        // 512.
        double num = (double)GetBytesReceived(by) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds;
        speedLabel2.Text = string.Format(Module.bo<string>(3516039784u), num.ToString(Module.bp<string>(3671370869u)));
        progressBar2.Value = by.ProgressPercentage;
        percentLabel2.Text = by.ProgressPercentage.ToString() + Module.bp<string>(3338598073u);
        // Received and total sizes are shown in megabytes, so 5,242,880 bytes shows as 5.
        bytesLabel2.Text = string.Format(Module.bq<string>(1410975419u), ((double)by.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u)), ((double)by.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(3564130736u)));
        // The completion handler compares the saved file's length against this value to detect a
        // short download.
        totalBytes = by.TotalBytesToReceive;
    }

    private void OnDownloadCompleted30(object @as, AsyncCompletedEventArgs by)
	{
		try
		{
            // The stopwatch is reset first so the next attempt measures speed from zero.
            ResetStopwatch(stopwatch);
			webClient = null;

			if (!IsDownloadCancelled(by))
			{
				SetControlEnabled(ToggleButton26, true);
				// A file whose length differs from the last reported total is treated as
				// incomplete.
				if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bn<string>(2052776268u)))) != totalBytes)
				{
					// Incomplete download: retry up to two times
					if (retryCount36 < 2)
					{
						// Retry counting works like this. First failure: 0 becomes 1. Second
						// failure: 1 becomes 2. A third failure sees 2, skips the retry and resets
						// the count to 0 below.
						retryCount36++;
						if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2967328995u))))
						{
							DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2581244482u)), true);
						}
						SetControlText(messageLabel, Module.bq<string>(2917334454u));
						// The button is enabled only around the programmatic click so that the
						// click can take effect. It is then disabled again while the retried
						// download runs.
						SetControlEnabled(ToggleButton26, true);
						ClickButton(ToggleButton26);
						SetControlEnabled(ToggleButton26, false);
						return;
					}

					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2494377206u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2494377206u)), true);
					}
					if (!isBusy)
					{
						ShowMessageBox(Module.br<string>(1916564329u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					else
					{
						SetControlEnabled(ToggleButton26, true);
						SetControlText(messageLabel, "");
						logText = ConcatThreeStrings(logText, Module.bo<string>(66966319u), GetNewLine());
						ClickButton(ToggleButton18);
					}
					// Resetting the counter and the labels lets a later attempt start with a fresh
					// retry budget.
					retryCount36 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.br<string>(2422875169u));
					SetControlText(speedLabel2, Module.bq<string>(2276774881u));
					SetControlText(percentLabel2, Module.bn<string>(2462748266u));
					SetControlText(messageLabel, "");
					SetControlEnabled(ToggleButton26, true);
					return;
				}

				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bn<string>(1261658523u));
				}
				// Extraction runs on a BackgroundWorker so the form stays responsive.
				// OnInstallCompleted2 takes over when it finishes.
				BackgroundWorker bw = CreateWorker();
				AddDoWorkHandler(bw, new DoWorkEventHandler(HandlerCache.Instance.ExtractEntriesByName));
				AddRunWorkerCompletedHandler(bw, new RunWorkerCompletedEventHandler(OnInstallCompleted2));
				RunWorkerAsync(bw);
				return;
			}

			// When IsDownloadCancelled is true, the message depends on whether a connection is
			// available. In both cases the partial file is deleted and the progress display is
			// cleared.
			if (!IsInternetAvailable())
			{
				ShowMessageBox(Module.br<string>(2935836958u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(4094526463u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(2062878330u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.br<string>(2422875169u));
				SetControlText(speedLabel2, Module.bo<string>(2517493795u));
				SetControlText(percentLabel2, Module.bn<string>(2462748266u));
				SetControlText(messageLabel, "");
			}
			else
			{
				ShowMessageBox(Module.bq<string>(134962902u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2062878330u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(4094526463u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bp<string>(356957266u));
				SetControlText(speedLabel2, Module.bo<string>(2517493795u));
				SetControlText(percentLabel2, Module.bp<string>(3154865585u));
				SetControlText(messageLabel, "");
			}
			// Only in busy mode is the full UI reset after a cancelled download.
			if (isBusy)
			{
				ResetUi();
			}
			SetControlEnabled(ToggleButton26, true);
		}
		catch (Exception integracionAPIexc)
		{
			webClient = null;
            // Outside busy mode, an exception also clears the retry counter and the labels. In
            // busy mode it is logged and control passes to ToggleButton18.
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(integracionAPIexc), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount36 = 0;
				SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bp<string>(356957266u));
				SetControlText(speedLabel2, Module.br<string>(269765845u));
                SetControlText(percentLabel2, Module.bo<string>(714427400u));
				SetControlText(messageLabel, "");
                SetControlEnabled(ToggleButton26, true);
            }
            else
            {
				SetControlEnabled(ToggleButton26, true);
				logText = ConcatThreeStrings(logText, Module.bp<string>(904198874u), GetNewLine());
				ClickButton(ToggleButton18);
			}
		}
    }
}
