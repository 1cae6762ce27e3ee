/*
 * Downloads and launches an installer file kept in a folder under the startup path. The click
 * handler checks whether that file is missing or out of date, asks the user when it is not busy,
 * and either launches the existing file or starts an asynchronous WebClient download into the
 * folder. The progress handler updates the labels and stores the expected size in totalBytes. The
 * completion handler compares that size with the file on disk and retries through LockButton,
 * counting attempts in LockButtonRetries. While isBusy is set, failures are appended to logText
 * and the handler clicks another button instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Handles a finished download. It first clears webClient and resets the timer, progress bar
	/// and button, so every later path starts from an idle state. For a cancelled download with no
	/// connection, the partial file is deleted before the labels reset and the method returns.
	/// </summary>
	private void OnLockButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.webClient = null;
			ResetStopwatch(this.downloadTimer);
			SetProgressValue(this.progressBar2, 0);
			SetControlEnabled(this.LockButton, true);
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.bn<string>(1233332792U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1507918557U), this.fileName2)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1220039082U), this.fileName2));
					}
					if (this.isBusy)
					{
						this.ShowIdleState();
					}
				}
				else
				{
					ShowMessageBox(Module.bo<string>(3133709899U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
			}
			SetControlText(this.statusLabel, Module.bq<string>(124780922U));
			SetControlText(this.speedLabel2, Module.bq<string>(1867163510U));
			SetControlText(this.percentLabel2, Module.bo<string>(4093824365U));
			SetControlText(this.messageLabel, "");
			// A cancelled download never reaches the size check below.
			if (IsCancelled(e))
			{
				return;
			}
			// Success means the file length equals totalBytes, the last TotalBytesToReceive seen
			// by the progress handler. For example, a total of 5,242,880 and a file of 5,242,880
			// bytes resets the retry counter and moves on. Any shorter file takes one of the
			// failure branches.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3462180359U), this.fileName2))) == this.totalBytes)
			{
				this.LockButtonRetries = 0;
				SetControlEnabled(this.LockButton, true);
				// When busy, a good download continues through closeButton5 instead of launching
				// the installer directly.
				if (this.isBusy)
				{
					ClickButton(this.closeButton5);
				}
				else
				{
					this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(471769170U)), this.fileName2);
				}
			}
			else if (this.LockButtonRetries >= 2)
			{
				// This branch runs once two retries have already failed. It removes the download
				// folder and then either reports the failure or, when busy, logs it and moves on.
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(4070595553U))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(4070595553U)), true);
				}
				if (!this.isBusy)
				{
					ShowMessageBox(Module.bn<string>(995374915U), Module.br<string>(4177446361U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetControlEnabled(this.LockButton, true);
					SetControlText(this.messageLabel, "");
					this.logText = ConcatThreeStrings(this.logText, Module.bq<string>(2813795126U), GetNewLine());
					ClickButton(this.closeButton5);
				}
				this.LockButtonRetries = 0;
				SetProgressValue(this.progressBar2, 0);
				SetControlEnabled(this.LockButton, true);
				SetControlText(this.statusLabel, Module.bo<string>(278914302U));
				SetControlText(this.speedLabel2, Module.bn<string>(67114927U));
				SetControlText(this.percentLabel2, Module.bn<string>(2861317474U));
				SetControlText(this.messageLabel, "");
			}
			else
			{
				// The counter goes 0, 1, 2 across failures, so a download is tried at most three
				// times before the branch above gives up. LockButton is enabled before it is
				// clicked again, and disabled once more if a new download is running.
				this.LockButtonRetries++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(471769170U))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2526800715U)), true);
				}
				SetControlText(this.messageLabel, Module.bo<string>(3368414561U));
				SetControlEnabled(this.LockButton, true);
				ClickButton(this.LockButton);
				if (this.IsDownloading())
				{
					SetControlEnabled(this.LockButton, false);
				}
			}
		}
		catch (Exception ex)
		{
			// On an unexpected error, a busy run logs the error and continues. Otherwise the
			// message is shown and the retry state is reset.
			this.webClient = null;
			if (this.isBusy)
			{
				SetControlEnabled(this.LockButton, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bq<string>(2813795126U), GetNewLine());
				ClickButton(this.closeButton5);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.LockButtonRetries = 0;
				SetProgressValue(this.progressBar2, 0);
				SetControlEnabled(this.LockButton, true);
				SetControlText(this.statusLabel, Module.bn<string>(2653990523U));
				SetControlText(this.speedLabel2, Module.bo<string>(2502149522U));
				SetControlText(this.percentLabel2, Module.bp<string>(1649964981U));
				SetControlText(this.messageLabel, "");
			}
		}
	}

	/// <summary>
	/// Decides between launching the existing installer and downloading it again. It refuses to
	/// start while a download is already running.
	/// </summary>
	private void OnCloseButton5Click(object sender, EventArgs e)
	{
		try
		{
			if (this.IsDownloading())
			{
				ShowMessageBox(Module.bq<string>(4211849875U), Module.br<string>(2177511638U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.PauseDuringRunAll();
			// A stop request made during a busy run ends here. Clearing the flag lets the next
			// click run normally.
			if (this.isBusy && this.runAllStopRequested)
			{
				try
				{
					this.ShowIdleState();
					this.runAllStopRequested = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			// LoadGlobalSetting fills settingValue. When busy and the value matches, this step is
			// skipped by clicking startButton9.
			LoadGlobalSetting(Module.br<string>(144383386U));
			if (this.isBusy && StringEquals(settingValue, Module.bn<string>(2267664620U)))
			{
				ClickButton(this.startButton9);
				return;
			}
			SetControlEnabled(this.closeButton5, false);
			this.LoadConfig(Module.bo<string>(2439775415U));
			// There are four cases. A missing folder is created, and a folder without the file is
			// recreated empty; both fall through to the download. A stale file is confirmed with
			// the user and its folder recreated. A current file is launched, or the busy run
			// continues.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(4266731453U))))
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(4266731453U)));
			}
			else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3468822103U), this.fileName2)))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(4266731453U)), true);
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2734127666U)));
			}
			else if (this.IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3468822103U), this.fileName2), this.downloadUrl2))
			{
				if (!this.isBusy && !this.isPaused)
				{
					// Yes downloads again. No runs the existing file, picking the path by system
					// bitness. Cancel or closing the dialog re-enables the button and stops.
					DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bo<string>(1492723116U), GetNewLine(), GetNewLine(), Module.bo<string>(2175379095U)), Module.br<string>(3624866450U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetControlEnabled(this.closeButton5, true);
						if (!Is64BitSystem())
						{
							this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1459595284U)), this.fileName2);
						}
						else
						{
							this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(4161988233U)), this.fileName2);
						}
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(this.closeButton5, true);
						return;
					}
				}
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3926560231U)), true);
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2734127666U)));
			}
			else
			{
				SetControlEnabled(this.closeButton5, true);
				if (this.isBusy)
				{
					ClickButton(this.startButton9);
					return;
				}
				if (!Is64BitSystem())
				{
					this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1459595284U)), this.fileName2);
				}
				else
				{
					this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(4161988233U)), this.fileName2);
				}
				return;
			}
			// When fetching the URL fails, no client is created. The user sees an error, or a busy
			// run logs it and continues.
			if (!TryFetchContent(this.downloadUrl2))
			{
				if (!this.isBusy)
				{
					ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(269881678U), GetNewLine(), GetNewLine(), Module.bo<string>(1998328150U)), Module.bo<string>(4080762198U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(2941123727U));
					SetControlEnabled(this.closeButton5, true);
					return;
				}
				SetControlEnabled(this.closeButton5, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bp<string>(2238376835U), GetNewLine());
				ClickButton(this.startButton9);
				return;
			}
			WebClient client = CreateWebClient();
			this.webClient = client;
			try
			{
				AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnMainDownloadCompleted));

				AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnCloseButton5DownloadProgress));

				// The stopwatch starts right before the download, so the progress handler's
				// elapsed time measures only this transfer.
				StartStopwatch(this.downloadTimer);
				StartFileDownload(this.webClient, CreateUri(this.downloadUrl2), ConcatStrings(GetStartupPath(), Module.bp<string>(3050460058U)));

			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}
		catch (Exception ex)
		{
			// Clears the client field. The button is re-enabled on both paths, so a failed click
			// never leaves it disabled.
			this.webClient = null;
			if (this.isBusy)
			{
				SetControlEnabled(this.closeButton5, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bn<string>(2288903088U), GetNewLine());
				ClickButton(this.startButton9);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(this.closeButton5, true);
		}
	}

	private void OnCloseButton5DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received divided by 1024 and by elapsed seconds. For example, 2,097,152
		// bytes after 4 seconds shows 512.
		this.speedLabel2.Text = string.Format(Module.bq<string>(1451150871U), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.downloadTimer).TotalSeconds).ToString(Module.bn<string>(2767121769U)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(889609371U);
		// Sizes are divided by 1024 twice, so 10,485,760 bytes shows as 10 megabytes.
		this.statusLabel.Text = string.Format(Module.bp<string>(3695598232U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(1571479037U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751U)));
		// The completion handler later compares the file length on disk against this value.
		this.totalBytes = e.TotalBytesToReceive;
	}
}
