/*
 * Drives a download-and-install flow for one bundle file, with a few launch helpers for system
 * tools. A click first decides from the folder under the startup path, the bundle file and
 * IsDownloadNeeded whether to run the existing installer or fetch a new copy. The fetch goes
 * through a WebClient whose progress handler stores totalBytes, which the completion handler then
 * compares with the saved file's length. A matching length starts extraction on a
 * BackgroundWorker, and a shorter one wipes the folder and clicks the button again, up to two
 * times. The stopwatch, webClient, retryCount21 and ControlButtonSm.Enabled are shared state that
 * each path must restore.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;

public partial class DownloadForm : Form
{
	private void OnDownloadClick3(object sender, EventArgs e)
	{
		try
		{
			// A download already in progress only raises a warning, so two transfers never write
			// the same file.
			if (IsDownloading())
			{
				MessageBox.Show(Module.bo<string>(256650760u), Module.br<string>(1803718317u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			UpdateElapsedTimer();
			// When a busy state is waiting to resume, the click only resets it and stops. If
			// ResetState throws, the message is shown and the click goes on as a normal start.
			if (isBusy && resumePending)
			{
				try
				{
					ResetState();
					resumePending = false;
					return;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			// The button stays disabled from here until some branch, the completion handler or an
			// error re-enables it.
			ControlButtonSm.Enabled = false;
			// The 64-bit and other branches load different configuration but follow the same
			// decision order. A missing folder is created, and a missing file gets a fresh folder.
			// An outdated file prompts the user, and an up-to-date one runs the installer without
			// downloading.
			if (Environment.Is64BitOperatingSystem)
			{
				LoadConfig(Module.bo<string>(918975985u));
				if (!Directory.Exists(Path.Combine(Application.StartupPath, Module.br<string>(2981505886u))))
				{
					Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.br<string>(2981505886u)));
				}
				else if (!File.Exists(Path.Combine(Application.StartupPath, Module.bo<string>(1388088821u), fileName)))
				{
					Directory.Delete(Path.Combine(Application.StartupPath, Module.bp<string>(3904178388u)), true);
					Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bo<string>(239784007u)));
				}
				else if (IsDownloadNeeded(Path.Combine(Application.StartupPath, Module.br<string>(726747656u), fileName), downloadUrl2))
				{
					DialogResult answer = MessageBox.Show(string.Concat(Module.bp<string>(3202514884u), Environment.NewLine, Environment.NewLine, Module.br<string>(1156601001u)), Module.bq<string>(1776456472u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					// No keeps the current copy and runs its installer. Cancel, or closing the
					// dialog, only re-enables the button. Yes falls through to wipe the folder and
					// download again.
					if (answer == DialogResult.No)
					{
						ControlButtonSm.Enabled = true;
						RunInstaller(Path.Combine(Application.StartupPath, Module.bo<string>(239784007u)), fileName);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						ControlButtonSm.Enabled = true;
						return;
					}
					Directory.Delete(Path.Combine(Application.StartupPath, Module.bp<string>(3904178388u)), true);
					Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bo<string>(239784007u)));
				}
				else
				{
					ControlButtonSm.Enabled = true;
					RunInstaller(Path.Combine(Application.StartupPath, Module.bn<string>(2400530022u)), fileName);
					return;
				}
			}
			else
			{
				LoadConfig(Module.bq<string>(2153557345u));
				if (!Directory.Exists(Path.Combine(Application.StartupPath, Module.bq<string>(1189473457u))))
				{
					Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bn<string>(2400530022u)));
				}
				else if (!File.Exists(Path.Combine(Application.StartupPath, Module.bp<string>(151901106u), fileName)))
				{
					Directory.Delete(Path.Combine(Application.StartupPath, Module.br<string>(2981505886u)), true);
					Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bp<string>(3904178388u)));
				}
				else if (!IsDownloadNeeded(Path.Combine(Application.StartupPath, Module.bp<string>(151901106u), fileName), downloadUrl2))
				{
					ControlButtonSm.Enabled = true;
					RunInstaller(Path.Combine(Application.StartupPath, Module.bn<string>(2400530022u)), fileName);
					return;
				}
				else
				{
					DialogResult answer = MessageBox.Show(string.Concat(Module.bp<string>(3202514884u), Environment.NewLine, Environment.NewLine, Module.bq<string>(2438909440u)), Module.bn<string>(3120584151u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						ControlButtonSm.Enabled = true;
						RunInstaller(Path.Combine(Application.StartupPath, Module.bp<string>(3904178388u)), fileName);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						ControlButtonSm.Enabled = true;
						return;
					}
					Directory.Delete(Path.Combine(Application.StartupPath, Module.bq<string>(1189473457u)), true);
					Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bn<string>(2400530022u)));
				}
			}
			// TryDownloadData acts as a pre-check on the URL. On failure nothing is written and
			// the button is restored.
			if (!TryDownloadData(downloadUrl2))
			{
				MessageBox.Show(string.Concat(Module.bo<string>(3263854570u), Environment.NewLine, Environment.NewLine, Module.bq<string>(838558079u)), Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.br<string>(978404390u));
				ControlButtonSm.Enabled = true;
				return;
			}
			using (webClient = new WebClient())
			{
				webClient.DownloadFileCompleted += OnDownloadCompleted55;
				webClient.DownloadProgressChanged += OnDownloadProgressChanged55;
				// The stopwatch must be running before the first progress event, because that
				// handler divides by its elapsed seconds.
				stopwatch.Start();
				webClient.DownloadFileAsync(new Uri(downloadUrl2), Path.Combine(Application.StartupPath, Module.bq<string>(2972376494u)));
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ControlButtonSm.Enabled = true;
		}
	}

	/// <summary>
	/// Updates the labels from each progress event. Speed is kilobytes per elapsed second, so
	/// 2,097,152 bytes after 4 s gives 2048 / 4 = 512. Sizes are in megabytes, so 5,242,880 bytes
	/// gives 5.
	/// </summary>
	private void OnDownloadProgressChanged55(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bq<string>(3652253258u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bq<string>(3340416975u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
		sizeLabel.Text = string.Format(Module.bo<string>(3353673095u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bn<string>(3482651661u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(3672494300u)));
		// The last reported total is what the completion handler checks the saved file against.
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted55(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			stopwatch.Stop();
			webClient = null;
			// A cancelled transfer ends here whatever its cause. Without a connection the retry
			// counter is cleared so a later click starts fresh. With a connection, any partly
			// written file is deleted before the labels are reset.
			if (e.Cancelled)
			{
				if (!HasInternetConnection())
				{
					MessageBox.Show(Module.bq<string>(1158807567u), Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					retryCount21 = 0;
					progressBar.Value = 0;
					sizeLabel.Text = Module.bn<string>(106565336u);
					speedLabel.Text = Module.bp<string>(4051408322u);
					percentLabel.Text = Module.bq<string>(205874922u);
					statusGroup.Text = Module.br<string>(2728676489u);
					ControlButtonSm.Enabled = true;
				}
				else
				{
					MessageBox.Show(Module.bn<string>(656522699u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (File.Exists(Path.Combine(Application.StartupPath, Module.bn<string>(3962578521u))))
					{
						File.Delete(Path.Combine(Application.StartupPath, Module.bq<string>(2972376494u)));
					}
					progressBar.Value = 0;
					sizeLabel.Text = Module.bo<string>(502520193u);
					speedLabel.Text = Module.bo<string>(971633029u);
					percentLabel.Text = Module.bo<string>(1928096644u);
					statusGroup.Text = Module.bo<string>(3732967406u);
					ControlButtonSm.Enabled = true;
				}
				return;
			}
			// A file length equal to the last reported total counts as a complete download. If the
			// file is missing, FileInfo.Length throws and the catch below restores the button.
			if (new FileInfo(Path.Combine(Application.StartupPath, Module.br<string>(133556783u))).Length == totalBytes)
			{
				statusGroup.Text = Module.bp<string>(285763612u);
				BackgroundWorker worker = new BackgroundWorker();
				worker.DoWork += DelegateCache.FileFilters.ExtractBundle;
				worker.RunWorkerCompleted += OnRunCompleted;
				worker.RunWorkerAsync();
				return;
			}
			// The counter goes 0 → 1 → 2, so a short file gets two more attempts, three in all,
			// before the failure path below.
			if (retryCount21 < 2)
			{
				retryCount21++;
				if (Directory.Exists(Path.Combine(Application.StartupPath, Module.bo<string>(239784007u))))
				{
					Directory.Delete(Path.Combine(Application.StartupPath, Module.br<string>(2981505886u)), true);
				}
				statusGroup.Text = Module.bq<string>(2518312203u);
				// PerformClick raises Click only when the button is enabled, so it is enabled just
				// for the call and disabled again while the new download runs.
				ControlButtonSm.Enabled = true;
				ControlButtonSm.PerformClick();
				ControlButtonSm.Enabled = false;
				return;
			}
			// After the last failed attempt the partial file and its folder are removed, so the
			// next click starts with nothing on disk.
			ControlButtonSm.Enabled = false;
			MessageBox.Show(Module.bo<string>(484282250u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			if (File.Exists(Path.Combine(Application.StartupPath, Module.br<string>(133556783u))))
			{
				File.Delete(Path.Combine(Application.StartupPath, Module.bo<string>(2681611584u)));
			}
			if (Directory.Exists(Path.Combine(Application.StartupPath, Module.br<string>(2981505886u))))
			{
				Directory.Delete(Path.Combine(Application.StartupPath, Module.bn<string>(2400530022u)), true);
			}
			progressBar.Value = 0;
			sizeLabel.Text = Module.br<string>(3923652412u);
			speedLabel.Text = Module.bn<string>(2438510788u);
			percentLabel.Text = Module.bq<string>(205874922u);
			statusGroup.Text = Module.br<string>(2728676489u);
			ControlButtonSm.Enabled = true;
		}
		catch (Exception ex)
		{
			webClient = null;
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ControlButtonSm.Enabled = true;
		}
	}

	/// <summary>
	/// Picks one of three programs to start. A Windows XP system gets a file from the parent of the
	/// system directory, and the others get one of two targets chosen by CheckRegistryInstallState.
	/// </summary>
	private void OnStartupCheck(object sender, EventArgs e)
	{
		try
		{
			if (IsWindowsXp())
			{
				Process.Start(Path.Combine(Path.GetDirectoryName(Environment.SystemDirectory), Module.bo<string>(4190287171u)));
			}
			else if (CheckRegistryInstallState())
			{
				Process.Start(Module.bq<string>(2697229762u));
			}
			else
			{
				Process.Start(Module.bo<string>(4039995540u));
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Returns true only when the local-machine key opens and both ReadRegistryValue checks pass.
	/// Two of its values must also equal fixed texts and a third must be at least 1709. A missing
	/// release value converts to 0 and fails, and 1607 fails while 1809 passes.
	/// </summary>
	private bool IsWindowsVersionSupported()
	{
		using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Module.bp<string>(2156959002u)))
		{
			if (key == null)
			{
				return false;
			}
			if (!ReadRegistryValue(Module.bp<string>(3259559635u), Module.bq<string>(385389867u), Module.br<string>(1577073042u)))
			{
				return false;
			}
			if (!ReadRegistryValue(Module.bn<string>(465857639u), Module.bq<string>(385389867u), Module.bq<string>(1888914669u)))
			{
				return false;
			}
			object first = key.GetValue(Module.bn<string>(1467011786u));
			object second = key.GetValue(Module.bn<string>(360240962u));
			object release = key.GetValue(Module.bp<string>(1270793817u));
			if (!string.Equals(Convert.ToString(first), Module.bo<string>(1410714851u)))
			{
				return false;
			}
			if (!string.Equals(Convert.ToString(second), Module.bp<string>(2376597238u)))
			{
				return false;
			}
			return Convert.ToInt32(release) >= 1709;
		}
	}

	/// <summary>
	/// Starts a process with fixed arguments when the version check passes, and otherwise shows an
	/// information message. Any exception, including a registry read failure, is shown as a
	/// message.
	/// </summary>
	private void OnRequirementsCheck(object sender, EventArgs e)
	{
		try
		{
			if (IsWindowsVersionSupported())
			{
				Process.Start(Module.bn<string>(3493969265u), Module.bn<string>(719533265u));
			}
			else
			{
				MessageBox.Show(Module.bo<string>(3570882704u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}
}
