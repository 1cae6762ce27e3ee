/*
 * Downloads tools on button clicks and tracks each transfer through a shared webClient and
 * stopwatch. Each click handler first refuses to start while HasWebClient() reports a client, then
 * calls LoadConfigXml before it reads sourceUrl, targetPath or fileName. It then prepares a folder
 * under the startup path and starts an asynchronous download whose progress and completion events
 * update the labels and bar. When the download finishes, OnDownloadCompleted either starts a
 * background scan of the file or cleans up after a cancellation. When isBusy is set, failures log
 * a line, switch to AboutTab and click PrintSettingsToolButton to move on.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnFilterDownButtonClick(object sender, EventArgs e)
	{
		try
		{
			// A second download cannot start while a client is held, so the user is warned and
			// nothing changes.
			if (HasWebClient())
			{
				ShowMessageWithDefaultButton(Module.bs<string>(2171574989u), Module.bt<string>(4287903332u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// The button stays disabled until every path that ends here turns it back on.
			SetControlEnabled(FilterDownButton, false);
			LoadConfigXml(Module.bv<string>(3611911772u));
			if (DirectoryExists(ConcatText(GetStartupPath(), Module.bu<string>(1546016422u))))
			{
				// A folder that exists but lacks targetPath falls through and downloads into it
				// without asking.
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1140969770u), targetPath)))
				{
					// No keeps the existing copy and runs it, Yes deletes and recreates the folder
					// before downloading, and Cancel or closing the box only re-enables the
					// button.
					DialogResult answer = ShowMessageWithDefaultButton(Module.bt<string>(4197616395u), Module.bt<string>(2603496073u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						SetControlEnabled(FilterDownButton, true);
						LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(3013376757u)), targetPath);
						SetCheckBoxChecked(ComponentOption27, true);
						return;
					}
					if (answer != DialogResult.Yes)
					{
						SetControlEnabled(FilterDownButton, true);
						return;
					}
					DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(3013376757u)), true);
					CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(1546016422u)));
				}
			}
			else
			{
				CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(2199336193u)));
			}
			// Only a true result from DownloadFile leads to a transfer; otherwise the click is
			// reported as a failure or skipped in busy mode.
			if (DownloadFile(sourceUrl))
			{
				FilterDownButton.Text = Module.bv<string>(2629803366u);
				// The client is stored in webClient before the events are wired, so the completion
				// handler and HasWebClient see the same instance.
				WebClient client = new WebClient();
				webClient = client;
				using (client)
				{
					webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted);
					webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged);
					// The stopwatch is started just before the transfer, so the speed shown in
					// OnDownloadProgressChanged is measured from this point.
					stopwatch.Start();
					webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.bs<string>(295226218u) + fileName);
				}
				return;
			}
			// In busy mode nothing is shown to the user: the failure is appended to logText and
			// the run moves on by itself.
			if (isBusy)
			{
				SetControlEnabled(FilterDownButton, true);
				logText = ConcatThreeStrings(logText, Module.bw<string>(3578049791u), GetNewLine());
				isBusy = false;
				SetSelectedTab(tabs, AboutTab);
				DateTime start = DateTime.Now;
				// Pumps the message loop for about one second so the tab switch is drawn before
				// the next step runs; isBusy is false only during this wait.
				while (DateTime.Now.Subtract(start).Seconds < 1)
				{
					ProcessPendingEvents();
					SleepThread(1);
				}
				isBusy = true;
				// Clicking this button continues the busy run with its next step.
				PrintSettingsToolButton.PerformClick();
				return;
			}
			MessageBox.Show(Module.bv<string>(1122876028u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(3318267141u), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bw<string>(3245761518u));
			FilterDownButton.Enabled = true;
		}
		catch (Exception ex)
		{
			// Clearing webClient lets a later click start a new download.
			webClient = null;
			if (isBusy)
			{
				FilterDownButton.Enabled = true;
				logText = logText + Module.bu<string>(965151764u) + Environment.NewLine;
				isBusy = false;
				tabs.SelectedTab = AboutTab;
				DateTime start = DateTime.Now;
				while (DateTime.Now.Subtract(start).Seconds < 1)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(1);
				}
				isBusy = true;
				PrintSettingsToolButton.PerformClick();
			}
			else
			{
				MessageBox.Show(ex.Message);
			}
			FilterDownButton.Enabled = true;
			FilterDownButton.Text = Module.bt<string>(1665177566u);
		}
	}

	private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes over 1024 over elapsed seconds, in KB/s; for example, 2,048,000 bytes
		// after 4 seconds gives 2000 KB over 4 s, or 500.
		speedLabel2.Text = string.Format(Module.bt<string>(3730659438u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(4288602207u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(4010623490u);
		// Both sizes are converted from bytes to MB; for example, 5,242,880 received of 10,485,760
		// total shows as 5 and 10.
		bytesLabel2.Text = string.Format(Module.bs<string>(135154892u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bs<string>(4049677594u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bw<string>(2619968794u)));
	}

	private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch is reset on every outcome, so the next download measures its speed
			// from zero.
			ResetStopwatch(stopwatch);
			webClient = null;
			if (!IsCancelled(e))
			{
				if (e.Error != null)
				{
					// Rethrowing sends a failed transfer into the same catch path as any other
					// error in this method.
					throw e.Error;
				}
				// A successful download is handed to ScanArchiveEntries on a worker thread, so the
				// UI stays responsive while the file is processed.
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(ScanArchiveEntries));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(arz));
				RunWorkerAsync(worker);
				return;
			}
			// On a cancelled transfer, the message depends on whether the connection is still
			// there; both branches delete the partial file and clear the progress display.
			if (!IsInternetAvailable())
			{
				ShowMessage(Module.bt<string>(1669582159u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1325483919u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2650572737u), fileName));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
				SetControlText(speedLabel2, Module.bw<string>(933747176u));
				SetControlText(percentLabel2, Module.bs<string>(4265007045u));
			}
			else
			{
				ShowMessage(Module.bw<string>(3444269899u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2650572737u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(295226218u), fileName));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
				SetControlText(speedLabel2, Module.bw<string>(933747176u));
				SetControlText(percentLabel2, Module.bw<string>(4170348049u));
			}
			// In busy mode a cancelled download also resets the recording state before the button
			// is restored.
			if (isBusy)
			{
				ResetRecordingState();
			}
			SetControlEnabled(FilterDownButton, true);
			SetControlText(FilterDownButton, Module.bu<string>(663886410u));
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(FilterDownButton, true);
				logText = ConcatThreeStrings(logText, Module.bu<string>(965151764u), GetNewLine());
				isBusy = false;
				SetSelectedTab(tabs, AboutTab);
				DateTime start = DateTime.Now;
				while (DateTime.Now.Subtract(start).Seconds < 1)
				{
					ProcessPendingEvents();
					SleepThread(1);
				}
				isBusy = true;
				PrintSettingsToolButton.PerformClick();
			}
			else
			{
				MessageBox.Show(ex.Message);
			}
			FilterDownButton.Enabled = true;
		}
	}

	/// <summary>
	/// Loads the config and then opens sourceUrl as a process, which lets the user fetch the tool
	/// by hand; the check box records that this was done.
	/// </summary>
	private void OnOpenSourceUrlClick(object sender, EventArgs e)
	{
		try
		{
			LoadConfigXml(Module.bu<string>(709669348u));
			StartProcessByName(sourceUrl);
			SetCheckBoxChecked(ComponentOption28, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnServiceInstallButtonClick(object sender, EventArgs e)
	{
		try
		{
			// Uses the same one-download-at-a-time guard as the other download button.
			if (HasWebClient())
			{
				ShowMessageWithDefaultButton(Module.bt<string>(1963726378u), Module.bw<string>(724462111u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(ServiceInstallButton, false);
			// The 32-bit and 64-bit branches have the same shape and differ only in the config and
			// folder strings they use.
			if (Is64BitOperatingSystem())
			{
				LoadConfigXml(Module.bu<string>(3995599351u));
				if (DirectoryExists(ConcatText(GetStartupPath(), Module.bu<string>(3078519426u))))
				{
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(954506013u), targetPath)))
					{
						// No runs the existing copy, Yes wipes and recreates the folder, and any
						// other answer only re-enables the button.
						DialogResult answer = ShowMessageWithDefaultButton(Module.bt<string>(4197616395u), Module.bu<string>(2366237303u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(ServiceInstallButton, true);
							LaunchProcess(ConcatText(GetStartupPath(), Module.bw<string>(2878814365u)), targetPath);
							SetCheckBoxChecked(ComponentOption29, true);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(ServiceInstallButton, true);
							return;
						}
						DeleteDirectory(ConcatText(GetStartupPath(), Module.bu<string>(3078519426u)), true);
						CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(3078519426u)));
					}
				}
				else
				{
					CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(3155825526u)));
				}
			}
			else
			{
				LoadConfigXml(Module.bt<string>(1899569544u));
				if (DirectoryExists(ConcatText(GetStartupPath(), Module.bv<string>(2567773412u))))
				{
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(3767688038u), targetPath)))
					{
						DialogResult answer = ShowMessageWithDefaultButton(Module.bw<string>(1056750384u), Module.bw<string>(3726997666u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(ServiceInstallButton, true);
							LaunchProcess(ConcatText(GetStartupPath(), Module.bv<string>(2567773412u)), targetPath);
							SetCheckBoxChecked(ComponentOption29, true);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(ServiceInstallButton, true);
							return;
						}
						DeleteDirectory(ConcatText(GetStartupPath(), Module.bv<string>(2567773412u)), true);
						CreateDirectory(ConcatText(GetStartupPath(), Module.bv<string>(2567773412u)));
					}
				}
				else
				{
					CreateDirectory(ConcatText(GetStartupPath(), Module.bv<string>(2567773412u)));
				}
			}
			// The bitness check repeats here because LoadConfigXml is called again before
			// DownloadFile reads sourceUrl.
			if (Is64BitOperatingSystem())
			{
				LoadConfigXml(Module.bu<string>(3995599351u));
				if (!DownloadFile(sourceUrl))
				{
					ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(700010921u), GetNewLine(), GetNewLine(), Module.bw<string>(35105312u)), Module.bv<string>(4036657852u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bv<string>(3817103350u));
					SetControlEnabled(ServiceInstallButton, true);
					return;
				}
			}
			else
			{
				LoadConfigXml(Module.bs<string>(3332205063u));
				if (!DownloadFile(sourceUrl))
				{
					ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(700010921u), GetNewLine(), GetNewLine(), Module.bv<string>(3426736163u)), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bv<string>(3817103350u));
					SetControlEnabled(ServiceInstallButton, true);
					return;
				}
			}
			// The config is loaded a third time before the button text is set and sourceUrl and
			// fileName are read for the transfer.
			if (Is64BitOperatingSystem())
			{
				LoadConfigXml(Module.bt<string>(1275322121u));
				SetControlText(ServiceInstallButton, Module.bv<string>(2629803366u));
			}
			else
			{
				LoadConfigXml(Module.bt<string>(1899569544u));
				SetControlText(ServiceInstallButton, Module.bt<string>(3989354520u));
			}
			WebClient client;
			// The new client is stored in webClient so that HasWebClient blocks other downloads
			// while this one runs.
			webClient = client = CreateWebClient();
			try
			{
				// This transfer reports to OnDownloadCompleted27 and OnDownloadProgressChanged24
				// instead of the handlers in this file.
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted27));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged24));
				StartStopwatch(stopwatch);
				DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2602504507u), fileName));
			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}
		catch (Exception ex)
		{
			// Any failure during setup clears the client, shows the error and restores the
			// button's text so the user can try again.
			webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(ServiceInstallButton, true);
			SetControlText(ServiceInstallButton, Module.bu<string>(1255584093u));
		}
	}
}
