using AForge.Video;
using AForge.Video.DirectShow;
using BCrypt.Net;
using Ionic.Zip;
using Microsoft.Win32;
using OpenHardwareMonitor.Hardware;
using RichTextBoxPrintCtrl;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnPreparationCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.stopwatch);
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bu<string>(1791826507u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1557029030u), this.BackupFileName)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(403362915u), this.BackupFileName));
				}
				SetControlEnabled(this.startButton4, true);
				SetProgressValue(this.progressBar, 0);
				SetControlText(this.bytesLabel, Module.bw<string>(3906266664u));
				SetControlText(this.speedLabel, Module.bx<string>(3407628578u));
				SetControlText(this.percentLabel, Module.bu<string>(3292230584u));
				SetControlText(this.statusGroup, Module.bx<string>(818645703u));
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bw<string>(346335362u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1557029030u), this.BackupFileName)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(787928224u), this.BackupFileName));
				}
				SetControlEnabled(this.startButton4, true);
				SetProgressValue(this.progressBar, 0);
				SetControlText(this.bytesLabel, Module.bv<string>(2727453637u));
				SetControlText(this.speedLabel, Module.bu<string>(4017749183u));
				SetControlText(this.percentLabel, Module.bw<string>(3635302000u));
				SetControlText(this.statusGroup, Module.bu<string>(2382046906u));
			}
			if (!IsCancelled(e))
			{
				if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bz<string>(787928224u), this.BackupFileName))) == this.totalBytes)
				{
					SetProgressValue(this.progressBar, 100);
					SetControlText(this.statusGroup, Module.bx<string>(1378262903u));
					using (StreamWriter streamWriter = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bv<string>(56433414u)), true))
					{
						streamWriter.WriteLine(Module.bz<string>(680741834u), DateTime.Now.ToShortTimeString());
						streamWriter.Close();
					}
					BackgroundWorker worker = new BackgroundWorker();
					worker.DoWork += new DoWorkEventHandler(this.RunUninstallWork);
					worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnUninstallCompleted);
					worker.RunWorkerAsync();
				}
				else if (this.attemptCount4 < 2)
				{
					this.attemptCount4++;
					if (File.Exists(Application.StartupPath + Module.bz<string>(787928224u) + this.BackupFileName))
					{
						File.Delete(Application.StartupPath + Module.bx<string>(1557029030u) + this.BackupFileName);
					}
					this.statusGroup.Text = Module.bz<string>(852240058u);
					ResolveDownloadLink();
				}
				else
				{
					MessageBox.Show(Module.bx<string>(3357298903u), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					this.attemptCount4 = 0;
					this.startButton4.Enabled = true;
					this.progressBar.Value = 0;
					this.bytesLabel.Text = Module.bv<string>(2727453637u);
					this.speedLabel.Text = Module.bu<string>(4017749183u);
					this.percentLabel.Text = Module.bu<string>(3292230584u);
					this.statusGroup.Text = Module.bv<string>(499459183u);
					apc();
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
			apc();
		}
	}

	private void StartDownload7()
	{
		try
		{
			if (IsChecked(this.CheckBox32))
			{
				if (AreNotEqual(GetControlText(this.statusGroup), Module.bx<string>(3124127941u)))
				{
					SetControlText(this.statusGroup, Module.bw<string>(711718249u));
				}
				using (StreamWriter streamWriter = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bz<string>(675425758u)), true))
				{
					streamWriter.WriteLine(Module.bw<string>(2452754901u), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				LoadConfig(Module.bx<string>(1944375966u));
				using (WebClient client = this.webClient = new WebClient())
				{
					this.webClient.DownloadFileCompleted += this.OnDownloadCompleted49;
					this.webClient.DownloadProgressChanged += this.OnDownloadProgress9;
					this.stopwatch.Start();
					this.webClient.DownloadFileAsync(new Uri(this.sourceUrl2), Application.StartupPath + Module.bx<string>(2092944288u) + this.targetFolder);
				}
				return;
			}
			if (this.CheckBox34.Checked)
			{
				DownloadToTempFile();
			}
			else
			{
				StartDownload8();
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			MessageBox.Show(ex.Message);
			apc();
		}
	}

	private void OnDownloadProgress9(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format(Module.bx<string>(2841515515u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
		this.bytesLabel.Text = string.Format(Module.bu<string>(2208341395u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bz<string>(2016324614u)));
		this.totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted49(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.stopwatch);
			SetProgressValue(this.progressBar, 0);
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bv<string>(4151641344u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(3099176189u), this.targetFolder)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3915632850u), this.targetFolder));
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bx<string>(335480823u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(2092944288u), this.targetFolder)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3915632850u), this.targetFolder));
				}
			}
			SetControlText(this.bytesLabel, Module.bz<string>(2412914257u));
			SetControlText(this.speedLabel, Module.bx<string>(3407628578u));
			SetControlText(this.percentLabel, Module.bu<string>(3292230584u));
			SetControlText(this.statusGroup, Module.bw<string>(3460655282u));
			if (!IsCancelled(e))
			{
				if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bw<string>(1910825573u), this.targetFolder))) == this.totalBytes)
				{
					using (StreamWriter streamWriter = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bv<string>(56433414u)), true))
					{
						streamWriter.WriteLine(Module.bv<string>(2613843001u), DateTime.Now.ToShortTimeString());
						streamWriter.WriteLine("");
						streamWriter.Close();
					}
					if (this.CheckBox34.Checked)
					{
						DownloadToTempFile();
					}
					else
					{
						StartDownload8();
					}
				}
				else if (this.counter72 < 2)
				{
					this.counter72++;
					if (File.Exists(Application.StartupPath + Module.bw<string>(1910825573u) + this.targetFolder))
					{
						File.Delete(Application.StartupPath + Module.bz<string>(3915632850u) + this.targetFolder);
					}
					this.statusGroup.Text = Module.bx<string>(3124127941u);
					StartDownload7();
				}
				else
				{
					MessageBox.Show(Module.bw<string>(1430194018u), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					this.counter72 = 0;
					this.progressBar.Value = 0;
					this.bytesLabel.Text = Module.bv<string>(2727453637u);
					this.speedLabel.Text = Module.bz<string>(977685612u);
					this.percentLabel.Text = Module.bz<string>(2327165145u);
					this.statusGroup.Text = Module.bv<string>(499459183u);
					apc();
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
			apc();
		}
	}

	private void DownloadToTempFile()
	{
		try
		{
			LoadConfig(Module.bu<string>(312274903u));
			Process[] processesByName = GetProcessesNamed(Module.bx<string>(1100875006u));
			for (int num = 0; num < processesByName.Length; num++)
			{
				KillProcess(processesByName[num]);
			}
			if (AreNotEqual(GetControlText(this.statusGroup), Module.bw<string>(3265648893u)))
			{
				SetControlText(this.statusGroup, Module.bx<string>(1300539249u));
			}
			using (StreamWriter streamWriter = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bu<string>(586896321u)), true))
			{
				streamWriter.WriteLine(Module.bw<string>(2854586910u), DateTime.Now.ToShortTimeString());
				streamWriter.Close();
			}
			using (WebClient client = this.webClient = new WebClient())
			{
				this.webClient.DownloadFileCompleted += this.OnExtractCompleted;
				this.webClient.DownloadProgressChanged += this.OnTempDownloadProgress;
				this.stopwatch.Start();
				this.webClient.DownloadFileAsync(new Uri(this.sourceUrl2), Application.StartupPath + Module.bw<string>(4034292738u) + this.fileName2);
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			MessageBox.Show(ex.Message);
			apc();
		}
	}

	private void OnTempDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format(Module.bv<string>(791726323u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bz<string>(80526879u)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bw<string>(2071517950u);
		this.bytesLabel.Text = string.Format(Module.bw<string>(1953428011u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bv<string>(354771150u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bv<string>(354771150u)));
		this.totalBytes = e.TotalBytesToReceive;
	}
}
