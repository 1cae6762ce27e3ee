/*
 * Handles the end of a tool archive download. If the user cancelled, it shows a message that
 * depends on internet availability, deletes the partial file and resets the progress controls. If
 * the file's length matches totalBytes, a BackgroundWorker runs UnpackCloseButton4Archive and
 * OnCloseButton4Unpacked handles the result. If the length differs, the download is retried, and after
 * that the failure is reported, with isBusy choosing between logText and a message box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnCloseButton4DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			// Clearing webClient here means it is null on every path out of the try; the catch
			// clears it again in case ResetStopwatch threw first.
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1823060867u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2291011099u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.bp<string>(2680720866u));
					SetControlText(speedLabel2, Module.bo<string>(2502149522u));
					SetControlText(percentLabel2, Module.bp<string>(1649964981u));
					SetControlText(messageLabel, "");
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1823060867u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(739318u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.bp<string>(2680720866u));
					SetControlText(speedLabel2, Module.bq<string>(1867163510u));
					SetControlText(percentLabel2, Module.bq<string>(2505309687u));
					SetControlText(messageLabel, "");
				}
				// Only a busy run goes back to the idle display, but the close button is
				// re-enabled either way.
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(closeButton4, true);
				return;
			}

			// The test is exact equality, so a file that is shorter or longer than totalBytes both
			// count as a failed download.
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bo<string>(1823060867u)))) == totalBytes)
			{
				closeButton4Retries = 0;
				if (!isBusy)
				{
					SetControlText(statusLabel2, Module.bq<string>(4075636332u));
				}
				// Extraction runs off the UI thread, so this handler returns at once.
				BackgroundWorker backgroundWorker = CreateBackgroundWorker();
				AddDoWorkHandler(backgroundWorker, UnpackCloseButton4Archive);
				AddRunWorkerCompletedHandler(backgroundWorker, OnCloseButton4Unpacked);
				RunWorkerAsync(backgroundWorker);
				return;
			}

			// closeButton4Retries counts retries. At 0 or 1 it is raised and a retry runs, so at most two
			// retries happen. On the third mismatch it is 2, and the code falls through to the
			// failure path, which resets it.
			if (closeButton4Retries < 2)
			{
				closeButton4Retries++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(858862477u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3641616118u)), true);
				}
				SetControlText(messageLabel, Module.bp<string>(385564566u));
				SetControlEnabled(closeButton4, true);
				// The button is enabled only for the click that starts the retry.
				ClickButton(closeButton4);
				if (IsDownloading())
				{
					SetControlEnabled(closeButton4, false);
				}
				return;
			}

			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3008614958u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2206277882u)), true);
			}
			// A busy run logs the failure and clicks DonateButton instead of showing a dialog.
			if (isBusy)
			{
				SetControlEnabled(closeButton4, true);
				SetControlText(messageLabel, "");
				logText = ConcatThreeStrings(logText, Module.br<string>(2921867563u), GetNewLine());
				ClickButton(DonateButton);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			closeButton4Retries = 0;
			SetProgressValue(progressBar2, 0);
			SetControlText(statusLabel, Module.bo<string>(278914302u));
			SetControlText(speedLabel2, Module.br<string>(2350961781u));
			SetControlText(percentLabel2, Module.bp<string>(1649964981u));
			SetControlText(messageLabel, "");
			SetControlEnabled(closeButton4, true);
		}
		catch (Exception ex)
		{
			webClient = null;
			// A busy run leaves closeButton4Retries and the progress controls as they are.
			if (isBusy)
			{
				SetControlEnabled(closeButton4, true);
				logText = ConcatThreeStrings(logText, Module.bp<string>(4196457632u), GetNewLine());
				ClickButton(DonateButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				closeButton4Retries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.br<string>(3798316593u));
				SetControlText(speedLabel2, Module.br<string>(2350961781u));
				SetControlText(percentLabel2, Module.bp<string>(1649964981u));
				SetControlText(messageLabel, "");
				SetControlEnabled(closeButton4, true);
			}
		}
	}
}
