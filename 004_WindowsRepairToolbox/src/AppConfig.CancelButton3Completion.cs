/*
 * Finishes a component download once the web client reports completion. A cancelled download shows
 * a message, deletes the partial file from the startup folder and resets the progress display. A
 * finished download whose size differs from the expected byte count is retried; after two retries
 * it gives up, either by logging and clicking the cancel button when a batch is running (isBusy)
 * or by showing an error. A download of the right size starts a background worker that extracts it
 * and then reports back to OnCancelButton3UnzipCompleted.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	private void OnCancelButton3DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadStopwatch);
			webClient = null;
			// Cancellation is split on connectivity so that a lost connection gets its own error
			// message and a full reset, while a deliberate cancel only clears the file and the
			// byte label.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bm<string>(3720474935u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(807533470u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(2713638637u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bq<string>(536491620u));
				SetControlText(speedLabel2, Module.bm<string>(3354273200u));
				SetControlText(percentLabel2, Module.bo<string>(2442420873u));
				SetControlText(messageLabel, "");
				// The interface is reset only while a batch is running.
				if (isBusy)
				{
					ResetInterface();
				}
				SetEnabled(cancelButton3, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bo<string>(1049055031u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinStrings(GetStartupPath(), Module.bm<string>(3148487189u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.bm<string>(3148487189u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bp<string>(1182964755u));
				SetEnabled(cancelButton3, true);
			}
			// This is a separate check, not an else, so it runs after the cancellation branches
			// but is skipped for any cancelled download.
			if (!IsCancelled(e))
			{
				// The size check catches truncated downloads that still end without an error.
				if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bq<string>(1156486609u)))) != totalBytes)
				{
					// With the counter at 0, the first mismatch sets it to 1 and retries, the
					// second sets it to 2 and retries, and the third gives up and resets it.
					if (cancelButton3Retries >= 2)
					{
						if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(4197881528u))))
						{
							DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(4197881528u)), true);
						}
						if (isBusy)
						{
							SetEnabled(cancelButton3, true);
							SetControlText(messageLabel, "");
							logText = JoinThreeStrings(logText, Module.bn<string>(1590661186u), GetNewLine());
							PerformButtonClick(cancelButton7);
						}
						else
						{
							ShowMessageBoxWithDefault(Module.bp<string>(3479073659u), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
						cancelButton3Retries = 0;
						SetProgressValue(progressBar2, 0);
						SetControlText(bytesLabel2, Module.bp<string>(1182964755u));
						SetControlText(speedLabel2, Module.bo<string>(1745737952u));
						return;
					}
					cancelButton3Retries++;
					if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bp<string>(2886276422u))))
					{
						DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2886276422u)), true);
					}
					SetControlText(messageLabel, Module.bq<string>(2918179209u));
					SetEnabled(cancelButton3, true);
					// The cancel button is enabled only for this simulated click and disabled
					// again straight after it.
					PerformButtonClick(cancelButton3);
					if (HasWebClient())
					{
						SetEnabled(cancelButton3, false);
					}
					return;
				}
				cancelButton3Retries = 0;
				if (!isBusy)
				{
					SetControlText(statusLabel5, Module.bp<string>(1716977489u));
				}
				BackgroundWorker worker = CreateBackgroundWorker();
				// The DoWork delegate is cached in a static field, so every run reuses one
				// instance.
				AddDoWorkHandler(worker, HandlerCache.CachedUnzipCancelButton3Archive ?? (HandlerCache.CachedUnzipCancelButton3Archive = new DoWorkEventHandler(HandlerCache.Instance.ExtractAndMoveFoldersAndFiles)));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCancelButton3UnzipCompleted));
				StartWorkerAsync(worker);
			}
		}
		catch (Exception ex)
		{
			// Any failure clears the client just as the normal path does, and then chooses between
			// a message and the batch log based on isBusy.
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				cancelButton3Retries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
				SetControlText(speedLabel2, Module.bn<string>(3275398497u));
				SetControlText(percentLabel2, Module.bq<string>(1390021869u));
				SetControlText(messageLabel, "");
				SetEnabled(cancelButton3, true);
			}
			else
			{
				SetEnabled(cancelButton3, true);
				logText = JoinThreeStrings(logText, Module.bn<string>(1590661186u), GetNewLine());
				PerformButtonClick(cancelButton7);
			}
		}
	}
}
