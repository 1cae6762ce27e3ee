/*
 * OnUpdateCheckCompleted and OnExtractionCompleted follow the same sequence. Each resets the
 * second progress row and writes a two-line file into the startup folder. Then, when isBusy is
 * false, it starts a hidden process from the startup folder, waits for an output file to appear
 * and unlock, and appends that output to logBox; when isBusy is true, it clicks a toolbar button
 * instead. ExtractPackage opens a password-protected zip from the startup folder, rejects any
 * entry whose path would land outside the extraction folder, and extracts the rest. Failures in
 * every handler end in a message box, a reset progress row and, while isBusy is set,
 * ResetRecordingState.
 */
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
	/// <summary>
	/// Both OS branches run the same steps with their own config, file and process paths. The
	/// 64-bit branch goes through helper wrappers, and the other branch uses properties and
	/// framework calls directly.
	/// </summary>
	private void OnUpdateCheckCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				if (Is64BitOperatingSystem())
				{
					LoadConfigXml(Module.bv<string>(3215584458u));
					SetToolStripItemEnabled(PrintSettingsToolButton, true);
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
					SetControlText(speedLabel2, Module.bs<string>(3939600832u));
					SetControlText(percentLabel2, Module.bv<string>(3087092840u));
					SetControlText(messageLabel, "");
					// The file is overwritten each time, because append is false. Its second line
					// ends with the same suffix that the StreamReader further down opens after the
					// process finishes.
					StreamWriter sw = CreateStreamWriter(ConcatText(GetStartupPath(), Module.bu<string>(3577621560u)), false);
					try
					{
						WriteLineToWriter(sw, ConcatThreeStrings(Module.bw<string>(2190089266u), GetStartupPath(), Module.bw<string>(3242169290u)));
						WriteLineToWriter(sw, ConcatFourStrings(targetPath, Module.bw<string>(214853482u), GetStartupPath(), Module.bt<string>(879504185u)));
						CloseWriter(sw);
					}
					finally
					{
						if (sw != null)
						{
							DisposeObject(sw);
						}
					}
					if (!isBusy)
					{
						ProcessStartInfo startInfo = CreateProcessStartInfo();
						SetWindowStyle(startInfo, ProcessWindowStyle.Hidden);
						SetFileName(startInfo, ConcatText(GetStartupPath(), Module.bt<string>(773694976u)));
						// Process.Start may return null when no new process is started. That is
						// why the exit check below tests for null, and with a null process the
						// only way out of the wait is the file appearing.
						Process script = Process.Start(startInfo);
						// The loop blocks here until the script's log appears, or until the
						// script exits without it. The window stays responsive only through the
						// DoEvents calls inside it.
						while (!File.Exists(Application.StartupPath + Module.bv<string>(1893832729u)))
						{
							DateTime waitStart = DateTime.Now;
							DateTime now = DateTime.Now;
							// TimeSpan.Seconds is the whole-seconds component, so each slice lasts
							// about two seconds. For example, a start of 0.000 s and a reading of
							// 1.999 s gives 1 and the loop keeps pumping, while a reading of 2.000
							// s gives 2 and the slice ends.
							while (now.Subtract(waitStart).Seconds < 2)
							{
								ProcessPendingEvents();
								SleepThread(1);
								now = DateTime.Now;
							}
							// Once the process has exited without producing the file, the file can
							// no longer appear, so the wait ends with FileNotFoundException, which
							// the catch below reports.
							if (script != null && script.HasExited && !File.Exists(Application.StartupPath + Module.bv<string>(1893832729u)))
							{
								throw new FileNotFoundException();
							}
						}
						// A file that exists may still be open for writing, so this loop keeps
						// pumping in two-second slices until IsFileLocked returns false; it has no
						// timeout.
						while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bw<string>(2097521010u))))
						{
							DateTime waitStart = DateTime.Now;
							DateTime now = DateTime.Now;
							while (now.Subtract(waitStart).Seconds < 2)
							{
								Application.DoEvents();
								Thread.Sleep(1);
								now = DateTime.Now;
							}
						}
						using (StreamReader sr = new StreamReader(Application.StartupPath + Module.bt<string>(879504185u)))
						{
							logBox.Text += Environment.NewLine;
							logBox.Text += Module.bw<string>(3426674102u);
							// Existing logBox text is kept; the output follows a line break, a
							// heading and another line break.
							logBox.Text = logBox.Text + Environment.NewLine + sr.ReadToEnd();
							sr.Close();
						}
					}
					else
					{
						// While isBusy is set, no process is started and nothing is read; the
						// button's click takes over.
						PrintRefreshToolButton.PerformClick();
					}
				}
				else
				{
					// Same sequence as the 64-bit branch, using direct property access.
					LoadConfigXml(Module.bu<string>(315416953u));
					PrintSettingsToolButton.Enabled = true;
					progressBar2.Value = 0;
					bytesLabel2.Text = Module.bs<string>(2743228669u);
					speedLabel2.Text = Module.bs<string>(3939600832u);
					percentLabel2.Text = Module.bv<string>(3087092840u);
					messageLabel.Text = "";
					using (StreamWriter sw2 = new StreamWriter(Application.StartupPath + Module.bu<string>(1453029381u), false))
					{
						sw2.WriteLine(Module.bv<string>(1155265881u) + Application.StartupPath + Module.bv<string>(3447666385u));
						sw2.WriteLine(targetPath + Module.bv<string>(4138259121u) + Application.StartupPath + Module.bt<string>(879504185u));
						sw2.Close();
					}
					if (!isBusy)
					{
						Process script = Process.Start(new ProcessStartInfo
						{
							WindowStyle = ProcessWindowStyle.Hidden,
							FileName = Application.StartupPath + Module.bw<string>(4214253856u)
						});
						while (!File.Exists(Application.StartupPath + Module.bw<string>(2097521010u)))
						{
							DateTime waitStart = DateTime.Now;
							DateTime now = DateTime.Now;
							while (now.Subtract(waitStart).Seconds < 2)
							{
								Application.DoEvents();
								Thread.Sleep(1);
								now = DateTime.Now;
							}
							if (script != null && script.HasExited && !File.Exists(Application.StartupPath + Module.bw<string>(2097521010u)))
							{
								throw new FileNotFoundException();
							}
						}
						while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bv<string>(1893832729u))))
						{
							DateTime waitStart = DateTime.Now;
							DateTime now = DateTime.Now;
							while (now.Subtract(waitStart).Seconds < 2)
							{
								Application.DoEvents();
								Thread.Sleep(1);
								now = DateTime.Now;
							}
						}
						using (StreamReader sr2 = new StreamReader(Application.StartupPath + Module.bs<string>(1090760834u)))
						{
							logBox.Text += Environment.NewLine;
							logBox.Text += Module.bw<string>(3426674102u);
							logBox.Text = logBox.Text + Environment.NewLine + sr2.ReadToEnd();
							sr2.Close();
						}
					}
					else
					{
						PrintRefreshToolButton.PerformClick();
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception from the steps above lands here, including the
				// FileNotFoundException thrown by the wait loops.
				MessageBox.Show(ex.Message);
				progressBar2.Value = 0;
				bytesLabel2.Text = Module.bu<string>(542910478u);
				speedLabel2.Text = Module.bt<string>(2046252179u);
				percentLabel2.Text = Module.bt<string>(1241430882u);
				messageLabel.Text = "";
				if (isBusy)
				{
					ResetRecordingState();
				}
			}
		}
		else
		{
			// PrintSettingsToolButton is re-enabled here because the success path, which enables
			// it, was never entered.
			MessageBox.Show(e.Error.Message);
			progressBar2.Value = 0;
			bytesLabel2.Text = Module.bs<string>(2743228669u);
			speedLabel2.Text = Module.bt<string>(2046252179u);
			percentLabel2.Text = Module.bw<string>(4170348049u);
			messageLabel.Text = "";
			if (isBusy)
			{
				ResetRecordingState();
			}
			PrintSettingsToolButton.Enabled = true;
		}
	}

	/// <summary>
	/// Builds the archive path from the startup folder and fileName, then extracts each entry into
	/// a fixed folder under the startup folder. An exception stops the loop, and entries already
	/// extracted stay on disk.
	/// </summary>
	private void ExtractPackage(object sender, DoWorkEventArgs e)
	{
		LoadConfigXml(Module.bv<string>(3389000347u));
		string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3351012905u), fileName);
		string filePath = ConcatText(GetStartupPath(), Module.bt<string>(4167591547u));
		ZipFile zip = OpenZipFile(archivePath);
		try
		{
			IEnumerator<ZipEntry> enumerator = GetZipEntries(zip);
			try
			{
				while (MoveToNextItem(enumerator))
				{
					ZipEntry entry = enumerator.Current;
					// Entry names come from the archive itself, so each one is checked before
					// anything is written for it.
					if (!IsInsideFolder(filePath, entry.FileName))
					{
						throw new InvalidDataException("Archive entry points outside the target folder: " + entry.FileName);
					}
					// The password is set per entry, right before that entry is extracted into
					// filePath.
					SetZipPassword(entry, Module.bs<string>(1144702554u));
					ExtractZipEntry(entry, filePath);
				}
			}
			finally
			{
				// The nested finally blocks dispose the enumerator first and then the zip,
				// including when an entry is rejected.
				if (enumerator != null)
				{
					DisposeObject(enumerator);
				}
			}
		}
		finally
		{
			if (zip != null)
			{
				DisposeObject(zip);
			}
		}
	}

	/// <summary>
	/// Resolves both paths to full form and tests whether the entry stays under the folder. For
	/// example, with folder C:\out, entry sub\a.txt resolves to C:\out\sub\a.txt and returns true,
	/// while ..\x.txt resolves to C:\x.txt and returns false. A rooted entry name replaces the base
	/// in Path.Combine, so it passes only if it lies under the folder.
	/// </summary>
	private static bool IsInsideFolder(string folder, string entryName)
	{
		string basePath = Path.GetFullPath(folder);
		// The trailing separator keeps a sibling such as C:\output\x from matching the base
		// C:\out.
		if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			basePath += Path.DirectorySeparatorChar;
		}
		string target = Path.GetFullPath(Path.Combine(basePath, entryName));
		// The comparison ignores case, so entries differing from the folder only by letter case
		// still count as inside.
		return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Runs after extraction, with the same steps as the 64-bit update branch but different paths.
	/// On success it enables PrintRefreshToolButton, and while isBusy is set it clicks
	/// PrintStopToolButton.
	/// </summary>
	private void OnExtractionCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				LoadConfigXml(Module.bt<string>(2016227331u));
				SetToolStripItemEnabled(PrintRefreshToolButton, true);
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
				SetControlText(speedLabel2, Module.bt<string>(2046252179u));
				SetControlText(percentLabel2, Module.bv<string>(3087092840u));
				SetControlText(messageLabel, "");
				StreamWriter sw = CreateStreamWriter(ConcatText(GetStartupPath(), Module.bv<string>(43598063u)), false);
				try
				{
					WriteLineToWriter(sw, ConcatThreeStrings(Module.bw<string>(2190089266u), GetStartupPath(), Module.bt<string>(4167591547u)));
					WriteLineToWriter(sw, ConcatFourStrings(targetPath, Module.bt<string>(1835653457u), GetStartupPath(), Module.bt<string>(3888969600u)));
					CloseWriter(sw);
				}
				finally
				{
					if (sw != null)
					{
						DisposeObject(sw);
					}
				}
				if (!isBusy)
				{
					ProcessStartInfo startInfo = CreateProcessStartInfo();
					SetWindowStyle(startInfo, ProcessWindowStyle.Hidden);
					SetFileName(startInfo, ConcatText(GetStartupPath(), Module.bt<string>(1655079583u)));
					Process script = Process.Start(startInfo);
					// Same wait as in the update handler: it polls in two-second slices and fails
					// only once the process has exited without creating the file.
					while (!File.Exists(Application.StartupPath + Module.bs<string>(2180783647u)))
					{
						DateTime waitStart = DateTime.Now;
						DateTime now = DateTime.Now;
						while (now.Subtract(waitStart).Seconds < 2)
						{
							ProcessPendingEvents();
							SleepThread(1);
							now = DateTime.Now;
						}
						if (script != null && script.HasExited && !File.Exists(Application.StartupPath + Module.bs<string>(2180783647u)))
						{
							throw new FileNotFoundException();
						}
					}
					while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bw<string>(791884771u))))
					{
						DateTime waitStart = DateTime.Now;
						DateTime now = DateTime.Now;
						while (now.Subtract(waitStart).Seconds < 2)
						{
							Application.DoEvents();
							Thread.Sleep(1);
							now = DateTime.Now;
						}
					}
					using (StreamReader sr = new StreamReader(Application.StartupPath + Module.bu<string>(2062767800u)))
					{
						// Unlike the update handler, no line break is added before the heading.
						logBox.Text += Module.bw<string>(3523633657u);
						logBox.Text = logBox.Text + Environment.NewLine + sr.ReadToEnd();
						sr.Close();
					}
				}
				else
				{
					PrintStopToolButton.PerformClick();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				progressBar2.Value = 0;
				bytesLabel2.Text = Module.bt<string>(1955965242u);
				speedLabel2.Text = Module.bu<string>(3038667837u);
				percentLabel2.Text = Module.bs<string>(4265007045u);
				messageLabel.Text = "";
				if (isBusy)
				{
					ResetRecordingState();
				}
			}
		}
		else
		{
			MessageBox.Show(e.Error.Message);
			progressBar2.Value = 0;
			bytesLabel2.Text = Module.bv<string>(2914444656u);
			speedLabel2.Text = Module.bu<string>(3038667837u);
			percentLabel2.Text = Module.bt<string>(1241430882u);
			messageLabel.Text = "";
			if (isBusy)
			{
				ResetRecordingState();
			}
			// PrintRefreshToolButton is re-enabled here because the success path, which enables
			// it, was never reached.
			PrintRefreshToolButton.Enabled = true;
		}
	}
}
