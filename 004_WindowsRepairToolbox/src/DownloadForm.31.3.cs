/*
 * Runs one file download for this form and handles how it ends, keeping the progress bar, labels
 * and buttons in step. The start handler checks whether a download is already running, checks
 * existing local files, and may run an installer instead of downloading. Otherwise it clears and
 * recreates the download folder and starts an asynchronous WebClient download. The progress
 * handler records the expected size in totalBytes, and the completion handler compares the saved
 * file's length with it. isBusy switches between unattended handling, which appends to logText and
 * clicks buttons, and interactive message boxes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Handles the end of an asynchronous transfer. The stopwatch is reset and webClient is cleared
	/// first, so the next start measures speed from zero and the form no longer holds the finished
	/// client.
	/// </summary>
	private void OnDownloadCompleted26(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			stopwatch.Reset();
			webClient = null;
			// A cancelled transfer shows one of two messages depending on connectivity, deletes
			// the partial file if present, and resets the progress display. It returns before the
			// length check, so a partial file is never treated as complete.
			if (e.Cancelled)
			{
				if (!HasInternetConnection())
				{
					MessageBox.Show(Module.bp<string>(3477062679u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (File.Exists(Application.StartupPath + Module.bq<string>(4045881848u)))
					{
						File.Delete(Application.StartupPath + Module.bo<string>(1946060070u));
					}
					progressBar2.Value = 0;
					bytesLabel.Text = Module.bq<string>(176105111u);
					speedLabel3.Text = Module.bo<string>(971633029u);
					percentLabel2.Text = Module.br<string>(3761873083u);
				}
				else
				{
					MessageBox.Show(Module.bo<string>(338378706u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (File.Exists(Application.StartupPath + Module.br<string>(552856161u)))
					{
						File.Delete(Application.StartupPath + Module.bq<string>(4045881848u));
					}
					progressBar2.Value = 0;
					bytesLabel.Text = Module.bn<string>(106565336u);
					speedLabel3.Text = Module.bn<string>(2438510788u);
					percentLabel2.Text = Module.bn<string>(3113728053u);
				}
				messageLabel.Text = "";
				if (isBusy)
				{
					ResetState();
				}
				closeButton7.Enabled = true;
				return;
			}

			// totalBytes holds the last TotalBytesToReceive reported by the progress handler. A
			// saved length equal to it counts as a complete download.
			if (new FileInfo(Application.StartupPath + Module.bn<string>(2853957559u)).Length == totalBytes)
			{
				if (isBusy)
				{
					// In unattended mode, follow-up work runs on a BackgroundWorker so the UI
					// thread is not blocked. OnCleanupCompleted runs when that work ends.
					BackgroundWorker worker = new BackgroundWorker();
					worker.DoWork += DelegateCache.FileFilters.ReadEntriesWork;
					worker.RunWorkerCompleted += OnCleanupCompleted;
					worker.RunWorkerAsync();
				}
				else
				{
					statusLabel2.Text = Module.bo<string>(2401597567u);
				}
			}
			else if (chartHeight < 2)
			{
				chartHeight++;
				if (Directory.Exists(Application.StartupPath + Module.bo<string>(198920034u)))
				{
					Directory.Delete(Application.StartupPath + Module.bq<string>(3102557180u), true);
				}
				messageLabel.Text = Module.br<string>(930341262u);
				// PerformClick does nothing on a disabled button, so closeButton7 is enabled just
				// for the click and then disabled again.
				closeButton7.Enabled = true;
				closeButton7.PerformClick();
				closeButton7.Enabled = false;
			}
			else
			{
				if (Directory.Exists(Application.StartupPath + Module.br<string>(681816981u)))
				{
					Directory.Delete(Application.StartupPath + Module.br<string>(681816981u), true);
				}
				if (isBusy)
				{
					closeButton7.Enabled = true;
					messageLabel.Text = "";
					logText = logText + Module.bq<string>(3092949203u) + Environment.NewLine;
					cancelButton4.PerformClick();
				}
				else
				{
					MessageBox.Show(Module.bq<string>(1158807567u), Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				chartHeight = 0;
				progressBar2.Value = 0;
				bytesLabel.Text = Module.bp<string>(175944494u);
				speedLabel3.Text = Module.br<string>(3851750488u);
				percentLabel2.Text = Module.bp<string>(1589297073u);
				messageLabel.Text = "";
				closeButton7.Enabled = true;
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				closeButton7.Enabled = true;
				logText = logText + Module.bp<string>(1471865714u) + Environment.NewLine;
				cancelButton4.PerformClick();
			}
			else
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				chartHeight = 0;
				progressBar2.Value = 0;
				bytesLabel.Text = Module.bo<string>(502520193u);
				speedLabel3.Text = Module.bo<string>(971633029u);
				percentLabel2.Text = Module.bp<string>(1589297073u);
				messageLabel.Text = "";
				closeButton7.Enabled = true;
			}
		}
	}

	/// <summary>
	/// Starts a download or runs an installer. It returns early on any outcome that needs no new
	/// download.
	/// </summary>
	private void OnStartClicked3(object sender, EventArgs e)
	{
		try
		{
			if (IsDownloading())
			{
				MessageBox.Show(Module.bp<string>(3986612261u), Module.bo<string>(3444862810u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			UpdateElapsedTimer();
			// A pending resume in unattended mode only resets state and ends this click. If
			// ResetState throws, the error is shown and the normal start continues.
			if (isBusy && resumePending)
			{
				try
				{
					ResetState();
					resumePending = false;
					return;
				}
				catch (Exception resetError)
				{
					MessageBox.Show(resetError.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}

			ReadVersionInfo(Module.bn<string>(1132368668u));
			if (isBusy && sourceUrl == Module.bo<string>(1650825007u))
			{
				cancelButton8.PerformClick();
				return;
			}

			// cancelButton4 stays disabled while the download is prepared. Each exit path below
			// turns it back on, except the one that starts the transfer.
			cancelButton4.Enabled = false;
			LoadConfig(Module.bo<string>(617021533u));
			string downloadFolder = Application.StartupPath + Module.br<string>(663841500u);
			if (!Directory.Exists(downloadFolder))
			{
				Directory.CreateDirectory(downloadFolder);
			}

			// Both copies of fileName must exist before IsDownloadNeeded is asked. Otherwise the
			// folder is cleared unconditionally.
			if (File.Exists(Application.StartupPath + Module.bn<string>(2359774049u) + fileName) && File.Exists(Application.StartupPath + Module.bo<string>(370191988u) + fileName))
			{
				if (!IsDownloadNeeded(Application.StartupPath + Module.br<string>(4164755179u) + fileName, downloadUrl2))
				{
					cancelButton4.Enabled = true;
					if (isBusy)
					{
						cancelButton8.PerformClick();
					}
					else if (Environment.Is64BitOperatingSystem)
					{
						RunInstaller(Application.StartupPath + Module.bo<string>(4196046448u), fileName);
					}
					else
					{
						RunInstaller(Application.StartupPath + Module.br<string>(3733343635u), fileName);
					}
					return;
				}

				// When busy or paused, the folder is cleared without asking. Interactively, Yes
				// clears it, No runs the existing installer, and any other answer cancels.
				if (isBusy || isPaused)
				{
					Directory.Delete(Application.StartupPath + Module.bq<string>(1196990583u), true);
					Directory.CreateDirectory(downloadFolder);
				}
				else
				{
					DialogResult dialogResult = MessageBox.Show(Module.br<string>(1390282254u) + Environment.NewLine + Environment.NewLine + Module.br<string>(1156601001u), Module.br<string>(437581761u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						cancelButton4.Enabled = true;
						// Environment.Is64BitOperatingSystem chooses which of the two installer
						// locations is passed to RunInstaller.
						if (Environment.Is64BitOperatingSystem)
						{
							RunInstaller(Application.StartupPath + Module.bp<string>(168332253u), fileName);
						}
						else
						{
							RunInstaller(Application.StartupPath + Module.bp<string>(1326910041u), fileName);
						}
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						cancelButton4.Enabled = true;
						return;
					}
					Directory.Delete(Application.StartupPath + Module.bo<string>(1155383649u), true);
					Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(1155383649u));
				}
			}
			else
			{
				Directory.Delete(Application.StartupPath + Module.bq<string>(1196990583u), true);
				Directory.CreateDirectory(downloadFolder);
			}

			// TryDownloadData is checked before any WebClient is created, so no transfer starts
			// when it fails.
			if (!TryDownloadData(downloadUrl2))
			{
				if (isBusy)
				{
					cancelButton4.Enabled = true;
					logText = logText + Module.bp<string>(68399637u) + Environment.NewLine;
					cancelButton8.PerformClick();
				}
				else
				{
					MessageBox.Show(Module.bo<string>(3263854570u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(4164725024u), Module.bp<string>(2662099131u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(3943863465u));
					cancelButton4.Enabled = true;
				}
				return;
			}

			webClient = new WebClient();
			{
				webClient.DownloadFileCompleted += OnWorkerCompleted;
				webClient.DownloadProgressChanged += OnDownloadProgressChanged24;
				stopwatch.Start();
				// DownloadFileAsync returns at once. The rest happens in OnWorkerCompleted and
				// OnDownloadProgressChanged24 on later events.
				webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.bq<string>(2780515534u));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				cancelButton4.Enabled = true;
				logText = logText + Module.br<string>(4092853255u) + Environment.NewLine;
				cancelButton8.PerformClick();
			}
			else
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			cancelButton4.Enabled = true;
		}
	}

	/// <summary>
	/// Updates the display on each progress event. Speed is kilobytes per elapsed second: 2,097,152
	/// bytes after 4 seconds gives 2048 / 4 = 512.
	/// </summary>
	private void OnDownloadProgressChanged24(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel3.Text = string.Format(Module.br<string>(42121179u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bn<string>(4042620944u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
		// Stored here so the completion handler can compare the saved file's length with it.
		totalBytes = e.TotalBytesToReceive;
		// Sizes are shown in megabytes; for example, 5,242,880 bytes is shown as 5 before
		// formatting.
		bytesLabel.Text = string.Format(Module.bq<string>(116565489u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(3672494300u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(3672494300u)));
	}
}
