/*
 * Handles the end of a background worker on a download form. On success it reloads configuration,
 * resets the progress display and prepares files beside the executable, including a newly written
 * two-line file. Unless busy, it then runs a hidden helper process, waits for that helper's output
 * file and appends the file to a log box; when busy it clicks another button instead. On a worker
 * error or a thrown exception it shows a message box and resets the progress widgets.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Windows_Repair_Toolbox
{
	public partial class DownloadForm : Form
	{
		/// <summary>
		/// GetError(e) picks the path: null means the worker succeeded, otherwise the error branch
		/// at the bottom runs.
		/// </summary>
		private void OnWorkerCompleted2(object sender, RunWorkerCompletedEventArgs e)
		{
			if (this.GetError(e) == null)
			{
				try
				{
					this.LoadConfig(Module.cb<string>(4288556575u));
					this.SetItemEnabled(this.ToolbarButton17, true);
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.sizeLabel, Module.bx<string>(4005143116u));
					this.SetControlText(this.speedLabel2, Module.cb<string>(2527160718u));
					this.SetControlText(this.percentLabel2, Module.ca<string>(561648115u));
					this.SetControlText(this.messageLabel, "");
					// The delete runs only when FileExists reports the file present.
					if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(1100303260u))))
					{
						this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3428438928u)));
					}
					this.TouchFilesInFolder(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(2778377447u)));
					StreamWriter streamWriter = this.CreateStreamWriter(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(1118593216u)), false);
					try
					{
						this.WriteLineTo(streamWriter, this.JoinThreeStrings(Module.bx<string>(444845494u), this.GetStartupPath(), Module.cc<string>(586948599u)));
						this.WriteLineTo(streamWriter, this.JoinFourStrings(this.targetPath, Module.ca<string>(2903355750u), this.GetStartupPath(), Module.cc<string>(709190942u)));
						// The finally block disposes the writer even when a write throws.
						this.CloseWriter(streamWriter);
					}
					finally
					{
						if (streamWriter != null)
						{
							this.DisposeResource(streamWriter);
						}
					}
					if (!this.isBusy)
					{
						ProcessStartInfo startInfo = this.CreateStartInfo();
						this.SetWindowStyle(startInfo, ProcessWindowStyle.Hidden);
						this.SetFileName(startInfo, this.JoinPaths(this.GetStartupPath(), Module.bz<string>(704140532u)));
						Process helperProcess = Process.Start(startInfo);
						// Waits until the output file appears or the helper exits; if
						// Process.Start returned null, only the file's appearance ends the loop.
						while (!File.Exists(Application.StartupPath + Module.bz<string>(3408251476u)) && (helperProcess == null || !helperProcess.HasExited))
						{
							DateTime waitStart = DateTime.Now;
							DateTime now = DateTime.Now;
							TimeSpan elapsed = now.Subtract(waitStart);
							// TimeSpan.Seconds is the whole-seconds component, so each inner spin
							// lasts about two seconds while pumping UI events every millisecond.
							while (elapsed.Seconds < 2)
							{
								this.ProcessPendingEvents();
								this.Pause(1);
								now = DateTime.Now;
								elapsed = now.Subtract(waitStart);
							}
						}
						// A second wait follows while IsFileLocked reports the file locked, so
						// reading starts only after that check passes or the helper exits.
						while (this.IsFileLocked(new FileInfo(Application.StartupPath + Module.cb<string>(1031589228u))) && (helperProcess == null || !helperProcess.HasExited))
						{
							DateTime lockWaitStart = DateTime.Now;
							DateTime now = DateTime.Now;
							TimeSpan elapsed = now.Subtract(lockWaitStart);
							while (elapsed.Seconds < 2)
							{
								Application.DoEvents();
								Thread.Sleep(1);
								now = DateTime.Now;
								elapsed = now.Subtract(lockWaitStart);
							}
						}
						StreamReader streamReader = new StreamReader(Application.StartupPath + Module.ca<string>(2335303136u));
						try
						{
							// A header string goes into the log first, then a newline and the
							// file's full contents.
							this.logBox.Text += Module.cb<string>(1538486678u);
							this.logBox.Text = this.logBox.Text + Environment.NewLine + streamReader.ReadToEnd();
							streamReader.Close();
						}
						finally
						{
							if (streamReader != null)
							{
								((IDisposable)streamReader).Dispose();
							}
						}
					}
					else
					{
						// When isBusy is set, no helper is started; the start button's click
						// handler runs instead.
						this.startButton8.PerformClick();
					}
				}
				catch (Exception ex)
				{
					// Exception path: shows the message and resets the same widgets as the
					// worker-error path, but does not touch ToolbarButton17 here.
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					this.progressBar2.Value = 0;
					this.sizeLabel.Text = Module.ca<string>(3478696107u);
					this.speedLabel2.Text = Module.cb<string>(2527160718u);
					this.percentLabel2.Text = Module.cc<string>(3525926197u);
					this.messageLabel.Text = "";
					if (this.isBusy)
					{
						this.ResetStatusLabels();
					}
				}
				return;
			}
			// Worker-error path: reports e.Error, clears the progress display and re-enables
			// ToolbarButton17.
			MessageBox.Show(e.Error.Message);
			this.progressBar2.Value = 0;
			this.sizeLabel.Text = Module.bx<string>(4005143116u);
			this.speedLabel2.Text = Module.bz<string>(2578376930u);
			this.percentLabel2.Text = Module.ca<string>(561648115u);
			this.messageLabel.Text = "";
			if (this.isBusy)
			{
				this.ResetStatusLabels();
			}
			this.ToolbarButton17.Enabled = true;
		}
	}
}
