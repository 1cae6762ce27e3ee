/*
 * Downloads a file to a path built from GetStartupPath() and fileName2 and shows its progress on
 * labels and a progress bar. When a copy already exists, it first checks a remote version page to
 * decide whether to download again. The click handler makes that decision, starts an asynchronous
 * WebClient download and keeps the client in webClient. The progress handler stores
 * TotalBytesToReceive in totalBytes, and the completion handler compares that value with the size
 * of the file on disk. When isBusy is set, errors are appended to logText and the flow moves on by
 * clicking startButton6 or AlarmSaveButton instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnNotifyConfigButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		// Any exception in this block, including a missing file when its size is read, goes to the
		// catch below, which clears webClient and reports or continues the same way as a failed
		// download.
		try
		{
			this.webClient = null;
			this.downloadTimer.Reset();
			this.progressBar.Value = 0;
			this.NotifyConfigButton.Enabled = true;
			// On a cancelled download the partial file is removed, and the message shown depends
			// on whether IsInternetAvailable reports a connection.
			if (e.Cancelled)
			{
				if (IsInternetAvailable())
				{
					MessageBox.Show(Module.bo<string>(3133709899u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (File.Exists(GetStartupPath() + Module.bo<string>(1066752276u) + this.fileName2))
					{
						File.Delete(GetStartupPath() + Module.bq<string>(1763538268u) + this.fileName2);
					}
				}
				else
				{
					MessageBox.Show(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (File.Exists(GetStartupPath() + Module.bp<string>(2521470224u) + this.fileName2))
					{
						File.Delete(GetStartupPath() + Module.bp<string>(2521470224u) + this.fileName2);
					}
				}
				if (this.isBusy)
				{
					this.ShowIdleState();
				}
			}
			this.sizeLabel.Text = "0/0 MB";
			this.speedLabel.Text = "0 Kb/sec";
			this.percentLabel.Text = "0 %";
			if (!this.isBusy)
			{
				this.statusGroup.Text = Module.bq<string>(1946652226u);
			}
			else
			{
				this.statusGroup.Text = Module.bq<string>(2013926243u);
			}
			// A cancelled download stops here, after the labels are reset, so the size check below
			// never runs on a partial file.
			if (e.Cancelled)
			{
				return;
			}
			// A file shorter or longer than the total last reported by the progress handler counts
			// as a failed download.
			if (new FileInfo(GetStartupPath() + Module.bp<string>(2521470224u) + this.fileName2).Length != this.totalBytes)
			{
				// The counter starts at 0, so the download is retried at 0 and 1 and abandoned on
				// the third size mismatch, when the counter is 2.
				if (this.NotifyConfigButtonRetries < 2)
				{
					this.NotifyConfigButtonRetries++;
					if (File.Exists(GetStartupPath() + Module.br<string>(1854818843u) + this.fileName2))
					{
						File.Delete(GetStartupPath() + Module.bq<string>(1763538268u) + this.fileName2);
					}
					this.statusGroup.Text = Module.bq<string>(2079395717u);
					// PerformClick does nothing on a disabled button, so the button is enabled
					// first; it is disabled again only if the click really started a new download.
					this.NotifyConfigButton.Enabled = true;
					this.NotifyConfigButton.PerformClick();
					if (this.IsDownloading())
					{
						this.NotifyConfigButton.Enabled = false;
					}
					return;
				}
				if (File.Exists(GetStartupPath() + Module.bp<string>(2521470224u) + this.fileName2))
				{
					File.Delete(GetStartupPath() + Module.bq<string>(1763538268u) + this.fileName2);
				}
				// In isBusy mode the failure is only logged and the chain moves on to
				// startButton6; otherwise the user sees a message box.
				if (this.isBusy)
				{
					this.NotifyConfigButton.Enabled = true;
					this.statusGroup.Text = Module.bq<string>(2013926243u);
					this.logText = this.logText + Module.bo<string>(4021955415u) + Environment.NewLine;
					this.startButton6.PerformClick();
				}
				else
				{
					MessageBox.Show(Module.bq<string>(368737618u), Module.bq<string>(2494976450u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				// The retry counter is cleared so the next manual attempt again gets two retries.
				this.NotifyConfigButtonRetries = 0;
				this.progressBar.Value = 0;
				this.NotifyConfigButton.Enabled = true;
				this.sizeLabel.Text = "0/0 MB";
				this.speedLabel.Text = "0 Kb/sec";
				this.percentLabel.Text = "0 %";
				if (!this.isBusy)
				{
					this.statusGroup.Text = "Downloaded FAILED! Check Internet Connection...";
				}
				else
				{
					this.statusGroup.Text = Module.bn<string>(2232367590u);
				}
				return;
			}
			// A complete file resets the retry count before the helper files are written.
			this.NotifyConfigButtonRetries = 0;
			this.NotifyConfigButton.Enabled = true;
			// The file is overwritten each time (append is false) with three lines, each starting
			// with the startup path.
			using (StreamWriter streamWriter = new StreamWriter(GetStartupPath() + Module.bo<string>(3112936551u), false))
			{
				streamWriter.WriteLine(GetStartupPath() + Module.bn<string>(1117928744u) + AppDomain.CurrentDomain.FriendlyName);
				streamWriter.WriteLine(GetStartupPath() + Module.bn<string>(1926088455u));
				streamWriter.WriteLine(GetStartupPath() + Module.bq<string>(265112376u));
				streamWriter.Close();
			}
			// The second file is also overwritten; its second line joins fileName2 with the
			// startup path twice.
			using (StreamWriter scriptWriter = new StreamWriter(GetStartupPath() + Module.bo<string>(1218255420u), false))
			{
				scriptWriter.WriteLine(Module.bo<string>(2707739059u) + GetStartupPath() + Module.bo<string>(1596121449u));
				scriptWriter.WriteLine(string.Concat(new string[]
				{
					this.fileName2,
					Module.bn<string>(3792031014u),
					GetStartupPath(),
					Module.br<string>(381045410u),
					GetStartupPath(),
					Module.bq<string>(4266045381u)
				}));
				scriptWriter.Close();
			}
			// In isBusy mode the chain continues with startButton6 instead of starting the
			// process.
			if (this.isBusy)
			{
				this.startButton6.PerformClick();
			}
			else
			{
				ProcessStartInfo processStartInfo = new ProcessStartInfo();
				processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
				processStartInfo.FileName = GetStartupPath() + Module.bn<string>(533698473u);
				Process.Start(processStartInfo);
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (!this.isBusy)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.NotifyConfigButtonRetries = 0;
				this.progressBar.Value = 0;
				this.NotifyConfigButton.Enabled = true;
				this.sizeLabel.Text = "0/0 MB";
				this.speedLabel.Text = "0 Kb/sec";
				this.percentLabel.Text = "0 %";
				this.statusGroup.Text = "Downloaded FAILED! Check Internet Connection or Firewall Settings...";
			}
			else
			{
				this.NotifyConfigButton.Enabled = true;
				this.logText = this.logText + Module.bq<string>(3699799957u) + Environment.NewLine;
				this.startButton6.PerformClick();
			}
		}
	}

	private void OnStartButton6Click(object sender, EventArgs e)
	{
		try
		{
			// Returns at once while another download is running, so a second click cannot replace
			// webClient.
			if (this.IsDownloading())
			{
				MessageBox.Show("No Internet connection...", Module.bn<string>(1035428424u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.PauseDuringRunAll();
			// A stop request during isBusy mode returns to the idle state and clears the flag, so
			// the next run starts fresh.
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
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadGlobalSetting(Module.bo<string>(2793877305u));
			// settingValue is read after LoadGlobalSetting; when it matches during isBusy mode,
			// this step is skipped by moving on to AlarmSaveButton.
			if (this.isBusy && settingValue == Module.bn<string>(2267664620u))
			{
				this.AlarmSaveButton.PerformClick();
				return;
			}
			this.startButton6.Enabled = false;
			this.LoadConfig(Module.bp<string>(2662563593u));
			// If the file is already present, it is downloaded again only when the version check
			// asks for it; otherwise TryFetchContent must succeed on downloadUrl2 first.
			if (File.Exists(GetStartupPath() + Module.bo<string>(1066752276u) + this.fileName2))
			{
				// Stays false when there is no connection or the page has no versionUpdate entry,
				// and in both cases the existing file is kept.
				bool updateNeeded = false;
				if (IsInternetAvailable())
				{
					WebClient client = new WebClient();
					this.webClient = client;
					using (client)
					{
						string versionPage = string.Empty;
						versionPage = this.webClient.DownloadString("http://updates.example/b/myupdate.txt");
						Match match = new Regex(@"versionUpdate=(\d+)").Match(versionPage);
						if (match.Success)
						{
							// The whole match is passed on, prefix included, e.g.
							// "versionUpdate=42" rather than "42".
							string version = match.ToString();
							updateNeeded = this.IsDownloadNeeded(GetStartupPath() + Module.bn<string>(1412482369u) + this.fileName2, version);
						}
					}
				}
				this.webClient = null;
				if (!updateNeeded)
				{
					this.startButton6.Enabled = true;
					if (this.isBusy)
					{
						this.AlarmSaveButton.PerformClick();
					}
					return;
				}
				if (!this.isBusy)
				{
					// Yes continues to the download, No logs and moves to AlarmSaveButton, and
					// Cancel or closing the box only re-enables the button.
					DialogResult dialogResult = MessageBox.Show(Module.br<string>(3698382211u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(1963688412u), "Check For Update", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						this.logText = this.logText + Module.br<string>(1730747729u) + Environment.NewLine;
						this.AlarmSaveButton.PerformClick();
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						this.startButton6.Enabled = true;
						return;
					}
				}
				File.Delete(GetStartupPath() + Module.br<string>(1854818843u) + this.fileName2);
				// When isPaused is set the old file has already been deleted, but no download
				// starts.
				if (this.isPaused)
				{
					MessageBox.Show("This version is no longer compatible" + Environment.NewLine + Environment.NewLine + "Please download Windows 10 Repair Toolbox again", "Update Note", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, Module.bn<string>(3723679631u));
					this.startButton6.Enabled = true;
					return;
				}
			}
			else if (!TryFetchContent(this.downloadUrl2))
			{
				// When the fetch fails in isBusy mode, LaunchInstaller is called with fileName2
				// instead of downloading it.
				if (this.isBusy)
				{
					this.LaunchInstaller(GetStartupPath() + Module.bp<string>(1178583865u), this.fileName2);
					return;
				}
				this.startButton6.Enabled = true;
				return;
			}
			if (!Directory.Exists(downloadsFolder))
			{
				Directory.CreateDirectory(downloadsFolder);
			}
			// The completion and progress handlers are attached before DownloadFileAsync, so the
			// first progress event and the completion event both reach this form.
			WebClient downloadClient = new WebClient();
			this.webClient = downloadClient;
			using (downloadClient)
			{
				this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnStartButton6DownloadCompleted);
				this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnStartButton6DownloadProgress);
				// downloadTimer is started here, and the speed shown by the progress handler is
				// measured from this moment.
				this.downloadTimer.Start();
				this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), GetStartupPath() + Module.bp<string>(2521470224u) + this.fileName2);
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			// In isBusy mode the error is logged and the flow moves on; otherwise the exception
			// message is shown and the button is enabled again.
			if (this.isBusy)
			{
				this.AlarmSaveButton.PerformClick();
				this.startButton6.Enabled = true;
				this.logText = this.logText + Module.br<string>(1730747729u) + Environment.NewLine;
			}
			else
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.startButton6.Enabled = true;
			}
		}
	}

	private void OnStartButton6DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is the bytes received so far divided by the seconds elapsed, e.g. 512000 bytes
		// after 2 s gives 500 / 2 = "250.00 Kb/Sec".
		this.speedLabel.Text = string.Format("{0} Kb/Sec", (e.BytesReceived / 1024.0 / this.downloadTimer.Elapsed.TotalSeconds).ToString("0.00"));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + " %";
		// Sizes are bytes divided by 1024 twice, e.g. 5242880 bytes shows as "5.00 MB".
		this.sizeLabel.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
		// Stored on every progress event, so the completion check compares the file size with the
		// last total the server reported.
		this.totalBytes = e.TotalBytesToReceive;
	}
}
