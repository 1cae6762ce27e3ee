using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Kills running instances, has a helper run a one-line copy batch file, then waits for the
	/// monitor process to start and exit. Progress goes to text files next to the executable. Any
	/// exception is shown in a message box, followed by apc.
	/// </summary>
	private void RunSession()
	{
		int i;
		System.Diagnostics.Process[] processByName;
		try
		{
			this.LoadConfig("Reset Background");
			processByName = this.GetProcessesNamed(this.targetPath);
			i = 0;
			for (; i < (int)processByName.Length; i = i + 1)
			{
				this.KillProcess(processByName[i]);
			}
			processByName = this.GetProcessesNamed("OHConv");
			i = 0;
			for (; i < (int)processByName.Length; i = i + 1)
			{
				this.KillProcess(processByName[i]);
			}
			// Appends a timestamp to Finish.txt, creating the file if needed. The later
			// File.Exists check depends on this.
			System.IO.StreamWriter streamWriter = this.CreateStreamWriter(this.CombinePaths(this.GetStartupPath(), "Finish.txt"), true);
			try
			{
				streamWriter.WriteLine(DateTime.Now.ToShortTimeString());
				streamWriter.Close();
			}
			finally
			{
				if (streamWriter != null)
				{
					((IDisposable)streamWriter).Dispose();
				}
			}
			this.progressBar.Value = 70;
			this.statusGroup.Text = "Installing";
			// The batch file is overwritten on every run, while the log files are opened in append
			// mode.
			System.IO.StreamWriter streamWriter1 = new System.IO.StreamWriter(Application.StartupPath + "\\OHMConv.bat", false);
			try
			{
				// The quotes around the destination keep the space in "Program Files" intact for
				// the copy command.
				streamWriter1.WriteLine("copy \"" + Application.StartupPath + "\\" + this.targetFolder + ".dll\" \"C:\\Program Files\\LibreHardwareMonitor\\\"");
				streamWriter1.Close();
			}
			finally
			{
				if (streamWriter1 != null)
				{
					((IDisposable)streamWriter1).Dispose();
				}
			}
			Process.Start(new System.Diagnostics.ProcessStartInfo()
			{
				WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
				FileName = Application.StartupPath + "\\OHMConv.exe"
			});
			// The timer is stopped before the wait loops because DoEvents would otherwise let its
			// Tick handler run in the middle of them.
			if (this.MonitorTimer.Enabled)
			{
				this.MonitorTimer.Stop();
			}
			// Blocks until a process named targetPath appears. Each pass pumps the message loop
			// through DoEvents for about one second, so the form stays responsive. There is no
			// timeout.
			while (!this.IsProcessRunning(this.targetPath))
			{
				DateTime now = DateTime.Now;
				DateTime dateTime1 = DateTime.Now;
				// TimeSpan.Seconds is only the seconds component, 0 to 59, not the total. For a
				// one-second wait this still ends after roughly 1000 passes of 1 ms.
				while (dateTime1.Subtract(now).Seconds < 1)
				{
					System.Windows.Forms.Application.DoEvents();
					Thread.Sleep(1);
					dateTime1 = DateTime.Now;
				}
			}
			// After the monitor has started, this waits in two-second slices until every process
			// named targetPath has exited.
			while (this.IsProcessRunning(this.targetPath))
			{
				DateTime now3 = DateTime.Now;
				DateTime dateTime2 = DateTime.Now;
				while (dateTime2.Subtract(now3).Seconds < 2)
				{
					System.Windows.Forms.Application.DoEvents();
					Thread.Sleep(1);
					dateTime2 = DateTime.Now;
				}
			}
			// The helper may stay alive after the monitor exits, so every instance of it is killed
			// here.
			System.Diagnostics.Process[] processByName1 = System.Diagnostics.Process.GetProcessesByName("OHMConv");
			for (i = 0; i < (int)processByName1.Length; i = i + 1)
			{
				processByName1[i].Kill();
			}
			if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\Finish.txt"))
			{
				System.IO.StreamWriter streamWriter2 = new System.IO.StreamWriter(System.Windows.Forms.Application.StartupPath + "\\Finish.txt", true);
				try
				{
					streamWriter2.WriteLine(DateTime.Now.ToShortTimeString() + " -");
					streamWriter2.WriteLine("");
					streamWriter2.Close();
				}
				finally
				{
					if (streamWriter2 != null)
					{
						((IDisposable)streamWriter2).Dispose();
					}
				}
			}
			// While paused, the session stops here and the follow-up step is not started.
			if (this.IsPaused)
			{
				return;
			}
			this.RunFollowUp();
		}
		catch (System.Exception exception)
		{
			MessageBox.Show(exception.Message);
			this.apc();
		}
	}

	/// <summary>
	/// The restart path runs only when CheckBox6 is ticked. Either way, CheckBox5 then chooses aov
	/// or aox, and nothing further runs while paused.
	/// </summary>
	private void RunFollowUp()
	{
		System.IO.StreamWriter streamWriter;
		if (this.IsChecked(this.CheckBox6))
		{
			try
			{
				streamWriter = this.CreateStreamWriter(this.CombinePaths(this.GetStartupPath(), "Restart.txt"), true);
				try
				{
					streamWriter.WriteLine(DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				finally
				{
					if (streamWriter != null)
					{
						((IDisposable)streamWriter).Dispose();
					}
				}
				this.progressBar.Value = 80;
				// The configuration name depends on the OS bitness, and it is loaded again below
				// with different names at each stage.
				if (!Environment.Is64BitOperatingSystem)
				{
					this.LoadConfig("RestartPCx86");
				}
				else
				{
					this.LoadConfig("RestartPC");
				}
				System.Diagnostics.Process[] processesByName = System.Diagnostics.Process.GetProcessesByName(this.targetPath);
				for (int k = 0; k < (int)processesByName.Length; k++)
				{
					processesByName[k].Kill();
				}
				this.statusGroup.Text = "Restarting Open Hardware Monitor";
				// Both branches write the same two batch lines. Only the configuration they load
				// differs.
				System.IO.StreamWriter streamWriter1 = new System.IO.StreamWriter(System.Windows.Forms.Application.StartupPath + "\\OHMRestart.bat", false);
				try
				{
					if (Environment.Is64BitOperatingSystem)
					{
						this.LoadConfig("RestartPC");
						// cd /d also switches drive, so the relative path on the next line
						// resolves against the startup folder.
						streamWriter1.WriteLine("cd /d \"" + System.Windows.Forms.Application.StartupPath + "\"");
						streamWriter1.WriteLine(this.targetFolder + "\\OpenHardwareMonitor.exe");
					}
					else
					{
						this.LoadConfig("OHMRestart");
						streamWriter1.WriteLine("cd /d \"" + System.Windows.Forms.Application.StartupPath + "\"");
						streamWriter1.WriteLine(this.targetFolder + "\\OpenHardwareMonitor.exe");
					}
					streamWriter1.Close();
				}
				finally
				{
					if (streamWriter1 != null)
					{
						((IDisposable)streamWriter1).Dispose();
					}
				}
				Process.Start(new System.Diagnostics.ProcessStartInfo()
				{
					WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
					FileName = System.Windows.Forms.Application.StartupPath + "\\OHMRestart.exe"
				});
				if (Environment.Is64BitOperatingSystem)
				{
					this.LoadConfig("OHMRestartx64");
					// The same start-then-exit wait as in RunSession, with different
					// configurations loaded before each phase.
					while (!this.IsProcessRunning(this.targetPath))
					{
						DateTime now1 = DateTime.Now;
						DateTime now = DateTime.Now;
						while (now.Subtract(now1).Seconds < 1)
						{
							System.Windows.Forms.Application.DoEvents();
							Thread.Sleep(1);
							now = DateTime.Now;
						}
					}
					this.LoadConfig("OHMRestarted");
					while (this.IsProcessRunning(this.targetPath))
					{
						DateTime dateTime4 = DateTime.Now;
						DateTime now = DateTime.Now;
						while (now.Subtract(dateTime4).Seconds < 2)
						{
							System.Windows.Forms.Application.DoEvents();
							Thread.Sleep(1);
							now = DateTime.Now;
						}
					}
				}
				else
				{
					this.LoadConfig("OHMRestart");
					while (!this.IsProcessRunning(this.targetPath))
					{
						DateTime now1 = DateTime.Now;
						DateTime now = DateTime.Now;
						while (now.Subtract(now1).Seconds < 1)
						{
							System.Windows.Forms.Application.DoEvents();
							Thread.Sleep(1);
							now = DateTime.Now;
						}
					}
					this.LoadConfig("RestartPCx86");
					while (this.IsProcessRunning(this.targetPath))
					{
						DateTime dateTime4 = DateTime.Now;
						DateTime now = DateTime.Now;
						while (now.Subtract(dateTime4).Seconds < 2)
						{
							System.Windows.Forms.Application.DoEvents();
							Thread.Sleep(1);
							now = DateTime.Now;
						}
					}
				}
				if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\Restart.txt"))
				{
					StreamWriter streamWriter2 = new StreamWriter(String.Concat(System.Windows.Forms.Application.StartupPath, "\\Restart.txt"), true);
					try
					{
						streamWriter2.WriteLine(DateTime.Now.ToShortTimeString());
						streamWriter2.WriteLine("");
						streamWriter2.Close();
					}
					finally
					{
						if (streamWriter2 != null)
						{
							((IDisposable)streamWriter2).Dispose();
						}
					}
				}
				if (this.CheckBox5.Checked)
				{
					if (!this.IsPaused)
					{
						this.aov();
					}
				}
				else if (!this.IsPaused)
				{
					this.aox();
				}
				return;
			}
			catch (System.Exception exception)
			{
				MessageBox.Show(exception.Message);
				this.apc();
				return;
			}
		}
		if (this.CheckBox5.Checked)
		{
			// This loop runs at most once and simply returns while paused.
			while (this.IsPaused)
			{
				return;
			}
			this.aov();
			return;
		}
		else
		{
			if (this.IsPaused)
			{
				return;
			}
			this.aox();
			return;
		}
	}
}
