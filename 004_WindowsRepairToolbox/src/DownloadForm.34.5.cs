using System;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void HandleUpdateClick2(object sender, EventArgs e)
	{
		DialogResult answer;
		DateTime waitStart;
		DateTime now;
		TimeSpan elapsed;
		try
		{
			if (HasWebClient())
			{
				ShowMessageBox(Module.bx<string>(2856774184u), Module.cc<string>(84074619u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(PrintOptionButton1, false);
			if (!isBusy && AreEqual(GetControlText(CpuValueLabel5), Module.bz<string>(1246634863u)))
			{
				if (ShowMessageBox(ConcatStrings(new string[] { Module.cc<string>(3361865580u), GetNewLine(), GetNewLine(), Module.cc<string>(2740962929u), GetNewLine(), GetNewLine(), Module.bz<string>(765080747u), GetNewLine(), GetNewLine(), Module.ca<string>(3354553582u) }), Module.cb<string>(3218162745u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
				{
					SetControlEnabled(PrintOptionButton1, true);
					return;
				}
			}
			LoadConfig(Module.bz<string>(2897423806u));
			if (!DirectoryExists(JoinPaths(GetStartupPath(), Module.bz<string>(411926290u))))
			{
				EnsureDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(3469413570u)));
			}
			else if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3919834864u), targetPath)))
			{
				if (!NeedsUpdate(JoinThreeStrings(GetStartupPath(), Module.cc<string>(946723324u), targetPath), sourceUrl))
				{
					if (!isBusy)
					{
						SetControlEnabled(PrintOptionButton1, true);
						RunProcess(JoinPaths(GetStartupPath(), Module.cb<string>(2598736862u)), targetPath);
						return;
					}
					SetControlEnabled(PrintOptionButton1, true);
					isBusy = false;
					SetSelectedTab(mainTabs, ThirdTabPage);
					waitStart = DateTime.Now;
					while (true)
					{
						now = DateTime.Now;
						elapsed = now.Subtract(waitStart);
						if (elapsed.Seconds >= 1)
						{
							break;
						}
						ProcessPendingEvents();
						Pause(1);
					}
					isBusy = true;
					ViewActionButton5.PerformClick();
					return;
				}
				if (isBusy)
				{
					DeleteDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(3469413570u)), true);
					EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(598714974u)));
				}
				else
				{
					answer = ShowMessageBox(JoinFourStrings(Module.cc<string>(2941680454u), GetNewLine(), GetNewLine(), Module.cb<string>(2061277153u)), Module.ca<string>(481043423u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetControlEnabled(PrintOptionButton1, true);
						RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(3469413570u)), targetPath);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(PrintOptionButton1, true);
						return;
					}
					DeleteDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(1070049575u)), true);
					EnsureDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(2598736862u)));
				}
			}
			if (!DownloadFile(sourceUrl))
			{
				if (!isBusy)
				{
					MessageBox.Show(Module.cc<string>(3596659330u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(3244310940u), Module.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.cb<string>(2244342727u));
					PrintOptionButton1.Enabled = true;
					return;
				}
				PrintOptionButton1.Enabled = true;
				logText = logText + Module.ca<string>(2072518050u) + Environment.NewLine;
				isBusy = false;
				mainTabs.SelectedTab = ThirdTabPage;
				waitStart = DateTime.Now;
				while (true)
				{
					now = DateTime.Now;
					elapsed = now.Subtract(waitStart);
					if (elapsed.Seconds >= 1)
					{
						break;
					}
					Application.DoEvents();
					Thread.Sleep(1);
				}
				isBusy = true;
				ViewActionButton5.PerformClick();
				return;
			}
			using (webClient = new WebClient())
			{
				webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted43);
				webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgress8);
				stopwatch.Start();
				webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.bz<string>(3919834864u) + targetPath);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (!isBusy)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				PrintOptionButton1.Enabled = true;
				return;
			}
			PrintOptionButton1.Enabled = true;
			logText = logText + Module.bz<string>(2339072238u) + Environment.NewLine;
			isBusy = false;
			mainTabs.SelectedTab = ThirdTabPage;
			waitStart = DateTime.Now;
			while (true)
			{
				now = DateTime.Now;
				elapsed = now.Subtract(waitStart);
				if (elapsed.Seconds >= 1)
				{
					break;
				}
				Application.DoEvents();
				Thread.Sleep(1);
			}
			isBusy = true;
			ViewActionButton5.PerformClick();
		}
	}

	private void OnDownloadProgress8(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.cb<string>(2025519879u), (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(Module.bx<string>(59296874u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.cb<string>(1807859226u);
		bytesLabel.Text = string.Format(Module.cc<string>(3330370038u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bx<string>(815504809u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bz<string>(2807084084u)));
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted43(object sender, AsyncCompletedEventArgs e)
	{
		DateTime waitStart;
		DateTime now;
		TimeSpan elapsed;
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			SetControlEnabled(PrintOptionButton1, true);
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.cb<string>(2220076082u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3919834864u), targetPath)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.cb<string>(2167571568u), targetPath));
				}
				if (isBusy)
				{
					ResetStatusLabels();
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.cc<string>(3455035115u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cc<string>(946723324u), targetPath)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(150955677u), targetPath));
				}
				if (isBusy)
				{
					ResetStatusLabels();
				}
			}
			SetControlText(bytesLabel, Module.ca<string>(3478696107u));
			SetControlText(speedLabel, Module.bz<string>(2578376930u));
			SetControlText(percentLabel, Module.ca<string>(561648115u));
			if (isBusy)
			{
				SetControlText(statusGroup, Module.bx<string>(3597059354u));
			}
			else
			{
				SetControlText(statusGroup, Module.bz<string>(99776502u));
			}
			if (IsCancelled(e))
			{
				return;
			}
			if (GetFileSize(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.cc<string>(946723324u), targetPath))) == totalBytes)
			{
				SetControlEnabled(PrintOptionButton1, true);
				if (!isBusy)
				{
					RunProcess(JoinPaths(GetStartupPath(), Module.bz<string>(411926290u)), targetPath);
					return;
				}
				isBusy = false;
				SetSelectedTab(mainTabs, ThirdTabPage);
				waitStart = DateTime.Now;
				while (true)
				{
					now = DateTime.Now;
					elapsed = now.Subtract(waitStart);
					if (elapsed.Seconds >= 1)
					{
						break;
					}
					ProcessPendingEvents();
					Pause(1);
				}
				isBusy = true;
				ViewActionButton5.PerformClick();
				return;
			}
			if (Counter61 < 2)
			{
				Counter61++;
				if (System.IO.Directory.Exists(Application.StartupPath + Module.bx<string>(1070049575u)))
				{
					System.IO.Directory.Delete(Application.StartupPath + Module.ca<string>(598714974u), true);
				}
				statusGroup.Text = Module.bx<string>(3379902456u);
				PrintOptionButton1.Enabled = true;
				PrintOptionButton1.PerformClick();
				PrintOptionButton1.Enabled = false;
				return;
			}
			if (isBusy)
			{
				PrintOptionButton1.Enabled = true;
				statusGroup.Text = Module.cc<string>(2112634127u);
				logText = logText + Module.cc<string>(3537881918u) + Environment.NewLine;
				isBusy = false;
				mainTabs.SelectedTab = ThirdTabPage;
				waitStart = DateTime.Now;
				while (true)
				{
					now = DateTime.Now;
					elapsed = now.Subtract(waitStart);
					if (elapsed.Seconds >= 1)
					{
						break;
					}
					Application.DoEvents();
					Thread.Sleep(1);
				}
				isBusy = true;
				ViewActionButton5.PerformClick();
			}
			else
			{
				MessageBox.Show(Module.cc<string>(2973491894u), Module.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			Counter61 = 0;
			progressBar.Value = 0;
			PrintOptionButton1.Enabled = true;
			bytesLabel.Text = Module.cb<string>(2179062197u);
			speedLabel.Text = Module.cb<string>(2527160718u);
			percentLabel.Text = Module.cb<string>(244013389u);
			if (isBusy)
			{
				statusGroup.Text = Module.bx<string>(3597059354u);
			}
			else
			{
				statusGroup.Text = Module.ca<string>(2915983626u);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			if (!isBusy)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				PrintOptionButton1.Enabled = true;
				return;
			}
			PrintOptionButton1.Enabled = true;
			logText = logText + Module.cc<string>(3537881918u) + Environment.NewLine;
			isBusy = false;
			mainTabs.SelectedTab = ThirdTabPage;
			waitStart = DateTime.Now;
			while (true)
			{
				now = DateTime.Now;
				elapsed = now.Subtract(waitStart);
				if (elapsed.Seconds >= 1)
				{
					break;
				}
				Application.DoEvents();
				Thread.Sleep(1);
			}
			isBusy = true;
			ViewActionButton5.PerformClick();
			PrintOptionButton1.Enabled = true;
		}
	}
}
