using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : System.Windows.Forms.Form
{
	private void OnUnzipCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.stopwatch);
			this.SetProgressValue(this.progressBar, 0);
			if (this.IsCancelled(e))
			{
				if (!this.HasInternetConnection())
				{
					this.ShowMessage(Module.ResolveText<string>(3463315724u));
				}
				else
				{
					this.ShowMessage(Module.ResolveCaption<string>(227636748u));
				}
			}
			this.SetControlText(this.sizeLabel, Module.ResolveStatus<string>(2803926665u));
			this.SetControlText(this.speedLabel, Module.ResolveText<string>(2778810096u));
			this.SetControlText(this.percentLabel, Module.ResolveStatus<string>(318918225u));
			this.SetControlText(this.statusGroup, Module.ResolveText<string>(3133796435u));
			if (this.IsCancelled(e))
			{
				return;
			}
			if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveCaption<string>(1988876223u), this.fileName2))) != this.totalBytes)
			{
				if (this.counterIndex10 < 2)
				{
					this.counterIndex10++;
					if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.ResolveFormat<string>(3271316281u) + this.fileName2))
					{
						System.IO.File.Delete(System.Windows.Forms.Application.StartupPath + Module.ResolveText<string>(3548875390u) + this.fileName2);
					}
					this.statusGroup.Text = Module.ResolvePath<string>(2934338400u);
					this.RunSelectedAction();
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(Module.ResolveText<string>(3001376265u), Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					this.counterIndex10 = 0;
					this.progressBar.Value = 0;
					this.sizeLabel.Text = Module.ResolveCaption<string>(1811476046u);
					this.speedLabel.Text = Module.ResolveFormat<string>(601370371u);
					this.percentLabel.Text = Module.ResolvePath<string>(1004925599u);
					this.statusGroup.Text = Module.ResolveFormat<string>(749815196u);
					this.CloseDownloader();
				}
				return;
			}
			string text = this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveFormat<string>(3271316281u), this.fileName2);
			string text2 = this.ConcatStrings(this.GetStartupPath(), Module.ResolveCaption<string>(3798173261u));
			using (ZipFile zipFile = this.ReadZipFile(text))
			{
				using (IEnumerator<ZipEntry> enumerator = this.GetZipEntries(zipFile))
				{
					while (this.MoveNextEntry(enumerator))
					{
						if (!IsEntryInsideFolder(text2, enumerator.Current.FileName))
						{
							throw new System.IO.IOException("Archive entry points outside the extraction folder: " + enumerator.Current.FileName);
						}
						this.ExtractZipEntry(enumerator.Current, text2);
					}
				}
			}
			StreamWriter streamWriter = this.OpenTextWriter(this.ConcatStrings(this.GetStartupPath(), Module.ResolveStatus<string>(2253668635u)), true);
			streamWriter.WriteLine(Module.ResolveText<string>(3575360839u), DateTime.Now.ToShortTimeString());
			streamWriter.WriteLine("");
			streamWriter.Close();
			if (this.OptionVerbose.Checked)
			{
				this.StartDownload7();
			}
			else
			{
				this.ShutdownAndReplace();
			}
		}
		catch (System.Exception ex)
		{
			System.Windows.Forms.MessageBox.Show(ex.Message);
			this.CloseDownloader();
		}
	}

	private static bool IsEntryInsideFolder(string folder, string entryName)
	{
		string basePath = System.IO.Path.GetFullPath(folder);
		if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
		{
			basePath += System.IO.Path.DirectorySeparatorChar;
		}
		string targetPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(basePath, entryName));
		return targetPath.StartsWith(basePath, System.StringComparison.OrdinalIgnoreCase);
	}

	private void StartDownload7()
	{
		System.Net.WebClient client = default(System.Net.WebClient);
		try
		{
			this.ReadPrimaryConfig(Module.ResolveText<string>(1643567398u));
			if (this.AreStringsDifferent(this.GetControlText(this.statusGroup), Module.ResolvePath<string>(3091835905u)))
			{
				this.SetControlText(this.statusGroup, Module.ResolveCaption<string>(1396976753u));
			}
			StreamWriter streamWriter = this.OpenTextWriter(this.ConcatStrings(this.GetStartupPath(), Module.ResolveStatus<string>(2253668635u)), true);
			streamWriter.WriteLine(Module.ResolveCaption<string>(1847892233u), DateTime.Now.ToShortTimeString());
			streamWriter.Close();
			this.webClient = (client = new System.Net.WebClient());
			try
			{
				this.webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(this.OnDownloadCompleted18);
				this.webClient.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged13);
				this.stopwatch.Start();
				this.webClient.DownloadFileAsync(new System.Uri(this.sourceUrl), System.Windows.Forms.Application.StartupPath + Module.ResolveFormat<string>(1518828382u) + this.fileName2);
			}
			finally
			{
				if (client != null)
				{
					((System.IDisposable)client).Dispose();
				}
			}
		}
		catch (System.Exception ex)
		{
			this.webClient = null;
			System.Windows.Forms.MessageBox.Show(ex.Message);
			this.CloseDownloader();
		}
	}

	private void OnDownloadProgressChanged13(object sender, System.Net.DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format(Module.ResolveFormat<string>(842379692u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.ResolveCaption<string>(2679496298u)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolveFormat<string>(800720093u);
		this.sizeLabel.Text = string.Format(Module.ResolveCaption<string>(1588835865u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveFormat<string>(2678186789u)));
		this.totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted18(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.stopwatch);
			this.SetProgressValue(this.progressBar, 0);
			if (this.IsCancelled(e))
			{
				if (!this.HasInternetConnection())
				{
					this.ShowMessage(Module.ResolveCaption<string>(2039751345u));
				}
				else
				{
					this.ShowMessage(Module.ResolveStatus<string>(4048887543u));
				}
			}
			this.SetControlText(this.sizeLabel, Module.ResolveText<string>(3925255183u));
			this.SetControlText(this.speedLabel, Module.ResolvePath<string>(3016797870u));
			this.SetControlText(this.percentLabel, Module.ResolveFormat<string>(1523748056u));
			this.SetControlText(this.statusGroup, Module.ResolveText<string>(3133796435u));
			if (this.IsCancelled(e))
			{
				return;
			}
			if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveText<string>(2950442165u), this.fileName2))) != this.totalBytes)
			{
				if (this.counterIndex11 < 2)
				{
					this.counterIndex11++;
					if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.ResolveStatus<string>(2293971171u) + this.fileName2))
					{
						System.IO.File.Delete(System.Windows.Forms.Application.StartupPath + Module.ResolvePath<string>(2505412013u) + this.fileName2);
					}
					this.statusGroup.Text = Module.ResolveText<string>(1282470665u);
					this.StartDownload7();
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(Module.ResolvePath<string>(1674633473u), Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					this.counterIndex11 = 0;
					this.progressBar.Value = 0;
					this.sizeLabel.Text = Module.ResolveText<string>(3925255183u);
					this.speedLabel.Text = Module.ResolveFormat<string>(601370371u);
					this.percentLabel.Text = Module.ResolvePath<string>(1004925599u);
					this.statusGroup.Text = Module.ResolveText<string>(3133796435u);
					this.CloseDownloader();
				}
				return;
			}
			string text = this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveCaption<string>(3361345576u), this.fileName2);
			string text2 = this.ConcatStrings(this.GetStartupPath(), Module.ResolveCaption<string>(875675318u));
			using (ZipFile zipFile = this.ReadZipFile(text))
			{
				using (IEnumerator<ZipEntry> enumerator = this.GetZipEntries(zipFile))
				{
					while (this.MoveNextEntry(enumerator))
					{
						if (!IsEntryInsideFolder(text2, enumerator.Current.FileName))
						{
							throw new System.IO.IOException("Archive entry points outside the extraction folder: " + enumerator.Current.FileName);
						}
						this.ExtractZipEntry(enumerator.Current, text2);
					}
				}
			}
			StreamWriter streamWriter = this.OpenTextWriter(this.ConcatStrings(this.GetStartupPath(), Module.ResolveCaption<string>(47259952u)), true);
			streamWriter.WriteLine(Module.ResolvePath<string>(2056832827u), DateTime.Now.ToShortTimeString());
			streamWriter.WriteLine("");
			streamWriter.WriteLine(Module.ResolveStatus<string>(3506497491u), DateTime.Now.ToShortTimeString());
			streamWriter.WriteLine("");
			streamWriter.Close();
			this.ShutdownAndReplace();
		}
		catch (System.Exception ex)
		{
			System.Windows.Forms.MessageBox.Show(ex.Message);
			this.CloseDownloader();
		}
	}

	private void ShutdownAndReplace()
	{
		this.isMonitoring = true;
		if (this.IsCheckBoxChecked(this.OptionFlagD))
		{
			try
			{
				this.ReadPrimaryConfig(Module.ResolvePath<string>(3767247205u));
				StreamWriter streamWriter = this.OpenTextWriter(this.ConcatStrings(this.GetStartupPath(), Module.ResolveStatus<string>(2253668635u)), true);
				streamWriter.WriteLine(Module.ResolveText<string>(2581198240u), DateTime.Now.ToShortTimeString());
				streamWriter.Close();
				this.progressBar.Value = 10;
				this.statusGroup.Text = Module.ResolveText<string>(4018456379u);
				StreamWriter streamWriter2 = new System.IO.StreamWriter(System.Windows.Forms.Application.StartupPath + Module.ResolveFormat<string>(2732823260u), false);
				streamWriter2.WriteLine(System.Windows.Forms.Application.StartupPath + Module.ResolvePath<string>(3963019668u) + System.AppDomain.CurrentDomain.FriendlyName);
				streamWriter2.WriteLine(System.Windows.Forms.Application.StartupPath + Module.ResolvePath<string>(4162983676u));
				streamWriter2.WriteLine(System.Windows.Forms.Application.StartupPath + Module.ResolveStatus<string>(1421907624u));
				streamWriter2.Close();
				StreamWriter streamWriter3 = new System.IO.StreamWriter(System.Windows.Forms.Application.StartupPath + Module.ResolveFormat<string>(1380278663u), false);
				streamWriter3.WriteLine(Module.ResolveStatus<string>(3920660004u) + System.Windows.Forms.Application.StartupPath + Module.ResolveCaption<string>(3158375288u));
				streamWriter3.WriteLine(this.fileName + Module.ResolvePath<string>(1273605832u) + System.Windows.Forms.Application.StartupPath + Module.ResolveStatus<string>(3854346919u) + System.Windows.Forms.Application.StartupPath + Module.ResolveStatus<string>(1929423141u));
				streamWriter3.Close();
				Process launcher = System.Diagnostics.Process.Start(new ProcessStartInfo
				{
					WindowStyle = ProcessWindowStyle.Hidden,
					FileName = System.Windows.Forms.Application.StartupPath + Module.ResolveFormat<string>(1380278663u)
				});
				if (System.Environment.Is64BitOperatingSystem)
				{
					this.ReadPrimaryConfig(Module.ResolveCaption<string>(3834748508u));
				}
				else
				{
					this.ReadPrimaryConfig(Module.ResolveText<string>(2404467101u));
				}
				while (!this.IsProcessRunning(this.FourthConfigValue))
				{
					bool launcherExited = launcher == null || launcher.HasExited;
					DateTime waitStart = DateTime.Now;
					while (DateTime.Now.Subtract(waitStart).Seconds < 1)
					{
						System.Windows.Forms.Application.DoEvents();
						System.Threading.Thread.Sleep(1);
					}
					if (launcherExited)
					{
						break;
					}
				}
				if (System.Environment.Is64BitOperatingSystem)
				{
					this.ReadPrimaryConfig(Module.ResolveFormat<string>(2618036594u));
				}
				else
				{
					this.ReadPrimaryConfig(Module.ResolveText<string>(2404467101u));
				}
				while (this.IsProcessRunning(this.FourthConfigValue))
				{
					DateTime waitStart = DateTime.Now;
					while (DateTime.Now.Subtract(waitStart).Seconds < 2)
					{
						System.Windows.Forms.Application.DoEvents();
						System.Threading.Thread.Sleep(1);
					}
				}
				Process[] array = System.Diagnostics.Process.GetProcessesByName(Module.ResolveText<string>(1112875394u));
				for (int i = 0; i < array.Length; i++)
				{
					array[i].Kill();
				}
				if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.ResolveStatus<string>(2253668635u)))
				{
					StreamWriter streamWriter4 = new System.IO.StreamWriter(System.Windows.Forms.Application.StartupPath + Module.ResolveStatus<string>(2253668635u), true);
					streamWriter4.WriteLine(Module.ResolveStatus<string>(2831447907u), DateTime.Now.ToShortTimeString());
					streamWriter4.WriteLine("");
					streamWriter4.Close();
				}
				if (this.IsSilentMode)
				{
					return;
				}
				this.KillTimedProcesses();
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				this.CloseDownloader();
			}
		}
		else if (!this.IsSilentMode)
		{
			this.KillTimedProcesses();
		}
	}
}
