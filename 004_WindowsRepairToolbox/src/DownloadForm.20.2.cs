/*
 * Handles the end of an asynchronous download on this form. It first clears the timing state and
 * the client reference, then branches on whether the download was cancelled and whether the
 * internet is reachable. A cancelled download shows a message, deletes the file under the startup
 * path if it exists, and resets the progress controls; isBusy decides whether the form resets
 * itself or clicks its close button. A finished download is checked against totalBytes: a size
 * mismatch retries through ToggleButton32, and a match starts a BackgroundWorker whose completion
 * goes to OnExportCompleted.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

#pragma warning disable

public partial class DownloadForm : Form
{
	private void OnDownloadCompleted16(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			// The reference is also cleared in the catch block, so webClient is null after every
			// outcome of this handler.
			webClient = null;
			// The cancelled case is tested twice, once without and once with internet access, so
			// each case shows a different message and icon.
			if (IsDownloadCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.br<string>(2935836958u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(931590163u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3233824961u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
				SetControlText(speedLabel2, Module.bq<string>(2276774881u));
				SetControlText(percentLabel2, Module.bq<string>(1855218488u));
				SetControlText(messageLabel, "");
				// When not busy, the close button is clicked, the counters and labels are reset,
				// and the method returns early, so none of the later checks run.
				if (!isBusy)
				{
					ClickButton(closeButton2);
					SetControlEnabled(ToggleButton32, true);
					SetControlText(messageLabel, "");
					retryCount21 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.br<string>(2422875169u));
					SetControlText(speedLabel2, Module.bp<string>(3926238014u));
					SetControlText(percentLabel2, Module.bn<string>(2462748266u));
					SetControlText(messageLabel, "");
					SetControlEnabled(ToggleButton32, true);
					return;
				}
				ResetUi();
				SetControlText(percentLabel2, Module.bn<string>(2462748266u));
				SetControlText(percentLabel2, Module.bn<string>(2462748266u));
				logText = ConcatThreeStrings(logText, Module.bn<string>(1273615989u), GetNewLine());
			}
			if (IsDownloadCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.bp<string>(886434179u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3233824961u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(931590163u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
				SetControlText(speedLabel2, Module.bn<string>(992591537u));
				SetControlText(percentLabel2, Module.bq<string>(1855218488u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetUi();
				}
				SetControlEnabled(ToggleButton32, true);
			}
			if (!IsDownloadCancelled(e))
			{
				// The file on disk must match totalBytes exactly; any difference counts as a
				// failed download, even when it was not cancelled.
				if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(3898811310u)))) != totalBytes)
				{
					// retryCount21 starts at 0, so the mismatches seen at counts 0 and 1 each
					// retry, and the mismatch seen at count 2 goes to the else branch, which gives
					// two retries in all.
					if (retryCount21 < 2)
					{
						retryCount21++;
						if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(2524636648u))))
						{
							DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3833401362u)), true);
						}
						SetControlText(messageLabel, Module.bn<string>(62505721u));
						// The button is enabled only long enough to be clicked, which runs its
						// click handler, and is then disabled again.
						SetControlEnabled(ToggleButton32, true);
						ClickButton(ToggleButton32);
						SetControlEnabled(ToggleButton32, false);
					}
					else
					{
						if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(722975584u))))
						{
							DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3833401362u)), true);
						}
						if (!isBusy)
						{
							ShowMessageBox(Module.br<string>(1916564329u), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
						else
						{
							SetControlEnabled(ToggleButton32, true);
							SetControlText(messageLabel, "");
							logText = ConcatThreeStrings(logText, Module.bn<string>(1273615989u), GetNewLine());
							ClickButton(closeButton2);
						}
						// The count is reset here so that a later download gets two new retries.
						retryCount21 = 0;
						SetProgressValue(progressBar2, 0);
						SetControlText(bytesLabel2, Module.br<string>(2422875169u));
						SetControlText(speedLabel2, Module.bp<string>(3926238014u));
						SetControlText(percentLabel2, Module.bn<string>(2462748266u));
						SetControlText(messageLabel, "");
						SetControlEnabled(ToggleButton32, true);
					}
				}
				else
				{
					if (!isBusy)
					{
						SetControlText(statusLabel4, Module.br<string>(823132639u));
					}
					BackgroundWorker backgroundWorker = CreateWorker();
					// The DoWork delegate is stored in HandlerCache.BackgroundJobHandler15 on
					// first use and reused after that.
					AddDoWorkHandler(backgroundWorker, HandlerCache.BackgroundJobHandler15 ?? (HandlerCache.BackgroundJobHandler15 = new DoWorkEventHandler(HandlerCache.Instance.ArchiveFolderFiles)));
					AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnExportCompleted));
					RunWorkerAsync(backgroundWorker);
				}
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			// In busy mode no dialog is shown; a log line is added and the close button is clicked
			// instead.
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount21 = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
				SetControlText(speedLabel2, Module.bp<string>(3926238014u));
				SetControlText(percentLabel2, Module.bo<string>(714427400u));
				SetControlText(messageLabel, "");
				SetControlEnabled(ToggleButton32, true);
			}
			else
			{
				SetControlEnabled(ToggleButton32, true);
				logText = ConcatThreeStrings(logText, Module.bo<string>(908452983u), GetNewLine());
				ClickButton(closeButton2);
			}
		}
	}
}
