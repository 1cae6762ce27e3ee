using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void StartDownload11()
	{
		if (IsCheckBoxChecked(ComponentCheck01))
		{
			try
			{
				LoadConfigFields(Module.bn<string>(4129807410u));
				if (StringNotEquals(GetControlText(statusGroup), Module.br<string>(1802998885u)))
				{
					SetControlText(statusGroup, Module.bq<string>(3742822434u));
				}
				WebClient client;
				webClient = (client = CreateWebClient());
				try
				{
					AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted55);
					AddDownloadProgressHandler(webClient, HandleDownloadProgress5);
					StartStopwatch(stopwatch);
					StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bn<string>(92735206u), fileName));
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
			}
			catch (Exception ex)
			{
				webClient = null;
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControls();
			}
		}
		else
		{
			DownloadMainFile();
		}
	}

	private void HandleDownloadProgress5(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bq<string>(100932888u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bn<string>(899768254u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.br<string>(3942307000u);
		bytesLabel.Text = string.Format(Module.bo<string>(381578737u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(3564130736u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(2161507952u)));
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted55(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			if (IsDownloadCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bp<string>(402643147u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1407022964u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1668457581u), fileName));
				}
			}
			else if (IsDownloadCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1407022964u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1407022964u), fileName));
				}
			}
			SetControlText(bytesLabel, Module.bp<string>(356957266u));
			SetControlText(speedLabel, Module.bo<string>(2517493795u));
			SetControlText(percentLabel, Module.bo<string>(714427400u));
			SetControlText(statusGroup, Module.bo<string>(1333470407u));
			if (!IsDownloadCancelled(e))
			{
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2369114964u), fileName))) == totalBytes)
				{
					BeginDownloadFile();
				}
				else if (retryCount60 < 2)
				{
					retryCount60++;
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(336341276u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1407022964u), fileName));
					}
					SetControlText(statusGroup, Module.bo<string>(1932529715u));
					StartDownload11();
				}
				else
				{
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(336341276u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2369114964u), fileName));
					}
					ShowMessageBox(Module.br<string>(1916564329u), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					retryCount60 = 0;
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.br<string>(2422875169u));
					SetControlText(speedLabel, Module.bn<string>(992591537u));
					SetControlText(percentLabel, Module.bp<string>(3154865585u));
					SetControlText(statusGroup, Module.bq<string>(681522029u));
					ResetControls();
				}
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControls();
		}
	}

	private void BeginDownloadFile()
	{
		if (IsCheckBoxChecked(ComponentCheck01))
		{
			try
			{
				LoadConfigFields(Module.bq<string>(1489429962u));
				if (StringNotEquals(GetControlText(statusGroup), Module.bo<string>(2142131830u)))
				{
					SetControlText(statusGroup, Module.br<string>(773972837u));
				}
				using (StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bp<string>(1789576703u)), true))
				{
					streamWriter.WriteLine(Module.bo<string>(2900377876u), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				WebClient client;
				webClient = (client = new WebClient());
				using (client)
				{
					webClient.DownloadFileCompleted += OnFileDownloadCompleted;
					webClient.DownloadProgressChanged += HandleFileDownloadProgress;
					stopwatch.Start();
					webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bn<string>(92735206u) + fileName);
				}
			}
			catch (Exception ex)
			{
				webClient = null;
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControls();
			}
		}
		else
		{
			DownloadMainFile();
		}
	}

	private void HandleFileDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bp<string>(1219701457u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bp<string>(3671370869u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3338598073u);
		bytesLabel.Text = string.Format(Module.bn<string>(3932904995u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(3564130736u)));
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnFileDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			if (IsDownloadCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(92735206u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(92735206u), fileName));
				}
				SetControlEnabled(ActionButton41, true);
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bn<string>(3327349861u));
				SetControlText(speedLabel, Module.bo<string>(2517493795u));
				SetControlText(percentLabel, Module.bp<string>(3154865585u));
				SetControlText(statusGroup, Module.bq<string>(681522029u));
			}
			else if (IsDownloadCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bp<string>(402643147u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(336341276u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(92735206u), fileName));
				}
				SetControlEnabled(ActionButton41, true);
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bq<string>(4008373805u));
				SetControlText(speedLabel, Module.bp<string>(3926238014u));
				SetControlText(percentLabel, Module.bq<string>(1855218488u));
				SetControlText(statusGroup, Module.br<string>(738221537u));
			}
			else if (!IsDownloadCancelled(e))
			{
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(336341276u), fileName))) != totalBytes)
				{
					if (failCount >= 2)
					{
						if (File.Exists(Application.StartupPath + Module.bq<string>(336341276u) + fileName))
						{
							File.Delete(Application.StartupPath + Module.bq<string>(336341276u) + fileName);
						}
						MessageBox.Show(Module.bo<string>(1880214543u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						failCount = 0;
						ActionButton41.Enabled = true;
						progressBar.Value = 0;
						bytesLabel.Text = Module.br<string>(2422875169u);
						speedLabel.Text = Module.bn<string>(992591537u);
						percentLabel.Text = Module.bp<string>(3154865585u);
						statusGroup.Text = Module.bn<string>(2625631269u);
						ResetControls();
					}
					else
					{
						failCount++;
						if (File.Exists(Application.StartupPath + Module.br<string>(2369114964u) + fileName))
						{
							File.Delete(Application.StartupPath + Module.bp<string>(1668457581u) + fileName);
						}
						statusGroup.Text = Module.br<string>(1286934626u);
						BeginDownloadFile();
					}
				}
				else
				{
					SetProgressValue(progressBar, 100);
					SetControlText(statusGroup, Module.br<string>(2896430575u));
					using (StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bq<string>(1276934266u)), true))
					{
						streamWriter.WriteLine(Module.bq<string>(4232438855u), DateTime.Now.ToShortTimeString());
						streamWriter.Close();
					}
					BackgroundWorker worker = new BackgroundWorker();
					worker.DoWork += DoRunInstallation;
					worker.RunWorkerCompleted += OnFinalCompleted;
					worker.RunWorkerAsync();
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControls();
		}
	}
}
