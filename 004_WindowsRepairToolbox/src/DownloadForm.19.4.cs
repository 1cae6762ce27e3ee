using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadCompleted10(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.downloadTimer);
			this.webClient = null;
			if (this.IsCancelled(e))
			{
				if (!this.IsInternetAvailable())
				{
					this.ShowMessageBox(Module.bo<string>(1467175315u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(3199272087u))))
					{
						this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(3489456650u)));
					}
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.statusLabel, Module.bn<string>(2653990523u));
					this.SetControlText(this.speedLabel2, Module.bp<string>(3118066190u));
					this.SetControlText(this.percentLabel2, Module.bp<string>(1649964981u));
					this.SetControlText(this.messageLabel, "");
					if (this.isBusy)
					{
						this.ShowIdleState();
					}
					this.SetControlEnabled(this.stopButton, true);
				}
				else if (this.IsInternetAvailable())
				{
					this.ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(1823691463u))))
					{
						this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(3199272087u)));
					}
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.statusLabel, Module.bp<string>(2680720866u));
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.statusLabel, Module.bp<string>(2680720866u));
					this.SetControlEnabled(this.stopButton, true);
				}
				return;
			}
			if (this.GetFileLength(this.CreateFileInfo(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(1823691463u)))) != this.totalBytes)
			{
				if (this.maxHeight < 2)
				{
					this.maxHeight++;
					if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(4138371212u))))
					{
						this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(2140531327u)), true);
					}
					this.SetControlText(this.messageLabel, Module.bq<string>(4141321759u));
					this.SetControlEnabled(this.stopButton, true);
					this.ClickButton(this.stopButton);
					this.SetControlEnabled(this.stopButton, false);
					return;
				}
				if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(2251152506u))))
				{
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(2140531327u)), true);
				}
				if (!this.isBusy)
				{
					this.ShowMessageBox(Module.bq<string>(368737618u), Module.bo<string>(4080762198u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					this.SetControlEnabled(this.stopButton, true);
					this.SetControlText(this.messageLabel, "");
					this.logText = this.JoinThree(this.logText, Module.br<string>(1486134473u), this.GetNewLine());
					this.ClickButton(this.LogOffButton);
				}
				this.maxHeight = 0;
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.statusLabel, Module.bp<string>(2680720866u));
				this.SetControlText(this.speedLabel2, Module.br<string>(2350961781u));
				this.SetControlText(this.percentLabel2, Module.bp<string>(1649964981u));
				this.SetControlText(this.messageLabel, "");
				this.SetControlEnabled(this.stopButton, true);
				return;
			}
			if (!this.isBusy)
			{
				this.SetControlText(this.statusLabel2, Module.br<string>(2109735979u));
			}
			BackgroundWorker backgroundWorker = this.CreateBackgroundWorker();
			this.AddDoWorkHandler(backgroundWorker, HandlerCache.CachedDoWorkHandler08 ?? (HandlerCache.CachedDoWorkHandler08 = new DoWorkEventHandler(HandlerCache.Instance.RunExtractionWithFallback)));
			this.AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnSaveCompleted));
			this.StartWorker(backgroundWorker);
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (this.isBusy)
			{
				this.SetControlEnabled(this.stopButton, true);
				this.logText = this.JoinThree(this.logText, Module.bq<string>(3381197234u), this.GetNewLine());
				this.ClickButton(this.LogOffButton);
				return;
			}
			this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.maxHeight = 0;
			this.SetProgressValue(this.progressBar2, 0);
			this.SetControlText(this.statusLabel, Module.bo<string>(278914302u));
			this.SetControlText(this.speedLabel2, Module.bn<string>(67114927u));
			this.SetControlText(this.percentLabel2, Module.bo<string>(4093824365u));
			this.SetControlText(this.messageLabel, "");
			this.SetControlEnabled(this.stopButton, true);
		}
	}

	private void OnStartClicked2(object sender, EventArgs e)
	{
		try
		{
			this.PollSensorsIfDue();
			if (this.isBusy && this.isRetryPending)
			{
				try
				{
					this.ShowIdleState();
					this.isRetryPending = false;
					return;
				}
				catch (Exception innerEx)
				{
					this.ShowMessageBox(this.GetExceptionMessage(innerEx), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			if (this.IsLegacyWindows())
			{
				if (!this.isBusy)
				{
					this.ShowMessageBox(Module.bo<string>(1546232976u), Module.bp<string>(3494617391u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					return;
				}
				this.ClickButton(this.cancelButton11);
				return;
			}
			if (this.HasWebClient())
			{
				this.ShowMessageBox(Module.bp<string>(1930338417u), Module.bn<string>(1035428424u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.ReadServerConfig(Module.br<string>(1780126758u));
			if (this.isBusy && this.StringEquals(DownloadForm.installPath, Module.bn<string>(2267664620u)))
			{
				this.ClickButton(this.cancelButton11);
				return;
			}
			this.SetControlEnabled(this.LogOffButton, false);
			this.LoadConfiguration(Module.bn<string>(3294876792u));
			if (!this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(2932242202u))))
			{
				this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2651292471u)));
			}
			else if (!this.FileExists(this.JoinThree(this.GetStartupPath(), Module.bp<string>(419134906u), this.fileName2)))
			{
				this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(2932242202u)), true);
				this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(1158637543u)));
			}
			else
			{
				bool needed = false;
				if (this.IsInternetAvailable())
				{
					WebClient client = this.CreateWebClient();
					this.webClient = client;
					try
					{
						string page = string.Empty;
						page = this.DownloadText(this.webClient, this.downloadUrl2);
						Match versionMatch = this.MatchRegex(this.CreateRegex(Module.bp<string>(1419040404u)), page);
						if (this.IsGroupSuccess(versionMatch))
						{
							string version = this.ObjectToText(versionMatch);
							needed = this.IsDownloadNeeded(this.JoinThree(this.GetStartupPath(), Module.bq<string>(2814951810u), this.fileName2), version);
						}
					}
					finally
					{
						if (client != null)
						{
							this.DisposeObject(client);
						}
					}
					this.webClient = null;
				}
				if (!needed)
				{
					if (this.isBusy)
					{
						this.SetControlEnabled(this.LogOffButton, true);
						this.ClickButton(this.cancelButton11);
						return;
					}
					this.SetControlEnabled(this.LogOffButton, true);
					this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(78930812u)), this.fileName2);
					return;
				}
				if (this.isBusy || this.isPaused)
				{
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2651292471u)), true);
					this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(1158637543u)));
				}
				else
				{
					DialogResult answer = this.ShowMessageBox(this.ConcatFour(Module.br<string>(3698382211u), this.GetNewLine(), this.GetNewLine(), Module.bq<string>(2361508181u)), Module.bp<string>(743517295u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						this.SetControlEnabled(this.LogOffButton, true);
						this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(2932242202u)), this.fileName2);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						this.SetControlEnabled(this.LogOffButton, true);
						return;
					}
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(1158637543u)), true);
					this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(1158637543u)));
				}
			}
			if (!this.TryDownloadFile(this.downloadUrl2))
			{
				if (this.isBusy)
				{
					this.SetControlEnabled(this.LogOffButton, true);
					this.logText = this.JoinThree(this.logText, Module.bp<string>(388284519u), this.GetNewLine());
					this.ClickButton(this.cancelButton11);
					return;
				}
				this.ShowMessageBoxFull(this.ConcatFour(Module.bn<string>(2489110383u), this.GetNewLine(), this.GetNewLine(), Module.bp<string>(852853626u)), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(660978251u));
				this.SetControlEnabled(this.LogOffButton, true);
				return;
			}
			string text = string.Empty;
			WebClient downloader = this.CreateWebClient();
			this.webClient = downloader;
			try
			{
				text = this.DownloadText(this.webClient, this.downloadUrl2);
				Match urlMatch = this.MatchRegex(this.CreateRegex(Module.bn<string>(3650692269u)), text);
				if (this.IsGroupSuccess(urlMatch))
				{
					string fileUrl = this.ObjectToText(urlMatch);
					this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted11));
					this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged15));
					this.StartStopwatch(this.downloadTimer);
					this.StartFileDownload(this.webClient, this.CreateUri(fileUrl), this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(1488581861u)));
				}
			}
			finally
			{
				if (downloader != null)
				{
					this.DisposeObject(downloader);
				}
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (this.isBusy)
			{
				this.SetControlEnabled(this.LogOffButton, true);
				this.logText = this.JoinThree(this.logText, Module.bn<string>(2979235324u), this.GetNewLine());
				this.ClickButton(this.cancelButton11);
			}
			else
			{
				this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			this.SetControlEnabled(this.LogOffButton, true);
		}
	}

	private void OnDownloadProgressChanged15(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel2.Text = string.Format(Module.br<string>(3960286532u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.downloadTimer).TotalSeconds).ToString(Module.bq<string>(2813363220u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2701163688u);
		this.statusLabel.Text = string.Format(Module.bp<string>(3695598232u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(2427289781u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(2995383324u)));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
