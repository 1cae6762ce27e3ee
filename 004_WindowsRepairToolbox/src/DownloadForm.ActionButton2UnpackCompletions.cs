using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	private void ExtractArchiveWork(object sender, System.ComponentModel.DoWorkEventArgs e)
	{
		if (Is64BitSystem())
		{
			LoadConfig(Module.br<string>(3377900546u));
			string archivePath64 = ConcatStrings(GetStartupPath(), Module.bo<string>(786302998u));
			string targetFolder64 = ConcatStrings(GetStartupPath(), Module.bp<string>(3422943456u));
			using (ZipFile zipFile = OpenZipFile(archivePath64))
			{
				using (IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile))
				{
					while (MoveNextItem(enumerator))
					{
						ExtractEntry(enumerator.Current, targetFolder64);
					}
				}
			}
			MoveFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3690956653u)), ConcatStrings(GetStartupPath(), Module.bo<string>(4121155828u)));
			return;
		}
		LoadConfig(Module.bn<string>(187275454u));
		string archivePath32 = ConcatStrings(GetStartupPath(), Module.bp<string>(1432198970u));
		string targetFolder32 = ConcatStrings(GetStartupPath(), Module.bq<string>(1732322604u));
		using (ZipFile zipFile = OpenZipFile(archivePath32))
		{
			using (IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile))
			{
				while (MoveNextItem(enumerator))
				{
					ExtractEntry(enumerator.Current, targetFolder32);
				}
			}
		}
		MoveFile(ConcatStrings(GetStartupPath(), Module.bq<string>(17114688u)), ConcatStrings(GetStartupPath(), Module.bo<string>(1392315574u)));
	}

	private void OnActionButton2Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitSystem())
				{
					LoadConfig(Module.bp<string>(3072243935u));
					SetControlEnabled(ActionButton2, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(786302998u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(29424595u)));
					}
					LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(3317895492u)), Module.bp<string>(1057461071u));
					SetControlText(ActionButton2, Module.bq<string>(2442369534u));
					SetCheckBoxChecked(EnableRestart, true);
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.bp<string>(2680720866u));
					SetControlText(speedLabel2, Module.bq<string>(1867163510u));
					SetControlText(percentLabel2, Module.bp<string>(1649964981u));
				}
				else
				{
					LoadConfig(Module.bq<string>(1407504555u));
					SetControlEnabled(ActionButton2, true);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(29424595u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(786302998u)));
					}
					LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(1582539883u)), Module.bo<string>(1923468409u));
					SetControlText(ActionButton2, Module.br<string>(1105828381u));
					SetCheckBoxChecked(EnableRestart, true);
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.bn<string>(2653990523u));
					SetControlText(speedLabel2, Module.bp<string>(3118066190u));
					SetControlText(percentLabel2, Module.bn<string>(2861317474u));
				}
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetControlText(ActionButton2, Module.bq<string>(2442369534u));
				SetControlEnabled(ActionButton2, true);
				SetCheckBoxChecked(EnableRestart, true);
				SetProgressValue(progressBar2, 0);
				SetControlText(statusLabel, Module.br<string>(3798316593u));
				SetControlText(speedLabel2, Module.bp<string>(3118066190u));
				SetControlText(percentLabel2, Module.bn<string>(2861317474u));
			}
			return;
		}
		ShowMessage(GetExceptionMessage(GetError(e)));
		SetProgressValue(progressBar2, 0);
		SetControlText(statusLabel, Module.bn<string>(2653990523u));
		SetControlText(speedLabel2, Module.bp<string>(3118066190u));
		SetControlText(percentLabel2, Module.bo<string>(4093824365u));
		SetControlEnabled(ActionButton2, true);
		SetControlText(ActionButton2, Module.bn<string>(679733447u));
	}

	private void OnFindToolButtonUnpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitSystem())
				{
					SetToolStripItemEnabled(FindToolButton, true);
					SetProgressValue(progressBar2, 0);
					SetControlText(statusLabel, Module.bq<string>(124780922u));
					SetControlText(speedLabel2, Module.br<string>(2350961781u));
					SetControlText(percentLabel2, Module.bn<string>(2861317474u));
					SetControlText(messageLabel, "");
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(672887352u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(1177260268u)));
					}
					TouchFiles(ConcatStrings(GetStartupPath(), Module.bq<string>(163800502u)));
					StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bo<string>(649123213u)), false);
					try
					{
						WriteLineText(streamWriter, ConcatThreeStrings(Module.bo<string>(2707739059u), GetStartupPath(), Module.bn<string>(467830767u)));
						WriteLineText(streamWriter, ConcatThreeStrings(Module.bo<string>(3023861577u), GetStartupPath(), Module.br<string>(1181484513u)));
						CloseWriter(streamWriter);
					}
					finally
					{
						if (streamWriter != null)
						{
							DisposeObject(streamWriter);
						}
					}
					if (!isBusy)
					{
						ProcessStartInfo processStartInfo = CreateProcessStartInfo();
						SetWindowStyle(processStartInfo, ProcessWindowStyle.Hidden);
						SetProcessFileName(processStartInfo, ConcatStrings(GetStartupPath(), Module.bp<string>(1426783317u)));
						Process helperProcess = StartProcess(processStartInfo);
						while (!File.Exists(Application.StartupPath + Module.br<string>(578420008u)) && (helperProcess == null || !helperProcess.HasExited))
						{
							DateTime waitStart = DateTime.Now;
							while (DateTime.Now.Subtract(waitStart).Seconds < 2)
							{
								ProcessEvents();
								SleepThread(1);
							}
						}
						while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bp<string>(1333325505u))) && (helperProcess == null || !helperProcess.HasExited))
						{
							DateTime waitStart = DateTime.Now;
							while (DateTime.Now.Subtract(waitStart).Seconds < 2)
							{
								Application.DoEvents();
								Thread.Sleep(1);
							}
						}
						helperProcess?.Dispose();
						StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bo<string>(698435153u));
						try
						{
							logBox.Text += Environment.NewLine;
							logBox.Text += Module.br<string>(1469807455u);
							logBox.Text += Environment.NewLine;
							logBox.Text += streamReader.ReadToEnd();
							streamReader.Close();
						}
						finally
						{
							if (streamReader != null)
							{
								streamReader.Dispose();
							}
						}
					}
					else
					{
						startButton.PerformClick();
					}
				}
				else
				{
					FindToolButton.Enabled = true;
					progressBar2.Value = 0;
					statusLabel.Text = Module.bq<string>(124780922u);
					speedLabel2.Text = Module.bo<string>(2502149522u);
					percentLabel2.Text = Module.br<string>(2712800484u);
					messageLabel.Text = "";
					if (File.Exists(Application.StartupPath + Module.bq<string>(795515400u)))
					{
						File.Delete(Application.StartupPath + Module.bo<string>(672887352u));
					}
					TouchFiles(Application.StartupPath + Module.bq<string>(163800502u));
					StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.bn<string>(1315983737u), false);
					try
					{
						streamWriter.WriteLine(Module.bo<string>(2707739059u) + Application.StartupPath + Module.bo<string>(3958428242u));
						streamWriter.WriteLine(Module.bp<string>(2926641564u) + Application.StartupPath + Module.bn<string>(1681161547u));
						streamWriter.Close();
					}
					finally
					{
						if (streamWriter != null)
						{
							streamWriter.Dispose();
						}
					}
					if (!isBusy)
					{
						Process helperProcess = Process.Start(new ProcessStartInfo
						{
							WindowStyle = ProcessWindowStyle.Hidden,
							FileName = Application.StartupPath + Module.br<string>(22452643u)
						});
						while (!File.Exists(Application.StartupPath + Module.bp<string>(1333325505u)) && (helperProcess == null || !helperProcess.HasExited))
						{
							DateTime waitStart = DateTime.Now;
							while (DateTime.Now.Subtract(waitStart).Seconds < 2)
							{
								Application.DoEvents();
								Thread.Sleep(1);
							}
						}
						while (IsFileLocked(new FileInfo(Application.StartupPath + Module.br<string>(578420008u))) && (helperProcess == null || !helperProcess.HasExited))
						{
							DateTime waitStart = DateTime.Now;
							while (DateTime.Now.Subtract(waitStart).Seconds < 2)
							{
								Application.DoEvents();
								Thread.Sleep(1);
							}
						}
						helperProcess?.Dispose();
						StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bn<string>(3596580198u));
						try
						{
							logBox.Text += Environment.NewLine;
							logBox.Text += Module.bp<string>(3722846268u);
							logBox.Text += Environment.NewLine;
							logBox.Text += streamReader.ReadToEnd();
							streamReader.Close();
						}
						finally
						{
							if (streamReader != null)
							{
								streamReader.Dispose();
							}
						}
					}
					else
					{
						startButton.PerformClick();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				progressBar2.Value = 0;
				statusLabel.Text = Module.bo<string>(278914302u);
				speedLabel2.Text = Module.bq<string>(1867163510u);
				percentLabel2.Text = Module.bo<string>(4093824365u);
				messageLabel.Text = "";
				if (isBusy)
				{
					ShowIdleState();
				}
			}
		}
		else
		{
			MessageBox.Show(e.Error.Message);
			progressBar2.Value = 0;
			statusLabel.Text = Module.bo<string>(278914302u);
			speedLabel2.Text = Module.bo<string>(2502149522u);
			percentLabel2.Text = Module.bq<string>(2505309687u);
			messageLabel.Text = "";
			if (isBusy)
			{
				ShowIdleState();
			}
			FindToolButton.Enabled = true;
		}
	}

	private void ExtractPackageWork(object sender, System.ComponentModel.DoWorkEventArgs e)
	{
		LoadConfig(Module.bo<string>(3784944621u));
		string archivePath = ConcatStrings(GetStartupPath(), Module.bn<string>(1782476908u));
		string targetFolder = ConcatStrings(GetStartupPath(), Module.bn<string>(3756794234u));
		using (ZipFile zipFile = OpenZipFile(archivePath))
		{
			using (IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile))
			{
				while (MoveNextItem(enumerator))
				{
					ZipEntry entry = enumerator.Current;
					SetPassword(entry, Module.br<string>(299295381u));
					ExtractEntry(entry, targetFolder);
				}
			}
		}
	}
}
