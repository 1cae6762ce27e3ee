using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadProgressChanged59(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel3.Text = string.Format(Module.bn<string>(294455189u), (bif(e) / 1024.0 / big(stopwatch).TotalSeconds).ToString(Module.bp<string>(2376597238u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
		bytesLabel.Text = string.Format(Module.bo<string>(3353673095u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(4106317881u)));
	}

	private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			bdp(stopwatch);
			webClient = null;
			if (bih(e))
			{
				if (!HasInternetConnection())
				{
					bcj(Module.bo<string>(484282250u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					bii(progressBar2, 0);
					bbw(bytesLabel, Module.bq<string>(176105111u));
					bbw(speedLabel3, Module.bq<string>(1143773315u));
					bbw(percentLabel2, Module.bq<string>(205874922u));
					bbw(messageLabel, "");
					if (isBusy)
					{
						ResetState();
					}
					bhk(ToolbarButtonOne, true);
				}
				else if (HasInternetConnection())
				{
					bcj(Module.bn<string>(656522699u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					bii(progressBar2, 0);
					bbw(bytesLabel, Module.bn<string>(106565336u));
					bbw(speedLabel3, Module.bo<string>(971633029u));
					bbw(percentLabel2, Module.bo<string>(1928096644u));
					bbw(messageLabel, "");
					if (isBusy)
					{
						ResetState();
					}
					bhk(ToolbarButtonOne, true);
				}
			}
			if (!bih(e))
			{
				BackgroundWorker backgroundWorker = bcq();
				bcr(backgroundWorker, new DoWorkEventHandler(DelegateCache.FileFilters.ApplyUpdate));
				bcs(backgroundWorker, new RunWorkerCompletedEventHandler(OnInstallCompleted4));
				bct(backgroundWorker);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			bhk(ToolbarButtonOne, true);
			if (isBusy)
			{
				ResetState();
			}
		}
	}

	private void OnBtnCheckClick(object sender, EventArgs e)
	{
		if (!isBusy && !cancelRequested)
		{
			cancelRequested = true;
			if (bcj(Module.bq<string>(3732253407u), Module.br<string>(3053793346u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
			{
				return;
			}
		}
		try
		{
			if (IsDownloading())
			{
				bcj(Module.bn<string>(2758516641u), Module.bp<string>(1259839719u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			ReadVersionInfo(Module.bp<string>(2666508584u));
			if (isBusy && bes(sourceUrl, Module.bo<string>(1650825007u)))
			{
				bko(ToolbarButtonThree);
				return;
			}
			bhk(ToolbarButtonTwo, false);
			if (!bcm(bdd(bdc(), Module.bp<string>(3001721125u))))
			{
				beq(bdd(bdc(), Module.bq<string>(1817377526u)));
			}
			else
			{
				LoadConfig(Module.bp<string>(2162714189u));
				if (!bco(bfp(bdc(), Module.bp<string>(1743210721u), fileName)))
				{
					Directory.Delete(Application.StartupPath + Module.br<string>(1387952983u), true);
					Directory.CreateDirectory(Application.StartupPath + Module.br<string>(1387952983u));
				}
				else if (!SubmitRequest(bfp(bdc(), Module.bo<string>(3788777908u), fileName), downloadUrl2, Module.bp<string>(904203785u), Module.bq<string>(1623724408u), Module.bn<string>(3945546664u)))
				{
					if (isBusy)
					{
						ToolbarButtonTwo.Enabled = true;
						ToolbarButtonThree.PerformClick();
						return;
					}
					ToolbarButtonTwo.Enabled = true;
					StreamWriter streamWriter2 = new StreamWriter(Application.StartupPath + Module.br<string>(686909224u), false);
					try
					{
						streamWriter2.WriteLine(Module.bo<string>(2974104267u) + Application.StartupPath + Module.bp<string>(3001721125u));
						streamWriter2.WriteLine(fileName + Module.br<string>(938565958u) + Application.StartupPath + Module.bq<string>(745365637u));
						streamWriter2.Close();
					}
					finally
					{
						if (streamWriter2 != null)
						{
							((IDisposable)streamWriter2).Dispose();
						}
					}
					Process.Start(new ProcessStartInfo
					{
						WindowStyle = ProcessWindowStyle.Hidden,
						FileName = Application.StartupPath + Module.bq<string>(4013125107u)
					});
					while (!File.Exists(Application.StartupPath + Module.bp<string>(2327442866u)))
					{
						DateTime t3 = DateTime.Now;
						while (DateTime.Now.Subtract(t3).Seconds < 2)
						{
							Application.DoEvents();
							Thread.Sleep(1);
						}
					}
					while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bn<string>(506830388u))))
					{
						DateTime t5 = DateTime.Now;
						while (DateTime.Now.Subtract(t5).Seconds < 2)
						{
							Application.DoEvents();
							Thread.Sleep(1);
						}
					}
					StreamReader streamReader2 = new StreamReader(Application.StartupPath + Module.bn<string>(506830388u));
					try
					{
						logBox.Text += Environment.NewLine;
						logBox.Text += Module.bn<string>(750494094u);
						logBox.Text = logBox.Text + Environment.NewLine + streamReader2.ReadToEnd();
						streamReader2.Close();
					}
					finally
					{
						if (streamReader2 != null)
						{
							((IDisposable)streamReader2).Dispose();
						}
					}
					return;
				}
				else if (isBusy || isPaused)
				{
					Directory.Delete(Application.StartupPath + Module.bo<string>(769095432u), true);
					Directory.CreateDirectory(Application.StartupPath + Module.br<string>(1387952983u));
				}
				else
				{
					DialogResult val = bcj(bid(Module.bn<string>(3183214102u), bbu(), bbu(), Module.bo<string>(2023674446u)), Module.bp<string>(1479477955u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (val == DialogResult.No)
					{
						bhk(ToolbarButtonTwo, true);
						StreamWriter streamWriter = biu(bdd(bdc(), Module.bp<string>(3266382418u)), false);
						try
						{
							bix(streamWriter, bfp(Module.bn<string>(2738328962u), bdc(), Module.bo<string>(769095432u)));
							bix(streamWriter, bid(fileName, Module.br<string>(938565958u), bdc(), Module.bq<string>(745365637u)));
							biy(streamWriter);
						}
						finally
						{
							if (streamWriter != null)
							{
								bdn(streamWriter);
							}
						}
						ProcessStartInfo processStartInfo = bey();
						biz(processStartInfo, ProcessWindowStyle.Hidden);
						bez(processStartInfo, bdd(bdc(), Module.bn<string>(1982524820u)));
						bfg(processStartInfo);
						while (!File.Exists(Application.StartupPath + Module.bq<string>(566746771u)))
						{
							DateTime t = DateTime.Now;
							while (DateTime.Now.Subtract(t).Seconds < 2)
							{
								bck();
								bcl(1);
							}
						}
						while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bn<string>(506830388u))))
						{
							DateTime t2 = DateTime.Now;
							while (DateTime.Now.Subtract(t2).Seconds < 2)
							{
								Application.DoEvents();
								Thread.Sleep(1);
							}
						}
						StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bq<string>(566746771u));
						try
						{
							logBox.Text += Environment.NewLine;
							logBox.Text += Module.bo<string>(3191999471u);
							logBox.Text = logBox.Text + Environment.NewLine + streamReader.ReadToEnd();
							streamReader.Close();
						}
						finally
						{
							if (streamReader != null)
							{
								((IDisposable)streamReader).Dispose();
							}
						}
						return;
					}
					if (val != DialogResult.Yes)
					{
						ToolbarButtonTwo.Enabled = true;
						return;
					}
					Directory.Delete(Application.StartupPath + Module.bq<string>(1817377526u), true);
					Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(769095432u));
				}
			}
			LoadConfig(Module.bq<string>(3752713934u));
			if (ReportDownload(Module.bo<string>(2850552236u), Module.bn<string>(2281962379u)))
			{
				LoadConfig(Module.bo<string>(2513493088u));
				WebClient client = new WebClient();
				webClient = client;
				using (client)
				{
					webClient.Credentials = new NetworkCredential(Module.bo<string>(4280516774u), Module.bp<string>(3685885886u));
					webClient.Headers.Add(Module.br<string>(3069037965u), Module.bn<string>(367097060u));
					webClient.Headers.Add(Module.br<string>(2350018725u), downloadUrl);
					webClient.Headers.Add(Module.br<string>(2278116801u), Module.br<string>(1603658755u));
					webClient.DownloadProgressChanged += OnDownloadProgressChanged60;
					webClient.DownloadFileCompleted += OnDownloadCompleted61;
					stopwatch.Start();
					webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.bn<string>(1913038771u));
				}
				return;
			}
			if (!isBusy)
			{
				MessageBox.Show(Module.bq<string>(266609316u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(2892830534u), Module.bp<string>(2662099131u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.br<string>(3705617369u));
				ToolbarButtonTwo.Enabled = true;
				return;
			}
			ToolbarButtonTwo.Enabled = true;
			logText = logText + Module.bq<string>(447667527u) + Environment.NewLine;
			ToolbarButtonThree.PerformClick();
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				ResetState();
			}
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ToolbarButtonTwo.Enabled = true;
		}
	}
}
