using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private bool isBusy;

	private bool isPaused;

	private long totalBytes;

	private WebClient webClient;

	private static string sourceUrl;

	public static string installPath;

	private bool isRetryPending;

	private ProgressBar progressBar;

	private Label percentLabel;

	private Label sizeLabel;

	private Label speedLabel;

	private Button cancelButton12;

	private Button cancelButton8;

	private Stopwatch downloadTimer;

	private string downloadUrl2;

	private string fileName2;

	private string logText;

	private void HandleStartClick6(object sender, EventArgs e)
	{
		WebClient client;
		DialogResult answer;
		try
		{
			if (this.HasWebClient())
			{
				this.ShowMessageBox(Module.bo<string>(1098804129u), Module.bn<string>(1035428424u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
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
				catch (Exception idleError)
				{
					this.ShowMessageBox(this.GetExceptionMessage(idleError), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			this.ReadServerConfig(Module.bn<string>(4034654995u));
			if (this.isBusy && this.StringEquals(DownloadForm.installPath, Module.bo<string>(3348794279u)))
			{
				this.ClickButton(this.cancelButton8);
				return;
			}
			this.SetControlEnabled(this.cancelButton12, false);
			if (this.Is64BitSystem())
			{
				this.LoadConfiguration(Module.br<string>(57105532u));
				if (this.FileExists(this.JoinThree(this.GetStartupPath(), Module.bo<string>(1066752276u), this.fileName2)))
				{
					bool updateAvailable = false;
					if (this.IsInternetAvailable())
					{
						this.webClient = client = this.CreateWebClient();
						try
						{
							string versionText = this.DownloadText(this.webClient, Module.bq<string>(801730726u));
							Match versionMatch = this.MatchRegex(this.CreateRegex(Module.bn<string>(4100643201u)), versionText);
							if (this.IsGroupSuccess(versionMatch))
							{
								string remoteVersion = this.ObjectToText(versionMatch);
								updateAvailable = this.IsDownloadNeeded(this.JoinThree(this.GetStartupPath(), Module.bp<string>(2521470224u), this.fileName2), remoteVersion);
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
					if (!updateAvailable)
					{
						if (this.isBusy)
						{
							this.SetControlEnabled(this.cancelButton12, true);
							this.ClickButton(this.cancelButton8);
							return;
						}
						this.SetControlEnabled(this.cancelButton12, true);
						this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(1596121449u)), this.fileName2);
						return;
					}
					if (!this.isBusy && !this.isPaused)
					{
						answer = this.ShowMessageBox(this.ConcatFour(Module.bp<string>(1946216936u), this.GetNewLine(), this.GetNewLine(), Module.bo<string>(2175379095u)), Module.bp<string>(743517295u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							this.SetControlEnabled(this.cancelButton12, true);
							this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(1596121449u)), this.fileName2);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							this.SetControlEnabled(this.cancelButton12, true);
							return;
						}
					}
					this.DeleteFile(this.JoinThree(this.GetStartupPath(), Module.bo<string>(1066752276u), this.fileName2));
				}
			}
			else
			{
				this.LoadConfiguration(Module.bo<string>(502340459u));
				if (this.FileExists(this.JoinThree(this.GetStartupPath(), Module.bn<string>(1412482369u), this.fileName2)))
				{
					bool needsDownload = false;
					if (this.IsInternetAvailable())
					{
						this.webClient = client = this.CreateWebClient();
						try
						{
							string versionText = this.DownloadText(this.webClient, Module.bo<string>(779798946u));
							Match versionMatch = this.MatchRegex(this.CreateRegex(Module.bn<string>(4100643201u)), versionText);
							if (this.IsGroupSuccess(versionMatch))
							{
								string remoteVersion = this.ObjectToText(versionMatch);
								needsDownload = this.IsDownloadNeeded(this.JoinThree(this.GetStartupPath(), Module.bo<string>(1066752276u), this.fileName2), remoteVersion);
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
					if (!needsDownload)
					{
						if (this.isBusy)
						{
							this.SetControlEnabled(this.cancelButton12, true);
							this.ClickButton(this.cancelButton8);
							return;
						}
						this.SetControlEnabled(this.cancelButton12, true);
						this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(3905238160u)), this.fileName2);
						return;
					}
					if (!this.isBusy && !this.isPaused)
					{
						answer = this.ShowMessageBox(this.ConcatFour(Module.bn<string>(2486717081u), this.GetNewLine(), this.GetNewLine(), Module.bn<string>(1963688412u)), Module.bn<string>(1084904516u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							this.SetControlEnabled(this.cancelButton12, true);
							this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(1178583865u)), this.fileName2);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							this.SetControlEnabled(this.cancelButton12, true);
							return;
						}
					}
					this.DeleteFile(this.JoinThree(this.GetStartupPath(), Module.br<string>(1854818843u), this.fileName2));
				}
			}
			if (!this.DirectoryExists(DownloadForm.sourceUrl))
			{
				this.CreateDirectory(DownloadForm.sourceUrl);
			}
			if (!this.TryDownloadFile(this.downloadUrl2))
			{
				if (this.isBusy)
				{
					this.SetControlEnabled(this.cancelButton12, true);
					this.logText = this.JoinThree(this.logText, Module.br<string>(3796105463u), this.GetNewLine());
					this.ClickButton(this.cancelButton8);
					return;
				}
				this.ShowMessageBoxFull(this.ConcatFour(Module.bp<string>(269881678u), this.GetNewLine(), this.GetNewLine(), Module.br<string>(3021801945u)), Module.bp<string>(561600378u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bn<string>(3843840158u));
				this.SetControlEnabled(this.cancelButton12, true);
				return;
			}
			if (this.Is64BitSystem())
			{
				this.LoadConfiguration(Module.bn<string>(2915580170u));
				this.webClient = client = this.CreateWebClient();
				try
				{
					this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.HandleDownloadCompleted5));
					this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged44));
					this.StartStopwatch(this.downloadTimer);
					this.StartFileDownload(this.webClient, this.CreateUri(this.downloadUrl2), this.JoinThree(this.GetStartupPath(), Module.bn<string>(1412482369u), this.fileName2));
				}
				finally
				{
					if (client != null)
					{
						this.DisposeObject(client);
					}
				}
			}
			else
			{
				this.LoadConfiguration(Module.bo<string>(502340459u));
				this.webClient = client = this.CreateWebClient();
				try
				{
					this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.HandleDownloadCompleted5));
					this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged44));
					this.StartStopwatch(this.downloadTimer);
					this.StartFileDownload(this.webClient, this.CreateUri(this.downloadUrl2), this.JoinThree(this.GetStartupPath(), Module.bp<string>(2521470224u), this.fileName2));
				}
				finally
				{
					if (client != null)
					{
						this.DisposeObject(client);
					}
				}
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (this.isBusy)
			{
				this.SetControlEnabled(this.cancelButton12, true);
				this.logText = this.JoinThree(this.logText, Module.bo<string>(3205632912u), this.GetNewLine());
				this.ClickButton(this.cancelButton8);
			}
			else
			{
				this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			this.SetControlEnabled(this.cancelButton12, true);
		}
	}

	private void OnDownloadProgressChanged44(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format(Module.br<string>(3960286532u), (object)((double)this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2701163688u);
		this.sizeLabel.Text = string.Format(Module.bn<string>(1904789737u), (object)((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(2995383324u)), (object)((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(818678890u)));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
