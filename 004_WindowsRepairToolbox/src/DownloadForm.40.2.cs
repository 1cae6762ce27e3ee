using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private bool isBusy;
	private long totalBytes;
	private WebClient webClient;
	private static string installDirectory;
	private int retryCount44;
	private int attemptCount2;
	private bool needsCleanup;
	private ProgressBar progressBar;
	private GroupBox statusGroup;
	private Label percentLabel;
	private Label bytesLabel;
	private Label speedLabel;
	private Button closeButton6;
	private Button ActionButton41;
	private Stopwatch stopwatch;
	private string downloadUrl;
	private string fileName;
	private string logText;

	private void HandleDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetControlText(bytesLabel, Module.bn<string>(3327349861u));
			SetControlText(speedLabel, Module.bq<string>(2276774881u));
			SetControlText(percentLabel, Module.bn<string>(2462748266u));
			SetProgressValue(progressBar, 0);

			if (IsDownloadCancelled(e))
			{
				if (IsInternetAvailable())
				{
					ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.bq<string>(1843875150u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName));
				}
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName));
				}
				ResetUi();
				SetControlText(statusGroup, isBusy ? Module.bn<string>(1694927791u) : Module.bn<string>(2625631269u));
				SetControlEnabled(ActionButton41, true);
				return;
			}

			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2528148532u), fileName))) == totalBytes)
			{
				retryCount44 = 0;
				SetControlText(bytesLabel, Module.br<string>(2422875169u));
				SetControlText(speedLabel, Module.bo<string>(2517493795u));
				SetControlText(statusGroup, Module.bp<string>(941706192u));
				SetControlEnabled(ActionButton41, true);
				ClickButton(ActionButton41);
			}
			else if (retryCount44 < 2)
			{
				retryCount44++;
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
				}
				SetControlText(statusGroup, Module.bp<string>(495422478u));
				SetControlEnabled(ActionButton41, true);
				StartDownload6();
				SetControlEnabled(ActionButton41, webClient == null);
			}
			else
			{
				retryCount44 = 0;
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName));
				}
				SetControlText(statusGroup, Module.bo<string>(1333470407u));
				if (isBusy)
				{
					SetControlEnabled(ActionButton41, true);
					SetControlText(statusGroup, Module.bo<string>(2028345725u));
					logText = ConcatThreeStrings(logText, Module.bq<string>(3265046142u), GetNewLine());
					ClickButton(closeButton6);
				}
				else
				{
					ShowMessageBox(Module.bo<string>(1880214543u), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					SetControlEnabled(ActionButton41, true);
				}
			}
		}
		catch (Exception exception)
		{
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			retryCount44 = 0;
			SetProgressValue(progressBar, 0);
			SetControlEnabled(ActionButton41, true);
			SetControlText(bytesLabel, Module.bo<string>(2494356615u));
			SetControlText(speedLabel, Module.bp<string>(3926238014u));
			SetControlText(percentLabel, Module.bn<string>(2462748266u));
			SetControlText(statusGroup, Module.bo<string>(1333470407u));
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bo<string>(2172829658u), GetNewLine());
				ClickButton(closeButton6);
			}
		}
	}

	private void StartDownload6()
	{
		try
		{
			if (HasWebClient())
			{
				ShowMessageBox(Module.bp<string>(1579900957u), Module.bn<string>(2119579768u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			PrepareDownload();
			if (isBusy && needsCleanup)
			{
				try
				{
					ResetUi();
					needsCleanup = false;
					return;
				}
				catch (Exception exception)
				{
					ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}

			SetControlEnabled(ActionButton41, false);
			LoadConfigFields(Module.bo<string>(2278447538u));
			if (!DownloadFile(downloadUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(ActionButton41, true);
					logText = ConcatThreeStrings(logText, Module.br<string>(174102702u), GetNewLine());
					ClickButton(closeButton6);
				}
				else
				{
					ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(2618590699u), GetNewLine(), GetNewLine(), Module.br<string>(2479131929u)), Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bn<string>(4245310301u));
					SetControlEnabled(ActionButton41, true);
				}
				return;
			}

			if (!DirectoryExists(installDirectory))
			{
				CreateDirectory(installDirectory);
			}

			WebClient client;
			webClient = client = CreateWebClient();
			using (client)
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleFileReady));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(HandleDownloadProgressChanged));
				StartStopwatch(stopwatch);
				StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
			}
		}
		catch (Exception exception)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(ActionButton41, true);
				logText = ConcatThreeStrings(logText, Module.bp<string>(1266794907u), GetNewLine());
				ClickButton(closeButton6);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(ActionButton41, true);
		}
	}

	private void HandleDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bp<string>(1219701457u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bo<string>(1301405084u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.br<string>(3942307000u);
		bytesLabel.Text = string.Format(Module.bo<string>(381578737u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(2161507952u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(2671074553u)));
		totalBytes = e.TotalBytesToReceive;
	}

	private void HandleFileReady(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetControlEnabled(ActionButton41, true);
			SetProgressValue(progressBar, 0);

			if (IsDownloadCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bn<string>(3068303400u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
				}
			}
			else if (IsDownloadCancelled(e))
			{
				ShowMessageBox(Module.bq<string>(134962902u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName));
				}
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
				}
				ResetUi();
				SetControlText(statusGroup, Module.br<string>(2352264587u));
				return;
			}

			SetControlText(bytesLabel, Module.br<string>(2422875169u));
			SetControlText(speedLabel, Module.br<string>(269765845u));
			SetControlText(percentLabel, Module.bn<string>(2462748266u));
			if (isBusy)
			{
				SetControlText(statusGroup, Module.bn<string>(1694927791u));
			}
			else
			{
				SetControlText(statusGroup, Module.bn<string>(2625631269u));
			}

			if (IsDownloadCancelled(e))
			{
				return;
			}

			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName))) != totalBytes)
			{
				if (attemptCount2 < 2)
				{
					attemptCount2++;
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName));
					}
					SetControlText(statusGroup, Module.br<string>(597053675u));
					SetControlEnabled(ActionButton41, true);
					StartDownload6();
					SetControlEnabled(ActionButton41, webClient == null);
					return;
				}

				attemptCount2 = 0;
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
				}
				if (isBusy)
				{
					SetControlEnabled(ActionButton41, true);
					SetControlText(statusGroup, Module.bo<string>(2028345725u));
					logText = ConcatThreeStrings(logText, Module.br<string>(174102702u), GetNewLine());
					ClickButton(closeButton6);
				}
				else
				{
					ShowMessageBox(Module.br<string>(1916564329u), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				return;
			}

			attemptCount2 = 0;
			SetProgressValue(progressBar, 100);
			SetControlText(statusGroup, Module.bn<string>(4101766731u));
			BackgroundWorker worker = CreateWorker();
			AddDoWorkHandler(worker, new DoWorkEventHandler(RunExternalProcess));
			AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleCopyCompleted));
			RunWorkerAsync(worker);
		}
		catch (Exception exception)
		{
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(exception), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			attemptCount2 = 0;
			SetProgressValue(progressBar, 0);
			SetControlText(bytesLabel, Module.bo<string>(2494356615u));
			SetControlText(speedLabel, Module.bq<string>(2276774881u));
			SetControlText(percentLabel, Module.br<string>(4018017296u));
			if (isBusy)
			{
				SetControlText(statusGroup, Module.bn<string>(1694927791u));
			}
			else
			{
				SetControlText(statusGroup, Module.bq<string>(681522029u));
			}
			SetControlEnabled(ActionButton41, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bn<string>(814944600u), GetNewLine());
				ClickButton(closeButton6);
			}
		}
	}
}
