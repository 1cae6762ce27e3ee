using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	private void OnFallbackDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.downloadStopwatch);
			this.SetProgressValue(this.progressBar, 0);
			if (this.IsCancelled(e))
			{
				if (this.IsInternetAvailable())
				{
					this.ShowMessageBoxWithDefault("\r\nRepairs Complete\r\n\r\nReboot Recommended. \r\n", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), "\\Fix_System_Image.cmd", this.fileName)))
					{
						this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), "\\Fix_System_Image.cmd", this.fileName));
					}
				}
				else
				{
					this.ShowMessageBoxWithDefault("\r\nThe toolbox must be run as administrator. \r\n\r\nThe toolbox will now close. \r\n", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), "\\Fix_System_Image.cmd", this.fileName)))
					{
						this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), "\\Fix_System_Image.cmd", this.fileName));
					}
				}
			}
			this.SetControlText(this.bytesLabel, "Download Finished");
			this.SetControlText(this.speedLabel, "REMAINING: 0 SECOND(S)");
			this.SetControlText(this.percentLabel, "System Files OK");
			this.SetControlText(this.statusGroup, "Scanning Computer...");
			if (this.IsCancelled(e))
			{
				return;
			}
			if (this.GetFileLength(this.CreateFileInfo(this.JoinThreeStrings(this.GetStartupPath(), "\\Fix_System_Image.cmd", this.fileName))) != this.totalBytes)
			{
				if (this.offset < 2)
				{
					this.offset++;
					if (File.Exists(Application.StartupPath + "\\Fix_System_Image.cmd" + this.fileName))
					{
						File.Delete(Application.StartupPath + "\\Fix_System_Image.cmd" + this.fileName);
					}
					this.statusGroup.Text = "Waiting for Internet...";
					this.StartFallbackDownload();
				}
				else
				{
					if (File.Exists(Application.StartupPath + "\\Fix_System_Image.cmd" + this.fileName))
					{
						File.Delete(Application.StartupPath + "\\Fix_System_Image.cmd" + this.fileName);
					}
					MessageBox.Show("\r\n\r\n.NET Framework is damaged and needs to be repaired first.\r\n\r\nToolbox will open a browser where you can download and install dotnetfx35.exe. \r\n", "DISM (System Image)", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					this.offset = 0;
					this.progressBar.Value = 0;
					this.bytesLabel.Text = "Download Finished";
					this.speedLabel.Text = "Remaining: 0 Second(s)";
					this.percentLabel.Text = "Scanning Computer...";
					this.statusGroup.Text = "File Check Found Problems";
					this.ResetControlStates();
				}
				return;
			}
			using (StreamWriter streamWriter = this.CreateStreamWriter(this.JoinStrings(this.GetStartupPath(), "\\Sys_File_Scan_Last_Scan.txt"), true))
			{
				streamWriter.WriteLine("System File Scan Completed - Last Scan @ {0}", DateTime.Now.ToShortTimeString());
				streamWriter.WriteLine("");
				streamWriter.Close();
			}
			this.StartSfcDownload();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.ResetControlStates();
		}
	}

	private void StartSfcDownload()
	{
		if (!IsCheckBoxChecked(this.ConfirmCheckBox))
		{
			this.DownloadLatestRelease();
			return;
		}
		try
		{
			this.ReadConfig("SFC (System File Scan)");
			if (this.StringNotEquals(this.GetControlText(this.statusGroup), "Waiting for Internet..."))
			{
				this.SetControlText(this.statusGroup, "Scanning Computer...");
			}
			WebClient webClient;
			this.webClient = (webClient = this.CreateWebClient());
			try
			{
				this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnSfcDownloadCompleted));
				this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnSfcDownloadProgress));
				this.StartStopwatch(this.downloadStopwatch);
				this.StartDownloadFile(this.webClient, this.CreateUri(this.downloadUrl), this.JoinThreeStrings(this.GetStartupPath(), "\\Repair_System_Files.cmd", this.fileName));
			}
			finally
			{
				if (webClient != null)
				{
					this.DisposeObject(webClient);
				}
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			this.ShowMessageBoxWithDefault(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.ResetControlStates();
		}
	}

	private void OnSfcDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format("{0} MB/s", (this.GetBytesReceived(e) / 1024.0 / 1024.0 / this.GetElapsed(this.downloadStopwatch).TotalSeconds).ToString("#.##"));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + "%";
		this.bytesLabel.Text = string.Format("{0} of {1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("#.####"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("#.#"));
		this.totalBytes = e.TotalBytesToReceive;
	}

	private void OnSfcDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.downloadStopwatch);
			this.SetProgressValue(this.progressBar, 0);
			if (this.IsCancelled(e))
			{
				if (this.IsInternetAvailable())
				{
					this.ShowMessageBoxWithDefault("\r\nRepairs Complete\r\n\r\nReboot Recommended.\r\n", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), "\\Repair_System_Files.cmd", this.fileName)))
					{
						this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), "\\Repair_System_Files.cmd", this.fileName));
					}
				}
				else
				{
					this.ShowMessageBoxWithDefault("\r\nThe toolbox must be run as administrator. \r\n\r\nThe toolbox will now close. \r\n", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), "\\Repair_System_Files.cmd", this.fileName)))
					{
						this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), "\\Repair_System_Files.cmd", this.fileName));
					}
				}
			}
			this.SetControlText(this.bytesLabel, "Download Finished");
			this.SetControlText(this.speedLabel, "REMAINING: 0 SECOND(S)");
			this.SetControlText(this.percentLabel, "System Files OK");
			this.SetControlText(this.statusGroup, "Waiting for internet...");
			if (this.IsCancelled(e))
			{
				return;
			}
			if (this.GetFileLength(this.CreateFileInfo(this.JoinThreeStrings(this.GetStartupPath(), "\\Repair_System_Files.cmd", this.fileName))) != this.totalBytes)
			{
				if (this.errorCount < 2)
				{
					this.errorCount++;
					if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), "\\Repair_System_Files.cmd", this.fileName)))
					{
						this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), "\\Repair_System_Files.cmd", this.fileName));
					}
					this.SetControlText(this.statusGroup, "Waiting for Internet...");
					this.StartSfcDownload();
				}
				else
				{
					if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), "\\Repair_System_Files.cmd", this.fileName)))
					{
						this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), "\\Repair_System_Files.cmd", this.fileName));
					}
					this.ShowMessageBoxWithDefault("\r\n\r\n.NET Framework is damaged and needs to be repaired first.\r\n\r\nToolbox will open a browser where you can download and install dotnetfx35.exe. \r\n", "SFC (System File Scan)", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					this.errorCount = 0;
					this.SetProgressValue(this.progressBar, 0);
					this.SetControlText(this.bytesLabel, "Repairs Complete, Re-Run Scan");
					this.SetControlText(this.speedLabel, "Remaining: 0 Second(s)");
					this.SetControlText(this.percentLabel, "Scanning Computer...");
					this.SetControlText(this.statusGroup, "Scanning Computer...");
					this.ResetControlStates();
				}
				return;
			}
			this.StartDismDownload();
		}
		catch (Exception ex)
		{
			this.ShowMessageBoxWithDefault(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.ResetControlStates();
		}
	}

	private void StartDismDownload()
	{
		if (!IsCheckBoxChecked(this.ConfirmCheckBox))
		{
			this.DownloadLatestRelease();
			return;
		}
		try
		{
			this.ReadConfig("DISM (System Image)");
			if (this.StringNotEquals(this.GetControlText(this.statusGroup), "Waiting for internet..."))
			{
				this.SetControlText(this.statusGroup, "Ready");
			}
			using (StreamWriter streamWriter = this.CreateStreamWriter(this.JoinStrings(this.GetStartupPath(), "\\Sys_File_Scan_Last_Scan.txt"), true))
			{
				streamWriter.WriteLine("System File Repair Started @ {0}", DateTime.Now.ToShortTimeString());
				streamWriter.Close();
			}
			WebClient webClient;
			this.webClient = (webClient = new WebClient());
			try
			{
				this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnDismDownloadCompleted);
				this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnDismDownloadProgress);
				this.downloadStopwatch.Start();
				this.webClient.DownloadFileAsync(new Uri(this.downloadUrl), Application.StartupPath + "\\Repair_System_Files.cmd" + this.fileName);
			}
			finally
			{
				if (webClient != null)
				{
					webClient.Dispose();
				}
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.ResetControlStates();
		}
	}

	private void OnDismDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format("{0} MB/s", (this.GetBytesReceived(e) / 1024.0 / 1024.0 / this.GetElapsed(this.downloadStopwatch).TotalSeconds).ToString("#.##"));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + "%";
		this.bytesLabel.Text = string.Format("{0} of {1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("#.#"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("#.#"));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
