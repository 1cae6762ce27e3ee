/*
 * Handles the end of a download. A cancelled download resets the progress display, and the user is
 * told whether the connection was lost. A finished download counts as complete only if the saved
 * file's length matches totalBytes. A complete file starts a background worker that runs
 * UnpackLogOffButtonArchive and then OnLogOffButtonUnpacked. An incomplete file is retried through
 * LogOffButton, with the count kept in LogOffButtonRetries. When isBusy is set, failures are appended to
 * logText and handed on by clicking cancelButton11 instead of being shown in a message box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnLogOffButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			// Cleared first, so every path below, including the early returns, leaves no client
			// reference behind.
			webClient = null;
			if (IsCancelled(e))
			{
				// Both branches reset the same controls; only the message, its icon and the label
				// texts depend on connectivity.
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.bp<string>(2930243915u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2668468951u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(1221667532u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.bq<string>(124780922u));
					SetControlText(speedLabel2, Module.bo<string>(2502149522u));
					SetControlText(percentLabel2, Module.bn<string>(2861317474u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ShowIdleState();
					}
					SetControlEnabled(LogOffButton, true);
				}
				else
				{
					ShowMessageBox(Module.bp<string>(3008729859u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2668468951u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(1221667532u)));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.br<string>(3798316593u));
					SetControlText(speedLabel2, Module.br<string>(2350961781u));
					SetControlText(percentLabel2, Module.bp<string>(1649964981u));
					SetControlText(messageLabel, "");
					if (isBusy)
					{
						ShowIdleState();
					}
					SetControlEnabled(LogOffButton, true);
				}
				return;
			}

			// The file counts as complete only when its byte length equals totalBytes exactly; a
			// shorter or longer file goes to the retry path.
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bo<string>(3035716615u)))) == totalBytes)
			{
				if (!isBusy)
				{
					SetControlText(statusLabel2, Module.bq<string>(4075636332u));
				}
				LogOffButtonRetries = 0;
				BackgroundWorker backgroundWorker = CreateBackgroundWorker();
				// The DoWork delegate is built once and kept in HandlerCache, so later completions
				// reuse the same handler.
				AddDoWorkHandler(backgroundWorker, DownloadForm.HandlerCache.CachedUnpackLogOffButtonArchive ?? (DownloadForm.HandlerCache.CachedUnpackLogOffButtonArchive = new DoWorkEventHandler(DownloadForm.HandlerCache.Instance.UnpackLogOffButtonArchive)));
				AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnLogOffButtonUnpacked));
				RunWorkerAsync(backgroundWorker);
				return;
			}

			// LogOffButtonRetries counts retries: from 0 it goes to 1, then to 2, so a file gets two
			// retries before the failure path below resets it.
			if (LogOffButtonRetries < 2)
			{
				LogOffButtonRetries++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2651292471u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2651292471u)), true);
				}
				SetControlText(messageLabel, Module.bo<string>(2455251840u));
				SetControlEnabled(LogOffButton, true);
				// The button is enabled only for this click, which restarts the download, and is
				// disabled again straight afterward.
				ClickButton(LogOffButton);
				if (IsDownloading())
				{
					SetControlEnabled(LogOffButton, false);
				}
				return;
			}

			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(54036853u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(78930812u)), true);
			}
			if (isBusy)
			{
				SetControlEnabled(LogOffButton, true);
				SetControlText(messageLabel, "");
				logText = ConcatThreeStrings(logText, Module.bo<string>(2732710327u), GetNewLine());
				ClickButton(cancelButton11);
			}
			else
			{
				ShowMessageBox(Module.bo<string>(4119372166u), Module.bo<string>(4080762198u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// Reset so that the next download starts with its own two retries.
			LogOffButtonRetries = 0;
			SetProgressValue(progressBar2, 0);
			SetControlText(statusLabel, Module.bq<string>(124780922u));
			SetControlText(speedLabel2, Module.bq<string>(1867163510u));
			SetControlText(percentLabel2, Module.br<string>(2712800484u));
			SetControlText(messageLabel, "");
			SetControlEnabled(LogOffButton, true);
		}
		catch (Exception ex)
		{
			// Also cleared here, because the exception may come before the assignment at the top
			// of the try block.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(LogOffButton, true);
				logText = ConcatThreeStrings(logText, Module.bn<string>(2979235324u), GetNewLine());
				ClickButton(cancelButton11);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				LogOffButtonRetries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.bp<string>(2680720866u));
				SetControlText(speedLabel2, Module.bq<string>(1867163510u));
				SetControlText(percentLabel2, Module.br<string>(2712800484u));
				SetControlText(messageLabel, "");
				SetControlEnabled(LogOffButton, true);
			}
		}
	}
}
