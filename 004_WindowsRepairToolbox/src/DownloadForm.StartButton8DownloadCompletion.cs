/*
 * Handles the end of an asynchronous download. It sorts the outcome into cancelled, complete or
 * size mismatch, and the catch block handles anything thrown along the way. A cancelled download
 * is split by whether the internet is reachable. A file whose length equals totalBytes is handed
 * to a BackgroundWorker. On a mismatch, startButton8Retries counts retries across calls and is reset to 0
 * whenever the download finally fails. When isBusy is set, failures are written to logText and
 * stopButton is clicked instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnStartButton8DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			// The client is dropped first, so every branch below leaves no download object behind.
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.bo<string>(1467175315u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3023894687u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3023894687u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.br<string>(3798316593u));
					SetControlText(speedLabel2, Module.bq<string>(1867163510u));
					SetControlText(percentLabel2, Module.bn<string>(2861317474u));
					SetControlText(messageLabel, "");
					// Only when isBusy is set is the form returned to its idle state.
					if (isBusy)
					{
						ShowIdleState();
					}
					SetControlEnabled(startButton8, true);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3879227910u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3023894687u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.bo<string>(278914302u));
					SetControlText(speedLabel2, Module.bn<string>(67114927u));
					SetControlText(percentLabel2, Module.bp<string>(1649964981u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ShowIdleState();
					}
					SetControlEnabled(startButton8, true);
				}
			}
			else if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(3058178718u)))) == totalBytes)
			{
				// The status text is shown only when isBusy is off.
				if (!isBusy)
				{
					SetControlText(statusLabel2, Module.bo<string>(3765270276u));
				}
				// The worker gets its DoWork and RunWorkerCompleted handlers before RunWorkerAsync,
				// so none of its events is missed.
				startButton8Retries = 0;
				BackgroundWorker backgroundWorker = CreateBackgroundWorker();
				AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(RunBackgroundWork));
				AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnStartButton8Unpacked));
				RunWorkerAsync(backgroundWorker);
			}
			else if (startButton8Retries < 2)
			{
				// With startButton8Retries starting at 0, the first mismatch makes it 1 and the second makes
				// it 2, so two retries are made. A third mismatch fails this test and falls
				// through to the final failure branch.
				startButton8Retries++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(88383520u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(88383520u)), true);
				}
				SetControlText(messageLabel, Module.bp<string>(3839411554u));
				SetControlEnabled(startButton8, true);
				// The button is enabled only for this programmatic click, then disabled so it
				// cannot be pressed again while the retry runs.
				ClickButton(startButton8);
				if (IsDownloading())
				{
					SetControlEnabled(startButton8, false);
				}
			}
			else
			{
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(61840769u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(61840769u)), true);
				}
				if (!isBusy)
				{
					ShowMessageBox(Module.bn<string>(995374915u), Module.bp<string>(561600378u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetControlEnabled(startButton8, true);
					SetControlText(messageLabel, "");
					// The failure line and a newline are appended to logText, and clicking
					// stopButton ends the batch run.
					logText = ConcatThreeStrings(logText, Module.bq<string>(3291159328u), GetNewLine());
					ClickButton(stopButton);
				}
				// Resetting the counter gives the next download its full two retries.
				startButton8Retries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.bq<string>(124780922u));
				SetControlText(speedLabel2, Module.bn<string>(67114927u));
				SetControlText(percentLabel2, Module.br<string>(2712800484u));
				SetControlText(messageLabel, "");
				SetControlEnabled(startButton8, true);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			// Like the failure branch above, the message box is shown only when isBusy is off, and
			// a batch run logs and stops instead.
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				startButton8Retries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.bp<string>(2680720866u));
				SetControlText(speedLabel2, Module.bn<string>(67114927u));
				SetControlText(percentLabel2, Module.bn<string>(2861317474u));
				SetControlText(messageLabel, "");
				SetControlEnabled(startButton8, true);
			}
			else
			{
				SetControlEnabled(startButton8, true);
				logText = ConcatThreeStrings(logText, Module.bn<string>(2658716877u), GetNewLine());
				ClickButton(stopButton);
			}
		}
	}
}
