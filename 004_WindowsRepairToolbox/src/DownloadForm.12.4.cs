public partial class DownloadForm : global::System.Windows.Forms.Form
{
	private void OnCheckCompleted(object sender, global::System.ComponentModel.AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.downloadTimer);
			this.webClient = null;
			if (this.IsCancelled(e) && !this.IsInternetAvailable())
			{
				this.ShowMessageBox(Module.bn<string>(1233332792u), "", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(1013315074u))))
				{
					this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(409675161u)));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.statusLabel, Module.bo<string>(278914302u));
				this.SetControlText(this.speedLabel2, Module.br<string>(2350961781u));
				this.SetControlText(this.percentLabel2, Module.bo<string>(4093824365u));
				this.SetControlText(this.messageLabel, "");
				if (this.isBusy)
				{
					this.ShowIdleState();
				}
				this.SetControlEnabled(this.DonateButton, true);
				return;
			}
			if (this.IsCancelled(e))
			{
				if (this.IsInternetAvailable())
				{
					this.ShowMessageBox(Module.bp<string>(3008729859u), "", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Asterisk, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
					if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(1013315074u))))
					{
						this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(786302998u)));
					}
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.statusLabel, Module.br<string>(3798316593u));
					this.SetControlText(this.speedLabel2, Module.bp<string>(3118066190u));
					this.SetControlText(this.percentLabel2, Module.bp<string>(1649964981u));
					this.SetControlText(this.messageLabel, "");
					this.SetControlEnabled(this.DonateButton, true);
				}
				return;
			}
			if (this.GetFileLength(this.CreateFileInfo(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(409675161u)))) == this.totalBytes)
			{
				if (!this.isBusy)
				{
					this.SetControlText(this.statusLabel2, Module.bq<string>(4075636332u));
				}
				global::System.ComponentModel.BackgroundWorker worker = this.CreateBackgroundWorker();
				this.AddDoWorkHandler(worker, global::DownloadForm.HandlerCache.CachedDoWorkHandler03 ?? (global::DownloadForm.HandlerCache.CachedDoWorkHandler03 = new global::System.ComponentModel.DoWorkEventHandler(global::DownloadForm.HandlerCache.Instance.RunArchiveJob)));
				this.AddRunWorkerCompletedHandler(worker, new global::System.ComponentModel.RunWorkerCompletedEventHandler(this.OnRepairCompleted));
				this.StartWorker(worker);
				return;
			}
			if (this.lineCount < 2)
			{
				this.lineCount++;
				if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(3422943456u))))
				{
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(1732322604u)), true);
				}
				this.SetControlText(this.messageLabel, Module.bo<string>(2144480308u));
				this.SetControlEnabled(this.DonateButton, true);
				this.ClickButton(this.DonateButton);
				this.SetControlEnabled(this.DonateButton, false);
				return;
			}
			if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(3422943456u))))
			{
				this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(1582539883u)), true);
			}
			if (this.isBusy)
			{
				this.SetControlEnabled(this.DonateButton, true);
				this.SetControlText(this.messageLabel, "");
				this.logText = this.JoinThree(this.logText, Module.bn<string>(3287757136u), this.GetNewLine());
				this.ClickButton(this.WikiButton);
			}
			else
			{
				this.ShowMessageBox(Module.bp<string>(1806030218u), Module.bp<string>(561600378u), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
			}
			this.lineCount = 0;
			this.SetProgressValue(this.progressBar2, 0);
			this.SetControlText(this.statusLabel, Module.bq<string>(124780922u));
			this.SetControlText(this.speedLabel2, Module.bo<string>(2502149522u));
			this.SetControlText(this.percentLabel2, Module.br<string>(2712800484u));
			this.SetControlText(this.messageLabel, "");
			this.SetControlEnabled(this.DonateButton, true);
		}
		catch (global::System.Exception ex)
		{
			this.webClient = null;
			if (this.isBusy)
			{
				this.SetControlEnabled(this.DonateButton, true);
				this.logText = this.JoinThree(this.logText, Module.bq<string>(1995573137u), this.GetNewLine());
				this.ClickButton(this.WikiButton);
				return;
			}
			this.ShowMessageBox(this.GetExceptionMessage(ex), "", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
			this.lineCount = 0;
			this.SetProgressValue(this.progressBar2, 0);
			this.SetControlText(this.statusLabel, Module.bo<string>(278914302u));
			this.SetControlText(this.speedLabel2, Module.bq<string>(1867163510u));
			this.SetControlText(this.percentLabel2, Module.br<string>(2712800484u));
			this.SetControlText(this.messageLabel, "");
			this.SetControlEnabled(this.DonateButton, true);
		}
	}

	private void OnUpdateClick(object sender, global::System.EventArgs e)
	{
		try
		{
			if (this.HasWebClient())
			{
				this.ShowMessageBox(Module.br<string>(30616152u), Module.bp<string>(915461051u), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return;
			}
			this.PollSensorsIfDue();
			if (this.isBusy && this.isRetryPending)
			{
				try
				{
					this.ShowIdleState();
					this.isRetryPending = false;
					return;
				}
				catch (global::System.Exception retryError)
				{
					this.ShowMessageBox(this.GetExceptionMessage(retryError), "", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				}
			}
			this.ReadServerConfig(Module.bp<string>(2467953562u));
			if (this.isBusy && this.StringEquals(global::DownloadForm.installPath, Module.bn<string>(2267664620u)))
			{
				this.ClickButton(this.ActionButton);
				return;
			}
			this.SetControlEnabled(this.WikiButton, false);
			if (this.Is64BitSystem())
			{
				this.LoadConfiguration(Module.bp<string>(3134851360u));
				if (!this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2989341403u))))
				{
					this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(3302649249u)));
				}
				else if (!this.FileExists(this.JoinThree(this.GetStartupPath(), Module.bp<string>(745330597u), this.fileName2)))
				{
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(868215232u)), true);
					this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(868215232u)));
				}
				else if (!this.IsDownloadNeeded(this.JoinThree(this.GetStartupPath(), Module.bo<string>(3079046973u), this.fileName2), this.downloadUrl2))
				{
					this.SetControlEnabled(this.WikiButton, true);
					if (this.isBusy)
					{
						this.ClickButton(this.ActionButton);
					}
					else
					{
						this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(868215232u)), this.fileName2);
					}
					return;
				}
				else if (this.isBusy || this.isPaused)
				{
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(497023774u)), true);
					this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2989341403u)));
				}
				else
				{
					global::System.Windows.Forms.DialogResult answer = this.ShowMessageBox(this.ConcatFour(Module.bp<string>(1946216936u), this.GetNewLine(), this.GetNewLine(), Module.bn<string>(1963688412u)), Module.bp<string>(743517295u), global::System.Windows.Forms.MessageBoxButtons.YesNoCancel, global::System.Windows.Forms.MessageBoxIcon.Question, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
					if (answer == global::System.Windows.Forms.DialogResult.No)
					{
						this.SetControlEnabled(this.WikiButton, true);
						this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(868215232u)), this.fileName2);
						return;
					}
					if (answer != global::System.Windows.Forms.DialogResult.Yes)
					{
						this.SetControlEnabled(this.WikiButton, true);
						return;
					}
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2989341403u)), true);
					this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2989341403u)));
				}
			}
			else
			{
				this.LoadConfiguration(Module.bq<string>(1104509664u));
				if (!this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2989341403u))))
				{
					this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(868215232u)));
				}
				else if (!this.FileExists(this.JoinThree(this.GetStartupPath(), Module.bo<string>(3079046973u), this.fileName2)))
				{
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2989341403u)), true);
					this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(2392187571u)));
				}
				else if (!this.IsDownloadNeeded(this.JoinThree(this.GetStartupPath(), Module.bq<string>(1276565607u), this.fileName2), this.downloadUrl2))
				{
					this.SetControlEnabled(this.WikiButton, true);
					if (this.isBusy)
					{
						this.ClickButton(this.ActionButton);
					}
					else
					{
						this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2989341403u)), this.fileName2);
					}
					return;
				}
				else if (this.isBusy || this.isPaused)
				{
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(868215232u)), true);
					this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(3302649249u)));
				}
				else
				{
					global::System.Windows.Forms.DialogResult answer = this.ShowMessageBox(this.ConcatFour(Module.bo<string>(1492723116u), this.GetNewLine(), this.GetNewLine(), Module.bp<string>(1618207943u)), Module.br<string>(3624866450u), global::System.Windows.Forms.MessageBoxButtons.YesNoCancel, global::System.Windows.Forms.MessageBoxIcon.Question, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
					if (answer == global::System.Windows.Forms.DialogResult.No)
					{
						this.SetControlEnabled(this.WikiButton, true);
						this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(3302649249u)), this.fileName2);
						return;
					}
					if (answer != global::System.Windows.Forms.DialogResult.Yes)
					{
						this.SetControlEnabled(this.WikiButton, true);
						return;
					}
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2989341403u)), true);
					this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(868215232u)));
				}
			}
			if (!this.TryDownloadFile(this.downloadUrl2))
			{
				if (this.isBusy)
				{
					this.SetControlEnabled(this.WikiButton, true);
					this.logText = this.JoinThree(this.logText, Module.bq<string>(2208746075u), this.GetNewLine());
					this.ClickButton(this.ActionButton);
				}
				else
				{
					this.ShowMessageBoxFull(this.ConcatFour(Module.br<string>(199502517u), this.GetNewLine(), this.GetNewLine(), Module.bp<string>(852853626u)), Module.br<string>(4177446361u), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1, 0, Module.bq<string>(3951128663u));
					this.SetControlEnabled(this.WikiButton, true);
				}
				return;
			}
			global::System.Net.WebClient client;
			this.webClient = client = this.CreateWebClient();
			try
			{
				this.AddDownloadFileCompletedHandler(this.webClient, new global::System.ComponentModel.AsyncCompletedEventHandler(this.OnDownloadCompleted6));
				this.AddDownloadProgressHandler(this.webClient, new global::System.Net.DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged7));
				this.StartStopwatch(this.downloadTimer);
				this.StartFileDownload(this.webClient, this.CreateUri(this.downloadUrl2), this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(1692578246u)));
			}
			finally
			{
				if (client != null)
				{
					this.DisposeObject(client);
				}
			}
		}
		catch (global::System.Exception ex)
		{
			this.webClient = null;
			if (this.isBusy)
			{
				this.SetControlEnabled(this.WikiButton, true);
				this.logText = this.JoinThree(this.logText, Module.bn<string>(1956629006u), this.GetNewLine());
				this.ClickButton(this.ActionButton);
				this.SetControlEnabled(this.WikiButton, true);
			}
			else
			{
				this.ShowMessageBox(this.GetExceptionMessage(ex), "", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				this.SetControlEnabled(this.WikiButton, true);
			}
		}
	}

	private void OnDownloadProgressChanged7(object sender, global::System.Net.DownloadProgressChangedEventArgs e)
	{
		this.speedLabel2.Text = string.Format(Module.bn<string>(1697462786u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.downloadTimer).TotalSeconds).ToString(Module.br<string>(2346398003u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bo<string>(2034577923u);
		this.statusLabel.Text = string.Format(Module.bq<string>(3831679636u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(2995383324u)));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
