using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void DownloadUpdate4()
	{
		try
		{
			if (this.RunCleanupCheckBox.Checked)
			{
				if (this.statusGroup.Text.Contains(Module.bq<string>(677412810U)))
				{
					this.statusGroup.Text = Module.bo<string>(3677979060U);
				}
				using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.br<string>(456729905U), true))
				{
					streamWriter.WriteLine(Module.br<string>(3444579331U), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				this.LoadConfig(Module.br<string>(1604028236U));
				using (WebClient client = new WebClient())
				{
					this.webClient = client;
					this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnDownloadCompleted65);
					this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnDownloadProgress8);
					this.stopwatch.Start();
					this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), Application.StartupPath + Module.bn<string>(2639948998U) + this.fileName);
				}
			}
			else
			{
				this.StartArchitectureDownload();
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.ProceedToNextStep();
		}
	}

	private void OnDownloadProgress8(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format(Module.bq<string>(3652253258U), (e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.bp<string>(2376597238U)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178U);
		this.sizeLabel.Text = string.Format(Module.bo<string>(3353673095U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(4106317881U)));
		this.totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted65(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.stopwatch.Reset();
			this.progressBar.Value = 0;
			if (e.Cancelled && !this.HasInternetConnection())
			{
				MessageBox.Show(Module.bo<string>(484282250U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (File.Exists(Application.StartupPath + Module.bp<string>(3933048436U) + this.fileName))
				{
					File.Delete(Application.StartupPath + Module.bq<string>(4086504209U) + this.fileName);
				}
			}
			else if (e.Cancelled && this.HasInternetConnection())
			{
				MessageBox.Show(Module.br<string>(3078804805U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (File.Exists(Application.StartupPath + Module.bn<string>(2639948998U) + this.fileName))
				{
					File.Delete(Application.StartupPath + Module.bq<string>(4086504209U) + this.fileName);
				}
			}
			this.sizeLabel.Text = Module.bq<string>(176105111U);
			this.speedLabel.Text = Module.bn<string>(2438510788U);
			this.percentLabel.Text = Module.br<string>(3761873083U);
			this.statusGroup.Text = Module.bo<string>(3732967406U);
			if (e.Cancelled)
			{
				return;
			}
			if (new FileInfo(Application.StartupPath + Module.br<string>(2635682686U) + this.fileName).Length == this.totalBytes)
			{
				using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.bn<string>(4100244935U), true))
				{
					streamWriter.WriteLine(Module.bo<string>(1619148286U), DateTime.Now.ToShortTimeString());
					streamWriter.WriteLine("");
					streamWriter.Close();
				}
				this.StartArchitectureDownload();
			}
			else if (this.retryCount23 < 2)
			{
				this.retryCount23++;
				if (File.Exists(Application.StartupPath + Module.bq<string>(4086504209U) + this.fileName))
				{
					File.Delete(Application.StartupPath + Module.bo<string>(3213254311U) + this.fileName);
				}
				this.statusGroup.Text = Module.bq<string>(677412810U);
				this.DownloadUpdate4();
			}
			else
			{
				if (File.Exists(Application.StartupPath + Module.bq<string>(4086504209U) + this.fileName))
				{
					File.Delete(Application.StartupPath + Module.bp<string>(3933048436U) + this.fileName);
				}
				MessageBox.Show(Module.bq<string>(1158807567U), Module.bp<string>(2662099131U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.retryCount23 = 0;
				this.progressBar.Value = 0;
				this.sizeLabel.Text = Module.bq<string>(176105111U);
				this.speedLabel.Text = Module.br<string>(3851750488U);
				this.percentLabel.Text = Module.bp<string>(1589297073U);
				this.statusGroup.Text = Module.bn<string>(3786170111U);
				this.ProceedToNextStep();
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.ProceedToNextStep();
		}
	}

	private void StartArchitectureDownload()
	{
		if (this.DeleteFilesCheckBox.Checked)
		{
			try
			{
				if (this.statusGroup.Text.Contains(Module.bq<string>(1044855905U)))
				{
					this.statusGroup.Text = Module.bo<string>(43280204U);
				}
				using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.bq<string>(2616930920U), true))
				{
					streamWriter.WriteLine(Module.bo<string>(530630983U), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				if (Environment.Is64BitOperatingSystem)
				{
					this.LoadConfig(Module.bq<string>(3493796226U));
					using (WebClient client = new WebClient())
					{
						this.webClient = client;
						this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnUpdateFinished);
						this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnArchitectureDownloadProgress);
						this.stopwatch.Start();
						this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), Application.StartupPath + Module.br<string>(2330099509U) + this.fileName);
					}
				}
				else
				{
					this.LoadConfig(Module.br<string>(363720047U));
					using (WebClient client = new WebClient())
					{
						this.webClient = client;
						this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnUpdateFinished);
						this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnArchitectureDownloadProgress);
						this.stopwatch.Start();
						this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), Application.StartupPath + Module.bo<string>(1017981762U) + this.fileName);
					}
				}
			}
			catch (Exception ex)
			{
				this.webClient = null;
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.ProceedToNextStep();
			}
		}
		else
		{
			this.CheckForUpdates();
		}
	}

	private void OnArchitectureDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format(Module.bp<string>(2528236625U), (e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.br<string>(1900631700U)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bo<string>(3614077979U);
		this.sizeLabel.Text = string.Format(Module.bn<string>(3788945318U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(2989800290U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(3618069235U)));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
