/*
 * Background-worker handlers on the download form, each DoWork handler paired with a
 * RunWorkerCompleted handler that reports its result. RunArchiveJob extracts every entry of the
 * downloaded archive named by fileName2 into a folder under the startup path and then moves one
 * file. OnArchiveJobCompleted deletes the archive, launches the extracted program with
 * targetFolder and resets the progress controls. CleanJunkFiles ends processes, cancels webClient
 * and removes or recreates folders and desktop files, and OnCleanupCompleted2 reports the outcome.
 * SampleCounter and SampleMemoryUsage store readings in counter fields, and the completed handlers
 * show them on the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Both branches do the same work and differ only in the configured strings chosen by
	/// Is64BitSystem. Any exception is left to escape, so the completed handler receives it as the
	/// worker's error.
	/// </summary>
	private void RunArchiveJob(object sender, DoWorkEventArgs e)
	{
		if (Is64BitSystem())
		{
			LoadConfig(Module.bu<string>(1724904790u));
			string text = JoinThreeStrings(GetStartupPath(), Module.bx<string>(569418031u), this.fileName2);
			string text2 = CombinePaths(GetStartupPath(), Module.bz<string>(4265100842u));
			// The nested try/finally blocks dispose the enumerator and then the archive even when
			// extraction of an entry throws.
			ZipFile zipFile = ReadZipFile(text);
			try
			{
				IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						ExtractEntry(enumerator.Current, text2);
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
			// The move runs only after every entry has been extracted; if extraction throws,
			// nothing is moved.
			MoveFile(CombinePaths(GetStartupPath(), Module.bw<string>(2357630517u)), CombinePaths(GetStartupPath(), Module.bx<string>(4209333306u)));
			return;
		}
		LoadConfig(Module.bx<string>(4237876654u));
		string text3 = JoinThreeStrings(GetStartupPath(), Module.bv<string>(3207627399u), this.fileName2);
		string text4 = CombinePaths(GetStartupPath(), Module.bu<string>(238030533u));
		ZipFile zipFile2 = ReadZipFile(text3);
		try
		{
			IEnumerator<ZipEntry> enumerator2 = GetZipEntries(zipFile2);
			try
			{
				while (MoveNextEntry(enumerator2))
				{
					ExtractEntry(enumerator2.Current, text4);
				}
			}
			finally
			{
				if (enumerator2 != null)
				{
					DisposeResource(enumerator2);
				}
			}
		}
		finally
		{
			if (zipFile2 != null)
			{
				DisposeResource(zipFile2);
			}
		}
		MoveFile(CombinePaths(GetStartupPath(), Module.bv<string>(1803100314u)), CombinePaths(GetStartupPath(), Module.bv<string>(1187200189u)));
	}

	/// <summary>
	/// A null error means extraction finished. Both success branches delete the archive when it
	/// exists, start the extracted program, and reset Button52, CheckBox29, the progress bar and
	/// the three labels.
	/// </summary>
	private void OnArchiveJobCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			// This try covers deleting the archive and launching the program, so a failure there
			// still re-enables Button52 and resets the progress display.
			try
			{
				if (Is64BitSystem())
				{
					LoadConfig(Module.bw<string>(2548366686u));
					SetControlEnabled(this.Button52, true);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(569418031u), this.fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1448236747u), this.fileName2));
					}
					LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(4265100842u)), this.targetFolder);
					SetControlText(this.Button52, Module.bv<string>(3934971503u));
					SetCheckedState(this.CheckBox29, true);
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.bytesLabel2, Module.bv<string>(2727453637u));
					SetControlText(this.speedLabel2, Module.bz<string>(977685612u));
					SetControlText(this.percentLabel2, Module.bw<string>(3635302000u));
				}
				else
				{
					LoadConfig(Module.bw<string>(246705371u));
					SetControlEnabled(this.Button52, true);
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3207627399u), this.fileName2)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4289403338u), this.fileName2));
					}
					LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(3025123048u)), this.targetFolder);
					SetControlText(this.Button52, Module.bu<string>(2241268922u));
					SetCheckedState(this.CheckBox29, true);
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.bytesLabel2, Module.bx<string>(2184809037u));
					SetControlText(this.speedLabel2, Module.bu<string>(4017749183u));
					SetControlText(this.percentLabel2, Module.bw<string>(3635302000u));
				}
			}
			catch (Exception value)
			{
				ShowMessage(GetExceptionMessage(value));
				SetControlText(this.Button52, Module.bu<string>(2241268922u));
				SetControlEnabled(this.Button52, true);
				SetCheckedState(this.CheckBox29, true);
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.bytesLabel2, Module.bv<string>(2727453637u));
				SetControlText(this.speedLabel2, Module.bu<string>(4017749183u));
				SetControlText(this.percentLabel2, Module.bz<string>(2327165145u));
			}
			return;
		}
		// The worker failed: its exception message is shown and the controls go back to a state
		// where Button52 can start again.
		ShowMessage(GetExceptionMessage(GetError(e)));
		SetProgressValue(this.progressBar2, 0);
		SetControlText(this.bytesLabel2, Module.bz<string>(2412914257u));
		SetControlText(this.speedLabel2, Module.bw<string>(984818023u));
		SetControlText(this.Button52, Module.bx<string>(1677437127u));
		SetControlText(this.percentLabel2, Module.bx<string>(4014005381u));
		SetControlEnabled(this.Button52, true);
	}

	/// <summary>
	/// Steps run in order: end processes, cancel any download, clear read-only flags, delete or
	/// create folders, delete desktop files, then ensure a final folder exists.
	/// </summary>
	private void CleanJunkFiles(object sender, DoWorkEventArgs e)
	{
		FileInfo[] array = default(FileInfo[]);
		// Every process with the first name is ended; a second name is then chosen by system
		// bitness.
		Process[] array2 = GetProcessesNamed(Module.bx<string>(1100875006u));
		int num = 0;
		while (num < array2.Length)
		{
			KillProcess(array2[num]);
			num++;
		}
		if (!Is64BitSystem())
		{
			array2 = GetProcessesNamed(Module.bv<string>(3043426265u));
			num = 0;
			while (num < array2.Length)
			{
				KillProcess(array2[num]);
				num++;
			}
		}
		else
		{
			array2 = GetProcessesNamed(Module.bx<string>(1672978844u));
			num = 0;
			while (num < array2.Length)
			{
				KillProcess(array2[num]);
				num++;
			}
		}
		if (this.webClient != null)
		{
			// The client is cancelled and the field set to null, so a later run finds no download
			// in progress.
			CancelDownload(this.webClient);
			this.webClient = null;
		}
		if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(1799876543u))))
		{
			array = GetFilesInDirectory(CreateDirectoryInfo(CombinePaths(GetStartupPath(), Module.bu<string>(1799876543u))), Module.bw<string>(4046128596u), SearchOption.AllDirectories);
			num = 0;
			while (num < array.Length)
			{
				FileInfo fileInfo = array[num];
				// Only the ReadOnly bit is cleared and the other attributes are kept, because
				// read-only files block deleting the folder tree.
				SetAttributes(fileInfo, GetAttributes(fileInfo) & ~FileAttributes.ReadOnly);
				num++;
			}
			// The tree is deleted without asking when the other folder is missing or empty, or
			// when isBusy2 is set. Otherwise two Yes/No prompts decide, each defaulting to No: Yes
			// then Yes deletes an extra entry and the tree, Yes then No deletes the other tree,
			// and No at the first prompt deletes the tree.
			if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bw<string>(2015431945u))) || IsDirectoryEmpty(CombinePaths(GetStartupPath(), Module.bu<string>(3756657585u))))
			{
				DeleteEntryTree(CombinePaths(GetStartupPath(), Module.bw<string>(1389491303u)));
			}
			else if (this.isBusy2)
			{
				DeleteEntryTree(CombinePaths(GetStartupPath(), Module.bu<string>(1799876543u)));
			}
			else if (ShowMessageWithOptions(Module.bw<string>(2491574520u), Module.bv<string>(234224574u), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if (ShowMessageWithOptions(Module.bz<string>(1725881209u), Module.bw<string>(924949199u), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					DeleteEntry(CombinePaths(GetStartupPath(), Module.bz<string>(1985237678u)));
					DeleteEntryTree(CombinePaths(GetStartupPath(), Module.bw<string>(1389491303u)));
				}
				else
				{
					DeleteEntryTree(CombinePaths(GetStartupPath(), Module.bu<string>(1799876543u)));
				}
			}
			else
			{
				DeleteEntryTree(CombinePaths(GetStartupPath(), Module.bw<string>(1389491303u)));
			}
		}
		else
		{
			// When the folder is missing, it is created rather than cleaned.
			EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1389491303u)));
		}
		// Desktop files are deleted only when their flag is set: isBusy for the first,
		// cancelRequested for the one chosen by bitness.
		if (FileExists(CombinePaths(GetSpecialFolderPath(Environment.SpecialFolder.Desktop), Module.bw<string>(2298467854u))) && this.isBusy)
		{
			DeleteFile(CombinePaths(GetSpecialFolderPath(Environment.SpecialFolder.Desktop), Module.bz<string>(1747318487u)));
		}
		if (!Is64BitSystem())
		{
			if (FileExists(CombinePaths(GetSpecialFolderPath(Environment.SpecialFolder.Desktop), Module.bu<string>(2574373918u))) && this.cancelRequested)
			{
				DeleteFile(CombinePaths(GetSpecialFolderPath(Environment.SpecialFolder.Desktop), Module.bw<string>(1871787194u)));
			}
		}
		else if (FileExists(CombinePaths(GetSpecialFolderPath(Environment.SpecialFolder.Desktop), Module.bv<string>(116421551u))) && this.cancelRequested)
		{
			DeleteFile(CombinePaths(GetSpecialFolderPath(Environment.SpecialFolder.Desktop), Module.bz<string>(2133189491u)));
		}
		EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(2308421804u)));
	}

	/// <summary>
	/// On error the exception message is shown between fixed text lines. On success ScanPageFiles
	/// runs, and its own exception is shown without stopping the rest of the handler.
	/// </summary>
	private void OnCleanupCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			ShowMessageWithOptions(ConcatStrings(new string[]
			{
				Module.bx<string>(343892301u),
				GetNewLine(),
				GetNewLine(),
				Module.bw<string>(1620930187u),
				GetNewLine(),
				GetNewLine(),
				Module.bx<string>(323760431u),
				GetExceptionMessage(GetError(e)),
				GetNewLine(),
				GetNewLine(),
				Module.bu<string>(4050676710u)
			}), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		else
		{
			try
			{
				ScanPageFiles();
			}
			catch (Exception value)
			{
				ShowMessage(GetExceptionMessage(value));
			}
		}
		// This notice is skipped when isBusy2 is set, matching the path where the tree was deleted
		// without prompting.
		if (!this.isBusy2)
		{
			ShowMessageWithOptions(Module.bz<string>(3504106302u), Module.bv<string>(3448002728u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
		}
		// Button38 is relabelled and re-enabled on both the error and success paths.
		SetControlText(this.Button38, Module.bw<string>(1427823521u));
		SetControlEnabled(this.Button38, true);
	}

	private void SampleCounter(object sender, DoWorkEventArgs e)
	{
		// The cast to int truncates the reading, so 37.8 becomes 37; OnScanCompleted2 then places
		// the value on the gauge.
		this.counter60 = (int)GetNextValue(this.CpuCounter);
		this.counterWorker = null;
	}

	private void OnScanCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				// The label reads its value back from the gauge rather than from counter60, so it
				// shows what the gauge holds.
				SetProgressValue(this.CpuGauge, this.counter60);
				this.Label4.Text = GetProgressValue(this.CpuGauge).ToString() + Module.bv<string>(3750532851u);
			}
			catch (Exception value)
			{
				// If updating the gauge or label throws, sampling is stopped: the timer halts,
				// CheckBox22 is unchecked and the worker reference is cleared before the message
				// appears.
				this.FastTimer.Stop();
				this.CheckBox22.Checked = false;
				this.counterWorker = null;
				MessageBox.Show(Module.bx<string>(996262461u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(25864703u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(3998575u) + Environment.NewLine + value.Message, Module.bw<string>(4232611172u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			return;
		}
		// Same shutdown as the catch above, applied when the worker itself failed.
		this.FastTimer.Stop();
		this.CheckBox22.Checked = false;
		this.counterWorker = null;
		MessageBox.Show(Module.bz<string>(665804929u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(1589606590u) + Environment.NewLine + Environment.NewLine + Module.bx<string>(2632934706u) + Environment.NewLine + e.Error.Message, Module.bu<string>(4025411116u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
	}

	private void SampleMemoryUsage(object sender, DoWorkEventArgs e)
	{
		var searcher = CreateWmiSearcher(Module.bx<string>(3421769673u));
		var results = GetWmiResults(searcher);
		// FirstOrDefault projects only the first WMI result, and the using statement disposes that
		// object once its two values are read. With no results, memory is null.
		var memory = ((IEnumerable)results).Cast<ManagementObject>().Select(x =>
		{
			using (x)
			{
				return new
				{
					FreePhysicalMemory = Convert.ToDouble(x.GetPropertyValue(Module.bu<string>(3716840289u))),
					TotalVisibleMemorySize = Convert.ToDouble(x.GetPropertyValue(Module.bz<string>(1470592792u)))
				};
			}
		}).FirstOrDefault();
		// The results and the searcher are disposed only when they implement IDisposable.
		IDisposable disposableResults = results as IDisposable;
		if (disposableResults != null)
		{
			disposableResults.Dispose();
		}
		IDisposable disposableSearcher = searcher as IDisposable;
		if (disposableSearcher != null)
		{
			disposableSearcher.Dispose();
		}
		if (memory != null)
		{
			// The used share of memory is given as a percentage and truncated: total 8,000,000
			// with 2,000,000 free gives 6,000,000 / 8,000,000 × 100 = 75. When no result was
			// returned, counter62 keeps its previous value.
			this.counter62 = (int)((memory.TotalVisibleMemorySize - memory.FreePhysicalMemory) / memory.TotalVisibleMemorySize * 100.0);
		}
		Process[] processes = GetAllProcesses();
		// counter61 holds the count of all running processes, not a percentage.
		this.counter61 = processes.Length;
		this.loadWorker = null;
	}
}
