/*
 * Handles a click that either launches a copy of fileName already kept in a folder under the
 * application's startup path or downloads a fresh one from downloadUrl. Before downloading it
 * checks the folder and file and asks IsRemoteFileNewer whether the remote copy is newer, then
 * reuses the local copy, asks the user, or clears the folder. When isBusy is set, it shows no
 * dialogs and instead writes to logText, switches to logTab, waits about a second, and clicks
 * startToolButton to move on. The download itself runs asynchronously on a WebClient, and
 * OnDownloadProgress10 reports progress using the shared stopwatch.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void StartUpdate5(object sender, EventArgs e)
	{
		try
		{
			// Returns with a warning before the folder is touched.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bq<string>(1696411756u), Module.br<string>(2778318030u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadServerSetting(Module.bq<string>(2169352194u));
			// In a busy run, this branch skips the tool entirely and hands control straight to
			// startToolButton.
			if (isBusy && StringEquals(installDirectory2, Module.bn<string>(1609486475u)))
			{
				// isBusy is cleared for the pause and set again just before PerformClick, so the
				// next handler still sees a busy run.
				isBusy = false;
				SetSelectedTab(mainTabs, logTab);
				DateTime waitStart = DateTime.Now;
				while (true)
				{
					DateTime now = DateTime.Now;
					TimeSpan waited = now.Subtract(waitStart);
					// waited.Seconds is the seconds part of the span, so the loop ends once a full
					// second has passed, pumping events every millisecond to keep the form
					// responsive.
					if (waited.Seconds >= 1)
					{
						break;
					}
					ProcessPendingEvents();
					PauseThread(1);
				}
				isBusy = true;
				startToolButton.PerformClick();
				return;
			}
			// Every path that ends without starting a download re-enables the button; the download
			// path leaves it disabled and changes its text.
			startButton10.Enabled = false;
			LoadConfigFields(Module.br<string>(448236242u));
			if (Directory.Exists(Application.StartupPath + Module.bp<string>(2639349265u)))
			{
				if (File.Exists(Application.StartupPath + Module.bq<string>(2164471581u) + fileName))
				{
					if (IsRemoteFileNewer(Application.StartupPath + Module.bn<string>(1989480853u) + fileName, downloadUrl))
					{
						// A busy or paused run discards the old copy without asking; otherwise the
						// user decides.
						if (isBusy || isPaused)
						{
							Directory.Delete(Application.StartupPath + Module.bn<string>(3259227082u), true);
							Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(1069048408u));
						}
						else
						{
							DialogResult answer = MessageBox.Show(Module.bn<string>(3183806291u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(4279413668u), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
							// No launches the existing copy, Cancel or any answer other than Yes
							// only re-enables the button, and Yes clears the folder so a fresh
							// download follows.
							if (answer == DialogResult.No)
							{
								startButton10.Enabled = true;
								LaunchFile(Application.StartupPath + Module.bp<string>(2639349265u), fileName);
								FeatureCheck12.Checked = true;
								return;
							}
							if (answer != DialogResult.Yes)
							{
								startButton10.Enabled = true;
								return;
							}
							Directory.Delete(Application.StartupPath + Module.bn<string>(3259227082u), true);
							Directory.CreateDirectory(Application.StartupPath + Module.br<string>(2288358256u));
						}
					}
					else if (isBusy)
					{
						// The local copy is current and the run is busy, so this moves on to the
						// next tool after the same pause.
						startButton10.Enabled = true;
						isBusy = false;
						mainTabs.SelectedTab = logTab;
						DateTime waitStart = DateTime.Now;
						while (true)
						{
							DateTime now = DateTime.Now;
							TimeSpan waited = now.Subtract(waitStart);
							if (waited.Seconds >= 1)
							{
								break;
							}
							Application.DoEvents();
							Thread.Sleep(1);
						}
						isBusy = true;
						startToolButton.PerformClick();
						return;
					}
					else
					{
						startButton10.Enabled = true;
						LaunchFile(Application.StartupPath + Module.bq<string>(1069048408u), fileName);
						FeatureCheck12.Checked = true;
						return;
					}
				}
				else
				{
					// The folder exists but lacks fileName, so it is recreated empty.
					Directory.Delete(Application.StartupPath + Module.br<string>(2288358256u), true);
					Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(1069048408u));
				}
			}
			else
			{
				Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(1069048408u));
			}
			// When DownloadFile reports false for downloadUrl, no transfer is started.
			if (!DownloadFile(downloadUrl))
			{
				if (isBusy)
				{
					startButton10.Enabled = true;
					logText = logText + Module.bq<string>(11316264u) + Environment.NewLine;
					isBusy = false;
					mainTabs.SelectedTab = logTab;
					DateTime waitStart = DateTime.Now;
					while (true)
					{
						DateTime now = DateTime.Now;
						TimeSpan waited = now.Subtract(waitStart);
						if (waited.Seconds >= 1)
						{
							break;
						}
						Application.DoEvents();
						Thread.Sleep(1);
					}
					isBusy = true;
					startToolButton.PerformClick();
					return;
				}
				MessageBox.Show(Module.bn<string>(115948521u) + Environment.NewLine + Environment.NewLine + Module.bq<string>(4053747157u), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bp<string>(1674734093u));
				startButton10.Enabled = true;
				return;
			}
			startButton10.Text = Module.bp<string>(3569499888u);
			using (webClient = new WebClient())
			{
				// OnDownloadCompleted50 receives the end of the transfer; the stopwatch starts
				// after the call and feeds the speed shown during progress.
				webClient.DownloadFileCompleted += OnDownloadCompleted50;
				webClient.DownloadProgressChanged += OnDownloadProgress10;
				webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bn<string>(1989480853u) + fileName);
				stopwatch.Start();
			}
		}
		catch (Exception ex)
		{
			// The field is cleared so a failed client is not reused.
			webClient = null;
			if (!isBusy)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				startButton10.Enabled = true;
			}
			else
			{
				startButton10.Enabled = true;
				logText = logText + Module.br<string>(2657549024u) + Environment.NewLine;
				isBusy = false;
				mainTabs.SelectedTab = logTab;
				DateTime failedAt = DateTime.Now;
				while (true)
				{
					DateTime now = DateTime.Now;
					TimeSpan waited = now.Subtract(failedAt);
					if (waited.Seconds >= 1)
					{
						break;
					}
					Application.DoEvents();
					Thread.Sleep(1);
				}
				isBusy = true;
				startToolButton.PerformClick();
			}
			// The button text is reset after either catch branch.
			startButton10.Text = Module.br<string>(3780134367u);
		}
	}

	private void OnDownloadProgress10(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received divided by 1024 and by elapsed seconds, so 2,048,000 bytes after
		// 4 s gives 500.
		speedLabel2.Text = string.Format(Module.bp<string>(1219701457u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bp<string>(3671370869u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3338598073u);
		// Sizes are shown in megabytes: 5,242,880 bytes / 1024 / 1024 = 5.
		bytesLabel2.Text = string.Format(Module.bn<string>(3932904995u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(2088198914u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(2161507952u)));
	}
}
