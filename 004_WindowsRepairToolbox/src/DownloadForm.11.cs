/*
 * Runs a button-driven flow that either launches a program kept under the application's startup
 * folder or downloads a fresh copy of it. The flow first refuses to run while a client is active
 * and reloads settings. It then checks which files exist under the startup path and whether the
 * remote file is larger than the local one. From that it decides to launch the local copy, ask the
 * user, or clear a folder and download again. The isBusy2 flag marks a mode that shows no dialogs:
 * it clicks closeButton3 and appends to logText instead. cancelButton24 is disabled early and
 * re-enabled on most exit paths.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void RunUpdateFlow(object sender, EventArgs e)
	{
		try
		{
			// Stops with a warning before any state is touched, so nothing runs while a client is
			// active.
			if (this.IsClientActive())
			{
				this.ShowMessage(Module.bu<string>(2672088843U), Module.bu<string>(387575809U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.ajd();
			// When both flags are set, it resets the interface, clears the pending flag and
			// returns. If the reset throws, the error is shown and the flow carries on.
			if (this.isBusy2 && this.isInstallPending)
			{
				try
				{
					this.ResetInterface();
					this.isInstallPending = false;
					return;
				}
				catch (Exception ex)
				{
					this.ShowMessage(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			this.LoadGlobalSetting(Module.bs<string>(2845256537U));
			// In busy mode, a matching installPath ends the flow by closing the form instead of
			// checking files.
			if (this.isBusy2 && this.StringsEqual(DownloadForm.installPath, Module.bs<string>(1925508358U)))
			{
				this.ClickButton(this.closeButton3);
				return;
			}
			// From here cancelButton24 stays disabled until a branch launches, asks, fails or
			// finishes.
			this.SetControlEnabled(this.cancelButton24, false);
			this.LoadSettingsFromXml(Module.bs<string>(2845256537U));
			// Only an exact match on the label text lets the flow continue. Otherwise it returns
			// with cancelButton24 still disabled.
			if (this.StringsDiffer(this.GetControlText(this.messageLabel), Module.bs<string>(1698324890U)))
			{
				return;
			}
			// A missing folder is created, and control falls through to the download step below.
			if (!this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bv<string>(1412481103U))))
			{
				this.CreateDirectoryPath(this.ConcatStrings(this.GetStartupPath(), Module.bv<string>(1412481103U)));
			}
			else if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bw<string>(177474768U))) && this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bs<string>(4241888950U))))
			{
				// Both files exist but a third is missing. It touches files, creates a stream and
				// launches the executable with an argument, then returns.
				if (!this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bw<string>(3845071109U))))
				{
					try
					{
						this.TouchFiles(this.ConcatStrings(this.GetStartupPath(), Module.bs<string>(4257144824U)));
						this.CreateFileStream(this.ConcatStrings(this.GetStartupPath(), Module.bt<string>(34609639U)));
						this.SetControlEnabled(this.cancelButton24, true);
						this.LaunchExecutable(this.ConcatStrings(this.GetStartupPath(), Module.bu<string>(2027098903U)), Module.bt<string>(1436245329U));
						return;
					}
					catch (Exception ex2)
					{
						this.ShowMessage(this.GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
				}
				else if (!this.IsRemoteSizeLarger(this.ConcatStrings(this.GetStartupPath(), Module.bw<string>(177474768U)), this.downloadUrl))
				{
					// The remote file is not larger, so the local copy is treated as current. Busy
					// mode closes the form; otherwise the executable is launched.
					this.SetControlEnabled(this.cancelButton24, true);
					if (this.isBusy2)
					{
						this.ClickButton(this.closeButton3);
						return;
					}
					this.LaunchExecutable(this.ConcatStrings(this.GetStartupPath(), Module.bu<string>(2027098903U)), Module.bw<string>(2088432435U));
					return;
				}
				else
				{
					// Busy or paused mode asks no question. A missing file ends the flow without
					// downloading; otherwise a file is deleted before the download.
					if (this.isBusy2 || this.isPaused)
					{
						if (!this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bw<string>(2059587633U))))
						{
							return;
						}
						this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.bt<string>(1526305555U)));
					}
					else
					{
						// The YesNoCancel answer picks the path. No launches the existing copy,
						// Cancel or a closed dialog only re-enables the button, and Yes deletes
						// the old file and goes on to download.
						DialogResult answer = this.ShowMessage(this.ConcatFourStrings(Module.bw<string>(2548537028U), this.GetNewLine(), this.GetNewLine(), Module.bw<string>(754398716U)), Module.bs<string>(321378508U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							this.SetControlEnabled(this.cancelButton24, true);
							this.LaunchExecutable(this.ConcatStrings(this.GetStartupPath(), Module.bs<string>(2453267645U)), Module.bw<string>(2088432435U));
							return;
						}
						if (answer != DialogResult.Yes)
						{
							this.SetControlEnabled(this.cancelButton24, true);
							return;
						}
						if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bu<string>(3215031882U))))
						{
							this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.bs<string>(4241888950U)));
						}
					}
					// Runs after either path above, removing a leftover file before the download
					// starts.
					if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bs<string>(3287198866U))))
					{
						this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.bw<string>(3845071109U)));
					}
				}
			}
			else if (!this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bs<string>(4241888950U))) || this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bu<string>(1204626901U))) || this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bv<string>(3798438145U))))
			{
				// The folder is deleted recursively and recreated so the download starts from an
				// empty folder.
				this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bu<string>(1390634576U)), true);
				this.CreateDirectoryPath(this.ConcatStrings(this.GetStartupPath(), Module.bs<string>(4257144824U)));
			}
			else if (this.IsRemoteSizeLarger(this.ConcatStrings(this.GetStartupPath(), Module.bv<string>(347055541U)), this.downloadUrl))
			{
				// Same rule as the earlier outdated branch. Busy or paused mode clears the folder
				// silently, while normal mode asks first.
				if (this.isBusy2 || this.isPaused)
				{
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bw<string>(894288331U)), true);
					this.CreateDirectoryPath(this.ConcatStrings(this.GetStartupPath(), Module.bv<string>(1412481103U)));
				}
				else
				{
					DialogResult answer2 = this.ShowMessage(this.ConcatFourStrings(Module.bu<string>(3128952025U), this.GetNewLine(), this.GetNewLine(), Module.bv<string>(1570564510U)), Module.bu<string>(3037549820U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer2 == DialogResult.No)
					{
						this.SetControlEnabled(this.cancelButton24, true);
						this.LaunchExecutable(this.ConcatStrings(this.GetStartupPath(), Module.bv<string>(1412481103U)), Module.bs<string>(3168716167U));
						return;
					}
					if (answer2 != DialogResult.Yes)
					{
						this.SetControlEnabled(this.cancelButton24, true);
						return;
					}
					this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bt<string>(3714416617U)), true);
					this.CreateDirectoryPath(this.ConcatStrings(this.GetStartupPath(), Module.bv<string>(1412481103U)));
				}
			}
			else
			{
				// Files are present and the remote one is not larger, so no download is needed.
				this.SetControlEnabled(this.cancelButton24, true);
				if (this.isBusy2)
				{
					this.ClickButton(this.closeButton3);
					return;
				}
				this.LaunchExecutable(this.ConcatStrings(this.GetStartupPath(), Module.bw<string>(894288331U)), Module.bt<string>(1206021534U));
				return;
			}
			// A false result means the download is not attempted and the failure is reported
			// below.
			if (this.TryDownloadFile(this.downloadUrl))
			{
				// The client is stored in the webClient field, and the finally block disposes it
				// after the asynchronous download call returns.
				WebClient webClient = (this.webClient = this.CreateWebClient());
				WebClient webClient2 = webClient;
				try
				{
					// Handlers are attached before the download starts so no progress or
					// completion event is missed.
					this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted10));
					this.AddDownloadProgressChangedHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged7));
					// Starting the stopwatch here lets the progress handler measure speed from the
					// start of the request.
					this.StartStopwatch(this.stopwatch);
					this.DownloadFileAsyncToPath(this.webClient, this.CreateUri(this.downloadUrl), this.ConcatStrings(this.GetStartupPath(), Module.bs<string>(4241888950U)));
				}
				finally
				{
					if (webClient2 != null)
					{
						this.DisposeObject(webClient2);
					}
				}
				return;
			}
			// In busy mode the failure is appended to logText and the form closes. Otherwise an
			// error dialog with options is shown.
			if (this.isBusy2)
			{
				this.SetControlEnabled(this.cancelButton24, true);
				this.logText = this.ConcatThreeStrings(this.logText, Module.bv<string>(3626063890U), this.GetNewLine());
				this.ClickButton(this.closeButton3);
				return;
			}
			this.ShowMessageWithOptions(this.ConcatFourStrings(Module.bt<string>(631447056U), this.GetNewLine(), this.GetNewLine(), Module.bv<string>(1075625832U)), Module.bv<string>(1558773767U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bu<string>(1478784235U));
			this.SetControlEnabled(this.cancelButton24, true);
		}
		catch (Exception ex3)
		{
			// Any exception clears the webClient field. Busy mode logs the same text and closes,
			// while normal mode shows the exception message.
			this.webClient = null;
			if (this.isBusy2)
			{
				this.SetControlEnabled(this.cancelButton24, true);
				this.logText = this.ConcatThreeStrings(this.logText, Module.bv<string>(3626063890U), this.GetNewLine());
				this.ClickButton(this.closeButton3);
			}
			else
			{
				this.ShowMessage(this.GetExceptionMessage(ex3), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			this.SetControlEnabled(this.cancelButton24, true);
		}
	}

	/// <summary>
	/// Called by the WebClient while the download runs, using the stopwatch started before the
	/// download.
	/// </summary>
	private void OnDownloadProgressChanged7(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received divided by 1024, then by elapsed seconds. For example, 2,097,152
		// bytes after 4 seconds gives 512.
		this.speedLabel.Text = string.Format(Module.bw<string>(4266235917U), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bu<string>(2399409939U)));
		this.progressBar.Value = e.ProgressPercentage;
		// Keeps the expected size in a field so other members can read it.
		this.totalBytes = e.TotalBytesToReceive;
		// Sizes are shown in megabytes. For example, 5,242,880 bytes divided by 1024 twice gives
		// 5.
		this.statusLabel.Text = string.Format(Module.bs<string>(3143678363U), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bt<string>(417742439U)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bv<string>(749163905U)));
		// The percent label uses the same ProgressPercentage as the progress bar, followed by a
		// suffix string.
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bw<string>(3909989356U);
	}
}
