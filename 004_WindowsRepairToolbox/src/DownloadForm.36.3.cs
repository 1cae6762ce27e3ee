/*
 * Runs a download-then-install flow for a WinForms form. The button handler prepares a working
 * folder under the startup path, decides whether an existing file can be reused, and starts an
 * asynchronous WebClient download. The progress handler updates the labels and records totalBytes,
 * which the completion handler compares with the file on disk to accept the file, try again or
 * give up. The handlers share webClient, stopwatch, totalBytes, the counter labelOffsetX and the
 * isBusy flag. When isBusy is set, failures are appended to logText and another button is clicked
 * instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;


public partial class DownloadForm : Form
{

	/// <summary>
	/// Handles the end of an asynchronous operation. It clears webClient and stops the stopwatch
	/// first, so neither outlives the transfer. It then deals with cancellation and finally judges
	/// completeness by file length.
	/// </summary>
	private void OnDownloadCompleted29(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			StopStopwatch(stopwatch);
			SetProgressValue(progressBar2, 0);
			SetButtonEnabled(cancelButton12, true);
			// A cancelled operation is handled by connectivity. The two branches differ only in
			// message and icon. Both remove a leftover file and call ResetState when isBusy is
			// set.
			if (IsCancelled(e) && !HasInternetConnection())
			{
				ShowMessage(Module.bp<string>(3477062679u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(CombinePath(GetStartupPath(), Module.bp<string>(2800649228u))))
				{
					DeleteFile(CombinePath(GetStartupPath(), Module.bq<string>(658744441u)));
				}
				if (isBusy)
				{
					ResetState();
				}
			}
			else if (IsCancelled(e) && HasInternetConnection())
			{
				ShowMessage(Module.bo<string>(338378706u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(CombinePath(GetStartupPath(), Module.br<string>(441485286u))))
				{
					DeleteFile(CombinePath(GetStartupPath(), Module.bq<string>(658744441u)));
				}
				if (isBusy)
				{
					ResetState();
				}
			}
			SetLabelText(bytesLabel, Module.bp<string>(175944494u));
			SetLabelText(speedLabel3, Module.bq<string>(1143773315u));
			SetLabelText(percentLabel2, Module.bq<string>(205874922u));
			SetLabelText(messageLabel, "");
			// After a cancellation the labels are reset and nothing else runs, so no install or
			// further attempt follows.
			if (IsCancelled(e))
			{
				return;
			}
			// The file on disk must be exactly totalBytes long, the last TotalBytesToReceive seen
			// by the progress handler. If the server sends no length, WebClient reports -1, so
			// this test cannot pass.
			if (GetFileLength(GetFileInfo(CombinePath(GetStartupPath(), Module.bq<string>(658744441u)))) == totalBytes)
			{
				SetButtonEnabled(cancelButton12, true);
				// Outside isBusy the installer is launched. Under isBusy the flow moves on by
				// clicking cancelButton16.
				if (!isBusy)
				{
					RunInstaller(CombinePath(GetStartupPath(), Module.br<string>(4257765037u)), Module.bq<string>(2629874321u));
				}
				else
				{
					ClickButton(cancelButton16);
				}
			}
			else if (labelOffsetX >= 2)
			{
				// Reached when the file is short and labelOffsetX is already 2. The folder is
				// removed, the failure is shown or logged, and the counter goes back to 0 so a
				// later attempt starts a fresh count.
				if (DirectoryExists(CombinePath(GetStartupPath(), Module.bo<string>(3555661658u))))
				{
					DeleteDirectory(CombinePath(GetStartupPath(), Module.bo<string>(3555661658u)), true);
				}
				if (!isBusy)
				{
					ShowMessage(Module.bq<string>(1158807567u), Module.br<string>(2268349961u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetButtonEnabled(cancelButton12, true);
					SetLabelText(messageLabel, "");
					logText = Concat3(logText, Module.bo<string>(2112532859u), GetNewLine());
					ClickButton(cancelButton16);
				}
				labelOffsetX = 0;
				SetProgressValue(progressBar2, 0);
				SetLabelText(bytesLabel, Module.bo<string>(502520193u));
				SetLabelText(speedLabel3, Module.bp<string>(4051408322u));
				SetLabelText(percentLabel2, Module.bq<string>(205874922u));
				SetLabelText(messageLabel, "");
				SetButtonEnabled(cancelButton12, true);
			}
			else
			{
				// labelOffsetX counts short files. Starting from 0, the first short file makes it
				// 1 and the second makes it 2. The third takes the give-up branch above.
				labelOffsetX++;
				if (DirectoryExists(CombinePath(GetStartupPath(), Module.bn<string>(3326267091u))))
				{
					DeleteDirectory(CombinePath(GetStartupPath(), Module.bo<string>(3555661658u)), true);
				}
				SetLabelText(messageLabel, Module.bq<string>(2407944857u));
				SetButtonEnabled(cancelButton12, true);
				// The button is enabled just for the programmatic click and disabled right after,
				// so it stays unavailable to the user.
				ClickButton(cancelButton12);
				SetButtonEnabled(cancelButton12, false);
			}
		}
		catch (Exception ex)
		{
			// A failure while handling completion drops the client. Outside isBusy it shows the
			// exception text and resets the counter and labels. Under isBusy it logs a line and
			// clicks cancelButton16.
			webClient = null;
			if (!isBusy)
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				labelOffsetX = 0;
				SetProgressValue(progressBar2, 0);
				SetLabelText(bytesLabel, Module.bn<string>(106565336u));
				SetLabelText(speedLabel3, Module.bp<string>(4051408322u));
				SetLabelText(percentLabel2, Module.bo<string>(1928096644u));
				SetLabelText(messageLabel, "");
				SetButtonEnabled(cancelButton12, true);
			}
			else
			{
				SetButtonEnabled(cancelButton12, true);
				logText = Concat3(logText, Module.bq<string>(3597542525u), GetNewLine());
				ClickButton(cancelButton16);
			}
		}
	}

	/// <summary>
	/// Starts a new download or reuses an earlier file when the button is pressed. cancelButton16
	/// is disabled during preparation, and each early return after that, and the catch block,
	/// re-enable it.
	/// </summary>
	private void OnDownloadButtonClick3(object sender, EventArgs e)
	{
		try
		{
			// A second download is refused while one is running.
			if (IsDownloading())
			{
				ShowMessage(Module.br<string>(1695865431u), Module.bq<string>(3116396660u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			UpdateElapsedTimer();
			// A pending resume under isBusy only resets state and clears the flag. If ResetState
			// throws, the error is shown and preparation continues.
			if (isBusy && resumePending)
			{
				try
				{
					ResetState();
					resumePending = false;
					return;
				}
				catch (Exception ex2)
				{
					ShowMessage(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			ReadVersionInfo(Module.br<string>(883065261u));
			// Under isBusy, a sourceUrl equal to a fixed value skips this download and hands over
			// to actionButton6.
			if (isBusy && AreEqual(sourceUrl, Module.bo<string>(1650825007u)))
			{
				ClickButton(actionButton6);
				return;
			}
			SetButtonEnabled(cancelButton16, false);
			// Both branches take the same steps with a different config. A missing folder is
			// created, and a folder without the target file is recreated empty. If the file exists
			// and IsDownloadNeeded returns false, it is installed directly, or handed on under
			// isBusy. Otherwise the folder is wiped, silently under isBusy or isPaused, or after
			// asking the user.
			if (IsPrimaryMode())
			{
				LoadConfig(Module.bo<string>(1962241228u));
				if (!DirectoryExists(CombinePath(GetStartupPath(), Module.br<string>(4221814075u))))
				{
					CreateDirectory(CombinePath(GetStartupPath(), Module.bn<string>(381734325u)));
				}
				else if (!FileExists(Concat3(GetStartupPath(), Module.bo<string>(2750175269u), fileName)))
				{
					DeleteDirectory(CombinePath(GetStartupPath(), Module.bn<string>(381734325u)), true);
					CreateDirectory(CombinePath(GetStartupPath(), Module.bp<string>(1012677169u)));
				}
				else if (!IsDownloadNeeded(Concat3(GetStartupPath(), Module.bn<string>(4066345060u), fileName), downloadUrl2))
				{
					SetButtonEnabled(cancelButton16, true);
					if (!isBusy)
					{
						RunInstaller(CombinePath(GetStartupPath(), Module.bo<string>(4193304068u)), fileName);
					}
					else
					{
						ClickButton(actionButton6);
					}
					return;
				}
				else if (isBusy || isPaused)
				{
					DeleteDirectory(CombinePath(GetStartupPath(), Module.bn<string>(381734325u)), true);
					CreateDirectory(CombinePath(GetStartupPath(), Module.br<string>(4221814075u)));
				}
				else
				{
					DialogResult dialogResult = ShowMessage(Concat4(Module.bp<string>(3202514884u), GetNewLine(), GetNewLine(), Module.bo<string>(2023674446u)), Module.bn<string>(3120584151u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					// No keeps the existing file and runs the installer. Cancel, or any result
					// other than Yes, only re-enables the button. Yes falls through to wipe the
					// folder and download again.
					if (dialogResult == DialogResult.No)
					{
						SetButtonEnabled(cancelButton16, true);
						RunInstaller(CombinePath(GetStartupPath(), Module.bn<string>(381734325u)), fileName);
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						SetButtonEnabled(cancelButton16, true);
						return;
					}
					DeleteDirectory(CombinePath(GetStartupPath(), Module.bn<string>(381734325u)), true);
					CreateDirectory(CombinePath(GetStartupPath(), Module.br<string>(4221814075u)));
				}
			}
			else
			{
				LoadConfig(Module.br<string>(3460193431u));
				if (!DirectoryExists(CombinePath(GetStartupPath(), Module.br<string>(4221814075u))))
				{
					CreateDirectory(CombinePath(GetStartupPath(), Module.br<string>(4221814075u)));
				}
				else if (!FileExists(Concat3(GetStartupPath(), Module.bp<string>(2090166818u), fileName)))
				{
					DeleteDirectory(CombinePath(GetStartupPath(), Module.bo<string>(4193304068u)), true);
					CreateDirectory(CombinePath(GetStartupPath(), Module.bo<string>(4193304068u)));
				}
				else if (!IsDownloadNeeded(Concat3(GetStartupPath(), Module.bp<string>(2090166818u), fileName), downloadUrl2))
				{
					SetButtonEnabled(cancelButton16, true);
					if (!isBusy)
					{
						RunInstaller(CombinePath(GetStartupPath(), Module.bq<string>(2075349354u)), fileName);
					}
					else
					{
						ClickButton(actionButton6);
					}
					return;
				}
				else if (isBusy || isPaused)
				{
					DeleteDirectory(CombinePath(GetStartupPath(), Module.bn<string>(381734325u)), true);
					CreateDirectory(CombinePath(GetStartupPath(), Module.br<string>(4221814075u)));
				}
				else
				{
					DialogResult dialogResult2 = ShowMessage(Concat4(Module.bq<string>(1441471425u), GetNewLine(), GetNewLine(), Module.br<string>(1156601001u)), Module.bo<string>(1085448774u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult2 == DialogResult.No)
					{
						SetButtonEnabled(cancelButton16, true);
						RunInstaller(CombinePath(GetStartupPath(), Module.bo<string>(4193304068u)), fileName);
						return;
					}
					if (dialogResult2 != DialogResult.Yes)
					{
						SetButtonEnabled(cancelButton16, true);
						return;
					}
					DeleteDirectory(CombinePath(GetStartupPath(), Module.br<string>(4221814075u)), true);
					CreateDirectory(CombinePath(GetStartupPath(), Module.br<string>(4221814075u)));
				}
			}
			// TryDownloadData is checked against downloadUrl2 before any client is created.
			if (TryDownloadData(downloadUrl2))
			{
				webClient = CreateWebClient();
				using (webClient)
				{
					AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted30));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged30));
					// The stopwatch starts just before the transfer, since the progress handler
					// divides bytes by its elapsed time.
					StartStopwatch(stopwatch);
					StartFileDownload(webClient, CreateUri(downloadUrl2), CombinePath(GetStartupPath(), Module.bo<string>(1342836761u)));
				}
			}
			else if (!isBusy)
			{
				// When the check fails outside isBusy, the user gets a message with extra help
				// arguments. Under isBusy a line is logged and actionButton6 is clicked instead.
				ShowMessageWithHelp(Concat4(Module.bq<string>(266609316u), GetNewLine(), GetNewLine(), Module.bn<string>(4164725024u)), Module.bp<string>(2662099131u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.br<string>(3208536697u));
				SetButtonEnabled(cancelButton16, true);
			}
			else
			{
				SetButtonEnabled(cancelButton16, true);
				logText = Concat3(logText, Module.bn<string>(996552392u), GetNewLine());
				ClickButton(actionButton6);
			}
		}
		catch (Exception ex)
		{
			// Any failure during preparation drops the client. Outside isBusy the exception text
			// is shown. Under isBusy a line is logged and actionButton6 is clicked. cancelButton16
			// is re-enabled on both paths.
			webClient = null;
			if (!isBusy)
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetButtonEnabled(cancelButton16, true);
				logText = Concat3(logText, Module.bp<string>(3248744606u), GetNewLine());
				ClickButton(actionButton6);
			}
			SetButtonEnabled(cancelButton16, true);
		}
	}

	/// <summary>
	/// Refreshes the labels on each progress event and records the expected total for the
	/// completion check.
	/// </summary>
	private void OnDownloadProgressChanged30(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is in kilobytes per second: 2,048,000 bytes after 4 seconds gives 2,048,000 / 1024
		// / 4 = 500. At zero elapsed seconds the double division yields infinity or NaN rather
		// than throwing.
		speedLabel3.Text = string.Format(Module.bq<string>(3652253258u), (object)(GetBytesReceived(e) / 1024.0 / GetElapsed(stopwatch).TotalSeconds).ToString(Module.bn<string>(4042620944u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
		// Sizes are shown in megabytes: 5,242,880 bytes / 1024 / 1024 = 5.
		bytesLabel.Text = string.Format(Module.bo<string>(3353673095u), (object)(e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300u)), (object)(e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(2989800290u)));
		// Overwritten on every event, so the completion check sees the last reported total.
		totalBytes = e.TotalBytesToReceive;
	}
}
