using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadCompleted20(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.bdp(this.stopwatch);
			this.webClient = null;
			if (this.bih(e))
			{
				if (!this.HasInternetConnection())
				{
					this.bcj(Module.bo<string>(484282250U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (this.bco(this.bdd(this.bdc(), Module.bn<string>(943934361U))))
					{
						this.bcp(this.bdd(this.bdc(), Module.bp<string>(3826293037U)));
					}
					this.bii(this.progressBar2, 0);
					this.bbw(this.bytesLabel, Module.br<string>(3923652412U));
					this.bbw(this.speedLabel3, Module.bo<string>(971633029U));
					this.bbw(this.percentLabel2, Module.bn<string>(3113728053U));
					this.bbw(this.messageLabel, "");
					if (this.isBusy)
					{
						this.ResetState();
					}
					this.bdx(this.actionButton4, true);
					return;
				}
				if (this.HasInternetConnection())
				{
					this.bcj(Module.br<string>(3078804805U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (this.bco(this.bdd(this.bdc(), Module.bn<string>(943934361U))))
					{
						this.bcp(this.bdd(this.bdc(), Module.br<string>(1437172719U)));
					}
					this.bii(this.progressBar2, 0);
					this.bbw(this.bytesLabel, Module.bp<string>(175944494U));
					this.bbw(this.speedLabel3, Module.br<string>(3851750488U));
					this.bbw(this.percentLabel2, Module.bo<string>(1928096644U));
					this.bbw(this.messageLabel, "");
					if (this.isBusy)
					{
						this.ResetState();
					}
					this.bdx(this.actionButton4, true);
				}
				return;
			}
			if (this.bdr(this.bdq(this.bdd(this.bdc(), Module.bq<string>(4253374446U)))) != this.totalBytes)
			{
				if (this.alertThresholdHigh < 2)
				{
					this.alertThresholdHigh++;
					if (this.bcm(this.bdd(this.bdc(), Module.bp<string>(1532113253U))))
					{
						this.bcn(this.bdd(this.bdc(), Module.bo<string>(1437728968U)), true);
					}
					this.bbw(this.messageLabel, Module.bp<string>(734926586U));
					this.bdx(this.actionButton4, true);
					this.bic(this.actionButton4);
					this.bdx(this.actionButton4, false);
					return;
				}
				if (this.bcm(this.bdd(this.bdc(), Module.br<string>(1005375639U))))
				{
					this.bcn(this.bdd(this.bdc(), Module.bp<string>(1532113253U)), true);
				}
				if (this.isBusy)
				{
					this.bdx(this.actionButton4, true);
					this.bbw(this.messageLabel, "");
					this.logText = this.bfp(this.logText, Module.br<string>(2353922250U), this.bbu());
					this.bic(this.startButton8);
				}
				else
				{
					this.bcj(Module.br<string>(3204633172U), Module.bp<string>(2662099131U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				this.alertThresholdHigh = 0;
				this.bii(this.progressBar2, 0);
				this.bbw(this.bytesLabel, Module.bq<string>(176105111U));
				this.bbw(this.speedLabel3, Module.bo<string>(971633029U));
				this.bbw(this.percentLabel2, Module.bo<string>(1928096644U));
				this.bbw(this.messageLabel, "");
				this.bdx(this.actionButton4, true);
				return;
			}
			if (!this.isBusy)
			{
				this.bbw(this.statusLabel2, Module.br<string>(2952976438U));
			}
			BackgroundWorker backgroundWorker = this.bcq();
			this.bcr(backgroundWorker, new DoWorkEventHandler(DownloadForm.DelegateCache.FileFilters.ExtractUnmatchedEntries));
			this.bcs(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnSaveCompleted));
			this.bct(backgroundWorker);
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (this.isBusy)
			{
				this.bdx(this.actionButton4, true);
				this.logText = this.bfp(this.logText, Module.bp<string>(1063316344U), this.bbu());
				this.bic(this.startButton8);
			}
			else
			{
				this.bcj(this.bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.alertThresholdHigh = 0;
				this.bii(this.progressBar2, 0);
				this.bbw(this.bytesLabel, Module.bp<string>(175944494U));
				this.bbw(this.speedLabel3, Module.br<string>(3851750488U));
				this.bbw(this.percentLabel2, Module.bq<string>(205874922U));
				this.bbw(this.messageLabel, "");
				this.bdx(this.actionButton4, true);
			}
		}
	}

	private void OnStartClicked2(object sender, EventArgs e)
	{
		if (this.bdf())
		{
			this.StartDownload3();
			return;
		}
		this.StartDownload2();
	}

	private void StartDownload2()
	{
		bool updateNeeded = false;
		WebClient client = null;
		DialogResult answer = DialogResult.None;
		try
		{
			if (this.IsDownloading())
			{
				this.bcj(Module.bp<string>(3986612261U), Module.bn<string>(3371103955U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.UpdateElapsedTimer();
			if (this.isBusy && this.resumePending)
			{
				try
				{
					this.ResetState();
					this.resumePending = false;
					return;
				}
				catch (Exception ex)
				{
					this.bcj(this.bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			this.ReadVersionInfo(Module.bo<string>(598783590U));
			if (this.isBusy && this.bes(DownloadForm.sourceUrl, Module.bn<string>(137145550U)))
			{
				this.bic(this.cancelButton26);
				return;
			}
			this.bdx(this.startButton8, false);
			this.LoadConfig(Module.bq<string>(3166626998U));
			if (!this.bcm(this.bdd(this.bdc(), Module.bo<string>(3819769034U))))
			{
				this.beq(this.bdd(this.bdc(), Module.bo<string>(3819769034U)));
			}
			else if (!this.bco(this.bfp(this.bdc(), Module.br<string>(951834732U), this.fileName)))
			{
				this.bcn(this.bdd(this.bdc(), Module.br<string>(825620829U)), true);
				this.beq(this.bdd(this.bdc(), Module.bo<string>(3819769034U)));
			}
			else
			{
				updateNeeded = false;
				if (this.HasInternetConnection())
				{
					this.webClient = (client = this.bdh());
					try
					{
						string page = string.Empty;
						page = this.bij(this.webClient, this.downloadUrl2);
						Match match = this.bil(this.bik(Module.br<string>(2772048965U)), page);
						if (this.bim(match))
						{
							string version = this.bfr(match);
							updateNeeded = this.IsDownloadNeeded(this.bfp(this.bdc(), Module.bn<string>(3087989960U), this.fileName), version);
						}
					}
					finally
					{
						if (client != null)
						{
							this.bdn(client);
						}
					}
					this.webClient = null;
				}
				if (!updateNeeded)
				{
					this.bdx(this.startButton8, true);
					if (this.isBusy)
					{
						this.bic(this.cancelButton26);
						return;
					}
					this.RunInstaller(this.bdd(this.bdc(), Module.br<string>(1275393390U)), this.fileName);
					return;
				}
				bool installNow = this.isBusy || this.isPaused;
				while (!installNow)
				{
					answer = this.bcj(this.bid(Module.bo<string>(3617780471U), this.bbu(), this.bbu(), Module.br<string>(1156601001U)), Module.bq<string>(1776456472U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer != DialogResult.No)
					{
						break;
					}
					installNow = this.isPaused;
				}
				if (installNow)
				{
					this.bcn(this.bdd(this.bdc(), Module.br<string>(825620829U)), true);
					this.beq(this.bdd(this.bdc(), Module.bp<string>(483354583U)));
					this.RunInstaller(this.bdd(this.bdc(), Module.br<string>(1275393390U)), this.fileName);
					this.bdx(this.startButton8, true);
					this.logText = this.bfp(this.logText, Module.br<string>(1149565023U), this.bbu());
					this.bic(this.cancelButton26);
					this.bdx(this.startButton8, true);
					return;
				}
				if (answer != DialogResult.Yes)
				{
					this.bdx(this.startButton8, true);
					return;
				}
				this.bcn(this.bdd(this.bdc(), Module.bn<string>(2720535875U)), true);
				this.beq(this.bdd(this.bdc(), Module.bq<string>(318631812U)));
			}
			if (this.TryDownloadData(this.downloadUrl2))
			{
				string page = string.Empty;
				this.webClient = (client = this.bdh());
				try
				{
					page = this.bij(this.webClient, this.downloadUrl2);
					Match match = this.bil(this.bik(Module.bn<string>(1713450699U)), page);
					if (this.bim(match))
					{
						string fileUrl = this.bfr(match);
						this.bdi(this.webClient, new AsyncCompletedEventHandler(this.DownloadCompleted));
						this.bdj(this.webClient, new DownloadProgressChangedEventHandler(this.OnProgressChanged2));
						this.bdk(this.stopwatch);
						this.bdm(this.webClient, this.bdl(fileUrl), this.bdd(this.bdc(), Module.bo<string>(2925149715U)));
					}
				}
				finally
				{
					if (client != null)
					{
						this.bdn(client);
					}
				}
				return;
			}
			if (this.isBusy)
			{
				this.bdx(this.startButton8, true);
				this.logText = this.bfp(this.logText, Module.br<string>(1149565023U), this.bbu());
				this.bic(this.cancelButton26);
				return;
			}
			this.bie(this.bid(Module.bn<string>(716377443U), this.bbu(), this.bbu(), Module.bn<string>(4164725024U)), Module.bq<string>(3771929888U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(1162514116U));
			this.bdx(this.startButton8, true);
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (this.isBusy)
			{
				this.bdx(this.startButton8, true);
				this.logText = this.bfp(this.logText, Module.br<string>(1149565023U), this.bbu());
				this.bic(this.cancelButton26);
			}
			else
			{
				this.bcj(this.bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			this.bdx(this.startButton8, true);
		}
	}

	private void OnProgressChanged2(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel3.Text = string.Format(Module.bq<string>(3652253258U), (this.bif(e) / 1024.0 / this.big(this.stopwatch).TotalSeconds).ToString(Module.bp<string>(2376597238U)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4166454557U);
		this.bytesLabel.Text = string.Format(Module.bq<string>(116565489U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(3618069235U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(3618069235U)));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
