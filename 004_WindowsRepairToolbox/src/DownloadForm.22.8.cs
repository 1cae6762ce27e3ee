using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;

public partial class DownloadForm : Form
{
	private void HandleCheckCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			if (IsCancelled(e) && !HasInternetConnection())
			{
				ShowMessage(Module.ResolveCaption<string>(2039751345u));
			}
			else if (IsCancelled(e) && HasInternetConnection())
			{
				ShowMessage(Module.ResolveFormat<string>(2263131682u));
			}
			SetControlText(sizeLabel, Module.ResolveText<string>(3925255183u));
			SetControlText(speedLabel, Module.ResolveFormat<string>(601370371u));
			SetControlText(percentLabel, Module.ResolveFormat<string>(1523748056u));
			SetControlText(statusGroup, Module.ResolveText<string>(3133796435u));
			if (!IsCancelled(e))
			{
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1509732133u), fileName))) == totalBytes)
				{
					StartDirectDownload();
				}
				else if (attemptCount10 >= 2)
				{
					ShowMessageWithDefault(Module.ResolveFormat<string>(385664986u), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					attemptCount10 = 0;
					SetProgressValue(progressBar, 0);
					SetControlText(sizeLabel, Module.ResolveText<string>(3925255183u));
					SetControlText(speedLabel, Module.ResolveFormat<string>(601370371u));
					SetControlText(percentLabel, Module.ResolveStatus<string>(318918225u));
					SetControlText(statusGroup, Module.ResolvePath<string>(1524763531u));
					FinishDownloads();
				}
				else
				{
					attemptCount10++;
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(4021511576u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(2624607312u), fileName));
					}
					SetControlText(statusGroup, Module.ResolveCaption<string>(1416805706u));
					StartPrimaryDownload();
				}
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
			FinishDownloads();
		}
	}

	private void StartDirectDownload()
	{
		if (IsCheckBoxChecked(OptionAutoStart))
		{
			try
			{
				ReadPrimaryConfig(Module.ResolvePath<string>(92099845u));
				if (AreStringsDifferent(GetControlText(statusGroup), Module.ResolveFormat<string>(2387516429u)))
				{
					SetControlText(statusGroup, Module.ResolvePath<string>(933254597u));
				}
				StreamWriter sw = OpenTextWriter(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(1531155446u)), true);
				sw.WriteLine(Module.ResolveStatus<string>(4258682800u), DateTime.Now.ToShortTimeString());
				sw.Close();
				using (webClient = new WebClient())
				{
					webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(HandleDirectDownloadFinished);
					webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDirectDownloadProgress);
					stopwatch.Start();
					webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.ResolveStatus<string>(2624607312u) + fileName);
				}
			}
			catch (Exception ex)
			{
				webClient = null;
				MessageBox.Show(ex.Message);
				FinishDownloads();
			}
		}
		else
		{
			StartVersionCheck();
		}
	}

	private void OnDirectDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.ResolveCaption<string>(233271866u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveCaption<string>(2679496298u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolveFormat<string>(800720093u);
		sizeLabel.Text = string.Format(Module.ResolveCaption<string>(1588835865u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveText<string>(485919922u)));
		totalBytes = e.TotalBytesToReceive;
	}

	private void HandleDirectDownloadFinished(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			if (IsCancelled(e) && !HasInternetConnection())
			{
				ShowMessage(Module.ResolvePath<string>(2651502666u));
				SetControlEnabled(RetryButton, true);
				SetProgressValue(progressBar, 0);
				SetControlText(sizeLabel, Module.ResolveFormat<string>(701045232u));
				SetControlText(speedLabel, Module.ResolveStatus<string>(1391431720u));
				SetControlText(percentLabel, Module.ResolvePath<string>(1004925599u));
				SetControlText(statusGroup, Module.ResolveFormat<string>(749815196u));
			}
			else if (IsCancelled(e) && HasInternetConnection())
			{
				ShowMessage(Module.ResolveCaption<string>(227636748u));
				SetControlEnabled(RetryButton, true);
				SetProgressValue(progressBar, 0);
				SetControlText(sizeLabel, Module.ResolveFormat<string>(701045232u));
				SetControlText(speedLabel, Module.ResolveStatus<string>(1391431720u));
				SetControlText(percentLabel, Module.ResolveCaption<string>(2262391526u));
				SetControlText(statusGroup, Module.ResolveCaption<string>(1484533162u));
			}
			if (!IsCancelled(e))
			{
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(3525599499u), fileName))) == totalBytes)
				{
					SetProgressValue(progressBar, 100);
					SetControlText(statusGroup, Module.ResolveText<string>(2283762057u));
					StreamWriter sw = OpenTextWriter(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(384058797u)), true);
					sw.WriteLine(Module.ResolveFormat<string>(2908112904u), DateTime.Now.ToShortTimeString());
					sw.Close();
					BackgroundWorker worker = new BackgroundWorker();
					worker.DoWork += new DoWorkEventHandler(RunInstallation);
					worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnInitialWorkCompleted);
					worker.RunWorkerAsync();
				}
				else if (counterIndex6 < 2)
				{
					counterIndex6++;
					if (File.Exists(Application.StartupPath + Module.ResolveText<string>(4021511576u) + fileName))
					{
						File.Delete(Application.StartupPath + Module.ResolveStatus<string>(2624607312u) + fileName);
					}
					statusGroup.Text = Module.ResolveCaption<string>(4220860131u);
					StartDirectDownload();
				}
				else
				{
					MessageBox.Show(Module.ResolveText<string>(3001376265u), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					counterIndex6 = 0;
					RetryButton.Enabled = true;
					progressBar.Value = 0;
					sizeLabel.Text = Module.ResolveText<string>(3925255183u);
					speedLabel.Text = Module.ResolvePath<string>(3016797870u);
					percentLabel.Text = Module.ResolveCaption<string>(2262391526u);
					statusGroup.Text = Module.ResolveCaption<string>(1484533162u);
					FinishDownloads();
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
			FinishDownloads();
		}
	}

	private void StartVersionCheck()
	{
		if (IsCheckBoxChecked(OptionSilent))
		{
			try
			{
				ReadPrimaryConfig(Module.ResolveFormat<string>(3879854603u));
				if (AreStringsDifferent(GetControlText(statusGroup), Module.ResolveStatus<string>(2846187855u)))
				{
					SetControlText(statusGroup, Module.ResolvePath<string>(80899121u));
				}
				StreamWriter sw = OpenTextWriter(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(2253668635u)), true);
				sw.WriteLine(Module.ResolveFormat<string>(889311748u), DateTime.Now.ToShortTimeString());
				sw.Close();
				using (webClient = new WebClient())
				{
					HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(sourceUrl);
					httpWebRequest.AllowAutoRedirect = false;
					HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
					string location = httpWebResponse.Headers[Module.ResolveText<string>(3327327620u)];
					httpWebResponse.Close();
					Regex regex = new Regex(Module.ResolveText<string>(3498454027u));
					Match match = regex.Match(location);
					if (match.Success)
					{
						fileName3 = match.ToString();
						webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(HandleVersionDownloadFinished);
						webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnVersionDownloadProgress);
						stopwatch.Start();
						webClient.DownloadFileAsync(new Uri(location), Application.StartupPath + Module.ResolveFormat<string>(233247320u) + fileName3);
					}
					else
					{
						FinishDownloads();
					}
				}
			}
			catch (Exception ex)
			{
				webClient = null;
				MessageBox.Show(ex.Message);
				FinishDownloads();
			}
		}
		else
		{
			BeginDownload4();
		}
	}

	private void OnVersionDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.ResolveText<string>(896419619u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveCaption<string>(2679496298u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolveCaption<string>(3623590643u);
		sizeLabel.Text = string.Format(Module.ResolvePath<string>(2407972530u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveCaption<string>(4074506123u)));
		totalBytes = e.TotalBytesToReceive;
	}

	private void HandleVersionDownloadFinished(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			if (IsCancelled(e) && !HasInternetConnection())
			{
				ShowMessage(Module.ResolveStatus<string>(2746444204u));
				SetControlEnabled(PrimaryButton, true);
				SetProgressValue(progressBar, 0);
				SetControlText(sizeLabel, Module.ResolveCaption<string>(1811476046u));
				SetControlText(speedLabel, Module.ResolveFormat<string>(601370371u));
				SetControlText(percentLabel, Module.ResolveText<string>(3343629079u));
				SetControlText(statusGroup, Module.ResolveText<string>(3133796435u));
			}
			else if (IsCancelled(e) && HasInternetConnection())
			{
				ShowMessage(Module.ResolveFormat<string>(2263131682u));
				SetControlEnabled(PrimaryButton, true);
				SetProgressValue(progressBar, 0);
				SetControlText(sizeLabel, Module.ResolveText<string>(3925255183u));
				SetControlText(speedLabel, Module.ResolveCaption<string>(3167040045u));
				SetControlText(percentLabel, Module.ResolvePath<string>(1004925599u));
				SetControlText(statusGroup, Module.ResolveText<string>(3133796435u));
			}
			if (!IsCancelled(e))
			{
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(931973478u), fileName3))) != totalBytes)
				{
					if (counterIndex7 >= 2)
					{
						MessageBox.Show(Module.ResolvePath<string>(1674633473u), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						counterIndex7 = 0;
						PrimaryButton.Enabled = true;
						progressBar.Value = 0;
						sizeLabel.Text = Module.ResolveFormat<string>(701045232u);
						speedLabel.Text = Module.ResolveText<string>(2778810096u);
						percentLabel.Text = Module.ResolveText<string>(3343629079u);
						statusGroup.Text = Module.ResolvePath<string>(1524763531u);
						FinishDownloads();
					}
					else
					{
						counterIndex7++;
						if (File.Exists(Application.StartupPath + Module.ResolvePath<string>(2820613151u) + fileName3))
						{
							File.Delete(Application.StartupPath + Module.ResolveCaption<string>(931973478u) + fileName3);
						}
						statusGroup.Text = Module.ResolveStatus<string>(2846187855u);
						StartVersionCheck();
					}
				}
				else
				{
					SetProgressValue(progressBar, 100);
					SetControlText(statusGroup, Module.ResolveCaption<string>(974342903u));
					StreamWriter sw = OpenTextWriter(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(3102624373u)), true);
					sw.WriteLine(Module.ResolveText<string>(2052030297u), DateTime.Now.ToShortTimeString());
					sw.Close();
					BackgroundWorker worker = new BackgroundWorker();
					worker.DoWork += new DoWorkEventHandler(RunMainWork);
					worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnSecondWorkCompleted);
					worker.RunWorkerAsync();
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
			FinishDownloads();
		}
	}
}
