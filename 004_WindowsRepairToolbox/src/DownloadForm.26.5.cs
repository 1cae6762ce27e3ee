/*
 * Downloads a file from sourceUrl into a folder under the startup path, shows progress while it
 * runs, and checks its size when it ends. The start handler sets up the folder, asks the user
 * before replacing an existing copy, and starts the asynchronous download. The progress handler
 * records totalBytes, and the completion handler uses it to decide whether to launch the file,
 * retry or report failure. When isBusy is set, errors and successes go to logText instead of
 * dialogs, and the flow ends by clicking ViewActionButton2. Retries run this handler again by
 * clicking ListActionButton3, with Counter45 capping them.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs on a click, and also from the completion handler when a download is retried.
	/// </summary>
	private void StartDownload8(object sender, EventArgs e)
	{
		try
		{
			// When HasWebClient reports true, only a warning is shown and nothing is touched.
			if (HasWebClient())
			{
				ShowMessageBox(Module.cb<string>(3731355809U), Module.cc<string>(84074619U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(ListActionButton3, false);
			LoadConfig(Module.cb<string>(2763893001U));
			// A missing folder, or a missing target file inside it, leads to a full download into
			// a recreated folder.
			bool directoryMissing = !DirectoryExists(JoinPaths(GetStartupPath(), Module.ca<string>(546369035U)));
			if (directoryMissing)
			{
				EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(546369035U)));
			}
			if (directoryMissing || !FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(923257772U), targetPath)))
			{
				Directory.Delete(Application.StartupPath + Module.ca<string>(546369035U), true);
				Directory.CreateDirectory(Application.StartupPath + Module.bx<string>(1439748588U));
			}
			else if (!NeedsUpdate(JoinThreeStrings(GetStartupPath(), Module.ca<string>(870697688U), targetPath), sourceUrl))
			{
				SetControlEnabled(ListActionButton3, true);
				if (!isBusy)
				{
					RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(3070875101U)), targetPath);
					return;
				}
				isBusy = false;
				SetSelectedTab(mainTabs, SecondTabPage);
				DateTime pauseStart = DateTime.Now;
				// TimeSpan.Seconds stays 0 until a whole second has passed, so this loop keeps
				// pumping messages for about one second.
				while (DateTime.Now.Subtract(pauseStart).Seconds < 1)
				{
					ProcessPendingEvents();
					Pause(1);
				}
				isBusy = true;
				statusGroup.Text = Module.cc<string>(2112634127U);
				statusGroup.Refresh();
				ViewActionButton2.PerformClick();
				return;
			}
			else if (isBusy)
			{
				DeleteDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(1796368597U)), true);
				EnsureDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(1796368597U)));
			}
			else
			{
				// No runs the existing file, Yes deletes the folder and downloads again, and
				// Cancel or closing the dialog just re-enables the button.
				DialogResult answer = ShowMessageBox(JoinFourStrings(Module.bz<string>(3355341926U), GetNewLine(), GetNewLine(), Module.cc<string>(2460137233U)), Module.ca<string>(481043423U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (answer == DialogResult.No)
				{
					SetControlEnabled(ListActionButton3, true);
					RunProcess(JoinPaths(GetStartupPath(), Module.bx<string>(1439748588U)), targetPath);
					return;
				}
				if (answer != DialogResult.Yes)
				{
					SetControlEnabled(ListActionButton3, true);
					return;
				}
				DeleteDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(1796368597U)), true);
				EnsureDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(1439748588U)));
			}

			// When DownloadFile returns true, the download runs in the background and the event
			// handlers below finish the work.
			if (DownloadFile(sourceUrl))
			{
				using (webClient = new WebClient())
				{
					webClient.DownloadFileCompleted += OnDownloadFileCompleted5;
					webClient.DownloadProgressChanged += OnDownloadProgressChanged30;
					stopwatch.Start();
					webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.cb<string>(3808188564U) + targetPath);
				}
				return;
			}

			// A false result is written to the log under isBusy; otherwise it is shown to the
			// user.
			if (isBusy)
			{
				ListActionButton3.Enabled = true;
				logText = logText + Module.cb<string>(3731417405U) + Environment.NewLine;
				isBusy = false;
				mainTabs.SelectedTab = SecondTabPage;
				DateTime waitStart = DateTime.Now;
				while (DateTime.Now.Subtract(waitStart).Seconds < 1)
				{
					Application.DoEvents();
					Thread.Sleep(1);
				}
				isBusy = true;
				statusGroup.Text = Module.cb<string>(4002744767U);
				statusGroup.Refresh();
				ViewActionButton2.PerformClick();
			}
			else
			{
				MessageBox.Show(Module.bx<string>(1366783719U) + Environment.NewLine + Environment.NewLine + Module.bz<string>(3244310940U), Module.bx<string>(2590038124U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bz<string>(3398661562U));
				ListActionButton3.Enabled = true;
			}
		}
		catch (Exception ex)
		{
			// Clears the field so the next start sees no client left from this failed attempt.
			webClient = null;
			if (isBusy)
			{
				logText = logText + Module.cc<string>(2041743045U) + Environment.NewLine;
				isBusy = false;
				mainTabs.SelectedTab = SecondTabPage;
				DateTime errorStart = DateTime.Now;
				while (DateTime.Now.Subtract(errorStart).Seconds < 1)
				{
					Application.DoEvents();
					Thread.Sleep(1);
				}
				isBusy = true;
				statusGroup.Text = Module.cb<string>(4002744767U);
				statusGroup.Refresh();
				ViewActionButton2.PerformClick();
				ListActionButton3.Enabled = true;
			}
			else
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ListActionButton3.Enabled = true;
			}
		}
	}

	private void OnDownloadProgressChanged30(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is kilobytes per elapsed second of the stopwatch. For example, 2,048,000 bytes
		// after 4 seconds is 2000 KB / 4 = 500 KB/s.
		speedLabel2.Text = string.Format(Module.ca<string>(74200193U), (GetBytesReceived(e) / 1024.0 / GetElapsed(stopwatch).TotalSeconds).ToString(Module.cc<string>(2156875135U)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1532440851U);
		// Sizes are shown in megabytes. For example, 5,242,880 bytes shows as 5 MB.
		sizeLabel.Text = string.Format(Module.cb<string>(709896954U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ca<string>(2747524224U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848U)));
		// Kept for the size check once the download completes.
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadFileCompleted5(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Clears the client first, so the start handler and the retry check below both see
			// that no download is running.
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar2, 0);
			SetControlEnabled(ListActionButton3, true);

			// A cancelled download leaves a partial file. Either branch shows a message and
			// deletes that file, and only the message depends on whether the internet is
			// reachable.
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.bx<string>(2964392331U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cc<string>(887945912U), targetPath)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.cb<string>(3808188564U), targetPath));
					}
					if (isBusy)
					{
						ResetStatusLabels();
					}
				}
				else if (IsInternetAvailable())
				{
					ShowMessageBox(Module.bx<string>(1870294334U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.ca<string>(870697688U), targetPath)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(923257772U), targetPath));
					}
					if (isBusy)
					{
						ResetStatusLabels();
					}
				}
				SetControlText(sizeLabel, Module.cc<string>(1005658685U));
				SetControlText(speedLabel2, Module.cc<string>(3934155602U));
				SetControlText(percentLabel2, Module.ca<string>(561648115U));
				SetControlText(messageLabel, "");
				return;
			}

			SetControlText(sizeLabel, Module.cc<string>(1005658685U));
			SetControlText(speedLabel2, Module.cc<string>(3934155602U));
			SetControlText(percentLabel2, Module.ca<string>(561648115U));
			SetControlText(messageLabel, "");

			// WebClient reports -1 when the length is unknown, so a negative total skips the
			// check. Otherwise a file whose size differs from the reported total counts as a
			// failed download.
			if (totalBytes >= 0 && GetFileSize(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bz<string>(923257772U), targetPath))) != totalBytes)
			{
				// Counter45 allows two retries. It goes 0 to 1, then 1 to 2, and a third mismatch
				// reaches the failure branches.
				if (Counter45 < 2)
				{
					Counter45++;
					if (Directory.Exists(Application.StartupPath + Module.cc<string>(3070875101U)))
					{
						Directory.Delete(Application.StartupPath + Module.cb<string>(1796368597U), true);
					}
					messageLabel.Text = Module.ca<string>(790092996U);
					// PerformClick does nothing on a disabled button, so the button is enabled
					// first to start the retry.
					ListActionButton3.Enabled = true;
					ListActionButton3.PerformClick();
					// A non-null client means the retry has started a new download, so the button
					// is locked again until it ends.
					if (webClient != null)
					{
						ListActionButton3.Enabled = false;
					}
				}
				else if (!isBusy)
				{
					MessageBox.Show(Module.bx<string>(3082317747U), Module.ca<string>(2822009739U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					Counter45 = 0;
					progressBar2.Value = 0;
					sizeLabel.Text = Module.cc<string>(1005658685U);
					speedLabel2.Text = Module.cb<string>(2527160718U);
					percentLabel2.Text = Module.cb<string>(244013389U);
					messageLabel.Text = "";
					ListActionButton3.Enabled = true;
				}
				else
				{
					// Under isBusy the failure is logged and the chain goes on, instead of
					// stopping at a dialog.
					Counter45 = 0;
					ListActionButton3.Enabled = true;
					messageLabel.Text = "";
					logText = logText + Module.cc<string>(2041743045U) + Environment.NewLine;
					isBusy = false;
					mainTabs.SelectedTab = SecondTabPage;
					DateTime failedStart = DateTime.Now;
					while (DateTime.Now.Subtract(failedStart).Seconds < 1)
					{
						Application.DoEvents();
						Thread.Sleep(1);
					}
					isBusy = true;
					statusGroup.Text = Module.cb<string>(4002744767U);
					statusGroup.Refresh();
					ViewActionButton2.PerformClick();
				}
				return;
			}

			// A complete file resets the retry count so the next download starts with both
			// retries.
			Counter45 = 0;
			SetControlEnabled(ListActionButton3, true);
			if (!isBusy)
			{
				RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(3070875101U)), targetPath);
				return;
			}
			isBusy = false;
			SetSelectedTab(mainTabs, SecondTabPage);
			DateTime doneStart = DateTime.Now;
			while (DateTime.Now.Subtract(doneStart).Seconds < 1)
			{
				ProcessPendingEvents();
				Pause(1);
			}
			isBusy = true;
			statusGroup.Text = Module.bx<string>(3597059354U);
			statusGroup.Refresh();
			ViewActionButton2.PerformClick();
		}
		catch (Exception ex)
		{
			// Any error in the completion steps follows the same dialog-or-log split as the start
			// handler.
			webClient = null;
			if (!isBusy)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ListActionButton3.Enabled = true;
			}
			else
			{
				logText = logText + Module.cb<string>(3731417405U) + Environment.NewLine;
				isBusy = false;
				mainTabs.SelectedTab = SecondTabPage;
				DateTime errorStart = DateTime.Now;
				while (DateTime.Now.Subtract(errorStart).Seconds < 1)
				{
					Application.DoEvents();
					Thread.Sleep(1);
				}
				isBusy = true;
				statusGroup.Text = Module.cb<string>(4002744767U);
				statusGroup.Refresh();
				ViewActionButton2.PerformClick();
				ListActionButton3.Enabled = true;
			}
		}
	}
}
