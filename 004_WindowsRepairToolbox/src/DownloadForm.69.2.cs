using System;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Media;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnUpdateFinished(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			stopwatch.Stop();
			progressBar.Value = 0;
			if (e.Cancelled && !HasInternetConnection())
			{
				MessageBox.Show(Module.bn<string>(2501140739u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				if (File.Exists(Application.StartupPath + Module.bp<string>(3568454527u) + fileName))
				{
					File.Delete(Application.StartupPath + Module.bo<string>(1017981762u) + fileName);
				}
			}
			else if (e.Cancelled && HasInternetConnection())
			{
				MessageBox.Show(Module.bn<string>(656522699u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				if (File.Exists(Application.StartupPath + Module.bn<string>(3064646459u) + fileName))
				{
					File.Delete(Application.StartupPath + Module.bn<string>(3064646459u) + fileName);
				}
			}
			sizeLabel.Text = Module.bp<string>(175944494u);
			speedLabel.Text = Module.bq<string>(1143773315u);
			percentLabel.Text = Module.bp<string>(1589297073u);
			statusGroup.Text = Module.bq<string>(4256361376u);
			if (!(e.Cancelled))
			{
				if ((new FileInfo(Application.StartupPath + Module.br<string>(2330099509u) + fileName)).Length == totalBytes)
				{
					using (StreamWriter writer = new StreamWriter(Application.StartupPath + Module.bq<string>(2616930920u), true))
					{
						writer.WriteLine(Module.bq<string>(4056734398u), DateTime.Now.ToShortTimeString());
						writer.WriteLine("");
						writer.Close();
					}
					CheckForUpdates();
				}
				else
				{
					if (gammaValue < 2)
					{
						gammaValue++;
						if (File.Exists(Application.StartupPath + Module.bo<string>(1017981762u) + fileName))
						{
							File.Delete(Application.StartupPath + Module.bq<string>(2605232092u) + fileName);
						}
						statusGroup.Text = Module.bp<string>(2338396964u);
						StartArchitectureDownload();
					}
					else
					{
						if (File.Exists(Application.StartupPath + Module.bn<string>(3064646459u) + fileName))
						{
							File.Delete(Application.StartupPath + Module.bq<string>(2605232092u) + fileName);
						}
						MessageBox.Show(Module.bn<string>(3294761808u), Module.bn<string>(4292215679u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						gammaValue = 0;
						progressBar.Value = 0;
						sizeLabel.Text = Module.bo<string>(502520193u);
						speedLabel.Text = Module.bq<string>(1143773315u);
						percentLabel.Text = Module.bq<string>(205874922u);
						statusGroup.Text = Module.bq<string>(4256361376u);
						axn();
					}
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			axn();
		}
	}

	private void CheckForUpdates()
	{
        if (autoUpdateCheckBox.Checked)
        {
            try
			{
				LoadConfig(Module.bp<string>(979953944u));

				if (statusGroup.Text.Contains(Module.bo<string>(68237536u)))
				{
					statusGroup.Text = Module.bq<string>(1518484644u);
				}
					
				using (webClient = new WebClient())
				{
					webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted66);
					webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged63);
					stopwatch.Start();
					webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.br<string>(1287521611u) + fileName);
				}
			}
			catch (Exception ex)
			{
				webClient = null;
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				axn();
			}
        }
        else
        {
            BeginDownload2();
        }
	}

	private void OnDownloadProgressChanged63(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = String.Format(Module.br<string>(42121179u), (e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString(Module.bn<string>(4042620944u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
		sizeLabel.Text = String.Format(Module.bo<string>(3353673095u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(4106317881u)), 
                                                (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300u)));
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted66(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			stopwatch.Stop();
			progressBar.Value = 0;
			if (e.Cancelled && !HasInternetConnection())
			{
				MessageBox.Show(Module.bq<string>(146335300u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				if (File.Exists(Application.StartupPath + Module.bq<string>(2002318746u) + fileName))
				{
					File.Delete(Application.StartupPath + Module.bq<string>(2002318746u) + fileName);
				}
			}
			else if (e.Cancelled && HasInternetConnection())
			{
				MessageBox.Show(Module.bo<string>(338378706u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				if (File.Exists(Application.StartupPath + Module.bq<string>(2002318746u) + fileName))
				{
					File.Delete(Application.StartupPath + Module.bn<string>(4046157381u) + fileName);
				}
			}
			sizeLabel.Text = Module.bo<string>(502520193u);
			speedLabel.Text = Module.br<string>(3851750488u);
			percentLabel.Text = Module.bp<string>(1589297073u);
			statusGroup.Text = Module.bp<string>(3464507u);
			if (!(e.Cancelled))
			{
				if ((new FileInfo(Application.StartupPath + Module.bn<string>(4046157381u) + fileName)).Length == totalBytes)
				{
					DownloadUpdateFile();
				}
				else
				{
					if (exposureValue >= 2)
					{
						if (File.Exists(Application.StartupPath + Module.bn<string>(4046157381u) + fileName))
						{
							File.Delete(Application.StartupPath + Module.bn<string>(4046157381u) + fileName);
						}
						MessageBox.Show(Module.br<string>(3204633172u), Module.bn<string>(4292215679u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						exposureValue = 0;
						progressBar.Value = 0;
						sizeLabel.Text = Module.bn<string>(106565336u);
						speedLabel.Text = Module.bo<string>(971633029u);
						percentLabel.Text = Module.bp<string>(1589297073u);
						statusGroup.Text = Module.bn<string>(3786170111u);
						axn();
					}
					else
					{
						exposureValue++;
						if (File.Exists(Application.StartupPath + Module.bn<string>(4046157381u) + fileName))
						{
							File.Delete(Application.StartupPath + Module.bq<string>(2002318746u) + fileName);
						}
						statusGroup.Text = Module.br<string>(2933041167u);
						CheckForUpdates();
					}
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			axn();
		}
	}

	private void DownloadUpdateFile()
	{
		if (autoUpdateCheckBox.Checked)
		{
			try
			{
				LoadConfig(Module.bo<string>(2602626018u));

				if (statusGroup.Text.Contains(Module.br<string>(1611080269u)))
				{
					statusGroup.Text = Module.bp<string>(906478046u);
				}

				using (StreamWriter writer = new StreamWriter(Application.StartupPath + Module.bq<string>(2616930920u), true))
				{
					writer.WriteLine(Module.bq<string>(2850907706u), DateTime.Now.ToShortTimeString());
					writer.Close();
				}

				using (webClient = new WebClient())
				{
					webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(RunUpdateWorkflow);
					webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnFileDownloadProgressChanged);
					stopwatch.Start();
					webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.bp<string>(3258770177u) + fileName);
				}
			}
			catch (Exception ex)
			{
				webClient = null;
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				axn();
			}
		}
		else
		{
			BeginDownload2();
		}
	}

	private void OnFileDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = String.Format(Module.bq<string>(3652253258u), (e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString(Module.br<string>(1900631700u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(2926760424u);
		sizeLabel.Text = String.Format(Module.bo<string>(3353673095u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(4106317881u)),
                                                (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
