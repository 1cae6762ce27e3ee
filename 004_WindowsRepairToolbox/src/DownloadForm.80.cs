/*
 * Handlers for the background workers behind a download and repair form: the DoWork bodies kill
 * named processes, cancel the pending download and empty or recreate folders under the startup
 * path or DownloadForm.targetPath, and the RunWorkerCompleted bodies decide what follows. Each
 * completion handler first checks e.Error. When it is null, it moves on to the next stage, such as
 * RunCheckedTasks, StartVerifyWorker, StartSyncWorkers or the setup script. Otherwise it shows a
 * message built around e.Error.Message and restores the interface. The handlers share the form's
 * webClient, downloadFinished and fileName fields and the path strings returned by the Module
 * calls.
 */
using RichTextBoxPrintCtrl;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Windows_Repair_Toolbox_Latest;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs on the UI thread once the install worker ends. On success it resets the progress
	/// display, launches the hidden setup script, waits for its log and appends the log to logBox.
	/// If anything throws, the display is reset, the message is shown and ToolbarButtonFour is
	/// re-enabled.
	/// </summary>
	private void OnInstallCompleted5(object sender, RunWorkerCompletedEventArgs e)
	{
		// A null Error means DoWork returned without throwing. Only then is the setup script built
		// and run; a worker failure goes straight to the reset at the bottom.
		if (e.Error == null)
		{
			try
			{
				// LoadConfig runs before any label is reset, so if it throws, the catch block
				// below performs the same reset and also reports the error.
				this.LoadConfig(Module.bp<string>(3844069918U));
				this.ToolbarButtonFour.Enabled = true;
				this.progressBar2.Value = 0;
				this.bytesLabel.Text = Module.bo<string>(502520193U);
				this.speedLabel3.Text = Module.br<string>(3851750488U);
				this.percentLabel2.Text = Module.bn<string>(3113728053U);
				this.messageLabel.Text = "";
				if (File.Exists(Application.StartupPath + Module.bq<string>(3864276052U)))
				{
					File.Delete(Application.StartupPath + Module.br<string>(4065126989U));
				}
				this.TouchFiles(Application.StartupPath + Module.br<string>(1387952983U));
				// Passing false to StreamWriter truncates any earlier script, so each run writes
				// exactly the two lines below.
				using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.bq<string>(1602069109U), false))
				{
					streamWriter.WriteLine(Module.bp<string>(2318623960U) + Application.StartupPath + Module.bn<string>(1432567457U));
					// fileName is read here, so the download step must have set it first; a null
					// value concatenates as an empty string and does not throw.
					streamWriter.WriteLine(this.fileName + Module.bo<string>(1579655503U) + Application.StartupPath + Module.bp<string>(3369656891U));
					streamWriter.Close();
				}
				ProcessStartInfo processStartInfo = new ProcessStartInfo();
				processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				// The script is started from the same Module key the writer used, with its console
				// window hidden.
				processStartInfo.FileName = Application.StartupPath + Module.bq<string>(1602069109U);
				// Process.Start can return null, which is why the loop tests process for null
				// before checking HasExited.
				Process process = Process.Start(processStartInfo);
				// Polls until the setup script's output file exists, checking every 2 seconds.
				// If the script exits without writing that file, an exception is thrown instead of
				// waiting further. A script that never exits still keeps the UI thread blocked.
				while (!File.Exists(Application.StartupPath + Module.bp<string>(4108731211U)))
				{
					if (process != null && process.HasExited && !File.Exists(Application.StartupPath + Module.bp<string>(4108731211U)))
					{
						throw new FileNotFoundException();
					}
					// This inner loop is a busy wait of about 2 seconds, sleeping 1 ms per pass.
					// TimeSpan.Seconds is only the seconds component, which works here because the
					// interval stays well under a minute.
					DateTime value = DateTime.Now;
					TimeSpan timeSpan = DateTime.Now.Subtract(value);
					while (timeSpan.Seconds < 2)
					{
						Thread.Sleep(1);
						timeSpan = DateTime.Now.Subtract(value);
					}
				}
				// After the file appears, the handler waits in the same 2-second steps until
				// IsFileLocked stops reporting a lock. The read below is therefore only attempted
				// once the writer has released the file.
				while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bo<string>(701217342U))))
				{
					DateTime value2 = DateTime.Now;
					TimeSpan timeSpan2 = DateTime.Now.Subtract(value2);
					while (timeSpan2.Seconds < 2)
					{
						Thread.Sleep(1);
						timeSpan2 = DateTime.Now.Subtract(value2);
					}
				}
				using (StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bp<string>(4108731211U)))
				{
					this.logBox.Text += Module.bq<string>(120796992U);
					this.logBox.Text = this.logBox.Text + Environment.NewLine + streamReader.ReadToEnd();
					streamReader.Close();
				}
			}
			catch (Exception ex)
			{
				// The catch block repeats the success-path reset and re-enables ToolbarButtonFour,
				// so the user can start the install again after any failure.
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.ToolbarButtonFour.Enabled = true;
				this.progressBar2.Value = 0;
				this.bytesLabel.Text = Module.bn<string>(106565336U);
				this.speedLabel3.Text = Module.bo<string>(971633029U);
				this.percentLabel2.Text = Module.bp<string>(1589297073U);
				this.messageLabel.Text = "";
			}
			return;
		}
		// A worker error only shows the bare message; none of the install steps above have run.
		MessageBox.Show(e.Error.Message);
		this.progressBar2.Value = 0;
		this.bytesLabel.Text = Module.bq<string>(176105111U);
		this.speedLabel3.Text = Module.bn<string>(2438510788U);
		this.percentLabel2.Text = Module.bq<string>(205874922U);
		this.messageLabel.Text = "";
		this.ToolbarButtonFour.Enabled = true;
	}

	/// <summary>
	/// This DoWork body prepares a clean working folder. It stops the named processes, cancels any
	/// download, clears read-only flags, asks before removing existing data, and finally makes sure
	/// the folder exists.
	/// </summary>
	private void CleanOldFiles(object sender, DoWorkEventArgs e)
	{
		try
		{
			Process[] processes = Process.GetProcessesByName(Module.bp<string>(3555087099U));
			// Kill failures (access denied, or the process already exited) are swallowed. If one
			// kill throws, the remaining processes in the array are still attempted.
			for (int i = 0; i < processes.Length; i++)
			{
				try
				{
					processes[i].Kill();
				}
				catch (Exception)
				{
				}
			}
		}
		catch (Exception)
		{
		}
		// The kill loop in this block has no per-process try, so the first Kill that throws skips
		// the remaining processes. The process name depends on whether the OS is 64-bit.
		try
		{
			Process[] processes;
			if (Environment.Is64BitOperatingSystem)
			{
				processes = Process.GetProcessesByName(Module.bq<string>(32981024U));
			}
			else
			{
				processes = Process.GetProcessesByName(Module.bn<string>(1341207430U));
			}
			for (int i = 0; i < processes.Length; i++)
			{
				processes[i].Kill();
			}
		}
		catch (Exception)
		{
		}
		// Cancelling and nulling webClient means later code that tests for null sees no pending
		// download.
		if (this.webClient != null)
		{
			this.webClient.CancelAsync();
			this.webClient = null;
		}
		if (Directory.Exists(Application.StartupPath + Module.bp<string>(629377852U)))
		{
			// Read-only flags are cleared on every matching file in all subfolders, so the deletes
			// and clears that follow do not fail on read-only files.
			FileInfo[] files = new DirectoryInfo(Application.StartupPath + Module.br<string>(920188886U)).GetFiles(Module.bo<string>(4292584362U), SearchOption.AllDirectories);
			for (int i = 0; i < files.Length; i++)
			{
				FileInfo fileInfo = files[i];
				fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.ReadOnly;
			}
			// Only the folder's top level is scanned here, and a file is deleted only when its
			// name matches exactly.
			files = new DirectoryInfo(Application.StartupPath + Module.bp<string>(629377852U)).GetFiles();
			for (int i = 0; i < files.Length; i++)
			{
				FileInfo fileInfo2 = files[i];
				if (fileInfo2.Name == Module.br<string>(3063592296U))
				{
					fileInfo2.Delete();
				}
			}
			// If either marker file exists, the user is asked, with No as the default button. Yes
			// deletes one directory and clears the folder; No only clears a folder.
			if (File.Exists(Application.StartupPath + Module.br<string>(1039366811U)) || File.Exists(Application.StartupPath + Module.bq<string>(1946662133U)))
			{
				if (MessageBox.Show(Module.bo<string>(406118840U), Module.bn<string>(1114358805U), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					this.DeleteDirectory(Application.StartupPath + Module.bo<string>(1459669403U));
					this.ClearDirectoryContents(Application.StartupPath + Module.bp<string>(629377852U));
				}
				else
				{
					this.ClearDirectoryContents(Application.StartupPath + Module.br<string>(920188886U));
				}
			}
			// A missing or empty directory is cleared without a prompt. Otherwise the same Yes/No
			// choice decides between deleting plus clearing, or clearing alone.
			if (!Directory.Exists(Application.StartupPath + Module.bq<string>(2342680267U)) || this.IsEmpty(Application.StartupPath + Module.bp<string>(3356150394U)))
			{
				this.ClearDirectoryContents(Application.StartupPath + Module.bo<string>(3012911455U));
			}
			else if (MessageBox.Show(Module.bn<string>(2645827090U), Module.bq<string>(354176392U), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				this.DeleteDirectory(Application.StartupPath + Module.bn<string>(2134447884U));
				this.ClearDirectoryContents(Application.StartupPath + Module.br<string>(920188886U));
			}
			else
			{
				this.ClearDirectoryContents(Application.StartupPath + Module.bn<string>(1403456766U));
			}
		}
		else
		{
			// When the working folder does not exist, it is created, and all of the cleanup above
			// is skipped.
			Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(3012911455U));
		}
		string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
		if (Environment.Is64BitOperatingSystem)
		{
			// The desktop file is removed only after a finished download, and the file checked
			// depends on whether the OS is 64-bit.
			if (File.Exists(desktop + Module.bo<string>(1699641603U)) && this.downloadFinished)
			{
				File.Delete(desktop + Module.br<string>(2668131714U));
			}
		}
		else if (File.Exists(desktop + Module.bn<string>(3133154502U)) && this.downloadFinished)
		{
			File.Delete(desktop + Module.bo<string>(3767248551U));
		}
		// CreateDirectory does nothing if the folder already exists, so this line guarantees the
		// folder is present whichever branch ran.
		Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(629377852U));
	}

	/// <summary>
	/// A failure in RebuildFileList is reported instead of the success message, and
	/// actionButton8 is re-enabled on every path.
	/// </summary>
	private void OnPrepareCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// On success, RebuildFileList runs before the confirmation box; on a worker error, a
		// multi-part message with e.Error.Message in the middle is shown instead.
		if (e.Error == null)
		{
			try
			{
				this.RebuildFileList();
				MessageBox.Show(Module.br<string>(1949112474U), Module.bq<string>(3436347455U), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			this.actionButton8.Text = Module.bq<string>(2197764022U);
			this.actionButton8.Enabled = true;
			return;
		}
		MessageBox.Show(string.Concat(new string[]
		{
			Module.bq<string>(3783081131U),
			Environment.NewLine,
			Environment.NewLine,
			Module.br<string>(3111253833U),
			Environment.NewLine,
			Environment.NewLine,
			Module.bp<string>(817499528U),
			e.Error.Message,
			Environment.NewLine,
			Environment.NewLine,
			Module.bq<string>(1378944873U)
		}), Module.br<string>(2268349961U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		this.actionButton8.Text = Module.bn<string>(2270100321U);
		this.actionButton8.Enabled = true;
	}

	/// <summary>
	/// The shown body of this handler is the same as DownloadPackageFallback: both reset the
	/// directory named by the same Module key.
	/// </summary>
	private void DownloadPackage(object sender, DoWorkEventArgs e)
	{
		this.ResetDirectory(Application.StartupPath + Module.bq<string>(862005536U));
	}

	/// <summary>
	/// On success, RunCheckedTasks starts the next stage. If it throws, or the worker failed, the
	/// user sees the error and ResetInterface restores the controls.
	/// </summary>
	private void OnExtractCompleted5(object sender, RunWorkerCompletedEventArgs e)
	{
		if (e.Error == null)
		{
			try
			{
				this.RunCheckedTasks();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.ResetInterface();
			}
			return;
		}
		MessageBox.Show(string.Concat(new string[]
		{
			Module.br<string>(1823284107U),
			Environment.NewLine,
			Environment.NewLine,
			Module.bq<string>(969385952U),
			Environment.NewLine,
			Module.bo<string>(2486478971U),
			e.Error.Message,
			Environment.NewLine,
			Environment.NewLine,
			Module.bp<string>(397996060U),
			Environment.NewLine,
			Environment.NewLine,
			Module.bq<string>(3971656468U)
		}), Module.bq<string>(3771929888U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		this.ResetInterface();
	}

	private void DownloadPackageFallback(object sender, DoWorkEventArgs e)
	{
		this.ResetDirectory(Application.StartupPath + Module.bq<string>(862005536U));
	}

	/// <summary>
	/// This handler has the same flow as OnExtractCompleted5, but its error text is built from
	/// different Module strings.
	/// </summary>
	private void OnFallbackCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (e.Error == null)
		{
			try
			{
				this.RunCheckedTasks();
				return;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.ResetInterface();
				return;
			}
		}
		MessageBox.Show(string.Concat(new string[]
		{
			Module.br<string>(1284019677U),
			Environment.NewLine,
			Environment.NewLine,
			Module.bo<string>(3119733294U),
			Environment.NewLine,
			Module.bn<string>(126044722U),
			e.Error.Message,
			Environment.NewLine,
			Environment.NewLine,
			Module.bp<string>(397996060U),
			Environment.NewLine,
			Environment.NewLine,
			Module.bq<string>(3971656468U)
		}), Module.bp<string>(2662099131U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		this.ResetInterface();
	}

	/// <summary>
	/// The directory under the static targetPath is reset first, and then a file under the startup
	/// path is deleted if it exists.
	/// </summary>
	private void PrepareWorkingCopy(object sender, DoWorkEventArgs e)
	{
		this.ResetDirectory(DownloadForm.targetPath + Module.bp<string>(3890438709U));
		if (File.Exists(Application.StartupPath + Module.bq<string>(275968401U)))
		{
			File.Delete(Application.StartupPath + Module.bn<string>(4270177862U));
		}
	}

	/// <summary>
	/// When the worker succeeds, StartVerifyWorker chains to the next background step; any
	/// exception from it is reported and the interface is reset.
	/// </summary>
	private void OnVerifyCompleted7(object sender, RunWorkerCompletedEventArgs e)
	{
		if (e.Error == null)
		{
			try
			{
				this.StartVerifyWorker();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.ResetInterface();
			}
			return;
		}
		MessageBox.Show(string.Concat(new string[]
		{
			Module.bp<string>(1008823992U),
			Environment.NewLine,
			Environment.NewLine,
			Module.bo<string>(3119733294U),
			Environment.NewLine,
			Module.bp<string>(817499528U),
			e.Error.Message,
			Environment.NewLine,
			Environment.NewLine,
			Module.bn<string>(2457990174U),
			Environment.NewLine,
			Environment.NewLine,
			Module.bp<string>(3780619591U)
		}), Module.bn<string>(4292215679U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		this.ResetInterface();
	}

	/// <summary>
	/// Like PrepareWorkingCopy, this resets a directory under targetPath and then deletes one
	/// startup-path file if it is present.
	/// </summary>
	private void ClearTempFiles(object sender, DoWorkEventArgs e)
	{
		this.ResetDirectory(DownloadForm.targetPath + Module.br<string>(1535676411U));
		if (File.Exists(Application.StartupPath + Module.bn<string>(4151774058U)))
		{
			File.Delete(Application.StartupPath + Module.bo<string>(2549283379U));
		}
	}

	/// <summary>
	/// When the worker succeeds, StartSyncWorkers starts the next workers; a worker error produces
	/// the composed message and ResetInterface.
	/// </summary>
	private void OnCleanupCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (e.Error == null)
		{
			try
			{
				this.StartSyncWorkers();
				return;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.ResetInterface();
				return;
			}
		}
		MessageBox.Show(string.Concat(new string[]
		{
			Module.br<string>(888559095U),
			Environment.NewLine,
			Environment.NewLine,
			Module.bo<string>(3119733294U),
			Environment.NewLine,
			Module.br<string>(2410210074U),
			e.Error.Message,
			Environment.NewLine,
			Environment.NewLine,
			Module.bn<string>(2457990174U),
			Environment.NewLine,
			Environment.NewLine,
			Module.bq<string>(3971656468U)
		}), Module.bn<string>(4292215679U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		this.ResetInterface();
	}

	private void RunSetupScript(object sender, DoWorkEventArgs e)
	{
		this.ResetDirectory(DownloadForm.targetPath + Module.bn<string>(1225906511U));
		// ExpandEnvironmentVariables replaces %NAME% tokens with their current values, giving an
		// absolute path to check.
		string text = Environment.ExpandEnvironmentVariables(Module.bo<string>(2129810690U));
		if (File.Exists(text))
		{
			try
			{
				File.Delete(text);
			}
			catch (Exception ex)
			{
				// A failed delete is reported in a message box but not rethrown. The worker
				// therefore still completes with e.Error set to null.
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}
}
