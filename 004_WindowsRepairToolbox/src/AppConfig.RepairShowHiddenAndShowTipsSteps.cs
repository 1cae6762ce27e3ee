using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	private void OnDismDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadStopwatch);
			if (IsCancelled(e))
			{
				if (IsInternetAvailable())
				{
					ShowMessageBoxWithDefault(Module.bo<string>(1049055031u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2521722555u), fileName)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bo<string>(1486543535u), fileName));
					}
					SetEnabled(closeButton3, true);
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.bo<string>(1242992748u));
					SetControlText(speedLabel, Module.bn<string>(3275398497u));
					SetControlText(percentLabel, Module.bo<string>(2442420873u));
					SetControlText(statusGroup, Module.bp<string>(1997687195u));
				}
				else
				{
					ShowMessageBoxWithDefault(Module.bn<string>(2565251684u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bp<string>(983096138u), fileName)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(4030186388u), fileName));
					}
					SetEnabled(closeButton3, true);
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.bp<string>(1182964755u));
					SetControlText(speedLabel, Module.bq<string>(3950612616u));
					SetControlText(percentLabel, Module.bn<string>(26204178u));
					SetControlText(statusGroup, Module.bn<string>(1787791933u));
				}
				return;
			}
			if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bp<string>(983096138u), fileName))) != totalBytes)
			{
				if (dismDownloadRetries < 2)
				{
					dismDownloadRetries++;
					if (File.Exists(Application.StartupPath + Module.bm<string>(197105159u) + fileName))
					{
						File.Delete(Application.StartupPath + Module.bp<string>(983096138u) + fileName);
					}
					statusGroup.Text = Module.bn<string>(2945518926u);
					StartDismDownload();
				}
				else
				{
					if (File.Exists(Application.StartupPath + Module.bq<string>(2521722555u) + fileName))
					{
						File.Delete(Application.StartupPath + Module.bp<string>(983096138u) + fileName);
					}
					MessageBox.Show(Module.bq<string>(3172297852u), Module.bp<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					dismDownloadRetries = 0;
					closeButton3.Enabled = true;
					progressBar.Value = 0;
					bytesLabel.Text = Module.bm<string>(2440205788u);
					speedLabel.Text = Module.bm<string>(3354273200u);
					percentLabel.Text = Module.bp<string>(3675375548u);
					statusGroup.Text = Module.bn<string>(1787791933u);
					ResetControlStates();
				}
				return;
			}
			dismDownloadRetries = 0;
			SetProgressValue(progressBar, 100);
			SetControlText(statusGroup, Module.bm<string>(1682548988u));
			using (StreamWriter logWriter = CreateStreamWriter(JoinStrings(GetStartupPath(), Module.bn<string>(2443760162u)), true))
			{
				logWriter.WriteLine(Module.bo<string>(3921201608u), DateTime.Now.ToShortTimeString());
				logWriter.Close();
			}
			BackgroundWorker backgroundWorker = new BackgroundWorker();
			backgroundWorker.DoWork += new DoWorkEventHandler(RunFinalSetup);
			backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnInstallationCompleted);
			backgroundWorker.RunWorkerAsync();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
		}
	}

	private void DownloadLatestRelease()
	{
		if (IsCheckBoxChecked(ShowHidden))
		{
			try
			{
				ReadConfig(Module.bn<string>(874416459u));
				if (StringNotEquals(GetControlText(statusGroup), Module.bn<string>(926953875u)))
				{
					SetControlText(statusGroup, Module.bo<string>(243849286u));
				}
				using (StreamWriter logWriter = CreateStreamWriter(JoinStrings(GetStartupPath(), Module.bm<string>(2085499457u)), true))
				{
					logWriter.WriteLine(Module.bm<string>(878910572u), DateTime.Now.ToShortTimeString());
					logWriter.Close();
				}
				using (WebClient client = (webClient = new WebClient()))
				{
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(downloadUrl);
					request.AllowAutoRedirect = false;
					HttpWebResponse response = (HttpWebResponse)request.GetResponse();
					string headerValue = response.Headers[Module.bn<string>(1657544175u)];
					response.Close();
					Match match = new Regex(Module.bm<string>(132657779u)).Match(headerValue);
					if (match.Success)
					{
						mirrorFileName = Path.GetFileName(match.ToString());
						if (string.IsNullOrEmpty(mirrorFileName))
						{
							throw new InvalidDataException(headerValue);
						}
						webClient.DownloadFileCompleted += OnMirrorDownloadCompleted;
						webClient.DownloadProgressChanged += OnMirrorDownloadProgress;
						downloadStopwatch.Start();
						webClient.DownloadFileAsync(new Uri(headerValue), Application.StartupPath + Module.bp<string>(2232990895u) + mirrorFileName);
					}
					else
					{
						throw new InvalidDataException(headerValue);
					}
				}
			}
			catch (Exception ex)
			{
				webClient = null;
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControlStates();
			}
		}
		else
		{
			StartDirectDownload();
		}
	}

	private void OnMirrorDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bp<string>(1227641500u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bo<string>(3006266058u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3286988182u);
		bytesLabel.Text = string.Format(Module.bm<string>(3811306906u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bm<string>(2349373817u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(399911365u)));
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnMirrorDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadStopwatch);
			if (IsCancelled(e))
			{
				if (IsInternetAvailable())
				{
					ShowMessageBoxWithDefault(Module.bp<string>(1449971122u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(603540808u), mirrorFileName)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bo<string>(3548254776u), mirrorFileName));
					}
					SetEnabled(closeButton5, true);
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.bo<string>(1242992748u));
					SetControlText(speedLabel, Module.bp<string>(2562673335u));
					SetControlText(percentLabel, Module.bq<string>(1390021869u));
					SetControlText(statusGroup, Module.bn<string>(1787791933u));
				}
				else
				{
					ShowMessageBoxWithDefault(Module.bm<string>(3720474935u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bn<string>(489068457u), mirrorFileName)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(489068457u), mirrorFileName));
					}
					SetEnabled(closeButton5, true);
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.bq<string>(536491620u));
					SetControlText(speedLabel, Module.bm<string>(3354273200u));
					SetControlText(percentLabel, Module.bo<string>(2442420873u));
					SetControlText(statusGroup, Module.bm<string>(1212797220u));
				}
				return;
			}
			if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bo<string>(3548254776u), mirrorFileName))) != totalBytes)
			{
				if (doneCount < 2)
				{
					doneCount++;
					if (File.Exists(Application.StartupPath + Module.bp<string>(2232990895u) + mirrorFileName))
					{
						File.Delete(Application.StartupPath + Module.bn<string>(489068457u) + mirrorFileName);
					}
					SetRetryText();
					DownloadLatestRelease();
				}
				else
				{
					if (File.Exists(Application.StartupPath + Module.bp<string>(2232990895u) + mirrorFileName))
					{
						File.Delete(Application.StartupPath + Module.bo<string>(3548254776u) + mirrorFileName);
					}
					MessageBox.Show(Module.bq<string>(3172297852u), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					doneCount = 0;
					closeButton5.Enabled = true;
					progressBar.Value = 0;
					bytesLabel.Text = Module.bp<string>(1182964755u);
					speedLabel.Text = Module.bq<string>(3950612616u);
					percentLabel.Text = Module.bq<string>(1390021869u);
					statusGroup.Text = Module.bq<string>(981822620u);
					ResetControlStates();
				}
				return;
			}
			SetProgressValue(progressBar, 100);
			SetControlText(statusGroup, Module.bm<string>(2482793621u));
			using (StreamWriter logWriter = CreateStreamWriter(JoinStrings(GetStartupPath(), Module.bn<string>(2443760162u)), true))
			{
				logWriter.WriteLine(Module.bn<string>(2804365187u), DateTime.Now.ToShortTimeString());
				logWriter.Close();
			}
			BackgroundWorker backgroundWorker = new BackgroundWorker();
			backgroundWorker.DoWork += new DoWorkEventHandler(RunBackgroundJob);
			backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundJobCompleted);
			backgroundWorker.RunWorkerAsync();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
		}
	}

	private void SetRetryText()
	{
		statusGroup.Text = Module.bn<string>(926953875u);
	}

	private void StartDirectDownload()
	{
		try
		{
			if (IsCheckBoxChecked(ShowTips))
			{
				if (StringNotEquals(GetControlText(statusGroup), Module.bo<string>(2928583684u)))
				{
					SetControlText(statusGroup, Module.bp<string>(4146712209u));
				}
				using (StreamWriter logWriter = CreateStreamWriter(JoinStrings(GetStartupPath(), Module.bp<string>(1896738572u)), true))
				{
					logWriter.WriteLine(Module.bo<string>(876392862u), DateTime.Now.ToShortTimeString());
					logWriter.Close();
				}
				ReadConfig(Module.bo<string>(802733098u));
				using (WebClient client = (webClient = new WebClient()))
				{
					webClient.DownloadFileCompleted += OnDirectDownloadCompleted;
					webClient.DownloadProgressChanged += OnDirectDownloadProgress;
					downloadStopwatch.Start();
					webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bm<string>(1247986158u) + fileName);
				}
				return;
			}
			if (Overwrite.Checked)
			{
				StartOverwriteStep();
			}
			else
			{
				StartVerboseStep();
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
		}
	}

	private void OnDirectDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bq<string>(4141824973u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bn<string>(1461781903u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3286988182u);
		bytesLabel.Text = string.Format(Module.bm<string>(3811306906u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bm<string>(2349373817u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(3987058660u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
