using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    private void OnCloseButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.downloadStopwatch);
			this.webClient = null;
			if (this.IsCancelled(e) && !this.IsInternetAvailable())
			{
				this.ShowMessageBoxWithDefault(Module.bo<string>(2327551103u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (this.FileExists(this.JoinStrings(this.GetStartupPath(), Module.bn<string>(3871011600u))))
				{
					this.DeleteFile(this.JoinStrings(this.GetStartupPath(), Module.bo<string>(707216867u)));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bq<string>(536491620u));
				this.SetControlText(this.speedLabel2, Module.bn<string>(3275398497u));
				this.SetControlText(this.percentLabel2, Module.bq<string>(1390021869u));
				this.SetControlText(this.messageLabel, "");
				if (this.isBusy)
				{
					this.ResetInterface();
				}
				this.SetEnabled(this.closeButton, true);
			}
			else if (this.IsCancelled(e) && this.IsInternetAvailable())
			{
				this.ShowMessageBoxWithDefault(Module.bo<string>(1049055031u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (this.FileExists(this.JoinStrings(this.GetStartupPath(), Module.bp<string>(1539649454u))))
				{
					this.DeleteFile(this.JoinStrings(this.GetStartupPath(), Module.bm<string>(1738894747u)));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bo<string>(1242992748u));
				this.SetControlText(this.speedLabel2, Module.bo<string>(1745737952u));
				this.SetControlText(this.percentLabel2, Module.bo<string>(2442420873u));
				this.SetControlText(this.messageLabel, "");
				if (this.isBusy)
				{
					this.ResetInterface();
				}
				this.SetEnabled(this.closeButton, true);
			}
			else if (!this.IsCancelled(e))
			{
				if (this.GetFileLength(this.CreateFileInfo(this.JoinStrings(this.GetStartupPath(), Module.bq<string>(1639901343u)))) != this.totalBytes)
				{
					if (this.closeButtonRetries >= 2)
					{
						if (this.DirectoryExists(this.JoinStrings(this.GetStartupPath(), Module.bo<string>(53800070u))))
						{
							this.DeleteDirectory(this.JoinStrings(this.GetStartupPath(), Module.bo<string>(53800070u)), true);
						}
						if (this.isBusy)
						{
							this.SetEnabled(this.closeButton, true);
							this.SetControlText(this.messageLabel, "");
							this.logText = this.JoinThreeStrings(this.logText, Module.bn<string>(733692669u), this.GetNewLine());
							this.PerformButtonClick(this.cancelButton11);
						}
						else
						{
							this.ShowMessageBoxWithDefault(Module.bq<string>(3172297852u), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
						this.closeButtonRetries = 0;
						this.SetProgressValue(this.progressBar2, 0);
						this.SetControlText(this.bytesLabel2, Module.bp<string>(1182964755u));
						this.SetControlText(this.speedLabel2, Module.bn<string>(3275398497u));
						this.SetControlText(this.percentLabel2, Module.bn<string>(26204178u));
						this.SetControlText(this.messageLabel, "");
						this.SetEnabled(this.closeButton, true);
					}
					else
					{
						this.closeButtonRetries++;
						if (this.DirectoryExists(this.JoinStrings(this.GetStartupPath(), Module.bm<string>(1917684838u))))
						{
							this.DeleteDirectory(this.JoinStrings(this.GetStartupPath(), Module.bo<string>(53800070u)), true);
						}
						this.SetControlText(this.messageLabel, Module.bm<string>(2567877890u));
						this.SetEnabled(this.closeButton, true);
						this.PerformButtonClick(this.closeButton);
						if (this.HasWebClient())
						{
							this.SetEnabled(this.closeButton, false);
						}
					}
				}
				else
				{
					this.closeButtonRetries = 0;
					if (!this.isBusy)
					{
						this.SetControlText(this.statusLabel5, Module.bm<string>(2621869730u));
					}
					BackgroundWorker backgroundWorker = this.CreateBackgroundWorker();
					DoWorkEventHandler applyUpdateHandler;
					if ((applyUpdateHandler = AppConfig.HandlerCache.CachedApplyUpdatePackage) == null)
					{
						applyUpdateHandler = (AppConfig.HandlerCache.CachedApplyUpdatePackage = new DoWorkEventHandler(AppConfig.HandlerCache.Instance.ApplyUpdatePackage));
					}
					this.AddDoWorkHandler(backgroundWorker, applyUpdateHandler);
					this.AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnStepCompleted));
					this.StartWorkerAsync(backgroundWorker);
				}
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (this.isBusy)
			{
				this.SetEnabled(this.closeButton, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bo<string>(2682395860u), this.GetNewLine());
				this.PerformButtonClick(this.cancelButton11);
			}
			else
			{
				this.ShowMessageBoxWithDefault(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.closeButtonRetries = 0;
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bn<string>(3163523109u));
				this.SetControlText(this.speedLabel2, Module.bn<string>(3275398497u));
				this.SetControlText(this.percentLabel2, Module.bm<string>(521238993u));
				this.SetControlText(this.messageLabel, "");
				this.SetEnabled(this.closeButton, true);
			}
		}
	}

	private void OnCancelButton11Click(object sender, EventArgs e)
	{
		try
		{
			if (this.HasWebClient())
			{
				this.ShowMessageBoxWithDefault(Module.bo<string>(4022260131u), Module.bo<string>(4137129901u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.LoadSetting(Module.bn<string>(3154766873u));
			if (this.isBusy && this.StringEquals(AppConfig.settingValue, Module.bm<string>(372318673u)))
			{
				this.PerformButtonClick(this.startButton2);
				return;
			}
			this.SetEnabled(this.cancelButton11, false);
			this.ReadConfig(Module.bn<string>(3154766873u));
			if (this.DirectoryExists(this.JoinStrings(this.GetStartupPath(), Module.bo<string>(2618256515u))))
			{
				if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bm<string>(3936105157u), this.packageFileName)))
				{
					if (this.IsFileOutdated(this.JoinThreeStrings(this.GetStartupPath(), Module.bq<string>(3449493377u), this.packageFileName), this.packageUrl))
					{
						if (this.isBusy)
						{
							this.DeleteDirectory(this.JoinStrings(this.GetStartupPath(), Module.bp<string>(1585380302u)), true);
							this.CreateDirectory(this.JoinStrings(this.GetStartupPath(), Module.bn<string>(1900957168u)));
						}
						else
						{
							DialogResult dialogResult = this.ShowMessageBoxWithDefault(this.JoinFourStrings(Module.bo<string>(768585066u), this.GetNewLine(), this.GetNewLine(), Module.bo<string>(3476248803u)), Module.bo<string>(2370817227u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
							if (dialogResult == DialogResult.No)
							{
								this.SetEnabled(this.cancelButton11, true);
								this.LaunchProcess(this.JoinStrings(this.GetStartupPath(), Module.bn<string>(1900957168u)), this.packageFileName);
								return;
							}
							if (dialogResult != DialogResult.Yes)
							{
								this.SetEnabled(this.cancelButton11, true);
								return;
							}
							this.DeleteDirectory(this.JoinStrings(this.GetStartupPath(), Module.bo<string>(2618256515u)), true);
							this.CreateDirectory(this.JoinStrings(this.GetStartupPath(), Module.bm<string>(2201676155u)));
						}
					}
					else
					{
						this.SetEnabled(this.cancelButton11, true);
						if (this.isBusy)
						{
							this.PerformButtonClick(this.startButton2);
						}
						else
						{
							this.LaunchProcess(this.JoinStrings(this.GetStartupPath(), Module.bp<string>(1585380302u)), this.packageFileName);
						}
						return;
					}
				}
				else
				{
					this.DeleteDirectory(this.JoinStrings(this.GetStartupPath(), Module.bn<string>(1900957168u)), true);
					this.CreateDirectory(this.JoinStrings(this.GetStartupPath(), Module.bq<string>(3722653887u)));
				}
			}
			else
			{
				this.CreateDirectory(this.JoinStrings(this.GetStartupPath(), Module.bm<string>(2201676155u)));
			}
			if (this.DownloadFile(this.packageUrl))
			{
				using (this.webClient = this.CreateWebClient())
				{
					this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnCancelButton11DownloadCompleted));
					this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnCancelButton11DownloadProgress));
					this.StartStopwatch(this.downloadStopwatch);
					this.StartDownloadFile(this.webClient, this.CreateUri(this.packageUrl), this.JoinStrings(this.GetStartupPath(), Module.bn<string>(3914714152u)));
				}
				return;
			}
			if (this.isBusy)
			{
				this.SetEnabled(this.cancelButton11, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bm<string>(3845273186u), this.GetNewLine());
				this.PerformButtonClick(this.startButton2);
			}
			else
			{
				this.ShowMessageBoxWithDefault(this.JoinFourStrings(Module.bq<string>(1862668920u), this.GetNewLine(), this.GetNewLine(), Module.bp<string>(4188955906u)), Module.bp<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.SetEnabled(this.cancelButton11, true);
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (!this.isBusy)
			{
				this.ShowMessageBoxWithDefault(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				this.SetEnabled(this.cancelButton11, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bo<string>(2927064002u), this.GetNewLine());
				this.PerformButtonClick(this.startButton2);
			}
			this.SetEnabled(this.cancelButton11, true);
		}
	}

	private void OnCancelButton11DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel2.Text = string.Format(Module.bm<string>(58457585u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.downloadStopwatch).TotalSeconds).ToString(Module.bp<string>(2068391673u)));
		this.progressBar2.Value = 90;
		this.percentLabel2.Text = e.ProgressPercentage + Module.bn<string>(859132360u);
		this.bytesLabel2.Text = string.Format(Module.bp<string>(804793577u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(399911365u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(3987058660u)));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
