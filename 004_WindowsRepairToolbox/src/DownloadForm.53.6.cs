/*
 * Runs after a download to unpack a ZIP archive and hand off to the next step, using Ionic.Zip and
 * BackgroundWorker events. The two DoWork handlers open the archive found at the startup path
 * joined with a segment and fileName2, then extract every entry into a folder under the startup
 * path. The matching completion handlers either delete the archive, touch the extracted files and
 * start the next step, or report the failure. The isBusy2 flag decides the next step: clicking a
 * button to continue an unattended chain, or launching the installer with targetFolder.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// When true, the extract and benchmark completion handlers run in chain mode. Failures are
	/// appended to logText instead of shown in a message box, and the next step is started by a
	/// button click instead of LaunchInstaller.
	/// </summary>
	private bool isBusy2;

	/// <summary>
	/// Passed as the second argument to every LaunchInstaller call in this form.
	/// </summary>
	private string targetFolder;

	/// <summary>
	/// Archive file name, joined after the startup path and a path segment both to open the archive
	/// and to delete it afterwards.
	/// </summary>
	private string fileName2;

	/// <summary>
	/// Grows by one line per failure in chain mode, and each line ends with a newline.
	/// </summary>
	private string logText;

	private TabControl mainTabs;

	private Button Button12;

	private Button startButton3;

	private Button cancelButton2;

	private ProgressBar progressBar;

	private TabPage TabPage4;

	private GroupBox statusGroup;

	private Label percentLabel;

	private Label bytesLabel;

	private Label speedLabel;

	private Label bytesLabel2;

	private Label speedLabel2;

	private Label percentLabel2;

	private ProgressBar progressBar2;

	private CheckBox CheckBox27;

	private Button Button77;

	private ToolStripButton startButton6;

	/// <summary>
	/// Completion handler for the extraction worker. It reads the worker's error first, so a failed
	/// extraction never deletes the archive or launches anything.
	/// </summary>
	private void OnExtractCompleted10(object @as, RunWorkerCompletedEventArgs by)
	{
		Exception ex = GetError(by);
		if (ex == null)
		{
			try
			{
				// Both branches run the same sequence and differ only in the config key and path
				// segments passed.
				if (Is64BitSystem())
				{
					LoadConfig(Module.bv<string>(2658362903u));
					SetControlEnabled(cancelButton2, true);
					// The archive is deleted only if it exists, so a second completion or a
					// missing file does not throw here.
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(771502977u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(736112444u), fileName2));
					}
					TouchFiles(CombinePaths(GetStartupPath(), Module.bv<string>(3654557107u)));
					// In chain mode Button12 starts the next step. Otherwise the installer under
					// the startup path is launched with targetFolder.
					if (isBusy2)
					{
						ClickButton(Button12);
					}
					else
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(664438326u)), targetFolder);
					}
					// Progress and labels are reset so the next run starts from zero.
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.bx<string>(2184809037u));
					SetControlText(speedLabel, Module.bv<string>(2976502188u));
					SetControlText(percentLabel, Module.bx<string>(4014005381u));
					if (isBusy2)
					{
						SetControlText(statusGroup, Module.bu<string>(2177644840u));
					}
					else
					{
						SetControlText(statusGroup, Module.bz<string>(3077469875u));
					}
				}
				else
				{
					LoadConfig(Module.bu<string>(2482623533u));
					SetControlEnabled(cancelButton2, true);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(771502977u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(771502977u), fileName2));
					}
					TouchFiles(CombinePaths(GetStartupPath(), Module.bu<string>(664438326u)));
					if (isBusy2)
					{
						ClickButton(Button12);
					}
					else
					{
						LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(664438326u)), targetFolder);
					}
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.bu<string>(2042685920u));
					SetControlText(speedLabel, Module.bw<string>(984818023u));
					SetControlText(percentLabel, Module.bw<string>(3635302000u));
					if (isBusy2)
					{
						SetControlText(statusGroup, Module.bx<string>(2196024341u));
					}
					else
					{
						SetControlText(statusGroup, Module.bw<string>(3460655282u));
					}
				}
			}
			catch (Exception ex2)
			{
				// A failure while post-processing a successful extraction gets the same
				// chain-or-message handling as a worker error.
				if (isBusy2)
				{
					SetControlEnabled(cancelButton2, true);
					logText = JoinThreeStrings(logText, Module.bu<string>(1376427105u), GetNewLine());
					ClickButton(Button12);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex2));
				}
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bz<string>(2412914257u));
				SetControlText(speedLabel, Module.bw<string>(984818023u));
				SetControlText(percentLabel, Module.bz<string>(2327165145u));
				if (isBusy2)
				{
					SetControlText(statusGroup, Module.bu<string>(2177644840u));
				}
				else
				{
					SetControlText(statusGroup, Module.bz<string>(3077469875u));
				}
			}
		}
		else
		{
			// The worker itself threw. by.Error holds that exception, and nothing is deleted or
			// launched in this case.
			if (isBusy2)
			{
				SetControlEnabled(cancelButton2, true);
				logText = JoinThreeStrings(logText, Module.bw<string>(2984983481u), GetNewLine());
				ClickButton(Button12);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			SetProgressValue(progressBar, 0);
			SetControlText(bytesLabel, Module.bx<string>(2184809037u));
			SetControlText(speedLabel, Module.bx<string>(3407628578u));
			SetControlText(percentLabel, Module.bu<string>(3292230584u));
			if (isBusy2)
			{
				SetControlText(statusGroup, Module.bz<string>(3497605929u));
			}
			else
			{
				SetControlText(statusGroup, Module.bw<string>(3460655282u));
			}
			// This path re-enables cancelButton2 in both modes, as the chain-mode branch has
			// already done.
			SetControlEnabled(cancelButton2, true);
		}
	}

	/// <summary>
	/// DoWork handler that extracts every entry of the archive into the folder built in `text`. Any
	/// exception from reading or extracting ends the work and reaches the completion handler
	/// through its error.
	/// </summary>
	private void ExtractAll(object @as, DoWorkEventArgs by)
	{
		string destinationDirectoryName = JoinThreeStrings(GetStartupPath(), Module.bu<string>(4071529183u), fileName2);
		string text = CombinePaths(GetStartupPath(), Module.bx<string>(449776180u));
		ZipFile zipFile = ReadZipFile(destinationDirectoryName);
		try
		{
			IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
			try
			{
				while (MoveNextEntry(enumerator))
				{
					ExtractEntry(enumerator.Current, text);
				}
			}
			finally
			{
				// The enumerator is released before the ZipFile it walks, matching the nesting of
				// the two finally blocks.
				if (enumerator != null)
				{
					DisposeResource(enumerator);
				}
			}
		}
		finally
		{
			if (zipFile != null)
			{
				DisposeResource(zipFile);
			}
		}
	}

	/// <summary>
	/// Completion handler for the TestArchive worker. It has no chain mode: on success it always
	/// launches the installer, and on any failure it always shows a message box.
	/// </summary>
	private void OnVerifyCompleted2(object @as, RunWorkerCompletedEventArgs by)
	{
		Exception ex = GetError(by);
		if (ex == null)
		{
			try
			{
				if (Is64BitSystem())
				{
					LoadConfig(Module.bu<string>(3310173525u));
					// startButton3 is re-enabled on success and, in the error branch, after the
					// labels are reset.
					SetControlEnabled(startButton3, true);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3119312012u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3119312012u), fileName2));
					}
					TouchFiles(CombinePaths(GetStartupPath(), Module.bu<string>(537917545u)));
					LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(3763433942u)), targetFolder);
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.bz<string>(2412914257u));
					SetControlText(speedLabel, Module.bu<string>(4017749183u));
					SetControlText(percentLabel, Module.bw<string>(3635302000u));
					SetControlText(statusGroup, Module.bu<string>(2382046906u));
				}
				else
				{
					LoadConfig(Module.bv<string>(1625020706u));
					SetControlEnabled(startButton3, true);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(892976652u), fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(4128300738u), fileName2));
					}
					TouchFiles(CombinePaths(GetStartupPath(), Module.bz<string>(3763433942u)));
					LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(449776180u)), targetFolder);
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.bx<string>(2184809037u));
					SetControlText(speedLabel, Module.bv<string>(2976502188u));
					SetControlText(percentLabel, Module.bw<string>(3635302000u));
					SetControlText(statusGroup, Module.bw<string>(3460655282u));
				}
			}
			catch (Exception ex2)
			{
				ShowMessage(GetExceptionMessage(ex2));
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bv<string>(2727453637u));
				SetControlText(speedLabel, Module.bv<string>(2976502188u));
				SetControlText(percentLabel, Module.bx<string>(4014005381u));
				SetControlText(statusGroup, Module.bu<string>(2382046906u));
			}
		}
		else
		{
			ShowMessage(GetExceptionMessage(ex));
			SetProgressValue(progressBar, 0);
			SetControlText(bytesLabel, Module.bx<string>(2184809037u));
			SetControlText(speedLabel, Module.bv<string>(2976502188u));
			SetControlText(percentLabel, Module.bx<string>(4014005381u));
			SetControlText(statusGroup, Module.bx<string>(818645703u));
			SetControlEnabled(startButton3, true);
		}
	}

	/// <summary>
	/// Despite its name, it performs the same extract-every-entry loop as ExtractAll, with its own
	/// path segments.
	/// </summary>
	private void TestArchive(object @as, DoWorkEventArgs by)
	{
		string destinationDirectoryName = JoinThreeStrings(GetStartupPath(), Module.bx<string>(260944118u), fileName2);
		string text = CombinePaths(GetStartupPath(), Module.bv<string>(4149763135u));
		ZipFile zipFile = ReadZipFile(destinationDirectoryName);
		try
		{
			IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
			try
			{
				while (MoveNextEntry(enumerator))
				{
					ExtractEntry(enumerator.Current, text);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					DisposeResource(enumerator);
				}
			}
		}
		finally
		{
			if (zipFile != null)
			{
				DisposeResource(zipFile);
			}
		}
	}

	/// <summary>
	/// Completion handler that updates the second progress bar and label set and Button77. In chain
	/// mode it switches to TabPage4, waits about one second, and then clicks startButton6 to
	/// continue.
	/// </summary>
	private void OnBenchmarkCompleted(object @as, RunWorkerCompletedEventArgs by)
	{
		// These defaults are overwritten before they are read.
		DateTime now = default(DateTime);
		DateTime now2 = default(DateTime);
		TimeSpan timeSpan = default(TimeSpan);
		DateTime now3 = default(DateTime);
		DateTime now4 = default(DateTime);
		Exception ex = GetError(by);
		if (ex == null)
		{
			try
			{
				SetControlEnabled(Button77, true);
				SetControlText(Button77, Module.bw<string>(1374814174u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1618509099u), fileName2)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(795439920u), fileName2));
				}
				TouchFiles(CombinePaths(GetStartupPath(), Module.bw<string>(3386815490u)));
				if (isBusy2)
				{
					// isBusy2 is false while events are pumped, so any handler that runs during
					// the wait sees non-chain mode.
					isBusy2 = false;
					SetSelectedTab(mainTabs, TabPage4);
					now = DateTime.Now;
					now2 = DateTime.Now;
					timeSpan = now2.Subtract(now);
					// Seconds is the whole-seconds component, so at 0.999 s elapsed it is 0 and
					// the loop continues, and at 1.0 s it is 1 and the loop ends. DoEvents keeps
					// the tab switch painted, and Sleep(1) stops the loop spinning at full speed.
					while (timeSpan.Seconds < 1)
					{
						ProcessPendingEvents();
						SleepThread(1);
						now2 = DateTime.Now;
						timeSpan = now2.Subtract(now);
					}
					// The flag is restored before the click, so the step started by startButton6
					// runs in chain mode.
					isBusy2 = true;
					startButton6.PerformClick();
				}
				else
				{
					LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(3593572362u)), targetFolder);
				}
				// isBusy2 is true again after the chain branch, so CheckBox27 is checked only
				// after a direct installer launch.
				if (!isBusy2)
				{
					CheckBox27.Checked = true;
				}
				progressBar2.Value = 0;
				bytesLabel2.Text = Module.bz<string>(2412914257u);
				speedLabel2.Text = Module.bw<string>(984818023u);
				percentLabel2.Text = Module.bx<string>(4014005381u);
			}
			catch (Exception ex3)
			{
				// A failure in post-processing still continues the chain, after logging a line to
				// logText.
				if (isBusy2)
				{
					Button77.Enabled = true;
					logText = logText + Module.bw<string>(4006602816u) + Environment.NewLine;
					isBusy2 = false;
					mainTabs.SelectedTab = TabPage4;
					now3 = DateTime.Now;
					now2 = DateTime.Now;
					timeSpan = now2.Subtract(now3);
					while (timeSpan.Seconds < 1)
					{
						Application.DoEvents();
						Thread.Sleep(1);
						now2 = DateTime.Now;
						timeSpan = now2.Subtract(now3);
					}
					isBusy2 = true;
					startButton6.PerformClick();
					// Unlike the success path, this path also checks CheckBox27 in chain mode.
					CheckBox27.Checked = true;
				}
				else
				{
					MessageBox.Show(ex3.Message);
				}
				progressBar2.Value = 0;
				bytesLabel2.Text = Module.bu<string>(2042685920u);
				speedLabel2.Text = Module.bu<string>(4017749183u);
				percentLabel2.Text = Module.bu<string>(3292230584u);
				Button77.Enabled = true;
				Button77.Text = Module.bu<string>(404801494u);
			}
		}
		else
		{
			// The worker failed. In chain mode the failure is logged and the chain continues after
			// the same one-second wait; otherwise the error message is shown.
			if (isBusy2)
			{
				Button77.Enabled = true;
				logText = logText + Module.bz<string>(698972169u) + Environment.NewLine;
				isBusy2 = false;
				mainTabs.SelectedTab = TabPage4;
				now4 = DateTime.Now;
				now2 = DateTime.Now;
				timeSpan = now2.Subtract(now4);
				while (timeSpan.Seconds < 1)
				{
					Application.DoEvents();
					Thread.Sleep(1);
					now2 = DateTime.Now;
					timeSpan = now2.Subtract(now4);
				}
				isBusy2 = true;
				startButton6.PerformClick();
			}
			else
			{
				MessageBox.Show(by.Error.Message);
			}
			progressBar2.Value = 0;
			bytesLabel2.Text = Module.bu<string>(2042685920u);
			speedLabel2.Text = Module.bx<string>(3407628578u);
			percentLabel2.Text = Module.bz<string>(2327165145u);
			Button77.Enabled = true;
			Button77.Text = Module.bu<string>(404801494u);
		}
	}
}
