using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadCompleted33(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetControlEnabled(cancelButton18, enabled: true);
			SetProgressBarValue(progressBar2, 0);
			bool downloadFailed = false;
			if (IsAsyncCancelled(e) && !CanReachInternet())
			{
				ShowMessage("Verification Error! File May Be Corrupted.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName));
				}
				if (isBusy2)
				{
					ResetInterface();
				}
			}
			else if (IsAsyncCancelled(e) && CanReachInternet())
			{
				ShowMessage("File Download Error. File May Be Corrupted.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName)))
				{
					SetControlText(statusGroup, "Extracting Files. Please Wait....");
					logText = ConcatThreeStrings(logText, "\r\n[+] Starting Extraction On File", GetNewLine());
					if (isBusy2)
					{
						ResetInterface();
					}
				}
				else
				{
					downloadFailed = true;
				}
			}
			while (true)
			{
				if (downloadFailed)
				{
					if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName));
					}
					if (!isBusy2)
					{
						ShowMessage("Could Not Download File Successfully. Please Retry the Operation Again", "Download File Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						retryCount43 = 0;
						SetProgressBarValue(progressBar2, 0);
						SetControlEnabled(cancelButton18, enabled: true);
						SetControlText(sizeLabel, "Main Tool Downloaded Successfully and In AutoPlay Mode....");
						SetControlText(speedLabel2, "");
						SetControlText(percentLabel2, "");
						if (!isBusy2)
						{
							SetControlText(statusGroup, "Secure Execution Complete");
						}
						else
						{
							SetControlText(statusGroup, "Switching To EFI Mode....");
						}
						return;
					}
					SetControlEnabled(cancelButton18, enabled: true);
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_Darkmode_v", fileName));
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName));
					if (isBusy2)
					{
						ResetInterface();
					}
				}
				SetControlText(sizeLabel, "Preparing to Load Reboot Mode....");
				SetControlText(speedLabel2, "Backup/Download Complete");
				SetControlText(percentLabel2, "00%");
				if (!isBusy2)
				{
					SetControlText(statusGroup, "Saving Backup Images. Please stand by...");
				}
				else
				{
					SetControlText(statusGroup, "Download Complete");
				}
				if (IsAsyncCancelled(e))
				{
					return;
				}
				if (GetFileSize(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName))) == totalBytes)
				{
					SetProgressBarValue(progressBar2, 100);
					SetControlText(statusGroup, "Operation Error");
					BackgroundWorker backgroundWorker = CreateWorker();
					AddDoWorkHandler(backgroundWorker, MonitorProcess);
					AddWorkerCompletedHandler(backgroundWorker, ValidateCompleted);
					StartWorker(backgroundWorker);
					return;
				}
				if (retryCount43 < 2)
				{
					retryCount43++;
					if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName));
					}
					SetControlText(statusGroup, "HTTP Connection Error");
					SetControlEnabled(cancelButton18, enabled: true);
					StartDownload3();
					SetControlEnabled(cancelButton18, enabled: false);
					return;
				}
				downloadFailed = true;
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy2)
			{
				SetControlEnabled(cancelButton18, enabled: true);
				logText = ConcatThreeStrings(logText, "\r\n[+] Exception Raised While Operating\r\n", GetNewLine());
				ClickButton(cancelButton5);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(cancelButton18, enabled: true);
			retryCount43 = 0;
			SetProgressBarValue(progressBar2, 0);
			SetControlText(sizeLabel, "Cancel/Error Occurred....");
			SetControlText(speedLabel2, "Backup/Download Complete");
			SetControlText(percentLabel2, "Reset");
			if (!isBusy2)
			{
				SetControlText(statusGroup, "Operation Error");
			}
			else
			{
				SetControlText(statusGroup, "Extracting Files. Please Wait....");
			}
		}
	}

	private void OnStartButtonClick3(object sender, EventArgs e)
	{
		DialogResult dialogResult = DialogResult.None;
		try
		{
			if (IsClientActive())
			{
				ShowMessage("\r\nInvalid Internet Connection", "Error, Invalid Request", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			PrepareDownload();
			if (isBusy2 && isInstallPending)
			{
				try
				{
					ResetInterface();
					isInstallPending = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadGlobalSetting("\r\n[+] Starting Download Process");
			if (isBusy2 && StringsEqual(installPath, "True"))
			{
				ClickButton(ExportButton2);
				return;
			}
			SetControlEnabled(cancelButton5, enabled: false);
			LoadSettingsFromXml("\r\n[+] Downloader Error While Initializing, Invalid Request!");
			if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName)))
			{
				if (!IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName), downloadUrl))
				{
					SetControlEnabled(cancelButton5, enabled: true);
					if (isBusy2)
					{
						ClickButton(ExportButton2);
					}
					else
					{
						LaunchExecutable(ConcatStrings(GetStartupPath(), "IP"), fileName);
					}
					return;
				}
				if (!isBusy2 && !isPaused)
				{
					dialogResult = ShowMessage(ConcatFourStrings("[+] (UCT)", GetNewLine(), GetNewLine(), "[+] (Local)"), "Start Backup and Download", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						SetControlEnabled(cancelButton5, enabled: true);
						LaunchExecutable(ConcatStrings(GetStartupPath(), "IP"), fileName);
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						SetControlEnabled(cancelButton5, enabled: true);
						return;
					}
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName));
				}
			}
			if (!TryDownloadFile(downloadUrl))
			{
				if (isBusy2)
				{
					SetControlEnabled(cancelButton5, enabled: true);
					logText = ConcatThreeStrings(logText, "\r\n[+] Starting Operation", GetNewLine());
					ClickButton(ExportButton2);
				}
				else
				{
					ShowMessageWithOptions(ConcatFourStrings("\r\n\r\nFile Integrity Check:", GetNewLine(), GetNewLine(), "\r\n[+] This Tool requires an Internet Connection!"), "Invalid Internet Connection", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "Error: Invalid Request");
					SetControlEnabled(cancelButton5, enabled: true);
				}
				return;
			}
			if (!DirectoryExists(installerPath))
			{
				CreateDirectoryPath(installerPath);
			}
			WebClient webClient2;
			webClient = (webClient2 = CreateWebClient());
			try
			{
				AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted34);
				AddDownloadProgressChangedHandler(webClient, OnDownloadProgressChanged38);
				StartStopwatch(stopwatch);
				DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), "\\Win10_Repair_Tool_v", fileName));
			}
			finally
			{
				if (webClient2 != null)
				{
					DisposeObject(webClient2);
				}
			}
		}
		catch (Exception ex3)
		{
			webClient = null;
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex3), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetControlEnabled(cancelButton5, enabled: true);
				logText = ConcatThreeStrings(logText, "\r\n[+] Exception Raised While Operating\r\n", GetNewLine());
				ClickButton(ExportButton2);
			}
			SetControlEnabled(cancelButton5, enabled: true);
		}
	}

	private void OnDownloadProgressChanged38(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = $"({(double)GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds:00.00} KB/s)";
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
		sizeLabel.Text = $"{(double)e.BytesReceived / 1024.0 / 1024.0:00.00}MB Of {(double)e.TotalBytesToReceive / 1024.0 / 1024.0:00.00}MB Downloaded....";
		totalBytes = e.TotalBytesToReceive;
	}
}
